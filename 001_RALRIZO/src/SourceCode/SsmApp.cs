/*
 * Sets up a Revit add-in. At startup it switches culture, tries to find and load a newer copy of a
 * separately installed reinforcement assembly, and passes startup and shutdown on to that
 * assembly's application object. It then builds a ribbon panel, or reuses one already present,
 * with an "Export" split button that holds three commands. The command classes open a families
 * folder in Explorer or launch a registration program. A small window wrapper caches the host's
 * main window handle. Each entry point brackets its work with KmCreator.PushCurrentDirectory and
 * PopCurrentDirectory.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Reflection;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media.Imaging;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
#endregion

namespace RalriZo
{
    public
    class App : IExternalApplication
    {
        /// <summary>
        /// Cached language code, where 0 means not yet fetched. If Utility.GetLang itself returns
        /// 0, GetLang asks it again on every call.
        /// </summary>
        private static int m_iLang = 0;

        /// <summary>
        /// Lazily created culture switcher shared by every caller of GetCult. Startup uses it to
        /// toggle between the Lira and Revit cultures.
        /// </summary>
        private static ChangeCultureInfo m_Cult = null;

        internal static int GetLang()
        {
            if (m_iLang == 0)
            {
                m_iLang = Utility.GetLang();
            }
            return m_iLang;
        }

        internal static ChangeCultureInfo GetCult()
        {
            if (m_Cult == null)
            {
                m_Cult = new ChangeCultureInfo();
            }
            return m_Cult;
        }

        /// <summary>
        /// Application object of the reinforcement add-in when that assembly was loaded and the
        /// instance was created. Otherwise it stays null, and AddRibbonPanel and OnShutdown skip
        /// it.
        /// </summary>
        private IExternalApplication m_LiraRevitReinf_App = null;

        public Result OnStartup(UIControlledApplication a)
        {
            // Every path through OnStartup reaches the matching pop below, because failures inside
            // the outer try are caught and turned into Result.Failed.
            KmCreator.PushCurrentDirectory();
            Result iExec = Result.Succeeded;
            // The resource texts read while the ribbon is built are read between this call and the
            // switch back to the Revit culture after the try block.
            GetCult().SetCurCultureLira();
            try
            {
                // Failure to find, load or instantiate the reinforcement assembly is swallowed, so
                // the ribbon is still built without it.
                try
                {
                    Assembly lr_ass = LoadLiraRevitReinfDll();
                    if (lr_ass != null)
                    {
                        // CreateInstance gives null when the type is absent, and the as-cast gives
                        // null when the type does not implement IExternalApplication. Either way
                        // the field stays null.
                        m_LiraRevitReinf_App = lr_ass.CreateInstance("LiraRevitReinf.App") as IExternalApplication;
                    }
                }
                catch 
                { 
                }

                // Any exception escaping ribbon construction makes startup report Failed. The
                // culture restore and directory pop still run afterwards.
                AddRibbonPanel(a);
            }
            catch
            {
                iExec = Result.Failed;
            }
            GetCult().SetCurCultureRevit();
            KmCreator.PopCurrentDirectory();

            return iExec;
        }

        public
        Result OnShutdown(UIControlledApplication a)
        {
            KmCreator.PushCurrentDirectory();
            
            // Shutdown is forwarded only to an application object that was actually created at
            // startup.
            if (m_LiraRevitReinf_App != null)
            {
                m_LiraRevitReinf_App.OnShutdown(a);
            }

            KmCreator.PopCurrentDirectory();

            return Result.Succeeded;
        }

        private
        void AddRibbonPanel(UIControlledApplication UIApp)
        {
            // Full path of the module holding Utility. Revit is told to load the command classes
            // named below from this path.
            string dllPath = typeof(Utility).Module.FullyQualifiedName;
            List<RibbonPanel> allPanels = null;
            RibbonPanel curPanel = null;
            SplitButton exportButton = null;
            PushButton lirarfaButton = null;
            PushButton exportSettingsButton = null;

            // The reinforcement add-in starts first, so any panel or split button it creates under
            // the same names is found and reused by the search below. Its exceptions are ignored.
            if (m_LiraRevitReinf_App != null)
            {
                try
                {
                    m_LiraRevitReinf_App.OnStartup(UIApp);
                }
                catch 
                { 
                }
            }


            // Remains true only when the panels of a tab named LIRA_SAPR could be read. When that
            // lookup throws, allPanels stays null and the search falls back to the default add-in
            // panels.
            bool bIsTabPanel = true;

            try
            {
                allPanels = UIApp.GetRibbonPanels(Properties.Resources.LIRA_SAPR);
            }
            catch
            {
            }
            if (allPanels == null)
            {
                allPanels = UIApp.GetRibbonPanels();
                bIsTabPanel = false;
            }

            // Takes the first panel named LIRA_SAPR, then the first split button in it named
            // "Export", then picks its push buttons out by name. The breaks stop the scan at the
            // first match at each level.
            foreach (RibbonPanel aRP in allPanels)
            {
                if (aRP.Name == Properties.Resources.LIRA_SAPR)
                {
                    curPanel = aRP;
                    IList<RibbonItem> allItems = curPanel.GetItems();
                    // A panel with no item list is still kept as curPanel. Only the search for the
                    // split button ends.
                    if (allItems == null)
                    {
                        break;
                    }
                    foreach (RibbonItem aRI in allItems)
                    {
                        SplitButton aSB = aRI as SplitButton;
                        if (aSB != null && aSB.Name == "Export")
                        {
                            exportButton = aSB;

                            IList<PushButton> allPushButtons = exportButton.GetItems();
                            if (allPushButtons == null)
                            {
                                break;
                            }
                            foreach (PushButton aPB in allPushButtons)
                            {
                                if (aPB.Name == "ButtonExport")
                                {
                                    lirarfaButton = aPB;
                                }
                                else if (aPB.Name == "ExportSettints")
                                {
                                    exportSettingsButton = aPB;
                                }
                            }
                            break;
                        }
                    }
                    break;
                }
            }

            // A new panel goes into the LIRA_SAPR tab when that tab's panels could be read.
            // Otherwise it goes onto the default add-ins tab.
            if (curPanel == null)
            {
                if (bIsTabPanel)
                {
                    curPanel = UIApp.CreateRibbonPanel(Properties.Resources.LIRA_SAPR, Properties.Resources.LIRA_SAPR);
                }
                else
                {
                    curPanel = UIApp.CreateRibbonPanel(Properties.Resources.LIRA_SAPR);
                }
            }

            if (exportButton == null)
            {
                exportButton = curPanel.AddItem(new SplitButtonData("Export", "Export")) as SplitButton;
            }

            // The face of the split button follows whichever item was last used.
            exportButton.IsSynchronizedWithCurrentItem = true;

            // There are three cases: the button is missing and is created; it exists but runs
            // another class and is rebound to this assembly; or it already runs
            // RalriZo.OpenLiraRfa and is left untouched.
            if (lirarfaButton == null)
            {
                PushButtonData lirarfaData = new PushButtonData("ButtonExport", Properties.Resources.LIRA_RFA_FOLDER, dllPath, "RalriZo.OpenLiraRfa");
                // The GDI bitmap from the resource is converted to a WPF BitmapSource at the
                // resource's own width and height.
                lirarfaData.Image = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraRfa_small.GetHbitmap(), IntPtr.Zero, 
                                                                          Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraRfa_small.Width, 
                                                                                                                                Properties.Resources.LiraRfa_small.Height));
                lirarfaData.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraRfa.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, 
                                                                               BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraRfa.Width, Properties.Resources.LiraRfa.Height));

                lirarfaButton = exportButton.AddPushButton(lirarfaData);
                lirarfaButton.ToolTip = Properties.Resources.LIRA_RFA_FOLDER_TOOLTIP;
            }
            else if (lirarfaButton.ClassName != "RalriZo.OpenLiraRfa")
            {
                // A button named "ButtonExport" found under the split button, but bound to another
                // class, is pointed at this assembly's command. Its text, icons and tooltip are
                // replaced as well.
                lirarfaButton.AssemblyName = dllPath;
                lirarfaButton.ClassName = "RalriZo.OpenLiraRfa";
                lirarfaButton.ItemText = Properties.Resources.LIRA_RFA_FOLDER;
                lirarfaButton.Image = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraRfa_small.GetHbitmap(), IntPtr.Zero,
                                                                            Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraRfa_small.Width,
                                                                                                                                  Properties.Resources.LiraRfa_small.Height));
                lirarfaButton.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraRfa.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty,
                                                                                 BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraRfa.Width, Properties.Resources.LiraRfa.Height));
                lirarfaButton.ToolTip = Properties.Resources.LIRA_RFA_FOLDER_TOOLTIP;
            }

            // The same rule holds for the settings button named "ExportSettints": create it when
            // missing, rebind it when its class differs.
            if (exportSettingsButton == null)
            {
                PushButtonData exportSettingsData = new PushButtonData("ExportSettints", Properties.Resources.EXPORT_SETTINGS, dllPath, "RalriZo.ExportSettings");
                exportSettingsData.Image = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.ExportSettings_small.GetHbitmap(), IntPtr.Zero, 
                                                                                 Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.ExportSettings_small.Width, 
                                                                                                                                       Properties.Resources.ExportSettings_small.Height));
                exportSettingsData.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.ExportSettings.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, 
                                                                                      BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.ExportSettings.Width, Properties.Resources.ExportSettings.Height));

                exportSettingsButton = exportButton.AddPushButton(exportSettingsData);
                exportSettingsButton.ToolTip = Properties.Resources.EXPORT_SETTINGS_DSC;
            }
            else if (exportSettingsButton.ClassName != "RalriZo.ExportSettings")
            {
                exportSettingsButton.AssemblyName = dllPath;
                exportSettingsButton.ClassName = "RalriZo.ExportSettings";
                exportSettingsButton.ItemText = Properties.Resources.EXPORT_SETTINGS;
                exportSettingsButton.Image = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.ExportSettings_small.GetHbitmap(), IntPtr.Zero,
                                                                                   Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.ExportSettings_small.Width,
                                                                                                                                         Properties.Resources.ExportSettings_small.Height));
                exportSettingsButton.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.ExportSettings.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty,
                                                                                        BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.ExportSettings.Width, Properties.Resources.ExportSettings.Height));
                exportSettingsButton.ToolTip = Properties.Resources.EXPORT_SETTINGS_DSC;
            }

            // The export button is always added, never searched for. Its name carries the
            // assembly's major version: for assembly version 20.x the name is "ExportToLira20".
            string strMajorVer = typeof(Utility).Assembly.GetName().Version.Major.ToString();
            PushButtonData liraData = new PushButtonData("ExportToLira" + strMajorVer, Properties.Resources.EXPORT_TO, dllPath, "RalriZo.ExportToLira");
            liraData.Image = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraSapr_small.GetHbitmap(), IntPtr.Zero, Int32Rect.Empty, 
                                                                   BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraSapr_small.Width, Properties.Resources.LiraSapr_small.Height));
            liraData.LargeImage = Imaging.CreateBitmapSourceFromHBitmap(Properties.Resources.LiraSapr_png.GetHbitmap(), 
                                                                        IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromWidthAndHeight(Properties.Resources.LiraSapr_png.Width, Properties.Resources.LiraSapr_png.Height));

            PushButton liraButton = exportButton.AddPushButton(liraData);
            liraButton.ToolTip = Properties.Resources.APP_TITLE;

            // All three help entries point at LiraFEM.chm in the help directory and differ only in
            // the topic anchor.
            ContextualHelp contextHelp2 = new ContextualHelp(ContextualHelpType.ChmFile, Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Help) +"\\LiraFEM.chm");
            contextHelp2.HelpTopicUrl = @"Explain/_EXPL_REVIT.htm#cmd_families";
            lirarfaButton.SetContextualHelp(contextHelp2);

            ContextualHelp contextHelp3 = new ContextualHelp(ContextualHelpType.ChmFile, Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Help) + "\\LiraFEM.chm");
            contextHelp3.HelpTopicUrl = @"Explain/_EXPL_REVIT.htm#cmd_export";
            liraButton.SetContextualHelp(contextHelp3);

            ContextualHelp contextHelp4 = new ContextualHelp(ContextualHelpType.ChmFile, Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Help) + "\\LiraFEM.chm");
            contextHelp4.HelpTopicUrl = @"Explain/_EXPL_REVIT.htm#export_settings";
            // Help is attached to lirarfaButton and exportSettingsButton, which by this point are
            // either found or created.
            exportSettingsButton.SetContextualHelp(contextHelp4);

            // When the split button's face shows the families-folder command, the export command
            // is put in front instead.
            if (exportButton.CurrentButton == lirarfaButton)
            {
                exportButton.CurrentButton = liraButton;
            }
        }

        /// <summary>
        /// Looks through the assemblies already loaded in the domain for one whose lower-cased name
        /// is "lirarevitreinf20" and notes its version. It then asks FindHighestVersionDll for the
        /// newest copy on disk. It loads that copy only when nothing is loaded yet or the disk copy
        /// is strictly newer, and returns null otherwise.
        /// </summary>
        private 
        Assembly LoadLiraRevitReinfDll()
        {
            string strDllName_SAPR = "";
            string strDllNameToLoad = "";
            strDllName_SAPR = "lirarevitreinf20";
            
            Version VerLradllRevitReinf_SAPR = null;                //  Версия загруженного lirarevitreinf20.dll, либо null ессли не загружен
            // Names are lower-cased before comparison, so a loaded "LiraRevitReinf20" also counts
            // as a match.
            foreach(Assembly aAss in System.AppDomain.CurrentDomain.GetAssemblies())
            {
                AssemblyName aAssName = aAss.GetName();

                string curAssName = aAssName.Name.ToLower();

                if (strDllNameToLoad.Length != 0)
                {
                    if (curAssName == strDllNameToLoad)
                    {
                        return null;
                    }
                }
                else
                {
                    if (curAssName == strDllName_SAPR)
                    {
                        VerLradllRevitReinf_SAPR = aAssName.Version;
                    }
                }
            }

            Version Ver = null;
            string PathManagedDllFullName = "";
            if (VerLradllRevitReinf_SAPR != null && strDllNameToLoad.Length != 0)
            {
                FindHighestVersionDll(strDllNameToLoad, ref Ver, ref PathManagedDllFullName);
            }
            else
            {
                FindHighestVersionDll(strDllName_SAPR, ref Ver, ref PathManagedDllFullName);
            }


            // A null Ver means no manifest led to a readable assembly, so nothing is loaded.
            if (Ver != null)
            {
                if (VerLradllRevitReinf_SAPR == null ||
                    Ver.Major > VerLradllRevitReinf_SAPR.Major ||
                    (Ver.Major == VerLradllRevitReinf_SAPR.Major && Ver.Minor > VerLradllRevitReinf_SAPR.Minor) ||
                    (Ver.Major == VerLradllRevitReinf_SAPR.Major && Ver.Minor == VerLradllRevitReinf_SAPR.Minor && Ver.Build > VerLradllRevitReinf_SAPR.Build) ||
                    (Ver.Major == VerLradllRevitReinf_SAPR.Major && Ver.Minor == VerLradllRevitReinf_SAPR.Minor && Ver.Build == VerLradllRevitReinf_SAPR.Build && 
                     Ver.Revision > VerLradllRevitReinf_SAPR.Revision))
                {
                    // The assembly is loaded from the path that produced the highest version.
                    return Assembly.LoadFrom(PathManagedDllFullName);
                }
            }

            return null;
        }

        /// <summary>
        /// Scans the add-in manifests matching "RalriZo*.addin" in the machine-wide Revit 2020
        /// add-ins folder. For each AddIn entry it takes the directory of its Assembly path and
        /// looks for strDllNameToLoad plus ".dll" beside it. It keeps the highest version found
        /// together with its path. When nothing qualifies, both ref arguments are left as the
        /// caller passed them.
        /// </summary>
        private 
        void FindHighestVersionDll(string strDllNameToLoad, ref Version VerHighest, ref string strVerHighestFullPath)
        {
            string strMajorVer = "";
            strMajorVer = "2020";

            string strAppDataPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
            string strAddInsPath = strAppDataPath + "\\Autodesk\\Revit\\Addins\\" + strMajorVer;

            string[] SapraddinPath = null;

            try
            {
                // Only the top folder is searched. A missing folder makes GetFiles throw, which
                // leaves SapraddinPath null and ends the method at the next check.
                SapraddinPath = System.IO.Directory.GetFiles(strAddInsPath, "RalriZo*.addin", System.IO.SearchOption.TopDirectoryOnly);
            }
            catch
            { /* Если не нашли, значит -- не LIRA_SAPR */ }

            if (SapraddinPath == null || SapraddinPath.Length == 0)
            {
                return;
            }

            foreach (string sAddFile in SapraddinPath)
            {
                try
                {
                    // Any exception abandons the rest of that manifest and moves on to the next
                    // file. This covers XML that fails to parse and an AddIn element without an
                    // Assembly child.
                    System.Xml.Linq.XElement RevitAddinRoot = System.Xml.Linq.XElement.Load(sAddFile);

                    IEnumerable<System.Xml.Linq.XElement> AddInElements = RevitAddinRoot.Elements();

                    foreach (System.Xml.Linq.XElement AddInElement in AddInElements)
                    {
                        System.Xml.Linq.XElement AssemblyElement = AddInElement.Element("Assembly");

                        string PathManagedDllToLoad = AssemblyElement.Value;
                        //удаляем из строки пробелы и знаки табуляции в начале и конце
                        PathManagedDllToLoad = PathManagedDllToLoad.Trim(new char[] { ' ', '\t' });
                        //Отбрасываем имя загружаемой dll
                        int Idx = PathManagedDllToLoad.LastIndexOf('\\');
                        if (Idx != -1)
                        {
                            PathManagedDllToLoad = PathManagedDllToLoad.Substring(0, Idx);
                        }

                        AssemblyName aAssName = null;

                        // For example, an Assembly value of "C:\L\RalriZo.dll" with name
                        // "lirarevitreinf20" gives "C:\L\lirarevitreinf20.dll".
                        string PathManagedDllFullName = PathManagedDllToLoad + "\\" + strDllNameToLoad + ".dll";

                        try
                        {
                            // GetAssemblyName reads the version from the file without loading it
                            // into the domain. A missing file or non-assembly throws, and that
                            // candidate is simply skipped.
                            aAssName = AssemblyName.GetAssemblyName(PathManagedDllFullName);
                        }
                        catch 
                        { 
                        }

                        if (aAssName != null)
                        {
                            Version CurVer = aAssName.Version;

                            // The ordering matches the one in LoadLiraRevitReinfDll. Only a
                            // strictly higher version replaces the current best, so on a tie the
                            // path seen first is kept.
                            if (VerHighest == null ||
                                CurVer.Major > VerHighest.Major ||
                                (CurVer.Major == VerHighest.Major && CurVer.Minor > VerHighest.Minor) ||
                                (CurVer.Major == VerHighest.Major && CurVer.Minor == VerHighest.Minor && CurVer.Build > VerHighest.Build) ||
                                (CurVer.Major == VerHighest.Major && CurVer.Minor == VerHighest.Minor && CurVer.Build == VerHighest.Build && CurVer.Revision > VerHighest.Revision))
                            {
                                VerHighest = CurVer;
                                strVerHighestFullPath = PathManagedDllFullName;
                            }
                        }
                    }
                }
                catch 
                { 
                }
            }
        }
    } // class
} // namespace


