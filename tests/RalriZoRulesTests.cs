/*
 * Checks the helpers the export is built on, one area per test, mostly without a model. These
 * cover MathD vectors, lines and planes, and turning Revit curve loops into KM contours with outer
 * loops, holes and arcs. They also cover the comparers and maps that group and order items,
 * parameter reading on the sample model, the Rvt2Km unit factors, TriOpts option strings, and
 * number parsing that ignores culture. Curves are built in feet through L, and contour areas come
 * back in square millimetres, so 1 ft² shows as 304.8² in the asserts.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using RalriZo;
using Xunit;
using P2 = MathD.Point2D;
using P3 = MathD.Point3D;
using V2 = MathD.Vector2D;
using V3 = MathD.Vector3D;
using L3 = MathD.Line3D;

namespace Tests
{
    // the rules the export rests on: geometry, contours, comparers, parameters, options, numbers
    public class RalriZoRulesTests
    {
        /// <summary>
        /// Sample is also read by the export and command tests, so changing frame.xml shifts their
        /// expected values.
        /// </summary>
        internal static readonly string Sample = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "samples", "frame.xml");

        /// <summary>
        /// Builds a bounded line at height z in Revit internal units (feet); z defaults to 0, so
        /// the line lies in the XY plane.
        /// </summary>
        static Line L(double x0, double y0, double x1, double y1, double z = 0)
        {
            return Line.CreateBound(new XYZ(x0, y0, z), new XYZ(x1, y1, z));
        }

        [Fact]
        public void VectorsCrossNormaliseAndMeasureAngles()
        {
            V3 x = new V3(2, 0, 0), y = new V3(0, 3, 0);
            // The cross product of X and Y, normalised, is unit Z whatever their lengths of 2 and
            // 3.
            Assert.True((x * y).Norm() == new V3(0, 0, 1));
            Assert.Equal(90.0, V3.Angle(x, y), 6);
            Assert.Equal(180.0, V3.Angle(x, -x), 6);
            Assert.True(x.IsParallelTo(new V3(-5, 0, 0)));
            Assert.False(x.IsParallelTo(y));
            // With tolerance 0.035, (1,1,0.01) counts as horizontal; (1,0,1), at 45° to the plane,
            // does not.
            Assert.True(new V3(1, 1, 0.01).IsHorizontal(0.035));
            Assert.False(new V3(1, 0, 1).IsHorizontal(0.035));
            // The 2D angle is signed: turning from (1,0) to (0,-1) is clockwise, giving -90.
            Assert.Equal(-90.0, V2.Angle(new V2(1, 0), new V2(0, -1)), 6);
            // The conversion to KM.Vector3D keeps the components: the normalised (2,0,0) gives x =
            // 1.
            KM.Vector3D k = x.Norm();
            Assert.Equal(1.0, k.x);
        }

        [Fact]
        public void LinesAreChainedAndTurned()
        {
            var seg = new[]
            {
                new L3(new P3(2, 0, 0), new P3(3, 0, 0)),
                new L3(new P3(1, 0, 0), new P3(0, 0, 0)),
                new L3(new P3(1, 0, 0), new P3(2, 0, 0)),
            };
            // NormalizeLine reorders and flips the segments into one chain: 2-3, 1-0, 1-2 become
            // 0-1, 1-2, 2-3.
            MathD.LineNormalizer.NormalizeLine(ref seg);
            Assert.True(seg[0].P0 == new P3(0, 0, 0) && seg[2].P1 == new P3(3, 0, 0));
            Assert.True(seg[1].P0 == seg[0].P1 && seg[2].P0 == seg[1].P1);
            // InverseLine reverses the chain order and each segment's direction, so it runs from 3
            // back to 0.
            MathD.LineNormalizer.InverseLine(ref seg);
            Assert.True(seg[0].P0 == new P3(3, 0, 0) && seg[2].P1 == new P3(0, 0, 0));
            // (1,2,0) is 2 from the segment's line, and its foot (1,0,0) lies within the segment.
            Assert.Equal(2.0, new L3(new P3(0, 0, 0), new P3(4, 0, 0)).FindDistL(new P3(1, 2, 0)), 9);
            // the distance to a segment is to its end beyond it
            Assert.Equal(5.0, MathD.MathKm.GetDistance(new L3(new P3(0, 0, 0), new P3(4, 0, 0)), new P3(7, 4, 0)), 6);
        }

        [Fact]
        public void PlaneThroughThreePointsGivesHeight()
        {
            double z = 0;
            // The points span the plane z = x, so the vertical line through (1,1) meets it at z =
            // 1.
            Assert.True(MathD.MatD.GetVertLineProjection(new P2(1, 1), new P3(0, 0, 0), new P3(2, 0, 2), new P3(0, 2, 0), ref z));
            Assert.Equal(1.0, z, 9);
            // Three collinear points span no plane, so the call reports false.
            Assert.False(MathD.MatD.GetVertLineProjection(new P2(1, 1), new P3(0, 0, 0), new P3(1, 0, 0), new P3(2, 0, 0), ref z));
            // Eq absorbs a 1e-6 difference, and Gt does not call it greater; 0.1 is well past the
            // tolerance.
            Assert.True(MathD.MatD.Eq(1.0, 1.000001) && !MathD.MatD.Gt(1.000001, 1.0) && MathD.MatD.Lt(1.0, 1.1));
        }

        [Fact]
        public void ContoursGetPlaneOuterLoopAndHoles()
        {
            // A 10 ft outer square and a 2 ft inner square at height 3 ft, each as four lines
            // running in the same turning sense.
            var curves = new List<Curve> { L(0, 0, 10, 0, 3), L(10, 0, 10, 10, 3), L(10, 10, 0, 10, 3), L(0, 10, 0, 0, 3),
                                           L(2, 2, 2, 4, 3), L(2, 4, 4, 4, 3), L(4, 4, 4, 2, 3), L(4, 2, 2, 2, 3) };
            KM.KmUcs ucs = MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(curves));
            Assert.Equal(1.0, ucs.ZAxis.z, 9);
            // One group comes back, ordered with the outer loop first and its hole after.
            KM.KmContour[] group = MathD.Contour.DefineContours(curves, ucs).Single();
            Assert.Equal(KM.KmContourTypeEnum.kmcontourOuter, group[0].Type);
            Assert.Equal(KM.KmContourTypeEnum.kmcontourHole, group[1].Type);
            double ft2 = 304.8 * 304.8;
            // 10 × 10 ft is 100 ft², times 304.8² mm² per ft²; the hole's area comes out negative,
            // 2 × 2 = 4 ft².
            Assert.Equal(100 * ft2, group[0].GetArea(), 0);
            Assert.Equal(-4 * ft2, group[1].GetArea(), 0);
            // an island in the hole, listed before the outer loop, is a plate of its own
            var island = new List<Curve> { L(2.5, 2.5, 3.5, 2.5, 3), L(3.5, 2.5, 3.5, 3.5, 3), L(3.5, 3.5, 2.5, 3.5, 3), L(2.5, 3.5, 2.5, 2.5, 3) };
            Assert.Equal(2, MathD.Contour.DefineContours(island.Concat(curves).ToList(), ucs).Count);
            // not flat
            var bent = new List<Curve> { L(0, 0, 1, 0), Line.CreateBound(new XYZ(1, 0, 0), new XYZ(1, 1, 1)), L(1, 1, 0, 0) };
            bent[2] = Line.CreateBound(new XYZ(1, 1, 1), new XYZ(0, 1, 0));
            bent.Add(L(0, 1, 0, 0));
            // The loop climbs to z = 1 and comes back down, so no single plane holds it and
            // DefinePlane returns null.
            Assert.Null(MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(bent)));
            // Three sides of the square leave the loop open, which throws ContourException.
            Assert.Throws<Exceptions.ContourException>(() => MathD.Contour.DefineContours(curves.Take(3).ToList(), ucs));
        }

        [Fact]
        public void ArcsBecomeBulges()
        {
            // a half disc of radius 1 ft
            var curves = new List<Curve> { L(-1, 0, 1, 0), Arc.Create(new XYZ(1, 0, 0), new XYZ(-1, 0, 0), new XYZ(0, 1, 0)) };
            KM.KmUcs ucs = MathD.Contour.DefinePlane(new CurveEnumeratorCurveArray(curves));
            KM.KmContour c = MathD.Contour.DefineContours(curves, ucs).Single()[0];
            // Math.Abs makes the check independent of which way the loop turns.
            Assert.InRange(Math.Abs(c.GetArea()) / (Math.PI / 2 * 304.8 * 304.8), 0.999, 1.001);
            // a square of 2 ft with a half disc outwards on top, the arc given from its end: inside the loop and closing it
            XYZ a = new XYZ(0, 2, 0), b = new XYZ(2, 2, 0), top = new XYZ(1, 3, 0);
            var inside = new List<Curve> { L(0, 0, 2, 0), L(2, 0, 2, 2), Arc.Create(a, b, top), L(0, 2, 0, 0) };
            var closing = new List<Curve> { L(0, 2, 0, 0), L(0, 0, 2, 0), L(2, 0, 2, 2), Arc.Create(a, b, top) };
            foreach (List<Curve> loop in new[] { inside, closing })
            {
                c = MathD.Contour.DefineContours(loop, ucs).Single()[0];
                // Both orders must give the 2 × 2 square plus a half disc of radius 1: 4 + π/2
                // ft².
                Assert.InRange(Math.Abs(c.GetArea()) / ((4 + Math.PI / 2) * 304.8 * 304.8), 0.999, 1.001);
            }
        }

        [Fact]
        public void ComparersOrderAndMergeEqualItems()
        {
            // 1e-6 lies within Comp's tolerance, while 1e-3 does not.
            Assert.Equal(Comparer.Rez.kEq, Comparer.Comp(1.0, 1.0 + 1e-6));
            Assert.Equal(Comparer.Rez.kLt, Comparer.Comp(1.0, 1.001));
            // Null and empty string compare equal, and any text is greater than null.
            Assert.Equal(Comparer.Rez.kEq, Comparer.Comp(null, ""));
            Assert.Equal(Comparer.Rez.kGt, Comparer.Comp("b", null));
            Assert.Equal(ComparerRvt.Rez.kLt, ComparerRvt.Comp(new List<XYZ> { new XYZ(0, 0, 0) }, new List<XYZ> { new XYZ(0, 1, 0) }));
            // The two-point list compares greater, even though its first point (0,0,0) is lower
            // than (0,0,1).
            Assert.Equal(ComparerRvt.Rez.kGt, ComparerRvt.Comp(new List<XYZ> { new XYZ(0, 0, 0), XYZ.BasisX }, new List<XYZ> { XYZ.BasisZ }));
            // one error entry for exceptions with one message
            var errs = new Map<Exception, LinkedList<Element>>(new ExceptionComparer());
            errs[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkSecType, "A")].AddLast((Element)null);
            errs[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkSecType, "A")].AddLast((Element)null);
            errs[new Exceptions.ExportToLiraException(Exceptions.ExportToLiraException.Coz.kUnkLCase)].AddLast((Element)null);
            Assert.Equal(new[] { 2, 1 }, errs.Values.Select(v => v.Count).OrderByDescending(n => n));
            var m2 = new Map2<string, int>();
            m2["a"] = 1;
            // Assigning to an existing key overwrites it, and the cast shows Map2 is a
            // SortedDictionary.
            m2["a"] = 2;
            Assert.Equal(2, ((SortedDictionary<string, int>)m2)["a"]);
        }

        [Fact]
        public void ElementsAndSectionsCompareByNameIdAndMaterial()
        {
            Document doc = RevitHost.Host.OpenModel(Sample).ActiveUIDocument.Document;
            Element c1 = doc.GetElement(new ElementId(100)), c2 = doc.GetElement(new ElementId(110));
            Assert.Equal(ComparerRvt.Rez.kLt, ComparerRvt.Comp(c1, c2));
            // A null element compares lower than any element.
            Assert.Equal(ComparerRvt.Rez.kGt, ComparerRvt.CompById(c1, null));
            var s1 = new RvtBeamSection { Symb = (FamilySymbol)doc.GetElement(new ElementId(21)), Mat = (Material)doc.GetElement(new ElementId(10)) };
            var s2 = new RvtBeamSection { Symb = s1.Symb, Mat = (Material)doc.GetElement(new ElementId(11)) };
            // Same symbol, so the materials decide: material 10 sorts before material 11.
            Assert.True(((IComparable<RvtBeamSection>)s1).CompareTo(s2) < 0);
            IComparer<Tuple<Material, double>> cmp = new RvtComparer();
            // Doubles 1e-7 apart count as equal, while 0.5 and 0.6 are ordered.
            Assert.Equal(0, cmp.Compare(Tuple.Create(s1.Mat, 0.5), Tuple.Create(s1.Mat, 0.5 + 1e-7)));
            Assert.True(cmp.Compare(Tuple.Create(s1.Mat, 0.5), Tuple.Create(s1.Mat, 0.6)) < 0);
        }

        [Fact]
        public void ParametersComeInRevitUnitsAndFindTheMaterial()
        {
            Document doc = RevitHost.Host.OpenModel(Sample).ActiveUIDocument.Document;
            Material concrete = (Material)doc.GetElement(new ElementId(10));
            // E 30000 MPa: internal units times Rvt2Km.MPa
            Assert.Equal(30000, ParamRvt.GetParamDbl(concrete, (BuiltInParameter)(-1140401)) * Rvt2Km.MPa, 6);
            Assert.Equal(StructuralAssetClass.Concrete, ParamRvt.GetStructClass(concrete));
            Assert.True(ParamRvt.IsSrt(doc.GetElement(new ElementId(130))));
            Assert.Same(concrete, ParamRvt.GetMaterial(doc.GetElement(new ElementId(100))));   // from the symbol
            // Element 150 yields no material, so GetMaterial returns null.
            Assert.Null(ParamRvt.GetMaterial(doc.GetElement(new ElementId(150))));
            Assert.Equal(0.0, ParamRvt.FindFi(doc.GetElement(new ElementId(100))));
            Assert.Equal(new ElementId(300), ParamRvt.GetParamId(doc.GetElement(new ElementId(301)), BuiltInParameter.LOAD_CASE_NATURE));
            // The type's "b" of 0.3 m comes back in feet: 0.3 / 0.3048.
            Assert.Equal(0.3 / 0.3048, ParamRvt.GetParamDbl(doc.GetElement(new ElementId(21)), "b", BuiltInParameterGroup.INVALID), 9);
        }

        [Fact]
        public void Rvt2KmTurnsRevitUnitsIntoLiraUnits()
        {
            double kN = 1000 / 0.3048;                   // internal force of 1 kN
            // Each assert feeds the Revit internal value of one unit and expects 0.101972, the tf
            // value of 1 kN (1 / 9.80665).
            Assert.Equal(0.101972, kN * Rvt2Km.tf, 6);
            Assert.Equal(0.101972, 1000 * Rvt2Km.tf_m, 6);                        // 1 kN/m
            Assert.Equal(0.101972, 304.8 * Rvt2Km.tf_m2, 6);                      // 1 kPa
            Assert.Equal(0.101972, 1000 / (0.3048 * 0.3048) * Rvt2Km.tfm, 6);     // 1 kNm
            Assert.Equal(1.0, 1e6 * 0.3048 * Rvt2Km.MPa, 9);                       // 1 MPa
            // 1 kN/m³ in internal units gives 101.972 kgf/m³.
            Assert.Equal(101.972, 1000 * 0.3048 * 0.3048 * Rvt2Km.kg_m3, 3);      // 1 kN/m3 in kgf/m3
            Assert.Equal(304.8, Rvt2Km.mm);
        }

        [Fact]
        public void TriOptsStringsGoBothWays()
        {
            var t = new TriOpts();
            // "0.75T25" sets step 0.75, the triangulation method and a 25° angle; adding points
            // stays on and making triangles stays off.
            Assert.True(t.SetTriOptsStr("0.75T25"));
            Assert.Equal(TriMethodEnum.eTriang, t.eTriMethod);
            Assert.Equal(0.75, t.fTriStep);
            Assert.Equal(25.0, t.fTriAngle);
            Assert.True(t.bAddNewPts && !t.bMakeTriangles);
            Assert.True(t.SetTriOptsStr("1.5QT-t"));
            Assert.Equal(TriMethodEnum.eQuadAdapt, t.eTriMethod);
            Assert.False(t.bAddNewPts);
            Assert.True(t.bMakeTriangles);
            // The string read in comes back out unchanged.
            Assert.Equal("1.5QT-t", t.GetTriOptsStr());
            t.SetTriMethod(TriMethodEnum.eQuad);
            // Switching the method to eQuad drops the T from the string.
            Assert.Equal("1.5Q-t", t.GetTriOptsStr());
            Assert.False(t.SetTriOptsStr("abc"));
            // Each setter returns false on a value it rejects: the angle 75 and the step -1 here.
            Assert.False(t.SetTriAngleStr("75"));
            Assert.False(t.SetBarDivStepStr("-1"));
            // An empty step is accepted and reads back empty.
            Assert.True(t.SetBarDivStepStr(""));
            Assert.Equal("", t.GetBarDivStepStr());
            Assert.True(t.SetBarDivStepStr("2.5"));
            Assert.Equal(2.5, t.fBarDivStep);
            // eTriMesher0 and eTriang share one enum value.
            Assert.Equal(TriMethodEnum.eTriang, TriMethodEnum.eTriMesher0);
        }

        [Fact]
        public void NumbersAreReadAndWrittenWithAPointWhateverTheCulture()
        {
            CultureInfo prev = Thread.CurrentThread.CurrentCulture;
            // ru-RU writes decimals with a comma, so the asserts show the helpers ignore the
            // thread culture.
            Thread.CurrentThread.CurrentCulture = CultureInfo.GetCultureInfo("ru-RU");
            try
            {
                double d = 7;
                // Spaces around the number are allowed; a failed parse leaves d as it was, 1.25.
                Assert.True(Utility.TryParseC(" 1.25 ", ref d));
                Assert.Equal(1.25, d);
                Assert.False(Utility.TryParseC("1,5x", ref d));
                Assert.Equal(1.25, d);
                Assert.Equal("0.1", Utility.ToStringC_G(0.1));
                // General format in an invariant style writes 1e-5 as "1E-05".
                Assert.Equal("1E-05", Utility.ToStringC_G(1e-5));
            }
            finally
            {
                // Restored in finally so a failed assert doesn't leave ru-RU on the thread for
                // later tests.
                Thread.CurrentThread.CurrentCulture = prev;
            }
        }
    }
}
