/*
 * Small value types for 2D vectors and for 2D and 3D segments with tolerance-based comparisons,
 * plus helpers that order a set of segments into one continuous chain. MatD supplies the 1E-5
 * comparisons used throughout, and the implicit conversions let these vectors and segments pass to
 * and from their KM counterparts. LineNormalizer works on whole arrays of Line3D and replaces the
 * caller's array when it reorders it.
 */
namespace MathD
{
    using KM;
    using System;

    /// <summary>
    /// Mutable 2D vector; Norm, Rotate and Rotate90 change the instance they are called on and also
    /// return the new value.
    /// </summary>
    internal struct Vector2D
    {
        public double x;
        public double y;
        /// <summary>
        /// Widens to 3D with z set to 0.
        /// </summary>
        public static explicit operator Vector3D(Vector2D Pt)
        {
            Vector3D V;
            V.x = Pt.x;
            V.y = Pt.y;
            V.z = 0.0;
            return V;
        }

        public Vector2D(double fX, double fY)
        {
            this.x = fX;
            this.y = fY;
        }

        /// <summary>
        /// Each component must match within 1E-05: (0,0) == (0.00001,0) holds, while (0,0) ==
        /// (0.00002,0) does not.
        /// </summary>
        public static bool operator ==(Vector2D A, Vector2D B)
        {
            return ((MatD.Eq(A.x, B.x, 1E-05) && MatD.Eq(A.y, B.y, 1E-05)) ? true : false);
        }

        public static bool operator !=(Vector2D A, Vector2D B)
        {
            return ((MatD.Eq(A.x, B.x, 1E-05) && MatD.Eq(A.y, B.y, 1E-05)) ? false : true);
        }

        /// <summary>
        /// True for both the same and the opposite direction, because the absolute cosine is
        /// compared with 1. A zero-length vector gives a NaN cosine and therefore false.
        /// </summary>
        public bool IsParallelTo(Vector2D B)
        {
            return ((Math.Abs((double) (Math.Abs(Cos(this, B)) - 1.0)) < 1E-05) ? true : false);
        }

        public static Vector2D operator *(Vector2D A, double f)
        {
            return new Vector2D(A.x * f, A.y * f);
        }

        public static Vector2D operator *(double f, Vector2D A)
        {
            return new Vector2D(A.x * f, A.y * f);
        }

        public static Vector2D operator /(Vector2D A, double f)
        {
            return new Vector2D(A.x / f, A.y / f);
        }

        public static Vector2D operator +(Vector2D A, Vector2D B)
        {
            return new Vector2D(A.x + B.x, A.y + B.y);
        }

        public static Vector2D operator -(Vector2D A, Vector2D B)
        {
            return new Vector2D(A.x - B.x, A.y - B.y);
        }

        public static Vector2D operator -(Vector2D A)
        {
            return new Vector2D(-A.x, -A.y);
        }

        /// <summary>
        /// Z component of the 3D cross product, positive when B turns counterclockwise from A:
        /// (1,0)*(0,1) is 1 and (0,1)*(1,0) is -1.
        /// </summary>
        public static double operator *(Vector2D A, Vector2D B)
        {
            return (A.x * B.y) - (A.y * B.x);
        }

        public double Len()
        {
            return Math.Sqrt(this.Len2());
        }

        public double Len2()
        {
            return ((this.x * this.x) + (this.y * this.y));
        }

        /// <summary>
        /// Vectors shorter than 1E-05 are returned unchanged rather than divided by a near-zero
        /// length.
        /// </summary>
        public Vector2D Norm()
        {
            double num = this.Len();
            if (num > 1E-05)
            {
                this.x /= num;
                this.y /= num;
            }
            return this;
        }

        /// <summary>
        /// Rotates counterclockwise by fAngle degrees. Example: (1,0) rotated by 90 gives (about
        /// 6E-17, 1), so an exact quarter turn needs Rotate90.
        /// </summary>
        public Vector2D Rotate(double fAngle)
        {
            double cos = Math.Cos((fAngle * Math.PI) / 180.0);
            double sin = Math.Sin((fAngle * Math.PI) / 180.0);
            this = new Vector2D((this.x * cos) - (this.y * sin), (this.x * sin) + (this.y * cos));
            return this;
        }

