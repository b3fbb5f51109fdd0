/*
 * Imports a SAF workbook into LiraCAD: the file is loaded with NanoXLSX, every worksheet is read
 * into typed records held in static SAFComponents lists, and MakeModelsSAF is then called. The
 * readers for moments, supports, surface and edge connections and hinges share one scheme. Row 0
 * holds column names and each later row becomes one record, where recognised columns set typed
 * fields and every present name/value pair is also kept in ListParam. Progress goes through the
 * shared TM counters, whose total is summed before any sheet is read.
 */
using System;
using System.Collections.Generic;
using LiraCADlib;
using NanoXLSX;

namespace ImportXLS
{
    public partial class Import
    {
        //получить интерфейс приложения, прочитать все листы файла SAF и построить модель
        private static int ImportFile(string args)
        {
            // Order matters here. Stored data and import info are reset first. The total row count
            // is then summed over all sheets before any is read, so the progress indicator has its
            // full size. MakeModelsSAF runs only after every sheet has been processed. The result
            // is TM.cntCreateModel, or 0 when the workbook cannot be loaded.
            IApplication pSapApp = GetLiraCADApp();
            ClearData();
            InfoImport.Init();
            Workbook book;
            try
            {
                // The args string is used as the file path, and the whole workbook is loaded
                // before any sheet is processed.
                book = Workbook.Load(args);
            }
            catch (Exception)
            {
                // Any load exception ends the import with 0. The message is shown only when the
                // application interface was obtained.
                if (pSapApp != null)
                    pSapApp.PutDisplayString(2, StringTable.IDS_IMPORT_ERROR + ": " + args, 0);
                return 0;
            }
            //количество строк во всех листах для индикатора
            foreach (Worksheet sheet in book.Worksheets)
                TM.cntStringFile += GetRowCount(sheet);
            foreach (Worksheet sheet in book.Worksheets)
                ReadSheet(sheet, pSapApp);
            // Called after the sheet loop with no check of the progress result, so it works on
            // whatever records were collected.
            MakeModelsSAF(pSapApp);
            return TM.cntCreateModel;
        }

        //удалить пустые этажи с начала проекта (этаж по умолчанию) перед созданием этажей SAF
        private static void DelFirstStorey(IAutoProject Project)
        {
            // Looks only at index 0 and stops at the first storey that has models. With storeys
            // [empty, empty, 3 models, empty], the first two are removed and the trailing empty
            // one stays. An empty project leaves the loop at once because CountStorey is checked
            // first.
            while (Project.CountStorey > 0 && ((IAutoStorey)Project.GetStoreyByIndex(0)).CountModel == 0)
                Project.DelStoreyByIndex(0);
        }

