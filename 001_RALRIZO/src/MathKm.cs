/*
 * Distance and frame helpers built around the KM coordinate-system object. Points and vectors are
 * converted to KM types, passed to an IKmUcs, and converted back. The point-to-segment distance
 * reuses the single static m_s_Ucs and resets it to the segment's frame on every call. The
 * segment-to-segment distance takes the smallest of four endpoint distances and the closest
 * interior approach.
 */
using System;

namespace MathD
{
    using KM;
    using RalriZo;
    using System;

    internal static class MathKm
    {
        public static Point3D Transform(Point3D P0, KmUcs UcsTo, KmUcs UcsFrom)
        {
            KM.Point3D Pt = (KM.Point3D)P0;
            return (Point3D)((KM.IKmUcs)UcsTo).Transform(ref Pt, UcsFrom);
        }

        /// <summary>
        /// Builds X and Y axes from Normal. When both the X and Y components of the normalized
        /// normal are below 1/64, world Y is combined with N to form X; otherwise world Z is used.
        /// Y then comes from N and X.
        /// </summary>
        public static void ArbitraryAxisAlgorithm(Vector3D Normal, out Vector3D X, out Vector3D Y)
        {
            Vector3D N = Normal.Norm();
            Vector3D Wy = new Vector3D(0.0, 1.0, 0.0);
            Vector3D Wz = new Vector3D(0.0, 0.0, 1.0);
            if ((Math.Abs(N.x) < 1.0 / 64) && (Math.Abs(N.y) < 1.0 / 64))
            {
                X = Wy * N;
            }
            else
            {
                X = Wz * N;
            }
            Y = N * X;
        }

        public static Vector3D TransformVector(Vector3D V0, KmUcs UcsTo, KmUcs UcsFrom)
        {
            KM.Vector3D V = (KM.Vector3D)V0;
            return (Vector3D)((KM.IKmUcs)UcsTo).TransformVector(ref V, UcsFrom);
        }

        /// <summary>
        /// Equal endpoints give the distance to that point. Otherwise the shared frame is set from
        /// P0 and P1, P is expressed in it, and PtFromOL measures the distance there.
        /// </summary>
        public static double GetDistance(Line3D L, Point3D P)
        {
            if (L.P0 == L.P1)
            {
                return (((L.P0 + L.P1) / 2.0) - P).Len();
            }
            double num = (L.P0 - L.P1).Len();
            KM.Point3D P0 = (KM.Point3D)L.P0;
            KM.Point3D P1 = (KM.Point3D)L.P1;
            KM.Point3D Pt = (KM.Point3D)P;
            ((KM.IKmUcs)m_s_Ucs).SetFromPoints(ref P0, ref P1, 0.0);
            Pt = ((KM.IKmUcs)m_s_Ucs).Transform(ref Pt, null);
            return PtFromOL((Point3D)Pt, num);
        }

        /// <summary>
        /// The interior term covers crossing segments whose closest points are not endpoints; the
        /// four endpoint terms cover every other case.
        /// </summary>
        public static double GetDistance(Line3D L1, Line3D L2)
        {
            if (L1.P0 == L1.P1)
            {
                return GetDistance(L2, (L1.P0 + L1.P1) / 2.0);
            }
            if (L2.P0 == L2.P1)
            {
                return GetDistance(L1, (L2.P0 + L2.P1) / 2.0);
            }
            return Math.Min(Math.Min(Math.Min(GetDistance(L1, L2.P0), GetDistance(L1, L2.P1)), Math.Min(GetDistance(L2, L1.P0), GetDistance(L2, L1.P1))), InteriorDistance(L1, L2));
        }

        /// <summary>
        /// Solves for the parameters s and t of the closest points on the two infinite lines.
        /// Parallel lines, or closest points outside either segment, return double.MaxValue so the
        /// caller's minimum ignores this term. Example: (0,0,0)-(2,0,0) and (1,-1,1)-(1,1,1) give s
        /// = t = 0.5 and distance 1.
        /// </summary>
        private static double InteriorDistance(Line3D L1, Line3D L2)
        {
            double ux = L1.P1.x - L1.P0.x, uy = L1.P1.y - L1.P0.y, uz = L1.P1.z - L1.P0.z;
            double vx = L2.P1.x - L2.P0.x, vy = L2.P1.y - L2.P0.y, vz = L2.P1.z - L2.P0.z;
            double wx = L1.P0.x - L2.P0.x, wy = L1.P0.y - L2.P0.y, wz = L1.P0.z - L2.P0.z;
            double a = ux * ux + uy * uy + uz * uz, b = ux * vx + uy * vy + uz * vz, c = vx * vx + vy * vy + vz * vz;
            double d = ux * wx + uy * wy + uz * wz, e = vx * wx + vy * wy + vz * wz;
            double den = a * c - b * b;
            if (den <= 0.0)
            {
                return double.MaxValue;
            }
            double s = (b * e - c * d) / den, t = (a * e - b * d) / den;
            if (s < 0.0 || s > 1.0 || t < 0.0 || t > 1.0)
            {
                return double.MaxValue;
            }
            double dx = wx + s * ux - t * vx, dy = wy + s * uy - t * vy, dz = wz + s * uz - t * vz;
            return Math.Sqrt(dx * dx + dy * dy + dz * dz);
        }

        /// <summary>
        /// Measures from P to the nearest point of the X-axis range 0..l by clamping x and keeping
        /// the unclamped foot. Example: P (-3,4,0) with l 10 gives Foot (-3,0,0); x is clamped to
        /// 0, the difference is (3,4,0), and the result is 5.
        /// </summary>
        private static double PtFromOL(Point3D P, double l)
        {
            Point3D Foot = new Point3D(P.x, 0.0, 0.0);
            if (P.x < 0.0)
            {
                P.x = 0.0;
            }
            else if (P.x > l)
            {
                P.x = l;
            }
            return (P - Foot).Len();
        }

        /// <summary>
        /// Shared frame object overwritten by every point-to-segment GetDistance call.
        /// </summary>
        public static KM.KmUcs m_s_Ucs = (KmUcs)RalriZo.KmCreator.New("Km.KmUcs");
    }
}
