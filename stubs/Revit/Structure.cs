// Stand-in for the Revit 2024 structural API (Autodesk.Revit.DB.Structure): analytical members and panels
// with their physical associations, load cases, loads and boundary conditions.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB.Structure
{
    /// <summary>
    /// Analytical elements, loads, load cases and boundary conditions; the model-file reader sets
    /// their state through internal members, and Revit-shaped getters read it back. A member's
    /// local axes run along its curve, turned by the angle in parameter -1150501. A panel's x runs
    /// along its first tessellated edge, and its z is the summed normal of a fan of triangles from
    /// the first point. The association manager is kept per Document in a static table and links
    /// analytical and physical ids both ways.
    /// </summary>
    public enum AnalyzeAs { Gravity = 1, Lateral, GravityLateral, Foundation, SlabOneWay, SlabTwoWay, NotForModelBehavior, NotApplicable }
    public enum LoadOrientTo { Project, WorkPlane, HostLocalCoordinateSystem }

    public abstract class AnalyticalElement : Element
    {
        public AnalyzeAs AnalyzeAs { get; internal set; } = AnalyzeAs.Gravity;
        public ElementId MaterialId { get; internal set; } = ElementId.InvalidElementId;
        public abstract Transform GetTransform();
    }

    public class AnalyticalMember : AnalyticalElement
    {
        internal Curve m_Curve;
        public ElementId SectionTypeId { get; internal set; } = ElementId.InvalidElementId;
        public Curve GetCurve() { return m_Curve; }
        // x along the member, y and z turned about it by the section's rotation
        public override Transform GetTransform()
        {
            Transform t = Transform.Along(m_Curve.GetEndPoint(0), m_Curve.GetEndPoint(1) - m_Curve.GetEndPoint(0));
            double a = get_Parameter((BuiltInParameter)(-1150501)).AsDouble();
            XYZ y = t.BasisY * Math.Cos(a) + t.BasisZ * Math.Sin(a);
            return new Transform { Origin = t.Origin, BasisX = t.BasisX, BasisY = y, BasisZ = t.BasisX.CrossProduct(y) };
        }

        public Transform GetLocalCoordinateSystem(XYZ point)
        {
            Transform t = GetTransform();
            t.Origin = point;
            return t;
        }

        public override GeometryElement get_Geometry(Options options) { return new GeometryElement(new GeometryObject[] { m_Curve }); }
    }

    public class AnalyticalOpening : AnalyticalElement
    {
        internal CurveLoop m_Contour;
        public CurveLoop GetOuterContour() { return m_Contour; }
        public override Transform GetTransform() { return Transform.Identity; }
    }

    public class AnalyticalPanel : AnalyticalElement
    {
        internal CurveLoop m_Contour;
        internal readonly HashSet<ElementId> m_Openings = new HashSet<ElementId>();
        public double Thickness { get; internal set; }
        public CurveLoop GetOuterContour() { return m_Contour; }
        public ISet<ElementId> GetAnalyticalOpeningsIds() { return m_Openings; }

        // x along the first edge, z the normal of the contour's plane
        public override Transform GetTransform()
        {
            var pts = m_Contour.SelectMany(c => c.Tessellate()).ToList();
            XYZ x = (pts[1] - pts[0]).Normalize(), n = XYZ.Zero;
            for (int i = 1; i + 1 < pts.Count; i++)
                n = n + (pts[i] - pts[0]).CrossProduct(pts[i + 1] - pts[0]);
            n = n.Normalize();
            return new Transform { Origin = pts[0], BasisX = x, BasisY = n.CrossProduct(x), BasisZ = n };
        }

        public Transform GetLocalCoordinateSystem(XYZ point)
        {
            Transform t = GetTransform();
            t.Origin = point;
            return t;
        }

        public override GeometryElement get_Geometry(Options options) { return new GeometryElement(m_Contour.m_Curves); }
    }

    public class AnalyticalToPhysicalAssociationManager
    {
        internal readonly Dictionary<ElementId, ElementId> m_Links = new Dictionary<ElementId, ElementId>();
        static readonly Dictionary<Document, AnalyticalToPhysicalAssociationManager> s_Mgrs = new Dictionary<Document, AnalyticalToPhysicalAssociationManager>();

        public static AnalyticalToPhysicalAssociationManager GetAnalyticalToPhysicalAssociationManager(Document doc)
        {
            AnalyticalToPhysicalAssociationManager m;
            if (!s_Mgrs.TryGetValue(doc, out m))
                s_Mgrs[doc] = m = new AnalyticalToPhysicalAssociationManager();
            return m;
        }

        // the analytical element of a physical one, or the physical element of an analytical one
        public ElementId GetAssociatedElementId(ElementId id)
        {
            ElementId r;
            return m_Links.TryGetValue(id, out r) ? r : ElementId.InvalidElementId;
        }

        internal void Add(ElementId analytical, ElementId physical)
        {
            m_Links[analytical] = physical;
            m_Links[physical] = analytical;
        }
    }

    public class LoadNature : Element { }

    public class LoadCase : Element
    {
        public int Number { get; internal set; }
    }

    public class LoadBase : Element
    {
        public ElementId HostElementId { get; internal set; } = ElementId.InvalidElementId;
        public Element HostElement { get { return Document.GetElement(HostElementId); } }
        public bool IsHosted { get { return HostElementId != ElementId.InvalidElementId; } }
        public ElementId WorkPlaneId { get; internal set; } = ElementId.InvalidElementId;
        public LoadOrientTo OrientTo { get; internal set; }
        /// <summary>
        /// This stub has no setter and reads the id from the LOAD_CASE_ID parameter, whereas
        /// Revit's LoadBase.LoadCaseId can also be set.
        /// </summary>
        public ElementId LoadCaseId { get { return get_Parameter(BuiltInParameter.LOAD_CASE_ID).AsElementId(); } }
    }

    public class PointLoad : LoadBase
    {
        public XYZ Point { get; internal set; }
        public XYZ ForceVector { get; internal set; } = XYZ.Zero;
        public XYZ MomentVector { get; internal set; } = XYZ.Zero;
    }

    public class LineLoad : LoadBase
    {
        public XYZ StartPoint { get; internal set; }
        public XYZ EndPoint { get; internal set; }
        public XYZ ForceVector1 { get; internal set; } = XYZ.Zero;
        public XYZ ForceVector2 { get; internal set; } = XYZ.Zero;
        public XYZ MomentVector1 { get; internal set; } = XYZ.Zero;
        public XYZ MomentVector2 { get; internal set; } = XYZ.Zero;
        public bool IsUniform { get { return ForceVector1.IsAlmostEqualTo(ForceVector2) && MomentVector1.IsAlmostEqualTo(MomentVector2); } }
        public bool IsProjected { get; internal set; }
        public override GeometryElement get_Geometry(Options options) { return new GeometryElement(new GeometryObject[] { Line.CreateBound(StartPoint, EndPoint) }); }
    }

    public class AreaLoad : LoadBase
    {
        internal readonly List<CurveLoop> m_Loops = new List<CurveLoop>();
        internal readonly List<XYZ> m_RefPoints = new List<XYZ>();
        public XYZ ForceVector1 { get; internal set; } = XYZ.Zero;
        public XYZ ForceVector2 { get; internal set; } = XYZ.Zero;
        public XYZ ForceVector3 { get; internal set; } = XYZ.Zero;
        public int NumRefPoints { get { return m_RefPoints.Count; } }
        public XYZ GetRefPoint(int i) { return m_RefPoints[i]; }
        public bool IsProjected { get; internal set; }
        public IList<CurveLoop> GetLoops() { return m_Loops; }
    }

    public class BoundaryConditions : Element
    {
        internal Curve m_Curve;
        internal readonly List<CurveLoop> m_Loops = new List<CurveLoop>();
        public ElementId HostElementId { get; internal set; } = ElementId.InvalidElementId;
        public Element HostElement { get { return Document.GetElement(HostElementId); } }
        public XYZ Point { get; internal set; }
        public Curve GetCurve() { return m_Curve; }
        public IList<CurveLoop> GetLoops() { return m_Loops; }
    }
}
