/*
 * Builds the project's section library and structural models from the SAFComponents lists.
 * InitSections walks every entry of ListStructuralCrossSection with one scratch contour, pSec. For
 * each entry it tries DefineSection, then a concrete contour from SAFComponents.GetSectionContour,
 * then for steel a profile lookup in the database directory's .profiles.srt files, and last a
 * fixed description chosen by form code. Each success goes through AddSecToLibPrj, which adds pSec
 * to the project library and appends a MapSection to SAFComponents.ListSection. MakeModels
 * dispatches on mode to the surface, column, beam, hole, load and hinge builders and adds their
 * counts to TM.cntCreateModel.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using LiraCADlib;
using System.Windows.Forms;

using KM;
using System.IO;
using System.IO.Compression;
using System.Xml.Linq;



namespace ImportXLS
{
    public partial class Import
    {
        /// <summary>
        /// Инициализация формы сечений плит, колонн, балок, стен
        /// </summary>
        /// <param name="AutoDocument">Документ</param>
        /// <param name="FC">Фабрика куска</param>
        private static void InitSections(LiraCADlib.IApplication pSapApp, LiraCADlib.IAutoDocument AutoDocument, LiraCADlib.IAutoFactory FC)
        {
           // The count also bounds the section loop below; with zero sections, a null document or
           // a null FC nothing is created and no progress is reported.
           int totalSections = SAFComponents.ListStructuralCrossSection.Count();
           if (totalSections > 0 && AutoDocument != null && FC != null)
           {
              // One scratch model from FC.NewModel(83) is reused for every cross section; each
              // branch refills it, and AddSecToLibPrj reads the library entry back from
              // AddToLibPrj's return value, so pSec can be refilled for the next section.
              LiraCADlib.AutoMultiContour pSec = (LiraCADlib.AutoMultiContour)(FC.NewModel(83));
              if (pSec != null)
              {
                 // Starts empty so the profile-file scans below run zero times when the directory
                 // object cannot be made or the database path is empty.
                 string[] files = new string[0];
                 // The database directory is used in two ways: to list the *.profiles.srt files
                 // once before the loop, and to build a direct path from a profile file hint given
                 // with a steel section.
                 KM.KmLiraDirectories objLiraDir = (KM.KmLiraDirectories)KmCreator.New("Km.KmLiraDirectories");
                 string strLiraDirSRT = "";
                 if (objLiraDir != null)
                 {
                    strLiraDirSRT = objLiraDir.GetDir(LiraDirEnum.kLiraDir_Dbase);
                    // Only the top directory is searched, and an empty path skips the listing,
                    // since Directory.GetFiles rejects an empty path.
                    if (strLiraDirSRT != string.Empty)
                       files = Directory.GetFiles(strLiraDirSRT, "*.profiles.srt", SearchOption.TopDirectoryOnly);
                 }
                 // Sections are handled in list order, and one progress step is counted per
                 // section whether or not any branch adds it.
                 for (int secti = 0; secti < totalSections; secti++)
                 {
                    SAFComponents.StructuralCrossSection crSection = SAFComponents.ListStructuralCrossSection[secti];
                    
                    // DefineSection fills pSec from the shape and parameters; on success the
                    // section is registered with no standard-section parameters and the
                    // material-specific fallbacks are skipped.
                    bool added = DefineSection(pSec, crSection.Shape, crSection.Parameters);
                    if (added)
                    {
                       AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection, crSection.NameMaterial, null);
                    }
                    else
                    {
                       // The fallback depends on the material type found by name: MAT_ZBK with a
                       // General section builds a contour from points, MAT_STEEL with a General or
                       // Manufactured section looks up a profile, and any other combination adds
                       // nothing for this section.
                       TM.TYPE_MAT typeMat = (TM.TYPE_MAT)SAFComponents.GetTypeMaterialByName(crSection.NameMaterial);
                       if (typeMat == TM.TYPE_MAT.MAT_ZBK && crSection.CrossSectionType == SAFComponents.SCrossSectionType.General)
                       {
                          string secName = "";
                          // The returned list is a flat run of coordinate values; an empty list
                          // leaves this section unregistered.
                          List<double> points = SAFComponents.GetSectionContour(crSection.NameSection, out secName);
                          int totalPoints = points.Count();
                          if (totalPoints > 0)
                          {
                             int size = (int)(totalPoints);
                             object[] pnt = new object[size];
                             for (int j = 0; j < size; j++)
                             {
                                // Values are scaled by 0.001 and boxed for SetPoints, so a
                                // coordinate of 250 becomes 0.25 in the contour.
                                pnt[j] = points[j] * 0.001;
                             }
                             // pSec is cleaned before a new polyline is added, because the same
                             // object carried the previous section.
                             pSec.CleanBaseModel(255);
                             dynamic oCnt = pSec.GetContour();
                             if (oCnt != null)
                             {
                                LiraCADlib.AutoPolyLine pLn = (LiraCADlib.AutoPolyLine)(oCnt.NewPolyLine());
                                if (pLn != null)
                                {
                                   // The polyline gets the scaled points and is then set to Z = 0,
                                   // so the outline lies flat before its normal is tested.
                                   pLn.SetPoints(pnt);
                                   pLn.SetZ(0);
                                   // GetNormal replaces obj through the ref parameter; the
                                   // one-element seed array is only a starting value.
                                   object obj = new object[] { 0 };
                                   pLn.GetNormal(ref obj);
                                   if (obj != null)
                                   {
                                      object[] array = (object[])obj;
                                      // A normal with a negative Z component triggers Invert, so
                                      // each contour made here ends up facing +Z: a normal of (0,
                                      // 0, -1) is flipped while (0, 0, 1) is kept.
                                      if ((array.Count() == 3) && ((double)array[2] < 0))
                                          pLn.Invert();
                                   }
                                   // The outline is closed after the orientation check and before
                                   // FindStandartSection, which therefore works on the finished
                                   // closed contour.
                                   pLn.Closed = 1;
                                   // param is seeded with one value, 1.0, and passed by ref;
                                   // whatever FindStandartSection leaves in it is stored as this
                                   // section's MapSection param.
                                   object param = new object[] { 1.0 };
                                   pSec.FindStandartSection(ref param);
                                   AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection,
                                        crSection.NameMaterial, param);                                 
                                }
                             }
                          }
                       }
                       else if (typeMat == TM.TYPE_MAT.MAT_STEEL)
                       {
                          if (crSection.CrossSectionType == SAFComponents.SCrossSectionType.General ||
                            crSection.CrossSectionType == SAFComponents.SCrossSectionType.Manufactured )
                          {
                             // findInTrueProf records whether any profile-file search produced a
                             // section; while it stays false, the form-code fallback after the
                             // searches runs.
                             bool findInTrueProf = false;
                             string nameMat = crSection.NameMaterial;
                             // Defaults used when the material name yields no steel parameters:
                             // grade C245 from SpListProf.steels.SRT.
                             string steelName = "C245";
                             string srtFile = "SpListProf.steels.SRT";
                             // The first returned item is the steel grade; with exactly two items
                             // the second, and with exactly three the third, replaces the steel
                             // file only if it contains .steels.srt. For example, two items C345
                             // and my.steels.srt give steel C345 from my.steels.srt, while four or
                             // more items keep the default file.
                             List<string> lstParam = ServiceFun.GetParamSteelMaterial(nameMat);
                             if (lstParam.Count() >= 1)
                             {
                                steelName = lstParam[0];
                                if (lstParam.Count() == 2)
                                {
                                   if (lstParam[1].IndexOf(".steels.srt") >= 0)
                                       srtFile = lstParam[1];
                                }
                                else if (lstParam.Count() == 3)
                                {
                                   if (lstParam[2].IndexOf(".steels.srt") >= 0)
                                       srtFile = lstParam[2];
                                }                                             
                             }
                             // The profile name comes first, and with exactly two entries the
                             // second is a file hint; with one entry the search goes straight to
                             // scanning every listed file.
                             List<string> lstSection = ServiceFun.GetParamSteelSection(crSection.Profile);
                             if (lstSection.Count >= 1)
                             {
                                string nameProfile = lstSection[0];
                                // An empty profile name skips every file search and leaves only
                                // the form-code fallback.
                                if (nameProfile != string.Empty)
                                {
                                   // findRightNmFile is set only by the two hint-based stages; it
                                   // decides whether the broader scans below run at all.
                                   bool findRightNmFile = false;
                                   if (lstSection.Count == 2)
                                   {
                                      string nameFile = lstSection[1];
                                      // Stage one treats the hint as a file name in the database
                                      // directory, so a hint ABC gives the path
                                      // <dir>\ABC.profiles.srt.
                                      string pfile = strLiraDirSRT + "\\" + nameFile + ".profiles.srt";
                                      KM.SrtReader objSrtReader = (KM.SrtReader)KmCreator.New("Km.SrtReader");
                                      // If the reader cannot be made or Open fails, this stage
                                      // adds nothing and the search moves on to the FileNote scan.
                                      if (objSrtReader != null && objSrtReader.Open(pfile))
                                      {
                                         long totalProfRec = objSrtReader.ProfCount;
                                         for (int k = 0; k < totalProfRec; k++)
                                         {
                                            string nmProf = objSrtReader[k];
                                            KM.SrtProfEnum nmProfEnum = objSrtReader.ProfType;
                                            string pFileName = objSrtReader.FileName;
                                            // string.Compare without options is culture-sensitive
                                            // and case-sensitive, so the imported profile name has
                                            // to match the record's name, letter case included.
                                            if (string.Compare(nameProfile, nmProf) == 0)
                                            {
                                               // FillSectStr turns the record's profile type, file
                                               // name and the chosen steel into a description; an
                                               // unhandled profile type gives an empty string, and
                                               // nothing is added.
                                               string formSectStr = FillSectStr(nmProfEnum, pFileName, strLiraDirSRT, nmProf, steelName, srtFile);
                                               if (formSectStr != string.Empty)
                                               {
                                                  SetSteelSecParam(pSec, formSectStr);
                                                  AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection, nameMat, null);
                                                  findInTrueProf = true;
                                                  findRightNmFile = true;
                                               }
                                               // The scan stops at the first record with a matching
                                               // name even when no string could be built, so later
                                               // records with the same name in this file are never
                                               // tried.
                                               break;
                                            }
                                         }
                                         // Close is reached only when Open succeeded.
                                         objSrtReader.Close();
                                      }
                                   }
                                   if (!findRightNmFile)
                                   {
                                      // files was listed once before the section loop, so every
                                      // section scans the same set of files.
                                      long totalProfFiles = files.Length;
                                      // Stage two, used only with a hint, searches just the files
                                      // whose FileNote contains the hint text, and the first file
                                      // that yields a section ends the scan.
                                      if (lstSection.Count == 2)
                                      {
                                         for (int nFile = 0; nFile < totalProfFiles; nFile++)
                                         {
                                            KM.SrtReader objSrtReader = (KM.SrtReader)KmCreator.New("Km.SrtReader");
                                            if (objSrtReader != null)
                                            {
                                               // Because && short-circuits, FileNote is read only
                                               // from a file that opened.
                                               if ((objSrtReader.Open(files[nFile])) && (objSrtReader.FileNote.IndexOf(lstSection[1]) >= 0))
                                               {
                                                  long totalProfRec = objSrtReader.ProfCount;
                                                  for (int k = 0; k < totalProfRec; k++)
                                                  {
                                                     string nmProf = objSrtReader[k];
                                                     KM.SrtProfEnum nmProfEnum = objSrtReader.ProfType;
                                                     string pFileName = objSrtReader.FileName;
                                                     if (string.Compare(nameProfile, nmProf) == 0)
                                                     {
                                                        string formSectStr = FillSectStr(nmProfEnum, pFileName, strLiraDirSRT, nmProf, steelName, srtFile);
                                                        if (formSectStr != string.Empty)
                                                        {
                                                           SetSteelSecParam(pSec, formSectStr);
                                                           AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection, nameMat, null);
                                                           findInTrueProf = true;
                                                           findRightNmFile = true;
                                                        }
                                                        break;
                                                     }
                                                  }
                                               }
                                               // The reader is closed on both paths; after a match
                                               // that built a section the file loop stops,
                                               // otherwise the next file gets a new reader.
                                               if (findRightNmFile)
                                               {
                                                  objSrtReader.Close();
                                                  break;
                                               }
                                               objSrtReader.Close();
                                            }
                                         }
                                      }
                                      // Stage three runs whenever nothing has been found yet,
                                      // including when there is no hint, and searches every listed
                                      // file regardless of its note.
                                      if (!findInTrueProf)
                                      {
                                        for (int nFile = 0; nFile < totalProfFiles; nFile++)
                                        {
                                            KM.SrtReader objSrtReader = (KM.SrtReader)KmCreator.New("Km.SrtReader");
                                            if (objSrtReader != null)
                                            {
                                                if (objSrtReader.Open(files[nFile]))
                                                {
                                                    long totalProfRec = objSrtReader.ProfCount;
                                                    for (int k = 0; k < totalProfRec; k++)
                                                    {
                                                        string nmProf = objSrtReader[k];
                                                        KM.SrtProfEnum nmProfEnum = objSrtReader.ProfType;
                                                        string pFileName = objSrtReader.FileName;
                                                        if (string.Compare(nameProfile, nmProf) == 0)
                                                        {
                                                            string formSectStr = FillSectStr(nmProfEnum, pFileName, strLiraDirSRT, nmProf, steelName, srtFile);
                                                            if (formSectStr != string.Empty)
                                                            {
                                                                SetSteelSecParam(pSec, formSectStr);
                                                                AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection, nameMat, null);
                                                                findInTrueProf = true;
                                                            }
                                                            // Unlike stage two, a name match that gives an empty
                                                            // string does not stop the file loop, which ends
                                                            // only once findInTrueProf is true.
                                                            break;
                                                        }
                                                    }
                                                }
                                                if (true == findInTrueProf)
                                                {
                                                    objSrtReader.Close();
                                                    break;
                                                }
                                                objSrtReader.Close();
                                            }
                                        }
                                    }
                                   }
                                }
                             }
                             // Last fallback: a fixed description chosen by the section's form
                             // code; an unknown form code gives an empty string and the section is
                             // not added.
                             if (!findInTrueProf)
                             {
                                 string formSectStr = FillStandartSectStr(crSection.FormCode);
                                 if (formSectStr != string.Empty)
                                 {
                                     SetSteelSecParam(pSec, formSectStr);
                                     AddSecToLibPrj(AutoDocument, pSec, crSection.NameSection, nameMat, null);
                                 }
                             }
                          }
                       }
                    }
                    // TM.curElem is advanced once per cross section on every path, whether or not
                    // a section was added.
                    TM.curElem++;
                    // A false return ends the loop, so sections after it are neither added nor
                    // counted.
                    bool isNotCanceled = PutDisplayStatusProgressMakeModel(pSapApp);
                    if (!isNotCanceled)
                        break;
                 }                 
              }
              // The scratch model reference is dropped once all sections are done or the loop has
              // stopped early.
              pSec = null;
           }
        }
        /// <summary>
        /// Добавить ключ для определения пользовательского сечения по коду формы
        /// </summary>
        /// <param name="pSec">сечение</param>
        /// <param name="SectStr">строка определения пользовательского сечения</param>
        private static void SetSteelSecParam(LiraCADlib.AutoMultiContour pSec, string SectStr)
        {
            // A null section is ignored and nothing is set.
            if (pSec != null)
            {
                // pVal1 is laid out as name, value, number triples; only the M_KMSECT value,
                // SectStr, changes from call to call.
                object[] pVal1 = new object[]{
                                     "FileHtml"       ,   "MakerSection.htm",
                                        268697601,
                                     "FunRegen",          "I_AutoRegen",
                                        268697601,
                                     "M_SIZE_GRO",        "",
                                        65536,
                                     "M_KMSECT",          SectStr,
                                        33554452,
                                     "M_SIZE_GRC",        "",
                                        131072   };
                // pVal2 uses name, caption, 0 triples for the parameter names set above, pairing
                // each name with a caption text.
                object[] pVal2 = new object[]{
                                     "M_SIZE_GRO",        "Параметры сечения",   0,
                                     "M_GUID_GROUP",      "Идентификатор типа",   0,
                                     "M_KMSECT",  "Выбор профиля из сортамента",   0
                                };
                // pVal1 is applied first and pVal2 second, each with the count argument written
                // here.
                pSec.SetMnParam(pVal1, 16);	
                pSec.SetMnParam(pVal2, 4);	
            }
        }
        /// <summary>
        /// Добавить пользовательское сечение
        /// </summary>
        /// <param name="pSec">сечение</param>
        /// <param name="NameSection">имя сечения</param>
        /// <param name="NameMaterial">имя материала</param>
        /// <param name="arparam">параметры стандартного сечения</param>
        private static void AddSecToLibPrj(LiraCADlib.IAutoDocument AutoDocument, LiraCADlib.AutoMultiContour pSec,
                                           string NameSection, string NameMaterial, object arparam)
        {
            // Nothing is recorded when the document or the section is null, so such a section has
            // no MapSection entry.
            if (AutoDocument != null && pSec != null)
            {
                // The ID is read from the object AddToLibPrj returns, not from pSec, because pSec
                // is refilled for the next cross section.
                LiraCADlib.AutoMultiContour Sec = (LiraCADlib.AutoMultiContour)(AutoDocument.AddToLibPrj(pSec));
                SAFComponents.MapSection section = new SAFComponents.MapSection();
                section.NameSection = NameSection;
                section.IDSection = Sec["M_ID"];
                // The material entry is whatever GetMaterialByName returns for the imported
                // material name, so the MapSection ties the imported section name to both the
                // library ID and the material.
                section.GUIDMaterial = SAFComponents.GetMaterialByName(NameMaterial);

                // Every caller passes null here except the concrete-contour path, which passes
                // what FindStandartSection left in its param array.
                section.param = arparam;
                // ListSection grows by one entry per registered section, in the order the sections
                // are processed.
                SAFComponents.ListSection.Add(section);
                Sec = null;
            }
        }
       /// <summary>
       /// Builds a section description from one profile record: the section kind comes from
       /// typeProf, File is nmFile, SteelFile is DirDBase joined with srtFile, Shape is nameProf
       /// and Steel is steelName, each wrapped in | characters. For example, a kSrtProf_TR record
       /// named 89 x 4 with steel C245 gives Section = Pipe with Shape = |89 x 4| and Steel =
       /// |C245|.
       /// </summary>
       private static string FillSectStr(KM.SrtProfEnum typeProf, string nmFile, string DirDBase, string nameProf, 
                                            string steelName, string srtFile)
       {
           // Stays empty for any profile type not tested below, and callers treat an empty result
           // as no usable match.
           string formSectStr = "";
           //UR
           if (typeProf == KM.SrtProfEnum.kSrtProf_UR)
           {
               // UR and UN produce the same AngleX string.
               formSectStr = "Section = AngleX   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf +  "|   Steel = |" + steelName  + "|";
           }
           //UN
           if (typeProf == KM.SrtProfEnum.kSrtProf_UN)
           {
                formSectStr = "Section = AngleX   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf  + "|   Steel = |" + steelName  + "|";
           }
           // DV
           if (typeProf == KM.SrtProfEnum.kSrtProf_DV)
           {
                formSectStr = "Section = DoubleT   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf  + "|   Steel = |" + steelName  + "|";
           }
           // SV
           if (typeProf == KM.SrtProfEnum.kSrtProf_SV)
           {
                formSectStr = "Section = Channel   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           //LI
           if (typeProf == KM.SrtProfEnum.kSrtProf_LI)
           {
                formSectStr = "Section = Rect   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf  + "|   Steel = |" + steelName + "|";
           }
           // TV
           if (typeProf == KM.SrtProfEnum.kSrtProf_TV)
           {            
                formSectStr = "Section = Tee   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           // TR
           if (typeProf == KM.SrtProfEnum.kSrtProf_TR)
           {
                formSectStr = "Section = Pipe   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           // KK
           if (typeProf == KM.SrtProfEnum.kSrtProf_KK)
           {
                // KK and KP both produce a Tubing string.
                formSectStr = "Section = Tubing   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           // KP
           if (typeProf == KM.SrtProfEnum.kSrtProf_KP)
           {
                formSectStr = "Section = Tubing   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           //  GC
           if (typeProf == KM.SrtProfEnum.kSrtProf_GC)
           {
                formSectStr = "Section = C_Like   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           //  KR
           if (typeProf == KM.SrtProfEnum.kSrtProf_KR)
           {
                formSectStr = "Section = Round   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           //  KV
           if (typeProf == KM.SrtProfEnum.kSrtProf_KV)
           {
                formSectStr = "Section = Square   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }
           //  Z
           if (typeProf == KM.SrtProfEnum.kSrtProf_Z)
           {
                formSectStr = "Section = Z_Like   File = |" + nmFile + "|   SteelFile = |" + DirDBase + "\\" + srtFile +
                              "|  Shape = |" + nameProf + "|   Steel = |" + steelName + "|";
           }      
           // The steel file is written as a full path under DirDBase, while the profile file is
           // passed on exactly as the reader reported it.
           return formSectStr;
       }
       /// <summary>
       /// Maps a form code to a fixed steel description whose profile, sizes and grade are written
       /// into the string rather than taken from the imported section. Related form codes share one
       /// string, so all four L_section codes give a 50 x 50 x 5 angle of C245.
       /// </summary>
       private static string FillStandartSectStr(SAFComponents.SCrossSectionFormCode formCode)
       {
           // Form codes without a case keep this empty value, and InitSections then adds no
           // section.
           string formSectStr = "";
           switch( formCode )
           {                
               case SAFComponents.SCrossSectionFormCode.I_Section:
               case SAFComponents.SCrossSectionFormCode.Omega_Section:
               case SAFComponents.SCrossSectionFormCode.Omega_Section_Down:
                   formSectStr = "Section = DoubleTBuiltup   Steel = |as flange has|  Flange = Sheet  FlangeFile = |LIST2-25.profiles.SRT| " +
                                  "FlangeSteelFile = |SpListProf.steels.SRT| " +
                                  "FlangeShape = |200 x 5|   FlangeSteel = |C245|  FlangeRotation = 3  FlangeBluePoint = 4   FlangeYellowPoint = 6" +
                                  "  Wall = Sheet  WallFile = |LIST2-25.profiles.SRT| " +
                                  " WallSteelFile = |SpListProf.steels.SRT|   " +
                                  " WallShape = |400 x 5|   WallSteel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Rectangular_Hollow:
                   formSectStr = "Section = Tubing   File = |GN-PR.profiles.SRT|  " +
                                 " SteelFile = |SpListProf.steels.SRT|   " +
                                 " Shape = |180 x 75 x 5|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Circular_Hollow_Section:
                   // This entry uses tab separators, the MarkTrub.steels.srt steel file and steel
                   // 20 instead of C245.
                   formSectStr = "Section = Pipe\t File = |TRUBA1.profiles.SRT|\t" +
                                "SteelFile = |MarkTrub.steels.srt| Shape = |89 x 4| \tSteel = |20| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.L_section:
               case SAFComponents.SCrossSectionFormCode.L_section_III:
               case SAFComponents.SCrossSectionFormCode.L_section_I:
               case SAFComponents.SCrossSectionFormCode.L_section_IV:
                   formSectStr = "Section = Angle     File = |UG.profiles.SRT|  " +
                                 " SteelFile = |SpListProf.steels.SRT| " +
                                 "  Shape = |50 x 50 x 5|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Channel_Section:
               case SAFComponents.SCrossSectionFormCode.Channel_Section_Left:                  
                   formSectStr = "Section = Channel   File = |SHV.profiles.SRT|  " +
                                 " SteelFile = |SpListProf.steels.SRT|  " +
                                 "  Shape = |8|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.T_section:
               case SAFComponents.SCrossSectionFormCode.T_section_Up:
                   formSectStr = "Section = Tee   File = |TAVR-B.profiles.SRT|  " +
                                 " SteelFile = |SpListProf.steels.SRT|  " +
                                 "  Shape = |10БТ1|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Full_Rectangular_Section:
                   formSectStr = "Section = Square   File = |KVADRAT.profiles.srt| " +
                                 "SteelFile = |SpListProf.steels.SRT|  " +
                                 "  Shape = |20 x 20|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Full_Circular_Section:
                   formSectStr = "Section = Round   File = |KRUG.profiles.SRT|  " +
                                 " SteelFile = |SpListProf.steels.SRT|  " +
                                 " Shape = |20|   Steel = |C245| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Asymmetric_I_Section:
               case SAFComponents.SCrossSectionFormCode.Asymmetric_I_Section_Up:
                   // Unsymmetrical built-up I: upper flange 400 x 5, wall 400 x 5 and lower flange
                   // 200 x 5, with the lower flange given rotation 1 and its blue and yellow point
                   // numbers swapped relative to the upper flange.
                   formSectStr = "Section = DoubleTBuiltupUnsymmetrical    " +
                                 "Steel = |as flange has|  " +
                                 "Flange = Sheet   FlangeFile = |LIST2-25.profiles.SRT| " +
                                 "  FlangeSteelFile = |SpListProf.steels.SRT|   " +
                                 " FlangeShape = |400 x 5|   FlangeSteel = |C245|  " +
                                 "FlangeRotation = 3  FlangeBluePoint = 4   FlangeYellowPoint = 6" +
                                 "  Wall = Sheet   WallFile = |LIST2-25.profiles.SRT| " +
                                 "  WallSteelFile = |SpListProf.steels.SRT|   " +
                                 " WallShape = |400 x 5|   " +
                                 "WallSteel = |C245|  LowerFlange = Sheet " +
                                 "  LowerFlangeFile = |LIST2-25.profiles.SRT|  " +
                                 " LowerFlangeSteelFile = |SpListProf.steels.SRT| " +
                                 "   LowerFlangeShape = |200 x 5|   LowerFlangeSteel = |C245|  " +
                                 "LowerFlangeRotation = 1  LowerFlangeBluePoint = 6   LowerFlangeYellowPoint = 4 ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Z_section:
               case SAFComponents.SCrossSectionFormCode.Z_section_Right:                   
                   // This string has no SteelFile entry, unlike the other cases.
                   formSectStr = "Section = Z_Like  File = |ZVOEST.SRT|\tShape = |142 Z 13| \tSteel = |350| ";
                   break;
               case SAFComponents.SCrossSectionFormCode.Sigma_Section:
               case SAFComponents.SCrossSectionFormCode.Sigma_Section_III:
               case SAFComponents.SCrossSectionFormCode.Sigma_Section_IV:
               case SAFComponents.SCrossSectionFormCode.Sigma_Section_I:
                   formSectStr = "Section = Hat  File = |KorytGost-8283-93Tabl1.profiles.srt|   " +
                                 "SteelFile = |SpListProf.steels.SRT|   " +
                                 " Shape = |120 x 120 x 61 x 6|   Steel = |C235| ";
                   break;
           }
           return formSectStr;
       }
       /// <summary>
       /// Создать модели колонн, балок, плит, пластин, стен, блочных конечных элементов
       /// </summary>
       /// <param name="mode">0 - плиты, пластины, стены, 1 - блоки, 2 - колонны, балки</param>
       /// <param name="AutoDocument">документ</param>
       /// <param name="pProj">проект</param>
       /// <param name="FC">фабрика куска</param>
       private static void MakeModels(int mode, LiraCADlib.IApplication pSapApp, LiraCADlib.IAutoDocument AutoDocument, LiraCADlib.IAutoProject pProj, LiraCADlib.IAutoFactory FC)
       {
           // Only the counters of the chosen mode can change, so the sum added at the end comes
           // from a single builder.
           int cntCreate = 0;
            int colColumn = 0;
            int colBeam = 0;
            int cntModelCreateIfError = 0;
            int colLoad = 0;
            if (AutoDocument != null && pProj != null && FC != null)
            {
                // Modes 0 and 1 both go to MakeSurfaceMember, which receives the mode and treats
                // slabs differently in each.
                if (mode == 0 || mode == 1) 
                {   //создание плит, пластин, конечных элементов
                    cntCreate = MakeSurfaceMember(pSapApp, AutoDocument, pProj, FC, mode);                    
                } // создание блочных конечных элементов
                else if (mode == 2) //создание колонн, балок
                {
                    // Columns and beams are built independently, each only when its InfoImport
                    // flag is set.
                    if (InfoImport.m_importColumn)
                       colColumn = MakeColumns(pSapApp, AutoDocument, pProj);
                    if(InfoImport.m_importBeam)
                        colBeam = MakeBeams(pSapApp, AutoDocument, pProj, FC);
                }
                 else if (mode == 3) 
                {   //создание проемов
                    cntModelCreateIfError = MakeHoles(pSapApp, pProj, FC);
                }
                else if (mode == 4) //обработка нагрузок
                {
                    if (InfoImport.m_importLoad)
                    {
                       // Combinations and loads are made only after MakeLoadCase succeeds, and
                       // combinations are made before the loads.
                       bool lc = MakeLoadCase(AutoDocument);
                       if (lc)
                       {
                           MakeLoadCombination(AutoDocument);
                           colLoad = MakeLoads(pSapApp, AutoDocument, pProj, FC);
                       }
                    }
                }
                else if (mode == 5) //обработка шарниров
                {                    
                    // The hinge builder's result is not read, so mode 5 adds nothing to the total.
                    MakeHinges(pSapApp, AutoDocument, pProj, FC);
                } 
            }
            // Also runs when arguments are null or the mode is outside 0 to 5, adding zero in
            // those cases.
            TM.cntCreateModel += cntCreate + colColumn + colBeam + cntModelCreateIfError + colLoad;
        }
       /// <summary>
       /// Walks every surface member, rebuilds its outline as a polyline and classifies it by the
       /// polyline's normal. It returns the number of slabs plus walls made, which is 0 in mode 0
       /// because that mode only calls FindLevelSlab.
       /// </summary>
       private static int MakeSurfaceMember(LiraCADlib.IApplication pSapApp, LiraCADlib.IAutoDocument AutoDocument, LiraCADlib.IAutoProject pProj,
                                            LiraCADlib.IAutoFactory FC, int mode)
       {
           int res = 0;
           int cntCreate = 0;
           int cntWalls = 0;
           int cntPrisms = 0;
           int colElem = System.Linq.Enumerable.Count<SAFComponents.StructuralSurfaceMember>(SAFComponents.ListStructuralSurfaceMember);
           if (colElem > 0 && AutoDocument != null && pProj != null && FC != null)
           {
               for (int i = 0; i < colElem; i++)
               {
                   SAFComponents.StructuralSurfaceMember element = SAFComponents.ListStructuralSurfaceMember[i];
                   // The outline is built from the element's edges, per-segment point counts and
                   // nodes; a null result skips the element.
                   LiraCADlib.AutoPolyLine pLn = GetAxisLineByParam(FC, element.Edges,
                                                                element.CntPointsForSegment, element.Nodes, element.Name);
                   if (pLn != null)
                   {
                       object obj = new object[] { 0 };
                       // The normal is read through a ref object array, and anything other than
                       // three components skips the element.
                       pLn.GetNormal(ref obj);
                       if (obj != null)
                       {
                           object[] array = (object[])obj;
                           if(array.Count() == 3)
                           {
                               // The plane defaults to AXP_Z and becomes AXP_XY when the normal's
                               // Z component is smaller than 0.2 in size. For example, (0, 0, 1)
                               // stays AXP_Z, (1, 0, 0) gives AXP_XY, and a face tilted 80 degrees
                               // from horizontal has nz of about 0.17, so it also gives AXP_XY.
                               TM.AXISPLANE gPlane = TM.AXISPLANE.AXP_Z;
                               double nx = (double)array[0];
                               double ny = (double)array[1];
                               double nz = (double)array[2];
                               if(Math.Abs(nz) < 0.2)
                               {
                                  gPlane = TM.AXISPLANE.AXP_XY;
                                }

                                // определение типа создаваемого элемента               
                                if ((mode == 0) && (gPlane == TM.AXISPLANE.AXP_Z))
                                {
                                    //плита
                                    if (element.Type == SAFComponents.SElementType.SL_C || element.Type == SAFComponents.SElementType.Slab)
                                    {
                                        // In mode 0 only AXP_Z elements of type SL_C or Slab are
                                        // handled; they are closed and passed to FindLevelSlab
                                        // with the signed nz.
                                        pLn.Closed = 1;
                                        if (InfoImport.m_importSlab)
                                        {
                                            FindLevelSlab(element, FC, pLn, nz, pSapApp);
                                        }
                                    }
                                }
                                // Mode 1 creates elements on a storey found from the outline's
                                // height.
                                if (mode == 1)
                                {
                                    double H = 0;
                                    object obj1 = new object[] { 0 };
                                    // H is the third entry of GetBox's array when that array has
                                    // more than three entries, otherwise it stays 0.
                                    pLn.GetBox(ref obj1);
                                    if (obj1 != null)
                                    {
                                        object[] array1 = (object[])obj1;
                                        if (array1.Count() > 3)
                                        {
                                            H = (double)array1[2];
                                        }
                                    }
                                    // Without a storey for H the element is skipped and nothing is
                                    // counted.
                                    LiraCADlib.IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, H);
                                    // An AXP_Z SL_C or Slab becomes a slab; a non-AXP_Z SL_C, or
                                    // any Wall, becomes a wall; every other case, including a
                                    // non-AXP_Z Slab, becomes a prism.
                                    if (pStorey != null)
                                    {
                                        // Плита                                        
                                        if (gPlane == TM.AXISPLANE.AXP_Z &&
                                            (element.Type == SAFComponents.SElementType.SL_C || element.Type == SAFComponents.SElementType.Slab))
                                        {
                                            // Slab outlines are closed before MakeSlab; the wall
                                            // and prism branches pass pLn as it is.
                                            pLn.Closed = 1;
                                            if (InfoImport.m_importSlab)
                                            {
                                                cntCreate += MakeSlab(element, pStorey, pLn, nz, pSapApp);
                                            }
                                        }
                                        else if (element.Type == SAFComponents.SElementType.SL_C ||
                                               element.Type == SAFComponents.SElementType.Wall)
                                        {
                                            // Стена
                                            if (InfoImport.m_importWall)
                                            {
                                                // Walls are the only kind here whose builder also
                                                // receives FC.
                                                cntWalls += MakeWall(element, pStorey, pLn, pSapApp, FC);
                                            }
                                        }
                                        else
                                        {
                                            //  Пластина
                                            cntPrisms += MakePrism(element, pStorey, pLn, pSapApp);
                                        }
                                        
                                        // The storey reference is dropped after each element, and
                                        // the next element looks its storey up again.
                                        pStorey = null;
                                    }

                                }
                           }
                       }
                   }
               }
           }
           // The result is the sum of the slab and wall counts.
           res = cntCreate + cntWalls;
           return res;
       }
    }
}
