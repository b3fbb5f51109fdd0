namespace MathD
{
	using System;

	/// <summary>
	/// Structure for 3D point
	/// </summary>
	struct Point3D
	{
		/// <summary>
		/// Per-axis tolerance for == and !=, the same as in Point2D.
		/// </summary>
		public const double c_fPrecision3D = 0.001;

		/// <summary>
		/// Coordinates
		/// </summary>
		public double x, y, z;

		/// <summary>
		/// Convert Point3D to Point2D
		/// </summary>
		public static explicit operator Point2D( Point3D Pt )
		{
			// z is dropped without any check. Callers that need flat input check z themselves
			// before this cast.
			Point2D P;
			P.x = Pt.x;
			P.y = Pt.y;
			return P;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="Pt">XY coordinates</param>
		public Point3D( Point2D Pt )
		{
			x = Pt.x;
			y = Pt.y;
			z = 0;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fX">X coordinate</param>
		/// <param name="fY">Y coordinate</param>
		/// <param name="fZ">Z coordinate</param>
		public Point3D( double fX, double fY, double fZ )
		{
			x = fX;
			y = fY;
			z = fZ;
		}

		/// <summary>
		/// Compare points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>Equal</returns>
		public static bool operator ==( Point3D A, Point3D B )
		{
			return	MatD.Eq(A.x, B.x, c_fPrecision3D ) &&
					MatD.Eq(A.y, B.y, c_fPrecision3D) &&
					MatD.Eq(A.z, B.z, c_fPrecision3D);
		}

		/// <summary>
		/// Check for different of points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>Different</returns>
		public static bool operator !=(Point3D A, Point3D B)
		{
			return !MatD.Eq(A.x, B.x, c_fPrecision3D) ||
					!MatD.Eq(A.y, B.y, c_fPrecision3D) ||
					!MatD.Eq(A.z, B.z, c_fPrecision3D);
		}

		/// <summary>
		/// Multiply point by scalar
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="f">Scalar</param>
		/// <returns>New point</returns>
		public static Point3D operator *(Point3D A, double f)
		{
			Point3D Pt;
			Pt.x = A.x * f;
			Pt.y = A.y * f;
			Pt.z = A.z * f;
			return Pt;
		}

		/// <summary>
		/// Multiply point by scalar
		/// </summary>
		/// <param name="f">Scalar</param>
		/// <param name="A">Point</param>
		/// <returns>New point</returns>
		public static Point3D operator *(double f, Point3D A)
		{
			Point3D Pt;
			Pt.x = A.x * f;
			Pt.y = A.y * f;
			Pt.z = A.z * f;
			return Pt;
		}

		/// <summary>
		/// Divide point by scalar
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="f">Scalar</param>
		/// <returns>New point</returns>
		public static Point3D operator /(Point3D A, double f)
		{
			Point3D Pt;
			Pt.x = A.x / f;
			Pt.y = A.y / f;
			Pt.z = A.z / f;
			return Pt;
		}

		/// <summary>
		/// Sum of two points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>New point</returns>
		public static Point3D operator +(Point3D A, Point3D B)
		{
			Point3D Pt;
			Pt.x = A.x + B.x;
			Pt.y = A.y + B.y;
			Pt.z = A.z + B.z;
			return Pt;
		}

		/// <summary>
		/// Point plus vector
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="B">Vector</param>
		/// <returns>New point</returns>
		public static Point3D operator +(Point3D A, Vector3D B)
		{
			Point3D Pt;
			Pt.x = A.x + B.x;
			Pt.y = A.y + B.y;
			Pt.z = A.z + B.z;
			return Pt;
		}

		/// <summary>
		/// Difference of two points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>New vector</returns>
		public static Vector3D operator -(Point3D A, Point3D B)
		{
			// Point minus point gives a Vector3D, while point plus vector gives a point.
			Vector3D V;
			V.x = A.x - B.x;
			V.y = A.y - B.y;
			V.z = A.z - B.z;
			return V;
		}

		/// <summary>
		/// Convert Point3D to KM.Point3D
		/// </summary>
		public static implicit operator KM.Point3D(Point3D Pt)
		{
			// Copies all three coordinates, in both directions.
			KM.Point3D P;
			P.x = Pt.x;
			P.y = Pt.y;
			P.z = Pt.z;
			return P;
		}

		/// <summary>
		/// Convert KM.Point3D to Point3D
		/// </summary>
		public static implicit operator Point3D(KM.Point3D Pt)
		{
			Point3D P;
			P.x = Pt.x;
			P.y = Pt.y;
			P.z = Pt.z;
			return P;
		}

		/// <summary>
		/// Convert Autodesk.Revit.Geometry.XYZ to Point3D
		/// </summary>
		public static implicit operator Point3D(Autodesk.Revit.Geometry.XYZ Pt)
		{
			// Copies raw Revit values. No unit conversion happens here; callers multiply by 304.8
			// afterwards.
			Point3D P;
			P.x = Pt.X;
			P.y = Pt.Y;
			P.z = Pt.Z;
			return P;
		}
	}
}
