// Stand-in for the Revit 2024 API (Autodesk.Revit.DB): plain data held by elements that ModelFile.cs reads from
// the stand-in's own XML model format. Only the types and members the add-in calls; lengths are in feet,
// forces and the like in Revit's internal units, as in Revit.
using System;
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.DB.ExtensibleStorage;

namespace Autodesk.Revit.DB
{
    public class ElementId : IComparable<ElementId>
    {
        public static readonly ElementId InvalidElementId = new ElementId(-1L);

        public ElementId(long id) { Value = id; }
        public ElementId(int id) { Value = id; }

        public long Value { get; }

        public int CompareTo(ElementId other) { return Value.CompareTo(other.Value); }
        public override bool Equals(object obj) { return obj is ElementId && ((ElementId)obj).Value == Value; }
        public override int GetHashCode() { return Value.GetHashCode(); }
        public override string ToString() { return Value.ToString(); }
        public static bool operator ==(ElementId a, ElementId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ElementId a, ElementId b) { return !(a == b); }
    }

    public enum BuiltInCategory : long
    {
        INVALID = -1,
        OST_StructuralFraming = -2001320,
        OST_StructuralColumns = -2001330,
        OST_Floors = -2000032,
        OST_Walls = -2000011,
        OST_Grids = -2000220,
        OST_Materials = -2000700,
        OST_AnalyticalMember = -2009657,
        OST_AnalyticalPanel = -2009660,
        OST_AnalyticalOpening = -2009661,
        OST_Loads = -2001440,
        OST_BoundaryConditions = -2001460,
        OST_LoadCases = -2001540,
        OST_ProjectInformation = -2003101,
    }

    // The members the add-in names; other ids (material and hinge parameters) it casts from numbers.
    public enum BuiltInParameter
    {
        INVALID = -1,
        STRUCTURAL_MATERIAL_PARAM = -1001101,
        LOAD_CASE_ID = -1005001,
        LOAD_CASE_NATURE = -1005002,
        BOUNDARY_CONDITIONS_TYPE = -1005101,
        BOUNDARY_DIRECTION_X = -1005110,
        BOUNDARY_DIRECTION_Y = -1005111,
        BOUNDARY_DIRECTION_Z = -1005112,
        BOUNDARY_DIRECTION_ROT_X = -1005113,
        BOUNDARY_DIRECTION_ROT_Y = -1005114,
        BOUNDARY_DIRECTION_ROT_Z = -1005115,
        BOUNDARY_RESTRAINT_X = -1005120,
        BOUNDARY_RESTRAINT_Y = -1005121,
        BOUNDARY_RESTRAINT_Z = -1005122,
        BOUNDARY_RESTRAINT_ROT_X = -1005123,
        BOUNDARY_RESTRAINT_ROT_Y = -1005124,
        BOUNDARY_RESTRAINT_ROT_Z = -1005125,
        BOUNDARY_LINEAR_RESTRAINT_X = -1005130,
        BOUNDARY_LINEAR_RESTRAINT_Y = -1005131,
        BOUNDARY_LINEAR_RESTRAINT_Z = -1005132,
        BOUNDARY_LINEAR_RESTRAINT_ROT_X = -1005133,
        BOUNDARY_AREA_RESTRAINT_X = -1005140,
        BOUNDARY_AREA_RESTRAINT_Y = -1005141,
        BOUNDARY_AREA_RESTRAINT_Z = -1005142,
        PHY_MATERIAL_PARAM_MINIMUM_TENSILE_STRENGTH = -1140318,
        PHY_MATERIAL_PARAM_MINIMUM_YIELD_STRESS = -1140319,
    }

    public enum BuiltInParameterGroup { INVALID = -1, PG_STRUCTURAL_ANALYSIS = -5000106, PG_DATA = -5000100 }
    public enum StorageType { None, Integer, Double, String, ElementId }
    public enum ViewDetailLevel { Undefined, Coarse, Medium, Fine }
    public enum MaterialFunctionAssignment { None, Structure, Substrate, Insulation, Finish1, Finish2, Membrane, StructuralDeck }
    public enum DeckEmbeddingTypes { Deck_Up, Deck_Down, Standalone }
    public enum StructuralAssetClass { Undefined, Basic, Generic, Metal, Concrete, Wood, Liquid, Gas, Plastic }
    public enum TransactionStatus { Uninitialized, Started, RolledBack, Committed }

