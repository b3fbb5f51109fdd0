/*
 * Converts Revit analytical geometry and loads into the KM model for the Lira-SAPR export. It
 * triangulates analytical surfaces into facets and passes them to m_BrepGuesser, which recovers
 * plate contours and coordinate systems. It also turns Revit load cases, point loads and line
 * loads into KM load cases and loads. For curved surfaces it first tries to take a panel whole
 * when every face is vertical. Otherwise it tessellates each solid, raising the detail level until
 * the mean edge length is below 1.25 times a required step, and links loads to the KM beams or
 * plates created for their hosts.
 */
namespace RalriZo
{
    using System;
    using System.Xml.Linq;
    using System.Collections.Generic;
    using System.Reflection;
    using System.Windows.Forms;
    using Autodesk.Revit.UI;
    using Autodesk.Revit.Attributes;
    using Autodesk.Revit.DB;
    using Autodesk.Revit.DB.ExtensibleStorage;
    using Autodesk.Revit.DB.Structure;

    using KM = global::KM;
    using MathD = global::MathD;

    // Экспорт модели в формате Лира-САПР.
    public partial class ExportToLira : IExternalCommand
    {
        ////-----------------------
        //// Triangles approximation

        private void AddMeshToFacets(Mesh Mesh, List<KM.KmBrepFacet> Dst, Int16 iSolid, Int16 iFace)
        {
            // Each mesh triangle becomes one facet carrying the given solid and face numbers, with
            // its three vertices scaled by ParamRvt.FtToMm; facets are appended to Dst, so the
            // caller's list accumulates across calls.
            for (int ip = 0, np = Mesh.NumTriangles; ip < np; ip++)
            {
                MeshTriangle triangle = Mesh.get_Triangle(ip);
                KM.KmBrepFacet facet = new KM.KmBrepFacet();
                facet.SolidNo = iSolid;
                facet.FaceNo = iFace;
                facet.Vertex = new KM.Point3D[3];
                facet.Vertex[0] = (KM.Point3D)((MathD.Point3D)triangle.get_Vertex(0) * ParamRvt.FtToMm);
                facet.Vertex[1] = (KM.Point3D)((MathD.Point3D)triangle.get_Vertex(1) * ParamRvt.FtToMm);
                facet.Vertex[2] = (KM.Point3D)((MathD.Point3D)triangle.get_Vertex(2) * ParamRvt.FtToMm);
                Dst.Add(facet);
            }
        }

        /// <summary>
        /// A mesh counts as vertical when the normal of every triangle, taken from its two edges at
        /// vertex 0, passes IsHorizontal with tolerance 0.035. The first failing triangle returns
        /// false; a mesh with no triangles returns true.
        /// </summary>
        private bool IsMeshVertical(Mesh Mesh)
        {
            for (int ip = 0, np = Mesh.NumTriangles; ip < np; ip++)
            {
                MeshTriangle triangle = Mesh.get_Triangle(ip);
                MathD.Point3D P0 = (MathD.Point3D)triangle.get_Vertex(0);
                MathD.Point3D P1 = (MathD.Point3D)triangle.get_Vertex(1);
                MathD.Point3D P2 = (MathD.Point3D)triangle.get_Vertex(2);
                MathD.Vector3D N = (P1 - P0) * (P2 - P0);
                if (!N.IsHorizontal(0.035)) { return false; }
            }
            return true;
        }

        /// <summary>
        /// Returns facets only when every face of every solid in the panel's geometry is vertical.
        /// Any non-vertical face discards everything and returns null. A null panel or missing
        /// geometry also gives null, and the caller then falls back to step-based tessellation.
        /// </summary>
        private List<KM.KmBrepFacet> FindVerticalTriangles(AnalyticalPanel AnModSurf)
        {
            if (AnModSurf == null)
            {
                return null;
            }

            // Fine detail level and computed references are set before reading geometry so that
            // Face.Triangulate can be used on the returned faces.
            Autodesk.Revit.DB.Options opts = new Autodesk.Revit.DB.Options();
            opts.DetailLevel = ViewDetailLevel.Fine;
            opts.ComputeReferences = true;     // для Face.Triangulate
            GeometryElement geom = AnModSurf.get_Geometry(opts);
            if (geom == null)
            {
                return null;
            }

            // iFace is not reset per solid, so face numbers keep counting across all solids of the
            // element.
            Int16 iSolid = 0;
            Int16 iFace = 0;
            List<KM.KmBrepFacet> ResFacets = new List<KM.KmBrepFacet>();

            foreach (GeometryObject geomObj in geom)
            {
                Solid solid = geomObj as Solid;
                if (solid == null)
                {
                    continue;
                }

                foreach (Face f in solid.Faces)
                {
                    // Triangulate is called with 1.0, the finest level of detail accepted by
                    // Face.Triangulate.
                    Mesh mesh = f.Triangulate(1.0);
                    if (IsMeshVertical(mesh))
                    {
                        AddMeshToFacets(mesh, ResFacets, iSolid, iFace);
                        // The mesh is disposed after its triangles are copied into facets, since
                        // the facets hold only converted points.
                        mesh.Dispose();
                    }
                    else
                    {
                        mesh.Dispose();
                        // A single non-vertical face makes the whole element unsuitable for the
                        // vertical path, so partial results are dropped.
                        ResFacets.Clear();
                        return null;
                    }

                    ++iFace;
                }

                ++iSolid;
            }

            return ResFacets;
        }

