/*
 * Creates objects in the host CAD document from structural data held in the shared SAFComponents
 * lists. It covers load cases, load combinations, free point, curve and surface loads, and hole
 * contours cut into walls. MakeLoads and MakeHinges call fixed sequences of helper methods and add
 * up the element counts they return. Each free-load method finds the storey for an element's Z
 * coordinate and, when the storey reports a two-value level, moves the geometry down by the first
 * value. It then creates the element through a Create* helper and advances the shared TM.curElem
 * progress counter. Creation loops stop early when PutDisplayStatusProgressMakeModel returns
 * false.
 */
using System;
using System.Linq;
using System.Windows.Forms;
using LiraCADlib;
using NanoXLSX;

namespace ImportXLS
{
    public partial class Import
    {
        /// <summary>
        /// Cuts a rectangle built from box against Pl and turns each resulting piece into a
        /// separate hole on pWall. Nothing happens if the wall, the polyline, the storey, the
        /// factory, the solver or box is null. The cut pieces are moved into the wall's own frame,
        /// lowered by the storey base, before they become hole contours.
        /// </summary>
        static void MakeHoleByCont(object box, AutoModel pWall, AutoPolyLine Pl, IApplication pSapApp, IAutoFactory FC)
        {
            if (pWall != null && Pl != null)
            {
                IAutoStorey pStorey = pWall.GetParentStorey();
                if (pStorey != null && FC != null)
                {
                    AutoSolver pSolver = pSapApp.GetSolver();
                    if (pSolver != null && box != null)
                    {
                        object[] mass = (object[])box;
                        if (mass.Count() > 3)
                        {
                            // box is read as six doubles, taken as two corners (x1,y1,z1) and
                            // (x2,y2,z2). The rectangle is vertical, spanning x1,y1 to x2,y2 in
                            // plan and z1 to z2 in height, and its first point is repeated to
                            // close it. For example, box {0,0,0, 2,0,3} gives (0,0,0), (2,0,0),
                            // (2,0,3), (0,0,3), (0,0,0).
                            object[] curPoints = new object[3 * 4 + 3] { (double)mass[0], (double)mass[1], (double)mass[2], (double)mass[3], (double)mass[4],
                            (double)mass[2], (double)mass[3], (double)mass[4], (double)mass[5],(double)mass[0], (double)mass[1], (double)mass[5],(double)mass[0], (double)mass[1], (double)mass[2]};
                            AutoPolyLine lineCon = FC.NewModel3D(4);
                            if (lineCon != null)
                            {
                                lineCon.SetPoints(curPoints);
                                lineCon.Closed = 1;
                                // The solver returns a set of lines from the intersection of the
                                // rectangle and Pl, and each line is handled on its own below.
                                AutoVectContour contR = pSolver.CutContourPl(lineCon, Pl, 5);
                                if (contR != null)
                                {
                                    int cnt = contR.CountLine;
                                    for (int i = 0; i < cnt; i++)
                                    {
                                        AutoPolyLine line = contR.GetLine(i);
                                        if (line != null)
                                        {
                                            object level = new object[] { 0 };
                                            pStorey.GetValueLevel(ref level);
                                            object[] elV = (object[])level;
                                            // The storey level is used only when it comes back as
                                            // exactly two values, and then only the first one is
                                            // used. Any other shape leaves the line in its cut
                                            // coordinates.
                                            if (elV.Count() == 2)
                                            {
                                                double z1 = Convert.ToDouble(elV[0]);
                                                AutoMatrix m = pWall.GetMatrix();
                                                // The wall matrix is shifted by -z1 along Z before
                                                // it is applied to the line. The line therefore ends
                                                // up in the wall frame relative to the storey base,
                                                // not the absolute elevation.
                                                m.Translate(0, 0, -z1, 0);
                                                line.MultMatr(m);
                                            }
                                            // A hole is created for every non-null cut line. It
                                            // receives a contour only when the line yields a
                                            // non-empty point array.
                                            AutoModel hole = pWall.NewHole(30);
                                            if (hole != null)
                                            {
                                                object symR = new object[] { 0 };
                                                line.GetPoints(ref symR);
                                                if (symR != null)
                                                {
                                                    object[] mass2 = (object[])symR;
                                                    if (mass2.Count() > 0)
                                                    {
                                                        hole.SetGlbContour(mass2);
                                                    }
                                                }
                                            }
                                            hole = null;
                                        }
                                        line = null;
                                    }
                                }
                                contR = null;
                            }
                            lineCon = null;
                        }
                    }
                    pSolver = null;
                }
                pStorey = null;
            }
        }

