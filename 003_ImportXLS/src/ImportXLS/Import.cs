/*
 * Helpers for an import class that turn the shared static lists in SAFComponents into model
 * objects. Storeys are built either from the imported storey list or from slab elevations grouped
 * within a tolerance. Each storey builder calls DelFirstStorey before adding storeys through
 * Sapfir.NewStorey and calls Project.GetFirstStorey(1) afterwards. Polylines for axes and loads
 * are assembled segment by segment, where neighbouring segments share their end point. Group
 * parameters and a set of import switches complete the helpers.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using LiraCADlib;
using NanoXLSX;

namespace ImportXLS {
    public partial class Import {

        /// <summary>
        /// Starts as an empty array rather than null, so callers can read its length without a null
        /// check.
        /// </summary>
        public static string[] ListIgnorObj = new string[0];

        /// <summary>
        /// Does nothing when the storey list is empty, so the existing first storey is then kept.
        /// </summary>
        private static void CreateStorey(IApplication pSapApp, IAutoProject Project) {

            int nCount = SAFComponents.ListStructuralStorey.Count();
            if (nCount > 0) {
                DelFirstStorey(Project);
                
                for (int i = 0; i < nCount; i++) {
                    SAFComponents.StructuralStorey elev = SAFComponents.ListStructuralStorey[i];
                    double Z1 = elev.HeightLevel;
                    // Each storey is as tall as the gap to the next level, and the last one gets
                    // 3. For levels 0, 3.2 and 6.5 the heights are 3.2, 3.3 and 3.
                    double H2 = (i < nCount - 1) ?
                        SAFComponents.ListStructuralStorey[i + 1].HeightLevel - elev.HeightLevel : 3;
                    Sapfir.NewStorey(Z1, H2, elev.NameStorey);
                    TM.curElem++;
                    // Progress advances once per storey, and the loop stops early when the
                    // progress call returns false.
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
                Project.GetFirstStorey(1);
            }
        }

        /// <summary>
        /// Groups slab elevations that lie within acceptDist of an elevation already kept, and only
        /// the first elevation seen in each group is stored.
        /// </summary>
        private static void CreateStoreyBySlabLevel(IApplication pSapApp, IAutoProject Project) {
            if (pSapApp != null && Project != null) {
                double acceptDist = 0.6;
                List<double> levels = new List<double>();
                int nCount = SAFComponents.ListSlabs.Count();

                for (int i = 0; i < nCount; i++) {
                    bool bExist = false;
                    for (int j = 0; j < levels.Count(); j++) {
                        if (Math.Abs(SAFComponents.ListSlabs[i].PosZ - levels[j]) < acceptDist) {
                            bExist = true;
                            break;
                        }
                    }
                    if (!bExist) levels.Add(SAFComponents.ListSlabs[i].PosZ);
                }
                int nLevels = levels.Count();
                // At least two distinct levels are needed because each storey spans from one level
                // to the next. The highest level only closes the storey below it. For slabs at 0,
                // 0.3, 3.0 and 6.0 the levels are 0, 3 and 6, which gives two storeys of height 3.
                if (nLevels>1) {
                    levels.Sort();
                    DelFirstStorey(Project);
                    for (int i = 0; i < nLevels - 1; i++) {
                        double Z1 = levels[i];
                        double H2 = levels[i + 1] - levels[i];
                        Sapfir.NewStorey(Z1, H2, "");
                    }
                    Project.GetFirstStorey(1);
                }
            }
        }

        /// <summary>
        /// Builds a polyline whose points are looked up by node name. Segment i starts at the node
        /// where segment i-1 ended, because nCoordCur advances by nPoints-1 per segment.
        /// </summary>
        private static AutoPolyLine GetAxisLineByParam(IAutoFactory FC,
            List<SAFComponents.SGeometryType> Segments,
            List<int> CntPointsForSegment, string[] Nodes, string Name) {

            AutoPolyLine polLine = null;
            if (FC != null) {
                int nNodes = Nodes.Count();
                int nSegments = Segments.Count();
                if (nSegments > 0 && nNodes > 0) {
                    polLine = FC.NewModel3D(4);
                    if (polLine != null) {
                        int nCoordCur = 0;
                        for (int i = 0; i < nSegments; i++) {
                            int nPoints = CntPointsForSegment[i];
                            if (nPoints>0) {
                                object[] arr = new object[nPoints*3];
                                int n1 = 0;
                                int n11 = nCoordCur;
                                nCoordCur += nPoints - 1;
                                for (int k = 0; k < nPoints; k++) {
                                    if (n11 < nNodes) {
                                        string sName = Nodes[n11];
                                        if (sName != "") {
                                            double[] cd = SAFComponents.GetCoordsByName(sName);
                                            // A name that gives no coordinates leaves its three
                                            // slots null, so arr keeps its full length.
                                            if (cd.Count() > 0) {
                                                arr[n1++] = cd[0];
                                                arr[n1++] = cd[1];
                                                arr[n1++] = cd[2];
                                            }
                                            n11++;
                                        }
                                    }
                                }
                                // This closes the contour: when the last segment's end index
                                // equals the node count, its final point is the first node. For
                                // four nodes and four two-point segments, the last segment reads
                                // node 3 and then node 0.
                                if (i == nSegments - 1 && nCoordCur == nNodes) {
                                    double[] cd = SAFComponents.GetCoordsByName(Nodes[0]);
                                    arr[n1++] = cd[0];
                                    arr[n1++] = cd[1];
                                    arr[n1++] = cd[2];
                                }
                                int n3 = SAFComponents.GetTypeSegment(Segments[i]);
                                // A two-point circle (centre and a point on it) becomes centre
                                // plus radius, and the radius is measured in the XY plane only.
                                if (Segments[i] == SAFComponents.SGeometryType.Circle_and_Point && arr.Count()==3*2) {

                                    double xc = (double)arr[0];
                                    double yc = (double)arr[1];  
                                    double zc = (double)arr[2];
                                    double xp = (double)arr[3];
                                    double yp = (double)arr[4];

                                    double r = Math.Sqrt(Math.Pow(xp-xc, 2) + Math.Pow(yp - yc, 2));
                                    arr = new object[]{xc, yc, zc, r};
                                }
                                polLine.AddLine(n3, arr);
                            }
                        }
                    }
                }
            }
            return polLine;
        }

        /// <summary>
        /// Works like GetAxisLineByParam but with raw coordinate lists, and does not close the
        /// contour. It returns null unless all three lists are non-empty and the same length.
        /// </summary>
        private static AutoPolyLine GetLoadLineByParam(IAutoFactory FC,
            List<SAFComponents.SGeometryType> Segments,
            List<int> CntPointsForSegment, List<double> CoordinateX, List<double> CoordinateY, List<double> CoordinateZ) {
            AutoPolyLine polLine = null;
            if (FC != null) {
                int nSortCoordX = CoordinateX.Count();
                int nSortCoordY = CoordinateY.Count();
                int nSortCoordZ = CoordinateZ.Count();
                int nSegments = Segments.Count();
                if (nSegments > 0 && nSortCoordX>0 && nSortCoordX== nSortCoordY && nSortCoordX == nSortCoordZ) {
                    polLine = FC.NewModel3D(4);
                    if (polLine != null) {
                        int nCoordCur = 0;
                        for (int i = 0; i < nSegments; i++) {
                            int nPoints = CntPointsForSegment[i];
                            if (nPoints > 0) {
                                object[] arr = new object[nPoints * 3];
                                int n1 = 0, n11 = nCoordCur;
                                for (int k = 0; k < nPoints; k++) {
                                    // Points beyond the end of the coordinate lists are skipped,
                                    // which leaves null slots at the end of arr.
                                    if (n11 < nSortCoordX) {
                                        arr[n1++] = CoordinateX[n11];
                                        arr[n1++] = CoordinateY[n11];
                                        arr[n1++] = CoordinateZ[n11];
                                        n11++;
                                    }
                                }

                                int n3 = SAFComponents.GetTypeSegment(Segments[i]);
                                polLine.AddLine(n3, arr);
                                // The next segment starts from this segment's last point.
                                nCoordCur += nPoints-1;
                            }
                        }
                    }
                }
            }
            return polLine;
        }

        /// <summary>
        /// Linear search by exact name that returns the first matching index, or -1 when nothing
        /// matches.
        /// </summary>
        private static int GetItemStructuralSurfaceMemberByName(string name) {
            int nItem = -1;
            int nCount = SAFComponents.ListStructuralSurfaceMember.Count();
            for (int i=0; i< nCount; i++) {
                if (SAFComponents.ListStructuralSurfaceMember[i].Name== name) return i;
            }
            return nItem;
        }

        /// <summary>
        /// Reads ListParam as alternating name/value pairs and stores each pair as a triple with a
        /// constant third element.
        /// </summary>
        private static void SetGroupParam(AutoModel pMod, List<String> ListParam) {
            if (pMod != null) {
                int n = ListParam.Count();
                if (n > 0) {
                    // With an odd count the last item is dropped: for 5 items, n/2*3 gives 6 slots
                    // and the loop writes two pairs.
                    object[] arr = new object[n / 2 * 3];
                    int n1 = 0;
                    int n2 = 0;
                    for (; n1 < n; n1 += 2) {
                        arr[n2++] = ListParam[n1];
                        arr[n2++] = ListParam[n1 + 1];
                        arr[n2++] = 0x40001;
                    }
                    pMod.AddParameter("SAF_PARAM_GROUP", arr, 0x200018, 16);
                }
            }
        }

        /// <summary>
        /// Switches for what the import creates. A default struct has every flag false, so Init
        /// must be called to turn them all on.
        /// </summary>
        public struct ParamImportObj {
            public bool m_importWall;
            public bool m_importSlab;
            public bool m_importColumn;
            public bool m_importBeam;
            public bool m_importLoad;
            public bool m_autoJoinWall;
            public bool m_autoJoinColumn;
            public bool m_makeStoreyBySlab;
            public void Init() {
                m_importWall = true;
                m_importSlab = true;
                m_importColumn = true;
                m_importBeam = true;
                m_importLoad = true;
                m_autoJoinWall = true;
                m_autoJoinColumn = true;
                m_makeStoreyBySlab = true;
            }
        };
    }
}
