/*
 * Builds an in-memory KM model from Revit structural elements and drives its export through a
 * shared modeless form. The constructor starts the native KM library, creates the section finders
 * and sets the thread culture. Execute only shows the form with default file names. ExecuteExport,
 * triggered from the form, runs whichever exports are ticked and then reports the errors collected
 * in m_Errors. Before any element is converted, Initialize must give each run a fresh model and
 * empty caches. The Create* methods then turn analytical members into beams and analytical panels
 * into plates, reusing one section per cache key.
 */
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using System.Runtime.InteropServices;
using System.Threading;
using MathD;
using ExcIcf = Exceptions.ExportToLiraException;
using MK = MathD.MatD;
using PT3D = MathD.Point3D;
using LN3D = MathD.Line3D;
using PT2D = MathD.Point2D;
using LN2D = MathD.Line2D;
using REF = RalriZo.ExportToLira.RevitFamilyReference;
using BS = RalriZo.RvtBeamSection;
using KMBS = RalriZo.KmBeamSection;
using KML = KM.KmLiraBeamSection;

using DefMats = System.Tuple<Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId, Autodesk.Revit.DB.ElementId>;

namespace RalriZo
{
  /// <summary>
  /// Class implements the Autodesk.Revit.UI.IExternalCommand interface.
  /// </summary>
  [Transaction(TransactionMode.Manual)]
  [Regeneration(RegenerationOption.Manual)]
  public partial class ExportToLira : IExternalCommand
  {
    /// <summary>
    /// Set by Initialize; ExecuteExport later passes it to the ErrorsForm.
    /// </summary>
    ExternalCommandData m_CmdData;
    /// <summary>
    /// Replaced by a new, freshly initialised model on every Initialize call, so grid axes,
    /// sections and beams never carry over between exports.
    /// </summary>
    KM.KmModel m_KmModel;
    BrepFinder m_BrepFinder;
    KM.KmBrepGuesser m_BrepGuesser;
    /// <summary>
    /// Only m_SrtFinder is opened in Initialize; FindSrts uses the opened files to look up steel
    /// section data.
    /// </summary>
    KM.SrtFinder m_SrtFinder, m_SrtFinder2;
    /// <summary>
    /// bPassDefMats is read in CreateKmBeams to decide whether default analysis materials are
    /// assigned.
    /// </summary>
    SapfirFeaOptions m_FeaOps = new SapfirFeaOptions();
    ExportOptions m_Ops;
    SortedDictionary<string, KM.SrtWriter> m_Writers;

    /// <summary>
    /// Groups elements under equal errors, as decided by ExceptionComparer, so one message can list
    /// many elements; ExecuteExport uses its Count to choose between the OK and warnings messages.
    /// </summary>
    Map<Exception,LinkedList<Element>> m_Errors;
    /// <summary>
    /// Keyed by symbol plus material, so each such pair yields one beam section, added to the model
    /// only once.
    /// </summary>
    SortedDictionary<BS, KMBS> m_BeamsSecs;
    /// <summary>
    /// The Revit-keyed caches and the created-element maps are ordered by the same m_s_RvtComparer.
    /// </summary>
    SortedDictionary<FloorType,        KM.KmPlateSection> m_FloorSecs;
    SortedDictionary<WallType,         KM.KmPlateSection> m_WallSecs;
    SortedDictionary<Tuple<Material, double>, KM.KmPlateSection>  m_PanelSecs;
    SortedDictionary<LoadCase,KM.KmLoadCase> m_LCases;

    /// <summary>
    /// Lets CreateKmBeamsAM skip analytical members that already produced beams.
    /// </summary>
    Map<Element, System.Collections.Generic.List<KM.KmBeam>> m_CreatedBeams;
    SortedDictionary<Element,System.Collections.Generic.List<KM.KmPlate>> m_CreatedPlates;

    /// <summary>
    /// Called once in the constructor; its pair KmDeinitialize runs in the finalizer.
    /// </summary>
    [DllImport("KM.dll", EntryPoint = "KmInitialize")]
    static extern int KmInitialize();

    [DllImport("KM.dll", EntryPoint = "KmDeinitialize")]
    static extern int KmDeinitialize();

