// Stand-in KM kernel: guessing sections and plates from triangulated geometry (facets in mm).
// A beam is recognised when its facets bound a box: the long side is the axis, the other two the rectangle.
// Plates from a surface: the facets of each plane make one plate, outlined by the convex hull of their points.
using System;
using System.Collections.Generic;
using System.Linq;

namespace KM
{
    public class KmBrepGuesser : IKmBrepGuesser
    {
        public bool GuessBeamBrep(ref Array Faces, bool IsSrt, out KmBeamData pSecDims, ref Line3D Axis)
        {
            pSecDims = default(KmBeamData);
            Point3D[] pts = Faces.Cast<KmBrepFacet>().SelectMany(f => f.Vertex).ToArray();
            if (pts.Length == 0)
                return false;
            double[] min = new double[3], max = new double[3];
            for (int k = 0; k < 3; k++)
            {
                min[k] = pts.Min(p => C(p, k));
                max[k] = pts.Max(p => C(p, k));
            }
            int ax = Enumerable.Range(0, 3).OrderByDescending(k => max[k] - min[k]).First();
            int[] sec = Enumerable.Range(0, 3).Where(k => k != ax).ToArray();   // width across, height up
            // a box: every point lies on the box's faces in both section directions
            if (!pts.All(p => sec.All(k => Math.Abs(C(p, k) - min[k]) < 0.5 || Math.Abs(C(p, k) - max[k]) < 0.5)))
                return false;
            pSecDims.StdType = KmLiraSectionConfigEnum.KmSectRect;
            pSecDims.StdDims.B = (float)(max[sec[0]] - min[sec[0]]);
            pSecDims.StdDims.H = (float)(max[sec[1]] - min[sec[1]]);
            pSecDims.SteelComp = new KmShapeData[6];
            double[] c0 = { (min[0] + max[0]) / 2, (min[1] + max[1]) / 2, (min[2] + max[2]) / 2 }, c1 = (double[])c0.Clone();
            c0[ax] = min[ax];
            c1[ax] = max[ax];
            Axis.Pt1 = new Point3D { x = c0[0], y = c0[1], z = c0[2] };
            Axis.Pt2 = new Point3D { x = c1[0], y = c1[1], z = c1[2] };
            pSecDims.Pos = Axis;
            return true;
        }

        static double C(Point3D p, int k) { return k == 0 ? p.x : k == 1 ? p.y : p.z; }

        public bool GuessPlatesFromSurf(ref Array Faces, ref KmGuessPlatesFromSurfParams pParams, ref Array pPlates)
        {
            var plates = new List<KmPlateData>();
            foreach (var plane in Faces.Cast<KmBrepFacet>().GroupBy(PlaneKey))
            {
                KmBrepFacet f = plane.First();
                var ucs = new KmUcs();
                Point3D o = f.Vertex[0], x = f.Vertex[1], q = f.Vertex[2];
                Vector3D vx = KmUcs.V(x.x - o.x, x.y - o.y, x.z - o.z), vy = KmUcs.V(q.x - o.x, q.y - o.y, q.z - o.z);
                ucs.set_Origin(ref o);
                ucs.set_XAxis(ref vx);
                ucs.set_YAxis(ref vy);
                List<Point2D> hull = Hull(plane.SelectMany(t => t.Vertex).Select(p => { Point3D l = ucs.Transform(ref p); return new Point2D { x = l.x, y = l.y }; }));
                if (hull.Count < 3)
                    continue;
                Array a = hull.ToArray();
                var cont = new KmContour { Type = KmContourTypeEnum.kmcontourOuter };
                cont.SetPoints(ref a);
                plates.Add(new KmPlateData { Conts = new[] { cont }, Ucs = ucs, Thickness = pParams.fThickness });
            }
            pPlates = plates.ToArray();
            return plates.Count != 0;
        }

        // the facet's unit normal and distance from the origin, rounded, as the plane's key
        static string PlaneKey(KmBrepFacet f)
        {
            Point3D a = f.Vertex[0], b = f.Vertex[1], c = f.Vertex[2];
            Vector3D n = KmUcs.Norm(KmUcs.Cross(KmUcs.V(b.x - a.x, b.y - a.y, b.z - a.z), KmUcs.V(c.x - a.x, c.y - a.y, c.z - a.z)));
            if (n.x < -1e-9 || Math.Abs(n.x) <= 1e-9 && (n.y < -1e-9 || Math.Abs(n.y) <= 1e-9 && n.z < 0))
                n = KmUcs.V(-n.x, -n.y, -n.z);
            return string.Join(" ", new[] { n.x, n.y, n.z }.Select(v => Math.Round(v, 3)).Concat(new[] { Math.Round(KmUcs.Dot(n, KmUcs.V(a.x, a.y, a.z))) }));
        }

        // convex hull, counter-clockwise (monotone chain)
        static List<Point2D> Hull(IEnumerable<Point2D> pts)
        {
            var p = pts.OrderBy(a => a.x).ThenBy(a => a.y).ToList();
            var h = new List<Point2D>();
            for (int pass = 0; pass < 2; pass++)
            {
                int start = h.Count;
                foreach (Point2D a in p)
                {
                    while (h.Count >= start + 2 && Cross(h[h.Count - 2], h[h.Count - 1], a) <= 1e-9)
                        h.RemoveAt(h.Count - 1);
                    h.Add(a);
                }
                h.RemoveAt(h.Count - 1);
                p.Reverse();
            }
            return h;
        }

        static double Cross(Point2D o, Point2D a, Point2D b) { return (a.x - o.x) * (b.y - o.y) - (a.y - o.y) * (b.x - o.x); }
    }
}
