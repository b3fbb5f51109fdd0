namespace MathD
{
	using System;

	/// <summary>
	/// Structure for 2D point
	/// </summary>
	struct Point2D
	{
		/// <summary>
		/// Per-coordinate tolerance used by == and !=. After the 304.8 scaling this is 0.001 mm.
		/// </summary>
		public const double c_fPrecision2D = 0.001;

		/// <summary>
		/// Coordinates
		/// </summary>
		public double x, y;

		/// <summary>
		/// Convert Point2D to Point3D
		/// </summary>
		public static explicit operator Point3D( Point2D Pt )
		{
			// z is always 0.
			Point3D P;
			P.x = Pt.x;
			P.y = Pt.y;
			P.z = 0;
			return P;
		}

		/// <summary>
		/// Constructor
		/// </summary>
		/// <param name="fX">X coordinate</param>
		/// <param name="fY">Y coordinate</param>
		public Point2D( double fX, double fY )
		{
			x = fX;
			y = fY;
		}

		/// <summary>
		/// Compare points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>Equal</returns>
		public static bool operator == ( Point2D A, Point2D B )
		{
			return MatD.Eq(A.x, B.x, c_fPrecision2D) &&
					MatD.Eq(A.y, B.y, c_fPrecision2D);
		}

		/// <summary>
		/// Check for different of points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>Different</returns>
		public static bool operator != (Point2D A, Point2D B)
		{
			return !MatD.Eq(A.x, B.x, c_fPrecision2D) ||
					!MatD.Eq(A.y, B.y, c_fPrecision2D);
		}

		/// <summary>
		/// Multiply point by scalar
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="f">Scalar</param>
		/// <returns>New point</returns>
		public static Point2D operator * (Point2D A, double f)
		{
			Point2D Pt;
			Pt.x = A.x * f;
			Pt.y = A.y * f;
			return Pt;
		}

		/// <summary>
		/// Multiply point by scalar
		/// </summary>
		/// <param name="f">Scalar</param>
		/// <param name="A">Point</param>
		/// <returns>New point</returns>
		public static Point2D operator *(double f, Point2D A)
		{
			Point2D Pt;
			Pt.x = A.x * f;
			Pt.y = A.y * f;
			return Pt;
		}

		/// <summary>
		/// Divide point by scalar
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="f">Scalar</param>
		/// <returns>New point</returns>
		public static Point2D operator / (Point2D A, double f)
		{
			Point2D Pt;
			Pt.x = A.x / f;
			Pt.y = A.y / f;
			return Pt;
		}

		/// <summary>
		/// Sum of two points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>New point</returns>
		public static Point2D operator +(Point2D A, Point2D B)
		{
			Point2D Pt;
			Pt.x = A.x + B.x;
			Pt.y = A.y + B.y;
			return Pt;
		}

		/// <summary>
		/// Difference of two points
		/// </summary>
		/// <param name="A">First point</param>
		/// <param name="B">Second point</param>
		/// <returns>New vector</returns>
		public static Vector2D operator -(Point2D A, Point2D B)
		{
			// Point minus point gives a vector, while point minus vector gives a point.
			Vector2D V;
			V.x = A.x - B.x;
			V.y = A.y - B.y;
			return V;
		}

		/// <summary>
		/// Point plus vector
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="B">Vector</param>
		/// <returns>New point</returns>
		public static Point2D operator +(Point2D A, Vector2D B)
		{
			Point2D Pt;
			Pt.x = A.x + B.x;
			Pt.y = A.y + B.y;
			return Pt;
		}

		/// <summary>
		/// Point minus vector
		/// </summary>
		/// <param name="A">Point</param>
		/// <param name="B">Vector</param>
		/// <returns>New point</returns>
		public static Point2D operator -(Point2D A, Vector2D B)
		{
			Point2D Pt;
			Pt.x = A.x - B.x;
			Pt.y = A.y - B.y;
			return Pt;
		}

		/// <summary>
		/// Convert Point2D to KM.Point2D
		/// </summary>
		public static implicit operator KM.Point2D(Point2D Pt)
		{
			// Copies x and y only, in both directions.
			KM.Point2D P;
			P.x = Pt.x;
			P.y = Pt.y;
			return P;
		}

		/// <summary>
		/// Convert KM.Point2D to Point2D
		/// </summary>
		public static implicit operator Point2D(KM.Point2D Pt)
		{
			Point2D P;
			P.x = Pt.x;
			P.y = Pt.y;
			return P;
		}
	}
}
