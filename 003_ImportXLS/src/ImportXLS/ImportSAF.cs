using System;
using System.Collections.Generic;
using System.Linq;
using LiraCADlib;
using NanoXLSX;

namespace ImportXLS
{
    public partial class Import
    {
        //получить интерфейс приложения, прочитать все листы файла SAF и построить модель
        private static int ImportFile(string args)
        {
            IApplication pSapApp = GetLiraCADApp();
            ClearData();
            InfoImport.Init();
            Workbook book;
            try
            {
                book = Workbook.Load(args);
            }
            catch (Exception)
            {
                if (pSapApp != null)
                    pSapApp.PutDisplayString(2, StringTable.IDS_IMPORT_ERROR + ": " + args, 0);
                return 0;
            }
            //количество строк во всех листах для индикатора
            foreach (Worksheet sheet in book.Worksheets)
                TM.cntStringFile += GetRowCount(sheet);
            foreach (Worksheet sheet in book.Worksheets)
                ReadSheet(sheet, pSapApp);
            MakeModelsSAF(pSapApp);
            return TM.cntCreateModel;
        }

        //удалить пустые этажи с начала проекта (этаж по умолчанию) перед созданием этажей SAF
        private static void DelFirstStorey(IAutoProject Project)
        {
            while (Project.CountStorey > 0 && ((IAutoStorey)Project.GetStoreyByIndex(0)).CountModel == 0)
                Project.DelStoreyByIndex(0);
        }

        //строки листа: newRow начинает строку и даёт список её параметров, readCell получает ключ столбца и значение, addRow добавляет строку
        private static void ReadSheetRows(Worksheet table, IApplication pSapApp, Func<List<string>> newRow, Action<string, string> readCell, Action addRow)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            for (int row = 1; row < rowCount; row++)
            {
                List<string> listParam = newRow();
                for (int col = 0; col < colCount; col++)
                {
                    Address adrHdr = new Address(col, 0);
                    Address adr = new Address(col, row);
                    if (table.HasCell(adrHdr) && table.HasCell(adr))
                    {
                        string nameCol = table.GetCell(adrHdr).Value.ToString();
                        string val = table.GetCell(adr).Value.ToString();
                        listParam.Add(nameCol);
                        listParam.Add(val);
                        readCell(ServiceFun.GetNewNameStr(nameCol), val);
                    }
                }
                addRow();
                TM.curStringFile++;
                TM.cntElem++;
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }

        //связи и жёсткости по направлениям
        private static void ReadSheetDof(string key, string val,
            ref SAFComponents.STypePointSupport ux, ref SAFComponents.STypePointSupport uy, ref SAFComponents.STypePointSupport uz,
            ref SAFComponents.STypePointSupport fix, ref SAFComponents.STypePointSupport fiy, ref SAFComponents.STypePointSupport fiz,
            ref double StiffnessX, ref double StiffnessY, ref double StiffnessZ, ref double StiffnessFix, ref double StiffnessFiy, ref double StiffnessFiz)
        {
            switch (key)
            {
                case "UX": ux = SAFComponents.GetSTypePointSupport(val); break;
                case "UY": uy = SAFComponents.GetSTypePointSupport(val); break;
                case "UZ": uz = SAFComponents.GetSTypePointSupport(val); break;
                case "FIX": fix = SAFComponents.GetSTypePointSupport(val); break;
                case "FIY": fiy = SAFComponents.GetSTypePointSupport(val); break;
                case "FIZ": fiz = SAFComponents.GetSTypePointSupport(val); break;
                case "STIFFNESSX": StiffnessX = ServiceFun.ConvertToDouble(val); break;
                case "STIFFNESSY": StiffnessY = ServiceFun.ConvertToDouble(val); break;
                case "STIFFNESSZ": StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                case "STIFFNESSFIX": StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                case "STIFFNESSFIY": StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                case "STIFFNESSFIZ": StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
            }
        }