        /// <summary>
        /// Rotates the copy received as V and returns it, so the caller's vector stays unchanged.
        /// </summary>
        public static Vector2D Rotate(Vector2D V, double fAngle)
        {
            Vector2D rotated = V;
            rotated.Rotate(fAngle);
            return rotated;
        }

        /// <summary>
        /// Exact counterclockwise quarter turn: (x,y) becomes (-y,x).
        /// </summary>
        public Vector2D Rotate90()
        {
            this = new Vector2D(-this.y, this.x);
            return this;
        }

        public static Vector2D Rotate90(Vector2D V)
        {
            Vector2D rotated = V;
            rotated.Rotate90();
            return rotated;
        }

        /// <summary>
        /// Signed angle in degrees from V1 to V2, counterclockwise positive, folded into (-180,
        /// 180]. Example: V1 (0,-1) is at -90 and V2 (-1,0) is at 180, which gives 270 and then
        /// folds to -90.
        /// </summary>
        public static double Angle(Vector2D V1, Vector2D V2)
        {
            double angle = ((Math.Atan2(V2.y, V2.x) - Math.Atan2(V1.y, V1.x)) * 180.0) / Math.PI;
            angle %= 360.0;
            if (angle <= -180.0)
            {
                angle += 360.0;
            }
            if (angle > 180.0)
            {
                angle -= 360.0;
            }
            return angle;
        }

        /// <summary>
        /// Dot product.
        /// </summary>
        public static double operator %(Vector2D V1, Vector2D V2)
        {
            return ((V1.x * V2.x) + (V1.y * V2.y));
        }

        /// <summary>
        /// The lengths are not checked, so a zero vector gives NaN.
        /// </summary>
        public static double Cos(Vector2D V1, Vector2D V2)
        {
            return ((V1 % V2) / (V1.Len() * V2.Len()));
        }

        /// <summary>
        /// Component-wise copies to and from the KM vector type.
        /// </summary>
        public static implicit operator KM.Vector2D(Vector2D Pt)
        {
            KM.Vector2D V;
            V.x = Pt.x;
            V.y = Pt.y;
            return V;
        }

        public static implicit operator Vector2D(KM.Vector2D Pt)
        {
            Vector2D V;
            V.x = Pt.x;
            V.y = Pt.y;
            return V;
        }
    }

    internal static class MatD
    {
        public const double c_fPrecision = 1E-05;

        /// <summary>
        /// Finds the height at plan point H on the plane through P1, P2 and P3. det is twice the
        /// signed plan area of the triangle, and detZ weights each vertex's z by the plan area of
        /// the triangle H forms with the other two vertices, so pfZ is a barycentric interpolation
        /// that also extrapolates when H lies outside. Returns false and leaves pfZ unchanged when
        /// the plan area is near zero, as for a vertical or collinear triangle.
        /// </summary>
        public static bool GetVertLineProjection(Point2D H, Point3D P1, Point3D P2, Point3D P3, ref double pfZ)
        {
            double dx1 = H.x - P1.x;
            double dx2 = H.x - P2.x;
            double dx3 = H.x - P3.x;
            double dy1 = H.y - P1.y;
            double dy2 = H.y - P2.y;
            double dy3 = H.y - P3.y;
            double det = (((((dx1 * dy2) + (dx2 * dy3)) + (dx3 * dy1)) - (dx1 * dy3)) - (dx2 * dy1)) - (dx3 * dy2);
            double detZ = (((((dx1 * dy2 * P3.z) + (dx2 * dy3 * P1.z)) + (dx3 * dy1 * P2.z)) - (dx1 * dy3 * P2.z)) - (dx2 * dy1 * P3.z)) - (dx3 * dy2 * P1.z);
            if (Math.Abs(det) < c_fPrecision)
            {
                return false;
            }
            pfZ = detZ / det;
            return true;
        }

        /// <summary>
        /// Inclusive tolerance: a difference of exactly fEps counts as equal.
        /// </summary>
        public static bool Eq(double A, double B, double fEps = c_fPrecision)
        {
            return ((Math.Abs((double) (A - B)) <= fEps) ? true : false);
        }

        /// <summary>
        /// Gt and Lt need a margin larger than fEps, while GtEq and LtEq also accept values within
        /// fEps.
        /// </summary>
        public static bool Gt(double A, double B, double fEps = c_fPrecision)
        {
            return ((A > (B + fEps)) ? true : false);
        }

