/*
 * Converts Revit curves lying in one plane into KM contours grouped as an outer boundary plus its
 * holes. DefinePlane derives a KmUcs from the curves' tessellated points, or null if they are not
 * coplanar. AddCurve transforms each curve into that system and appends lines, arcs, circles or
 * points to a Contour's vertex list until a segment closes it. ToKmConts exports each closed list,
 * splitting it when Normalize changes it, and GroupContours nests the results by containment.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using KM;
using MathD;
using RalriZo;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Exceptions
{
    /// <summary>
    /// Contour-building error; Message maps each Coz code to a resource text without formatting,
    /// and an unknown code yields an empty string.
    /// </summary>
    class ContourException : CodeException
    {
        public override string Message
        {
            get
            {
                String strMes = "";
                switch (Code)
                {
                    case (int)Coz.kUnclPrevCont: strMes = RalriZo.Properties.Resources.ERR_CONTCLOSED; break;
                    case (int)Coz.kErrArc      : strMes = RalriZo.Properties.Resources.ERR_CONTARC; break;
                    case (int)Coz.kErrClose    : strMes = RalriZo.Properties.Resources.ERR_CONTCLOSE; break;
                    case (int)Coz.kNoFlat      : strMes = RalriZo.Properties.Resources.ERR_CONTNOFLAT; break;
                }
                return strMes;
            }
        }

        public enum Coz : int
        {
            kUnclPrevCont = 700,
            kErrArc       = 701,
            kErrClose     = 702,
            kNoFlat       = 703,
        }

        public ContourException(Coz Code) : base((int)Code) { }
    }
}

namespace MathD
{
    /// <summary>
    /// Accumulates one contour as a linked list of 2D vertices with bulges, then exports it; the
    /// static members drive this over a set of curves and group the results.
    /// </summary>
    class Contour
    {
        public struct Vertex
        {
            public Point2D P; // point
            public Double fBl; // bulge coeff between this and next vertex

            public static implicit operator Point2D(Vertex V) { return V.P; }
        }

        /// <summary>
        /// Vertices in traversal order. A segment joining the last vertex back to the first adds no
        /// vertex; it only raises the closing flag, and the closing edge stays implicit.
        /// </summary>
        public LinkedList<Vertex> m_Pts;


        public Contour() { m_Pts = new LinkedList<Vertex>(); }

        public static Vertex Vert(Point2D Pt) { Vertex V; V.P = Pt; V.fBl = 0; return V;  }

        public static Vertex Vert(Point2D Pt, Double fBulge) { Vertex V; V.P = Pt; V.fBl = fBulge; return V; }

        public void Clear() { m_Pts.Clear(); }

        /// <summary>
        /// Takes a segment in either direction. If it joins the last vertex and the first (either
        /// way round), it only reports closure. If one end matches the last vertex, the other end
        /// is added; if neither does, both ends are added. Example: with vertices (0,0),(10,0), the
        /// line (10,10)-(10,0) has P1 at the last vertex, so (10,10) is appended.
        /// </summary>
        public void AppendLine(Line2D L, ref bool bIsClosingSegment)
        {
            bIsClosingSegment = false;

            if (m_Pts.Count == 0)
            {
                m_Pts.AddLast(Vert(L.P0));
                m_Pts.AddLast(Vert(L.P1));
            }
            else if (L.P0 == Last() && L.P1 == First() || L.P1 == Last() && L.P0 == First())
                bIsClosingSegment = true;
            else if (L.P0 == Last() && L.P1 != Last())
                m_Pts.AddLast(Vert(L.P1));
            else if (L.P0 != Last() && L.P1 == Last())
                m_Pts.AddLast(Vert(L.P0));
            else if (L.P0 != Last() && L.P1 != Last())
            {
                m_Pts.AddLast(Vert(L.P0));
                m_Pts.AddLast(Vert(L.P1));
            }
        }

        /// <summary>
        /// The first point starts the contour, a point matching the first vertex closes it without
        /// being added, and a point equal to the last vertex is skipped as a duplicate.
        /// </summary>
        public void AppendPoint(Point2D P, ref bool bIsClosingSegment)
        {
            bIsClosingSegment = false;

            if (m_Pts.Count == 0)
            {
                m_Pts.AddLast(Vert(P));
            }
            else if (P == First())
                bIsClosingSegment = true;
            else if (P != Last())
                m_Pts.AddLast(Vert(P));
        }

        /// <summary>
        /// A full circle must be a contour of its own, so pending vertices raise kUnclPrevCont. It
        /// is stored as the two diameter ends through C, each with bulge 1 (tan of 180/4 degrees),
        /// i.e. two half-circles, and is reported closed at once.
        /// </summary>
        public void AppendCircle(Point2D C, double fRadius, ref bool bIsClosingSegment)
        {
            if (m_Pts.Count != 0)
                throw new Exceptions.ContourException(Exceptions.ContourException.Coz.kUnclPrevCont);

            Vector2D D = new Vector2D(fRadius, 0);
            m_Pts.AddLast(Vert(C - D, 1));
            m_Pts.AddLast(Vert(C + D, 1));
            bIsClosingSegment = true;
        }

        /// <summary>
        /// Turns the sweep into a bulge and puts it on whichever vertex starts the arc in chain
        /// direction. Unlike AppendLine and AppendPoint, it never clears bIsClosingSegment; it only
        /// sets it.
        /// </summary>
        public void AppendArc(Line2D L, Point2D C, Point2D Pm, ref bool bIsClosingSegment)
        {
            Vector2D DP0 = L.P0 - C;
            Vector2D DP1 = L.P1 - C;
            Vector2D DPm = Pm - C;

            // Angles are in degrees; f1 is lifted by 360 so the counterclockwise sweep lies in [0,
            // 360). Example: P0 at 90 and P1 at 0 gives 270.
            double f0 = Math.Atan2(DP0.y, DP0.x) / Math.PI * 180;
            double f1 = Math.Atan2(DP1.y, DP1.x) / Math.PI * 180;
            if (f1 < f0)
                f1 += 360.0;
            double fAngle = f1 - f0;
            Vector2D Dm = Vector2D.Rotate(DP0, fAngle / 2);
            // If Vector2D.Rotate of P0's radius by half the sweep misses the given midpoint, the
            // negative sweep is tried. If that also misses, the points do not describe one arc and
            // kErrArc is thrown.
            if (Dm != DPm)
            {
                fAngle = fAngle - 360.0;
                Dm = Vector2D.Rotate(DP0, fAngle / 2);
                if (Dm != DPm)
                    throw new Exceptions.ContourException(Exceptions.ContourException.Coz.kErrArc);
            }

            // Bulge is tan(sweep/4), signed by direction: a 90 degree sweep gives tan(22.5
            // degrees), about 0.414, and -90 gives -0.414.
            double fBulge = Math.Tan(fAngle / 4 / 180 * Math.PI);

            if (m_Pts.Count == 0)
            {
                m_Pts.AddLast(Vert(L.P0, fBulge));
                m_Pts.AddLast(Vert(L.P1));
            }
            else if (L.P0 == Last() && L.P1 == First() || L.P1 == Last() && L.P0 == First())
            {
                // Closing arc: no vertex is added; the last vertex carries the bulge toward the
                // first, negated when the arc was given from the first vertex to the last.
                bIsClosingSegment = true;
                Vertex V = m_Pts.Last.Value;
                V.fBl = (L.P0 == Last() && L.P1 == First()) ? fBulge : -fBulge;
                m_Pts.Last.Value = V;
            }
            else if (L.P0 == Last() && L.P1 != Last())
            {
                Vertex V = m_Pts.Last.Value;
                V.fBl = fBulge;
                m_Pts.Last.Value = V;
                m_Pts.AddLast(Vert(L.P1));
            }
            else if (L.P0 != Last() && L.P1 == Last())
            {
                // Arc given backwards relative to the chain, so the last vertex carries the
                // negated bulge and the arc's start point is appended.
                Vertex V = m_Pts.Last.Value;
                V.fBl = -fBulge;
                m_Pts.Last.Value = V;
                m_Pts.AddLast(Vert(L.P0));
            }
            else if (L.P0 != Last() && L.P1 != Last())
            {
                m_Pts.AddLast(Vert(L.P0, fBulge));
                m_Pts.AddLast(Vert(L.P1));
            }
        }

        public Vertex Last() { return m_Pts.Last.Value; }

        public Vertex First() { return m_Pts.First.Value; }

        public bool HasBulges()
        {
            bool b = false;
            foreach (Vertex V in m_Pts)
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
        /// Exports the vertices as an outer KmContour with bulges. It then compares that contour
        /// with a copy approximated by ApproxRounds(1) and with a further copy run through
        /// Normalize, which may put extra contours into A3.
        /// </summary>
        public void ToKmConts(LinkedList<KmContour> Conts)
        {
            Array A = Array.CreateInstance(typeof(KM.Point2D), m_Pts.Count);
            Int32 i = 0;
            foreach (Vertex V in m_Pts)
            {
                A.SetValue((KM.Point2D)V.P, i);
                i++;
            }

            KmContour Cont = (KmContour)KmCreator.New("Km.KmContour");
            Cont.Type = KmContourTypeEnum.kmcontourOuter;
            Cont.SetPoints(ref A);

            if (HasBulges())
            {
                i = 0;
                foreach (Vertex V in m_Pts)
                {
                    Cont.SetBulge(i, V.fBl);
                    i++;
                }
            }

            KmContour Cont1 = Cont.Clone() as KmContour;
            Cont1.ApproxRounds(1);

            KmContour Cont2 = Cont1.Clone() as KmContour;
            Array A3 = Array.CreateInstance(typeof(KmContour), 0);
            Cont2.Normalize(false, ref A3);

            double f1 = Cont1.GetArea();
            double f2 = Cont2.GetArea();
            // If Normalize changed nothing (no extra pieces, same vertex count, equal absolute
            // area within 1e-05), the original contour with its exact bulges is kept, reversed if
            // needed so its area is positive.
            if (A3.Length == 0 && Cont1.Count == Cont2.Count 
                && MatD.Eq(Math.Abs(f1), Math.Abs(f2), 1e-05))
            {
                if (f1 < 0)
                    Cont.Reverse();

                Conts.AddLast(Cont);
            }
            else
            {
                // Otherwise the normalized contour is used, oriented to match the approximated
                // copy's area sign. Each split-off piece with absolute area of at least 100 is
                // added with positive area; smaller pieces are dropped.
                if (Math.Sign(f2) != Math.Sign(f1))
                    Cont2.Reverse();

                Conts.AddLast(Cont2);

                foreach (KmContour Cont3 in A3)
                {
                    if (Math.Abs(Cont3.GetArea()) >= 100)
                    {
                        if (Cont3.GetArea() < 0) 
                            Cont3.Reverse();

                        Conts.AddLast(Cont3);
                    }
                }
            }
        } // ToKmConts()

        /// <summary>
        /// Three passes over the bound curves' tessellated points. Pass one takes the first point
        /// as origin and the point farthest from it for the X direction. Pass two finds the point
        /// farthest from that line for the Y side. Pass three returns null if any point, scaled by
        /// FtToMm, lies more than 1e-05 off the plane. Returns null also when no point is found;
        /// Reset precedes each pass.
        /// </summary>
        public static KmUcs DefinePlane(IEnumeratorT<Curve> Curvs)
        {
            Line3D Ln;
            Ln = new Line3D();
            double fLen = -1;
            Curvs.Reset();
            while (Curvs.MoveNext())
            {
                Curve Curv = Curvs.Current;
                if (!Curv.IsBound)
                    continue;
                IList<XYZ> Pts = Curv.Tessellate();
                foreach (XYZ Pt in Pts)
                {
                    Point3D Pt1 = new Point3D(Pt.X, Pt.Y, Pt.Z);
                    if (fLen < 0)
                    {
                        Ln.P0 = Pt1;
                        fLen = 0;
                    }
                    else
                    {
                        double f = (Pt1 - Ln.P0).Len();
                        if (f > fLen)
                        {
                            fLen = f;
                            Ln.P1 = Pt1;
                        }
                    }
                }
                ExportToLira.Dispose(Pts);
            }

            if (fLen == -1)
                return null;

            Point3D PtMax = new Point3D();
            fLen = 0;
            Curvs.Reset();
            while (Curvs.MoveNext())
            {
                Curve Curv = Curvs.Current;
                if (!Curv.IsBound)
                    continue;
                IList<XYZ> Pts = Curv.Tessellate();
                foreach (XYZ Pt in Pts)
                {
                    Point3D Pt1 = new Point3D(Pt.X, Pt.Y, Pt.Z);
                    double f = Ln.FindDistL(Pt1);
                    if (f > fLen)
                    {
                        fLen = f;
                        PtMax = Pt1;
                    }
                }
                ExportToLira.Dispose(Pts);
            }

            KM.Point3D Pt0 = (KM.Point3D)(Ln.P0 * ParamRvt.FtToMm);

            KM.Vector3D XV = (KM.Vector3D)(Ln.P1 - Ln.P0);
            KM.Vector3D YV = (KM.Vector3D)((Ln.P1 - Ln.P0) * (PtMax - Ln.P0) * (Ln.P1 - Ln.P0));
            KmUcs Ucs = (KmUcs)KmCreator.New("Km.KmUcs");
            Ucs.set_Origin(ref Pt0);
            Ucs.set_XAxis(ref XV);
            Ucs.set_YAxis(ref YV);

            Curvs.Reset();
            while (Curvs.MoveNext())
            {
                Curve Curv = Curvs.Current;
                if (!Curv.IsBound)
                    continue;
                IList<XYZ> Pts = Curv.Tessellate();
                foreach (XYZ Pt in Pts)
                {
                    Point3D Pt1 = (Point3D)Pt * ParamRvt.FtToMm;
                    double z = MathKm.Transform(Pt1, Ucs, null).z;
                    if (Math.Abs(z) > 1e-05)
                    {
                        Ucs = null;
                        ExportToLira.Dispose(Pts);
                        return null;
                    }
                }
                ExportToLira.Dispose(Pts);
            }

            // When the Z axis's z component is below 1e-05, zero included, the Y axis is negated,
            // which changes the orientation of the local system.
            if (Ucs.ZAxis.z < 1e-05)
            {
                KM.Vector3D V = (KM.Vector3D)(-(Vector3D)Ucs.get_YAxis());
                Ucs.set_YAxis(ref V);
            }

            return Ucs;

        } // DefinePlane()

        /// <summary>
        /// Unbound curves throw kUnbCenter. Line ends and tessellated points with |z| above 1e-05
        /// throw kNoFlat, while arc points are cast to 2D without that check. The flag is set when
        /// the curve closes the contour.
        /// </summary>
        public void AddCurve(Curve Curv, KmUcs Ucs, ref bool bContourFinished)
        {
            if (!Curv.IsBound)
                throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnbCenter, null);

            if (Curv is Line)
            {
                Line Ln = Curv as Line;
                Line3D Ln1 = new Line3D((Point3D)EndPoint(Ln, 0), (Point3D)EndPoint(Ln, 1));
                Ln1.P0 = MathKm.Transform(Ln1.P0 * ParamRvt.FtToMm, Ucs, null);
                Ln1.P1 = MathKm.Transform(Ln1.P1 * ParamRvt.FtToMm, Ucs, null);

                if (Ln1.P0 == Ln1.P1)
                    return;

                if (Math.Abs(Ln1.P0.z) > 1e-05
                    || Math.Abs(Ln1.P1.z) > 1e-05)
                    throw new Exceptions.ContourException(Exceptions.ContourException.Coz.kNoFlat);

                Line2D Ln2;
                Ln2.P0 = (Point2D)Ln1.P0;
                Ln2.P1 = (Point2D)Ln1.P1;
                AppendLine(Ln2, ref bContourFinished);
            }
            else if (Curv is Arc)
            {
                Arc Arc1 = Curv as Arc;
                Line2D Ln;
                Ln.P0 = (Point2D)MathKm.Transform((Point3D)EndPoint(Arc1, 0) * ParamRvt.FtToMm, Ucs, null);
                Ln.P1 = (Point2D)MathKm.Transform((Point3D)EndPoint(Arc1, 1) * ParamRvt.FtToMm, Ucs, null);

                Point2D C = (Point2D)MathKm.Transform((Point3D)Arc1.Center * ParamRvt.FtToMm, Ucs ,null);
                Point2D Pm = (Point2D)MathKm.Transform((Point3D)Curv.Evaluate(0.5, true) * ParamRvt.FtToMm, Ucs, null);
                // Equal end points with the midpoint diametrically opposite the start are treated
                // as a full circle, with the radius scaled by FtToMm; anything else goes to
                // AppendArc.
                if (Ln.P0 == Ln.P1 && C - Pm == -(C-Ln.P0))
                    AppendCircle(C, Arc1.Radius * ParamRvt.FtToMm, ref bContourFinished);
                else
                    AppendArc(Ln, C, Pm, ref bContourFinished);
            }
            else
            {
                IList<XYZ> Pts = Curv.Tessellate();
                for (Int32 i = 0, iLen = ExportToLira.GetSize(Pts); i < iLen; i++)
                { 
                    Point3D Pt = (Point3D)ExportToLira.GetItem(Pts, i);
                    Pt = MathKm.Transform(Pt * ParamRvt.FtToMm, Ucs, null);
                    if (Math.Abs(Pt.z) > 1e-05)
                        throw new Exceptions.ContourException(Exceptions.ContourException.Coz.kNoFlat);

                    AppendPoint((Point2D)Pt, ref bContourFinished);
                }
                ExportToLira.Dispose(Pts);
            }
        } // AddCurve()

    /// <summary>
    /// Curves must come as consecutive chains, each ending with a closing segment; each closed
    /// chain is exported and the vertex list reused. Leftover vertices throw kErrClose.
    /// </summary>
    public static LinkedList<KmContour[]> DefineContours(IList<Curve> Curvs, KmUcs Ucs)
        {
            LinkedList<KmContour> Conts = new LinkedList<KmContour>();
            Contour Cnt = new Contour();
            bool bContFinished = false;

            foreach (Curve Curv in Curvs)
            {
                Cnt.AddCurve(Curv, Ucs, ref bContFinished);
                if (bContFinished)
                {
                    Cnt.ToKmConts(Conts);
                    Cnt.Clear();
                    bContFinished = false;
                }
            }

            if (Cnt.m_Pts.Count != 0) // last contour wasn't closed
                throw new Exceptions.ContourException(Exceptions.ContourException.Coz.kErrClose);

            return GroupContours(Conts);
        }

        /// <summary>
        /// Returns outer-typed clones with positive area, measured on a copy approximated by
        /// ApproxRounds(10). The inputs are reversed and retyped the same way, so both lists match
        /// in orientation and index.
        /// </summary>
        public static List<KmContour> MakeOuterAndCounterclockwise(List<KmContour> Cs0)
        {
            List<KmContour> Cs = new List<KmContour>();

            foreach (KmContour Cont0 in Cs0)
            {
                KmContour Cont = (KmContour)Cont0.Clone();
                KmContour Cont2 = (KmContour)Cont0.Clone();
                Cont2.ApproxRounds(10);
                if (Cont2.GetArea() < 0)
                {
                    Cont.Reverse();
                    Cont0.Reverse();
                }

                Cont.Type = KmContourTypeEnum.kmcontourOuter;
                Cont0.Type = KmContourTypeEnum.kmcontourOuter;

                Cs.Add(Cont);
            }

            return Cs;
        }

        // отыскать внутреннюю точку внешнего контура
        static bool FindOuterContourInnerPt(KmContour OuterCont, ref KM.Point2D InnerPt)
        {
            // Probes a point beside each edge midpoint along the rotated unit normal. Offsets
            // start at 100 and are divided by 10 down to about 1e-04, and the first probe inside
            // the contour is returned. Coincident vertices are skipped, and the last edge wraps to
            // vertex 0.
            for (double d = 100; d > 1e-05; d /= 10)
            {
                for (int i0 = 0, i1 = OuterCont.Count; i0 < i1; i0++)
                {
                    Point2D P0 = OuterCont.get_Item(i0);
                    Point2D P1 = OuterCont.get_Item((i0 + 1) % i1);
                    if (P0 == P1) // coincident points
                        continue;

                    Vector2D V01 = (P1 - P0);
                    Point2D Pm = (P0 + P1) / 2;
                    Vector2D Vn = V01.Rotate90().Norm();

                    InnerPt = (KM.Point2D)(Pm + Vn * d);
                    KM.Point2D _InnerPt = InnerPt;
                    if (OuterCont.IsPointInside(ref _InnerPt))
                        return true;
                }
            }

            return false;

        } // FindOuterContourInnerPt()

        // найти контура, в которые вложен осматриваемый контур
        static List<Int32> FindOuterContourNos(KmContour C, List<KmContour> Cs)
        {
            // Indices of other contours that contain an interior point of C (its first vertex if
            // no probe is found) and have a larger approximated area; C itself is skipped by
            // reference.
            List<Int32> HoleConts = new List<Int32>();

            KM.Point2D InnerPt = new KM.Point2D() ;
            if (!FindOuterContourInnerPt(C, ref InnerPt))
                InnerPt = C.get_Item(0);

            for (Int32 c1 = 0; c1 < Cs.Count; c1++)
            {
                KmContour C1 = Cs[c1];
                if (C == C1)
                    continue;

                KmContour _C = (KmContour)C1.Clone();
                _C.ApproxRounds(10);
                KM.Point2D _InnerPt = InnerPt;
                if (_C.IsPointInside(ref _InnerPt))
                {
                    KmContour Cg = (KmContour)C.Clone();
                    Cg.ApproxRounds(10);
                    if (Cg.GetArea() < _C.GetArea())
                        HoleConts.Add(c1);
                }
            }

            return HoleConts;
        } // FindOuterContourNos()

        public static LinkedList<KmContour[]> GroupContours(LinkedList<KmContour> Cs00)
        {
            // Сгруппировать контура в группы (внешний контур + неограниченное число дырок внутри него)
            List<KmContour> Cs0 = new List<KmContour>(Cs00);
            // Cs holds clones used only for nesting tests, and Cs0 holds the same reoriented
            // contours that get grouped; they share indices, so NestNos[i] lists the containers of
            // Cs0[i].
            List<KmContour> Cs = MakeOuterAndCounterclockwise(Cs0);

            List<Int32>[] NestNos = new List<Int32>[Cs.Count];
            for (int i = 0; i < Cs.Count; i++)
                NestNos[i] = FindOuterContourNos(Cs[i], Cs);

            LinkedList<KmContour[]> KmConts = new LinkedList<KmContour[]>();

            // Picks an ungrouped contour with no remaining containers as outer; each contour whose
            // only remaining container it is becomes its hole, retyped and reversed. Example: A
            // contains B contains C gives A{}, B{A}, C{A,B}. A takes B, removing A and B leaves
            // C{}, and C forms its own group.
            for (int i0 = 0; i0 < Cs0.Count; i0++)
            {
                KmContour C0 = Cs0[i0];

                if (C0 == null)
                    continue;

                if (NestNos[i0].Count == 0)
                {
                    // выделить группу
                    List<Int32> G = new List<Int32>();
                    G.Add(i0);

                    List<KmContour> g = new List<KmContour>();
                    g.Add(C0);

                    for (int i1 = 0; i1 < Cs0.Count; i1++)
                    {
                        KmContour C1 = Cs0[i1];
                        if (i0 == i1 || C1 == null)
                            continue;

                        List<Int32> C1Nested = NestNos[i1];
                        if (C1Nested.IndexOf(i0) != -1 && C1Nested.Count == 1) // включить в группу (т.е. стать дыркой)
                        {
                            C1.Type = KmContourTypeEnum.kmcontourHole;
                            C1.Reverse();
                            g.Add(C1);
                            Cs0[i1] = null;
                            G.Add(i1);
                            continue;
                        }
                    }

                    KmConts.AddLast(g.ToArray());

                    foreach (List<Int32> v in NestNos)
                        foreach (int g0 in G)
                            v.Remove(g0);
                    Cs0[i0] = null;
                    // Setting -1 makes the increment restart the scan at 0, since removing the
                    // group may free contours at lower indices.
                    i0 = -1;
                }

            }

            return KmConts;
        } // GroupContours()

        /// <summary>
        /// Each CurveLoop becomes one contour, exported after its last curve whether or not closure
        /// was detected; the flag is reset per curve and otherwise unused.
        /// </summary>
        public static LinkedList<KmContour[]> DefineContours(AreaLoad Ld, KmUcs Ucs)
        {
            LinkedList<KmContour> Conts = new LinkedList<KmContour>();
            Contour Cnt = new Contour();
            bool bContFinished = false;

            foreach (CurveLoop Loop in Ld.GetLoops())
            {
                foreach (Curve Curv in Loop)
                {
                    bContFinished = false;
                    Cnt.AddCurve(Curv, Ucs, ref bContFinished);
                }
                Cnt.ToKmConts(Conts);
                Cnt.Clear();
            }

            return GroupContours(Conts);
        } // DefineContours()

        public static XYZ EndPoint(Curve Curv, int i)
        {
            return Curv.GetEndPoint(i);
        }
    }
}