    /// <summary>
    /// The expression is marshalled as a BSTR by reference and the numeric result comes back
    /// through pfVal.
    /// </summary>
    [DllImport("SapMU.dll",
      CharSet = CharSet.Unicode,
      EntryPoint = "BaseCalc_Evaluate2")]
    static extern int BaseCalc_Evaluate2(
      [MarshalAs(UnmanagedType.BStr)]ref string strExpression,
      string strVal,
      ref double pfVal);

    /// <summary>
    /// Order matters here: the directory is pushed and the registration updated before
    /// KmInitialize, and the KM objects are created only after it.
    /// </summary>
    public ExportToLira()
    {
      m_Ops = new ExportOptions();

      m_Writers = new SortedDictionary<string, KM.SrtWriter>();

      m_BeamsSecs = new SortedDictionary<BS, KMBS>();

      m_FloorSecs = new SortedDictionary<FloorType, KM.KmPlateSection>(m_s_RvtComparer);
      m_WallSecs = new SortedDictionary<WallType, KM.KmPlateSection>(m_s_RvtComparer);
      m_PanelSecs = new SortedDictionary<Tuple<Material, double>, KM.KmPlateSection>(m_s_RvtComparer);
      m_LCases = new SortedDictionary<LoadCase, KM.KmLoadCase>(m_s_RvtComparer);

      m_CreatedBeams = new Map<Element, System.Collections.Generic.List<KM.KmBeam>>(m_s_RvtComparer);
      m_CreatedPlates = new SortedDictionary<Element, System.Collections.Generic.List<KM.KmPlate>>(m_s_RvtComparer);

      m_Errors = new Map<Exception,LinkedList<Element>>(new ExceptionComparer());

      m_BrepFinder = new BrepFinder();

      KmCreator.PushCurrentDirectory();
      KmCreator.UpdateLiraKmTlbRegistration();

      KmInitialize();

      m_BrepGuesser = (KM.KmBrepGuesser)KmCreator.New("Km.KmBrepGuesser");
      m_SrtFinder = (KM.SrtFinder)KmCreator.New("Km.SrtFinder");
      m_SrtFinder2 = (KM.SrtFinder)KmCreator.New("Km.SrtFinder");

      // Both cultures follow Utility.GetLang, so resource strings and number formatting on this
      // thread use that language.
      System.Globalization.CultureInfo ci = 
        System.Globalization.CultureInfo.GetCultureInfo(Utility.GetLang());
      Thread.CurrentThread.CurrentCulture = ci;
      Thread.CurrentThread.CurrentUICulture = ci;
    }