    public class ForgeTypeId
    {
        public ForgeTypeId(string typeId) { TypeId = typeId; }
        public string TypeId { get; }
        public override bool Equals(object obj) { return obj is ForgeTypeId && ((ForgeTypeId)obj).TypeId == TypeId; }
        public override int GetHashCode() { return TypeId.GetHashCode(); }
        public static bool operator ==(ForgeTypeId a, ForgeTypeId b) { return ReferenceEquals(a, null) ? ReferenceEquals(b, null) : a.Equals(b); }
        public static bool operator !=(ForgeTypeId a, ForgeTypeId b) { return !(a == b); }
    }

    public static class UnitTypeId
    {
        public static ForgeTypeId General { get; } = new ForgeTypeId("unit:general");
    }

    public static class SpecTypeId
    {
        /// <summary>
        /// Ids here are "spec:" plus the member name, not Revit's own type id strings, so only
        /// ForgeTypeIds made by this class compare equal to these.
        /// </summary>
        static ForgeTypeId S(string name) { return new ForgeTypeId("spec:" + name); }

        // the spec of a parameter named in the model file (a name of a member below)
        public static ForgeTypeId ByName(string name)
        {
            var p = typeof(SpecTypeId).GetProperty(name);
            // Revit's SpecTypeId has no such lookup. A name with no matching top-level property
            // still gets an id rather than an error: "Foo" gives "spec:Foo", and "Text" equals
            // SpecTypeId.String.Text because equality compares the strings.
            return p != null ? (ForgeTypeId)p.GetValue(null) : S(name);
        }

