/*
 * Builds the structural model from the SAF data parsed into the static SAFComponents lists:
 * materials, columns and beams, slabs, walls and prisms, openings, loads, supports, subsoil and
 * hinges. Each Make method walks one list, finds a storey from the lowest Z of the element's
 * points through Sapfir.GetStorey, and creates a model on that storey. Its coordinates are shifted
 * so Z is measured from the storey level, and its properties are set through string keys such as
 * "M_MATERIAL". Members and plates record a map entry tying the SAF name to the model's M_ID.
 * Openings, subsoil and hinges are applied to models fetched by ID from a SAF element name, so
 * those elements must already exist in the project. Progress goes through TM.curElem and
 * PutDisplayStatusProgressMakeModel, and a false result ends the loops that check it.
 */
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
            // LINQ Count() over the sheet list; with no materials, or no document, nothing is
            // added to ListMaterial.
            int cnt = SAFComponents.ListStructuralMaterial.Count();
            if (cnt > 0 && AutoDocument != null)
            {
                // The material set is held as dynamic, so AddMaterial is bound at run time and a
                // wrong signature only fails when it is called.
                dynamic pSetMat = AutoDocument.GetSetMaterials();
                for (int i = 0; i < cnt; i++)
                {
                    SAFComponents.StructuralMaterial mat = SAFComponents.ListStructuralMaterial[i];
                    SAFComponents.MapMaterial map = new SAFComponents.MapMaterial();
                    map.NameMaterial = mat.NameMaterial;
                    // The SAF type text is mapped to a material type, which is then cast through
                    // TM.TYPE_MAT to the int that AddMaterial takes.
                    map.TypeMat = SAFComponents.GetTypeMaterial(mat.Type);
                    map.GUIDMaterial = pSetMat.AddMaterial(mat.NameMaterial, (int)(TM.TYPE_MAT)map.TypeMat);
                    // Entries are appended in sheet order, one per StructuralMaterial row, with
                    // the GUID returned by the document.
                    SAFComponents.ListMaterial.Add(map);
                    TM.curElem++;
                    // A false progress result stops the loop, but the materials already added stay
                    // in both the document and ListMaterial.
                    if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                }
            }
        }

        #region Helpers
        // отметка этажа
        static double StoreyLevel(IAutoStorey pStorey)
        {
            // The out argument is seeded with an object array and replaced by the call with the
            // storey's level data.
            object level = new object[] { 0 };
            pStorey.GetValueLevel(ref level);
            object[] elV = (object[])level;
            // Only an answer with exactly two entries is trusted, and its first entry is the
            // level; any other shape gives 0.0, so points are then left in global Z.
            return elV.Count() == 2 ? Convert.ToDouble(elV[0]) : 0.0;
        }

        // точки в системе этажа: z от отметки этажа
        static object[] StoreyPoints(double[] xyz, IAutoStorey pStorey)
        {
            // The level is read once per call and subtracted from every point.
            double z1 = StoreyLevel(pStorey);
            object[] pnt = new object[xyz.Length];
            for (int i = 0; i < xyz.Length; i++)
                pnt[i] = i % 3 == 2 ? xyz[i] - z1 : xyz[i];
            // The result is object[] because SetGlbContour and SetPoints take it in that form
            // throughout this file.
            return pnt;
        }

        /// <summary>
        /// Reads the polyline as a flat x,y,z list and converts each boxed value to double, so the
        /// length is three times the point count.
        /// </summary>
        static double[] LinePoints(AutoPolyLine pLn)
        {
            object pnt = new object[] { 0 };
            pLn.GetPoints(ref pnt);
            object[] mass = (object[])pnt;
            double[] xyz = new double[mass.Length];
            for (int i = 0; i < mass.Length; i++)
                xyz[i] = Convert.ToDouble(mass[i]);
            return xyz;
        }

        // наименьшая отметка точек
        static double MinZ(double[] xyz)
        {
            // Needs at least one point. It starts from the first Z and then visits indices 5, 8,
            // ...; for {0,0,3, 0,0,1} the result is 1.
            double z = xyz[2];
            for (int i = 5; i < xyz.Length; i += 3)
                z = Math.Min(z, xyz[i]);
            return z;
        }

        // этаж линии по её нижней точке; линия без точек (неизвестный сегмент) - без этажа
        static IAutoStorey LineStorey(IAutoDocument AutoDocument, IAutoProject pProj, AutoPolyLine Pl)
        {
            // A null line, for example an unresolved member or edge, gives a null storey, and
            // every caller then skips the element.
            IAutoStorey pStorey = null;
            if (Pl != null)
            {
                object box = new object[] { 0 };
                Pl.GetBox(ref box);
                object[] mass = (object[])box;
                // Only a box with more than three entries is used, and its third value is taken as
                // the Z that picks the storey.
                if (mass.Count() > 3)
                    pStorey = Sapfir.GetStorey(AutoDocument, pProj, Convert.ToDouble(mass[2]));
            }
            return pStorey;
        }

        // отрезок между двумя узлами
        static double[] NodesPoints(string node1, string node2)
        {
            double[] cd1 = SAFComponents.GetCoordsByName(node1);
            double[] cd2 = SAFComponents.GetCoordsByName(node2);
            // If either node name is unknown (a coordinate array shorter than 3), the result is
            // empty, which callers test by checking for a length of 6.
            if (cd1.Length < 3 || cd2.Length < 3) return new double[0];
            return new double[] { cd1[0], cd1[1], cd1[2], cd2[0], cd2[1], cd2[2] };
        }

        // узлы стержня: начало и конец
        static double[] MemberPoints(SAFComponents.StructuralCurveMember member)
        {
            // An explicit BeginNode wins. Otherwise the first and last entries of Nodes are used,
            // so intermediate nodes do not change the straight axis.
            if (member.BeginNode != "")
                return NodesPoints(member.BeginNode, member.EndNode);
            return NodesPoints(member.Nodes[0], member.Nodes[member.Nodes.Length - 1]);
        }

        // кромка 2D элемента (нумерация с 1): отрезок между его узлами
        static double[] EdgePoints(string name2DMember, int edge)
        {
            int item = GetItemStructuralSurfaceMemberByName(name2DMember);
            if (item < 0) return new double[0];
            string[] nodes = SAFComponents.ListStructuralSurfaceMember[item].Nodes;
            // Edges are numbered from 1, and 0 or negative values are treated as edge 1. The index
            // wraps, so with 4 nodes edge 4 runs nodes[3] to nodes[0] and edge 6 runs nodes[1] to
            // nodes[2].
            int i = Math.Max(edge, 1) - 1;
            return NodesPoints(nodes[i % nodes.Length], nodes[(i + 1) % nodes.Length]);
        }

        /// <summary>
        /// Linear search returning the first member with this exact name, or -1 when none matches.
        /// </summary>
        private static int GetItemStructuralCurveMemberByName(string name)
        {
            int nCount = SAFComponents.ListStructuralCurveMember.Count();
            for (int i = 0; i < nCount; i++)
            {
                if (SAFComponents.ListStructuralCurveMember[i].Name == name) return i;
            }
            return -1;
        }

        static int ModelID(AutoModel pMod)
        {
            // M_ID is the project-wide model ID later passed to GetModelByID.
            return Convert.ToInt32(pMod["M_ID"]);
        }

        // связи по направлениям X, Y, Z, UX, UY, UZ
        static int GetBondBits(SAFComponents.SHingesType type, params SAFComponents.STypePointSupport[] dof)
        {
            // Fixed sets all six low bits, one for each direction in the order X, Y, Z, UX, UY,
            // UZ.
            if (type == SAFComponents.SHingesType.Fixed) return 0x3F;
            // Hinged fixes the three translations only, and Sliding fixes Z alone; the
            // per-direction arguments are ignored for these types.
            if (type == SAFComponents.SHingesType.Hinged) return TM.kFeaDirBit_X | TM.kFeaDirBit_Y | TM.kFeaDirBit_Z;
            if (type == SAFComponents.SHingesType.Sliding) return TM.kFeaDirBit_Z;
            int bits = 0;
            // Any other type builds the mask from the arguments, setting bit i when the i-th one
            // is Rigid. With ux and uz Rigid the mask is 1 | 4 = 5.
            for (int i = 0; i < dof.Length; i++)
                if (dof[i] == SAFComponents.STypePointSupport.Rigid) bits |= 1 << i;
            return bits;
        }

        // связь (опора) по точке или линии
        static AutoModel NewSupport(IAutoDocument AutoDocument, IAutoProject pProj, double[] xyz, string name, int bits, params object[] stiffness)
        {
            AutoModel pMod = null;
            // A point needs three values; an empty array from an unknown node or edge returns null
            // and is not counted by the callers.
            if (xyz.Length >= 3)
            {
                // The storey is chosen by the lowest Z, so a line support belongs to the storey of
                // its lower end.
                IAutoStorey pStorey = Sapfir.GetStorey(AutoDocument, pProj, MinZ(xyz));
                if (pStorey != null)
                {
                    pMod = pStorey.NewModel(TM.T_OTHER) as AutoModel;
                    if (pMod != null)
                    {
                        pMod.SetGlbContour(StoreyPoints(xyz, pStorey));
                        pMod["M_NAME"] = name;
                        pMod["M_BOND"] = bits;
                        // The params array arrives as object[] and is stored whole, in the order
                        // X, Y, Z, Fix, Fiy, Fiz used by every caller.
                        pMod["M_STIFFNESS"] = stiffness;
                    }
                }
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
            // The section lookup also supplies the material GUID and section parameters, so the
            // member's material comes from its cross-section, not from a separate field.
            pMod["M_SECT"] = SAFComponents.GetSectionByName(member.CrossSection, out guidMat, out param);
            pMod["M_MATERIAL"] = guidMat;
            // Axis direction from the first to the second end node; axis must hold six values.
            double[] vectPos = { axis[3] - axis[0], axis[4] - axis[1], axis[5] - axis[2] };
            bool flgSymm;
            // The angle is derived from the model's current matrix, so the contour must be set
            // before this call; both callers do that first.
            pMod["M_ANGLE"] = getAngleCurveMemberByParam(pMod.GetMatrix(), vectPos, member.Coordinate, member.LCS, member.LCSRotation, param, out flgSymm, beam);
            SetGroupParam(pMod, member.ListParam);
            // The map entry ties the SAF name to the new model ID and keeps the internal nodes for
            // use after the model is built.
            SAFComponents.MapCurveMember map = new SAFComponents.MapCurveMember();
            map.NameObj = member.Name;
            map.IDObj = ModelID(pMod);
            map.TypeObj = member.Type;
            map.ListNodes = member.InternalNodesAll;
            SAFComponents.ListCurveMember.Add(map);
        }

        /// <summary>
        /// Creates a column for each member typed T_COLUMN and returns how many were created;
        /// members whose nodes or storey cannot be resolved are skipped without a count.
        /// </summary>
        static int MakeColumns(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralCurveMember.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralCurveMember member = SAFComponents.ListStructuralCurveMember[i];
                if (member.Type == TM.T_COLUMN)
                {
                    double[] axis = MemberPoints(member);
                    // The storey is taken from the lower end, so a column listed top to bottom
                    // still lands on the storey of its base.
                    IAutoStorey pStorey = axis.Length < 6 ? null : Sapfir.GetStorey(AutoDocument, pProj, Math.Min(axis[2], axis[5]));
                    AutoModel pMod = pStorey == null ? null : pStorey.NewModel(TM.T_COLUMN) as AutoModel;
                    if (pMod != null)
                    {
                        pMod.SetGlbContour(StoreyPoints(axis, pStorey));
                        // SetCurveMember runs after SetGlbContour because its angle calculation
                        // reads the matrix that the contour defines.
                        SetCurveMember(pMod, member, axis, false);
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
                }
            }
            return cnt;
        }

        /// <summary>
        /// Beams cover every member that is not a column. Their contour follows the polyline built
        /// from the segments, while the section angle still uses the straight end-node axis.
        /// </summary>
        static int MakeBeams(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralCurveMember.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralCurveMember member = SAFComponents.ListStructuralCurveMember[i];
                if (member.Type != TM.T_COLUMN)
                {
                    AutoPolyLine pLn = GetAxisLineByParam(FC, member.Segments, member.CntPointsForSegment, member.Nodes, member.Name);
                    double[] axis = MemberPoints(member);
                    IAutoStorey pStorey = LineStorey(AutoDocument, pProj, pLn);
                    // Both the polyline storey and a six-value end-node axis are required; if
                    // either is missing, the member is skipped.
                    AutoModel pMod = pStorey == null || axis.Length < 6 ? null : pStorey.NewModel(TM.T_BEAM) as AutoModel;
                    if (pMod != null)
                    {
                        // The contour comes from the polyline points, so curved or segmented
                        // members keep their shape.
                        pMod.SetGlbContour(StoreyPoints(LinePoints(pLn), pStorey));
                        SetCurveMember(pMod, member, axis, true);
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
                }
            }
            return cnt;
        }
        #endregion

        #region Surfaces
        // перекрытие: отметка и площадь для этажей по перекрытиям
        static void FindLevelSlab(SAFComponents.StructuralSurfaceMember element, IAutoFactory FC, AutoPolyLine pLn, double nz, IApplication pSapApp)
        {
            // Shoelace formula in the XY plane. A 2×2 square gives terms 0+4+4+0 = 8, then 8/2 =
            // 4.
            double[] xyz = LinePoints(pLn);
            int n = xyz.Length / 3;
            double square = 0;
            for (int i = 0; i < n; i++)
            {
                int j = (i + 1) % n;
                square += xyz[3 * i] * xyz[3 * j + 1] - xyz[3 * j] * xyz[3 * i + 1];
            }
            // Dividing by nz turns the projected area into the true area of an inclined plate.
            // With nz = 0.5, a projected 4 becomes 8; Abs removes the sign of the contour
            // direction.
            square = Math.Abs(square / 2 / nz);
            SAFComponents.MapSlabs slab = new SAFComponents.MapSlabs();
            // The slab's level is its lowest point, and ListSlabs collects one entry per slab for
            // working out the storeys.
            slab.PosZ = MinZ(xyz);
            slab.Square = square;
            SAFComponents.ListSlabs.Add(slab);
            // A minimum of 0.0 means unset, so the first slab always initialises it.
            if (TM.minSlabSquare == 0.0 || square < TM.minSlabSquare) TM.minSlabSquare = square;
            if (square > TM.maxSlabSquare) TM.maxSlabSquare = square;
        }

        // плита, стена или пластина по контуру: толщина, материал, параметры SAF
        static int MakePlate(int type, SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp)
        {
            // If the storey does not create a model of this type, the result is 0 and nothing is
            // recorded.
            AutoModel pMod = pStorey.NewModel(type) as AutoModel;
            if (pMod == null) return 0;
            pMod.SetGlbContour(StoreyPoints(LinePoints(pLn), pStorey));
            // Only the first thickness value is used, and a missing thickness gives 0.0.
            pMod["M_THICK"] = element.ThicknessVal.Count() > 0 ? element.ThicknessVal[0] : 0.0;
            pMod["M_MATERIAL"] = SAFComponents.GetMaterialByName(element.NameMaterial);
            pMod["M_ECCENTRICITY"] = element.StructuralZEccentricity;
            SetGroupParam(pMod, element.ListParam);
            SAFComponents.MapSurfaceMember map = new SAFComponents.MapSurfaceMember();
            map.NameObj = element.Name;
            map.IDObj = ModelID(pMod);
            map.TypeObj = type;
            map.ListNodes = element.InternalNodesAll;
            SAFComponents.ListSurfaceMember.Add(map);
            TM.curElem++;
            // The progress result is ignored here, so plate creation is not interrupted by it; the
            // return of 1 lets callers count plates.
            PutDisplayStatusProgressMakeModel(pSapApp);
            return 1;
        }

        /// <summary>
        /// A negative nz reverses the caller's polyline in place before the contour is read, so the
        /// caller sees the inverted order afterwards.
        /// </summary>
        static int MakeSlab(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, double nz, IApplication pSapApp)
        {
            if (nz < 0) pLn.Invert(); // обход контура против часовой стрелки
            return MakePlate(TM.T_SLAB, element, pStorey, pLn, pSapApp);
        }

        static int MakeWall(SAFComponents.StructuralSurfaceMember element, IAutoStorey pStorey, AutoPolyLine pLn, IApplication pSapApp, IAutoFactory FC)
        {
            // Walls differ from slabs only in model type; the factory argument is not used.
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
                // The host model is looked up by the SAF name of the 2D element the opening
                // belongs to.
                AutoModel pMod = pProj.GetModelByID(SAFComponents.GetIDSurfaceMemberByName(opening.Name2DMember)) as AutoModel;
                int item = GetItemStructuralSurfaceMemberByName(opening.Name2DMember);
                AutoPolyLine Pl = GetAxisLineByParam(FC, opening.Edges, opening.CntPointsForSegment, opening.Nodes, opening.Name);
                // An opening is skipped without a count when its host model, its source element or
                // its own outline is missing.
                if (pMod == null || item < 0 || Pl == null) continue;
                // The outline is forced closed so it forms a full loop.
                Pl.Closed = 1;
                if (SAFComponents.GetTypeSurfaceMemberByName(opening.Name2DMember) == TM.T_WALL)
                {
                    SAFComponents.StructuralSurfaceMember wall = SAFComponents.ListStructuralSurfaceMember[item];
                    // For a wall, the wall's own outline is rebuilt and its bounding box is passed
                    // to MakeHoleByCont together with the opening outline.
                    AutoPolyLine pWallLn = GetAxisLineByParam(FC, wall.Edges, wall.CntPointsForSegment, wall.Nodes, wall.Name);
                    object box = new object[] { 0 };
                    pWallLn.GetBox(ref box);
                    MakeHoleByCont(box, pMod, Pl, pSapApp, FC);
                }
                else
                {
                    AutoModel hole = pMod.NewHole(TM.T_HOLE);
                    // Any other host gets a hole model whose contour is made relative to the
                    // host's storey level.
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
            // The Vector direction spreads the value along the given vector. Value 10 on (3,0,4)
            // gives len 5 and components (6,0,8); a zero-length vector leaves all zeros.
            if (dir == SAFComponents.SLoadDirection.Vector && vector != null)
            {
                double len = Math.Sqrt(vector[0] * vector[0] + vector[1] * vector[1] + vector[2] * vector[2]);
                for (int i = 0; i < 3 && len > 0; i++) v[i] = value * vector[i] / len;
            }
            else if (dir != SAFComponents.SLoadDirection.undefined && dir != SAFComponents.SLoadDirection.Vector)
                v[(int)dir - (int)SAFComponents.SLoadDirection.X] = value;
            return v;
        }

        // нагрузка: значения в кН (кН*м) или при unit == 1 в т (т*м), номер загружения
        static AutoModel NewLoad(IAutoStorey pStorey, int type, object[] points, List<double> values, int unit, string loadCase, string name, string id, List<string> param)
        {
            AutoModel pMod = pStorey.NewModel(type) as AutoModel;
            if (pMod != null)
            {
                // With unit == 1 each value is scaled by TM.koefTsForLoad; otherwise the values
                // are used as given.
                double k = unit == 1 ? TM.koefTsForLoad : 1.0;
                object[] load = new object[values.Count];
                for (int i = 0; i < values.Count; i++)
                    load[i] = values[i] * k;
                // The points are stored exactly as passed, so callers must already have made them
                // relative to the storey.
                pMod.SetGlbContour(points);
                pMod["M_LOAD"] = load;
                // The load case name is resolved to its document value through GetLoadCaseByName.
                pMod["M_LOADCASE"] = SAFComponents.GetLoadCaseByName(loadCase);
                pMod["M_NAME"] = name;
                pMod["M_SAF_ID"] = id;
                SetGroupParam(pMod, param);
            }
            return pMod;
        }

        static AutoModel CreatePointLoad(IAutoStorey pStorey, double[] coord, string name, bool isVector, SAFComponents.SLoadDirection dir, int unit, double[] vector, double value, string loadCase, string id, List<string> param)
        {
            // isVector overrides dir, so a vector load uses the Vector branch whatever its
            // direction field says.
            List<double> values = new List<double>(LoadVector(isVector ? SAFComponents.SLoadDirection.Vector : dir, value, vector));
            // Only the first three coordinates are used, and the result is always three force
            // components.
            return NewLoad(pStorey, TM.TM_LOAD_1, new object[] { coord[0], coord[1], coord[2] }, values, unit, loadCase, name, id, param);
        }

        // линейная нагрузка: в начале value1 по vector1, в конце value2 по vector2 (направление Vector)
        static AutoModel CreateCurveLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, double v1, double v2, string loadCase, string id, List<string> param, int mode, SAFComponents.SLoadCoordinateSystem cs,
            double[] vector1 = null, double[] vector2 = null)
        {
            object pnt = new object[] { 0 };
            Pl.GetPoints(ref pnt);
            // Six values: the start components from v1 and vector1, followed by the end components
            // from v2 and vector2.
            List<double> values = new List<double>(LoadVector(dir, v1, vector1));
            values.AddRange(LoadVector(dir, v2, vector2));
            AutoModel pMod = NewLoad(pStorey, TM.TM_LOAD_4, (object[])pnt, values, unit, loadCase, name, id, param);
            // M_LOCAL is 1 only for a local coordinate system; every other value is stored as
            // global (0).
            if (pMod != null) pMod["M_LOCAL"] = cs == SAFComponents.SLoadCoordinateSystem.Local ? 1 : 0;
            return pMod;
        }

        static AutoModel CreateSurfaceLoad(IAutoStorey pStorey, AutoPolyLine Pl, string name, SAFComponents.SLoadDirection dir, int unit, List<double> value, string loadCase, string id, List<string> param)
        {
            object pnt = new object[] { 0 };
            Pl.GetPoints(ref pnt);
            List<double> values = new List<double>();
            // Each value adds three components, so n values give 3n entries. No vector is passed,
            // so a Vector direction contributes zeros.
            foreach (double v in value)
                values.AddRange(LoadVector(dir, v, null));
            return NewLoad(pStorey, TM.TM_LOAD_4, (object[])pnt, values, unit, loadCase, name, id, param);
        }

        // ось стержня или кромка 2D элемента
        static AutoPolyLine CurveActionLine(IAutoFactory FC, string member, string member2D, int edge)
        {
            // A named member takes precedence; the 2D edge is used only when no member has that
            // name.
            int item = GetItemStructuralCurveMemberByName(member);
            if (item >= 0)
            {
                SAFComponents.StructuralCurveMember m = SAFComponents.ListStructuralCurveMember[item];
                return GetAxisLineByParam(FC, m.Segments, m.CntPointsForSegment, m.Nodes, m.Name);
            }
            double[] xyz = EdgePoints(member2D, edge);
            if (xyz.Length < 6) return null;
            // An edge becomes a straight two-point polyline built from the edge's node
            // coordinates.
            AutoPolyLine Pl = FC.NewModel3D(4);
            Pl.SetPoints(new object[] { xyz[0], xyz[1], xyz[2], xyz[3], xyz[4], xyz[5] });
            return Pl;
        }

        static int MakePointLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralPointAction.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralPointAction load = SAFComponents.ListStructuralPointAction[i];
                // The reference node supplies the position, unless the load acts on a beam.
                double[] coord = SAFComponents.GetCoordsByName(load.ReferenceNode);
                if (load.ForceAction == SAFComponents.SLoadForceAction.On_beam)
                {
                    // точка на оси стержня
                    int item = GetItemStructuralCurveMemberByName(load.ReferenceMember);
                    double[] axis = item < 0 ? new double[0] : MemberPoints(SAFComponents.ListStructuralCurveMember[item]);
                    // coord is cleared first, so if the beam or its end nodes cannot be found, the
                    // load has no position and is skipped.
                    coord = new double[0];
                    if (axis.Length == 6)
                    {
                        double len = Math.Sqrt(Math.Pow(axis[3] - axis[0], 2) + Math.Pow(axis[4] - axis[1], 2) + Math.Pow(axis[5] - axis[2], 2));
                        // A relative position is the fraction t directly, while an absolute one is
                        // divided by the axis length. With a 6 m beam and 1.5 absolute, t = 0.25,
                        // which becomes 0.75 when measured from the end.
                        double t = load.CoordinateDefinition == SAFComponents.SLoadCoordinateDefinition.Relative ? load.PositionX : load.PositionX / len;
                        if (load.Origin == SAFComponents.SLoadOrigin.From_end) t = 1 - t;
                        // Linear interpolation between the two end nodes at the fraction t.
                        coord = new double[] { axis[0] + t * (axis[3] - axis[0]), axis[1] + t * (axis[4] - axis[1]), axis[2] + t * (axis[5] - axis[2]) };
                    }
                }
                IAutoStorey pStorey = coord.Length < 3 ? null : Sapfir.GetStorey(AutoDocument, pProj, coord[2]);
                if (pStorey != null)
                {
                    // коррекция по уровню этажа
                    coord[2] = coord[2] - StoreyLevel(pStorey);
                    AutoModel pModel = CreatePointLoad(pStorey, coord, load.NamePointAction, load.isVector, load.Direction, flgLoadUnit,
                        load.Vector, load.Value, load.LoadCase, load.Id, load.ListParam);
                    if (pModel != null)
                    {
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
                }
            }
            return cnt;
        }

        static int MakeCurveLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralCurveAction.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralCurveAction load = SAFComponents.ListStructuralCurveAction[i];
                AutoPolyLine Pl = CurveActionLine(FC, load.Member, load.Member2D, load.Edge);
                IAutoStorey pStorey = LineStorey(AutoDocument, pProj, Pl);
                if (pStorey != null)
                {
                    // коррекция по уровню этажа; равномерная нагрузка в конце как в начале
                    Pl.SetPoints(StoreyPoints(LinePoints(Pl), pStorey));
                    bool trapez = load.Distribution == SAFComponents.SCurveActionDistribution.Trapezoidal;
                    // For a uniform load, Value1 and Vector1 are repeated at the end, so the load
                    // has equal start and end values.
                    AutoModel pModel = CreateCurveLoad(pStorey, Pl, load.Name, load.Direction, flgLoadUnit, load.Value1, trapez ? load.Value2 : load.Value1,
                        load.LoadCase, load.Id, load.ListParam, 0, load.CoordinateSystem, load.Vector1, trapez ? load.Vector2 : load.Vector1);
                    if (pModel != null)
                    {
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
                }
            }
            return cnt;
        }

        static int MakeSurfaceLoads(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralSurfaceAction.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralSurfaceAction load = SAFComponents.ListStructuralSurfaceAction[i];
                // A surface load is placed on the outline of its 2D element; loads whose element
                // is not found are skipped.
                int item = GetItemStructuralSurfaceMemberByName(load.Member2D);
                if (item >= 0)
                {
                    SAFComponents.StructuralSurfaceMember element = SAFComponents.ListStructuralSurfaceMember[item];
                    AutoPolyLine Pl = GetAxisLineByParam(FC, element.Edges, element.CntPointsForSegment, element.Nodes, element.Name);
                    IAutoStorey pStorey = LineStorey(AutoDocument, pProj, Pl);
                    if (pStorey != null)
                    {
                        // коррекция по уровню этажа
                        Pl.SetPoints(StoreyPoints(LinePoints(Pl), pStorey));
                        AutoModel pModel = CreateSurfaceLoad(pStorey, Pl, load.Name, load.Direction, flgLoadUnit, load.Value, load.LoadCase, load.Id, load.ListParam);
                        if (pModel != null)
                        {
                            cnt++;
                            TM.curElem++;
                            if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                        }
                    }
                }
            }
            return cnt;
        }

        // момент: составляющие Mx, My, Mz
        static double[] MomentVector(SAFComponents.SPointMomentDirection dir, double value, double[] vector)
        {
            // The cast keeps the integer value, so Mx, My, Mz and Vector must have the same
            // numbers as X, Y, Z and Vector in SLoadDirection.
            return LoadVector((SAFComponents.SLoadDirection)(int)dir, value, vector); // Mx, My, Mz, Vector как X, Y, Z, Vector
        }

        static int MakePointMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralPointMoment.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralPointMoment load = SAFComponents.ListStructuralPointMoment[i];
                double[] coord = SAFComponents.GetCoordsByName(load.ReferenceNode);
                IAutoStorey pStorey = coord.Length < 3 ? null : Sapfir.GetStorey(AutoDocument, pProj, coord[2]);
                if (pStorey != null)
                {
                    List<double> values = new List<double>(MomentVector(load.Direction, load.Value, load.Vector));
                    // Point moments are placed only at their reference node; unlike point forces,
                    // they have no on-beam position.
                    AutoModel pModel = NewLoad(pStorey, TM.TM_LOAD_2, StoreyPoints(coord, pStorey), values, flgLoadUnit, load.LoadCase, load.Name, load.Id, load.ListParam);
                    if (pModel != null)
                    {
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
                }
            }
            return cnt;
        }

        static int MakeCurveMoment(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC, int flgLoadUnit)
        {
            int cnt = 0;
            int cntAll = SAFComponents.ListStructuralCurveMoment.Count();
            for (int i = 0; i < cntAll; i++)
            {
                SAFComponents.StructuralCurveMoment load = SAFComponents.ListStructuralCurveMoment[i];
                AutoPolyLine Pl = CurveActionLine(FC, load.Member, load.Member2D, load.Edge);
                IAutoStorey pStorey = LineStorey(AutoDocument, pProj, Pl);
                if (pStorey != null)
                {
                    // равномерный момент в конце как в начале
                    bool trapez = load.Distribution == SAFComponents.SCurveActionDistribution.Trapezoidal;
                    List<double> values = new List<double>(MomentVector(load.Direction, load.Value1, load.Vector1));
                    // Start and end give six values; a uniform moment repeats Value1 and Vector1
                    // at the end.
                    values.AddRange(MomentVector(load.Direction, trapez ? load.Value2 : load.Value1, trapez ? load.Vector2 : load.Vector1));
                    // The contour is made storey-relative here, while the polyline itself is left
                    // unchanged.
                    AutoModel pModel = NewLoad(pStorey, TM.TM_MOMENT, StoreyPoints(LinePoints(Pl), pStorey), values, flgLoadUnit, load.LoadCase, load.Name, load.Id, load.ListParam);
                    if (pModel != null)
                    {
                        cnt++;
                        TM.curElem++;
                        if (!PutDisplayStatusProgressMakeModel(pSapApp)) break;
                    }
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
            {
                // The degrees of freedom are passed in the order ux, uy, uz, fix, fiy, fiz, which
                // sets bits 0 to 5 for a custom type. Supports neither advance TM.curElem nor
                // report progress.
                AutoModel pModel = NewSupport(AutoDocument, pProj, SAFComponents.GetCoordsByName(s.Node), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                    s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz);
                if (pModel != null) cnt++;
            }
            return cnt;
        }

        static int MakeCurveConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralCurveConnection s in SAFComponents.ListStructuralCurveConnection)
            {
                int item = GetItemStructuralCurveMemberByName(s.Member);
                if (item >= 0)
                {
                    // A curve support follows the straight line between the member's end nodes,
                    // not its segmented polyline.
                    AutoModel pModel = NewSupport(AutoDocument, pProj, MemberPoints(SAFComponents.ListStructuralCurveMember[item]), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                        s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz);
                    if (pModel != null) cnt++;
                }
            }
            return cnt;
        }

        static int MakeEdgeConnection(IApplication pSapApp, IAutoDocument AutoDocument, IAutoProject pProj, IAutoFactory FC)
        {
            int cnt = 0;
            foreach (SAFComponents.StructuralEdgeConnection s in SAFComponents.ListStructuralEdgeConnection)
            {
                // An unknown element or edge yields empty points, so NewSupport returns null and
                // the support is not counted.
                AutoModel pModel = NewSupport(AutoDocument, pProj, EdgePoints(s.Name2DMember, s.Edge), s.Name, GetBondBits(s.Type, s.ux, s.uy, s.uz, s.fix, s.fiy, s.fiz),
                    s.StiffnessX, s.StiffnessY, s.StiffnessZ, s.StiffnessFix, s.StiffnessFiy, s.StiffnessFiz);
                if (pModel != null) cnt++;
            }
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
                // The five bedding coefficients are stored in the order C1x, C1y, C1z, C2x, C2y; a
                // later entry for the same element replaces an earlier one.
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
                // Both ends receive the same mask. Position Both sets both ends, and a later entry
                // for the same member and end overwrites the earlier one.
                if (h.Position == SAFComponents.STypePosition.Begin || h.Position == SAFComponents.STypePosition.Both) pMod["M_HINGE_BEG"] = bit;
                if (h.Position == SAFComponents.STypePosition.End || h.Position == SAFComponents.STypePosition.Both) pMod["M_HINGE_END"] = bit;
                // The hinge text is rebuilt from this entry alone and replaces any text stored by
                // a previous entry for the member.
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
                // The key carries the edge number, so edge 3 writes "M_HINGE_EDGE3"; each edge
                // keeps the last mask written to it.
                pMod["M_HINGE_EDGE" + h.Edge] = SAFComponents.GetHingeBit(SAFComponents.SHingesType.Custom, h.ux, h.uy, h.uz, h.fix, h.fiy, h.fiz);
                cnt++;
            }
            return cnt;
        }
        #endregion
    }
}
