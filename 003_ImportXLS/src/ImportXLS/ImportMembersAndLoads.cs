/*
 * Reads worksheets of an XLSX workbook, opened through NanoXLSX, into structural member,
 * shape-definition and load records kept in static lists on SAFComponents, with one reader per
 * kind of sheet. Each reader treats row 0 as headers and every later row as one record. For each
 * row it creates the record, calls Init, visits every column, normalizes the header with
 * ServiceFun.GetNewNameStr and sends the cell text to a field, by exact header name or, for
 * repeated column families, by substring. After a row it appends the record, advances the counters
 * on TM and calls PutDisplayStatusProgressImport; a false result ends that sheet early and keeps
 * the rows already added.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.IO.Compression;
using System.Linq;
using LiraCADlib;
using NanoXLSX;


namespace ImportXLS
{
    public partial class Import
    {
        

        /// <summary>
        /// Builds one StructuralCurveMember per data row and appends it to
        /// SAFComponents.ListStructuralCurveMember, which this method never clears, so a second
        /// call on the same sheet adds duplicates. Header names are matched after normalization,
        /// but cell values are compared as raw text. For example, a Type cell must read exactly
        /// "Column" to map to 12; a lower-case "column" falls through to 128.
        /// </summary>
        static void ReadSheetCurveMember(Worksheet table, IApplication pSapApp)
        {
            // A missing sheet is not an error: a null worksheet makes the method add nothing and
            // return.
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                // Row 0 holds the headers, so at least two rows are needed before any record
                // exists. For example, rowCnt 1 (headers only) adds nothing, and rowCnt 4 reads
                // rows 1, 2 and 3.
                if (rowCnt > 1)
                {
                    for(int row = 1; row < rowCnt; row++)
                    {
                        // A fresh record per row keeps values from one row out of the next. Init
                        // has to run before the column loop because later steps write
                        // Coordinate[0..2] and add to ListParam and InternalNodesAll.
                        SAFComponents.StructuralCurveMember m = new SAFComponents.StructuralCurveMember();
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            // The header is looked up again for every row and column pair. The
                            // NanoXLSX Address takes the column first and the row second, so (col,
                            // 0) is that column's header cell.
                            Address adrHdr = new Address(col, 0, 0);
                            // A column with no header cell is skipped completely, even if its data
                            // cells contain values, because there is no name to route them by.
                            if(table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = cellHdr.Value.ToString();
                                    // The raw header text is kept for ListParam, and the
                                    // normalized form is used only to pick the switch case. Two
                                    // headers that differ only in what GetNewNameStr removes
                                    // therefore reach the same field.
                                    string nameColNew = ServiceFun.GetNewNameStr(nameCol);
                                    Address adr = new Address(col, row, 0);
                                    // A missing data cell leaves the field at its Init value and
                                    // adds nothing to ListParam for that column.
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if(cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            // ListParam receives a pair of raw header and raw
                                            // value for every present cell, including cells whose
                                            // header matches no case. For example, cells under
                                            // "Name" = "B1" and "Type" = "Beam" give
                                            // ["Name","B1","Type","Beam"].
                                            m.ListParam.Add(nameCol);
                                            m.ListParam.Add(val);
                                            // Columns are handled left to right. If two columns
                                            // normalize to the same name, the later one overwrites
                                            // the earlier value, and headers matching no case only
                                            // reach ListParam.
                                            switch (nameColNew)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    m.Name = val;
                                                    break;
                                                case "TYPE":
                                                    // The emptiness test comes before the mapping, so a
                                                    // blank Type cell gives 0 rather than the fallback
                                                    // 128 that any other unknown text gets.
                                                    if(val != string.Empty && val != null)
                                                    { 
                                                        // The mapping is an exact, case-sensitive
                                                        // comparison: "Column" gives 12, both "Beam" and
                                                        // "General" give 13, and any other non-empty text
                                                        // gives 128.
                                                        m.Type = val == "Column" ? 12 : val == "Beam" || val == "General" ? 13 : 128;
                                                    }
                                                    else
                                                    {
                                                        m.Type = 0;
                                                    }
                                                    break;
                                                case "CROSSSECTION":
                                                    m.CrossSection = val;
                                                    break;
                                                case "ARBITRARYDEFINITION":
                                                    m.ArbitraryDefinition = val;
                                                    break;
                                                case "NODES":
                                                    // The node cell holds a list of node names in one
                                                    // text. GetArrayStr splits it into the Nodes array.
                                                    m.Nodes = ServiceFun.GetArrayStr(val);
                                                    break;
                                                case "SEGMENTS":
                                                    // GetArraySegment returns the segment values and
                                                    // also fills cntPoints, the point count per segment,
                                                    // through the list passed in. That is why the list
                                                    // is created just before the call.
                                                    List<Int32> cntPoints = new List<Int32>();
                                                    m.Segments = SAFComponents.GetArraySegment(val, cntPoints);
                                                    // CntPointsForSegment is replaced only when the
                                                    // parser produced counts, so an empty result keeps
                                                    // whatever Init set up.
                                                    if(cntPoints.Count() > 0)
                                                    {
                                                        m.CntPointsForSegment = cntPoints;
                                                    }
                                                    
                                                    break;
                                                case "BEGINNODE":
                                                    // BeginNode and EndNode are only stored here. After
                                                    // the row is finished they are added to
                                                    // InternalNodesAll.
                                                    m.BeginNode = val;
                                                    break;
                                                case "ENDNODE":
                                                    m.EndNode = val;
                                                    break;
                                                case "INTERNALNODES":
                                                    m.InternalNodes = ServiceFun.GetArrayStr(val);
                                                    break;
                                                case "LENGTH":
                                                    // Length is stored exactly as parsed. Only the
                                                    // eccentricity columns below pass through
                                                    // ConvertToMeter.
                                                    m.Length = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "GEOMETRICALSHAPE":
                                                    // The segment shape text becomes an SGeometryType
                                                    // through SAFComponents.GetSafTypeSegment. The local
                                                    // exists only to hold that result before it is
                                                    // assigned.
                                                    SAFComponents.SGeometryType type = SAFComponents.GetSafTypeSegment(val);
                                                    m.GeometricalShape = type;
                                                    break;
                                                case "LCS":
                                                    // LCS text is translated by
                                                    // SAFComponents.GetSMemberLCS. LCSRotation in the
                                                    // next case is a separate plain number.
                                                    m.LCS = SAFComponents.GetSMemberLCS(val);
                                                    break;
                                                case "LCSROTATION":
                                                    m.LCSRotation = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "COORDINATEX":
                                                    // Coordinate is indexed 0, 1, 2 for X, Y, Z. It
                                                    // relies on Init having created an array with at
                                                    // least three elements.
                                                    m.Coordinate[0] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "COORDINATEY":
                                                    m.Coordinate[1] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "COORDINATEZ":
                                                    m.Coordinate[2] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "SYSTEMLINE":
                                                    // SYSTEMLINE text is converted by
                                                    // SAFComponents.GetSSystemLine into the member's
                                                    // system-line value.
                                                    m.SystemLine = SAFComponents.GetSSystemLine(val);
                                                    break;
                                                case "STRUCTURALYECCENTRICITYOFBEGNODE":
                                                    // Each of the eight eccentricity columns is parsed
                                                    // with ConvertToDouble and then passed through
                                                    // ServiceFun.ConvertToMeter before storage. The Y/Z
                                                    // and begin/end cases differ only in the target
                                                    // field.
                                                    double EccVal4 = ServiceFun.ConvertToDouble(val);
                                                    m.StructuralYEccentricityofBegNode = ServiceFun.ConvertToMeter(EccVal4);
                                                    break;
                                                case "STRUCTURALZECCENTRICITYOFBEGNODE":
                                                    double EccVal5 = ServiceFun.ConvertToDouble(val);
                                                    m.StructuralZEccentricityofBegNode = ServiceFun.ConvertToMeter(EccVal5);
                                                    break;
                                                case "STRUCTURALYECCENTRICITYOFENDNODE":
                                                    double EccVal6 = ServiceFun.ConvertToDouble(val);
                                                    m.StructuralYEccentricityofEndNode = ServiceFun.ConvertToMeter(EccVal6);
                                                    break;
                                                case "STRUCTURALZECCENTRICITYOFENDNODE":
                                                    double EccVal7 = ServiceFun.ConvertToDouble(val);
                                                    m.StructuralZEccentricityofEndNode = ServiceFun.ConvertToMeter(EccVal7);
                                                    break;
                                                // The analysis eccentricities follow the same
                                                // parse-then-ConvertToMeter path as the structural
                                                // ones above, with separate fields for the Y and Z
                                                // axes at each end.
                                                case "ANALYSISYECCENTRICITYOFBEGNODE":
                                                    double EccVal8 = ServiceFun.ConvertToDouble(val);
                                                    m.AnalysisYEccentricityofBegNode = ServiceFun.ConvertToMeter(EccVal8);
                                                    break;
                                                case "ANALYSISZECCENTRICITYOFBEGNODE":
                                                    double EccVal9 = ServiceFun.ConvertToDouble(val);
                                                    m.AnalysisZEccentricityofBegNode = ServiceFun.ConvertToMeter(EccVal9);
                                                    break;
                                                case "ANALYSISYECCENTRICITYOFENDNODE":
                                                    double EccVa10 = ServiceFun.ConvertToDouble(val);
                                                    m.AnalysisYEccentricityofEndNode = ServiceFun.ConvertToMeter(EccVa10);
                                                    break;
                                                case "ANALYSISZECCENTRICITYOFENDNODE":
                                                    double EccVa11 = ServiceFun.ConvertToDouble(val);
                                                    m.AnalysisZEccentricityofEndNode = ServiceFun.ConvertToMeter(EccVa11);
                                                    break;
                                                case "LAYER":
                                                    m.Layer = val;
                                                    break;
                                                // This sheet expects the British spelling
                                                // BEHAVIOURINANALYSIS. The surface-member reader
                                                // matches BEHAVIORINANALYSIS, so a header spelled
                                                // the other way is ignored here.
                                                case "BEHAVIOURINANALYSIS":
                                                    m.BehaviourInAnalysis = SAFComponents.GetBehaviourInAnalysis(val);
                                                    break;
                                                case "COLOR":
                                                    // Blank colour text stores 0 directly instead of
                                                    // calling HexToRGB. Any other text is handed to
                                                    // HexToRGB.
                                                    if (val != string.Empty && val != null)
                                                    {
                                                        m.Color = ServiceFun.HexToRGB(val);
                                                    }
                                                    else
                                                    {
                                                        m.Color = 0;
                                                    }
                                                    break;
                                                case "PARENTID":
                                                    // ParentID is kept as plain text and is not checked
                                                    // against any other record here.
                                                    m.ParentID = val;
                                                    break;  
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // InternalNodesAll is built only after every column is read, so its
                        // content does not depend on column order. It takes what AddArrayStr
                        // brings in from InternalNodes, then BeginNode, then EndNode.
                        ServiceFun.AddArrayStr(ref m.InternalNodesAll, m.InternalNodes);
                        m.InternalNodesAll.Add(m.BeginNode);
                        m.InternalNodesAll.Add(m.EndNode);
                        // The record is stored whatever its content, so a row with all cells blank
                        // still produces a record holding its Init values.
                        SAFComponents.ListStructuralCurveMember.Add(m);
                        // Both counters on TM advance once per stored row, before the progress
                        // call, so the progress display already counts this row.
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false result from the progress call breaks out of the row loop. The
                        // current row has already been added, and later rows are not read.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }
                        
                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralSurfaceMember per data row into
        /// SAFComponents.ListStructuralSurfaceMember, using the same header-row and column-walk
        /// scheme as the curve reader. The differences are in the type mapping, the thickness and
        /// edge parsing, and how InternalNodesAll is filled.
        /// </summary>
        static void ReadSheetSurfaceMember(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                // Sheets with only a header row, or no rows, produce no surface members.
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        // Init must come first so that Coordinate, ListParam and InternalNodesAll
                        // exist before the column loop writes to them.
                        SAFComponents.StructuralSurfaceMember m = new SAFComponents.StructuralSurfaceMember();
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = cellHdr.Value.ToString();
                                    string nameColNew = ServiceFun.GetNewNameStr(nameCol);
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            // As in the curve reader, ListParam collects raw
                                            // header and value pairs for every present cell,
                                            // matched or not.
                                            m.ListParam.Add(nameCol);
                                            m.ListParam.Add(val);

                                            switch (nameColNew)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    m.Name = val;
                                                    break;
                                                case "TYPE":
                                                    // Exact, case-sensitive text mapping: "Plate" gives
                                                    // 11, "Wall" gives 10, any other non-empty text
                                                    // gives 62, and blank text gives 0.
                                                    if (val != string.Empty && val != null)
                                                        m.Type = val == "Plate" ? 11 : val == "Wall" ? 10 : 62;
                                                    else
                                                        m.Type = 0;
                                                    break;
                                                case "MATERIAL":
                                                    // The MATERIAL column fills NameMaterial. The name
                                                    // is stored as text and not resolved to a material
                                                    // record here.
                                                    m.NameMaterial = val;
                                                    break;
                                                case "THICKNESSTYPE":
                                                    // THICKNESSTYPE is translated by
                                                    // SAFComponents.GetTypeThickness. The thickness
                                                    // values themselves come from the THICKNESS column.
                                                    m.ThicknessType = SAFComponents.GetTypeThickness(val);
                                                    break;
                                                case "THICKNESS":
                                                    // GetDoubleArray is called with true and a node
                                                    // list, so it returns the thickness numbers and may
                                                    // also fill listNodeTh with node names tied to them.
                                                    List<string> listNodeTh = new List<string>();
                                                    m.ThicknessVal = ServiceFun.GetDoubleArray(val, true, listNodeTh);
                                                    // ThicknessNode is replaced only when node names
                                                    // were found, so a plain thickness list keeps the
                                                    // Init value.
                                                    if(listNodeTh.Count() > 0)
                                                    {
                                                        m.ThicknessNode = listNodeTh;
                                                    }
                                                    
                                                    break;
                                                case "SYSTEMPLANEAT":
                                                    // SYSTEMPLANEAT text is mapped by
                                                    // SAFComponents.GetSystemPlaneAt.
                                                    m.SystemPlaneAt = SAFComponents.GetSystemPlaneAt(val);
                                                    break;
                                                case "NODES":
                                                    m.Nodes = ServiceFun.GetArrayStr(val);
                                                    break;
                                                case "INTERNALNODES":
                                                    m.InternalNodes = ServiceFun.GetArrayStr(val);
                                                    break;
                                                case "EDGES":
                                                    // Edges use the same GetArraySegment parser as curve
                                                    // segments, with point counts returned through
                                                    // cntPoints.
                                                    List<Int32> cntPoints = new List<Int32>();
                                                    m.Edges = SAFComponents.GetArraySegment(val, cntPoints);
                                                    // The per-edge point counts replace the Init value
                                                    // only when at least one count was produced.
                                                    if (cntPoints.Count() > 0)
                                                    {
                                                        m.CntPointsForSegment = cntPoints;
                                                    }
                                                        break;
                                                case "AREA":
                                                    m.Area = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "LAYER":
                                                    m.Layer = val;
                                                    break;
                                                case "LCS":
                                                    // On surfaces the LCS column is stored in LCSType
                                                    // rather than in a field named LCS.
                                                    m.LCSType = SAFComponents.GetSMemberLCS(val);
                                                    break;
                                                case "COORDINATEX":
                                                    m.Coordinate[0] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "COORDINATEY":
                                                    m.Coordinate[1] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "COORDINATEZ":
                                                    m.Coordinate[2] = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "LCSROTATION":
                                                    m.LCSRotation = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "STRUCTURALZECCENTRICITY":
                                                    // Surface members have a single Z eccentricity per
                                                    // kind, structural or analysis, and each is
                                                    // converted to metres after parsing.
                                                    double EccVal1 = ServiceFun.ConvertToDouble(val);
                                                    m.StructuralZEccentricity = ServiceFun.ConvertToMeter(EccVal1);
                                                    break;
                                                case "ANALYSISZECCENTRICITY":
                                                    double EccVal2 = ServiceFun.ConvertToDouble(val);
                                                    m.AnalysisZEccentricity = ServiceFun.ConvertToMeter(EccVal2);
                                                    break;
                                                case "SHAPE":
                                                    // SHAPE text is mapped by
                                                    // SAFComponents.GetTypeShape.
                                                    m.Shape = SAFComponents.GetTypeShape(val);
                                                    break;
                                                case "BEHAVIORINANALYSIS":
                                                    // This reader matches the American spelling
                                                    // BEHAVIORINANALYSIS and maps it with
                                                    // GetSurfBehaviour.
                                                    m.BehaviorInAnalysis = SAFComponents.GetSurfBehaviour(val);
                                                    break;
                                                case "COLOR":
                                                    // Blank colour text gives 0, and anything else goes
                                                    // through HexToRGB, the same as for curve members.
                                                    if (val != string.Empty && val != null)
                                                    {
                                                        m.Color = ServiceFun.HexToRGB(val);
                                                    }
                                                    else
                                                    {
                                                        m.Color = 0;
                                                    }
                                                    break;
                                                case "PARENTID":
                                                    m.ParentID = val;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // For surfaces, InternalNodesAll combines InternalNodes and then the
                        // outline Nodes. Begin and end nodes play no part here.
                        ServiceFun.AddArrayStr(ref m.InternalNodesAll, m.InternalNodes);
                        ServiceFun.AddArrayStr(ref m.InternalNodesAll, m.Nodes);
                        // Stored rows are appended to the shared static list, which this method
                        // does not reset.
                        SAFComponents.ListStructuralSurfaceMember.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // Returning false from the progress call stops the sheet after the row
                        // just added.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }


        /// <summary>
        /// Builds one StructuralSurfaceMemberOpening per data row into
        /// SAFComponents.ListStructuralSurfaceMemberOpening. Only identity, host member, nodes,
        /// edges, area and parent fields are read, and any other headers only reach ListParam.
        /// </summary>
        static void ReadSheetSurfaceMemberOpening(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        // Init runs before the column loop because ListParam is written for every
                        // present cell.
                        SAFComponents.StructuralSurfaceMemberOpening m = new SAFComponents.StructuralSurfaceMemberOpening();
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = cellHdr.Value.ToString();
                                    string nameColNew = ServiceFun.GetNewNameStr(nameCol);
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            m.ListParam.Add(nameCol);
                                            // Raw header and value pairs are recorded before the
                                            // switch, so unmatched columns are kept as well.
                                            m.ListParam.Add(val);

                                            switch (nameColNew)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    m.Name = val;
                                                    break;
                                                // The header must normalize to "2DMEMBER". Its text
                                                // names the surface member that holds this opening,
                                                // and it is stored as given without lookup.
                                                case "2DMEMBER":
                                                    m.Name2DMember = val;
                                                    break;
                                                case "NODES":
                                                    // Opening nodes are parsed into an array but, unlike
                                                    // surface members, not gathered into an
                                                    // InternalNodesAll list afterwards.
                                                    m.Nodes = ServiceFun.GetArrayStr(val);
                                                    break;
                                                case "EDGES":
                                                    // Edges and their per-edge point counts are parsed
                                                    // with the same GetArraySegment helper as surface
                                                    // edges.
                                                    List<Int32> cntPoints = new List<Int32>();
                                                    m.Edges = SAFComponents.GetArraySegment(val, cntPoints);
                                                    // The point counts replace the Init value only when
                                                    // the parser returned some.
                                                    if (cntPoints.Count() > 0)
                                                    {
                                                        m.CntPointsForSegment = cntPoints;
                                                    }
                                                        break;
                                                case "AREA":
                                                    m.Area = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "PARENTID":
                                                    m.ParentID = val;
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The opening is stored right after its columns are read, with no node
                        // merging step.
                        SAFComponents.ListStructuralSurfaceMemberOpening.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result ends the loop with this opening already stored.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralCurveMemberVarying per data row. Here a header may occur in several
        /// columns, and each matching column appends one entry to the CrossSection, Span or
        /// Alignment list in left-to-right column order.
        /// </summary>
        static void ReadSheetCurveMemberVarying(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        // Init is expected to create the CrossSection, Span and Alignment lists,
                        // since they are only ever added to below.
                        SAFComponents.StructuralCurveMemberVarying m = new SAFComponents.StructuralCurveMemberVarying();
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    // Only the normalized header is kept, because this reader
                                    // builds no ListParam.
                                    string nameCol = ServiceFun.GetNewNameStr(cellHdr.Value.ToString());
                                    // The positions are used only as found or not found (0 or more
                                    // versus -1). A header containing "CROSSSECTION" anywhere,
                                    // such as a numbered variant, counts as a cross-section
                                    // column.
                                    int crossSectionCol = nameCol.IndexOf("CROSSSECTION");
                                    int spanCol = nameCol.IndexOf("SPAN");
                                    int alignmentCol = nameCol.IndexOf("ALIGNMENT");
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            // The if-chain runs in order: exact NAME, then the
                                            // substring families, then exact ID. A header that
                                            // contains one of the family words is taken by that
                                            // family even if another word also appears.
                                            if (nameCol == "NAME")
                                            {
                                                m.Name = val;
                                            }
                                            else if (crossSectionCol >= 0)
                                            {
                                                // One cross-section cell can hold several names.
                                                // They are added as a single array entry, so the
                                                // list has one entry per non-empty column.
                                                string[] crossSections = ServiceFun.GetArrayStr(val);
                                                // Empty results are dropped, so blank cross-section
                                                // cells leave no gap in the list. That means list
                                                // position does not always match column position.
                                                if(crossSections.Length > 0)
                                                {
                                                    m.CrossSection.Add(crossSections);
                                                }
                                                
                                                
                                            }
                                            else if (spanCol >= 0)
                                            {
                                                // Span cells are parsed into numbers, and each
                                                // non-empty result becomes one list entry. Blank
                                                // cells are skipped, the same as for cross sections.
                                                List<Double> spans = ServiceFun.GetDoubleArray(val);
                                                if(spans.Count() > 0)
                                                {
                                                    m.Span.Add(spans);
                                                }
                                                
                                            }
                                            else if (alignmentCol >= 0)
                                            {
                                                // Only an empty string is filtered out. Any other
                                                // text goes to GetSSystemLineArray, and its result
                                                // is added as one alignment entry.
                                                if(val != string.Empty)
                                                { 
                                                    m.Alignment.Add(ServiceFun.GetSSystemLineArray(val));
                                                }
                                            }
                                            else if (nameCol == "ID")
                                            {
                                                m.Id = val;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Every row yields a record, even when all its list columns were blank.
                        SAFComponents.ListStructuralCurveMemberVarying.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result stops reading further varying members.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralCompositeShapeDef per data row into
        /// SAFComponents.ListCompositeShapeDef. It uses exact matches for NAME and ID and substring
        /// matches for material-name and polygon-contour columns.
        /// </summary>
        static void ReadSheetCompositeShapeDef(Worksheet table, IApplication pSapApp)
        {
        if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        SAFComponents.StructuralCompositeShapeDef m = new SAFComponents.StructuralCompositeShapeDef();
                        // Init is expected to create the NameMaterial list, since material columns
                        // only add to it.
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    // No ListParam is kept for composite shapes, so only the
                                    // normalized header is needed.
                                    string nameCol = ServiceFun.GetNewNameStr(cellHdr.Value.ToString());
                                    // Any header containing MATERIALNAME or POLYGONCONTOUR is
                                    // routed to that family. Several numbered columns are
                                    // therefore read.
                                    int materialCol = nameCol.IndexOf("MATERIALNAME");
                                    int polygonCol = nameCol.IndexOf("POLYGONCONTOUR");
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            if (nameCol == "NAME")
                                            {
                                                m.Name = val;
                                            }
                                            else if (materialCol >= 0)
                                            {
                                                // Each non-empty material cell adds one array of
                                                // names to NameMaterial, in column order. Blank
                                                // cells add nothing.
                                                string[] materials = ServiceFun.GetArrayStr(val);
                                                if (materials.Length > 0)
                                                {
                                                    m.NameMaterial.Add(materials);
                                                }


                                            }
                                            else if (polygonCol >= 0)
                                            {

                                                // GetDoubleArrayArray returns a list of number
                                                // lists. Unlike materials, each non-empty contour
                                                // column replaces PolygonContour completely, so the
                                                // rightmost non-empty one wins.
                                                List<List<double>> spans = ServiceFun.GetDoubleArrayArray(val);
                                                if (spans.Count() > 0)
                                                {
                                                    m.PolygonContour = spans;
                                                }

                                            }

                                            else if (nameCol == "ID")
                                            {
                                                // ID is tested after the substring families, the
                                                // same as in the varying-member reader.
                                                m.Id = val;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The shape definition is stored once all its columns have been read.
                        SAFComponents.ListCompositeShapeDef.Add(m);
                        
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result ends the sheet after the current shape.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralLoadGroup per data row into SAFComponents.ListStructuralLoadGroup.
        /// Only five normalized headers are recognized, and other columns are ignored without any
        /// ListParam record.
        /// </summary>
        static void ReadSheetLoadGroup(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        SAFComponents.StructuralLoadGroup m = new SAFComponents.StructuralLoadGroup();
                        // Init gives defaults for any field whose column is missing or whose data
                        // cell is absent.
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = ServiceFun.GetNewNameStr(cellHdr.Value.ToString());
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            // Exact-name switch. A later duplicate column
                                            // overwrites an earlier one.
                                            switch (nameCol)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    // The NAME header fills NameLoadGroup. Load cases
                                                    // refer to groups by this text.
                                                    m.NameLoadGroup = val;
                                                    break;
                                                case "LOADGROUPTYPE":
                                                    // Group type and relation text are translated by
                                                    // SAFComponents helpers. LOADTYPE below stays as raw
                                                    // text.
                                                    m.LoadGroupType = SAFComponents.GetLoadGroupType(val);
                                                    break;
                                                case "RELATION":
                                                    m.Relation = SAFComponents.GetLoadGroupRelationType(val);
                                                    break;
                                                case "LOADTYPE":
                                                    m.LoadType = val;
                                                    break;
                                                    
                                                
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // Stored load groups stay in the static list for whatever reads them after
                        // the import.
                        SAFComponents.ListStructuralLoadGroup.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result stops the load-group sheet after the current
                        // row.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralLoadCase per data row into SAFComponents.ListStructuralLoadCase.
        /// Enumerated columns are mapped by SAFComponents helpers and text columns are stored as
        /// is.
        /// </summary>
        static void ReadSheetLoadCase(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        SAFComponents.StructuralLoadCase m = new SAFComponents.StructuralLoadCase();
                        // Init gives defaults for columns the sheet lacks.
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = ServiceFun.GetNewNameStr(cellHdr.Value.ToString());
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            // Exact-name switch on the normalized header.
                                            // Unmatched columns are ignored.
                                            switch (nameCol)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    m.NameLoadCase = val;
                                                    break;
                                                case "DESCRIPTION":
                                                    m.Description = val;
                                                    break;
                                                case "ACTIONTYPE":
                                                    // Action type, load type and duration each have
                                                    // their own SAFComponents mapping helper.
                                                    m.ActionType = SAFComponents.GetLoadCaseActionType(val);
                                                    break;
                                                case "LOADGROUP":
                                                    // LOADGROUP is stored as the group's name text. It
                                                    // is not resolved against ListStructuralLoadGroup
                                                    // here, so sheet order does not matter in this
                                                    // method.
                                                    m.NameLoadGroup = val;
                                                    break;
                                                case "LOADTYPE":
                                                    m.LoadType = SAFComponents.GetLoadCaseLoadType(val);
                                                    break;
                                                case "DURATION":
                                                    m.Duration = SAFComponents.GetLoadCaseDuration(val);
                                                    break;


                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The load case is appended whatever its content.
                        SAFComponents.ListStructuralLoadCase.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result stops reading load cases.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

        /// <summary>
        /// Builds one StructuralLoadCombination per data row into
        /// SAFComponents.ListStructuralLoadCombination. Factor, multiplier and load-case-name
        /// columns are repeated families, matched by substring and appended in column order. Every
        /// headed column is processed even when its data cell is missing, which keeps those three
        /// lists in step.
        /// </summary>
        static void ReadSheetLoadCombination(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        SAFComponents.StructuralLoadCombination m = new SAFComponents.StructuralLoadCombination();
                        // Init is expected to create the LoadFactor, Multiplier and LoadCaseName
                        // lists that the family branches add to.
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = ServiceFun.GetNewNameStr(cellHdr.Value.ToString());
                                    // Unlike the other readers, val defaults to empty text, and
                                    // the branches below run even when the data cell is absent. A
                                    // missing cell therefore still adds an entry instead of
                                    // skipping the column.
                                    string val = "";
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                             val = cell.Value.ToString();

                                        }
                                    }
                                    // The matches are substring tests, so numbered headers
                                    // containing LOADFACTOR, MULTIPLIER or LOADCASENAME each feed
                                    // their family.
                                    int lfCol = nameCol.IndexOf("LOADFACTOR");
                                    int multCol = nameCol.IndexOf("MULTIPLIER");
                                    int nameLoadCol = nameCol.IndexOf("LOADCASENAME");
                                    // Exact names are tried first, then the three substring
                                    // families, then ID. A header containing one of the family
                                    // words is never read as ID.
                                    if (nameCol == "NAME")
                                    {
                                        m.NameLoadCombination = val;
                                    }
                                    else if (nameCol == "DESCRIPTION")
                                    {
                                        m.Description = val;
                                    }
                                    else if (nameCol == "CATEGORY")
                                    {
                                        // Category and national standard text are mapped by
                                        // SAFComponents helpers.
                                        m.Category = SAFComponents.GetLoadCombinationCategory(val);
                                    }
                                    else if (nameCol == "NATIONALSTANDARD")
                                    {
                                        m.NationalStandard = SAFComponents.GetLoadCombinationNationalStandard(val);
                                    }
                                    else if (lfCol >= 0)
                                    {
                                        // Blank factor cells are replaced with "0,0" before
                                        // parsing, so each factor column adds exactly one number
                                        // and the list stays aligned with the others.
                                        if (val == string.Empty) val = "0,0";
                                        double value = ServiceFun.ConvertToDouble(val);
                                        m.LoadFactor.Add(value);
                                    }
                                    else if (multCol >= 0)
                                    {
                                        // Multipliers get the same blank-to-"0,0" substitution,
                                        // which keeps one entry per multiplier column.
                                        if (val == string.Empty) val = "0,0";
                                        double value = ServiceFun.ConvertToDouble(val);
                                        m.Multiplier.Add(value);
                                    }
                                    else if (nameLoadCol >= 0)
                                    {
                                        // Load case names are added even when empty. Each name
                                        // column still adds one entry, so the list matches the
                                        // factor columns by position.
                                        m.LoadCaseName.Add(val);
                                    }
                                    else if (nameCol == "ID")
                                    {
                                        m.Id = val;
                                    }


                                }
                            }
                        }
                        // The combination is stored after all its columns are read.
                        SAFComponents.ListStructuralLoadCombination.Add(m);
                        
                        // Only curStringFile advances here; cntElem is left unchanged for
                        // combinations.
                        TM.curStringFile++;
                        // A false progress result ends the combination sheet after the current
                        // row.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }
        /// <summary>
        /// Builds one StructuralPointAction per data row into
        /// SAFComponents.ListStructuralPointAction. It records raw header and value pairs in
        /// ListParam and maps direction, force action, coordinate system, origin and coordinate
        /// definition text through SAFComponents helpers.
        /// </summary>
        static void ReadSheetPointAction(Worksheet table, IApplication pSapApp)
        {
            if (table != null)
            {
                int colCnt = GetColCount(table);
                int rowCnt = GetRowCount(table);
                if (rowCnt > 1)
                {
                    for (int row = 1; row < rowCnt; row++)
                    {
                        SAFComponents.StructuralPointAction m = new SAFComponents.StructuralPointAction();
                        // Init runs before the column loop so that ListParam exists and the vector
                        // and repeat fields have defaults.
                        m.Init();
                        for (int col = 0; col < colCnt; col++)
                        {
                            Address adrHdr = new Address(col, 0, 0);
                            if (table.HasCell(adrHdr))
                            {
                                Cell cellHdr = table.GetCell(adrHdr);
                                if (cellHdr != null)
                                {
                                    string nameCol = cellHdr.Value.ToString();
                                    string nameColNew = ServiceFun.GetNewNameStr(nameCol);
                                    Address adr = new Address(col, row, 0);
                                    if (table.HasCell(adr))
                                    {
                                        Cell cell = table.GetCell(adr);
                                        if (cell != null)
                                        {
                                            string val = cell.Value.ToString();
                                            m.ListParam.Add(nameCol);
                                            // Every present cell is logged as a raw header and
                                            // value pair before the switch, the same as in the
                                            // member readers.
                                            m.ListParam.Add(val);

                                            switch (nameColNew)
                                            {
                                                case "ID":
                                                    m.Id = val;
                                                    break;
                                                case "NAME":
                                                    m.NamePointAction = val;
                                                    break;
                                                case "TYPE":
                                                    // The Type column stays as raw text on point actions
                                                    // and is not mapped to a number.
                                                    m.Type = val;
                                                    break;
                                                case "DIRECTION":
                                                    m.Direction = SAFComponents.GetLoadDirection(val);
                                                    break;
                                                case "FORCEACTION":
                                                    m.ForceAction = SAFComponents.GetLoadPointForceAction(val);
                                                    break;
                                                case "REFERENCENODE":
                                                    // The reference node and member are stored as name
                                                    // text and not looked up here.
                                                    m.ReferenceNode = val;
                                                    break;
                                                case "REFERENCEMEMBER":
                                                    m.ReferenceMember = val;
                                                    break;
                                                case "VALUE":
                                                    // VALUE holds a single magnitude. The VECTOR column
                                                    // below supplies three components instead.
                                                    m.Value = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                // The header matches only if its normalized form is
                                                // exactly VECTOR(X;Y;Z), including the brackets and
                                                // semicolons. The cell is then parsed as a number
                                                // list.
                                                case "VECTOR(X;Y;Z)":
                                                    List<double> array = ServiceFun.GetDoubleArray(val);
                                                    // Only a list of exactly three numbers sets isVector
                                                    // and Vector. For example, two or four values leave
                                                    // both as Init set them.
                                                    if (array.Count() == 3)
                                                    {
                                                        m.isVector = true;
                                                        m.Vector = new double[]{ array[0], array[1], array[2] };
                                                    }
                                                    break;
                                                case "LOADCASE":
                                                    m.LoadCase = val;
                                                    break;
                                                case "COORDINATESYSTEM":
                                                    // Coordinate system, origin and coordinate
                                                    // definition each have their own SAFComponents
                                                    // mapping.
                                                    m.CoordinateSystem = SAFComponents.GetLoadCoordinateSystem(val);
                                                    break;
                                                case "ORIGIN":
                                                    m.Origin = SAFComponents.GetLoadOrigin(val);
                                                    break;
                                                case "COORDINATEDEFINITION":
                                                    m.CoordinateDefinition = SAFComponents.GetLoadCoordinateDefinition(val);
                                                    break;
                                                case "POSITIONX":
                                                    m.PositionX = ServiceFun.ConvertToDouble(val);
                                                    break;
                                                case "REPEAT":
                                                    // A blank cell gives 0 repetitions. Other text goes
                                                    // through Convert.ToInt32, which throws a
                                                    // FormatException for text that is not a whole
                                                    // number, such as "2.5".
                                                    int rpt = val != string.Empty ? Convert.ToInt32(val) : 0;
                                                    m.Repeat = rpt;
                                                    break;
                                                case "DELTAX":
                                                    // DeltaX is parsed like PositionX, as a plain number
                                                    // with no unit conversion.
                                                    m.DeltaX = ServiceFun.ConvertToDouble(val);
                                                    break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        // The point action is appended after its row has been read.
                        SAFComponents.ListStructuralPointAction.Add(m);
                        TM.curStringFile++;
                        TM.cntElem++;
                        // A false progress result stops reading point actions after the current
                        // row.
                        if (!PutDisplayStatusProgressImport(pSapApp))
                        {
                            break;
                        }

                    }
                }
            }
        }

    }

    
}
