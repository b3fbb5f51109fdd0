/*
 * Reads the export settings from KmRst.ini in the settings directory. The "Export" section
 * supplies the .srt file patterns, the default steel and the ignore flags. A list of profile-name
 * pattern/replacement pairs is built from fixed entries followed by ini sections. Column and
 * framing profile mappings come from RevitProfiles.ini into dictionaries. LoadFromIni must run
 * before any field is read; it resets Repls on each call but only adds to ColSecs and FrmSecs.
 */
using System;
using System.Collections.Generic;

namespace RalriZo
{
	internal class ExportOptions
	{
		public string strIniFile;
		public string[] SrtList;
		public bool bIgnoreBraced;
		public bool bIgnore1stLetter;
		public bool bIgnoreName;
		public bool bIgnoreDims;
		public bool bIgnoreRs;
		public string strDefaultSteel;
		public LinkedList<KeyValuePair<string, string>> Repls;
		public Dictionary<string, string> ColSecs;
		public Dictionary<string, string> FrmSecs;

		public void LoadFromIni()
		{
			strIniFile = Utility.GetDir(LiraDirEnum.kSett) + "\\KmRst.ini";
			
            // The default splits on '|' into two patterns. Each entry is then trimmed and loses
            // leading backslashes, so " \revit\*.srt" becomes "revit\*.srt"; empty entries stay
            // "".
            SrtList = GetStr("SrtFiles", "*.srt|revit\\*.srt").Split('|');
            strDefaultSteel = GetStr("DefaultSteel", "C235");

            int iCounter = 0;

            foreach (string strPathUnit in SrtList)
            {
                if( !string.IsNullOrEmpty(strPathUnit ))
                    SrtList[iCounter] = strPathUnit.Trim().TrimStart('\\');
                iCounter++;
            }


			// Each flag is true for any nonzero integer. GetInt throws if the stored text is not
			// an integer.
			bIgnore1stLetter =  GetInt("Ignore1stLetter", 1)!=0;
			bIgnoreName = GetInt("IgnoreName", 0)!=0;
			bIgnoreDims = GetInt("IgnoreDims", 1)!=0;
			bIgnoreBraced = GetInt("IgnoreBraced", 1)!=0;
			
			bIgnoreRs	= GetInt("IgnoreRs", 0)!=0;

			// Repls is reused between calls and cleared, so a second load does not duplicate
			// entries.
			if (Repls == null)
			{ Repls = new LinkedList<KeyValuePair<string, string> >();
			}
			else
			{ Repls.Clear();
			}

			// The fixed pairs are added before the ini entries. When bIgnoreBraced is set, the
			// bracket-removal pair precedes the pairs that turn "(" and ")" into "[" and "]".
			if (bIgnoreBraced) Repls.AddLast(new KeyValuePair<string, string>("\\(.*\\)", ""));
			Repls.AddLast(new KeyValuePair<string, string>("\\(", "["));
			Repls.AddLast(new KeyValuePair<string, string>("\\)", "]"));
			Repls.AddLast(new KeyValuePair<string, string>("\\#", "No"));
			LoadIniFileSection(strIniFile, "ExportProfNameReplacement", ref Repls);
			
			// This check runs only after the replacement section has been loaded. It rejects a
			// setup that ignores both the name and the dimensions.
			if (bIgnoreName && bIgnoreDims)
				throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoNameNoDims, null);

			// The STRUCTURAL COLUMNS section of KmRst.ini is appended to the same replacement
			// list, after ExportProfNameReplacement.
			LoadIniFileSection(strIniFile, "STRUCTURAL COLUMNS", ref Repls);
			string strIniFileG = Utility.GetDir(LiraDirEnum.kSett) + "\\RevitProfiles.ini";
			LoadIniFileSection(strIniFileG, "STRUCTURAL COLUMNS", ref ColSecs);
			LoadIniFileSection(strIniFileG, "STRUCTURAL FRAMING", ref FrmSecs);
		}

		/// <summary>
		/// Creates the list if it is null, then appends each key/value pair in section order with
		/// both sides trimmed. Duplicate keys are kept.
		/// </summary>
		public static void LoadIniFileSection(string strIniFile, string strIniFileSection, ref LinkedList<KeyValuePair<string, string>> SectionContents)
		{
			if (SectionContents == null)
				SectionContents = new LinkedList<KeyValuePair<string, string>>();

            string[] SecKeys = Utility.GetProfileSectionKeys(strIniFile, strIniFileSection);
			foreach (string strKey in SecKeys)
			{
                string strVal = Utility.GetProfileString(strIniFile, strIniFileSection, strKey, "");
				SectionContents.AddLast(new KeyValuePair<string, string>(strKey.Trim(), strVal.Trim()));
			}
		}

		/// <summary>
		/// Stores keys and values untrimmed. Dictionary.Add throws ArgumentException on a key
		/// already present, including one left over from an earlier call.
		/// </summary>
		public static void LoadIniFileSection(string strIniFile, string strIniFileSection, ref Dictionary<string, string> SectionContents)
		{
			if (SectionContents == null)
				SectionContents = new Dictionary<string, string>();

            string[] SecKeys = Utility.GetProfileSectionKeys(strIniFile, strIniFileSection);
			foreach (string strKey in SecKeys)
			{
                string strVal = Utility.GetProfileString(strIniFile, strIniFileSection, strKey, "");
				SectionContents.Add(strKey, strVal);
			}
		}
		string GetStr(string strKey, string strDefault)
		{
			return Utility.GetProfileString(strIniFile, "Export", strKey, strDefault);
		}

		/// <summary>
		/// The default is passed as text so that a missing key parses back to iDefVal.
		/// </summary>
		int GetInt(string strKey, int iDefVal)
		{
			string strVal = Utility.GetProfileString(strIniFile, "Export", strKey, iDefVal.ToString());
			return int.Parse(strVal);
		}
	}
}