        /// <summary>
        /// Returns a member's cross-section rotation in degrees, built from a base angle in
        /// radians, the direction of vect seen in a frame set from vectPos, and the fixed
        /// LCSRotation. flgSymm is set when vectPos points downwards (negative Z). matr, when
        /// given, is reset by SetReperVNormBack, so the caller's matrix is changed.
        /// </summary>
        static double getAngleCurveMemberByParam(AutoMatrix matr,
            double[] vectPos, double[] vect,
            SAFComponents.SMemberLCS LCS, double LCSRotation, object arParam, out bool flgSymm, bool beam)
        {
            double angle = 0;
            flgSymm = false;
            if (arParam != null)
            {
                object[] mass = (object[])arParam;
                if (mass.Count() > 3)
                {
                    // The first parameter is added only when arParam has more than three entries.
                    // It is added before the degree conversion, so it is taken in radians.
                    angle = angle + (double)mass[0];
                }
            }
            if (vectPos[2] < 0)
            {
                flgSymm = true;
            }
            double x1 = vect[0];
            double y1 = vect[1];
            double z1 = vect[2];
            if (matr != null)
            {
                matr.SetReperVNormBack(vectPos[0], vectPos[1], vectPos[2], 0);
                matr.MultVector(ref x1, ref y1, ref z1);
            }
            double angle2 = 0;
            // Which pair of vector components gives the angle depends on both the model-wide
            // cross-section axis convention and the member's LCS kind. Any other combination
            // leaves angle2 at 0.
            if (SAFComponents.InfoModel.LCSOfXrossSection == SAFComponents.ModLCSOfXrossSection.ZYX)
            {
                if (LCS == SAFComponents.SMemberLCS.Y_by_vector)
                {
                    angle2 = Math.Atan2(y1, x1);
                }
                else if (LCS == SAFComponents.SMemberLCS.Z_by_vector)
                {
                    angle2 = Math.Atan2(z1, x1);
                }
            }
            else if (SAFComponents.InfoModel.LCSOfXrossSection == SAFComponents.ModLCSOfXrossSection.YZMinusX)
            {
                if (LCS == SAFComponents.SMemberLCS.Y_by_vector)
                {
                    angle2 = Math.Atan2(-x1, y1);
                }
                else if (LCS == SAFComponents.SMemberLCS.Z_by_vector)
                {
                    angle2 = Math.Atan2(z1, -x1);
                }
            }
            // Beams always subtract angle2. Other members subtract it only when vectPos points
            // downwards and add it otherwise. Worked example: base 0, beam, ZYX with Y_by_vector,
            // transformed vector (0,1,0) gives angle2 = π/2. The angle becomes -π/2, is raised to
            // 3π/2 and converts to 270°.
            if (beam)
            {
                angle = angle - angle2;
            }
            else if (vectPos[2] < 0)
            {
                angle = angle  - angle2;
            }
            else
            {
                angle = angle  + angle2;
            }
            // A single 2π is added, so results from -2π up to 0 land in 0..2π. LCSRotation is
            // added after the conversion, so the final value can still fall outside 0..360.
            if (angle < 0)
            {
                angle = angle + 2 * Math.PI;
            }
            angle = angle * 180 / Math.PI;
            angle = angle + LCSRotation;
            return angle;
        }

