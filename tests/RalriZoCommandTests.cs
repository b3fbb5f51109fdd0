/*
 * Runs the add-in's application entry point and its remaining commands through the RevitHost test
 * host, and checks the Result each one returns. Every test first calls RalriZoExportTests.NewLira
 * for a fresh folder and the registry entries the code reads. Commands are found by full class
 * name and run on a fresh copy of the sample model through Run. Several tests also check that the
 * thread culture and working directory come back unchanged. Sharing the "LIRA registry" collection
 * keeps these tests from running alongside the export tests, which rewrite the same registry
 * values.
 */
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using Autodesk.Revit.UI;
using Microsoft.Win32;
using RalriZo;
using RevitHost;
using Xunit;

namespace Tests
{
    // the add-in's other entry points, started as RevitHost starts them
    [Collection("LIRA registry")]
    public class RalriZoCommandTests
    {
        /// <summary>
        /// Test output folder: RalriZo.dll sits here next to the test assembly, and the manifest
        /// below points at it.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        /// <summary>
        /// Opens a new copy of the sample frame model on each call, then runs the named command
        /// class from the add-in assembly; message receives the command's out text.
        /// </summary>
        static Result Run(string command, out string message)
        {
            return Host.RunCommand(typeof(App).Assembly, command, Host.OpenModel(RalriZoRulesTests.Sample), out message);
        }

        [Fact]
        public void AddInStartsFromItsManifestAndShutsDown()
        {
            RalriZoExportTests.NewLira();
            // A GUID file name gives each run its own manifest in the shared temp folder.
            string addin = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".addin");
            File.WriteAllText(addin, "<RevitAddIns><AddIn Type=\"Application\"><Assembly>" + Path.Combine(Bin, "RalriZo.dll")
                + "</Assembly><FullClassName>RalriZo.App</FullClassName></AddIn></RevitAddIns>");
            System.Reflection.Assembly asm;
            IExternalApplication app = Host.LoadAddIn(addin, out asm);
            Assert.IsType<App>(app);
            // Culture and working directory are captured before OnStartup, so the asserts after it
            // show that even a failed start-up leaves both as they were.
            CultureInfo culture = Thread.CurrentThread.CurrentCulture;
            string cwd = Directory.GetCurrentDirectory();
            var ctl = new UIControlledApplication();
            // the ribbon images need WPF, which Mono lacks: the code's own catch fails the start-up
            Assert.Equal(Result.Failed, app.OnStartup(ctl));
            // The failed start-up must leave no half-built ribbon panel behind.
            Assert.Empty(ctl.GetRibbonPanels());
            Assert.Same(culture, Thread.CurrentThread.CurrentCulture);
            Assert.Equal(cwd, Directory.GetCurrentDirectory());
            // Shutdown still reports success after a start-up that failed.
            Assert.Equal(Result.Succeeded, app.OnShutdown(ctl));
        }

        [Fact]
        public void CultureSwitchesToLirasAndBack()
        {
            RalriZoExportTests.NewLira();
            // Writes the language value under the key the code reads, so Utility.GetLang returns
            // it instead of falling back.
            Registry.SetValue(KM.KmLiraDirectories.RegistryKey, "Language", "1049");
            try
            {
                Assert.Equal(1049, Utility.GetLang());
                CultureInfo prev = Thread.CurrentThread.CurrentUICulture;
                var c = new ChangeCultureInfo();
                // Assert.Same on the way back requires SetCurCultureRevit to restore the very
                // CultureInfo object held before, not just an equal culture.
                c.SetCurCultureLira();
                Assert.Equal(App.GetLang(), Thread.CurrentThread.CurrentUICulture.LCID);
                c.SetCurCultureRevit();
                Assert.Same(prev, Thread.CurrentThread.CurrentUICulture);
            }
            finally
            {
                // Removing the value in finally keeps a failed assert from leaving the language
                // set for later tests in the collection.
                Registry.CurrentUser.OpenSubKey(@"Software\JALTAVIO\LIRA-SAPR", true).DeleteValue("Language");
            }
            // With the value gone, GetLang falls back to the current UI culture's LCID.
            Assert.Equal(CultureInfo.CurrentUICulture.LCID, Utility.GetLang());
        }

        [Fact]
        public void OpenLiraRfaOpensTheFamiliesFolderInExplorer()
        {
            RalriZoExportTests.NewLira();
            Host.SetUpWindows();
            string cwd = Directory.GetCurrentDirectory(), msg;
            // Only the result and an unchanged working directory are checked for the command that
            // opens the families folder.
            Assert.Equal(Result.Succeeded, Run("RalriZo.OpenLiraRfa", out msg));
            Assert.Equal(cwd, Directory.GetCurrentDirectory());
        }

        [Fact]
        public void ExportSettingsStartsTheRegisterProgramOrFails()
        {
            string lira = RalriZoExportTests.NewLira(), msg;
            Assert.Equal(Result.Succeeded, Run("RalriZo.ExportSettings", out msg));
            // Deleting the register program from the copied x64 folder turns the same command into
            // a failure, so its success depends on that file.
            File.Delete(Path.Combine(lira, "x64", "RevitAddinRegister.exe"));
            Assert.Equal(Result.Failed, Run("RalriZo.ExportSettings", out msg));
        }

        [Fact]
        public void SapfirAndVisorAreNotAvailableHere()
        {
            string lira = RalriZoExportTests.NewLira();
            // One second back, so temp files written in the same second as start still pass the
            // write-time filter below.
            DateTime start = DateTime.Now.AddSeconds(-1);
            UIApplication app;
            // .S2L through SAPFIR: the helper files are written, then SAPFIR can't be activated
            string log = RalriZoExportTests.Export(RalriZoRulesTests.Sample, out app, "buttonExport1");
            Assert.Contains("Message: Export to LIRA-SAPR: Unexpected error: SAPFIR could not be started.", log);
            // The export leaves its settings in UTF-16 .tmp files in the temp folder; only files
            // written since start are read, and the first whose text begins with [KmImport] is
            // taken.
            string ini = Directory.GetFiles(Path.GetTempPath(), "*.tmp").Where(f => File.GetLastWriteTime(f) >= start)
                .Select(f => File.ReadAllText(f, Encoding.Unicode)).First(t => t.StartsWith("[KmImport]"));
            Assert.Contains("Mode = PassModelFromRevit", ini);
            Assert.Contains("S2LFileName = " + Path.Combine(lira, "Data") + "\\Frame.S2L", ini);
            // Substring(12) strips the 12-character "ModelFile = " prefix, and Trim drops the '\r'
            // left by splitting on '\n' alone.
            string km = ini.Split('\n').First(l => l.StartsWith("ModelFile = ")).Substring(12).Trim();
            Assert.Contains("[Beams]", File.ReadAllText(km));
            // the LIRA-SAPR viewer: no LiraFEM.exe and no document class
            string s2l = Path.Combine(lira, "Data", "Frame.S2L");
            // The second export turns S2L writing off and gets this file name instead; an empty
            // file is enough for the run to get as far as starting the viewer.
            File.WriteAllText(s2l, "");
            log = RalriZoExportTests.Export(RalriZoRulesTests.Sample, out app, "checkBoxExportS2L=false", "editFileNameS2L=" + s2l, "checkBoxOpenInVisor=true", "buttonExport1");
            Assert.Contains("Message: Export to LIRA-SAPR: Unexpected error: LIRA-SAPR (Visor) could not be started.", log);
        }
    }
}
