// Stand-in LIRA-CAD models: one class plays every model kind (polyline, section contour, storey model,
// hole, load, support) with its type, storey, points, parameters and holes; the matrix and the contour
// cut are computed.
using System;
using System.Collections.Generic;
using System.Linq;
using LiraCADlib;

namespace LiraCAD
{
    public class Model : AutoModel, AutoPolyLine, AutoMultiContour
    {
        public readonly int Type;
        public Storey Storey;
        public List<double[]> Points = new List<double[]>();
        public int Closed { get; set; }
        public readonly Dictionary<string, object> Params = new Dictionary<string, object>();
        public readonly Dictionary<string, object[]> Groups = new Dictionary<string, object[]>();
        public readonly List<Model> Holes = new List<Model>();
        public readonly List<Model> Contours = new List<Model>();
        readonly Matrix matrix = new Matrix();

        public Model(int type)
        {
            Type = type;
        }

        public dynamic this[string name]
        {
            get { return Params.TryGetValue(name, out object v) ? v : null; }
            set { Params[name] = value; }
        }

        public Model Copy()
        {
            Model m = new Model(Type) { Storey = Storey, Closed = Closed, Points = Points.Select(p => (double[])p.Clone()).ToList() };
            foreach (var p in Params)
                m.Params[p.Key] = p.Value;
            foreach (var g in Groups)
                m.Groups[g.Key] = g.Value;
            m.Contours.AddRange(Contours.Select(c => c.Copy()));
            return m;
        }

        static List<double[]> ToPoints(object[] xyz)
        {
            List<double[]> pts = new List<double[]>();
            for (int i = 0; i + 2 < xyz.Length && xyz[i] != null; i += 3)
                pts.Add(new[] { Convert.ToDouble(xyz[i]), Convert.ToDouble(xyz[i + 1]), Convert.ToDouble(xyz[i + 2]) });
            return pts;
        }

        // AutoModel
        public AutoMatrix GetMatrix()
        {
            return matrix.Copy();
        }

        public IAutoStorey GetParentStorey()
        {
            return Storey;
        }

        public AutoModel NewHole(int type)
        {
            Model hole = new Model(type) { Storey = Storey };
            Holes.Add(hole);
            return hole;
        }

        public void SetGlbContour(object[] points)
        {
            Points = ToPoints(points);
        }

        public void AddParameter(string name, object[] values, int type, int flags)
        {
            Groups[name] = values;
        }

        // AutoPolyLine
        public void AddLine(int type, object[] points)
        {
            List<double[]> pts = ToPoints(points);
            if (type == 514 && points.Length == 4) // окружность: центр и радиус
            {
                double r = Convert.ToDouble(points[3]);
                pts = Enumerable.Range(0, 17).Select(k => new[] { pts[0][0] + r * Math.Cos(k * Math.PI / 8), pts[0][1] + r * Math.Sin(k * Math.PI / 8), pts[0][2] }).ToList();
            }
            foreach (double[] p in pts)
                if (Points.Count == 0 || Distance(Points[Points.Count - 1], p) > 1e-9)
                    Points.Add(p);
        }

        public void SetPoints(object[] points)
        {
            Points = ToPoints(points);
        }

        public void GetPoints(ref object points)
        {
            points = Points.SelectMany(p => p).Cast<object>().ToArray();
        }

        public void SetZ(double z)
        {
            foreach (double[] p in Points)
                p[2] = z;
        }

        public void Invert()
        {
            Points.Reverse();
        }

        public void MultMatr(AutoMatrix m)
        {
            Points = Points.Select(((Matrix)m).Apply).ToList();
        }

        // xmin, ymin, zmin, xmax, ymax, zmax
        public void GetBox(ref object box)
        {
            box = Points.Count == 0 ? new object[0] : Enumerable.Range(0, 6)
                .Select(i => (object)(i < 3 ? Points.Min(p => p[i]) : Points.Max(p => p[i - 3]))).ToArray();
        }

        // нормаль контура по Ньюэллу
        public void GetNormal(ref object normal)
        {
            double[] n = Normal(Points);
            normal = new object[] { n[0], n[1], n[2] };
        }

        public static double[] Normal(List<double[]> pts)
        {
            double[] n = new double[3];
            for (int i = 0; i < pts.Count; i++)
            {
                double[] a = pts[i], b = pts[(i + 1) % pts.Count];
                n[0] += (a[1] - b[1]) * (a[2] + b[2]);
                n[1] += (a[2] - b[2]) * (a[0] + b[0]);
                n[2] += (a[0] - b[0]) * (a[1] + b[1]);
            }
            double len = Math.Sqrt(n[0] * n[0] + n[1] * n[1] + n[2] * n[2]);
            return len > 0 ? n.Select(v => v / len).ToArray() : n;
        }

        public static double Distance(double[] a, double[] b)
        {
            return Math.Sqrt(Enumerable.Range(0, 3).Sum(i => (a[i] - b[i]) * (a[i] - b[i])));
        }

        // AutoMultiContour: every definition replaces the previous one
        public void SetStandartSection(object[] idSection, object[] values)
        {
            CleanBaseModel(255);
            Params["M_GUID_SECT"] = idSection[0];
            Params["M_SECT_PARAM"] = values;
        }

        public void CleanBaseModel(int what)
        {
            Params.Clear();
            Contours.Clear();
        }

        public object GetContour()
        {
            return this;
        }

        public AutoPolyLine NewPolyLine()
        {
            Model line = new Model(4);
            Contours.Add(line);
            return line;
        }

