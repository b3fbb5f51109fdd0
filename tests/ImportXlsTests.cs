using System;
using System.IO;
using System.Linq;
using ImportXLS;
using KM;
using LiraCAD;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    // SAF import plug-in, started as LIRA-CAD starts it: engine registered with SafImport.dll, Import.NodeImport(path)
    public class ImportXlsTests
    {
        /// <summary>
        /// Sample workbooks are copied beside the test binaries, under data/saf.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "saf");

        // LIRA's Dbase folder holds the section catalogue of the sample
        public ImportXlsTests()
        {
            // Registry.SetValue creates the key if it is absent. Every test writes the value
            // again, and it stays in place after the run.
            Registry.SetValue(KmLiraDirectories.RegistryKey + @"\Directories", "Dbase", Data);
        }

        /// <summary>
        /// LoadUnit is set before Register and NodeImport so the import sees it. made is what
        /// NodeImport returns, and is 0 when the file is missing.
        /// </summary>
        static Engine Import(string file, out int made, int loadUnit = 0)
        {
            Engine engine = new Engine();
            engine.App.Document.Params["LoadUnit"] = loadUnit;
            engine.Register();
            made = ImportXLS.Import.NodeImport(Path.Combine(Data, file));
            return engine;
        }

        [Fact]
        public void SampleGivesStoreysAndSectionsAndReadsEverySheet()
        {
            // The SAFComponents lists are static, so the asserts on them read whatever the most
            // recent Import left.
            Engine engine = Import("sample.xlsx", out int made);
            Assert.Equal(new[] { "Storey 0", "Storey 1" }, engine.TempProject.Storeys.Select(s => s.Name));
            Assert.Equal(new[] { 0.0, 3.0 }, engine.TempProject.Storeys.Select(s => s.Level));
            Assert.Equal(new[] { 3.0, 3.0 }, engine.TempProject.Storeys.Select(s => s.Height));

            Document doc = engine.App.Document;
            // Library index is the section ID minus one: ListSection IDs 1 and 2 sit at Library[0]
            // and Library[1].
            Assert.Equal(new object[] { 0.5, 0.3 }, (object[])doc.Library[0]["M_SECT_PARAM"]);
            Assert.Contains("Shape = |IPE200|   Steel = |S235|", (string)doc.Library[1]["M_KMSECT"]);
            Assert.Contains("EURO.profiles.srt", (string)doc.Library[1]["M_KMSECT"]);
            Assert.Equal(new[] { 1, 2 }, SAFComponents.ListSection.Select(s => s.IDSection));
            Assert.Equal(doc.Materials["S235"], SAFComponents.ListSection[1].GUIDMaterial);
            Assert.Equal(new[] { "LC1" }, doc.LoadCases.Select(c => c.Name));
            // Every undo group the import opens must be closed by the time it returns, including
            // after skipped rows.
            Assert.Equal(0, doc.OpenUndoGroups);

            Assert.Equal("Sample frame", SAFComponents.InfoProject.Name);
            Assert.Equal(SAFComponents.ModLCSOfXrossSection.ZYX, SAFComponents.InfoModel.LCSOfXrossSection);
            Assert.Equal(SAFComponents.SCrossSectionType.Manufactured, SAFComponents.ListStructuralCrossSection[1].CrossSectionType);
            Assert.Equal(12, SAFComponents.ListStructuralPointConnection.Count);
            Assert.Equal(new[] { 12, 13 }, SAFComponents.ListStructuralCurveMember.Select(m => m.Type));
            // ThicknessVal is in metres: 0.2 here, and the wall below gives 0.25.
            Assert.Equal(0.2, SAFComponents.ListStructuralSurfaceMember[0].ThicknessVal.Single(), 9);
            Assert.Equal(SAFComponents.SLoadGroupType.Permanent, SAFComponents.ListStructuralLoadGroup.Single().LoadGroupType);
            Assert.Equal(SAFComponents.SLoadCaseDuration.Long, SAFComponents.ListStructuralLoadCase.Single().Duration);
        }

        /// <summary>
        /// Flattens points to x,y,z triples, so two points give six numbers.
        /// </summary>
        static double[] Xyz(Model m)
        {
            return m.Points.SelectMany(p => p).ToArray();
        }

        [Fact]
        public void MembersGetSectionMaterialAndTheStoreyOfTheirLevel()
        {
            Engine engine = Import("sample.xlsx", out int made);
            Document doc = engine.App.Document;
            Model column = engine.TempProject.Storeys[0].Models.Single(m => m.Type == TM.T_COLUMN);
            Assert.Equal(new[] { 0.0, 0, 0, 0, 0, 3 }, Xyz(column));
            Assert.Equal(1, column["M_SECT"]);
            Assert.Equal(doc.Materials["C25/30"], column["M_MATERIAL"]);
            Model beam = engine.TempProject.Storeys[1].Models.Single(m => m.Type == TM.T_BEAM);
            // Storey 1 starts at level 3, yet the beam's z is 0. Coordinates are measured from the
            // storey's level.
            Assert.Equal(new[] { 0.0, 0, 0, 6, 0, 0 }, Xyz(beam));
            Assert.Equal(2, beam["M_SECT"]);
            Assert.Equal(doc.Materials["S235"], beam["M_MATERIAL"]);
            Assert.Equal(beam["M_ID"], SAFComponents.GetIDCurveMemberByName("B1"));
        }

        [Fact]
        public void PlatesGetContourThicknessAndOpenings()
        {
            Engine engine = Import("sample.xlsx", out int made);
            Model slab = engine.TempProject.Storeys[1].Models.Single(m => m.Type == TM.T_SLAB);
            // The contour repeats its first point to close, so four corners give five points.
            Assert.Equal(new[] { 0.0, 0, 0, 6, 0, 0, 6, 4, 0, 0, 4, 0, 0, 0, 0 }, Xyz(slab));
            Assert.Equal(0.2, (double)slab["M_THICK"], 9);
            // The slab is 6 by 4, which gives an area of 24.
            Assert.Equal(24.0, SAFComponents.ListSlabs.Single().Square, 9);
            Model wall = engine.TempProject.Storeys[0].Models.Single(m => m.Type == TM.T_WALL);
            Assert.Equal(0.25, (double)wall["M_THICK"], 9);
            // The hole has four points with no closing repeat, unlike the slab and prism contours.
            Assert.Equal(new[] { 2.0, 0, 0.5, 4, 0, 0.5, 4, 0, 2, 2, 0, 2 }, Xyz(wall.Holes.Single()));
            Model prism = engine.TempProject.Storeys[0].Models.Single(m => m.Type == TM.T_PRISM);
            Assert.Equal(new[] { 6.0, 0, 0, 6, 4, 0, 6, 4, 3, 6, 0, 3, 6, 0, 0 }, Xyz(prism));
        }

        [Fact]
        public void LoadsGetCaseDirectionAndValueInTheDocumentUnits()
        {
            Engine engine = Import("sample.xlsx", out int made);
            var loads = engine.TempProject.Storeys.SelectMany(s => s.Models).Where(m => m["M_LOADCASE"] != null).ToDictionary(m => (string)m["M_NAME"]);
            Assert.All(loads.Values, m => Assert.Equal(1, m["M_LOADCASE"]));
            Assert.Equal(new object[] { 0.0, 0.0, -10.0 }, loads["F1"]["M_LOAD"]);
            Assert.Equal(new[] { 6.0, 0, 0 }, Xyz(loads["F1"]));
            // Rounded because the components are derived. Their length is sqrt(3.6² + 4.8²) = 6.
            Assert.Equal(new object[] { 0.0, -3.6, -4.8 }, ((object[])loads["F2"]["M_LOAD"]).Select(v => (object)Math.Round((double)v, 9)));
            // A line load holds its start triple and then its end triple.
            Assert.Equal(new object[] { 0.0, 0.0, -5.0, 0.0, 0.0, -5.0 }, loads["L1"]["M_LOAD"]);
            Assert.Equal(1, loads["L1"]["M_LOCAL"]);
            Assert.Equal(TM.TM_LOAD_4, loads["Q1"].Type);
            Assert.Equal(new object[] { 0.0, 3.0, 0.0 }, loads["M1"]["M_LOAD"]);
            Assert.Equal(TM.TM_LOAD_2, loads["M1"].Type);
            Assert.Equal(new[] { 1.35 }, engine.App.Document.LoadCombinations.Single().Factors);

            // SAF gives kN: a document in tonnes takes them unscaled
            engine = Import("sample.xlsx", out made, 1);
            Model f1 = engine.TempProject.Storeys[1].Models.Single(m => (string)m["M_NAME"] == "F1");
            Assert.Equal(-10.0, (double)((object[])f1["M_LOAD"])[2], 9);
        }

        // vectors.xlsx: the sample with a General section, loads and moments along vectors, and a beam on an unknown segment listed first
        [Fact]
        public void GeneralSectionTakesTheSafPolygon()
        {
            Engine engine = Import("vectors.xlsx", out int made);
            Model section = engine.App.Document.Library[2];
            // Polygon values come in millimetres, so -75; 105 becomes -0.075, 0.105. This is
            // Library[2], which is section ID 3.
            Assert.Equal(new[] { -0.075, 0.105, 0, -0.175, 0.005, 0, 0.175, 0.005, 0, 0.075, 0.105, 0 }, Xyz(section.Contours.Single()).Select(v => Math.Round(v, 9)));
            // x = 6 picks the column that is not at the origin.
            Model column = engine.TempProject.Storeys[0].Models.Single(m => m.Type == TM.T_COLUMN && Xyz(m)[0] == 6);
            Assert.Equal(3, column["M_SECT"]);
            Assert.Equal(engine.App.Document.Materials["C25/30"], column["M_MATERIAL"]);
        }

        [Fact]
        public void VectorsBelongToTheirOwnRowAndReachTheLoad()
        {
            Engine engine = Import("vectors.xlsx", out int made);
            var loads = engine.TempProject.Storeys[1].Models.Where(m => m["M_LOADCASE"] != null).ToDictionary(m => (string)m["M_NAME"]);
            Assert.Equal(new object[] { 0.0, 0.0, 2.0 }, loads["M1"]["M_LOAD"]);
            Assert.Equal(new object[] { 0.0, 3.0, 0.0 }, loads["M2"]["M_LOAD"]);
            Assert.Equal(new object[] { 0.0, 0.0, 0.0 }, loads["M3"]["M_LOAD"]); // direction Vector, no vector of its own
            Assert.Equal(new object[] { 4.0, 0.0, 0.0, 4.0, 0.0, 0.0 }, loads["CM1"]["M_LOAD"]);
            Assert.Equal(new object[] { 0.0, 0.0, -5.0, 0.0, 0.0, -5.0 }, loads["L2"]["M_LOAD"]);
        }

        [Fact]
        public void MemberOnAnUnknownSegmentIsSkippedAndTheRestIsBuilt()
        {
            Engine engine = Import("vectors.xlsx", out int made);
            Model beam = engine.TempProject.Storeys[1].Models.Single(m => m.Type == TM.T_BEAM);
            Assert.Equal(beam["M_ID"], SAFComponents.GetIDCurveMemberByName("B1"));
            // 0x0F << 8 is 0xF00: the four low bits of the second byte.
            Assert.Equal(0x0F << 8, beam["M_HINGE_END"]);
            Assert.Single(engine.TempProject.Storeys[0].Models.Single(m => m.Type == TM.T_WALL).Holes);
            Assert.Equal(0, engine.App.Document.OpenUndoGroups);
        }

        [Fact]
        public void SupportsAndHingesReachTheirNodesAndMembers()
        {
            Engine engine = Import("sample.xlsx", out int made);
            Model support = engine.TempProject.Storeys[0].Models.Single(m => (string)m["M_NAME"] == "Sup1");
            Assert.Equal(new[] { 0.0, 0, 0 }, Xyz(support));
            Assert.Equal(0x3F, support["M_BOND"]);
            Model beam = engine.TempProject.Storeys[1].Models.Single(m => m.Type == TM.T_BEAM);
            Assert.Equal(0x0F << 8, beam["M_HINGE_END"]);
            // A member without a start hinge has no value at all, not 0.
            Assert.Null(beam["M_HINGE_BEG"]);
        }

        [Fact]
        public void MissingFileIsReportedAndLeavesTheDefaultStorey()
        {
            Engine engine = Import("none.xlsx", out int made);
            Assert.Equal(0, made);
            Assert.StartsWith(StringTable.IDS_IMPORT_ERROR, engine.App.Messages.Single());
            // After a failed import only the default storey is left, named IDS_STOREY plus " 1".
            Assert.Equal(StringTable.IDS_STOREY + " 1", engine.TempProject.Storeys.Single().Name);
        }

        [Fact]
        public void UnknownSheetIsPassedOver()
        {
            Engine engine = Import("unknown-sheet.xlsx", out int made);
            Assert.Empty(engine.App.Messages);
            Assert.Equal(new[] { "Storey 0", "Storey 1" }, engine.TempProject.Storeys.Select(s => s.Name));
        }

        [Fact]
        public void CellTextIsParsedAsSafWritesIt()
        {
            // Spaces and the bracketed unit are dropped and letters are upper-cased. The
            // parentheses of "Vector (X; Y; Z)" are kept.
            Assert.Equal("HEIGHTLEVEL", ServiceFun.GetNewNameStr("Height level [m]"));
            Assert.Equal("LCSOFCROSSSECTION", ServiceFun.GetNewNameStr("LCS of cross-section"));
            Assert.Equal("VECTOR(X;Y;Z)", ServiceFun.GetNewNameStr("Vector (X; Y; Z)"));
            Assert.Equal(0.5, ServiceFun.ConvertToDouble("0,5"));
            Assert.Equal(-1500.25, ServiceFun.ConvertToDouble(" -1500.25 "));
            // A decimal comma is accepted, padding is trimmed, and an empty cell gives 0.
            Assert.Equal(0.0, ServiceFun.ConvertToDouble(""));
            // The empty item after a trailing ';' is dropped.
            Assert.Equal(new[] { "N1", "N2" }, ServiceFun.GetArrayStr("N1; N2;"));
            var nodes = new System.Collections.Generic.List<string>();
            // With true, each item is node:value, the value is divided by 1000 (200 becomes 0.2),
            // and node names are collected in order.
            Assert.Equal(new[] { 0.2, 0.25 }, ServiceFun.GetDoubleArray("N1:200; N2:250", true, nodes));
            Assert.Equal(new[] { "N1", "N2" }, nodes);
            Assert.Equal(new[] { 1.5, 2.0 }, ServiceFun.GetDoubleArray("1,5; 2"));
            // Rows split on '|' and values on ';'. These values are not scaled.
            Assert.Equal(new[] { -175.0, 5.0 }, ServiceFun.GetDoubleArrayArray("-75.0; 105.0| -175.0; 5.0| 175.0; 5.0")[1]);
            // Bytes are reversed: #FF0000 gives 0x0000FF. With eight digits the first pair is
            // passed over, so FF0000FF reads as 00 00 FF.
            Assert.Equal(0x0000FFL, ServiceFun.HexToRGB("#FF0000"));
            Assert.Equal(0xFF0000L, ServiceFun.HexToRGB("#FF0000FF"));
        }
    }
}