        /// <summary>
        /// For each structural load case, asks the document for a load-case id, passing the case
        /// name and the action type, load type and duration cast to int. It then records the name
        /// and id pair in SAFComponents.ListLoadCase. Entries are appended and existing ones are
        /// kept. The result is true as soon as one case was processed, and false when the list is
        /// empty or the document is null.
        /// </summary>
        static bool MakeLoadCase(IAutoDocument AutoDocument)
        {
            bool flagN = false;
            int cntLoad = SAFComponents.ListStructuralLoadCase.Count();
            if (cntLoad > 0 && AutoDocument != null)
            {
                for (int i = 0; i < cntLoad; i++)
                {
                    int ActionType = (int)SAFComponents.ListStructuralLoadCase[i].ActionType;
                    int Kind = (int)SAFComponents.ListStructuralLoadCase[i].LoadType;
                    int Duration = (int)SAFComponents.ListStructuralLoadCase[i].Duration;
                    int id = AutoDocument.GetLoadCaseByNameBySaf(SAFComponents.ListStructuralLoadCase[i].NameLoadCase, ActionType, Kind, Duration);
                    SAFComponents.MapLoadCase curLC = new SAFComponents.MapLoadCase();
                    curLC.NameLoadCase = SAFComponents.ListStructuralLoadCase[i].NameLoadCase;
                    curLC.IDLoadCase = id;
                    SAFComponents.ListLoadCase.Add(curLC);
                    flagN = true;
                }
            }
            return flagN;
        }

        /// <summary>
        /// Sends each structural load combination to the document with its case names and factors
        /// copied into object arrays. The two arrays are filled independently, so each takes the
        /// length of its own source list. The constants 2, -1 and 0 are passed unchanged for every
        /// combination.
        /// </summary>
        static void MakeLoadCombination(IAutoDocument AutoDocument)
        {
            int cntLoad = SAFComponents.ListStructuralLoadCombination.Count();
            if (cntLoad > 0 && AutoDocument != null)
            {
                for (int i = 0; i < cntLoad; i++)
                {
                    int cnt = SAFComponents.ListStructuralLoadCombination[i].LoadCaseName.Count();
                    object[] caseName = new object[cnt];
                    for (int j = 0; j < cnt; j++)
                    {
                        caseName[j] = SAFComponents.ListStructuralLoadCombination[i].LoadCaseName[j];
                    }
                    int cnt2 = SAFComponents.ListStructuralLoadCombination[i].LoadFactor.Count();
                    object[] loadFact = new object[cnt2];
                    for (int j = 0; j < cnt2; j++)
                    {
                        loadFact[j] = SAFComponents.ListStructuralLoadCombination[i].LoadFactor[j];
                    }
                    AutoDocument.AddLoadCombinationBySaf(SAFComponents.ListStructuralLoadCombination[i].NameLoadCombination, 2, -1, 0, caseName, loadFact);
                }
            }
        }

