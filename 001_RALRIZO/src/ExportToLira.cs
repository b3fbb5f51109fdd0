/*
 * Converts Revit structural loads and beam sections into the KM/Lira model. Line loads are
 * attached to the KM beams or plates already created for their host element. When their end forces
 * point in different directions, they are split into per-axis parts. Area loads become
 * contour-based KM area loads, with the value at the contour centroid interpolated from up to
 * three reference points. Steel sections are looked up in SRT catalogues, and any profile or steel
 * not found is appended to an SRT file through writers cached in m_Writers. All of this relies on
 * m_LCases, m_CreatedBeams and m_CreatedPlates being filled first, and problems are collected in
 * m_Errors rather than aborting.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Text.RegularExpressions;
using System.Windows.Forms;

using System.Xml.Linq;
using System.Windows;

using Autodesk.Revit;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.Attributes;
using Autodesk.Revit.ApplicationServices;

using KM;
using MathD;
using Exceptions;

using Point2D = MathD.Point2D;
using Point3D = MathD.Point3D;
using Vector3D = MathD.Vector3D;
using Line3D = MathD.Line3D;

namespace RalriZo
{
  public partial class ExportToLira : IExternalCommand
  {
    /// <summary>
    /// Maps the load's host to its KM beams or plates, used as linked objects. If the host is known
    /// but in neither map, an error is recorded and LnObjs stays null, and null is what
    /// AddLineLoads then receives.
    /// </summary>
    void AddLineLoad(KmLoadCase KmLc, LineLoad LnLd) // Укр: навантаження по лінії
    {
      List<IKmLinkedObj> LnObjs = null;
      Element rvtLoadHost = GetLoadHost(LnLd);
      if (rvtLoadHost != null)
      {
        List<KmBeam> kmbs = null;
        List<KmPlate> kmps = null;
        // Beams are checked before plates, so a host present in both maps is linked to its beams
        // only.
        if (m_CreatedBeams.TryGetValue(rvtLoadHost, out kmbs))
        {
          LnObjs = new List<IKmLinkedObj>(kmbs.Count);
          foreach (KmBeam b in kmbs) {
            LnObjs.Add(b as IKmLinkedObj);
          }
        }
        else if (m_CreatedPlates.TryGetValue(rvtLoadHost, out kmps))
        {
          LnObjs = new List<IKmLinkedObj>(kmps.Count);
          foreach (KmPlate p in kmps) {
            LnObjs.Add(p as IKmLinkedObj);
          }
        }
        else
          m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kUnkLoadHost)].AddLast(LnLd);
      }
      Line3D[] Seg = m_BrepFinder.FindLines(LnLd);
      // If the load itself yields no lines, the host's analytical geometry gives the segments
      // instead.
      if (Seg.Length == 0 && rvtLoadHost != null)
      {
        AnalyticalElement LclHost = rvtLoadHost as AnalyticalElement;
        Seg = m_BrepFinder.FindLines(LclHost);
      }
      // After normalizing, a chain whose first segment starts at the load's end point is reversed.
      // This makes the segments run from start to end, the order in which vector 1 and vector 2
      // are passed below.
      LineNormalizer.NormalizeLine(ref Seg);
      if (Seg.Length > 0 && Seg[0].P0 == (Point3D)LnLd.EndPoint)
        LineNormalizer.InverseLine(ref Seg);
      Vector3D frc1 = LnLd.ForceVector1;
      Vector3D frc2 = LnLd.ForceVector2;
      Vector3D mom1 = LnLd.MomentVector1;
      Vector3D mom2 = LnLd.MomentVector2;
      bool bFx = true, bFy = true, bFz = true;
      bool bIsProjected = false;
      bool bIsUniform = LnLd.IsUniform;
      bIsProjected = LnLd.IsProjected;
      if (bIsUniform)
      {
        bFx = AddLineLoads(frc1, frc1, mom1, mom1, Seg, LnObjs, bIsProjected, KmLc, LnLd);
      }
      else
      {
        // The two vectors act along one line if either has squared length within 1e-5 of zero, or
        // if they are parallel. For example, (0,0,-2) and (0,0,-5) give a single call with linear
        // variation. But (1,0,0) and (0,0,1) fail the test and are split below.
        bool bFrcOneDir = MatD.Eq(frc1.Len2(), 0, 1e-5) || MatD.Eq(frc2.Len2(), 0, 1e-5) || frc1.IsParallelTo(frc2);
        bool bMomOneDir = MatD.Eq(mom1.Len2(), 0, 1e-5) || MatD.Eq(mom2.Len2(), 0, 1e-5) || mom1.IsParallelTo(mom2);

        if (bFrcOneDir && bMomOneDir)
        {
          bFx = AddLineLoads(frc1, frc2, mom1, mom2, Seg, LnObjs, bIsProjected, KmLc, LnLd);
        }
        else
        {
          // The X, Y and Z components go as three separate loads, each with the other components
          // zeroed, so every call gets parallel end vectors.
          bFx = AddLineLoads(
            new Vector3D(frc1.x, 0, 0), new Vector3D(frc2.x, 0, 0),
            new Vector3D(mom1.x, 0, 0), new Vector3D(mom2.x, 0, 0),
            Seg, LnObjs, bIsProjected, KmLc, LnLd);
          bFy = AddLineLoads(
            new Vector3D(0, frc1.y, 0), new Vector3D(0, frc2.y, 0),
            new Vector3D(0, mom1.y, 0), new Vector3D(0, mom2.y, 0),
            Seg, LnObjs, bIsProjected, KmLc, LnLd);
          bFz = AddLineLoads(
            new Vector3D(0, 0, frc1.z), new Vector3D(0, 0, frc2.z),
            new Vector3D(0, 0, mom1.z), new Vector3D(0, 0, mom2.z),
            Seg, LnObjs, bIsProjected, KmLc, LnLd);
        }
      }

      // bFy and bFz stay true unless the three-way split ran, so any single failed AddLineLoads
      // call records the load, with its name, under this cause.
      if (!bFx || !bFy || !bFz)
        m_Errors[
          new ExportToLiraException(
          ExportToLiraException.Coz.kUnkLoadHost,
            LnLd.Name)].
          AddLast(LnLd);
    }

    /// <summary>
    /// Indices 0 to 2 select ForceVector1 to ForceVector3; any other index returns the zero XYZ it
    /// starts with.
    /// </summary>
    static Vector3D GetForceVector(AreaLoad ArLd, int iRefPt)
    {
      XYZ forceVector = new XYZ();
      if (iRefPt == 0)
        forceVector = ArLd.ForceVector1;
      else if (iRefPt == 1)
        forceVector = ArLd.ForceVector2;
      else if (iRefPt == 2)
        forceVector = ArLd.ForceVector3;

      return forceVector;
    }

    static Point3D GetRefPoint(AreaLoad ArLd, int iRefPt)
    {
      XYZ pt = new XYZ();
      pt = ArLd.GetRefPoint(iRefPt);
      return pt;
    }

    /// <summary>
    /// Area-weighted centroid of all contours. Each contour is cloned so that ApproxRounds(10) does
    /// not change the caller's geometry. For example, areas 2 and 6 with centres (0,0) and (4,0)
    /// give ((0+24)/8, 0) = (3,0). With no contours or zero total area, the divisions produce NaN
    /// or infinity.
    /// </summary>
    static Point2D CalcCenter(KmContour[] Conts)
    {
      Point2D ret = new Point2D();
      double Ar = 0;
      foreach (KmContour c in Conts)
      {
        KmContour cc = c.Clone() as KmContour;
        cc.ApproxRounds(10);
        Point2D cen = cc.GetCenter();
        double ca = cc.GetArea();
        Ar += ca;
        ret.x += ca*cen.x;
        ret.y += ca*cen.y;
      }
      ret.x /= Ar;
      ret.y /= Ar;
      return ret;
    }

    /// <summary>
    /// Treats each reference point as a 3D point whose z is its force value, and evaluates the
    /// resulting surface at c. Equal forces short-circuit to a constant.
    /// </summary>
    static double CalcValueAtC(KmLoadAreaData2 D, Point2D c)
    {
      // Укр: Знаходження значення функції на площині
      if (MatD.Eq(D.Force1, D.Force2) && MatD.Eq(D.Force1, D.Force3))
        return D.Force1;
      if ((Point2D)D.Pt1 == (Point2D)D.Pt2)
      {
        // Укр: Пробуємо переставити точки
        MatD.Swap(ref D.Pt1, ref D.Pt2);
        MatD.Swap(ref D.Force1, ref D.Force2);
      }
      // Coinciding plan points give no direction to interpolate along, so a constant is returned.
      if ((Point2D)D.Pt1 == (Point2D)D.Pt2)
      {
        // Укр: ОК, у нас статична функція
        return D.Force1;
      }

      Point3D P1 = (Point3D)(Point2D)D.Pt1; P1.z = D.Force1;
      Point3D P2 = (Point3D)(Point2D)D.Pt2; P2.z = D.Force2;
      Point3D P3 = (Point3D)(Point2D)D.Pt3; P3.z = D.Force3;

      Vector3D V1, V3;
      Vector3D N = new Vector3D(0, 0, 1);
      // When the three plan points are collinear, V1 runs from P1 to P2 and V3 is formed from N
      // and V1. Otherwise both are derived from the normal W of the plane through P1, P2 and P3.
      // P1 and the two offset points are then handed to GetVertLineProjection.
      if (((Point2D)D.Pt2 - (Point2D)D.Pt1).IsParallelTo((Point2D)D.Pt3 - (Point2D)D.Pt1))
      {
        V1 = P2 - P1;
        V3 = N * V1;
      }
      else
      {
        Vector3D W = (P2 - P1) * (P3 - P1);
        V3 = N * W;
        V1 = V3 * W;
      }
      // ret starts as Force1 before the projection call fills it.
      double ret = D.Force1;
      MatD.GetVertLineProjection(c, P1, P1 + V1, P1 + V3, ref ret);
      return ret;
    }

    /// <summary>
    /// Needs at least two reference points; otherwise Dat2 keeps what the caller put in it. With
    /// exactly two, the third point and force copy the second, so CalcValueAtC sees collinear
    /// points. Only vector lengths are used, so the direction is not taken from here.
    /// </summary>
    static void PrepareAreaLoadData2(
      AreaLoad ArLd, KmUcs Ucs, KmContour[] Conts, ref KmLoadAreaData2 Dat2)
    {
      int nRefPt = ArLd.NumRefPoints;
      if (nRefPt < 2)
        return;
      double f1 = GetForceVector(ArLd, 0).Len();
      double f2 = GetForceVector(ArLd, 1).Len();
      double f3 = f2;
      if (nRefPt > 2)
        f3 = GetForceVector(ArLd, 2).Len();

      Point3D rp0_ = GetRefPoint(ArLd, 0);
      Point3D rp1_ = GetRefPoint(ArLd, 1);
      Point3D rp2_ = rp1_;
      if (nRefPt > 2)
        rp2_ = GetRefPoint(ArLd, 2);

      // Forces are scaled by tf_m2, and points go from feet to millimetres and then into the
      // contour plane's UCS. Only x and y are kept below.
      f1 *= Rvt2Km.tf_m2; KM.Point3D rp0 = (KM.Point3D)(rp0_ * ParamRvt.FtToMm); rp0 = Ucs.Transform(ref rp0, null);
      f2 *= Rvt2Km.tf_m2; KM.Point3D rp1 = (KM.Point3D)(rp1_ * ParamRvt.FtToMm); rp1 = Ucs.Transform(ref rp1, null);
      f3 *= Rvt2Km.tf_m2; KM.Point3D rp2 = (KM.Point3D)(rp2_ * ParamRvt.FtToMm); rp2 = Ucs.Transform(ref rp2, null);

      Dat2.Force1 = f1;
      Dat2.Force2 = f2;
      Dat2.Force3 = f3;
      Dat2.Pt1.x = rp0.x; Dat2.Pt1.y = rp0.y;
      Dat2.Pt2.x = rp1.x; Dat2.Pt2.y = rp1.y;
      Dat2.Pt3.x = rp2.x; Dat2.Pt3.y = rp2.y;

      // The load's single value becomes the interpolated value at the area-weighted centre of this
      // contour group.
      Dat2.Force = CalcValueAtC(Dat2, CalcCenter(Conts));
    }

    /// <summary>
    /// Area-load conversion. A host without created plates records an error, but conversion goes
    /// on.
    /// </summary>
    void AddAreaLoad(KmLoadCase KmLc, AreaLoad ArLd) // Укр: навантаження по площині
    {
      List<KmPlate> kmps = null;
      bool bMix = false;
      Element rvtLoadHost = GetLoadHost(ArLd);
      if ((rvtLoadHost != null) && (!m_CreatedPlates.TryGetValue(rvtLoadHost, out kmps)))
        m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kUnkLoadHost)].AddLast(ArLd);

      KmLoadAreaData dt;
      dt = default(KmLoadAreaData);

      int nRefPt = ArLd.NumRefPoints;
      // The direction is the normalized sum of all reference vectors, while the magnitude comes
      // from ForceVector1 alone. For example, (0,0,-2) and (0,0,-4) give Force = 2·tf_m2 and
      // direction (0,0,-1).
      Vector3D forceVector = ArLd.ForceVector1;
      if (nRefPt > 1)
        forceVector += ArLd.ForceVector2;
      if (nRefPt > 2)
        forceVector += ArLd.ForceVector3;

      dt.Force = ((Vector3D)ArLd.ForceVector1).Len() * Rvt2Km.tf_m2;
      dt.ForceDir = (KM.Vector3D)forceVector.Norm();
      KM.Vector3D SecondDir = dt.ForceDir;

      // IsProjective is -1 only for projected loads oriented to the projection; otherwise it stays
      // at the default zero.
      if (ArLd.OrientTo == LoadOrientTo.Project && ArLd.IsProjected)
        dt.IsProjective = -1;

      //конвертация НАГРУЗОК
      if (kmps != null && bMix)
      {
        dt.IsHosted = 1;
        KmLoadArea KmLoadArea = null;

        foreach (KmPlate p in kmps)
        {
          if (ArLd.OrientTo == LoadOrientTo.WorkPlane)
          {
            CalcWorkPlaneLoadToWcs(ArLd, ref dt.ForceDir, ref SecondDir);
            KmLoadArea = KmLc.Loads.AddAreaLoad(ref dt, null, null, p);
          }
          else if (ArLd.OrientTo == LoadOrientTo.HostLocalCoordinateSystem)
          {
            IKmContour loadCenterBox = p.Contour.Clone();
            loadCenterBox.ApproxRounds(10);
            Point3D LoadCenter = new Point3D((Point2D)loadCenterBox.GetCenter());
            KmUcs Plate3DUcs = p.MidplaneUcs;
            KmUcs Wcs = KmCreator.New("Km.KmUcs") as KmUcs;
            KM.Point3D kmLoadCenter = (KM.Point3D)LoadCenter;
            LoadCenter = (Point3D)Wcs.Transform(ref kmLoadCenter, Plate3DUcs);
            LoadCenter /= ParamRvt.FtToMm;

            KmUcs Lcs = FindUcsAtPoint(rvtLoadHost as AnalyticalElement,
              new XYZ(LoadCenter.x, LoadCenter.y, LoadCenter.z));
            if (Lcs == null)
            {
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kErrorConvLoadFromLcs)].AddLast(ArLd);
              Lcs = Wcs;
            }
            KM.Vector3D forceDir = dt.ForceDir;
            dt.ForceDir = Wcs.TransformVector(ref forceDir, Lcs);
            dt.Lcs = 1; //LCS
            KmLoadArea = KmLc.Loads.AddAreaLoad(ref dt, null, null, p);
          }
          else
            KmLoadArea = KmLc.Loads.AddAreaLoad(ref dt, null, null, p);

          KmLoadArea.HostPart = p.Part;
        }
      }
      else
      {
        // Work-plane loads have their direction turned into world coordinates before it is copied
        // into each contour group's data.
        if (ArLd.OrientTo == LoadOrientTo.WorkPlane)
          CalcWorkPlaneLoadToWcs(ArLd, ref dt.ForceDir, ref SecondDir);

        // The contour plane comes from the load's curves, and each group of contours it yields
        // becomes one AddAreaLoad2 call in that plane.
        KmUcs ctrPlane = Contour.DefinePlane(new CurveEnumeratorAreaLoad(ArLd));
        foreach (KmContour[] Conts in Contour.DefineContours(ArLd, ctrPlane))
        {
          KmLoadAreaData2 dat2;
          dat2 = default(KmLoadAreaData2);
          // All four values start equal to the base force, so a load with a single reference point
          // stays uniform. With more points, PrepareAreaLoadData2 overwrites them.
          dat2.Force = dat2.Force1 = dat2.Force2 = dat2.Force3 = dt.Force;
          dat2.ForceDir = dt.ForceDir;
          dat2.IsHosted = dt.IsHosted;
          dat2.IsProjective = dt.IsProjective;
          dat2.Lcs = dt.Lcs;

          if (nRefPt > 1)
            PrepareAreaLoadData2(ArLd, ctrPlane, Conts, ref dat2);

          // The contour group is wrapped in an Array variable because AddAreaLoad2 takes it by
          // reference.
          Array ContsArr = Conts;
          KmLc.Loads.AddAreaLoad2(ref dat2, ref ContsArr, ctrPlane);
        }
      }
    }

    /// <summary>
    /// Dispatches one Revit load to its KM load case. A load case that is missing in Revit, or not
    /// in m_LCases, throws, so load cases must be exported before loads. Load types other than
    /// point, line and area are passed over.
    /// </summary>
    void CreateKmLoads(LoadBase Ld) // Укр: Створюємо навантаження
    {
      ElementId lcid = ParamRvt.GetParamId(Ld, BuiltInParameter.LOAD_CASE_ID);
      LoadCase rvtLoadCase = GetDocument().GetElement(lcid) as LoadCase;
      if (rvtLoadCase == null)
        throw new ExportToLiraException(ExportToLiraException.Coz.kUnkLCase);

      KmLoadCase kmLoadCase;
      if (!m_LCases.TryGetValue(rvtLoadCase, out kmLoadCase))
        throw new ExportToLiraException(ExportToLiraException.Coz.kUnkLCase);

      if (Ld is PointLoad)
        AddPointLoad(kmLoadCase, Ld as PointLoad); // Укр: Навантаження зосереджене в точці
      else if (Ld is LineLoad)
        AddLineLoad(kmLoadCase, Ld as LineLoad); // Укр: Навантаження по лінії
      else if (Ld is AreaLoad)
        AddAreaLoad(kmLoadCase, Ld as AreaLoad); // Укр: Навантаження по площині
    }

    Element GetBoundaryConditionsHost(BoundaryConditions Bnd)
    {
      return Bnd.HostElement;
    }

    /// <summary>
    /// Rounds each dimension to a whole number with Math.Round's default banker's rounding, so 2.5
    /// becomes 2 and 3.5 becomes 4.
    /// </summary>
    void RoundDimensions(ref KmLiraSectionDimensions StdDims)
    {
      StdDims.B = (float)Math.Round(StdDims.B);
      StdDims.B1 = (float)Math.Round(StdDims.B1);
      StdDims.B2 = (float)Math.Round(StdDims.B2);
      StdDims.H = (float)Math.Round(StdDims.H);
      StdDims.H1 = (float)Math.Round(StdDims.H1);
      StdDims.H2 = (float)Math.Round(StdDims.H2);
      StdDims.H3 = (float)Math.Round(StdDims.H3);
    }

    /// <summary>
    /// IsSteelSec 0 gives a parametric Lira section with type, dimensions, material and the family
    /// symbol name. Any other value gives a SNiP section carrying only the symbol name as comment.
    /// </summary>
    IKmBeamSection CreateSect(
      RevitFamilyReference Inst, short IsSteelSec,
      KmLiraSectionConfigEnum eStdSecType, ref KmLiraSectionDimensions Dims)
    {
      IKmBeamSection Sect;
      if (IsSteelSec == 0)
      {
        KmLiraBeamSection Lira = KmCreator.New("Km.KmLiraBeamSection") as KmLiraBeamSection;
        // SetModel is called before InitNew on every new section object here.
        Lira.SetModel(m_KmModel);
        ((IKmPersistStreamInit)Lira).InitNew();
        Lira.SecType = eStdSecType;
        Lira.set_Dimensions(ref Dims);
        FillMaterial(Inst.El, Lira.Material);
        Lira.Name = Inst.Symbol.Name;
        Lira.Comment = Inst.Symbol.Name;
        Sect = Lira;
      }
      else
      {
        KmSNiPBeamSection SNiP = KmCreator.New("Km.KmSNiPBeamSection") as KmSNiPBeamSection;
        SNiP.SetModel(m_KmModel);
        ((IKmPersistStreamInit)SNiP).InitNew();
        SNiP.Comment = Inst.Symbol.Name;
        Sect = SNiP;
      }
      return Sect;
    }

    /// <summary>
    /// Fallback section: a 200 by 400 rectangle with the element's material. The name is copied
    /// only when the symbol name is non-empty.
    /// </summary>
    IKmBeamSection CreateDefaultSection(RevitFamilyReference Inst)
    {
      KmLiraBeamSection s = KmCreator.New("Km.KmLiraBeamSection") as KmLiraBeamSection;
      s.SetModel(m_KmModel);
      ((IKmPersistStreamInit)s).InitNew();
      KmLiraSectionDimensions d;
      d = default(KmLiraSectionDimensions);
      d.B = 200;
      d.H = 400;
      s.SecType = KmLiraSectionConfigEnum.KmSectRect;
      s.set_Dimensions(ref d);
      if (Inst.Symbol.Name != null && Inst.Symbol.Name.Length != 0)
        s.Name = Inst.Symbol.Name;
      FillMaterial(Inst.El, s.Material);
      return s;
    }

    /// <summary>
    /// Splits a symbol name on ';' and ',' into one name per steel component. Every regex in
    /// m_Ops.Repls is then applied in enumeration order, each one to the previous result. For
    /// example, "HEA200;HEA300" gives two names before replacements.
    /// </summary>
    string[] SymbolNameToSrtName(string strSymbName) {
      string[] Names = strSymbName.Split(new char[] { ';', ',' });

      int i = 0;
      foreach (string nam_ in Names)
      {
        string nam = nam_;
        foreach (var kvp in m_Ops.Repls)
          nam = Regex.Replace(nam, kvp.Key, kvp.Value);
        Names[i] = nam;
        ++i;
      }
      return Names;
    }

    /// <summary>
    /// Only steel sections are processed. One SteelProf is built per component, with the profile
    /// enum equal to the component type times 100 (type 3 gives 300). The guessed-section search
    /// then fills in the section string, which is copied back into Dat0.
    /// </summary>
    void FindSrts(RevitFamilyReference Inst, ref KmBeamData Dat0)
    {
      if (Dat0.IsSteelSec == 0)
        return;

      SecData dat;
      dat = default(SecData);
      dat.Steel.Prof = new SteelProf[Dat0.SteelCompCnt];
      dat.Steel.iType = Dat0.IsSteelSec;
      dat.Steel.strSection = Dat0.SteelStr;
      for (int i = 0; i < Dat0.SteelCompCnt; ++i)
      {
        SteelProf prf;
        prf = default(SteelProf);
        KmShapeData KmD = Dat0.SteelComp[i];
        prf.eProf = (SrtProfEnum)((int)KmD.Type * 100);
        prf.Dims.B = (float)KmD.B;
        prf.Dims.B = (float)KmD.B;
        prf.Dims.D = (float)KmD.D;
        prf.Dims.H = (float)KmD.H;
        prf.Dims.R = (float)KmD.R;
        prf.Dims.r1 = (float)KmD.r1;
        prf.Dims.Tf = (float)KmD.Tf;
        prf.Dims.Tw = (float)KmD.Tw;
        prf.bIsColdFormed = KmD.IsColdFormed != 0;
        dat.Steel.Prof[i] = prf;
      }
      FindSrts(Inst, ref dat, true);
      Dat0.SteelStr = dat.Steel.strSection;
    }

    /// <summary>
    /// For each profile, this rounds the dimensions, works out the search name and flags, resolves
    /// the steel material, searches the catalogues, and adds missing entries to SRT files. It then
    /// substitutes the results into the indexed placeholders of the section string.
    /// </summary>
    void FindSrts(RevitFamilyReference Inst, ref SecData Dat, bool bSectionWasGuessed)
    {
      string[] Symbols = null;
      if (bSectionWasGuessed)
        Symbols = SymbolNameToSrtName(Inst.Symbol.Name);

      for (int i = 0; i < Dat.Steel.Prof.Length; ++i)
      {
        SteelProf prf = Dat.Steel.Prof[i];

        // Rounds to two decimals, for example 7.456 becomes Math.Round(745.6)/100 = 7.46.
        prf.Dims.B = (float)Math.Round(prf.Dims.B * 100) / 100;
        prf.Dims.B2 = (float)Math.Round(prf.Dims.B2 * 100) / 100;
        prf.Dims.D = (float)Math.Round(prf.Dims.D * 100) / 100;
        prf.Dims.D2 = (float)Math.Round(prf.Dims.D2 * 100) / 100;
        prf.Dims.H = (float)Math.Round(prf.Dims.H * 100) / 100;
        prf.Dims.R = (float)Math.Round(prf.Dims.R * 100) / 100;
        prf.Dims.r1 = (float)Math.Round(prf.Dims.r1 * 100) / 100;
        prf.Dims.r2 = (float)Math.Round(prf.Dims.r2 * 100) / 100;
        prf.Dims.Slope = (float)Math.Round(prf.Dims.Slope * 100) / 100;
        prf.Dims.Slope2 = (float)Math.Round(prf.Dims.Slope2 * 100) / 100;
        prf.Dims.Tw = (float)Math.Round(prf.Dims.Tw * 100) / 100;
        prf.Dims.Tf = (float)Math.Round(prf.Dims.Tf * 100) / 100;

        bool bIgnoreName = m_Ops.bIgnoreName;
        string strProfName = prf.strProf;
        int iSrtFnd5Flags = 0;
        if (bSectionWasGuessed)
        {
          // The i-th token of the symbol name is the profile name. If there are fewer tokens, a
          // name H x B x Tw is built and name matching is switched off, for example H 200.4, B
          // 100, Tw 5.6 gives "200x100x5.6".
          if (Symbols.Length > i)
            strProfName = Symbols[i];
          else { bIgnoreName = true; strProfName = string.Format("{0}x{1}x{2}", Math.Round(prf.Dims.H), Math.Round(prf.Dims.B), prf.Dims.Tw); }

          bool bAngleT = Regex.IsMatch(Dat.Steel.strSection, @"^\s*Section\s*=\s*AnglesT\s");

          // Base flags are 127, with 512, 1024, 2048 and 4096 ORed in from the ignore-name,
          // ignore-dims, ignore-first-letter and ignore-Rs options.
          iSrtFnd5Flags = 127;
          if (bIgnoreName)
            iSrtFnd5Flags |= 512;
          if (m_Ops.bIgnoreDims)
            iSrtFnd5Flags |= 1024;
          if (m_Ops.bIgnore1stLetter)
            iSrtFnd5Flags |= 2048;
          if (m_Ops.bIgnoreRs)
            iSrtFnd5Flags |= 4096;

          // For sections starting with "Section = AnglesT", flag 128 is added. The family's
          // spacing, converted to mm and rounded to 0.1, is stripped from the name's end when it
          // follows a non-digit. For example, spacing 10 turns "2L100x8-10" into "2L100x8".
          if (bAngleT)
          {
            iSrtFnd5Flags |= 128;
            double pr = ParamRvt.GetParamSpace(Inst.Symbol);
            pr *= ParamRvt.FtToMm;
            pr = Math.Round(pr * 10) / 10;
            if (pr != 0)
            {
              string pat = "(\\D" + pr.ToString() + "$)";
              Match m = Regex.Match(strProfName, pat);
              if (m.Success)
                strProfName = strProfName.Substring(0, strProfName.Length - m.Groups[1].Length);
            }
          }
        }

        SrtSteelData steelProfMat;
        steelProfMat = default(SrtSteelData);
        Material m_1 = ParamRvt.GetMaterial(Inst.El);
        // Default strength values, kept when no material strengths are read.
        steelProfMat.Tmin = 0.1f;
        steelProfMat.Tmax = 150;
        steelProfMat.Ry = 23.5f;
        steelProfMat.Ru = 36;

        string strSteelName;
        if (m_1 != null)
        {
          strSteelName = m_1.Name;
          // The material name is split on " - ". Two or three parts keep the last one, and four or
          // more rejoin from the third on. For example, "A - B - S245" gives "S245", and "A - B -
          // C - D" gives "C - D".
          string[] str_ = strSteelName.Split(new string[] { " - " }, StringSplitOptions.RemoveEmptyEntries);
          if (str_.Length > 1)
          {
            if (str_.Length < 4)
              strSteelName = str_[str_.Length - 1];
            else
            {
              strSteelName = str_[2];
              for (int i2 = 3; i2 < str_.Length; ++i2)
                strSteelName += " - " + str_[i2];
            }
          }

          try
          {
            // Yield and tensile strengths are converted with kN_cm2, and zeros keep the defaults.
            // If reading them throws, bit 4096 is set for this profile and the material is logged.
            if (ParamRvt.IsSrtMat(m_1))
            {
              double dRy = ParamRvt.GetParamDbl(m_1, BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS) * Rvt2Km.kN_cm2;
              double dRu = ParamRvt.GetParamDbl(m_1, BuiltInParameter.PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH) * Rvt2Km.kN_cm2;
              if (dRy != 0)
                steelProfMat.Ry = (float)dRy;
              if (dRu != 0)
                steelProfMat.Ru = (float)dRu;
            }
          }
          catch (Exception)
          {
            iSrtFnd5Flags |= 4096;
            m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kNoMatProperties, m_1.Name)].AddLast(m_1);
          }
        }
        else
        {
          strSteelName = m_Ops.strDefaultSteel;
        }

        string smsg = "";
        string strSteelSrtFileName = Utility.GetDir(LiraDirEnum.kDb) + "\\Revit\\Revit.steels.srt";
        string strProfSrtFileName;
        string strFoundProfName;
        bool bProfFnd = false;

        // A guessed section gets one search with the built flags. Otherwise the profile's own SRT
        // file is reopened in m_SrtFinder2 and searched with flag 1, then retried with 1024; a
        // match on the retry is logged as a profile whose dimensions differ.
        if (bSectionWasGuessed)
          bProfFnd = m_SrtFinder.FindProf5(
            prf.eProf, strProfName, ref prf.Dims, iSrtFnd5Flags, false, "STL", out strProfSrtFileName, out strFoundProfName);
        else
        {
          m_SrtFinder2.CloseFiles();
          m_SrtFinder2.OpenFiles(Utility.GetDir(LiraDirEnum.kDb) + "\\" + prf.strProfSrtFile);
          bool bProfExactFound = m_SrtFinder2.FindProf5(
            prf.eProf, strProfName, ref prf.Dims, 1, false, "STL",
            out strProfSrtFileName, out strFoundProfName);

          bool bProfApproxFound = false;
          if (bProfExactFound == false)
          {
            bProfApproxFound =
            m_SrtFinder2.FindProf5(prf.eProf, strProfName, ref prf.Dims,
              1024, false, "STL", out strProfSrtFileName, out strFoundProfName);
            if (bProfApproxFound)
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kProfExistsDimsDiff, Inst.Symbol.Name)].AddLast(Inst.Symbol);
          }

          bProfFnd = bProfExactFound || bProfApproxFound;
        }

        bool bProfMatFnd = true;
        // The steel is searched only for guessed sections or type codes below 1065; otherwise it
        // counts as found.
        if (bSectionWasGuessed || Dat.Steel.iType < 1065)
          bProfMatFnd = m_SrtFinder.FindSteel(strSteelSrtFileName, strSteelName, iSrtFnd5Flags, ref steelProfMat, out smsg);

        if (bProfFnd && bProfMatFnd)
        {
          strProfSrtFileName = strProfSrtFileName.ToLower();
          strSteelSrtFileName = strSteelSrtFileName.ToLower();
          strProfName = strFoundProfName;
          // On success, the steel name becomes the text FindSteel returned in smsg.
          strSteelName = smsg;
        }
        else
        {
          if (!bProfFnd)
          {
            string strProfSrtName = "";
            // A missing profile is written to the profile's own .srt file when it names one.
            // Otherwise it goes to a per-type file chosen by eProf/100, so eProf 300 gives
            // "I-shape.profiles.srt".
            if (prf.strProfSrtFile != null && prf.strProfSrtFile.ToLower().EndsWith(".srt"))
              strProfSrtName = Utility.GetDir(LiraDirEnum.kDb) + "\\" + prf.strProfSrtFile;
            else
            {
              string[] strFileNames = new string[] { 
                "", "AngleEqual", "AngleInequal", "I-shape", "U-shape", "Plate", "Tee", "Pipe", "TubeSquare",  
                "TubeRect", "C-shape", "Round", "Square", "rope", "Z-shape" };
              strProfSrtName = Utility.GetDir(LiraDirEnum.kDb) + "\\Revit\\" + strFileNames[((int)prf.eProf) / 100] + ".profiles.srt";
            }
            strProfSrtFileName = strProfSrtName;
            string strPref = "";
            SrtWriter w;
            // Writers are cached per file path, so several missing profiles for one file share a
            // writer. Header fields are set only when the existing file cannot be read, and only
            // then is strPref non-empty.
            if (!m_Writers.TryGetValue(strProfSrtFileName, out w))
            {
              w = KmCreator.New("Km.SrtWriter") as SrtWriter;
              if (!w.ReadFile(strProfSrtFileName))
              {
                string[] strPrefixes = { "", "L", "L", "I", "C", "—", "T", "o", "\x007f", "\x007f", "C", "•", "\x007f", "\x007f*", "\x007fZ" };
                strPref = strPrefixes[((int)prf.eProf) / 100];
                w.ProfType = prf.eProf;
                w.Prefix = strPref;
                w.ProfNorms = prf.strNorms;
                w.ProfNote = prf.strNote;
                if (prf.strNote == null || prf.strNote == "")
                  w.ProfNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
                w.FileNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
                w.IsColdFormed = prf.bIsColdFormed;
              }
              m_Writers.Add(strProfSrtFileName, w);
            }

            SrtProfData3 dat;
            dat = default(SrtProfData3);
            w.ComputeProfData3(ref prf.Dims, prf.bIsColdFormed, false, 0d, out dat);

            if (bSectionWasGuessed)
            {
              // For angle-pair names, a leading '2' followed by a non-digit is dropped. Then a
              // first letter equal to the new file's prefix is removed, for example "2L50x5" with
              // prefix "L" becomes "L50x5" and then "50x5".
              if ((iSrtFnd5Flags & 128) != 0
                && strProfName.Length > 2 && strProfName[0] == '2')
                if (strProfName[1] < '0' || strProfName[1] > '9') // 2L - remove '2';
                  strProfName = strProfName.Remove(0, 1);

              if (strPref.Length > 0 && strProfName.Length > 0 && strPref[0] == strProfName[0])
                strProfName = strProfName.Remove(0, 1);
            }

            // Both outcomes of AddProf3 are logged, under kProfNX when it returns true and
            // kProfExists when it returns false.
            if (w.AddProf3(strProfName, ref dat))
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kProfNX, strProfName)].AddLast(Inst.Symbol);
            else
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kProfExists, strProfName)].AddLast(Inst.Symbol);

          }

          if (!bProfMatFnd)
          {
            SrtWriter w;
            if (!m_Writers.TryGetValue(strSteelSrtFileName, out w))
            {
              w = KmCreator.New("Km.SrtWriter") as SrtWriter;
              if (!w.ReadFile(strSteelSrtFileName))
              {
                w.ProfType = SrtProfEnum.kSrtProf_DV;
                w.SteelNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
                w.FileNote = RalriZo.Properties.Resources.SRT_ANNOTATION;
              }
              m_Writers.Add(strSteelSrtFileName, w);
            }

            // One SrtSteelData value is wrapped in an Array because AddSteel takes it by
            // reference.
            Array a = Array.CreateInstance(typeof(SrtSteelData), 1);
            a.SetValue(steelProfMat, 0);
            if (w.AddSteel(strSteelName, "", ref a))
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kSteelNX, strSteelName)].AddLast(Inst.Symbol);
            else
              m_Errors[new ExportToLiraException(ExportToLiraException.Coz.kSteelExists, strSteelName)].AddLast(Inst.Symbol);
          }
        }

        // Runs whether or not the lookups succeeded. For index 0, {File0}, {SteelFile0}, {Prof0}
        // and {Steel0} are replaced with the lower-cased file paths and the final names.
        string lstrProfSrtFileName = strProfSrtFileName.ToLower();
        string lstrSteelSrtFileName = strSteelSrtFileName.ToLower();
        string strInd = i.ToString();
        Dat.Steel.strSection = Dat.Steel.strSection.Replace("{File" + strInd + "}", lstrProfSrtFileName);
        Dat.Steel.strSection = Dat.Steel.strSection.Replace("{SteelFile" + strInd + "}", lstrSteelSrtFileName);
        Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Prof" + strInd + "}", strProfName);
        Dat.Steel.strSection = Dat.Steel.strSection.Replace("{Steel" + strInd + "}", strSteelName);
      }
    }

    /// <summary>
    /// Parses the three strings into KmMaterial data, dividing E by the constant and multiplying
    /// density by 1000. A failed parse keeps the value from get_Data.
    /// </summary>
    void FillMaterialStr(RevitFamilyReference Inst, ref string strE, ref string strV, ref string strRo)
    {
      KmMaterial kMat = (KmMaterial)KmCreator.New("Km.KmMaterial");
      KmMaterialData d = kMat.get_Data();
      if (Utility.TryParseC(strE, ref d.E))
        d.E /= 101.971621297793;
      Utility.TryParseC(strV, ref d.v);
      if (Utility.TryParseC(strRo, ref d.ro))
        d.ro *= 1000;
      kMat.set_Data(ref d);
      // Material data from the element replaces the parsed values only when FillMaterial returns
      // true.
      if (FillMaterial(Inst.El, kMat))
        d = kMat.get_Data();

      // The inverse conversions are written back, so "7.85" for density becomes 7850 internally
      // and "7.85" again.
      strE = Utility.ToStringC_G(d.E * 101.971621297793);
      strV = Utility.ToStringC_G(d.v);
      strRo = Utility.ToStringC_G(d.ro / 1000);
    }
  }
}
