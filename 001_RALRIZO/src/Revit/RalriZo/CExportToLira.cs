/*
 * Turns Revit element data into exported values and loads export settings from INI files.
 * CalcParameterS builds text from a template joined by '&', resolving quoted literals, other
 * string parameters and numeric expressions; for the numeric parts it relies on CalcParameterF,
 * which evaluates a named parameter against a limit rule. ConvertToSi reads a Revit parameter as a
 * number and scales doubles by a factor chosen by unit type. ExportOptions reads flags and
 * name-replacement pairs from KmRst.ini, then section tables from RevitProfiles.ini.
 */
namespace RalriZo
{
	using System;
	using System.Xml.Serialization;
	using System.Windows.Forms;
	using System.Collections.Generic;

	using Autodesk.Revit;
	using Autodesk.Revit.DB;
	using Autodesk.Revit.UI;
	using Autodesk.Revit.Attributes;
	using Autodesk.Revit.ApplicationServices;



	public partial class ExportToLira : Autodesk.Revit.UI.IExternalCommand
	{
		private static RvtComparer m_s_RvtComparer = new RvtComparer();
		private static ErrorsForm m_s_ErrorsForm = null;
		private static ExportToLiraForm m_s_Frm = null;


		/// <summary>
		/// Groups an element with an id, a family symbol and a facing-flip flag; the flag is false
		/// unless the caller passes it.
		/// </summary>
		internal struct RevitFamilyReference
		{
			public ElementId PartId;
			public Autodesk.Revit.DB.Element El;
			public FamilySymbol Symbol;
			public bool FacingFlipped;

			public RevitFamilyReference(ElementId id, Autodesk.Revit.DB.Element e, FamilySymbol s, bool f = false)
			{
				this.PartId  = id;
				this.El      = e;
				this.Symbol  = s;
				FacingFlipped = f;
			}
		};

		/// <summary>
		/// Limit rules read by CalcParameterF: kAny accepts any value, and kNonNegative and
		/// kPositive are range-checked after evaluation. The _DefIs0 and _DefIs1 rules replace a
		/// failed evaluation with 0 or 1 instead of throwing, and they are never range-checked.
		/// </summary>
		private enum DimLimitEnum : int
		{
			kAny                = -1,
			kNonNegative        = 0,
			kPositive           = 1,
			kNonNegative_DefIs0 = 2,
			kAny_DefIs0         = 3,
			kAny_DefIs1         = 4,
		};

		/// <summary>
		/// Evaluates strRetPar through BaseCalc_Evaluate2 over strPars, which is passed by ref so
		/// the callee may change it; a negative result means failure. With kAny_DefIs1 a failure
		/// yields 1.0f, while with kPositive a failure throws and so does a successful 0.
		/// </summary>
		private float CalcParameterF(string strRetPar, ref string strPars, DimLimitEnum eLimits)
		{
			double dVal = 0;
			if (RalriZo.ExportToLira.BaseCalc_Evaluate2(ref strPars, strRetPar, ref dVal) < 0)
			{
				if (eLimits == DimLimitEnum.kAny_DefIs1)
				{
					dVal = 1;
				}
				// Only the three defaulting rules survive a failed evaluation; for them dVal keeps
				// its initial 0, or holds the 1 set above.
				if ((eLimits != DimLimitEnum.kNonNegative_DefIs0) &&
					(eLimits != DimLimitEnum.kAny_DefIs0) &&
					(eLimits != DimLimitEnum.kAny_DefIs1))
				{
					throw new Exception("Failed to evaluate parameter " + strRetPar);
				}
			}

			// Example: kNonNegative rejects -0.5, and kPositive rejects 0.
			if (
				((eLimits == ExportToLira.DimLimitEnum.kNonNegative && dVal  < 0d) ||
				 (eLimits == ExportToLira.DimLimitEnum.kPositive    && dVal <= 0d))
				)
			{
				throw new Exception("Wrong value of parameter " + strRetPar);
			}

			return (float)dVal;
		}

