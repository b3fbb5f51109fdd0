/*
 * Reads the action (load) sheets of an Excel workbook opened through NanoXLSX and turns each data
 * row into a SAF component object, which is appended to a static list on SAFComponents. Every
 * reader treats row 0 as a header row and each later row as one element. Columns are matched by
 * their normalized header text, not by position, so they may appear in any order and unrecognized
 * ones leave no typed field set. Each element also keeps its raw header and value pairs in
 * ListParam. All readers share the TM counters and the progress callback, and a false result from
 * the callback ends the current sheet early.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using NanoXLSX;


namespace ImportXLS
{
    public partial class Import
    {
        // Read sheets: Action

        static void ReadSheetCurveAction(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            // Reads one StructuralCurveAction per data row into ListStructuralCurveAction. A null
            // sheet adds nothing and leaves every counter unchanged.
            if (table != null)
            {
                // The column count bounds the header scan. For each column j, the label comes from
                // row 0 and the value from the current row i.
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                // A row count of 1 or less means at most the header row is present, so no element
                // is created and no counter moves.
                if (rowCount > 1)
                {
                    // The index starts at 1 because row 0 holds the headers. If GetRowCount
                    // returns 5, rows 1 to 4 are read and four elements are added.
                    for (int i = 1; i < rowCount; i++)
                    {
                        // A new element is made for each row, and Init runs before any field is
                        // assigned. Fields whose column is absent, empty or rejected therefore
                        // keep whatever Init gave them.
                        SAFComponents.StructuralCurveAction el = new SAFComponents.StructuralCurveAction(); el.Init();
                        // Every column is visited for every row, and the header is read again each
                        // time instead of being cached once before the row loop.
                        for (int j = 0; j < colCount; j++)
                        {
                            // Address takes the column first and the row second, so (j, 0) is the
                            // header cell above column j.
                            Address adr = new Address(j, 0);
                            // A column with no header cell is skipped for this row even if its
                            // data cell holds a value, and nothing from it reaches ListParam.
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    // key0 keeps the header exactly as typed for ListParam, while
                                    // key1 is the normalized form that is compared with the case
                                    // labels. Labels such as "VECTOR1(X;Y;Z)" show the form
                                    // GetNewNameStr is expected to produce.
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    // An absent data cell leaves the matching field at its Init
                                    // value. No error is raised when a column such as NAME or ID
                                    // is missing.
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            // From here on the value is handled as text, whatever
                                            // cell type NanoXLSX reports. Numeric and enumerated
                                            // fields are converted back from that text by the
                                            // helpers below.
                                            string key = c_1.Value.ToString();
                                            // The pair is appended before the switch. ListParam
                                            // therefore also holds columns that match no case and
                                            // values that a case later rejects, and it grows by
                                            // exactly two entries per present cell, header first
                                            // and value second.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            // Inside this switch, continue applies to the
                                            // enclosing column loop and moves on to the next
                                            // column. Nothing follows the switch in that loop, so
                                            // continue and break end the column the same way.
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "TYPE":
                                                    el.Type = key;
                                                    break;
                                                case "FORCEACTION":
                                                    // ForceAction text goes through the point-load
                                                    // force-action mapping in SAFComponents. The thermal
                                                    // curve reader further down uses the same mapping.
                                                    el.ForceAction = SAFComponents.GetLoadPointForceAction(key);
                                                    break;
                                                case "DISTRIBUTION":
                                                    // Distribution and Direction are each converted by
                                                    // their own SAFComponents lookup. The free curve
                                                    // reader uses the same two lookups.
                                                    el.Distribution = SAFComponents.GetCurveActionDistribution(key);
                                                    break;
                                                case "DIRECTION":
                                                    el.Direction = SAFComponents.GetLoadDirection(key);
                                                    break;
                                                case "VALUE1":
                                                    // VALUE1 and VALUE2 are converted separately by
                                                    // ServiceFun.ConvertToDouble, so the number formats
                                                    // accepted are exactly those that helper supports.
                                                    el.Value1 = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "VALUE2":
                                                    el.Value2 = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "VECTOR1(X;Y;Z)":
                                                    // The vector is accepted only when exactly three
                                                    // numbers come back. If a cell yields two numbers,
                                                    // for example, the count check fails, isVector1
                                                    // stays false and Vector1 keeps its Init value.
                                                    List<double> res = ServiceFun.GetDoubleArray(key, false);
                                                    if (res.Count() != 3)
                                                        continue;
                                                    // isVector1 is set in the same statement group as
                                                    // Vector1, so for this row the flag is true only
                                                    // when the three-component array was actually
                                                    // stored.
                                                    el.isVector1 = true; el.Vector1 = new double[3] { res[0], res[1], res[2] };
                                                    break;
                                                case "VECTOR2(X;Y;Z)":
                                                    // The same three-number rule applies to Vector2 on
                                                    // its own, so one vector can be accepted while the
                                                    // other is left unset.
                                                    List<double> res1 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res1.Count() != 3)
                                                        continue;
                                                    el.isVector2 = true; el.Vector2 = new double[3] { res1[0], res1[1], res1[2] };
                                                    break;
                                                // MEMBER, MEMBERRIB and 2DMEMBER are stored as raw
                                                // text references. This reader does not look up
                                                // whether the named members exist.
                                                case "MEMBER":
                                                    el.Member = key;
                                                    break;
                                                case "MEMBERRIB":
                                                    el.MemberRib = key;
                                                    break;
                                                case "2DMEMBER":
                                                    el.Member2D = key;
                                                    break;
                                                case "EDGE":
                                                    // An empty EDGE cell gives 0, and any other text is
                                                    // parsed by Convert.ToInt32, so "2" gives 2. Unlike
                                                    // the other numeric fields, this one is parsed with
                                                    // a framework call instead of a ServiceFun helper.
                                                    int EDGE = (key != string.Empty) ? Convert.ToInt32(key) : 0;
                                                    el.Edge = EDGE;
                                                    break;
                                                case "INTERNALEDGE":
                                                    // INTERNALEDGE is kept as text, whereas EDGE just
                                                    // above is stored as an integer.
                                                    el.InternalEdge = key;
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // The coordinate system text is converted with
                                                    // GetLoadCoordinateSystem, the same call the surface
                                                    // and free-curve readers use.
                                                    el.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(key);
                                                    break;
                                                case "LOCATION":
                                                    // LOCATION, COORDINATEDEFINITION, ORIGIN and EXTENT
                                                    // each go through their own SAFComponents mapping
                                                    // from cell text to the element's typed value.
                                                    el.Location = SAFComponents.GetCurveActionLocation(key);
                                                    break;
                                                case "COORDINATEDEFINITION":
                                                    el.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(key);
                                                    break;
                                                case "ORIGIN":
                                                    el.Origin = SAFComponents.GetLoadOrigin(key);
                                                    break;
                                                case "EXTENT":
                                                    el.Extent = SAFComponents.GetCurveActionExtent(key);
                                                    break;
                                                case "STARTPOINT":
                                                    // StartPoint and EndPoint are read as independent
                                                    // doubles. This reader does not relate them to
                                                    // COORDINATEDEFINITION or compare them with each
                                                    // other.
                                                    el.StartPoint = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "ENDPOINT":
                                                    el.EndPoint = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "ECCENTRICITYEY":
                                                    // The two eccentricities come from separate columns,
                                                    // and each is converted on its own.
                                                    el.EccentricityEY = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "ECCENTRICITYEZ":
                                                    el.EccentricityEZ = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "PARENTID":
                                                    // PARENTID and ID are stored as text, with no check
                                                    // for duplicates across rows. A later row with the
                                                    // same ID is still added as a separate element.
                                                    el.ParentID = key;
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                // A header that matches no case lands here, and the
                                                // loop goes on to the next column. Its pair is
                                                // already in ListParam.
                                                default:
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The element is added even when no column matched, so each data row
                        // yields exactly one entry in the list.
                        SAFComponents.ListStructuralCurveAction.Add(el);
                        // Both counters rise by one for each row read from this sheet.
                        TM.curStringFile++; TM.cntElem++;
                        // The progress callback runs after the row's element is stored. When it
                        // returns false, the loop stops with that row already in the list and the
                        // later rows unread.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralSurfaceAction per data row into ListStructuralSurfaceAction, using
        /// the same header-row scheme and counters as the curve reader above. A null sheet or a
        /// sheet with only a header adds nothing.
        /// </summary>
        static void ReadSheetSurfaceAction(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    // Data rows start at index 1, after the header row.
                    for (int i = 1; i < rowCount; i++)
                    {
                        // Init runs before the column loop, so fields for columns this sheet lacks
                        // hold Init's values when the element is added.
                        SAFComponents.StructuralSurfaceAction el = new SAFComponents.StructuralSurfaceAction(); el.Init();
                        for (int j = 0; j < colCount; j++)
                        {
                            // The header for column j is read from row 0 again for every data row.
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    // The raw header goes to ListParam, and the normalized key1 is
                                    // what the switch compares against.
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    // An absent data cell skips the column without changing the
                                    // element or ListParam.
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // ListParam keeps the header and value pairs in column
                                            // order, including pairs for headers no case
                                            // recognizes.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            // As in the other readers, continue here moves to the
                                            // next column.
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "DIRECTION":
                                                    // Direction uses the same load-direction lookup as
                                                    // curve actions.
                                                    el.Direction = SAFComponents.GetLoadDirection(key);
                                                    break;
                                                case "TYPE":
                                                    el.Type = key;
                                                    break;
                                                case "VALUE":
                                                    // ListS is handed to GetDoubleArray to fill, and
                                                    // only the returned list of doubles is stored in
                                                    // Value. A surface action's value is therefore a
                                                    // list with as many entries as the helper parses,
                                                    // rather than a single number.
                                                    List<string> ListS = new List<string>();
                                                    el.Value = ServiceFun.GetDoubleArray(key, false, ListS);
                                                    break;
                                                case "2DMEMBER":
                                                    el.Member2D = key;
                                                    break;
                                                // 2DMEMBERREGION is stored separately from 2DMEMBER,
                                                // each as raw text.
                                                case "2DMEMBERREGION":
                                                    el.Member2DRegion = key;
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // The coordinate system text is converted with
                                                    // GetLoadCoordinateSystem, as in the curve reader.
                                                    el.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(key);
                                                    break;
                                                case "LOCATION":
                                                    // Surface actions map LOCATION with the same
                                                    // function as curve actions, GetCurveActionLocation.
                                                    el.Location = SAFComponents.GetCurveActionLocation(key);
                                                    break;
                                                case "PARENTID":
                                                    el.ParentID = key;
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // An unrecognized header moves on to the next
                                                    // column. Its raw pair stays in ListParam.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Every data row adds one element, whether or not any column matched.
                        SAFComponents.ListStructuralSurfaceAction.Add(el);
                        // curStringFile and cntElem both rise by one for each row read.
                        TM.curStringFile++; TM.cntElem++;
                        // A false result from the progress callback stops the sheet after the
                        // current row has been stored.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralPointActionFree per data row into ListStructuralPointActionFree. The
        /// position comes from COORDINATEX, COORDINATEY and COORDINATEZ values in the row, not from
        /// a member reference.
        /// </summary>
        static void ReadSheetPointActionFree(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralPointActionFree el = new SAFComponents.StructuralPointActionFree();
                        // Init runs before any column is read. The Coordinate writes below index
                        // into an array this reader never creates itself, so they rely on the
                        // element's state after construction and Init.
                        el.Init();

                        // Columns are matched by header, so the coordinate columns may appear in
                        // any order.
                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    // key1 is the normalized header used by the switch, and key0
                                    // is the raw header stored in ListParam.
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // The pair is recorded before the switch, so ListParam
                                            // also holds values that the vector check below
                                            // rejects.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "TYPE":
                                                    el.Type = key;
                                                    break;
                                                case "DIRECTION":
                                                    el.Direction = SAFComponents.GetLoadDirection(key);
                                                    break;
                                                case "VALUE":
                                                    // VALUE is a single double here, unlike the surface
                                                    // action reader, where VALUE is a list.
                                                    el.Value = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "VECTOR(X;Y;Z)":
                                                    // The vector needs exactly three numbers. With any
                                                    // other count, isVector stays false and Vector keeps
                                                    // its Init value.
                                                    List<double> res = ServiceFun.GetDoubleArray(key, false);
                                                    if (res.Count() != 3)
                                                        continue;
                                                    // The flag and the array are set together, so
                                                    // isVector is true only when a three-component
                                                    // Vector was stored for this row.
                                                    el.isVector = true; el.Vector = new double[3] { res[0], res[1], res[2] };
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATEX":
                                                    // COORDINATEX, COORDINATEY and COORDINATEZ fill
                                                    // positions 0, 1 and 2 of Coordinate. A missing
                                                    // column leaves its position at the value it held
                                                    // after Init.
                                                    el.Coordinate[0] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "COORDINATEY":
                                                    el.Coordinate[1] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "COORDINATEZ":
                                                    el.Coordinate[2] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // CoordinateSystem is kept here as raw text, whereas
                                                    // the curve and surface readers convert it with
                                                    // GetLoadCoordinateSystem.
                                                    el.CoordinateSystem = key;
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // Unknown headers go on to the next column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // One element is appended per data row.
                        SAFComponents.ListStructuralPointActionFree.Add(el);
                        // Both counters rise by one per row, as in the curve and surface readers.
                        TM.curStringFile++; TM.cntElem++;
                        // A false result from the progress callback ends this sheet, and rows
                        // already added stay in the list.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralCurveActionFree per data row into ListStructuralCurveActionFree. The
        /// geometry is given by lists of coordinates plus a segment description instead of a member
        /// reference.
        /// </summary>
        static void ReadSheetCurveActionFree(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralCurveActionFree el = new SAFComponents.StructuralCurveActionFree();
                        // Init runs first, so coordinate lists and segment data that a row does
                        // not supply keep their Init values.
                        el.Init();

                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // Raw pairs are stored before parsing, so ListParam
                                            // keeps even coordinate text that parses to an empty
                                            // list.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "TYPE":
                                                    el.Type = key;
                                                    break;
                                                case "DISTRIBUTION":
                                                    // Distribution and Direction use the same lookups as
                                                    // the member-based curve action reader.
                                                    el.Distribution = SAFComponents.GetCurveActionDistribution(key);
                                                    break;
                                                case "DIRECTION":
                                                    el.Direction = SAFComponents.GetLoadDirection(key);
                                                    break;
                                                case "VALUE1":
                                                    // VALUE1 and VALUE2 are single doubles, each
                                                    // converted on its own.
                                                    el.Value1 = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "VALUE2":
                                                    el.Value2 = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "VECTOR1(X;Y;Z)":
                                                    // The three-number rule for Vector1 is the same as
                                                    // in the member-based curve reader. A different
                                                    // count leaves isVector1 false.
                                                    List<double> res = ServiceFun.GetDoubleArray(key, false);
                                                    if (res.Count() != 3)
                                                        continue;
                                                    el.isVector1 = true; el.Vector1 = new double[3] { res[0], res[1], res[2] };
                                                    break;
                                                case "VECTOR2(X;Y;Z)":
                                                    // Vector2 is checked independently of Vector1.
                                                    List<double> res1 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res1.Count() != 3)
                                                        continue;
                                                    el.isVector2 = true; el.Vector2 = new double[3] { res1[0], res1[1], res1[2] };
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATEX":
                                                    // Each coordinate column holds a list of numbers,
                                                    // one per point, rather than a single value. An
                                                    // empty result leaves the field at its Init value.
                                                    // The X, Y and Z lists are not compared with each
                                                    // other for length.
                                                    List<double> res_C1 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C1.Count() <= 0)
                                                        continue;
                                                    el.CoordinateX = res_C1;
                                                    break;
                                                case "COORDINATEY":
                                                    // COORDINATEY follows the same rule: a non-empty
                                                    // list replaces the field, and an empty one leaves
                                                    // it unchanged.
                                                    List<double> res_C2 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C2.Count() <= 0)
                                                        continue;
                                                    el.CoordinateY = res_C2;
                                                    break;
                                                case "COORDINATEZ":
                                                    // COORDINATEZ follows the same rule as X and Y.
                                                    List<double> res_C3 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C3.Count() <= 0)
                                                        continue;
                                                    el.CoordinateZ = res_C3;
                                                    break;
                                                case "SEGMENTS":
                                                    List<int> ListCntPointsForSegment = new List<int>();
                                                    // GetArraySegment returns the segment description
                                                    // and fills ListCntPointsForSegment with a point
                                                    // count per segment. Segments is assigned before the
                                                    // check, so when no counts come back, Segments is
                                                    // set but CntPointsForSegment keeps its Init value.
                                                    el.Segments = SAFComponents.GetArraySegment(key, ListCntPointsForSegment);
                                                    if (ListCntPointsForSegment.Count() <= 0)
                                                        continue;
                                                    el.CntPointsForSegment = ListCntPointsForSegment;
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // The coordinate system text is converted with
                                                    // GetLoadCoordinateSystem, unlike the free point
                                                    // reader, which keeps it as text.
                                                    el.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(key);
                                                    break;
                                                case "LOCATION":
                                                    // LOCATION uses the curve-action location mapping.
                                                    el.Location = SAFComponents.GetCurveActionLocation(key);
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // An unrecognized header moves on to the next
                                                    // column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The element is added whether or not its coordinates or segments were
                        // accepted.
                        SAFComponents.ListStructuralCurveActionFree.Add(el);
                        // curStringFile and cntElem both rise by one per row.
                        TM.curStringFile++; TM.cntElem++;
                        // The sheet stops after the current row if the progress callback returns
                        // false.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralSurfaceActionFree per data row into ListStructuralSurfaceActionFree.
        /// The outline is built from coordinate lists and edge segments, and the load values are
        /// read as a list together with a node list that the parser fills.
        /// </summary>
        static void ReadSheetSurfaceActionFree(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralSurfaceActionFree el = new SAFComponents.StructuralSurfaceActionFree();
                        // Init runs before the columns are read, so a rejected Q, coordinate or
                        // EDGES value leaves that field at its Init value.
                        el.Init();

                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // The header and value pair is stored before the
                                            // switch, as in every reader here.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "DIRECTION":
                                                    // Direction and Distribution use the same lookups as
                                                    // the curve readers.
                                                    el.Direction = SAFComponents.GetLoadDirection(key);
                                                    break;
                                                case "TYPE":
                                                    el.Type = key;
                                                    break;
                                                case "DISTRIBUTION":
                                                    el.Distribution = SAFComponents.GetCurveActionDistribution(key);
                                                    break;
                                                case "Q":
                                                    // q keeps the raw text of the Q column, in addition
                                                    // to the parsed values set below.
                                                    el.q = key;
                                                    {
                                                        // The inner braces scope ListValueNodes to this
                                                        // case. GetDoubleArray fills it while returning the
                                                        // doubles that go into Value. Because Value is
                                                        // assigned first, a result with no node entries
                                                        // leaves Value set while ValueNodes keeps its Init
                                                        // value.
                                                        List<string> ListValueNodes = new List<string>();
                                                        el.Value = ServiceFun.GetDoubleArray(key, false, ListValueNodes);
                                                        if (ListValueNodes.Count() <= 0)
                                                            continue;
                                                        el.ValueNodes = ListValueNodes;
                                                    }
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATEX":
                                                    // The coordinate columns are lists, one value per
                                                    // point, as in the free curve reader. An empty list
                                                    // leaves the field unchanged.
                                                    List<double> res_C1 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C1.Count() <= 0)
                                                        continue;
                                                    el.CoordinateX = res_C1;
                                                    break;
                                                case "COORDINATEY":
                                                    // COORDINATEY uses the same non-empty rule as
                                                    // COORDINATEX.
                                                    List<double> res_C2 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C2.Count() <= 0)
                                                        continue;
                                                    el.CoordinateY = res_C2;
                                                    break;
                                                case "COORDINATEZ":
                                                    // COORDINATEZ uses the same non-empty rule as
                                                    // COORDINATEX.
                                                    List<double> res_C3 = ServiceFun.GetDoubleArray(key, false);
                                                    if (res_C3.Count() <= 0)
                                                        continue;
                                                    el.CoordinateZ = res_C3;
                                                    break;
                                                case "EDGES":
                                                    List<int> ListCntPointsForSegment = new List<int>();
                                                    // EDGES is parsed with GetArraySegment just like
                                                    // SEGMENTS in the free curve reader. Edges is set
                                                    // before the count check, and CntPointsForSegment is
                                                    // replaced only when at least one count comes back.
                                                    el.Edges = SAFComponents.GetArraySegment(key, ListCntPointsForSegment);
                                                    if (ListCntPointsForSegment.Count() <= 0)
                                                        continue;
                                                    el.CntPointsForSegment = ListCntPointsForSegment;
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // The coordinate system text is converted with
                                                    // GetLoadCoordinateSystem.
                                                    el.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(key);
                                                    break;
                                                case "LOCATION":
                                                    // LOCATION uses the same mapping as the curve and
                                                    // surface actions.
                                                    el.Location = SAFComponents.GetCurveActionLocation(key);
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // Unknown headers go on to the next column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Each data row adds one element.
                        SAFComponents.ListStructuralSurfaceActionFree.Add(el);
                        // Both counters rise by one per row.
                        TM.curStringFile++; TM.cntElem++;
                        // A false result from the progress callback ends the sheet after this row.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralSurfaceActionDistribution per data row into
        /// ListStructuralSurfaceActionDistribution, with node and target lists split from text and
        /// a local axis given by LCS type, origin coordinates and rotation.
        /// </summary>
        static void ReadSheetSurfaceActionDistribution(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralSurfaceActionDistribution el = new SAFComponents.StructuralSurfaceActionDistribution();
                        // Init runs before Coordinate is indexed below. This reader does not
                        // create that array itself.
                        el.Init();

                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // Raw pairs are kept in ListParam in column order.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "TYPE":
                                                    // TYPE is converted by a SAFComponents mapping here,
                                                    // whereas the other readers in this file keep TYPE
                                                    // as text.
                                                    el.Type = SAFComponents.GetSSurfaceActionDistributionType(key);
                                                    break;
                                                case "NODES":
                                                    // NODES is split into a list of strings by
                                                    // GetArrayStr. LOADAPPLIEDTO below uses the same
                                                    // splitter.
                                                    el.Nodes = ServiceFun.GetArrayStr(key);
                                                    break;
                                                case "EDGES":
                                                    List<int> ListCntPointsForSegment = new List<int>();
                                                    // EDGES is parsed by GetArraySegment. Edges is
                                                    // assigned even when the count list comes back
                                                    // empty, and only then is CntPointsForSegment left
                                                    // at its Init value.
                                                    el.Edges = SAFComponents.GetArraySegment(key, ListCntPointsForSegment);
                                                    if (ListCntPointsForSegment.Count() <= 0)
                                                        continue;
                                                    el.CntPointsForSegment = ListCntPointsForSegment;
                                                    break;
                                                case "LAYER":
                                                    el.Layer = key;
                                                    break;
                                                case "LCSTYPE":
                                                    // LCSTYPE is converted with the member LCS mapping,
                                                    // GetSMemberLCS.
                                                    el.LCSType = SAFComponents.GetSMemberLCS(key);
                                                    break;
                                                case "COORDINATEX":
                                                    // The three coordinate columns are single numbers
                                                    // written to positions 0, 1 and 2 of Coordinate, as
                                                    // in the free point reader.
                                                    el.Coordinate[0] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "COORDINATEY":
                                                    el.Coordinate[1] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "COORDINATEZ":
                                                    el.Coordinate[2] = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "LCSROTATION":
                                                    // LCSROTATION is one double, converted by
                                                    // ConvertToDouble.
                                                    el.LCSRotation = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "DISTRIBUTIONTO":
                                                    // DISTRIBUTIONTO is converted by its own
                                                    // SAFComponents lookup.
                                                    el.DistributionTo = SAFComponents.GetSSurfaceDistributionTo(key);
                                                    break;
                                                case "LOADAPPLIEDTO":
                                                    // LOADAPPLIEDTO is stored as a list of strings,
                                                    // split in the same way as NODES.
                                                    el.LoadAppliedTo = ServiceFun.GetArrayStr(key);
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // Unknown headers go on to the next column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // One element is appended per data row.
                        SAFComponents.ListStructuralSurfaceActionDistribution.Add(el);
                        // Only curStringFile is increased for this sheet, and cntElem is left
                        // unchanged, unlike in the curve, surface and free action readers above.
                        TM.curStringFile++;
                        // A false result from the progress callback stops the sheet with this row
                        // already stored.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralSurfaceActionThermal per data row into
        /// ListStructuralSurfaceActionThermal, converting the variation type and two temperatures
        /// and keeping member and load case references as text.
        /// </summary>
        static void ReadSheetSurfaceActionThermal(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralSurfaceActionThermal el = new SAFComponents.StructuralSurfaceActionThermal();
                        // Init runs before the columns are read, so a temperature the row does not
                        // supply keeps its Init value.
                        el.Init();

                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // Header and value pairs go to ListParam before
                                            // matching.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "VARIATION":
                                                    // VARIATION uses the thermal variation mapping,
                                                    // which the curve thermal reader below also uses.
                                                    el.Variation = SAFComponents.GetSurfaceActionThermalVariation(key);
                                                    break;
                                                case "TEMPT":
                                                    // TEMPT and TEMPB are converted separately to
                                                    // doubles. Neither is derived from the other.
                                                    el.TempT = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "TEMPB":
                                                    el.TempB = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "2DMEMBER":
                                                    // 2DMEMBER and 2DMEMBERREGION are stored as raw
                                                    // text, as in the surface action reader.
                                                    el.Member2D = key;
                                                    break;
                                                case "2DMEMBERREGION":
                                                    el.Member2DRegion = key;
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "PARENTID":
                                                    el.ParentID = key;
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // Unknown headers go on to the next column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Each data row adds one element.
                        SAFComponents.ListStructuralSurfaceActionThermal.Add(el);
                        // As in the distribution reader, only curStringFile is increased here, and
                        // cntElem is left unchanged.
                        TM.curStringFile++;
                        // The sheet stops after this row when the progress callback returns false.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads one StructuralCurveActionThermal per data row into
        /// ListStructuralCurveActionThermal, combining the member-based curve fields with a
        /// temperature change and four separate temperatures.
        /// </summary>
        static void ReadSheetCurveActionThermal(Worksheet table, LiraCADlib.IApplication pSapApp)
        {
            if (table != null)
            {
                int colCount = GetColCount(table);
                int rowCount = GetRowCount(table);
                if (rowCount > 1)
                {
                    for (int i = 1; i < rowCount; i++)
                    {
                        SAFComponents.StructuralCurveActionThermal el = new SAFComponents.StructuralCurveActionThermal();
                        // Init runs first, so any temperature or position the row leaves out keeps
                        // its Init value.
                        el.Init();

                        for (int j = 0; j < colCount; j++)
                        {
                            Address adr = new Address(j, 0);
                            if (table.HasCell(adr))
                            {
                                Cell c = table.GetCell(adr);
                                if (c != null)
                                {
                                    string key0 = c.Value.ToString();
                                    string key1 = ServiceFun.GetNewNameStr(key0);
                                    Address adr_1 = new Address(j, i);
                                    if (table.HasCell(adr_1))
                                    {
                                        Cell c_1 = table.GetCell(adr_1);
                                        if (c_1 != null)
                                        {
                                            string key = c_1.Value.ToString();
                                            // Raw pairs are stored before the switch.
                                            el.ListParam.Add(key0); el.ListParam.Add(key);
                                            switch (key1)
                                            {
                                                case "NAME":
                                                    el.Name = key;
                                                    break;
                                                case "FORCEACTION":
                                                    // ForceAction uses the point-load force-action
                                                    // mapping, as in the member-based curve action
                                                    // reader.
                                                    el.ForceAction = SAFComponents.GetLoadPointForceAction(key);
                                                    break;
                                                case "VARIATION":
                                                    // VARIATION uses the same thermal variation mapping
                                                    // as the surface thermal reader.
                                                    el.Variation = SAFComponents.GetSurfaceActionThermalVariation(key);
                                                    break;
                                                case "DELTAT":
                                                    // DELTAT and the four temperatures TEMPL, TEMPR,
                                                    // TEMPT and TEMPB are read from separate columns and
                                                    // converted independently. None is computed from
                                                    // another here.
                                                    el.deltaT = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "TEMPL":
                                                    el.TempL = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "TEMPR":
                                                    el.TempR = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "TEMPT":
                                                    el.TempT = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "TEMPB":
                                                    el.TempB = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "MEMBER":
                                                    // MEMBER and MEMBERRIB are raw text references, with
                                                    // no existence check in this reader.
                                                    el.Member = key;
                                                    break;
                                                case "MEMBERRIB":
                                                    el.MemberRib = key;
                                                    break;
                                                case "LOADCASE":
                                                    el.LoadCase = key;
                                                    break;
                                                case "COORDINATEDEFINITION":
                                                    // COORDINATEDEFINITION and ORIGIN use the same
                                                    // mappings as the curve action reader.
                                                    el.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(key);
                                                    break;
                                                case "ORIGIN":
                                                    el.Origin = SAFComponents.GetLoadOrigin(key);
                                                    break;
                                                case "STARTPOINT":
                                                    // StartPoint and EndPoint are plain doubles and are
                                                    // not compared with each other.
                                                    el.StartPoint = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "ENDPOINT":
                                                    el.EndPoint = ServiceFun.ConvertToDouble(key);
                                                    break;
                                                case "PARENTID":
                                                    el.ParentID = key;
                                                    break;
                                                case "ID":
                                                    el.Id = key;
                                                    break;
                                                default:
                                                    // Unknown headers go on to the next column.
                                                    continue;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // One element is appended per data row.
                        SAFComponents.ListStructuralCurveActionThermal.Add(el);
                        // Only curStringFile is increased for thermal curve rows, and cntElem is
                        // left unchanged.
                        TM.curStringFile++;
                        // A false result from the progress callback ends the sheet, and the rows
                        // already added stay in the list.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                            break;
                    }
                }
            }
        }
    }
}
