/*
 * Builds the material, plate-section and support data that the export writes into the KM model
 * from Revit elements. FillMaterial reads elastic and density values only for metal, concrete or
 * wood structural assets, and reads resistance values only for steel-class materials.
 * FindPlateSection walks a layer list to pick one governing structural layer, turns its width into
 * a net thickness and fills the section's material. Missing materials are recorded in the shared
 * m_Errors collection, keyed by error cause. The three fixity readers turn Revit
 * boundary-condition direction flags into KM point, line and area records, using -1 for fixed and
 * a converted stiffness for springs.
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
		/// Returns true at once when the option to pass default materials is on. Otherwise it
		/// returns true only when the analytical model's material parameter holds a non-empty
		/// string. Walls and floors read one GUID parameter and all other elements read the other.
		/// Callers use it to hold back a missing-material error.
		/// </summary>
		private bool IsAnalyticalMaterialSet(Element RvtEl)
		{
			if (m_FeaOps.bPassDefMats)
				return true;
			Autodesk.Revit.DB.Structure.AnalyticalElement analyticalModel = GetAnalyticalModel(RvtEl);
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

		/// <summary>
		/// An error is queued only when the element has no physical material and no analytical
		/// material. The overload is called either way, so a null material still produces a KM
		/// material with the default name.
		/// </summary>
		private bool FillMaterial(Element El, KM.KmMaterial KmMat)
		{
			Material Mat = ParamRvt.GetMaterial(El); 
			if (Mat == null && !IsAnalyticalMaterialSet(El))
				m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kNoMatProperties, null)].AddLast(El);
			return FillMaterial(Mat, KmMat);
		}

		/// <summary>
		/// Any structural asset class other than Metal, Concrete or Wood gives false.
		/// </summary>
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

		/// <summary>
		/// Returns true only when structural asset properties were copied. The steel check is
		/// separate, so a material can get resistance data without elastic data, or the other way
		/// round.
		/// </summary>
		private bool FillMaterial(Material Mat, KM.KmMaterial KmMat)
		{
			bool is_structural = false;
			KM.KmMaterialData mat_data = new KM.KmMaterialData();
			KM.KmResistanceData res_data = new KM.KmResistanceData();
			// Used when Mat is null; in that case the data and resistance records stay as newly
			// constructed.
			string material_name = Properties.Resources.DEFMAT;
			bool is_steel = false;

			if (Mat != null)
			{
				material_name = Mat.Name;

				if (IsStructuralMaterial(Mat))
				{
					// Moduli and density are scaled by the Rvt2Km factors into KM units, while the
					// two ratio-like values are copied unscaled.
					mat_data.E = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140401)) * Rvt2Km.MPa;
					mat_data.v = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140412));
					mat_data.G = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140413)) * Rvt2Km.MPa;
					mat_data.A = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140415));
					mat_data.ro = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140309)) * Rvt2Km.kg_m3;
					is_structural = true;
				}

				is_steel = ParamRvt.IsSrtMat(Mat);
				if (is_steel)
				{
					res_data.Ru = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140318)) * Rvt2Km.MPa;
					res_data.Ry = ParamRvt.GetParamDbl(Mat, (BuiltInParameter)(-1140319)) * Rvt2Km.MPa;
				}
			}

			KmMat.Designation = material_name;
			// Classification is always cleared, whatever the source material.
			KmMat.Classification = "";
			KmMat.IsMetal = is_steel;
			KmMat.set_Data(ref mat_data);
			KmMat.set_Resistance(ref res_data);
			return is_structural;
		}

		/// <summary>
		/// Walks the layers from last to first. The first Structure layer found becomes LyrRibs. A
		/// later Structure layer replaces it if its elastic modulus is higher, or, when both moduli
		/// are zero, if it is wider. Each replacement clears both deck markers.
		/// </summary>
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
				// Sums every layer's width so the fallback branch can use the full build-up
				// thickness.
				thick_lyrs_sum += Lyr.Width;

				MaterialFunctionAssignment Func = Lyr.Function;
				if (Func == MaterialFunctionAssignment.StructuralDeck)
				{
					if (LyrDeckUp == null)
						LyrDeckUp = Lyr;
					// A deck met directly after the ribs layer in this backward walk is kept as
					// LyrBase.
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
							base_elast_mod = ParamRvt.GetParamDbl(base_mat, (BuiltInParameter)(-1140300)) * Rvt2Km.MPa;
						if (IsStructuralMaterial(ribs_mat))
							ribs_elast_mod = ParamRvt.GetParamDbl(ribs_mat, (BuiltInParameter)(-1140300)) * Rvt2Km.MPa;
						// Example: a current layer at 30000 MPa and a candidate at 200000 MPa
						// makes the candidate the ribs layer. Two zero-modulus layers of 0.3 ft
						// and 0.5 ft keep the wider one.
						if (base_elast_mod < ribs_elast_mod || (base_elast_mod == 0.0 && ribs_elast_mod == 0.0 && base_w < ribs_w))
						{
							LyrRibs = Lyr;
							LyrBase = null;
							LyrDeckUp = null;
						}
					}
					// When this layer has just become the ribs layer, a deck immediately before it
					// in the walk becomes LyrDeckUp.
					if (LyrRibs == Lyr)
					{
						if (LyrPrev != null && LyrPrev.Function == MaterialFunctionAssignment.StructuralDeck)
							LyrDeckUp = LyrPrev;
					}
				}
				LyrPrev = Lyr;
			}

			double thick_mm = 0.0;
			// Adds a new section to the model on every call, before the thickness is known.
			KM.KmPlateSection PlSec = m_KmModel.PlateSections.Add();
			if (LyrRibs != null)
			{
				// Layer widths are in feet, so this converts them to millimetres.
				thick_mm = (double)LyrRibs.Width * ParamRvt.FtToMm;
				int deck0 = -1, deck1 = -1;
				if (LyrDeckUp != null)
					deck0 = (int)LyrDeckUp.DeckEmbeddingType;
				if (LyrBase != null)
					deck1 = (int)LyrBase.DeckEmbeddingType;

				double deck_thick0 = 0, deck_thick1 = 0;
				// Only Deck_Down decks count as embedded. Each one found reduces the slab
				// thickness by its profile height.
				if (deck0 == (int)DeckEmbeddingTypes.Deck_Down)
					deck_thick0 = GetMetalDeckThickness(GetDeckProfile(LyrDeckUp));
				if (deck1 == (int)DeckEmbeddingTypes.Deck_Down)
					deck_thick1 = GetMetalDeckThickness(GetDeckProfile(LyrBase));

				// Example: a 120 mm layer with a 60 mm deck gives 120 > 61, so the thickness
				// becomes 60 mm. A 60.5 mm layer with the same deck keeps 60.5 mm.
				if (thick_mm > deck_thick0 + deck_thick1 + 1.0) // 1Mm to allow for epsilon differences like 1.1Mm or 1.9Mm
					thick_mm -= deck_thick0 + deck_thick1;

				Material RvtLyrMat = GetLayerMaterial(LyrRibs);
				// The error names the floor element Fl but checks for an analytical material on
				// RvtPlate.
				if (RvtLyrMat == null && !IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
				FillMaterial(RvtLyrMat, PlSec.Material);
			}
			else if (LyrDeckUp != null)
			{
				// With no Structure layer, the deck profile height alone gives the thickness, and
				// the material is the default.
				thick_mm = GetMetalDeckThickness(GetDeckProfile(LyrDeckUp));
				FillMaterial((Material)null, PlSec.Material);
				if (!IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
			}
			else
			{
				// With neither a structural nor a deck layer, the section takes the whole build-up
				// width and the default material.
				thick_mm = thick_lyrs_sum * ParamRvt.FtToMm; // Thickness
				FillMaterial((Material)null, PlSec.Material);
				if (!IsAnalyticalMaterialSet(RvtPlate))
					m_Errors[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kDefMatProperties, Fl.Name)].AddLast(Fl);
			}
			// Example: 123.456 mm becomes 1234.56, which rounds to 1235 and gives 123.5 mm.
			PlSec.Thickness = Math.Round(thick_mm * 10.0) / 10.0; // Round to 1/10 of milimeter
			return PlSec;
		}

		/// <summary>
		/// The profile's height is taken as its bounding-box Y extent, converted from feet to
		/// millimetres. If either Y bound is disabled, the result is 0.
		/// </summary>
		private double GetMetalDeckThickness(FamilySymbol Prof)
		{
			double dThick = 0;
			BoundingBoxXYZ BbPr = Prof.get_BoundingBox((Autodesk.Revit.DB.View)null);
			if (BbPr.get_MaxEnabled(1) && BbPr.get_MinEnabled(1))
				dThick = (BbPr.Max.Y - BbPr.Min.Y) * ParamRvt.FtToMm;
			return dThick;
		}

		/// <summary>
		/// Reads all six directions. A fixed direction gets -1, and a spring gets its restraint
		/// value multiplied by tf_m for translations or tfm for rotations. Any other direction
		/// value leaves the field as constructed.
		/// </summary>
		private KM.KmFixityPointData GetPointFixityData(Autodesk.Revit.DB.Structure.BoundaryConditions Bnd)
		{
			KM.KmFixityPointData fpd = new KM.KmFixityPointData();
			int fix_x = ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_X);
			RvtFixedEnum fix_y = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Y);
			RvtFixedEnum fix_z = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_Z);
			RvtFixedEnum fix_rx = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_X);
			RvtFixedEnum fix_ry = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_Y);
			RvtFixedEnum fix_rz = (RvtFixedEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_DIRECTION_ROT_Z);
			// The fixed checks run before the spring checks, but a direction cannot be both, so
			// their order does not change the result.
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
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_X) * Rvt2Km.tf_m;	// Tf/m
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_Y) * Rvt2Km.tf_m; // Tf/m
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_Z) * Rvt2Km.tf_m; // Tf/m
			if (fix_rx == RvtFixedEnum.kSpring)
				fpd.FUX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_X) * Rvt2Km.tfm; // tf*m/rad
			if (fix_ry == RvtFixedEnum.kSpring)
				fpd.FUY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Y) * Rvt2Km.tfm; // tf*m/rad
			if (fix_rz == RvtFixedEnum.kSpring)
				fpd.FUZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Z) * Rvt2Km.tfm; // tf*m/rad
			return fpd;
		}

		/// <summary>
		/// Line supports read only the three translations and the rotation about X. Spring values
		/// come from the per-length linear restraint parameters.
		/// </summary>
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
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_X) * Rvt2Km.tf_m2;	// Tf/m2
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Y) * Rvt2Km.tf_m2; // Tf/m2
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Z) * Rvt2Km.tf_m2; // Tf/m2
			if (fix_rx == RvtFixedEnum.kSpring)
				fpd.FUX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_ROT_X) * Rvt2Km.tfm_degree_m;
			return fpd;
		}

		/// <summary>
		/// Area supports read translations only. Spring values come from the per-area restraint
		/// parameters, converted with tf_m2_m.
		/// </summary>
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
				fpd.FX = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_X) * Rvt2Km.tf_m2_m;	// Tf/m3
			if (fix_y == RvtFixedEnum.kSpring)
				fpd.FY = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Y) * Rvt2Km.tf_m2_m; // Tf/m3
			if (fix_z == RvtFixedEnum.kSpring)
				fpd.FZ = ParamRvt.GetParamDbl(Bnd, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Z) * Rvt2Km.tf_m2_m; // Tf/m3
			return fpd;
		}
	}
}