        /// <summary>
        /// The step is the text before the first 'Q', 'T', 't' or '-', parsed as a double. For
        /// example, "0.3Q30" splits into "0.3" and "30" and gives 0.3. Null or empty text keeps the
        /// default 0.5. An unparsable first piece such as "" (text starting with 'Q') makes
        /// Double.TryParse set res to 0, which callers treat as "no step".
        /// </summary>
        private double FindStepFromTriOps(string strTriOpt)
        {
            double res = 0.5;
            if (strTriOpt != null && strTriOpt != "")
            {
                string[] arr = strTriOpt.Split(new char[] { 'Q', 'T', 't', '-' });
                if (arr != null && arr.Length > 0)
                {
                    // TryParse uses the current culture, so the decimal separator in the stored
                    // text must match it.
                    Double.TryParse(arr[0], out res);
                }
            }

            return res;
        }

        /// <summary>
        /// The step comes from two places in order of priority. The element's own
        /// triangulation-options parameter is used if it yields a positive step. Otherwise the
        /// TriOpts field stored on ProjectInformation under the default-parameters schema is used.
        /// If both give nothing positive, 0.5 is returned. The result is in the same units as
        /// FindAverageTriangStep, i.e. model length scaled by ParamRvt.FtToMm and divided by 1000.
        /// </summary>
        private double FindRequiredTriangulationStep(AnalyticalElement AnMod)
        {
            double fStep = 0.0;
            Autodesk.Revit.DB.Parameter prm = AnMod.get_Parameter(ExportToLiraForm.m_s_GuidOptTriOpts);

            if (prm != null)
            {
                // в параметрах элемента есть макс. шаг - возьмем его
                // он имеет более высокий приоритет, чем шаг для ИФК
                fStep = FindStepFromTriOps(prm.AsString());
                if (fStep > 0)
                {
                    return fStep;
                }
            }

            Schema sch = ExportToLiraForm.GetOrCreateDefParsEStorageSchema();
            Entity ent = GetDocument().ProjectInformation.GetEntity(sch);
            string TriOpts = "";
            // Reading the field can throw if the entity or field is absent; the exception is
            // swallowed and TriOpts stays empty, which leads to the 0.5 fallback below.
            try
            {
                TriOpts = ent.Get<string>(sch.GetField("TriOpts"));
            }
            catch
            {
                // это не должно случиться, т.к. значения должны по умолчанию создаваться
                // при запуске плагина
            }

            fStep = FindStepFromTriOps(TriOpts);
            if (fStep <= 0)
            {
                // не смогли вытянуть из schema строку макс. размера (шага)
                // тогда - эмпирически подобранный размер треугольника
                fStep = 0.5;
            }

            return fStep;
        }

        /// <summary>
        /// Returns the mean edge length over all triangles of all shell components, after scaling
        /// points by ParamRvt.FtToMm and dividing by 1000. Edges shared by two triangles are
        /// counted once per triangle. For example, a single triangle with edges 300, 400 and 500
        /// gives 1200 / 3 = 400, then 0.4. A null tessellation or one with no triangles returns 0,
        /// which TriangulateWithRequiredStep treats as a failure.
        /// </summary>
        private double FindAverageTriangStep(TriangulatedSolidOrShell Trid)
        {
            if (Trid == null)
            {
                return 0.0;
            }

            double SteSum = 0.0;
            UInt32 NumOfTris = 0;
            for (int ic = 0; ic < Trid.ShellComponentCount; ++ic)
            {
                TriangulatedShellComponent comp = Trid.GetShellComponent(ic);

                for (int iTri = 0; iTri < comp.TriangleCount; ++iTri)
                {
                    TriangleInShellComponent tri = comp.GetTriangle(iTri);
                    MathD.Point3D P0 = (MathD.Point3D)comp.GetVertex(tri.VertexIndex0) * ParamRvt.FtToMm;
                    MathD.Point3D P1 = (MathD.Point3D)comp.GetVertex(tri.VertexIndex1) * ParamRvt.FtToMm;
                    MathD.Point3D P2 = (MathD.Point3D)comp.GetVertex(tri.VertexIndex2) * ParamRvt.FtToMm;
                    double s0 = (P1 - P0).Len();
                    double s1 = (P2 - P0).Len();
                    double s2 = (P2 - P1).Len();
                    SteSum += s0 + s1 + s2;
                    ++NumOfTris;
                }
            }

            if (NumOfTris != 0)
            {
                SteSum /= NumOfTris * 3.0;
            }

            return SteSum / 1000.0;
        }

        /// <summary>
        /// Copies every triangle of every shell component into Dst as a facet. iFace is incremented
        /// once per shell component, so each component gets its own face number. Because iFace is
        /// passed by value, numbering restarts at the caller's value for every solid.
        /// </summary>
        private void AddTrisToFacets(TriangulatedSolidOrShell Trid, List<KM.KmBrepFacet> Dst, Int16 iSolid, Int16 iFace)
        {
            for (int ic = 0; ic < Trid.ShellComponentCount; ++ic)
            {
                TriangulatedShellComponent comp = Trid.GetShellComponent(ic);

                for (int iTri = 0; iTri < comp.TriangleCount; ++iTri)
                {
                    KM.KmBrepFacet facet = new KM.KmBrepFacet();
                    facet.Vertex = new KM.Point3D[3];
                    facet.SolidNo = iSolid;
                    facet.FaceNo = iFace;
                    TriangleInShellComponent tri = comp.GetTriangle(iTri);
                    facet.Vertex[0] = (KM.Point3D)((MathD.Point3D)comp.GetVertex(tri.VertexIndex0) * ParamRvt.FtToMm);
                    facet.Vertex[1] = (KM.Point3D)((MathD.Point3D)comp.GetVertex(tri.VertexIndex1) * ParamRvt.FtToMm);
                    facet.Vertex[2] = (KM.Point3D)((MathD.Point3D)comp.GetVertex(tri.VertexIndex2) * ParamRvt.FtToMm);
                    Dst.Add(facet);
                }

                ++iFace;
            }
        }

