/*
 * Holds an imported structural model in static lists of mutable structs, one list per kind of SAF
 * object, plus Map* lists that pair names with integer IDs, types or GUIDs. Each struct's Init
 * gives its strings, arrays and lists non-null empty values and its enums their undefined member;
 * a default struct that skips Init holds nulls instead. The Get* converters turn text into enum
 * members, most by lowercasing the text and matching whole phrases, and fall back to undefined (or
 * that enum's zero member) on empty, null or unknown input. The lookup helpers scan the lists
 * linearly by name or node and return a default such as 0, -1, an empty string or an empty array
 * on a miss, so they give useful results only after the lists they read are filled. GetHingeBit
 * and GetHingeStr turn a hinge type and six per-direction release states into an integer code or a
 * short text label.
 */
using System;
using System.Collections.Generic;
using System.Linq;


namespace ImportXLS
{
    /// <summary>
    /// Every member is static, so the lists act as one model shared by the whole process. Nothing
    /// in this class empties them, so a second import in the same process adds to the first unless
    /// the caller clears each list. The lookups at the end of the class read these lists directly
    /// and keep no index, so each lookup costs one pass over its list.
    /// </summary>
    public class SAFComponents
    {
        /// <summary>
        /// InfoProject and InfoModel are single struct values rather than list entries, so they are
        /// never null, but their string fields stay null until Init or Clear runs. Because they are
        /// fields and not properties, calling SAFComponents.InfoModel.Init() changes the stored
        /// value in place; calling Init on a local copy leaves the field unchanged.
        /// </summary>
        public static StructuralProject InfoProject;
        public static StructuralModel InfoModel;

        /// <summary>
        /// Each List* field keeps objects in the order they are appended. The elements are structs,
        /// so list[i] yields a copy: changing one field of a stored element takes reading it into a
        /// local, changing the local and assigning it back to list[i], and the compiler rejects
        /// list[i].Field = value.
        /// </summary>
        public static List<StructuralStorey> ListStructuralStorey = new List<StructuralStorey>();
        public static List<StructuralMaterial> ListStructuralMaterial = new List<StructuralMaterial>();
        /// <summary>
        /// ListMaterial holds MapMaterial records, not StructuralMaterial ones; GetMaterialByName,
        /// GetTypeMaterialByName and GetTypeMaterialByGUID search it, and GetSectionContour depends
        /// on it through GetMaterialByName, so it has to be filled before section contours are
        /// resolved.
        /// </summary>
        public static List<MapMaterial> ListMaterial = new List<MapMaterial>();
        public static List<StructuralCrossSection> ListStructuralCrossSection = new List<StructuralCrossSection>();
        /// <summary>
        /// GetSectionByName searches this list and, unlike most lookups here, keeps scanning after
        /// a hit, so when two entries share a NameSection the later one decides the returned ID,
        /// GUID and param.
        /// </summary>
        public static List<MapSection> ListSection = new List<MapSection>();
        /// <summary>
        /// GetCoordsByName reads node positions from this list by Name and stops at the first hit,
        /// so if two nodes share a name the earlier one is the one whose coordinates are returned.
        /// </summary>
        public static List<StructuralPointConnection> ListStructuralPointConnection = new List<StructuralPointConnection>();
        public static List<StructuralCurveEdge> ListStructuralCurveEdge = new List<StructuralCurveEdge>();
        /// <summary>
        /// GetNodesCurveMemberByName, GetBeginEndNodesCurveMemberByName and GetCurveMemberByNode
        /// scan this list; the last one reads Nodes.Length on every entry, so each stored member
        /// needs a non-null Nodes array, which Init provides as an empty array.
        /// </summary>
        public static List<StructuralCurveMember> ListStructuralCurveMember = new List<StructuralCurveMember>();
        /// <summary>
        /// GetSurfaceMemberByNode reads Nodes.Length on every entry of this list, so a surface
        /// member appended without Init (Nodes null) makes that lookup throw
        /// NullReferenceException.
        /// </summary>
        public static List<StructuralSurfaceMember> ListStructuralSurfaceMember = new List<StructuralSurfaceMember>();
        public static List<MapSurfaceMember> ListSurfaceMember = new List<MapSurfaceMember>();
        public static List<MapCurveMember> ListCurveMember = new List<MapCurveMember>();
        public static List<MapSlabs> ListSlabs = new List<MapSlabs>();
        public static List<StructuralSurfaceMemberOpening> ListStructuralSurfaceMemberOpening = new List<StructuralSurfaceMemberOpening>();
        public static List<StructuralSurfaceMemberRegion> ListStructuralSurfaceMemberRegion = new List<StructuralSurfaceMemberRegion>();
        public static List<StructuralCurveMemberVarying> ListStructuralCurveMemberVarying = new List<StructuralCurveMemberVarying>();
        /// <summary>
        /// GetSectionContour resolves a General cross-section's Profile against the Name of these
        /// definitions and uses the first definition with that name.
        /// </summary>
        public static List<StructuralCompositeShapeDef> ListCompositeShapeDef = new List<StructuralCompositeShapeDef>();
        public static List<StructuralProxyElement> ListProxyElement = new List<StructuralProxyElement>();
        public static List<StructuralLoadGroup> ListStructuralLoadGroup = new List<StructuralLoadGroup>();
        public static List<StructuralLoadCase> ListStructuralLoadCase = new List<StructuralLoadCase>();
        /// <summary>
        /// GetLoadCaseByName searches this list and returns -1 when no NameLoadCase matches, so a
        /// load case ID of 0 can still be told apart from a miss.
        /// </summary>
        public static List<MapLoadCase> ListLoadCase = new List<MapLoadCase>();
        public static List<StructuralLoadCombination> ListStructuralLoadCombination = new List<StructuralLoadCombination>();
        public static List<StructuralPointAction> ListStructuralPointAction = new List<StructuralPointAction>();
        public static List<StructuralCurveAction> ListStructuralCurveAction = new List<StructuralCurveAction>();
        public static List<StructuralSurfaceAction> ListStructuralSurfaceAction = new List<StructuralSurfaceAction>();
        public static List<StructuralPointActionFree> ListStructuralPointActionFree = new List<StructuralPointActionFree>();
        public static List<StructuralCurveActionFree> ListStructuralCurveActionFree = new List<StructuralCurveActionFree>();
        public static List<StructuralSurfaceActionFree> ListStructuralSurfaceActionFree = new List<StructuralSurfaceActionFree>();
        public static List<StructuralSurfaceActionDistribution> ListStructuralSurfaceActionDistribution = new List<StructuralSurfaceActionDistribution>();
        public static List<StructuralSurfaceActionThermal> ListStructuralSurfaceActionThermal = new List<StructuralSurfaceActionThermal>();
        public static List<StructuralCurveActionThermal> ListStructuralCurveActionThermal = new List<StructuralCurveActionThermal>();
        public static List<StructuralPointMoment> ListStructuralPointMoment = new List<StructuralPointMoment>();
        public static List<StructuralCurveMoment> ListStructuralCurveMoment = new List<StructuralCurveMoment>();
        public static List<StructuralPointSupport> ListStructuralPointSupport = new List<StructuralPointSupport>();
        public static List<StructuralSurfaceConnection> ListStructuralSurfaceConnection = new List<StructuralSurfaceConnection>();
        public static List<StructuralCurveConnection> ListStructuralCurveConnection = new List<StructuralCurveConnection>();
        public static List<StructuralEdgeConnection> ListStructuralEdgeConnection = new List<StructuralEdgeConnection>();
        public static List<StructuralRelConnectsStructuralMember> ListRelConnectsStructuralMember = new List<StructuralRelConnectsStructuralMember>();
        public static List<StructuralRelConnectsSurfaceEdge> ListRelConnectsSurfaceEdge = new List<StructuralRelConnectsSurfaceEdge>();
        public static List<StructuralRelConnectsRigidCross> ListRelConnectsRigidCross = new List<StructuralRelConnectsRigidCross>();
        public static List<StructuralRelConnectsRigidLink> ListRelConnectsRigidLink = new List<StructuralRelConnectsRigidLink>();
        public static List<StructuralRelConnectsRigidMember> ListRelConnectsRigidMember = new List<StructuralRelConnectsRigidMember>();

        /// <summary>
        /// A record made only of strings; a default value holds nulls, so Init or Clear must run
        /// before string methods are called on any field.
        /// </summary>
        public struct StructuralProject
        {
            public string Name;
            public string Description;
            public string ProjectNR;
            public string Created;
            public string LastUpdate;
            public string ProjectType;
            public string ProjectKind;
            public string BuildingType;
            public string Status;
            public string Location;
            public string Id;
            /// <summary>
            /// Clear and Init assign exactly the same values, so either one returns the record to
            /// eleven empty strings; choosing one over the other changes nothing in the result.
            /// </summary>
            public void Clear()
            {
                Name = "";
                Description = "";
                ProjectNR = "";
                Created = "";
                LastUpdate = "";
                ProjectType = "";
                ProjectKind = "";
                BuildingType = "";
                Status = "";
                Location = "";
                Id = "";
            }
            public void Init()
            {
                Name = "";
                Description = "";
                ProjectNR = "";
                Created = "";
                LastUpdate = "";
                ProjectType = "";
                ProjectKind = "";
                BuildingType = "";
                Status = "";
                Location = "";
                Id = "";
            }
        }

        /// <summary>
        /// The four Mod* fields have the enum types returned by GetModGlobalCoordinateSystem,
        /// GetModLCSOfXrossSection, GetModSystemOfUnits and GetModNationalCode, and each reads
        /// undefined until set; the rest are kept as plain text with no parsing.
        /// </summary>
        public struct StructuralModel
        {
            public string Name;
            public string Description;
            public string Discipline;
            public string LevelOfDetail;
            public string Status;
            public string Owner;
            public string RevisionNumber;
            public string Created;
            public string LastUpdate;
            public string SourceType;
            public string SourceApplication;
            public string SAFVersion;
            public string SourceCompany;
            public ModGlobalCoordinateSystem GlobalCoordinateSystem;
            public ModLCSOfXrossSection LCSOfXrossSection;
            public ModSystemOfUnits SystemOfUnits;
            public ModNationalCode NationalCode;
            public string IgnoredObjects;
            public string IgnoredGroups;
            public string Id;
            /// <summary>
            /// As with the project record, Clear and Init are the same reset: every string to empty
            /// and every Mod* enum back to undefined, so a model can be reused between imports by
            /// calling either.
            /// </summary>
            public void Clear()
            {
                Name = "";
                Description = "";
                Discipline = "";
                LevelOfDetail = "";
                Status = "";
                Owner = "";
                RevisionNumber = "";
                Created = "";
                LastUpdate = "";
                SourceType = "";
                SourceApplication = "";
                SAFVersion = "";
                SourceCompany = "";
                GlobalCoordinateSystem = ModGlobalCoordinateSystem.undefined;
                LCSOfXrossSection = ModLCSOfXrossSection.undefined;
                SystemOfUnits = ModSystemOfUnits.undefined;
                NationalCode = ModNationalCode.undefined;
                IgnoredObjects = "";
                IgnoredGroups = "";
                Id = "";
            }
            public void Init()
            {
                Name = "";
                Description = "";
                Discipline = "";
                LevelOfDetail = "";
                Status = "";
                Owner = "";
                RevisionNumber = "";
                Created = "";
                LastUpdate = "";
                SourceType = "";
                SourceApplication = "";
                SAFVersion = "";
                SourceCompany = "";
                GlobalCoordinateSystem = ModGlobalCoordinateSystem.undefined;
                LCSOfXrossSection = ModLCSOfXrossSection.undefined;
                SystemOfUnits = ModSystemOfUnits.undefined;
                NationalCode = ModNationalCode.undefined;
                IgnoredObjects = "";
                IgnoredGroups = "";
                Id = "";
            }
        }

        /// <summary>
        /// A named level with a height; unlike the other records its Init gives the numeric field a
        /// non-zero starting value.
        /// </summary>
        public struct StructuralStorey
        {
            public string NameStorey;
            public double HeightLevel;
            public string Id;

            public void Init()
            {
                NameStorey = "";
                // HeightLevel starts at 3.00 rather than 0, so a storey whose height is never
                // assigned keeps 3.00 and cannot be told apart from one whose height was given as
                // 3.00.
                HeightLevel = 3.00;
                Id = "";
            }
        }
        /// <summary>
        /// Type has the SMaterialType returned by GetSafTypeMaterial; GetTypeMaterial maps such a
        /// value on to a TM.TYPE_MAT member, where Other and undefined both end up as MAT_NONE.
        /// </summary>
        public struct StructuralMaterial
        {
            public string NameMaterial;
            public SMaterialType Type;
            public string Subtype;
            public string Quality;
            public double UnitMass;
            public double EModulus;
            public double GModulus;
            public double PoissonCoeff;
            public double ThermalExpansion;
            public string DesignProperties;
            public string Id;

            /// <summary>
            /// Every numeric property starts at 0.0, so after Init a zero modulus, density or
            /// Poisson value can mean either a real zero or a value that was never assigned.
            /// </summary>
            public void Init()
            {
                NameMaterial = "";
                Type = SMaterialType.undefined;
                Subtype = "";
                Quality = "";
                UnitMass = 0.0;
                EModulus = 0.0;
                GModulus = 0.0;
                PoissonCoeff = 0.0;
                ThermalExpansion = 0.0;
                DesignProperties = "";
                Id = "";
            }
        }

        /// <summary>
        /// NameMaterial is the key GetSectionContour passes to GetMaterialByName, so it must equal
        /// a MapMaterial.NameMaterial exactly, including case, for the material GUID to be found;
        /// CrossSectionType, FormCode and IDDescriptionProfile have the types returned by
        /// GetTypeCrossSection, GetSCrossSectionFormCode and GetSIDDescriptionProfile.
        /// </summary>
        public struct StructuralCrossSection
        {
            public string NameSection;
            public string NameMaterial;
            public SCrossSectionType CrossSectionType;
            public string Shape;
            /// <summary>
            /// GetParamSectionByName hands out this list object itself, not a copy, so any change
            /// made through the returned list is visible in the stored section as well, and every
            /// copy of this struct shares the same list.
            /// </summary>
            public List<double> Parameters;
            /// <summary>
            /// GetSectionContour compares this text with StructuralCompositeShapeDef.Name, only for
            /// sections whose CrossSectionType is General; an empty Profile skips that search and
            /// the section then yields no contour.
            /// </summary>
            public string Profile;
            public SCrossSectionFormCode FormCode;
            public SIDDescriptionProfile IDDescriptionProfile;
            public double A;
            public double Iy;
            public double Iz;
            public double It;
            public double Iw;
            public double Wply;
            public double Wplz;
            public string Id;

            public void Init()
            {
                NameSection = "";
                NameMaterial = "";
                CrossSectionType = SCrossSectionType.undefined;
                Shape = "";
                Parameters = new List<double>();
                Profile = "";
                FormCode = SCrossSectionFormCode.undefined;
                // The description enum's zero member is not_specified rather than undefined, so
                // Init sets that member; GetSIDDescriptionProfile returns it for empty, null or
                // out-of-range input as well.
                IDDescriptionProfile = SIDDescriptionProfile.not_specified;
                A = 0.0;
                Iy = 0.0;
                Iz = 0.0;
                It = 0.0;
                Iw = 0.0;
                Wply = 0.0;
                Wplz = 0.0;
                Id = "";
            }
        }

        /// <summary>
        /// A named point; its Coordinate is the array GetCoordsByName copies from.
        /// </summary>
        public struct StructuralPointConnection
        {
            public string Name;
            /// <summary>
            /// GetCoordsByName reads indexes 0, 1 and 2 of this array, so it needs at least three
            /// entries; Init gives exactly three zeros, and a point stored without Init has a null
            /// array that makes the lookup throw.
            /// </summary>
            public double[] Coordinate;
            public string Id;
            public void Init()
            {
                Name = "";
                Coordinate = new double[3];
                Id = "";
            }
        }

        public struct StructuralCurveEdge
        {
            public string Name;
            public string Name2DMember;
            public string[] Nodes;
            /// <summary>
            /// Segments and CntPointsForSegment have the types of GetArraySegment's result and of
            /// the count list it appends to; filled that way they grow together, so entry i of one
            /// pairs with entry i of the other.
            /// </summary>
            public List<SGeometryType> Segments;
            public List<int> CntPointsForSegment;
            public string ParentID;
            public string Id;
            public void Init()
            {
                Name = "";
                Name2DMember = "";
                Nodes = new string[0];
                Segments = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                ParentID = "";
                Id = "";
            }
        }