        public static bool GtEq(double A, double B, double fEps = c_fPrecision)
        {
            if (!Eq(A, B, fEps))
            {
                return (A > B);
            }
            return true;
        }

        public static bool Lt(double A, double B, double fEps = c_fPrecision)
        {
            return ((A < (B - fEps)) ? true : false);
        }

        public static bool LtEq(double A, double B, double fEps = c_fPrecision)
        {
            if (!Eq(A, B, fEps))
            {
                return (A < B);
            }
            return true;
        }

        /// <summary>
        /// Relative difference measured against the mean of A and B: A=110 and B=90 give 20/100 =
        /// 0.2. Returns 0 when both values are within fEps of zero.
        /// </summary>
        public static double Diff(double A, double B, double fEps = c_fPrecision)
        {
            double num = 0.0;
            if ((Math.Abs(A) >= fEps) || (Math.Abs(B) >= fEps))
            {
                num = Math.Abs((double) (A - B)) / ((A + B) / 2.0);
            }
            return num;
        }

        public static void Swap<T>(ref T A, ref T B)
        {
            T local = A;
            A = B;
            B = local;
        }
    }

    /// <summary>
    /// 2D segment from P0 to P1; equality compares the endpoints in order, so a reversed segment is
    /// not equal.
    /// </summary>
    internal struct Line2D
    {
        public Point2D P0;
        public Point2D P1;
        public Line2D(Point2D p0, Point2D p1)
        {
            this.P0 = p0;
            this.P1 = p1;
        }

        public static bool operator ==(Line2D A, Line2D B)
        {
            return ((A.P0 == B.P0) && (A.P1 == B.P1));
        }

        public static bool operator !=(Line2D A, Line2D B)
        {
            return ((A.P0 != B.P0) || (A.P1 != B.P1));
        }

        public double Len()
        {
            return (this.P1 - this.P0).Len();
        }

        public double Len2()
        {
            return (this.P1 - this.P0).Len2();
        }

        /// <summary>
        /// Signed distance from A to the infinite line through the segment, positive on the left of
        /// the direction P0 to P1. Example: P0 (0,0), P1 (2,0) and A (1,3) give dir (2,0) and toA
        /// (1,3); their product is 6, and 6 divided by 2 gives 3. A segment with equal endpoints
        /// falls back to the unsigned distance to that point.
        /// </summary>
        public double FindDistL(Point2D A)
        {
            double num;
            if (this.P1 == this.P0)
            {
                num = (A - ((this.P1 + this.P0) / 2.0)).Len();
            }
            else
            {
                Vector2D dir = this.P1 - this.P0;
                Vector2D toA = A - this.P0;
                num = (dir * toA) / dir.Len();
            }
            return num;
        }
    }

    internal struct Line3D
    {
        public Point3D P0;
        public Point3D P1;
        public Line3D(Point3D p0, Point3D p1)
        {
            this.P0 = p0;
            this.P1 = p1;
        }

        public static bool operator ==(Line3D A, Line3D B)
        {
            return ((A.P0 == B.P0) && (A.P1 == B.P1));
        }

        public static bool operator !=(Line3D A, Line3D B)
        {
            return ((A.P0 != B.P0) || (A.P1 != B.P1));
        }

        public double Len()
        {
            return (this.P1 - this.P0).Len();
        }

        public double Len2()
        {
            return (this.P1 - this.P0).Len2();
        }

        /// <summary>
        /// Distance from A to the line through P0 and P1, taken as a length and so never negative,
        /// unlike the 2D version; equal endpoints give the distance to that point.
        /// </summary>
        public double FindDistL(Point3D A)
        {
            double num;
            if (this.P1 == this.P0)
            {
                num = (A - ((this.P1 + this.P0) / 2.0)).Len();
            }
            else
            {
                Vector3D dir = this.P1 - this.P0;
                Vector3D toA = A - this.P0;
                num = (dir * toA).Len() / dir.Len();
            }
            return num;
        }

        /// <summary>
        /// Same segment with its direction reversed.
        /// </summary>
        public Line3D Inv()
        {
            return new Line3D { P0 = this.P1, P1 = this.P0 };
        }

