// Stand-in KM kernel: section catalogues (.srt). Plain UTF-8 text: '#' starts a comment, "NOTE <text>" is the file's
// note, a profile is "<SrtProfEnum member>;<name>;H;B;Tw;Tf;R;r1;D;D2;B2;Slope;Slope2;r2" (mm, trailing zeros may go),
// a steel is "STEEL;<name>;Tmin;Tmax;Ryn;Run;Ry;Ru" (kN/cm2).
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;

namespace KM
{
    internal class SrtRecord
    {
        public string Kind, Name;
        public float[] Vals;
        public float Wt;

        static string Str(float f) { return f.ToString("0.###", CultureInfo.InvariantCulture); }
        public override string ToString() { return Kind + ";" + Name + string.Concat(Vals.Select(v => ";" + Str(v))); }

        public static string Path(string file) { return file.Replace('\\', System.IO.Path.DirectorySeparatorChar); }

        public static List<SrtRecord> Read(string file, out string note)
        {
            note = "";
            var list = new List<SrtRecord>();
            foreach (string l in File.ReadAllLines(Path(file)).Select(s => s.Trim()))
            {
                if (l.StartsWith("NOTE "))
                    note = l.Substring(5);
                else if (l.Length != 0 && l[0] != '#')
                {
                    string[] f = l.Split(';');
                    list.Add(new SrtRecord { Kind = f[0].Trim(), Name = f.Length > 1 ? f[1].Trim() : "", Vals = f.Skip(2).Select(v => float.Parse(v, CultureInfo.InvariantCulture)).ToArray() });
                }
            }
            return list;
        }

        public static float[] Dims(SrtProfDims3 d) { return new[] { d.H, d.B, d.Tw, d.Tf, d.R, d.r1, d.D, d.D2, d.B2, d.Slope, d.Slope2, d.r2 }; }

        public SrtProfDims3 ToDims()
        {
            float[] v = Vals.Concat(new float[12]).ToArray();
            return new SrtProfDims3 { H = v[0], B = v[1], Tw = v[2], Tf = v[3], R = v[4], r1 = v[5], D = v[6], D2 = v[7], B2 = v[8], Slope = v[9], Slope2 = v[10], r2 = v[11] };
        }
    }

    public class SrtFinder
    {
        readonly List<Tuple<string, SrtRecord>> m_Recs = new List<Tuple<string, SrtRecord>>();

        public void CloseFiles() { m_Recs.Clear(); }

        // a file or a mask of files ("<folder>\*.srt"); files that are not there are skipped
        public void OpenFiles(string Mask)
        {
            string path = SrtRecord.Path(Mask), dir = Path.GetDirectoryName(path);
            if (!Directory.Exists(dir))
                return;
            foreach (string f in Directory.GetFiles(dir, Path.GetFileName(path)))
            {
                string note;
                m_Recs.AddRange(SrtRecord.Read(f, out note).Select(r => Tuple.Create(f, r)));
            }
        }

        static string Key(string s, bool bNo1st)
        {
            s = new string(s.Where(c => !char.IsWhiteSpace(c)).ToArray()).ToUpperInvariant();
            return bNo1st && s.Length > 0 ? s.Substring(1) : s;
        }

        // Flags: 512 ignore the name, 1024 ignore the dimensions, 2048 ignore the name's first letter, 4096 ignore the radii.
        // Found: Dims become the catalogue's, with the file and the name of the profile.
        public bool FindProf5(SrtProfEnum Prof, string Name, ref SrtProfDims3 Dims, int Flags, bool bFlag, string Norms, out string SrtFile, out string FoundName)
        {
            SrtFile = FoundName = "";
            float[] want = SrtRecord.Dims(Dims);
            foreach (var fr in m_Recs)
            {
                SrtRecord r = fr.Item2;
                if (r.Kind != Prof.ToString())
                    continue;
                if ((Flags & 512) == 0 && Key(r.Name, (Flags & 2048) != 0) != Key(Name ?? "", (Flags & 2048) != 0))
                    continue;
                float[] have = SrtRecord.Dims(r.ToDims());
                bool dimsOk = (Flags & 1024) != 0 || Enumerable.Range(0, 4).All(i => want[i] == 0 || Math.Abs(want[i] - have[i]) <= 0.5f)
                    && ((Flags & 4096) != 0 || want[4] == 0 || Math.Abs(want[4] - have[4]) <= 0.5f);
                if (!dimsOk)
                    continue;
                Dims = r.ToDims();
                SrtFile = fr.Item1;
                FoundName = r.Name;
                return true;
            }
            return false;
        }