        /// <summary>
        /// A beam-like member; its node arrays and end nodes are what the curve-member lookups
        /// later in the class read.
        /// </summary>
        public struct StructuralCurveMember
        {
            public string Name;
            public int Type;
            public string CrossSection;
            public string ArbitraryDefinition;
            /// <summary>
            /// Nodes is returned by GetNodesCurveMemberByName and scanned by GetCurveMemberByNode,
            /// while BeginNode and EndNode are read separately by
            /// GetBeginEndNodesCurveMemberByName; nothing in this class keeps the two end fields in
            /// step with the first and last entries of Nodes.
            /// </summary>
            public string[] Nodes;
            /// <summary>
            /// Same pairing as on the curve edge: Segments holds one geometry kind per segment and
            /// CntPointsForSegment the point count for the same index.
            /// </summary>
            public List<SGeometryType> Segments;
            public List<int> CntPointsForSegment;
            public string BeginNode;
            public string EndNode;
            public string[] InternalNodes;
            public List<string> InternalNodesAll;
            public double Length;
            public SGeometryType GeometricalShape;
            public SMemberLCS LCS;
            public double LCSRotation;
            /// <summary>
            /// Coordinate is a fixed array of three values after Init; replacing it with a shorter
            /// array changes what any code indexing 0 to 2 can read.
            /// </summary>
            public double[] Coordinate;
            public SSystemLine SystemLine;
            public double StructuralYEccentricityofBegNode;
            public double StructuralZEccentricityofBegNode;
            public double StructuralYEccentricityofEndNode;
            public double StructuralZEccentricityofEndNode;
            public double AnalysisYEccentricityofBegNode;
            public double AnalysisZEccentricityofBegNode;
            public double AnalysisYEccentricityofEndNode;
            public double AnalysisZEccentricityofEndNode;
            public string Layer;
            public SBehaviour BehaviourInAnalysis;
            public long Color;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            /// <summary>
            /// After Init every string is empty, every array and list is empty rather than null,
            /// every enum is undefined and every number is 0; Coordinate is the one array created
            /// with a fixed length of three.
            /// </summary>
            public void Init()
            {
                Name = "";
                Type = 0;
                CrossSection = "";
                ArbitraryDefinition = "";
                Nodes = new string[0];
                Segments = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                BeginNode = "";
                EndNode = "";
                InternalNodes = new string[0];
                InternalNodesAll = new List<string>();
                Length = 0.0;
                GeometricalShape = SAFComponents.SGeometryType.undefined;
                LCS = SMemberLCS.undefined;
                LCSRotation = 0.0;
                Coordinate = new double[3];
                SystemLine = SSystemLine.undefined;
                StructuralYEccentricityofBegNode = 0.0;
                StructuralZEccentricityofBegNode = 0.0;
                StructuralYEccentricityofEndNode = 0.0;
                StructuralZEccentricityofEndNode = 0.0;
                AnalysisYEccentricityofBegNode = 0.0;
                AnalysisZEccentricityofBegNode = 0.0;
                AnalysisYEccentricityofEndNode = 0.0;
                AnalysisZEccentricityofEndNode = 0.0;
                Layer = "";
                BehaviourInAnalysis = SBehaviour.undefined;
                Color = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// A plate or wall member; its Nodes are scanned by GetSurfaceMemberByNode and its Type is
        /// an int whose values the SElementType constants name.
        /// </summary>
        public struct StructuralSurfaceMember
        {
            public string Name;
            /// <summary>
            /// Type is an int rather than an enum; Init sets 0, which equals SElementType.SL_C, the
            /// value the constant's own comment describes as not yet decided between slab and wall.
            /// </summary>
            public int Type;
            public string NameMaterial;
            public SThicknessType ThicknessType;
            public List<string> ThicknessNode;
            public List<double> ThicknessVal;
            public SPlaneAt SystemPlaneAt;
            /// <summary>
            /// GetSurfaceMemberByNode compares each entry with the node name using ==, so a node
            /// listed here with different case or spacing does not link this member to that node.
            /// </summary>
            public string[] Nodes;
            public string[] InternalNodes;
            public List<string> InternalNodesAll;
            /// <summary>
            /// Edges plays the role Segments plays on the curve member: one geometry kind per edge,
            /// paired by index with CntPointsForSegment.
            /// </summary>
            public List<SGeometryType> Edges;
            public List<int> CntPointsForSegment;
            public double Area;
            public string Layer;
            public SMemberLCS LCSType;
            public double[] Coordinate;
            public double LCSRotation;
            public double StructuralZEccentricity;
            public double AnalysisZEccentricity;
            public SShape Shape;
            public SSurfBehaviour BehaviorInAnalysis;
            public long Color;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            /// <summary>
            /// Init resets SystemPlaneAt, LCSType, Shape and BehaviorInAnalysis to undefined, the
            /// values GetSystemPlaneAt, GetSMemberLCS, GetTypeShape and GetSurfBehaviour also
            /// return for empty or unknown text.
            /// </summary>
            public void Init()
            {
                Name = "";
                Type = 0;
                NameMaterial = "";
                ThicknessType = SThicknessType.undefined;
                ThicknessNode = new List<string>();
                ThicknessVal = new List<double>();
                SystemPlaneAt = SPlaneAt.undefined;
                Nodes = new string[0];
                InternalNodes = new string[0];
                InternalNodesAll = new List<string>();
                Edges = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                Area = 0.0;
                Layer = "";
                LCSType = SMemberLCS.undefined;
                Coordinate = new double[3];
                LCSRotation = 0.0;
                StructuralZEccentricity = 0.0;
                AnalysisZEccentricity = 0.0;
                Shape = SShape.undefined;
                BehaviorInAnalysis = SSurfBehaviour.undefined;
                Color = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// An opening in a surface member, with its own node list and edge kinds; Name2DMember
        /// holds the owning member's name as text, not an index.
        /// </summary>
        public struct StructuralSurfaceMemberOpening
        {
            public string Name;
            public string Name2DMember;
            public string[] Nodes;
            public List<SGeometryType> Edges;
            public List<int> CntPointsForSegment;
            public double Area;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Name2DMember = "";
                Nodes = new string[0];
                Edges = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                Area = 0.0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// A sub-area of a surface member with its own material name and thickness.
        /// </summary>
        public struct StructuralSurfaceMemberRegion
        {
            public string Name;
            public string NameMaterial;
            public double Thickness;
            /// <summary>
            /// SystemPlaneAt here has the type SSystemLine, not SPlaneAt as on
            /// StructuralSurfaceMember, so its value has the members GetSSystemLine returns, such
            /// as Top_left, rather than only Bottom, Centre and Top.
            /// </summary>
            public SSystemLine SystemPlaneAt;
            public string Name2DMember;
            public string[] Nodes;
            public List<SGeometryType> Edges;
            public List<int> CntPointsForSegment;
            public double EccentricityEZ;
            public double Area;
            public string ParentID;
            public string Id;
            public void Init()
            {
                Name = "";
                NameMaterial = "";
                Thickness = 0.0;
                SystemPlaneAt = SSystemLine.undefined;
                Name2DMember = "";
                Nodes = new string[0];
                Edges = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                EccentricityEZ = 0.0;
                Area = 0.0;
                ParentID = "";
                Id = "";
            }
        }

        /// <summary>
        /// Every field except the name and Id is a list of arrays or of lists; Init creates only
        /// the outer lists, so each inner array or list has to be created before it is added.
        /// </summary>
        public struct StructuralCurveMemberVarying
        {
            public string Name;
            public List<string[]> CrossSection;
            public List<List<double>> Span;
            public List<List<SSystemLine>> Alignment;
            public string Id;
            public void Init()
            {
                Name = "";
                CrossSection = new List<string[]>();
                Span = new List<List<double>>();
                Alignment = new List<List<SSystemLine>>();
                Id = "";
            }
        }

        /// <summary>
        /// A polygon-based shape that a General cross-section refers to by name through its
        /// Profile.
        /// </summary>
        public struct StructuralCompositeShapeDef
        {
            public string Name;
            public List<string[]> NameMaterial;
            /// <summary>
            /// GetSectionContour reads each inner list as one point: two values are taken as x and
            /// y and get a 0 appended, any other count is copied as it stands.
            /// </summary>
            public List<List<double>> PolygonContour;
            public string Id;
            public void Init()
            {
                Name = "";
                NameMaterial = new List<string[]>();
                PolygonContour = new List<List<double>>();
                Id = "";
            }
        }

        /// <summary>
        /// Color is kept as text here, whereas the curve and surface members hold it as a long, so
        /// the two cannot be compared without converting one of them.
        /// </summary>
        public struct StructuralProxyElement
        {
            public string Name;
            public string NameMaterial;
            public string Color;
            public string Layer;
            public string Id;
            public void Init()
            {
                Name = "";
                NameMaterial = "";
                Color = "";
                Layer = "";
                Id = "";
            }
        }

        /// <summary>
        /// LoadGroupType and Relation have the enum types returned by GetLoadGroupType and
        /// GetLoadGroupRelationType; LoadType stays as plain text and is not parsed by any
        /// converter in this class.
        /// </summary>
        public struct StructuralLoadGroup
        {
            public string NameLoadGroup;
            public SLoadGroupType LoadGroupType;
            public SLoadGroupRelationType Relation;
            public string LoadType;
            public string Id;
            public void Init()
            {
                NameLoadGroup = "";
                LoadGroupType = SLoadGroupType.undefined;
                Relation = SLoadGroupRelationType.undefined;
                LoadType = "";
                Id = "";
            }
        }

        /// <summary>
        /// ActionType, LoadType and Duration have the enum types returned by GetLoadCaseActionType,
        /// GetLoadCaseLoadType and GetLoadCaseDuration; NameLoadGroup is stored as text and is not
        /// checked against the load groups here.
        /// </summary>
        public struct StructuralLoadCase
        {
            public string NameLoadCase;
            public string Description;
            public SLoadCaseActionType ActionType;
            public string NameLoadGroup;
            public SLoadCaseLoadType LoadType;
            public SLoadCaseDuration Duration;
            public string Id;
            public void Init()
            {
                NameLoadCase = "";
                Description = "";
                ActionType = SLoadCaseActionType.undefined;
                NameLoadGroup = "";
                LoadType = SLoadCaseLoadType.undefined;
                Duration = SLoadCaseDuration.undefined;
                Id = "";
            }
        }

        /// <summary>
        /// LoadFactor, Multiplier and LoadCaseName are three separate lists created empty by Init;
        /// nothing here ties their lengths together, so code that reads them by a shared index has
        /// to check each one's Count.
        /// </summary>
        public struct StructuralLoadCombination
        {
            public string NameLoadCombination;
            public string Description;
            public SLoadCombinationCategory Category;
            public SLoadCombinationNationalStandard NationalStandard;
            public List<double> LoadFactor;
            public List<double> Multiplier;
            public List<string> LoadCaseName;
            public string Id;
            public void Init()
            {
                NameLoadCombination = "";
                Description = "";
                // The category enum has no undefined member; Not_defined is its zero value and
                // also what GetLoadCombinationCategory returns for empty or unknown text, so Init
                // and a failed parse give the same result.
                Category = SLoadCombinationCategory.Not_defined;
                NationalStandard = SLoadCombinationNationalStandard.undefined;
                LoadFactor = new List<double>();
                Multiplier = new List<double>();
                LoadCaseName = new List<string>();
                Id = "";
            }
        }

        #region Actions

        /// <summary>
        /// A force at a node or on a member; Direction, ForceAction, CoordinateSystem, Origin and
        /// CoordinateDefinition have the enum types returned by GetLoadDirection,
        /// GetLoadPointForceAction, GetLoadCoordinateSystem, GetLoadOrigin and
        /// GetLoadCoordinateDefinition.
        /// </summary>
        public struct StructuralPointAction
        {
            public string NamePointAction;
            public string Type;
            public SLoadDirection Direction;
            public SLoadForceAction ForceAction;
            public string ReferenceNode;
            public string ReferenceMember;
            public double Value;
            /// <summary>
            /// Init allocates Vector as three zeros, so an unset vector and a real zero vector look
            /// alike; isVector starts false and is the separate field that records which case
            /// holds.
            /// </summary>
            public double[] Vector;
            public bool isVector;
            public string LoadCase;
            public SLoadCoordinateSystem CoordinateSystem;
            public SLoadOrigin Origin;
            public SLoadCoordinateDefinition CoordinateDefinition;
            public double PositionX;
            public int Repeat;
            public double DeltaX;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                NamePointAction = "";
                Type = "";
                Direction = SAFComponents.SLoadDirection.undefined;
                ForceAction = SAFComponents.SLoadForceAction.undefined;
                ReferenceNode = "";
                ReferenceMember = "";
                Value = 0.0;
                Vector = new double[3];
                isVector = false;
                LoadCase = "";
                CoordinateSystem = SAFComponents.SLoadCoordinateSystem.undefined;
                PositionX = 0.0;
                Repeat = 0;
                DeltaX = 0.0;
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// A line load on a member, rib, edge or internal edge; it carries two values and two
        /// vectors, each vector with its own flag, and both vectors start as three zeros.
        /// </summary>
        public struct StructuralCurveAction
        {
            public string Name;
            public string Type;
            public SLoadForceAction ForceAction;
            public SCurveActionDistribution Distribution;
            public SLoadDirection Direction;
            public double Value1;
            public double Value2;
            public double[] Vector1;
            public bool isVector1;
            public double[] Vector2;
            public bool isVector2;
            public string Member;
            public string MemberRib;
            public string Member2D;
            public int Edge;
            public string InternalEdge;
            public string LoadCase;
            public SLoadCoordinateSystem CoordinateSystem;
            public SCurveActionLocation Location;
            public SLoadCoordinateDefinition CoordinateDefinition;
            public SLoadOrigin Origin;
            public SCurveActionExtent Extent;
            public double StartPoint;
            public double EndPoint;
            public double EccentricityEY;
            public double EccentricityEZ;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            /// <summary>
            /// Init leaves Edge at 0 and every string empty, so after Init a record refers to no
            /// member until one of Member, MemberRib, Member2D or InternalEdge is filled.
            /// </summary>
            public void Init()
            {
                Name = "";
                Type = "";
                ForceAction = SLoadForceAction.undefined;
                Distribution = SCurveActionDistribution.undefined;
                Direction = SLoadDirection.undefined;
                Value1 = 0.0;
                Value2 = 0.0;
                Vector1 = new double[3];
                isVector1 = false;
                Vector2 = new double[3];
                isVector2 = false;
                Member = "";
                MemberRib = "";
                Member2D = "";
                Edge = 0;
                InternalEdge = "";
                LoadCase = "";
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Location = SCurveActionLocation.undefined;
                CoordinateDefinition = SLoadCoordinateDefinition.undefined;
                Origin = SLoadOrigin.undefined;
                Extent = SCurveActionExtent.undefined;
                StartPoint = 0.0;
                EndPoint = 0.0;
                EccentricityEY = 0.0;
                EccentricityEZ = 0.0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Value is a list here, not a single number as on the point and curve actions, so a reader
        /// has to check its Count before taking an entry.
        /// </summary>
        public struct StructuralSurfaceAction
        {
            public string Name;
            public SLoadDirection Direction;
            public string Type;
            public List<double> Value;
            public string Member2D;
            public string Member2DRegion;
            public string LoadCase;
            public SLoadCoordinateSystem CoordinateSystem;
            public SCurveActionLocation Location;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Direction = SLoadDirection.undefined;
                Type = "";
                Value = new List<double>();
                Member2D = "";
                Member2DRegion = "";
                LoadCase = "";
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Location = SCurveActionLocation.undefined;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// CoordinateSystem is plain text in this record, whereas most other actions hold it as
        /// SLoadCoordinateSystem, so GetLoadCoordinateSystem's result cannot be stored here without
        /// turning it back into text.
        /// </summary>
        public struct StructuralPointActionFree
        {
            public string Name;
            public string Type;
            public SLoadDirection Direction;
            public double Value;
            public double[] Vector;
            public bool isVector;
            public string LoadCase;
            public double[] Coordinate;
            public string CoordinateSystem;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = "";
                Direction = SLoadDirection.undefined;
                Value = 0.0;
                Vector = new double[3];
                isVector = false;
                LoadCase = "";
                Coordinate = new double[3];
                CoordinateSystem = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// CoordinateX, CoordinateY and CoordinateZ are three separate lists created empty by Init;
        /// nothing in this struct keeps their lengths equal, so code that reads point i has to
        /// check all three counts.
        /// </summary>
        public struct StructuralCurveActionFree
        {
            public string Name;
            public string Type;
            public SCurveActionDistribution Distribution;
            public SLoadDirection Direction;
            public double Value1;
            public double Value2;
            public double[] Vector1;
            public bool isVector1;
            public double[] Vector2;
            public bool isVector2;
            public string LoadCase;
            public List<double> CoordinateX;
            public List<double> CoordinateY;
            public List<double> CoordinateZ;
            public List<SGeometryType> Segments;
            public List<int> CntPointsForSegment;
            public SLoadCoordinateSystem CoordinateSystem;
            public SCurveActionLocation Location;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = "";
                Distribution = SCurveActionDistribution.undefined;
                Direction = SLoadDirection.undefined;
                Value1 = 0.0;
                Value2 = 0.0;
                Vector1 = new double[3];
                isVector1 = false;
                Vector2 = new double[3];
                isVector2 = false;
                LoadCase = "";
                CoordinateX = new List<double>();
                CoordinateY = new List<double>();
                CoordinateZ = new List<double>();
                Segments = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Location = SCurveActionLocation.undefined;
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Value and ValueNodes are independent lists, and the three coordinate lists are
        /// independent of each other, so index-based reading has to check each list's Count; q is
        /// kept as plain text.
        /// </summary>
        public struct StructuralSurfaceActionFree
        {
            public string Name;
            public SLoadDirection Direction;
            public string Type;
            public SCurveActionDistribution Distribution;
            public string q;
            public List<double> Value;
            public List<string> ValueNodes;
            public string LoadCase;
            public List<double> CoordinateX;
            public List<double> CoordinateY;
            public List<double> CoordinateZ;
            public List<SGeometryType> Edges;
            public List<int> CntPointsForSegment;
            public SLoadCoordinateSystem CoordinateSystem;
            public SCurveActionLocation Location;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Direction = SLoadDirection.undefined;
                Type = "";
                Distribution = SCurveActionDistribution.undefined;
                q = "";
                Value = new List<double>();
                ValueNodes = new List<string>();
                LoadCase = "";
                CoordinateX = new List<double>();
                CoordinateY = new List<double>();
                CoordinateZ = new List<double>();
                Edges = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Location = SCurveActionLocation.undefined;
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Type and DistributionTo have the enum types returned by
        /// GetSSurfaceActionDistributionType and GetSSurfaceDistributionTo; LoadAppliedTo and Nodes
        /// are fixed arrays, so adding a name means creating a longer array.
        /// </summary>
        public struct StructuralSurfaceActionDistribution
        {
            public string Name;
            public SSurfaceActionDistributionType Type;
            public string[] Nodes;
            public List<SGeometryType> Edges;
            public List<int> CntPointsForSegment;
            public string Layer;
            public SMemberLCS LCSType;
            public double[] Coordinate;
            public double LCSRotation;
            public SSurfaceDistributionTo DistributionTo;
            public string[] LoadAppliedTo;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = SSurfaceActionDistributionType.undefined;
                Nodes = new string[0];
                Edges = new List<SGeometryType>();
                CntPointsForSegment = new List<int>();
                Layer = "";
                LCSType = SMemberLCS.undefined;
                Coordinate = new double[3];
                LCSRotation = 0.0;
                DistributionTo = SSurfaceDistributionTo.undefined;
                LoadAppliedTo = new string[0];
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Variation has the type returned by GetSurfaceActionThermalVariation, the same enum the
        /// curve thermal record uses; the two temperatures start at 0.0.
        /// </summary>
        public struct StructuralSurfaceActionThermal
        {
            public string Name;
            public SSurfaceActionThermalVariation Variation;
            public double TempT;
            public double TempB;
            public string Member2D;
            public string Member2DRegion;
            public string LoadCase;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Variation = SSurfaceActionThermalVariation.undefined;
                TempT = 0.0;
                TempB = 0.0;
                Member2D = "";
                Member2DRegion = "";
                LoadCase = "";
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Carries deltaT and four separate temperature fields, all 0.0 after Init, so a reader
        /// cannot tell from the values alone which of them were supplied.
        /// </summary>
        public struct StructuralCurveActionThermal
        {
            public string Name;
            public SLoadForceAction ForceAction;
            public SSurfaceActionThermalVariation Variation;
            public double deltaT;
            public double TempL;
            public double TempR;
            public double TempT;
            public double TempB;
            public string Member;
            public string MemberRib;
            public string LoadCase;
            public SLoadCoordinateDefinition CoordinateDefinition;
            public SLoadOrigin Origin;
            public double StartPoint;
            public double EndPoint;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                ForceAction = SLoadForceAction.undefined;
                Variation = SSurfaceActionThermalVariation.undefined;
                deltaT = 0.0;
                TempL = 0.0;
                TempR = 0.0;
                TempT = 0.0;
                TempB = 0.0;
                Member = "";
                MemberRib = "";
                LoadCase = "";
                CoordinateDefinition = SLoadCoordinateDefinition.undefined;
                Origin = SLoadOrigin.undefined;
                StartPoint = 0.0;
                EndPoint = 0.0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        #endregion

        #region Moments

        /// <summary>
        /// Direction is an SPointMomentDirection (Mx, My, Mz, Vector) rather than the
        /// SLoadDirection the point force uses, so it is parsed with GetPointMomentDirection
        /// instead of GetLoadDirection.
        /// </summary>
        public struct StructuralPointMoment
        {
            public string Name;
            public string Type;
            public SPointMomentDirection Direction;
            public SLoadForceAction ForceAction;
            public string ReferenceNode;
            public string ReferenceMember;
            public double Value;
            public bool isVector;
            public double[] Vector;
            public string LoadCase;
            public SLoadCoordinateSystem CoordinateSystem;
            public SLoadOrigin Origin;
            public SLoadCoordinateDefinition CoordinateDefinition;
            public double PositionX;
            public int Repeat;
            public double DeltaX;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = "";
                Direction = SAFComponents.SPointMomentDirection.undefined;
                ForceAction = SAFComponents.SLoadForceAction.undefined;
                ReferenceNode = "";
                ReferenceMember = "";
                Value = 0.0;
                LoadCase = "";
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Origin = SLoadOrigin.undefined;
                CoordinateDefinition = SLoadCoordinateDefinition.undefined;
                PositionX = 0.0;
                Repeat = 0;
                DeltaX = 0.0;
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Uses the moment direction enum like the point moment and the curve-action distribution,
        /// location and extent enums like StructuralCurveAction.
        /// </summary>
        public struct StructuralCurveMoment
        {
            public string Name;
            public string Type;
            public SLoadForceAction ForceAction;
            public SCurveActionDistribution Distribution;
            public SPointMomentDirection Direction;
            public double Value1;
            public double Value2;
            public bool isVector;
            public double[] Vector1;
            public double[] Vector2;
            public string Member;
            public string MemberRib;
            public string Member2D;
            public int Edge;
            public string InternalEdge;
            public string LoadCase;
            public SLoadCoordinateSystem CoordinateSystem;
            public SCurveActionLocation Location;
            public SLoadCoordinateDefinition CoordinateDefinition;
            public SLoadOrigin Origin;
            public SCurveActionExtent Extent;
            public double StartPoint;
            public double EndPoint;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = "";
                ForceAction = SLoadForceAction.undefined;
                Distribution = SCurveActionDistribution.undefined;
                Direction = SPointMomentDirection.undefined;
                Value1 = 0.0;
                Value2 = 0.0;
                Member = "";
                MemberRib = "";
                Member2D = "";
                Edge = 0;
                InternalEdge = "";
                LoadCase = "";
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Location = SCurveActionLocation.undefined;
                CoordinateDefinition = SLoadCoordinateDefinition.undefined;
                Origin = SLoadOrigin.undefined;
                Extent = SCurveActionExtent.undefined;
                StartPoint = 0.0;
                EndPoint = 0.0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        #endregion

        #region Connections

        /// <summary>
        /// Type and the six STypePointSupport fields are, in the order ux, uy, uz, fix, fiy, fiz,
        /// the inputs GetHingeBit and GetHingeStr take, and only a Rigid value changes those
        /// helpers' Custom result.
        /// </summary>
        public struct StructuralPointSupport
        {
            public string Name;
            public SHingesType Type;
            public string Node;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double StiffnessY;
            public double StiffnessZ;
            public double StiffnessFix;
            public double StiffnessFiy;
            public double StiffnessFiz;
            public string Id;
            public List<string> ListParam;
            /// <summary>
            /// Init sets every release to undefined, which the hinge helpers treat as not rigid,
            /// and every stiffness to 0.
            /// </summary>
            public void Init()
            {
                Name = "";
                Type = SHingesType.undefined;
                Node = "";
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0;
                StiffnessY = 0;
                StiffnessZ = 0;
                StiffnessFix = 0;
                StiffnessFiy = 0;
                StiffnessFiz = 0;
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// C1zSpring is kept as text next to the numeric C1z, and Subsoil names a soil by text;
        /// neither is parsed by any converter in this class.
        /// </summary>
        public struct StructuralSurfaceConnection
        {
            public string Name;
            public string Name2DMember;
            public string Name2DMemberRegion;
            public string Subsoil;
            public string Description;
            public double C1x;
            public double C1y;
            public double C1z;
            public string C1zSpring;
            public double C2x;
            public double C2y;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Name2DMember = "";
                Name2DMemberRegion = "";
                Subsoil = "";
                Description = "";
                C1x = 0.0;
                C1y = 0.0;
                C1z = 0.0;
                C1zSpring = "";
                C2x = 0.0;
                C2y = 0.0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Besides the six releases and stiffnesses it carries a coordinate system and an origin
        /// typed with the load enums SLoadCoordinateSystem and SLoadOrigin, plus start and end
        /// points that Init sets to 0.
        /// </summary>
        public struct StructuralCurveConnection
        {
            public string Name;
            public SHingesType Type;
            public string Member;
            public string MemberRib;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double StiffnessY;
            public double StiffnessZ;
            public double StiffnessFix;
            public double StiffnessFiy;
            public double StiffnessFiz;
            public SLoadCoordinateSystem CoordinateSystem;
            public SLoadOrigin Origin;
            public double StartPoint;
            public double EndPoint;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = SHingesType.undefined;
                Member = "";
                MemberRib = "";
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0;
                StiffnessY = 0;
                StiffnessZ = 0;
                StiffnessFix = 0;
                StiffnessFiy = 0;
                StiffnessFiz = 0;
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Origin = SLoadOrigin.undefined;
                StartPoint = 0;
                EndPoint = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// BoundaryCondition has the type SLoadForceAction, the same enum a load's ForceAction
        /// uses, so its values are the On_* and In_node members returned by
        /// GetLoadPointForceAction.
        /// </summary>
        public struct StructuralEdgeConnection
        {
            public string Name;
            public SHingesType Type;
            public SLoadForceAction BoundaryCondition;
            public string Name2DMember;
            public string Name2DMemberRegion;
            public string Name2DMemberOpening;
            public int Edge;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double StiffnessY;
            public double StiffnessZ;
            public double StiffnessFix;
            public double StiffnessFiy;
            public double StiffnessFiz;
            public SLoadCoordinateSystem CoordinateSystem;
            public SLoadOrigin Origin;
            public double StartPoint;
            public double EndPoint;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Type = SHingesType.undefined;
                BoundaryCondition = SLoadForceAction.undefined;
                Name2DMember = "";
                Name2DMemberRegion = "";
                Name2DMemberOpening = "";
                Edge = 0;
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0;
                StiffnessY = 0;
                StiffnessZ = 0;
                StiffnessFix = 0;
                StiffnessFiy = 0;
                StiffnessFiz = 0;
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Origin = SLoadOrigin.undefined;
                StartPoint = 0;
                EndPoint = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        #endregion

        #region Relations

        /// <summary>
        /// Position is an STypePosition, where None and undefined are distinct: "none" parses to
        /// None, while empty or unknown text parses to undefined.
        /// </summary>
        public struct StructuralRelConnectsStructuralMember
        {
            public string Name;
            public string NameMember;
            public STypePosition Position;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double StiffnessY;
            public double StiffnessZ;
            public double StiffnessFix;
            public double StiffnessFiy;
            public double StiffnessFiz;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                NameMember = "";
                Position = STypePosition.undefined;
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0;
                StiffnessY = 0;
                StiffnessZ = 0;
                StiffnessFix = 0;
                StiffnessFiy = 0;
                StiffnessFiz = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// Edge is an int index left at 0 by Init, so a record that is never given an edge refers
        /// to edge 0 rather than to none.
        /// </summary>
        public struct StructuralRelConnectsSurfaceEdge
        {
            public string Name;
            public string Name2DMember;
            public int Edge;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double StiffnessY;
            public double StiffnessZ;
            public double StiffnessFix;
            public double StiffnessFiy;
            public double StiffnessFiz;
            public SLoadCoordinateSystem CoordinateSystem;
            public SLoadOrigin Origin;
            public double StartPoint;
            public double EndPoint;
            public string ParentID;
            public string Id;
            public List<string> ListParam;
            public void Init()
            {
                Name = "";
                Name2DMember = "";
                Edge = 0;
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0;
                StiffnessY = 0;
                StiffnessZ = 0;
                StiffnessFix = 0;
                StiffnessFiy = 0;
                StiffnessFiz = 0;
                CoordinateSystem = SLoadCoordinateSystem.undefined;
                Origin = SLoadOrigin.undefined;
                StartPoint = 0;
                EndPoint = 0;
                ParentID = "";
                Id = "";
                ListParam = new List<string>();
            }
        }

        /// <summary>
        /// The six release fields are named u1, u2, u, fi1, fi2, fi rather than ux to fiz, so
        /// passing them to GetHingeBit or GetHingeStr means choosing explicitly which one goes into
        /// which parameter.
        /// </summary>
        public struct StructuralRelConnectsRigidCross
        {
            public string Name;
            public string[] Name1DMembers;
            public SHingesType Type;
            public STypePointSupport u1;
            public STypePointSupport u2;
            public STypePointSupport u;
            public STypePointSupport fi1;
            public STypePointSupport fi2;
            public STypePointSupport fi;
            public double StiffnessU1;
            public double ResitanceU1;
            public double StiffnessU2;
            public double ResitanceU2;
            public double StiffnessU;
            public double ResitanceU;
            public double StiffnessFi1;
            public double ResistanceFi1;
            public double StiffnessFi2;
            public double ResistanceFi2;
            public double StiffnessFi;
            public double ResistanceFi;
            public string ParentID;
            public string Id;
            public void Init()
            {
                Name = "";
                Name1DMembers = new string[0];
                Type = SHingesType.undefined;
                u1 = STypePointSupport.undefined;
                u2 = STypePointSupport.undefined;
                u = STypePointSupport.undefined;
                fi1 = STypePointSupport.undefined;
                fi2 = STypePointSupport.undefined;
                fi = STypePointSupport.undefined;
                StiffnessU1 = 0.0;
                ResitanceU1 = 0.0;
                StiffnessU2 = 0.0;
                ResitanceU2 = 0.0;
                StiffnessU = 0.0;
                ResitanceU = 0.0;
                StiffnessFi1 = 0.0;
                ResistanceFi1 = 0.0;
                StiffnessFi2 = 0.0;
                ResistanceFi2 = 0.0;
                StiffnessFi = 0.0;
                ResistanceFi = 0.0;
                ParentID = "";
                Id = "";
            }
        }

        /// <summary>
        /// Nodes is a fixed array and HingePosition an STypePosition; each of the six directions
        /// has both a stiffness and a resistance, all 0.0 after Init.
        /// </summary>
        public struct StructuralRelConnectsRigidLink
        {
            public string Name;
            public string[] Nodes;
            public STypePosition HingePosition;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double ResistanceX;
            public double StiffnessY;
            public double ResistanceY;
            public double StiffnessZ;
            public double ResistanceZ;
            public double StiffnessFix;
            public double ResistanceFix;
            public double StiffnessFiy;
            public double ResistanceFiy;
            public double StiffnessFiz;
            public double ResistanceFiz;
            public string Id;
            public void Init()
            {
                Name = "";
                Nodes = new string[0];
                HingePosition = STypePosition.undefined;
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0.0;
                ResistanceX = 0.0;
                StiffnessY = 0.0;
                ResistanceY = 0.0;
                StiffnessZ = 0.0;
                ResistanceZ = 0.0;
                StiffnessFix = 0.0;
                ResistanceFix = 0.0;
                StiffnessFiy = 0.0;
                ResistanceFiy = 0.0;
                StiffnessFiz = 0.0;
                ResistanceFiz = 0.0;
                Id = "";
            }
        }

        /// <summary>
        /// Init makes Edges a List&lt;int&gt; but Name2DMembers, InternalEdge and Name1DMembers
        /// fixed arrays, so only Edges can grow with Add; the arrays have to be replaced to hold
        /// more names.
        /// </summary>
        public struct StructuralRelConnectsRigidMember
        {
            public string Name;
            public string Node;
            public string[] Name2DMembers;
            public List<int> Edges;
            public string[] InternalEdge;
            public string[] Name1DMembers;
            public SHingesType Type;
            public STypePointSupport ux;
            public STypePointSupport uy;
            public STypePointSupport uz;
            public STypePointSupport fix;
            public STypePointSupport fiy;
            public STypePointSupport fiz;
            public double StiffnessX;
            public double ResistanceX;
            public double StiffnessY;
            public double ResistanceY;
            public double StiffnessZ;
            public double ResistanceZ;
            public double StiffnessFix;
            public double ResistanceFix;
            public double StiffnessFiy;
            public double ResistanceFiy;
            public double StiffnessFiz;
            public double ResistanceFiz;
            public string Id;
            public void Init()
            {
                Name = "";
                Node = "";
                Name2DMembers = new string[0];
                Edges = new List<int>();
                InternalEdge = new string[0];
                Name1DMembers = new string[0];
                Type = SHingesType.undefined;
                ux = STypePointSupport.undefined;
                uy = STypePointSupport.undefined;
                uz = STypePointSupport.undefined;
                fix = STypePointSupport.undefined;
                fiy = STypePointSupport.undefined;
                fiz = STypePointSupport.undefined;
                StiffnessX = 0.0;
                ResistanceX = 0.0;
                StiffnessY = 0.0;
                ResistanceY = 0.0;
                StiffnessZ = 0.0;
                ResistanceZ = 0.0;
                StiffnessFix = 0.0;
                ResistanceFix = 0.0;
                StiffnessFiy = 0.0;
                ResistanceFiy = 0.0;
                StiffnessFiz = 0.0;
                ResistanceFiz = 0.0;
                Id = "";
            }
        }

        #endregion

        #region Enums

        // тип 2D элемента (StructuralSurfaceMember.Type)
        public static class SElementType
        {
            public const int SL_C = 0;         // тип не задан: плита или стена по положению
            /// <summary>
            /// Wall and Slab take their values from the TM constants of the same names rather than
            /// numbers of their own.
            /// </summary>
            public const int Wall = TM.T_WALL;
            public const int Slab = TM.T_SLAB;
        }

        /// <summary>
        /// GetHingeBit and GetHingeStr test only for Custom, Fixed and Sliding; Hinged and
        /// undefined both fall through to those helpers' default result.
        /// </summary>
        public enum SHingesType
        {
            undefined, Fixed, Hinged, Sliding, Custom
        }

        /// <summary>
        /// The hinge helpers test only for Rigid; every other member here, including Flexible and
        /// Non_linear, counts as not rigid there, the same as undefined.
        /// </summary>
        public enum STypePointSupport
        {
            undefined, Rigid, Free, Flexible, Compression_only, Tension_only, Flexible_compression_only, Flexible_tension_only, Non_linear
        }

        /// <summary>
        /// GetSTypePosition maps "none" to None, so None and undefined mean different things: one
        /// is an explicit value, the other a missing or unknown one.
        /// </summary>
        public enum STypePosition
        {
            undefined,
            None,
            Begin,
            End,
            Both
        }

        public enum ModGlobalCoordinateSystem
        {
            undefined, X_vertical, Y_vertical, Z_vertical
        }

        /// <summary>
        /// GetModLCSOfXrossSection accepts each member name in any case and with no separators,
        /// e.g. "MinusYZX" or "minusyzx"; a form such as "-Y Z X" gives undefined.
        /// </summary>
        public enum ModLCSOfXrossSection
        {
            undefined,
            ZYX,
            MinusYZX,
            MinusZMinusYX,
            YMinusZX,
            YZMinusX,
            MinusZYMinusX,
            MinusYMinusZMinusX,
            ZMinusYMinusX
        }

        public enum ModSystemOfUnits
        {
            undefined, Metric, Imperial
        }

        /// <summary>
        /// GetModNationalCode matches these by text, not by ordinal; EC_SS_EN_SING and
        /// EC_SS_EN_SWED share the code "ec-ss-en" and are told apart only by the bracketed suffix.
        /// </summary>
        public enum ModNationalCode
        {
            undefined,
            EC_Standard_EN,
            EC_ONORM_EN,
            EC_NBN_EN,
            EC_BS_EN,
            EC_CYS_EN,
            EC_CSN_EN,
            EC_DS_EN,
            EC_NEN_EN,
            EC_SFS_EN,
            EC_NF_EN,
            EC_DIN_EN,
            EC_ELOT_EN,
            EC_IS_EN,
            EC_UNI_EN,
            EC_LU_EN,
            EC_MS_EN,
            EC_NS_EN,
            EC_PN_EN,
            EC_SR_EN,
            EC_SS_EN_SING,
            EC_STN_EN,
            EC_SIST_EN,
            EC_UNE_EN,
            EC_SS_EN_SWED,
            IBC,
            NBR
        }

        /// <summary>
        /// GetTypeMaterial maps these on to TM.TYPE_MAT; Other has no match of its own there and
        /// gives MAT_NONE, the same as undefined.
        /// </summary>
        public enum SMaterialType
        {
            undefined, Concrete, Steel, Timber, Aluminium, Masonry, Other
        }

        public enum SCrossSectionType
        {
            undefined, Parametric, Manufactured, Compound, General
        }

        /// <summary>
        /// Each member's ordinal equals the number in its comment, which is the number
        /// GetSCrossSectionFormCode parses, so casting an int from 1 to 23 to this enum gives the
        /// same member as that method; inserting a member would break that match.
        /// </summary>
        public enum SCrossSectionFormCode
        {
            undefined,
            I_Section, //1
            Rectangular_Hollow, //2
            Circular_Hollow_Section, //3
            L_section, //4
            Channel_Section, //5
            T_section, //6
            Full_Rectangular_Section, //7
            Full_Circular_Section, //8
            T_section_Up, //9
            L_section_III, //10
            L_section_I, //11
            L_section_IV, //12
            Channel_Section_Left, //13
            Asymmetric_I_Section, //14
            Asymmetric_I_Section_Up, //15
            Z_section, //16
            Z_section_Right, //17
            Omega_Section, //18
            Omega_Section_Down, //19
            Sigma_Section, //20
            Sigma_Section_III, //21
            Sigma_Section_IV, //22
            Sigma_Section_I //23
        }

        /// <summary>
        /// As with the form code, ordinals 1 to 118 equal the numbers GetSIDDescriptionProfile
        /// parses, so the members must stay in this order for a cast and the parser to agree.
        /// </summary>
        public enum SIDDescriptionProfile
        {
            not_specified,
            European_I_beam, //1
            European_standard_beam, //2
            European_wide_flange_beam, //3
            Wide_flange_column, //4
            Wide_flange_bearing_pile, //5
            Channel_with_parallel_flanges, //6
            European_standard_channel, //7
            Equal_leg_angle, //8
            Unequal_leg_angle, //9
            Leg_angle, //10
            British_universal_beam, //11
            British_universal_column, //12
            British_universal_bearing_pile_with_wide_flanges, //13
            Wide_flat_bar, //14
            Cold_formed_C_section, //15
            Cold_formed_angle, //16
            Cold_formed_Omega_section, //17
            Cold_formed_channel_section, //18
            Cold_formed_Z_section, //19
            Circular_hollow_section, //20
            Cold_formed_circular_hollow_section, //21
            Flat_bar, //22
            Structural_Tee_cut_from_I_shape, //23
            Asymmetrical_I_section, //24
            Rectangular_hollow_section, //25
            Round_bar, //26
            Cold_formed_rectangular_hollow_section, //27
            Channel_section, //28
            British_joist, //29
            Rail_section, //30
            Tee_shape, //31
            Z_section, //32
            American_wide_flange_beam_metric_naming_convention, //33
            American_wide_flange_beam_imperial_naming_convention, //34
            American_miscellaneous_beam_metric_naming_convention, //35
            American_miscellaneous_beam_imperial_naming_convention, //36
            American_bearing_pile_metric_naming_convention, //37
            American_bearing_pile_imperial_naming_convention, //38
            American_standard_beam_metric_naming_convention, //39
            American_standard_beam_imperial_naming_convention, //40
            American_standard_channel_metric_naming_convention, //41
            American_standard_channel_imperial_naming_convention, //42
            American_miscellaneous_channel_metric_naming_convention, //43
            American_miscellaneous_channel_imperial_naming_convention, //44
            American_single_angle_metric_naming_convention, //45
            American_single_angle_imperial_naming_convention, //46
            American_structural_Tee_cut_from_I_shape_metric_naming_convention, //47
            American_structural_Tee_cut_from_I_shape_imperial_naming_convention, //48
            American_rectangular_square_hollow_structural_section_metric_naming_convention, //49
            American_rectangular_square_hollow_structural_section_imperial_naming_convention, //50
            American_round_hollow_structural_section_metric_naming_convention, //51
            American_round_hollow_structural_section_imperial_naming_convention, //52
            American_steel_pipe_metric_naming_convention, //53
            American_steel_pipe_imperial_naming_convention, //54
            Japanese_H_section, //55
            Cold_formed_ZED_section, //56
            Cold_formed_Sigma_section, //57
            Cold_formed_section_eave_beam, //58
            Integrated_floor_beam, //59
            Slim_floor_Beam, //60
            Top_hat_beam, //61
            Indian_Standard_Light_weight_Channels, //62
            Indian_Standard_Column_Sections, //63
            Indian_Standard_Wide_flange_Beams, //64
            Indian_standard_Unequal_Leg_angles, //65
            Indian_Standard_Medium_weight_Parallel_flange_Channels, //66
            Indian_Standard_Medium_weight_Channels, //67
            Indian_Standard_Medium_weight_Beams, //68
            Indian_Standard_Light_weight_Beams, //69
            Indian_Standard_Junior_Channels, //70
            Indian_Standard_Junior_Beams, //71
            Indian_Standard_Heavy_Weight_Beams, //72
            Indian_Standard_Equal_Angles, //73
            Cold_formed_square_and_rectangular_hollow_section, //74
            Square_and_rectangular_hollow_section, //75
            Channel_section_with_inclined_flanges, //76
            T_section_with_high_web, //77
            T_section_with_wide_flange, //78
            Square_bar, //79
            Structural_Tee_cut_from_universal_beam, //80
            Structural_Tee_cut_from_universal_column, //81
            Jumbo355_Square_hollow_section, //82
            Celsius355_Square_hollow_section, //83
            Hybox355_Cold_formed_Square_hollow_section, //84
            Jumbo355_Rectangular_hollow_section, //85
            Celsius355_Rectangular_hollow_section, //86
            Hybox355_Cold_formed_Rectangular_hollow_section, //87
            Jumbo355_Circular_hollow_section, //88
            Celsius355_Circular_hollow_section, //89
            Hybox355_Cold_formed_Circular_hollow_section, //90
            Chinese_H_shape, //91
            Chinese_Cut_T_section, //92
            Chinese_Cold_formed_Square_pipe, //93
            Chinese_Cold_formed_Rectangular_tube, //94
            Chinese_Cold_formed_Round_pipe, //95
            Chinese_I_beam, //96
            Chinese_Channel_steel, //97
            Chinese_Equal_leg_angle_steel, //98
            Chinese_Unequal_leg_angle_steel, //99
            ICEC_Z_Purlin, //100
            ICEC_C_Purlin, //101
            Brazilian_I_and_H_section, //102
            Celsius_Large_Circular_hollow_section, //103
            Cold_formed_Asymmetric_Sigma_section, //104
            Cold_formed_I_plus_section, //105
            Cold_formed_IS_plus_section, //106
            SSMA_Stud_Cold_formed_C_section_with_lips, //107
            SSMA_Track_Cold_formed_C_section_without_lips, //108
            European_extra_wide_flange_beam, //109
            Russian_hot_rolled_beam, //110
            British_parallel_flange_channel, //111
            British_channel_with_taper_flanges, //112
            Cold_formed_section_METfloor, //113
            Cold_formed_channel_section_METframe, //114
            Cold_formed_C_section_METframe, //115
            Virtual_Joist, //116
            Virtual_Joist_Girder, //117
            Cold_formed_Sigma_plus_section //118
        }

        public enum SBehaviour
        {
            undefined, Standard, Axial_force_only, Compression_only, Tension_only
        }

        /// <summary>
        /// GetTypeThickness matches each member's name lowercased with spaces for underscores, e.g.
        /// "variable in global x" gives Variable_in_global_x.
        /// </summary>
        public enum SThicknessType
        {
            undefined, Constant, Variable_in_global_x, Variable_in_global_y, Variable_in_global_z, Variable_in_local_x, Variable_in_local_y, Variable_in_direction_xy, Variable_radially
        }

        public enum SPlaneAt
        {
            undefined, Bottom, Centre, Top
        }

        public enum SShape
        {
            undefined, Flat, Curved
        }

        /// <summary>
        /// GetSurfBehaviour matches "press_only" with an underscore, unlike the space-separated
        /// phrases most other converters expect.
        /// </summary>
        public enum SSurfBehaviour
        {
            undefined, Isotropic, Orthotropic, Membrane, Press_only
        }

        /// <summary>
        /// GetSafTypeSegment maps text on to these and GetTypeSegment maps them on to integer
        /// codes; Parabolic_arc and Circle have a text mapping but no code, so they come out of
        /// GetTypeSegment as 0.
        /// </summary>
        public enum SGeometryType
        {
            undefined, Line, Circular_arc, Parabolic_arc, Bezier, Spline, Circle, Polyline, Circle_and_Point
        }

        public enum SMemberLCS
        {
            undefined, Standard, X_by_vector, Y_by_vector, Z_by_vector, X_by_point, Y_by_point, Z_by_point, Tilt_of_vector_defined_by_point
        }

        /// <summary>
        /// Used for curve member system lines and for the region's SystemPlaneAt; GetSSystemLine
        /// maps two-word positions written with one space, e.g. "top left".
        /// </summary>
        public enum SSystemLine
        {
            undefined, Centre, Gravity, Left, Top, Right, Bottom, Top_left, Bottom_left, Top_right, Bottom_right
        }

        /// <summary>
        /// GetCurveActionDistribution accepts "trapez" as well as "trapezoidal"; the direction
        /// members are matched written together, e.g. "directionxy".
        /// </summary>
        public enum SCurveActionDistribution
        {
            undefined, Uniform, Trapezoidal, DirectionX, DirectionY, DirectionXY
        }

        public enum SCurveActionLocation
        {
            undefined, Length, Projection
        }

        public enum SCurveActionExtent
        {
            undefined, Full, Span
        }

        public enum SSurfaceActionThermalVariation
        {
            undefined, Constant, Linear
        }

        public enum SPointMomentDirection
        {
            undefined, Mx, My, Mz, Vector
        }

        public enum SSurfaceActionDistributionType
        {
            undefined, Nodes, Edges, Beams_and_edges
        }

        /// <summary>
        /// GetSSurfaceDistributionTo expects the one-way forms with spaces around the hyphen, "one
        /// way - x"; "one way-x" gives undefined.
        /// </summary>
        public enum SSurfaceDistributionTo
        {
            undefined, One_way_X, One_way_Y, Two_way
        }

        public enum SLoadGroupType
        {
            undefined, Permanent, Variable, Accidental, Seismic, Moving, Tensioning, Fire
        }

        public enum SLoadGroupRelationType
        {
            undefined, Exclusive, Standard, Together
        }

        public enum SLoadCaseActionType
        {
            undefined, Permanent, Variable, Accidental
        }

        public enum SLoadCaseLoadType
        {
            undefined, SelfWeight, Others, Prestress, Dynamic, Static, Temperature, Wind, Snow, Maintenance, Fire, Moving, Seismic, Standard
        }

        public enum SLoadCaseDuration
        {
            undefined, Long, Medium, Short, Instantaneous
        }

        /// <summary>
        /// GetLoadCombinationCategory matches the full text with its bracketed expansion, e.g. "uls
        /// (ultimate limit state)"; a bare "uls" gives Not_defined.
        /// </summary>
        public enum SLoadCombinationCategory
        {
            Not_defined, ULS, SLS, ALS, According_national_standard
        }

        /// <summary>
        /// The text forms GetLoadCombinationNationalStandard accepts keep their punctuation, e.g.
        /// "en-uls (str/geo) set b" and "en-sls quasi-permanent".
        /// </summary>
        public enum SLoadCombinationNationalStandard
        {
            undefined,
            EN_ULS_STR_GEO_Set_B,
            EN_ULS_STR_GEO_Set_C,
            EN_Accidental_1,
            EN_Accidental_2,
            EN_Seismic,
            EN_SLS_Characteristic,
            EN_SLS_Frequent,
            EN_SLS_Quasi_permanent,
            IBC_LRFD_ultimate,
            IBC_ASD_ultimate,
            IBC_ASD_serviceability,
            IBC_ASD_seismic,
            IBC_LRFD_seismic
        }

        public enum SLoadDirection
        {
            undefined, X, Y, Z, Vector
        }

        /// <summary>
        /// GetLoadPointForceAction is the converter in this class that returns these;
        /// StructuralEdgeConnection.BoundaryCondition shares this type with the loads' ForceAction.
        /// </summary>
        public enum SLoadForceAction
        {
            undefined, On_beam, In_node, On_edge, On_rib, On_subregion_edge, On_opening_edge
        }

        public enum SLoadCoordinateSystem
        {
            undefined, Global, Local
        }

        public enum SLoadOrigin
        {
            undefined, From_start, From_end
        }

        public enum SLoadCoordinateDefinition
        {
            undefined, Absolute, Relative
        }

        #endregion

        #region Maps

        /// <summary>
        /// Pairs a member name with an integer IDObj and TypeObj; GetIDCurveMemberByName and
        /// GetTypeCurveMemberByName read it by name, GetIDMemberByName by ListNodes. It has no
        /// Init, so ListNodes is null until assigned.
        /// </summary>
        public struct MapCurveMember
        {
            public string NameObj;
            public int IDObj;
            public int TypeObj;
            public List<string> ListNodes;
        }

        /// <summary>
        /// GetLoadCaseByName returns IDLoadCase of the first record whose NameLoadCase matches
        /// exactly.
        /// </summary>
        public struct MapLoadCase
        {
            public string NameLoadCase;
            public int IDLoadCase;
        }

        /// <summary>
        /// GUIDMaterial is what GetMaterialByName returns and what GetTypeMaterialByGUID matches
        /// on; TypeMat is an object, the same type GetTypeMaterial returns, and the by-name and
        /// by-GUID lookups hand it back unchanged.
        /// </summary>
        public struct MapMaterial
        {
            public string NameMaterial;
            public string GUIDMaterial;
            public object TypeMat;
        }

        /// <summary>
        /// GetSectionByName returns IDSection and GUIDMaterial through its result and out
        /// parameter, and param only when it is not null; otherwise the caller gets that method's
        /// default object array.
        /// </summary>
        public struct MapSection
        {
            public string NameSection;
            public int IDSection;
            public string GUIDMaterial;
            public object param;
        }

        public struct MapSlabs
        {
            public double PosZ;
            public double Square;
        }

        /// <summary>
        /// Same layout as MapCurveMember, read by the surface lookups and by GetIDMemberByName; a
        /// default value has ListNodes null.
        /// </summary>
        public struct MapSurfaceMember
        {
            public string NameObj;
            public int IDObj;
            public int TypeObj;
            public List<string> ListNodes;
        }

        #endregion

        /// <summary>
        /// Matches the exact text, case-sensitive and untrimmed, so "line" or "Line " give
        /// undefined. The arc and circle-and-point kinds accept the spaced and the joined spelling,
        /// e.g. both "Circular Arc" and "CircularArc" give Circular_arc. A null tp matches no case
        /// and takes the default branch.
        /// </summary>
        public static SGeometryType GetSafTypeSegment(string tp)
        {
            switch (tp)
            {
                case "Line":
                    {
                        return SGeometryType.Line;
                    }
                case "Circular Arc":
                case "CircularArc":
                    {
                        return SGeometryType.Circular_arc;
                    }
                case "Parabolic arc":
                case "Parabolicarc":
                    {
                        return SGeometryType.Parabolic_arc;
                    }
                case "Bezier":
                    {
                        return SGeometryType.Bezier;
                    }
                case "Spline":
                    {
                        return SGeometryType.Spline;
                    }
                case "Circle":
                    {
                        return SGeometryType.Circle;
                    }
                case "Polyline":
                    {
                        return SGeometryType.Polyline;
                    }
                case "Circle and Point":
                case "CircleandPoint":
                    {
                        return SGeometryType.Circle_and_Point;
                    }
                default:
                    {
                        return SGeometryType.undefined;
                    }
            }
        }

        public static int GetTypeSegment(SGeometryType tp)
        {
            switch (tp)
            {
                case SGeometryType.Line: return 1;
                case SGeometryType.Circular_arc: return 258;
                case SGeometryType.Circle_and_Point: return 514;
                case SGeometryType.Bezier: return 3;
                case SGeometryType.Spline: return 4;
                case SGeometryType.Polyline: return 4;
                default: return 0;
            }
        }

        /// <summary>
        /// Turns the items that ServiceFun.GetArrayStr returns for val into a list of segment kinds
        /// and appends one point count per kind to arrCnt. arrCnt belongs to the caller and is not
        /// cleared first, so passing a list that already holds counts leaves the new ones after
        /// them and out of line with the returned list.
        /// </summary>
        public static List<SGeometryType> GetArraySegment(string val, List<int> arrCnt)
        {
            string[] strs = ServiceFun.GetArrayStr(val);
            List<SGeometryType> list = new List<SGeometryType>();
            int cntStrs = strs.Length;
            for (int t = 0; t < cntStrs; t++)
            {
                string str = strs[t];
                int cnt = 0;
                // Each item is split on '-': exactly two parts are read as kind and count, any
                // other number of parts sends the whole item to the default-count branch. Example:
                // "Line-2" adds Line with 2, "Bezier" adds Bezier with 4.
                string[] strArr = str.Split('-');
                if (strArr.Count() == 2)
                {
                    // If either part is empty, as in "Line-" or "-2", the item adds nothing to
                    // either list; both lists keep equal lengths, but that segment is dropped from
                    // the result.
                    if (strArr[0] != "" && strArr[0] != null)
                    {
                        str = strArr[0].ToString();
                        if (strArr[1] != "" && strArr[1] != null)
                        {
                            // Convert.ToInt16 throws FormatException on text such as "2a" and
                            // OverflowException beyond 32767; the exception leaves this method
                            // with the earlier items already appended to arrCnt and the returned
                            // list lost.
                            cnt = Convert.ToInt16(strArr[1]);
                            // The kind part still goes through GetSafTypeSegment, so "line-2"
                            // gives undefined with a count of 2, and the given count is kept even
                            // when it differs from the default for that kind.
                            SGeometryType sGeometryType = GetSafTypeSegment(str);
                            list.Add(sGeometryType);
                            arrCnt.Add(cnt);
                        }
                    }
                }
                else
                {
                    // Default counts: 2 for Line and Circle_and_Point, 3 for both arc kinds, 4 for
                    // Bezier and 0 for anything else. So "Spline" adds Spline with 0, and an item
                    // with three parts such as "a-b-c" reaches here whole and adds undefined with
                    // 0.
                    SGeometryType sGeometryType = GetSafTypeSegment(str);
                    if (sGeometryType == SGeometryType.Line || sGeometryType == SGeometryType.Circle_and_Point)
                    {
                        cnt = 2;
                    }
                    else if (sGeometryType == SGeometryType.Circular_arc || sGeometryType == SGeometryType.Parabolic_arc)
                    {
                        cnt = 3;
                    }
                    else if (sGeometryType == SGeometryType.Bezier)
                    {
                        cnt = 4;
                    }
                    // Both lists get one entry per item reaching this point, which keeps kind i
                    // paired with count i.
                    list.Add(sGeometryType);
                    arrCnt.Add(cnt);
                }
            }
            return list;
        }

        /// <summary>
        /// Lowercases first, so "Steel", "STEEL" and "steel" all give Steel; ToLower follows the
        /// current culture's casing rules. Empty or null text and any word not listed give
        /// undefined.
        /// </summary>
        public static SMaterialType GetSafTypeMaterial(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "concrete":
                        {
                            return SMaterialType.Concrete;
                        }
                    case "steel":
                        {
                            return SMaterialType.Steel;
                        }
                    case "timber":
                        {
                            return SMaterialType.Timber;
                        }
                    case "aluminium":
                        {
                            return SMaterialType.Aluminium;
                        }
                    case "masonry":
                        {
                            return SMaterialType.Masonry;
                        }
                    case "other":
                        {
                            return SMaterialType.Other;
                        }
                    default:
                        {
                            return SMaterialType.undefined;
                        }
                }
            }
            else
            {
                return SMaterialType.undefined;
            }
        }

        /// <summary>
        /// Returns the TM.TYPE_MAT member as an object, so callers cast or compare a boxed value.
        /// Other and undefined both give MAT_NONE, so converting text with GetSafTypeMaterial and
        /// then through here cannot tell "other" from unknown text.
        /// </summary>
        public static object GetTypeMaterial(SMaterialType tp)
        {
            switch (tp)
            {
                case SMaterialType.Concrete: return TM.TYPE_MAT.MAT_ZBK;
                case SMaterialType.Steel: return TM.TYPE_MAT.MAT_STEEL;
                case SMaterialType.Timber: return TM.TYPE_MAT.MAT_WOOD;
                case SMaterialType.Aluminium: return TM.TYPE_MAT.MAT_ALUMINUN;
                case SMaterialType.Masonry: return TM.TYPE_MAT.MAT_BRICK;
                default: return TM.TYPE_MAT.MAT_NONE;
            }
        }

        /// <summary>
        /// GetSectionContour only handles sections whose type is General, so text other than
        /// "general" in any case keeps a section out of that lookup even if it has a Profile.
        /// </summary>
        public static SCrossSectionType GetTypeCrossSection(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "parametric":
                        {
                            return SCrossSectionType.Parametric;
                        }
                    case "manufactured":
                        {
                            return SCrossSectionType.Manufactured;
                        }
                    case "compound":
                        {
                            return SCrossSectionType.Compound;
                        }
                    case "general":
                        {
                            return SCrossSectionType.General;
                        }
                    default:
                        {
                            return SCrossSectionType.undefined;
                        }
                }
            }
            else
            {
                return SCrossSectionType.undefined;
            }
        }

        /// <summary>
        /// Reads the text as a 16-bit integer and maps 1 to 23 on to the member with that ordinal,
        /// e.g. "7" gives Full_Rectangular_Section; 0, negatives and numbers over 23 give
        /// undefined.
        /// </summary>
        public static SCrossSectionFormCode GetSCrossSectionFormCode(string val)
        {
            if (val != "" && val != null)
            {
                // Convert.ToInt16 accepts surrounding whitespace and a sign but throws
                // FormatException on "7.0" or a letter and OverflowException above 32767; only
                // empty or null text skips the parse.
                int frmCode = Convert.ToInt16(val);
                switch (frmCode)
                {
                    case 1: { return SCrossSectionFormCode.I_Section; }
                    case 2: { return SCrossSectionFormCode.Rectangular_Hollow; }
                    case 3: { return SCrossSectionFormCode.Circular_Hollow_Section; }
                    case 4: { return SCrossSectionFormCode.L_section; }
                    case 5: { return SCrossSectionFormCode.Channel_Section; }
                    case 6: { return SCrossSectionFormCode.T_section; }
                    case 7: { return SCrossSectionFormCode.Full_Rectangular_Section; }
                    case 8: { return SCrossSectionFormCode.Full_Circular_Section; }
                    case 9: { return SCrossSectionFormCode.T_section_Up; }
                    case 10: { return SCrossSectionFormCode.L_section_III; }
                    case 11: { return SCrossSectionFormCode.L_section_I; }
                    case 12: { return SCrossSectionFormCode.L_section_IV; }
                    case 13: { return SCrossSectionFormCode.Channel_Section_Left; }
                    case 14: { return SCrossSectionFormCode.Asymmetric_I_Section; }
                    case 15: { return SCrossSectionFormCode.Asymmetric_I_Section_Up; }
                    case 16: { return SCrossSectionFormCode.Z_section; }
                    case 17: { return SCrossSectionFormCode.Z_section_Right; }
                    case 18: { return SCrossSectionFormCode.Omega_Section; }
                    case 19: { return SCrossSectionFormCode.Omega_Section_Down; }
                    case 20: { return SCrossSectionFormCode.Sigma_Section; }
                    case 21: { return SCrossSectionFormCode.Sigma_Section_III; }
                    case 22: { return SCrossSectionFormCode.Sigma_Section_IV; }
                    case 23: { return SCrossSectionFormCode.Sigma_Section_I; }
                    default:
                        {
                            return SCrossSectionFormCode.undefined;
                        }
                }
            }
            else
            {
                return SCrossSectionFormCode.undefined;
            }
        }

        /// <summary>
        /// Same scheme as the form code: the numbers 1 to 118 pick the member with that ordinal,
        /// e.g. "55" gives Japanese_H_section, any other number gives not_specified, and
        /// non-numeric text throws from Convert.ToInt16.
        /// </summary>
        public static SIDDescriptionProfile GetSIDDescriptionProfile(string val)
        {
            if (val != "" && val != null)
            {
                int frmCode = Convert.ToInt16(val);
                switch (frmCode)
                {
                    case 1: { return SIDDescriptionProfile.European_I_beam; }
                    case 2: { return SIDDescriptionProfile.European_standard_beam; }
                    case 3: { return SIDDescriptionProfile.European_wide_flange_beam; }
                    case 4: { return SIDDescriptionProfile.Wide_flange_column; }
                    case 5: { return SIDDescriptionProfile.Wide_flange_bearing_pile; }
                    case 6: { return SIDDescriptionProfile.Channel_with_parallel_flanges; }
                    case 7: { return SIDDescriptionProfile.European_standard_channel; }
                    case 8: { return SIDDescriptionProfile.Equal_leg_angle; }
                    case 9: { return SIDDescriptionProfile.Unequal_leg_angle; }
                    case 10: { return SIDDescriptionProfile.Leg_angle; }
                    case 11: { return SIDDescriptionProfile.British_universal_beam; }
                    case 12: { return SIDDescriptionProfile.British_universal_column; }
                    case 13: { return SIDDescriptionProfile.British_universal_bearing_pile_with_wide_flanges; }
                    case 14: { return SIDDescriptionProfile.Wide_flat_bar; }
                    case 15: { return SIDDescriptionProfile.Cold_formed_C_section; }
                    case 16: { return SIDDescriptionProfile.Cold_formed_angle; }
                    case 17: { return SIDDescriptionProfile.Cold_formed_Omega_section; }
                    case 18: { return SIDDescriptionProfile.Cold_formed_channel_section; }
                    case 19: { return SIDDescriptionProfile.Cold_formed_Z_section; }
                    case 20: { return SIDDescriptionProfile.Circular_hollow_section; }
                    case 21: { return SIDDescriptionProfile.Cold_formed_circular_hollow_section; }
                    case 22: { return SIDDescriptionProfile.Flat_bar; }
                    case 23: { return SIDDescriptionProfile.Structural_Tee_cut_from_I_shape; }
                    case 24: { return SIDDescriptionProfile.Asymmetrical_I_section; }
                    case 25: { return SIDDescriptionProfile.Rectangular_hollow_section; }
                    case 26: { return SIDDescriptionProfile.Round_bar; }
                    case 27: { return SIDDescriptionProfile.Cold_formed_rectangular_hollow_section; }
                    case 28: { return SIDDescriptionProfile.Channel_section; }
                    case 29: { return SIDDescriptionProfile.British_joist; }
                    case 30: { return SIDDescriptionProfile.Rail_section; }
                    case 31: { return SIDDescriptionProfile.Tee_shape; }
                    case 32: { return SIDDescriptionProfile.Z_section; }
                    case 33: { return SIDDescriptionProfile.American_wide_flange_beam_metric_naming_convention; }
                    case 34: { return SIDDescriptionProfile.American_wide_flange_beam_imperial_naming_convention; }
                    case 35: { return SIDDescriptionProfile.American_miscellaneous_beam_metric_naming_convention; }
                    case 36: { return SIDDescriptionProfile.American_miscellaneous_beam_imperial_naming_convention; }
                    case 37: { return SIDDescriptionProfile.American_bearing_pile_metric_naming_convention; }
                    case 38: { return SIDDescriptionProfile.American_bearing_pile_imperial_naming_convention; }
                    case 39: { return SIDDescriptionProfile.American_standard_beam_metric_naming_convention; }
                    case 40: { return SIDDescriptionProfile.American_standard_beam_imperial_naming_convention; }
                    case 41: { return SIDDescriptionProfile.American_standard_channel_metric_naming_convention; }
                    case 42: { return SIDDescriptionProfile.American_standard_channel_imperial_naming_convention; }
                    case 43: { return SIDDescriptionProfile.American_miscellaneous_channel_metric_naming_convention; }
                    case 44: { return SIDDescriptionProfile.American_miscellaneous_channel_imperial_naming_convention; }
                    case 45: { return SIDDescriptionProfile.American_single_angle_metric_naming_convention; }
                    case 46: { return SIDDescriptionProfile.American_single_angle_imperial_naming_convention; }
                    case 47: { return SIDDescriptionProfile.American_structural_Tee_cut_from_I_shape_metric_naming_convention; }
                    case 48: { return SIDDescriptionProfile.American_structural_Tee_cut_from_I_shape_imperial_naming_convention; }
                    case 49: { return SIDDescriptionProfile.American_rectangular_square_hollow_structural_section_metric_naming_convention; }
                    case 50: { return SIDDescriptionProfile.American_rectangular_square_hollow_structural_section_imperial_naming_convention; }
                    case 51: { return SIDDescriptionProfile.American_round_hollow_structural_section_metric_naming_convention; }
                    case 52: { return SIDDescriptionProfile.American_round_hollow_structural_section_imperial_naming_convention; }
                    case 53: { return SIDDescriptionProfile.American_steel_pipe_metric_naming_convention; }
                    case 54: { return SIDDescriptionProfile.American_steel_pipe_imperial_naming_convention; }
                    case 55: { return SIDDescriptionProfile.Japanese_H_section; }
                    case 56: { return SIDDescriptionProfile.Cold_formed_ZED_section; }
                    case 57: { return SIDDescriptionProfile.Cold_formed_Sigma_section; }
                    case 58: { return SIDDescriptionProfile.Cold_formed_section_eave_beam; }
                    case 59: { return SIDDescriptionProfile.Integrated_floor_beam; }
                    case 60: { return SIDDescriptionProfile.Slim_floor_Beam; }
                    case 61: { return SIDDescriptionProfile.Top_hat_beam; }
                    case 62: { return SIDDescriptionProfile.Indian_Standard_Light_weight_Channels; }
                    case 63: { return SIDDescriptionProfile.Indian_Standard_Column_Sections; }
                    case 64: { return SIDDescriptionProfile.Indian_Standard_Wide_flange_Beams; }
                    case 65: { return SIDDescriptionProfile.Indian_standard_Unequal_Leg_angles; }
                    case 66: { return SIDDescriptionProfile.Indian_Standard_Medium_weight_Parallel_flange_Channels; }
                    case 67: { return SIDDescriptionProfile.Indian_Standard_Medium_weight_Channels; }
                    case 68: { return SIDDescriptionProfile.Indian_Standard_Medium_weight_Beams; }
                    case 69: { return SIDDescriptionProfile.Indian_Standard_Light_weight_Beams; }
                    case 70: { return SIDDescriptionProfile.Indian_Standard_Junior_Channels; }
                    case 71: { return SIDDescriptionProfile.Indian_Standard_Junior_Beams; }
                    case 72: { return SIDDescriptionProfile.Indian_Standard_Heavy_Weight_Beams; }
                    case 73: { return SIDDescriptionProfile.Indian_Standard_Equal_Angles; }
                    case 74: { return SIDDescriptionProfile.Cold_formed_square_and_rectangular_hollow_section; }
                    case 75: { return SIDDescriptionProfile.Square_and_rectangular_hollow_section; }
                    case 76: { return SIDDescriptionProfile.Channel_section_with_inclined_flanges; }
                    case 77: { return SIDDescriptionProfile.T_section_with_high_web; }
                    case 78: { return SIDDescriptionProfile.T_section_with_wide_flange; }
                    case 79: { return SIDDescriptionProfile.Square_bar; }
                    case 80: { return SIDDescriptionProfile.Structural_Tee_cut_from_universal_beam; }
                    case 81: { return SIDDescriptionProfile.Structural_Tee_cut_from_universal_column; }
                    case 82: { return SIDDescriptionProfile.Jumbo355_Square_hollow_section; }
                    case 83: { return SIDDescriptionProfile.Celsius355_Square_hollow_section; }
                    case 84: { return SIDDescriptionProfile.Hybox355_Cold_formed_Square_hollow_section; }
                    case 85: { return SIDDescriptionProfile.Jumbo355_Rectangular_hollow_section; }
                    case 86: { return SIDDescriptionProfile.Celsius355_Rectangular_hollow_section; }
                    case 87: { return SIDDescriptionProfile.Hybox355_Cold_formed_Rectangular_hollow_section; }
                    case 88: { return SIDDescriptionProfile.Jumbo355_Circular_hollow_section; }
                    case 89: { return SIDDescriptionProfile.Celsius355_Circular_hollow_section; }
                    case 90: { return SIDDescriptionProfile.Hybox355_Cold_formed_Circular_hollow_section; }
                    case 91: { return SIDDescriptionProfile.Chinese_H_shape; }
                    case 92: { return SIDDescriptionProfile.Chinese_Cut_T_section; }
                    case 93: { return SIDDescriptionProfile.Chinese_Cold_formed_Square_pipe; }
                    case 94: { return SIDDescriptionProfile.Chinese_Cold_formed_Rectangular_tube; }
                    case 95: { return SIDDescriptionProfile.Chinese_Cold_formed_Round_pipe; }
                    case 96: { return SIDDescriptionProfile.Chinese_I_beam; }
                    case 97: { return SIDDescriptionProfile.Chinese_Channel_steel; }
                    case 98: { return SIDDescriptionProfile.Chinese_Equal_leg_angle_steel; }
                    case 99: { return SIDDescriptionProfile.Chinese_Unequal_leg_angle_steel; }
                    case 100: { return SIDDescriptionProfile.ICEC_Z_Purlin; }
                    case 101: { return SIDDescriptionProfile.ICEC_C_Purlin; }
                    case 102: { return SIDDescriptionProfile.Brazilian_I_and_H_section; }
                    case 103: { return SIDDescriptionProfile.Celsius_Large_Circular_hollow_section; }
                    case 104: { return SIDDescriptionProfile.Cold_formed_Asymmetric_Sigma_section; }
                    case 105: { return SIDDescriptionProfile.Cold_formed_I_plus_section; }
                    case 106: { return SIDDescriptionProfile.Cold_formed_IS_plus_section; }
                    case 107: { return SIDDescriptionProfile.SSMA_Stud_Cold_formed_C_section_with_lips; }
                    case 108: { return SIDDescriptionProfile.SSMA_Track_Cold_formed_C_section_without_lips; }
                    case 109: { return SIDDescriptionProfile.European_extra_wide_flange_beam; }
                    case 110: { return SIDDescriptionProfile.Russian_hot_rolled_beam; }
                    case 111: { return SIDDescriptionProfile.British_parallel_flange_channel; }
                    case 112: { return SIDDescriptionProfile.British_channel_with_taper_flanges; }
                    case 113: { return SIDDescriptionProfile.Cold_formed_section_METfloor; }
                    case 114: { return SIDDescriptionProfile.Cold_formed_channel_section_METframe; }
                    case 115: { return SIDDescriptionProfile.Cold_formed_C_section_METframe; }
                    case 116: { return SIDDescriptionProfile.Virtual_Joist; }
                    case 117: { return SIDDescriptionProfile.Virtual_Joist_Girder; }
                    case 118: { return SIDDescriptionProfile.Cold_formed_Sigma_plus_section; }
                    default:
                        {
                            return SIDDescriptionProfile.not_specified;
                        }
                }
            }
            else
            {
                return SIDDescriptionProfile.not_specified;
            }
        }

        /// <summary>
        /// Multi-word values need single spaces, e.g. "Axial force only" gives Axial_force_only;
        /// the underscore form "axial_force_only" gives undefined.
        /// </summary>
        public static SBehaviour GetBehaviourInAnalysis(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "standard":
                        {
                            return SBehaviour.Standard;
                        }
                    case "axial force only":
                        {
                            return SBehaviour.Axial_force_only;
                        }
                    case "compression only":
                        {
                            return SBehaviour.Compression_only;
                        }
                    case "tension only":
                        {
                            return SBehaviour.Tension_only;
                        }
                    default:
                        {
                            return SBehaviour.undefined;
                        }
                }
            }
            else
            {
                return SBehaviour.undefined;
            }
        }

        /// <summary>
        /// An empty thickness type and a misspelled one both give undefined, so a caller cannot
        /// tell from the result whether the text was missing or not recognised.
        /// </summary>
        public static SThicknessType GetTypeThickness(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "constant":
                        {
                            return SThicknessType.Constant;
                        }
                    case "variable in global x":
                        {
                            return SThicknessType.Variable_in_global_x;
                        }
                    case "variable in global y":
                        {
                            return SThicknessType.Variable_in_global_y;
                        }
                    case "variable in global z":
                        {
                            return SThicknessType.Variable_in_global_z;
                        }
                    case "variable in local x":
                        {
                            return SThicknessType.Variable_in_local_x;
                        }
                    case "variable in local y":
                        {
                            return SThicknessType.Variable_in_local_y;
                        }
                    case "variable in direction xy":
                        {
                            return SThicknessType.Variable_in_direction_xy;
                        }
                    case "variable radially":
                        {
                            return SThicknessType.Variable_radially;
                        }
                    default:
                        {
                            return SThicknessType.undefined;
                        }
                }
            }
            else
            {
                return SThicknessType.undefined;
            }
        }

        /// <summary>
        /// Accepts the spelling "centre"; "center" gives undefined. The same three words are parsed
        /// by GetSSystemLine into a different enum.
        /// </summary>
        public static SPlaneAt GetSystemPlaneAt(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "bottom":
                        {
                            return SPlaneAt.Bottom;
                        }
                    case "centre":
                        {
                            return SPlaneAt.Centre;
                        }
                    case "top":
                        {
                            return SPlaneAt.Top;
                        }
                    default:
                        {
                            return SPlaneAt.undefined;
                        }
                }
            }
            else
            {
                return SPlaneAt.undefined;
            }
        }

        /// <summary>
        /// Only "flat" and "curved" in any case are recognised; anything else, including
        /// surrounding spaces, gives undefined.
        /// </summary>
        public static SShape GetTypeShape(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "flat":
                        {
                            return SShape.Flat;
                        }
                    case "curved":
                        {
                            return SShape.Curved;
                        }
                    default:
                        {
                            return SShape.undefined;
                        }
                }
            }
            else
            {
                return SShape.undefined;
            }
        }

        /// <summary>
        /// Unlike most converters here it expects an underscore in the multi-word value:
        /// "press_only" gives Press_only, while "press only" gives undefined.
        /// </summary>
        public static SSurfBehaviour GetSurfBehaviour(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "isotropic":
                        {
                            return SSurfBehaviour.Isotropic;
                        }
                    case "orthotropic":
                        {
                            return SSurfBehaviour.Orthotropic;
                        }
                    case "membrane":
                        {
                            return SSurfBehaviour.Membrane;
                        }
                    case "press_only":
                        {
                            return SSurfBehaviour.Press_only;
                        }
                    default:
                        {
                            return SSurfBehaviour.undefined;
                        }
                }
            }
            else
            {
                return SSurfBehaviour.undefined;
            }
        }

        /// <summary>
        /// Matches the full phrase, e.g. "Z by vector" or "Tilt of vector defined by point". The
        /// word "standard" is also accepted by GetBehaviourInAnalysis, GetLoadGroupRelationType and
        /// GetLoadCaseLoadType, each mapping it into its own enum.
        /// </summary>
        public static SMemberLCS GetSMemberLCS(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "standard":
                        {
                            return SMemberLCS.Standard;
                        }
                    case "x by vector":
                        {
                            return SMemberLCS.X_by_vector;
                        }
                    case "y by vector":
                        {
                            return SMemberLCS.Y_by_vector;
                        }
                    case "z by vector":
                        {
                            return SMemberLCS.Z_by_vector;
                        }
                    case "x by point":
                        {
                            return SMemberLCS.X_by_point;
                        }
                    case "y by point":
                        {
                            return SMemberLCS.Y_by_point;
                        }
                    case "z by point":
                        {
                            return SMemberLCS.Z_by_point;
                        }
                    case "tilt of vector defined by point":
                        {
                            return SMemberLCS.Tilt_of_vector_defined_by_point;
                        }
                    default:
                        {
                            return SMemberLCS.undefined;
                        }
                }
            }
            else
            {
                return SMemberLCS.undefined;
            }
        }

        /// <summary>
        /// Corner positions need one space between the words, "top left"; "top-left" or "topleft"
        /// give undefined. No text here yields Gravity, so that member only appears if set
        /// directly.
        /// </summary>
        public static SSystemLine GetSSystemLine(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "centre":
                        {
                            return SSystemLine.Centre;
                        }
                    case "top":
                        {
                            return SSystemLine.Top;
                        }
                    case "bottom":
                        {
                            return SSystemLine.Bottom;
                        }
                    case "left":
                        {
                            return SSystemLine.Left;
                        }
                    case "right":
                        {
                            return SSystemLine.Right;
                        }
                    case "top left":
                        {
                            return SSystemLine.Top_left;
                        }
                    case "top right":
                        {
                            return SSystemLine.Top_right;
                        }
                    case "bottom left":
                        {
                            return SSystemLine.Bottom_left;
                        }
                    case "bottom right":
                        {
                            return SSystemLine.Bottom_right;
                        }
                    default:
                        {
                            return SSystemLine.undefined;
                        }
                }
            }
            else
            {
                return SSystemLine.undefined;
            }
        }

        /// <summary>
        /// Expects the axis letter followed by " vertical", e.g. "Z vertical" gives Z_vertical; a
        /// bare "z" gives undefined.
        /// </summary>
        public static ModGlobalCoordinateSystem GetModGlobalCoordinateSystem(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "x vertical":
                        {
                            return ModGlobalCoordinateSystem.X_vertical;
                        }
                    case "y vertical":
                        {
                            return ModGlobalCoordinateSystem.Y_vertical;
                        }
                    case "z vertical":
                        {
                            return ModGlobalCoordinateSystem.Z_vertical;
                        }
                    default:
                        {
                            return ModGlobalCoordinateSystem.undefined;
                        }
                }
            }
            else
            {
                return ModGlobalCoordinateSystem.undefined;
            }
        }

        /// <summary>
        /// The accepted texts are the member names lowercased and written together, e.g. "YMinusZX"
        /// or "yminuszx" gives YMinusZX; any separator in the text makes it miss.
        /// </summary>
        public static ModLCSOfXrossSection GetModLCSOfXrossSection(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "zyx":
                        {
                            return ModLCSOfXrossSection.ZYX;
                        }
                    case "minusyzx":
                        {
                            return ModLCSOfXrossSection.MinusYZX;
                        }
                    case "minuszminusyx":
                        {
                            return ModLCSOfXrossSection.MinusZMinusYX;
                        }
                    case "yminuszx":
                        {
                            return ModLCSOfXrossSection.YMinusZX;
                        }
                    case "yzminusx":
                        {
                            return ModLCSOfXrossSection.YZMinusX;
                        }
                    case "minuszyminusx":
                        {
                            return ModLCSOfXrossSection.MinusZYMinusX;
                        }
                    case "minusyminuszminusx":
                        {
                            return ModLCSOfXrossSection.MinusYMinusZMinusX;
                        }
                    case "zminusyminusx":
                        {
                            return ModLCSOfXrossSection.ZMinusYMinusX;
                        }
                    default:
                        {
                            return ModLCSOfXrossSection.undefined;
                        }
                }
            }
            else
            {
                return ModLCSOfXrossSection.undefined;
            }
        }

