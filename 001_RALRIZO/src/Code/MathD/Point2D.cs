/*
 * Value types for 2D and 3D points used by the contour code, with arithmetic, tolerant equality
 * and conversions to KM points and from Revit XYZ. Equality compares each coordinate with MatD.Eq
 * at 0.001, so points that differ only by rounding match, but the relation is not transitive.
 * Point minus point gives a vector while point plus point gives a point, which the contour code
 * uses for midpoints such as (P0 + P1) / 2.
 */
using Autodesk.Revit.DB;
using KM;
using System;
using MathD;

namespace MathD
{
    struct Point2D
    {
        public const double c_fPrecision2D = 0.001;
        public double x, y;

        /// <summary>
        /// Explicit because it adds z = 0; e.g. (3, 4) becomes (3, 4, 0).
        /// </summary>
        public static explicit operator Point3D(Point2D Pt)
        {
            Point3D Pt1;

            Pt1.x = Pt.x;
            Pt1.y = Pt.y;

            Pt1.z = 0;

            return Pt1;
        }

        public Point2D(double fX, double fY) { x = fX; y = fY; }

        public static bool operator == (Point2D A, Point2D B) 
        { 
            return MatD.Eq(A.x, B.x, c_fPrecision2D) && MatD.Eq(A.y, B.y, c_fPrecision2D); 
        }

        /// <summary>
        /// Written as the exact negation of ==, so the two operators never disagree.
        /// </summary>
        public static bool operator != (Point2D A, Point2D B) 
        { 
            return !MatD.Eq(A.x, B.x, c_fPrecision2D) || !MatD.Eq(A.y, B.y, c_fPrecision2D); 
        }

        public static Point2D operator * (Point2D A, double f) 
        { 
            return new Point2D(A.x * f, A.y * f); 
        }

        public static Point2D operator * (double f, Point2D A) 
        { 
            return new Point2D(A.x * f, A.y * f); 
        }

        public static Point2D operator / (Point2D A, double f) 
        { 
            return new Point2D(A.x / f, A.y / f); 
        }

        public static Point2D operator + (Point2D A, Point2D B) 
        { 
            return new Point2D(A.x + B.x, A.y + B.y); 
        }

        public static Vector2D operator - (Point2D A, Point2D B) 
        { 
            return new Vector2D(A.x - B.x, A.y - B.y); 
        }

        public static Point2D operator + (Point2D A, Vector2D B) 
        { 
            return new Point2D(A.x + B.x, A.y + B.y); 
        }

        public static Point2D operator - (Point2D A, Vector2D B) 
        { 
            return new Point2D(A.x - B.x, A.y - B.y); 
        }

        /// <summary>
        /// Both KM conversions copy coordinates field by field and are implicit, so Point2D values
        /// can go straight into KM calls that expect KM.Point2D.
        /// </summary>
        public static implicit operator KM.Point2D(Point2D Pt)
        {
            KM.Point2D Pt1;
            Pt1.x = Pt.x;
            Pt1.y = Pt.y;
            return Pt1;
        }

        public static implicit operator Point2D(KM.Point2D Pt)
        {
            Point2D Pt1;
            Pt1.x = Pt.x;
            Pt1.y = Pt.y;
            return Pt1;
        }

    } // struct Point2D

    struct Point3D
    {
        public const Double c_fPrecision3D = 0.001;
        public Double x, y, z;

        /// <summary>
        /// Explicit because it drops z without a check; the contour code tests z against 1e-05
        /// before casting line ends and tessellated points, so those are reported as non-flat
        /// rather than flattened.
        /// </summary>
        public static explicit operator Point2D(Point3D Pt)
        {
            Point2D Pt1;

            Pt1.x = Pt.x;
            Pt1.y = Pt.y;

            return Pt1;
        }

        /// <summary>
        /// Places a 2D point on the z = 0 plane, giving the same result as the explicit cast.
        /// </summary>
        public Point3D(Point2D Pt) 
        { 
            x = Pt.x; 
            y = Pt.y; 
            z = 0;
        }

        public Point3D(double fX, double fY, double fZ) 
        { 
            x = fX; 
            y = fY; 
            z = fZ; 
        }

        /// <summary>
        /// Same per-coordinate 0.001 tolerance as Point2D, applied to z as well.
        /// </summary>
        public static bool operator == (Point3D A, Point3D B) 
        { 
            return MatD.Eq(A.x, B.x, c_fPrecision3D) 
                && MatD.Eq(A.y, B.y, c_fPrecision3D) 
                && MatD.Eq(A.z, B.z, c_fPrecision3D); 
        }

        public static bool operator != (Point3D A, Point3D B) 
        { 
            return !MatD.Eq(A.x, B.x, c_fPrecision3D) 
                || !MatD.Eq(A.y, B.y, c_fPrecision3D) 
                || !MatD.Eq(A.z, B.z, c_fPrecision3D); 
        }

        public static Point3D operator * (Point3D A, double f) 
        { 
            return new Point3D(A.x * f, A.y * f, A.z * f); 
        }

        public static Point3D operator * (double f, Point3D A) 
        { 
            return new Point3D(A.x * f, A.y * f, A.z * f); 
        }

        public static Point3D operator / (Point3D A, double f) 
        { 
            return new Point3D(A.x / f, A.y / f, A.z / f); 
        }

        public static Point3D operator + (Point3D A, Point3D B) 
        { 
            return new Point3D(A.x + B.x, A.y + B.y, A.z + B.z); 
        }

        public static Point3D operator + (Point3D A, Vector3D B) 
        { 
            return new Point3D(A.x + B.x, A.y + B.y, A.z + B.z); 
        }

        public static Vector3D operator - (Point3D A, Point3D B) 
        { 
            return new Vector3D(A.x - B.x, A.y - B.y, A.z - B.z); 
        }

        public static implicit operator KM.Point3D(Point3D Pt)
        {
            KM.Point3D Pt1;

            Pt1.x = Pt.x;
            Pt1.y = Pt.y;
            Pt1.z = Pt.z;

            return Pt1;
        }

        public static implicit operator Point3D(KM.Point3D Pt)
        {
            Point3D Pt1;

            Pt1.x = Pt.x;
            Pt1.y = Pt.y;
            Pt1.z = Pt.z;

            return Pt1;
        }


        /// <summary>
        /// Copies the Revit coordinates without unit conversion; the contour code multiplies by
        /// ParamRvt.FtToMm afterwards where it needs scaled values.
        /// </summary>
        public static implicit operator Point3D(XYZ Pt)
        {
            Point3D Pt1;

            Pt1.x = Pt.X;
            Pt1.y = Pt.Y;
            Pt1.z = Pt.Z;

            return Pt1;
        }

    } // struct Point3D
}