        /// <summary>
        /// Searches for the coarsest acceptable tessellation. LevelOfDetail starts at 0.1 and rises
        /// by 0.1 up to 1.0. At each level MinAngleInTriangle starts at 1.0 and is halved after
        /// each attempt, for up to 10 attempts, until TessellateSolidOrShell succeeds. The result
        /// is accepted when its mean edge length is nonzero and under 1.25 times the required step:
        /// a required 0.5 accepts anything below 0.625. If no level qualifies, null is returned.
        /// </summary>
        private TriangulatedSolidOrShell TriangulateWithRequiredStep(Solid Solid, double fRequiredStep)
        {
            SolidOrShellTessellationControls opts = new SolidOrShellTessellationControls();
            opts.LevelOfDetail = 0.1;
            while (opts.LevelOfDetail <= 1.0)
            {
                opts.MinAngleInTriangle = 1.0;
                TriangulatedSolidOrShell trid = null;
                // Tessellation failures are caught and retried with a smaller minimum angle; if
                // all 10 attempts fail, trid stays null and the average step of 0 rejects this
                // level.
                for (int i = 0; i < 10 && trid == null; ++i)
                {
                    try
                    {
                        trid = SolidUtils.TessellateSolidOrShell(Solid, opts);
                    }
                    catch
                    {
                    }

                    opts.MinAngleInTriangle /= 2.0;
                }

                double fAverageStep = FindAverageTriangStep(trid);
                if (fAverageStep != 0 && fAverageStep < fRequiredStep * 1.25)
                {
                    return trid;
                }

                opts.LevelOfDetail += 0.1;
            }

            return null;
        }

        /// <summary>
        /// Tessellates each solid of the element's fine geometry using the step from
        /// FindRequiredTriangulationStep. Solids with no acceptable tessellation contribute
        /// nothing, but their solid number is still consumed, so numbers stay aligned with the
        /// geometry order. Returns an empty list when there are no usable solids, and null only
        /// when the element has no geometry.
        /// </summary>
        private List<KM.KmBrepFacet> FindTriangStepSizeTriangles(AnalyticalElement AnMod)
        {
            Autodesk.Revit.DB.Options opts = new Autodesk.Revit.DB.Options();
            opts.DetailLevel = ViewDetailLevel.Fine;
            opts.ComputeReferences = true;     // для Face.Triangulate
            GeometryElement geom = AnMod.get_Geometry(opts);
            if (geom == null)
            {
                return null;
            }

            double fRequiredStep = FindRequiredTriangulationStep(AnMod);

            Int16 iSolid = 0;
            Int16 iFace = 0;
            List<KM.KmBrepFacet> ResFacets = new List<KM.KmBrepFacet>();

            foreach (GeometryObject geomObj in geom)
            {
                Solid solid = geomObj as Solid;
                if (solid == null)
                {
                    continue;
                }

                TriangulatedSolidOrShell trid = TriangulateWithRequiredStep(solid, fRequiredStep);
                if (trid != null)
                {
                    AddTrisToFacets(trid, ResFacets, iSolid, iFace);
                }

                ++iSolid;
            }

            return ResFacets;
        }

        /// <summary>
        /// Builds plate contours for a possibly curved analytical element. The vertical-face path
        /// is tried first with bIsVertical = -1. If the element is not a panel or not fully
        /// vertical, step-based tessellation is used with bIsVertical = 0. The facets and
        /// parameters go to m_BrepGuesser.GuessPlatesFromSurf. On success, each returned plate
        /// yields one contour array in the result, and its Ucs is appended to Ucss in the same
        /// order, so entries added to Ucss by this call pair with the result's entries by position.
        /// On failure, null is returned and Ucss is untouched.
        /// </summary>
        private LinkedList<KM.KmContour[]> FindCurvedConts(AnalyticalElement AnMod0, List<KM.KmUcs> Ucss, double fThickness)
        {
            KM.KmGuessPlatesFromSurfParams GuessPrms = new KM.KmGuessPlatesFromSurfParams();
            List<KM.KmBrepFacet> Facets = FindVerticalTriangles(AnMod0 as AnalyticalPanel);
            GuessPrms.bIsVertical = -1;
            if (Facets == null || Facets.Count == 0)
            {
                Facets = FindTriangStepSizeTriangles(AnMod0);
                GuessPrms.bIsVertical = 0;
            }

            if (Facets == null)
            {
                return null;
            }

            GuessPrms.fThickness = fThickness;
            // The guesser gets the step multiplied by 1000, undoing the division by 1000 made in
            // FindAverageTriangStep.
            GuessPrms.fStep = FindRequiredTriangulationStep(AnMod0) * 1000.0;
            Array vs = Facets.ToArray();

            LinkedList<KM.KmContour[]> Res = null;
            // Out starts as a one-element array only as a placeholder; it is passed by ref, and
            // the guesser's output is read from whatever array it holds afterwards.
            Array Out = new KM.KmPlateData[1];
            if (m_BrepGuesser.GuessPlatesFromSurf(ref vs, ref GuessPrms, ref Out))
            {
                Res = new LinkedList<KM.KmContour[]>();
                foreach (KM.KmPlateData d in Out)
                {
                    KM.KmContour[] Conts = new KM.KmContour[d.Conts.Length];
                    int ic = 0;
                    foreach (KM.KmContour cont in d.Conts)
                    {
                        Conts[ic] = cont;
                        ++ic;
                    }

                    Res.AddLast(Conts);
                    Ucss.Add(d.Ucs);
                }
            }

            return Res;
        }

