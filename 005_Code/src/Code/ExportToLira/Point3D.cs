/*
 * Three-dimensional point for the contour code, with tolerant comparison, arithmetic, projection
 * to Point2D, and conversions from KM.Point3D and Revit XYZ.
 */
using Autodesk.Revit.DB;

namespace RalriZo.MathD
    {
    struct Point3D
        {
        /// <summary>
        /// Per-coordinate tolerance for == and !=, in the same units as the coordinates.
        /// </summary>
        public const double c_fPrecision3D = 0.001;

        public double x, y, z;


        /// <summary>
        /// Drops z without checking it; AddCurve tests z against its own tolerance before
        /// projecting.
        /// </summary>
        public static explicit operator Point2D(Point3D Pt)
            {
            Point2D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            return Pr;
            }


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
        /// Equal only when all three coordinates agree within c_fPrecision3D; != is its negation
        /// and is true if any one coordinate differs.
        /// </summary>
        public static bool operator ==(Point3D A, Point3D B)
            {
            return MatD.Eq(A.x, B.x, c_fPrecision3D) &&
                MatD.Eq(A.y, B.y, c_fPrecision3D) &&
                MatD.Eq(A.z, B.z, c_fPrecision3D);
            }

        public static bool operator !=(Point3D A, Point3D B)
            {
            return !MatD.Eq(A.x, B.x, c_fPrecision3D) ||
                !MatD.Eq(A.y, B.y, c_fPrecision3D) ||
                !MatD.Eq(A.z, B.z, c_fPrecision3D);
            }


        /// <summary>
        /// Scaling multiplies every coordinate, which is how AddCurve turns feet into millimetres
        /// before transforming.
        /// </summary>
        public static Point3D operator *(Point3D A, double f)
            {
            return new Point3D(A.x * f, A.y * f, A.z * f);
            }

        public static Point3D operator *(double f, Point3D A)
            {
            return new Point3D(A.x * f, A.y * f, A.z * f);
            }


        public static Point3D operator /(Point3D A, double f)
            {
            return new Point3D(A.x / f, A.y / f, A.z / f);
            }


        public static Point3D operator +(Point3D A, Point3D B)
            {
            return new Point3D(A.x + B.x, A.y + B.y, A.z + B.z);
            }

        public static Point3D operator +(Point3D A, Vector3D B)
            {
            return new Point3D(A.x + B.x, A.y + B.y, A.z + B.z);
            }

        /// <summary>
        /// Point minus point gives a Vector3D, while point plus Vector3D gives a point back.
        /// </summary>
        public static Vector3D operator -(Point3D A, Point3D B)
            {
            return new Vector3D(A.x - B.x, A.y - B.y, A.z - B.z);
            }


        public static implicit operator KM.Point3D(Point3D Pt)
            {
            KM.Point3D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            Pr.z = Pt.z;
            return Pr;
            }

        public static implicit operator Point3D(KM.Point3D Pt)
            {
            Point3D Pr;
            Pr.x = Pt.x;
            Pr.y = Pt.y;
            Pr.z = Pt.z;
            return Pr;
            }

        /// <summary>
        /// Copies XYZ coordinates as they are, in Revit internal feet; AddCurve multiplies them by
        /// 304.8 afterwards to get millimetres.
        /// </summary>
        public static implicit operator Point3D(XYZ Pt)
            {
            Point3D Pr;
            Pr.x = Pt.X;
            Pr.y = Pt.Y;
            Pr.z = Pt.Z;
            return Pr;
            }
        }
    }