        public static class String { public static ForgeTypeId Text { get; } = S("Text"); }
        public static class Boolean { public static ForgeTypeId YesNo { get; } = S("YesNo"); }
        public static class Int { public static ForgeTypeId Integer { get; } = S("Integer"); }
        public static ForgeTypeId Number { get; } = S("Number");
        public static ForgeTypeId Length { get; } = S("Length");
        public static ForgeTypeId Area { get; } = S("Area");
        public static ForgeTypeId Volume { get; } = S("Volume");
        public static ForgeTypeId Force { get; } = S("Force");
        public static ForgeTypeId Moment { get; } = S("Moment");
        public static ForgeTypeId Stress { get; } = S("Stress");
        public static ForgeTypeId UnitWeight { get; } = S("UnitWeight");
        public static ForgeTypeId DuctSize { get; } = S("DuctSize");
        public static ForgeTypeId HvacRoughness { get; } = S("HvacRoughness");
        public static ForgeTypeId PipingRoughness { get; } = S("PipingRoughness");
        public static ForgeTypeId WireDiameter { get; } = S("WireDiameter");
        public static ForgeTypeId DecimalSheetLength { get; } = S("DecimalSheetLength");
        public static ForgeTypeId CableTraySize { get; } = S("CableTraySize");
        public static ForgeTypeId ConduitSize { get; } = S("ConduitSize");
        public static ForgeTypeId ReinforcementLength { get; } = S("ReinforcementLength");
        public static ForgeTypeId DuctInsulationThickness { get; } = S("DuctInsulationThickness");
        public static ForgeTypeId DuctLiningThickness { get; } = S("DuctLiningThickness");
        public static ForgeTypeId PipeInsulationThickness { get; } = S("PipeInsulationThickness");
        public static ForgeTypeId BarDiameter { get; } = S("BarDiameter");
        public static ForgeTypeId CrackWidth { get; } = S("CrackWidth");
        public static ForgeTypeId Displacement { get; } = S("Displacement");
        public static ForgeTypeId ReinforcementCover { get; } = S("ReinforcementCover");
        public static ForgeTypeId ReinforcementSpacing { get; } = S("ReinforcementSpacing");
        public static ForgeTypeId SectionDimension { get; } = S("SectionDimension");
        public static ForgeTypeId SectionProperty { get; } = S("SectionProperty");
        public static ForgeTypeId SheetLength { get; } = S("SheetLength");
        public static ForgeTypeId PipeDimension { get; } = S("PipeDimension");
        public static ForgeTypeId CrossSection { get; } = S("CrossSection");
        public static ForgeTypeId ReinforcementArea { get; } = S("ReinforcementArea");
        public static ForgeTypeId SectionArea { get; } = S("SectionArea");
        public static ForgeTypeId PipingVolume { get; } = S("PipingVolume");
        public static ForgeTypeId ReinforcementVolume { get; } = S("ReinforcementVolume");
        public static ForgeTypeId SectionModulus { get; } = S("SectionModulus");
        public static ForgeTypeId MomentOfInertia { get; } = S("MomentOfInertia");
        public static ForgeTypeId WarpingConstant { get; } = S("WarpingConstant");
        public static ForgeTypeId HvacDensity { get; } = S("HvacDensity");
        public static ForgeTypeId PipingDensity { get; } = S("PipingDensity");
        public static ForgeTypeId MassDensity { get; } = S("MassDensity");
        public static ForgeTypeId HvacEnergy { get; } = S("HvacEnergy");
        public static ForgeTypeId Energy { get; } = S("Energy");
        public static ForgeTypeId HvacFriction { get; } = S("HvacFriction");
        public static ForgeTypeId PipingPressure { get; } = S("PipingPressure");
        public static ForgeTypeId AreaSpringCoefficient { get; } = S("AreaSpringCoefficient");
        public static ForgeTypeId HvacPower { get; } = S("HvacPower");
        public static ForgeTypeId HeatGain { get; } = S("HeatGain");
        public static ForgeTypeId ElectricalPower { get; } = S("ElectricalPower");
        public static ForgeTypeId ApparentPower { get; } = S("ApparentPower");
        public static ForgeTypeId CoolingLoad { get; } = S("CoolingLoad");
        public static ForgeTypeId HeatingLoad { get; } = S("HeatingLoad");
        public static ForgeTypeId Wattage { get; } = S("Wattage");
        public static ForgeTypeId HvacPressure { get; } = S("HvacPressure");
        public static ForgeTypeId LineSpringCoefficient { get; } = S("LineSpringCoefficient");
        public static ForgeTypeId ElectricalPotential { get; } = S("ElectricalPotential");
        public static ForgeTypeId Illuminance { get; } = S("Illuminance");
        public static ForgeTypeId Weight { get; } = S("Weight");
        public static ForgeTypeId LinearForceScale { get; } = S("LinearForceScale");
        public static ForgeTypeId AreaForceScale { get; } = S("AreaForceScale");
        public static ForgeTypeId MomentScale { get; } = S("MomentScale");
        public static ForgeTypeId Flow { get; } = S("Flow");
        public static ForgeTypeId PipingFriction { get; } = S("PipingFriction");
        public static ForgeTypeId AirFlow { get; } = S("AirFlow");
        public static ForgeTypeId PipingVelocity { get; } = S("PipingVelocity");
        public static ForgeTypeId HvacVelocity { get; } = S("HvacVelocity");
        public static ForgeTypeId PipingViscosity { get; } = S("PipingViscosity");
        public static ForgeTypeId PipeSize { get; } = S("PipeSize");
        public static ForgeTypeId HvacViscosity { get; } = S("HvacViscosity");
        public static ForgeTypeId AreaForce { get; } = S("AreaForce");
        public static ForgeTypeId LinearMoment { get; } = S("LinearMoment");
        public static ForgeTypeId RotationalPointSpringCoefficient { get; } = S("RotationalPointSpringCoefficient");
        public static ForgeTypeId RotationalLineSpringCoefficient { get; } = S("RotationalLineSpringCoefficient");
        public static ForgeTypeId AirFlowDensity { get; } = S("AirFlowDensity");
        public static ForgeTypeId CoolingLoadDividedByVolume { get; } = S("CoolingLoadDividedByVolume");
        public static ForgeTypeId HeatingLoadDividedByVolume { get; } = S("HeatingLoadDividedByVolume");
        public static ForgeTypeId AirFlowDividedByCoolingLoad { get; } = S("AirFlowDividedByCoolingLoad");
        public static ForgeTypeId Efficacy { get; } = S("Efficacy");
        public static ForgeTypeId Luminance { get; } = S("Luminance");
        public static ForgeTypeId ThermalMass { get; } = S("ThermalMass");
        public static ForgeTypeId Acceleration { get; } = S("Acceleration");
        public static ForgeTypeId MassPerUnitLength { get; } = S("MassPerUnitLength");
        public static ForgeTypeId PipeMassPerUnitLength { get; } = S("PipeMassPerUnitLength");
        public static ForgeTypeId SurfaceAreaPerUnitLength { get; } = S("SurfaceAreaPerUnitLength");
        public static ForgeTypeId ReinforcementAreaPerUnitLength { get; } = S("ReinforcementAreaPerUnitLength");
        public static ForgeTypeId StructuralVelocity { get; } = S("StructuralVelocity");
        public static ForgeTypeId ThermalConductivity { get; } = S("ThermalConductivity");
        public static ForgeTypeId SpecificHeat { get; } = S("SpecificHeat");
        public static ForgeTypeId SpecificHeatOfVaporization { get; } = S("SpecificHeatOfVaporization");
        public static ForgeTypeId Permeability { get; } = S("Permeability");
        public static ForgeTypeId ElectricalResistivity { get; } = S("ElectricalResistivity");
        public static ForgeTypeId MassPerUnitArea { get; } = S("MassPerUnitArea");
    }