    /// <summary>
    /// Must run before any Create* method. It replaces the model, reopens the srt databases and
    /// clears every cache, so sections from a previous export are never reused in the new model.
    /// </summary>
    void Initialize(ExternalCommandData CmdData)
    {
      m_CmdData = CmdData;
      m_Ops.LoadFromIni();
      m_KmModel = (KM.KmModel)KmCreator.New("Km.KmModel");
      m_KmModel.InitNew();
      m_BrepFinder.Initialize(CmdData.Application);
      // Closing first stops repeated runs from opening the same files twice. The Revit folder
      // wildcard is opened first, then each entry of SrtList from the options.
      m_SrtFinder.CloseFiles();
      string strLiraBin = Utility.GetDir(LiraDirEnum.kDb);
      m_SrtFinder.OpenFiles(strLiraBin + @"\Revit\*.srt");
      foreach (string liraDB in m_Ops.SrtList)
      {
        m_SrtFinder.OpenFiles(strLiraBin + @"\" + liraDB);
      }

      // Directory.CreateDirectory does nothing if the folder already exists.
      Directory.CreateDirectory(Utility.GetDir(LiraDirEnum.kDb) + @"\Revit");

      m_Errors.Clear();
      m_BeamsSecs.Clear();
      m_FloorSecs.Clear();
      m_WallSecs.Clear();
      m_PanelSecs.Clear();
      m_LCases.Clear();
      m_CreatedBeams.Clear();
      m_CreatedPlates.Clear();
    }

    /// <summary>
    /// Undoes the constructor's directory push and native initialisation. It runs only when the
    /// garbage collector finalises the command object, not when Execute returns.
    /// </summary>
    ~ExportToLira()
    {
      KmCreator.PopCurrentDirectory();
      KmDeinitialize();
    }

    /// <summary>
    /// Does not export. It shows the form and returns Succeeded, and the real work happens later
    /// when the form calls ExecuteExport.
    /// </summary>
    public Result Execute(ExternalCommandData CmdData, ref string RetMsg, ElementSet SelEls)
    {
      Result r = Result.Failed;

      try
      {
        Initialize(CmdData);

        string sFileTitle = GetDocument().Title;
        // Drops a trailing ".rvt" in any case, e.g. "Tower.RVT" becomes "Tower", giving "<kInBin
        // dir>\Tower.S2L". A title of exactly four characters is kept whole.
        if (sFileTitle.Length > 4 && sFileTitle.Substring(sFileTitle.Length - 4).ToLower() == ".rvt")
          sFileTitle = sFileTitle.Remove(sFileTitle.Length - 4);

        // The form is static and reused; ExportFormClosed resets it so the next Execute builds a
        // new one.
        if (m_s_Frm == null)
          m_s_Frm = new ExportToLiraForm(CmdData.Application, this);

        // Defaults are only reset when the form is hidden, so an open form keeps the user's edits.
        if (!m_s_Frm.Visible)
        {
          m_s_Frm.m_strExportS2L = m_s_Frm.editFileNameS2L.Text =   Utility.GetDir(LiraDirEnum.kInBin) + @"\" + sFileTitle + ".S2L";
m_s_Frm.m_strExportLiraKm = m_s_Frm.editFileNameLiraKm.Text = Utility.GetDir(LiraDirEnum.kInBin) + @"\" + sFileTitle + ".LiraKm";
          m_s_Frm.checkBoxExportIfc.Checked = false;
          m_s_Frm.editFileNameIfc.Text = "";
          // The IFC edit box is left empty and unchecked, while m_strExportIfc still receives the
          // default IFC path.
          m_s_Frm.m_strExportIfc = Utility.GetDir(LiraDirEnum.kInBin) + @"\" + sFileTitle + ".ifc";
          m_s_Frm.Show(new RevitMainWnd());
        }

        RetMsg = Properties.Resources.EXPORT_CANCELLED;

        r = Result.Succeeded;
      }
      catch (Exception e)
      {
        RetMsg = Properties.Resources.ERR_UNEXPECTED + e.Message;
        RetMsg = e.Message;
      }

      return r;
    }

    /// <summary>
    /// The selected tab picks the S2L group or the LiraKm/IFC group, and each action runs only when
    /// its checkbox is ticked. Errors recorded in m_Errors during the exports decide which message
    /// box follows.
    /// </summary>
    public void ExecuteExport()
    {
      string strMsg = "";
      try
      {
        if (m_s_Frm.tab.SelectedTab == m_s_Frm.tabPageLira)
        {
          if (m_s_Frm.checkBoxExportS2L.Checked)
            ExportToS2LFile(m_s_Frm.editFileNameS2L.Text,
              m_s_Frm.checkBoxDoIntersect.Checked,
              m_s_Frm.checkBoxDoMesh.Checked,
              m_s_Frm.checkBoxExportOnlyVisible1.Checked);

          if (m_s_Frm.checkBoxOpenInVisor.Checked)
            OpenInVisor(m_s_Frm.editFileNameS2L.Text);
        }
        else
        {
          if (m_s_Frm.checkBoxExportLirakm.Checked)
            ExportToLiraKmFile(m_s_Frm.editFileNameLiraKm.Text,
              m_s_Frm.checkBoxExportOnlyVisible2.Checked);

          if (m_s_Frm.checkBoxExportIfc.Checked)
            ExportToIfcFile(m_s_Frm.editFileNameIfc.Text,
              m_s_Frm.checkBoxExportOnlyVisible2.Checked);

          if (m_s_Frm.checkBoxOpenInSapfir.Checked)
            OpenInSapfir(m_s_Frm.editFileNameLiraKm.Text, m_s_Frm.editFileNameIfc.Text);
        }

        if (m_Errors.Count == 0)
        {
          strMsg = Properties.Resources.EXPORT_OK;
          System.Windows.Forms.MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);
        }
        else
        {
          strMsg = Properties.Resources.EXPORT_WARNS;
          System.Windows.Forms.MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);

          // A previous error window is closed so only one list of the latest errors is shown.
          if (m_s_ErrorsForm != null)
            m_s_ErrorsForm.Close();
          m_s_ErrorsForm = new ErrorsForm(m_CmdData, m_Errors);
          m_s_ErrorsForm.Show(new RevitMainWnd());
        }
      }
      catch (Exception e)
      {
        strMsg = Properties.Resources.ERR_UNEXPECTED + e.Message;
        if (e.Message != null && e.Message == "")
        {
          strMsg = e.Message;
        }
        System.Windows.Forms.MessageBox.Show(strMsg, Properties.Resources.APP_TITLE);
      }
    }