        // прямоугольный контур: угол первой стороны к оси X, длины двух сторон
        public void FindStandartSection(ref object param)
        {
            List<double[]> pts = Contours.Count > 0 ? Contours[0].Points : Points;
            if (pts.Count > 1 && Distance(pts[0], pts[pts.Count - 1]) < 1e-9)
                pts = pts.Take(pts.Count - 1).ToList();
            if (pts.Count == 4)
            {
                double[] e0 = Enumerable.Range(0, 3).Select(i => pts[1][i] - pts[0][i]).ToArray();
                double[] e1 = Enumerable.Range(0, 3).Select(i => pts[2][i] - pts[1][i]).ToArray();
                if (Math.Abs(e0[0] * e1[0] + e0[1] * e1[1] + e0[2] * e1[2]) < 1e-9)
                    param = new object[] { Math.Atan2(e0[1], e0[0]), Distance(pts[0], pts[1]), Distance(pts[1], pts[2]), 0.0 };
            }
        }

        public void SetMnParam(object[] values, int mode)
        {
            if (mode != 16)
            {
                Groups["MnParam " + mode] = values;
                return;
            }
            CleanBaseModel(255);
            for (int i = 0; i + 2 < values.Length; i += 3)
                Params[(string)values[i]] = values[i + 1];
        }
    }

    public class Matrix : AutoMatrix
    {
        // строки: оси X, Y, Z и перенос (4-й столбец)
        public double[,] M = { { 1, 0, 0, 0 }, { 0, 1, 0, 0 }, { 0, 0, 1, 0 } };

        public Matrix Copy()
        {
            return new Matrix { M = (double[,])M.Clone() };
        }

        public void Translate(double dx, double dy, double dz, int mode)
        {
            M[0, 3] += dx;
            M[1, 3] += dy;
            M[2, 3] += dz;
        }

        // система координат с осью Z по вектору; матрица переводит глобальные координаты в локальные
        public void SetReperVNormBack(double x, double y, double z, int mode)
        {
            double[] Z = Unit(new[] { x, y, z });
            double[] X = Math.Abs(Z[2]) > 1 - 1e-9 ? new double[] { 1, 0, 0 } : Unit(new[] { -Z[1], Z[0], 0 });
            double[] Y = { Z[1] * X[2] - Z[2] * X[1], Z[2] * X[0] - Z[0] * X[2], Z[0] * X[1] - Z[1] * X[0] };
            double[][] axes = { X, Y, Z };
            for (int r = 0; r < 3; r++)
            {
                for (int c = 0; c < 3; c++)
                    M[r, c] = axes[r][c];
                M[r, 3] = 0;
            }
        }

        static double[] Unit(double[] v)
        {
            double len = Math.Sqrt(v[0] * v[0] + v[1] * v[1] + v[2] * v[2]);
            return new[] { v[0] / len, v[1] / len, v[2] / len };
        }

        public void MultVector(ref double x, ref double y, ref double z)
        {
            double[] p = Apply(new[] { x, y, z });
            x = p[0] - M[0, 3];
            y = p[1] - M[1, 3];
            z = p[2] - M[2, 3];
        }

        public double[] Apply(double[] p)
        {
            return Enumerable.Range(0, 3).Select(r => M[r, 0] * p[0] + M[r, 1] * p[1] + M[r, 2] * p[2] + M[r, 3]).ToArray();
        }
    }

    public class Solver : AutoSolver
    {
        // часть контура cutter внутри выпуклого контура contour (отсечение Сазерленда-Ходжмана в плоскости contour)
        public AutoVectContour CutContourPl(AutoPolyLine contour, AutoPolyLine cutter, int operation)
        {
            List<double[]> clip = Open(((Model)contour).Points), poly = Open(((Model)cutter).Points);
            double[] n = Model.Normal(clip);
            for (int i = 0; i < clip.Count && poly.Count > 0; i++)
            {
                double[] a = clip[i], b = clip[(i + 1) % clip.Count];
                Func<double[], double> side = p =>
                {
                    double[] e = { b[0] - a[0], b[1] - a[1], b[2] - a[2] }, d = { p[0] - a[0], p[1] - a[1], p[2] - a[2] };
                    return (e[1] * d[2] - e[2] * d[1]) * n[0] + (e[2] * d[0] - e[0] * d[2]) * n[1] + (e[0] * d[1] - e[1] * d[0]) * n[2];
                };
                List<double[]> input = poly;
                poly = new List<double[]>();
                for (int k = 0; k < input.Count; k++)
                {
                    double[] s = input[(k + input.Count - 1) % input.Count], e = input[k];
                    double ss = side(s), se = side(e);
                    if ((ss >= 0) != (se >= 0))
                        poly.Add(Enumerable.Range(0, 3).Select(c => s[c] + ss / (ss - se) * (e[c] - s[c])).ToArray());
                    if (se >= 0)
                        poly.Add(e);
                }
            }
            VectContour result = new VectContour();
            if (poly.Count >= 3)
                result.Lines.Add(new Model(4) { Points = poly, Closed = 1 });
            return result;
        }

        static List<double[]> Open(List<double[]> pts)
        {
            return pts.Count > 1 && Model.Distance(pts[0], pts[pts.Count - 1]) < 1e-9 ? pts.Take(pts.Count - 1).ToList() : pts;
        }
    }

    public class VectContour : AutoVectContour
    {
        public readonly List<Model> Lines = new List<Model>();

        public int CountLine => Lines.Count;

        public AutoPolyLine GetLine(int index)
        {
            return Lines[index];
        }
    }
}