        // узловые моменты
        private static void ReadSheetPointMoment(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralPointMoment m = new SAFComponents.StructuralPointMoment();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "TYPE": m.Type = val; break;
                    case "DIRECTION": m.Direction = SAFComponents.GetPointMomentDirection(val); break;
                    case "FORCEACTION": m.ForceAction = SAFComponents.GetLoadPointForceAction(val); break;
                    case "REFERENCENODE": m.ReferenceNode = val; break;
                    case "REFERENCEMEMBER": m.ReferenceMember = val; break;
                    case "VALUE": m.Value = ServiceFun.ConvertToDouble(val); break;
                    case "VECTOR(X;Y;Z)":
                        List<double> res = ServiceFun.GetDoubleArray(val);
                        if (res.Count() == 3)
                        {
                            m.isVector = true;
                            m.Vector = res.ToArray();
                        }
                        break;
                    case "LOADCASE": m.LoadCase = val; break;
                    case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                    case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                    case "COORDINATEDEFINITION": m.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(val); break;
                    case "POSITIONX": m.PositionX = ServiceFun.ConvertToDouble(val); break;
                    case "REPEAT": m.Repeat = (int)ServiceFun.ConvertToDouble(val); break;
                    case "DELTAX": m.DeltaX = ServiceFun.ConvertToDouble(val); break;
                    case "ID": m.Id = val; break;
                }
            }, () => SAFComponents.ListStructuralPointMoment.Add(m));
        }

        // линейные моменты
        private static void ReadSheetCurveMoment(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralCurveMoment m = new SAFComponents.StructuralCurveMoment();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "TYPE": m.Type = val; break;
                    case "FORCEACTION": m.ForceAction = SAFComponents.GetLoadPointForceAction(val); break;
                    case "DISTRIBUTION": m.Distribution = SAFComponents.GetCurveActionDistribution(val); break;
                    case "DIRECTION": m.Direction = SAFComponents.GetPointMomentDirection(val); break;
                    case "VALUE1": m.Value1 = ServiceFun.ConvertToDouble(val); break;
                    case "VALUE2": m.Value2 = ServiceFun.ConvertToDouble(val); break;
                    case "VECTOR1(X;Y;Z)":
                    case "VECTOR2(X;Y;Z)":
                        List<double> res = ServiceFun.GetDoubleArray(val);
                        if (res.Count() == 3)
                        {
                            m.isVector = true;
                            if (key == "VECTOR1(X;Y;Z)") m.Vector1 = res.ToArray();
                            else m.Vector2 = res.ToArray();
                        }
                        break;
                    case "MEMBER": m.Member = val; break;
                    case "MEMBERRIB": m.MemberRib = val; break;
                    case "2DMEMBER": m.Member2D = val; break;
                    case "EDGE": m.Edge = (int)ServiceFun.ConvertToDouble(val); break;
                    case "INTERNALEDGE": m.InternalEdge = val; break;
                    case "LOADCASE": m.LoadCase = val; break;
                    case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                    case "LOCATION": m.Location = SAFComponents.GetCurveActionLocation(val); break;
                    case "COORDINATEDEFINITION": m.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(val); break;
                    case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                    case "EXTENT": m.Extent = SAFComponents.GetCurveActionExtent(val); break;
                    case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                    case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                }
            }, () => SAFComponents.ListStructuralCurveMoment.Add(m));
        }

        // опоры в узлах
        private static void ReadSheetPointSupport(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralPointSupport m = new SAFComponents.StructuralPointSupport();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                    case "NODE": m.Node = val; break;
                    case "ID": m.Id = val; break;
                    default:
                        ReadSheetDof(key, val, ref m.ux, ref m.uy, ref m.uz, ref m.fix, ref m.fiy, ref m.fiz,
                            ref m.StiffnessX, ref m.StiffnessY, ref m.StiffnessZ, ref m.StiffnessFix, ref m.StiffnessFiy, ref m.StiffnessFiz);
                        break;
                }
            }, () => SAFComponents.ListStructuralPointSupport.Add(m));
        }

        // упругое основание под 2D элементом
        private static void ReadSheetSurfaceConnection(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralSurfaceConnection m = new SAFComponents.StructuralSurfaceConnection();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "2DMEMBER": m.Name2DMember = val; break;
                    case "2DMEMBERREGION": m.Name2DMemberRegion = val; break;
                    case "SUBSOIL": m.Subsoil = val; break;
                    case "DESCRIPTION": m.Description = val; break;
                    case "C1X": m.C1x = ServiceFun.ConvertToDouble(val); break;
                    case "C1Y": m.C1y = ServiceFun.ConvertToDouble(val); break;
                    case "C1Z": m.C1z = ServiceFun.ConvertToDouble(val); break;
                    case "C2X": m.C2x = ServiceFun.ConvertToDouble(val); break;
                    case "C2Y": m.C2y = ServiceFun.ConvertToDouble(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                }
            }, () => SAFComponents.ListStructuralSurfaceConnection.Add(m));
        }

        // линейные опоры на стержнях
        private static void ReadSheetCurveConnection(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralCurveConnection m = new SAFComponents.StructuralCurveConnection();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                    case "MEMBER": m.Member = val; break;
                    case "MEMBERRIB": m.MemberRib = val; break;
                    case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                    case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                    case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                    case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                    default:
                        ReadSheetDof(key, val, ref m.ux, ref m.uy, ref m.uz, ref m.fix, ref m.fiy, ref m.fiz,
                            ref m.StiffnessX, ref m.StiffnessY, ref m.StiffnessZ, ref m.StiffnessFix, ref m.StiffnessFiy, ref m.StiffnessFiz);
                        break;
                }
            }, () => SAFComponents.ListStructuralCurveConnection.Add(m));
        }

        // линейные опоры на кромках 2D элементов
        private static void ReadSheetEdgeConnection(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralEdgeConnection m = new SAFComponents.StructuralEdgeConnection();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                    case "BOUNDARYCONDITION": m.BoundaryCondition = SAFComponents.GetLoadPointForceAction(val); break;
                    case "2DMEMBER": m.Name2DMember = val; break;
                    case "2DMEMBERREGION": m.Name2DMemberRegion = val; break;
                    case "2DMEMBEROPENING": m.Name2DMemberOpening = val; break;
                    case "EDGE": m.Edge = (int)ServiceFun.ConvertToDouble(val); break;
                    case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                    case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                    case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                    case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                    default:
                        ReadSheetDof(key, val, ref m.ux, ref m.uy, ref m.uz, ref m.fix, ref m.fiy, ref m.fiz,
                            ref m.StiffnessX, ref m.StiffnessY, ref m.StiffnessZ, ref m.StiffnessFix, ref m.StiffnessFiy, ref m.StiffnessFiz);
                        break;
                }
            }, () => SAFComponents.ListStructuralEdgeConnection.Add(m));
        }

        // шарниры по концам стержней
        private static void ReadSheetRelConnectsStructuralMember(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralRelConnectsStructuralMember m = new SAFComponents.StructuralRelConnectsStructuralMember();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "MEMBER": m.NameMember = val; break;
                    case "POSITION": m.Position = SAFComponents.GetSTypePosition(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                    default:
                        ReadSheetDof(key, val, ref m.ux, ref m.uy, ref m.uz, ref m.fix, ref m.fiy, ref m.fiz,
                            ref m.StiffnessX, ref m.StiffnessY, ref m.StiffnessZ, ref m.StiffnessFix, ref m.StiffnessFiy, ref m.StiffnessFiz);
                        break;
                }
            }, () => SAFComponents.ListRelConnectsStructuralMember.Add(m));
        }

        // шарниры по кромкам 2D элементов
        private static void ReadSheetRelConnectsSurfaceEdge(Worksheet table, IApplication pSapApp)
        {
            SAFComponents.StructuralRelConnectsSurfaceEdge m = new SAFComponents.StructuralRelConnectsSurfaceEdge();
            ReadSheetRows(table, pSapApp, () => { m.Init(); return m.ListParam; }, (key, val) =>
            {
                switch (key)
                {
                    case "NAME": m.Name = val; break;
                    case "2DMEMBER": m.Name2DMember = val; break;
                    case "EDGE": m.Edge = (int)ServiceFun.ConvertToDouble(val); break;
                    case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                    case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                    case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                    case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                    case "PARENTID": m.ParentID = val; break;
                    case "ID": m.Id = val; break;
                    default:
                        ReadSheetDof(key, val, ref m.ux, ref m.uy, ref m.uz, ref m.fix, ref m.fiy, ref m.fiz,
                            ref m.StiffnessX, ref m.StiffnessY, ref m.StiffnessZ, ref m.StiffnessFix, ref m.StiffnessFiy, ref m.StiffnessFiz);
                        break;
                }
            }, () => SAFComponents.ListRelConnectsSurfaceEdge.Add(m));
        }
    }
}