        public bool FindSteel(string SrtFile, string Name, int Flags, ref SrtSteelData Data, out string FoundName)
        {
            FoundName = "";
            if (!File.Exists(SrtRecord.Path(SrtFile)))
                return false;
            string note;
            SrtRecord r = SrtRecord.Read(SrtFile, out note).FirstOrDefault(s => s.Kind == "STEEL" && Key(s.Name, false) == Key(Name ?? "", false));
            if (r == null)
                return false;
            float[] v = r.Vals.Concat(new float[6]).ToArray();
            Data = new SrtSteelData { Tmin = v[0], Tmax = v[1], Ryn = v[2], Run = v[3], Ry = v[4], Ru = v[5] };
            FoundName = r.Name;
            return true;
        }
    }

    public class SrtWriter
    {
        readonly List<SrtRecord> m_Recs = new List<SrtRecord>();

        public SrtProfEnum ProfType { get; set; }
        public string Prefix { get; set; } = "";
        public string ProfNorms { get; set; } = "";
        public string ProfNote { get; set; } = "";
        public string SteelNote { get; set; } = "";
        public string FileNote { get; set; } = "";
        public bool IsColdFormed { get; set; }

        public bool ReadFile(string FileName)
        {
            if (!File.Exists(SrtRecord.Path(FileName)))
                return false;
            string note;
            m_Recs.Clear();
            m_Recs.AddRange(SrtRecord.Read(FileName, out note));
            FileNote = note;
            SrtRecord prof = m_Recs.FirstOrDefault(r => r.Kind != "STEEL");
            if (prof != null)
                ProfType = (SrtProfEnum)Enum.Parse(typeof(SrtProfEnum), prof.Kind);
            return true;
        }

        // area (mm2), moments of inertia (mm4) and weight (kg/m) of a profile made of rectangles and rings
        public void ComputeProfData3(ref SrtProfDims3 Dims, bool bColdFormed, bool bFlag, double fPar, out SrtProfData3 Data)
        {
            Data = Compute(ProfType, Dims);
        }

        static SrtProfData3 Compute(SrtProfEnum Type, SrtProfDims3 Dims)
        {
            double h = Dims.H, b = Dims.B, tw = Dims.Tw, tf = Dims.Tf;
            var parts = new List<double[]>();   // x, y of the centre, width, height
            switch (Type)
            {
                case SrtProfEnum.kSrtProf_DV:
                    parts.Add(new[] { 0, h / 2 - tf / 2, b, tf }); parts.Add(new[] { 0, -h / 2 + tf / 2, b, tf }); parts.Add(new[] { 0, 0, tw, h - 2 * tf }); break;
                case SrtProfEnum.kSrtProf_SV:
                case SrtProfEnum.kSrtProf_GC:
                    parts.Add(new[] { b / 2, h / 2 - tf / 2, b, tf }); parts.Add(new[] { b / 2, -h / 2 + tf / 2, b, tf }); parts.Add(new[] { tw / 2, 0, tw, h - 2 * tf }); break;
                case SrtProfEnum.kSrtProf_TV:
                    parts.Add(new[] { 0, h - tf / 2, b, tf }); parts.Add(new[] { 0, (h - tf) / 2, tw, h - tf }); break;
                case SrtProfEnum.kSrtProf_UR:
                case SrtProfEnum.kSrtProf_UN:
                    parts.Add(new[] { b / 2, tw / 2, b, tw }); parts.Add(new[] { tw / 2, (h + tw) / 2, tw, h - tw }); break;
                case SrtProfEnum.kSrtProf_TR:
                case SrtProfEnum.kSrtProf_KR:
                case SrtProfEnum.kSrtProf_KAN:
                    double ro = h / 2, ri = tw > 0 ? Math.Max(0, ro - tw) : 0;
                    double a = Math.PI * (ro * ro - ri * ri), i = Math.PI * (Math.Pow(ro, 4) - Math.Pow(ri, 4)) / 4;
                    return Result(a, i, i, Dims);
                case SrtProfEnum.kSrtProf_KK:
                case SrtProfEnum.kSrtProf_KP:
                    if (b == 0) b = h;
                    parts.Add(new[] { 0, h / 2 - tw / 2, b, tw }); parts.Add(new[] { 0, -h / 2 + tw / 2, b, tw });
                    parts.Add(new[] { b / 2 - tw / 2, 0, tw, h - 2 * tw }); parts.Add(new[] { -b / 2 + tw / 2, 0, tw, h - 2 * tw }); break;
                default:   // plate, solid square
                    parts.Add(new[] { 0, 0, b == 0 ? h : b, tw == 0 ? h : (b == 0 ? tw : h) }); break;
            }
            double A = parts.Sum(p => p[2] * p[3]);
            double xc = A == 0 ? 0 : parts.Sum(p => p[0] * p[2] * p[3]) / A, yc = A == 0 ? 0 : parts.Sum(p => p[1] * p[2] * p[3]) / A;
            double ix = parts.Sum(p => p[2] * Math.Pow(p[3], 3) / 12 + p[2] * p[3] * Math.Pow(p[1] - yc, 2));
            double iy = parts.Sum(p => p[3] * Math.Pow(p[2], 3) / 12 + p[2] * p[3] * Math.Pow(p[0] - xc, 2));
            return Result(A, ix, iy, Dims);
        }