namespace RalriZo
{
    /// <summary>
    /// Opens the Revit_rfa folder under the kDb directory in Windows Explorer and reports success
    /// whatever Explorer then does.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class OpenLiraRfa : IExternalCommand
    {
        public 
        Result Execute(ExternalCommandData CmdData, ref string RetMsg, ElementSet SelEls)
        {
            // Pushed before reading directories and popped before returning, like the other entry
            // points.
            KmCreator.PushCurrentDirectory();

            string strLiraRfaFolder = Utility.GetDir(LiraDirEnum.kDb) +"\\Revit_rfa";

            Process.Start("explorer.exe", strLiraRfaFolder);

            KmCreator.PopCurrentDirectory();
            
            return Result.Succeeded;
        }
    }
}


namespace RalriZo
{
    /// <summary>
    /// Launches RevitAddinRegister.exe, looking first in the parent of the kExe directory and then
    /// in its x64 subfolder. The command reports Failed only when neither attempt returned a
    /// process.
    /// </summary>
    [TransactionAttribute(TransactionMode.Manual)]
    [RegenerationAttribute(RegenerationOption.Manual)]
    public class ExportSettings : IExternalCommand
    {
        public 
        Result Execute(ExternalCommandData CmdData, ref string RetMsg, ElementSet SelEls)
        {
            KmCreator.PushCurrentDirectory();

            string strExeDir = Utility.GetDir(LiraDirEnum.kExe);

            Process P = null;
            try
            {
                // For example, an exe directory of "D:\L\bin" gives
                // "D:\L\bin\..\RevitAddinRegister.exe", which names D:\L\RevitAddinRegister.exe.
                // Exceptions from a missing file are swallowed and leave P null.
                P = Process.Start(strExeDir +"\\" +".."+"\\"+ "RevitAddinRegister.exe");
            }
            catch 
            { 
            }
            // The x64 location is tried only when the first start produced no process object.
            if (P == null)
            {
                try
                {
                    P = Process.Start(strExeDir + "\\" + "x64" + "\\" + "RevitAddinRegister.exe");
                }
                catch
                { 
                }
            }

            // The directory is restored before either outcome is returned.
            KmCreator.PopCurrentDirectory();

            if (P == null)
            {
                return Result.Failed;
            }

            return Result.Succeeded;
        }

    } // class
} // namespace


namespace RalriZo
{
    /// <summary>
    /// Supplies an owner handle for WinForms dialogs. The handle is kept in a static field, so
    /// every instance shares the first non-zero value found. While both lookups still give zero,
    /// each read tries again.
    /// </summary>
    public
    class RevitMainWnd : System.Windows.Forms.IWin32Window
    {
        private static IntPtr m_s_Hwnd = IntPtr.Zero;

        public IntPtr Handle
        {
            get
            {
                if (m_s_Hwnd == IntPtr.Zero)
                {
                    // The process's main window handle is tried first. The open-forms fallback is
                    // used only when it is zero and at least one form is open.
                    m_s_Hwnd = System.Diagnostics.Process.GetCurrentProcess().MainWindowHandle;
                    // Mono не знает главного окна процесса: главное окно - первая открытая форма
                    if (m_s_Hwnd == IntPtr.Zero && System.Windows.Forms.Application.OpenForms.Count != 0)
                        m_s_Hwnd = System.Windows.Forms.Application.OpenForms[0].Handle;
                }
                return m_s_Hwnd;
            }
        }
    } // class
} // namespace
