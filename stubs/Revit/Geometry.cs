// Stand-in for the Revit 2024 geometry API: points, transforms, lines, arcs, loops, box solids and their triangles.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    public class XYZ
    {
        public XYZ() { }
        public XYZ(double x, double y, double z) { X = x; Y = y; Z = z; }

        public double X { get; }
        public double Y { get; }
        public double Z { get; }
        public double this[int i] { get { return i == 0 ? X : i == 1 ? Y : Z; } }

        public static XYZ Zero { get; } = new XYZ();
        public static XYZ BasisX { get; } = new XYZ(1, 0, 0);
        public static XYZ BasisY { get; } = new XYZ(0, 1, 0);
        public static XYZ BasisZ { get; } = new XYZ(0, 0, 1);

        public double GetLength() { return Math.Sqrt(DotProduct(this)); }
        public XYZ Normalize() { double l = GetLength(); return l > 1e-12 ? this / l : this; }
        public double DotProduct(XYZ v) { return X * v.X + Y * v.Y + Z * v.Z; }
        public XYZ CrossProduct(XYZ v) { return new XYZ(Y * v.Z - Z * v.Y, Z * v.X - X * v.Z, X * v.Y - Y * v.X); }
        public double DistanceTo(XYZ p) { return (p - this).GetLength(); }
        public bool IsAlmostEqualTo(XYZ p) { return DistanceTo(p) < 1e-9; }

        public static XYZ operator +(XYZ a, XYZ b) { return new XYZ(a.X + b.X, a.Y + b.Y, a.Z + b.Z); }
        public static XYZ operator -(XYZ a, XYZ b) { return new XYZ(a.X - b.X, a.Y - b.Y, a.Z - b.Z); }
        public static XYZ operator -(XYZ a) { return new XYZ(-a.X, -a.Y, -a.Z); }
        public static XYZ operator *(XYZ a, double f) { return new XYZ(a.X * f, a.Y * f, a.Z * f); }
        public static XYZ operator /(XYZ a, double f) { return new XYZ(a.X / f, a.Y / f, a.Z / f); }
        public override string ToString() { return "(" + X + ", " + Y + ", " + Z + ")"; }
    }

    public class Transform
    {
        public XYZ Origin { get; set; } = XYZ.Zero;
        public XYZ BasisX { get; set; } = XYZ.BasisX;
        public XYZ BasisY { get; set; } = XYZ.BasisY;
        public XYZ BasisZ { get; set; } = XYZ.BasisZ;
        public static Transform Identity { get { return new Transform(); } }
        public XYZ get_Basis(int i) { return i == 0 ? BasisX : i == 1 ? BasisY : BasisZ; }
        public XYZ OfPoint(XYZ p) { return Origin + OfVector(p); }
        public XYZ OfVector(XYZ v) { return BasisX * v.X + BasisY * v.Y + BasisZ * v.Z; }

        // right-handed frame with X along the direction given; Y horizontal where X is not vertical
        internal static Transform Along(XYZ origin, XYZ x)
        {
            x = x.Normalize();
            XYZ y = Math.Abs(x.X) < 1e-9 && Math.Abs(x.Y) < 1e-9 ? XYZ.BasisY : XYZ.BasisZ.CrossProduct(x).Normalize();
            return new Transform { Origin = origin, BasisX = x, BasisY = y, BasisZ = x.CrossProduct(y) };
        }
    }

    public class Plane
    {
        public XYZ Origin { get; internal set; } = XYZ.Zero;
        public XYZ XVec { get; internal set; } = XYZ.BasisX;
        public XYZ YVec { get; internal set; } = XYZ.BasisY;
    }

    public class BoundingBoxXYZ
    {
        public XYZ Min { get; set; }
        public XYZ Max { get; set; }
        /// <summary>
        /// Always true in this stub for every axis, whereas Revit reports whether each bound of the
        /// box is enabled.
        /// </summary>
        public bool get_MinEnabled(int dim) { return true; }
        public bool get_MaxEnabled(int dim) { return true; }

        internal static BoundingBoxXYZ Of(IEnumerable<XYZ> pts)
        {
            var l = pts.ToList();
            if (l.Count == 0)
                return null;
            return new BoundingBoxXYZ
            {
                Min = new XYZ(l.Min(p => p.X), l.Min(p => p.Y), l.Min(p => p.Z)),
                Max = new XYZ(l.Max(p => p.X), l.Max(p => p.Y), l.Max(p => p.Z))
            };
        }
    }

    public abstract class GeometryObject : IDisposable
    {
        /// <summary>
        /// Empty here; in Revit, Dispose releases the object's native data.
        /// </summary>
        public void Dispose() { }
        internal virtual IEnumerable<XYZ> Points() { return Enumerable.Empty<XYZ>(); }
    }

    public abstract class Curve : GeometryObject
    {
        public bool IsBound { get; internal set; } = true;
        public abstract XYZ GetEndPoint(int i);
        public abstract XYZ Evaluate(double parameter, bool normalized);
        public abstract IList<XYZ> Tessellate();
        internal override IEnumerable<XYZ> Points() { return Tessellate(); }
    }

    public class Line : Curve
    {
        XYZ m_P0, m_P1;
        public static Line CreateBound(XYZ p0, XYZ p1) { return new Line { m_P0 = p0, m_P1 = p1 }; }
        public override XYZ GetEndPoint(int i) { return i == 0 ? m_P0 : m_P1; }
        public override XYZ Evaluate(double t, bool normalized) { return m_P0 + (m_P1 - m_P0) * (normalized ? t : t / m_P0.DistanceTo(m_P1)); }
        public override IList<XYZ> Tessellate() { return new List<XYZ> { m_P0, m_P1 }; }
    }

    public class Arc : Curve
    {
        XYZ m_X, m_Y;
        double m_A0, m_A1;

        public XYZ Center { get; private set; }
        public double Radius { get; private set; }

        // arc through three points: start, a point on the arc, end
        public static Arc Create(XYZ p0, XYZ p1, XYZ pm)
        {
            XYZ a = pm - p0, b = p1 - p0, n = a.CrossProduct(b);
            double d = 2 * n.DotProduct(n);
            XYZ c = p0 + (n.CrossProduct(a) * b.DotProduct(b) + b.CrossProduct(n) * a.DotProduct(a)) / d;
            var arc = new Arc { Center = c, Radius = p0.DistanceTo(c), m_X = (p0 - c).Normalize() };
            arc.m_Y = n.Normalize().CrossProduct(arc.m_X);
            arc.m_A1 = arc.Angle(p1);
            if (arc.m_A1 <= 1e-12)
                arc.m_A1 += 2 * Math.PI;
            return arc;
        }

        double Angle(XYZ p)
        {
            double a = Math.Atan2((p - Center).DotProduct(m_Y), (p - Center).DotProduct(m_X));
            return a < 0 ? a + 2 * Math.PI : a;
        }

        XYZ At(double a) { return Center + m_X * (Radius * Math.Cos(a)) + m_Y * (Radius * Math.Sin(a)); }
        public override XYZ GetEndPoint(int i) { return At(i == 0 ? m_A0 : m_A1); }
        public override XYZ Evaluate(double t, bool normalized) { return At(m_A0 + (normalized ? t * (m_A1 - m_A0) : t / Radius)); }

        public override IList<XYZ> Tessellate()
        {
            int n = Math.Max(2, (int)Math.Ceiling((m_A1 - m_A0) / (Math.PI / 24)));
            return Enumerable.Range(0, n + 1).Select(i => At(m_A0 + (m_A1 - m_A0) * i / n)).ToList();
        }
    }

    public class CurveLoop : IEnumerable<Curve>
    {
        internal readonly List<Curve> m_Curves = new List<Curve>();
        public static CurveLoop Create(IList<Curve> curves) { var l = new CurveLoop(); l.m_Curves.AddRange(curves); return l; }
        public IEnumerator<Curve> GetEnumerator() { return m_Curves.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class GeometryElement : GeometryObject, IEnumerable<GeometryObject>
    {
        readonly List<GeometryObject> m_Objs;
        internal GeometryElement(IEnumerable<GeometryObject> objs) { m_Objs = objs.ToList(); }
        public IEnumerator<GeometryObject> GetEnumerator() { return m_Objs.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
        internal override IEnumerable<XYZ> Points() { return m_Objs.SelectMany(o => o.Points()); }
    }

    public class GeometryInstance : GeometryObject
    {
        public GeometryElement SymbolGeometry { get; internal set; }
        public Transform Transform { get; internal set; } = Transform.Identity;
        internal override IEnumerable<XYZ> Points() { return SymbolGeometry.Points().Select(Transform.OfPoint); }
    }

    public class Profile : GeometryObject
    {
        public IList<Curve> Curves { get; } = new List<Curve>();
    }

    public class MeshTriangle
    {
        readonly XYZ[] m_V;
        internal MeshTriangle(XYZ a, XYZ b, XYZ c) { m_V = new[] { a, b, c }; }
        public XYZ get_Vertex(int i) { return m_V[i]; }
    }

    public class Mesh : GeometryObject
    {
        internal readonly List<MeshTriangle> m_Tris = new List<MeshTriangle>();
        public int NumTriangles { get { return m_Tris.Count; } }
        public MeshTriangle get_Triangle(int i) { return m_Tris[i]; }
        internal override IEnumerable<XYZ> Points() { return m_Tris.SelectMany(t => new[] { t.get_Vertex(0), t.get_Vertex(1), t.get_Vertex(2) }); }
    }

    // planar face given by its corner points in order (convex)
    public class Face : GeometryObject
    {
        internal XYZ[] m_Pts;
        public Mesh Triangulate() { return Triangulate(0.5); }

        /// <summary>
        /// The levelOfDetail argument is ignored here: each face becomes a fan of triangles from
        /// its first corner (a quad gives 0-1-2 and 0-2-3). Revit's Triangulate uses the level to
        /// set how fine the mesh is.
        /// </summary>
        public Mesh Triangulate(double levelOfDetail)
        {
            var m = new Mesh();
            for (int i = 2; i < m_Pts.Length; i++)
                m.m_Tris.Add(new MeshTriangle(m_Pts[0], m_Pts[i - 1], m_Pts[i]));
            return m;
        }

        internal override IEnumerable<XYZ> Points() { return m_Pts; }
    }

    public class FaceArray : IEnumerable<Face>
    {
        internal readonly List<Face> m_Faces = new List<Face>();
        public int Size { get { return m_Faces.Count; } }
        public IEnumerator<Face> GetEnumerator() { return m_Faces.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Solid : GeometryObject
    {
        public FaceArray Faces { get; } = new FaceArray();
        internal override IEnumerable<XYZ> Points() { return Faces.SelectMany(f => f.m_Pts); }

        // a box from its two corners
        internal static Solid Box(XYZ a, XYZ b)
        {
            var s = new Solid();
            Func<int, XYZ> c = i => new XYZ((i & 1) == 0 ? a.X : b.X, (i & 2) == 0 ? a.Y : b.Y, (i & 4) == 0 ? a.Z : b.Z);
            foreach (var f in new[] { new[] { 0, 2, 3, 1 }, new[] { 4, 5, 7, 6 }, new[] { 0, 1, 5, 4 }, new[] { 2, 6, 7, 3 }, new[] { 0, 4, 6, 2 }, new[] { 1, 3, 7, 5 } })
                s.Faces.m_Faces.Add(new Face { m_Pts = f.Select(c).ToArray() });
            return s;
        }
    }

    public class SolidOrShellTessellationControls
    {
        public double LevelOfDetail { get; set; } = -1;
        public double MinAngleInTriangle { get; set; }
    }

    public class TriangleInShellComponent
    {
        internal TriangleInShellComponent(int a, int b, int c) { VertexIndex0 = a; VertexIndex1 = b; VertexIndex2 = c; }
        public int VertexIndex0 { get; }
        public int VertexIndex1 { get; }
        public int VertexIndex2 { get; }
    }

    public class TriangulatedShellComponent
    {
        internal readonly List<XYZ> m_Vertices = new List<XYZ>();
        internal readonly List<TriangleInShellComponent> m_Tris = new List<TriangleInShellComponent>();
        public int TriangleCount { get { return m_Tris.Count; } }
        public TriangleInShellComponent GetTriangle(int i) { return m_Tris[i]; }
        public XYZ GetVertex(int i) { return m_Vertices[i]; }
    }

    public class TriangulatedSolidOrShell
    {
        internal readonly List<TriangulatedShellComponent> m_Comps = new List<TriangulatedShellComponent>();
        public int ShellComponentCount { get { return m_Comps.Count; } }
        public TriangulatedShellComponent GetShellComponent(int i) { return m_Comps[i]; }
    }

    public static class SolidUtils
    {
        // each face split into triangles; a finer level of detail halves their sides more often
        public static TriangulatedSolidOrShell TessellateSolidOrShell(Solid solid, SolidOrShellTessellationControls controls)
        {
            var comp = new TriangulatedShellComponent();
            // Each side of a face triangle is divided into n parts, giving n² triangles. The
            // default LevelOfDetail of -1 gives n = 1 and 0.5 gives n = 6, so a box of twelve
            // triangles yields 432. All faces go into one shell component.
            int n = 1 + (int)Math.Round(Math.Max(0, controls.LevelOfDetail) * 10);
            foreach (Face f in solid.Faces)
                foreach (MeshTriangle t in f.Triangulate().m_Tris)
                {
                    XYZ a = t.get_Vertex(0), ab = (t.get_Vertex(1) - a) / n, ac = (t.get_Vertex(2) - a) / n;
                    for (int i = 0; i < n; i++)
                        for (int j = 0; i + j < n; j++)
                        {
                            AddTri(comp, a + ab * i + ac * j, a + ab * (i + 1) + ac * j, a + ab * i + ac * (j + 1));
                            if (i + j < n - 1)
                                AddTri(comp, a + ab * (i + 1) + ac * j, a + ab * (i + 1) + ac * (j + 1), a + ab * i + ac * (j + 1));
                        }
                }
            var r = new TriangulatedSolidOrShell();
            r.m_Comps.Add(comp);
            return r;
        }

        static void AddTri(TriangulatedShellComponent c, XYZ a, XYZ b, XYZ d)
        {
            // Every triangle gets three vertices of its own, so shared corners repeat, unlike
            // Revit, where the triangles of a component share vertex indices.
            int i = c.m_Vertices.Count;
            c.m_Vertices.AddRange(new[] { a, b, d });
            c.m_Tris.Add(new TriangleInShellComponent(i, i + 1, i + 2));
        }
    }
}
