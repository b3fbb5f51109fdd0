/*
 * Exports the open Revit model to a LIRA model file: `ExportToLiraKmFile` walks every element
 * twice, converting grids, members and slabs first, then load cases, loads and supports. Elements
 * are optionally limited to those in the active view. Elements whose conversion throws are
 * collected per exception in `m_Errors`. `TranslateErrObjsToVisibleObjs` later maps those
 * collected elements to model instances. The type-specific analytical-model and curve helpers all
 * defer to the same Revit calls, and `ExportToIfcFile` wraps Revit's IFC export in a transaction
 * that is rolled back.
 */
#region Namespaces
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.IO;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.DB.Structure;
#endregion

using Math = System.Math;
using Line = Autodesk.Revit.DB.Line;
using Schema = Autodesk.Revit.DB.ExtensibleStorage.Schema;

namespace RalriZo
{
	public partial class ExportToLira : Autodesk.Revit.UI.IExternalCommand
	{
		/// <summary>
		/// Maps each failing element to the model elements that stand for it. A family symbol,
		/// material, floor type or wall type yields every instance that uses it and has an
		/// analytical model. Any other element except a load case yields itself. An instance
		/// matching several entries is added once per match. `ErrEls` must not be empty, since its
		/// first element supplies the document.
		/// </summary>
		public static void TranslateErrObjsToVisibleObjs(LinkedList<Element> ErrEls, List<Element> Ret)
		{
			Ret.Capacity += ErrEls.Count;
			IEnumerator<Element> it = GetElementIterator(ErrEls.First().Document);
			it.Reset();
			while (it.MoveNext())
			{
				Element El = it.Current;
				foreach (Element ErrEl in ErrEls)
				{
					if (ErrEl is FamilySymbol)
					{
						FamilyInstance Instance = El as FamilyInstance;
						if (Instance != null && Value(Instance.Symbol.Id) == Value(ErrEl.Id) && GetAnalyticalModelFrame(Instance) != null)
							Ret.Add(Instance);
					}
					else if (ErrEl is Material)
					{
						FamilyInstance Instance = El as FamilyInstance;
						if (Instance != null && GetAnalyticalModelFrame(Instance) != null && ParamRvt.GetMaterial(Instance) != null && Value(ParamRvt.GetMaterial(Instance).Id) == Value(ErrEl.Id))
							Ret.Add(Instance);
					}
					else if (ErrEl is FloorType)
					{
						Floor Instance = El as Floor;
						if (Instance != null && Value(Instance.FloorType.Id) == Value(ErrEl.Id) && GetAnalyticalModelFloor(Instance) != null)
							Ret.Add(Instance);
					}
					else if (ErrEl is WallType)
					{
						Wall Instance = El as Wall;
						if (Instance != null && Value(Instance.WallType.Id) == Value(ErrEl.Id) && GetAnalyticalModelWall(Instance) != null)
							Ret.Add(Instance);
					}
					else if ((!(ErrEl is Autodesk.Revit.DB.Structure.LoadCase)) &&
						Value(El.Id) == Value(ErrEl.Id))
						Ret.Add(El);
				}
			}
		}

