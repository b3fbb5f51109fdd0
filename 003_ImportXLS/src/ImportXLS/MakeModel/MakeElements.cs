using System;
using System.Collections.Generic;
using System.Linq;
using LiraCADlib;

namespace ImportXLS
{
    public partial class Import
    {
        // материалы документа по листу StructuralMaterial: имя -> GUID материала ЛИРА-САПР
        private static void CreateMaterials(IApplication pSapApp, IAutoDocument AutoDocument)
        {
            int cnt = SAFComponents.ListStructuralMaterial.Count();
            if (cnt > 0 && AutoDocument != null)
            {
                dynamic pSetMat = AutoDocument.GetSetMaterials();
                for (int i = 0; i < cnt; i++)
                {
                    SAFComponents.StructuralMaterial mat = SAFComponents.ListStructuralMaterial[i];
                    SAFComponents.MapMaterial map = new SAFComponents.MapMaterial();
                    map.NameMaterial = mat.NameMaterial;
                    map.TypeMat = SAFComponents.GetTypeMaterial(mat.Type);
                    map.GUIDMaterial = pSetMat.AddMaterial(mat.NameMaterial, (int)(TM.TYPE_MAT)map.TypeMat);
                    SAFComponents.ListMaterial.Add(map);
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
        }

        #region Helpers
        // отметка этажа
        static double StoreyLevel(IAutoStorey pStorey)
        {
            object level = new object[] { 0 };
            pStorey.GetValueLevel(ref level);
            object[] elV = (object[])level;
            return elV.Count() == 2 ? Convert.ToDouble(elV[0]) : 0.0;
        }

        // точки в системе этажа: z от отметки этажа
        static object[] StoreyPoints(IEnumerable<double> xyz, IAutoStorey pStorey)
        {
            double z1 = StoreyLevel(pStorey);
            return xyz.Select((v, i) => (object)(i % 3 == 2 ? v - z1 : v)).ToArray();
        }

        static IEnumerable<double> LinePoints(AutoPolyLine pLn)
        {
            object pnt = new object[] { 0 };
            pLn.GetPoints(ref pnt);
            return ((object[])pnt).Select(Convert.ToDouble);
        }

        // узлы стержня: начало и конец
        static double[] MemberPoints(SAFComponents.StructuralCurveMember member)
        {
            string[] nodes = member.BeginNode != "" ? new[] { member.BeginNode, member.EndNode } : new[] { member.Nodes.First(), member.Nodes.Last() };
            return nodes.SelectMany(SAFComponents.GetCoordsByName).ToArray();
        }

        // кромка 2D элемента (нумерация с 1): отрезок между его узлами
        static double[] EdgePoints(string name2DMember, int edge)
        {
            int item = GetItemStructuralSurfaceMemberByName(name2DMember);
            if (item < 0) return new double[0];
            string[] nodes = SAFComponents.ListStructuralSurfaceMember[item].Nodes;
            int i = Math.Max(edge, 1) - 1;
            return SAFComponents.GetCoordsByName(nodes[i % nodes.Length]).Concat(SAFComponents.GetCoordsByName(nodes[(i + 1) % nodes.Length])).ToArray();
        }

        static int ModelID(AutoModel pMod)
        {
            return Convert.ToInt32(pMod["M_ID"]);
        }

        // связи по направлениям X, Y, Z, UX, UY, UZ
        static int GetBondBits(SAFComponents.SHingesType type, params SAFComponents.STypePointSupport[] dof)
        {
            if (type == SAFComponents.SHingesType.Fixed) return 0x3F;
            if (type == SAFComponents.SHingesType.Hinged) return TM.kFeaDirBit_X | TM.kFeaDirBit_Y | TM.kFeaDirBit_Z;
            if (type == SAFComponents.SHingesType.Sliding) return TM.kFeaDirBit_Z;
            int bits = 0;
            for (int i = 0; i < dof.Length; i++)
                if (dof[i] == SAFComponents.STypePointSupport.Rigid) bits |= 1 << i;
            return bits;
        }

        // связь (опора) по точке или линии
        static AutoModel NewSupport(IAutoDocument AutoDocument, IAutoProject pProj, double[] xyz, string name, int bits, params double[] stiffness)
        {
            if (xyz.Length < 3) return null;
            IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, xyz.Where((v, i) => i % 3 == 2).Min());
            AutoModel pMod = pStorey == null ? null : pStorey.NewModel(TM.T_OTHER) as AutoModel;
            if (pMod != null)
            {
                pMod.SetGlbContour(StoreyPoints(xyz, pStorey));
                pMod["M_NAME"] = name;
                pMod["M_BOND"] = bits;
                pMod["M_STIFFNESS"] = stiffness.Cast<object>().ToArray();
            }
            return pMod;
        }
        #endregion

        #region Members
        // стержень: сечение, материал, угол поворота сечения, параметры SAF
        static void SetCurveMember(AutoModel pMod, SAFComponents.StructuralCurveMember member, double[] axis, bool beam)
        {
            string guidMat;
            object param;
            pMod["M_SECT"] = SAFComponents.GetSectionByName(member.CrossSection, out guidMat, out param);
            pMod["M_MATERIAL"] = guidMat;
            double[] vectPos = { axis[3] - axis[0], axis[4] - axis[1], axis[5] - axis[2] };
            bool flgSymm;
            pMod["M_ANGLE"] = getAngleCurveMemberByParam(pMod.GetMatrix(), vectPos, member.Coordinate, member.LCS, member.LCSRotation, param, out flgSymm, beam);
            SetGroupParam(pMod, member.ListParam);
            SAFComponents.ListCurveMember.Add(new SAFComponents.MapCurveMember { NameObj = member.Name, IDObj = ModelID(pMod), TypeObj = member.Type, ListNodes = member.InternalNodesAll });
        }

        static int MakeColumns(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveMember member in SAFComponents.ListStructuralCurveMember.Where(m => m.Type == TM.T_COLUMN).ToList())
            {
                double[] axis = MemberPoints(member);
                if (axis.Length < 6) continue;
                IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, Math.Min(axis[2], axis[5]));
                AutoModel pMod = pStorey == null ? null : pStorey.NewModel(TM.T_COLUMN) as AutoModel;
                if (pMod == null) continue;
                pMod.SetGlbContour(StoreyPoints(axis, pStorey));
                SetCurveMember(pMod, member, axis, false);
                cnt++;
                TM.curElem++;
                if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
            }
            return cnt;
        }

