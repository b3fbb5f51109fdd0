/*
 * Turns the active Revit document's grids, framing, floors, walls, load cases and loads into
 * objects of the KM model. It exports them through ExportToLiraKmFile, ExportToS2LFile and
 * ExportToIfcFile, and can open the results through OpenInVisor or OpenInSapfir. Execute resets
 * per-run state and shows a static dialog, which calls back ExecuteExport to run the chosen
 * exports. Sections are cached per Revit type or per symbol-material pair. KM beams and plates are
 * recorded per source element so that loads can find their hosts, and load cases must exist before
 * CreateKmLoads runs. Problems gather in m_Errors and are shown in an errors window.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Text;
using System.Text.RegularExpressions;
using System.Windows.Forms;
using System.Diagnostics;
using System.IO;
using System.Globalization;
using System.Runtime.InteropServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Km = KM;
using Exceptions = RalriZo.Exceptions;
using System.Diagnostics.CodeAnalysis;

namespace RalriZo
{
    [SuppressMessage("Microsoft.Usage", "CA2216:DisposableTypesShouldDeclareFinalizer")]
    [SuppressMessage("Microsoft.Design", "CA1063:ImplementIDisposableCorrectly")]
    [SuppressMessage("Microsoft.Design", "CA1001:TypesThatOwnDisposableFieldsShouldBeDisposable")]
    [Autodesk.Revit.Attributes.Transaction(Autodesk.Revit.Attributes.TransactionMode.Manual), Autodesk.Revit.Attributes.Regeneration(Autodesk.Revit.Attributes.RegenerationOption.Manual)]
    public partial class ExportToLira : IExternalCommand
    {
        /// <summary>
        /// One comparer orders every Revit-keyed dictionary and Map below. Static fields are
        /// initialized before instance field initializers run, so those initializers can pass it
        /// in.
        /// </summary>
        private static RvtComparer m_s_RvtComparer = new RvtComparer();
        /// <summary>
        /// Kept across runs so that ExecuteExport can close the errors window of an earlier export
        /// before it opens a new one.
        /// </summary>
        private static ErrorsForm m_s_ErrorsForm = null;
        /// <summary>
        /// Single dialog shared by all runs of the command. Execute builds it only while this is
        /// null, and ExportFormClosed sets it back to null.
        /// </summary>
        private static ExportToLiraForm m_s_Frm = null;

        #region Non-Public Fields & Constructor & Destructor & Initialize
        /// <summary>
        /// Set by Initialize on each run. GetDocument and the errors window read the application
        /// from it.
        /// </summary>
        private ExternalCommandData m_CmdData;
        /// <summary>
        /// Target model, replaced by a fresh instance (after InitNew) on each Initialize. Every
        /// section, beam, plate, opening and load case is added to it.
        /// </summary>
        private Km.KmModel m_KmModel;
        private BrepFinder m_BrepFinder;
        private Km.KmBrepGuesser m_BrepGuesser;
        /// <summary>
        /// Searches every .srt file opened in Initialize. It is used for sections guessed from
        /// geometry and for all steel-grade lookups.
        /// </summary>
        private Km.SrtFinder m_SrtFinder;
        /// <summary>
        /// Second finder, reopened per profile on that profile's own .srt file, so the broad file
        /// set of m_SrtFinder stays as it is.
        /// </summary>
        private Km.SrtFinder m_SrtFinder2;
        private ExportOptions m_Ops = new ExportOptions();
        /// <summary>
        /// One SrtWriter per .srt path. A file is read once, and every missing profile or steel
        /// found for that path is added to the same writer.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<string, Km.SrtWriter> m_Writers = new System.Collections.Generic.SortedDictionary<string, Km.SrtWriter>();
        /// <summary>
        /// Collected problems. Each error site builds a new exception and appends the element
        /// involved, and ExceptionComparer decides which exceptions share one key.
        /// </summary>
        private Map<Exception, LinkedList<Element>> m_Errors;
        /// <summary>
        /// One KM section per symbol-material pair, so instances sharing both reuse one section.
        /// This dictionary uses RvtBeamSection's own ordering rather than m_s_RvtComparer.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<RvtBeamSection, KmBeamSection> m_BeamsSecs = new System.Collections.Generic.SortedDictionary<RvtBeamSection, KmBeamSection>();
        /// <summary>
        /// Plate sections per floor type and per wall type, so FindPlateSection runs only once per
        /// type in a run.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<FloorType, Km.KmPlateSection> m_FloorSecs = new System.Collections.Generic.SortedDictionary<FloorType, Km.KmPlateSection>(m_s_RvtComparer);
        private System.Collections.Generic.SortedDictionary<WallType, Km.KmPlateSection> m_WallSecs = new System.Collections.Generic.SortedDictionary<WallType, Km.KmPlateSection>(m_s_RvtComparer);
        /// <summary>
        /// KM load case for each Revit load case. CreateKmLoadCases fills it and CreateKmLoads
        /// requires it.
        /// </summary>
        private System.Collections.Generic.SortedDictionary<LoadCase, Km.KmLoadCase> m_LCases = new System.Collections.Generic.SortedDictionary<LoadCase, Km.KmLoadCase>(m_s_RvtComparer);
        /// <summary>
        /// KM beams and plates made from each Revit element. The load methods look up hosts and
        /// host parts here, so elements must be created before their loads.
        /// </summary>
        private Map<Element, System.Collections.Generic.List<Km.KmBeam>> m_CreatedBeams = new Map<Element, System.Collections.Generic.List<Km.KmBeam>>(m_s_RvtComparer);
        private System.Collections.Generic.SortedDictionary<Element, System.Collections.Generic.List<Km.KmPlate>> m_CreatedPlates = new System.Collections.Generic.SortedDictionary<Element, System.Collections.Generic.List<Km.KmPlate>>(m_s_RvtComparer);

        /// <summary>
        /// Native start-up of KM.dll, called once by the constructor. Its return value is not
        /// checked.
        /// </summary>
        [DllImport("KM.dll")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "DLL import is not right here but it will be.")]
        private static extern int KmInitialize();

        /// <summary>
        /// Counterpart of KmInitialize, called from the finalizer.
        /// </summary>
        [DllImport("KM.dll")]
        [SuppressMessage("Microsoft.Design", "CA1060:MovePInvokesToNativeMethodsClass", Justification = "DLL import is not right here but it will be.")]
        private static extern int KmDeinitialize();

        /// <summary>
        /// Order matters here. The working directory is pushed and the type library registration
        /// refreshed before KmInitialize, and KM objects are created through KmCreator only after
        /// it.
        /// </summary>
        public ExportToLira()
        {
            m_Errors = new Map<Exception, LinkedList<Element>>(new ExceptionComparer());
            m_BrepFinder = new BrepFinder();
            // Pushed here and popped in the finalizer, so the directory change spans the whole
            // life of the object.
            KmCreator.PushCurrentDirectory();
            KmCreator.UpdateLiraKmTlbRegistration();
            KmInitialize();
            // Three KM helpers are created by name once per command object and then reused by
            // every run.
            m_BrepGuesser = (Km.KmBrepGuesser)KmCreator.New("Km.KmBrepGuesser");
            m_SrtFinder = (Km.SrtFinder)KmCreator.New("Km.SrtFinder");
            m_SrtFinder2 = (Km.SrtFinder)KmCreator.New("Km.SrtFinder");
            // CurrentUICulture selects resource strings and CurrentCulture formats numbers, for
            // example the decimal separator that spc.ToString() writes in FindSrts.
            CultureInfo ci = CultureInfo.GetCultureInfo(Utility.GetLang());
            Thread.CurrentThread.CurrentCulture = ci;
            Thread.CurrentThread.CurrentUICulture = ci;
        }

        /// <summary>
        /// Resets all per-run state before the dialog is shown: options from the ini file, a new KM
        /// model, the brep finder and the .srt search set. Every section, host and load-case cache
        /// is emptied, so entries from an earlier run cannot leak into this one.
        /// </summary>
        private void Initialize(Autodesk.Revit.UI.ExternalCommandData CmdData)
        {
            m_CmdData = CmdData;
            m_Ops.LoadFromIni();
            m_KmModel = (Km.KmModel)KmCreator.New("Km.KmModel");
            m_KmModel.InitNew();
            m_BrepFinder.Initialize(CmdData.Application);
            // Closing first keeps files opened by an earlier run from piling up in the search set.
            m_SrtFinder.CloseFiles();
            string strRes = Utility.GetDir(LiraDirEnum.kDb);
            // Every .srt in the Db\Revit folder is searched, plus each file listed in the options.
            // Option entries are paths relative to the Db folder.
            m_SrtFinder.OpenFiles(strRes + "\\Revit\\*.srt");

            foreach (string strSrtList in m_Ops.SrtList)
            {
                m_SrtFinder.OpenFiles(strRes + "\\" + strSrtList);
            }
            // FindSrts may create .profiles.srt and steels files in Db\Revit, so this folder must
            // exist. CreateDirectory does nothing when it is already there.
            Directory.CreateDirectory(Utility.GetDir(LiraDirEnum.kDb) + "\\Revit");
            m_Errors.Clear();
            m_BeamsSecs.Clear();
            m_FloorSecs.Clear();
            m_WallSecs.Clear();
            m_LCases.Clear();
            m_CreatedBeams.Clear();
            m_CreatedPlates.Clear();
        }

        /// <summary>
        /// Runs on the finalizer thread, at a time chosen by the garbage collector. It undoes the
        /// constructor's directory push and KM start-up.
        /// </summary>
        ~ExportToLira()
        {
            KmCreator.PopCurrentDirectory();
            KmDeinitialize();
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Command entry point. It prepares state, derives default output paths and shows the
        /// dialog modally, and the exports run later through ExecuteExport. It reports Succeeded
        /// with the cancellation text unless setup throws, in which case Failed is returned with
        /// the exception's message.
        /// </summary>
        public Result Execute(ExternalCommandData CmdData, ref string RetMsg, ElementSet SelEls)
        {
            Result eRes = Result.Failed;
            try
            {
                Initialize(CmdData);

                // The title may end in .rvt in any case. For example 'Tower.RVT' becomes 'Tower',
                // which gives Tower.S2L, Tower.LiraKm and Tower.ifc in the kInBin folder. A title
                // of four characters or fewer is kept as it is.
                string tn = GetDocument().Title;
                if (tn.Length > 4 && tn.Substring(tn.Length - 4).ToLower() == ".rvt")
                {
                    tn = tn.Remove(tn.Length - 4);
                }
                if (m_s_Frm == null)
                {
                    m_s_Frm = new ExportToLiraForm(CmdData.Application, this);
                }

                // A dialog already on screen is left alone, so its paths and options are not
                // overwritten.
                if (!m_s_Frm.Visible)
                {
                    // The chained assignment gives the stored path and the text box the same
                    // value.
                    m_s_Frm.m_strExportS2L
                        = m_s_Frm.editFileNameS2L.Text
                        = Utility.GetDir(LiraDirEnum.kInBin) + "\\" + tn + ".S2L";

                    m_s_Frm.m_strExportLiraKm
                        = m_s_Frm.editFileNameLiraKm.Text
                        = Utility.GetDir(LiraDirEnum.kInBin) + "\\" + tn + ".LiraKm";

                    // IFC export starts unchecked with an empty path box, while m_strExportIfc
                    // still receives the default path.
                    m_s_Frm.checkBoxExportIfc.Checked = false;
                    m_s_Frm.editFileNameIfc.Text = "";
                    m_s_Frm.m_strExportIfc
                        = Utility.GetDir(LiraDirEnum.kInBin) + "\\" + tn + ".ifc";

                    m_s_Frm.ShowDialog();
                }
                // Reached once ShowDialog returns, or at once when the dialog was already visible.
                RetMsg = Properties.Resources.EXPORT_CANCELLED;
                eRes = Result.Succeeded;
                return eRes;
            }

            catch (Exception e)
            {
                RetMsg = Properties.Resources.ERR_UNEXPECTED + e.Message;
                RetMsg = e.Message;
            }
            // Only reached through the catch, so eRes is still Failed here.
            return eRes;
        }

        /// <summary>
        /// Runs the exports chosen in the dialog. The Lira tab writes S2L and can open it through
        /// OpenInVisor. The other tab writes LiraKm and/or IFC, both following
        /// checkBoxExportOnlyVisible2, and can open them through OpenInSapfir. Afterwards an empty
        /// m_Errors gives a success message; otherwise a warning and a modeless errors window
        /// follow. An exception stops the sequence at that step and shows a message box.
        /// </summary>
        public void ExecuteExport()
        {
            string strMsg = "";
            try
            {
                if (m_s_Frm.tab.SelectedTab == m_s_Frm.tabPageLira)
                {

                    if (m_s_Frm.checkBoxExportS2L.Checked)
                    {
                        ExportToS2LFile
                        (
                          m_s_Frm.editFileNameS2L.Text,
                          m_s_Frm.checkBoxDoIntersect.Checked,
                          m_s_Frm.checkBoxDoMesh.Checked,
                          m_s_Frm.checkBoxExportOnlyVisible1.Checked
                        );
                    }

                    // OpenInVisor takes the path from the box whether or not S2L was exported in
                    // this call, and it throws if that file is missing.
                    if (m_s_Frm.checkBoxOpenInVisor.Checked)
                    {
                        OpenInVisor(m_s_Frm.editFileNameS2L.Text);
                    }
                }
                else
                {
                    if (m_s_Frm.checkBoxExportLirakm.Checked)
                    {
                        ExportToLiraKmFile
                        (
                          m_s_Frm.editFileNameLiraKm.Text,
                          m_s_Frm.checkBoxExportOnlyVisible2.Checked
                        );
                    }
                    if (m_s_Frm.checkBoxExportIfc.Checked)
                    {
                        ExportToIfcFile
                        (
                          m_s_Frm.editFileNameIfc.Text,
                          m_s_Frm.checkBoxExportOnlyVisible2.Checked
                        );
                    }

                    // Both names are passed even if they were not exported now, and OpenInSapfir
                    // imports whichever of them exists.
                    if (m_s_Frm.checkBoxOpenInSapfir.Checked)
                    {
                        OpenInSapfir
                        (
                          m_s_Frm.editFileNameLiraKm.Text,
                          m_s_Frm.editFileNameIfc.Text
                        );
                    }
                }
                if (m_Errors.Count == 0)
                {
                    strMsg = Properties.Resources.EXPORT_OK;
                    MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);
                }
                else
                {
                    strMsg = Properties.Resources.EXPORT_WARNS;
                    MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);
                    // Only one errors window is kept. The previous one is closed before a new one
                    // is shown, owned by the Revit main window.
                    if (m_s_ErrorsForm != null)
                    {
                        m_s_ErrorsForm.Close();
                    }
                    m_s_ErrorsForm = new ErrorsForm(m_CmdData, m_Errors);
                    m_s_ErrorsForm.Show(new RevitMainWnd());
                }
            }

            catch (Exception e)
            {
                // ERR_UNEXPECTED is put in front of the exception text for the message box.
                strMsg = Properties.Resources.ERR_UNEXPECTED + e.Message;
                if (e.Message != null && e.Message == "")
                {
                    strMsg = e.Message;
                }
                MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);
            }
        }

        /// <summary>
        /// Setting the static reference to null makes the next Execute build a new dialog.
        /// </summary>
        public void ExportFormClosed()
        {
            m_s_Frm = null;
        }

        #endregion
        #region Non-Public Methods For Creation
        /// <summary>
        /// Adds a grid to the KM grid axes, using its two end points and its name. Grids whose
        /// curve is not a straight Line are skipped.
        /// </summary>
        private void CreateAxis(Grid Grd)
        {
            Km.Line2D al2d = new Km.Line2D();

            Line ll = Grd.Curve as Line;
            if (ll == null)
            {
                return;
            }
            // End points are scaled by 304.8 from Revit's internal feet to millimetres and reduced
            // to 2D. For example, an end at (10, 2) ft gives (3048, 609.6).
            al2d.Pt1 = (Km.Point2D)((MathD.Point2D)(MathD.Point3D)MathD.Contour.EndPoint(ll, 0) * 304.8);
            al2d.Pt2 = (Km.Point2D)((MathD.Point2D)(MathD.Point3D)MathD.Contour.EndPoint(ll, 1) * 304.8);
            ((Km.IKmGridAxes)m_KmModel.GridAxes).AddGridLine(Grd.Name, ref al2d);
        }

        /// <summary>
        /// Wraps a family instance, using its own id as the part id. FacingFlipped is read only
        /// when the instance can flip; otherwise it is false.
        /// </summary>
        private void CreateKmBeamsFI(FamilyInstance Src)
        {
            CreateKmBeams(new ExportToLira.RevitFamilyReference(Src.Id, Src, Src.Symbol, Src.CanFlipFacing ? Src.FacingFlipped : false));
        }

        /// <summary>
        /// Creates one KM beam per straight piece of the element's analytical curves. Each curve is
        /// tessellated, and every pair of consecutive points gives a beam unless the two ends
        /// coincide. The section is resolved once per call, from m_BeamsSecs or by guessing it from
        /// geometry. Every beam gets the rotation dbFi0 plus the section's DeltaFi. Elements
        /// without an analytical model or a symbol are skipped.
        /// </summary>
        private void CreateKmBeams(RevitFamilyReference Inst)
        {
            Autodesk.Revit.DB.Structure.AnalyticalModel AnMdl = GetAnalyticalModelFrame(Inst.El);
            if (AnMdl != null && Inst.Symbol != null)
            {
                RvtBeamSection Bss = new RvtBeamSection();
                Bss.Symb = Inst.Symbol;
                // The material is part of the cache key, so one symbol with two materials gives
                // two sections.
                Bss.Mat = ParamRvt.GetMaterial(Inst.El);
                System.Collections.Generic.IList<Curve> Curvs = GetCurvesFrame(AnMdl);

                KmBeamSection Kss = new KmBeamSection();
                // FindFi is in radians, and the KM angle is in degrees with the opposite sign. For
                // example, 0.5236 rad gives about -30.
                double dbFi0 = -ParamRvt.FindFi(Inst.El) * 180.0 / Math.PI;
                foreach (Curve cv in Curvs)
                {
                    // An unbound curve has no end points to tessellate, so the whole element fails
                    // with kUnbCenter.
                    if (!cv.IsBound)
                    {
                        throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnbCenter, null);
                    }
                    // Tessellate turns curved pieces into polylines. A straight line gives two
                    // points and so one beam.
                    IList<XYZ> Pts = cv.Tessellate();
                    for (int i = 1, N = Pts.Count; i < N; i++)
                    {
                        XYZ Pt1 = Pts[i - 1];
                        XYZ Pt2 = Pts[i];
                        Km.Line3D al3d = new Km.Line3D();
                        // Coordinates are converted from feet to millimetres by 304.8.
                        al3d.Pt1.x = Pt1.X * 304.8;
                        al3d.Pt2.x = Pt2.X * 304.8;
                        al3d.Pt1.y = Pt1.Y * 304.8;
                        al3d.Pt2.y = Pt2.Y * 304.8;
                        al3d.Pt1.z = Pt1.Z * 304.8;
                        al3d.Pt2.z = Pt2.Z * 304.8;
                        // MatD.Eq treats nearly equal coordinates as equal, so degenerate pieces
                        // produce no beam.
                        if (MathD.MatD.Eq(al3d.Pt1.x, al3d.Pt2.x)
                          && MathD.MatD.Eq(al3d.Pt1.y, al3d.Pt2.y)
                          && MathD.MatD.Eq(al3d.Pt1.z, al3d.Pt2.z)
                        )
                        {
                            continue;
                        }
                        // A flipped instance swaps begin and end, which reverses the beam
                        // direction.
                        if (Inst.FacingFlipped)
                        {
                            MathD.MatD.Swap(ref al3d.Pt1, ref al3d.Pt2);
                        }
                        // After the first piece Kss.Sec is set, so the lookup is skipped. On a
                        // cache miss TryGetValue resets Kss to its default, and its null Sec
                        // starts the section build below.
                        if ((null == Kss.Sec) && !m_BeamsSecs.TryGetValue(Bss, out Kss))
                        {
                            if (Kss.Sec == null)
                            {
                                bool bSecCreatedAlready = false;

                                if (!bSecCreatedAlready)
                                {
                                    Array aBrp;
                                    bool bSrt = ParamRvt.IsSrt(Inst.El);
                                    Km.KmBeamData StdDats = new Km.KmBeamData();
                                    Km.Line3D al3dBrp = new Km.Line3D();
                                    // FindBrep is tried with its flag true. If the guesser cannot
                                    // match that shape, it is tried again with false. Each call
                                    // also fills al3dBrp with an axis, which the guesser receives
                                    // by reference.
                                    aBrp = m_BrepFinder.FindBrep(Inst, true, ref al3dBrp);
                                    bSecCreatedAlready = m_BrepGuesser.GuessBeamBrep(ref aBrp, bSrt, ref StdDats, ref al3dBrp);
                                    if (!bSecCreatedAlready)
                                    {
                                        aBrp = m_BrepFinder.FindBrep(Inst, false, ref al3dBrp);
                                        bSecCreatedAlready = m_BrepGuesser.GuessBeamBrep(ref aBrp, bSrt, ref StdDats, ref al3dBrp);
                                    }
                                    if (bSecCreatedAlready)
                                    {
                                        // When that axis rises more than 500 between its ends, for
                                        // example z from 0 to 3000, the section angle is turned by
                                        // -90 degrees.
                                        if (Math.Abs(al3dBrp.Pt2.z - al3dBrp.Pt1.z) > 500)
                                        {
                                            StdDats.Fi -= 90;
                                        }
                                        // Dimensions are rounded before the section is made and
                                        // before the .srt search.
                                        RoundDimensions(ref StdDats.StdDims);

                                        // Only steel sections get a .srt lookup, which fills
                                        // SteelStr with file, profile and steel names.
                                        if (StdDats.IsSteelSec != 0)
                                        {
                                            FindSrts(Inst, ref StdDats);
                                        }

                                        Kss.Sec = CreateSect(Inst, StdDats.IsSteelSec, StdDats.StdType, ref StdDats.StdDims);
                                        Kss.strSrtSecData = StdDats.SteelStr;
                                        Kss.DeltaFi = StdDats.Fi;
                                    }
                                }
                                // Both guesses failed. A default section is used, and the symbol
                                // is listed under kUnkSecType with its name.
                                if (!bSecCreatedAlready)
                                {
                                    Kss.Sec = CreateDefaultSection(Inst);
                                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkSecType, Inst.Symbol.Name)].AddLast(Bss.Symb);
                                }
                            }
                            // The default section is cached too. Other instances with the same
                            // symbol and material reuse it and add no further error.
                            m_BeamsSecs[Bss] = Kss;
                            // A section enters the model only when it is first cached.
                            m_KmModel.BeamSections.Add(Kss.Sec);
                        }
                        Km.KmBeamPos BePos = new Km.KmBeamPos();
                        BePos.Beg = al3d.Pt1;
                        BePos.End = al3d.Pt2;
                        BePos.Fi = dbFi0 + Kss.DeltaFi;
                        Km.KmBeam NewBeam = m_KmModel.Beams.Add(Kss.Sec, ref BePos, true);
                        // Every piece from one instance shares the same Part, which is the integer
                        // value of PartId.
                        NewBeam.Part = Value(Inst.PartId).ToString();
                        // All pieces are gathered under the source element. This is how line and
                        // point loads later find their host beams.
                        m_CreatedBeams[Inst.El].Add(NewBeam);
                    }
                }
            }
        }

        /// <summary>
        /// True for any non-null analytical model.
        /// </summary>
        private bool IsAnalyticalModelEnabled(Autodesk.Revit.DB.Structure.AnalyticalModel AnMdl)
        {
            if (AnMdl != null)
            {
                return true;
            }
            return false;
        }

        private void CreateKmPlateF(Floor Flr)
        {
            CreateKmPlate(Flr);
        }

        /// <summary>
        /// Builds KM plates for a floor's analytical model. Its curves must lie in one plane. They
        /// are split into contour groups, outline first and openings after, and each group becomes
        /// a plate with the floor type's section. No curves throws kPlateNoCurves, and a non-planar
        /// set throws kPlateNotFlat.
        /// </summary>
        private void CreateKmPlate(Floor Flr)
        {
            Autodesk.Revit.DB.Structure.AnalyticalModel AnMdl = GetAnalyticalModelFloor(Flr);
            if (IsAnalyticalModelEnabled(AnMdl))
            {
                System.Collections.Generic.IList<Curve> Curvs = GetCurvesFloor(AnMdl);
                if (Curvs.Count == 0)
                {
                    throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kPlateNoCurves, null);
                }

                FloorType rFt = Flr.FloorType;
                Km.KmPlateSection KmSec = null;
                // FindPlateSection runs once per floor type in a run, and later floors of that
                // type reuse the section.
                if (!m_FloorSecs.TryGetValue(rFt, out KmSec))
                {
                    KmSec = FindPlateSection(rFt, rFt.CompoundStructure.Layers, Flr);
                    m_FloorSecs[rFt] = KmSec;
                    if (KmSec != null)
                    {
                        _ = KmSec.Thickness;
                    }
                }

                // DefinePlane returns null when the curves do not lie in one plane.
                Km.KmUcs Ucs = MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(Curvs));
                if (Ucs == null)
                {
                    throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kPlateNotFlat, null);
                }

                LinkedList<Km.KmContour[]> Contss = MathD.Contour.DefineContours(Curvs, Ucs);
                System.Collections.Generic.List<Km.KmUcs> Ucss = new System.Collections.Generic.List<Km.KmUcs>();
                // Each contour group gets its own clone of the plane, so no two plates share one
                // UCS object.
                foreach (Km.KmContour[] _ in Contss)
                {
                    Ucss.Add((Km.KmUcs)Ucs.Clone());
                }
                CreatePlatesFromContours(Contss, Ucss, KmSec, Flr, Flr);
            }
        }

        /// <summary>
        /// Creates plates from two parallel lists: the i-th contour group uses Ucss[i]. In a group
        /// the first contour is the plate outline and the rest are openings. Groups whose outline
        /// has fewer than two items are skipped. The created plates, possibly none, replace any
        /// earlier list for SrcElAnalyt in m_CreatedPlates.
        /// </summary>
        private void CreatePlatesFromContours(
          LinkedList<Km.KmContour[]> Contss,
          System.Collections.Generic.List<Km.KmUcs> Ucss,
          Km.KmPlateSection KmSec,
          Element SrcEl, Element SrcElAnalyt)
        {
            System.Collections.Generic.List<Km.KmPlate> CrtPs = new System.Collections.Generic.List<Km.KmPlate>();
            int i = 0;
            foreach (Km.KmContour[] Confs in Contss)
            {
                Km.KmUcs InUcs = Ucss[i];
                i++;
                Km.KmContour myCont = Confs[0];
                if (((Km.IKmContourBeamSectionElementLine)myCont).Count >= 2)
                {
                    Km.KmPlate NewPlate = m_KmModel.Plates.Add(KmSec, myCont, InUcs, (Km.KmPlateAlignEnum)2, true);
                    // Part is the source element's id value, shared by all plates of one element.
                    NewPlate.Part = Value(SrcEl.Id).ToString();
                    CrtPs.Add(NewPlate);

                    for (int j = 1; j < Confs.Length; j++)
                    {
                        Km.KmContour OpeningCont = Confs[j];
                        Km.KmUcs OpeningUcs = ((Km.IKmUcs)InUcs).Clone();
                        // An opening starts one thickness below the plate's plane and is two
                        // thicknesses deep, so it passes through the plate on both sides. For
                        // example, thickness 200 gives a box from -200 to +200 along the local z.
                        OpeningUcs.DoTranslate(0, 0, -KmSec.Thickness);
                        Km.KmOpening Op = m_KmModel.Openings.Add(OpeningUcs, OpeningCont, KmSec.Thickness * 2);
                        Op.IsStructural = true;
                        // Every opening is marked structural and linked to the plate made from the
                        // same contour group.
                        Op.LinkTo(NewPlate);
                    }
                }
            }
            m_CreatedPlates[SrcElAnalyt] = CrtPs;
        }

        private void CreateKmPlateW(Wall Wl)
        {
            CreateKmPlate(Wl);
        }

        /// <summary>
        /// Wall version of the floor method, with the same steps, except that an empty curve list
        /// is not rejected here.
        /// </summary>
        private void CreateKmPlate(Wall Wl)
        {
            Autodesk.Revit.DB.Structure.AnalyticalModel AnMdl = GetAnalyticalModelWall(Wl);
            BoundingBoxXYZ aBB = Wl.get_BoundingBox(null);

            if (IsAnalyticalModelEnabled(AnMdl))
            {
                LinkedList<Km.KmContour[]> Contss;
                System.Collections.Generic.List<Km.KmUcs> Ucss = new System.Collections.Generic.List<Km.KmUcs>();
                WallType rWt = Wl.WallType;
                Km.KmPlateSection KmSec = null;
                // Sections are cached per wall type.
                if (!m_WallSecs.TryGetValue(rWt, out KmSec))
                {
                    KmSec = FindPlateSection(rWt, rWt.CompoundStructure.Layers, Wl);
                    m_WallSecs[rWt] = KmSec;
                    if (KmSec != null)
                    {
                        _ = KmSec.Thickness;
                    }
                }
                System.Collections.Generic.IList<Curve> Curvs = GetCurvesWall(AnMdl);

                Km.KmUcs Ucs = MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(Curvs));
                if (Ucs == null)
                {
                    throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kPlateNotFlat, null);
                }
                Contss = MathD.Contour.DefineContours(Curvs, Ucs);
                // One clone per contour group, as for floors.
                for (int i = 0; i < Contss.Count; i++)
                {
                    Ucss.Add((Km.KmUcs)Ucs.Clone());
                }

                CreatePlatesFromContours(Contss, Ucss, KmSec, Wl, Wl);
            }
        }

        /// <summary>
        /// Adds a KM load case for each Revit case and records it in m_LCases for CreateKmLoads.
        /// The physical name is the name of the case's load nature, or empty. The KM type code
        /// keeps only the letters of the case name: 'LL2 roof' gives 'LLroof' and '1' gives 'DL'.
        /// char.IsLetter also accepts non-Latin letters.
        /// </summary>
        private void CreateKmLoadCases(System.Collections.Generic.List<LoadCase> LCases)
        {
            foreach (LoadCase Cs in LCases)
            {
                string name = Cs.Name;
                string physname = "";
                LoadNature Nat = null;
                // Id of the case's load nature, read through a parameter. If get_Element returns
                // anything other than a LoadNature, physname stays empty.
                ElementId LnId = ParamRvt.GetParamId(Cs, (BuiltInParameter)(-1015252));

                Nat = GetDocument().get_Element(LnId) as LoadNature;
                if (Nat != null)
                {
                    physname = Nat.Name;
                }

                System.Text.StringBuilder kmtype = new System.Text.StringBuilder(Cs.Name.Length);
                foreach (char ch in Cs.Name)
                {
                    if (char.IsLetter(ch))
                    {
                        kmtype.Append(ch);
                    }
                }
                if (kmtype.Length == 0)
                {
                    // A name without letters falls back to DL.
                    kmtype.Append("DL");
                }

                Km.KmLoadCase lc = m_KmModel.LoadCases.Add(name, physname, kmtype.ToString());
                m_LCases[Cs] = lc;
            }
        }
        #endregion

        /// <summary>
        /// Stores the active document at the first call and returns the stored one afterwards.
        /// </summary>
        private Document GetDocument()
        {
            if (m_Doc == null)
            {
                m_Doc = m_CmdData.Application.ActiveUIDocument.Document;
            }
            return m_Doc;
        }

        private void CalcWorkPlaneLoadToWcs(LoadBase Ld, ref Km.Vector3D ForceDir, ref Km.Vector3D MomentDir)
        {
        }

        private Km.KmUcs FindUcsAtPoint(Autodesk.Revit.DB.Structure.AnalyticalModel El, XYZ Pt)
        {
            GetDocument();
            return null;
        }

        /// <summary>
        /// Adds a point load to the given case. The position is converted from feet to millimetres,
        /// the directions become unit vectors, and the magnitudes are converted by fixed factors.
        /// The load is written in global axes with Lcs 0.
        /// </summary>
        private void AddPointLoad(Km.KmLoadCase KmLc, PointLoad PtLd)
        {
            Km.KmUcs LoadUcs = null;
            byte lcsType = 0;
            Element ParentEl = null;
            Km.KmLoadPointData LoadData = new Km.KmLoadPointData();

            LoadData.Pos = (Km.Point3D)((MathD.Point3D)PtLd.Point * 304.8);
            LoadData.ForceDir = (Km.Vector3D)((MathD.Vector3D)PtLd.Force).Norm();
            // Magnitude and direction are kept apart. A force of (0, 0, -5) gives direction (0, 0,
            // -1) and magnitude 5 before scaling.
            LoadData.Force = ((MathD.Vector3D)PtLd.Force).Len() * 3.108106553724111E-5;
            LoadData.MomentDir = (Km.Vector3D)((MathD.Vector3D)PtLd.Moment).Norm();
            LoadData.Moment = ((MathD.Vector3D)PtLd.Moment).Len() * 9.473508775751091E-06;
            if (LoadUcs != null)
            {
                Km.KmUcs Wcs = KmCreator.New("Km.KmUcs") as Km.KmUcs;
                LoadData.ForceDir = ((Km.IKmUcs)Wcs).TransformVector(ref LoadData.ForceDir, LoadUcs);
                LoadData.MomentDir = ((Km.IKmUcs)Wcs).TransformVector(ref LoadData.MomentDir, LoadUcs);
            }

            LoadData.Lcs = lcsType;
            Km.KmLoadPoint ps = KmLc.Loads.AddPointLoad(ref LoadData);
            if (ParentEl != null)
            {
                System.Collections.Generic.List<Km.KmBeam> KmBs = null;
                System.Collections.Generic.List<Km.KmPlate> KmPs = null;
                if (m_CreatedBeams.TryGetValue(ParentEl, out KmBs) && KmBs.Count > 0)
                {
                    ps.HostPart = KmBs[0].Part;
                    return;
                }
                if (m_CreatedPlates.TryGetValue(ParentEl, out KmPs) && KmPs.Count > 0)
                {
                    ps.HostPart = KmPs[0].Part;
                    return;
                }
                m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(PtLd);
            }
        }

        /// <summary>
        /// Returns the element the load is attached to; callers treat null as an unhosted load.
        /// </summary>
        private Element GetLoadHost(LoadBase Ld)
        {
            return Ld.HostElement;
        }

        /// <summary>
        /// Writes one line load, or one per host beam, for a pair of forces and a pair of moments.
        /// It returns early when all four vectors are zero, or when there are no lines and no
        /// hosts. Values vary linearly with distance from the first line's start, so the chain must
        /// already run from the load's start.
        /// </summary>
        private bool AddLineLoads(
          MathD.Vector3D F1, MathD.Vector3D F2, MathD.Vector3D M1, MathD.Vector3D M2,
          MathD.Line3D[] LnLdLines, System.Collections.Generic.List<Km.IKmLinkedObj> HostEls,
          bool bProjected, Km.KmLoadCase KmLc, LineLoad LnLd)
        {
            double lf1 = F1.Len2();
            double lf2 = F2.Len2();
            double lm1 = M1.Len2();
            double lm2 = M2.Len2();
            if (MathD.MatD.Eq(lf1, 0) && MathD.MatD.Eq(lf2, 0)
              && MathD.MatD.Eq(lm1, 0) && MathD.MatD.Eq(lm2, 0))
            {
                return true;
            }
            if ((LnLdLines.Length < 1) && (HostEls.Count == 0))
            {
                return true;
            }
            bool bIgnored = true;

            Km.KmLoadLineData DatL = new Km.KmLoadLineData();
            // Every field is set explicitly, so each piece built from DatL starts from zeros.
            DatL.Force1 = DatL.Force2 = DatL.Moment1 = DatL.Moment2 = DatL.Fi = 0;
            DatL.ForceDir.x = DatL.ForceDir.y = DatL.ForceDir.z = 0;
            DatL.MomentDir.x = DatL.MomentDir.y = DatL.MomentDir.z = 0;
            DatL.Pos.Pt1.x = DatL.Pos.Pt1.y = DatL.Pos.Pt1.z = 0;
            DatL.Pos.Pt2.x = DatL.Pos.Pt2.y = DatL.Pos.Pt2.z = 0;
            DatL.IsHosted = 0;
            DatL.IsProjective = 0;
            DatL.Lcs = 0;

            if (bProjected)
            {
                DatL.IsProjective = -1;
            }
            // The end-1 direction becomes the load direction, and an end 2 pointing another way
            // gets a negative magnitude. For example, F1 (0,0,-2) and F2 (0,0,3) give ForceDir
            // (0,0,-1), Force1 2 and Force2 -3. AddLineLoad passes only parallel pairs or pairs
            // with a zero end.
            if (!MathD.MatD.Eq(lf1, 0))
            {

                DatL.Force1 = F1.Len();
                F1 = F1.Norm();
                DatL.ForceDir = F1;
                if (!MathD.MatD.Eq(lf2, 0))
                {
                    DatL.Force2 = F2.Len();
                    F2 = F2.Norm();
                    if (F1 != F2)
                    {
                        DatL.Force2 = -DatL.Force2;
                    }
                }
            }
            else if (!MathD.MatD.Eq(lf2, 0))
            {
                // Only end 2 is loaded, so its direction is used and Force1 stays 0.
                DatL.Force2 = F2.Len();
                F2 = F2.Norm();
                DatL.ForceDir = F2;
            }
            // Moments follow the same rules as forces.
            if (!MathD.MatD.Eq(lm1, 0))
            {
                DatL.Moment1 = M1.Len();
                M1 = M1.Norm();
                DatL.MomentDir = M1;
                if (!MathD.MatD.Eq(lm2, 0))
                {
                    DatL.Moment2 = M2.Len();
                    M2 = M2.Norm();
                    if (M1 != M2)
                    {
                        DatL.Moment2 = -DatL.Moment2;
                    }
                }
            }
            else if (!MathD.MatD.Eq(lm2, 0))
            {
                DatL.Moment2 = M2.Len();
                M2 = M2.Norm();
                DatL.MomentDir = M2;
            }
            // Forces and moments are converted by fixed factors after their directions are taken.
            DatL.Force1 *= 1.0197199979409813E-4;
            DatL.Force2 *= 1.0197199979409813E-4;
            DatL.Moment1 *= 3.108106553724111E-5;
            DatL.Moment2 *= 3.108106553724111E-5;
            DatL.Lcs = 0;
            double SumLen = 0;
            double TLen = 0;
            string HostPart = null;
            bool bFaceLoad = false;

            // TLen is the total length of all pieces and the base for the slopes below.
            foreach (MathD.Line3D ln in LnLdLines)
            {
                TLen += ln.Len();
            }
            // The first host decides for all of them. A beam gives its Part. A plate gives its
            // Part and marks the load as a face load placed along the lines.
            if (HostEls != null && HostEls.Count > 0)
            {
                DatL.IsHosted = 1;
                if (HostEls[0] is Km.KmBeam)
                {
                    HostPart = (HostEls[0] as Km.KmBeam).Part;
                    bFaceLoad = false;
                }
                else if (HostEls[0] is Km.KmPlate)
                {
                    HostPart = (HostEls[0] as Km.KmPlate).Part;
                    bFaceLoad = true;
                }
            }
            // magic k_d and k_m: dForceI = dForce1 + Dist * k_d; dMomentI = dMoment1 + Dist * k_m
            double kd = (DatL.Force2 - DatL.Force1) / TLen;
            // Worked example: Force1 1 and Force2 3 over a TLen of 4 give kd 0.5. Along two pieces
            // of length 1 and 3, the values run from 1 to 1.5 and then from 1.5 to 3.
            double km = (DatL.Moment2 - DatL.Moment1) / TLen;
            Element ParentEl = GetLoadHost(LnLd);
            // With no parent element, no host objects, or a plate host, one load is added per line
            // piece. Each piece takes the values at its own start and end distances, and the host
            // part is attached when known.
            if (ParentEl == null || HostEls == null || bFaceLoad)
            {
                SumLen = 0;
                foreach (MathD.Line3D ln in LnLdLines)
                {
                    Km.KmLoadLineData DLC = DatL;
                    DLC.Force1 = (DatL.Force1 + SumLen * kd);
                    DLC.Moment1 = (DatL.Moment1 + SumLen * km);
                    SumLen += ln.Len();
                    DLC.Force2 = (DatL.Force1 + SumLen * kd);
                    DLC.Moment2 = (DatL.Moment1 + SumLen * km);
                    DLC.Pos.Pt1 = ln.P0;
                    DLC.Pos.Pt2 = ln.P1;
                    DLC.IsHosted = 0;
                    Km.KmLoadLine LL = KmLc.Loads.AddLineLoad(ref DLC, null);
                    if (HostPart != null)
                    {
                        LL.HostPart = HostPart;
                    }
                }
            }
            else
            {
                // Beam hosts give one load per KM beam, spanning that beam and linked to it. The
                // end values come from where the beam's ends lie along the load lines, so a load
                // spread over several beam pieces keeps one continuous slope.
                foreach (Km.IKmLinkedObj lo in HostEls)
                {
                    Km.KmBeam KmB = lo as Km.KmBeam;
                    Km.KmBeamPos bp = KmB.Position;
                    SumLen = FindLengthFromBeg(LnLdLines, bp.Beg);
                    Km.KmLoadLineData DLC = DatL;
                    DLC.Force1 = (DatL.Force1 + SumLen * kd);
                    DLC.Moment1 = (DatL.Moment1 + SumLen * km);
                    SumLen = FindLengthFromBeg(LnLdLines, bp.End);
                    DLC.Force2 = (DatL.Force1 + SumLen * kd);
                    DLC.Moment2 = (DatL.Moment1 + SumLen * km);
                    DLC.Pos.Pt1 = bp.Beg;
                    DLC.Pos.Pt2 = bp.End;
                    Km.KmLoadLine LL = KmLc.Loads.AddLineLoad(ref DLC, KmB);
                    LL.HostPart = HostPart;
                }
            }
            return bIgnored;
        }

        /// <summary>
        /// Adds a Revit line load. It finds the KM objects made from the load's host: beams first,
        /// then plates, otherwise an error. It then gets the load's lines from the brep finder and
        /// passes the force and moment pairs to AddLineLoads.
        /// </summary>
        private void AddLineLoad(Km.KmLoadCase KmLc, LineLoad LnLd)
        {
            System.Collections.Generic.List<Km.IKmLinkedObj> Els = null;
            Element ParentEl = GetLoadHost(LnLd);
            if (ParentEl != null)
            {
                System.Collections.Generic.List<Km.KmBeam> KmB;
                System.Collections.Generic.List<Km.KmPlate> KmP;
                if (m_CreatedBeams.TryGetValue(ParentEl, out KmB))
                {
                    Els = new System.Collections.Generic.List<Km.IKmLinkedObj>(KmB.Count);
                    foreach (Km.KmBeam bm in KmB)
                    {
                        Els.Add(bm);
                    }
                }
                else if (m_CreatedPlates.TryGetValue(ParentEl, out KmP))
                {
                    Els = new System.Collections.Generic.List<Km.IKmLinkedObj>(KmP.Count);
                    foreach (Km.KmPlate bm in KmP)
                    {
                        Els.Add(bm);
                    }
                }
                else
                {
                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(LnLd);
                }
            }
            // The lines are normalized, then reversed when the chain starts at the load's end
            // point. Distances in AddLineLoads are then measured from the load's start, where
            // Force1 applies.
            MathD.Line3D[] aLns = m_BrepFinder.FindLines(LnLd);
            MathD.LineNormalizer.NormalizeLine(ref aLns);
            if (aLns.Length != 0 && aLns[0].P0 == (MathD.Point3D)LnLd.EndPoint)
            {
                MathD.LineNormalizer.InverseLine(ref aLns);
            }
            MathD.Vector3D F1 = (MathD.Vector3D)LnLd.Force1;
            MathD.Vector3D F2 = (MathD.Vector3D)LnLd.Force2;
            MathD.Vector3D M1 = (MathD.Vector3D)LnLd.Moment1;
            MathD.Vector3D M2 = (MathD.Vector3D)LnLd.Moment2;
            bool bIgnoredF = true;
            bool bIgnoredX = true;
            bool bIgnoredY = true;
            bool bProjected = false;
            bProjected = LnLd.ProjectedLoad;
            // A uniform load uses its end-1 values at both ends.
            bool bUniform = LnLd.UniformLoad != 0;
            if (bUniform)
            {
                bIgnoredF = AddLineLoads(F1, F1, M1, M1, aLns, Els, bProjected, KmLc, LnLd);
            }
            else
            {
                // Ends that are parallel, or that have one end zero, are written as one pair.
                // Otherwise forces and moments are split into X, Y and Z parts, each a parallel
                // pair. With zero moments, F1 (1,0,0) and F2 (0,1,0) give an X load from 1 to 0
                // and a Y load from 0 to 1, while the all-zero Z part returns early.
                if ((MathD.MatD.Eq(F1.Len2(), 0)
                  || MathD.MatD.Eq(F2.Len2(), 0)
                  || F1.IsParallelTo(F2))
                    && (MathD.MatD.Eq(M1.Len2(), 0)
                  || MathD.MatD.Eq(M2.Len2(), 0)
                  || M1.IsParallelTo(M2))
                )
                {
                    bIgnoredF = AddLineLoads(F1, F2, M1, M2, aLns, Els, bProjected, KmLc, LnLd);
                }
                else
                {
                    bIgnoredF = AddLineLoads(new MathD.Vector3D(F1.x, 0, 0), new MathD.Vector3D(F2.x, 0, 0), new MathD.Vector3D(M1.x, 0, 0), new MathD.Vector3D(M2.x, 0, 0), aLns, Els, bProjected, KmLc, LnLd);
                    bIgnoredX = AddLineLoads(new MathD.Vector3D(0, F1.y, 0), new MathD.Vector3D(0, F2.y, 0), new MathD.Vector3D(0, M1.y, 0), new MathD.Vector3D(0, M2.y, 0), aLns, Els, bProjected, KmLc, LnLd);
                    bIgnoredY = AddLineLoads(new MathD.Vector3D(0, 0, F1.z), new MathD.Vector3D(0, 0, F2.z), new MathD.Vector3D(0, 0, M1.z), new MathD.Vector3D(0, 0, M2.z), aLns, Els, bProjected, KmLc, LnLd);
                }
            }

            // If any call reports false, the load is listed under kUnkLoadHost with its name.
            if (!bIgnoredF || !bIgnoredX || !bIgnoredY)
            {
                m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLoadHost, LnLd.Name)].AddLast(LnLd);
            }
        }

        /// <summary>
        /// Index 0, 1 or 2 picks Force1, Force2 or Force3; any other index gives the zero vector.
        /// </summary>
        private static MathD.Vector3D GetForceVector(AreaLoad ArLd, int iRefPt)
        {
            XYZ v = new XYZ();
            if (iRefPt == 0)
            {
                v = ArLd.Force1;
            }
            else if (iRefPt == 1)
            {
                v = ArLd.Force2;
            }
            else if (iRefPt == 2)
            {
                v = ArLd.Force3;
            }
            return (MathD.Vector3D)v;
        }

        /// <summary>
        /// Reference point number iRefPt of the area load, in Revit units.
        /// </summary>
        private static MathD.Point3D GetRefPoint(AreaLoad ArLd, int iRefPt)
        {
            return (MathD.Point3D)ArLd.get_RefPoint(iRefPt);
        }

        /// <summary>
        /// Area-weighted centre of several contours. Each contour is cloned before its rounds are
        /// approximated, so the originals are left as they were. For example, areas of 2 centred at
        /// (0,0) and 6 centred at (4,0) give (3, 0).
        /// </summary>
        private static MathD.Point2D CalcCenter(Km.KmContour[] Conts)
        {
            MathD.Point2D Center = new MathD.Point2D();
            double AreaOne = 0;

            foreach (Km.KmContour ct in Conts)
            {
                Km.KmContour Cp = (Km.KmContour)((Km.IKmContourBeamSectionElementLine)ct).Clone();
                ((Km.IKmContourBeamSectionElementLine)Cp).ApproxRounds(10);
                MathD.Point2D AreaCenter
                  = (MathD.Point2D)((Km.IKmContourBeamSectionElementLine)Cp).GetCenter();
                double Area = ((Km.IKmContourBeamSectionElementLine)Cp).GetArea();
                AreaOne += Area;
                Center.x += Area * AreaCenter.x;
                Center.y += Area * AreaCenter.y;
            }
            Center.x /= AreaOne;
            Center.y /= AreaOne;
            return Center;
        }

        /// <summary>
        /// Gives the load value at point c for a load that varies over the plate plane. The (x, y,
        /// force) triples of the three reference points are treated as points of a plane. When all
        /// three forces are equal, Force1 is returned directly.
        /// </summary>
        private static double CalcValueAtC(Km.KmLoadAreaData2 D, MathD.Point2D c)
        {
            if ((MathD.MatD.Eq(D.Force1, D.Force2) && MathD.MatD.Eq(D.Force1, D.Force3)))
            {
                return D.Force1;
            }
            // When Pt1 and Pt2 coincide, the swap exchanges only the forces, so the check that
            // follows returns what was Force2.
            if ((MathD.Point2D)D.Pt1 == (MathD.Point2D)D.Pt2)
            {
                MathD.MatD.Swap(ref D.Pt1, ref D.Pt2);
                MathD.MatD.Swap(ref D.Force1, ref D.Force2);
            }
            if ((MathD.Point2D)D.Pt1 == (MathD.Point2D)D.Pt2)
            {
                return D.Force1;
            }
            MathD.Point3D V1 = (MathD.Point3D)(MathD.Point2D)D.Pt1;
            V1.z = D.Force1;
            MathD.Point3D V2 = (MathD.Point3D)(MathD.Point2D)D.Pt2;
            V2.z = D.Force2;
            MathD.Point3D V3 = (MathD.Point3D)(MathD.Point2D)D.Pt3;
            V3.z = D.Force3;
            MathD.Vector3D w, u;
            MathD.Vector3D zd = new MathD.Vector3D(0, 0, 1);
            // For collinear reference points, w follows the V1-V2 edge and u is built from the
            // vertical and that edge. Otherwise WW is built from both edges, u from the vertical
            // and WW, and w from u and WW.
            if (((MathD.Point2D)D.Pt2 - (MathD.Point2D)D.Pt1).IsParallelTo((MathD.Point2D)D.Pt3 - (MathD.Point2D)D.Pt1))
            {
                w = V2 - V1;
                u = zd * (V2 - V1);
            }
            else
            {
                MathD.Vector3D WW = (V2 - V1) * (V3 - V1);
                u = zd * WW;
                w = u * WW;
            }
            // Value starts at Force1 and is updated by GetVertLineProjection for c against the
            // plane through V1, V1 + w and V1 + u.
            double Value = D.Force1;
            MathD.MatD.GetVertLineProjection(c, V1, V1 + w,
                      V1 + u, ref Value);
            return Value;
        }

        /// <summary>
        /// Fills a variable area load: three magnitudes, the reference points in the plate's local
        /// x and y, and Force, which is the value at the contours' area centre. With two reference
        /// points, the third repeats the second in both force and position. Loads with a single
        /// point are left as they came in.
        /// </summary>
        private static void PrepareAreaLoadData2(AreaLoad ArLd, Km.KmUcs Ucs, Km.KmContour[] Conts, ref Km.KmLoadAreaData2 Dat2)
        {
            int NumRefPts = ArLd.NumRefPoints;
            if (NumRefPts > 1)
            {
                MathD.Vector3D ForceVector1 = GetForceVector(ArLd, 0);
                MathD.Vector3D ForceVector2 = GetForceVector(ArLd, 1);
                double Force1 = ForceVector1.Len();
                double Force2 = ForceVector2.Len();
                double Force3 = Force2;
                if (NumRefPts > 2)
                {
                    MathD.Vector3D ForceVector3 = GetForceVector(ArLd, 2);
                    Force3 = ForceVector3.Len();
                }
                MathD.Point3D RefPoint1 = GetRefPoint(ArLd, 0);
                MathD.Point3D RefPoint2 = GetRefPoint(ArLd, 1);
                MathD.Point3D RefPoint3 = RefPoint2;
                if (NumRefPts > 2)
                {
                    RefPoint3 = GetRefPoint(ArLd, 2);
                }

                // Forces are converted by a fixed factor, and points go from feet to millimetres
                // and then into the plate's UCS, keeping only x and y.
                Force1 *= 0.00033455380509874713;
                Km.Point3D ptA1 = (Km.Point3D)(RefPoint1 * 304.8);
                ptA1 = ((Km.IKmUcs)Ucs).Transform(ref ptA1, null);
                Force2 *= 0.00033455380509874713;
                RefPoint2 *= 304.8;
                Km.Point3D Pt2 = (Km.Point3D)RefPoint2;
                Pt2 = ((Km.IKmUcs)Ucs).Transform(ref Pt2, null);
                Force3 *= 0.00033455380509874713;
                RefPoint3 *= 304.8;
                Km.Point3D Pt3 = (Km.Point3D)RefPoint3;
                Pt3 = ((Km.IKmUcs)Ucs).Transform(ref Pt3, null);

                Dat2.Force1 = Force1;
                Dat2.Force2 = Force2;
                Dat2.Force3 = Force3;
                Dat2.Pt1.x = ptA1.x;
                Dat2.Pt1.y = ptA1.y;
                Dat2.Pt2.x = Pt2.x;
                Dat2.Pt2.y = Pt2.y;
                Dat2.Pt3.x = Pt3.x;
                Dat2.Pt3.y = Pt3.y;
                // With two reference points Pt3 equals Pt2, so unless all forces are equal
                // CalcValueAtC takes its collinear branch.
                Dat2.Force = CalcValueAtC(Dat2, CalcCenter(Conts));
            }
        }

        /// <summary>
        /// Adds an area load. The direction is the normalized sum of the given force vectors, and
        /// the magnitude is that of Force1 after a fixed factor. For example, Force1 (0,0,-2) and
        /// Force2 (0,0,-4) give direction (0,0,-1) and a magnitude based on 2. A host that has no
        /// KM plates is reported under kUnkLoadHost.
        /// </summary>
        private void AddAreaLoad(Km.KmLoadCase KmLc, AreaLoad ArLd)
        {
            System.Collections.Generic.List<Km.KmPlate> Plts = null;
            bool bIsHosted = false;
            Element ParentEl = GetLoadHost(ArLd);
            if (ParentEl != null)
            {
                if (!m_CreatedPlates.TryGetValue(ParentEl, out Plts))
                {
                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(ArLd);
                }
            }

            Km.KmLoadAreaData LoadArea = new Km.KmLoadAreaData();

            int NumRefPts = ArLd.NumRefPoints;
            MathD.Vector3D ForceVector = (MathD.Vector3D)ArLd.Force1;
            if (NumRefPts > 1)
            {
                ForceVector += (MathD.Vector3D)ArLd.Force2;
            }
            if (NumRefPts > 2)
            {
                ForceVector += (MathD.Vector3D)ArLd.Force3;
            }
            LoadArea.Force = ((MathD.Vector3D)ArLd.Force1).Len() * 0.00033455380509874713;
            LoadArea.ForceDir = ForceVector.Norm();
            if (Plts != null && bIsHosted)
            {
                LoadArea.IsHosted = 1;
                foreach (Km.KmPlate plt in Plts)
                {
                    Km.KmLoadArea AA = KmLc.Loads.AddAreaLoad(ref LoadArea, null, null, plt);
                    AA.HostPart = plt.Part;
                }
            }
            else
            {
                // The load's own outline defines a plane and contour groups, and each group
                // becomes a separate area load in that plane.
                Km.KmUcs aNewUcs = MathD.Contour.DefinePlane(new CurveEnumeratorAreaLoad(ArLd));
                LinkedList<Km.KmContour[]> Contss = MathD.Contour.DefineContours(ArLd, aNewUcs);
                foreach (Km.KmContour[] aConts in Contss)
                {
                    Km.KmLoadAreaData2 Dat2 = new Km.KmLoadAreaData2();
                    // Every group starts as a uniform load. With more than one reference point,
                    // PrepareAreaLoadData2 replaces the forces and points.
                    Dat2.Force = Dat2.Force1 = Dat2.Force2 = Dat2.Force3 = LoadArea.Force;
                    Dat2.ForceDir = LoadArea.ForceDir;
                    Dat2.IsHosted = LoadArea.IsHosted;
                    Dat2.IsProjective = LoadArea.IsProjective;
                    Dat2.Lcs = LoadArea.Lcs;
                    if (NumRefPts > 1)
                    {
                        PrepareAreaLoadData2(ArLd, aNewUcs, aConts, ref Dat2);
                    }
                    Array aContsArr = aConts;
                    KmLc.Loads.AddAreaLoad2(ref Dat2, ref aContsArr, aNewUcs);
                }
            }
        }

        /// <summary>
        /// Routes a load to its KM case. The case comes from a parameter id and must be one that
        /// CreateKmLoadCases created in this run; otherwise kUnkLCase is thrown. Point, line and
        /// area loads are handled, and any other LoadBase is ignored.
        /// </summary>
        private void CreateKmLoads(LoadBase Ld)
        {
            ElementId LcId = ParamRvt.GetParamId(Ld, (BuiltInParameter)(-1015000));
            LoadCase LCas = GetDocument().get_Element(LcId) as LoadCase;
            if (LCas == null)
            {
                throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLCase, null);
            }
            Km.KmLoadCase KmLc;
            if (!m_LCases.TryGetValue(LCas, out KmLc))
            {
                throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLCase, null);
            }
            if (Ld is PointLoad)
            {
                AddPointLoad(KmLc, (PointLoad)Ld);
            }
            else if (Ld is LineLoad)
            {
                AddLineLoad(KmLc, (LineLoad)Ld);
            }
            else if (Ld is AreaLoad)
            {
                AddAreaLoad(KmLc, (AreaLoad)Ld);
            }
        }

        /// <summary>
        /// Returns the element the boundary condition is attached to.
        /// </summary>
        private Element GetBoundaryConditionsHost(BoundaryConditions Bnd)
        {
            return Bnd.HostElement;
        }

        /// <summary>
        /// Rounds the B and H fields to whole numbers. Math.Round rounds .5 to even by default, so
        /// 12.5 becomes 12 and 13.5 becomes 14. Other fields keep their values.
        /// </summary>
        private void RoundDimensions(ref Km.KmLiraSectionDimensions StdDims)
        {
            StdDims.B = (float)(Math.Round(StdDims.B));
            StdDims.B1 = (float)(Math.Round(StdDims.B1));
            StdDims.B2 = (float)(Math.Round(StdDims.B2));
            StdDims.H = (float)(Math.Round(StdDims.H));
            StdDims.H1 = (float)(Math.Round(StdDims.H1));
            StdDims.H2 = (float)(Math.Round(StdDims.H2));
            StdDims.H3 = (float)(Math.Round(StdDims.H3));
        }

        /// <summary>
        /// Splits a symbol name at ';' and ',' into one name per steel component, then applies
        /// every regex replacement from the options, in their order. Empty pieces stay, so 'A,,B'
        /// gives three entries. Entry i is matched with component i in FindSrts.
        /// </summary>
        private string[] SymbolNameToSrtName(string strSymbName)
        {
            string[] InSections = strSymbName.Split(new char[] { ';', ',' });
            int i = 0;
            foreach (string src in InSections)
            {
                string tmp = src;
                foreach (KeyValuePair<string, string> kvp in m_Ops.Repls)
                {
                    tmp = Regex.Replace(tmp, kvp.Key, kvp.Value);
                }
                InSections[i] = tmp;
                i++;
            }
            return InSections;
        }

        /// <summary>
        /// Converts guessed beam data into SecData with one SteelProf per component and runs the
        /// .srt search. The section string, with its placeholders filled, is written back to
        /// SteelStr. Data that is not steel returns unchanged.
        /// </summary>
        private void FindSrts(RevitFamilyReference Inst, ref Km.KmBeamData Dat0)
        {
            if (Dat0.IsSteelSec == 0)
            {
                return;
            }

            SecData Dat = new SecData();
            Dat.Steel.Prof = new SteelProf[Dat0.SteelCompCnt];
            Dat.Steel.iType = Dat0.IsSteelSec;
            Dat.Steel.strSection = Dat0.SteelStr;
            for (int i = 0; i < Dat0.SteelCompCnt; i++)
            {
                SteelProf AA = new SteelProf();
                Km.KmShapeData Dt0 = Dat0.SteelComp[i];
                // The profile kind is the component type times 100, so type 3 gives 300. FindSrts
                // later divides by 100 to index its file and prefix tables.
                AA.eProf = (Km.SrtProfEnum)((int)Dt0.Type * 100);
                AA.Dims.B = (float)Dt0.B;
                AA.Dims.B = (float)Dt0.B;
                AA.Dims.D = (float)Dt0.D;
                AA.Dims.H = (float)Dt0.H;
                AA.Dims.R = (float)Dt0.R;
                AA.Dims.r1 = (float)Dt0.r1;
                AA.Dims.Tf = (float)Dt0.Tf;
                AA.Dims.Tw = (float)Dt0.Tw;
                AA.bIsColdFormed = (Dt0.IsColdFormed != 0);
                Dat.Steel.Prof[i] = AA;
            }
            FindSrts(Inst, ref Dat, true);
            Dat0.SteelStr = Dat.Steel.strSection;
        }

        /// <summary>
        /// Handles each steel component in turn. It rounds the dimensions, builds a search name and
        /// flags, and derives a steel name from the element's material, then looks both up in .srt
        /// files. Missing profiles or steels are added to .srt files through m_Writers and
        /// reported. Finally the {FileN}, {SteelFileN}, {ProfN} and {SteelN} placeholders of the
        /// section string are replaced for component N.
        /// </summary>
        private void FindSrts(RevitFamilyReference Inst, ref SecData Dat, bool bSectionWasGuessed)
        {
            string strDbDir = Utility.GetDir(LiraDirEnum.kDb);

            string[] InSections = null;
            if (bSectionWasGuessed)
            {
                InSections = SymbolNameToSrtName(Inst.Symbol.Name);
            }
            string strFileRes = null;
            string strLookRes = null;
            for (int i = 0; i < Dat.Steel.Prof.Length; i++)
            {
                SteelProf S = Dat.Steel.Prof[i];
                // Dimensions are rounded to two decimals, so 9.876 becomes 9.88.
                S.Dims.B = (float)Math.Round(S.Dims.B * 100.0) / 100.0f;
                S.Dims.B2 = (float)Math.Round(S.Dims.B2 * 100.0) / 100.0f;
                S.Dims.D = (float)Math.Round(S.Dims.D * 100.0) / 100.0f;
                S.Dims.D2 = (float)Math.Round(S.Dims.D2 * 100.0) / 100.0f;
                S.Dims.H = (float)Math.Round(S.Dims.H * 100.0) / 100.0f;
                S.Dims.R = (float)Math.Round(S.Dims.R * 100.0) / 100.0f;
                S.Dims.r1 = (float)Math.Round(S.Dims.r1 * 100.0) / 100.0f;
                S.Dims.r2 = (float)Math.Round(S.Dims.r2 * 100.0) / 100.0f;
                S.Dims.Slope = (float)Math.Round(S.Dims.Slope * 100.0) / 100.0f;
                S.Dims.Slope2 = (float)Math.Round(S.Dims.Slope2 * 100.0) / 100.0f;
                S.Dims.Tw = (float)Math.Round(S.Dims.Tw * 100.0) / 100.0f;
                S.Dims.Tf = (float)Math.Round(S.Dims.Tf * 100.0) / 100.0f;
                bool bIgnName = m_Ops.bIgnoreName;
                string strLook = S.strProf;
                int Fl = 0;
                // A guessed section takes its name from the matching piece of the symbol name.
                // With fewer pieces than components, a name 'HxBxTw' is built and name matching is
                // switched off. For example, H 200.4, B 100 and Tw 5.6 give '200x100x5.6'.
                if (bSectionWasGuessed)
                {
                    if (InSections.Length > i)
                    {
                        strLook = InSections[i];
                    }
                    else
                    {
                        bIgnName = true;
                        strLook = string.Format("{0}x{1}x{2}",
                          Math.Round(S.Dims.H), Math.Round(S.Dims.B), S.Dims.Tw);
                    }
                    // Matches a section string that begins with 'Section = AnglesT' followed by
                    // whitespace, with spaces allowed around '='.
                    bool bEqAnglesT = Regex.IsMatch(Dat.Steel.strSection, @"^\s*Section\s*=\s*AnglesT\s");
                    // The guessed search starts from all bits from 1 to 64, and the options add
                    // further bits; each bit is interpreted by FindProf5.
                    Fl = 1 + 2 + 4 + 8 + 16 + 32 + 64;

                    if (bIgnName)
                    {
                        Fl |= 512;
                    }
                    if (m_Ops.bIgnoreDims)
                    {
                        Fl |= 1024;
                    }
                    if (m_Ops.bIgnore1stLetter)
                    {
                        Fl |= 2048;
                    }
                    if (m_Ops.bIgnoreRs)
                    {
                        Fl |= 4096;
                    }
                    // For AnglesT, the symbol's spacing in millimetres, rounded to 0.1, is cut off
                    // the end of the name when it follows a non-digit. For example, spacing 10
                    // turns '2L50x5-10' into '2L50x5'. The number's text follows the current
                    // culture.
                    if (bEqAnglesT)
                    {
                        Fl |= 128;
                        double spc = ParamRvt.GetParamSpace(Inst.Symbol) * 304.8;
                        spc = Math.Round(spc * 10.0) / 10.0;
                        if (spc != 0)
                        {
                            string strSpc = "(\\D" + spc.ToString() + "$)";
                            Match MM = Regex.Match(strLook, strSpc);
                            if (MM.Success)
                            {
                                strLook = strLook.Substring(0, strLook.Length - MM.Groups[1].Length);
                            }
                        }
                    }
                }
                // Default steel data, used unless the material supplies other strength values.
                Km.SrtSteelData St = new Km.SrtSteelData();
                St.Tmin = 0.1f;
                St.Tmax = 150.0f;
                St.Ry = 23.5f;
                St.Ru = 36.0f;
                Material RvtMat = ParamRvt.GetMaterial(Inst.El);
                string strSteelLook;
                // The steel name is taken from the material name split at ' - '. With two or three
                // parts it is the last part, so 'Metal - Steel - S235' gives 'S235'. With more
                // parts it is everything from the third part on, so 'A - B - C - D' gives 'C - D'.
                if (RvtMat != null)
                {
                    strSteelLook = RvtMat.Name;
                    string[] ss = strSteelLook.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
                    if (ss.Length > 1)
                    {
                        if (ss.Length <= 3)
                        {
                            strSteelLook = ss[ss.Length - 1];
                        }
                        else
                        {
                            strSteelLook = ss[2];
                            for (int j = 3; j < ss.Length; j++)
                            {
                                strSteelLook += " - " + ss[j];
                            }
                        }
                    }
                    try
                    {
                        // Structural materials supply Ry and Ru from parameters, scaled by a fixed
                        // factor. A value of zero keeps the default.
                        if (ParamRvt.IsSrtMat(RvtMat))
                        {
                            double Ry = ParamRvt.GetParamDbl(RvtMat, (BuiltInParameter)(-1140318)) * 3.2808398950131235E-7;
                            double Ru = ParamRvt.GetParamDbl(RvtMat, (BuiltInParameter)(-1140319)) * 3.2808398950131235E-7;
                            if (Ry != 0)
                            {
                                St.Ry = (float)Ry;
                            }

                            if (Ru != 0)
                            {
                                St.Ru = (float)Ru;
                            }
                        }
                    }
                    catch (Exception)
                    {
                        // If the properties cannot be read, flag 4096 is added and the material is
                        // listed under kNoMatProperties.
                        Fl |= 4096;
                        m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoMatProperties, RvtMat.Name)].AddLast(RvtMat);
                    }
                }
                else
                {
                    // Without a material, the default steel name from the options is searched.
                    strSteelLook = m_Ops.strDefaultSteel;
                }
                string strSteelLookRes = "";
                string strSteelDir = strDbDir + "\\Revit\\Revit.steels.srt";
                bool bTheProf;
                // A guessed profile is searched in every opened file, using the built flags. A
                // profile that has its own .srt file is searched only there, first with flag 1 and
                // then with 1024. A match only on the second try is reported as
                // kProfExistsDimsDiff.
                if (bSectionWasGuessed)
                {
                    bTheProf = m_SrtFinder.FindProf5
                      (S.eProf, strLook, ref S.Dims, Fl, false, "STL", ref strFileRes, ref strLookRes);
                }
                else
                {
                    m_SrtFinder2.CloseFiles();
                    m_SrtFinder2.OpenFiles(strDbDir + "\\" + S.strProfSrtFile);

                    bool TheProf1 = m_SrtFinder2.FindProf5
                      (S.eProf, strLook, ref S.Dims, 1/*dimensions match*/, false, "STL", ref strFileRes, ref strLookRes);
                    bool TheProf2 = false;

                    if (!TheProf1)
                    {
                        TheProf2 = m_SrtFinder2.FindProf5
                          (S.eProf, strLook, ref S.Dims, 1024, false, "STL", ref strFileRes, ref strLookRes);
                        if (TheProf2)
                        {
                            m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kProfExistsDimsDiff, Inst.Symbol.Name)].AddLast(Inst.Symbol);
                        }
                    }
                    bTheProf = TheProf1 || TheProf2;
                }
                bool bTheSteel = true;
                // The steel is searched for guessed sections and for type values below 1065;
                // otherwise it counts as found.
                if (bSectionWasGuessed || Dat.Steel.iType < 1065)
                {
                    bTheSteel = m_SrtFinder.FindSteel(strSteelDir, strSteelLook, Fl, ref St, ref strSteelLookRes);
                }

                // When both are found, the names and the file returned by the finders are used.
                if (bTheProf && bTheSteel)
                {
                    strFileRes = strFileRes.ToLower();
                    strSteelDir = strSteelDir.ToLower();
                    strLook = strLookRes;
                    strSteelLook = strSteelLookRes;
                }
                else
                {
                    // A missing profile is added to the component's own .srt file if it names one.
                    // Otherwise it goes to Revit\<kind>.profiles.srt, with the kind taken from
                    // eProf / 100, so 300 gives I-shape.profiles.srt.
                    if (!bTheProf)
                    {
                        if (S.strProfSrtFile != null && S.strProfSrtFile.ToLower().EndsWith(".srt"))
                        {
                            strFileRes = strDbDir + "\\" + S.strProfSrtFile;
                        }
                        else
                        {
                            string[] ProfFiles =
                            {
                                "", "AngleEqual", "AngleInequal", "I-shape", "U-shape", "Plate", "Tee", "Pipe",
                                "TubeSquare", "TubeRect", "C-shape", "Round", "Square", "rope", "Z-shape"
                            };
                            strFileRes = strDbDir + "\\Revit\\" + ProfFiles[(int)S.eProf / 100] + ".profiles.srt";
                        }
                        string Pref = "";
                        Km.SrtWriter aWrt;
                        m_Writers.TryGetValue(strFileRes, out aWrt);
                        // One writer is made per file. When the file cannot be read, the writer is
                        // set up as a new file with the profile kind, prefix, norms and notes, and
                        // an empty note falls back to SRT_ANNOTATION.
                        if (aWrt == null)
                        {
                            aWrt = (Km.SrtWriter)KmCreator.New("Km.SrtWriter");
                            if (!aWrt.ReadFile(strFileRes))
                            {
                                string[] Prefixes =
                                {
                                    "", "L", "L", "I", "C", "—", "T", "o", "\u007F", "\u007F",
                                    "C", "•", "\u007F", "\u007F*", "\u007FZ"
                                };
                                Pref = Prefixes[(int)S.eProf / 100];
                                aWrt.ProfType = S.eProf;
                                aWrt.Prefix = Pref;
                                aWrt.ProfNorms = S.strNorms;
                                aWrt.ProfNote = S.strNote;
                                if (S.strNote == null || S.strNote == "")
                                {
                                    aWrt.ProfNote = Properties.Resources.SRT_ANNOTATION;
                                }
                                aWrt.FileNote = Properties.Resources.SRT_ANNOTATION;
                                aWrt.IsColdFormed = S.bIsColdFormed;
                            }
                            m_Writers.Add(strFileRes, aWrt);
                        }
                        Km.SrtProfData3 Prf = new Km.SrtProfData3();
                        aWrt.ComputeProfData3(ref S.Dims, S.bIsColdFormed, false, 0, ref Prf);
                        // For AnglesT, a leading '2' not followed by a digit is dropped, so
                        // '2L50x5' becomes 'L50x5'. Then a first character equal to the first
                        // character of the new file's prefix is removed.
                        if (bSectionWasGuessed)
                        {
                            if ((((Fl & 128) != 0) &&
                                    strLook.Length > 2) &&
                                    strLook[0] == '2')
                            {
                                if (strLook[1] < '0' || strLook[1] > '9')
                                {
                                    strLook = strLook.Remove(0, 1);
                                }
                            }

                            if ((Pref.Length != 0) && Pref[0] == strLook[0])
                            {
                                strLook = strLook.Remove(0, 1);
                            }
                        }
                        // AddProf3 returning true is reported as kProfNX and false as kProfExists,
                        // both naming the profile.
                        if (aWrt.AddProf3(strLook, ref Prf))
                        {
                            m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kProfNX, strLook)].AddLast(Inst.Symbol);
                        }
                        else
                        {
                            m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kProfExists, strLook)].AddLast(Inst.Symbol);
                        }
                    }
                    // A missing steel is added to the steels file, with writers cached the same
                    // way. AddSteel returning true gives kSteelNX, and false gives kSteelExists.
                    if (!bTheSteel)
                    {
                        Km.SrtWriter aWrt;
                        if (!m_Writers.TryGetValue(strSteelDir, out aWrt))
                        {
                            aWrt = (Km.SrtWriter)KmCreator.New("Km.SrtWriter");
                            if (!aWrt.ReadFile(strSteelDir))
                            {
                                aWrt.ProfType = (Km.SrtProfEnum)300;
                                aWrt.SteelNote = Properties.Resources.SRT_ANNOTATION;
                                aWrt.FileNote = Properties.Resources.SRT_ANNOTATION;
                            }
                            m_Writers.Add(strSteelDir, aWrt);
                        }
                        Array aStl = Array.CreateInstance(typeof(Km.SrtSteelData), 1);
                        aStl.SetValue(St, 0);
                        if (aWrt.AddSteel(strSteelLook, "", ref aStl))
                        {
                            m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kSteelNX, strSteelLook)].AddLast(Inst.Symbol);
                        }
                        else
                        {
                            m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kSteelExists, strSteelLook)].AddLast(Inst.Symbol);
                        }
                    }
                }
                // Paths are lower-cased before they are written into the section string.
                strFileRes = strFileRes.ToLower();
                strSteelDir = strSteelDir.ToLower();
                string itoa = i.ToString();
                // Component 0 fills {File0}, {SteelFile0}, {Prof0} and {Steel0}, component 1 fills
                // the ones ending in 1, and so on.
                Dat.Steel.strSection = Dat.Steel.strSection.Replace("{File" + itoa + "}", strFileRes);
                Dat.Steel.strSection = Dat.Steel.strSection.Replace("{SteelFile" + itoa + "}", strSteelDir);
                Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Prof" + itoa + "}", strLook);
                Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Steel" + itoa + "}", strSteelLook);
            }
        }

        private bool IsAnalyticalMaterialSet(Element RvtEl)
        {
            return false;
        }

        /// <summary>
        /// Lists the element under kNoMatProperties when it has no material, then passes the
        /// material, possibly null, to the Material overload.
        /// </summary>
        private bool FillMaterial(Element El, Km.KmMaterial KmMat)
        {
            Material RvtMat = ParamRvt.GetMaterial(El);
            if (RvtMat == null && !IsAnalyticalMaterialSet(El))
            {
                m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoMatProperties, null)].AddLast(El);
            }
            return FillMaterial(RvtMat, KmMat);
        }

        /// <summary>
        /// True when the integer parameter read from the material is above zero.
        /// </summary>
        private bool IsStructuralMaterial(Material Mat)
        {
            bool bRes = false;
            if (ParamRvt.GetParamInt(Mat, (BuiltInParameter)(-1140400)) > 0)
            {
                bRes = true;
            }
            return bRes;
        }

        /// <summary>
        /// Builds a plate section from a layered type, walking the layers from last to first and
        /// summing all thicknesses. The main layer is a Structure layer. A later one replaces it
        /// when its stiffness parameter is larger, or when both are zero and it is thicker. Deck
        /// layers next to the main layer are kept as SLyr and apprLyr. A new section is added to
        /// the model on every call, with thickness in millimetres rounded to 0.1.
        /// </summary>
        private Km.KmPlateSection FindPlateSection(Element Fl, CompoundStructureLayerArray Lyrs, Element RvtPlate)
        {
            CompoundStructureLayer SLyr = null;
            CompoundStructureLayer apprLyr = null;
            CompoundStructureLayer metLyr = null;
            CompoundStructureLayer lastLyr = null;

            double rvtThickness = 0;
            for (int i = Lyrs.Size - 1; i >= 0; i--)
            {
                CompoundStructureLayer Lyr = Lyrs[i];
                rvtThickness += Lyr.Thickness;
                CompoundStructureLayerFunction fnop = Lyr.Function;
                // A deck becomes SLyr if none is set yet, and apprLyr when it is walked right
                // after the main layer. Both can end up as the same layer.
                if (fnop == CompoundStructureLayerFunction.StructuralDeck)
                {
                    if (SLyr == null)
                    {
                        SLyr = Lyr;
                    }
                    if (SLyr != null && apprLyr == null && lastLyr != null && lastLyr == metLyr)
                    {
                        apprLyr = Lyr;
                    }
                }
                if (fnop == CompoundStructureLayerFunction.Structure)
                {
                    // Choosing a new main layer drops the deck choices made for the old one.
                    if (metLyr == null)
                    {
                        metLyr = Lyr;
                        apprLyr = null;
                        SLyr = null;
                    }
                    else
                    {
                        double StructuralPropP = 0;
                        double StructuralPropA = 0;
                        double thick1 = metLyr.Thickness;
                        double thick2 = Lyr.Thickness;
                        Material MatP = GetLayerMaterial(metLyr);
                        Material MatA = GetLayerMaterial(Lyr);
                        if (IsStructuralMaterial(MatP))
                        {
                            // Stiffness values are scaled by a fixed factor, and a material that
                            // is not structural counts as 0.
                            StructuralPropP = ParamRvt.GetParamDbl(MatP, (BuiltInParameter)(-1140300)) * 3.2808398950131235E-6;
                        }
                        if (IsStructuralMaterial(MatA))
                        {
                            StructuralPropA = ParamRvt.GetParamDbl(MatA, (BuiltInParameter)(-1140300)) * 3.2808398950131235E-6;
                        }
                        if (StructuralPropP < StructuralPropA ||
                            StructuralPropP == 0 && StructuralPropA == 0 && thick1 < thick2)
                        {
                            metLyr = Lyr;
                            apprLyr = null;
                            SLyr = null;
                        }
                    }
                    // A deck walked right before the new main layer becomes SLyr.
                    if (metLyr == Lyr && lastLyr != null && lastLyr.Function == CompoundStructureLayerFunction.StructuralDeck)
                    {
                        SLyr = lastLyr;
                    }
                }
                lastLyr = Lyr;
            }
            double dbThickness = 0;
            Km.KmPlateSection KmSec = m_KmModel.PlateSections.Add();
            if (metLyr != null)
            {
                // Thickness of the main layer in millimetres, so 0.656 ft gives about 200.
                dbThickness = metLyr.Thickness * 304.8;
                int slm = -1;
                int slw = -1;
                if (SLyr != null)
                {
                    slm = (int)SLyr.DeckUsage;
                }
                if (apprLyr != null)
                {
                    slw = (int)apprLyr.DeckUsage;
                }
                double dbThicknessSub = 0;
                double dbThicknessTop = 0;
                double MetalDeckThickness = 0;
                // A deck whose DeckUsage is 0 subtracts its profile height, but only while more
                // than 1 mm would remain. For example, 200 with a 50 mm deck gives 150, while 50
                // with 50 keeps 50.
                if (slm == 0)
                {
                    MetalDeckThickness = GetMetalDeckThickness(GetDeckProfile(SLyr));
                    dbThicknessSub = MetalDeckThickness;
                }
                if (slw == 0)
                {
                    MetalDeckThickness = GetMetalDeckThickness(GetDeckProfile(apprLyr));
                    dbThicknessTop = MetalDeckThickness;
                }
                if (dbThickness > dbThicknessSub + dbThicknessTop + 1)
                {
                    dbThickness -= dbThicknessSub + dbThicknessTop;
                }
                // The material comes from the main layer, and a missing one is reported as
                // kDefMatProperties.
                Material LyrMat = GetLayerMaterial(metLyr);
                if (LyrMat == null && !IsAnalyticalMaterialSet(RvtPlate))
                {
                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
                }
                FillMaterial(LyrMat, KmSec.Material);
            }
            else if (SLyr != null)
            {
                // With only a deck, the section is as thick as the deck profile, gets default
                // material, and is reported as kDefMatProperties.
                dbThickness = GetMetalDeckThickness(GetDeckProfile(SLyr));
                FillMaterial(null, KmSec.Material);
                if (!IsAnalyticalMaterialSet(RvtPlate))
                {
                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
                }
            }
            else
            {
                // With neither a structure layer nor a deck, the total layer thickness is used
                // with default material.
                dbThickness = rvtThickness * 304.8;
                FillMaterial(null, KmSec.Material);
                if (!IsAnalyticalMaterialSet(RvtPlate))
                {
                    m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
                }
            }
            // Rounded to 0.1 mm, so 152.44 becomes 152.4.
            KmSec.Thickness = Math.Round(dbThickness * 10.0) / 10.0;
            return KmSec;
        }

        /// <summary>
        /// Height of a deck profile: its bounding box extent along Y in millimetres, or 0 when the
        /// Y bounds are not enabled.
        /// </summary>
        private double GetMetalDeckThickness(FamilySymbol Prof)
        {
            double th = 0;
            BoundingBoxXYZ bb = Prof.get_BoundingBox(null);
            if (bb.get_MaxEnabled(1) && (bb.get_MinEnabled(1)))
            {
                th = (bb.Max.Y - bb.Min.Y) * 304.8;
            }
            return th;
        }

        /// <summary>
        /// Point support data from a boundary condition. A slot set to -1.0 is free. A spring flag
        /// then puts the named spring modulus, scaled by a fixed factor, into the same slot, and
        /// other values leave the slot at its default. nType 0 frees FX and nType 2 gives FX a
        /// spring value. The five fixity flags drive FY, FZ, FUX, FUY and FUZ, in that order.
        /// </summary>
        private Km.KmFixityPointData GetPointFixityData(BoundaryConditions Bnd)
        {
            Km.KmFixityPointData FD = new Km.KmFixityPointData();

            int nType = ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140502));

            RvtFixedEnum nFixStrX = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140503));
            RvtFixedEnum nFixStrY = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140504));
            RvtFixedEnum nFixStrZ = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140505));
            RvtFixedEnum nFixRotX = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140506));
            RvtFixedEnum nFixRotY = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140507));

            if (nType == 0)
            {
                FD.FX = -1.0;
            }
            if (nFixStrX == RvtFixedEnum.kFree)
            {
                FD.FY = -1.0;
            }
            if (nFixStrY == RvtFixedEnum.kFree)
            {
                FD.FZ = -1.0;
            }
            if (nFixStrZ == RvtFixedEnum.kFree)
            {
                FD.FUX = -1.0;
            }
            if (nFixRotX == RvtFixedEnum.kFree)
            {
                FD.FUY = -1.0;
            }
            if (nFixRotY == RvtFixedEnum.kFree)
            {
                FD.FUZ = -1.0;
            }
            if (nType == 2)
            {
                FD.FX = ParamRvt.GetParamDbl(Bnd, "X Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 1.0197199979409813E-4;
            }
            if (nFixStrX == RvtFixedEnum.kSpring)
            {
                FD.FY = ParamRvt.GetParamDbl(Bnd, "Y Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 1.0197199979409813E-4;
            }
            if (nFixStrY == RvtFixedEnum.kSpring)
            {
                FD.FZ = ParamRvt.GetParamDbl(Bnd, "Z Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 1.0197199979409813E-4;
            }
            if (nFixStrZ == RvtFixedEnum.kSpring)
            {
                FD.FUX = ParamRvt.GetParamDbl(Bnd, "X Spring Modulus", (BuiltInParameterGroup)(-5000147)) * 9.473508775751091E-6;
            }
            if (nFixRotX == RvtFixedEnum.kSpring)
            {
                FD.FUY = ParamRvt.GetParamDbl(Bnd, "Y Spring Modulus", (BuiltInParameterGroup)(-5000147)) * 9.473508775751091E-6;
            }
            if (nFixRotY == RvtFixedEnum.kSpring)
            {
                FD.FUZ = ParamRvt.GetParamDbl(Bnd, "Z Spring Modulus", (BuiltInParameterGroup)(-5000147)) * 9.473508775751091E-6;
            }

            return FD;
        }

        /// <summary>
        /// Line support version: nType and three flags drive FX, FY, FZ and FUX, with spring values
        /// scaled by their own factors.
        /// </summary>
        private Km.KmFixityLineData GetLineFixityData(BoundaryConditions Bnd)
        {
            Km.KmFixityLineData FD = new Km.KmFixityLineData();

            int nType = ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140502));

            RvtFixedEnum nFixStrX = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140503));
            RvtFixedEnum nFixStrY = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140504));
            RvtFixedEnum nFixStrZ = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140505));

            if (nType == 0)
            {
                FD.FX = -1.0;
            }
            if (nFixStrX == RvtFixedEnum.kFree)
            {
                FD.FY = -1.0;
            }
            if (nFixStrY == RvtFixedEnum.kFree)
            {
                FD.FZ = -1.0;
            }
            if (nFixStrZ == RvtFixedEnum.kFree)
            {
                FD.FUX = -1.0;
            }
            if (nType == 2)
            {
                FD.FX = ParamRvt.GetParamDbl(Bnd, "X Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 3.3455380509874713E-4;
            }
            if (nFixStrX == RvtFixedEnum.kSpring)
            {
                FD.FY = ParamRvt.GetParamDbl(Bnd, "Y Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 3.3455380509874713E-4;
            }
            if (nFixStrY == RvtFixedEnum.kSpring)
            {
                FD.FZ = ParamRvt.GetParamDbl(Bnd, "Z Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 3.3455380509874713E-4;
            }
            if (nFixStrZ == RvtFixedEnum.kSpring)
            {
                FD.FUX = ParamRvt.GetParamDbl(Bnd, "X Spring Modulus", (BuiltInParameterGroup)(-5000147)) * 3.108106553724112E-5;
            }

            return FD;
        }

        /// <summary>
        /// Area support version: nType and two flags drive FX, FY and FZ.
        /// </summary>
        private Km.KmFixityAreaData GetAreaFixityData(BoundaryConditions Bnd)
        {
            Km.KmFixityAreaData FD = new Km.KmFixityAreaData();

            int nType = ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140502));

            RvtFixedEnum nFixStrX = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140503));
            RvtFixedEnum nFixStrY = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, (BuiltInParameter)(-1140504));

            if (nType == 0)
            {
                FD.FX = -1.0;
            }
            if (nFixStrX == RvtFixedEnum.kFree)
            {
                FD.FY = -1.0;
            }
            if (nFixStrY == RvtFixedEnum.kFree)
            {
                FD.FZ = -1.0;
            }

            if (nType == 2)
            {
                FD.FX = ParamRvt.GetParamDbl(Bnd, "X Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 0.0010976174707964144;
            }
            if (nFixStrX == RvtFixedEnum.kSpring)
            {
                FD.FY = ParamRvt.GetParamDbl(Bnd, "Y Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 0.0010976174707964144;
            }
            if (nFixStrY == RvtFixedEnum.kSpring)
            {
                FD.FZ = ParamRvt.GetParamDbl(Bnd, "Z Spring Modulus", (BuiltInParameterGroup)(-5000146)) * 0.0010976174707964144;
            }

            return FD;
        }

        #region Public Static Methods
        /// <summary>
        /// Maps error objects to model elements that can be selected. Symbol errors map to framing
        /// instances of that symbol with an analytical model, and material errors to such instances
        /// made of that material. Floor and wall type errors map to floors and walls of that type
        /// with an analytical model. Load cases map to nothing, and any other element maps to
        /// itself. Every document element is checked against every error, and an element matching
        /// several errors is added once per match. ErrEls must not be empty, since the document is
        /// taken from its first element.
        /// </summary>
        public static void TranslateErrObjsToVisibleObjs(LinkedList<Element> ErrEls, System.Collections.Generic.List<Element> Ret)
        {
            // Capacity is only raised in advance; the final count can differ from it.
            Ret.Capacity += ErrEls.Count;
            System.Collections.Generic.IEnumerator<Element> Ie = GetElementIterator(ErrEls.First.Value.Document);
            Ie.Reset();
            while (Ie.MoveNext())
            {
                Element It = Ie.Current;
                foreach (Element Err in ErrEls)
                {
                    if (Err is FamilySymbol)
                    {
                        FamilyInstance FI = It as FamilyInstance;
                        if (FI != null)
                        {
                            if ((Value(FI.Symbol.Id) == Value(Err.Id)) && (GetAnalyticalModelFrame(FI) != null))
                            {
                                Ret.Add(FI);
                            }
                        }
                    }
                    else if (Err is Material)
                    {
                        FamilyInstance FI = It as FamilyInstance;
                        if (FI != null && GetAnalyticalModelFrame(FI) != null)
                        {
                            Material FIMat = ParamRvt.GetMaterial(FI);
                            if (FIMat != null && Value(FIMat.Id) == Value(Err.Id))
                            {
                                Ret.Add(FI);
                            }
                        }
                    }
                    else if (Err is FloorType)
                    {
                        Floor Fl = It as Floor;
                        if ((Fl != null))
                        {
                            if ((Value(Fl.FloorType.Id) == Value(Err.Id) && (GetAnalyticalModelFloor(Fl) != null)))
                            {
                                Ret.Add(Fl);
                            }
                        }
                    }
                    else if (Err is WallType)
                    {
                        Wall Wl = It as Wall;
                        if ((Wl != null))
                        {
                            if ((Value(Wl.WallType.Id) == Value(Err.Id) && (GetAnalyticalModelWall(Wl) != null)))
                            {
                                Ret.Add(Wl);
                            }
                        }
                    }
                    else if (Err is LoadCase)
                    {

                    }
                    else
                    {
                        if (Value(It.Id) == Value(Err.Id))
                        {
                            Ret.Add(It);
                        }
                    }
                }
            }
        }
        #endregion

        #region Public & Static & Inline Methods
        /// <summary>
        /// Integer value of an element id, widened to long.
        /// </summary>
        public static long Value(ElementId ElId)
        {
            return ElId.IntegerValue;
        }

        static private AnalyticalModel GetAnalyticalModelWall(Wall W)
        {
            return GetAnalyticalModel(W);
        }

        static private AnalyticalModel GetAnalyticalModelFloor(Floor W)
        {
            return GetAnalyticalModel(W);
        }

        static private AnalyticalModel GetAnalyticalModelFrame(FamilyInstance W)
        {
            return GetAnalyticalModel(W);
        }

        static private AnalyticalModel GetAnalyticalModelFrame(Element W)
        {
            return GetAnalyticalModel(W);
        }

        // In this "wrapper" creates local variable and then return it, to use return value type inference
        static internal AnalyticalModel GetAnalyticalModel(Element El)
        {
            AnalyticalModel An = null;
            if (An == null && El != null)
            {
                An = El.GetAnalyticalModel();
            }
            return An;
        }

        /// <summary>
        /// The wall, floor and frame versions all request the same curve type value.
        /// </summary>
        static private IList<Curve> GetCurvesWall(AnalyticalModel AnMod)
        {
            return AnMod.GetCurves((AnalyticalCurveType)3);
        }

        static private IList<Curve> GetCurvesFloor(AnalyticalModel AnMod)
        {
            return AnMod.GetCurves((AnalyticalCurveType)3);
        }

        static private IList<Curve> GetCurvesFrame(AnalyticalModel AnMod)
        {
            return AnMod.GetCurves((AnalyticalCurveType)3);
        }

        public static int GetSize(IList<XYZ> A)
        {
            return A.Count;
        }

        public static int GetSize(IList<Curve> A)
        {
            return A.Count;
        }

        public static XYZ GetItem(IList<XYZ> A, int i)
        {
            return A[i];
        }

        public static Curve GetItem(IList<Curve> A, int i)
        {
            return A[i];
        }

        static public void Dispose(IList<XYZ> A)
        {
        }

        /// <summary>
        /// All elements of the document, types and instances alike, as one enumerator over the list
        /// built by ToElements.
        /// </summary>
        private static IEnumerator<Element> GetElementIterator(Document Doc)
        {
            FilteredElementCollector fc0 = new FilteredElementCollector(Doc);
            FilteredElementCollector fc = new FilteredElementCollector(Doc);
            fc0.WhereElementIsElementType();
            fc.WhereElementIsNotElementType();
            fc.UnionWith(fc0);
            return fc.ToElements().GetEnumerator();
        }



        private Material GetLayerMaterial(CompoundStructureLayer Lyr)
        {
            Material aLayerMaterial = Lyr.Material;
            return aLayerMaterial;
        }

        private FamilySymbol GetDeckProfile(CompoundStructureLayer Lyr)
        {
            FamilySymbol prf = Lyr.DeckProfile;
            return prf;
        }
        #endregion

        /// <summary>
        /// A null element is not visible. A null id set means no filter, so everything counts as
        /// visible. Otherwise the element's id value must be in the set.
        /// </summary>
        private bool IsVisible(Element El, System.Collections.Generic.SortedDictionary<long, bool> VisibleIds)
        {
            if (El == null)
            {
                return false;
            }
            if (VisibleIds == null)
            {
                return true;
            }
            if (VisibleIds.ContainsKey(Value(El.Id)))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Writes the document as IFC inside a transaction that is rolled back afterwards, so
        /// changes made during the export do not stay in the model. The path is split at its last
        /// backslash: 'C:\out\a.ifc' gives folder 'C:\out' and name 'a.ifc'. Without a backslash
        /// the folder is empty.
        /// </summary>
        private void ExportToIfcFile(string FileName, bool bExportonlyVisible)
        {
            Document Doc = GetDocument();
            Autodesk.Revit.DB.Transaction Ts = new Transaction(Doc, "Dummy");
            Ts.Start();
            string DPath = "";
            string FName = FileName;
            for (int i = FileName.Length - 1; i >= 0; i--)
            {
                if (FileName[i] == '\\')
                {
                    DPath = FileName.Substring(0, i);
                    FName = FileName.Substring(i + 1);
                    break;
                }
            }

            Autodesk.Revit.DB.IFCExportOptions exportOptions = null;
            Doc.Export(DPath, FName, exportOptions);
            Ts.RollBack();
        }

        /// <summary>
        /// Opens a file in the analysis program, and throws kErrorNoLiraKmFile when the file is
        /// missing. If the mutex named after GetLiraRegistryProduct in upper case can be opened,
        /// the file goes straight to the shell. Otherwise the executable from the first KM
        /// directory is started with the file, and the shell is used only if that start fails. A
        /// failed shell call throws kErrorOpenVisor.
        /// </summary>
        private void OpenInVisor(string FileName)
        {
            if (!File.Exists(FileName))
            {
                throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kErrorNoLiraKmFile, FileName);
            }
            Mutex m = null;
            try
            {
                m = Mutex.OpenExisting(Utility.GetLiraRegistryProduct().ToUpper());
            }
            catch
            {
            }
            Process p = null;
            if (m == null)
            {
                ProcessStartInfo pi = new ProcessStartInfo();
                pi.FileName = Utility.GetKmDirs().GetDir(0) + "\\LiraFEM.exe";
                pi.WindowStyle = ProcessWindowStyle.Normal;
                pi.Arguments = FileName;
                // A path containing spaces is quoted so that it arrives as one argument.
                if (FileName.IndexOf(' ') > -1)
                {
                    pi.Arguments = "\"" + pi.Arguments + "\"";
                }
                pi.UseShellExecute = false;
                try
                {
                    p = Process.Start(pi);
                }
                catch
                {
                }
            }
            if (m != null || p == null)
            {
                Utility.ShellExecuteInfo seinfo = new Utility.ShellExecuteInfo();

                seinfo.Size = Marshal.SizeOf(seinfo);
                seinfo.Mask = 1;
                seinfo.Verb = "open";
                seinfo.File = FileName;
                seinfo.Show = 1;
                seinfo.Class = "LiraFEM.Document";
                if (0 == Utility.ShellExecuteEx(ref seinfo))
                {
                    throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kErrorOpenVisor, null);
                }
            }
        }

        /// <summary>
        /// Starts the application and imports whatever exists. Both files go into a new document,
        /// and a single file is imported on its own. kErrorOpen0Files is thrown when neither
        /// exists.
        /// </summary>
        private void OpenInSapfir(string LiraKmFileName, string IfcFileName)
        {
            SapfirApplication A = new SapfirApplication(true);
            A.RunApp();
            bool ifc = File.Exists(IfcFileName);
            bool lir = File.Exists(LiraKmFileName);

            if (ifc && lir)
            {
                A.NewDocument().ImportRevitModel(IfcFileName, LiraKmFileName);
            }
            else if (ifc || lir)
            {
                A.ImportFile(lir ? LiraKmFileName : IfcFileName);
            }
            else
            {
                throw new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kErrorOpen0Files, null);
            }
        }

        /// <summary>
        /// Builds an S2L file through the application. It exports to a temporary model file, writes
        /// a temporary settings file naming that model and the S2L target, and hands the settings
        /// file to OpenInSapfir. An empty model file ends the method without further action.
        /// </summary>
        private void ExportToS2LFile(string FileName, bool bDoIntersect, bool bDoMesh, bool bVisibleOnly)
        {
            // Create temp LiraKm
            string LiraKmFileName = System.IO.Path.GetTempFileName();
            ExportToLiraKmFile(LiraKmFileName, bVisibleOnly);
            if (new FileInfo(LiraKmFileName).Length < 1)
            {
                return;
            }

            // Create temp .set file
            string SetFileName = System.IO.Path.GetTempFileName();

            string[] Strs =
            {
        "[KmImport]",
        "ModelFile = " + LiraKmFileName,
        "Mode = PassModelFromRevit",
        "DoIntersect = " + (bDoIntersect ? 1 : 0),
        "DoMesh = " + (bDoMesh ? 1 : 0),
        "S2LFileName = " + FileName,
        // Rc Norms
        "RcNorms = 7"
      };
            // Encoding.Unicode writes UTF-16 with a byte order mark, and the flags are written as
            // 1 or 0.
            File.WriteAllLines(SetFileName, Strs, System.Text.Encoding.Unicode);

            // An empty IFC name fails File.Exists, so OpenInSapfir imports the settings file on
            // its own.
            OpenInSapfir(SetFileName, "");
        }

        /// <summary>
        /// Filled on first use by GetDocument.
        /// </summary>
        private Document m_Doc;
        /// <summary>
        /// Instance data for beam creation. PartId becomes each beam's Part, and FacingFlipped
        /// reverses the beams.
        /// </summary>
        internal struct RevitFamilyReference
        {
            public ElementId PartId;
            public Element El;
            public FamilySymbol Symbol;
            public bool  FacingFlipped;

            /// <summary>
            /// FacingFlipped defaults to false.
            /// </summary>
            public RevitFamilyReference(ElementId id, Element e, FamilySymbol s, bool f=false)
            {
                this.PartId = id; this.El = e; this.Symbol = s; this.FacingFlipped = f;
            }
        }
      
        const byte XKEY_DIV_STEP = 11;
        const byte XKEY_COINC = 12;
        const byte XKEY_ARB_IN_PERP = 13;
        const byte XKEY_ARM_LEN = 14;
        const byte XKEY_SPF_MAT = 16;
        const byte XKEY_PYLON_R = 17;
        const byte XKEY_BAR_LTN = 18;
        const byte XKEY_ISC_MODE = 19;
        const byte XKEY_ISC_EPS = 20;
        const byte XKEY_BAR_HINGES = 21;
        const byte XKEY_FORCE_IN_POINTS = 15;
        const byte XKEY_TRI_OPTS = 11;
        const byte XKEY_SUPPORT = 15;
    }
}