        // создать КМ-нагружения для расчетных.
        private void CreateKmLoadCases(List<LoadCase> LCases)
        {
            // Each Revit load case becomes a KM load case with the case name, the name of its load
            // nature (empty if none), and a short code. The code is built from the letters of the
            // name only. For example, "LC 1 Dead" gives "LCDead", while "12" has no letters and
            // gets "DL". Char.IsLetter also accepts non-Latin letters. The pair is stored in
            // m_LCases; a case seen twice overwrites its earlier entry.
            foreach (LoadCase c in LCases)
            {
                string name = c.Name;
                string kind = "";
                LoadNature naturaload = null;
                ElementId lcid = ParamRvt.GetParamId(c, BuiltInParameter.LOAD_CASE_NATURE);
                naturaload = GetDocument().GetElement(lcid) as LoadNature;
                if (naturaload != null)
                {
                    kind = naturaload.Name;
                }

                string n = "";
                foreach (char chr in c.Name)
                {
                    if (Char.IsLetter(chr))
                    {
                        n += chr;
                    }
                }

                if (n == "")
                {
                    n = "DL";
                }

                KM.KmLoadCase newLc = m_KmModel.LoadCases.Add(name, kind, n);
                m_LCases[c] = newLc;
            }
        }

        private Document GetDocument()
        {
            // The active document is fetched once from m_CmdData and cached in m_Doc; later calls
            // reuse it even if the active document changes.
            if (m_Doc == null)
            {
                m_Doc = m_CmdData.Application.ActiveUIDocument.Document;
            }

            return m_Doc;
        }

        /// <summary>
        /// Returns a KM coordinate system matching the sketch plane with the given id. The origin
        /// is scaled by ParamRvt.FtToMm and the X and Y axes are copied unscaled. Returns null if
        /// the id is not a SketchPlane or it has no plane.
        /// </summary>
        private KM.KmUcs CalcWorkPlaneUcs(ElementId Id)
        {
            KM.KmUcs Res = null;
            SketchPlane Plane = GetDocument().GetElement(Id) as SketchPlane;
            if (Plane != null)
            {
                Plane P = Plane.GetPlane();
                if (P != null)
                {
                    MathD.Point3D PlaneOrigM = (MathD.Point3D)P.Origin;
                    MathD.Vector3D PlaneOXM = (MathD.Vector3D)P.XVec;
                    MathD.Vector3D PlaneOYM = (MathD.Vector3D)P.YVec;

                    KM.Point3D Pt = (KM.Point3D)(PlaneOrigM * ParamRvt.FtToMm);
                    KM.Vector3D VecOX = (KM.Vector3D)PlaneOXM;
                    KM.Vector3D VecOY = (KM.Vector3D)PlaneOYM;

                    Res = KmCreator.New("Km.KmUcs") as KM.KmUcs;
                    Res.set_Origin(ref Pt);
                    Res.set_XAxis(ref VecOX);
                    Res.set_YAxis(ref VecOY);
                }
            }

            return Res;
        }

        /// <summary>
        /// Re-expresses both direction vectors from the load's work-plane axes in the axes of a
        /// freshly created KmUcs, which is used elsewhere in this class as the world system. Both
        /// vectors are updated in place through ref.
        /// </summary>
        private void CalcWorkPlaneLoadToWcs(LoadBase Ld, ref KM.Vector3D ForceDir,
                                            ref KM.Vector3D MomentDir)
        {
            KM.KmUcs WpUcs = CalcWorkPlaneUcs(Ld.WorkPlaneId);
            KM.KmUcs Wa = KmCreator.New("Km.KmUcs") as KM.KmUcs;
            ForceDir = Wa.TransformVector(ref ForceDir, WpUcs);
            MomentDir = Wa.TransformVector(ref MomentDir, WpUcs);
        }

