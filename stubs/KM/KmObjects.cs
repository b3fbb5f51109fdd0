// Stand-in for the LIRA KM kernel (KM.dll COM server): the KM types the decompiled KM.cs / Math.cs name
// and nobody declares. Classes are created by KmCreator.New("Km.<Name>") as KM.<Name>.
// Lengths are in mm, forces in tf, as the add-in hands them in.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace KM
{
    /// <summary>
    /// This stub declares no members, unlike COM's IPersist with this IID, which declares one
    /// method of its own, GetClassID.
    /// </summary>
    [ComImport, Guid("0000010C-0000-0000-C000-000000000046"), InterfaceType(ComInterfaceType.InterfaceIsIUnknown)]
    public interface IPersist
    {
    }

    // an object that loads, openings and fixities can be tied to
    public interface IKmLinkedObj
    {
    }

    public interface IKmBeamSection
    {
    }

    // local coordinate system: origin and orthonormal axes in world coordinates
    public class KmUcs : IKmUcs
    {
        internal Point3D m_O;
        internal Vector3D m_X = V(1, 0, 0), m_Y = V(0, 1, 0), m_Z = V(0, 0, 1);

        internal static Vector3D V(double x, double y, double z) { return new Vector3D { x = x, y = y, z = z }; }
        internal static double Dot(Vector3D a, Vector3D b) { return a.x * b.x + a.y * b.y + a.z * b.z; }
        internal static Vector3D Cross(Vector3D a, Vector3D b) { return V(a.y * b.z - a.z * b.y, a.z * b.x - a.x * b.z, a.x * b.y - a.y * b.x); }
        internal static Vector3D Add(Vector3D a, Vector3D b, double f) { return V(a.x + b.x * f, a.y + b.y * f, a.z + b.z * f); }

        internal static Vector3D Norm(Vector3D a)
        {
            double l = Math.Sqrt(Dot(a, a));
            return l > 1e-12 ? V(a.x / l, a.y / l, a.z / l) : a;
        }

        // Y made normal to X (or any normal to X if Y is parallel to it); Z completes the right-handed system
        void Orthogonalize()
        {
            Vector3D y = Add(m_Y, m_X, -Dot(m_Y, m_X));
            if (Dot(y, y) < 1e-12)
                y = Math.Abs(m_X.z) < 0.9 ? Cross(V(0, 0, 1), m_X) : Cross(m_X, V(1, 0, 0));
            m_Y = Norm(y);
            m_Z = Cross(m_X, m_Y);
        }

        public void set_Origin(ref Point3D pVal) { m_O = pVal; }
        Point3D IKmUcs.Origin { set { m_O = value; } }
        public void set_XAxis(ref Vector3D pVal) { m_X = Norm(pVal); Orthogonalize(); }
        public Vector3D get_XAxis() { return m_X; }
        public void set_YAxis(ref Vector3D pVal) { m_Y = pVal; Orthogonalize(); }
        public Vector3D get_YAxis() { return m_Y; }
        public Vector3D ZAxis { get { return m_Z; } }

        // rows: X, Y, Z axes and the origin
        public TransMatrix get_TransformationMatrix()
        {
            return new TransMatrix
            {
                m11 = m_X.x, m12 = m_X.y, m13 = m_X.z, m21 = m_Y.x, m22 = m_Y.y, m23 = m_Y.z,
                m31 = m_Z.x, m32 = m_Z.y, m33 = m_Z.z, m41 = m_O.x, m42 = m_O.y, m43 = m_O.z, m44 = 1
            };
        }

        public void set_TransformationMatrix(ref TransMatrix m)
        {
            m_X = V(m.m11, m.m12, m.m13);
            m_Y = V(m.m21, m.m22, m.m23);
            m_Z = V(m.m31, m.m32, m.m33);
            m_O = new Point3D { x = m.m41, y = m.m42, z = m.m43 };
        }

        TransMatrix IKmUcs.TransformationMatrix { set { set_TransformationMatrix(ref value); } }

        internal Point3D ToWorld(Point3D p)
        {
            Vector3D w = Add(Add(Add(V(m_O.x, m_O.y, m_O.z), m_X, p.x), m_Y, p.y), m_Z, p.z);
            return new Point3D { x = w.x, y = w.y, z = w.z };
        }

        internal Point3D FromWorld(Point3D p)
        {
            Vector3D d = V(p.x - m_O.x, p.y - m_O.y, p.z - m_O.z);
            return new Point3D { x = Dot(d, m_X), y = Dot(d, m_Y), z = Dot(d, m_Z) };
        }

        // a point given in UcsFrom (the world when null) expressed in this system
        public Point3D Transform(ref Point3D PointToTransform, KmUcs UcsFrom = null)
        {
            return FromWorld(UcsFrom == null ? PointToTransform : UcsFrom.ToWorld(PointToTransform));
        }

        public Vector3D TransformVector(ref Vector3D VectorToTransform, KmUcs UcsFrom = null)
        {
            Vector3D v = VectorToTransform;
            if (UcsFrom != null)
                v = Add(Add(Add(V(0, 0, 0), UcsFrom.m_X, v.x), UcsFrom.m_Y, v.y), UcsFrom.m_Z, v.z);
            return V(Dot(v, m_X), Dot(v, m_Y), Dot(v, m_Z));
        }

        public void DoTranslate(double dx, double dy, double dz) { m_O = ToWorld(new Point3D { x = dx, y = dy, z = dz }); }

        // X from Pt1 to Pt2, Y horizontal (the world Y for a vertical X), turned by Rotation degrees about X
        public void SetFromPoints(ref Point3D Pt1, ref Point3D Pt2, double Rotation = 0.0)
        {
            m_O = Pt1;
            m_X = Norm(V(Pt2.x - Pt1.x, Pt2.y - Pt1.y, Pt2.z - Pt1.z));
            m_Y = Math.Abs(m_X.x) < 1e-9 && Math.Abs(m_X.y) < 1e-9 ? V(0, 1, 0) : Norm(Cross(V(0, 0, 1), m_X));
            m_Z = Cross(m_X, m_Y);
            double a = Rotation * Math.PI / 180;
            Vector3D y = Add(V(m_Y.x * Math.Cos(a), m_Y.y * Math.Cos(a), m_Y.z * Math.Cos(a)), m_Z, Math.Sin(a));
            m_Z = Cross(m_X, y);
            m_Y = y;
        }

        public KmUcs Clone() { return (KmUcs)MemberwiseClone(); }
    }

    public class KmBeam : IKmXData, IKmLinkedObj
    {
        internal IKmBeamSection m_Sec;
        internal KmBeamPos m_Pos;
        internal readonly SortedDictionary<byte, object> m_XData = new SortedDictionary<byte, object>();

        public string Part { get; set; } = "";
        public KmBeamPos get_Position() { return m_Pos; }

        public TransMatrix get_Ucs()
        {
            var u = new KmUcs();
            u.SetFromPoints(ref m_Pos.Beg, ref m_Pos.End, m_Pos.Fi);
            return u.get_TransformationMatrix();
        }

        public void SetItem(byte Key, object Val) { m_XData[Key] = Val; }
    }

    public class KmPlate : IKmLinkedObj
    {
        internal KmPlateSection m_Sec;
        internal KmPlateAlignEnum m_Align;
        internal KmUcs m_Ucs;

        public string Part { get; set; } = "";
        public IKmContour Contour { get; internal set; }

        // the plate's own system moved to its mid-plane by the alignment
        public KmUcs MidplaneUcs
        {
            get
            {
                KmUcs u = m_Ucs.Clone();
                double t = m_Sec == null ? 0 : m_Sec.Thickness;
                u.DoTranslate(0, 0, m_Align == KmPlateAlignEnum.kmplatealignTop ? -t / 2 : m_Align == KmPlateAlignEnum.kmplatealignBottom ? t / 2 : 0);
                return u;
            }
        }
    }

    public class KmOpening
    {
        internal KmUcs m_Ucs;
        internal IKmContour m_Cont;
        internal double m_Depth;
        internal IKmLinkedObj m_Host;

        public bool IsStructural { get; set; }
        public void LinkTo(IKmLinkedObj Obj) { m_Host = Obj; }
    }

    public abstract class KmLoad
    {
        public string HostPart { get; set; }
    }

    public class KmLoadPoint : KmLoad
    {
        internal KmLoadPointData m_Data;
    }

    public class KmLoadLine : KmLoad
    {
        internal KmLoadLineData m_Data;
        internal IKmLinkedObj m_Host;
    }

    public class KmLoadArea : KmLoad
    {
        internal KmLoadAreaData2 m_Data;
        internal Array m_Conts;
        internal KmUcs m_Ucs;
        internal KmPlate m_Host;
    }

    public class KmLoadCase
    {
        internal string m_Name, m_Kind, m_Abbrev;
        public IKmLoads Loads { get; } = new KmLoads();
    }

    public class KmLoads : IKmLoads
    {
        internal readonly List<KmLoad> m_List = new List<KmLoad>();

        T Add<T>(T l) where T : KmLoad { m_List.Add(l); return l; }
        public KmLoadPoint AddPointLoad(ref KmLoadPointData Data) { return Add(new KmLoadPoint { m_Data = Data }); }
        public KmLoadLine AddLineLoad(ref KmLoadLineData Data, IKmLinkedObj Host = null) { return Add(new KmLoadLine { m_Data = Data, m_Host = Host }); }

        public KmLoadArea AddAreaLoad(ref KmLoadAreaData Data, IKmContour Area, KmUcs AreaUcs, KmPlate Host = null)
        {
            var d = new KmLoadAreaData2 { ForceDir = Data.ForceDir, Force = Data.Force, IsProjective = Data.IsProjective, IsHosted = Data.IsHosted, Lcs = Data.Lcs };
            d.Force1 = d.Force2 = d.Force3 = Data.Force;
            return Add(new KmLoadArea { m_Data = d, m_Conts = Area == null ? null : new[] { Area }, m_Ucs = AreaUcs, m_Host = Host });
        }

        public KmLoadArea AddAreaLoad2(ref KmLoadAreaData2 Data, ref Array pContours, KmUcs Ucs)
        {
            return Add(new KmLoadArea { m_Data = Data, m_Conts = pContours, m_Ucs = Ucs });
        }

        public IEnumerator GetEnumerator() { return m_List.GetEnumerator(); }
    }

    public class KmMaterial
    {
        KmMaterialData m_Data;
        internal KmResistanceData m_Res;

        public string Designation { get; set; } = "";
        public string Classification { get; set; } = "";
        public bool IsMetal { get; set; }
        public KmMaterialData get_Data() { return m_Data; }
        public void set_Data(ref KmMaterialData d) { m_Data = d; }
        public void set_Resistance(ref KmResistanceData d) { m_Res = d; }
    }

    public class KmPlateSection
    {
        public double Thickness { get; set; }
        public KmMaterial Material { get; } = new KmMaterial();
    }

    public class KmLiraBeamSection : IKmBeamSection, IKmPersistStreamInit
    {
        internal KmModel m_Model;
        internal KmLiraSectionDimensions m_Dims;

        public KmLiraSectionConfigEnum SecType { get; set; }
        public KmMaterial Material { get; private set; }
        public string Name { get; set; } = "";
        public string Comment { get; set; } = "";
        public void SetModel(KmModel Model) { m_Model = Model; }
        public void InitNew() { Material = new KmMaterial(); m_Dims = default(KmLiraSectionDimensions); SecType = KmLiraSectionConfigEnum.KmSectRect; }
        public void set_Dimensions(ref KmLiraSectionDimensions d) { m_Dims = d; }
    }

    // a steel section described by a section string naming its profiles and steels in .srt catalogues
    public class KmSNiPBeamSection : IKmBeamSection, IKmPersistStreamInit
    {
        internal KmModel m_Model;
        internal string m_Data = "";

        public string Comment { get; set; } = "";
        public void SetModel(KmModel Model) { m_Model = Model; }
        public void InitNew() { m_Data = ""; }
        public void SetSectionData(string Data) { m_Data = Data; }
    }
}