		/// <summary>
		/// Builds the text of string parameter strPar from its template in ParValsS, split on
		/// '&amp;' with each piece trimmed; an unknown strPar gives "". Example: with ParValsS
		/// {"Name": "'I' &amp; H &amp; Mark", "Mark": "'-A'"} and H evaluating to 200 in
		/// strParValsF, Name gives "I", then the formatted 200, then "-A".
		/// </summary>
		private string CalcParameterS(string strPar, Dictionary<string, string> ParValsS, ref string strParValsF)
		{
			if (!ParValsS.ContainsKey(strPar))
			{
				return "";
			}

			string strRet = "";

			foreach (string strPart in ParValsS[strPar].Split('&'))
			{
				string strPart2 = strPart.Trim();

				int iLen  = strPart2.Length;
				int iLen1 = iLen - 1;
				if (iLen == 0)
				{
					continue;
				}
				// A piece counts as a literal when its first and last characters are each either
				// quote mark, in any mix. Trim then strips every leading and trailing quote, so a
				// lone quote adds nothing.
				if ((strPart2[0] == '"' ||
					 strPart2[0] == '\'') &&
					(strPart2[iLen1] == '"' ||
					 strPart2[iLen1] == '\'')
					)
				{
					// Завершается кавычкой от начала строки. Текст "как есть"
					strRet += strPart2.Trim('"', '\'');
					continue;
				}

				// A piece that names another string parameter is expanded recursively against the
				// same tables.
				if (ParValsS.ContainsKey(strPart2))
				{
					// Прямая подстановка
					strRet += CalcParameterS(strPart2, ParValsS, ref strParValsF);
					continue;
				}

				// Остальное пробуем как веществ. число
				try
				{
					// kAny makes an evaluation failure throw, which sends the piece to the catch
					// below.
					float fVal = CalcParameterF(strPart2, ref strParValsF, ExportToLira.DimLimitEnum.kAny);
					double dVal = 0;
					// Example: the piece "0.1" parses and evaluates to the same float, so the text
					// "0.1" is kept; the piece "H" does not parse, so the evaluated number is
					// written instead.
					if (Utility.TryParseC(strPart2, ref dVal) && (fVal == (float)dVal))
					{
						// без изменений (иначе при загрузке XML может вычислиться с ошибкой округления)
						strRet += strPart2;
					}
					else
					{
						// переведем в число
						strRet += Utility.ToStringC_G(fVal);
					}
				}
				catch
				{
					// и если не получилось - тоже скопируем "как есть"
					strRet += strPart2;
				}
			}

			return strRet;
		}

		/// <summary>
		/// Returns 0 for a null parameter, one without a value, or a string. Integers pass through
		/// unchanged, and element ids go through Value. Doubles are multiplied by a factor picked
		/// from the definition's unit type; any unit type not listed keeps the factor 1.
		/// </summary>
		private double ConvertToSi(Autodesk.Revit.DB.Parameter Par)
		{
			if (Par == null)
			{
				return 0;
			}
			if (!Par.HasValue)
			{
				return 0;
			}
			if (Par.StorageType == StorageType.String)
			{
				return 0;
			}
			if (Par.StorageType == StorageType.Integer)
			{
				return Par.AsInteger();
			}
			if (Par.StorageType == StorageType.ElementId)
			{
				return Value(Par.AsElementId());
			}

			// The factors include 0.3048, its square 0.09290304, its cube 0.028316846592, and
			// their reciprocals 3.28083989501312, 10.7639104167097 and 35.3146667214886. Example:
			// a UT_Length value of 10 (Revit stores length in feet) becomes 3.048.
			double dMult = 1;

			switch (Par.Definition.UnitType)
			{
				case Autodesk.Revit.DB.UnitType.UT_Length:
				case Autodesk.Revit.DB.UnitType.UT_SheetLength:
				case Autodesk.Revit.DB.UnitType.UT_HVAC_DuctSize:
				case Autodesk.Revit.DB.UnitType.UT_HVAC_Roughness:
				case (Autodesk.Revit.DB.UnitType)44:
				case (Autodesk.Revit.DB.UnitType)69:
				case (Autodesk.Revit.DB.UnitType)76:
				case (Autodesk.Revit.DB.UnitType)82:
				case (Autodesk.Revit.DB.UnitType)83:
				case (Autodesk.Revit.DB.UnitType)85:
				case (Autodesk.Revit.DB.UnitType)87:
				case (Autodesk.Revit.DB.UnitType)88:
				case (Autodesk.Revit.DB.UnitType)89:
				case (Autodesk.Revit.DB.UnitType)93:
				case (Autodesk.Revit.DB.UnitType)94:
				case (Autodesk.Revit.DB.UnitType)95:
				case (Autodesk.Revit.DB.UnitType)106:
				case (Autodesk.Revit.DB.UnitType)107:
				case (Autodesk.Revit.DB.UnitType)110:
				case (Autodesk.Revit.DB.UnitType)112:
				case (Autodesk.Revit.DB.UnitType)124:
					dMult = 0.3048;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Area:
				case Autodesk.Revit.DB.UnitType.UT_HVAC_CrossSection:
				case (Autodesk.Revit.DB.UnitType)104:
				case (Autodesk.Revit.DB.UnitType)109:
					dMult = 0.09290304;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Volume:
				case (Autodesk.Revit.DB.UnitType)55:
				case (Autodesk.Revit.DB.UnitType)84:
				case (Autodesk.Revit.DB.UnitType)111:
					dMult = 0.028316846592000004;
					break;

				case (Autodesk.Revit.DB.UnitType)100:
					dMult = 0.008630974841241602;
					break;

				case (Autodesk.Revit.DB.UnitType)114:
					dMult = 0.0008018438009148622;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Density:
				case (Autodesk.Revit.DB.UnitType)36:
				case (Autodesk.Revit.DB.UnitType)122:
					dMult = 35.3146667214886;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Energy:
				case (Autodesk.Revit.DB.UnitType)96:
					dMult = 0.0929030400000002;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Friction:
				case (Autodesk.Revit.DB.UnitType)39:
				case (Autodesk.Revit.DB.UnitType)54:
					dMult = 10.7639104167097;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Power:
				case Autodesk.Revit.DB.UnitType.UT_HVAC_HeatGain:
				case Autodesk.Revit.DB.UnitType.UT_Electrical_Power:
				case (Autodesk.Revit.DB.UnitType)34:
				case (Autodesk.Revit.DB.UnitType)60:
				case (Autodesk.Revit.DB.UnitType)63:
				case (Autodesk.Revit.DB.UnitType)74:
					dMult = 0.0929030400000002;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Pressure:
				case (Autodesk.Revit.DB.UnitType)52:
					dMult = 3.28083989501312;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Electrical_Potential:
					dMult = 0.0929030400000002;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Electrical_Illuminance:
					dMult = 10.7639104167097;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Force:
				case (Autodesk.Revit.DB.UnitType)115:
					dMult = 0.3048;
					break;

				case Autodesk.Revit.DB.UnitType.UT_Moment:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)31:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)32:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)33:
					dMult = 3.28083989501312;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Airflow:
				case (Autodesk.Revit.DB.UnitType)37:
				case (Autodesk.Revit.DB.UnitType)38:
					dMult = 0.028316846592;
					break;

