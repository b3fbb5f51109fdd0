/*
 * Drives the export command end to end. NewLira copies the shipped Settings, Dbase and x64 folders
 * into a new temp folder and registers it. Export opens a model, runs the command, then replays
 * form presses through RevitHost's message loop and returns what the loop printed. The tests then
 * read what the export wrote: the text LiraKm file and its binary option block, the IFC file, or
 * the user profile catalogue in the copied Dbase. Because the folder location lives in the
 * registry, the tests share one non-parallel collection with the command tests.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Text;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using RevitHost;
using Xunit;

namespace Tests
{
    // LIRA-SAPR's folders live in the registry: the tests that set them run one at a time
    [CollectionDefinition("LIRA registry", DisableParallelization = true)]
    public class LiraRegistryCollection { }

    // Export to LIRA, started as RevitHost starts it: the command on a model, then what the user presses
    [Collection("LIRA registry")]
    public class RalriZoExportTests
    {
        /// <summary>
        /// Holds the Settings, Dbase and x64 folders that NewLira copies.
        /// </summary>
        static readonly string Bin = AppDomain.CurrentDomain.BaseDirectory;

        // a LIRA-SAPR folder with the shipped settings and catalogues, set in the registry
        internal static string NewLira()
        {
            // A GUID-named folder per call, so each test writes its own Data files and its own
            // catalogue copy; one test's catalogue additions never reach another.
            string dir = Path.Combine(Path.GetTempPath(), "lira" + Guid.NewGuid().ToString("N"));
            foreach (string sub in new[] { "Settings", "Dbase", "x64" })
                foreach (string f in Directory.GetFiles(Path.Combine(Bin, sub), "*", SearchOption.AllDirectories))
                {
                    // Turns each file's path into one relative to Bin\sub; the + 1 drops the
                    // separator, so nested subfolders are rebuilt under dir.
                    string to = Path.Combine(dir, sub, f.Substring(Path.Combine(Bin, sub).Length + 1));
                    Directory.CreateDirectory(Path.GetDirectoryName(to));
                    File.Copy(f, to);
                }
            // Registers dir as the folder the add-in reads; tests use the returned path to find
            // Data and Dbase.
            Host.SetUpLira(dir);
            return dir;
        }

        // runs Export to LIRA on the model with the presses; returns what RevitHost printed
        internal static string Export(string model, out UIApplication app, params string[] presses)
        {
            app = Host.OpenModel(model);
            string msg;
            // The command itself returns Succeeded with the EXPORT_CANCELLED text; the files and
            // messages the tests check come from replaying the presses afterwards.
            Assert.Equal(Result.Succeeded, Host.RunCommand(typeof(RalriZo.App).Assembly, "RalriZo.ExportToLira", app, out msg));
            Assert.Equal(RalriZo.Properties.Resources.EXPORT_CANCELLED, msg);
            var log = new StringWriter();
            // Presses are applied in order; each is a control name to press or name=value to set,
            // e.g. "checkBoxExportLirakm=false" before "buttonExport2".
            Host.RunMessageLoop(presses, log);
            return log.ToString();
        }

        [Fact]
        public void ExportWritesTheModelToLiraKm()
        {
            string lira = NewLira();
            UIApplication app;
            Export(RalriZoRulesTests.Sample, out app, "buttonExport2");
            string[] km = File.ReadAllLines(Path.Combine(lira, "Data", "Frame.LiraKm"));
            // Returns the lines after the "[name]" header up to the next line starting with '[';
            // an absent header gives an empty array.
            Func<string, string[]> section = name => km.SkipWhile(l => l != "[" + name + "]").Skip(1).TakeWhile(l => !l.StartsWith("[")).ToArray();
            // Substring(2) drops node 4's "4 " id, leaving its three coordinates.
            Assert.Equal("6000 0 3000", section("Nodes").First(l => l.StartsWith("4 ")).Substring(2));
            // Each beam line gives its two nodes, section number, Fi angle and Part; Parts 100 and
            // 110 match ids of elements in the sample model.
            Assert.Equal(new[] { "1 Nodes 1 2 Section 1 Fi 0 Part 100", "2 Nodes 3 4 Section 1 Fi 0 Part 110", "3 Nodes 2 4 Section 2 Fi 0 Part 120" }, section("Beams").Take(3));
            Assert.Equal(6, section("Beams").Length);
            string[] secs = section("BeamSections");
            // secs[1] is section 2: a rectangle named from its type, with height and width and
            // then its material's E, Poisson ratio and density.
            Assert.StartsWith("2 KmSectRect \"300 x 500mm\" H 500 B 300", secs[1]);
            Assert.Contains("Material \"Concrete - C25/30\" E 30000 v 0.2 Ro 2549.3", secs[1]);
            Assert.Contains("Shape = |20B1|  Steel = |C245|", secs[2]);                  // found in the catalogues
            Assert.StartsWith("4 KmSectRect \"RB 250x400\" H 400 B 250", secs[3]);       // guessed from the family's solid
            // Plates give thickness and Part, then their four corner nodes; both plates share
            // nodes 6 and 5.
            Assert.Equal(new[] { "1 Section 1 Thickness 200 Part 200 Nodes 2 4 6 5", "2 Section 2 Thickness 250 Part 210 Nodes 7 8 6 5" }, section("Plates"));
            Assert.Equal("Plate 1 Depth 400 Nodes 9 10 11 12", section("Openings").Single());
            // Each case header is followed by its indented loads; F 1.0197 equals 10 × 0.101972,
            // the tf value of 10 kN.
            Assert.Equal(new[] { "1 \"DL1\" Kind \"Dead\" Abbrev \"DL\"",
                "  Point Node 13 F 1.0197 Dir (0 0 -1) M 0 MDir (0 0 0) Lcs 0 Host 120",
                "  Line Nodes 2 4 F1 0.5099 F2 0.5099 Dir (0 0 -1) M1 0 M2 0 MDir (0 0 0) Projective 0 Lcs 0 Host 120",
                "2 \"LL1\" Kind \"Live\" Abbrev \"LL\"",
                "  Area F 0.2039 F1 0.2039 F2 0.2039 F3 0.2039 Dir (0 0 -1) Projective 0 Host  Nodes 2 4 6 5" }, section("LoadCases"));
            // Only the first three supports are checked: two point supports on nodes 1 and 3, then
            // a line support over nodes 7 and 8.
            Assert.Equal(new[] { "Point FX -1 FY -1 FZ -1 FUX -1 FUY -1 FUZ -1 Nodes 1", "Point FX -1 FY -1 FZ -1 FUX 0 FUY 0 FUZ 0 Nodes 3",
                "Line FX -1 FY -1 FZ -1 FUX 101.972 Nodes 7 8" }, section("Fixities").Take(3));
            Assert.DoesNotContain("Default Triangulation settings", File.ReadAllText(Path.Combine(lira, "Data", "Frame.LiraKm")));   // no options set
        }

        [Fact]
        public void OptionsSetInTheFormAreWrittenAfterTheModel()
        {
            string lira = NewLira();
            UIApplication app;
            // Ticks apply-by-default, sets the mesh step to 0.4, presses Assign, then exports.
            Export(RalriZoRulesTests.Sample, out app, "checkBoxApplyByDef=true", "textBoxMeshStep=0.4", "buttonAssign", "buttonExport2");
            // Read as bytes because the option block after the model is binary; ASCII decoding
            // only serves to find the name.
            byte[] km = File.ReadAllBytes(Path.Combine(lira, "Data", "Frame.LiraKm"));
            string text = Encoding.ASCII.GetString(km);
            Assert.Contains("Default Triangulation settings", text);
            int block = text.IndexOf("Default Triangulation settings") - 1 - 140;   // bar step, method, mesh step, ... then the name
            // Offset 12 is an 8-byte bar-step double plus 4 bytes of method, after which the
            // mesh-step double starts.
            Assert.Equal(0.4, BitConverter.ToDouble(km, block + 12));
        }

        [Fact]
        public void PanelWithoutMaterialIsCheckedAndNamedByItsWall()
        {
            string lira = NewLira();
            // Panel 211 with and without its material attribute; the panel's physical element is
            // 210.
            string panel = "<AnalyticalPanel id=\"211\" physical=\"210\" material=\"10\" thickness=\"0.25\">";
            string noMat = "<AnalyticalPanel id=\"211\" physical=\"210\" thickness=\"0.25\">";
            string none = Path.Combine(lira, "none.xml"), spf = Path.Combine(lira, "spf.xml");
            File.WriteAllText(none, File.ReadAllText(RalriZoRulesTests.Sample).Replace(panel, noMat));
            // The second model gives the material-less panel an SpfMat2 parameter, with the GUID
            // the form looks for.
            File.WriteAllText(spf, File.ReadAllText(none).Replace(noMat, noMat + "<Param name=\"SpfMat2\" guid=\"" + RalriZo.ExportToLiraForm.m_s_GuidSpfMat2 + "\" value=\"B25\"/>"));
            UIApplication app;
            // Without any material the warning names the wall W1, element 210, rather than the
            // analytical panel.
            Assert.Contains("m_LbErrs: No structural material: the default one is used (W1).", Export(none, out app, "buttonExport2"));
            Assert.DoesNotContain("No structural material", Export(spf, out app, "buttonExport2"));
        }

        [Fact]
        public void IfcExportWritesThePhysicalElements()
        {
            string lira = NewLira();
            UIApplication app;
            // LiraKm output off and IFC on, so only Frame.ifc is written.
            Export(RalriZoRulesTests.Sample, out app, "checkBoxExportLirakm=false", "checkBoxExportIfc=true", "buttonExport2");
            string[] ifc = File.ReadAllLines(Path.Combine(lira, "Data", "Frame.ifc"));
            Assert.Contains("#100= IFCCOLUMN('C1');", ifc);
            Assert.Contains("#210= IFCWALL('W1');", ifc);
            // Ten entity lines in all.
            Assert.Equal(10, ifc.Count(l => l.StartsWith("#")));
            Assert.False(File.Exists(Path.Combine(lira, "Data", "Frame.LiraKm")));
        }

        [Fact]
        public void RefusedElementIsListedAndSelectedFromTheList()
        {
            NewLira();
            UIApplication app;
            // After exporting, picks entry 1 in the error list and presses Select.
            string log = Export(RalriZoRulesTests.Sample, out app, "buttonExport2", "m_LbErrs=1", "m_BtnSelect");
            Assert.Contains("Message: Export to LIRA-SAPR: Export finished with warnings.", log);
            Assert.Contains("m_LbErrs: Unknown section type GL24h: a default section is used.", log);
            // Element 151, the one behind the chosen entry, becomes both the selection and the
            // shown elements.
            Assert.Equal(new[] { new ElementId(151) }, app.ActiveUIDocument.Selection.GetElementIds());
            Assert.Equal(new[] { new ElementId(151) }, app.ActiveUIDocument.ShownElements);
        }

        [Fact]
        public void ProfileMissingFromTheCatalogueIsAddedToIt()
        {
            string lira = NewLira();
            string model = Path.Combine(lira, "frame22.xml");
            // Renames 20B1 to 22B1 and changes the value before Bf from 0.2 to 0.22, which shows
            // as 220 in the catalogue row; no shipped profile then matches.
            File.WriteAllText(model, File.ReadAllText(RalriZoRulesTests.Sample).Replace("name=\"20B1\"", "name=\"22B1\"").Replace("value=\"0.2\"/>\n    <Param name=\"Bf\"", "value=\"0.22\"/>\n    <Param name=\"Bf\""));
            UIApplication app;
            string log = Export(model, out app, "buttonExport2");
            Assert.Contains("m_LbErrs: The profile 22B1 is not in the catalogues: added to the user catalogue.", log);
            // The row lands in the Dbase copy made by NewLira, so the shipped catalogue in Bin
            // stays untouched.
            Assert.Contains("kSrtProf_DV;22B1;220;100;5.6;8.5", File.ReadAllText(Path.Combine(lira, "Dbase", "Revit", "I-shape.profiles.srt")));
            Assert.Contains("Shape = |22B1|", File.ReadAllText(Path.Combine(lira, "Data", "Frame.LiraKm")));
        }

        [Fact]
        public void LoadsAndSupportsTurnIntoLiraUnitsAndWorldDirections()
        {
            string lira = NewLira();
            UIApplication app;
            // Only visible elements are exported, which leaves out the hidden beam.
            Export(Path.Combine(Bin, "data", "revit", "loads.xml"), out app, "checkBoxExportOnlyVisible2=true", "buttonExport2");
            string[] km = File.ReadAllLines(Path.Combine(lira, "Data", "Loads.LiraKm"));
            Assert.Single(km, l => l.Contains(" Section 1 Fi 30 Part 11"));     // the turned section; the hidden beam is left out
            Assert.DoesNotContain(km, l => l.Contains("Part 30"));
            // In local axes (Lcs 1) on host 11, the direction (-0.5 0 -0.866) is 30° off the
            // vertical (sin 30° = 0.5, cos 30° ≈ 0.866), matching Fi 30 on its section.
            Assert.Contains("  Point Node 3 F 1.0197 Dir (-0.5 0 -0.866) M 0 MDir (0 0 0) Lcs 1 Host 11", km);
            // An empty Host means the point load has no host.
            Assert.Contains("  Point Node 4 F 0.5099 Dir (0 1 0) M 0.2039 MDir (1 0 0) Lcs 0 Host ", km);
            Assert.Contains("Point FX 203.944 FY -1 FZ -1 FUX 0 FUY 0 FUZ 10.1972 Nodes 1", km);
            Assert.Contains("  Line Nodes 1 5 F1 0.5099 F2 0.5099 Dir (0 0 -1) M1 0 M2 0 MDir (0 0 0) Projective 0 Lcs 0 Host ", km);   // on the hidden beam: not hosted
        }
    }
}
