/*
 * Reads LIRA-SAPR settings from the registry key KM.KmLiraDirectories.RegistryKey and product
 * folders through a KM.KmLiraDirectories object. It also parses INI-style files by hand into
 * key/value pairs, converts numbers with the invariant culture, and declares the ShellExecuteEx
 * P/Invoke. The profile readers re-read the file on every call: GetProfileString and
 * GetProfileSectionKeys share ReadSection but keep no cached state.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Runtime.InteropServices;
using Microsoft.Win32;

namespace RalriZo
{
    /// <summary>
    /// Папки, язык и продукт ЛИРА-САПР (реестр), INI-файлы настроек, числа в формате "C".
    /// </summary>
    internal static class Utility
    {
        /// <summary>
        /// Язык ЛИРА-САПР (LCID): значение Language ключа продукта, иначе язык интерфейса.
        /// </summary>
        public static int GetLang()
        {
            // Registry.GetValue returns null when the key or value is missing. A non-numeric value
            // also falls through to the UI culture's LCID.
            object lang = Registry.GetValue(KM.KmLiraDirectories.RegistryKey, "Language", null);
            int lcid;
            if (lang != null && int.TryParse(lang.ToString(), out lcid))
                return lcid;
            return CultureInfo.CurrentUICulture.LCID;
        }

        /// <summary>
        /// Папки ЛИРА-САПР (KmLiraDirectories ядра КМ).
        /// </summary>
        public static KM.KmLiraDirectories GetKmDirs()
        {
            return (KM.KmLiraDirectories)KmCreator.New("Km.KmLiraDirectories");
        }

        /// <summary>
        /// Папка ЛИРА-САПР: номера LiraDirEnum совпадают с KM.LiraDirEnum.
        /// </summary>
        public static string GetDir(LiraDirEnum eDir)
        {
            // The conversion goes through int, so the local enum and KM.LiraDirEnum must keep
            // equal numbers. Each call creates a fresh directories object.
            return GetKmDirs().GetDir((KM.LiraDirEnum)(int)eDir);
        }

        /// <summary>
        /// Продукт ЛИРА-САПР (значение Product ключа продукта), например "LIRA-SAPR 2024".
        /// </summary>
        public static string GetLiraRegistryProduct()
        {
            // The ?? covers a missing key, where Registry.GetValue returns null instead of the
            // given default.
            return (string)Registry.GetValue(KM.KmLiraDirectories.RegistryKey, "Product", "") ?? "";
        }

        /// <summary>
        /// Папка сборки надстройки.
        /// </summary>
        public static string GetModuleFolder()
        {
            return Path.GetDirectoryName(typeof(Utility).Assembly.Location);
        }

        // [секция] и ключ = значение; имена без учета регистра, как у GetPrivateProfileString
        static List<KeyValuePair<string, string>> ReadSection(string strFile, string strSection)
        {
            List<KeyValuePair<string, string>> Pairs = new List<KeyValuePair<string, string>>();
            // A missing file yields an empty list, so callers fall back to their defaults.
            if (!File.Exists(strFile))
                return Pairs;
            bool bIn = false;
            foreach (string strLine in File.ReadAllLines(strFile))
            {
                string line = strLine.Trim();
                // Every header line re-evaluates bIn, so only lines after a matching header and
                // before the next header are taken. Lines starting with ';' and lines with nothing
                // before '=' are skipped.
                if (line.StartsWith("["))
                    bIn = string.Equals(line.Trim('[', ']').Trim(), strSection, StringComparison.OrdinalIgnoreCase);
                else if (bIn && line.Length != 0 && line[0] != ';' && line.IndexOf('=') > 0)
                {
                    // Splits at the first '=', so "Path = a=b" gives key "Path" and value "a=b".
                    // Duplicate keys are all kept, in file order.
                    int i = line.IndexOf('=');
                    Pairs.Add(new KeyValuePair<string, string>(line.Substring(0, i).Trim(), line.Substring(i + 1).Trim()));
                }
            }
            return Pairs;
        }

        public static string GetProfileString(string strFile, string strSection, string strKey, string strDefault)
        {
            // Returns the first match, so with duplicate keys the earliest line wins.
            foreach (var kv in ReadSection(strFile, strSection))
                if (string.Equals(kv.Key, strKey, StringComparison.OrdinalIgnoreCase))
                    return kv.Value;
            return strDefault;
        }

        public static string[] GetProfileSectionKeys(string strFile, string strSection)
        {
            List<KeyValuePair<string, string>> Pairs = ReadSection(strFile, strSection);
            string[] Keys = new string[Pairs.Count];
            for (int i = 0; i < Pairs.Count; i++)
                Keys[i] = Pairs[i].Key;
            return Keys;
        }

        /// <summary>
        /// Разбор числа в формате "C" (точка); при ошибке значение не меняется.
        /// </summary>
        public static bool TryParseC(string str, ref double fVal)
        {
            double f;
            // NumberStyles.Float allows a sign, a decimal point and an exponent but no thousands
            // separator. So "1.5e3" gives 1500, while "1,5" fails and fVal keeps its old value.
            if (str == null || !double.TryParse(str.Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out f))
                return false;
            fVal = f;
            return true;
        }

        public static string ToStringC_G(double fVal)
        {
            return fVal.ToString("G", CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Sequential Unicode layout matching the Win32 SHELLEXECUTEINFOW structure. Size must hold
        /// the marshaled size of the struct before ShellExecuteEx is called.
        /// </summary>
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        public struct ShellExecuteInfo
        {
            public int Size;
            public uint Mask;
            public IntPtr Wnd;
            public string Verb;
            public string File;
            public string Parameters;
            public string Directory;
            public int Show;
            public IntPtr InstApp;
            public IntPtr IDList;
            public string Class;
            public IntPtr KeyClass;
            public uint HotKey;
            public IntPtr Icon;
            public IntPtr Process;
        }

        [DllImport("shell32.dll", CharSet = CharSet.Unicode, EntryPoint = "ShellExecuteExW")]
        public static extern int ShellExecuteEx(ref ShellExecuteInfo Info);
    }
}