        /// <summary>
        /// P0 and P1 map to Pt1 and Pt2 of the KM line, and back again in the reverse conversion.
        /// </summary>
        public static implicit operator KM.Line3D(Line3D A)
        {
            KM.Line3D line3d;
            line3d.Pt1 = (KM.Point3D)A.P0;
            line3d.Pt2 = (KM.Point3D)A.P1;
            return line3d;
        }

        public static implicit operator Line3D(KM.Line3D A)
        {
            Line3D line3d;
            line3d.P0 = (Point3D)A.Pt1;
            line3d.P1 = (Point3D)A.Pt2;
            return line3d;
        }
    }

    internal static class LineNormalizer
    {
        public static void Swap(ref Point3D P1, ref Point3D P2)
        {
            Point3D P = P1;
            P1 = P2;
            P2 = P;
        }

        /// <summary>
        /// Orders the segments into one continuous chain grown from both ends of Ls[0], flipping
        /// segments whose direction does not fit. Each pass scans the unused segments and attaches
        /// any whose endpoint matches the chain's current end P or start P0; if a whole pass
        /// attaches nothing, the array is left as it was. Example: A-B, C-B, C-D: C-B touches the
        /// end B with its P1, so it is flipped and the end becomes C, then C-D attaches, giving
        /// A-B, B-C, C-D.
        /// </summary>
        public static void NormalizeLine(ref Line3D[] Ls)
        {
            uint index;
            if (Ls.Length >= 2)
            {
                bool[] used = new bool[Ls.Length];
                bool[] inverted = new bool[Ls.Length];
                System.Collections.Generic.LinkedList<uint> order = new System.Collections.Generic.LinkedList<uint>();
                order.AddLast(0);
                used[0] = true;
                Point3D P0 = Ls[0].P0;
                Point3D P = Ls[0].P1;
                bool chained = true;
                // i counts the segments placed, including Ls[0], so the loop ends once every
                // segment has a place.
                uint i = 1;
                while (i < Ls.Length)
                {
                    bool found = false;
                    for (index = 1; index < Ls.Length; index++)
                    {
                        if (!used[index])
                        {
                            Line3D iiLine = Ls[index];
                            // Checks are tried in this order: end as is, start as is, end flipped,
                            // start flipped. Within a pass, the first segment in index order that
                            // matches is taken, and later segments are tested against the updated
                            // ends.
                            if (iiLine.P0 == P)
                            {
                                used[index] = true;
                                order.AddLast(index);
                                P = iiLine.P1;
                            }
                            else if (iiLine.P1 == P0)
                            {
                                used[index] = true;
                                order.AddFirst(index);
                                P0 = iiLine.P0;
                            }
                            else if (iiLine.P1 == P)
                            {
                                used[index] = true;
                                order.AddLast(index);
                                P = iiLine.P0;
                                inverted[index] = true;
                            }
                            else if (iiLine.P0 == P0)
                            {
                                used[index] = true;
                                order.AddFirst(index);
                                P0 = iiLine.P1;
                                inverted[index] = true;
                            }
                            if (used[index])
                            {
                                found = true;
                                i++;
                            }
                        }
                    }
                    if (!found)
                    {
                        chained = false;
                        break;
                    }
                }
                if (chained)
                {
                    // Built only when every segment was placed, so it has the same length as Ls;
                    // flipped entries are inverted as they are copied.
                    Line3D[] chain = new Line3D[Ls.Length];
                    index = 0;
                    foreach (uint n in order)
                    {
                        Line3D item = Ls[(int)n];
                        if (inverted[(int)n])
                        {
                            item = item.Inv();
                        }
                        chain[(int)index] = item;
                        index = index + 1;
                    }
                    Ls = chain;
                }
            }
        }

        /// <summary>
        /// Reverses a chain in place: each segment is flipped and the order is mirrored, so A-B,
        /// B-C becomes C-B, B-A. The middle element of an odd-length array is flipped but stays
        /// where it is.
        /// </summary>
        public static void InverseLine(ref Line3D[] Lines)
        {
            for (int i = 0; i < Lines.Length; i++)
            {
                Lines[i] = Lines[i].Inv();
            }
            int a = 0;
            int b = Lines.Length - 1;
            while (a < (Lines.Length / 2))
            {
                Line3D item = Lines[b];
                Lines[b] = Lines[a];
                Lines[a] = item;
                a++;
                b--;
            }
        }
    }
}
