// The stand-in's own model file: XML whose elements become the document's elements (see examples/RevitHost/samples).
// Values are in metres, kN, kN/m, kPa, kNm, MPa, kN/m3 and degrees; they are turned into Revit's internal units here.
// Points are "x y z"; a loop is "x y z; x y z; ..." (closed by lines); supports give X, Y, Z, RX, RY, RZ as
// Fixed, Released or Spring with the spring stiffness in kX ... kRZ.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Xml.Linq;
using Autodesk.Revit.DB.Structure;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Builds a Document from an XML file by turning each child element of the root into an element
    /// according to its tag name. Each element is named from its name attribute, added under its id
    /// attribute and given its Param children as parameters. A project-information element is added
    /// first, and a 3D view is added only when the file has no View. Metric values are scaled to
    /// foot-based internal units as they are read, and a value whose spec is not in the factor
    /// table is kept as written. Family, symbol, type and panel references are looked up while the
    /// element is created, so their targets must appear earlier in the file. An unknown tag stops
    /// the read with InvalidDataException.
    /// </summary>
    internal static class ModelFile
    {
        const double Ft = 0.3048;                 // m in a foot
        const double Force = 1000 / Ft;           // kN -> kg*ft/s2
        const double Moment = 1000 / (Ft * Ft);   // kNm -> kg*ft2/s2

        // factors from the model file's units to Revit's internal ones, by spec
        static readonly Dictionary<string, double> s_Factors = new Dictionary<string, double>
        {
            { "Length", 1 / Ft }, { "SectionDimension", 1 / Ft }, { "Displacement", 1 / Ft },
            { "Area", 1 / (Ft * Ft) }, { "SectionArea", 1 / (Ft * Ft) }, { "Force", Force }, { "Moment", Moment },
            { "Stress", 1e6 * Ft }, { "UnitWeight", 1000 * Ft * Ft }, { "Angle", Math.PI / 180 },
        };

        static readonly string[] s_Dirs = { "X", "Y", "Z", "RX", "RY", "RZ" };
        static readonly BuiltInParameter[][] s_Springs =
        {
            new[] { BuiltInParameter.BOUNDARY_RESTRAINT_X, BuiltInParameter.BOUNDARY_RESTRAINT_Y, BuiltInParameter.BOUNDARY_RESTRAINT_Z,
                    BuiltInParameter.BOUNDARY_RESTRAINT_ROT_X, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Y, BuiltInParameter.BOUNDARY_RESTRAINT_ROT_Z },
            new[] { BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_X, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Y, BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_Z,
                    BuiltInParameter.BOUNDARY_LINEAR_RESTRAINT_ROT_X },
            new[] { BuiltInParameter.BOUNDARY_AREA_RESTRAINT_X, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Y, BuiltInParameter.BOUNDARY_AREA_RESTRAINT_Z },
        };
        // spring units kN/m, kNm/rad | kN/m2, kNm/rad/m | kN/m3 -> internal
        static readonly double[][] s_SpringFactors =
        {
            new[] { 1000.0, Moment }, new[] { 1000 * Ft, Force }, new[] { 1000 * Ft * Ft },
        };

        public static Document Read(string fileName)
        {
            XElement root = XElement.Load(fileName);
            var doc = new Document
            {
                PathName = fileName,
                Title = (string)root.Attribute("title") ?? Path.GetFileNameWithoutExtension(fileName),
            };
            doc.ProjectInformation = doc.Add(new ProjectInfo { Name = "Project Information", m_Cat = BuiltInCategory.OST_ProjectInformation }, 900001);
            var mgr = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(doc);
            foreach (XElement x in root.Elements())
            {
                Element el = Create(doc, mgr, x);
                el.Name = (string)x.Attribute("name") ?? el.Name;
                doc.Add(el, (long)x.Attribute("id"));
                foreach (XElement p in x.Elements("Param"))
                    AddParam(el, p);
            }
            doc.ActiveView = doc.m_Elements.Values.OfType<View>().FirstOrDefault() ?? doc.Add(new View { Name = "3D" }, 900002);
            return doc;
        }

        static Element Create(Document doc, AnalyticalToPhysicalAssociationManager mgr, XElement x)
        {
            switch (x.Name.LocalName)
            {
                case "View":
                    var v = new View();
                    foreach (string id in Str(x, "hide").Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries))
                        v.m_Hidden.Add(long.Parse(id));
                    return v;
                case "Grid":
                    return new Grid { m_Cat = BuiltInCategory.OST_Grids, Curve = Line.CreateBound(Pt(x, "start"), Pt(x, "end")) };
                case "SketchPlane":
                    return new SketchPlane { m_Plane = new Plane { Origin = Pt(x, "origin"), XVec = Vec(x, "xvec", 1), YVec = Vec(x, "yvec", 1) } };
                case "Material":
                    return CreateMaterial(doc, x);
                case "Family":
                    return new Family { m_Cat = Cat(Str(x, "category")) };
                case "Symbol":
                    var fam = (Family)Get(doc, x, "family");
                    var sym = new FamilySymbol { Family = fam, m_Cat = fam.m_Cat };
                    SetId(sym, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, x, "material");
                    if (x.Element("Box") != null)
                        sym.m_Geometry = new GeometryElement(new[] { Solid.Box(Pt(x.Element("Box"), "min"), Pt(x.Element("Box"), "max")) });
                    return sym;
                case "Instance":
                    var symbol = (FamilySymbol)Get(doc, x, "symbol");
                    var fi = new FamilyInstance { Symbol = symbol, m_Cat = symbol.m_Cat, m_Location = Line.CreateBound(Pt(x, "start"), Pt(x, "end")) };
                    SetId(fi, BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, x, "material");
                    return fi;
                case "AnalyticalMember":
                    var am = new AnalyticalMember
                    {
                        m_Cat = BuiltInCategory.OST_AnalyticalMember,
                        m_Curve = Line.CreateBound(Pt(x, "start"), Pt(x, "end")),
                        SectionTypeId = Id(x, "section"),
                    };
                    Analytical(mgr, am, x);
                    am.SetParameter((BuiltInParameter)(-1150501), Num(x, "rotation") * Math.PI / 180);
                    for (int i = -1001528; i <= -1001517; i++)   // закрепления концов стержня
                        am.SetParameter((BuiltInParameter)i, 0);
                    return am;
                case "FloorType":
                case "WallType":
                    HostObjAttributes t = x.Name.LocalName == "FloorType" ? (HostObjAttributes)new FloorType() : new WallType();
                    foreach (XElement l in x.Elements("Layer"))
                        t.m_Structure.m_Layers.Add(new CompoundStructureLayer
                        {
                            Width = Num(l, "width") / Ft,
                            Function = (MaterialFunctionAssignment)Enum.Parse(typeof(MaterialFunctionAssignment), Str(l, "function")),
                            MaterialId = Id(l, "material"),
                            DeckProfileId = Id(l, "deck"),
                            DeckEmbeddingType = (DeckEmbeddingTypes)Enum.Parse(typeof(DeckEmbeddingTypes), (string)l.Attribute("embedding") ?? "Standalone"),
                        });
                    return t;
                case "Floor":
                    return new Floor { m_Cat = BuiltInCategory.OST_Floors, FloorType = (FloorType)Get(doc, x, "type") };
                case "Wall":
                    return new Wall { m_Cat = BuiltInCategory.OST_Walls, WallType = (WallType)Get(doc, x, "type") };
                case "AnalyticalPanel":
                    var ap = new AnalyticalPanel { m_Cat = BuiltInCategory.OST_AnalyticalPanel, m_Contour = Loop(x.Element("Loop")), Thickness = Num(x, "thickness") / Ft };
                    Analytical(mgr, ap, x);
                    return ap;
                case "AnalyticalOpening":
                    var op = new AnalyticalOpening { m_Cat = BuiltInCategory.OST_AnalyticalOpening, m_Contour = Loop(x.Element("Loop")) };
                    ((AnalyticalPanel)Get(doc, x, "panel")).m_Openings.Add(new ElementId((long)x.Attribute("id")));
                    return op;
                case "LoadNature":
                    return new LoadNature();
                case "LoadCase":
                    var lc = new LoadCase { m_Cat = BuiltInCategory.OST_LoadCases, Number = (int)Num(x, "number") };
                    SetId(lc, BuiltInParameter.LOAD_CASE_NATURE, x, "nature");
                    return lc;
                case "PointLoad":
                    return Load(x, new PointLoad { Point = Pt(x, "point"), ForceVector = Vec(x, "force", Force), MomentVector = Vec(x, "moment", Moment) });
                case "LineLoad":
                    return Load(x, new LineLoad
                    {
                        StartPoint = Pt(x, "start"),
                        EndPoint = Pt(x, "end"),
                        ForceVector1 = Vec(x, "force1", 1000),
                        ForceVector2 = Vec(x, x.Attribute("force2") != null ? "force2" : "force1", 1000),
                        MomentVector1 = Vec(x, "moment1", Force),
                        MomentVector2 = Vec(x, x.Attribute("moment2") != null ? "moment2" : "moment1", Force),
                        IsProjected = (bool?)x.Attribute("projected") ?? false,
                    });
                case "AreaLoad":
                    var al = new AreaLoad
                    {
                        ForceVector1 = Vec(x, "force1", 1000 * Ft),
                        ForceVector2 = Vec(x, "force2", 1000 * Ft),
                        ForceVector3 = Vec(x, "force3", 1000 * Ft),
                        IsProjected = (bool?)x.Attribute("projected") ?? false,
                    };
                    al.m_Loops.AddRange(x.Elements("Loop").Select(Loop));
                    al.m_RefPoints.AddRange(Points(Str(x, "refPoints")));
                    return Load(x, al);
                case "BoundaryConditions":
                    return CreateSupport(x);
            }
            throw new InvalidDataException("Unknown model element " + x.Name.LocalName);
        }

        static Material CreateMaterial(Document doc, XElement x)
        {
            var mat = new Material { m_Cat = BuiltInCategory.OST_Materials };
            string cls = (string)x.Attribute("class");
            if (cls == null)
                return mat;
            var asset = new PropertySetElement { m_Asset = new StructuralAsset((StructuralAssetClass)Enum.Parse(typeof(StructuralAssetClass), cls)) };
            mat.StructuralAssetId = doc.Add(asset, (long)x.Attribute("id") + 1000000).Id;
            var props = new[] { Tuple.Create("E", -1140401, "Stress"), Tuple.Create("E", -1140300, "Stress"), Tuple.Create("nu", -1140412, "Number"),
                Tuple.Create("G", -1140413, "Stress"), Tuple.Create("alpha", -1140415, "Number"), Tuple.Create("unitWeight", -1140309, "UnitWeight"),
                Tuple.Create("fu", -1140318, "Stress"), Tuple.Create("fy", -1140319, "Stress") };
            foreach (var p in props)
                if (x.Attribute(p.Item1) != null)
                    asset.SetParameter((BuiltInParameter)p.Item2, Num(x, p.Item1) * Factor(p.Item3));
            return mat;
        }

        static BoundaryConditions CreateSupport(XElement x)
        {
            var bc = new BoundaryConditions { m_Cat = BuiltInCategory.OST_BoundaryConditions, HostElementId = Id(x, "host") };
            int type = Array.IndexOf(new[] { "Point", "Line", "Area" }, Str(x, "type"));
            bc.SetParameter(BuiltInParameter.BOUNDARY_CONDITIONS_TYPE, type);
            if (type == 0)
                bc.Point = Pt(x, "point");
            else if (type == 1)
                bc.m_Curve = Line.CreateBound(Pt(x, "start"), Pt(x, "end"));
            else
                bc.m_Loops.AddRange(x.Elements("Loop").Select(Loop));
            for (int i = 0; i < s_Springs[type].Length; i++)
            {
                int fix = Array.IndexOf(new[] { "Fixed", "Released", "Spring" }, (string)x.Attribute(s_Dirs[i]) ?? "Released");
                bc.SetParameter(BuiltInParameter.BOUNDARY_DIRECTION_X - i, fix);
                bc.SetParameter(s_Springs[type][i], Num(x, "k" + s_Dirs[i]) * s_SpringFactors[type][i / 3]);
            }
            return bc;
        }

        static void Analytical(AnalyticalToPhysicalAssociationManager mgr, AnalyticalElement el, XElement x)
        {
            el.MaterialId = Id(x, "material");
            el.SetParameter(BuiltInParameter.STRUCTURAL_MATERIAL_PARAM, el.MaterialId);
            el.AnalyzeAs = (AnalyzeAs)Enum.Parse(typeof(AnalyzeAs), (string)x.Attribute("analyzeAs") ?? "Gravity");
            if (x.Attribute("physical") != null)
                mgr.Add(new ElementId((long)x.Attribute("id")), Id(x, "physical"));
        }

        static LoadBase Load(XElement x, LoadBase ld)
        {
            ld.m_Cat = BuiltInCategory.OST_Loads;
            ld.HostElementId = Id(x, "host");
            ld.WorkPlaneId = Id(x, "workPlane");
            ld.OrientTo = (LoadOrientTo)Enum.Parse(typeof(LoadOrientTo), (string)x.Attribute("orient") ?? "Project");
            SetId(ld, BuiltInParameter.LOAD_CASE_ID, x, "case");
            return ld;
        }

        // <Param name=".." value=".." [spec=".."] [guid=".."] [id="<BuiltInParameter>"]/>: a number in the spec's file unit, else text
        static void AddParam(Element el, XElement p)
        {
            string spec = (string)p.Attribute("spec");
            string val = Str(p, "value");
            double d;
            object v = spec == "Integer" || spec == "YesNo" ? (object)int.Parse(val)
                : spec != null && spec != "Text" && double.TryParse(val, NumberStyles.Float, CultureInfo.InvariantCulture, out d) ? d * Factor(spec) : val;
            var id = p.Attribute("id") != null ? (BuiltInParameter)Enum.Parse(typeof(BuiltInParameter), Str(p, "id")) : BuiltInParameter.INVALID;
            if (id != BuiltInParameter.INVALID)
                el.m_Pars.m_List.RemoveAll(q => q.Id == id);
            Parameter par = el.AddParameter(new Definition(Str(p, "name"), SpecTypeId.ByName(spec ?? "Text")), SpecTypeId.ByName(spec ?? "Text"), v, id);
            if (p.Attribute("guid") != null)
                par.Guid = new Guid(Str(p, "guid"));
        }

        static double Factor(string spec)
        {
            double f;
            return s_Factors.TryGetValue(spec, out f) ? f : 1.0;
        }

        static void SetId(Element el, BuiltInParameter id, XElement x, string attr)
        {
            if (x.Attribute(attr) != null)
                el.SetParameter(id, Id(x, attr));
        }

        static BuiltInCategory Cat(string name) { return (BuiltInCategory)Enum.Parse(typeof(BuiltInCategory), "OST_" + name); }
        static string Str(XElement x, string attr) { return (string)x.Attribute(attr) ?? ""; }
        static double Num(XElement x, string attr) { return x.Attribute(attr) == null ? 0 : double.Parse(Str(x, attr), CultureInfo.InvariantCulture); }
        static ElementId Id(XElement x, string attr) { return x.Attribute(attr) == null ? ElementId.InvalidElementId : new ElementId((long)x.Attribute(attr)); }
        static Element Get(Document doc, XElement x, string attr) { return doc.GetElement(Id(x, attr)); }
        static XYZ Pt(XElement x, string attr) { return Vec(x, attr, 1 / Ft); }

        static XYZ Vec(XElement x, string attr, double f)
        {
            var p = Points(Str(x, attr)).FirstOrDefault() ?? XYZ.Zero;
            return new XYZ(p.X * f * Ft, p.Y * f * Ft, p.Z * f * Ft);
        }

        static IEnumerable<XYZ> Points(string s)
        {
            foreach (string pt in s.Split(new[] { ';' }, StringSplitOptions.RemoveEmptyEntries))
            {
                double[] c = pt.Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries).Select(v => double.Parse(v, CultureInfo.InvariantCulture)).ToArray();
                yield return new XYZ(c[0] / Ft, c[1] / Ft, c[2] / Ft);
            }
        }

        static CurveLoop Loop(XElement x)
        {
            List<XYZ> p = Points(x.Value).ToList();
            return CurveLoop.Create(p.Select((q, i) => (Curve)Line.CreateBound(q, p[(i + 1) % p.Count])).ToList());
        }
    }
}