        /// <summary>
        /// Converts a line load's force and moment directions from the host's local axes to world
        /// axes. D's end points are scaled back by ParamRvt.FtToMm to query the host's local system
        /// at both ends. The two X bases and the two Y bases are summed to give one averaged frame
        /// along the segment. If either end has no local system, an error is recorded in m_Errors
        /// and D is left unchanged.
        /// </summary>
        private void CalcHostedLineLoadDirInWcs(LineLoad LnLd, ref KM.KmLoadLineData D, KM.KmBeam HostBeam)
        {
            MathD.Point3D Pt1M = (MathD.Point3D)D.Pos.Pt1;
            MathD.Point3D Pt2M = (MathD.Point3D)D.Pos.Pt2;

            Pt1M /= ParamRvt.FtToMm;
            Pt2M /= ParamRvt.FtToMm;
            Transform RvtUcs0 = null;
            Transform RvtUcs1 = null;
            Element HostEl = GetDocument().GetElement(LnLd.HostElementId);
            if (HostEl is AnalyticalMember)
            {
                AnalyticalMember HostSt = HostEl as AnalyticalMember;
                RvtUcs0 = FindRvtUcsAtPoint(HostSt, new XYZ(Pt1M.x, Pt1M.y, Pt1M.z));
                RvtUcs1 = FindRvtUcsAtPoint(HostSt, new XYZ(Pt2M.x, Pt2M.y, Pt2M.z));
            }
            else if (HostEl is AnalyticalPanel)
            {
                AnalyticalPanel HostSur = HostEl as AnalyticalPanel;
                RvtUcs0 = FindRvtUcsAtPoint(HostSur, new XYZ(Pt1M.x, Pt1M.y, Pt1M.z));
                RvtUcs1 = FindRvtUcsAtPoint(HostSur, new XYZ(Pt2M.x, Pt2M.y, Pt2M.z));
            }

            if (RvtUcs0 == null || RvtUcs1 == null)
            {
                m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kErrorConvLoadFromLcs, null)].AddLast(LnLd);
                return;
            }

            MathD.Vector3D VecX = (MathD.Vector3D)RvtUcs0.BasisX + (MathD.Vector3D)RvtUcs1.BasisX;
            MathD.Vector3D VecY = (MathD.Vector3D)RvtUcs0.BasisY + (MathD.Vector3D)RvtUcs1.BasisY;
            KM.Vector3D OxV = (KM.Vector3D)VecX;
            KM.Vector3D OyV = (KM.Vector3D)VecY;
            KM.KmUcs RvtUcs = KmCreator.New("Km.KmUcs") as KM.KmUcs;
            RvtUcs.set_XAxis(ref OxV);
            RvtUcs.set_YAxis(ref OyV);
            KM.KmUcs Tra = KmCreator.New("Km.KmUcs") as KM.KmUcs;
            D.ForceDir = Tra.TransformVector(ref D.ForceDir, RvtUcs);
            D.MomentDir = Tra.TransformVector(ref D.MomentDir, RvtUcs);