		/// <summary>
		/// Returns the distance of `Pt` along the polyline `Ls`. The nearest segment is found, and
		/// the lengths of all segments before it are summed. The point's z in a frame set on that
		/// segment is then added. Example: with segment lengths 3 and 4 and the point nearest the
		/// second segment, the result is 3 plus that z. `Ls` must hold at least one segment.
		/// </summary>
		private double FindLengthFromBeg(MathD.Line3D[] Ls, MathD.Point3D Pt)
		{
			int i_mn = 0;
			double len_mn = MathD.MathKm.GetDistance(Ls[0], Pt);
			for (int i = 1; i < Ls.Length; i++)
			{
				double len = MathD.MathKm.GetDistance(Ls[i], Pt);
				if (len < len_mn)
				{
					i_mn = i;
					len_mn = len;
				}
			}

			double ret = 0;
			for (int i = 0; i < i_mn; i++)
				ret += Ls[i].Len();

			MathD.Line3D Ln_shortest = Ls[i_mn];
			MathD.Vector3D Axe;
			MathD.Vector3D DopAxe;
			// The frame has its origin at the segment start and axes derived from the segment
			// direction. It is written into the static `m_s_Ucs`, so each call overwrites the
			// previous frame.
			MathD.MathKm.ArbitraryAxisAlgorithm(Ln_shortest.P1 - Ln_shortest.P0, out Axe, out DopAxe);
			KM.Point3D Pos = (KM.Point3D)Ln_shortest.P0;
			MathD.MathKm.m_s_Ucs.set_Origin(ref Pos);
			KM.Vector3D Axe0 = (KM.Vector3D)Axe;
			MathD.MathKm.m_s_Ucs.set_XAxis(ref Axe0);
			KM.Vector3D Axe1 = (KM.Vector3D)DopAxe;
			MathD.MathKm.m_s_Ucs.set_YAxis(ref Axe1);

			KM.Point3D PtInCs = (KM.Point3D)Pt;
			PtInCs = MathD.MathKm.m_s_Ucs.Transform(ref PtInCs);
			ret += PtInCs.z;

			return ret;
		}
		public static long Value(ElementId ElId)
		{
			return ElId.IntegerValue;
		}

		private static Autodesk.Revit.DB.Structure.AnalyticalModel GetAnalyticalModelWall(Wall W)
		{
			return GetAnalyticalModel(W);
		}

		private static Autodesk.Revit.DB.Structure.AnalyticalModel GetAnalyticalModelFloor(Floor W)
		{
			return GetAnalyticalModel(W);
		}

		private static Autodesk.Revit.DB.Structure.AnalyticalModel GetAnalyticalModelFrame(FamilyInstance W)
		{
			return GetAnalyticalModel(W);
		}

		private static Autodesk.Revit.DB.Structure.AnalyticalModel GetAnalyticalModelFrame(Element W)
		{
			return GetAnalyticalModel(W);
		}

		/// <summary>
		/// Returns null for a null element rather than throwing.
		/// </summary>
		internal static Autodesk.Revit.DB.Structure.AnalyticalModel GetAnalyticalModel(Element El)
		{
			Autodesk.Revit.DB.Structure.AnalyticalModel analyticalModel = null;
			if (analyticalModel == null && El != null)
				analyticalModel = El.GetAnalyticalModel();
			return analyticalModel;
		}

		private static IList<Curve> GetCurvesWall(Autodesk.Revit.DB.Structure.AnalyticalModel AnMod)
		{
			return AnMod.GetCurves(AnalyticalCurveType.ActiveCurves);
		}

		private static IList<Curve> GetCurvesFloor(Autodesk.Revit.DB.Structure.AnalyticalModel AnMod)
		{
			return AnMod.GetCurves(AnalyticalCurveType.ActiveCurves);
		}

		private static IList<Curve> GetCurvesFrame(Autodesk.Revit.DB.Structure.AnalyticalModel AnMod)
		{
			return AnMod.GetCurves(AnalyticalCurveType.ActiveCurves);
		}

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

		public static void Dispose(IList<XYZ> A)
		{
		}

