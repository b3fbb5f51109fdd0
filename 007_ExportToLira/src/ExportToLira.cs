    /*
     * Converts the open Revit model into a km model file and hands the result to outside tools.
     * ExportToLiraKmFile walks every element and element type of the document in three passes:
     * grids, family instances, floors and walls (collecting load cases along the way), then
     * analytical members and panels, then loads and boundary conditions once the sorted load cases
     * have been created. An exception on one element is recorded in m_Errors against that element
     * and the walk goes on. After the passes it flushes the writers, applies section data, writes
     * the model and may append a binary block of mesh and FEA settings. Other methods export IFC,
     * start external programs on the files, resolve physical elements to their analytical
     * counterparts and map error objects back to the model elements they affect.
     */
    using System;
    using System.Runtime.InteropServices;
    using System.Drawing;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Runtime.CompilerServices;
    using System.Threading;
    using System.Windows.Forms;
    using System.Diagnostics;
    using System.Linq;
    using System.Text;
    using System.IO;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.Structure;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using KM;
    using MathD;
    using Exceptions;
    namespace RalriZo
{
    public partial class ExportToLira : IExternalCommand
    {
        /// <summary>
        /// Maps each error object to model elements by scanning the whole document once per call
        /// and testing every element against every error entry. Type-level errors (family symbol,
        /// material, floor type, wall type) expand to the elements that use that type, load cases
        /// map to nothing, and anything else matches by id. An element that matches several entries
        /// is added several times. ErrEls must not be empty, because its first node supplies the
        /// document.
        /// </summary>
        public static void TranslateErrObjsToVisibleObjs(LinkedList<Element> ErrEls, List<Element> Ret)
        {
            // Only pre-sizes the list; type-level entries can add more elements than there are
            // errors.
            Ret.Capacity = Ret.Capacity + ErrEls.Count;
            var Els = GetElementIterator(ErrEls.First.Value.Document);
            Els.Reset();
            while (Els.MoveNext())
            {
                Element vEl = Els.Current;
                foreach (Element vElErr in ErrEls)
                {
                    if (vElErr is FamilySymbol)
                    {
                        if (vEl is AnalyticalMember)
                        {
                            // A family symbol error marks every analytical member whose section
                            // type is that symbol.
                            if (Value(((AnalyticalMember)vEl).SectionTypeId) == Value(vElErr.Id))
                                Ret.Add(vEl);
                        }
                        continue;
                    }
                    if (vElErr is Material)
                    {
                        // A material error marks family instances that have an analytical member
                        // and whose material has the same id; instances without material are
                        // skipped.
                        if (vEl is FamilyInstance && GetAnalyticalModelFrame((FamilyInstance)vEl) != null && ParamRvt.GetMaterial((FamilyInstance)vEl) != null && Value(ParamRvt.GetMaterial((FamilyInstance)vEl).Id) == Value(vElErr.Id))
                            Ret.Add(vEl);
                        continue;
                    }
                    if (vElErr is FloorType)
                    {
                        if (vEl is Floor && Value(((Floor)vEl).FloorType.Id) == Value(vElErr.Id) && GetAnalyticalModelFloor((Floor)vEl) != null)
                            Ret.Add(vEl);
                        continue;
                    }
                    if (vElErr is WallType)
                    {
                        if (vEl is Wall && Value(((Wall)vEl).WallType.Id) == Value(vElErr.Id) && GetAnalyticalModelWall((Wall)vEl) != null)
                            Ret.Add(vEl);
                        continue;
                    }
                    if (vElErr is LoadCase)
                        continue;
                    // Fallback for element-level errors: the element itself, found by equal id.
                    if (Value(vEl.Id) == Value(vElErr.Id))
                        Ret.Add(vEl);
                }
            }

        }
        /// <summary>
        /// Measures how far Pt lies along a polyline given as segments. It picks the segment
        /// nearest to Pt, with the first one winning a tie because the test is strict, adds the
        /// lengths of all earlier segments, then adds Pt's position along the chosen segment.
        /// Example: segments of length 3 and 4, Pt nearest the second and 1 unit past its start,
        /// gives 3 + 1 = 4. Ls must hold at least one segment.
        /// </summary>
        private double FindLengthFromBeg(MathD.Line3D[] Ls, MathD.Point3D Pt)
        {
            var iRet = 0;
            var fDist = MathKm.GetDistance(Ls[0], Pt);
            for (int i = 1; i <= Ls.Length - 1; i++)
            {
                var l = MathKm.GetDistance(Ls[i], Pt);
                if (l < fDist)
                {
                    iRet = i;
                    fDist = l;
                }
            }
            var ret = default(double);
            for (int i = 0; i <= iRet - 1; i++)
                ret = ret + Ls[i].Len();
            {
                var withBlock = Ls[iRet];
                MathD.Vector3D vAxisX, vAxisY;
                // The segment direction is passed as the normal, so in the UCS built from P0 and
                // these axes the transformed z is the distance of Pt along the segment from P0.
                // This overwrites the origin and axes of the shared MathKm.m_s_Ucs.
                MathKm.ArbitraryAxisAlgorithm(withBlock.P1 - withBlock.P0, out vAxisX, out vAxisY);
                var vOrigin = (KM.Point3D)withBlock.P0;
                MathKm.m_s_Ucs.set_Origin(ref vOrigin);
                var vXAxis = (KM.Vector3D)vAxisX;
                MathKm.m_s_Ucs.set_XAxis(ref vXAxis);
                var vYAxis = (KM.Vector3D)vAxisY;
                MathKm.m_s_Ucs.set_YAxis(ref vYAxis);
                var vPt = (KM.Point3D)Pt;
                var vRet = ((IKmUcs)MathKm.m_s_Ucs).Transform(ref vPt, null);
                ret = ret + vRet.z;
            }
            return ret;
        }
        /// <summary>
        /// Raw numeric id, so ids from different elements compare as plain longs.
        /// </summary>
        public static long Value(ElementId ElId)
        {
            return ElId.Value;
        }

