/*
 * Walks the Revit geometry of an element and flattens it into either triangle facets carrying
 * solid and face numbers, or plain 3D line segments, with coordinates scaled by ParamRvt.FtToMm.
 * Initialize must run first because it creates the geometry options that every later call reads,
 * and it records the active document used to expand groups. FindBrep and FindLines each clear the
 * shared lists and counters, set the mode, then start a recursive descent at FindBrepElement,
 * which fans out through FindBRepGeomElement to the solid, face, mesh, curve, profile and instance
 * handlers. Instance transforms are stacked during the descent so collected points land in model
 * coordinates, and the mode decides whether meshes become facets or edges.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Collections;
using System.Collections.Generic;

using Microsoft.Win32;

using System.Xml.Linq;

using Autodesk.Revit.Attributes;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Autodesk.Revit.UI.Selection;

using ElementType = Autodesk.Revit.DB.ElementType;
using View = Autodesk.Revit.DB.View;
using Transform = Autodesk.Revit.DB.Transform;
using System.Linq;


namespace RalriZo
{
    internal class BrepFinder
    {
        /// <summary>
        /// Created once in Initialize; FindBrep overwrites the detail level on each call, and
        /// FindLines reuses whatever level was last set.
        /// </summary>
        private Autodesk.Revit.DB.Options m_BrepOptions;
        /// <summary>
        /// Transforms of the geometry instances currently being walked, innermost first because
        /// each new one is added at the front; empty outside any instance.
        /// </summary>
        private System.Collections.Generic.LinkedList<Transform> m_BrepInstTranss;
        /// <summary>
        /// Stamped on facets as their solid number; raised only after a solid with at least one
        /// face, so it counts non-empty solids walked since the last Clear.
        /// </summary>
        private short m_iCurSolid;
        /// <summary>
        /// Index of the face within the current solid, and -1 outside a solid, so facets from loose
        /// faces or meshes carry -1.
        /// </summary>
        private short m_iCurFace;
        /// <summary>
        /// Facets collected in kBrep mode, in the order their triangles are met.
        /// </summary>
        private System.Collections.Generic.LinkedList<KM.KmBrepFacet> m_Brep;
        /// <summary>
        /// Segments collected in kLines mode: three per triangle, plus one per pair of consecutive
        /// tessellation points of a bound curve.
        /// </summary>
        private System.Collections.Generic.LinkedList<MathD.Line3D> m_Lines;
        /// <summary>
        /// Chooses which list FindBRepMesh fills and whether curves are collected at all.
        /// </summary>
        private ModeEnum m_eMode;
        /// <summary>
        /// Used only to resolve group member ids; while it is null, groups contribute no geometry.
        /// </summary>
        private Document m_Doc;
        private enum ModeEnum
        {
            /// <summary>
            /// Triangles become KmBrepFacet entries and curves are skipped.
            /// </summary>
            kBrep,
            /// <summary>
            /// Triangles become three edge segments each, and bounded curves are tessellated into
            /// segments.
            /// </summary>
            kLines
        }

        /// <summary>
        /// Starts in facet mode with no current face; m_BrepOptions stays null until Initialize
        /// runs.
        /// </summary>
        public BrepFinder()
        {
            this.m_BrepInstTranss = new System.Collections.Generic.LinkedList<Transform>();
            this.m_Brep = new System.Collections.Generic.LinkedList<KM.KmBrepFacet>();
            this.m_Lines = new System.Collections.Generic.LinkedList<MathD.Line3D>();
            this.m_eMode = ModeEnum.kBrep;
            this.m_iCurFace = -1;
        }
        /// <summary>
        /// The options object is created only on the first call and kept afterwards; the document
        /// is refreshed on every call, but is left as before when no UI document is active.
        /// </summary>
        public void Initialize(UIApplication App)
        {
            if (m_BrepOptions == null)
            {
                m_BrepOptions = App.Application.Create.NewGeometryOptions();
                m_BrepOptions.DetailLevel = ViewDetailLevel.Fine;
            }
            if (App.ActiveUIDocument != null)
            {
                m_Doc = App.ActiveUIDocument.Document;
            }
        }
        /// <summary>
        /// Collects the facets of the referenced element's Symbol at Fine or Medium detail and
        /// returns them in discovery order. Pos receives the box around all facet vertices, with
        /// the minimum in Pt1 and the maximum in Pt2, and is then collapsed to one axis. With no
        /// facets, Pos keeps the caller's values apart from that collapse.
        /// </summary>
        public System.Array FindBrep(ExportToLira.RevitFamilyReference El, bool bFine, ref KM.Line3D Pos)
        {
            // Clearing first keeps facets, counters and transforms from a previous call out of
            // this result.
            this.Clear();
            if (bFine)
            {
                this.m_BrepOptions.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Fine;
            }
            else
            {
                this.m_BrepOptions.DetailLevel = Autodesk.Revit.DB.ViewDetailLevel.Medium;
            }
            this.m_eMode = ModeEnum.kBrep;
            this.FindBrepElement(El.Symbol);
            // Typed as KmBrepFacet and sized to the exact facet count, so an element without
            // facets gives a zero-length array.
            System.Array array = System.Array.CreateInstance(typeof(KM.KmBrepFacet), this.m_Brep.Count);
            System.Collections.Generic.LinkedList<KM.KmBrepFacet>.Enumerator enumerator = this.m_Brep.GetEnumerator();
            bool flag = true;
            int a = 0;
            while (enumerator.MoveNext())
            {
                array.SetValue(enumerator.Current, a);
                // The first facet seeds both corners with its first vertex, so the minimum and
                // maximum start from a real point rather than from the caller's values.
                if (flag)
                {
                    Pos.Pt1.x = Pos.Pt2.x = enumerator.Current.Vertex[0].x;
                    Pos.Pt1.y = Pos.Pt2.y = enumerator.Current.Vertex[0].y;
                    Pos.Pt1.z = Pos.Pt2.z = enumerator.Current.Vertex[0].z;
                    flag = false;
                }
                // Lowers Pt1 and raises Pt2 so the box covers all three vertices of the facet.
                for (int i = 0; i <= 3; i++)
                {
                    Pos.Pt1.x = Math.Min(Pos.Pt1.x, enumerator.Current.Vertex[0].x);
                    Pos.Pt1.x = Math.Min(Pos.Pt1.x, enumerator.Current.Vertex[1].x);
                    Pos.Pt1.x = Math.Min(Pos.Pt1.x, enumerator.Current.Vertex[2].x);
                    Pos.Pt1.y = Math.Min(Pos.Pt1.y, enumerator.Current.Vertex[0].y);
                    Pos.Pt1.y = Math.Min(Pos.Pt1.y, enumerator.Current.Vertex[1].y);
                    Pos.Pt1.y = Math.Min(Pos.Pt1.y, enumerator.Current.Vertex[2].y);
                    Pos.Pt1.z = Math.Min(Pos.Pt1.z, enumerator.Current.Vertex[0].z);
                    Pos.Pt1.z = Math.Min(Pos.Pt1.z, enumerator.Current.Vertex[1].z);
                    Pos.Pt1.z = Math.Min(Pos.Pt1.z, enumerator.Current.Vertex[2].z);
                    Pos.Pt2.x = Math.Max(Pos.Pt2.x, enumerator.Current.Vertex[0].x);
                    Pos.Pt2.x = Math.Max(Pos.Pt2.x, enumerator.Current.Vertex[1].x);
                    Pos.Pt2.x = Math.Max(Pos.Pt2.x, enumerator.Current.Vertex[2].x);
                    Pos.Pt2.y = Math.Max(Pos.Pt2.y, enumerator.Current.Vertex[0].y);
                    Pos.Pt2.y = Math.Max(Pos.Pt2.y, enumerator.Current.Vertex[1].y);
                    Pos.Pt2.y = Math.Max(Pos.Pt2.y, enumerator.Current.Vertex[2].y);
                    Pos.Pt2.z = Math.Max(Pos.Pt2.z, enumerator.Current.Vertex[0].z);
                    Pos.Pt2.z = Math.Max(Pos.Pt2.z, enumerator.Current.Vertex[1].z);
                    Pos.Pt2.z = Math.Max(Pos.Pt2.z, enumerator.Current.Vertex[2].z);
                }
                a++;
            }
            enumerator.Dispose();
            // Keeps only the dominant axis: when the Z extent is smaller than the X extent the box
            // becomes an X range, otherwise a Z range, and the Y extent is never compared.
            // Example: x 0..6000 with z 0..300 gives 300 < 6000, so Pos becomes
            // (0,0,0)-(6000,0,0); x 0..400 with z 0..3000 gives (0,0,0)-(0,0,3000).
            if ((Pos.Pt2.z - Pos.Pt1.z) < (Pos.Pt2.x - Pos.Pt1.x))
            {
                Pos.Pt1.y = 0.0;
                Pos.Pt1.z = 0.0;
                Pos.Pt2.y = 0.0;
                Pos.Pt2.z = 0.0;
            }
            else
            {
                Pos.Pt1.x = 0.0;
                Pos.Pt1.y = 0.0;
                Pos.Pt2.x = 0.0;
                Pos.Pt2.y = 0.0;
            }
            return array;
        }

        /// <summary>
        /// Collects segments from the element itself rather than from a symbol, using the detail
        /// level left by the last FindBrep or Initialize, and returns them in discovery order.
        /// Edges shared by two triangles are not merged, so they appear twice.
        /// </summary>
        public MathD.Line3D[] FindLines(Autodesk.Revit.DB.Element El)
        {
            this.Clear();
            this.m_eMode = ModeEnum.kLines;
            this.FindBrepElement(El);
            MathD.Line3D[] lineiArray = new MathD.Line3D[this.m_Lines.Count];
            System.Collections.Generic.LinkedList<MathD.Line3D>.Enumerator enumerator = this.m_Lines.GetEnumerator();
            int a = 0;
            while (enumerator.MoveNext())
            {
                lineiArray[a] = enumerator.Current;
                a++;
            }
            enumerator.Dispose();
            return lineiArray;
        }

        /// <summary>
        /// Resets the per-call state only; the document, options and mode are kept, so callers set
        /// the mode after calling this.
        /// </summary>
        private void Clear()
        {
            this.m_BrepInstTranss.Clear();
            this.m_Brep.Clear();
            this.m_Lines.Clear();
            this.m_iCurSolid = 0;
            this.m_iCurFace = -1;
        }

        /// <summary>
        /// A group is expanded through its member ids, and each member is walked recursively, so
        /// nested groups are followed too. Any other element is walked through its geometry, and
        /// null geometry is skipped.
        /// </summary>
        private void FindBrepElement(Autodesk.Revit.DB.Element El)
        {
            if ((El is Autodesk.Revit.DB.Group) == false)
            {
                GeometryElement ElGeom = El.get_Geometry(this.m_BrepOptions);
                if (ElGeom != null)
                {
                    FindBRepGeomElement(ElGeom);
                }
            }
            else
            {
                foreach (Autodesk.Revit.DB.ElementId id in ((Group)El).GetMemberIds())
                {
                    if (this.m_Doc != null)
                    {
                        Autodesk.Revit.DB.Element El2 = this.m_Doc.GetElement(id);
                        FindBrepElement(El2);
                    }
                }
            }
        }

        /// <summary>
        /// Dispatches each geometry object by type. Curves, nested geometry elements, faces,
        /// instances, meshes, profiles and solids each go to their own handler, with faces
        /// triangulated and treated like meshes; any other type is ignored. Results keep the
        /// enumeration order.
        /// </summary>
        private void FindBRepGeomElement(GeometryElement ElGeom)
        {
            if (ElGeom != null)
            {
                System.Collections.Generic.IEnumerator<Autodesk.Revit.DB.GeometryObject> enumerator = ElGeom.GetEnumerator();
                enumerator.Reset();
                while (enumerator.MoveNext())
                {
                    Autodesk.Revit.DB.GeometryObject current = enumerator.Current;
                    if ((current is Autodesk.Revit.DB.Curve) == false)
                    {
                        if ((current is GeometryElement) == false)
                        {
                            if ((current is Autodesk.Revit.DB.Face) == false)
                            {
                                if ((current is GeometryInstance) == false)
                                {
                                    if ((current is Autodesk.Revit.DB.Mesh) == false)
                                    {
                                        if ((current is Autodesk.Revit.DB.Profile) == false)
                                        {

                                            if ((current is Autodesk.Revit.DB.Solid) == false)
                                            {
                                            }
                                            else
                                            {
                                                this.FindBRepSolid((Autodesk.Revit.DB.Solid)current);
                                            }
                                        }
                                        else
                                        {
                                            this.FindBRepProfile((Autodesk.Revit.DB.Profile)current);
                                        }
                                    }
                                    else
                                    {
                                        this.FindBRepMesh((Autodesk.Revit.DB.Mesh)current);
                                    }
                                }
                                else
                                {
                                    this.FindBRepInstance((GeometryInstance)current);
                                }
                            }
                            else
                            {
                                this.FindBRepMesh(((Autodesk.Revit.DB.Face)current).Triangulate());
                            }
                        }
                        else
                        {
                            this.FindBRepGeomElement((GeometryElement)current);
                        }
                    }
                    else
                    {
                        this.FindBRepCurve((Curve)current);
                    }
                }
            }
        }

        /// <summary>
        /// Pushes the instance transform while its symbol geometry, which is in the symbol's own
        /// coordinates, is walked, then pops it so sibling objects are unaffected. An instance with
        /// null symbol geometry adds nothing.
        /// </summary>
        private void FindBRepInstance(GeometryInstance El)
        {
            GeometryElement SymbolGeometry = El.SymbolGeometry;
            if (SymbolGeometry != null)
            {
                this.m_BrepInstTranss.AddFirst(El.Transform);
                FindBRepGeomElement(SymbolGeometry);
                this.m_BrepInstTranss.RemoveFirst();
            }
        }

        /// <summary>
        /// Numbers the faces 0, 1, 2... within the solid by incrementing before each one, then
        /// advances the solid counter and returns the face index to -1. A solid without faces
        /// leaves both counters unchanged.
        /// </summary>
        private void FindBRepSolid(Autodesk.Revit.DB.Solid El)
        {
            if (El.Faces.Size != 0)
            {
                foreach (Autodesk.Revit.DB.Face face in El.Faces)
                {
                    this.m_iCurFace = (short)(this.m_iCurFace + 1);
                    FindBRepMesh(face.Triangulate());
                }
                this.m_iCurSolid = (short)(this.m_iCurSolid + 1);
                this.m_iCurFace = -1;
            }
        }

        /// <summary>
        /// Every vertex goes through the instance transform stack and is scaled by ParamRvt.FtToMm
        /// before it is stored.
        /// </summary>
        private void FindBRepMesh(Autodesk.Revit.DB.Mesh El)
        {
            int num = 0;
            int numTriangles = El.NumTriangles;
            while (num < numTriangles)
            {
                Autodesk.Revit.DB.MeshTriangle tralitri = El.get_Triangle(num);
                if (this.m_eMode == ModeEnum.kBrep)
                {
                    // In kBrep mode each triangle becomes a facet stamped with the current solid
                    // and face numbers.
                    KM.KmBrepFacet item = new KM.KmBrepFacet();
                    item.Vertex = new KM.Point3D[3];
                    item.SolidNo = this.m_iCurSolid;
                    item.FaceNo = this.m_iCurFace;
                    for (int i = 0; i < 3; i++)
                    {
                        Autodesk.Revit.DB.XYZ xyz;
                        xyz = this.TransformPoint(tralitri.get_Vertex(i));
                        item.Vertex[i].x = xyz.X * ParamRvt.FtToMm;
                        item.Vertex[i].y = xyz.Y * ParamRvt.FtToMm;
                        item.Vertex[i].z = xyz.Z * ParamRvt.FtToMm;
                    }
                    this.m_Brep.AddLast(item);
                }
                else
                {

                    // In kLines mode each triangle yields its three edges P0-P2, P0-P3 and P2-P3.
                    MathD.Point3D P0 = (MathD.Point3D)this.TransformPoint(tralitri.get_Vertex(0)) * ParamRvt.FtToMm;
                    MathD.Point3D P2 = (MathD.Point3D)this.TransformPoint(tralitri.get_Vertex(1)) * ParamRvt.FtToMm;
                    MathD.Point3D P3 = (MathD.Point3D)this.TransformPoint(tralitri.get_Vertex(2)) * ParamRvt.FtToMm;

                    this.m_Lines.AddLast(new MathD.Line3D(P0, P2));
                    this.m_Lines.AddLast(new MathD.Line3D(P0, P3));
                    this.m_Lines.AddLast(new MathD.Line3D(P2, P3));
                }
                num++;
            }
        }
        /// <summary>
        /// Applies the stacked transforms in list order, innermost first, so a point inside nested
        /// instances moves outward through each enclosing instance. With an empty stack the point
        /// is returned as given.
        /// </summary>
        private XYZ TransformPoint(XYZ Src)
        {
            XYZ Res = Src;
            LinkedList<Transform>.Enumerator enumerator = this.m_BrepInstTranss.GetEnumerator();
            while (enumerator.MoveNext())
            {
                Res = this.TransformPoint(enumerator.Current, ref Res);
            }
            enumerator.Dispose();
            return Res;
        }

        /// <summary>
        /// Computes Origin + x*Basis(0) + y*Basis(1) + z*Basis(2) one component at a time, which is
        /// the full affine map of the transform. Example: origin (10,0,0) with an identity basis
        /// takes (1,2,3) to (11,2,3). Pt is only read.
        /// </summary>
        private XYZ TransformPoint(Transform Trans, ref XYZ Pt)
        {
            double[] numArray = new double[3];
            for (int i = 0; i < 3; i++)
            {
                numArray[i] = Trans.Origin[i];
                for (int j = 0; j < 3; j++)
                {
                    numArray[i] += Trans.get_Basis(j)[i] * ((double)Pt[j]);
                }
            }
            return new XYZ(numArray[0], numArray[1], numArray[2]);
        }

        /// <summary>
        /// Only bound curves are used, and only in kLines mode, so facet runs ignore curves. The
        /// tessellation becomes a chain of segments between consecutive points: n points give n-1
        /// segments, and one or zero points give none.
        /// </summary>
        private void FindBRepCurve(Autodesk.Revit.DB.Curve GeomObj)
        {
            if (GeomObj.IsBound && (m_eMode == ModeEnum.kLines))
            {
                System.Collections.Generic.IList<XYZ> Tessellation = GeomObj.Tessellate();
                MathD.Point3D pP;
                pP = new MathD.Point3D();
                if (ExportToLira.GetSize(Tessellation) > 0)
                {
                    // The first point seeds the chain; each later point closes a segment with the
                    // previous point and then becomes the new start.
                    pP = (MathD.Point3D)this.TransformPoint(ExportToLira.GetItem(Tessellation, 0)) * ParamRvt.FtToMm;
                }
                {
                    MathD.Point3D pN;
                    for (int i = 1, k = ExportToLira.GetSize(Tessellation); i < k; i++)
                    {
                        pN = (MathD.Point3D)this.TransformPoint(ExportToLira.GetItem(Tessellation, i)) * ParamRvt.FtToMm;
                        this.m_Lines.AddLast(new MathD.Line3D(pP, pN));
                        pP = pN;
                    }
                }
                ExportToLira.Dispose(Tessellation);
            }
        }

        /// <summary>
        /// A profile contributes the segments of each of its curves in turn, under the same mode
        /// and boundedness rules as a single curve.
        /// </summary>
        private void FindBRepProfile(Autodesk.Revit.DB.Profile GeomObj)
        {
            foreach (Autodesk.Revit.DB.Curve iiObj in GeomObj.Curves)
            {
                this.FindBRepCurve(iiObj);
            }
        }
    }
}