    public class Definition
    {
        public Definition(string name, ForgeTypeId type) { Name = name; m_Type = type; }
        readonly ForgeTypeId m_Type;
        public string Name { get; }
        public BuiltInParameterGroup ParameterGroup { get; internal set; } = BuiltInParameterGroup.INVALID;
        public ForgeTypeId GetDataType() { return m_Type; }
    }

    public class Parameter
    {
        object m_Value;

        internal Parameter(Definition def, StorageType type, object value)
        {
            Definition = def;
            StorageType = type;
            m_Value = value;
        }

        internal BuiltInParameter Id = BuiltInParameter.INVALID;
        internal Guid Guid = Guid.Empty;
        public Definition Definition { get; }
        public StorageType StorageType { get; }
        public bool HasValue { get { return m_Value != null; } }
        public double AsDouble() { return m_Value is double ? (double)m_Value : m_Value is int ? (int)m_Value : 0.0; }
        public int AsInteger() { return m_Value is int ? (int)m_Value : 0; }
        public string AsString() { return m_Value as string; }
        public ElementId AsElementId() { return m_Value as ElementId ?? ElementId.InvalidElementId; }
        /// <summary>
        /// Setting a value here needs no open transaction and fails only on a storage type
        /// mismatch, while Revit throws when a parameter is modified outside a transaction.
        /// </summary>
        public bool Set(double v) { return Put(StorageType.Double, v); }
        public bool Set(int v) { return Put(StorageType.Integer, v); }
        public bool Set(string v) { return Put(StorageType.String, v); }
        public bool Set(ElementId v) { return Put(StorageType.ElementId, v); }

        bool Put(StorageType type, object v)
        {
            if (type != StorageType)
                return false;
            m_Value = v;
            return true;
        }
    }

