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
		private bool IsAnalyticalMaterialSet(Element RvtEl)
		{
			if (m_FeaOps.bPassDefMats)
				return true;
			Autodesk.Revit.DB.Structure.AnalyticalModel analyticalModel = GetAnalyticalModel(RvtEl);
			if (analyticalModel != null)
			{
				Parameter ParMaterial;
				if (RvtEl is Wall || RvtEl is Floor)
					ParMaterial = analyticalModel.get_Parameter(ExportToLiraForm.m_s_GuidSpfMat2);
				else
					ParMaterial = analyticalModel.get_Parameter(ExportToLiraForm.m_s_GuidSpfMat1);
				string val = null;
				if (ParMaterial != null)
					val = ParMaterial.AsString();
				if (val != null && val.Length > 0)
					return true;
			}
			return false;
		}

		private bool FillMaterial(Element El, KM.KmMaterial KmMat)
		{
			Material Mat = ParamRvt.GetMaterial(El); 
			if (Mat == null && !IsAnalyticalMaterialSet(El))
				m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoMatProperties, null)].AddLast(El);
			return FillMaterial(Mat, KmMat);
		}

		private bool IsStructuralMaterial(Material Mat)
		{
			bool is_structural = false;
			StructuralAssetClass struct_class = ParamRvt.GetStructClass(Mat);
			if (struct_class == StructuralAssetClass.Metal ||
				struct_class == StructuralAssetClass.Concrete ||
				struct_class == StructuralAssetClass.Wood)
				is_structural = true;
			return is_structural;
		}

		private bool FillMaterial(Material Mat, KM.KmMaterial KmMat)
		{
			bool is_structural = false;
			KM.KmMaterialData mat_data = new KM.KmMaterialData();
			KM.KmResistanceData res_data = new KM.KmResistanceData();
			string material_name = Properties.Resources.DEFMAT;
			bool is_steel = false;

			if (Mat != null)
			{
				material_name = Mat.Name;

				if (IsStructuralMaterial(Mat))
				{
					mat_data.E = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140401)) * 3.2808398950131235e-06;
					mat_data.v = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140412));
					mat_data.G = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140413)) * 3.2808398950131235e-06;
					mat_data.A = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140415));
					mat_data.ro = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140309)) * 1.09761747079641;
					is_structural = true;
				}

				is_steel = ParamRvt.IsSrtMat(Mat);
				if (is_steel)
				{
					res_data.Ru = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140318)) * 3.2808398950131235e-06;
					res_data.Ry = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140319)) * 3.2808398950131235e-06;
				}
			}

			KmMat.Designation = material_name;
			KmMat.Classification = "";
			KmMat.IsMetal = is_steel;
			KmMat.set_Data(ref mat_data);
			KmMat.set_Resistance(ref res_data);
			return is_structural;
		}

		private KM.KmPlateSection FindPlateSection(Element Fl, IList<CompoundStructureLayer> Lyrs, Element RvtPlate)
		{
			CompoundStructureLayer LyrRibs = null;
			CompoundStructureLayer LyrDeckUp = null;
			CompoundStructureLayer LyrBase = null;
			CompoundStructureLayer LyrPrev = null;
			double thick_lyrs_sum = 0.0;

			// Find the material of the profile that has the maximal elastic modulous.
			// At the same time find out if the wall has a ribs.
			for (int crs_i = Lyrs.Count - 1; crs_i >= 0; crs_i--)
			{
				CompoundStructureLayer Lyr = Lyrs[crs_i];
				thick_lyrs_sum += Lyr.Width;

				MaterialFunctionAssignment Func = Lyr.Function;
				if (Func == MaterialFunctionAssignment.StructuralDeck)
				{
					if (LyrDeckUp == null)
						LyrDeckUp = Lyr;
					if (LyrDeckUp != null && LyrBase == null && LyrPrev != null && LyrPrev == LyrRibs)
						LyrBase = Lyr;
				}
				if (Func == MaterialFunctionAssignment.Structure)
				{
					if (LyrRibs == null)
					{
						LyrRibs = Lyr;
						LyrBase = null;
						LyrDeckUp = null;
					}
					else
					{
						double base_elast_mod = 0.0;
						double ribs_elast_mod = 0.0;
						double base_w = LyrRibs.Width;
						double ribs_w = Lyr.Width;
						Material base_mat = GetLayerMaterial(LyrRibs);
						Material ribs_mat = GetLayerMaterial(Lyr);
						if (IsStructuralMaterial(base_mat))
							base_elast_mod = ParamRvt.GetParamDbl(base_mat, (BuiltInParameter)(-1140300)) * 3.2808398950131235e-06;
						if (IsStructuralMaterial(ribs_mat))
							ribs_elast_mod = ParamRvt.GetParamDbl(ribs_mat, (BuiltInParameter)(-1140300)) * 3.2808398950131235e-06;
						if (base_elast_mod < ribs_elast_mod || (base_elast_mod == 0.0 && ribs_elast_mod == 0.0 && base_w < ribs_w))
						{
							LyrRibs = Lyr;
							LyrBase = null;
							LyrDeckUp = null;
						}
					}
					if (LyrRibs == Lyr)
					{
						if (LyrPrev != null && LyrPrev.Function == MaterialFunctionAssignment.StructuralDeck)
							LyrDeckUp = LyrPrev;
					}
				}
				LyrPrev = Lyr;
			}

			double thick_mm = 0.0;
			KM.KmPlateSection PlSec = m_KmModel.PlateSections.Add();
			if (LyrRibs != null)
			{
				thick_mm = (double)LyrRibs.Width * ParamRvt.FtToMm;
				int deck0 = -1, deck1 = -1;
				if (LyrDeckUp != null)
					deck0 = (int)LyrDeckUp.DeckEmbeddingType;
				if (LyrBase != null)
					deck1 = (int)LyrBase.DeckEmbeddingType;

				double deck_thick0 = 0, deck_thick1 = 0;
				if (deck0 == (int)DeckEmbeddingTypes.Deck_Down)
					deck_thick0 = GetMetalDeckThickness(GetDeckProfile(LyrDeckUp));
				if (deck1 == (int)DeckEmbeddingTypes.Deck_Down)
					deck_thick1 = GetMetalDeckThickness(GetDeckProfile(LyrBase));

				if (thick_mm > deck_thick0 + deck_thick1 + 1.0) // 1Mm to allow for epsilon differences like 1.1Mm or 1.9Mm
					thick_mm -= deck_thick0 + deck_thick1;

				Material RvtLyrMat = GetLayerMaterial(LyrRibs);
				if (RvtLyrMat == null && !IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
				FillMaterial(RvtLyrMat, PlSec.Material);
			}
			else if (LyrDeckUp != null)
			{
				thick_mm = GetMetalDeckThickness(GetDeckProfile(LyrDeckUp));
				FillMaterial((Material)null, PlSec.Material);
				if (!IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
			}
			else
			{
				thick_mm = thick_lyrs_sum * ParamRvt.FtToMm; // Thickness
				FillMaterial((Material)null, PlSec.Material);
				if (!IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
			}
			PlSec.Thickness = Math.Round(thick_mm * 10.0) / 10.0; // Round to 1/10 of milimeter
			return PlSec;
		}

		private double GetMetalDeckThickness(FamilySymbol Prof)
		{
			double dThick = 0;
			BoundingBoxXYZ BbPr = Prof.get_BoundingBox((Autodesk.Revit.DB.View)null);
			if (BbPr.get_MaxEnabled(1) && BbPr.get_MinEnabled(1))
				dThick = (BbPr.Max.Y - BbPr.Min.Y) * ParamRvt.FtToMm;
			return dThick;
		}

		private KM.KmFixityPointData GetPointFixityData(Autodesk.Revit.DB.Structure.BoundaryConditions Bnd)
		{
			KM.KmFixityPointData fpd = new KM.KmFixityPointData();
			int fix_x = ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_X);
			RvtFixedEnum fix_y = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Y);
			RvtFixedEnum fix_z = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Z);
			RvtFixedEnum fix_rx = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_X);
			RvtFixedEnum fix_ry = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_Y);
			RvtFixedEnum fix_rz = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_Z);
			if (fix_x == (int)RvtValType.kFixed)
				fpd.FX = -1;
			if ((int)fix_y == (int)RvtValType.kFixed)
				fpd.FY = -1;
			if ((int)fix_z == (int)RvtValType.kFixed)
				fpd.FZ = -1;
			if ((int)fix_rx == (int)RvtValType.kFixed)
				fpd.FUX = -1;
			if ((int)fix_ry == (int)RvtValType.kFixed)
				fpd.FUY = -1;
			if ((int)fix_rz == (int)RvtValType.kFixed)
				fpd.FUZ = -1;
			if (fix_x == (int)RvtValType.kSpring)
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_X) * 0.00010197199979409813;	// Tf/m
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_Y) * 0.00010197199979409813; // Tf/m
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_Z) * 0.00010197199979409813; // Tf/m
			if (fix_rx == RvtFixedEnum.kSpring)
				fpd.FUX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_X) * 9.473508775751091e-06; // tf*m/rad
			if (fix_ry == RvtFixedEnum.kSpring)
				fpd.FUY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Y) * 9.473508775751091e-06; // tf*m/rad
			if (fix_rz == RvtFixedEnum.kSpring)
				fpd.FUZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Z) * 9.473508775751091e-06; // tf*m/rad
			return fpd;
		}

		private KM.KmFixityLineData GetLineFixityData(Autodesk.Revit.DB.Structure.BoundaryConditions Bnd)
		{
			KM.KmFixityLineData fpd = new KM.KmFixityLineData();
			int fix_x = ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_X);
			RvtFixedEnum fix_y = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Y);
			RvtFixedEnum fix_z = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Z);
			RvtFixedEnum fix_rx = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_X);
			if (fix_x == (int)RvtValType.kFixed)
				fpd.FX = -1;
			if ((int)fix_y == (int)RvtValType.kFixed)
				fpd.FY = -1;
			if ((int)fix_z == (int)RvtValType.kFixed)
				fpd.FZ = -1;
			if ((int)fix_rx == (int)RvtValType.kFixed)
				fpd.FUX = -1;
			if (fix_x == (int)RvtValType.kSpring)
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_X) * 0.00033455380509874713;	// Tf/m2
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Y) * 0.00033455380509874713; // Tf/m2
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Z) * 0.00033455380509874713; // Tf/m2
			if (fix_rx == RvtFixedEnum.kSpring)
				fpd.FUX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_ROT_X) * 3.108106553724112e-05;
			return fpd;
		}

		private KM.KmFixityAreaData GetAreaFixityData(Autodesk.Revit.DB.Structure.BoundaryConditions Bnd)
		{
			KM.KmFixityAreaData fpd = new KM.KmFixityAreaData();
			int fix_x = ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_X);
			RvtFixedEnum fix_y = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Y);
			RvtFixedEnum fix_z = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Z);
			if (fix_x == (int)RvtValType.kFixed)
				fpd.FX = -1;
			if ((int)fix_y == (int)RvtValType.kFixed)
				fpd.FY = -1;
			if ((int)fix_z == (int)RvtValType.kFixed)
				fpd.FZ = -1;
			if (fix_x == (int)RvtValType.kSpring)
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_X) * 0.0010976174707964144;	// Tf/m3
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Y) * 0.0010976174707964144; // Tf/m3
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Z) * 0.0010976174707964144; // Tf/m3
			return fpd;
		}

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
						if (Instance != null && GetAnalyticalModelFrame(Instance) != null && Value(ParamRvt.GetMaterial(Instance).Id) == Value(ErrEl.Id))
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
			MathD.Vector3D Axe = null;
			MathD.Vector3D DopAxe = null;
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

			m_KmModel.WriteToFile(FileName);

			string bardivStep = "";
			string TriOptsParams = "";
			if (DefPars != null && DefPars.IsValid())
			{
				bardivStep = DefPars.Get<string>(kSchPars.GetField("BarDivStep"), DisplayUnitType.DUT_UNDEFINED);
				TriOptsParams = DefPars.Get<string>(kSchPars.GetField("TriOpts"), DisplayUnitType.DUT_UNDEFINED);
			}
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
			Transaction Gr = new Transaction(Doc, "Dummy");
			Gr.Start();
			string FilePath = "";
			string Name = FileName;
			for (int i = FileName.Length - 1; i >= 0; i--)
			{
				if (FileName[i] == '\\')
				{
					FilePath = FileName.Substring(0, i);
					Name = FileName.Substring(i);
					break;
				}
			}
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
