/*
 * Three-way comparisons returning Rez values of -1, 0 or 1: exact for integers, within a 1E-5
 * tolerance for doubles, and null-aware for strings.
 */
namespace RalriZo
{
    class Comparer
    {
        public enum Rez { kLt = -1, kEq = 0, kGt = 1 };
        public const double kEpsGeom = 1E-5;

        public static Rez Comp(long a, long b)
        {
            if (a < b)
                return Rez.kLt;
            if (a > b)
                return Rez.kGt;
            return Rez.kEq;
        }

        public static Rez Comp(uint a, uint b)
        {
            if (a < b)
                return Rez.kLt;
            if (a > b)
                return Rez.kGt;
            return Rez.kEq;
        }

        public static Rez Comp(int a, int b)
        {
            if (a < b)
                return Rez.kLt;
            if (a > b)
                return Rez.kGt;
            return Rez.kEq;
        }
        // сравнение с указанной точностью
        public static Rez Comp(double a, double b)
        {
            // Values within kEpsGeom of each other are equal: Comp(1.0, 1.000005) is kEq, while
            // Comp(1.0, 1.00002) is kLt.
            if (a < b - kEpsGeom)
                return Rez.kLt;
            if (a > b + kEpsGeom)
                return Rez.kGt;
            return Rez.kEq;
        }
        /// <summary>
        /// A null string equals null or the empty string and is less than any other string.
        /// Non-null strings are compared with CompareTo, whose result is reduced to -1, 0 or 1
        /// before the cast to Rez.
        /// </summary>
        public static Rez Comp(string s1, string s2)
        {
            if (s1 == null)
            {
                if ((s2 == null) || (s2 == ""))
                    return Rez.kEq;
                return Rez.kLt;
            }
            if (s2 == null)
            {
                if ((s1 == null) || (s1 == ""))
                    return Rez.kEq;
                return Rez.kGt;
            }
            return (Rez)Sign0(s1.CompareTo(s2));
        }
        public static int Sign0(int a)
        {
            return (int)Comp(a, 0);
        }

        /// <summary>
        /// Uses the double tolerance, so Sign0(5E-6) is 0.
        /// </summary>
        public static int Sign0(double a)
        {
            return (int)Comp(a, 0.0);
        }
        protected Comparer() {}

    }
}