        static SrtProfData3 Result(double a, double ix, double iy, SrtProfDims3 d)
        {
            return new SrtProfData3 { H = d.H, Bf = d.B, Tw = d.Tw, Tf = d.Tf, R = d.R, Rbf = d.r1, A = (float)a, Ix = (float)ix, Iy = (float)iy, Wt = (float)(a * 7850e-6) };
        }

        // true when the profile is new to the catalogue
        public bool AddProf3(string Name, ref SrtProfData3 Data)
        {
            if (m_Recs.Any(r => r.Kind == ProfType.ToString() && r.Name == Name))
                return false;
            var d = new SrtProfDims3 { H = Data.H, B = Data.Bf, Tw = Data.Tw, Tf = Data.Tf, R = Data.R, r1 = Data.Rbf };
            m_Recs.Add(new SrtRecord { Kind = ProfType.ToString(), Name = Name, Vals = SrtRecord.Dims(d).Take(6).ToArray(), Wt = Data.Wt });
            return true;
        }

        // true when the steel is new to the catalogue
        public bool AddSteel(string Name, string Norms, ref Array Data)
        {
            if (m_Recs.Any(r => r.Kind == "STEEL" && r.Name == Name))
                return false;
            var s = (SrtSteelData)Data.GetValue(0);
            m_Recs.Add(new SrtRecord { Kind = "STEEL", Name = Name, Vals = new[] { s.Tmin, s.Tmax, s.Ryn, s.Run, s.Ry, s.Ru } });
            return true;
        }

        public void SortByWt()
        {
            foreach (SrtRecord r in m_Recs.Where(r => r.Wt == 0 && r.Kind != "STEEL"))
                r.Wt = Compute((SrtProfEnum)Enum.Parse(typeof(SrtProfEnum), r.Kind), r.ToDims()).Wt;
            var sorted = m_Recs.OrderBy(r => r.Kind == "STEEL" ? 1 : 0).ThenBy(r => r.Wt).ToList();
            m_Recs.Clear();
            m_Recs.AddRange(sorted);
        }

        public void WriteFile(string FileName)
        {
            var lines = new List<string> { "# " + ProfNote + (ProfNorms != "" ? " (" + ProfNorms + ")" : "") + (SteelNote != "" ? " " + SteelNote : ""), "NOTE " + FileNote };
            if (lines[0] == "# ")
                lines.RemoveAt(0);
            lines.AddRange(m_Recs.Select(r => r.ToString()));
            string path = SrtRecord.Path(FileName);
            Directory.CreateDirectory(Path.GetDirectoryName(path));
            File.WriteAllLines(path, lines);
        }
    }
}
