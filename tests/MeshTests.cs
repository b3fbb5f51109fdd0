/*
 * xUnit tests for the mesh file conductors, which read and write .mesh, .obj, .poly and .stl data
 * into node and element lists and report problems in `ErrorArr`. Later tests cover conversion
 * between `ElementLira` and `mshElement`, adjacency queries on 2D triangles, segments and quads,
 * point sorting, and character classing by `NextSym`. Sample files are read from a data folder
 * beside the test binaries, and written files go to unique temp paths. Several results depend on
 * the thread culture, which each test starts as invariant.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Threading;
using System.Windows.Forms;
using GrGeometry;
using mshConductor;
using Quickhull.Smooth2D;
using Xunit;

namespace Tests
{
    public class MeshTests
    {
        /// <summary>
        /// Folder holding the sample inputs such as cube.mesh, quad.obj and contour.poly.
        /// </summary>
        static readonly string Data = Path.Combine(AppDomain.CurrentDomain.BaseDirectory, "data", "mesh");

        public MeshTests()
        {
            // xUnit builds a new instance for every test, so each test starts with the invariant
            // culture even after one switches it.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
        }

        static string Temp(string ext)
        {
            // A GUID in "N" form gives every call its own file name, so tests never share output
            // files.
            return Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ext);
        }

        static CmeshConductor ReadCube()
        {
            CmeshConductor c = new CmeshConductor(mshConductorLeng.rus);
            Assert.True(c.ReadFile(Path.Combine(Data, "cube.mesh")));
            return c;
        }

        [Fact]
        public void MeshReadGivesNodesAndElementsInLiraOrder()
        {
            CmeshConductor c = ReadCube();
            Assert.Equal(8, c.NodeArr.Count);
            // Node numbers keep the file's one-based numbering.
            Assert.Equal(new[] { 1, 2, 3, 4, 5, 6, 7, 8 }, c.NodeArr.Select(n => n.number));
            Assert.Equal(1.0, c.NodeArr[6].z);
            Assert.Equal(new[] { ElType.Edge, ElType.Triangle, ElType.Quadrilateral, ElType.Tetrahedron, ElType.Hexahedron },
                c.ElementLiraArr.Select(e => e.elType).ToArray());
            // Element node lists are zero-based indices into `NodeArr`, with the third and fourth
            // corners of each face swapped against plain order.
            Assert.Equal(new[] { 0, 1, 3, 2 }, c.ElementLiraArr[2].Nodes);
            Assert.Equal(new[] { 0, 1, 3, 2, 4, 5, 7, 6 }, c.ElementLiraArr[4].Nodes);
            Assert.Empty(c.ErrorArr);
        }

        [Fact]
        public void ReadersRefuseWrongCultureAndFileName()
        {
            CmeshConductor m = new CmeshConductor(mshConductorLeng.eng);
            Assert.False(m.ReadFile("a.m"));
            Assert.Equal("Incorrect file name. ", m.ErrorArr[0]);
            Assert.False(m.ReadFile(Path.Combine(Data, "none.mesh")));
            Assert.Equal("Nodes are absent. ", m.ErrorArr[1]);

            // With ru-RU the poly reader refuses to parse at all and reports the culture error
            // first.
            Thread.CurrentThread.CurrentCulture = new CultureInfo("ru-RU");
            CpolyConductor p = new CpolyConductor(mshConductorLeng.RU);
            Assert.False(p.ReadFile(Path.Combine(Data, "contour.poly")));
            Assert.Equal(Module1.aat(mshConductorLeng.rus, mshMsg.CurrentCultureInfoError), p.ErrorArr[0]);
            CstlConductor s = new CstlConductor(mshConductorLeng.rus);
            // With nothing to write and ru-RU set, the STL writer fails with exactly one error.
            Assert.False(s.WriteFile(Temp(".stl")));
            Assert.Single(s.ErrorArr);
            // The invariant culture is restored so the following reads get past the culture check
            // to the file-name checks.
            Thread.CurrentThread.CurrentCulture = CultureInfo.InvariantCulture;
            Assert.False(p.ReadFile(""));
            Assert.False(p.ReadFile(Path.Combine(Data, "none.poly")));
            Assert.Equal(Module1.aat(mshConductorLeng.rus, mshMsg.INCORRECTFILENAME), p.ErrorArr.Last());
            CobjConductor o = new CobjConductor(mshConductorLeng.eng);
            Assert.False(o.ReadFile(Path.Combine(Data, "none.obj")));
            Assert.Equal("Incorrect file name. ", o.ErrorArr[0]);
            Assert.False(s.WriteFile(null));
        }

        [Fact]
        public void MeshWithoutElementsIsRefused()
        {
            string f = Temp(".mesh");
            // Only a Vertices section is present, so reading fails and the last error is the
            // missing-elements message.
            File.WriteAllText(f, "Dimension\n2\nVertices\n2\n0 0 1\n1 0 1\nEnd\n");
            CmeshConductor c = new CmeshConductor(mshConductorLeng.eng);
            Assert.False(c.ReadFile(f));
            Assert.Equal(Module1.GetMessage(mshConductorLeng.eng, mshMsg.ELEMENTSAREABSENT), c.ErrorArr.Last());
        }

        [Fact]
        public void ObjReadLoadsFacesAndMaterialBesideIt()
        {
            CobjConductor c = new CobjConductor(mshConductorLeng.rus);
            Assert.True(c.ReadFile(Path.Combine(Data, "quad.obj")));
            Assert.Equal(4, c.NodeArr.Count);
            Assert.Equal(1.0, c.NodeArr[2].y);   // оси Y и Z переставлены
            Assert.Equal(2, c.ElementLiraArr.Count);
            Assert.Equal(new[] { 0, 1, 2 }, c.ElementLiraArr[0].Nodes);
            Assert.Equal(ElType.Quadrilateral, c.ElementLiraArr[1].elType);
            MtlMaterial red = Assert.Single(c.MaterialsArr);
            Assert.Equal(0, c.ElementLiraArr[0].material);
            Assert.Equal(System.Drawing.Color.FromArgb(51, 51, 51), red.colorA);
            Assert.Equal(System.Drawing.Color.FromArgb(204, 25, 25), red.colorD);
            Assert.Equal(System.Drawing.Color.FromArgb(255, 255, 255), red.colorS);
            Assert.Equal(0.5, red.alfa);
        }

        [Fact]
        public void ObjReadReportsUnknownSectionAndBadElement()
        {
            string f = Temp(".obj");
            // Only three vertices exist, so "f 1 2 7" names a missing node and fails the node
            // check. "f 1 2" has too few nodes, and "xyz" is no known section. Reading still
            // succeeds, with no element kept.
            File.WriteAllText(f, "v 0 0 0\nv 1 0 0\nv 1 1 0\nf 1 2 7\nf 1 2\nxyz 1\n");
            CobjConductor c = new CobjConductor(mshConductorLeng.eng);
            Assert.True(c.ReadFile(f));
            Assert.Empty(c.ElementLiraArr);
            Assert.Contains("Unknown file section: xyz 1", c.ErrorArr);
            Assert.Contains("Wrong node list of the element: f 1 2", c.ErrorArr);
            Assert.Contains("Wrong node number in element 0", c.ErrorArr);
        }

        [Fact]
        public void ObjWriteShowsMessageThenWritesFaces()
        {
            CmeshConductor m = ReadCube();
            CobjConductor c = new CobjConductor(mshConductorLeng.rus) { NodeArr = m.NodeArr, ElementLiraArr = m.ElementLiraArr };
            string f = Temp(".obj");
            int shown = 0;
            // `WriteFile` shows a modal form. That form pumps messages, so this timer fires and
            // closes every open form, letting `WriteFile` return. `shown` counts the closed forms.
            System.Windows.Forms.Timer t = new System.Windows.Forms.Timer { Interval = 200 };
            t.Tick += (s, e) =>
            {
                foreach (Form form in Application.OpenForms.Cast<Form>().ToList())
                {
                    shown++;
                    form.Close();
                }
            };
            t.Start();
            Assert.True(c.WriteFile(f));
            t.Stop();
            Assert.True(shown > 0);
            string[] lines = File.ReadAllLines(f);
            Assert.Equal("v 1 0 1", lines[3]);   // оси Y и Z переставлены
            // Face lines use one-based node indices and end with a space.
            Assert.Contains("f 1 2 3 ", lines);
            Assert.Contains("f 1 2 3 4 ", lines);

            CobjConductor back = new CobjConductor(mshConductorLeng.rus);
            Assert.True(back.ReadFile(f));
            // The read-back element at index 1 holds the nodes of the cube's quadrilateral with
            // corner order kept.
            Assert.Equal(new[] { 0, 1, 3, 2 }, back.ElementLiraArr[1].Nodes);
        }

        [Fact]
        public void PolyRoundTripDropsFreeNodes()
        {
            CpolyConductor c = new CpolyConductor(mshConductorLeng.rus);
            Assert.True(c.ReadFile(Path.Combine(Data, "contour.poly")));
            Assert.Equal(4, c.NodeArr.Count);
            Assert.Equal(0.5, c.NodeArr[1].z);
            // свободный узел в середине: отбрасывается при записи, сегменты перенумеровываются
            c.NodeArr.Insert(1, new mshNode(9, 9, 1));
            c.baseNodeArr = new List<int> { 0, 2, 3, 4 };
            foreach (mshSegment sg in c.SegmentArr)
            {
                sg.n1 += sg.n1 > 0 ? 1 : 0;
                sg.n2 += sg.n2 > 0 ? 1 : 0;
            }
            string f = Temp(".poly");
            Assert.True(c.WriteFile(f));
            CpolyConductor back = new CpolyConductor(mshConductorLeng.rus);
            Assert.True(back.ReadFile(f));
            Assert.Equal(4, back.NodeArr.Count);
            Assert.DoesNotContain(back.NodeArr, n => n.x == 9);
            // The free node is dropped on writing, and segments are renumbered to the surviving
            // nodes. "1 2" was raised to 2 3 and comes back as "1 2 0".
            Assert.Equal(new[] { "0 1 0", "1 2 0", "2 3 0", "3 0 0" }, back.SegmentArr.Select(s => s.src));
        }

        [Fact]
        public void PolyReportsSyntaxErrors()
        {
            string f = Temp(".poly");
            // "0 0" has too few fields, "1 a 0" has a non-number, and "0 1" is rejected as a
            // segment. The read still returns true and only collects the errors.
            File.WriteAllText(f, "$Nodes\n0 0\n1 a 0\n$Segments\n0 1\n");
            CpolyConductor c = new CpolyConductor(mshConductorLeng.eng);
            Assert.True(c.ReadFile(f));
            Assert.Equal(new[] { "Syntax error in the node: 0 0", "Syntax error in the node: 1 a 0", "Syntax error in the segment: 0 1" }, c.ErrorArr);
            // No node 5 exists, so writing fails.
            c.SegmentArr.Add(new mshSegment { n1 = 0, n2 = 5 });
            Assert.False(c.WriteFile(Temp(".poly")));
        }

        [Fact]
        public void StlWritesTrianglesOfFaces()
        {
            CmeshConductor m = ReadCube();
            CstlConductor c = new CstlConductor(mshConductorLeng.eng) { NodeArr = m.NodeArr, ElementLiraArr = m.ElementLiraArr };
            string f = Temp(".stl");
            Assert.True(c.WriteFile(f));
            string[] lines = File.ReadAllLines(f);
            Assert.Equal("solid mesh", lines[0]);
            Assert.Equal("endsolid mesh", lines.Last());
            // The triangle gives one facet and the quadrilateral two, all in the z = 0 plane.
            Assert.Equal(3, lines.Count(l => l.StartsWith("facet normal")));
            Assert.Equal(3, lines.Count(l => l == "facet normal 0 0 1"));
            // грани квадрата 1-2-3-4: (1,2,3) и (1,3,4)
            Assert.Equal(new[] { "vertex 0 0 0", "vertex 1 1 0", "vertex 0 1 0" }, lines.Skip(17).Take(3));
            // отрезок, тетраэдр и гексаэдр - не грани
            Assert.Equal(new[] { "Wrong node number in element 0", "Wrong node number in element 3", "Wrong node number in element 4" }, c.ErrorArr);
        }

        [Fact]
        public void ElementConversions()
        {
            ElementLira quad = new ElementLira { elType = ElType.FE_BILINEARQUADRILATERAL };
            quad.Nodes.AddRange(new[] { 0, 1, 3, 2 });
            // Conversion makes indices one-based and swaps the last two corners back: 0,1,3,2
            // becomes 1,2,3,4 with type 3.
            mshElement fe = quad.getMshElement();
            Assert.Equal(3, fe.type);
            Assert.Equal(new[] { 1, 2, 3, 4 }, fe.numberNode);
            // An edge has no counterpart, so conversion yields null.
            Assert.Null(new ElementLira { elType = ElType.Edge }.getMshElement());

            ElementLira back = fe.getElementLira();
            Assert.True(back.korrekt);
            Assert.Equal(ElType.Quadrilateral, back.elType);
            // The way back swaps the corners again but keeps the one-based numbers.
            Assert.Equal(new[] { 1, 2, 4, 3 }, back.Nodes);

            // A default element has an unrecognised type, so the message is error201 followed by
            // its source text.
            mshElement none = new mshElement { src = "x" };
            Assert.False(none.getElementLira().korrekt);
            Assert.Equal(Module1.generMes(mshConductorLeng.rus, mshMsg.error201) + "x", none.getElementLira().msgErr);
            // Type 2 with no nodes fails with error205.
            mshElement shortTri = new mshElement { type = 2 };
            Assert.StartsWith(Module1.generMes(mshConductorLeng.rus, mshMsg.error205), shortTri.getElementLira().msgErr);
            mshElement tet20 = new mshElement { type = 29 };   // тетраэдр на 20 узлов: берутся 4 угловых
            tet20.numberNode.AddRange(Enumerable.Range(1, 20));
            Assert.Equal(ElType.Tetrahedron, tet20.getElementLira().elType);
            Assert.Equal(new[] { 1, 2, 3, 4 }, tet20.getElementLira().Nodes);
        }

        [Fact]
        public void TopologyQueries()
        {
            MhNode2D a = new MhNode2D(), b = new MhNode2D(), c = new MhNode2D(), d = new MhNode2D();
            MhTriangl2D t1 = new MhTriangl2D(a, b, c);
            MhTriangl2D t2 = new MhTriangl2D(a, c, d);
            MhSegment2D ab = new MhSegment2D(a, b, MhSegmentType.MH_SEG_OUTER);
            MhSegment2D bc = new MhSegment2D(b, c, MhSegmentType.MH_SEG_OUTER);
            MhSegment2D ca = new MhSegment2D(c, a, MhSegmentType.MH_SEG_INNER);
            t1.setSegment(0, ab); t1.setSegment(1, bc); t1.setSegment(2, ca);
            // Segment ca is shared by t1 and t2, so each is the other's neighbour across it.
            ca.addElement(t1); ca.addElement(t2);
            Assert.Same(b, t1.getOppositeNode(c, a));
            Assert.Same(bc, t1.getOppositeSegment(a));
            // Through node a, the side of t1 other than ab is ca.
            Assert.Same(ca, t1.getSecondSegmentInclNode(ab, a));
            Assert.Same(t2, ca.getOppositeTriangl(t1));
            Assert.Same(t1, ca.getFirstTriangl());
            Assert.Same(a, ca.getOppositeNode(c));
            // b is not an end of ca, so there is no opposite node.
            Assert.Null(ca.getOppositeNode(b));
            ca.delElement(t1);
            // After t1 is removed, ca has no triangle across from t2.
            Assert.Null(ca.getOppositeTriangl(t2));
            Assert.Equal(MhSegmentType.MH_SEG_UNDFND, new MhSegment2D().getType());

            MhQuad2D q = new MhQuad2D(a, b, c, d);
            MhElement el = q;
            Assert.Equal(4, el.getNodeNumber());
            Assert.Same(c, q.getOppositeNode(a));
            Assert.True(q.isNodeInclud(d));
            MhNode2D n21 = null, n22 = null;
            // The side opposite a–b in the quad runs from c to d.
            q.getOppositeSegment(a, b, ref n21, ref n22);
            Assert.Same(c, n21);
            Assert.Same(d, n22);
            q.invert();
            // Inverting reorders the nodes, so slot 1 no longer holds b.
            Assert.NotSame(b, q.getNode(1));
        }

        [Fact]
        public void PointsSortByXThenY()
        {
            List<nodeGr2D> pts = new List<nodeGr2D> { new nodeGr2D(1, 2), new nodeGr2D(0, 5), new nodeGr2D(1, 1), new nodeGr2D(1 + 1e-8, 0) };
            pts.Sort(new SortPoint2DPredicate());
            // x values within a small tolerance count as equal, so 1 + 1e-8 ties with 1. Those
            // three points then sort by y as 0, 1, 2, after the point at x = 0.
            Assert.Equal(new[] { 5.0, 0, 1, 2 }, pts.Select(p => p.y));
        }

        [Fact]
        public void NextSymClassifiesCharacters()
        {
            // Digits and '.' give 0, 'x' and 'X' give 1, ';' and ',' give 2, and a space gives 3.
            // 'a' and the negative byte -61 both give 99.
            Assert.Equal(new[] { 0, 0, 1, 1, 2, 2, 3, 99, 99 },
                "7.xX;, a".Select(ch => EVisVMO.Module1.NextSym((sbyte)ch)).Concat(new[] { EVisVMO.Module1.NextSym(-61) }));
        }
    }
}