				case Autodesk.Revit.DB.UnitType.UT_HVAC_Velocity:
				case (Autodesk.Revit.DB.UnitType)41:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)42:
				case (Autodesk.Revit.DB.UnitType)43:
				case (Autodesk.Revit.DB.UnitType)56:
					dMult = 3.28083989501312;
					break;

				case Autodesk.Revit.DB.UnitType.UT_AreaForce:
				case (Autodesk.Revit.DB.UnitType)45:
					dMult = 3.28083989501312;
					break;

				case (Autodesk.Revit.DB.UnitType)46:
					dMult = 10.7639104167097;
					break;

				case (Autodesk.Revit.DB.UnitType)48:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)51:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)53:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)58:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)62:
				case (Autodesk.Revit.DB.UnitType)65:
					dMult = 3.28083989501312;
					break;

				case (Autodesk.Revit.DB.UnitType)67:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)73:
					dMult = 10.7639104167097;
					break;

				case (Autodesk.Revit.DB.UnitType)78:
					dMult = 10.7639104167097;
					break;

				case (Autodesk.Revit.DB.UnitType)91:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)92:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)99:
				case (Autodesk.Revit.DB.UnitType)126:
					dMult = 3.28083989501312;
					break;

				case (Autodesk.Revit.DB.UnitType)101:
				case (Autodesk.Revit.DB.UnitType)105:
				case (Autodesk.Revit.DB.UnitType)113:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)117:
					dMult = 0.3048;
					break;

				case (Autodesk.Revit.DB.UnitType)118:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)119:
					dMult = 0.0929030400000002;
					break;

				case (Autodesk.Revit.DB.UnitType)120:
					dMult = 3.28083989501312;
					break;

				case (Autodesk.Revit.DB.UnitType)121:
					dMult = 0.028316846592;
					break;

				case (Autodesk.Revit.DB.UnitType)123:
					dMult = 10.7639104167097;
					break;
			}

			return Par.AsDouble() * dMult;
		}


	} //class ExportToLira


	/// <summary>
	/// Settings filled by LoadFromIni. ColSecs and FrmSecs map the keys of the STRUCTURAL COLUMNS
	/// and STRUCTURAL FRAMING sections of RevitProfiles.ini to their values.
	/// </summary>
	class ExportOptions
	{
		public string strIniFile;
		public string[] SrtList;
		public bool bIgnoreBraced;
		public bool bIgnore1stLetter;
		public bool bIgnoreName;
		public bool bIgnoreDims;
		public bool bIgnoreRs;
		public string strDefaultSteel;
		/// <summary>
		/// Ordered pairs of pattern and replacement; the built-in entries always come before those
		/// read from the INI sections.
		/// </summary>
		public LinkedList<KeyValuePair<string, string>> Repls;
		public Dictionary<string, string> ColSecs;
		public Dictionary<string, string> FrmSecs;

		/// <summary>
		/// Call this before the fields are used. Each setting is read from section Export with the
		/// default shown, and GetInt's int.Parse throws FormatException if a stored flag is not an
		/// integer.
		/// </summary>
		public void LoadFromIni()
		{
			strIniFile = Utility.GetDir(LiraDirEnum.kSett) + @"\KmRst.ini";

			SrtList = GetStr("SrtFiles", @"*.srt|revit\*.srt").Split('|');
			strDefaultSteel = GetStr("DefaultSteel", "C235");
			// Example: the default gives {"*.srt", "revit\*.srt"}, and an entry " \revit\a.srt"
			// becomes "revit\a.srt".
			for (int i = 0; i < SrtList.Length; i++)
			{
				SrtList[i] = SrtList[i].Trim().TrimStart('\\');
			}
			bIgnore1stLetter = GetInt("Ignore1stLetter", 1) != 0;
			bIgnoreName      = GetInt("IgnoreName", 0) != 0;
			bIgnoreDims      = GetInt("IgnoreDims", 1) != 0;
			bIgnoreBraced    = GetInt("IgnoreBraced", 1) != 0;
			bIgnoreRs        = GetInt("IgnoreRs", 0) != 0;

			// Clearing lets LoadFromIni run again without repeating earlier entries in Repls.
			if (Repls == null)
			{
				Repls = new LinkedList<KeyValuePair<string, string>>();
			}
			else
			{
				Repls.Clear();
			}

			// The pairs are written as regular-expression patterns. With bIgnoreBraced, the pair
			// that drops a parenthesised part (turning "I20(S)" into "I20") comes first, ahead of
			// the rules that turn leftover parentheses into brackets and # into "No".
			if (bIgnoreBraced)
			{
				Repls.AddLast(new KeyValuePair<string, string>(@"\(.*\)", ""));
			}

			Repls.AddLast(new KeyValuePair<string, string>(@"\(", "["));
			Repls.AddLast(new KeyValuePair<string, string>(@"\)", "]"));
			Repls.AddLast(new KeyValuePair<string, string>(@"\#", "No"));

			LoadIniFileSection(strIniFile, "ExportProfNameReplacement", ref Repls);

			// This check runs after the replacement list is filled, so Repls is already rebuilt
			// when the exception is thrown.
			if (bIgnoreName && bIgnoreDims)
			{
				throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoNameNoDims);
			}


			LoadIniFileSection(strIniFile, "STRUCTURAL COLUMNS", ref Repls);

			string strRevProfilesFile = Utility.GetDir(LiraDirEnum.kSett) + @"\RevitProfiles.ini";
			LoadIniFileSection(strRevProfilesFile, "STRUCTURAL COLUMNS", ref ColSecs);
			LoadIniFileSection(strRevProfilesFile, "STRUCTURAL FRAMING", ref FrmSecs);
		}

		/// <summary>
		/// Appends each key of the section and its value, both trimmed, to the end of the list,
		/// creating the list if it is null; duplicate keys stay as separate entries.
		/// </summary>
		public static void LoadIniFileSection(string strIniFile,
											  string strIniFileSection,
											  ref LinkedList<KeyValuePair<string, string>> SectionContents)
		{
			if (SectionContents == null)
			{
				SectionContents = new LinkedList<KeyValuePair<string, string>>();
			}

			foreach (string strKey in Utility.GetProfileSectionKeys(strIniFile, strIniFileSection))
			{
				string strVal = Utility.GetProfileString(strIniFile, strIniFileSection, strKey, "");
				SectionContents.AddLast(new KeyValuePair<string, string>(strKey.Trim(), strVal.Trim()));
			}
		}

		/// <summary>
		/// Adds each key and its untrimmed value, creating the dictionary if it is null;
		/// Dictionary.Add throws ArgumentException if a key is already present.
		/// </summary>
		public static void LoadIniFileSection(string strIniFile,
											  string strIniFileSection,
											  ref Dictionary<string, string> SectionContents)
		{
			if (SectionContents == null)
			{
				SectionContents = new Dictionary<string, string>();
			}

			foreach (string strKey in Utility.GetProfileSectionKeys(strIniFile, strIniFileSection))
			{
				string strVal = Utility.GetProfileString(strIniFile, strIniFileSection, strKey, "");
				SectionContents.Add(strKey, strVal);
			}

		}


		private string GetStr(string strKey, string strDefault)
		{
			return Utility.GetProfileString(strIniFile, "Export", strKey, strDefault);
		}

		private int GetInt(string strKey, int iDefVal)
		{
			return int.Parse(Utility.GetProfileString(strIniFile, "Export", strKey, iDefVal.ToString()));
		}

	}; //class ExportOptions


}
