/*
 * Turns Revit boundary curves into KM contours for export. Each curve is scaled from feet to
 * millimetres, moved into the given UCS, required to lie in its XY plane and chained into a list
 * of vertices with bulges held by a Contour instance. When a chain closes, ToKmConts turns it into
 * one or more oriented KM contours. GroupContours then arranges all contours into groups of one
 * outer contour followed by its holes. The two DefineContours overloads drive this and differ in
 * how they decide where one contour ends.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using RalriZo;
using RalriZo.Exceptions;
using KM;

namespace RalriZo.MathD
    {
    class Contour
        {
        /// <summary>
        /// A contour vertex. fBl is the bulge of the segment from this vertex to the next: the
        /// tangent of a quarter of its sweep angle. It is 0 for a straight segment and 1 for a half
        /// circle.
        /// </summary>
        public struct Vertex
            {
            public Point2D P;

            public double fBl;


            public static implicit operator Point2D(Vertex V)
                {
                return V.P;
                }
            }


        /// <summary>
        /// Vertices of the chain being built, in travel order; when a closing segment is
        /// recognised, the edge from the last vertex back to the first stays implicit and is not
        /// stored.
        /// </summary>
        public LinkedList<Vertex> m_Pts;


        public Contour()
            {
            m_Pts = new LinkedList<Vertex>();
            }

        public static Vertex Vert(Point2D Pt)
            {
            Vertex V;
            V.P = Pt;
            V.fBl = 0d;
            return V;
            }

        public static Vertex Vert(Point2D Pt, double fBulge)
            {
            Vertex V;
            V.P = Pt;
            V.fBl = fBulge;
            return V;
            }


        public void Clear()
            {
            m_Pts.Clear();
            }


        /// <summary>
        /// Adds a straight segment given in either direction. bIsClosingSegment is set when the
        /// segment connects the last vertex with the first, and nothing is added then, since that
        /// edge is implicit.
        /// </summary>
        public void AppendLine(Line2D L, ref bool bIsClosingSegment)
            {
            bIsClosingSegment = false;

            if (m_Pts.Count == 0)
                {
                m_Pts.AddLast(Vert(L.P0));
                m_Pts.AddLast(Vert(L.P1));

                return;
                }

            if (L.P0 == Last() && L.P1 == First() ||
                L.P1 == Last() && L.P0 == First())
                {
                bIsClosingSegment = true;
                return;
                }


            // The segment continues from the last vertex, so only its far end is new; the next
            // case handles the same segment given reversed.
            if (L.P0 == Last() && L.P1 != Last())
                {
                m_Pts.AddLast(Vert(L.P1));
                return;
                }

            if (L.P0 != Last() && L.P1 == Last())
                {
                m_Pts.AddLast(Vert(L.P0));
                return;
                }


            // The segment touches neither end: both points are appended, so the chain gets a
            // straight edge across the gap.
            if (L.P0 != Last() && L.P1 != Last())
                {
                m_Pts.AddLast(Vert(L.P0));
                m_Pts.AddLast(Vert(L.P1));
                }
            }

        /// <summary>
        /// Used for tessellated curves: a point equal to the first vertex closes the contour, and a
        /// repeat of the last vertex is skipped, which drops the shared endpoints of consecutive
        /// polylines.
        /// </summary>
        public void AppendPoint(Point2D P, ref bool bIsClosingSegment)
            {
            bIsClosingSegment = false;

            if (m_Pts.Count == 0)
                {
                m_Pts.AddLast(Vert(P));
                return;
                }


            if (P == First())
                {
                bIsClosingSegment = true;
                return;
                }


            if (P != Last())
                {
                m_Pts.AddLast(Vert(P));
                }
            }

        /// <summary>
        /// A full circle must form a contour of its own, so any pending vertices raise
        /// kUnclPrevCont. It is stored as two vertices on opposite sides of the centre along x,
        /// each with bulge 1, giving two half circles.
        /// </summary>
        public void AppendCircle(Point2D C, double fRadius, ref bool bIsClosingSegment)
            {
            if (m_Pts.Count != 0)
                {
                throw new ContourException(ContourException.Coz.kUnclPrevCont);
                }

            Vector2D di = new Vector2D(fRadius, 0d);

            this.m_Pts.AddLast(Vert(C - di, 1));
            this.m_Pts.AddLast(Vert(C + di, 1));

            bIsClosingSegment = true;
            }

        public void AppendArc(Line2D L, Point2D C, Point2D Pm, ref bool bIsClosingSegment)
            {
            Vector2D rc = L.P0 - C;
            Vector2D rl = L.P1 - C;
            Vector2D rm = Pm - C;


            // Start and end angles are in degrees around the centre; the end is raised by 360 when
            // needed so the counterclockwise sweep fAngH lies between 0 and 360.
            double fAngH1 = Math.Atan2(rc.y, rc.x) / Math.PI * 180d;

            double fAngH2 = Math.Atan2(rl.y, rl.x) / Math.PI * 180d;

            if (fAngH2 < fAngH1)
                {
                fAngH2 += 360d;
                }

            double fAngH = fAngH2 - fAngH1;


            // Rotating the start radius by half the sweep must reach the arc's midpoint; if it
            // does not, the arc runs clockwise and the sweep becomes negative. Example: start at
            // 0°, end at 90° and midpoint at 225° give fAngH 90, which fails, then -270, whose
            // half, -135, lands at 225°.
            if (Vector2D.Rotate(rc, fAngH / 2d) != rm)
                {
                fAngH -= 360d;

                if (Vector2D.Rotate(rc, fAngH / 2d) != rm)
                    {
                    throw new ContourException(ContourException.Coz.kErrArc);
                    }
                }

            // The bulge is tan(sweep/4): 90° gives tan(22.5°) ≈ 0.414, and -270° gives tan(-67.5°)
            // ≈ -2.414.
            double fBulge = Math.Tan(fAngH / 4d / 180 * Math.PI);


            if (m_Pts.Count == 0)
                {
                m_Pts.AddLast(Vert(L.P0, fBulge));
                m_Pts.AddLast(Vert(L.P1));

                return;
                }



            // The arc closes the chain. Its bulge goes on the last vertex, which starts the
            // implicit closing edge, and is negated when the arc is given from the first vertex
            // towards the last.
            if (L.P0 == Last() && L.P1 == First() ||
                L.P1 == Last() && L.P0 == First())
                {
                bIsClosingSegment = true;

                var v = m_Pts.Last;
                Vertex V = v.Value;
                V.fBl = (L.P0 == Last() && L.P1 == First()) ? fBulge : -fBulge; 
                v.Value = V; 

                return;
                }


            // The arc continues from the last vertex, so that vertex takes the bulge and the arc's
            // end is appended.
            if (L.P0 == Last() && L.P1 != Last())
                {
                var v = m_Pts.Last;
                Vertex V = v.Value;
                V.fBl = fBulge; 
                v.Value = V; 

                m_Pts.AddLast(Vert(L.P1));

                return;
                }

            // The arc is given backwards and is traversed from P1 to P0, so the bulge on the last
            // vertex is negated.
            if (L.P0 != Last() && L.P1 == Last())
                {
                var v = m_Pts.Last;
                Vertex V = v.Value;
                V.fBl = -fBulge; 
                v.Value = V; 

                m_Pts.AddLast(Vert(L.P0));

                return;
                }


            if (L.P0 != Last() && L.P1 != Last())
                {
                m_Pts.AddLast(Vert(L.P0, fBulge));
                m_Pts.AddLast(Vert(L.P1));
                }
            }

        public Vertex Last()
            {
            return m_Pts.Last.Value;
            }

        public Vertex First()
            {
            return m_Pts.First.Value;
            }

        public bool HasBulges()
            {
            bool b = false;

            foreach(Vertex V in m_Pts)
                {
                if (V.fBl != 0)
                    {
                    b = true;
                    break;
                    }
                }

            return b;
            }


        /// <summary>
        /// Builds a KM outer contour from the vertices, setting bulges only when some are non-zero,
        /// then tests it with Normalize on a copy that has ApproxRounds(1) applied. If Normalize
        /// yields no extra contours, keeps the vertex count and keeps the absolute area within
        /// 0.00001, the original with exact bulges is kept. Otherwise the normalized contour and
        /// its extra pieces are added instead.
        /// </summary>
        public void ToKmConts(LinkedList<KmContour> Conts)
            {
            Array Pts = Array.CreateInstance(typeof(KM.Point2D), m_Pts.Count);
            int i = 0;

            foreach (Vertex V in m_Pts)
                {
                Pts.SetValue((KM.Point2D)(Point2D)V, i);
                i++;
                }

            KmContour L2 = KmCreator.New("Km.KmContour") as KmContour;

            L2.Type = KmContourTypeEnum.kContTypeOut;
            L2.SetPoints(ref Pts);

            if (HasBulges())
                {
                i = 0;

                foreach (Vertex V in m_Pts)
                    {
                    L2.SetBulge(i, V.fBl);
                    i++;
                    }
                }


            KmContour Src1 = L2.Clone() as KmContour;

            Src1.ApproxRounds(1);


            KmContour Res = Src1.Clone() as KmContour;
            
            Array Intss = Array.CreateInstance(typeof(KmContour), 0);

            Res.Normalize(false, ref Intss);


            double fSrcSq = Src1.GetArea();
            double fResSq = Res.GetArea();


            if (Intss.Length == 0 &&
                Src1.Count == Res.Count &&
                MatD.Eq(Math.Abs(fSrcSq), Math.Abs(fResSq), 0.00001))
                {
                // Reversed so the kept contour has a positive signed area.
                if (fSrcSq < 0)
                    {
                    L2.Reverse();
                    }

                Conts.AddLast(L2);
                }
            else
                {
                // The normalized contour is given the same orientation as the source.
                if (Math.Sign(fResSq) != Math.Sign(fSrcSq))
                    {
                    Res.Reverse();
                    }

                Conts.AddLast(Res);

                foreach (KmContour L1 in Intss)
                    {
                    if (Math.Abs(L1.GetArea()) < 100d)// 10x10 = 100mm2
                        {
                        continue;
                        }

                    // Each extra piece is reversed as needed so it has a positive area.
                    if (L1.GetArea() < 0)
                        {
                        L1.Reverse();
                        }

                    Conts.AddLast(L1);
                    }
                }
            }


        /// <summary>
        /// Converts one Revit curve and appends it to the chain; bContourFinished reports that the
        /// curve closed the contour. Lines and arcs keep their exact geometry, and any other curve
        /// is approximated by the points from Tessellate.
        /// </summary>
        public void AddCurve(Curve Curv, KmUcs Ucs, ref bool bContourFinished)
            {
            // c_fPrec is the allowed distance from the UCS plane in millimetres after the
            // transform; c_fFtMm converts Revit's internal feet to millimetres (1 ft = 304.8 mm).
            const double c_fPrec = 0.00001d;

            const double c_fFtMm = 304.8d;


            if (!Curv.IsBound)
                {
                throw new ExportToLiraException(ExportToLiraException.Coz.kUnbCenter, null);
                }


            if (Curv is Line)
                {
                Line LN = Curv as Line;

                Line3D Ln;
                Ln = new Line3D(LN.get_EndPoint(0), LN.get_EndPoint(1));


                Ln.P0 = MathKm.Transform(Ln.P0 * c_fFtMm, Ucs);
                Ln.P1 = MathKm.Transform(Ln.P1 * c_fFtMm, Ucs);

                // Lines that shrink to a point after the transform are skipped and leave the chain
                // unchanged.
                if (Ln.P0 == Ln.P1)
                    {
                    return;
                    }

                if (Math.Abs(Ln.P0.z) > c_fPrec || Math.Abs(Ln.P1.z) > c_fPrec)
                    {
                    throw new ContourException(ContourException.Coz.kNoFlat);
                    }


                Line2D L;

                L.P0 = (Point2D)Ln.P0;
                L.P1 = (Point2D)Ln.P1;


                AppendLine(L, ref bContourFinished);
                }
            else if (Curv is Arc)
                {
                Arc A = Curv as Arc;

                Line2D L;

                L.P0 = (Point2D)MathKm.Transform((Point3D)A.get_EndPoint(0) * c_fFtMm, Ucs);
                L.P1 = (Point2D)MathKm.Transform((Point3D)A.get_EndPoint(1) * c_fFtMm, Ucs);

                Point2D C = (Point2D)MathKm.Transform((Point3D)A.Center * c_fFtMm, Ucs);
                Point2D Pm = (Point2D)MathKm.Transform((Point3D)A.Evaluate(0.5, true) * c_fFtMm, Ucs);


                // A closed arc is a full circle: both ends coincide, and the midpoint lies
                // diametrically opposite the start through the centre.
                if (L.P0 == L.P1 && (C - Pm == -(C - L.P0)))
                    {
                    AppendCircle(C, A.Radius * c_fFtMm, ref bContourFinished);
                    }
                else
                    {
                    AppendArc(L, C, Pm, ref bContourFinished);
                    }
                }
            else
                {
                IList<XYZ> Pts = Curv.Tessellate();


                for (int i = 0, imax = Pts.GetSize(); i < imax; i++)
                    {
                    Point3D P = Pts.GetItem(i);


                    P = MathKm.Transform(P * c_fFtMm, Ucs);


                    if (Math.Abs(P.z) > c_fPrec)
                        {
                        throw new ContourException(ContourException.Coz.kNoFlat);
                        }

                    AppendPoint((Point2D)P, ref bContourFinished);
                    }

                Pts.Dispose();
                }
            }


        /// <summary>
        /// Feeds curves in the given order, so each contour's curves must be consecutive. Each time
        /// a closing segment is seen, the chain is converted and cleared; a chain still open after
        /// the last curve raises kErrClose.
        /// </summary>
        public static LinkedList<KmContour[]> DefineContours(IList<Curve> Curvs, KmUcs Ucs)
            {
            LinkedList<KmContour> Conts = new LinkedList<KmContour>();

            Contour Cn = new MathD.Contour();
            bool bContourFinished = false;

            foreach(Curve Curv in Curvs)
                {
                Cn.AddCurve(Curv, Ucs, ref bContourFinished);

                if (bContourFinished)
                    {
                    Cn.ToKmConts(Conts);

                    Cn.Clear();
                    bContourFinished = false;
                    }
                }

            if (Cn.m_Pts.Count != 0)
                {
                throw new ContourException(ContourException.Coz.kErrClose);
                }


            LinkedList<KmContour[]> Res = GroupContours(Conts);

            return Res;
            }


        /// <summary>
        /// Returns clones with positive orientation, judged on a copy with ApproxRounds(10)
        /// applied. The input contours are reversed and typed as outer as well, and GroupContours
        /// returns those inputs. The output keeps the input order, so indices match.
        /// </summary>
        public static List<KmContour> MakeOuterAndCounterclockwise(List<KmContour> Cs0)
            {
            const double c_f = 10d;


            List<KmContour> Res = new List<KmContour>();

            foreach (KmContour C in Cs0)
                {
                KmContour Cr = C.Clone() as KmContour;

                KmContour CF = C.Clone() as KmContour;

                CF.ApproxRounds(c_f);


                if (CF.GetArea() < 0)
                    {
                    Cr.Reverse();
                    C.Reverse();
                    }


                Cr.Type = KmContourTypeEnum.kContTypeOut;
                C.Type = KmContourTypeEnum.kContTypeOut;

                Res.Add(Cr);
                }

            return Res;
            }

        /// <summary>
        /// Looks for a point inside the contour by stepping off each edge midpoint along the edge's
        /// perpendicular, with offsets 100, 10, 1 and so on down to about 0.0001. Degenerate edges
        /// are skipped, and the edge list wraps from the last vertex to the first. Returns false if
        /// no candidate falls inside.
        /// </summary>
        private static bool FindOuterContourInnerPt(KmContour OuterCont, ref KM.Point2D InnerPt)
            {
            for (double fStep = 100d; fStep > 0.00001d; fStep /= 10d)
                {
                int n = OuterCont.Count;

                for (int i = 0; i < n; i++)
                    {
                    Point2D P0 = OuterCont[i];
                    Point2D P1 = OuterCont[(i + 1) % n];

                    if (P0 == P1)
                        {
                        continue;
                        }

                    Vector2D v = P1 - P0;
                    Point2D m = (P0 + P1) / 2;
                    Vector2D vn = v.Rotate90().Norm();

                    InnerPt = m + vn * fStep;

                    if (OuterCont.IsPointInside(ref InnerPt))
                        {
                        return true;
                        }
                    }
                }

            return false;
            }

        /// <summary>
        /// Returns the indices of the other contours that contain an interior point of C and have a
        /// larger area, which are the contours enclosing C; areas are compared on ApproxRounds(10)
        /// copies.
        /// </summary>
        private static List<int> FindOuterContourNos(KmContour C, List<KmContour> Cs)
            {
            const double c_f = 10d;


            List<int> Res = new List<int>();

            KM.Point2D InnerPt = new KM.Point2D();

            if (!FindOuterContourInnerPt(C, ref InnerPt))
                {
                InnerPt = C[0];
                }


            for (int i = 0; i < Cs.Count; i++)
                {
                KmContour CF = Cs[i];

                if (C == CF)
                    {
                    continue;
                    }

                KmContour CFk = CF.Clone() as KmContour;

                CFk.ApproxRounds(c_f);

                KmContour Ck = C.Clone() as KmContour;

                Ck.ApproxRounds(c_f);


                if (CFk.IsPointInside(ref InnerPt))
                    {
                    if (Ck.GetArea() < CFk.GetArea())
                        {
                        Res.Add(i);
                        }
                    }
                }

            return Res;
            }

        /// <summary>
        /// Repeatedly takes a contour that no remaining contour encloses as an outer contour.
        /// Contours whose only remaining encloser it is become its holes, typed as inner and
        /// reversed. All of these are then removed from the enclosure lists and the scan restarts.
        /// Example: if A encloses B and B encloses C, then A with hole B forms the first group, and
        /// C, freed from both, forms the second.
        /// </summary>
        public static LinkedList<KmContour[]> GroupContours(LinkedList<KmContour> Cs00)
            {
            List<KmContour> Cs0 = new List<KmContour>(Cs00);

            List<KmContour> Cs = MakeOuterAndCounterclockwise(Cs0);



            // InnerCnts[i] lists the indices of the contours enclosing contour i; index i matches
            // in both Cs and Cs0.
            List<int>[] InnerCnts = new List<int>[Cs.Count];

            for (int i = 0; i < Cs.Count; i++)
                {
                InnerCnts[i] = FindOuterContourNos(Cs[i], Cs);
                }


            LinkedList<KmContour[]> Res = new LinkedList<KmContour[]>();


            for (int iO = 0; iO < Cs0.Count; iO++)
                {
                KmContour CO0 = Cs0[iO];

                if (CO0 == null)
                    {
                    continue;
                    }

                if (InnerCnts[iO].Count != 0)
                    {
                    continue;
                    }


                List<int> InnerContInds = new List<int>();
                InnerContInds.Add(iO);


                List<KmContour> N = new List<KmContour>();

                N.Add(CO0);

                for (int iI = 0; iI < Cs0.Count; iI++)
                    {
                    KmContour CI0 = Cs0[iI];

                    if (iO == iI || CI0 == null)
                        {
                        continue;
                        }


                    List<int> IC = InnerCnts[iI];


                    if (IC.IndexOf(iO) != -1)
                        {
                        // Contours that also lie inside a further contour wait for a later round,
                        // where they become outer contours of their own.
                        if (IC.Count == 1)
                            {
                            CI0.Type = KmContourTypeEnum.kContTypeIn;
                            CI0.Reverse();

                            N.Add(CI0);

                            Cs0[iI] = null;

                            InnerContInds.Add(iI);
                            }
                        }
                    }

                Res.AddLast(N.ToArray());


                foreach (List<int> un in InnerCnts)
                    {
                    foreach (int toRemove in InnerContInds)
                        {
                        un.Remove(toRemove);
                        }
                    }

                // Setting iO to -1 makes the loop increment restart the scan at 0 after each
                // group, since removing enclosers can turn earlier contours into outer ones.
                Cs0[iO] = null;
                iO = -1;
                }

            return Res;
            }


        /// <summary>
        /// Each loop of the area load is taken as one closed contour: its curves are chained and
        /// converted at the end of the loop, whatever the closing flag reports.
        /// </summary>
        public static LinkedList<KmContour[]> DefineContours(AreaLoad Ld, KmUcs Ucs)
            {
            LinkedList<KmContour> Conts = new LinkedList<KmContour>();

            Contour Cn = new Contour();


            for (int i = 0, imax = Ld.NumLoops; i < imax; i++)
                {
                for (int k = 0, kmax = Ld.get_NumCurves(i); k < kmax; k++)
                    {
                    Curve Curv = Ld.get_Curve(i, k);

                    bool bContourFinished = false;

                    Cn.AddCurve(Curv, Ucs, ref bContourFinished);
                    }

                Cn.ToKmConts(Conts);

                Cn.Clear();
                }


            LinkedList<KmContour[]> Res = GroupContours(Conts);

            return Res;
            }


        public static XYZ EndPoint(Curve Curv, int i)
        {
            return Curv.get_EndPoint(i);
        }
        }
    }
