/*
 * Turns one Revit family type into the section data held in a SecData. The section code comes from
 * an INI section keyed first by "Family:Type" and then by family name, or else from the
 * LIRA-SAPR_CompositeProfile or LIRA-SAPR_ProfileType type parameter. Numeric type parameters
 * become a "name=value;" string and text parameters a dictionary, and INI pairs are laid over
 * both. A long if/else chain on the code then reads sizes through CalcParameterF and
 * CalcParameterS. Codes S0–S12 fill Dat.Std, while steel and steel-concrete codes fill Dat.Steel
 * with a profile array, a section text and a type number.
 */
using Autodesk.Revit.Attributes;
using System;
using System.IO;
using System.Windows.Forms;
using System.Collections.Generic;

using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.Exceptions;
using KM;

namespace RalriZo
{
    public partial class ExportToLira : IExternalCommand
    {
        /// <summary>
        /// Returns true when Dat.Std.eType ends up other than KmSectUndefined or Dat.Steel.iType is
        /// nonzero. Only Dat.Std.eType is reset here. Dat.Steel.iType, Dat.Fi and every other field
        /// keep what the caller passed until a branch overwrites them, so a steel branch that does
        /// not finish gives false only if iType came in as 0. Inst, Inst.Symbol and IniFileSec are
        /// used without null checks and outside the try block, so a failure there reaches the
        /// caller instead of being swallowed.
        /// </summary>
        private bool CreateCompatibleToRevitCrossSection(RevitFamilyReference Inst, Dictionary<string, string> IniFileSec, ref SecData Dat)
        {
            // Every parameter this method reads comes from the parameter map of Inst.Symbol, not
            // from Inst itself. Two instances of the same type therefore always produce the same
            // section data.
            ParameterMap params1 = Inst.Symbol.ParametersMap;
            // This is the more specific INI key. For family "Beam" and type "300x500" it is
            // "Beam:300x500", and it is tried before the bare family name, so one type can have
            // its own entry while the rest of the family shares another.
            string strFamType = Inst.Symbol.Family.Name + ":" + Inst.Symbol.Name;
            string strFamName = Inst.Symbol.Family.Name;
            string strSrStandard;

            // TryGetValue leaves strSrStandard null when the key is missing. A miss on both keys
            // therefore keeps bFindIniTable false and sends control to the parameter branch below.
            bool bFindIniTable = IniFileSec.TryGetValue(strFamType, out strSrStandard);
            if (!bFindIniTable)
            {
                // This fallback uses the family name alone. An entry here covers every type of the
                // family that has no "Family:Type" entry of its own.
                bFindIniTable = IniFileSec.TryGetValue(strFamName, out strSrStandard);
            }

            string strCrossType = "";
            // subStrings stays null unless the INI value has text after a colon. The merge loop
            // further down checks for null before using it.
            string[] subStrings = null;

            // A key that exists but maps to a null value is treated like a missing key and goes to
            // the parameter branch. An entry found here decides the code even if the type also
            // carries the LIRA-SAPR parameters.
            if (bFindIniTable && null != strSrStandard)
            {
                // The INI value has the form code:pairs. "S0: B=0.3, H=0.5" gives ["S0", " B=0.3,
                // H=0.5"]. A value without a colon gives one element and sets only the code, with
                // all sizes then coming from parameters. Text after a second colon lands in
                // data[2] and is never read.
                string[] data = strSrStandard.Split(':');
                if (null != data)
                {
                    if (0 != data.Length)
                    {
                        // Trim removes surrounding spaces, so "S0 " matches the "S0" branch. The
                        // comparisons in the chain below are exact and case-sensitive, so "s0"
                        // matches nothing.
                        strCrossType = data[0].Trim();   //Тип сечения
                    }

                    if (1 < data.Length)
                    {
                        // Splitting " B=0.3, H=0.5" on commas gives [" B=0.3", " H=0.5"]. The
                        // pieces keep their spaces, and the merge loop treats those spaces
                        // differently for its two targets.
                        subStrings = data[1].Split(new char[] { ',' });   //Размеры сечения
                    }
                }
            }
            else
            {
                // Without a usable INI entry the code comes from the type parameters.
                // LIRA-SAPR_CompositeProfile is checked first. A type carrying it never consults
                // LIRA-SAPR_ProfileType, even when its string is empty, and in that case the
                // emptiness check below returns false.
                if (params1.Contains("LIRA-SAPR_CompositeProfile"))
                {
                    strCrossType = params1["LIRA-SAPR_CompositeProfile"].AsString();
                }
                else
                if (params1.Contains("LIRA-SAPR_ProfileType"))
                {
                    strCrossType = params1["LIRA-SAPR_ProfileType"].AsString();
                }
                else
                {
                    // There is no INI entry and neither parameter exists, so the type is not
                    // treated as a section. Nothing in Dat has been written at this point.
                    return false;
                }
            }

            // This catches an INI value that starts with a colon, such as ":B=0.3", and a
            // parameter whose AsString gives null or empty text. Dat is still untouched.
            if (null == strCrossType || strCrossType.Length == 0)
            {
                return false;
            }

            // strDimToSi gathers numeric values as "name=value;" text and is passed by reference
            // to every CalcParameterF and CalcParameterS call below. TextParams maps names to
            // string values and is read only by CalcParameterS.
            string strDimToSi = "";
            Dictionary<string, string> TextParams = new Dictionary<string, string>();

            //Входные параметры
            foreach (Parameter p in params1)
            {
                // Parameters without a value are skipped entirely and add neither a numeric entry
                // nor a text entry.
                if (p.HasValue)
                {
                    // Integer parameters are handled like doubles: both go through ConvertToSi and
                    // Utility.ToStringC_G. Parameters stored as ElementId or None fall into
                    // neither branch and are ignored.
                    if (p.StorageType == StorageType.Double || p.StorageType == StorageType.Integer)
                    {
                        // Appends one entry per numeric parameter in the map's enumeration order,
                        // for example "B=" followed by the converted value and ";". The name is
                        // used exactly as Definition.Name reports it.
                        strDimToSi += p.Definition.Name + "=" +
                              Utility.ToStringC_G(ConvertToSi(p)) + ";";
                    }

                    if (p.StorageType == StorageType.String)
                    {
                        // The indexer overwrites an existing entry instead of throwing as Add
                        // would. If two parameters share a definition name, the one enumerated
                        // last stays.
                        TextParams[p.Definition.Name] = p.AsString();
                    }
                }
            }

            // INI pairs are processed after all parameters. They are therefore appended after the
            // parameter entries in strDimToSi, and they overwrite same-named entries in
            // TextParams.
            if (subStrings != null && 0 != subStrings.Length)
            {
                foreach (String ss in subStrings)
                {
                    // Each piece is split on '='. A piece without '=' gives one element and is
                    // skipped. In " a=b=c" only "b" is used as the value and the rest is dropped.
                    String[] nameValue = ss.Split(new char[] { '=' });
                    if (nameValue != null && 1 < nameValue.Length)
                    {
                        // A value containing a double quote is text only. For example,
                        // Annotation="note" goes into TextParams but not into the numeric string,
                        // so only CalcParameterS can receive it.
                        if (!nameValue[1].Contains("\""))
                        {
                            // The numeric entry keeps the untrimmed name and value, so " H=0.5" is
                            // appended as " H=0.5;". TextParams on the next line gets the trimmed
                            // key "H".
                            strDimToSi += nameValue[0] + "=" +
                                  nameValue[1] + ";";
                        }

                        // Both key and value are trimmed here. Quote characters inside the value
                        // are kept, so TextParams["Annotation"] holds the text with its quotes as
                        // written in the INI.
                        TextParams[nameValue[0].Trim()] = nameValue[1].Trim();
                    }
                }
            }

            // Every size read runs inside this try. An exception from CalcParameterF,
            // CalcParameterS, FillMaterialStr or the string building is swallowed by the empty
            // catch, and the return value then reflects only the fields set before the throw.
            try
            {
                // This reset comes first, so an unrecognised code, or a standard branch that
                // throws before its last line, leaves the type undefined. Dat.Steel.iType has no
                // matching reset.
                Dat.Std.eType = KmLiraSectionConfigEnum.KmSectUndefined;

                // S0 reads B and H with kPositive and Fi with kAny_DefIs0. Each size is multiplied
                // by 1000 after CalcParameterF returns it, so B = 0.3 becomes 300 and H = 0.5
                // becomes 500.
                if (strCrossType == "S0")    //Стандартное сечение тип 1 - Прямоугольник
                {
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота
                    // Fi arrives in radians and is turned into degrees: 0.5236 × 180 / π ≈ 30.0.
                    // The same expression appears in nearly every branch below.
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    // The type is written only after all reads of the branch succeed. If a read
                    // throws, Dims may already hold B or H while eType stays KmSectUndefined, and
                    // that alone does not make the method return true.
                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectRect;
                }
                else
                if (strCrossType == "S1")  //Стандартное сечение тип 2 - Таврoвое, уширенное кверху
                {
                    // S1 and S2 read the same four sizes (B, H, B1, H1) plus Fi. They differ only
                    // in the enum value written at the end: KmSectTeeUpset for S1 and KmSectTee
                    // for S2.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота полки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectTeeUpset;
                }
                else
                if (strCrossType == "S2")  //Стандартное сечение тип 3 - Таврoвое, уширенное книзу
                {
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота полки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    // Here too the enum is set last, keeping the rule that eType changes only
                    // after every read in the branch has returned.
                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectTee;
                }
                else
                if (strCrossType == "S3")  //Стандартное сечение тип 4 - Двутавровое
                {
                    // S3 is the only standard code that reads both B2 and H2 besides B, H, B1 and
                    // H1. That makes six sizes before the angle, all with kPositive, so a zero for
                    // any of them goes to CalcParameterF as a non-positive value.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота полки
                    Dat.Std.Dims.B2 = CalcParameterF("B2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина стенки
                    Dat.Std.Dims.H2 = CalcParameterF("H2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Толщина стенки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectISection;
                }
                else
                if (strCrossType == "S4")  //Стандартное сечение тип 5 - Швеллерное
                {
                    // S4 reads the same four sizes as S1, S2 and S5 and sets KmSectChannel. Only
                    // the enum value tells these codes apart in Dat.Std.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина ребра
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Толщина ребра
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectChannel;
                }
                else
                if (strCrossType == "S5")  //Стандартное сечение тип 6 - Коробчатое
                {
                    // S5 reads the same four sizes as S4 and sets KmSectBox. Nothing here checks
                    // that B1 and H1 are smaller than B and H.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;   //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;   //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000; //Ширина проема
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000; //Высота проема
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectBox;
                }
                else
                if (strCrossType == "S6")  //Стандартное сечение тип 7 - Труба тонкостенная
                {
                    // S6 reads an outer diameter D with kPositive and an inner diameter d with
                    // kNonNegative_DefIs0. Neither is stored directly; both are turned into height
                    // and wall thickness below.
                    float Dout = CalcParameterF("D", ref strDimToSi, DimLimitEnum.kPositive) * 1000; //Диаметр внешний
                    float Din = CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000; //Диаметр внутренний

                    // H holds the outer diameter and B the wall thickness. D = 0.2 and d = 0.18
                    // give H = 200 and B = (200 − 180) / 2 = 10. If d comes back as 0, B is half
                    // of D, here 100.
                    Dat.Std.Dims.H = Dout; 
                    Dat.Std.Dims.B = (Dout - Din) / 2.0f;

                    // No Fi is read in the S6 branch, so Dat.Fi keeps the value it had on entry.
                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectPipe;
                }
                else
                if (strCrossType == "S7")  //Стандартное сечение тип 8 - Крестообразное
                {
                    // S7 reads B, H, B1, H1, H2 and H3 (no B2) and sets KmSectBeam. The names of
                    // the Dims fields, not the order of reading, decide where each value lands.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;      //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;      //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота полки
                    Dat.Std.Dims.H2 = CalcParameterF("H2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина стенки
                    Dat.Std.Dims.H3 = CalcParameterF("H3", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Толщина стенки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectBeam;
                }
                else
                if (strCrossType == "S9")  //Стандартное сечение тип 10 - Составное таврoвое, двойное
                {
                    // There is no S8 branch, so an S8 code falls through the whole chain. S9 reads
                    // B, H, B1, H1, B2 and H2 and sets KmSectCross.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина ребра
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Толщина ребра
                    Dat.Std.Dims.B2 = CalcParameterF("B2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H2 = CalcParameterF("H2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Толщина полки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectCross;
                }
                else
                if (strCrossType == "S10")  //Стандартное сечение тип 11 - Уголок равнополочный
                {
                    // S10 reads B, H, B1 and H1 as four separate values and sets KmSectAngle.
                    // Nothing here forces B to equal H or B1 to equal H1.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Толщина ребра
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectAngle;
                }
                else
                if (strCrossType == "S11")  //Стандартное сечение тип 12 - Тавровое несимметричное книзу
                {
                    // S11 and S12 read B, H, B1, H1 and B2 (no H2). They differ only in the enum:
                    // KmSectTeeNoSymmUpset for S11 and KmSectTeeNoSymm for S12.
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота полки
                    Dat.Std.Dims.B2 = CalcParameterF("B2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина стенки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectTeeNoSymmUpset;
                }
                else
                if (strCrossType == "S12")  //Стандартное сечение тип 13 - Тавровое несимметричное кверху
                {
                    Dat.Std.Dims.B = CalcParameterF("B", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Ширина
                    Dat.Std.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;    //Высота
                    Dat.Std.Dims.B1 = CalcParameterF("B1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина полки
                    Dat.Std.Dims.H1 = CalcParameterF("H1", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Высота полки
                    Dat.Std.Dims.B2 = CalcParameterF("B2", ref strDimToSi, DimLimitEnum.kPositive) * 1000;  //Ширина стенки
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Std.eType = KmLiraSectionConfigEnum.KmSectTeeNoSymm;
                }
                else
                if (strCrossType == "S_Steel_Angle_EQ")  //Cтальной профиль
                {
                    // The steel branches share one pattern. Each builds a SteelProf, fills its
                    // texts through CalcParameterS, reads sizes scaled by 1000, stores the profile
                    // in Dat.Steel.Prof, writes Dat.Steel.strSection, reads Fi and sets
                    // Dat.Steel.iType last. Dat.Std.eType stays KmSectUndefined, so iType alone
                    // decides whether the method returns true.
                    SteelProf SteelProfData = new SteelProf();
                    // eProf selects the profile kind. kSrtProf_UR is used here and in every other
                    // equal-leg angle code, and kSrtProf_UN in the unequal-leg ones.
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UR;
                    // Text values are looked up by name in TextParams. A type parameter named
                    // LIRA-SAPR_SRT_FileName and an INI pair of that name share one key, and the
                    // INI value wins because it was stored later.
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    // A null or empty designation falls back to the Revit type name. A type
                    // "L100x8" without LIRA-SAPR_SRT_Designation is exported with strProf
                    // "L100x8".
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }
               
                    // An equal-leg angle has one leg size, so Bf = 0.1 fills both H and B with
                    // 100. Two lines down, one Tf value fills both Tf and Tw in the same way.
                    SteelProfData.Dims.H = SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive) * 1000;
                    // Radii are read with kNonNegative_DefIs0, the kind used for every radius and
                    // slope in the steel branches. Thicknesses use kNonNegative and outer sizes
                    // kPositive.
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    // IsColdFormed is read as a number, and any nonzero value counts as true. 1 or
                    // −1 gives true and 0 gives false.
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    // The array has one element. The digit 0 in {File0}, {SteelFile0}, {Prof0} and
                    // {Steel0} in the section text pairs with index 0 of this array.
                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // The section text is a series of "Key = value" pairs with bars around free
                    // text. The Revit type name goes into Comment, and the brace placeholders are
                    // written literally and not replaced in this method.
                    Dat.Steel.strSection = "Section = Angle  Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    // Fi is read after Prof and strSection are set. If this read throws, those two
                    // fields stay written while iType does not.
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    // iType 7 is shared with the unequal-leg angle, so both single-angle codes
                    // produce the same type number. They differ in eProf and in the sizes read.
                    Dat.Steel.iType = 7;
                }
                else
                if (strCrossType == "S_Steel_Angle_unEQ")  //Cтальной профиль
                {
                    // This branch differs from the equal-leg code by reading H and Bf, and Tf and
                    // Tw, as separate values and by using kSrtProf_UN. The section text and iType
                    // 7 are the same.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // H and Bf are the two legs of the angle. Each is kPositive and scaled by
                    // 1000, so 0.125 and 0.08 give 125 and 80.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Angle Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 7;
                }
                else
                if (strCrossType == "S_Steel_I")  //Cтальной профиль
                {
                    // S_Steel_I adds Slope, which unlike the sizes is not multiplied by 1000, and
                    // reads no IsColdFormed. Its text uses Section = DoubleT and its iType is 1.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_DV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // H and Bf give overall height and flange width in the same ×1000 scale as
                    // every other steel size in this method.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    // Slope is stored exactly as CalcParameterF returns it, so 0.1 stays 0.1 while
                    // a size of 0.1 would become 100.
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = DoubleT Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1;
                }
                else
                if (strCrossType == "S_Steel_Channel")  //Cтальной профиль
                {
                    // The channel reads the I-beam's set plus IsColdFormed and writes Section =
                    // Channel with iType 3. The same reads appear again in the box, spaced,
                    // back-to-back and composite channel codes.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // These sizes go into the same Dims fields as for the I-beam. eProf
                    // kSrtProf_SV is what marks the profile as a channel.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Channel  Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 3;
                }
                else
                if (strCrossType == "S_Steel_C")  //Cтальной профиль
                {
                    // The C-shape reads no Tf: one Tw value fills both Tf and Tw. Parameter a goes
                    // into Dims.D scaled by 1000, and iType is 33.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_GC;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    // A chained assignment gives Tf and Tw the same value: Tw = 0.002 sets both to
                    // 2.
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.D = CalcParameterF("a", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;
                    
                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = C_Like   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 33;
                }
                else
                if (strCrossType == "S_Steel_T")  //Cтальной профиль
                {
                    // The tee reads two extra radii (r and r2) and two slopes (Slope and Slope2).
                    // The slopes are unscaled and the radii scaled by 1000. Its iType is 34.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_TV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r2 = CalcParameterF("r2", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.Dims.Slope2 = CalcParameterF("Slope2", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Tee   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град
                    
                    Dat.Steel.iType = 34;
                }
                else
                if (strCrossType == "S_Steel_Z")  //Cтальной профиль
                {
                    // The Z-shape reads a second flange width Bfn into B2, and the lengths Lt and
                    // Lb into D and D2. Its iType is 70.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_Z;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B2 = CalcParameterF("Bfn", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    // Tw must be set before the next line, which uses it to combine the two flange
                    // widths.
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    // B is replaced by the overall width. Bf = 0.07, Bfn = 0.06 and Tw = 0.003
                    // give 70 + 60 − 3 = 127, while B2 keeps 60.
                    SteelProfData.Dims.B = SteelProfData.Dims.B + SteelProfData.Dims.B2 - SteelProfData.Dims.Tw;
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.D = CalcParameterF("Lt", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.D2 = CalcParameterF("Lb", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Z_Like   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град
                    
                    Dat.Steel.iType = 70;
                }
                else
                if (strCrossType == "S_Steel_CHS")  //Cтальной профиль
                {
                    // The round tube needs only H and Tw. It sets no B, Tf or radius, and its text
                    // uses Section = Pipe with iType 14.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_TR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // H is the outer diameter and Tw the wall: 0.108 and 0.004 give 108 and 4.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Pipe  Comment = | " + Inst.Symbol.Name + " |   File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град
                    
                    Dat.Steel.iType = 14;
                }
                else
                if (strCrossType == "S_Steel_SHS")  //Cтальной профиль
                {
                    // Square tube: one H value fills B and H, and one Tw fills Tf and Tw. SHS and
                    // RHS both write Section = Tubing with iType 18, and they differ in eProf
                    // (kSrtProf_KK or kSrtProf_KP) and in whether B and Tf are read separately.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KK;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.B = SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;
                    
                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Tubing   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 18;
                }
                else
                if (strCrossType == "S_Steel_RHS")  //Cтальной профиль
                {
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KP;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // The rectangular tube reads Bf and Tf separately, so H = 0.2 and Bf = 0.1
                    // give a 200 by 100 profile.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;
                    
                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Tubing   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 18;
                }
                else
                if (strCrossType == "S_Steel_SB")  //Cтальной профиль
                {
                    // Solid square bar: only H is read, into both B and H. The radius, thickness
                    // and cold-formed fields stay at the values a new SteelProf starts with. Its
                    // iType is 31.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.B = SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive) * 1000;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Square   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 31;
                }
                else
                if (strCrossType == "S_Steel_RB")  //Cтальной профиль
                {
                    // Round bar: only H is read, into H alone. No Fi is read, so Dat.Fi keeps the
                    // value it had on entry. Its iType is 32.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Round   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Steel.iType = 32;
                }
                else
                if (strCrossType == "S_Steel_Strap")  //Cтальной профиль
                {
                    // This branch has the same shape of code as the round bar, with kSrtProf_KAN,
                    // Section = Rope and iType 40. Again no Fi is read.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KAN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Rope   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Steel.iType = 40;
                }
                else
                if (strCrossType == "S_Steel_FB")  //Cтальной профиль
                {
                    // Flat bar: one H value goes into both B and H as in the square bar, but with
                    // kSrtProf_LI, Section = Rect and iType 41.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.B = SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = Rect  Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 41;
                }
                else
                if (strCrossType == "S_Steel_Angle_EQ_2")  //Cтальной профиль
                {
                    // Paired equal-leg angles use the single angle's sizes plus a spacing d. The
                    // SteelProf describes one angle, and the pairing exists only in the section
                    // text.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    // d is scaled by 100, not 1000 like the sizes. d = 0.012 becomes 1.2 before
                    // Utility.ToStringC_G turns it into the Y1Coupling text.
                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // Rotation = 2 is fixed for the equal-leg pair. A tab character separates it
                    // from BluePoint, and the spacing text closes the string as Y1Coupling.
                    Dat.Steel.strSection = "Section = AnglesT   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}|  Rotation = 2" + "\t BluePoint = 1  YellowPoint = 0  Y1Coupling = " + DStr + " ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    // iType 11 and Section = AnglesT are shared with S_Steel_Angle_unEQ_2.
                    Dat.Steel.iType = 11;
                }
                else
                if (strCrossType == "S_Steel_Angle_unEQ_2")  //Cтальной профиль
                {
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    // The unequal-leg pair reads H and Bf, and Tf and Tw, separately, as the
                    // single unequal angle does.
                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;

                    // LongFlangesTogether is read with kAny_DefIs1, the only place this kind is
                    // used. Any nonzero value makes bLongFlangesTogether true.
                    bool bLongFlangesTogether = CalcParameterF("LongFlangesTogether", ref strDimToSi, DimLimitEnum.kAny_DefIs1) != 0;

                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // The flag chooses the Rotation written into the text. True gives "2", the
                    // value the equal-leg pair always uses, and false gives "6".
                    String AngleRotationStr = bLongFlangesTogether ? "2" : "6";
                    Dat.Steel.strSection = "Section = AnglesT   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}|  Rotation = " + AngleRotationStr + "\t BluePoint = 1  YellowPoint = 0  Y1Coupling = " + DStr + " ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 11;
                }
                else
                if (strCrossType == "S_Steel_Channel_2_Box")  //Cтальной профиль
                {
                    // Two channels forming a box use the single-channel reads and SteelProf. The
                    // arrangement appears only in Section = ChannelBox, no spacing is read, and
                    // iType is 4.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = ChannelBox   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 4;
                }
                else
                if (strCrossType == "S_Steel_Channel_2_d")  //Cтальной профиль
                {
                    // Spaced channels read the channel sizes plus d. d is written at the ×100
                    // scale as BranchZ1Coupling, and the profile is referenced through Branch…
                    // keys instead of File and Shape keys.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // Steel is the literal text "as branch has". Rotation and BranchRotation are
                    // 1, BranchBluePoint is 6 and BranchYellowPoint is 4, all fixed. iType 17
                    // follows.
                    Dat.Steel.strSection = "Section = ChannelChannelApart  Comment = | " + Inst.Symbol.Name + " |  Steel  = |as branch has|  Rotation = 1  Branch = Channel  BranchFile = |{File0}|  BranchShape = |{Prof0}|  BranchSteelFile = |{SteelFile0}|  BranchSteel = |{Steel0}|  BranchRotation = 1  BranchBluePoint = 6  BranchYellowPoint = 4 BranchZ1Coupling = " + DStr + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 17;
                }
                else
                if (strCrossType == "S_Steel_I_2")  //Cтальной профиль
                {
                    // Spaced I-beams use the S_Steel_I reads plus d, written as BranchZ1Coupling
                    // under Section = DoubleTApart. This branch and S_Steel_Welded_I_2 both use
                    // iType 5.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_DV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);

                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // The branch is a DoubleT with BranchBluePoint and BranchYellowPoint both 8.
                    // Only the spacing varies between exported types.
                    Dat.Steel.strSection = "Section = DoubleTApart    Comment = | " + Inst.Symbol.Name + " |  Steel = |as branch has|  Rotation = 1  Branch = DoubleT  BranchFile = |{File0}|  BranchShape = |{Prof0}|  BranchSteelFile = |{SteelFile0}|  BranchSteel = |{Steel0}|  BranchRotation = 1  BranchBluePoint = 8  BranchYellowPoint = 8 BranchZ1Coupling = " + DStr + " ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 5;
                }
                else
                if (strCrossType == "S_Steel_I_Box")  //Cтальной профиль
                {
                    // I-beams forming a box use the same reads as S_Steel_I and no spacing. The
                    // text is Section = DoubleTBox and the iType is 6.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_DV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = DoubleTBox   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}| ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 6;
                }
                else
                if (strCrossType == "S_Steel_Channel_2")  //Cтальной профиль
                {
                    // Back-to-back channels read the channel sizes, and the spacing becomes
                    // Y1Coupling of a ChannelChannel section with Rotation 2, BluePoint 2 and
                    // YellowPoint 3. Its iType is 16.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    // Same ×100 scale as the other spacings: d = 0.01 gives 1 before formatting.
                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = ChannelChannel   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}|  Rotation = 2" + "\t BluePoint = 2  YellowPoint = 3  Y1Coupling = " + DStr + " ";

                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 16;
                }
                else
                if (strCrossType == "S_Steel_Angle_unEQ_4")  //Cтальной профиль
                {
                    // Four unequal angles take two spacings, d1 and d2, both at the ×100 scale and
                    // written as BranchY1Coupling and BranchZ1Coupling. iType 35 is shared with
                    // the equal-leg variant.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;

                    String DStr1 = Utility.ToStringC_G(CalcParameterF("d1", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    String DStr2 = Utility.ToStringC_G(CalcParameterF("d2", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // The literal text is split over two lines with +. The tabs before
                    // BranchYellowPoint and BranchZ1Coupling are part of the literals.
                    Dat.Steel.strSection = "Section = FourAngles    Comment = | " + Inst.Symbol.Name + " |  Steel  = |as branch has| Branch = Angle  BranchFile = |{File0}|  BranchShape = |{Prof0}|  BranchSteelFile = |{SteelFile0}|  BranchSteel = |{Steel0}|" +
                                            "  BranchBluePoint = 3 \tBranchYellowPoint = 1 BranchY1Coupling = " + DStr1 + "\tBranchZ1Coupling = " + DStr2 + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 35;
                }
                else
                if (strCrossType == "S_Steel_Angle_EQ_4")  //Cтальной профиль
                {
                    // This is the equal-leg counterpart of the previous branch. Bf fills H and B,
                    // Tf fills Tf and Tw, eProf is kSrtProf_UR, and the text and iType are the
                    // same.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    String DStr1 = Utility.ToStringC_G(CalcParameterF("d1", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    String DStr2 = Utility.ToStringC_G(CalcParameterF("d2", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = FourAngles   Comment = | " + Inst.Symbol.Name + " |  Steel = |as branch has|  Branch = Angle  BranchFile = |{File0}|  BranchShape = |{Prof0}|  BranchSteelFile = |{SteelFile0}|  BranchSteel = |{Steel0}|" +
                                            "  BranchBluePoint = 3 \tBranchYellowPoint = 1 BranchY1Coupling = " + DStr1 + "\tBranchZ1Coupling = " + DStr2 + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 35;
                }
                else
                if (strCrossType == "S_Steel_Angle_unEQ_Cross")  //Cтальной профиль
                {
                    // Crossed angles read d1 and d2 with kNonNegative_DefIs0, while the four-angle
                    // codes read them with kNonNegative. The values become Y1Coupling and
                    // Z1Coupling of an AnglesCross section with iType 8.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;

                    String DStr1 = Utility.ToStringC_G(CalcParameterF("d1", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 100);
                    String DStr2 = Utility.ToStringC_G(CalcParameterF("d2", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // Rotation 2, BluePoint 1 and YellowPoint 3 are fixed for both crossed-angle
                    // codes. Only the two couplings vary.
                    Dat.Steel.strSection = "Section = AnglesCross   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}|  Rotation = 2" +
                                            "\t BluePoint = 1  YellowPoint = 3  Y1Coupling = " + DStr1 + " Z1Coupling = " + DStr2 + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 8;
                }
                else
                if (strCrossType == "S_Steel_Angle_EQ_Cross")  //Cтальной профиль
                {
                    // The equal-leg crossed angles share the text layout and iType 8 with the
                    // unequal-leg code above. Only the leg and thickness reads differ.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;

                    String DStr1 = Utility.ToStringC_G(CalcParameterF("d1", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 100);
                    String DStr2 = Utility.ToStringC_G(CalcParameterF("d2", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 100);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    Dat.Steel.strSection = "Section = AnglesCross   Comment = | " + Inst.Symbol.Name + " |  File = |{File0}|  SteelFile = |{SteelFile0}|  Shape = |{Prof0}|  Steel = |{Steel0}|  Rotation = 2" +
                                            "\t BluePoint = 1  YellowPoint = 3  Y1Coupling = " + DStr1 + " Z1Coupling = " + DStr2 + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 8;
                }
                else
                if (strCrossType == "S_Steel_CHS_3")  //Cтальной профиль
                {
                    // Three tubes use the single-tube H and Tw plus d1 and d2 at the ×100 scale.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_TR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    String DStr1 = Utility.ToStringC_G(CalcParameterF("d1", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);
                    String DStr2 = Utility.ToStringC_G(CalcParameterF("d2", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };
                    // A minus sign is placed in front of both couplings as text. d1 = 0.15 turns
                    // into 15 before formatting, and the key then reads BranchY1Coupling = -
                    // followed by that text, even when the value is 0.
                    Dat.Steel.strSection = "Section = 3Pipe    Comment = | " + Inst.Symbol.Name + " |  Steel  = |as branch has|  Branch = Pipe  BranchFile = |{File0}|   BranchShape = |{Prof0}|  BranchSteelFile = |{SteelFile0}|  BranchSteel = |{Steel0}|  BranchBluePoint = 8 \tBranchYellowPoint = 8  BranchY1Coupling = -" + DStr1 + "\t BranchZ1Coupling = -" + DStr2 + " ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 44;
                }
                else
                if (strCrossType == "S_Steel_Welded_I")  //Cтальной профиль
                {
                    // Welded sections are built from sheets. Each SteelProf is a flat bar
                    // (kSrtProf_LI) whose H is the sheet width and Tw its thickness. Its strProf
                    // is a "width x thickness" text, and no Annotation, BuildingCodes or
                    // designation parameter is read.
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    // The wall starts from the flange's values as they stand at this point, eProf
                    // and file name included. Its Dims and strProf are set on their own lines
                    // below.
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    // Bf and Tf give the flange sheet: Bf = 0.3 and Tf = 0.02 set H = 300 and Tw =
                    // 20. Unlike the rolled profiles, thicknesses here are read with kPositive.
                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    // The wall sheet height is the overall H less two flange thicknesses, using
                    // Flange.Dims.Tw from the line above. H = 0.5 gives 500 − 2 × 20 = 460, so
                    // this line must stay after the flange thickness is set.
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - 2 * SteelProfDataFlange.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    // The designation is built from the scaled numbers, for example 300 and 20
                    // joined by " x ". The exact digits depend on Utility.ToStringC_G.
                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);

                    // There are two entries. Index 0 feeds the Flange… keys ({File0}, {Prof0}) and
                    // index 1 the Wall… keys ({File1}, {Prof1}).
                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };
                    // The flange part carries FlangeRotation 3, FlangeBluePoint 4 and
                    // FlangeYellowPoint 6 as literals, while the wall part has no rotation or
                    // points. Its iType is 2.
                    Dat.Steel.strSection = "Section = DoubleTBuiltup   Comment = | " + Inst.Symbol.Name + " |  Steel = |as flange has|  Flange = Sheet  FlangeFile = |{File0}|  FlangeShape = |{Prof0}|  FlangeSteelFile = |{SteelFile0}|  FlangeSteel = |{Steel0}|  FlangeRotation = 3" +
                                            "\t FlangeBluePoint = 4 \tFlangeYellowPoint = 6" +
                                            "  Wall = Sheet  WallFile = |{File1}|  WallShape = |{Prof1}|  WallSteelFile = |{SteelFile1}|  WallSteel = |{Steel1}| ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 2;
                }
                else
                if (strCrossType == "S_Steel_Welded_Box")  //Cтальной профиль
                {
                    // The welded box uses the same flange and wall reads as the welded I, plus a
                    // spacing s. The result is a TubingBuiltup section with iType 19.
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    // This is the same wall height rule as the welded I: the overall height less
                    // twice the flange thickness set on the line before.
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - 2 * SteelProfDataFlange.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);
                    // s uses the ×100 scale and kAny_DefIs0. A minus is placed in front of it in
                    // the text, so s = 0.05 becomes FlangeY1Coupling = - followed by 5 in
                    // formatted form.
                    String DStr = Utility.ToStringC_G(CalcParameterF("s", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };
                    Dat.Steel.strSection = "Section = TubingBuiltup    Comment = | " + Inst.Symbol.Name + " |  Steel  = |as flange has|  Flange = Sheet  FlangeFile  = |{File0}|  FlangeShape = |{Prof0}|  FlangeSteelFile  = |{SteelFile0}|  FlangeSteel  = |{Steel0}|" +
                                            "  FlangeRotation = 3\tFlangeBluePoint = 4 \tFlangeYellowPoint = 3 FlangeY1Coupling = -" + DStr +
                                            " Wall = Sheet  WallFile  = |{File1}|  WallShape = |{Prof1}|   WallSteelFile  = |{SteelFile1}|  WallSteel  = |{Steel1}| ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 19;
                }
                else
                if (strCrossType == "S_Steel_Welded_I_Asym")  //Cтальной профиль
                {
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;
                    // The wall and the lower flange both start from the top flange's values at
                    // this point, file name and eProf included.
                    SteelProf SteelProfDataFlange2 = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bft", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tft", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange2.Dims.H = CalcParameterF("Bfb", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange2.Dims.Tw = CalcParameterF("Tfb", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    // The wall height subtracts both flange thicknesses: H = 0.6, Tft = 0.02 and
                    // Tfb = 0.025 give 600 − 20 − 25 = 555. Both flange lines must come first.
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - SteelProfDataFlange.Dims.Tw - SteelProfDataFlange2.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);
                    SteelProfDataFlange2.strProf = Utility.ToStringC_G(SteelProfDataFlange2.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange2.Dims.Tw);

                    // The order sets the placeholder digits: 0 for the top flange, 1 for the wall
                    // and 2 for the lower flange, matching the Flange…, Wall… and LowerFlange…
                    // keys.
                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall, SteelProfDataFlange2 };
                    // The lower flange is written with Rotation 1, BluePoint 6 and YellowPoint 4,
                    // the reverse of the top flange's points 4 and 6. Its iType is 20.
                    Dat.Steel.strSection = "Section = DoubleTBuiltupUnsymmetrical    Comment = | " + Inst.Symbol.Name + " |  Steel  = |as flange has|  Flange = Sheet  FlangeFile  = |{File0}|  FlangeShape = |{Prof0}|  FlangeSteelFile  = |{SteelFile0}|  FlangeSteel  = |{Steel0}|  FlangeRotation = 3" +
                                            "\tFlangeBluePoint = 4 \tFlangeYellowPoint = 6" +
                                            "  Wall = Sheet  WallFile  = |{File1}|  WallShape = |{Prof1}|   WallSteelFile  = |{SteelFile1}|  WallSteel  = |{Steel1}|" +
                                            "  LowerFlange = Sheet  LowerFlangeFile  = |{File2}|  LowerFlangeShape = |{Prof2}|  LowerFlangeSteelFile  = |{SteelFile2}|  LowerFlangeSteel  = |{Steel2}|" +
                                            "  LowerFlangeRotation = 1\tLowerFlangeBluePoint = 6 \tLowerFlangeYellowPoint = 4 ";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 20;
                }
                else
                if (strCrossType == "S_Steel_Welded_I_2")  //Cтальной профиль
                {
                    // Two welded I-beams set apart by d: flange and wall are computed as in the
                    // single welded I, and d at the ×100 scale becomes BranchZ1Coupling.
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - 2 * SteelProfDataFlange.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);
                    String DStr = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative)  * 100);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };
                    // Nested keys describe the branch: Branch = DoubleTBuiltup with its own
                    // BranchFlange… and BranchWall… parts pointing at indexes 0 and 1. The
                    // DoubleTApart name and iType 5 are shared with S_Steel_I_2.
                    Dat.Steel.strSection = "Section = DoubleTApart    Comment = | " + Inst.Symbol.Name + " |  Steel  = |as branch has|" +
                                            "   Rotation = 1  Branch = DoubleTBuiltup  BranchSteel  = |as flange has|   BranchRotation = 1" +
                                            " BranchBluePoint = 8 \tBranchYellowPoint = 8 BranchZ1Coupling = " + DStr + " BranchFlange = Sheet  BranchFlangeFile  = |{File0}|  BranchFlangeShape = |{Prof0}|  BranchFlangeSteelFile  = |{SteelFile0}|  BranchFlangeSteel  = |{Steel0}|" +
                                            "  BranchFlangeRotation = 4\tBranchFlangeBluePoint = 7 \tBranchFlangeYellowPoint = 5" +
                                            "  BranchWall = Sheet  BranchWallFile  = |{File1}|  BranchWallShape = |{Prof1}|  BranchWallSteelFile  = |{SteelFile1}|  BranchWallSteel  = |{Steel1}|  BranchWallRotation = 1";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 5;
                }
                else
                if (strCrossType == "S_Composite_6_CHS")  //Сталебетонный профиль
                {
                    // Steel-concrete codes also fill Dat.Steel, but their section text is a tag
                    // sequence starting with <CscSection><RigidType>. In every such branch iType
                    // equals 1000 plus that RigidType, here 72 and 1072.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_TR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    // The three material strings start with fixed texts and are passed by
                    // reference to FillMaterialStr with Inst. Whatever they hold afterwards goes
                    // into the fE, fV and fRo tags, and every composite branch uses the same
                    // starting texts.
                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    // This call comes after Dat.Steel.Prof is set and before the text is built. An
                    // exception from it is swallowed like a failed read and leaves iType unset.
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // The first Component carries only the material values with empty strSrtFile
                    // and strProfile tags. An empty Component follows, and the last one refers to
                    // the tube through {File0} and {Prof0}.
                    Dat.Steel.strSection = "<CscSection><RigidType>72<Number>0<Comment>" + Inst.Symbol.Name + "<Components><Component><strSrtFile><strProfile><fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo + 
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1072;
                }
                else
                if (strCrossType == "S_Composite_0_SHS")  //Сталебетонный профиль
                {
                    // The filled square tube uses the SHS reads with CasingType 10, RigidType 71
                    // and iType 1071. These type numbers are shared with the filled rectangular
                    // tube and the filled welded box.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KK;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.B = SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>71<Number>0<Comment>" + Inst.Symbol.Name + "<Components><CasingType>10" +
                        "<Component><strSrtFile><strProfile><fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1071;
                }
                else
                if (strCrossType == "S_Composite_0_RHS")  //Сталебетонный профиль
                {
                    // The filled rectangular tube reads Bf and Tf separately. Its text is built
                    // exactly as for the filled square tube.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_KP;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>71<Number>0<Comment>" + Inst.Symbol.Name + "<Components><CasingType>10"+
                        "<Component><strSrtFile><strProfile><fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1071;
                }
                else
                if (strCrossType == "S_Composite_0_I")  //Сталебетонный профиль
                {
                    // The encased I-beam reads the steel sizes, and H_Concr and B_Concr give the
                    // concrete outline. No r, slope or IsColdFormed is read.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_DV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000; 
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    // The concrete sizes are rounded to three decimals: H_Concr = 0.40004 gives
                    // Round(400.04) = 400 and Ho = 0.4. Math.Round sends exact halves to the even
                    // neighbour, so 400.5 becomes 400.
                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    // stReinfs scales back by 1000 for a label: Ho = 0.4 and Bo = 0.3 give 400 and
                    // 300 joined by " x ".
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>66<Number>0<Comment>" + Inst.Symbol.Name + "<Components><Reinf1Type>14" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs + "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo + 
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1066;
                }
                else
                if (strCrossType == "S_Composite_0_Channel_2")  //Сталебетонный профиль
                {
                    // The encased pair of channels uses the channel reads, the concrete outline
                    // and a spacing d.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    // Here d is neither ×1000 nor ×100 but written as returned, so d = 0.1 gives
                    // 0.1.
                    String StrZ2Coupling = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative));

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // d goes into the fB tag of a middle Component that has no file or profile.
                    // RigidType is 69 and iType 1069.
                    Dat.Steel.strSection = "<CscSection><RigidType>69<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs + 
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><fB>" + StrZ2Coupling + "<Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1069;
                }
                else
                if (strCrossType == "S_Composite_0_Channel_2_d")  //Сталебетонный профиль
                {
                    // This branch has the same reads and text layout as S_Composite_0_Channel_2,
                    // except for RigidType 68 and iType 1068.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_SV;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Slope = CalcParameterF("Slope", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0);
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    String StrZ2Coupling = Utility.ToStringC_G(CalcParameterF("d", ref strDimToSi, DimLimitEnum.kNonNegative));

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>68<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs + 
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><fB>" + StrZ2Coupling + "<Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1068;
                }
                else
                if (strCrossType == "S_Composite_0_Angle_unEQ_4")  //Сталебетонный профиль
                {
                    // Four unequal angles in concrete use the unequal-leg reads plus the concrete
                    // outline. No spacing is read, and RigidType 67 and iType 1067 are shared with
                    // the equal-leg code below.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UN;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>67<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1067;
                }
                else
                if (strCrossType == "S_Composite_0_Angle_EQ_4")  //Сталебетонный профиль
                {
                    // This is the equal-leg counterpart. Bf fills H and B, Tf fills Tf and Tw, and
                    // the text is built as in the unequal-leg branch.
                    SteelProf SteelProfData = new SteelProf();
                    SteelProfData.eProf = SrtProfEnum.kSrtProf_UR;
                    SteelProfData.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfData.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfData.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfData.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    if (null == SteelProfData.strProf || SteelProfData.strProf == "")
                    {
                        SteelProfData.strProf = Inst.Symbol.Name;
                    }

                    SteelProfData.Dims.H = SteelProfData.Dims.B = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfData.Dims.R = CalcParameterF("R", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0) * 1000;
                    SteelProfData.Dims.r1 = CalcParameterF("r", ref strDimToSi, DimLimitEnum.kNonNegative_DefIs0)  * 1000;
                    SteelProfData.Dims.Tf = SteelProfData.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;
                    SteelProfData.bIsColdFormed = CalcParameterF("IsColdFormed", ref strDimToSi, DimLimitEnum.kAny_DefIs0)  != 0;

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfData };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    Dat.Steel.strSection = "<CscSection><RigidType>67<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<Component><Component><strSrtFile>{File0}<strProfile>{Prof0}";
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1067;
                }
                else
                if (strCrossType == "S_Composite_0_Welded_I")  //Сталебетонный профиль
                {
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    // The wall height is H less two flange thicknesses, as in the plain welded I,
                    // so it needs Flange.Dims.Tw from the line above.
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - 2 * SteelProfDataFlange.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // stz is half of wall height plus flange thickness, taken back by 1000.
                    // Wall.Dims.H = 460 and Flange.Dims.Tw = 20 give (460 + 20) / 2 / 1000 = 0.24,
                    // written with a leading minus as the flange's y.
                    String stz = Utility.ToStringC_G((SteelProfDataWall.Dims.H + SteelProfDataFlange.Dims.Tw) / 2 / 1000);

                    // The Components are, in order: the concrete, an empty one, the wall ({File1})
                    // with an empty y, and the flange ({File0}) at y = −stz. Reinf1Type is 15
                    // here.
                    Dat.Steel.strSection = "<CscSection><RigidType>66<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<Reinf1Type>15<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<C><y><Component><C><y><Component><strSrtFile>{File1}<strProfile>{Prof1}<C><y>" +
                        "<Component><strSrtFile>{File0}<strProfile>{Prof0}<C><y>-" + stz;
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1066;
                }
                else
                if (strCrossType == "S_Composite_0_Welded_Cross")  //Сталебетонный профиль
                {
                    // In the welded cross in concrete, the wall height comes straight from Hw
                    // rather than from H less the flanges, so the two sheets are sized
                    // independently.
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.H = CalcParameterF("Hw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);

                    double Ho = System.Math.Round(CalcParameterF("H_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    double Bo = System.Math.Round(CalcParameterF("B_Concr", ref strDimToSi, DimLimitEnum.kNonNegative) * 1000) / 1000;
                    String stHo = Utility.ToStringC_G(Ho);
                    String stBo = Utility.ToStringC_G(Bo);
                    String stReinfs = Utility.ToStringC_G(Ho * 1000) + " x " + Utility.ToStringC_G(Bo * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // The offset runs along x this time. Flange.Dims.H = 300 and Wall.Dims.Tw = 12
                    // give (300 + 12) / 2 / 1000 = 0.156, written as x = −0.156 for the flange
                    // Component. RigidType is 70.
                    String stz = Utility.ToStringC_G((SteelProfDataFlange.Dims.H + SteelProfDataWall.Dims.Tw) / 2 / 1000);

                    Dat.Steel.strSection = "<CscSection><RigidType>70<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + stHo + "<fB>" + stBo + "<strSrtFile><strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<C><x><Component><C><x><Component><strSrtFile>{File1}<strProfile>{Prof1}<C><x>" +
                        "<Component><strSrtFile>{File0}<strProfile>{Prof0}<C><x>-" + stz;
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1070;
                }
                else
                if (strCrossType == "S_Composite_0_Welded_Box")  //Сталебетонный профиль
                {
                    // The welded box filled with concrete derives the concrete core from the
                    // sheets and the spacing s instead of reading H_Concr and B_Concr.
                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000 - 2 * SteelProfDataFlange.Dims.Tw;
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);
                    // s is read with kPositive here, while the plain welded box reads it with
                    // kAny_DefIs0. Here it is scaled by 1000 like the sheet sizes.
                    double s = CalcParameterF("s", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    // The core height is the wall sheet height, and the core width is the flange
                    // width less two wall thicknesses and two spacings, each rounded and divided
                    // back by 1000 twice. With Wall.Dims.H = 460, Flange.Dims.H = 400,
                    // Wall.Dims.Tw = 12 and s = 30, st2 = 0.46 and st1 = (400 − 24 − 60) / 1000 =
                    // 0.316.
                    double st2 = System.Math.Round(SteelProfDataWall.Dims.H * 1000) / 1000 / 1000;
                    double st1 = System.Math.Round((SteelProfDataFlange.Dims.H - 2 * SteelProfDataWall.Dims.Tw - 2 * s) * 1000) / 1000 / 1000;
                    String strH = Utility.ToStringC_G(st2);
                    String strB = Utility.ToStringC_G(st1);
                    String stReinfs = Utility.ToStringC_G(st2 * 1000) + " x " + Utility.ToStringC_G(st1 * 1000);

                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataFlange, SteelProfDataWall };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // The sheet offsets use the same numbers. stz1 = (400 − 60 − 12) / 2 / 1000 =
                    // 0.164, written as x = −stz1 for the wall. With Flange.Dims.Tw = 20, stz2 =
                    // (460 + 20) / 2 / 1000 = 0.24, written as y = −stz2 for the flange.
                    String stz1 = Utility.ToStringC_G((SteelProfDataFlange.Dims.H - 2 * s - SteelProfDataWall.Dims.Tw) / 2 / 1000);
                    String stz2 = Utility.ToStringC_G((SteelProfDataWall.Dims.H + SteelProfDataFlange.Dims.Tw) / 2 / 1000);

                    // CasingType is 12 here, against 10 for the filled rolled tubes. RigidType 71
                    // and iType 1071 are shared with them.
                    Dat.Steel.strSection = "<CscSection><RigidType>71<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<CasingType>12<fH><fB><Component><fH>" + strH + "<fB>" + strB + "<strSrtFile><strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<C><x><y><Component><C><x><y><Component><strSrtFile>{File1}<strProfile>{Prof1}" + 
                        "<C><x>-" + stz1 + "<y><Component><strSrtFile>{File0}<strProfile>{Prof0}<C><x><y>-" + stz2;
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    Dat.Steel.iType = 1071;
                }
                else
                if (strCrossType == "S_Composite_6_CHS_Welded_Cross")  //Сталебетонный профиль
                {
                    // A tube with a welded cross core needs three profiles. The tube is a rolled
                    // section with its own texts, and its designation is taken as CalcParameterS
                    // returns it, with no fallback to the type name.
                    SteelProf SteelProfDataPipe = new SteelProf();
                    SteelProfDataPipe.eProf = SrtProfEnum.kSrtProf_TR;
                    SteelProfDataPipe.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName", TextParams, ref strDimToSi);
                    SteelProfDataPipe.strNote = CalcParameterS("Annotation", TextParams, ref strDimToSi);
                    SteelProfDataPipe.strNorms = CalcParameterS("BuildingCodes", TextParams, ref strDimToSi);
                    SteelProfDataPipe.strProf = CalcParameterS("LIRA-SAPR_SRT_Designation", TextParams, ref strDimToSi);
                    SteelProfDataPipe.Dims.H = CalcParameterF("H", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataPipe.Dims.Tw = CalcParameterF("Tw", ref strDimToSi, DimLimitEnum.kNonNegative)  * 1000;  

                    SteelProf SteelProfDataFlange = new SteelProf();
                    SteelProfDataFlange.eProf = SrtProfEnum.kSrtProf_LI;
                    // The core sheets take their file name from LIRA-SAPR_SRT_FileName2, so the
                    // tube and the core can name different files.
                    SteelProfDataFlange.strProfSrtFile = CalcParameterS("LIRA-SAPR_SRT_FileName2", TextParams, ref strDimToSi);
                    SteelProf SteelProfDataWall = SteelProfDataFlange;

                    // The core sizes use the _Core suffix. Hw_Core is the wall sheet's full
                    // height, as Hw is in the plain welded cross.
                    SteelProfDataFlange.Dims.H = CalcParameterF("Bf_Core", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataFlange.Dims.Tw = CalcParameterF("Tf_Core", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.H = CalcParameterF("Hw_Core", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  
                    SteelProfDataWall.Dims.Tw = CalcParameterF("Tw_Core", ref strDimToSi, DimLimitEnum.kPositive)  * 1000;  

                    SteelProfDataFlange.strProf = Utility.ToStringC_G(SteelProfDataFlange.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataFlange.Dims.Tw);
                    SteelProfDataWall.strProf = Utility.ToStringC_G(SteelProfDataWall.Dims.H) + " x " + Utility.ToStringC_G(SteelProfDataWall.Dims.Tw);

                    // The concrete diameter is the tube's inner diameter: H = 300 and Tw = 8 give
                    // (300 − 16) / 1000 = 0.284, and stReinfs is the single number 284 with no "x"
                    // part.
                    double st1 = System.Math.Round((SteelProfDataPipe.Dims.H - 2 * SteelProfDataPipe.Dims.Tw) * 1000) / 1000 / 1000;
                    String strB = Utility.ToStringC_G(st1);
                    String stReinfs = Utility.ToStringC_G(st1 * 1000);

                    // The index order is pipe 0, flange 1, wall 2. The text refers to {File0} for
                    // the tube, {File2} for the wall, and {File1} for the flange at x = −stz.
                    Dat.Steel.Prof = new SteelProf[] { SteelProfDataPipe, SteelProfDataFlange, SteelProfDataWall };

                    String strMatE = "3000000";
                    String strMatV = "0.25";
                    String strMatRo = "2.5";
                    FillMaterialStr(Inst, ref strMatE, ref strMatV, ref strMatRo);

                    // This is the same x offset as in the plain welded cross: half of flange width
                    // plus wall thickness, over 1000.
                    String stz = Utility.ToStringC_G((SteelProfDataFlange.Dims.H + SteelProfDataWall.Dims.Tw) / 2 / 1000);

                    // The concrete Component gets the inner diameter in fH only, and its fB tag is
                    // empty. Empty Components with bare C and x tags separate the steel parts.
                    Dat.Steel.strSection = "<CscSection><RigidType>74<Number>0<Comment>" + Inst.Symbol.Name + "<Components>" +
                        "<fH><fB><Component><fH>" + strB + "<fB>" + "<strSrtFile>" + "<strProfile>" + stReinfs +
                        "<fE>" + strMatE + "<fV>" + strMatV + "<fRo>" + strMatRo +
                        "<C><x><Component><Component><strSrtFile>{File0}<strProfile>{Prof0}" +
                        "<C><x><Component><C><x>" + "<Component><strSrtFile>{File2}<strProfile>{Prof2}<C><x>" +
                        "<Component><strSrtFile>{File1}<strProfile>{Prof1}<C><x>-" + stz;
                    Dat.Fi = (CalcParameterF("Fi", ref strDimToSi, DimLimitEnum.kAny_DefIs0) * 180.0) / Math.PI;//Угол поворота, град

                    // iType 1074 matches RigidType 74. This is the last code in the chain, and any
                    // other string leaves both type fields as they were.
                    Dat.Steel.iType = 1074;
                }
            }
            catch (System.Exception)
            {
            }

            // Either field being set means success: a standard code sets eType, and a steel or
            // composite code sets iType. When no steel branch finished, iType is compared to 0 as
            // the caller left it.
            return Dat.Std.eType != KmLiraSectionConfigEnum.KmSectUndefined || Dat.Steel.iType != 0;
        }
    }
}
