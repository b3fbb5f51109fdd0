using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text.RegularExpressions;

namespace ImportXLS
{
    /// <summary> Разбор значений ячеек листов SAF </summary>
    internal static class ServiceFun
    {
        /// <summary> Ключ столбца: верхний регистр, без пробелов, дефисов и единиц измерения "[...]" </summary>
        public static string GetNewNameStr(string name)
        {
            return Regex.Replace(name, @"\[[^\]]*\]|[\s-]", "").ToUpperInvariant();
        }

        /// <summary> Число с разделителем "." или ","; пустое или неверное значение - 0 </summary>
        public static double ConvertToDouble(string val)
        {
            double d;
            return double.TryParse(val.Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d : 0.0;
        }

        /// <summary> мм -> м </summary>
        public static double ConvertToMeter(double val)
        {
            return val * 0.001;
        }

        /// <summary> "N1; N2" -> { "N1", "N2" } </summary>
        public static string[] GetArrayStr(string val)
        {
            List<string> list = new List<string>();
            foreach (string s in val.Split(';'))
            {
                if (s.Trim() != "")
                    list.Add(s.Trim());
            }
            return list.ToArray();
        }

        public static List<int> GetArrayInt(string val)
        {
            List<int> list = new List<int>();
            foreach (string s in GetArrayStr(val))
                list.Add((int)ConvertToDouble(s));
            return list;
        }

        /// <summary> "200; 250" или "N1:200; N2:250" (имена узлов в nodes); inMm - значения в мм перевести в м </summary>
        public static List<double> GetDoubleArray(string val, bool inMm = false, List<string> nodes = null)
        {
            List<double> list = new List<double>();
            foreach (string s in GetArrayStr(val))
            {
                string[] pair = s.Split(':');
                if (pair.Length == 2 && nodes != null)
                    nodes.Add(pair[0].Trim());
                double d = ConvertToDouble(pair[pair.Length - 1]);
                list.Add(inMm ? ConvertToMeter(d) : d);
            }
            return list;
        }

        /// <summary> контур SAF "-75.0; 105.0| -175.0; 5.0| 175.0; 5.0" -> вершины (y; z) </summary>
        public static List<List<double>> GetDoubleArrayArray(string val)
        {
            List<List<double>> list = new List<List<double>>();
            foreach (string s in val.Split('|'))
            {
                List<double> pnt = GetDoubleArray(s);
                if (pnt.Count > 0)
                    list.Add(pnt);
            }
            return list;
        }

        public static List<SAFComponents.SSystemLine> GetSSystemLineArray(string val)
        {
            List<SAFComponents.SSystemLine> list = new List<SAFComponents.SSystemLine>();
            foreach (string s in GetArrayStr(val))
                list.Add(SAFComponents.GetSSystemLine(s));
            return list;
        }

        /// <summary> "#RRGGBB" или "#AARRGGBB" -> COLORREF (0x00BBGGRR) </summary>
        public static long HexToRGB(string val)
        {
            string hex = val.Trim().TrimStart('#');
            long rgb;
            if (!long.TryParse(hex.Substring(Math.Max(0, hex.Length - 6)), NumberStyles.HexNumber, CultureInfo.InvariantCulture, out rgb))
                return 0;
            return ((rgb >> 16) & 0xFF) | (rgb & 0xFF00) | ((rgb & 0xFF) << 16);
        }

        public static void AddArrayStr(ref List<string> list, string[] arr)
        {
            list.AddRange(arr);
        }

        public static bool IsStringInArray(string[] arr, string val)
        {
            return Array.IndexOf(arr, val) >= 0;
        }

        public static bool IsStringInList(List<string> list, string val)
        {
            return list != null && list.Contains(val);
        }

        /// <summary> "марка стали; файл сталей .steels.srt" </summary>
        public static List<string> GetParamSteelMaterial(string val)
        {
            return new List<string>(GetArrayStr(val));
        }

        /// <summary> "профиль; файл сортамента" </summary>
        public static List<string> GetParamSteelSection(string val)
        {
            return new List<string>(GetArrayStr(val));
        }
    }
}