    /// <summary>
    /// Called when the form closes, so the next Execute creates a fresh form.
    /// </summary>
    public void ExportFormClosed()
    {
      m_s_Frm = null;
    }

    /// <summary>
    /// Only straight grids become axes; any other curve type is ignored. Both endpoints go through
    /// the PT3D and PT2D casts, are scaled by FtToMm and are stored under the grid's name.
    /// </summary>
    void CreateAxis(Autodesk.Revit.DB.Grid Grd)
    {
      Autodesk.Revit.DB.Line curve = Grd.Curve as Autodesk.Revit.DB.Line;
      if (curve == null)
        return;

      KM.Line2D ln = new KM.Line2D();
      ln.Pt1 = (KM.Point2D)((PT2D)(PT3D)Contour.EndPoint(curve, 0) * ParamRvt.FtToMm);
      ln.Pt2 = (KM.Point2D)((PT2D)(PT3D)Contour.EndPoint(curve, 1) * ParamRvt.FtToMm);
      m_KmModel.GridAxes.AddGridLine(Grd.Name, ref ln);
    }

    /// <summary>
    /// FamilyInstance path: the analytical member and its section symbol (via SectionTypeId) are
    /// wrapped in a REF for CreateKmBeams.
    /// </summary>
    void CreateKmBeamsFI(FamilyInstance Src)
    {
      AnalyticalMember AnMdl = GetAnalyticalModelFrame(Src);
      if (Src != null && IsAnalyticalModelEnabled(AnMdl))
      {
        FamilySymbol Symb = Src.Document.GetElement(AnMdl.SectionTypeId) as FamilySymbol;
        CreateKmBeams(new REF(Src.Id, AnMdl, Symb, false));
      }
    }

    /// <summary>
    /// Analytical-member path; members already in m_CreatedBeams are skipped, so the same member is
    /// not exported twice.
    /// </summary>
    void CreateKmBeamsAM(AnalyticalMember Src)
    {
      if (Src != null && IsAnalyticalModelEnabled(Src))
      {
        if (m_CreatedBeams.ContainsKey(Src))
          return;
        FamilySymbol Symb = Src.Document.GetElement(Src.SectionTypeId) as FamilySymbol;
        CreateKmBeams(new REF(Src.Id, Src, Symb, false));
      }
    }