            // With a beam host, the Revit components decide how the converted direction is
            // snapped. Only X components (along the member) put it onto the beam axis. Only Y/Z
            // components make it perpendicular to the axis. When X and Y/Z components are mixed,
            // the averaged-frame result is kept. For non-uniform loads, components at both ends
            // are taken into account.
            if (HostBeam != null)
            {
                bool Fx = LnLd.ForceVector1.X != 0.0;
                bool Fy = LnLd.ForceVector1.Y != 0.0;
                bool Fz = LnLd.ForceVector1.Z != 0.0;
                bool Mx = LnLd.MomentVector1.X != 0.0;
                bool My = LnLd.MomentVector1.Y != 0.0;
                bool Mz = LnLd.MomentVector1.Z != 0.0;
                if (!LnLd.IsUniform)
                {
                    Fx |= LnLd.ForceVector2.X != 0.0;
                    Fy |= LnLd.ForceVector2.Y != 0.0;
                    Fz |= LnLd.ForceVector2.Z != 0.0;
                    Mx |= LnLd.MomentVector2.X != 0.0;
                    My |= LnLd.MomentVector2.Y != 0.0;
                    Mz |= LnLd.MomentVector2.Z != 0.0;
                }

                // Нагрузка на длину действует?
                if ((Fx || Mx) && !Fy && !Fz && !My && !Mz && !Fy && !Fz)    // да
                {
                    KM.KmUcs StUcs = KmCreator.New("Km.KmUcs") as KM.KmUcs;
                    KM.TransMatrix Mtx = HostBeam.get_Ucs();
                    StUcs.set_TransformationMatrix(ref Mtx);  // СК стержня
                    MathD.Vector3D StAxXM = (MathD.Vector3D)StUcs.get_XAxis();
                    StAxXM = StAxXM.Norm();
                    if (StAxXM.Len2() != 0.0)
                    {
                        MathD.Vector3D DirM = (MathD.Vector3D)D.ForceDir;
                        if (DirM.Len2() != 0.0)
                        {
                            // The converted direction is replaced by the unit beam axis, pointing
                            // the same way when it is within 90 degrees of the axis and the
                            // opposite way otherwise. The force magnitude stays in Force1/Force2.
                            double fAngle = Math.Abs(MathD.Vector3D.Angle(StAxXM, DirM));
                            DirM = fAngle < 90.0 ? StAxXM : -StAxXM;

                            // Fx направлено вдоль оси стержня.
                            D.ForceDir = (KM.Vector3D)DirM;
                        }

                        MathD.Vector3D MtDirM = (MathD.Vector3D)D.MomentDir;
                        if (MtDirM.Len2() != 0.0)
                        {
                            double fAngle = Math.Abs(MathD.Vector3D.Angle(StAxXM, MtDirM));
                            MtDirM = fAngle < 90.0 ? StAxXM : -StAxXM;

                            // Mx направлен вдоль оси стержня.
                            D.MomentDir = (KM.Vector3D)MtDirM;
                        }
                    }
                }
                else if (!Fx && !Mx && (Fy || My || Fz || Mz))
                {
                    KM.KmUcs StUcs = KmCreator.New("Km.KmUcs") as KM.KmUcs;
                    KM.TransMatrix Mtx = HostBeam.get_Ucs();
                    StUcs.set_TransformationMatrix(ref Mtx);  // СК стержня
                    MathD.Vector3D StAxXM = (MathD.Vector3D)StUcs.get_XAxis();
                    StAxXM = StAxXM.Norm();
                    if (StAxXM.Len2() != 0.0)
                    {
                        MathD.Vector3D DirM = (MathD.Vector3D)D.ForceDir;
                        // Combining the direction twice with the unit axis gives a vector
                        // perpendicular to the axis. The angle test below flips it when needed so
                        // that it points to the same side as the original direction. A zero
                        // result, i.e. a direction along the axis, leaves ForceDir as it was.
                        MathD.Vector3D ProDirOnStAxX = DirM * StAxXM * StAxXM;     // проекция, перпендик. оси стержня
                        if (ProDirOnStAxX.Len2() != 0.0)
                        {
                            // Спроецированная сила направлена в противоположную сторону?
                            bool bInversed = Math.Abs(MathD.Vector3D.Angle(DirM, ProDirOnStAxX)) > 90.0;
                            ProDirOnStAxX = bInversed ? -ProDirOnStAxX : ProDirOnStAxX;
                            D.ForceDir = (KM.Vector3D)ProDirOnStAxX;
                        }

                        MathD.Vector3D MoDirM = (MathD.Vector3D)D.MomentDir;
                        MathD.Vector3D ProDirOnStAxXOfMo = MoDirM * StAxXM * StAxXM;     // проекция, перпендик. оси стержня
                        if (ProDirOnStAxXOfMo.Len2() != 0.0)
                        {
                            // Спроецированный момент направлен в противоположную сторону?
                            bool bInversed = Math.Abs(MathD.Vector3D.Angle(MoDirM, ProDirOnStAxXOfMo)) > 90.0;
                            ProDirOnStAxXOfMo = bInversed ? -ProDirOnStAxXOfMo : ProDirOnStAxXOfMo;
                            D.MomentDir = (KM.Vector3D)ProDirOnStAxXOfMo;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Returns the Revit local coordinate system of a member or panel at the given point, or
        /// null for null input or any other element type.
        /// </summary>
        private Transform FindRvtUcsAtPoint(AnalyticalElement El, XYZ Pt)
        {
            Transform Tra = null;
            if (El != null)
            {
                if (El is AnalyticalMember)
                {
                    Tra = (El as AnalyticalMember).GetLocalCoordinateSystem(Pt);   // при ошибке получить не удалось
                }
                else if (El is AnalyticalPanel)
                {
                    Tra = (El as AnalyticalPanel).GetLocalCoordinateSystem(Pt)
;
                }
            }

            return Tra;
        }

        /// <summary>
        /// Wraps the host's Revit local system at Pt into a KmUcs: the origin is scaled by
        /// ParamRvt.FtToMm and the X and Y bases are copied. Returns null when the element is null
        /// or the transform or any of its parts is missing.
        /// </summary>
        private KM.KmUcs FindUcsAtPoint(AnalyticalElement El, XYZ Pt)
        {
            Autodesk.Revit.DB.Document Doc = GetDocument();
            KM.KmUcs Res = null;
            if (El != null)
            {
                Transform Tra = FindRvtUcsAtPoint(El, Pt);
                if (Tra != null && Tra.BasisX != null && Tra.BasisY != null && Tra.Origin != null)
                {
                    MathD.Vector3D VecOX = (MathD.Vector3D)Tra.BasisX;
                    MathD.Vector3D VecOY = (MathD.Vector3D)Tra.BasisY;
                    MathD.Point3D Origin = (MathD.Point3D)Tra.Origin;
                    Origin *= ParamRvt.FtToMm;        //переводим координаты из Revit ед. измерения в coding ед измерения.

                    KM.Point3D Pt1 = (KM.Point3D)Origin;
                    KM.Vector3D V1 = (KM.Vector3D)VecOX;
                    KM.Vector3D V2 = (KM.Vector3D)VecOY;
                    Res = KmCreator.New("Km.KmUcs") as KM.KmUcs;
                    Res.set_Origin(ref Pt1);
                    Res.set_XAxis(ref V1);
                    Res.set_YAxis(ref V2);
                }
            }

            return Res;
        }

        /// <summary>
        /// Adds one KM point load to KmLc. Work-plane loads take the sketch plane's axes with Lcs =
        /// 0. Host-local loads take the host's axes at the load point with Lcs = 1. Other
        /// orientations use no UCS. Force and moment are split into a unit direction and a
        /// magnitude scaled by fixed factors. The load is then linked to the first KM beam created
        /// for the host or, failing that, the first KM plate. A host with neither is recorded in
        /// m_Errors, while a load with no host is added unlinked.
        /// </summary>
        private void AddPointLoad(KM.KmLoadCase KmLc, PointLoad PtLd)
        {
            KM.KmUcs Ucs = null;
            Byte bLcs = 0;
            Element HostEl = null;
            HostEl = GetDocument().GetElement(PtLd.HostElementId);
            if (PtLd.OrientTo == LoadOrientTo.WorkPlane)
            {
                Ucs = CalcWorkPlaneUcs(PtLd.WorkPlaneId);
            }
            else if (PtLd.OrientTo == LoadOrientTo.HostLocalCoordinateSystem)
            {
                Ucs = FindUcsAtPoint(HostEl as AnalyticalElement, PtLd.Point);
                bLcs = 1;
            }

            KM.KmLoadPointData D = new KM.KmLoadPointData();
            D.Pos = (KM.Point3D)((MathD.Point3D)PtLd.Point * ParamRvt.FtToMm);
            D.ForceDir = (KM.Vector3D)((MathD.Vector3D)PtLd.ForceVector).Norm();
            D.Force = ((MathD.Vector3D)PtLd.ForceVector).Len() * 3.108106553724111e-005;
            D.MomentDir = (KM.Vector3D)((MathD.Vector3D)PtLd.MomentVector).Norm();
            D.Moment = ((MathD.Vector3D)PtLd.MomentVector).Len() * 9.473508775751091e-006;
            // The direction vectors are turned into world directions here, while their magnitudes
            // were already taken from the Revit vectors and are unaffected.
            if (Ucs != null)
            {
                // если есть UCS, нужно перевести векторы, по кот. задано нагружение, из Ucs'а в WCS.
                KM.KmUcs WorldUcs = KmCreator.New("Km.KmUcs") as KM.KmUcs;
                D.ForceDir = WorldUcs.TransformVector(ref D.ForceDir, Ucs);
                D.MomentDir = WorldUcs.TransformVector(ref D.MomentDir, Ucs);
            }

            D.Lcs = bLcs;
            KM.KmLoadPoint L = KmLc.Loads.AddPointLoad(ref D);
            if (HostEl != null)
            {
                List<KM.KmBeam> KmBeams = null;
                List<KM.KmPlate> KmPlates = null;
                // Beams are checked before plates, so a host that produced both is linked to its
                // beam part.
                if (m_CreatedBeams.TryGetValue(HostEl, out KmBeams) && KmBeams.Count > 0)
                {
                    L.HostPart = KmBeams[0].Part;
                    return;
                }

                if (m_CreatedPlates.TryGetValue(HostEl, out KmPlates) && KmPlates.Count > 0)
                {
                    L.HostPart = KmPlates[0].Part;
                    return;
                }

                m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(PtLd);
            }
        }

        private Element GetLoadHost(LoadBase Ld)
        {
            return Ld.HostElement;
        }

        /// <summary>
        /// Adds a line load along LnLdLines, with F1/M1 at the start and F2/M2 at the end. It
        /// returns early, adding nothing, when all four vectors have a squared length of zero
        /// (tolerance 1E-5), or when there are no lines and no hosts. Each vector is split into a
        /// magnitude and one shared direction. Values are converted with the Rvt2Km factors and
        /// interpolated linearly by length along the lines. The loads are emitted either per line
        /// segment or per host beam.
        /// </summary>
        private bool AddLineLoads(MathD.Vector3D F1, MathD.Vector3D F2, MathD.Vector3D M1, MathD.Vector3D M2,
            MathD.Line3D[] LnLdLines, List<KM.IKmLinkedObj> HostEls, bool bProjected, KM.KmLoadCase KmLc, LineLoad LnLd)
        {
            double fLenF1 = F1.Len2();
            double fLenF2 = F2.Len2();
            double fLenM1 = M1.Len2();
            double fLenM2 = M2.Len2();
            if (MathD.MatD.Eq(fLenF1, 0.0, 1E-5) && MathD.MatD.Eq(fLenF2, 0.0, 1E-5)
                && MathD.MatD.Eq(fLenM1, 0.0, 1E-5) && MathD.MatD.Eq(fLenM2, 0.0, 1E-5))
            {
                return true;
            }

            if (LnLdLines.Length < 1 && HostEls.Count == 0)
            {
                return true;
            }

            bool bRet = true;
            KM.KmLoadLineData D = new KM.KmLoadLineData();
            if (LnLd.OrientTo == LoadOrientTo.Project && bProjected)
            {
                D.IsProjective = -1;
            }

            // The start force sets the direction; a nonzero end force is negated when its unit
            // direction differs from the start's. For example, F1 = (0,0,-2) and F2 = (0,0,3) give
            // Force1 = 2, Force2 = -3 with direction (0,0,-1). If only F2 is nonzero, Force1 keeps
            // its initial value and F2 sets the direction.
            if (!MathD.MatD.Eq(fLenF1, 0.0, 1E-5))
            {
                D.Force1 = F1.Len();
                D.ForceDir = (KM.Vector3D)(F1 = F1.Norm());
                if (!MathD.MatD.Eq(fLenF2, 0.0, 1E-5))
                {
                    D.Force2 = F2.Len();
                    F2 = F2.Norm();
                    if (F1 != F2)   // встречно
                    {
                        D.Force2 = -D.Force2;
                    }
                }
            }
            else if (!MathD.MatD.Eq(fLenF2, 0.0, 1E-5))
            {
                D.Force2 = F2.Len();
                D.ForceDir = (KM.Vector3D)(F2 = F2.Norm());
            }

            if (!MathD.MatD.Eq(fLenM1, 0.0, 1E-5))
            {
                D.Moment1 = M1.Len();
                D.MomentDir = (KM.Vector3D)(M1 = M1.Norm());
                if (!MathD.MatD.Eq(fLenM2, 0.0, 1E-5))
                {
                    D.Moment2 = M2.Len();
                    M2 = M2.Norm();
                    // The comparison is exact on normalised vectors, so any direction difference,
                    // not only an opposite one, negates the end moment.
                    if (M1 != M2)   // встречно
                    {
                        D.Moment2 = -D.Moment2;
                    }
                }
            }
            else if (!MathD.MatD.Eq(fLenM2, 0.0, 1E-5))
            {
                D.Moment2 = M2.Len();
                D.MomentDir = (KM.Vector3D)(M2 = M2.Norm());
            }

            bool bUnif = D.Force1 == D.Force2 && D.Moment1 == D.Moment2;

            // переводим в ед. измерения LIRA
            D.Force1 *= Rvt2Km.tf_m;
            D.Force2 *= Rvt2Km.tf_m;
            D.Moment1 *= Rvt2Km.tfm_m;
            D.Moment2 *= Rvt2Km.tfm_m;
            D.Lcs = 0;
            if (LnLd.OrientTo == LoadOrientTo.HostLocalCoordinateSystem)
            {
                D.Lcs = 1;
            }

            double fLen = 0.0;
            double fLenSum = 0.0;

            // fLenSum is the total length of all segments and is the denominator for the
            // per-length change of force and moment below.
            for (int i = 0; i < LnLdLines.Length; ++i)
            {
                fLenSum += LnLdLines[i].Len();      // длина нагружения
            }

            string HostPart = null;
            bool bHostPlate = false;

            // The host part and the plate flag are taken from the first host element only, and all
            // generated loads share that part.
            if (HostEls != null && HostEls.Count != 0)
            {
                D.IsHosted = 1;
                if (HostEls[0] is KM.KmBeam)
                {
                    HostPart = (HostEls[0] as KM.KmBeam).Part;
                    bHostPlate = false;
                }
                else if (HostEls[0] is KM.KmPlate)
                {
                    HostPart = (HostEls[0] as KM.KmPlate).Part;
                    bHostPlate = true;
                }
            }

            if (LnLd.OrientTo == LoadOrientTo.WorkPlane)
            {
                CalcWorkPlaneLoadToWcs(LnLd, ref D.ForceDir, ref D.MomentDir);
            }

            // Force and moment change by these amounts per unit length from Force1/Moment1 at the
            // start of the first segment to Force2/Moment2 at the end of the last.
            double fForceStepDim = (D.Force2 - D.Force1) / fLenSum;
            double fMomeStepDim = (D.Moment2 - D.Moment1) / fLenSum;

            Element HostElm = GetLoadHost(LnLd);
            // Loads with no Revit host, no KM host list or a plate host are emitted one per
            // segment, with cumulative length deciding each segment's end values. For example,
            // Force1 = 2 and Force2 = 6 over segments of length 1 and 3 give a step of 1, so the
            // first segment runs 2 to 3 and the second 3 to 6.
            if (HostElm == null || HostEls == null || (HostElm != null && bHostPlate))
            {
                // нагружения пока что бесхозные (ни к стержню, ни к КЭ не относятся)
                fLen = 0.0;

                foreach (MathD.Line3D line in LnLdLines)
                {
                    KM.KmLoadLineData D2 = D;

                    D2.Force1 = D.Force1 + fLen * fForceStepDim;
                    D2.Moment1 = D.Moment1 + fLen * fMomeStepDim;

                    fLen += line.Len();
                    D2.Force2 = D.Force1 + fLen * fForceStepDim;
                    D2.Moment2 = D.Moment1 + fLen * fMomeStepDim;

                    D2.Pos.Pt1 = (KM.Point3D)line.P0;
                    D2.Pos.Pt2 = (KM.Point3D)line.P1;
                    D2.IsHosted = 0;

                    // No beam is passed, so only the averaged host frame is applied and no
                    // beam-axis snapping happens.
                    if (LnLd.OrientTo == LoadOrientTo.HostLocalCoordinateSystem)
                    {
                        CalcHostedLineLoadDirInWcs(LnLd, ref D2, null);
                    }

                    KM.KmLoadLine L = KmLc.Loads.AddLineLoad(ref D2, null);
                    if (HostPart != null)
                    {
                        L.HostPart = HostPart;      // direct reference
                    }
                }
            }
            else
            {
                // упорядочиваем координаты нагружения по сопоставлению с узлами фэма
                // таким образом, направление нагружений будет согласовано с направлением фэма
                foreach (KM.IKmLinkedObj o in HostEls)
                {
                    KM.KmBeam Beam = o as KM.KmBeam;
                    KM.KmBeamPos Pos = Beam.get_Position();

                    fLen = FindLengthFromBeg(LnLdLines, (MathD.Point3D)Pos.Beg);
                    KM.KmLoadLineData D2 = D;

                    D2.Force1 = D.Force1 + fLen * fForceStepDim;
                    D2.Moment1 = D.Moment1 + fLen * fMomeStepDim;

                    fLen = FindLengthFromBeg(LnLdLines, (MathD.Point3D)Pos.End);
                    D2.Force2 = D.Force1 + fLen * fForceStepDim;
                    D2.Moment2 = D.Moment1 + fLen * fMomeStepDim;
                    D2.Pos.Pt1 = Pos.Beg;
                    D2.Pos.Pt2 = Pos.End;

                    if (LnLd.OrientTo == LoadOrientTo.HostLocalCoordinateSystem)
                    {
                        // The beam is passed so that purely axial or purely transverse loads can
                        // be snapped relative to this beam's axis.
                        CalcHostedLineLoadDirInWcs(LnLd, ref D2, Beam);
                    }

                    KM.KmLoadLine L = KmLc.Loads.AddLineLoad(ref D2, Beam);
                    L.HostPart = HostPart;      // direct reference
                }
            }

            return bRet;
        }
    }
}