    public class ParameterSet : IEnumerable<Parameter>
    {
        internal readonly List<Parameter> m_List = new List<Parameter>();
        public int Size { get { return m_List.Count; } }
        public IEnumerator<Parameter> GetEnumerator() { return m_List.GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class ParameterMap : ParameterSet
    {
        public bool Contains(string name) { return m_List.Any(p => p.Definition.Name == name); }
        public Parameter this[string name] { get { return m_List.First(p => p.Definition.Name == name); } }
    }

    public class Category
    {
        internal Category(BuiltInCategory id, string name) { Id = new ElementId((long)id); Name = name; }
        public ElementId Id { get; }
        public string Name { get; }
    }

    public class Categories
    {
        readonly Dictionary<BuiltInCategory, Category> m_Cats = new Dictionary<BuiltInCategory, Category>();
        public Category get_Item(BuiltInCategory id)
        {
            Category c;
            if (!m_Cats.TryGetValue(id, out c))
                m_Cats[id] = c = new Category(id, id.ToString().Substring(4));
            return c;
        }
    }

    public class Settings
    {
        public Categories Categories { get; } = new Categories();
    }

    public class Element
    {
        internal readonly ParameterMap m_Pars = new ParameterMap();
        internal Entity m_Entity;
        internal BuiltInCategory m_Cat = BuiltInCategory.INVALID;

        public ElementId Id { get; internal set; }
        public virtual string Name { get; set; } = "";
        public Document Document { get; internal set; }
        public Category Category { get { return m_Cat == BuiltInCategory.INVALID ? null : Document.Settings.Categories.get_Item(m_Cat); } }
        public ParameterSet Parameters { get { BindSharedParameters(); return m_Pars; } }

        public Parameter get_Parameter(BuiltInParameter id) { return m_Pars.m_List.FirstOrDefault(p => p.Id == id); }

        public Parameter get_Parameter(Guid guid)
        {
            BindSharedParameters();
            return m_Pars.m_List.FirstOrDefault(p => p.Guid == guid);
        }

        // shared parameters bound to the element's category appear on it
        void BindSharedParameters()
        {
            if (Document == null || m_Cat == BuiltInCategory.INVALID)
                return;
            foreach (var kv in Document.ParameterBindings.m_Map)
            {
                var def = kv.Key as ExternalDefinition;
                if (def != null && kv.Value is InstanceBinding && kv.Value.Categories.Contains(Category) && m_Pars.m_List.All(p => p.Guid != def.GUID))
                    AddParameter(def, def.GetDataType(), null, BuiltInParameter.INVALID).Guid = def.GUID;
            }
        }

        internal Parameter AddParameter(Definition def, ForgeTypeId spec, object value, BuiltInParameter id)
        {
            StorageType st = value is ElementId ? StorageType.ElementId : value is int ? StorageType.Integer : value is string ? StorageType.String
                : value is double ? StorageType.Double
                : spec == SpecTypeId.String.Text ? StorageType.String : spec == SpecTypeId.Int.Integer || spec == SpecTypeId.Boolean.YesNo ? StorageType.Integer : StorageType.Double;
            var p = new Parameter(def, st, value) { Id = id };
            m_Pars.m_List.Add(p);
            return p;
        }

        internal Parameter SetParameter(BuiltInParameter id, object value)
        {
            var p = get_Parameter(id);
            if (p != null)
                m_Pars.m_List.Remove(p);
            return AddParameter(new Definition(id.ToString(), SpecTypeId.Number), SpecTypeId.Number, value, id);
        }

        public virtual GeometryElement get_Geometry(Options options) { return null; }

        /// <summary>
        /// The view argument is ignored and the box is built from the points of the element's
        /// geometry, whereas Revit can return a box specific to the given view.
        /// </summary>
        public BoundingBoxXYZ get_BoundingBox(View view)
        {
            var ge = get_Geometry(new Options());
            return ge == null ? null : BoundingBoxXYZ.Of(ge.Points());
        }

        public Entity GetEntity(Schema schema)
        {
            return m_Entity != null && m_Entity.Schema == schema ? m_Entity : new Entity();
        }

        public void SetEntity(Entity entity)
        {
            if (!Document.m_InTransaction)
                throw new Exceptions.InvalidOperationException("Modification of the document outside a transaction.");
            m_Entity = entity;
        }
    }

    public class ElementType : Element { }

    public class Family : Element { }

    public class FamilySymbol : ElementType
    {
        internal GeometryElement m_Geometry;
        public Family Family { get; internal set; }
        /// <summary>
        /// Unlike Parameters, this map does not pick up the shared parameters bound to the
        /// element's category, while in Revit both include them.
        /// </summary>
        public ParameterMap ParametersMap { get { return m_Pars; } }
        public override GeometryElement get_Geometry(Options options) { return m_Geometry; }
    }

    public class FamilyInstance : Element
    {
        internal Curve m_Location;
        public FamilySymbol Symbol { get; internal set; }
        /// <summary>
        /// Only the location curve is returned and the options are ignored, whereas Revit gives the
        /// instance's full geometry, such as its solids.
        /// </summary>
        public override GeometryElement get_Geometry(Options options)
        {
            return m_Location == null ? null : new GeometryElement(new GeometryObject[] { m_Location });
        }
    }

    public class Grid : Element
    {
        public Curve Curve { get; internal set; }
    }

    public class Group : Element
    {
        internal readonly List<ElementId> m_Members = new List<ElementId>();
        public ICollection<ElementId> GetMemberIds() { return m_Members; }
    }

    public class View : Element
    {
        internal readonly HashSet<long> m_Hidden = new HashSet<long>();
    }

    public class ProjectInfo : Element { }

    public class SketchPlane : Element
    {
        internal Plane m_Plane;
        public Plane GetPlane() { return m_Plane; }
    }

    public class Material : Element
    {
        public ElementId StructuralAssetId { get; internal set; } = ElementId.InvalidElementId;
    }

    public class StructuralAsset
    {
        internal StructuralAsset(StructuralAssetClass c) { StructuralAssetClass = c; }
        public StructuralAssetClass StructuralAssetClass { get; }
    }

    public class PropertySetElement : Element
    {
        internal StructuralAsset m_Asset;
        public StructuralAsset GetStructuralAsset() { return m_Asset; }
    }

    public class CompoundStructureLayer
    {
        public double Width { get; internal set; }
        public MaterialFunctionAssignment Function { get; internal set; }
        public ElementId MaterialId { get; internal set; } = ElementId.InvalidElementId;
        public ElementId DeckProfileId { get; internal set; } = ElementId.InvalidElementId;
        public DeckEmbeddingTypes DeckEmbeddingType { get; internal set; }
    }

    public class CompoundStructure
    {
        internal readonly List<CompoundStructureLayer> m_Layers = new List<CompoundStructureLayer>();
        public IList<CompoundStructureLayer> GetLayers() { return m_Layers; }
    }

    public class HostObjAttributes : ElementType
    {
        internal CompoundStructure m_Structure = new CompoundStructure();
        public CompoundStructure GetCompoundStructure() { return m_Structure; }
    }

    public class FloorType : HostObjAttributes { }
    public class WallType : HostObjAttributes { }

    public class Floor : Element
    {
        public FloorType FloorType { get; internal set; }
    }

    public class Wall : Element
    {
        public WallType WallType { get; internal set; }
    }

    public class Options
    {
        public ViewDetailLevel DetailLevel { get; set; } = ViewDetailLevel.Medium;
        public bool ComputeReferences { get; set; }
    }

    public class IFCExportOptions
    {
        public ElementId FilterViewId { get; set; } = ElementId.InvalidElementId;
    }

    public class Transaction : IDisposable
    {
        readonly Document m_Doc;
        TransactionStatus m_Status = TransactionStatus.Uninitialized;

        public Transaction(Document doc, string name) { m_Doc = doc; Name = name; }
        public string Name { get; }

        public TransactionStatus Start()
        {
            if (m_Doc.m_InTransaction)
                throw new Exceptions.InvalidOperationException("A transaction is already open in the document.");
            m_Doc.m_InTransaction = true;
            return m_Status = TransactionStatus.Started;
        }

        public TransactionStatus Commit() { return End(TransactionStatus.Committed); }
        public TransactionStatus RollBack() { return End(TransactionStatus.RolledBack); }

        TransactionStatus End(TransactionStatus s)
        {
            if (m_Status != TransactionStatus.Started)
                throw new Exceptions.InvalidOperationException("The transaction has not been started.");
            m_Doc.m_InTransaction = false;
            return m_Status = s;
        }

        public void Dispose()
        {
            if (m_Status == TransactionStatus.Started)
                RollBack();
        }
    }

    public class FilteredElementCollector : IEnumerable<Element>
    {
        IEnumerable<Element> m_Els;

        /// <summary>
        /// Iterating a collector with no filter applied works here, while Revit throws
        /// InvalidOperationException unless a filter such as WhereElementIsNotElementType has been
        /// applied first.
        /// </summary>
        public FilteredElementCollector(Document doc) { m_Els = doc.m_Elements.Values; }

        public FilteredElementCollector(Document doc, ElementId viewId)
        {
            var view = (View)doc.GetElement(viewId);
            m_Els = doc.m_Elements.Values.Where(e => !(e is ElementType) && !view.m_Hidden.Contains(e.Id.Value));
        }

        public FilteredElementCollector WhereElementIsElementType() { m_Els = m_Els.Where(e => e is ElementType).ToList(); return this; }
        public FilteredElementCollector WhereElementIsNotElementType() { m_Els = m_Els.Where(e => !(e is ElementType)).ToList(); return this; }
        public FilteredElementCollector UnionWith(FilteredElementCollector other) { m_Els = m_Els.Union(other.m_Els).OrderBy(e => e.Id).ToList(); return this; }
        public IList<Element> ToElements() { return m_Els.ToList(); }
        public IEnumerator<Element> GetEnumerator() { return m_Els.ToList().GetEnumerator(); }
        IEnumerator IEnumerable.GetEnumerator() { return GetEnumerator(); }
    }

    public class Document
    {
        internal readonly SortedDictionary<ElementId, Element> m_Elements = new SortedDictionary<ElementId, Element>();
        internal bool m_InTransaction;

        public string Title { get; internal set; } = "";
        public string PathName { get; internal set; } = "";
        public ProjectInfo ProjectInformation { get; internal set; }
        public View ActiveView { get; internal set; }
        public Settings Settings { get; } = new Settings();
        public BindingMap ParameterBindings { get; } = new BindingMap();

        public Element GetElement(ElementId id)
        {
            Element e;
            // A null id gives null here, whereas Revit throws ArgumentNullException.
            return id != null && m_Elements.TryGetValue(id, out e) ? e : null;
        }

        internal T Add<T>(T el, long id) where T : Element
        {
            el.Id = new ElementId(id);
            el.Document = this;
            m_Elements.Add(el.Id, el);
            return el;
        }

        static readonly Dictionary<BuiltInCategory, string> s_IfcTypes = new Dictionary<BuiltInCategory, string>
        {
            { BuiltInCategory.OST_StructuralColumns, "IFCCOLUMN" }, { BuiltInCategory.OST_StructuralFraming, "IFCBEAM" },
            { BuiltInCategory.OST_Floors, "IFCSLAB" }, { BuiltInCategory.OST_Walls, "IFCWALL" }, { BuiltInCategory.OST_Grids, "IFCGRIDAXIS" },
        };

        // IFC export of the stand-in: one line for each physical element that the view shows (or of the model)
        public bool Export(string folder, string name, IFCExportOptions options)
        {
            if (!m_InTransaction)
                throw new Exceptions.InvalidOperationException("IFC export needs an open transaction.");
            var els = options != null && options.FilterViewId != ElementId.InvalidElementId
                ? new FilteredElementCollector(this, options.FilterViewId)
                : new FilteredElementCollector(this).WhereElementIsNotElementType();
            // The file written is not a real IFC model, only a header, one DATA line for each
            // column, beam, floor, wall or grid element, and ENDSEC. Revit writes the full IFC
            // schema with geometry.
            var lines = new List<string> { "ISO-10303-21;", "FILE_NAME('" + Title + "');", "DATA;" };
            foreach (Element e in els)
                if (s_IfcTypes.ContainsKey(e.m_Cat) && !(e is Family))
                    lines.Add("#" + e.Id + "= " + s_IfcTypes[e.m_Cat] + "('" + e.Name + "');");
            lines.Add("ENDSEC;");
            string file = Path.Combine(folder, name);
            if (Path.GetExtension(file) == "")
                file += ".ifc";
            File.WriteAllLines(file, lines);
            // Success is always reported here, while Revit's Export returns false when the export
            // fails.
            return true;
        }
    }
}