        /// <summary>
        /// Two values are recognised, "metric" and "imperial" in any case; everything else,
        /// including an empty string, gives undefined.
        /// </summary>
        public static ModSystemOfUnits GetModSystemOfUnits(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "metric":
                        {
                            return ModSystemOfUnits.Metric;
                        }
                    case "imperial":
                        {
                            return ModSystemOfUnits.Imperial;
                        }
                    default:
                        {
                            return ModSystemOfUnits.undefined;
                        }
                }
            }
            else
            {
                return ModSystemOfUnits.undefined;
            }
        }

        /// <summary>
        /// Matches the code together with its bracketed annex name, e.g. "EC-DIN-EN (German NA)"
        /// gives EC_DIN_EN while "EC-DIN-EN" alone gives undefined; only "ec-standard-en", "ibc"
        /// and "nbr" are matched without a suffix.
        /// </summary>
        public static ModNationalCode GetModNationalCode(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "ec-standard-en":
                        {
                            return ModNationalCode.EC_Standard_EN;
                        }
                    case "ec-onorm-en (austrian na)":
                        {
                            return ModNationalCode.EC_ONORM_EN;
                        }
                    case "ec-nbn-en (belgian na)":
                        {
                            return ModNationalCode.EC_NBN_EN;
                        }
                    case "ec-bs-en (british na)":
                        {
                            return ModNationalCode.EC_BS_EN;
                        }
                    case "ec-cys-en (cypriot na)":
                        {
                            return ModNationalCode.EC_CYS_EN;
                        }
                    case "ec-csn-en (czech na)":
                        {
                            return ModNationalCode.EC_CSN_EN;
                        }
                    case "ec-ds-en (danish na)":
                        {
                            return ModNationalCode.EC_DS_EN;
                        }
                    case "ec-nen-en (dutch na)":
                        {
                            return ModNationalCode.EC_NEN_EN;
                        }
                    case "ec-sfs-en (finnish na)":
                        {
                            return ModNationalCode.EC_SFS_EN;
                        }
                    case "ec-nf-en (french na)":
                        {
                            return ModNationalCode.EC_NF_EN;
                        }
                    case "ec-din-en (german na)":
                        {
                            return ModNationalCode.EC_DIN_EN;
                        }
                    case "ec-elot-en (greek na)":
                        {
                            return ModNationalCode.EC_ELOT_EN;
                        }
                    case "ec-is-en (irish na)":
                        {
                            return ModNationalCode.EC_IS_EN;
                        }
                    case "ec-uni-en (italian na)":
                        {
                            return ModNationalCode.EC_UNI_EN;
                        }
                    case "ec-lu-en (luxembourgian na)":
                        {
                            return ModNationalCode.EC_LU_EN;
                        }
                    case "ec-ms-en (malaysian na)":
                        {
                            return ModNationalCode.EC_MS_EN;
                        }
                    case "ec-ns-en (norwegian na)":
                        {
                            return ModNationalCode.EC_NS_EN;
                        }
                    case "ec-pn-en (polish na)":
                        {
                            return ModNationalCode.EC_PN_EN;
                        }
                    case "ec-sr-en (romanian na)":
                        {
                            return ModNationalCode.EC_SR_EN;
                        }
                    case "ec-ss-en (singaporean na)":
                        {
                            return ModNationalCode.EC_SS_EN_SING;
                        }
                    case "ec-stn-en (slovakian na)":
                        {
                            return ModNationalCode.EC_STN_EN;
                        }
                    case "ec-sist-en (slovenian na)":
                        {
                            return ModNationalCode.EC_SIST_EN;
                        }
                    case "ec-une-en (spanish na)":
                        {
                            return ModNationalCode.EC_UNE_EN;
                        }
                    case "ec-ss-en (swedish na)":
                        {
                            return ModNationalCode.EC_SS_EN_SWED;
                        }
                    case "ibc":
                        {
                            return ModNationalCode.IBC;
                        }
                    case "nbr":
                        {
                            return ModNationalCode.NBR;
                        }
                    default:
                        {
                            return ModNationalCode.undefined;
                        }
                }
            }
            else
            {
                return ModNationalCode.undefined;
            }
        }

        /// <summary>
        /// Shares the words "permanent", "variable" and "accidental" with GetLoadCaseActionType but
        /// returns a load-group enum, which additionally accepts seismic, moving, tensioning and
        /// fire.
        /// </summary>
        public static SLoadGroupType GetLoadGroupType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "permanent":
                        {
                            return SLoadGroupType.Permanent;
                        }
                    case "variable":
                        {
                            return SLoadGroupType.Variable;
                        }
                    case "accidental":
                        {
                            return SLoadGroupType.Accidental;
                        }
                    case "seismic":
                        {
                            return SLoadGroupType.Seismic;
                        }
                    case "moving":
                        {
                            return SLoadGroupType.Moving;
                        }
                    case "tensioning":
                        {
                            return SLoadGroupType.Tensioning;
                        }
                    case "fire":
                        {
                            return SLoadGroupType.Fire;
                        }
                    default:
                        {
                            return SLoadGroupType.undefined;
                        }
                }
            }
            else
            {
                return SLoadGroupType.undefined;
            }
        }

        /// <summary>
        /// Three words are recognised; "standard" here gives SLoadGroupRelationType.Standard, a
        /// different enum from the one the same word gives in the other converters.
        /// </summary>
        public static SLoadGroupRelationType GetLoadGroupRelationType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "exclusive":
                        {
                            return SLoadGroupRelationType.Exclusive;
                        }
                    case "standard":
                        {
                            return SLoadGroupRelationType.Standard;
                        }
                    case "together":
                        {
                            return SLoadGroupRelationType.Together;
                        }
                    default:
                        {
                            return SLoadGroupRelationType.undefined;
                        }
                }
            }
            else
            {
                return SLoadGroupRelationType.undefined;
            }
        }

        /// <summary>
        /// Only three words are recognised here; "seismic", valid for GetLoadGroupType, gives
        /// undefined for a load case's action type.
        /// </summary>
        public static SLoadCaseActionType GetLoadCaseActionType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "permanent":
                        {
                            return SLoadCaseActionType.Permanent;
                        }
                    case "variable":
                        {
                            return SLoadCaseActionType.Variable;
                        }
                    case "accidental":
                        {
                            return SLoadCaseActionType.Accidental;
                        }
                    default:
                        {
                            return SLoadCaseActionType.undefined;
                        }
                }
            }
            else
            {
                return SLoadCaseActionType.undefined;
            }
        }

        /// <summary>
        /// "self weight" needs the space to give SelfWeight; "selfweight" and "self-weight" give
        /// undefined. The other twelve values are single words.
        /// </summary>
        public static SLoadCaseLoadType GetLoadCaseLoadType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "self weight":
                        {
                            return SLoadCaseLoadType.SelfWeight;
                        }
                    case "others":
                        {
                            return SLoadCaseLoadType.Others;
                        }
                    case "prestress":
                        {
                            return SLoadCaseLoadType.Prestress;
                        }
                    case "dynamic":
                        {
                            return SLoadCaseLoadType.Dynamic;
                        }
                    case "static":
                        {
                            return SLoadCaseLoadType.Static;
                        }
                    case "temperature":
                        {
                            return SLoadCaseLoadType.Temperature;
                        }
                    case "wind":
                        {
                            return SLoadCaseLoadType.Wind;
                        }
                    case "snow":
                        {
                            return SLoadCaseLoadType.Snow;
                        }
                    case "maintenance":
                        {
                            return SLoadCaseLoadType.Maintenance;
                        }
                    case "fire":
                        {
                            return SLoadCaseLoadType.Fire;
                        }
                    case "moving":
                        {
                            return SLoadCaseLoadType.Moving;
                        }
                    case "seismic":
                        {
                            return SLoadCaseLoadType.Seismic;
                        }
                    case "standard":
                        {
                            return SLoadCaseLoadType.Standard;
                        }
                    default:
                        {
                            return SLoadCaseLoadType.undefined;
                        }
                }
            }
            else
            {
                return SLoadCaseLoadType.undefined;
            }
        }

        /// <summary>
        /// Four durations in any case; "instantaneous" is the only long word, and any other text
        /// gives undefined.
        /// </summary>
        public static SLoadCaseDuration GetLoadCaseDuration(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "long":
                        {
                            return SLoadCaseDuration.Long;
                        }
                    case "medium":
                        {
                            return SLoadCaseDuration.Medium;
                        }
                    case "short":
                        {
                            return SLoadCaseDuration.Short;
                        }
                    case "instantaneous":
                        {
                            return SLoadCaseDuration.Instantaneous;
                        }
                    default:
                        {
                            return SLoadCaseDuration.undefined;
                        }
                }
            }
            else
            {
                return SLoadCaseDuration.undefined;
            }
        }

        /// <summary>
        /// The limit-state categories must include their bracketed expansion exactly, e.g. "SLS
        /// (Serviceability Limit State)"; the fallback is Not_defined, this enum's zero member.
        /// </summary>
        public static SLoadCombinationCategory GetLoadCombinationCategory(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "uls (ultimate limit state)":
                        {
                            return SLoadCombinationCategory.ULS;
                        }
                    case "sls (serviceability limit state)":
                        {
                            return SLoadCombinationCategory.SLS;
                        }
                    case "als (accidental limit state)":
                        {
                            return SLoadCombinationCategory.ALS;
                        }
                    case "according national standard":
                        {
                            return SLoadCombinationCategory.According_national_standard;
                        }
                    default:
                        {
                            return SLoadCombinationCategory.Not_defined;
                        }
                }
            }
            else
            {
                return SLoadCombinationCategory.Not_defined;
            }
        }

        /// <summary>
        /// Spacing and punctuation must match, e.g. "EN-ULS (STR/GEO) Set B" gives
        /// EN_ULS_STR_GEO_Set_B and "IBC-ASD seismic" gives IBC_ASD_seismic; a missing hyphen or
        /// bracket gives undefined.
        /// </summary>
        public static SLoadCombinationNationalStandard GetLoadCombinationNationalStandard(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "en-uls (str/geo) set b":
                        {
                            return SLoadCombinationNationalStandard.EN_ULS_STR_GEO_Set_B;
                        }
                    case "en-uls (str/geo) set c":
                        {
                            return SLoadCombinationNationalStandard.EN_ULS_STR_GEO_Set_C;
                        }
                    case "en-accidental 1":
                        {
                            return SLoadCombinationNationalStandard.EN_Accidental_1;
                        }
                    case "en-accidental 2":
                        {
                            return SLoadCombinationNationalStandard.EN_Accidental_2;
                        }
                    case "en-seismic":
                        {
                            return SLoadCombinationNationalStandard.EN_Seismic;
                        }
                    case "en-sls characteristic":
                        {
                            return SLoadCombinationNationalStandard.EN_SLS_Characteristic;
                        }
                    case "en-sls frequent":
                        {
                            return SLoadCombinationNationalStandard.EN_SLS_Frequent;
                        }
                    case "en-sls quasi-permanent":
                        {
                            return SLoadCombinationNationalStandard.EN_SLS_Quasi_permanent;
                        }
                    case "ibc-lrfd ultimate":
                        {
                            return SLoadCombinationNationalStandard.IBC_LRFD_ultimate;
                        }
                    case "ibc-asd ultimate":
                        {
                            return SLoadCombinationNationalStandard.IBC_ASD_ultimate;
                        }
                    case "ibc-asd serviceability":
                        {
                            return SLoadCombinationNationalStandard.IBC_ASD_serviceability;
                        }
                    case "ibc-asd seismic":
                        {
                            return SLoadCombinationNationalStandard.IBC_ASD_seismic;
                        }
                    case "ibc-lrfd seismic":
                        {
                            return SLoadCombinationNationalStandard.IBC_LRFD_seismic;
                        }
                    default:
                        {
                            return SLoadCombinationNationalStandard.undefined;
                        }
                }
            }
            else
            {
                return SLoadCombinationNationalStandard.undefined;
            }
        }

        /// <summary>
        /// Single-letter axes in either case plus "vector"; a signed direction such as "-z" gives
        /// undefined.
        /// </summary>
        public static SLoadDirection GetLoadDirection(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "x":
                        {
                            return SLoadDirection.X;
                        }
                    case "y":
                        {
                            return SLoadDirection.Y;
                        }
                    case "z":
                        {
                            return SLoadDirection.Z;
                        }
                    case "vector":
                        {
                            return SLoadDirection.Vector;
                        }
                    default:
                        {
                            return SLoadDirection.undefined;
                        }
                }
            }
            else
            {
                return SLoadDirection.undefined;
            }
        }

        /// <summary>
        /// Each value is a short phrase with single spaces, e.g. "On subregion edge" gives
        /// On_subregion_edge; underscore forms give undefined.
        /// </summary>
        public static SLoadForceAction GetLoadPointForceAction(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "on beam":
                        {
                            return SLoadForceAction.On_beam;
                        }
                    case "in node":
                        {
                            return SLoadForceAction.In_node;
                        }
                    case "on edge":
                        {
                            return SLoadForceAction.On_edge;
                        }
                    case "on rib":
                        {
                            return SLoadForceAction.On_rib;
                        }
                    case "on subregion edge":
                        {
                            return SLoadForceAction.On_subregion_edge;
                        }
                    case "on opening edge":
                        {
                            return SLoadForceAction.On_opening_edge;
                        }
                    default:
                        {
                            return SLoadForceAction.undefined;
                        }
                }
            }
            else
            {
                return SLoadForceAction.undefined;
            }
        }

        /// <summary>
        /// Only "global" and "local" are recognised; the result feeds fields typed
        /// SLoadCoordinateSystem, not the string CoordinateSystem of StructuralPointActionFree.
        /// </summary>
        public static SLoadCoordinateSystem GetLoadCoordinateSystem(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "global":
                        {
                            return SLoadCoordinateSystem.Global;
                        }
                    case "local":
                        {
                            return SLoadCoordinateSystem.Local;
                        }
                    default:
                        {
                            return SLoadCoordinateSystem.undefined;
                        }
                }
            }
            else
            {
                return SLoadCoordinateSystem.undefined;
            }
        }

        /// <summary>
        /// Needs the space in "from start" and "from end"; "fromstart" gives undefined.
        /// </summary>
        public static SLoadOrigin GetLoadOrigin(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "from start":
                        {
                            return SLoadOrigin.From_start;
                        }
                    case "from end":
                        {
                            return SLoadOrigin.From_end;
                        }
                    default:
                        {
                            return SLoadOrigin.undefined;
                        }
                }
            }
            else
            {
                return SLoadOrigin.undefined;
            }
        }

        /// <summary>
        /// Two values, "absolute" and "relative"; any other text leaves the definition undefined.
        /// </summary>
        public static SLoadCoordinateDefinition GetLoadCoordinateDefinition(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "absolute":
                        {
                            return SLoadCoordinateDefinition.Absolute;
                        }
                    case "relative":
                        {
                            return SLoadCoordinateDefinition.Relative;
                        }
                    default:
                        {
                            return SLoadCoordinateDefinition.undefined;
                        }
                }
            }
            else
            {
                return SLoadCoordinateDefinition.undefined;
            }
        }

        /// <summary>
        /// Accepts both "trapez" and "trapezoidal" for Trapezoidal; the direction values are
        /// written without spaces or separators.
        /// </summary>
        public static SCurveActionDistribution GetCurveActionDistribution(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "uniform":
                        {
                            return SCurveActionDistribution.Uniform;
                        }
                    case "trapez":
                    case "trapezoidal":
                        {
                            return SCurveActionDistribution.Trapezoidal;
                        }
                    case "directionx":
                        {
                            return SCurveActionDistribution.DirectionX;
                        }
                    case "directiony":
                        {
                            return SCurveActionDistribution.DirectionY;
                        }
                    case "directionxy":
                        {
                            return SCurveActionDistribution.DirectionXY;
                        }
                    default:
                        {
                            return SCurveActionDistribution.undefined;
                        }
                }
            }
            else
            {
                return SCurveActionDistribution.undefined;
            }
        }

        /// <summary>
        /// Only "length" and "projection" are recognised, in any case.
        /// </summary>
        public static SCurveActionLocation GetCurveActionLocation(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "length":
                        {
                            return SCurveActionLocation.Length;
                        }
                    case "projection":
                        {
                            return SCurveActionLocation.Projection;
                        }
                    default:
                        {
                            return SCurveActionLocation.undefined;
                        }
                }
            }
            else
            {
                return SCurveActionLocation.undefined;
            }
        }

        /// <summary>
        /// Only "full" and "span" are recognised, in any case.
        /// </summary>
        public static SCurveActionExtent GetCurveActionExtent(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "full":
                        {
                            return SCurveActionExtent.Full;
                        }
                    case "span":
                        {
                            return SCurveActionExtent.Span;
                        }
                    default:
                        {
                            return SCurveActionExtent.undefined;
                        }
                }
            }
            else
            {
                return SCurveActionExtent.undefined;
            }
        }

        /// <summary>
        /// The same converter serves surface and curve thermal records, since both hold this enum;
        /// only "constant" and "linear" are recognised.
        /// </summary>
        public static SSurfaceActionThermalVariation GetSurfaceActionThermalVariation(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "constant":
                        {
                            return SSurfaceActionThermalVariation.Constant;
                        }
                    case "linear":
                        {
                            return SSurfaceActionThermalVariation.Linear;
                        }
                    default:
                        {
                            return SSurfaceActionThermalVariation.undefined;
                        }
                }
            }
            else
            {
                return SSurfaceActionThermalVariation.undefined;
            }
        }

        /// <summary>
        /// Moment axes are written with the leading m, e.g. "My" gives My; a bare "y" gives
        /// undefined, unlike GetLoadDirection.
        /// </summary>
        public static SPointMomentDirection GetPointMomentDirection(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "mx":
                        {
                            return SPointMomentDirection.Mx;
                        }
                    case "my":
                        {
                            return SPointMomentDirection.My;
                        }
                    case "mz":
                        {
                            return SPointMomentDirection.Mz;
                        }
                    case "vector":
                        {
                            return SPointMomentDirection.Vector;
                        }
                    default:
                        {
                            return SPointMomentDirection.undefined;
                        }
                }
            }
            else
            {
                return SPointMomentDirection.undefined;
            }
        }

        /// <summary>
        /// "beams and edges" needs single spaces to give Beams_and_edges; "nodes" and "edges" are
        /// single words.
        /// </summary>
        public static SSurfaceActionDistributionType GetSSurfaceActionDistributionType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "nodes":
                        {
                            return SSurfaceActionDistributionType.Nodes;
                        }
                    case "edges":
                        {
                            return SSurfaceActionDistributionType.Edges;
                        }
                    case "beams and edges":
                        {
                            return SSurfaceActionDistributionType.Beams_and_edges;
                        }
                    default:
                        {
                            return SSurfaceActionDistributionType.undefined;
                        }
                }
            }
            else
            {
                return SSurfaceActionDistributionType.undefined;
            }
        }

        /// <summary>
        /// Matches "one way - x" and "one way - y" with a space on each side of the hyphen, and
        /// "two way" with one space.
        /// </summary>
        public static SSurfaceDistributionTo GetSSurfaceDistributionTo(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "one way - x":
                        {
                            return SSurfaceDistributionTo.One_way_X;
                        }
                    case "one way - y":
                        {
                            return SSurfaceDistributionTo.One_way_Y;
                        }
                    case "two way":
                        {
                            return SSurfaceDistributionTo.Two_way;
                        }
                    default:
                        {
                            return SSurfaceDistributionTo.undefined;
                        }
                }
            }
            else
            {
                return SSurfaceDistributionTo.undefined;
            }
        }

        /// <summary>
        /// The four hinge words are recognised in any case; the helpers GetHingeBit and GetHingeStr
        /// then treat Hinged like undefined.
        /// </summary>
        public static SHingesType GetSHingesType(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "fixed":
                        {
                            return SHingesType.Fixed;
                        }
                    case "hinged":
                        {
                            return SHingesType.Hinged;
                        }
                    case "sliding":
                        {
                            return SHingesType.Sliding;
                        }
                    case "custom":
                        {
                            return SHingesType.Custom;
                        }
                    default:
                        {
                            return SHingesType.undefined;
                        }
                }
            }
            else
            {
                return SHingesType.undefined;
            }
        }

        /// <summary>
        /// Multi-word values need single spaces, e.g. "Flexible compression only" gives
        /// Flexible_compression_only and "non linear" gives Non_linear; "non-linear" gives
        /// undefined.
        /// </summary>
        public static STypePointSupport GetSTypePointSupport(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "rigid":
                        {
                            return STypePointSupport.Rigid;
                        }
                    case "free":
                        {
                            return STypePointSupport.Free;
                        }
                    case "flexible":
                        {
                            return STypePointSupport.Flexible;
                        }
                    case "compression only":
                        {
                            return STypePointSupport.Compression_only;
                        }
                    case "tension only":
                        {
                            return STypePointSupport.Tension_only;
                        }
                    case "flexible compression only":
                        {
                            return STypePointSupport.Flexible_compression_only;
                        }
                    case "flexible tension only":
                        {
                            return STypePointSupport.Flexible_tension_only;
                        }
                    case "non linear":
                        {
                            return STypePointSupport.Non_linear;
                        }
                    default:
                        {
                            return STypePointSupport.undefined;
                        }
                }
            }
            else
            {
                return STypePointSupport.undefined;
            }
        }

        /// <summary>
        /// "none" gives None, which is distinct from the undefined returned for empty or unknown
        /// text.
        /// </summary>
        public static STypePosition GetSTypePosition(string val)
        {
            if (val != "" && val != null)
            {
                val = val.ToLower();
                switch (val)
                {
                    case "none":
                        {
                            return STypePosition.None;
                        }
                    case "begin":
                        {
                            return STypePosition.Begin;
                        }
                    case "end":
                        {
                            return STypePosition.End;
                        }
                    case "both":
                        {
                            return STypePosition.Both;
                        }
                    default:
                        {
                            return STypePosition.undefined;
                        }
                }
            }
            else
            {
                return STypePosition.undefined;
            }
        }

        /// <summary>
        /// Returns a new three-value copy of the first node named nameEl, so changing the result
        /// does not touch the stored node. When the name is empty, null or not found the result has
        /// length 0, so callers must check Length before indexing.
        /// </summary>
        public static double[] GetCoordsByName(string nameEl)
        {
            double[] coords = new double[0];
            if (nameEl != "" && nameEl != null)
            {
                int cntPoints = ListStructuralPointConnection.Count();
                for (int g = 0; g < cntPoints; g++)
                {
                    if (ListStructuralPointConnection[g].Name == nameEl)
                    {
                        coords = new double[3] { ListStructuralPointConnection[g].Coordinate[0],
                                                 ListStructuralPointConnection[g].Coordinate[1], 
                                                 ListStructuralPointConnection[g].Coordinate[2] };
                        return coords;
                    }
                }
            }
            return coords;
        }

        /// <summary>
        /// Returns the GUIDMaterial of the first entry whose NameMaterial equals nameMat exactly,
        /// case included; on a miss it returns the empty string, the same value an entry with an
        /// empty GUID would give.
        /// </summary>
        public static string GetMaterialByName(string nameMat)
        {
            string val = "";
            if (nameMat != "" && nameMat != null)
            {
                int cnt = ListMaterial.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListMaterial[g].NameMaterial == nameMat)
                    {
                        return ListMaterial[g].GUIDMaterial;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns the stored TypeMat of the first name match; on a miss it returns the int 0 boxed
        /// as object, not a TYPE_MAT member, so Equals against a boxed enum value is false for a
        /// miss.
        /// </summary>
        public static object GetTypeMaterialByName(string nameMat)
        {
            if (nameMat != "" && nameMat != null)
            {
                int cnt = ListMaterial.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListMaterial[g].NameMaterial == nameMat)
                    {
                        return ListMaterial[g].TypeMat;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Same as the by-name lookup but matching GUIDMaterial; an empty or null GUID skips the
        /// scan and returns the boxed int 0.
        /// </summary>
        public static object GetTypeMaterialByGUID(string guidMat)
        {
            if (guidMat != "" && guidMat != null)
            {
                int cnt = ListMaterial.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListMaterial[g].GUIDMaterial == guidMat)
                    {
                        return ListMaterial[g].TypeMat;
                    }
                }
            }
            return 0;
        }

        /// <summary>
        /// Returns IDLoadCase of the first exact name match and -1 on a miss, unlike the member
        /// lookups, which return 0 on a miss.
        /// </summary>
        public static int GetLoadCaseByName(string name)
        {
            if (name != "" && name != null)
            {
                int cnt = ListLoadCase.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListLoadCase[g].NameLoadCase == name)
                    {
                        return ListLoadCase[g].IDLoadCase;
                    }
                }
            }
            return -1;
        }

        /// <summary>
        /// Unlike the other lookups it does not stop at the first match: the loop runs to the end,
        /// so with entries A (ID 5) and A (ID 9) it returns 9 and the second entry's GUID. param
        /// starts as a one-element array holding 0 and keeps that value when the winning entry's
        /// param is null. Returns 0 when nothing matches.
        /// </summary>
        public static int GetSectionByName(string nameSec, out string GUIDMaterial, out object param)
        {
            int val = 0;
            GUIDMaterial = "";
            param = new object[] { 0 };
            if (nameSec != "" && nameSec != null)
            {
                int cnt = ListSection.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListSection[g].NameSection == nameSec)
                    {
                        val = ListSection[g].IDSection;
                        GUIDMaterial = ListSection[g].GUIDMaterial;
                        if (ListSection[g].param != null)
                        {
                            param = ListSection[g].param;
                        }
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns the Parameters list of the first section with that name, the stored list object
        /// itself, or a new empty list on a miss, so an empty result can also mean the section
        /// exists but has no parameters.
        /// </summary>
        public static List<double> GetParamSectionByName(string nameSec)
        {
            List<double> Parameters = new List<double>();
            if (nameSec != "" && nameSec != null)
            {
                int cnt = ListStructuralCrossSection.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListStructuralCrossSection[g].NameSection == nameSec)
                    {
                        Parameters = ListStructuralCrossSection[g].Parameters;
                        break;
                    }
                }
            }
            return Parameters;
        }

        /// <summary>
        /// Builds one flat coordinate list for a General cross-section from the composite shape
        /// named by its Profile. ListStructuralCrossSection, ListCompositeShapeDef and ListMaterial
        /// all have to be filled first, since the section, its shape and its material GUID are each
        /// looked up here.
        /// </summary>
        public static List<double> GetSectionContour(string nameSec, out string GUIDMaterial)
        {
            List<double> Parameters = new List<double>();
            GUIDMaterial = "";
            if (nameSec != "" && nameSec != null)
            {
                List<List<double>> PolyContour = new List<List<double>>();
                int cnt = ListStructuralCrossSection.Count();
                int cntDef = ListCompositeShapeDef.Count();
                // The outer loop does not stop on a hit, so when several General sections share
                // the name, the last one with a resolvable Profile decides PolyContour, while
                // GUIDMaterial comes from the last matching section.
                for (int g = 0; g < cnt; g++)
                {
                    if (ListStructuralCrossSection[g].NameSection == nameSec && ListStructuralCrossSection[g].CrossSectionType == SCrossSectionType.General)
                    {
                        // GUIDMaterial is set as soon as the section matches, even if the shape
                        // search below finds nothing, so a caller can get a material GUID together
                        // with an empty point list.
                        GUIDMaterial = GetMaterialByName(ListStructuralCrossSection[g].NameMaterial);
                        if (ListStructuralCrossSection[g].Profile != "")
                        {
                            for (int j = 0; j < cntDef; j++)
                            {
                                // The first shape definition with a matching Name is taken;
                                // PolyContour then refers to that definition's own list, which is
                                // read here but not changed.
                                if (ListStructuralCrossSection[g].Profile == ListCompositeShapeDef[j].Name)
                                {
                                    PolyContour = ListCompositeShapeDef[j].PolygonContour;
                                    break;
                                }
                            }
                        }
                    }
                }
                if (PolyContour.Count > 0)
                {
                    List<double> Points = new List<double>();
                    // Inner lists are appended one after another, so the result has no separators
                    // between points and relies on every point taking the same number of slots.
                    for (int i = 0; i < PolyContour.Count; i++)
                    {
                        List<double> Points2 = PolyContour[i];
                        int cntPnt2 = Points2.Count;
                        for (int j = 0; j < cntPnt2; j++)
                        {
                            Points.Add(Points2[j]);
                        }
                        // A two-value point gets a 0 appended so it takes three slots like a
                        // three-value point; e.g. [[0,0],[0.2,0],[0.2,0.4,0]] becomes 0,0,0,
                        // 0.2,0,0, 0.2,0.4,0. A point with one or four values is copied unpadded
                        // and shifts every later point.
                        if (cntPnt2 == 2)
                        {
                            Points.Add(0);
                        }
                    }
                    // If the contour lists are all empty, Points stays empty and the method falls
                    // through to the empty Parameters list; either way the caller gets an empty
                    // list.
                    if (Points.Count > 0)
                    {
                        return Points;
                    }
                }
            }
            return Parameters;
        }

        /// <summary>
        /// Returns IDObj of the first surface map with that name, or 0 on a miss, so a miss and an
        /// object whose IDObj is 0 look the same to the caller.
        /// </summary>
        public static int GetIDSurfaceMemberByName(string nameObj)
        {
            int val = 0;
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListSurfaceMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListSurfaceMember[g].NameObj == nameObj)
                    {
                        return ListSurfaceMember[g].IDObj;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns TypeObj of the first surface map with that name, or 0 on a miss; 0 is also
        /// SElementType.SL_C, so a miss reads like an undecided slab or wall type.
        /// </summary>
        public static int GetTypeSurfaceMemberByName(string nameObj)
        {
            int val = 0;
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListSurfaceMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListSurfaceMember[g].NameObj == nameObj)
                    {
                        return ListSurfaceMember[g].TypeObj;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns IDObj of the first curve map with that name; on a miss, or for empty or null
        /// input, it returns 0.
        /// </summary>
        public static int GetIDCurveMemberByName(string nameObj)
        {
            int val = 0;
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListCurveMember[g].NameObj == nameObj)
                    {
                        return ListCurveMember[g].IDObj;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns TypeObj of the first curve map with that name; on a miss, or for empty or null
        /// input, it returns 0.
        /// </summary>
        public static int GetTypeCurveMemberByName(string nameObj)
        {
            int val = 0;
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListCurveMember[g].NameObj == nameObj)
                    {
                        return ListCurveMember[g].TypeObj;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Returns the stored Nodes array itself, not a copy, so writing into the result changes
        /// the member; on a miss it returns a new empty array.
        /// </summary>
        public static string[] GetNodesCurveMemberByName(string nameObj)
        {
            string[] val = new string[0];
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListStructuralCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListStructuralCurveMember[g].Name == nameObj)
                    {
                        return ListStructuralCurveMember[g].Nodes;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Scans to the end without stopping, so for duplicate names the last member's begin and
        /// end nodes are returned; on a miss both entries stay empty strings.
        /// </summary>
        public static string[] GetBeginEndNodesCurveMemberByName(string nameObj)
        {
            string[] val = new string[2] { "", "" };
            if (nameObj != "" && nameObj != null)
            {
                int cnt = ListStructuralCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ListStructuralCurveMember[g].Name == nameObj)
                    {
                        val[0] = ListStructuralCurveMember[g].BeginNode;
                        val[1] = ListStructuralCurveMember[g].EndNode;
                    }
                }
            }
            return val;
        }

        /// <summary>
        /// Lists the name of every curve member whose Nodes contains elemNode, in list order; the
        /// break means a member that lists the node twice is added once.
        /// </summary>
        public static List<string> GetCurveMemberByNode(string elemNode)
        {
            List<string> coords = new List<string>();
            if (elemNode != "" && elemNode != null)
            {
                int cnt = ListStructuralCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    int cntNd = ListStructuralCurveMember[g].Nodes.Length;
                    for (int y = 0; y < cntNd; y++)
                    {
                        if (ListStructuralCurveMember[g].Nodes[y] == elemNode)
                        {
                            coords.Add(ListStructuralCurveMember[g].Name);
                            break;
                        }
                    }
                }
            }
            return coords;
        }

        /// <summary>
        /// Same as the curve version but over surface members: every member whose Nodes contains
        /// elemNode appears once, in list order.
        /// </summary>
        public static List<string> GetSurfaceMemberByNode(string elemNode)
        {
            List<string> coords = new List<string>();
            if (elemNode != "" && elemNode != null)
            {
                int cnt = ListStructuralSurfaceMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    int cntNd = ListStructuralSurfaceMember[g].Nodes.Length;
                    for (int y = 0; y < cntNd; y++)
                    {
                        if (ListStructuralSurfaceMember[g].Nodes[y] == elemNode)
                        {
                            coords.Add(ListStructuralSurfaceMember[g].Name);
                            break;
                        }
                    }
                }
            }
            return coords;
        }

        /// <summary>
        /// The argument is a node name: both map lists are searched by ListNodes and each hit
        /// overwrites the result, so a matching surface map replaces any matching curve map and the
        /// last match wins. Returns {TypeObj, IDObj}, or an empty array when no map lists the node.
        /// </summary>
        public static int[] GetIDMemberByName(string elemNode)
        {
            int[] coords = new int[0];
            if (elemNode != "" && elemNode != null)
            {
                int cnt = ListCurveMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    // A map whose ListNodes is null is passed to ServiceFun.IsStringInList as is;
                    // the maps have no Init, so ListNodes must be assigned before they are stored.
                    if (ServiceFun.IsStringInList(ListCurveMember[g].ListNodes, elemNode))
                    {
                        coords = new int[2] { ListCurveMember[g].TypeObj, ListCurveMember[g].IDObj };
                    }
                }
                cnt = ListSurfaceMember.Count();
                for (int g = 0; g < cnt; g++)
                {
                    if (ServiceFun.IsStringInList(ListSurfaceMember[g].ListNodes, elemNode))
                    {
                        coords = new int[2] { ListSurfaceMember[g].TypeObj, ListSurfaceMember[g].IDObj };
                    }
                }
            }
            return coords;
        }

        /// <summary>
        /// Encodes a hinge as an int: 1 for Fixed, 2 for Sliding, 3 for Hinged or undefined, and
        /// for Custom a six-bit mask moved up by 8, one bit per Rigid direction (bit 0 ux, 1 uy, 2
        /// uz, 3 fix, 4 fiy, 5 fiz).
        /// </summary>
        public static int GetHingeBit(SHingesType Type, STypePointSupport ux, STypePointSupport uy, STypePointSupport uz,
                                                        STypePointSupport fix, STypePointSupport fiy, STypePointSupport fiz)
        {
            int val = 3;

            if (Type == SHingesType.Custom)
            {
                int val2 = 0;
                if (ux == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 0);
                }
                if (uy == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 1);
                }
                if (uz == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 2);
                }
                if (fix == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 3);
                }
                if (fiy == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 4);
                }
                if (fiz == STypePointSupport.Rigid)
                {
                    val2 = val2 | (1 << 5);
                }
                // Example: Custom with ux and fiz Rigid gives val2 = 1 | 32 = 33 and a result of
                // 33 << 8 = 8448. Custom codes are multiples of 256, so they never equal 1, 2 or
                // 3; a Custom hinge with no Rigid direction gives 0.
                val = (0 | (val2 << 8));
            }
            else if (Type == SHingesType.Fixed)
            {
                val = 1;
            }
            else if (Type == SHingesType.Sliding)
            {
                val = 2;
            }
            return val;
        }

        /// <summary>
        /// Builds a text label that starts with pos: "X" for Fixed, "O" for Sliding, "Ø" for Hinged
        /// or undefined, and for Custom "Δ[...]" listing the Rigid directions comma-separated in
        /// the order x, y, z, ux, uy, uz.
        /// </summary>
        public static string GetHingeStr(SHingesType Type, STypePointSupport ux, STypePointSupport uy, STypePointSupport uz,
                                                    STypePointSupport fix, STypePointSupport fiy, STypePointSupport fiz, string pos)
        {
            string val = "Ø";
            if (Type == SHingesType.Custom)
            {
                string val2 = "";
                if (ux == STypePointSupport.Rigid)
                {
                    val2 = val2 + "x";
                }
                if (uy == STypePointSupport.Rigid)
                {
                    // The comma is added only when something is already written, so the list never
                    // starts with a separator and a single Rigid direction gives, e.g., "Δ[z]".
                    if (val2 != "")
                    {
                        val2 = val2 + ",";
                    }
                    val2 = val2 + "y";
                }
                if (uz == STypePointSupport.Rigid)
                {
                    if (val2 != "")
                    {
                        val2 = val2 + ",";
                    }
                    val2 = val2 + "z";
                }
                if (fix == STypePointSupport.Rigid)
                {
                    if (val2 != "")
                    {
                        val2 = val2 + ",";
                    }
                    // The rotation fields fix, fiy and fiz are written as "ux", "uy" and "uz".
                    // Example: Custom with uy and fix Rigid and pos "B" gives "BΔ[y,ux]"; Custom
                    // with none Rigid gives "BΔ[]".
                    val2 = val2 + "ux";
                }
                if (fiy == STypePointSupport.Rigid)
                {
                    if (val2 != "")
                    {
                        val2 = val2 + ",";
                    }
                    val2 = val2 + "uy";
                }
                if (fiz == STypePointSupport.Rigid)
                {
                    if (val2 != "")
                    {
                        val2 = val2 + ",";
                    }
                    val2 = val2 + "uz";
                }
                val = "Δ[" + val2 + "]";
            }
            else if (Type == SHingesType.Fixed)
            {
                val = "X";
            }
            else if (Type == SHingesType.Sliding)
            {
                val = "O";
            }
            return pos + val;
        }
    }
}
