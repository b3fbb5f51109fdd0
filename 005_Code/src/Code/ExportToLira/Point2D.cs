/*
 * Two-dimensional point used by the contour code, with tolerant comparison, point and vector
 * arithmetic, and field-by-field conversions to and from KM.Point2D and Point3D.
 */
namespace RalriZo.MathD
    {
    struct Point2D
        {
        /// <summary>
        /// Tolerance for each coordinate in == and !=; with the millimetre coordinates AddCurve
        /// produces, it amounts to 0.001 mm.
        /// </summary>
        public const double c_fPrecision2D = 0.001;

        public double x, y;


        /// <summary>
        /// Converts to a 3D point on the z = 0 plane.
        /// </summary>
        public static explicit operator Point3D(Point2D Pt)
            {
            Point3D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            Pr.z = 0;
            return Pr;
            }


        public Point2D(double fX, double fY)
            {
            x = fX;
            y = fY;
            }


        /// <summary>
        /// Equal when both x and y agree within c_fPrecision2D through MatD.Eq; != is the exact
        /// negation.
        /// </summary>
        public static bool operator ==(Point2D A, Point2D B)
            {
            return MatD.Eq(A.x, B.x, c_fPrecision2D) &&
                MatD.Eq(A.y, B.y, c_fPrecision2D);
            }

        public static bool operator !=(Point2D A, Point2D B)
            {
            return !MatD.Eq(A.x, B.x, c_fPrecision2D) ||
                !MatD.Eq(A.y, B.y, c_fPrecision2D);
            }


        public static Point2D operator *(Point2D A, double f)
            {
            return new Point2D(A.x * f, A.y * f);
            }

        public static Point2D operator *(double f, Point2D A)
            {
            return new Point2D(A.x * f, A.y * f);
            }


        public static Point2D operator /(Point2D A, double f)
            {
            return new Point2D(A.x / f, A.y / f);
            }


        public static Point2D operator +(Point2D A, Point2D B)
            {
            return new Point2D(A.x + B.x, A.y + B.y);
            }

        /// <summary>
        /// Subtracting points yields a Vector2D, and adding or subtracting a vector moves a point,
        /// so Contour code can write C - di and m + vn * fStep.
        /// </summary>
        public static Vector2D operator -(Point2D A, Point2D B)
            {
            return new Vector2D(A.x - B.x, A.y - B.y);
            }

        public static Point2D operator +(Point2D A, Vector2D B)
            {
            return new Point2D(A.x + B.x, A.y + B.y);
            }

        public static Point2D operator -(Point2D A, Vector2D B)
            {
            return new Point2D(A.x - B.x, A.y - B.y);
            }


        public static implicit operator KM.Point2D(Point2D Pt)
            {
            KM.Point2D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            return Pr;
            }

        public static implicit operator Point2D(KM.Point2D Pt)
            {
            Point2D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            return Pr;
            }
        }
    }