    /// <summary>
    /// Turns one analytical member into one or more KM beams and resolves its cross-section through
    /// m_BeamsSecs on the first usable segment.
    /// </summary>
    void CreateKmBeams(REF Inst)
    {
      AnalyticalMember AnMdl = GetAnalyticalModelFrame(Inst.El);
      if (AnMdl == null || Inst.Symbol == null)
        return;

      BS s = new BS();
      s.Symb = Inst.Symbol;
      s.Mat = ParamRvt.GetMaterial(Inst.El);

      IList<Curve> curves = GetCurvesFrame(AnMdl);
      KMBS KmSec = new KMBS();
      double Fi = -ParamRvt.FindFi(Inst.El) * 180.0 / System.Math.PI;

      foreach (Curve curve in curves)
      {
        // Any unbounded curve aborts the element with kUnbCenter.
        if (!curve.IsBound)
          throw new ExcIcf(ExcIcf.Coz.kUnbCenter);

        // Each pair of consecutive tessellation points becomes one beam. A straight line gives two
        // points and one beam, while an arc gives several beams.
        IList<XYZ> points = curve.Tessellate();

        for (int i = 1, iCnt = points.Count; i < iCnt; ++i)
        {
          XYZ pt1 = points[i - 1];
          XYZ pt2 = points[i];
          KM.Line3D ln;
          ln.Pt1.x = pt1.X * ParamRvt.FtToMm; ln.Pt2.x = pt2.X * ParamRvt.FtToMm;
          ln.Pt1.y = pt1.Y * ParamRvt.FtToMm; ln.Pt2.y = pt2.Y * ParamRvt.FtToMm;
          ln.Pt1.z = pt1.Z * ParamRvt.FtToMm; ln.Pt2.z = pt2.Z * ParamRvt.FtToMm;
          // Segments whose ends match within 1e-05 mm on all three axes are dropped.
          if (MK.Eq(ln.Pt1.x, ln.Pt2.x, 1e-05) && MK.Eq(ln.Pt1.y, ln.Pt2.y, 1e-05) && MK.Eq(ln.Pt1.z, ln.Pt2.z, 1e-05))
            continue;

          // FindSectionRotation gives the segment's angle and may change the flip flag; when
          // flipped, the ends are swapped so the beam runs the other way.
          bool bFlipped_ = Inst.FacingFlipped;
          Fi = FindSectionRotation(Inst, pt1, pt2, ref bFlipped_);

          if (bFlipped_)
            MK.Swap(ref ln.Pt1, ref ln.Pt2);

          // The section is resolved only for the first segment and then reused for the rest.
          if (KmSec.Sec == null)
          {
            if (!m_BeamsSecs.TryGetValue(s, out KmSec))
            {
              // Resolution order: a cross-section compatible with the Revit one, then brep
              // guessing (first with true, then false), and finally a default section with an
              // error logged.
              if (KmSec.Sec == null)
              {
                bool bCompatible = false;
                RalriZo.SecData Sec = new RalriZo.SecData();
                bCompatible = CreateCompatibleToRevitCrossSection(Inst, ref Sec);
                if(bCompatible)
                {
                  // A non-zero steel type means FindSrts is used to fill in steel database data.
                  if (Sec.Steel.iType != 0)
                    FindSrts(Inst, ref Sec, false);

                  KmSec.Sec = CreateSect(Inst, Sec.Steel.iType, Sec.Std.eType, ref Sec.Std.Dims);
                  KmSec.strSrtSecData = Sec.Steel.strSection;
                  KmSec.DeltaFi = Sec.Fi;
                }
                if (!bCompatible)
                {
                  bool bRecognized = false;

                  Array vv;
                  bool bSteelModel = ParamRvt.IsSrt(Inst.El);

                  KM.KmBeamData d;
                  KM.Line3D l = new KM.Line3D();

                  vv = m_BrepFinder.FindBrep(Inst, true, ref l);
                  bRecognized = m_BrepGuesser.GuessBeamBrep(ref vv, bSteelModel, out d, ref l);

                  if (!bRecognized)
                  {
                    vv = m_BrepFinder.FindBrep(Inst, false, ref l);
                    bRecognized = m_BrepGuesser.GuessBeamBrep(ref vv, bSteelModel, out d, ref l);
                  }


                  if (bRecognized)
                  {
                    // A guessed axis spanning more than 500 mm in z gets 90 degrees less, e.g. z
                    // from 0 to 3000 turns d.Fi 30 into -60.
                    if (Math.Abs(l.Pt2.z - l.Pt1.z) > 500)
                      d.Fi -= 90;
                    RoundDimensions(ref d.StdDims);
                    if (d.IsSteelSec != 0)
                      FindSrts(Inst, ref d);

                    KmSec.Sec = CreateSect(Inst, d.IsSteelSec, d.StdType, ref d.StdDims);
                    KmSec.strSrtSecData = d.SteelStr;
                    KmSec.DeltaFi = d.Fi;
                  }

                  if (!bRecognized)
                  {
                    KmSec.Sec = CreateDefaultSection(Inst);
                    // Logged under the symbol name with the symbol as the offending element.
                    m_Errors[new ExcIcf(ExcIcf.Coz.kUnkSecType, Inst.Symbol.Name)].AddLast(s.Symb);
                  }
                }
              }
              // Cached even when the default was used, so later elements of the same symbol and
              // material reuse it without re-guessing or re-logging.
              m_BeamsSecs[s] = KmSec;
              m_KmModel.BeamSections.Add(KmSec.Sec);
            }
          }

          KM.KmBeamPos p = new KM.KmBeamPos();
          p.Beg = ln.Pt1;
          p.End = ln.Pt2;
          // Final rotation is the segment's angle plus the section's own DeltaFi.
          p.Fi = Fi + KmSec.DeltaFi;

          KM.KmBeam Beam = m_KmModel.Beams.Add(KmSec.Sec, ref p, true);
          Beam.Part = Value(Inst.PartId).ToString();

          Parameter par;
          // Optional parameters become extra data items. Zero is skipped for step, coincidence and
          // radius. Zero is kept for elongation and eps, where only negatives are skipped. The
          // mode needs at least 1.
          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidDefBarLen);
          if (par != null && par.AsDouble() != 0.0)
            (Beam as KM.IKmXData).SetItem(XKEY_DIV_STEP, (float)par.AsDouble());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidEpsCoinc1);
          if (par != null && par.AsDouble() != 0.0)
            (Beam as KM.IKmXData).SetItem(XKEY_COINC, (float)par.AsDouble());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidIscBarTR);
          if (par != null && par.AsDouble() != 0.0)
            (Beam as KM.IKmXData).SetItem(XKEY_PYLON_R, (float)par.AsDouble());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidIscBarElong);
          if (par != null && par.AsDouble() >= 0.0)
            (Beam as KM.IKmXData).SetItem(XKEY_BAR_LTN, (float)par.AsDouble());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidIscMethod1);
          if (par != null && par.AsInteger() >= 1)
            (Beam as KM.IKmXData).SetItem(XKEY_ISC_MODE, par.AsInteger());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidIscEpsS1);
          if (par != null && par.AsDouble() >= 0.0)
            (Beam as KM.IKmXData).SetItem(XKEY_ISC_EPS, (float)par.AsDouble());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidArb1);
          if (par != null && par.AsInteger() != 0)
            (Beam as KM.IKmXData).SetItem(XKEY_ARB_IN_PERP, par.AsInteger());

          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidArm1);
          if (par != null)
          {
            string sArm = par.AsString();
            // Empty or null strings are not stored.
            if (sArm != null && sArm.Length != 0)
              (Beam as KM.IKmXData).SetItem(XKEY_ARM_LEN, par.AsString());
          }


          // An explicit material string wins. Otherwise, with bPassDefMats on, a non-metal
          // KmLiraBeamSection gets a default by category (framing or columns), and other
          // categories get none.
          string s_spfMat = null;
          par = AnMdl.get_Parameter(ExportToLiraForm.m_s_GuidSpfMat1);
          if (par != null)
            s_spfMat = par.AsString();
          if (m_FeaOps.bPassDefMats)
          {
            if (s_spfMat == null || s_spfMat.Length == 0)
            {
              var kmsec = KmSec.Sec as KM.KmLiraBeamSection;
              if (kmsec != null && !kmsec.Material.IsMetal)
              {
                if ((int)Value(Inst.Symbol.Category.Id) == (int)BuiltInCategory.OST_StructuralFraming)
                  s_spfMat = Properties.Resources.DEF_ANL_MAT_RC_BEAM;
                if ((int)Value(Inst.Symbol.Category.Id) == (int)BuiltInCategory.OST_StructuralColumns)
                  s_spfMat = Properties.Resources.DEF_ANL_MAT_RC_COL;
              }
            }
          }
          if (s_spfMat != null && s_spfMat.Length != 0)
            (Beam as KM.IKmXData).SetItem(XKEY_SPF_MAT, s_spfMat);

          // Start-end flags go only to the first segment, at bit weights 1 to 32, and end flags
          // only to the last, at 256 to 8192. A two-point member gets both, and middle segments of
          // an arc get none. E.g. the first and third start flags set give 1|4 = 5.
          int iKeyBarHinge = 0;
          if (i == 1)
          {
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001517)).AsInteger();
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001518)).AsInteger() * 2;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001519)).AsInteger() * 4;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001520)).AsInteger() * 8;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001521)).AsInteger() * 16;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001522)).AsInteger() * 32;
          }
          if (i == iCnt - 1)
          {
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001523)).AsInteger() * 256;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001524)).AsInteger() * 512;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001525)).AsInteger() * 1024;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001526)).AsInteger() * 2048;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001527)).AsInteger() * 4096;
            iKeyBarHinge |= AnMdl.get_Parameter((BuiltInParameter)(-1001528)).AsInteger() * 8192;
          }
          if (iKeyBarHinge != 0)
            (Beam as KM.IKmXData).SetItem(XKEY_BAR_HINGES, iKeyBarHinge);

          // Records every beam created for this member, which is what CreateKmBeamsAM checks.
          m_CreatedBeams[AnMdl].Add(Beam);
        }
      }
    }

    /// <summary>
    /// Null gives false; otherwise a member is enabled unless AnalyzeAs equals either of the two
    /// excluded values.
    /// </summary>
    bool IsAnalyticalModelEnabled(AnalyticalElement AnMdl)
    {
      if (AnMdl != null &&
        (AnMdl.AnalyzeAs != (AnalyzeAs)7 && AnMdl.AnalyzeAs != (AnalyzeAs)8))
        return true;

      return false;
    }

    /// <summary>
    /// Plate path for analytical panels. A panel passed in directly is skipped if already created.
    /// The section is cached by material and thickness, and contours come from the panel's plane
    /// or, when it is not planar, from FindCurvedConts.
    /// </summary>
    void CreateKmPlateAP(Element Src)
    {
      AnalyticalPanel AnMdl = GetAnalyticalModel(Src) as AnalyticalPanel;
      if (Src as AnalyticalPanel != null)
      {
        if (m_CreatedPlates.ContainsKey(AnMdl))
          return;
      }

      if (AnMdl != null && IsAnalyticalModelEnabled(AnMdl))
      {
        IList<Curve> curves = GetCurves(AnMdl);
        // A panel with no curves aborts with kPlateNoCurves.
        if (curves.Count == 0)
          throw new ExcIcf(ExcIcf.Coz.kPlateNoCurves);

        KM.KmPlateSection sec = null;
        double Thickness = 100;
        Tuple<Material, double> s = 
          new Tuple<Material, double>(AnMdl.Document.GetElement(AnMdl.MaterialId) as Material, AnMdl.Thickness);
        if (!m_PanelSecs.TryGetValue(s, out sec))
        {
          sec = FindPlateSectionAP(s, AnMdl);
          m_PanelSecs[s] = sec;
        }
        // 100 is kept when no section was found; this thickness only feeds FindCurvedConts.
        if (sec != null)
          Thickness = sec.Thickness;

        KM.KmUcs plane = Contour.DefinePlane(new CurveEnumeratorCurveArray(curves));
        LinkedList<KM.KmContour[]> cs;
        List<KM.KmUcs> ucss = new List<KM.KmUcs>();
        if (plane == null)
          cs = FindCurvedConts(AnMdl, ucss, Thickness);
        else
        {
          cs = Contour.DefineContours(curves, plane);
          // Each contour group gets its own cloned UCS, so plates never share one UCS object; ucss
          // stays index-aligned with cs.
          foreach (var c in cs)
            ucss.Add(plane.Clone());
        }

        CreatePlatesFromContours(cs, ucss, sec, Src, AnMdl);
      }
    }

    /// <summary>
    /// Floors go through the analytical panel path.
    /// </summary>
    void CreateKmPlateF(Floor Flr)
    {
      CreateKmPlateAP(Flr);
    }

    /// <summary>
    /// Same steps as CreateKmPlateAP, except the section is cached per FloorType and built from its
    /// compound structure layers.
    /// </summary>
    void CreateKmPlate(Floor Flr)
    {
      AnalyticalPanel AnMdl = GetAnalyticalModelFloor(Flr);
      if (IsAnalyticalModelEnabled(AnMdl))
      {
        IList<Curve> curves = GetCurvesFloor(AnMdl);
        if (curves.Count == 0)
          throw new ExcIcf(ExcIcf.Coz.kPlateNoCurves);

        FloorType Type = Flr.FloorType;
        KM.KmPlateSection sec = null;
        double Thickness = 100;
        if (!m_FloorSecs.TryGetValue(Type, out sec))
        {
          sec = FindPlateSection(Type, Type.GetCompoundStructure().GetLayers(), Flr);
          m_FloorSecs[Type] = sec;
        }
        if (sec != null)
          Thickness = sec.Thickness;

        KM.KmUcs plane = Contour.DefinePlane(new CurveEnumeratorCurveArray(curves));
        LinkedList<KM.KmContour[]> cs;
        List<KM.KmUcs> ucss = new List<KM.KmUcs>();
        if (plane == null)
          cs = FindCurvedConts(AnMdl, ucss, Thickness);
        else
        {
          cs = Contour.DefineContours(curves, plane);
          foreach(var c in cs)
            ucss.Add(plane.Clone());
        }

        CreatePlatesFromContours(cs, ucss, sec, Flr, AnMdl);
      }
    }

    #region Private data
    /// <summary>
    /// Byte keys for IKmXData.SetItem; CreateKmBeams uses keys 11 to 14 and 16 to 21.
    /// </summary>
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

    private Document m_Doc;
    #endregion

  }
}
