/*
 * Turns analytical Revit elements into KM model objects: plate sections, plates with openings, and
 * fixities. CreatePlatesFromContours stores the plates it makes in m_CreatedPlates under their
 * analytical element. CreateKmFixities checks a fixity's host against that map and m_CreatedBeams,
 * so plates and beams are expected to exist before fixities are added.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using ExcIcf = Exceptions.ExportToLiraException;

namespace RalriZo
{
  public partial class ExportToLira : IExternalCommand
  {
    void CreateKmPlateW(Wall Wl)
    {
      CreateKmPlateAP(Wl);
    }

    // сечение пластины аналитической панели: материал и толщина панели
    KM.KmPlateSection FindPlateSectionAP(Tuple<Material, double> MatThick, AnalyticalPanel AnMdl)
    {
      // A new section is added on every call, even for panels that share material and thickness.
      // When no associated physical element is found, the panel itself is checked and named in the
      // error.
      KM.KmPlateSection PlSec = m_KmModel.PlateSections.Add();
      // проверяем стену или перекрытие, которые представляет панель (как в FindPlateSection)
      Element RvtPlate = AnMdl.Document.GetElement(AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(AnMdl.Document).GetAssociatedElementId(AnMdl.Id)) ?? AnMdl;
      if (MatThick.Item1 == null && !IsAnalyticalMaterialSet(RvtPlate))
        m_Errors[new ExcIcf(ExcIcf.Coz.kDefMatProperties, RvtPlate.Name)].AddLast(AnMdl);
      FillMaterial(MatThick.Item1, PlSec.Material);
      // Feet to millimetres, kept to 0.1 mm: a result of 200.04 mm gives Round(2000.4) / 10 =
      // 200.0, and 200.06 mm gives 200.1.
      PlSec.Thickness = Math.Round(MatThick.Item2 * ParamRvt.FtToMm * 10.0) / 10.0; // Round to 1/10 of milimeter
      return PlSec;
    }

    void CreatePlatesFromContours(
      LinkedList<KM.KmContour[]> Contss,
      List<KM.KmUcs> Ucss,
      KM.KmPlateSection KmSec,
      Element SrcEl, Element SrcElAnalyt)
    {
      List<KM.KmPlate> CrtPs = new List<KM.KmPlate>();
      int i = 0;
      foreach (KM.KmContour[] Confs in Contss)
      {
        // Contss and Ucss run in parallel. The index advances even when a set is skipped, so Ucss
        // needs an entry for every set and the n-th set keeps the n-th frame.
        KM.KmUcs InUcs = Ucss[i];
        i++;
        KM.KmContour myCont = Confs[0];
        if (myCont.Count >= 2)
        {
          KM.KmPlate NewPlate = m_KmModel.Plates.Add(KmSec, myCont, InUcs, (KM.KmPlateAlignEnum)2, true);
          NewPlate.Part = Value(SrcEl.Id).ToString();
          CrtPs.Add(NewPlate);

          for (int j = 1; j < Confs.Length; j++)
          {
            KM.KmContour OpeningCont = Confs[j];
            KM.KmUcs OpeningUcs = ((KM.IKmUcs)InUcs).Clone();
            // The clone leaves the plate's frame where it is. Shifting down by the thickness and
            // giving a depth of twice the thickness makes the opening span from -t to +t about the
            // plate plane, e.g. -200 to +200 for a 200 mm plate.
            OpeningUcs.DoTranslate(0, 0, -KmSec.Thickness);
            KM.KmOpening Op = m_KmModel.Openings.Add(OpeningUcs, OpeningCont, KmSec.Thickness * 2);
            Op.IsStructural = true;
            Op.LinkTo(NewPlate);
          }
        }
      }
      // The list is stored even when empty, and an empty list still counts as a created host in
      // CreateKmFixities.
      m_CreatedPlates[SrcElAnalyt] = CrtPs;
    }

    // закрепления: точечное, линейное, по площади (BOUNDARY_CONDITIONS_TYPE)
    void CreateKmFixities(BoundaryConditions Bnd)
    {
      Element Host = GetBoundaryConditionsHost(Bnd);
      if (Host != null && !m_CreatedBeams.ContainsKey(Host) && !m_CreatedPlates.ContainsKey(Host))
        m_Errors[new ExcIcf(ExcIcf.Coz.kUnkFixHost)].AddLast(Bnd);

      switch ((RvtFixityTypeEnum)ParamRvt.GetParamInt(Bnd, BuiltInParameter.BOUNDARY_CONDITIONS_TYPE))
      {
        case RvtFixityTypeEnum.kPoint:
          KM.KmFixityPointData Pd = GetPointFixityData(Bnd);
          KM.Point3D Pt = (KM.Point3D)((MathD.Point3D)Bnd.Point * ParamRvt.FtToMm);
          m_KmModel.Fixities.AddPointFixity(ref Pd, ref Pt);
          break;
        case RvtFixityTypeEnum.kLine:
          KM.KmFixityLineData Ld = GetLineFixityData(Bnd);
          KM.Line3D Ln;
          Ln.Pt1 = (KM.Point3D)((MathD.Point3D)Bnd.GetCurve().GetEndPoint(0) * ParamRvt.FtToMm);
          Ln.Pt2 = (KM.Point3D)((MathD.Point3D)Bnd.GetCurve().GetEndPoint(1) * ParamRvt.FtToMm);
          m_KmModel.Fixities.AddLineFixity(ref Ld, ref Ln);
          break;
        case RvtFixityTypeEnum.kArea:
          KM.KmFixityAreaData Ad = GetAreaFixityData(Bnd);
          List<Curve> Curves = new List<Curve>();
          foreach (CurveLoop Loop in Bnd.GetLoops())
            Curves.AddRange(Loop);
          KM.KmUcs Plane = MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(Curves));
          if (Plane == null)
            throw new ExcIcf(ExcIcf.Coz.kPlateNotFlat);
          // All loops of the condition feed one plane; each contour group returned for it becomes
          // a separate area fixity with the same data and plane.
          foreach (KM.KmContour[] Conts in MathD.Contour.DefineContours(Curves, Plane))
          {
            Array Arr = Conts;
            m_KmModel.Fixities.AddAreaFixity(ref Ad, ref Arr, Plane);
          }
          break;
      }
    }
  }
}