        /// <summary>
        /// Creates all load kinds in a fixed order: free point, point, free curve, curve, free
        /// surface, surface, point moment and curve moment. It returns the sum of the counts each
        /// step reports, or 0 when the document is null. Every step gets flgLoadUnit fixed at 0,
        /// commented as kN and kN*m, regardless of the document's LoadUnit setting.
        /// </summary>
        static int MakeLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            if (AutoDocument != null)
            {
                int flgLU = AutoDocument["LoadUnit"];
                int flgLoadUnit = 0; // kN, kN*m
                cnt = cnt + MakePointLoadsFree(pSapApp, AutoDocument, pProj, flgLoadUnit);
                cnt = cnt + MakePointLoads(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakeCurveLoadsFree(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakeCurveLoads(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakeSurfaceLoadsFree(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakeSurfaceLoads(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakePointMoment(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
                cnt = cnt + MakeCurveMoment(pSapApp, AutoDocument, pProj, FC, flgLoadUnit);
            }
            return cnt;
        }

        /// <summary>
        /// Creates supports and connections in a fixed order: point supports, curve, edge and
        /// surface connections, then curve and surface-edge relative connections. It returns the
        /// summed counts, or 0 when the document is null.
        /// </summary>
        static int MakeHinges(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            if (AutoDocument != null)
            {
                cnt = cnt + MakePointSupport(pSapApp, AutoDocument, pProj);
                cnt = cnt + MakeCurveConnection(pSapApp, AutoDocument, pProj);
                cnt = cnt + MakeEdgeConnection(pSapApp, AutoDocument, pProj, FC);
                cnt = cnt + MakeSurfaceConnection(pSapApp, AutoDocument, pProj);
                cnt = cnt + MakeCurveRelConnects(pSapApp, AutoDocument, pProj);
                cnt = cnt + MakeSurfaceEdgeRelConnects(pSapApp, AutoDocument, pProj, FC);
            }
            return cnt;
        }

        /// <summary>
        /// Creates one point load per free point action and returns how many were created. Items
        /// with no matching storey are skipped and not counted. A false result from the progress
        /// display ends the loop and returns the count so far.
        /// </summary>
        static int MakePointLoadsFree(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralPointActionFree.Count();
            if (cntAll > 0 && AutoDocument != null && pProj != null)
            {
                for (int i = 0; i < cntAll; i++)
                {
                    SAFComponents.StructuralPointActionFree curNode = SAFComponents.ListStructuralPointActionFree[i];
                    double[] coordL = curNode.Coordinate;
                    // The storey is chosen from the absolute Z before the coordinate is made
                    // relative to that storey.
                    IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, coordL[2]);
                    if (pStorey != null)
                    {
                        // Тут надо выполнять коррекцию по уровням
                        object level = new object[] { 0 };
                        pStorey.GetValueLevel(ref level);
                        object[] elV = (object[])level;
                        if (elV.Count() == 2)
                        {
                            double z1 = 0;
                            z1 = Convert.ToDouble(elV[0]);
                            // Z becomes relative to the storey base. For example, a load at Z 6.0
                            // on a storey whose first level value is 3.0 is created at Z 3.0. The
                            // subtraction writes into the array obtained from curNode.Coordinate.
                            coordL[2] = coordL[2] - z1;
                        }
                        AutoModel pModel = CreatePointLoad(pStorey, coordL, curNode.Name,
                            curNode.isVector, curNode.Direction, flgLoadUnit, curNode.Vector, curNode.Value,
                            curNode.LoadCase,
                            curNode.Id, curNode.ListParam);
                        if (pModel != null)
                        {
                            cnt++;
                            TM.curElem++;
                            
                            if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                        }
                        
                    }
                    pStorey = null;
                }
            }
            return cnt;
        }

        /// <summary>
        /// Creates one curve load per free curve action and returns the number created. Items with
        /// no Z coordinates, no buildable polyline or no storey are skipped. Progress reporting can
        /// stop the loop early, as in the point version.
        /// </summary>
        static int MakeCurveLoadsFree(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralCurveActionFree.Count();
            if (cntAll > 0 && AutoDocument != null && pProj != null && FC != null)
            {
                for (int i = 0; i < cntAll; i++)
                {
                    SAFComponents.StructuralCurveActionFree curNode = SAFComponents.ListStructuralCurveActionFree[i];
                    if (curNode.CoordinateZ.Count() > 0)
                    {
                        // The polyline is assembled from the segment descriptions, the point count
                        // per segment and the separate X, Y and Z coordinate arrays.
                        AutoPolyLine Pl = GetLoadLineByParam(FC, curNode.Segments, curNode.CntPointsForSegment,
                            curNode.CoordinateX, curNode.CoordinateY, curNode.CoordinateZ);
                        if (Pl != null)
                        {
                            double z = curNode.CoordinateZ[0];
                            // Only the first Z coordinate picks the storey, so a load line that
                            // spans several storeys is attached to the storey of its first point.
                            IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, z);
                            if (pStorey != null)
                            {
                                // Тут надо выполнять коррекцию по уровням
                                object level = new object[] { 0 };
                                pStorey.GetValueLevel(ref level);
                                object[] elV = (object[])level;
                                if (elV.Count() == 2)
                                {
                                    // The temporary factory model is used only to get a matrix
                                    // object, which is translated by -z1 and applied to the whole
                                    // polyline. All of its points drop by the storey base at once.
                                    AutoModel mm = FC.NewModel(62);
                                    double z1 = Convert.ToDouble(elV[0]);
                                    AutoMatrix m = mm.GetMatrix();
                                    m.Translate(0, 0, -z1, 0);
                                    Pl.MultMatr(m);
                                    mm = null;
                                }
                                // Both end values and both end vectors are passed, so the load can
                                // vary along the line. The argument 0 is passed unchanged for
                                // every curve load.
                                AutoModel pModel = CreateCurveLoad(pStorey, Pl, curNode.Name, curNode.Direction, flgLoadUnit,
                                    curNode.Value1, curNode.Value2,
                                    curNode.LoadCase,
                                    curNode.Id, curNode.ListParam, 0, curNode.CoordinateSystem, curNode.Vector1, curNode.Vector2);
                                if (pModel != null)
                                {
                                    cnt++;
                                    TM.curElem++;
                                    
                                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                                }
                                
                            }
                            pStorey = null;
                        }
                        Pl = null;
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Creates one surface load per free surface action, building its outline from the edge
        /// data the same way curve loads build their lines. The outline is lowered by the storey
        /// base and the method returns the number created. Items with no Z, no outline or no storey
        /// are skipped, and progress reporting can end the loop early.
        /// </summary>
        static int MakeSurfaceLoadsFree(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralSurfaceActionFree.Count();
            if (cntAll > 0 && AutoDocument != null && pProj != null && FC != null)
            {
                for (int i = 0; i < cntAll; i++)
                {
                    SAFComponents.StructuralSurfaceActionFree curPlate = SAFComponents.ListStructuralSurfaceActionFree[i];
                    if (curPlate.CoordinateZ.Count() > 0)
                    {
                        AutoPolyLine Pl = GetLoadLineByParam(FC, curPlate.Edges, curPlate.CntPointsForSegment,
                            curPlate.CoordinateX, curPlate.CoordinateY, curPlate.CoordinateZ);
                        if (Pl != null)
                        {
                            // As with curve loads, only the first outline point's Z chooses the
                            // storey.
                            double z = curPlate.CoordinateZ[0];
                            IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, z);
                            if (pStorey != null)
                            {
                                // Тут надо выполнять коррекцию по уровням
                                object level = new object[] { 0 };
                                pStorey.GetValueLevel(ref level);
                                object[] elV = (object[])level;
                                if (elV.Count() == 2)
                                {
                                    AutoModel mm = FC.NewModel(62);
                                    double z1 = Convert.ToDouble(elV[0]);
                                    AutoMatrix m = mm.GetMatrix();
                                    m.Translate(0, 0, -z1, 0);
                                    Pl.MultMatr(m);
                                    mm = null;
                                }
                                AutoModel pModel = CreateSurfaceLoad(pStorey, Pl,
                                    curPlate.Name, curPlate.Direction, flgLoadUnit, curPlate.Value, curPlate.LoadCase,
                                    curPlate.Id, curPlate.ListParam);
                                if (pModel != null)
                                {
                                    cnt++;
                                    TM.curElem++;
                                    
                                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                                }
                                
                            }
                        }
                    }
                }
            }
            return cnt;
        }
    }
}