        // узловые моменты
        static void ReadSheetPointMoment(Worksheet table, IApplication pSapApp)
        {
            // A null sheet is ignored. Row 0 is the header, so the loop starts at 1. For example,
            // with rowCnt 5, rows 1 to 4 become four StructuralPointMoment records.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                // Column and row counts are taken once per sheet, and every row scans all colCnt
                // columns against header row 0.
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralPointMoment m = new SAFComponents.StructuralPointMoment();
                    // Any field not matched below keeps the state Init left it in.
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        // A column is used only when both its header cell and this row's cell
                        // exist. A missing cell leaves the field unchanged and adds nothing to
                        // ListParam, so ListParam always holds name, value pairs.
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            // Header and cell values are turned into text with ToString, so
                            // numeric cells reach ConvertToDouble and the lookups as strings.
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            // Header text passes through ServiceFun.GetNewNameStr before matching,
                            // and the cases are written in that form. An unmatched name is still
                            // kept in ListParam.
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                // NAME, ID and the REFERENCE columns are kept as raw text; nothing
                                // here resolves them to other records.
                                case "NAME": m.Name = val; break;
                                case "TYPE": m.Type = val; break;
                                case "DIRECTION": m.Direction = SAFComponents.GetPointMomentDirection(val); break;
                                case "FORCEACTION": m.ForceAction = SAFComponents.GetLoadPointForceAction(val); break;
                                case "REFERENCENODE": m.ReferenceNode = val; break;
                                case "REFERENCEMEMBER": m.ReferenceMember = val; break;
                                case "VALUE": m.Value = ServiceFun.ConvertToDouble(val); break;
                                // Only a value that yields exactly three numbers sets Vector and
                                // isVector. Any other count leaves both as Init left them.
                                case "VECTOR(X;Y;Z)":
                                    List<double> array = ServiceFun.GetDoubleArray(val);
                                    if (array.Count == 3)
                                    {
                                        m.isVector = true;
                                        m.Vector = array.ToArray();
                                    }
                                    break;
                                // LOADCASE is stored by name only; no load case is created here.
                                case "LOADCASE": m.LoadCase = val; break;
                                case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                                case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                                case "COORDINATEDEFINITION": m.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(val); break;
                                case "POSITIONX": m.PositionX = ServiceFun.ConvertToDouble(val); break;
                                // The cast truncates toward zero, so 2.9 becomes 2.
                                case "REPEAT": m.Repeat = (int)ServiceFun.ConvertToDouble(val); break;
                                case "DELTAX": m.DeltaX = ServiceFun.ConvertToDouble(val); break;
                                case "ID": m.Id = val; break;
                            }
                        }
                    }
                    // The record is appended even when no column matched, so each processed data
                    // row adds one entry to the shared list.
                    SAFComponents.ListStructuralPointMoment.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    // Called after the counters advance. A false result stops this sheet after the
                    // current row, which is already stored.
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // линейные моменты
        static void ReadSheetCurveMoment(Worksheet table, IApplication pSapApp)
        {
            // Follows the same header-row scheme as the point moments. It fills
            // StructuralCurveMoment records with two values, two vectors, and references to a
            // member, rib, 2D member and edge.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                // Row 0 is skipped as the header, as in every reader in this file.
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralCurveMoment m = new SAFComponents.StructuralCurveMoment();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                case "TYPE": m.Type = val; break;
                                case "FORCEACTION": m.ForceAction = SAFComponents.GetLoadPointForceAction(val); break;
                                // DISTRIBUTION, LOCATION and EXTENT are mapped through their own
                                // SAFComponents lookups, while FORCEACTION reuses the point-load
                                // lookup.
                                case "DISTRIBUTION": m.Distribution = SAFComponents.GetCurveActionDistribution(val); break;
                                case "DIRECTION": m.Direction = SAFComponents.GetPointMomentDirection(val); break;
                                // VALUE1 and VALUE2 are separate doubles, so a row giving only
                                // VALUE1 leaves Value2 in its Init state.
                                case "VALUE1": m.Value1 = ServiceFun.ConvertToDouble(val); break;
                                case "VALUE2": m.Value2 = ServiceFun.ConvertToDouble(val); break;
                                // Either vector column sets isVector. A row with only a valid
                                // VECTOR1 has isVector true while Vector2 keeps its Init state.
                                case "VECTOR1(X;Y;Z)":
                                    List<double> array1 = ServiceFun.GetDoubleArray(val);
                                    if (array1.Count == 3)
                                    {
                                        m.isVector = true;
                                        m.Vector1 = array1.ToArray();
                                    }
                                    break;
                                case "VECTOR2(X;Y;Z)":
                                    List<double> array2 = ServiceFun.GetDoubleArray(val);
                                    if (array2.Count == 3)
                                    {
                                        m.isVector = true;
                                        m.Vector2 = array2.ToArray();
                                    }
                                    break;
                                case "MEMBER": m.Member = val; break;
                                case "MEMBERRIB": m.MemberRib = val; break;
                                case "2DMEMBER": m.Member2D = val; break;
                                // Edge is truncated by the int cast, so 3.7 gives edge 3.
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
                        }
                    }
                    // Appended before the progress check, as in every reader here.
                    SAFComponents.ListStructuralCurveMoment.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // опоры в узлах
        static void ReadSheetPointSupport(Worksheet table, IApplication pSapApp)
        {
            // Reads nodal supports. Each row gives a StructuralPointSupport whose six components,
            // ux to fiz, are typed through GetSTypePointSupport, and whose six STIFFNESS columns
            // are read as doubles.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralPointSupport m = new SAFComponents.StructuralPointSupport();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                // TYPE here goes through GetSHingesType instead of being kept as
                                // text, as it is in the moment readers.
                                case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                                case "NODE": m.Node = val; break;
                                case "ID": m.Id = val; break;
                                // Each component is set only from its own column, so a missing UX
                                // cell leaves ux in its Init state.
                                case "UX": m.ux = SAFComponents.GetSTypePointSupport(val); break;
                                case "UY": m.uy = SAFComponents.GetSTypePointSupport(val); break;
                                case "UZ": m.uz = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIX": m.fix = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIY": m.fiy = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIZ": m.fiz = SAFComponents.GetSTypePointSupport(val); break;
                                // Stiffnesses are read whatever the matching component type is.
                                // Both are kept, and neither is checked against the other here.
                                case "STIFFNESSX": m.StiffnessX = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSY": m.StiffnessY = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSZ": m.StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIX": m.StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIY": m.StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIZ": m.StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
                            }
                        }
                    }
                    // Added to ListStructuralPointSupport before the progress check.
                    SAFComponents.ListStructuralPointSupport.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // упругое основание под 2D элементом
        static void ReadSheetSurfaceConnection(Worksheet table, IApplication pSapApp)
        {
            // Each row names a 2D member or region and a subsoil, with five coefficients (C1x,
            // C1y, C1z, C2x, C2y) read as doubles. This reader has no TYPE or direction column.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralSurfaceConnection m = new SAFComponents.StructuralSurfaceConnection();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                // 2DMEMBER and 2DMEMBERREGION are each stored when present, and
                                // neither is required here.
                                case "2DMEMBER": m.Name2DMember = val; break;
                                case "2DMEMBERREGION": m.Name2DMemberRegion = val; break;
                                case "SUBSOIL": m.Subsoil = val; break;
                                case "DESCRIPTION": m.Description = val; break;
                                // The coefficients get no lookup or unit conversion here; they are
                                // stored as parsed.
                                case "C1X": m.C1x = ServiceFun.ConvertToDouble(val); break;
                                case "C1Y": m.C1y = ServiceFun.ConvertToDouble(val); break;
                                case "C1Z": m.C1z = ServiceFun.ConvertToDouble(val); break;
                                case "C2X": m.C2x = ServiceFun.ConvertToDouble(val); break;
                                case "C2Y": m.C2y = ServiceFun.ConvertToDouble(val); break;
                                case "PARENTID": m.ParentID = val; break;
                                case "ID": m.Id = val; break;
                            }
                        }
                    }
                    // Appended to ListStructuralSurfaceConnection even when the row has no
                    // 2DMEMBER cell.
                    SAFComponents.ListStructuralSurfaceConnection.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // линейные опоры на стержнях
        static void ReadSheetCurveConnection(Worksheet table, IApplication pSapApp)
        {
            // Reads line supports on members. Besides the six components and stiffnesses, it takes
            // the member or rib, the coordinate system and origin, and the STARTPOINT and ENDPOINT
            // values.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralCurveConnection m = new SAFComponents.StructuralCurveConnection();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                // COORDINATESYSTEM and ORIGIN use the same lookups as the load
                                // readers, so loads and supports accept the same text values for
                                // them.
                                case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                                case "MEMBER": m.Member = val; break;
                                case "MEMBERRIB": m.MemberRib = val; break;
                                case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                                case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                                case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                                case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                                case "PARENTID": m.ParentID = val; break;
                                case "ID": m.Id = val; break;
                                // The component and stiffness columns match the point-support
                                // reader case for case and fill fields of the same names.
                                case "UX": m.ux = SAFComponents.GetSTypePointSupport(val); break;
                                case "UY": m.uy = SAFComponents.GetSTypePointSupport(val); break;
                                case "UZ": m.uz = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIX": m.fix = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIY": m.fiy = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIZ": m.fiz = SAFComponents.GetSTypePointSupport(val); break;
                                case "STIFFNESSX": m.StiffnessX = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSY": m.StiffnessY = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSZ": m.StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIX": m.StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIY": m.StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIZ": m.StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
                            }
                        }
                    }
                    // Counters advance per row, keeping TM.curStringFile in step with the total
                    // summed in ImportFile.
                    SAFComponents.ListStructuralCurveConnection.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // линейные опоры на кромках 2D элементов
        static void ReadSheetEdgeConnection(Worksheet table, IApplication pSapApp)
        {
            // Reads line supports on 2D member edges. A row can point at the member, a region or
            // an opening, together with an edge number, and it carries the same six components and
            // stiffnesses as the other supports.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralEdgeConnection m = new SAFComponents.StructuralEdgeConnection();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                case "TYPE": m.Type = SAFComponents.GetSHingesType(val); break;
                                // BOUNDARYCONDITION is converted with GetLoadPointForceAction, the
                                // same lookup used for FORCEACTION in the moment readers.
                                case "BOUNDARYCONDITION": m.BoundaryCondition = SAFComponents.GetLoadPointForceAction(val); break;
                                // The 2D member, region and opening names are kept as text. Which
                                // one applies is not decided here.
                                case "2DMEMBER": m.Name2DMember = val; break;
                                case "2DMEMBERREGION": m.Name2DMemberRegion = val; break;
                                case "2DMEMBEROPENING": m.Name2DMemberOpening = val; break;
                                // The edge number is truncated by the int cast, so 1.9 gives 1.
                                case "EDGE": m.Edge = (int)ServiceFun.ConvertToDouble(val); break;
                                case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                                case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                                case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                                case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                                case "PARENTID": m.ParentID = val; break;
                                case "ID": m.Id = val; break;
                                case "UX": m.ux = SAFComponents.GetSTypePointSupport(val); break;
                                case "UY": m.uy = SAFComponents.GetSTypePointSupport(val); break;
                                case "UZ": m.uz = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIX": m.fix = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIY": m.fiy = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIZ": m.fiz = SAFComponents.GetSTypePointSupport(val); break;
                                case "STIFFNESSX": m.StiffnessX = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSY": m.StiffnessY = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSZ": m.StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIX": m.StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIY": m.StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIZ": m.StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
                            }
                        }
                    }
                    SAFComponents.ListStructuralEdgeConnection.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // шарниры по концам стержней
        static void ReadSheetRelConnectsStructuralMember(Worksheet table, IApplication pSapApp)
        {
            // Reads member-end hinges. Each row names the member and a POSITION, with the six
            // components and stiffnesses parsed the same way as for supports.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                // Rows are read from 1, so a sheet whose row count is 1 or less adds nothing.
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralRelConnectsStructuralMember m = new SAFComponents.StructuralRelConnectsStructuralMember();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                case "MEMBER": m.NameMember = val; break;
                                // POSITION has its own lookup, GetSTypePosition, and no other
                                // reader in this file has this column.
                                case "POSITION": m.Position = SAFComponents.GetSTypePosition(val); break;
                                case "PARENTID": m.ParentID = val; break;
                                case "ID": m.Id = val; break;
                                // The components use GetSTypePointSupport, the same lookup as for
                                // supports, so hinge and support columns accept the same values.
                                case "UX": m.ux = SAFComponents.GetSTypePointSupport(val); break;
                                case "UY": m.uy = SAFComponents.GetSTypePointSupport(val); break;
                                case "UZ": m.uz = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIX": m.fix = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIY": m.fiy = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIZ": m.fiz = SAFComponents.GetSTypePointSupport(val); break;
                                case "STIFFNESSX": m.StiffnessX = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSY": m.StiffnessY = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSZ": m.StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIX": m.StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIY": m.StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIZ": m.StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
                            }
                        }
                    }
                    // Appended to ListRelConnectsStructuralMember. A row with no MEMBER cell still
                    // yields a record, with NameMember in its Init state.
                    SAFComponents.ListRelConnectsStructuralMember.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }

        // шарниры по кромкам 2D элементов
        static void ReadSheetRelConnectsSurfaceEdge(Worksheet table, IApplication pSapApp)
        {
            // Reads hinges along 2D member edges. A row names the 2D member and edge, the
            // coordinate system, origin, STARTPOINT and ENDPOINT, plus the six components and
            // stiffnesses. Unlike edge supports, it has no region, opening or TYPE column.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                for (int row = 1; row < rowCnt; row++)
                {
                    SAFComponents.StructuralRelConnectsSurfaceEdge m = new SAFComponents.StructuralRelConnectsSurfaceEdge();
                    m.Init();
                    for (int col = 0; col < colCnt; col++)
                    {
                        Address adrHdr = new Address(col, 0);
                        Address adr = new Address(col, row);
                        if (table.HasCell(adrHdr) && table.HasCell(adr))
                        {
                            string nameCol = table.GetCell(adrHdr).Value.ToString();
                            string val = table.GetCell(adr).Value.ToString();
                            m.ListParam.Add(nameCol);
                            m.ListParam.Add(val);
                            switch (ServiceFun.GetNewNameStr(nameCol))
                            {
                                case "NAME": m.Name = val; break;
                                case "2DMEMBER": m.Name2DMember = val; break;
                                // Truncating cast: an EDGE cell of 2.5 gives edge 2.
                                case "EDGE": m.Edge = (int)ServiceFun.ConvertToDouble(val); break;
                                // COORDINATESYSTEM and ORIGIN reuse the load lookups, as in the
                                // curve and edge connection readers.
                                case "COORDINATESYSTEM": m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val); break;
                                case "ORIGIN": m.Origin = SAFComponents.GetLoadOrigin(val); break;
                                case "STARTPOINT": m.StartPoint = ServiceFun.ConvertToDouble(val); break;
                                case "ENDPOINT": m.EndPoint = ServiceFun.ConvertToDouble(val); break;
                                case "PARENTID": m.ParentID = val; break;
                                case "ID": m.Id = val; break;
                                case "UX": m.ux = SAFComponents.GetSTypePointSupport(val); break;
                                case "UY": m.uy = SAFComponents.GetSTypePointSupport(val); break;
                                case "UZ": m.uz = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIX": m.fix = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIY": m.fiy = SAFComponents.GetSTypePointSupport(val); break;
                                case "FIZ": m.fiz = SAFComponents.GetSTypePointSupport(val); break;
                                case "STIFFNESSX": m.StiffnessX = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSY": m.StiffnessY = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSZ": m.StiffnessZ = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIX": m.StiffnessFix = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIY": m.StiffnessFiy = ServiceFun.ConvertToDouble(val); break;
                                case "STIFFNESSFIZ": m.StiffnessFiz = ServiceFun.ConvertToDouble(val); break;
                            }
                        }
                    }
                    SAFComponents.ListRelConnectsSurfaceEdge.Add(m);
                    TM.curStringFile++;
                    TM.cntElem++;
                    // A false progress result ends only this sheet's row loop, after the current
                    // record is stored.
                    if (!PutDisplayStatusProgressImport(pSapApp)) break;
                }
            }
        }
    }
}
