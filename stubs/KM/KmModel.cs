// Stand-in KM kernel: the model the add-in fills, and WriteToFile, which writes it as readable text
// (grid axes, nodes, sections, beams, plates, openings, load cases with their loads, fixities).
using System;
using System.Collections;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace KM
{
    public class KmBeams : IKmBeams
    {
        internal readonly List<KmBeam> m_List = new List<KmBeam>();

        public KmBeam Add(IKmBeamSection Sec, ref KmBeamPos Pos, bool IsStructural = true)
        {
            var b = new KmBeam { m_Sec = Sec, m_Pos = Pos };
            m_List.Add(b);
            return b;
        }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class KmPlates : IKmPlates
    {
        internal readonly List<KmPlate> m_List = new List<KmPlate>();

        public KmPlate Add(object Sec, object Cont, object Ucs, object Align, object IsStructural)
        {
            var p = new KmPlate { m_Sec = (KmPlateSection)Sec, Contour = ((IKmContour)Cont).Clone(), m_Ucs = ((KmUcs)Ucs).Clone(), m_Align = (KmPlateAlignEnum)Align };
            m_List.Add(p);
            return p;
        }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class KmOpenings
    {
        internal readonly List<KmOpening> m_List = new List<KmOpening>();

        public KmOpening Add(KmUcs Ucs, IKmContour Cont, double Depth)
        {
            var o = new KmOpening { m_Ucs = Ucs.Clone(), m_Cont = Cont.Clone(), m_Depth = Depth };
            m_List.Add(o);
            return o;
        }
    }

    public class KmGridAxes
    {
        internal readonly List<Tuple<string, Line2D>> m_List = new List<Tuple<string, Line2D>>();
        public void AddGridLine(string Name, ref Line2D Line) { m_List.Add(Tuple.Create(Name, Line)); }
    }

    public class KmLoadCases
    {
        internal readonly List<KmLoadCase> m_List = new List<KmLoadCase>();

        public KmLoadCase Add(string Name, string Kind, string Abbrev)
        {
            var c = new KmLoadCase { m_Name = Name, m_Kind = Kind, m_Abbrev = Abbrev };
            m_List.Add(c);
            return c;
        }
    }

    public class KmBeamSections
    {
        internal readonly List<IKmBeamSection> m_List = new List<IKmBeamSection>();
        public void Add(IKmBeamSection Sec) { m_List.Add(Sec); }
    }

    public class KmPlateSections
    {
        internal readonly List<KmPlateSection> m_List = new List<KmPlateSection>();

        public KmPlateSection Add()
        {
            var s = new KmPlateSection();
            m_List.Add(s);
            return s;
        }
    }

    // supports: at a point (6 constraints), along a line (4), over an area (3); -1 is fixed, another value a stiffness
    public class KmFixities
    {
        internal readonly List<string> m_List = new List<string>();
        internal readonly List<Point3D[]> m_Pts = new List<Point3D[]>();

        void Add(string s, Point3D[] pts) { m_List.Add(s); m_Pts.Add(pts); }

        public void AddPointFixity(ref KmFixityPointData Data, ref Point3D Pt)
        {
            Add(string.Format(CultureInfo.InvariantCulture, "Point FX {0:0.####} FY {1:0.####} FZ {2:0.####} FUX {3:0.####} FUY {4:0.####} FUZ {5:0.####}", Data.FX, Data.FY, Data.FZ, Data.FUX, Data.FUY, Data.FUZ), new[] { Pt });
        }

        public void AddLineFixity(ref KmFixityLineData Data, ref Line3D Line)
        {
            Add(string.Format(CultureInfo.InvariantCulture, "Line FX {0:0.####} FY {1:0.####} FZ {2:0.####} FUX {3:0.####}", Data.FX, Data.FY, Data.FZ, Data.FUX), new[] { Line.Pt1, Line.Pt2 });
        }

        public void AddAreaFixity(ref KmFixityAreaData Data, ref Array Conts, KmUcs Ucs)
        {
            Add(string.Format(CultureInfo.InvariantCulture, "Area FX {0:0.####} FY {1:0.####} FZ {2:0.####}", Data.FX, Data.FY, Data.FZ), KmModel.ToWorld(Conts, Ucs).ToArray());
        }
    }

    public class KmModel : IKmPersistStreamInit
    {
        public IKmBeams Beams { get; private set; }
        public IKmPlates Plates { get; private set; }
        public KmOpenings Openings { get; private set; }
        public KmGridAxes GridAxes { get; private set; }
        public KmLoadCases LoadCases { get; private set; }
        public KmBeamSections BeamSections { get; private set; }
        public KmPlateSections PlateSections { get; private set; }
        public KmFixities Fixities { get; private set; }

        public void InitNew()
        {
            Beams = new KmBeams();
            Plates = new KmPlates();
            Openings = new KmOpenings();
            GridAxes = new KmGridAxes();
            LoadCases = new KmLoadCases();
            BeamSections = new KmBeamSections();
            PlateSections = new KmPlateSections();
            Fixities = new KmFixities();
        }

        internal static IEnumerable<Point3D> ToWorld(IEnumerable Conts, KmUcs Ucs)
        {
            foreach (KmContour c in Conts)
                for (int i = 0; i < c.Count; i++)
                    yield return Ucs.ToWorld(new Point3D { x = c.get_Item(i).x, y = c.get_Item(i).y });
        }

        static string F(double v) { return Math.Round(v, 4).ToString("0.####", CultureInfo.InvariantCulture); }
        static string F(Vector3D v) { return "(" + F(v.x) + " " + F(v.y) + " " + F(v.z) + ")"; }
        static string Q(string s) { return "\"" + s + "\""; }

        static string Mat(KmMaterial m)
        {
            KmMaterialData d = m.get_Data();
            return "Material " + Q(m.Designation) + " E " + F(d.E) + " v " + F(d.v) + " Ro " + F(d.ro) + (m.IsMetal ? " Metal Ry " + F(m.m_Res.Ry) + " Ru " + F(m.m_Res.Ru) : "");
        }

        public void WriteToFile(string FileName)
        {
            var nodes = new List<Point3D>();
            Func<Point3D, int> node = p =>
            {
                int i = nodes.FindIndex(n => Math.Abs(n.x - p.x) < 0.5 && Math.Abs(n.y - p.y) < 0.5 && Math.Abs(n.z - p.z) < 0.5);
                if (i < 0)
                {
                    nodes.Add(p);
                    i = nodes.Count - 1;
                }
                return i + 1;
            };
            Func<IEnumerable<Point3D>, string> nodeList = ps => string.Join(" ", ps.Select(node));
            var beams = ((KmBeams)Beams).m_List;
            var plates = ((KmPlates)Plates).m_List;
            var secs = BeamSections.m_List;
            var body = new List<string> { "[GridAxes]" };
            body.AddRange(GridAxes.m_List.Select(a => Q(a.Item1) + " " + F(a.Item2.Pt1.x) + " " + F(a.Item2.Pt1.y) + " " + F(a.Item2.Pt2.x) + " " + F(a.Item2.Pt2.y)));
            body.Add("[BeamSections]");
            foreach (IKmBeamSection s in secs)
            {
                var lira = s as KmLiraBeamSection;
                var snip = s as KmSNiPBeamSection;
                KmLiraSectionDimensions d = lira != null ? lira.m_Dims : default(KmLiraSectionDimensions);
                body.Add((secs.IndexOf(s) + 1) + (lira != null
                    ? " " + lira.SecType + " " + Q(lira.Name) + " H " + F(d.H) + " B " + F(d.B) + " H1 " + F(d.H1) + " H2 " + F(d.H2) + " H3 " + F(d.H3) + " B1 " + F(d.B1) + " B2 " + F(d.B2) + " " + Mat(lira.Material)
                    : " Steel " + Q(snip.Comment) + " " + Q(snip.m_Data)));
            }
            body.Add("[Beams]");
            foreach (KmBeam b in beams)
                body.Add((beams.IndexOf(b) + 1) + " Nodes " + node(b.m_Pos.Beg) + " " + node(b.m_Pos.End) + " Section " + (secs.IndexOf(b.m_Sec) + 1) + " Fi " + F(b.m_Pos.Fi) + " Part " + b.Part
                    + string.Concat(b.m_XData.Select(x => " X" + x.Key + " " + Convert.ToString(x.Value, CultureInfo.InvariantCulture))));
            body.Add("[PlateSections]");
            body.AddRange(PlateSections.m_List.Select((s, i) => (i + 1) + " Thickness " + F(s.Thickness) + " " + Mat(s.Material)));
            body.Add("[Plates]");
            foreach (KmPlate p in plates)
                body.Add((plates.IndexOf(p) + 1) + " Section " + (PlateSections.m_List.IndexOf(p.m_Sec) + 1) + " Thickness " + F(p.m_Sec == null ? 0 : p.m_Sec.Thickness)
                    + " Part " + p.Part + " Nodes " + nodeList(ToWorld(new[] { p.Contour }, p.MidplaneUcs)));
            body.Add("[Openings]");
            foreach (KmOpening o in Openings.m_List)
                body.Add("Plate " + (plates.IndexOf(o.m_Host as KmPlate) + 1) + " Depth " + F(o.m_Depth) + " Nodes " + nodeList(ToWorld(new[] { o.m_Cont }, o.m_Ucs)));
            body.Add("[LoadCases]");
            foreach (KmLoadCase c in LoadCases.m_List)
            {
                body.Add((LoadCases.m_List.IndexOf(c) + 1) + " " + Q(c.m_Name) + " Kind " + Q(c.m_Kind) + " Abbrev " + Q(c.m_Abbrev));
                foreach (KmLoad l in ((KmLoads)c.Loads).m_List)
                {
                    var pt = l as KmLoadPoint;
                    var ln = l as KmLoadLine;
                    var ar = l as KmLoadArea;
                    if (pt != null)
                        body.Add("  Point Node " + node(pt.m_Data.Pos) + " F " + F(pt.m_Data.Force) + " Dir " + F(pt.m_Data.ForceDir) + " M " + F(pt.m_Data.Moment) + " MDir " + F(pt.m_Data.MomentDir) + " Lcs " + pt.m_Data.Lcs + " Host " + l.HostPart);
                    else if (ln != null)
                        body.Add("  Line Nodes " + node(ln.m_Data.Pos.Pt1) + " " + node(ln.m_Data.Pos.Pt2) + " F1 " + F(ln.m_Data.Force1) + " F2 " + F(ln.m_Data.Force2) + " Dir " + F(ln.m_Data.ForceDir)
                            + " M1 " + F(ln.m_Data.Moment1) + " M2 " + F(ln.m_Data.Moment2) + " MDir " + F(ln.m_Data.MomentDir) + " Projective " + ln.m_Data.IsProjective + " Lcs " + ln.m_Data.Lcs + " Host " + l.HostPart);
                    else
                        body.Add("  Area F " + F(ar.m_Data.Force) + " F1 " + F(ar.m_Data.Force1) + " F2 " + F(ar.m_Data.Force2) + " F3 " + F(ar.m_Data.Force3) + " Dir " + F(ar.m_Data.ForceDir)
                            + " Projective " + ar.m_Data.IsProjective + " Host " + (ar.m_Host != null ? ar.m_Host.Part : l.HostPart)
                            + (ar.m_Conts != null ? " Nodes " + nodeList(ToWorld(ar.m_Conts, ar.m_Ucs ?? ar.m_Host.MidplaneUcs)) : ""));
                }
            }
            body.Add("[Fixities]");
            body.AddRange(Fixities.m_List.Select((f, i) => f + " Nodes " + nodeList(Fixities.m_Pts[i])));
            var text = new List<string> { "; LIRA KM model (stand-in kernel), mm, tf", "[Nodes]" };
            text.AddRange(nodes.Select((n, i) => (i + 1) + " " + F(n.x) + " " + F(n.y) + " " + F(n.z)));
            text.AddRange(body);
            File.WriteAllLines(FileName.Replace('\\', Path.DirectorySeparatorChar), text);
        }
    }
}
