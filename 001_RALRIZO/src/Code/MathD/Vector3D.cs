/*
 * A small double-precision 3D vector for geometry work. It provides sum, difference and negation
 * operators, cross product (*) and dot product (%), length and angle helpers, and implicit
 * conversions to and from KM.Vector3D and from Revit's XYZ.
 */
using Autodesk.Revit.DB;
using System;

namespace MathD
{
    internal struct Vector3D
    {
        public double x, y, z;

        public Vector3D(double fX, double fY, double fZ)
        {
            x = fX;
            y = fY;
            z = fZ;
        }

        public static bool operator ==(Vector3D A, Vector3D B)
        {
            return MatD.Eq(A.x, B.x) && MatD.Eq(A.y, B.y) && MatD.Eq(A.z, B.z);
        }

        public static bool operator !=(Vector3D A, Vector3D B)
        {
            return !(A == B);
        }

        public static Vector3D operator +(Vector3D A, Vector3D B)
        {
            return new Vector3D(A.x + B.x, A.y + B.y, A.z + B.z);
        }

        public static Vector3D operator -(Vector3D A, Vector3D B)
        {
            return new Vector3D(A.x - B.x, A.y - B.y, A.z - B.z);
        }

        public static Vector3D operator -(Vector3D A)
        {
            return new Vector3D(-A.x, -A.y, -A.z);
        }

        // векторное произведение
        public static Vector3D operator *(Vector3D A, Vector3D B)
        {
            // For example (1,0,0) * (0,1,0) gives (0,0,1), and swapping the operands gives
            // (0,0,-1).
            return new Vector3D(A.y * B.z - A.z * B.y, A.z * B.x - A.x * B.z, A.x * B.y - A.y * B.x);
        }

        // скалярное произведение
        public static double operator %(Vector3D A, Vector3D B)
        {
            return A.x * B.x + A.y * B.y + A.z * B.z;
        }

        public double Len()
        {
            return Math.Sqrt(Len2());
        }

        public double Len2()
        {
            return x * x + y * y + z * z;
        }

        /// <summary>
        /// Divides the fields in place and returns the result, so the receiver changes too. A
        /// length of 1E-05 or less is left as is. For example, (3,4,0) becomes (0.6,0.8,0).
        /// </summary>
        public Vector3D Norm()
        {
            double num = Len();
            if (num > 1E-05)
            {
                x /= num;
                y /= num;
                z /= num;
            }
            return this;
        }

        public bool IsParallelTo(Vector3D B)
        {
            // Uses the absolute cosine, so opposite directions also count as parallel. A
            // zero-length operand makes the ratio NaN and the result false.
            return Math.Abs(Math.Abs((this % B) / (Len() * B.Len())) - 1.0) < 1E-05;
        }

        // вектор лежит в горизонтальной плоскости с точностью fEps (синус угла к ней)
        public bool IsHorizontal(double fEps)
        {
            // With fEps 0.01, (100,0,1) passes because 1 <= 0.01 * 100.005. A zero vector passes
            // for any finite fEps.
            return Math.Abs(z) <= fEps * Len();
        }

        // угол между векторами, град (0..180)
        public static double Angle(Vector3D V1, Vector3D V2)
        {
            double cos = (V1 % V2) / (V1.Len() * V2.Len());
            // The cosine is clamped because rounding can push it just past ±1, where Math.Acos
            // would return NaN.
            return Math.Acos(Math.Max(-1.0, Math.Min(1.0, cos))) * 180.0 / Math.PI;
        }

        public static implicit operator KM.Vector3D(Vector3D V)
        {
            KM.Vector3D v;
            v.x = V.x;
            v.y = V.y;
            v.z = V.z;
            return v;
        }

        public static implicit operator Vector3D(KM.Vector3D V)
        {
            return new Vector3D(V.x, V.y, V.z);
        }

        public static implicit operator Vector3D(XYZ V)
        {
            return new Vector3D(V.X, V.Y, V.Z);
        }
    }
}