        static int MakeBeams(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveMember member in SAFComponents.ListStructuralCurveMember.Where(m => m.Type != TM.T_COLUMN).ToList())
            {
                AutoPolyLine pLn = GetAxisLineByParam(FC, member.Segments, member.CntPointsForSegment, member.Nodes, member.Name);
                double[] axis = MemberPoints(member);
                if (pLn == null || axis.Length < 6) continue;
                object box = new object[] { 0 };
                pLn.GetBox(ref box);
                IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, Convert.ToDouble(((object[])box)[2]));
                AutoModel pMod = pStorey == null ? null : pStorey.NewModel(TM.T_BEAM) as AutoModel;
                if (pMod == null) continue;
                pMod.SetGlbContour(StoreyPoints(LinePoints(pLn), pStorey));
                SetCurveMember(pMod, member, axis, true);
                cnt++;
                TM.curElem++;
                if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
            }
            return cnt;
        }
        #endregion

        #region Surfaces
        // перекрытие: отметка и площадь для этажей по перекрытиям
        static void FindLevelSlab(SAFComponents.StructuralSurfaceMember element, IAutoFactory FC, AutoPolyLine pLn, double nz, IApplication pSapApp)
        {
            double[] xyz = LinePoints(pLn).ToArray();
            int n = xyz.Length / 3;
            double square = 0;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                square += xyz[3 * i] * xyz[3 * j + 1] - xyz[3 * j] * xyz[3 * i + 1];
            }
            square = Math.Abs(square / 2 / nz);
            SAFComponents.ListSlabs.Add(new SAFComponents.MapSlabs { PosZ = xyz.Where((v, i) => i % 3 == 2).Min(), Square = square });
            if (TM.minSlabSquare == 0.0 || square < TM.minSlabSquare) TM.minSlabSquare = square;
            if (square > TM.maxSlabSquare) TM.maxSlabSquare = square;
        }

        // плита, стена или пластина по контуру: толщина, материал, параметры SAF
        static int MakePlate(int type, SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp)
        {
            AutoModel pMod = pStorey.NewModel(type) as AutoModel;
            if (pMod == null) return 0;
            pMod.SetGlbContour(StoreyPoints(LinePoints(pLn), pStorey));
            pMod["M_THICK"] = element.ThicknessVal.Count() > 0 ? element.ThicknessVal[0] : 0.0;
            pMod["M_MATERIAL"] = SAFComponents.GetMaterialByName(element.NameMaterial);
            pMod["M_ECCENTRICITY"] = element.StructuralZEccentricity;
            SetGroupParam(pMod, element.ListParam);
            SAFComponents.ListSurfaceMember.Add(new SAFComponents.MapSurfaceMember { NameObj = element.Name, IDObj = ModelID(pMod), TypeObj = type, ListNodes = element.InternalNodesAll });
            TM.curElem++;
            PutDisplayStatusProgressMakeModel(pSapApp);
            return 1;
        }

        static int MakeSlab(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, double nz, IApplication pSapApp)
        {
            if (nz < 0) pLn.Invert(); // обход контура против часовой стрелки
            return MakePlate(TM.T_SLAB, element, pStorey, pLn, pSapApp);
        }

        static int MakeWall(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp, IAutoFactory FC)
        {
            return MakePlate(TM.T_WALL, element, pStorey, pLn, pSapApp);
        }

        static int MakePrism(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp)
        {
            return MakePlate(TM.T_PRISM, element, pStorey, pLn, pSapApp);
        }

        // проёмы: в стене вырезаются по её габариту, в плите задаются контуром
        static int MakeHoles(IApplication pSapApp, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralSurfaceMemberOpening opening in SAFComponents.ListStructuralSurfaceMemberOpening)
            {
                AutoModel pMod = pProj.GetModelByID(SAFComponents.GetIDSurfaceMemberByName(opening.Name2DMember)) as AutoModel;
                int item = GetItemStructuralSurfaceMemberByName(opening.Name2DMember);
                AutoPolyLine Pl = GetAxisLineByParam(FC, opening.Edges, opening.CntPointsForSegment, opening.Nodes, opening.Name);
                if (pMod == null || item < 0 || Pl == null) continue;
                Pl.Closed = 1;
                if (SAFComponents.GetTypeSurfaceMemberByName(opening.Name2DMember) == TM.T_WALL)
                {
                    SAFComponents.StructuralSurfaceMember wall = SAFComponents.ListStructuralSurfaceMember[item];
                    AutoPolyLine pWallLn = GetAxisLineByParam(FC, wall.Edges, wall.CntPointsForSegment, wall.Nodes, wall.Name);
                    object box = new object[] { 0 };
                    pWallLn.GetBox(ref box);
                    MakeHoleByCont(box, pMod, Pl, pSapApp, FC);
                }
                else
                {
                    AutoModel hole = pMod.NewHole(TM.T_HOLE);
                    hole.SetGlbContour(StoreyPoints(LinePoints(Pl), pMod.GetParentStorey()));
                }
                cnt++;
                TM.curElem++;
                if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
            }
            return cnt;
        }
        #endregion

        #region Loads
        // составляющие по глобальным (или местным) осям X, Y, Z
        static double[] LoadVector(SAFComponents.SLoadDirection dir, double value, double[] vector)
        {
            double[] v = new double[3];
            if (dir == SAFComponents.SLoadDirection.Vector && vector != null)
            {
                double len = Math.Sqrt(vector.Sum(c => c * c));
                for (int i = 0; i < 3 && len > 0; i++) v[i] = value * vector[i] / len;
            }
            else if (dir != SAFComponents.SLoadDirection.undefined && dir != SAFComponents.SLoadDirection.Vector)
                v[(int)dir - (int)SAFComponents.SLoadDirection.X] = value;
            return v;
        }

        // нагрузка: значения в кН (кН*м) или при unit == 1 в т (т*м), номер загружения
        static AutoModel NewLoad(IAutoStorey pStorey, int type, object[] points, IEnumerable<double> values, int unit, string loadCase, string name, string id, List<string> param)
        {
            AutoModel pMod = pStorey.NewModel(type) as AutoModel;
            if (pMod != null)
            {
                double k = unit == 1 ? TM.koefTsForLoad : 1.0;
                pMod.SetGlbContour(points);
                pMod["M_LOAD"] = values.Select(v => (object)(v * k)).ToArray();
                pMod["M_LOADCASE"] = SAFComponents.GetLoadCaseByName(loadCase);
                pMod["M_NAME"] = name;
                pMod["M_SAF_ID"] = id;
                SetGroupParam(pMod, param);
            }
            return pMod;
        }

        static AutoModel CreatePointLoad(IAutoStorey pStorey, double[] coord, string name, bool isVector, SAFComponents.SLoadDirection dir, int unit, double[] vector, double value, string loadCase, string id, List<string> param)
        {
            return NewLoad(pStorey, TM.TM_LOAD_1, coord.Cast<object>().ToArray(),
                LoadVector(isVector ? SAFComponents.SLoadDirection.Vector : dir, value, vector), unit, loadCase, name, id, param);
        }

        static AutoModel CreateCurveLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, double v1, double v2, string loadCase, string id, List<string> param, int mode, SAFComponents.SLoadCoordinateSystem cs)
        {
            object pnt = new object[] { 0 };
            Pl.GetPoints(ref pnt);
            AutoModel pMod = NewLoad(pStorey, TM.TM_LOAD_4, (object[])pnt, LoadVector(dir, v1, null).Concat(LoadVector(dir, v2, null)), unit, loadCase, name, id, param);
            if (pMod != null) pMod["M_LOCAL"] = cs == SAFComponents.SLoadCoordinateSystem.Local ? 1 : 0;
            return pMod;
        }

        static AutoModel CreateSurfaceLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, List<double> value, string loadCase, string id, List<string> param)
        {
            object pnt = new object[] { 0 };
            Pl.GetPoints(ref pnt);
            return NewLoad(pStorey, TM.TM_LOAD_4, (object[])pnt, value.SelectMany(v => LoadVector(dir, v, null)), unit, loadCase, name, id, param);
        }

        // нагрузка по линии или контуру (в глобальных координатах)
        static AutoModel NewLineLoad(IAutoDocument AutoDocument, IAutoProject pProj, AutoPolyLine Pl, Func<IAutoStorey, AutoPolyLine, AutoModel> create)
        {
            if (Pl == null) return null;
            object box = new object[] { 0 };
            Pl.GetBox(ref box);
            IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, Convert.ToDouble(((object[])box)[2]));
            if (pStorey == null) return null;
            Pl.SetPoints(StoreyPoints(LinePoints(Pl), pStorey));
            return create(pStorey, Pl);
        }

        // ось стержня или кромка 2D элемента
        static AutoPolyLine CurveActionLine(IAutoFactory FC, string member, string member2D, int edge)
        {
            SAFComponents.StructuralCurveMember m = SAFComponents.ListStructuralCurveMember.FirstOrDefault(c => c.Name == member);
            if (m.Name != null)
                return GetAxisLineByParam(FC, m.Segments, m.CntPointsForSegment, m.Nodes, m.Name);
            double[] xyz = EdgePoints(member2D, edge);
            if (xyz.Length < 6) return null;
            AutoPolyLine Pl = FC.NewModel3D(4);
            Pl.SetPoints(xyz.Cast<object>().ToArray());
            return Pl;
        }

        static int MakePointLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralPointAction load in SAFComponents.ListStructuralPointAction)
            {
                double[] coord = SAFComponents.GetCoordsByName(load.ReferenceNode);
                if (load.ForceAction == SAFComponents.SLoadForceAction.On_beam)
                {
                    SAFComponents.StructuralCurveMember m = SAFComponents.ListStructuralCurveMember.FirstOrDefault(c => c.Name == load.ReferenceMember);
                    double[] axis = m.Name == null ? new double[0] : MemberPoints(m);
                    if (axis.Length < 6) continue;
                    double len = Math.Sqrt(Enumerable.Range(0, 3).Sum(i => Math.Pow(axis[i + 3] - axis[i], 2)));
                    double t = load.CoordinateDefinition == SAFComponents.SLoadCoordinateDefinition.Relative ? load.PositionX : load.PositionX / len;
                    if (load.Origin == SAFComponents.SLoadOrigin.From_end) t = 1 - t;
                    coord = Enumerable.Range(0, 3).Select(i => axis[i] + t * (axis[i + 3] - axis[i])).ToArray();
                }
                if (coord.Length < 3) continue;
                IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, coord[2]);
                if (pStorey == null) continue;
                object[] local = StoreyPoints(coord, pStorey);
                if (CreatePointLoad(pStorey, local.Select(Convert.ToDouble).ToArray(), load.NamePointAction, load.isVector, load.Direction, flgLoadUnit,
                    load.Vector, load.Value, load.LoadCase, load.Id, load.ListParam) != null)
                {
                    cnt++;
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
            return cnt;
        }

        static int MakeCurveLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveAction load in SAFComponents.ListStructuralCurveAction)
            {
                double v2 = load.Distribution == SAFComponents.SCurveActionDistribution.Trapezoidal ? load.Value2 : load.Value1;
                if (NewLineLoad(AutoDocument, pProj, CurveActionLine(FC, load.Member, load.Member2D, load.Edge), (pStorey, Pl) =>
                    CreateCurveLoad(pStorey, Pl, load.Name, load.Direction, flgLoadUnit, load.Value1, v2, load.LoadCase, load.Id, load.ListParam, 0, load.CoordinateSystem)) != null)
                {
                    cnt++;
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
            return cnt;
        }

        static int MakeSurfaceLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralSurfaceAction load in SAFComponents.ListStructuralSurfaceAction)
            {
                int item = GetItemStructuralSurfaceMemberByName(load.Member2D);
                if (item < 0) continue;
                SAFComponents.StructuralSurfaceMember element = SAFComponents.ListStructuralSurfaceMember[item];
                AutoPolyLine Pl = GetAxisLineByParam(FC, element.Edges, element.CntPointsForSegment, element.Nodes, element.Name);
                if (NewLineLoad(AutoDocument, pProj, Pl, (pStorey, line) =>
                    CreateSurfaceLoad(pStorey, line, load.Name, load.Direction, flgLoadUnit, load.Value, load.LoadCase, load.Id, load.ListParam)) != null)
                {
                    cnt++;
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
            return cnt;
        }

        // момент: составляющие Mx, My, Mz
        static double[] MomentVector(SAFComponents.SPointMomentDirection dir, double value, double[] vector)
        {
            return LoadVector((SAFComponents.SLoadDirection)(int)dir, value, vector); // Mx, My, Mz, Vector как X, Y, Z, Vector
        }

        static int MakePointMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralPointMoment load in SAFComponents.ListStructuralPointMoment)
            {
                double[] coord = SAFComponents.GetCoordsByName(load.ReferenceNode);
                IAutoStorey pStorey = coord.Length < 3 ? null : Sapfir.GetStorey(AutoDocument, pProj, coord[2]);
                if (pStorey == null) continue;
                if (NewLoad(pStorey, TM.TM_LOAD_2, StoreyPoints(coord, pStorey), MomentVector(load.Direction, load.Value, load.Vector), flgLoadUnit,
                    load.LoadCase, load.Name, load.Id, load.ListParam) != null)
                {
                    cnt++;
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
            return cnt;
        }

        static int MakeCurveMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveMoment load in SAFComponents.ListStructuralCurveMoment)
            {
                double v2 = load.Distribution == SAFComponents.SCurveActionDistribution.Trapezoidal ? load.Value2 : load.Value1;
                if (NewLineLoad(AutoDocument, pProj, CurveActionLine(FC, load.Member, load.Member2D, load.Edge), (pStorey, Pl) =>
                    NewLoad(pStorey, TM.TM_MOMENT, LinePoints(Pl).Cast<object>().ToArray(),
                        MomentVector(load.Direction, load.Value1, load.Vector1).Concat(MomentVector(load.Direction, v2, load.Vector2)), flgLoadUnit, load.LoadCase, load.Name, load.Id, load.ListParam)) != null)
                {
                    cnt++;
                    TM.curElem++;
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
            return cnt;
        }
        #endregion

        #region Supports and hinges
        static int MakePointSupport(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralPointSupport s in SAFComponents.ListStructuralPointSupport)
                if (NewSupport(AutoDocument, pProj, SAFComponents.GetCoordsByName(s.Node), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                    s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz) != null) cnt++;
            return cnt;
        }

        static int MakeCurveConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveConnection s in SAFComponents.ListStructuralCurveConnection)
            {
                SAFComponents.StructuralCurveMember m = SAFComponents.ListStructuralCurveMember.FirstOrDefault(c => c.Name == s.Member);
                if (m.Name != null && NewSupport(AutoDocument, pProj, MemberPoints(m), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                    s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz) != null) cnt++;
            }
            return cnt;
        }

        static int MakeEdgeConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralEdgeConnection s in SAFComponents.ListStructuralEdgeConnection)
                if (NewSupport(AutoDocument, pProj, EdgePoints(s.Name2DMember, s.Edge), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                    s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz) != null) cnt++;
            return cnt;
        }

        // упругое основание: коэффициенты постели 2D элемента
        static int MakeSurfaceConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralSurfaceConnection s in SAFComponents.ListStructuralSurfaceConnection)
            {
                AutoModel pMod = pProj.GetModelByID(SAFComponents.GetIDSurfaceMemberByName(s.Name2DMember)) as AutoModel;
                if (pMod == null) continue;
                pMod["M_SUBSOIL"] = new object[] { s.C1x, s.C1y, s.C1z, s.C2x, s.C2y };
                cnt++;
            }
            return cnt;
        }

        // шарниры по концам стержней
        static int MakeCurveRelConnects(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralRelConnectsStructuralMember h in SAFComponents.ListRelConnectsStructuralMember)
            {
                AutoModel pMod = pProj.GetModelByID(SAFComponents.GetIDCurveMemberByName(h.NameMember)) as AutoModel;
                if (pMod == null) continue;
                int bit = SAFComponents.GetHingeBit(SAFComponents.SHingesType.Custom, h.ux, h.uy, h.uz, h.fix, h.fiy, h.fiz);
                if (h.Position == SAFComponents.STypePosition.Begin || h.Position == SAFComponents.STypePosition.Both) pMod["M_HINGE_BEG"] = bit;
                if (h.Position == SAFComponents.STypePosition.End || h.Position == SAFComponents.STypePosition.Both) pMod["M_HINGE_END"] = bit;
                pMod["M_HINGE_STR"] = SAFComponents.GetHingeStr(SAFComponents.SHingesType.Custom, h.ux, h.uy, h.uz, h.fix, h.fiy, h.fiz, h.Position.ToString());
                cnt++;
            }
            return cnt;
        }

        // шарниры по кромкам 2D элементов
        static int MakeSurfaceEdgeRelConnects(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralRelConnectsSurfaceEdge h in SAFComponents.ListRelConnectsSurfaceEdge)
            {
                AutoModel pMod = pProj.GetModelByID(SAFComponents.GetIDSurfaceMemberByName(h.Name2DMember)) as AutoModel;
                if (pMod == null) continue;
                pMod["M_HINGE_EDGE" + h.Edge] = SAFComponents.GetHingeBit(SAFComponents.SHingesType.Custom, h.ux, h.uy, h.uz, h.fix, h.fiy, h.fiz);
                cnt++;
            }
            return cnt;
        }
        #endregion
    }
}
