// Stand-in KM kernel: a closed 2-D contour of points with bulges (tan of a quarter of the arc's angle) between them.
using System;
using System.Collections.Generic;
using System.Linq;

namespace KM
{
    public class KmContour : IKmContour
    {
        List<Point2D> m_Pts = new List<Point2D>();
        List<double> m_Bulges = new List<double>();

        public KmContourTypeEnum Type { get; set; }
        public int Count { get { return m_Pts.Count; } }
        public Point2D get_Item(int i) { return m_Pts[i]; }

        public void SetPoints(ref Array Pts)
        {
            m_Pts = Pts.Cast<Point2D>().ToList();
            m_Bulges = m_Pts.Select(p => 0.0).ToList();
        }

        public void SetBulge(int i, double Bulge) { m_Bulges[i] = Bulge; }

        public IKmContour Clone()
        {
            var c = (KmContour)MemberwiseClone();
            c.m_Pts = new List<Point2D>(m_Pts);
            c.m_Bulges = new List<double>(m_Bulges);
            return c;
        }

        static Point2D P(double x, double y) { return new Point2D { x = x, y = y }; }

        // arcs replaced by chords that leave them by Precision at most
        public void ApproxRounds(double Precision)
        {
            var pts = new List<Point2D>();
            for (int i = 0; i < m_Pts.Count; i++)
            {
                Point2D a = m_Pts[i], b = m_Pts[(i + 1) % m_Pts.Count];
                pts.Add(a);
                double bl = m_Bulges[i];
                if (bl == 0)
                    continue;
                double ang = 4 * Math.Atan(bl), c = Math.Sqrt((b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y));
                double r = c / (2 * Math.Abs(Math.Sin(ang / 2)));
                double step = r > Precision ? 2 * Math.Acos(1 - Precision / r) : Math.PI / 2;
                int n = Math.Max(2, (int)Math.Ceiling(Math.Abs(ang) / step));
                // centre: from the chord's middle along its normal
                double mx = (a.x + b.x) / 2, my = (a.y + b.y) / 2, h = r * Math.Cos(ang / 2) * Math.Sign(bl);
                double cx = mx - (b.y - a.y) / c * h, cy = my + (b.x - a.x) / c * h;
                double a0 = Math.Atan2(a.y - cy, a.x - cx);
                for (int k = 1; k < n; k++)
                    pts.Add(P(cx + r * Math.Cos(a0 + ang * k / n), cy + r * Math.Sin(a0 + ang * k / n)));
            }
            m_Pts = pts;
            m_Bulges = pts.Select(p => 0.0).ToList();
        }

        // points that repeat the one before them are dropped; a contour here never splits, so Others stays empty
        public void Normalize(bool bFlag, ref Array Others)
        {
            for (int i = m_Pts.Count - 1; i >= 0 && m_Pts.Count > 1; i--)
            {
                Point2D a = m_Pts[i], b = m_Pts[(i + 1) % m_Pts.Count];
                if (Math.Abs(a.x - b.x) < 1e-3 && Math.Abs(a.y - b.y) < 1e-3)
                {
                    m_Pts.RemoveAt(i);
                    m_Bulges.RemoveAt(i);
                }
            }
            Others = new KmContour[0];
        }

        // signed area, positive for a counter-clockwise contour, arcs included
        public double GetArea()
        {
            double s = 0;
            for (int i = 0; i < m_Pts.Count; i++)
            {
                Point2D a = m_Pts[i], b = m_Pts[(i + 1) % m_Pts.Count];
                s += (a.x * b.y - b.x * a.y) / 2;
                if (m_Bulges[i] != 0)
                {
                    double ang = 4 * Math.Atan(m_Bulges[i]), c2 = (b.x - a.x) * (b.x - a.x) + (b.y - a.y) * (b.y - a.y);
                    double r2 = c2 / (4 * Math.Sin(ang / 2) * Math.Sin(ang / 2));
                    s += r2 / 2 * (ang - Math.Sin(ang));
                }
            }
            return s;
        }

        public void Reverse()
        {
            int n = m_Pts.Count;
            List<double> b = m_Bulges;
            m_Pts.Reverse();
            m_Bulges = Enumerable.Range(0, n).Select(j => -b[(2 * n - 2 - j) % n]).ToList();
        }

        public Point2D GetCenter()
        {
            var c = (KmContour)Clone();
            c.ApproxRounds(1);
            double a = 0, x = 0, y = 0;
            for (int i = 0; i < c.m_Pts.Count; i++)
            {
                Point2D p = c.m_Pts[i], q = c.m_Pts[(i + 1) % c.m_Pts.Count];
                double f = p.x * q.y - q.x * p.y;
                a += f;
                x += (p.x + q.x) * f;
                y += (p.y + q.y) * f;
            }
            return Math.Abs(a) < 1e-12 ? c.m_Pts.FirstOrDefault() : P(x / (3 * a), y / (3 * a));
        }

        public bool IsPointInside(ref Point2D Pt)
        {
            var c = (KmContour)Clone();
            c.ApproxRounds(1);
            bool inside = false;
            for (int i = 0, j = c.m_Pts.Count - 1; i < c.m_Pts.Count; j = i++)
            {
                Point2D a = c.m_Pts[i], b = c.m_Pts[j];
                if ((a.y > Pt.y) != (b.y > Pt.y) && Pt.x < (b.x - a.x) * (Pt.y - a.y) / (b.y - a.y) + a.x)
                    inside = !inside;
            }
            return inside;
        }
    }
}
