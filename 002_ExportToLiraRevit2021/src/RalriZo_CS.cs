/*
 * Builds a KM structural model from the active Revit document and hands it on as a KM model file,
 * an S2L file or an opened application document. Execute resets per-run state and shows a modal
 * form. The form is given this command object, and the export itself runs in ExecuteExport, which
 * reads the form's controls. The model builders turn grid lines into axes, framing into beams,
 * floors and walls into plates with openings, and load cases, loads and boundary conditions into
 * KM data. They share m_KmModel, the per-type section caches and the element-to-created-object
 * maps, so elements must be created before the loads that look up their hosts. Non-fatal problems
 * collect in m_Errors, keyed by exception, and are shown in ErrorsForm after the export.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Runtime.InteropServices;
using System.Text;
using System.Text.RegularExpressions;
using System.Threading;
using System.Windows.Forms;
using Autodesk.Revit;
using Autodesk.Revit.Elements;
using Autodesk.Revit.Geometry;
using Autodesk.Revit.Parameters;
using Autodesk.Revit.Structural;
using Autodesk.Revit.Structural.Enums;
using Autodesk.Revit.Symbols;
using KM;
using RalriZo.Exceptions;
namespace RalriZo
{
	public partial class ExportToLira : IExternalCommand
	{
		/// <summary>
		/// Revit stores lengths in feet; multiplying by 304.8 gives millimetres, the unit every KM
		/// coordinate, length and thickness here is written in.
		/// </summary>
		const double FtToMm = 304.8;
		/// <summary>
		/// Tolerance for MatD.Eq. It is applied both to millimetre coordinates and to squared
		/// vector lengths when deciding whether a force or moment is zero.
		/// </summary>
		const double KeEps = 1e-05;
		/// <summary>
		/// Multipliers applied to force, moment, pressure and stiffness values read from Revit
		/// before they are stored in KM data. Each is used only at the call sites that name it, for
		/// example NtnToTf for line-load forces and NmpaToTm2 for area-load magnitude.
		/// </summary>
		const double MtnToTf = 3.108106553724111e-05;
		const double MdaToTsm = 9.473508775751091e-06;
		const double NtnToTf = 0.00010197199979409813;
		const double NmtnToTnm = 0.00033455380509874713;
		const double NmpaToTm2 = 0.00033455380509874713;
		const double PaToKgfm2 = 3.2808398950131235e-07;
		const double KgfmToMdaton = 3.2808398950131235e-06;
		const double KptfToMnm = 0.00010197199979409813;
		const double KptfmToTsm = 9.473508775751091e-06;
		const double KptfmToTnm = 0.00033455380509874713;
		const double KptfmdlTotsmdl = 3.108106553724112e-05;
		const double KptfmToTm2 = 0.0010976174707964144;

		/// <summary>
		/// Raw built-in parameter ids, cast so they can be passed to ParamRvt lookups.
		/// kParamLoadCase and kParamLoadNature yield element ids that are resolved through the
		/// document.
		/// </summary>
		const BuiltInParameter kParamLoadCase = (BuiltInParameter)(-1015000);
		const BuiltInParameter kParamLoadNature = (BuiltInParameter)(-1015252);
		const BuiltInParameter kParamStrength = (BuiltInParameter)(-1140300);
		const BuiltInParameter kParamYieldStress = (BuiltInParameter)(-1140318);
		const BuiltInParameter kParamTensileStrength = (BuiltInParameter)(-1140319);
		const BuiltInParameter kParamMaterialClass = (BuiltInParameter)(-1140400);
		// X, Y, Z, RX, RY, RZ follow in sequence
		const int kBoundaryFixedX = -1140502;
		const int kBoundaryFixedRX = -1140505;
		/// <summary>
		/// Translational and rotational springs use the same parameter names ("X Spring Modulus"
		/// and so on), so this group argument is what tells the two lookups apart.
		/// </summary>
		const BuiltInParameterGroup kSpringTranslation = (BuiltInParameterGroup)(-5000146);
		const BuiltInParameterGroup kSpringRotation = (BuiltInParameterGroup)(-5000147);

		/// <summary>
		/// Flag bits passed to SrtFinder.FindProf5 and FindSteel. The base value fills the low
		/// seven bits, and FindSrts ORs in the single higher bits according to the export options.
		/// </summary>
		const int kSrtBaseFlags = 127;
		const int kSrtIgnoreJointSpace = 128;
		const int kSrtIgnoreName = 512;
		const int kSrtIgnoreDims = 1024;
		const int kSrtIgnore1stLetter = 2048;
		const int kSrtIgnoreRs = 4096;

		private ExternalCommandData m_CmdData;
		private KmModel m_KmModel;
		private BrepFinder m_BrepFinder;
		private KmBrepGuesser m_BrepGuesser;
		private SrtFinder m_SrtFinder;
		private SrtFinder m_SrtFinder2;
		private ExportOptions m_Ops;
		/// <summary>
		/// One SrtWriter per srt file path, so every profile or steel appended to the same file
		/// during a run goes through a single writer.
		/// </summary>
		private SortedDictionary<string, SrtWriter> m_Writers;
		/// <summary>
		/// Problems found during export, grouped by an ExceptionComparer so that equal exceptions
		/// share one list of offending elements. ExecuteExport shows this map in ErrorsForm.
		/// </summary>
		private Map<System.Exception, LinkedList<Element>> m_Errors;
		/// <summary>
		/// Section cache keyed by symbol plus material, so each distinct pair goes through brep
		/// guessing and srt lookup once per run.
		/// </summary>
		private SortedDictionary<RvtBeamSection, KmBeamSection> m_BeamsSecs;
		private SortedDictionary<FloorType, KmPlateSection> m_FloorSecs;
		private SortedDictionary<WallType, KmPlateSection> m_WallSecs;
		private SortedDictionary<LoadCase, KmLoadCase> m_LCases;
		/// <summary>
		/// Maps each source element to the KM beams or plates made from it. The load methods use
		/// these maps to find a host's Part string, so elements must be exported before their
		/// loads.
		/// </summary>
		private Map<Element, List<KmBeam>> m_CreatedBeams;
		private SortedDictionary<Element, List<KmPlate>> m_CreatedPlates;
		/// <summary>
		/// Byte keys. Several share a value: DIV_STEP and TRI_OPTS are both 11, and FORCE_IN_POINTS
		/// and SUPPORT are both 15.
		/// </summary>
		private const byte XKEY_DIV_STEP = 11;
		private const byte XKEY_COINC = 12;
		private const byte XKEY_ARB_IN_PERP = 13;
		private const byte XKEY_ARM_LEN = 14;
		private const byte XKEY_SPF_MAT = 16;
		private const byte XKEY_PYLON_R = 17;
		private const byte XKEY_BAR_LTN = 18;
		private const byte XKEY_ISC_MODE = 19;
		private const byte XKEY_ISC_EPS = 20;
		private const byte XKEY_BAR_HINGES = 21;
		private const byte XKEY_FORCE_IN_POINTS = 15;
		private const byte XKEY_TRI_OPTS = 11;
		private const byte XKEY_SUPPORT = 15;
		/// <summary>
		/// Filled lazily by GetDocument and not cleared by Initialize, so it keeps the first active
		/// document this instance saw.
		/// </summary>
		private Document m_Doc;

		/// <summary>
		/// Shared comparer for every dictionary keyed by a Revit object. The static forms outlive a
		/// single command run.
		/// </summary>
		private static RvtComparer m_s_RvtComparer = new RvtComparer ();
		private static ErrorsForm m_s_ErrorsForm = null;
		private static ExportToLiraForm m_s_Frm = null;

		/// <summary>
		/// The constructor and the finalizer call this native init/deinit pair around the lifetime
		/// of each command object.
		/// </summary>
		[DllImport ("KM.dll", EntryPoint = "KmInitialize")]
		private static extern int KmInitialize ();

		[DllImport ("KM.dll", EntryPoint = "KmDeinitialize")]
		private static extern int KmDeinitialize ();

		/// <summary>
		/// Order matters here. The current directory is pushed and the type library registration
		/// updated before KmInitialize, and all three happen before any KmCreator.New call creates
		/// the helper objects.
		/// </summary>
		public ExportToLira ()
		{
			m_Ops = new ExportOptions ();
			m_Writers = new SortedDictionary<string, SrtWriter> ();
			m_BeamsSecs = new SortedDictionary<RvtBeamSection, KmBeamSection> ();
			m_FloorSecs = new SortedDictionary<FloorType, KmPlateSection> (m_s_RvtComparer);
			m_WallSecs = new SortedDictionary<WallType, KmPlateSection> (m_s_RvtComparer);
			m_LCases = new SortedDictionary<LoadCase, KmLoadCase> (m_s_RvtComparer);
			m_CreatedBeams = new Map<Element, List<KmBeam>> (m_s_RvtComparer);
			m_CreatedPlates = new SortedDictionary<Element, List<KmPlate>> (m_s_RvtComparer);
			m_Errors = new Map<System.Exception, LinkedList<Element>>(new ExceptionComparer());

			m_BrepFinder = new BrepFinder ();
			KmCreator.PushCurrentDirectory ();
			KmCreator.UpdateLiraKmTlbRegistration ();
			KmInitialize ();
			m_BrepGuesser = (KmBrepGuesser)KmCreator.New ("Km.KmBrepGuesser");
			m_SrtFinder = (SrtFinder)KmCreator.New ("Km.SrtFinder");
			m_SrtFinder2 = (SrtFinder)KmCreator.New ("Km.SrtFinder");
            // Thread culture is taken from Utility.GetLang so that the resource strings shown in
            // message boxes and forms come out in the configured language.
            var ci = System.Globalization.CultureInfo.GetCultureInfo(Utility.GetLang());
            System.Threading.Thread.CurrentThread.CurrentCulture = ci;
            System.Threading.Thread.CurrentThread.CurrentUICulture = ci;
		}

		/// <summary>
		/// Prepares a fresh export. It reloads options, creates a new KmModel, reopens the srt
		/// files (the Revit subfolder first, then each file named in m_Ops.SrtList) and empties all
		/// caches.
		/// </summary>
		void Initialize (ExternalCommandData CmdData)
		{
			m_CmdData = CmdData;
			m_Ops.LoadFromIni ();
			m_KmModel = (KmModel)KmCreator.New ("Km.KmModel");
			m_KmModel.InitNew ();
			m_BrepFinder.Initialize (CmdData.Application);
			m_SrtFinder.CloseFiles ();
			String sDir = Utility.GetDir (LiraDirEnum.kDb);
			m_SrtFinder.OpenFiles (sDir + "\\Revit\\*.srt");
			foreach (String SrtListItem in m_Ops.SrtList) {
				m_SrtFinder.OpenFiles (sDir + "\\" + SrtListItem);
			}
			//в этой папке будут лежать srt-файлы создаваемые мной
			Directory.CreateDirectory (Utility.GetDir (LiraDirEnum.kDb) + "\\Revit");
			// The caches hold sections, load cases and created objects that belong to the previous
			// KmModel, so they must be cleared whenever m_KmModel is replaced.
			m_Errors.Clear ();
			m_BeamsSecs.Clear ();
			m_FloorSecs.Clear ();
			m_WallSecs.Clear ();
			m_LCases.Clear ();
			m_CreatedBeams.Clear ();
			m_CreatedPlates.Clear ();
		}

		/// <summary>
		/// Runs only when the garbage collector finalizes the object, so the directory pop and
		/// KmDeinitialize happen at an unpredictable time after the command ends.
		/// </summary>
		~ExportToLira ()
		{
			KmCreator.PopCurrentDirectory ();
			KmDeinitialize ();
		}

		/// <summary>
		/// Shows the export form and always reports Succeeded with the EXPORT_CANCELLED message
		/// once the dialog returns; the actual work happens in ExecuteExport. Any exception leaves
		/// Ret at Failed and puts the message in RetMsg.
		/// </summary>
		public Autodesk.Revit.IExternalCommand.Result Execute (ExternalCommandData CmdData, ref string RetMsg, ElementSet SelEls)
		{
			Autodesk.Revit.IExternalCommand.Result Ret = Autodesk.Revit.IExternalCommand.Result.Failed;
			try {
				Initialize (CmdData);
				string DocTitle = GetDocument ().Title;
				// Strips a trailing ".rvt" in any letter case, so a title of "Tower.RVT" gives
				// "Tower". The length test keeps a title that is only ".rvt" unchanged.
				if (DocTitle.Length > 4 && DocTitle.Substring (DocTitle.Length - 4).ToLower () == ".rvt") {
					DocTitle = DocTitle.Remove (DocTitle.Length - 4);
				}
				// The form is created once and reused by later runs until ExportFormClosed clears
				// it. It keeps the command object it was created with.
				if (m_s_Frm == null) {
					m_s_Frm = new ExportToLiraForm (CmdData.Application, this);
				}
				// Default file names are filled in only when the form is not already showing. Each
				// default is placed in the kInBin folder and named after the document title.
				if (!m_s_Frm.Visible) {
					m_s_Frm.m_strExportS2L = m_s_Frm.editFileNameS2L.Text =
                        Utility.GetDir(LiraDirEnum.kInBin) + "\\" + DocTitle + ".S2L";
					m_s_Frm.m_strExportLiraKm = m_s_Frm.editFileNameLiraKm.Text =
                        Utility.GetDir(LiraDirEnum.kInBin) + "\\" + DocTitle + ".LiraKm";
					m_s_Frm.checkBoxExportIfc.Checked = false;
					m_s_Frm.editFileNameIfc.Text = "";
					m_s_Frm.m_strExportIfc = Utility.GetDir(LiraDirEnum.kInBin) + "\\" + DocTitle + ".ifc";
					// Modal, so Execute blocks here until the form closes.
					m_s_Frm.ShowDialog ();
				}
				RetMsg = RalriZo.Properties.Resources.EXPORT_CANCELLED;
				Ret = Autodesk.Revit.IExternalCommand.Result.Succeeded;
				return Ret;
			} catch (System.Exception ex) {
				RetMsg = RalriZo.Properties.Resources.ERR_UNEXPECTED + ex.Message;
				RetMsg = ex.Message;
			}
			return Ret;
		}

        /// <summary>
        /// Runs the export chosen on the form's active tab. The first tab writes an S2L file and
        /// can open it; the other tab writes a KM model file, optionally an IFC file, and can open
        /// the result. Afterwards it reports either success or warnings based on m_Errors.
        /// </summary>
        public void ExecuteExport ()
		{
			string Msg;
			try {
				if (m_s_Frm.tab.SelectedTab == m_s_Frm.tabPageLira) {
					// export for LIRA
                    if (m_s_Frm.checkBoxExportS2L.Checked) {
                        ExportToS2LFile (m_s_Frm.editFileNameS2L.Text, m_s_Frm.checkBoxDoIntersect.Checked,
                                       m_s_Frm.checkBoxDoMesh.Checked, m_s_Frm.checkBoxExportOnlyVisible1.Checked);
                    }
                    if (m_s_Frm.checkBoxOpenInVisor.Checked) {
                        OpenInVisor(m_s_Frm.editFileNameS2L.Text);
                    }
				} else {
					// export for MKE
                    if (m_s_Frm.checkBoxExportLirakm.Checked) {
                        ExportToLiraKmFile (m_s_Frm.editFileNameLiraKm.Text, m_s_Frm.checkBoxExportOnlyVisible2.Checked);
                    }
					// ExportToIfcFile always throws, so a checked IFC box sends control to the
					// catch below and skips the open step and the summary.
					if (m_s_Frm.checkBoxExportIfc.Checked) {
                        ExportToIfcFile (m_s_Frm.editFileNameIfc.Text, m_s_Frm.checkBoxExportOnlyVisible2.Checked);
                    }
                    if (m_s_Frm.checkBoxOpenInSapfir.Checked) {
                        OpenInSapfir(m_s_Frm.editFileNameLiraKm.Text, m_s_Frm.editFileNameIfc.Text);
                    }
				}
				if (m_Errors.Count == 0) {
					Msg = RalriZo.Properties.Resources.EXPORT_OK;
					MessageBox.Show (Msg, RalriZo.Properties.Resources.APP_TITLE);
				} else {
					Msg = RalriZo.Properties.Resources.EXPORT_WARNS;
					MessageBox.Show (Msg, RalriZo.Properties.Resources.APP_TITLE);
					// Only one errors window is kept. The old one is closed before a new modeless
					// one is shown, owned by the Revit main window.
					if (m_s_ErrorsForm != null) {
						m_s_ErrorsForm.Close ();
					}
					m_s_ErrorsForm = new ErrorsForm (m_CmdData, m_Errors);
					m_s_ErrorsForm.Show (new RevitMainWnd ());
				}
				return;
			} catch (System.Exception ex) {
				Msg = RalriZo.Properties.Resources.ERR_UNEXPECTED + ex.Message;
				if (ex.Message != null && ex.Message == "") {
					Msg = ex.Message;
                }
			}
			MessageBox.Show (Msg, RalriZo.Properties.Resources.APP_TITLE);
		}

		/// <summary>
		/// Clearing the static lets the next Execute build a new form instead of reusing this one.
		/// </summary>
		public void ExportFormClosed ()
		{ // прив. функции класса должны вызывать это перед закрытием диалога
			m_s_Frm = null;
		}

		/// <summary>
		/// Only straight grids become axes; curved grids return without any record in m_Errors.
		/// Both endpoints are projected to 2D by dropping Z and then scaled to mm, so an endpoint
		/// at (10, 2, 30) ft becomes (3048, 609.6).
		/// </summary>
		void CreateAxis (Grid Grd)
		{
			Autodesk.Revit.Geometry.Line KrvLine = Grd.Curve as Autodesk.Revit.Geometry.Line;
			if (KrvLine == null) {
				return;
			}
			KM.Line2D AxisLine = new KM.Line2D ();
			AxisLine.Pt1 = (KM.Point2D)((MathD.Point2D)(MathD.Point3D)MathD.Contour.EndPoint (KrvLine, 0) * FtToMm);
			AxisLine.Pt2 = (KM.Point2D)((MathD.Point2D)(MathD.Point3D)MathD.Contour.EndPoint (KrvLine, 1) * FtToMm);
			m_KmModel.GridAxes.AddGridLine (Grd.Name, ref AxisLine);
		}

		/// <summary>
		/// The facing flip counts only when the family can flip facing; otherwise false is passed.
		/// </summary>
		void CreateKmBeamsFI (FamilyInstance Src)
		{
			CreateKmBeams (new RevitFamilyReference (Src.Id, Src, Src.Symbol, Src.CanFlipFacing ? Src.FacingFlipped : false));
		}

        /// <summary>
        /// Turns a framing element's analytical curves into KM beams. Each curve is tessellated,
        /// and every non-degenerate segment becomes one beam. The segments share one section, which
        /// is found in m_BeamsSecs or guessed from the element's geometry and then cached. Each
        /// beam's rotation is the element's own angle plus the section's DeltaFi. Elements without
        /// an analytical frame model, or without a symbol, produce nothing.
        /// </summary>
        void CreateKmBeams (RevitFamilyReference Inst)
		{
			AnalyticalModelFrame AnModel = GetAnalyticalModelFrame (Inst.El);
			if (AnModel != null && Inst.Symbol != null) {
				RvtBeamSection RvtSec = new RvtBeamSection ();
				RvtSec.Symb = Inst.Symbol;
				RvtSec.Mat = ParamRvt.GetMaterial (Inst.El);

				CurveArray Crvs = GetCurvesFrame (AnModel);
				KmBeamSection KmSection = new KmBeamSection ();
				// Converts radians to degrees and flips the sign: a FindFi result of π/2 gives
				// DeltaFi = -90.
				double DeltaFi = -ParamRvt.FindFi (Inst.El) * 180.0 / Math.PI;
				for (int iCurve = 0; iCurve < Crvs.Size; ++iCurve) {
					Curve Crv = Crvs[iCurve];
					// An unbound curve aborts the whole element by throwing; segments already
					// added for earlier curves remain in the model.
					if (!Crv.IsBound) {
						throw new ExportToLiraException (ExportToLiraException.Coz.kUnbCenter, null);
					}
					// Tessellation turns arcs into polylines, so a curve yielding n points
					// produces up to n-1 beams.
					XYZArray Pts = Crv.Tessellate ();
					for (int i = 1; i < Pts.Size; i++) {
						XYZ PtI1 = Pts[i - 1];
						XYZ PtI2 = Pts[i];
						KM.Line3D Line = new KM.Line3D ();
						Line.Pt1.x = PtI1.X * FtToMm;
						Line.Pt2.x = PtI2.X * FtToMm;
						Line.Pt1.y = PtI1.Y * FtToMm;
						Line.Pt2.y = PtI2.Y * FtToMm;
						Line.Pt1.z = PtI1.Z * FtToMm;
						Line.Pt2.z = PtI2.Z * FtToMm;
						// Segments whose ends coincide within KeEps mm on all three axes are
						// skipped, so degenerate pieces never become beams.
						if (!MathD.MatD.Eq (Line.Pt1.x, Line.Pt2.x, KeEps) || !MathD.MatD.Eq (Line.Pt1.y, Line.Pt2.y, KeEps) || !MathD.MatD.Eq (Line.Pt1.z, Line.Pt2.z, KeEps)) {
							// A flipped instance gets its beam direction reversed, which also
							// reverses the local axes the section is oriented by.
							if (Inst.FacingFlipped) {
								MathD.MatD.Swap (ref Line.Pt1, ref Line.Pt2);
							}
							// After the first segment has resolved KmSection.Sec, later segments
							// of the element skip the lookup and reuse the same section.
							if (KmSection.Sec == null && !m_BeamsSecs.TryGetValue (RvtSec, out KmSection)) {
								if (KmSection.Sec == null) {
									bool bBrepOk = false;
									if (!bBrepOk) {
										Array ArrTris;
										bool bSrt = ParamRvt.IsSrt (Inst.El);
										KmBeamData Dat0 = new KmBeamData ();
										KM.Line3D SuggestedLine = new KM.Line3D ();
										// Two geometry passes: FindBrep is called with true first,
										// and only if guessing fails is it retried with false.
										// SuggestedLine is passed by reference into both finder
										// and guesser.
										ArrTris = m_BrepFinder.FindBrep (Inst, true, ref SuggestedLine);
										bBrepOk = m_BrepGuesser.GuessBeamBrep (ref ArrTris, bSrt, ref Dat0, ref SuggestedLine);
										if (!bBrepOk) {
											ArrTris = m_BrepFinder.FindBrep (Inst, false, ref SuggestedLine);
											bBrepOk = m_BrepGuesser.GuessBeamBrep (ref ArrTris, bSrt, ref Dat0, ref SuggestedLine);
										}
										if (bBrepOk) {
											// When the suggested axis rises more than 500 in Z,
											// the section angle is turned a further -90 degrees.
											// For example, a line from z=0 to z=3000 gives Dat0.Fi
											// = 10 → -80.
											if (Math.Abs (SuggestedLine.Pt2.z - SuggestedLine.Pt1.z) > 5e2) {
												Dat0.Fi -= 90.0;
											}
											// Dimensions are rounded to whole units before the srt
											// lookup and section creation, so tiny geometric noise
											// does not stop a catalogue match.
											RoundDimensions (ref Dat0.StdDims);
											// Only steel sections go through FindSrts, which fills
											// Dat0.SteelStr with resolved file, profile and steel
											// names.
											if (Dat0.IsSteelSec != 0) {
												FindSrts (Inst, ref Dat0);
											}
											KmSection.Sec = CreateSect (Inst, Dat0.IsSteelSec, Dat0.StdType, ref Dat0.StdDims);
											KmSection.strSrtSecData = Dat0.SteelStr;
											KmSection.DeltaFi = Dat0.Fi;
										}
									}
									// On failure a default section is used, and the symbol is
									// recorded under kUnkSecType so the user can see which type
									// could not be recognised.
									if (!bBrepOk) {
										KmSection.Sec = CreateDefaultSection (Inst);
										m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kUnkSecType, Inst.Symbol.Name)].AddLast(RvtSec.Symb);
									}
								}
								// The default section is cached too, so later instances of the
								// same symbol and material neither repeat the guess nor add
								// duplicate errors.
								m_BeamsSecs[RvtSec] = KmSection;
								m_KmModel.BeamSections.Add (KmSection.Sec);
							}
							KmBeamPos Pos = new KmBeamPos ();
							Pos.Beg = Line.Pt1;
							Pos.End = Line.Pt2;
							Pos.Fi = DeltaFi + KmSection.DeltaFi;
							KmBeam Beam = m_KmModel.Beams.Add (KmSection.Sec, ref Pos, true);
							// Part holds the element id as a decimal string. The load methods copy
							// it into HostPart to tie loads to their host.
							Beam.Part = Value (Inst.PartId).ToString ();
							m_CreatedBeams[Inst.El].Add (Beam);
						}
					}
				}
			}
		}

		/// <summary>
		/// Returns true for any non-null analytical model and false for null.
		/// </summary>
		bool IsAnalyticalModelEnabled (AnalyticalModel AnMdl)
		{
			if (AnMdl != null) {
				return true;
			}
			return false;
		}

		void CreateKmPlateF (Floor Flr)
		{
			CreateKmPlate (Flr);
		}

		/// <summary>
		/// Floors become KM plates. The section is computed once per FloorType from its compound
		/// layers. The analytical curves must lie in one plane, otherwise kPlateNotFlat is thrown.
		/// The contours in that plane are then split into plates and openings by
		/// CreatePlatesFromContours.
		/// </summary>
		void CreateKmPlate (Floor Flr)
		{
			AnalyticalModelFloor AnMod = GetAnalyticalModelFloor (Flr);
			if (IsAnalyticalModelEnabled (AnMod)) {
				CurveArray Crvs = GetCurvesFloor (AnMod);
				FloorType Symb = Flr.FloorType;
				KmPlateSection KmSec = null;
				if (!m_FloorSecs.TryGetValue (Symb, out KmSec)) {
					KmSec = FindPlateSection (Symb, Symb.CompoundStructure.Layers, Flr);
					m_FloorSecs[Symb] = KmSec;
					if (KmSec != null) {
						double Th = KmSec.Thickness;
					}
				}
				KmUcs Ucs = MathD.Contour.DefinePlane (new CurveEnumeratorCurveArray (Crvs));
				LinkedList<KmContour[]> Contss;
				List<KmUcs> Ucss = new List<KmUcs> ();
				if (Ucs == null) {
					throw new ExportToLiraException (ExportToLiraException.Coz.kPlateNotFlat, null);
				}
				// Each array in Contss holds an outer contour first, followed by its inner
				// contours. Each array gets its own clone of the plane so later changes to one do
				// not affect the others.
				Contss = MathD.Contour.DefineContours (Crvs, Ucs);
				foreach (KmContour[] arA in Contss) {
					Ucss.Add (Ucs.Clone ());
				}
				CreatePlatesFromContours (Contss, Ucss, KmSec, Flr, Flr);
			}
		}

		/// <summary>
		/// Ucss must be index-parallel to Contss. Each outer contour with at least two items
		/// becomes a top-aligned plate, and each inner contour becomes a structural opening linked
		/// to that plate. The resulting list replaces any earlier entry for SrcElAnalyt; it may be
		/// empty if every outer contour was skipped.
		/// </summary>
		void CreatePlatesFromContours (LinkedList<KmContour[]> Contss, List<KmUcs> Ucss, KmPlateSection KmSec, Element SrcEl, Element SrcElAnalyt)
		{
			List<KmPlate> PlatesCreated = new List<KmPlate> ();
			int iUcs = 0;
			foreach (KmContour[] Conts in Contss) {
				KmUcs Ucs = Ucss[iUcs];
				iUcs++;
				KmContour ContOut = Conts[0];  // внешний контур
				if (ContOut.Count >= 2) {
					KmPlate Plate = m_KmModel.Plates.Add (KmSec, ContOut, Ucs, KmPlateAlignEnum.kPlateAlignTOP, true);
					Plate.Part = Value (SrcEl.Id).ToString ();
					PlatesCreated.Add (Plate);
					for (int j = 1; j < Conts.Length; ++j) {
						KmContour ContIn = Conts[j];
						KmUcs UcsOpn = Ucs.Clone ();
						// The opening starts one thickness below the plate plane and is twice as
						// deep, so it spans both faces. With a 200 mm plate it runs from -200 to
						// +200.
						UcsOpn.DoTranslate (0.0, 0.0, -KmSec.Thickness);
						KmOpening Opening = m_KmModel.Openings.Add (UcsOpn, (IKmContour)ContIn, KmSec.Thickness * 2.0);
						Opening.IsStructural = true;
						Opening.LinkTo ((IKmLinkedObj)Plate);
					}
				}
			}
			m_CreatedPlates[SrcElAnalyt] = PlatesCreated;
		}

		void CreateKmPlateW (Wall Wl)
		{
			CreateKmPlate (Wl);
		}

		/// <summary>
		/// Walls follow the same path as floors: the section is cached per WallType, the plane
		/// comes from the analytical curves, a non-planar wall throws kPlateNotFlat, and plates and
		/// openings are made from the contours.
		/// </summary>
		void CreateKmPlate (Wall Wl)
		{
			AnalyticalModelWall AnMod = GetAnalyticalModelWall (Wl);
			BoundingBoxXYZ BBox = Wl.get_BoundingBox (null); // это заплатка под ошибку
			if (IsAnalyticalModelEnabled (AnMod)) {
				List<KmUcs> Ucss = new List<KmUcs> ();
				WallType Symb = Wl.WallType;
				KmPlateSection KmSec = null;
				if (!m_WallSecs.TryGetValue (Symb, out KmSec)) {
					KmSec = FindPlateSection (Symb, Symb.CompoundStructure.Layers, Wl);
					m_WallSecs[Symb] = KmSec;
					if (KmSec != null) {
						double Th = KmSec.Thickness;
					}
				}
				CurveArray Crvs = GetCurvesWall (AnMod);
				KmUcs Ucs = MathD.Contour.DefinePlane (new CurveEnumeratorCurveArray (Crvs));
				if (Ucs == null) {
					throw new ExportToLiraException (ExportToLiraException.Coz.kPlateNotFlat, null);
				}
				LinkedList<KmContour[]> Contss = MathD.Contour.DefineContours (Crvs, Ucs);
				for (int i = 0; i < Contss.Count; i++) {
					Ucss.Add (Ucs.Clone ());
				}
				CreatePlatesFromContours (Contss, Ucss, KmSec, Wl, Wl);
			}
		}

		/// <summary>
		/// Adds one KM load case per Revit case with three names: the case name, the name of its
		/// load nature (empty when the nature element is missing), and a letters-only form of the
		/// case name. "LC 1 Dead" gives "LCDead", and a name with no letters such as "12" gives
		/// "DL".
		/// </summary>
		void CreateKmLoadCases (List<LoadCase> LCases)
		{
			foreach (LoadCase LCase in LCases) {
				String name0 = LCase.Name;
				String name1 = "";
				LoadNature Nature = null;
				ElementId ElDescrId = ParamRvt.GetParamId (LCase, kParamLoadNature);
				Nature = GetDocument ().get_Element (ref ElDescrId) as LoadNature;
				if (Nature != null) {
					name1 = Nature.Name;
				}
				StringBuilder name2 = new StringBuilder (LCase.Name.Length);
				for (int i = 0; i < LCase.Name.Length; i++) {
					char c = LCase.Name[i];
					// Char.IsLetter accepts letters of any script, not only Latin ones.
					if (Char.IsLetter (c)) {
						name2.Append (c);
					}
				}
				if (name2.Length == 0) {
					name2.Append ("DL");
				}
				KmLoadCase KmLCase = m_KmModel.LoadCases.Add (name0, name1, name2.ToString ());
				m_LCases[LCase] = KmLCase;
			}
		}

		/// <summary>
		/// Lazily caches the active document on first use.
		/// </summary>
		Document GetDocument ()
		{
			if (m_Doc == null) {
				m_Doc = m_CmdData.Application.ActiveDocument;
			}
			return m_Doc;
		}

		void CalcWorkPlaneLoadToWcs (LoadBase Ld, ref KM.Vector3D ForceDir, ref KM.Vector3D MomentDir)
		{
		}

		KmUcs FindUcsAtPoint (AnalyticalModel El, XYZ Pt)
		{
			Document Doc = GetDocument ();
			return null;
		}

		/// <summary>
		/// Writes a point load in global axes. The position is converted from feet to mm, and force
		/// and moment are each split into a unit direction and a magnitude scaled by their
		/// multiplier. For example, a force (0, 0, -2) gives ForceDir (0, 0, -1) and Force 2 ×
		/// MtnToTf.
		/// </summary>
		void AddPointLoad (KmLoadCase KmLc, PointLoad PtLd)
		{
			KmUcs Ucs = null;
			byte LcsType = 0; // пока только ГСК, нет уверенности что в Рэйвите можно задавать локальное направления у объекта, по которому приложена внешняя нагрузка
			Element AnEl = null;
			KM.KmLoadPointData PtData = new KM.KmLoadPointData ();
			PtData.Pos = (KM.Point3D)((MathD.Point3D)PtLd.Point * FtToMm);
			PtData.ForceDir = (KM.Vector3D)((MathD.Vector3D)PtLd.Force).Norm ();
			PtData.Force = ((MathD.Vector3D)PtLd.Force).Len () * MtnToTf;
			PtData.MomentDir = (KM.Vector3D)((MathD.Vector3D)PtLd.Moment).Norm ();
			PtData.Moment = ((MathD.Vector3D)PtLd.Moment).Len () * MdaToTsm;
			if (Ucs != null) {
				KmUcs WcsUcs = KmCreator.New ("Km.KmUcs") as KmUcs;
				PtData.ForceDir = WcsUcs.TransformVector (ref PtData.ForceDir, Ucs);
				PtData.MomentDir = WcsUcs.TransformVector (ref PtData.MomentDir, Ucs);
			}
			PtData.Lcs = LcsType;
			KmLoadPoint KmPtLd = KmLc.Loads.AddPointLoad (ref PtData);
			if (AnEl != null) {
				List<KmBeam> Bms = null;
				List<KmPlate> Plts = null;
				if (m_CreatedBeams.TryGetValue (AnEl, out Bms) && Bms.Count > 0) {
					KmPtLd.HostPart = Bms[0].Part;
				} else if (m_CreatedPlates.TryGetValue (AnEl, out Plts) && Plts.Count > 0) {
					KmPtLd.HostPart = Plts[0].Part;
				} else {
					m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(PtLd);
				}
			}
		}

		Element GetLoadHost (LoadBase Ld)
		{
			return Ld.HostElement;
		}

		/// <summary>
		/// Writes one linearly varying line load. Magnitudes become signed values along a single
		/// direction, are scaled, and are then either spread over the load's own segments or cut
		/// per host beam at that beam's ends. It returns true straight away when every vector is
		/// zero within KeEps, or when there are no lines and no hosts.
		/// </summary>
		bool AddLineLoads(MathD.Vector3D F1, MathD.Vector3D F2, MathD.Vector3D M1, MathD.Vector3D M2,
			MathD.Line3D[] LnLdLines, List<IKmLinkedObj> HostEls, bool bProjected, KmLoadCase KmLc, LineLoad LnLd)
		{
			double MaxForce1 = F1.Len2(),
			MaxForce2 = F2.Len2(),
			MaxMoment1 = M1.Len2(),
			MaxMoment2 = M2.Len2();
			if (MathD.MatD.Eq(MaxForce1, 0.0, KeEps) && MathD.MatD.Eq(MaxForce2, 0.0, KeEps)
				&& MathD.MatD.Eq(MaxMoment1, 0.0, KeEps) && MathD.MatD.Eq(MaxMoment2, 0.0, KeEps)) {
				return true;
			}
			if (LnLdLines.Length < 1 && (HostEls == null || HostEls.Count == 0)) {
				return true;
			}
			bool Ret = true;
			KmLoadLineData LnData = new KmLoadLineData ();
			if (bProjected) {
				// IsProjective is set to -1 for a projected load and otherwise left at its initial
				// value.
				LnData.IsProjective = -1;
			}
			// The direction comes from F1 when F1 is non-zero, otherwise from F2. For F1 = (0, 0,
			// -2) and F2 = (0, 0, 3), ForceDir is (0, 0, -1), Force1 is 2 and Force2 is -3,
			// because F2's unit vector differs from F1's.
			if (!MathD.MatD.Eq(MaxForce1, 0.0, KeEps)) {
				LnData.Force1 = F1.Len();
				LnData.ForceDir = (KM.Vector3D)(F1 = F1.Norm());
				if (!MathD.MatD.Eq(MaxForce2, 0.0, KeEps)) {
					LnData.Force2 = F2.Len();
					F2 = F2.Norm();
					if (F1 != F2) {  // векторы strictly коллиниарны если F2 - равно F1 или -F1, при чем MaxForce1!=0 (см. выше)
						LnData.Force2 = -LnData.Force2;
					}
				}
			} else if (!MathD.MatD.Eq(MaxForce2, 0.0, KeEps)) {
				LnData.Force2 = F2.Len();
				LnData.ForceDir = (KM.Vector3D)(F2 = F2.Norm());
			}   // если MaxForce1==0 и MaxForce2==0, то LnData.???Force=0 из-за инициализации LnData=0
			if (!MathD.MatD.Eq(MaxMoment1, 0.0, KeEps)) {
				LnData.Moment1 = M1.Len();
				LnData.MomentDir = (KM.Vector3D)(M1 = M1.Norm());
				if (!MathD.MatD.Eq(MaxMoment2, 0.0, KeEps)) {
					LnData.Moment2 = M2.Len();
					M2 = M2.Norm();
					if (M1 != M2) {  // векторы strictly коллиниарны если M2 - равно M1 или -M1, при чем MaxMoment1 != 0 (см. выше)
						LnData.Moment2 = -LnData.Moment2;
					}
				}
			} else if (!MathD.MatD.Eq(MaxMoment2, 0.0, KeEps)) {
				LnData.Moment2 = M2.Len();
				LnData.MomentDir = (KM.Vector3D)(M2 = M2.Norm());
			}
			// Unit scaling is applied after the signs are settled, so it multiplies the signed end
			// values.
			LnData.Force1 *= NtnToTf;
			LnData.Force2 *= NtnToTf;
			LnData.Moment1 *= MtnToTf;
			LnData.Moment2 *= MtnToTf;
			LnData.Lcs = 0;
			double Len = 0.0, LenCurve = 0.0;
			foreach (MathD.Line3D L in LnLdLines) {
				LenCurve += L.Len ();
			}
			String sPart = null;
			bool bDistributedOnPlate = false;
			// The type of the first host decides everything: a beam host means per-beam loads, and
			// a plate host means the load stays on its own lines and is only tagged with the
			// plate's Part.
			if (HostEls != null && HostEls.Count > 0) {
				LnData.IsHosted = 1;
				if (HostEls[0] is KmBeam) {
					sPart = ((KmBeam)HostEls[0]).Part;
					bDistributedOnPlate = false;
				} else if (HostEls[0] is KmPlate) {
					sPart = ((KmPlate)HostEls[0]).Part;
					bDistributedOnPlate = true;
				}
			}
			// The per-length gradient along the whole load path. With Force1 = 1, Force2 = 4 and
			// LenCurve = 6, DeltaForce is 0.5.
			double DeltaForce = (LnData.Force2 - LnData.Force1) / LenCurve;
			double DeltaMoment = (LnData.Moment2 - LnData.Moment1) / LenCurve;
			Element HostEl = GetLoadHost (LnLd);
			// With no host element, an unresolved host (HostEls null) or a plate host, one
			// unhosted load is written per segment. The ends are interpolated by cumulative
			// length: with segment lengths 2 and 4 and the numbers above, the segments carry 1→2
			// and 2→4.
			if (HostEl == null || HostEls == null || (HostEl != null && bDistributedOnPlate)) {
				Len = 0.0;
				foreach (MathD.Line3D Line in LnLdLines) {
					KmLoadLineData LnData1 = LnData;
					LnData1.Force1 = LnData.Force1 + Len * DeltaForce;
					LnData1.Moment1 = LnData.Moment1 + Len * DeltaMoment;
					Len += Line.Len();
					LnData1.Force2 = LnData.Force1 + Len * DeltaForce;
					LnData1.Moment2 = LnData.Moment1 + Len * DeltaMoment;
					LnData1.Pos.Pt1 = (KM.Point3D)Line.P0;
					LnData1.Pos.Pt2 = (KM.Point3D)Line.P1;
					LnData1.IsHosted = 0;
					KmLoadLine KmLn = KmLc.Loads.AddLineLoad (ref LnData1, null);
					if (sPart != null) {
						KmLn.HostPart = sPart;
					}
				}
				return Ret;
			}
			// Reached only for beam hosts, since plate hosts return above. Every host is treated
			// as a KmBeam and gets a load over its own Beg→End span.
			foreach (IKmLinkedObj El in HostEls) {
				KmBeam Bm = El as KmBeam;
				KmBeamPos Pos = Bm.Position;
				// Start and end values are interpolated at the lengths FindLengthFromBeg returns
				// for the beam's two ends, so a beam covering part of the load path gets the
				// matching slice of the gradient.
				Len = FindLengthFromBeg (LnLdLines, (MathD.Point3D)Pos.Beg);
				KmLoadLineData LnDataTmp = LnData;
				LnDataTmp.Force1 = LnData.Force1 + Len * DeltaForce;
				LnDataTmp.Moment1 = LnData.Moment1 + Len * DeltaMoment;
				Len = FindLengthFromBeg (LnLdLines, (MathD.Point3D)Pos.End);
				LnDataTmp.Force2 = LnData.Force1 + Len * DeltaForce;
				LnDataTmp.Moment2 = LnData.Moment1 + Len * DeltaMoment;
				LnDataTmp.Pos.Pt1 = Pos.Beg;
				LnDataTmp.Pos.Pt2 = Pos.End;
				KmLoadLine KmLn = KmLc.Loads.AddLineLoad (ref LnDataTmp, (IKmLinkedObj)Bm);
				KmLn.HostPart = sPart;
			} // foreach
			return Ret;
		}

		/// <summary>
		/// Resolves the host's created beams first, then its plates. A host with neither is logged
		/// under kUnkLoadHost and the load is still exported without hosts. The load's lines are
		/// oriented from its start point, then one combined AddLineLoads call is made, or three
		/// per-axis calls when the force or moment directions change along the line.
		/// </summary>
		void AddLineLoad (KmLoadCase KmLc, LineLoad LnLd)
		{
			List<IKmLinkedObj> HostEls = null;
			Element HostEl = GetLoadHost (LnLd);
			if (HostEl != null) {
				List<KmBeam> Bms = null;
				List<KmPlate> Plts = null;
				if (m_CreatedBeams.TryGetValue (HostEl, out Bms)) {
					HostEls = new List<IKmLinkedObj> (Bms.Count);
					foreach (KmBeam Bm in Bms) {
						HostEls.Add ((IKmLinkedObj)Bm);
					}
				} else if (m_CreatedPlates.TryGetValue (HostEl, out Plts)) {
					HostEls = new List<IKmLinkedObj> (Plts.Count);
					foreach (KmPlate Plt in Plts) {
						HostEls.Add ((IKmLinkedObj)Plt);
					}
				} else {
					m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(LnLd);
				}
			}
			MathD.Line3D[] Lines = m_BrepFinder.FindLines (LnLd);
			MathD.LineNormalizer.NormalizeLine (ref Lines);
			// When the normalised lines begin at the load's end point their order is reversed, so
			// lengths are measured from the Force1 end.
			if (Lines.Length > 0 && Lines[0].P0 == (MathD.Point3D)LnLd.EndPoint) {
				MathD.LineNormalizer.InverseLine (ref Lines);
			}
			MathD.Vector3D F1 = (MathD.Vector3D)LnLd.Force1;
			MathD.Vector3D F2 = (MathD.Vector3D)LnLd.Force2;
			MathD.Vector3D M1 = (MathD.Vector3D)LnLd.Moment1;
			MathD.Vector3D M2 = (MathD.Vector3D)LnLd.Moment2;
			bool bSuccess1, bSuccess2, bSuccess3;
			bSuccess1 = bSuccess2 = bSuccess3 = true;
			bool bProjected = LnLd.ProjectedLoad;
			// A uniform load passes F1 and M1 as both ends, so the values set at the far end are
			// not used.
			if (LnLd.UniformLoad != 0) {
				bSuccess1 = bSuccess2 = bSuccess3 = AddLineLoads (F1, F1, M1, M1, Lines, HostEls, bProjected, KmLc, LnLd);
			} else {
				// A single call is valid only when each pair has a zero end or is parallel. For F1
				// = (1, 0, 0) and F2 = (0, 1, 0) it is split instead: X carries 1→0, Y carries
				// 0→1, and the all-zero Z call returns early.
				if ((MathD.MatD.Eq (F1.Len2(), 0.0, KeEps) || MathD.MatD.Eq (F2.Len2(), 0.0, KeEps) ||
					F1.IsParallelTo (F2)) &&
					(MathD.MatD.Eq (M1.Len2(), 0.0, KeEps) || MathD.MatD.Eq (M2.Len2(), 0.0, KeEps) ||
					M1.IsParallelTo (M2))) {
					bSuccess1 = bSuccess2 = bSuccess3 = AddLineLoads (F1, F2, M1, M2, Lines, HostEls, bProjected, KmLc, LnLd);
				} else { // диагональю считать нельзя -- перепады моментов и сил независимо друг от друга, может "пересекать ось"
					bSuccess1 = AddLineLoads (new MathD.Vector3D (F1.x, 0, 0), new MathD.Vector3D (F2.x, 0, 0), new MathD.Vector3D (M1.x, 0, 0), new MathD.Vector3D (M2.x, 0, 0),
							 Lines, HostEls, bProjected, KmLc, LnLd);
					bSuccess2 = AddLineLoads (new MathD.Vector3D (0, F1.y, 0), new MathD.Vector3D (0, F2.y, 0), new MathD.Vector3D (0, M1.y, 0), new MathD.Vector3D (0, M2.y, 0),
							 Lines, HostEls, bProjected, KmLc, LnLd);
					bSuccess3 = AddLineLoads (new MathD.Vector3D (0, 0, F1.z), new MathD.Vector3D (0, 0, F2.z), new MathD.Vector3D (0, 0, M1.z), new MathD.Vector3D (0, 0, M2.z),
							 Lines, HostEls, bProjected, KmLc, LnLd);
				}
			}
			// Any false result is logged under kUnkLoadHost with the load's name.
			if (!bSuccess1 || !bSuccess2 || !bSuccess3) {
				m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kUnkLoadHost, LnLd.Name)].AddLast(LnLd);
			}
		}

		/// <summary>
		/// Reference indexes 0, 1 and 2 select Force1, Force2 and Force3; any other index yields a
		/// zero vector.
		/// </summary>
		static MathD.Vector3D GetForceVector (AreaLoad ArLd, int iRefPt)
		{
			XYZ v = new XYZ ();
			if (iRefPt == 0) {
				v = ArLd.Force1;
			} else if (iRefPt == 1) {
				v = ArLd.Force2;
			} else if (iRefPt == 2) {
				v = ArLd.Force3;
			}
			return (MathD.Vector3D)v;
		}

		static MathD.Point3D GetRefPoint (AreaLoad ArLd, int iRefPt)
		{
			return (MathD.Point3D)ArLd.get_RefPoint (iRefPt);
		}

		/// <summary>
		/// Area-weighted centroid of the contours. Each contour is cloned before its arcs are
		/// approximated, so the inputs are not changed. Contours of area 2 centred at (0, 0) and
		/// area 1 centred at (3, 0) give (1, 0). A total area of zero makes the divisions
		/// non-finite.
		/// </summary>
		static MathD.Point2D CalcCenter (KmContour[] Conts)
		{
			MathD.Point2D Ret = new MathD.Point2D ();
			double Full = 0.0;
			foreach (KmContour C in Conts) {
				KmContour Cont = (KmContour)((IKmContourBeamSectionElementLine)C).Clone ();
				Cont.ApproxRounds (1e1);
				MathD.Point2D Cent = (MathD.Point2D)Cont.GetCenter ();
				double a = Cont.GetArea ();
				Full += a;
				Ret.x += a * Cent.x;
				Ret.y += a * Cent.y;
			}
			Ret.x /= Full;
			Ret.y /= Full;
			return Ret;
		}

		/// <summary>
		/// Evaluates the load value at point c on the surface through the three (x, y, force)
		/// reference triples. When all three forces are equal within KeEps, that value is returned
		/// straight away, so forces of 2.5, 2.5, 2.5 give 2.5 for any c.
		/// </summary>
		static double CalcValueAtC (KmLoadAreaData2 D, MathD.Point2D c)
		{
			if (MathD.MatD.Eq (D.Force1, D.Force2, KeEps) && MathD.MatD.Eq (D.Force1, D.Force3, KeEps)) {
				return D.Force1;
			}
			// If the first two reference points coincide in plan, no gradient direction can be
			// built from them and a single stored force is returned after the swap.
			if ((MathD.Point2D)D.Pt1 == (MathD.Point2D)D.Pt2) {
				MathD.MatD.Swap (ref D.Pt1, ref D.Pt2);
				MathD.MatD.Swap (ref D.Force1, ref D.Force2);
			}
			if ((MathD.Point2D)D.Pt1 == (MathD.Point2D)D.Pt2) {
				return D.Force1;
			}
			MathD.Point3D a = (MathD.Point3D)(MathD.Point2D)D.Pt1; a.z = D.Force1;
			MathD.Point3D b = (MathD.Point3D)(MathD.Point2D)D.Pt2; b.z = D.Force2;
			MathD.Point3D d = (MathD.Point3D)(MathD.Point2D)D.Pt3; d.z = D.Force3;
			MathD.Vector3D Z = new MathD.Vector3D (0.0, 0.0, 1.0), Vert, Horiz;
			// Plan-collinear points carry only a gradient along one line, so Horiz is built from Z
			// and that line. Otherwise the three points fix a plane and both spanning vectors are
			// derived from it.
			if (((MathD.Point2D)D.Pt2 - (MathD.Point2D)D.Pt1).IsParallelTo
				 ((MathD.Point2D)D.Pt3 - (MathD.Point2D)D.Pt1)) // linear func
			{
				Vert = b - a;
				Horiz = Z * Vert;
			} else {
				MathD.Vector3D Tmp = (b - a) * (d - a);
				Horiz = Z * Tmp;
				Vert = Horiz * Tmp;
			}
			double Ret = D.Force1;
			MathD.MatD.GetVertLineProjection (c, a, a + Vert, a + Horiz, ref Ret);
			return Ret;
		}

		/// <summary>
		/// Fills the varying-pressure fields of an area load from its reference points. With only
		/// two points, the third point and its force repeat the second. Magnitudes get the
		/// NmtnToTnm multiplier, points go from feet to mm and are transformed by Ucs, and only
		/// their x and y are kept. Force is then set to the value at the contours' centroid.
		/// </summary>
		static void PrepareAreaLoadData2 (AreaLoad ArLd, KmUcs Ucs, KmContour[] Conts, ref KmLoadAreaData2 Dat2)
		{
			int NumRefPoints = ArLd.NumRefPoints;
			if (NumRefPoints > 1) {
				Double D1 = GetForceVector (ArLd, 0).Len();
				Double D2 = GetForceVector (ArLd, 1).Len();
				Double D3 = D2;
				if (NumRefPoints > 2) {
					D3 = GetForceVector (ArLd, 2).Len();
				}
				MathD.Point3D P1 = GetRefPoint (ArLd, 0);
				MathD.Point3D P2 = GetRefPoint (ArLd, 1);
				MathD.Point3D P3 = P2;
				if (NumRefPoints > 2) {
					P3 = GetRefPoint (ArLd, 2);
				}
				D1 *= NmtnToTnm;
				KM.Point3D Pt = (KM.Point3D)(P1 * FtToMm);
				Pt = Ucs.Transform (ref Pt, null); //ГСК
				D2 *= NmtnToTnm;
				P2 *= FtToMm;
				KM.Point3D Pt2 = (KM.Point3D)P2;
				Pt2 = Ucs.Transform (ref Pt2, null); //ГСК
				D3 *= NmtnToTnm;
				P3 *= FtToMm;
				KM.Point3D Pt3 = (KM.Point3D)P3;
				Pt3 = Ucs.Transform (ref Pt3, null); //ГСК
				Dat2.Force1 = D1;
				Dat2.Force2 = D2;
				Dat2.Force3 = D3;
				Dat2.Pt1.x = Pt.x;
				Dat2.Pt1.y = Pt.y;
				Dat2.Pt2.x = Pt2.x;
				Dat2.Pt2.y = Pt2.y;
				Dat2.Pt3.x = Pt3.x;
				Dat2.Pt3.y = Pt3.y;
				Dat2.Force = CalcValueAtC (Dat2, CalcCenter (Conts));
			}
		}

		/// <summary>
		/// Writes an area load. A host that was never turned into plates is logged under
		/// kUnkLoadHost. The direction is the normalised sum of up to three force vectors, while
		/// the magnitude comes from Force1 alone: Force1 = (0, 0, -1) and Force2 = (0, 0, -3) give
		/// ForceDir (0, 0, -1) and magnitude 1 × NmpaToTm2. In the branch taken here, one load is
		/// written per contour set in the load's own plane.
		/// </summary>
		void AddAreaLoad (KmLoadCase KmLc, AreaLoad ArLd)
		{
			List<KmPlate> Plts = null;
			bool bDistributedOnPlate = false;
			Element HostEl = GetLoadHost (ArLd);
			if (HostEl != null && !m_CreatedPlates.TryGetValue (HostEl, out Plts)) {
				m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kUnkLoadHost, null)].AddLast(ArLd);
			}
			KmLoadAreaData LnData = new KmLoadAreaData ();
			int NumRefPoints = ArLd.NumRefPoints;
			MathD.Vector3D Force = (MathD.Vector3D)ArLd.Force1;
			if (NumRefPoints > 1) {
				Force += (MathD.Vector3D)ArLd.Force2;
			}
			if (NumRefPoints > 2) {
				Force += (MathD.Vector3D)ArLd.Force3;
			}
			LnData.Force = ((MathD.Vector3D)ArLd.Force1).Len() * NmpaToTm2;
			LnData.ForceDir = (KM.Vector3D)Force.Norm();
			if (Plts != null && bDistributedOnPlate) {
				LnData.IsHosted = 1;
				foreach (KmPlate Plt in Plts) {
					KmLoadArea KmLn = KmLc.Loads.AddAreaLoad (ref LnData, null, null, Plt);
					KmLn.HostPart = Plt.Part;
				}
			} else {
				KmUcs Ucs = MathD.Contour.DefinePlane (new CurveEnumeratorAreaLoad (ArLd));
				LinkedList<KmContour[]> Contss = MathD.Contour.DefineContours (ArLd, Ucs);
				foreach (KmContour[] Conts in Contss) {
					KmLoadAreaData2 D2 = new KmLoadAreaData2 ();
					// Every contour set starts uniform; PrepareAreaLoadData2 overwrites the values
					// only when the load has more than one reference point.
					D2.Force = D2.Force1 = D2.Force2 = D2.Force3 = LnData.Force;
					D2.ForceDir = LnData.ForceDir;
					D2.IsHosted = LnData.IsHosted;
					D2.IsProjective = LnData.IsProjective;
					D2.Lcs = LnData.Lcs;
					if (NumRefPoints > 1) {
						PrepareAreaLoadData2 (ArLd, Ucs, Conts, ref D2);
					}
					Array Arr = Conts;
					KmLc.Loads.AddAreaLoad2 (ref D2, ref Arr, Ucs);
				}
			}
		}

		/// <summary>
		/// Finds the KM load case through the load's case parameter and m_LCases, so
		/// CreateKmLoadCases must run first. Both a missing Revit case and a case without a KM twin
		/// throw kUnkLCase. Load types other than point, line and area are ignored.
		/// </summary>
		void CreateKmLoads (LoadBase Ld)
		{
			ElementId CaseId = ParamRvt.GetParamId (Ld, kParamLoadCase);
			LoadCase Case = GetDocument ().get_Element (ref CaseId) as LoadCase;
			if (Case == null) {
				throw new ExportToLiraException (ExportToLiraException.Coz.kUnkLCase, null);
			}
			KmLoadCase KmLc;
			if (!m_LCases.TryGetValue (Case, out KmLc)) {
				throw new ExportToLiraException (ExportToLiraException.Coz.kUnkLCase, null);
			}
			if (Ld is PointLoad) {
				AddPointLoad (KmLc, (PointLoad)Ld);
			} else if (Ld is LineLoad) {
				AddLineLoad (KmLc, (LineLoad)Ld);
			} else if (Ld is AreaLoad) {
				AddAreaLoad (KmLc, (AreaLoad)Ld);
			}
		}

		Element GetBoundaryConditionsHost (BoundaryConditions Bnd)
		{
			return Bnd.HostElement;
		}

		/// <summary>
		/// Rounds each dimension to the nearest whole number with .NET's default midpoint rule, so
		/// 12.5 gives 12 and 13.5 gives 14.
		/// </summary>
		void RoundDimensions (ref KmLiraSectionDimensions StdDims)
		{
			StdDims.B = (float)Math.Round (StdDims.B);
			StdDims.B1 = (float)Math.Round (StdDims.B1);
			StdDims.B2 = (float)Math.Round (StdDims.B2);
			StdDims.H = (float)Math.Round (StdDims.H);
			StdDims.H1 = (float)Math.Round (StdDims.H1);
			StdDims.H2 = (float)Math.Round (StdDims.H2);
			StdDims.H3 = (float)Math.Round (StdDims.H3);
		}

		/// <summary>
		/// Splits a symbol name on ';' and ',' into one candidate per steel component, then applies
		/// every regex replacement from m_Ops.Repls to each part in the order Repls enumerates
		/// them. "A,,B" gives three parts, the middle one empty.
		/// </summary>
		String[] SymbolNameToSrtName (String strSymbName)
        {
			string[] Arr = strSymbName.Split(new char[]{';', ','});
            int i = 0;
            foreach (string ArrI in Arr) {
                string s = ArrI;
                foreach (KeyValuePair<string,string> Kv in m_Ops.Repls)
                    s = Regex.Replace(s, Kv.Key, Kv.Value);
                Arr[i] = s;
                i++;
            }
			return Arr;
        }

		/// <summary>
		/// Converts the guessed steel data into SecData, with one SteelProf per component, runs the
		/// srt lookup and writes the resolved section string back into Dat0.SteelStr. Non-steel
		/// data returns unchanged.
		/// </summary>
		void FindSrts (RevitFamilyReference Inst, ref KmBeamData Dat0)
		{
			if (Dat0.IsSteelSec == 0) {
				return;
			}
			SecData Dat = new SecData ();
			Dat.Steel.Prof = new SteelProf[Dat0.SteelCompCnt];
			Dat.Steel.iType = Dat0.IsSteelSec;
			Dat.Steel.strSection = Dat0.SteelStr;
			for (int i = 0; i < Dat0.SteelCompCnt; ++i) {
				SteelProf P = new SteelProf ();
				int eType = (int)(Dat0.SteelComp)[i].Type;
				// The profile enum is the component's shape type times 100, and later code divides
				// by 100 to index the profile name tables. Type 3 gives 300, which maps to
				// "I-shape".
				P.eProf = (SrtProfEnum)(100 * eType);
				KM.KmShapeData Kmsd = (Dat0.SteelComp)[i];
				P.Dims.B = (float)(Kmsd.B);
				P.Dims.B = (float)(Kmsd.B);
				P.Dims.D = (float)(Kmsd.D);
				P.Dims.H = (float)(Kmsd.H);
				P.Dims.R = (float)(Kmsd.R);
				P.Dims.r1 = (float)(Kmsd.r1);
				P.Dims.Tf = (float)(Kmsd.Tf);
				P.Dims.Tw = (float)(Kmsd.Tw);
				P.bIsColdFormed = ((Kmsd.IsColdFormed != 0) ? true : false);
				Dat.Steel.Prof[i] = P;
			}
			FindSrts (Inst, ref Dat, true);
			Dat0.SteelStr = Dat.Steel.strSection;
		}

		/// <summary>
		/// For each steel component it rounds the dimensions, chooses a search name and flags, and
		/// reads steel strengths from the material. It then looks up the profile and the steel in
		/// the srt files, appends whatever was not found to per-file writers, and fills the
		/// {FileN}, {SteelFileN}, {ProfN} and {SteelN} placeholders in strSection.
		/// </summary>
		void FindSrts (RevitFamilyReference Inst, ref SecData Dat, bool bSectionWasGuessed)
		{
			String Dir = Utility.GetDir (LiraDirEnum.kDb);
			String[] Suggested = null;
			if (bSectionWasGuessed) {
				Suggested = SymbolNameToSrtName (Inst.Symbol.Name);
			}
			String sProfFile = null;
			String sFoundProf = null;
			for (int i = 0; i < Dat.Steel.Prof.Length; ++i) {
				SteelProf P = Dat.Steel.Prof[i];
				// Dimensions are rounded to 0.01: 12.346 gives 1234.6, which rounds to 1235,
				// giving 12.35.
				P.Dims.B = (float)Math.Round (P.Dims.B * 100.0) / 100;
				P.Dims.B2 = (float)Math.Round (P.Dims.B2 * 100.0) / 100;
				P.Dims.D = (float)Math.Round (P.Dims.D * 100.0) / 100;
				P.Dims.D2 = (float)Math.Round (P.Dims.D2 * 100.0) / 100;
				P.Dims.H = (float)Math.Round (P.Dims.H * 100.0) / 100;
				P.Dims.R = (float)Math.Round (P.Dims.R * 100.0) / 100;
				P.Dims.r1 = (float)Math.Round (P.Dims.r1 * 100.0) / 100;
				P.Dims.r2 = (float)Math.Round (P.Dims.r2 * 100.0) / 100;
				P.Dims.Slope = (float)Math.Round (P.Dims.Slope * 100.0) / 100;
				P.Dims.Slope2 = (float)Math.Round (P.Dims.Slope2 * 100.0) / 100;
				P.Dims.Tw = (float)Math.Round (P.Dims.Tw * 100.0) / 100;
				P.Dims.Tf = (float)Math.Round (P.Dims.Tf * 100.0) / 100;

				bool bIgnoreName = m_Ops.bIgnoreName;
				String sProfName = P.strProf;
				int iFlags = 0;
				if (bSectionWasGuessed) {
					// If the symbol name supplies fewer parts than there are components, the name
					// is built from H x B x Tw and ignored during matching. H 200.4, B 100 and Tw
					// 5.6 give "200x100x5.6".
					if (Suggested.Length > i) {
						sProfName = Suggested[i];
					} else {
						bIgnoreName = true;
						sProfName = (int)Math.Round (P.Dims.H) // формируем теоретически уникальное имя 
						+ "x" + (int)Math.Round (P.Dims.B) + "x" + P.Dims.Tw;
					}

					// A section string starting with "Section = AnglesT" (any spacing) turns on
					// joint-space handling for this component.
					bool bFixedNames = Regex.IsMatch(Dat.Steel.strSection, "^\\s*Section\\s*=\\s*AnglesT\\s");
					iFlags = kSrtBaseFlags;
					if (bIgnoreName) {
						iFlags |= kSrtIgnoreName;
					}
					if (m_Ops.bIgnoreDims) {
						iFlags |= kSrtIgnoreDims;
					}
					if (m_Ops.bIgnore1stLetter) {
						iFlags |= kSrtIgnore1stLetter;
					}
					if (m_Ops.bIgnoreRs) {
						iFlags |= kSrtIgnoreRs;
					}
					if (bFixedNames) {
						iFlags |= kSrtIgnoreJointSpace; // игнорим пробелы для неравных уголков
						// The symbol's spacing in mm is rounded to 0.1. When the name ends in a
						// non-digit followed by that number, the suffix is cut: a spacing of 10
						// turns "L100x10-10" into "L100x10".
						double Space = ParamRvt.GetParamSpace (Inst.Symbol) * FtToMm;
						Space = Math.Round (Space * 10.0) / 10.0;
						if (Space != 0.0) {
							String regex = "(\\D" + Space + "$)";
							Match Mtch = Regex.Match (sProfName, regex);
							if (Mtch.Success) {
								sProfName = sProfName.Substring (0, sProfName.Length - Mtch.Groups[1].Length);
							}
						}
					}
				}

				SrtSteelData SteelData = new SrtSteelData ();
				Material Mat = ParamRvt.GetMaterial (Inst.El);
				// Defaults used when there is no material, or when the material gives zero
				// strength values.
				SteelData.Tmin = 0.1F;
				SteelData.Tmax = 150.0F;
				SteelData.Ry = 23.5F;
				SteelData.Ru = 36.0F;
				String strMat;
				if (Mat != null) {
					strMat = Mat.Name;
					// Keeps the tail of a material name split on " - ": with two or three parts
					// the last part is kept, and with four or more everything from the third part
					// onward. "A - B - C" gives "C", and "A - B - C - D" gives "C - D".
					String[] Spl = strMat.Split(new string[]{" - "}, StringSplitOptions.RemoveEmptyEntries);
					if (Spl.Length > 1) {
						if (Spl.Length <= 3) {
							strMat = Spl[Spl.Length - 1];
						} else {
							strMat = Spl[2];
							for (int iSpl = 3; iSpl < Spl.Length; ++iSpl) {
								strMat += " - " + Spl[iSpl];
							}
						}
					}
					try {
						// Strengths are read only from materials that ParamRvt.IsSrtMat accepts.
						// Any exception turns on kSrtIgnoreRs for the following lookups and
						// records the material under kNoMatProperties.
						if (ParamRvt.IsSrtMat (Mat)) {
							double Sy = ParamRvt.GetParamDbl (Mat, kParamYieldStress) * PaToKgfm2;
							double Su = ParamRvt.GetParamDbl (Mat, kParamTensileStrength) * PaToKgfm2;
							if (Sy != 0.0) {
								SteelData.Ry = (float)Sy;
							}
							if (Su != 0.0) {
								SteelData.Ru = (float)Su;
							}
						}
					} catch (System.Exception) {
						iFlags |= kSrtIgnoreRs;
						m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kNoMatProperties, Mat.Name)].AddLast(Mat);
					}
				} else {
					strMat = m_Ops.strDefaultSteel;
				}
				string strMatFile = "";
				String sDataBase = Dir + "\\Revit\\Revit.steels.srt";
				bool bProfFoundOrAdded= false;
				// Guessed sections are searched in all opened files with the computed flags. Other
				// sections search only their own srt file, first with flag 1 and then ignoring
				// dimensions; a match found only on the second pass is logged as
				// kProfExistsDimsDiff.
				if (bSectionWasGuessed) {
					bProfFoundOrAdded = m_SrtFinder.FindProf5
										  (P.eProf, sProfName, ref P.Dims, iFlags, false, "STL", ref sProfFile, ref sFoundProf);
				} else {
					m_SrtFinder2.CloseFiles ();
					m_SrtFinder2.OpenFiles (Dir + "\\" + P.strProfSrtFile);
					bool b1st = m_SrtFinder2.FindProf5
								   (P.eProf, sProfName, ref P.Dims, 1, false, "STL", ref sProfFile, ref sFoundProf);
					bool b2nd = false;
					if (!b1st) {
						b2nd = m_SrtFinder2.FindProf5
								 (P.eProf, sProfName, ref P.Dims, kSrtIgnoreDims, false, "STL", ref sProfFile, ref sFoundProf);
						if (b2nd) {
							m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kProfExistsDimsDiff, Inst.Symbol.Name)].AddLast(Inst.Symbol);
						}
					}
					bProfFoundOrAdded = b1st || b2nd;
				}
				bool bSteelFoundOrAdded = true;
				// For sections that were not guessed and whose iType is 1065 or more, the steel is
				// counted as found without any lookup.
				if (bSectionWasGuessed || Dat.Steel.iType < 1065) {
					bSteelFoundOrAdded = m_SrtFinder.FindSteel (sDataBase, strMat, iFlags, ref SteelData, ref strMatFile);
				}
				// On success the found profile and steel names replace the search names, so the
				// placeholders get the catalogue spellings.
				if (bProfFoundOrAdded && bSteelFoundOrAdded) {
					sProfFile = sProfFile.ToLower();
					sDataBase = sDataBase.ToLower();
					sProfName = sFoundProf;
					strMat = strMatFile;
				} else {
					if (!bProfFoundOrAdded) {
						string sDBNamePr=""; // db name for profiles
						// A missing profile goes into the component's own .srt file when one is
						// named, otherwise into a per-shape file in the Revit subfolder; eProf 300
						// gives "I-shape.profiles.srt".
						if (P.strProfSrtFile != null && P.strProfSrtFile.ToLower().EndsWith (".srt")) {
							sDBNamePr = Dir + "\\" + P.strProfSrtFile;
						} else {
							String[] ProfList = { "", "AngleEqual", "AngleInequal", "I-shape", "U-shape",
                                                 "Plate", "Tee", "Pipe", "TubeSquare", "TubeRect",
                                                 "C-shape", "Round", "Square", "rope", "Z-shape" };
							sDBNamePr = Dir + "\\Revit\\" + ProfList[(int)P.eProf / 100] + ".profiles.srt";
						}
						sProfFile = sDBNamePr;
						String sPrefix = "";
						SrtWriter Wr;
						// Writers are cached per path. Header fields, including the prefix, are
						// set only when ReadFile fails for a new writer, so for an existing file
						// sPrefix stays empty and no prefix is stripped below.
						if (!m_Writers.TryGetValue (sProfFile, out Wr)) {
							Wr = (SrtWriter)KmCreator.New ("Km.SrtWriter");
							if (!Wr.ReadFile (sProfFile)) {
								String[] PrefixList = { "", "L", "L", "I", "C", "—", "T",
                                          "o", "\u007F", "\u007F", "C", "•", "\u007F",
                                          "\u007F*", "\u007FZ" };
								sPrefix = PrefixList[(int)P.eProf / 100];
								Wr.ProfType = P.eProf;
								Wr.Prefix = sPrefix;
								Wr.ProfNorms = P.strNorms;
								Wr.ProfNote = P.strNote;
								if (P.strNote == null || P.strNote == "") {
									Wr.ProfNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
								}
								Wr.FileNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
								Wr.IsColdFormed = P.bIsColdFormed;
							}
							m_Writers.Add (sProfFile, Wr);
						}
						SrtProfData3 PrD = new SrtProfData3 ();
						Wr.ComputeProfData3 (ref P.Dims, P.bIsColdFormed, false, 0.0, ref PrD);
						if (bSectionWasGuessed) {
							// With joint-space handling on, a leading '2' followed by a non-digit
							// is removed, so "2L125" becomes "L125". A prefix of "L" would then
							// strip the first letter as well, leaving "125".
							if ((iFlags & kSrtIgnoreJointSpace) != 0 && sProfName.Length > 2 && sProfName[0] == '2') { // формат 2L125 может редко встречаться среди 2Lx125x10 и т.п.
								if (sProfName[1] < '0' || sProfName[1] > '9') {
									sProfName = sProfName.Remove(0, 1);
								}
							}
							if (sPrefix.Length > 0 && sPrefix[0] == sProfName[0]) {
								sProfName = sProfName.Remove(0, 1);
							}
						}
						// Whether AddProf3 reports the profile as new (kProfNX) or as already
						// present (kProfExists), the symbol is logged so the user sees which
						// entries were written.
						if (Wr.AddProf3 (sProfName, ref PrD)) {
							m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kProfNX, sProfName)].AddLast(Inst.Symbol);
						} else {
							m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kProfExists, sProfName)].AddLast(Inst.Symbol);
						}
					}
					if (!bSteelFoundOrAdded) {
						SrtWriter Wr;
						if (!m_Writers.TryGetValue(sDataBase, out Wr)) {
							Wr = (SrtWriter)KmCreator.New("Km.SrtWriter");
							if (!Wr.ReadFile(sDataBase)) {
								Wr.ProfType = SrtProfEnum.kSteel;
								Wr.SteelNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
								Wr.FileNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
							}
							m_Writers.Add(sDataBase, Wr);
						}
						Array tmpArr = Array.CreateInstance(typeof(SrtSteelData),1);
						tmpArr.SetValue(SteelData,0);
						if (Wr.AddSteel(strMat, "", ref tmpArr)) {
							m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kSteelNX, strMat)].AddLast(Inst.Symbol);
						} else {
							m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kSteelExists, strMat)].AddLast(Inst.Symbol);
						}
					}
				}
				// Placeholders are numbered by component index, so component 0 replaces "{File0}",
				// "{SteelFile0}", "{Prof0}" and "{Steel0}" with lower-cased paths and the chosen
				// names.
				String FileName = sProfFile.ToLower();
				String SteelName = sDataBase.ToLower();
				String Ind = i.ToString();
				Dat.Steel.strSection = Dat.Steel.strSection.Replace("{File" + Ind + "}", FileName);
				Dat.Steel.strSection = Dat.Steel.strSection.Replace("{SteelFile" + Ind + "}", SteelName);
				Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Prof" + Ind + "}", sProfName);
				Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Steel" + Ind + "}", strMat);
			}
		}

		/// <summary>
		/// Always returns false, so callers report a missing material whenever the Revit material
		/// is null.
		/// </summary>
		bool IsAnalyticalMaterialSet (Element RvtEl)
		{
			return false;
		}

		/// <summary>
		/// Logs kNoMatProperties for an element without a material and still fills KmMat through
		/// the Material overload, passing null.
		/// </summary>
		bool FillMaterial (Element El, KmMaterial KmMat)
		{
			Material Mat = ParamRvt.GetMaterial (El);
			if (Mat == null && !IsAnalyticalMaterialSet (El)) {
				m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kNoMatProperties, null)].AddLast(El);
			}
			return FillMaterial (Mat, KmMat);
		}

		/// <summary>
		/// A material counts as structural when its class parameter reads above zero.
		/// </summary>
		bool IsStructuralMaterial (Material Mat)
		{
			bool ret = false;
			if (ParamRvt.GetParamInt (Mat, kParamMaterialClass) > 0) {
				ret = true;
			}
			return ret;
		}

		/// <summary>
		/// Walks the compound layers from last to first and sums their thickness. It picks the main
		/// structural layer: the first one met, replaced by a later one with greater strength, or,
		/// when both strengths are zero, greater thickness. Deck layers next to the chosen layer
		/// are tracked, and choosing a new main layer resets them. A new section is always added to
		/// the model.
		/// </summary>
		KmPlateSection FindPlateSection (Element Fl, CompoundStructureLayerArray Lyrs, Element RvtPlate)
		{
			CompoundStructureLayer DeckLayer1 = null,
			DeckLayer2 = null,
			MainLayer = null,
			DeckLayer = null;
			double eCurThinness = 0.0;
			for (int iLayer = Lyrs.Size - 1; iLayer >= 0; --iLayer) {
				CompoundStructureLayer Layer = (Lyrs)[iLayer];
				eCurThinness += Layer.Thickness;
				CompoundStructureLayerFunction eFunct = Layer.Function;
				if (eFunct == CompoundStructureLayerFunction.StructuralDeck) {
					if (DeckLayer1 == null) {
						DeckLayer1 = Layer;
					}// первый из покрытий выбираем
					if (DeckLayer1 != null && DeckLayer2 == null && DeckLayer != null && DeckLayer == MainLayer) {
						DeckLayer2 = Layer;
					}// второй из покрытий выбираем
				}
				if (eFunct == CompoundStructureLayerFunction.Structure) {
					if (MainLayer == null) {
						MainLayer = Layer;
						DeckLayer2 = null;
						DeckLayer1 = null;
					}//первый слой структуры выбираем
					else {  // если есть несколько слоёв структуры
						double valSMain = 0.0;
						double valSCur = 0.0;
						double thickMain = MainLayer.Thickness;
						double thickCur = Layer.Thickness;
						Material matMain = GetLayerMaterial (MainLayer);
						Material matCur = GetLayerMaterial (Layer);
						if (IsStructuralMaterial (matMain)) {
							valSMain = ParamRvt.GetParamDbl (matMain, kParamStrength) * KgfmToMdaton;
						} //Rs тнс/м2
						if (IsStructuralMaterial (matCur)) {
							valSCur = ParamRvt.GetParamDbl (matCur, kParamStrength) * KgfmToMdaton;
						}
						// Strength is read only from structural materials; others count as zero.
						// When both are zero, thickness decides, so a 0.8 ft layer replaces a 0.5
						// ft one.
						if (valSMain < valSCur || (valSMain == 0.0 && valSCur == 0.0 && thickMain < thickCur)) {
							MainLayer = Layer;
							DeckLayer2 = null;
							DeckLayer1 = null;
						}
					}
					if (MainLayer == Layer && DeckLayer != null && DeckLayer.Function == CompoundStructureLayerFunction.StructuralDeck) {
						DeckLayer1 = DeckLayer;
					}//первый из покрытий выбираем
				}
				DeckLayer = Layer;
			}
			double Thickness = 0.0;
			KmPlateSection Ret = m_KmModel.PlateSections.Add ();
			if (MainLayer != null) {
				Thickness = MainLayer.Thickness * FtToMm;
				int DeckUsageL1 = -1;
				int DeckUsageL2 = -1;
				if (DeckLayer1 != null) {
					DeckUsageL1 = (int)DeckLayer1.DeckUsage;
				}
				if (DeckLayer2 != null) {
					DeckUsageL2 = (int)DeckLayer2.DeckUsage;
				}
				double thickProf1 = 0.0;
				double thickProf2 = 0.0;
				if (DeckUsageL1 == 0) {thickProf1 = GetMetalDeckThickness (GetDeckProfile (DeckLayer1));}

				if (DeckUsageL2 == 0) {thickProf2 = GetMetalDeckThickness (GetDeckProfile (DeckLayer2));}

				// Metal deck heights (DeckUsage 0 only) are subtracted only if more than 1 mm
				// remains. A 200 mm layer with a 50 mm deck gives 150, while a 40 mm layer with a
				// 50 mm deck stays 40.
				if (Thickness > thickProf1 + thickProf2 + 1) {Thickness -= thickProf1 + thickProf2;}

				Material MatprStructure = GetLayerMaterial (MainLayer);
				if (MatprStructure == null && !IsAnalyticalMaterialSet (RvtPlate)) {
					m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
				}
				FillMaterial (MatprStructure, Ret.Material);
			} else {
				if (DeckLayer1 != null) {  //профлист без бетона
					Thickness = GetMetalDeckThickness (GetDeckProfile (DeckLayer1));
					FillMaterial (null, Ret.Material);
					if (!IsAnalyticalMaterialSet (RvtPlate)) {
						m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
					}
				} else {
					// With neither a structural nor a deck layer, the thickness is the sum of all
					// layers: 0.1 ft + 0.2 ft gives 91.44 mm, which becomes 91.4 after rounding.
					Thickness = eCurThinness * FtToMm;
					FillMaterial (null, Ret.Material);
					if (!IsAnalyticalMaterialSet (RvtPlate)) {
						m_Errors[new ExportToLiraException (ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
					}
				}
			}
			// Rounded to 0.1 mm. An empty layer array ends with thickness 0.
			Ret.Thickness = (Math.Round (Thickness * 10.0) / 10.0);
			return Ret;
		}

		/// <summary>
		/// The deck height is the profile's Y extent in mm. It is 0 when either Y bound of the
		/// bounding box is disabled.
		/// </summary>
		double GetMetalDeckThickness (FamilySymbol Prof)
		{
			double Ret = 0.0; // default value
			BoundingBoxXYZ Boundg = Prof.get_BoundingBox (null);
			if (Boundg.get_MaxEnabled(1) && Boundg.get_MinEnabled(1)) {
				Ret = (Boundg.Max.Y - Boundg.Min.Y) * FtToMm;
			}
			return Ret;
		}

		/// <summary>
		/// Reads six fixity state codes. A code of 0 sets that component to -1, a spring code
		/// replaces it with the matching spring modulus times its multiplier, and any other code
		/// leaves the default value. X is compared with the literal 2, while the other axes use
		/// RvtFixedEnum.kSpring.
		/// </summary>
		KmFixityPointData GetPointFixityData (BoundaryConditions Bnd)
		{
			KmFixityPointData Ret = new KmFixityPointData ();
			const int X = kBoundaryFixedX;
			const int RX = kBoundaryFixedRX;
			int FixedX = ParamRvt.GetParamInt (Bnd, (BuiltInParameter)X);
			RvtFixedEnum FixedY = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 1));
			RvtFixedEnum FixedZ = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 2));
			RvtFixedEnum FixedRX = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(RX + 0));
			RvtFixedEnum FixedRY = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(RX + 1));
			RvtFixedEnum FixedRZ = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(RX + 2));
			if (FixedX == 0) {
				Ret.FX = -1;
			}
			if (FixedY == 0) {
				Ret.FY = -1;
			}
			if (FixedZ == 0) {
				Ret.FZ = -1;
			}
			if (FixedRX == 0) {
				Ret.FUX = -1;
			}
			if (FixedRY == 0) {
				Ret.FUY = -1;
			}
			if (FixedRZ == 0) {
				Ret.FUZ = -1;
			}
			if (FixedX == 2) {
				Ret.FX = ParamRvt.GetParamDbl (Bnd, "X Spring Modulus", kSpringTranslation) * KptfToMnm;
			}
			if (FixedY == RvtFixedEnum.kSpring) {
				Ret.FY = ParamRvt.GetParamDbl (Bnd, "Y Spring Modulus", kSpringTranslation) * KptfToMnm;
			}
			if (FixedZ == RvtFixedEnum.kSpring) {
				Ret.FZ = ParamRvt.GetParamDbl (Bnd, "Z Spring Modulus", kSpringTranslation) * KptfToMnm;
			}
			if (FixedRX == RvtFixedEnum.kSpring) {
				Ret.FUX = ParamRvt.GetParamDbl (Bnd, "X Spring Modulus", kSpringRotation) * KptfmToTsm;
			}
			if (FixedRY == RvtFixedEnum.kSpring) {
				Ret.FUY = ParamRvt.GetParamDbl (Bnd, "Y Spring Modulus", kSpringRotation) * KptfmToTsm;
			}
			if (FixedRZ == RvtFixedEnum.kSpring) {
				Ret.FUZ = ParamRvt.GetParamDbl (Bnd, "Z Spring Modulus", kSpringRotation) * KptfmToTsm;
			}
			return Ret;
		}

		/// <summary>
		/// Line supports carry only X, Y, Z and rotation about X, with per-length multipliers
		/// applied to the spring moduli.
		/// </summary>
		KmFixityLineData GetLineFixityData (BoundaryConditions Bnd)
		{
			KmFixityLineData Ret = new KmFixityLineData ();
			const int X = kBoundaryFixedX;
			const int RX = kBoundaryFixedRX;
			int FixedX = ParamRvt.GetParamInt (Bnd, (BuiltInParameter)X);
			RvtFixedEnum FixedY = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 1));
			RvtFixedEnum FixedZ = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 2));
			RvtFixedEnum FixedRX = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)RX);
			if (FixedX == 0) {
				Ret.FX = -1.0;
			}
			if (FixedY == 0) {
				Ret.FY = -1.0;
			}
			if (FixedZ == 0) {
				Ret.FZ = -1.0;
			}
			if (FixedRX == 0) {
				Ret.FUX = -1.0;
			}
            if (FixedX == 2) {
				Ret.FX = ParamRvt.GetParamDbl (Bnd, "X Spring Modulus", kSpringTranslation) * KptfmToTnm;
			}
			if (FixedY == RvtFixedEnum.kSpring) {
				Ret.FY = ParamRvt.GetParamDbl (Bnd, "Y Spring Modulus", kSpringTranslation) * KptfmToTnm;
			}
			if (FixedZ == RvtFixedEnum.kSpring) {
				Ret.FZ = ParamRvt.GetParamDbl (Bnd, "Z Spring Modulus", kSpringTranslation) * KptfmToTnm;
			}
			if (FixedRX == RvtFixedEnum.kSpring) {
				Ret.FUX = ParamRvt.GetParamDbl (Bnd, "X Spring Modulus", kSpringRotation) * KptfmdlTotsmdl;
			}
			return Ret;
		}

		/// <summary>
		/// Area supports carry only the three translations.
		/// </summary>
		KmFixityAreaData GetAreaFixityData (BoundaryConditions Bnd)
		{
			KmFixityAreaData Ret = new KmFixityAreaData ();
			const int X = kBoundaryFixedX;
			int FixedX = ParamRvt.GetParamInt (Bnd, (BuiltInParameter)X);
			RvtFixedEnum FixedY = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 1));
			RvtFixedEnum FixedZ = (RvtFixedEnum)ParamRvt.GetParamInt (Bnd, (BuiltInParameter)(X + 2));
			if (FixedX == 0) {
				Ret.FX = -1.0;
			}
			if (FixedY == 0) {
				Ret.FY = -1.0;
			}
			if (FixedZ == 0) {
				Ret.FZ = -1.0;
			}
            if (FixedX == 2) {
				Ret.FX = ParamRvt.GetParamDbl (Bnd, "X Spring Modulus", kSpringTranslation) * KptfmToTm2;
			}
			if (FixedY == RvtFixedEnum.kSpring) {
				Ret.FY = ParamRvt.GetParamDbl (Bnd, "Y Spring Modulus", kSpringTranslation) * KptfmToTm2;
			}
			if (FixedZ == RvtFixedEnum.kSpring) {
				Ret.FZ = ParamRvt.GetParamDbl (Bnd, "Z Spring Modulus", kSpringTranslation) * KptfmToTm2;
			}
			return Ret;
		}

		/// <summary>
		/// Maps logged error objects to elements that can be shown. A symbol maps to its framing
		/// instances that have analytical models, a material to framing instances using it, a floor
		/// or wall type to its analytical floors or walls, and load cases are skipped; anything
		/// else matches by id. The whole document is scanned once, and each element is tested
		/// against every error object. ErrEls must not be empty, because its first item supplies
		/// the document.
		/// </summary>
		static public void TranslateErrObjsToVisibleObjs (LinkedList<Element> ErrEls, List<Element> Ret)
		{
			Ret.Capacity += ErrEls.Count;
			ElementIterator It = GetElementIterator (ErrEls.First.Value.Document);
			It.Reset ();
			while (It.MoveNext ()) {
				Element E = It.Current as Element;
				foreach (Element ErrEl in ErrEls) {
					if (ErrEl is FamilySymbol) {
						FamilyInstance Src = E as FamilyInstance;
						if (Src != null && Value(Src.Symbol.Id) == Value(ErrEl.Id) && (GetAnalyticalModelFrame(Src) != null))
							Ret.Add(Src);
					}
					else if (ErrEl is Material) {
						FamilyInstance C = E as FamilyInstance;
						if (C != null && GetAnalyticalModelFrame(C)!=null && ParamRvt.GetMaterial(C) != null && Value(ParamRvt.GetMaterial(C).Id) == Value(ErrEl.Id))
							Ret.Add(C);
					}
					else if (ErrEl is FloorType) {
						Floor Src = E as Floor;
						if (Src != null && Value(Src.FloorType.Id) == Value(ErrEl.Id) && (GetAnalyticalModelFloor(Src) != null)) {
							Ret.Add(Src);
						}
					}
					else if (ErrEl is WallType) {
						Wall Src = E as Wall;
						if (Src != null && Value(Src.WallType.Id) == Value(ErrEl.Id) && (GetAnalyticalModelWall(Src) != null)) {
							Ret.Add(Src);
						}
					}
					else if (!(ErrEl is LoadCase)) {
						if (Value(E.Id) == Value(ErrEl.Id)) {
							Ret.Add(E);
						}
					}
				}
			}
		}

		/// <summary>
		/// Converts an id to a long so that ids can be compared by value.
		/// </summary>
		static public long Value(ElementId ElId)
		{
			return (long)ElId.Value;
		}

		static AnalyticalModelWall GetAnalyticalModelWall (Wall W)
		{
			return GetAnalyticalModel(W) as AnalyticalModelWall;
		}

		static AnalyticalModelFloor GetAnalyticalModelFloor (Floor W)
		{
			return GetAnalyticalModel(W) as AnalyticalModelFloor;
		}

		static AnalyticalModelFrame GetAnalyticalModelFrame (FamilyInstance W)
		{
			return GetAnalyticalModel(W) as AnalyticalModelFrame;
		}

		static AnalyticalModelFrame GetAnalyticalModelFrame (Element W)
		{
			return GetAnalyticalModel(W) as AnalyticalModelFrame;
		}

		/// <summary>
		/// An AnalyticalModel is passed through unchanged. Family instances, floors and walls yield
		/// their own analytical model, and any other object yields null.
		/// </summary>
		static AnalyticalModel GetAnalyticalModel (APIObject E)
		{
			AnalyticalModel ret = null;
			if (E is AnalyticalModel) {
				ret = (AnalyticalModel)E;
			}
			if (E is FamilyInstance) {
				ret = ((FamilyInstance)E).AnalyticalModel;
			} else
			if (E is Floor) {
				ret = ((Floor)E).AnalyticalModel;
			} else
			if (E is Wall) {
				ret = ((Wall)E).AnalyticalModel;
			}
			return ret;
		}

		static CurveArray GetCurvesWall (AnalyticalModelWall AnMod)
		{
			return AnMod.Curves;
		}

		static CurveArray GetCurvesFloor (AnalyticalModelFloor AnMod)
		{
			return AnMod.Curves;
		}

		static CurveArray GetCurvesFrame (AnalyticalModelFrame AnMod)
		{
			return AnMod.Curves;
		}

		static public int GetSize (XYZArray A)
		{
			return A.Size;
		}

		static public int GetSize (CurveArray A)
		{
			return A.Size;
		}

		static public XYZ GetItem (XYZArray A, int i)
		{
			return A[i];
		}

		static public Curve GetItem (CurveArray A, int i)
		{
			return A[i];
		}

		/// <summary>
		/// Releases the array's Revit-side resources.
		/// </summary>
		static public void Dispose (XYZArray A)
		{
			A.Dispose();
		}

		static ElementIterator GetElementIterator (Document Doc)
		{
			return Doc.Elements;
		}

		Material GetLayerMaterial (CompoundStructureLayer Lyr)
		{
			return Lyr.Material;
		}

		FamilySymbol GetDeckProfile (CompoundStructureLayer Lyr)
		{
			return Lyr.DeckProfile;
		}

		/// <summary>
		/// A null element is never visible. A null id set means no filter, so every element counts;
		/// otherwise visibility is membership of the element id.
		/// </summary>
		bool IsVisible (Element El, SortedDictionary<long, bool> VisibleIds)
		{
			if (El == null) {
				return false;
			}
			if (VisibleIds == null) {
				return true;
			}
			if (VisibleIds.ContainsKey (Value (El.Id))) {
				return true;
			}
			return false;
		}

        /// <summary>
        /// Always throws kIfcNotSupported.
        /// </summary>
        void ExportToIfcFile(String FileName, bool bExportonlyVisible) {
			throw new ExportToLiraException (ExportToLiraException.Coz.kIfcNotSupported, null);
        }

        /// <summary>
        /// Throws if the file is missing. A named mutex (the upper-cased registry product name)
        /// tells whether the application is already running. If it is not, the executable in the
        /// bin folder is started with the file. If it is running, or the start failed, the file is
        /// opened through ShellExecuteEx by document class, and a failure there throws
        /// kErrorOpenVisor.
        /// </summary>
        void OpenInVisor(String FileName) {
            if (!File.Exists(FileName)) {
                throw new ExportToLiraException(ExportToLiraException.Coz.kErrorNoLiraKmFile, FileName);
            }
            Mutex Mtx = null;
            try {
                Mtx = Mutex.OpenExisting(Utility.GetLiraRegistryProduct().ToUpper());
            }
            catch (System.Exception) {
            }
            Process P = null;
            if (Mtx == null) {
                System.Diagnostics.ProcessStartInfo info = new System.Diagnostics.ProcessStartInfo();
                info.FileName = Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kBin) + "\\LiraFEM.exe";
                info.WindowStyle = ProcessWindowStyle.Normal;
                info.Arguments = FileName;
                // A file name containing a space is wrapped in double quotes so it arrives as one
                // argument.
                if(FileName.IndexOf(' ') > -1) {
                    info.Arguments = "\""+info.Arguments+"\"";
                }
                info.UseShellExecute = false;
                try {
                    P = Process.Start(info);
                } catch (System.Exception) {
                }
            }

            if (Mtx != null || P == null) {
                //Обратите внимание, для запуска LiraFEM должна быть проведено 
                //регистрационная пара классов расширений документов
                //выполнив команду LiraFEM.exe /RegServer
                //или при установке LiraFEM
                Utility.ShellExecuteInfo InfShExec = new Utility.ShellExecuteInfo();
                InfShExec.Size = System.Runtime.InteropServices.Marshal.SizeOf(InfShExec);
                InfShExec.Mask = 1u; // SEE_MASK_CLASSNAME
                InfShExec.Verb = "open";
                InfShExec.File = FileName;
                InfShExec.Show = 1u; // SW_SHOWNORMAL
                InfShExec.Class = "LiraFEM.Document";
                if(Utility.ShellExecuteEx(ref InfShExec) == 0) {
					throw new ExportToLiraException (ExportToLiraException.Coz.kErrorOpenVisor, null);
                }
            }
        }

		/// <summary>
		/// With both files present a new document imports them together; with one, that file is
		/// imported alone; with neither, kErrorOpen0Files is thrown.
		/// </summary>
		void OpenInSapfir (string LiraKmFileName, string IfcFileName)
		{
			SapfirApplication Sph = new SapfirApplication (true);
			Sph.RunApp();
			bool bIfc = File.Exists (IfcFileName);
			bool bKm = File.Exists (LiraKmFileName);
			if (bIfc && bKm) {
				Sph.NewDocument().ImportRevitModel (IfcFileName, LiraKmFileName);
				return;
			}
			if (bIfc || bKm) {
				Sph.ImportFile (bKm ? LiraKmFileName : IfcFileName);
				return;
			}
			throw new ExportToLiraException (ExportToLiraException.Coz.kErrorOpen0Files, null);
		}

		/// <summary>
		/// Writes the KM model to a temporary file and stops silently if that file is empty. It
		/// then writes a UTF-16 ini naming the model, the target S2L file and the intersect and
		/// mesh switches ("DoIntersect = 1" when checked), and passes the ini to OpenInSapfir.
		/// Because the IFC name is empty, only the ini is imported.
		/// </summary>
		void ExportToS2LFile (string FileName, bool bDoIntersect, bool bDoMesh, bool bVisibleOnly)
		{
			string CrLfKmFile = Path.GetTempFileName ();
			ExportToLiraKmFile (CrLfKmFile, bVisibleOnly);
			if (new FileInfo (CrLfKmFile).Length < 1) {
				return;
			}
			string Ini = Path.GetTempFileName ();
			String[] IniContents = { "[KmImport]", "ModelFile = " + CrLfKmFile, "Mode = PassModelFromRevit", "DoIntersect = " + (bDoIntersect ? 1 : 0), "DoMesh = " + (bDoMesh ? 1 : 0), "S2LFileName = " + FileName, "RcNorms = 7" };
			File.WriteAllLines (Ini, IniContents, Encoding.Unicode);
			OpenInSapfir (Ini, "");
		}

		/// <summary>
		/// Bundles what beam creation needs from a family instance. PartId becomes each beam's Part
		/// string, and FacingFlipped reverses beam direction.
		/// </summary>
		internal struct RevitFamilyReference
		{
			public ElementId PartId;
			public Element El;
			public FamilySymbol Symbol;
			public bool FacingFlipped;

			public RevitFamilyReference (ElementId id, Element e, FamilySymbol s, bool f = false)
			{
				PartId = id;
				El = e;
				Symbol = s;
				FacingFlipped = f;
			}
		}
	}
}