        /// <summary>
        /// These typed wrappers return null when the element has no analytical counterpart or it is
        /// of the other kind (panel versus member).
        /// </summary>
        private static AnalyticalPanel GetAnalyticalModelWall(Wall W) { return GetAnalyticalModel(W) as AnalyticalPanel; }
        private static AnalyticalPanel GetAnalyticalModelFloor(Floor W) { return GetAnalyticalModel(W) as AnalyticalPanel; }
        private static AnalyticalMember GetAnalyticalModelFrame(FamilyInstance W) { return GetAnalyticalModel(W) as AnalyticalMember; }
        private static AnalyticalMember GetAnalyticalModelFrame(Element W) { return GetAnalyticalModel(W) as AnalyticalMember; }
        /// <summary>
        /// An element that is already analytical is returned as is. A physical element is resolved
        /// through the document's analytical-to-physical association manager. The result is null
        /// when El is null, the document has no manager, no association exists, or the associated
        /// element is not analytical.
        /// </summary>
        internal static AnalyticalElement GetAnalyticalModel(Element El)
        {
            AnalyticalElement ret = null;
            var analyticalElement = El as AnalyticalElement;
            if (analyticalElement == null && El != null)
            {
                Document vDoc = El.Document;
                AnalyticalToPhysicalAssociationManager vAnToPhAssMgr = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(vDoc);
                if (vAnToPhAssMgr != null)
                {
                    ElementId vAnId = vAnToPhAssMgr.GetAssociatedElementId(((Element)El).Id);
                    if (vAnId != ElementId.InvalidElementId)
                    {
                        Element vEl = vDoc.GetElement(vAnId);
                        if (vEl != null)
                        {
                            var analyticalElement_ = vEl as AnalyticalElement;
                            if (analyticalElement_ != null)
                                ret = analyticalElement_;
                        }
                    }
                }
            }
            else
                ret = analyticalElement;
            return ret;
        }
        /// <summary>
        /// Returns one flat list: the panel's outer contour first, then the outer contour of each
        /// opening in the order its ids are listed. Nothing marks where one contour ends and the
        /// next begins. Opening ids that do not resolve to an AnalyticalOpening are skipped.
        /// </summary>
        private static IList<Autodesk.Revit.DB.Curve> GetCurves(AnalyticalPanel AnMod)
        {
            IList<Autodesk.Revit.DB.Curve> ret = new List<Autodesk.Revit.DB.Curve>();
            foreach (Autodesk.Revit.DB.Curve vCur in AnMod.GetOuterContour())
                ret.Add(vCur);
            foreach (ElementId vAOpenId in AnMod.GetAnalyticalOpeningsIds())
            {
                AnalyticalOpening vOwn = null;
                vOwn = AnMod.Document.GetElement(vAOpenId) as AnalyticalOpening;
                if (vOwn != null)
                    foreach (Autodesk.Revit.DB.Curve vCur in vOwn.GetOuterContour())
                        ret.Add(vCur);
            }

            return ret;
        }
        internal static IList<Autodesk.Revit.DB.Curve> GetCurvesMember(AnalyticalMember AmMod)
        {
            // The geometry options are created once with fine detail and then reused by every
            // later call.
            if (m_GeomOps == null)
            {
                m_GeomOps = new Autodesk.Revit.DB.Options();
                m_GeomOps.DetailLevel = ViewDetailLevel.Fine;
            }
            GeometryElement vGrEl = AmMod.get_Geometry(m_GeomOps);
            IList<Autodesk.Revit.DB.Curve> vCurves = new List<Autodesk.Revit.DB.Curve>();
            // Only curve objects are kept; a member with no geometry yields an empty list.
            if (vGrEl != null)
                foreach (GeometryObject v in vGrEl)
                {
                    var vCur = v as Autodesk.Revit.DB.Curve;
                    if (vCur != null)
                        vCurves.Add(vCur);
                }

            return vCurves;
        }
        private static IList<Autodesk.Revit.DB.Curve> GetCurvesWall(AnalyticalPanel AnMod) { return GetCurves(AnMod); }
        private static IList<Autodesk.Revit.DB.Curve> GetCurvesFloor(AnalyticalPanel AnMod) { return GetCurves(AnMod); }
        private static IList<Autodesk.Revit.DB.Curve> GetCurvesFrame(AnalyticalMember AnMod) { return GetCurvesMember(AnMod); }
        public static int GetSize(IList<XYZ> A)
        {
            return A.Count;
        }
        public static int GetSize(IList<Autodesk.Revit.DB.Curve> A)
        {
            return A.Count;
        }
        public static XYZ GetItem(IList<XYZ> A, int i)
        {
            return A[i];
        }
        public static Autodesk.Revit.DB.Curve GetItem(IList<Autodesk.Revit.DB.Curve> A, int i)
        {
            return A[i];
        }
        /// <summary>
        /// Has no effect on the list.
        /// </summary>
        public static void Dispose(IList<XYZ> A)
        {
        }
        /// <summary>
        /// Two collectors, one limited to element types and one to non-types, are merged, so the
        /// enumeration covers every element in the document. The export walks this same enumerator
        /// several times and calls Reset before each pass.
        /// </summary>
        private static IEnumerator<Autodesk.Revit.DB.Element> GetElementIterator(Autodesk.Revit.DB.Document Doc)
        {
            var collections = new FilteredElementCollector(Doc);
            var collection = new FilteredElementCollector(Doc);

            collections.WhereElementIsElementType();
            collection.WhereElementIsNotElementType();

            collection.UnionWith(collections);

            return collection.ToElements().GetEnumerator();
        }
        private Material GetLayerMaterial(CompoundStructureLayer Lyr)
        {
            return GetDocument().GetElement(Lyr.MaterialId) as Material;
        }
        private FamilySymbol GetDeckProfile(CompoundStructureLayer Lyr)
        {
            return GetDocument().GetElement(Lyr.DeckProfileId) as FamilySymbol;
        }
        /// <summary>
        /// A null element is never visible, and a null id set means no view filter, so every
        /// element passes. Otherwise the element passes when its own id is in the set, or when it
        /// has an analytical model that IsAnalyticalModelEnabled accepts and whose id is in the
        /// set.
        /// </summary>
        private bool IsVisible(Element El, SortedDictionary<long, bool> VisibleIds)
        {
            if (El == null)
                return false;
            if (VisibleIds == null)
                return true;
            if (VisibleIds.ContainsKey(Value(El.Id)))
                return true;
            var vAnMod = GetAnalyticalModel(El);
            if (IsAnalyticalModelEnabled(vAnMod) && VisibleIds.ContainsKey(Value(vAnMod.Id)))
                return true;
            return false;
        }
        public void ExportToLiraKmFile(string FileName, bool bVisibleOnly)
        {
            var doc = GetDocument();
            // Saved export options are read from extensible storage on the project information.
            // They fill vFeaOps, whose values go into the tail appended after the model.
            var vSchema = ExportToLiraForm.GetOrCreateDefParsEStorageSchema();
            var vEntity = GetDocument().ProjectInformation.GetEntity(vSchema);
            var vFeaOps = m_FeaOps;
            ExportToLiraForm.ReadSapfirOptions(vSchema, vEntity, ref vFeaOps);
            var vLoadCases = new List<LoadCase>();
            System.Collections.IEnumerator vElIter = GetElementIterator(doc);
            SortedDictionary<long, bool> vVisibleIds = null;
            // For a visible-only export, the ids of everything the active view's collector returns
            // form the filter used by IsVisible.
            if (bVisibleOnly)
            {
                vVisibleIds = new SortedDictionary<long, bool>();
                var collector = new FilteredElementCollector(doc, doc.ActiveView.Id);
                System.Collections.IEnumerator vElIterView = collector.GetEnumerator();
                vElIterView.Reset();
                while (vElIterView.MoveNext())
                {
                    Element vEl = (Element)vElIterView.Current;
                    vVisibleIds[Value(vEl.Id)] = true;
                }
            }
            // First pass: physical elements and grids. Load cases are gathered whatever the view
            // filter says.
            vElIter.Reset();
    {
        while (vElIter.MoveNext()) {
            Element vEl = (Element)vElIter.Current;
            try
            {
                if (vEl is Grid && IsVisible(vEl, vVisibleIds))
                    CreateAxis((Grid)vEl);
                else if (vEl is FamilyInstance && IsVisible(vEl, vVisibleIds))
                    CreateKmBeamsFI((FamilyInstance)vEl);
                else if (vEl is Floor && IsVisible(vEl, vVisibleIds))
                    CreateKmPlateF((Autodesk.Revit.DB.Floor)vEl);
                else if (vEl is Wall && IsVisible(vEl, vVisibleIds))
                    CreateKmPlateW((Wall)vEl);
                else if (vEl is LoadCase)
                    vLoadCases.Add((LoadCase)vEl);
            }
            catch (Exception ex)
            {
                // The failing element is filed under its exception so the error can later be shown
                // on the model; the loop goes on with the next element.
                m_Errors[ex].AddLast(vEl);
            }
        }
}
            {
        // Second pass runs after all physical elements have been handled and covers standalone
        // analytical members and panels.
        vElIter.Reset();
        while (vElIter.MoveNext()) {
            Element vEl = (Element)vElIter.Current;
            try
            {
                if (vEl is AnalyticalMember && IsVisible(vEl, vVisibleIds))
                    CreateKmBeamsAM((AnalyticalMember)vEl);
                else if (vEl is AnalyticalPanel && IsVisible(vEl, vVisibleIds))
                    CreateKmPlateAP((AnalyticalPanel)vEl);
            }
            catch (Exception ex)
            {
                m_Errors[ex].AddLast(vEl);
            }
        }
}

            // Load cases are ordered by LoadCaseComparer and created before the third pass, so
            // loads are only created after CreateKmLoadCases has run.
            vLoadCases.Sort(new LoadCaseComparer());
            CreateKmLoadCases(vLoadCases);

            {
        vElIter.Reset();
        while (vElIter.MoveNext()) {
            Element vEl = (Element)vElIter.Current;
            try
            {
                if (vEl is LoadBase && IsVisible(vEl, vVisibleIds))
                    CreateKmLoads((LoadBase)vEl);
                else if (vEl is BoundaryConditions && IsVisible(vEl, vVisibleIds))
                    CreateKmFixities((BoundaryConditions)vEl);
            }
            catch (Exception ex)
            {
                m_Errors[ex].AddLast(vEl);
            }
        }
}
            
            // The finders are closed before the writers produce their files.
            m_SrtFinder.CloseFiles();
            m_SrtFinder2.CloseFiles();
            {
        // Each writer sorts its data, then writes to the file named by its key; the dictionary is
        // emptied afterwards so writers do not carry over to a later export.
        foreach (KeyValuePair<string, SrtWriter> vKVPr in m_Writers) {
            vKVPr.Value.SortByWt();
            vKVPr.Value.WriteFile(vKVPr.Key);
        }
}
            m_Writers.Clear();
            {
        // Sections that carry stored section data get it applied before the model is written.
        foreach (KmBeamSection v in m_BeamsSecs.Values) {
            if (v.strSrtSecData != null)
                ((KM.KmSNiPBeamSection)v.Sec).SetSectionData(v.strSrtSecData);
        }
}
            m_KmModel.WriteToFile(FileName);
            string vTriangOptions = "", vBarDivStep = "";
            if (vEntity != null && vEntity.IsValid())
            {
                vBarDivStep = vEntity.Get<string>(vSchema.GetField("BarDivStep"));
                vTriangOptions = vEntity.Get<string>(vSchema.GetField("TriOpts"));
            }
            // The settings tail is written only when at least one of the two stored option strings
            // is non-empty.
            if (vBarDivStep != null && vBarDivStep != "" || vTriangOptions != null && vTriangOptions != "")
            {
                TriOpts vOpts = new TriOpts();
                vOpts.SetBarDivStepStr(vBarDivStep);
                vOpts.SetTriOptsStr(vTriangOptions);
                // Append mode places the tail straight after the model bytes just written. A
                // reader must take the fields in exactly this order and with these binary sizes:
                // enums as int, bools as one byte, and the closing string length-prefixed by
                // BinaryWriter.
                var vFs = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.None);
                var vBw = new BinaryWriter(vFs);
                vBw.Write(vOpts.fBarDivStep);
                vBw.Write((int)(vOpts.eTriMethod));
                vBw.Write(vOpts.fTriStep);
                vBw.Write(vOpts.bAddNewPts);
                vBw.Write(vOpts.bMakeTriangles);
                vBw.Write(vOpts.fTriAngle);
                vBw.Write(vFeaOps.fEpsIsc);
                vBw.Write(vFeaOps.fEpsAng);
                vBw.Write(vFeaOps.fStepAppr);
                vBw.Write(vFeaOps.fEpsCoinc);
                vBw.Write(vFeaOps.fEpsUnion);
                vBw.Write((int)(vFeaOps.eIscMethod));
                vBw.Write(vFeaOps.fDLenthenBar);
                vBw.Write(vFeaOps.fArbAng);
                vBw.Write(vFeaOps.bArbAxes);
                vBw.Write(vFeaOps.bArbBars);
                vBw.Write((int)(vFeaOps.eIscParlBars));
                vBw.Write(vFeaOps.fIscBarR);
                vBw.Write(vFeaOps.fLoadDiscr);
                vBw.Write(vFeaOps.fLoadR);
                vBw.Write(vFeaOps.fLoadRm);
                vBw.Write(vFeaOps.fLoadL);
                vBw.Write(vFeaOps.iRcNorms);
                vBw.Write("Default Triangulation settings\0\0");
                vBw.Close();
                vFs.Close();
            }
        }
        /// <summary>
        /// Exports IFC inside a transaction that is always rolled back, so any change the export
        /// makes to the document is discarded.
        /// </summary>
        private void ExportToIfcFile(string FileName, bool bExportonlyVisible)
        {
            var doc = GetDocument();
            var transaction = new Autodesk.Revit.DB.Transaction(doc, "Dummy");
            transaction.Start();
            string vDir = "";
            string vFile = FileName;
            // Splits the path at the last backslash. With no backslash the folder stays empty and
            // the whole name is used as the file.
            for (int i = FileName.Length - 1; i >= 0; i += -1)
            {
                if (FileName[i] == '\\')
                {
                    vDir = FileName.Substring(0, i);
                    vFile = FileName.Substring(i + 1);
                    break;
                }
            }
            IFCExportOptions vIfOps = null;
            // Null options leave the export to its defaults; the view filter is set only for
            // visible-only exports.
            if (bExportonlyVisible)
            {
                vIfOps = new IFCExportOptions();
                vIfOps.FilterViewId = doc.ActiveView.Id;
            }

            doc.Export(vDir, vFile, vIfOps);
            transaction.RollBack();
        }
        /// <summary>
        /// Opens the km file in the viewer. An existing named mutex, named by the upper-cased
        /// registry product, means an instance is already running, and the file is then handed to
        /// the shell by document class. Otherwise the executable from the base folder is started
        /// directly, and the shell route is the fallback when that start fails.
        /// </summary>
        private void OpenInVisor(string FileName)
        {
            if (!File.Exists(FileName))
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorNoLiraKmFile, FileName);
            Mutex vM = null;
            try
            {
                vM = Mutex.OpenExisting(Utility.GetLiraRegistryProduct().ToUpper());
            }
            catch
            {
            }
            Process vPrs = null;
            if (vM == null)
            {
                ProcessStartInfo vInfo = new ProcessStartInfo();
                vInfo.FileName = Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Base) + "\\LiraFEM.exe";
                vInfo.WindowStyle = ProcessWindowStyle.Normal;
                vInfo.Arguments = FileName;
                // A path containing spaces is quoted so it reaches the program as one argument.
                if (FileName.IndexOf(' ') > -1)
                    vInfo.Arguments = "\"" + vInfo.Arguments + "\"";
                vInfo.UseShellExecute = false;
                try
                { vPrs = Process.Start(vInfo); }
                catch
                {
                }
            }
            if (vM != null || vPrs == null)
            {
                var vIfo = new Utility.ShellExecuteInfo();
                vIfo.Size = Marshal.SizeOf(vIfo);
                vIfo.Mask = 0x1U; // SEE_MASK_CLASSNAME
                vIfo.Verb = "open";
                vIfo.File = FileName;
                vIfo.Show = 1; // SW_SHOWNORMAL
                vIfo.Class = "LiraFEM.Document";
                var vRes = Utility.ShellExecuteEx(ref vIfo);
                // A zero return from ShellExecuteEx means the file could not be opened by either
                // route.
                if (vRes == 0)
                {
                    throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpenVisor, null);
                }
            }
        }
        /// <summary>
        /// Starts the application, then imports according to which files exist. With both, a new
        /// document imports the IFC and km pair; with one, that file is imported, the km file
        /// taking precedence; with none, an exception is thrown. An empty IFC name counts as
        /// missing.
        /// </summary>
        private void OpenInSapfir(string LiraKmFileName, string IfcFileName)
        {
            var vSapfirApp = new SapfirApplication(true);
            vSapfirApp.RunApp();
            var vIfc = File.Exists(IfcFileName);
            var vLira = File.Exists(LiraKmFileName);
            if (vIfc && vLira)
            {
                vSapfirApp.NewDocument().ImportRevitModel(IfcFileName, LiraKmFileName);
            }
            else if (vIfc | vLira)
            {
                vSapfirApp.ImportFile(vLira ? LiraKmFileName : IfcFileName);
            }
            else
            {
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorOpen0Files, null);
            }
        }
        private void ExportToS2LFile(string FileName, bool bDoIntersect, bool bDoMesh, bool bVisibleOnly)
        {
            var vKmTname = Path.GetTempFileName();
            ExportToLiraKmFile(vKmTname, bVisibleOnly);
            var vFi = new FileInfo(vKmTname);
            // An empty temporary model means nothing was exported, so the method returns without
            // starting anything.
            if (vFi.Length < 1)
                return;
            var vIproTname = Path.GetTempFileName();
            // A Unicode key-value file tells the importer where the model is and whether to
            // intersect and mesh, and names the output file. It is passed in the km file slot with
            // no IFC, so OpenInSapfir imports this one file.
            var vLines = new[] { "[KmImport]", "ModelFile = " + vKmTname, "Mode = PassModelFromRevit", "DoIntersect = " + (bDoIntersect ? 1 : 0), "DoMesh = " + (bDoMesh ? 1 : 0), "S2LFileName = " + FileName, "RcNorms = 7" };
            File.WriteAllLines(vIproTname, vLines, Encoding.Unicode);
            OpenInSapfir(vIproTname, "");
        }
        /// <summary>
        /// Returns the section roll angle of a member about its axis from Beg to End, or 0 when an
        /// input is null or the element has no analytical member or transform. Both transform
        /// variables hold the same transform, so the normalized sum is simply its Y basis
        /// direction. That direction is expressed in a frame built from Beg and End, and its local
        /// (y, z) is measured against (1, 0). Example: a local (0, 1) gives an angle of a right
        /// angle in size; a flipped facing negates the vector to (0, -1) and sets bReverse.
        /// </summary>
        private double FindSectionRotation(RevitFamilyReference Inst, XYZ Beg, XYZ End, ref bool bReverse)
        {
            if (Inst.El == null || Beg == null || End == null)
                return 0d;
            var vM = GetAnalyticalModel(Inst.El) as AnalyticalMember;
            if (vM == null)
                return 0d;
            var vTransformIns = default(Transform);
            var vTransform = default(Transform);
            vTransformIns = vTransform = vM.GetTransform();
            if (vTransformIns == null || vTransform == null)
                return 0d;
            var vBeg = (KM.Point3D)(MathD.Point3D)Beg;
            var vEnd = (KM.Point3D)(MathD.Point3D)End;
            var vCrdSys = (IKmUcs)(KmCreator.New("Km.KmUcs") as KM.KmUcs);
            vCrdSys.SetFromPoints(ref vBeg, ref vEnd, 0d);
            var vVecBsY = (KM.Vector3D)(((MathD.Vector3D)vTransformIns.BasisY + (MathD.Vector3D)vTransform.BasisY).Norm());
            vVecBsY = vCrdSys.TransformVector(ref vVecBsY, null);
            var vVec1_ = new MathD.Vector2D(1d, 0d);
            var vVec2_ = new MathD.Vector2D(vVecBsY.y, vVecBsY.z);
            if (Inst.FacingFlipped)
                vVec2_ = -vVec2_;
            var vRet = MathD.Vector2D.Angle(vVec1_, vVec2_);
            bReverse = Inst.FacingFlipped;
            return vRet;
        }
        /// <summary>
        /// Chooses the framing or column section table by the symbol's category. Any other category
        /// returns false and leaves Dat unchanged.
        /// </summary>
        private bool CreateCompatibleToRevitCrossSection(RevitFamilyReference Inst, ref SecData Dat)
        {
            if (Value(Inst.Symbol.Category.Id) == -2001320L) // BuiltInCategory.OST_StructuralFraming
                return CreateCompatibleToRevitCrossSection(Inst, m_Ops.FrmSecs, ref Dat);
            if (Value(Inst.Symbol.Category.Id) == -2001330L) // BuiltInCategory.OST_StructuralColumns
                return CreateCompatibleToRevitCrossSection(Inst, m_Ops.ColSecs, ref Dat);
            return false;
        }
    }
}