		/// <summary>
		/// Unions type and non-type elements, so the enumerator covers every element of the
		/// document.
		/// </summary>
		private static IEnumerator<Element> GetElementIterator(Document Doc)
		{
			FilteredElementCollector coll1 = new FilteredElementCollector(Doc);
			FilteredElementCollector coll3 = new FilteredElementCollector(Doc);
			coll1.WhereElementIsElementType();
			coll3.WhereElementIsNotElementType();
			coll3.UnionWith(coll1);
			FilteredElementCollector Coll = coll3;
			return Coll.ToElements().GetEnumerator();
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
		/// A null `VisibleIds` means no view filter, so every non-null element passes. An element
		/// that is not listed itself still passes when its analytical model is enabled and the
		/// model's id is listed.
		/// </summary>
		private bool IsVisible(Element El, SortedDictionary<long, bool> VisibleIds)
		{
			if (El == null)
				return false;
			if (VisibleIds == null)
				return true;
			if (VisibleIds.ContainsKey(Value(El.Id)))
				return true;
			Autodesk.Revit.DB.Structure.AnalyticalModel AnMod = GetAnalyticalModel(El);
			if (IsAnalyticalModelEnabled(AnMod) && VisibleIds.ContainsKey(Value(AnMod.Id)))
				return true;
			return false;
		}

		public void ExportToLiraKmFile(string FileName, bool bVisibleOnly)
		{
			Document Doc = GetDocument();
			Autodesk.Revit.DB.ExtensibleStorage.Schema kSchPars = ExportToLiraForm.GetOrCreateDefParsEStorageSchema();
			Entity DefPars = GetDocument().ProjectInformation.GetEntity(kSchPars);

			SapfirFeaOptions feaOps = m_FeaOps;
			ExportToLiraForm.ReadSapfirOptions(kSchPars, DefPars, ref feaOps);
			IEnumerator<Element> it_col = GetElementIterator(Doc);
			List<Autodesk.Revit.DB.Structure.LoadCase> LCs = new List<Autodesk.Revit.DB.Structure.LoadCase>();

			// Collect visible ids
			SortedDictionary<long, bool> VisibleIds = null;
			// Ids are gathered from the active view only when the export is limited to visible
			// elements; otherwise `VisibleIds` stays null.
			if (bVisibleOnly)
			{
				VisibleIds = new SortedDictionary<long, bool>();
				FilteredElementCollector Lst = new FilteredElementCollector(Doc, Doc.ActiveView.Id);
				System.Collections.IEnumerator it2 = Lst.GetEnumerator();
				it2.Reset();
				while (it2.MoveNext())
				{
					Element El = (Element)it2.Current;
					VisibleIds[Value(El.Id)] = true;
				}
			}
			
			it_col.Reset();
			while (it_col.MoveNext())
			{
				Element El = it_col.Current;
				// A throwing element is appended to the list `m_Errors` gives for its exception,
				// and the loop goes on with the next element.
				try
				{
					if (El is Autodesk.Revit.DB.Grid && IsVisible(El, VisibleIds))
						CreateAxis((Autodesk.Revit.DB.Grid)El);
					else if (El is FamilyInstance && IsVisible(El, VisibleIds))
						CreateKmBeamsFI((FamilyInstance)El);
					else if (El is Floor && IsVisible(El, VisibleIds))
						CreateKmPlateF((Floor)El);
					else if (El is Wall && IsVisible(El, VisibleIds))
						CreateKmPlateW((Wall)El);
					else if (El is Autodesk.Revit.DB.Structure.LoadCase)
						LCs.Add((Autodesk.Revit.DB.Structure.LoadCase)El);
				}
				catch (System.Exception Ex)
				{
					m_Errors[Ex].AddLast(El);
				}
			}
			// Load cases are sorted and created after the first pass and before the second. Every
			// load case therefore exists before any load is converted.
			LCs.Sort(new LoadCaseComparer());
			CreateKmLoadCases(LCs);

			it_col.Reset();
			while (it_col.MoveNext())
			{
				Element El = it_col.Current;
				try
				{
					if (El is LoadBase && IsVisible(El, VisibleIds))
						CreateKmLoads((LoadBase)El);
					else if (El is Autodesk.Revit.DB.Structure.BoundaryConditions && IsVisible(El, VisibleIds))
						CreateKmFixities((Autodesk.Revit.DB.Structure.BoundaryConditions)El);
				}
				catch (System.Exception Ex)
				{
					m_Errors[Ex].AddLast(El);
				}
			}
			m_SrtFinder.CloseFiles();
			m_SrtFinder2.CloseFiles();

			// Each writer is sorted and written to the file named by its key, then the dictionary
			// is emptied.
			foreach (KeyValuePair<string, KM.SrtWriter> Wt in m_Writers)
			{
				Wt.Value.SortByWt();
				Wt.Value.WriteFile(Wt.Key);
			}
			m_Writers.Clear();

			foreach (KmBeamSection KmSec in m_BeamsSecs.Values)
			{
				if (KmSec.strSrtSecData != null)
					((KM.KmSNiPBeamSection)KmSec.Sec).SetSectionData(KmSec.strSrtSecData);
			}

			// The binary block below is appended after this write, so its field order is part of
			// the file layout that follows the model.
			m_KmModel.WriteToFile(FileName);

			string bardivStep = "";
			string TriOptsParams = "";
			if (DefPars != null && DefPars.IsValid())
			{
				bardivStep = DefPars.Get<string>(kSchPars.GetField("BarDivStep"), DisplayUnitType.DUT_UNDEFINED);
				TriOptsParams = DefPars.Get<string>(kSchPars.GetField("TriOpts"), DisplayUnitType.DUT_UNDEFINED);
			}
			// The options block is written only when at least one of the two stored strings is
			// non-empty.
			if ((bardivStep != null && bardivStep != "") || (TriOptsParams != null && TriOptsParams != ""))
			{
				TriOpts kDef = new TriOpts();
				kDef.SetBarDivStepStr(bardivStep);
				kDef.SetTriOptsStr(TriOptsParams);
				FileStream fs = new FileStream(FileName, FileMode.Append, FileAccess.Write, FileShare.None);
				BinaryWriter w = new BinaryWriter(fs);
				w.Write(kDef.fBarDivStep);
				w.Write((int)kDef.eTriMethod);
				w.Write(kDef.fTriStep);
				w.Write(kDef.bAddNewPts);
				w.Write(kDef.bMakeTriangles);
				w.Write(kDef.fTriAngle);
				w.Write(feaOps.fEpsIsc);
				w.Write(feaOps.fEpsAng);
				w.Write(feaOps.fStepAppr);
				w.Write(feaOps.fEpsCoinc);
				w.Write(feaOps.fEpsUnion);
				w.Write((int)feaOps.eIscMethod);
				w.Write(feaOps.fDLenthenBar);
				w.Write(feaOps.fArbAng);
				w.Write(feaOps.bArbAxes);
				w.Write(feaOps.bArbBars);
				w.Write((int)feaOps.eIscParlBars);
				w.Write(feaOps.fIscBarR);
				w.Write(feaOps.fLoadDiscr);
				w.Write(feaOps.fLoadR);
				w.Write(feaOps.fLoadRm);
				w.Write(feaOps.fLoadL);
				w.Write(feaOps.iRcNorms);
				w.Write("Default Triangulation settings\0\0");
				w.Close();
				fs.Close();
			}
		}

		private void ExportToIfcFile(string FileName, bool bExportonlyVisible)
		{
			Document Doc = GetDocument();
			// Revit's export runs inside this transaction, and any changes made during it are
			// discarded by the rollback at the end.
			Transaction Gr = new Transaction(Doc, "Dummy");
			Gr.Start();
			string FilePath = "";
			string Name = FileName;
			// Splits at the last backslash: "C:\\a\\b.ifc" gives folder "C:\\a" and name "b.ifc".
			// With no backslash, the folder stays empty and the name is the whole string.
			for (int i = FileName.Length - 1; i >= 0; i--)
			{
				if (FileName[i] == '\\')
				{
					FilePath = FileName.Substring(0, i);
					Name = FileName.Substring(i + 1);
					break;
				}
			}
			// Options are created, with the active view as filter, only for visible-only export;
			// otherwise null is passed to `Export`.
			Autodesk.Revit.DB.IFCExportOptions IfOps = null;
			if (bExportonlyVisible)
			{
				IfOps = new Autodesk.Revit.DB.IFCExportOptions();
				IfOps.FilterViewId = Doc.ActiveView.Id;
			}
			Doc.Export(FilePath, Name, IfOps);
			Gr.RollBack();
		}
	}
}
