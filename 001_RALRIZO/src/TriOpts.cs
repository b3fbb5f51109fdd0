using System;
using System.Globalization;

namespace RalriZo
{
    /// <summary>
    /// Параметры разбиения стержней и триангуляции пластин.
    /// Строка опций: шаг (м), затем метод: "T" и минимальный угол (град) - треугольники, "QT" - адаптивные
    /// четырехугольники, "Q" - четырехугольники; "-" - без новых точек, "t" - перевести в треугольники.
    /// </summary>
    internal class TriOpts
    {
        public double fBarDivStep = 0;  // шаг разбиения стержней, м (0 - не разбивать)
        public TriMethodEnum eTriMethod = TriMethodEnum.eTriang;
        public double fTriStep = 0.5;   // шаг триангуляции, м
        public bool bAddNewPts = true;
        public bool bMakeTriangles = false;
        public double fTriAngle = 30;   // минимальный угол треугольника, град

        /// <summary>
        /// Null or blank text counts as "0". Fails on unparsable text, on negatives, and on zero
        /// unless bZeroOk; on failure fVal is left unchanged.
        /// </summary>
        static bool Parse(string str, ref double fVal, bool bZeroOk)
        {
            double f = 0;
            if (str == null || str.Trim().Length == 0)
                str = "0";
            if (!Utility.TryParseC(str, ref f) || f < 0 || (!bZeroOk && f == 0))
                return false;
            fVal = f;
            return true;
        }

        /// <summary>
        /// Zero is shown as an empty string, which Parse reads back as zero.
        /// </summary>
        public string GetBarDivStepStr() { return fBarDivStep == 0 ? "" : Utility.ToStringC_G(fBarDivStep); }
        public bool SetBarDivStepStr(string str) { return Parse(str, ref fBarDivStep, true); }
        public string GetTriStepStr() { return Utility.ToStringC_G(fTriStep); }
        public bool SetTriStepStr(string str) { return Parse(str, ref fTriStep, false); }
        public string GetTriAngleStr() { return Utility.ToStringC_G(fTriAngle); }

        public bool SetTriAngleStr(string str)
        {
            double f = fTriAngle;
            // The angle must be above 0 and below 60; otherwise fTriAngle keeps its value.
            if (!Parse(str, ref f, false) || f >= 60)
                return false;
            fTriAngle = f;
            return true;
        }

        public void SetTriMethod(TriMethodEnum e) { eTriMethod = e; }

        /// <summary>
        /// Inverse of SetTriOptsStr: step, then "T" plus angle, "QT" or "Q", then the "-" and "t"
        /// flags.
        /// </summary>
        public string GetTriOptsStr()
        {
            string str = GetTriStepStr();
            if (eTriMethod == TriMethodEnum.eTriang)
                str += "T" + GetTriAngleStr();
            else
                str += eTriMethod == TriMethodEnum.eQuadAdapt ? "QT" : "Q";
            if (!bAddNewPts)
                str += "-";
            if (bMakeTriangles)
                str += "t";
            return str;
        }

        public bool SetTriOptsStr(string str)
        {
            if (str == null || str.Length == 0)
                return false;
            // Everything before the first Q or T is the step, which must be positive, so "T30"
            // with no step fails.
            int iMethod = str.IndexOfAny(new char[] { 'Q', 'T' });
            if (iMethod < 0 || !SetTriStepStr(str.Substring(0, iMethod)))
                return false;
            string strFlags = str.Substring(iMethod);
            // "QT" is tested before "Q" because both start with Q.
            if (strFlags.StartsWith("QT"))
                eTriMethod = TriMethodEnum.eQuadAdapt;
            else if (strFlags.StartsWith("Q"))
                eTriMethod = TriMethodEnum.eQuad;
            else
            {
                eTriMethod = TriMethodEnum.eTriang;
                // Example "0.5T25-t": angle "25", no new points, make triangles. An empty angle
                // keeps the current one.
                string strAngle = strFlags.Substring(1).Split('-', 't')[0];
                // Returning here leaves the step and method already updated.
                if (strAngle.Length != 0 && !SetTriAngleStr(strAngle))
                    return false;
            }
            // Flags are found anywhere after the method letter; only a lowercase t sets
            // bMakeTriangles.
            bAddNewPts = strFlags.IndexOf('-') < 0;
            bMakeTriangles = strFlags.IndexOf('t') >= 0;
            return true;
        }
    }
}
