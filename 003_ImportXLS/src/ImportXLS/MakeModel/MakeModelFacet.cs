/*
 * Reads a structural-model spreadsheet in the SAF layout into the in-memory `SAFComponents`
 * records, and provides the native entry point that prepares the host engine before an import.
 * `NodeImport` takes the engine, temp project, document and application in turn and gives up with
 * 0 if any is missing. It then binds the document and project to `Sapfir`, makes sure a storey
 * exists and hands the path to `ImportFile`. `ReadSheet` sends each worksheet to a reader chosen
 * by its sheet name. `Project` and `Model` are read as two-column key/value lists; every other
 * sheet uses row 0 as a header and each later row as one record, which is appended to a
 * `SAFComponents` list. All readers share the progress counters in `TM`, the ignore list
 * `ListIgnorObj` that the `Model` sheet fills, and `InfoImport`. A reader stops early when the
 * user cancels through the progress bar.
 */
using LiraCADlib;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;

namespace ImportXLS
{
	public partial class Import
	{
        /// <summary>
        /// Import options shared by the whole import; `ReadSheet` reads its `m_importLoad` flag to
        /// decide whether load sheets named in the ignore list are still imported.
        /// </summary>
        public static Import.ParamImportObj InfoImport;
        #region API
        //получить интерфейс приложения
        [System.Runtime.InteropServices.DllImport("SafImport.dll")]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
		private static extern IApplication GetLiraCADApp();
		/// <summary>
		/// Native export that returns the automation engine as a COM `IUnknown`, marshalled to
		/// `IAutoEngine`; a null result makes `NodeImport` return 0 before any state is touched.
		/// </summary>
		[System.Runtime.InteropServices.DllImport("SafImport.dll")]
		[return: System.Runtime.InteropServices.MarshalAs(System.Runtime.InteropServices.UnmanagedType.IUnknown)]
		private static extern IAutoEngine GetEngine();
        /// <summary>
        /// Returns 0 when any host object in the chain engine, project, document, application is
        /// null; otherwise returns whatever `ImportFile(args)` returns. Each object is taken from
        /// the previous one, so the order of the calls matters.
        /// </summary>
        public static int NodeImport(string args)
        {
            // Nothing in `Sapfir` is changed until every null check has passed, so a failed lookup
            // leaves the earlier document and project bindings as they were.
            IAutoEngine pSapEngine = GetEngine();
            if (pSapEngine == null)
            {
                return 0;
            }
            IAutoProject pSapProject = pSapEngine.GetTempProject();
            if (pSapProject == null)
            {
                return 0;
            }
            IAutoDocument pSapDocument = pSapProject.GetDocument();
            if (pSapDocument == null)
                return 0;
            // The application is only checked for null here; it is not stored or passed on by this
            // method.
            IApplication pSapApp = pSapDocument.GetApplication();
            if (pSapApp == null)
                return 0;
            // The document and project must be set on `Sapfir` before `NewStorey` and `ImportFile`
            // run, since those work through `Sapfir`.
            Sapfir.SetDocument(pSapDocument);
            Sapfir.SetProject(pSapProject);
            Sapfir.m_IsEngine = true;
            // An empty temp project gets one storey, created with the arguments 0.0 and 3.0 and
            // the localized storey caption plus " 1", so that the import starts with at least one
            // storey.
            if (pSapProject.CountStorey == 0)
            {
                Sapfir.NewStorey(0.0, 3.0, StringTable.IDS_STOREY + " 1");
            }
            return ImportFile(args);
        }
        #endregion
        /// <summary>
        /// Reports progress of the file-reading phase as a whole percentage and returns false if
        /// the user pressed Esc on the progress bar; every sheet reader breaks out of its row loop
        /// on false. `TM.cntStringFile` must be nonzero, because the integer division would
        /// otherwise throw.
        /// </summary>
        static bool PutDisplayStatusProgressImport(IApplication pSapApp)
        {
            int step = 0;
            // Integer arithmetic truncates the result: with 37 rows read out of 150, 3700 / 150
            // gives 24. Multiplying before dividing keeps small ratios from collapsing to 0.
            step = TM.curStringFile * 100 / TM.cntStringFile;
            // With no application only the cancel check is skipped, and the method returns true so
            // reading goes on without progress display.
            if (pSapApp != null)
            {
                pSapApp.SetProgress(step);
                // On cancel the localized import-error text is written to display slot 2 and the
                // progress bar is switched off, before the caller is told to stop.
                if (pSapApp.IsEscProgressBar > 0)
                {
                    var txt = StringTable.IDS_IMPORT_ERROR;
                    pSapApp.PutDisplayString(2, txt, 0);
                    pSapApp.EnableProgressBar(0, -1);
                    return false;
                }
            }
            return true;
        }
        /// <summary>
        /// Same cancel-aware progress report as the import variant, but driven by the element
        /// counters `TM.curElem` and `TM.cntElem`, which the storey, material and section readers
        /// raise; `TM.cntElem` must be nonzero here.
        /// </summary>
        static bool PutDisplayStatusProgressMakeModel(IApplication pSapApp)
        {
            int step = 0;
            // Example: with element 5 of 8 the step is 500 / 8, which is 62 after truncation.
            step = TM.curElem * 100 / TM.cntElem;
            if (pSapApp != null)
            {
                pSapApp.SetProgress(step);
                if (pSapApp.IsEscProgressBar > 0)
                {
                    var txt = StringTable.IDS_IMPORT_ERROR;
                    pSapApp.PutDisplayString(2, txt, 0);
                    pSapApp.EnableProgressBar(0, -1);
                    return false;
                }
            }
            return true;
        }
        #region Read data from sheets
        // чтение нужных листов из таблицы
        private static void ReadSheet(NanoXLSX.Worksheet dataSheet, IApplication pSapApp)
        {
            // Sheets whose names match no case below are passed over without being read and
            // without advancing any progress counter.
            if (dataSheet == null) return;
            switch (dataSheet.SheetName)
            {
                case "Project":
                    ReadSheetProject(dataSheet, pSapApp);
                    break;
                case "Model":
                    ReadSheetModel(dataSheet, pSapApp);
                    break;
                case "StructuralStorey":
                    ReadSheetStorey(dataSheet, pSapApp);
                    break;
                case "StructuralMaterial":
                    ReadSheetMaterial(dataSheet, pSapApp);
                    break;
                case "StructuralCrossSection":
                    ReadSheetCrossSection(dataSheet, pSapApp);
                    break;
                case "StructuralPointConnection":
                    ReadSheetPointConnection(dataSheet, pSapApp);
                    break;
                case "StructuralCurveEdge":
                    ReadSheetCurveEdge(dataSheet, pSapApp);
                    break;
                case "StructuralCurveMember":
                    ReadSheetCurveMember(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceMember":
                    ReadSheetSurfaceMember(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceMemberOpening":
                    ReadSheetSurfaceMemberOpening(dataSheet, pSapApp);
                    break;
                case "StructuralCurveMemberVarying":
                    ReadSheetCurveMemberVarying(dataSheet, pSapApp);
                    break;
                case "CompositeShapeDef":
                    ReadSheetCompositeShapeDef(dataSheet, pSapApp);
                    break;
                case "StructuralLoadGroup":
                    // Load sheets, from this case through `StructuralCurveMoment`, are skipped
                    // only when the sheet name is in `ListIgnorObj` and `InfoImport.m_importLoad`
                    // is false. An enabled load import therefore overrides the file's ignore list.
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralLoadGroup") && !InfoImport.m_importLoad) break;
                    ReadSheetLoadGroup(dataSheet, pSapApp);
                    break;
                // `ListIgnorObj` is filled when the `Model` sheet is read, so any sheet dispatched
                // before it is checked against whatever the list held beforehand.
                case "StructuralLoadCase":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralLoadCase") && !InfoImport.m_importLoad) break;
                    ReadSheetLoadCase(dataSheet, pSapApp);
                    break;
                case "StructuralLoadCombination":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralLoadCombination") && !InfoImport.m_importLoad) break;
                    ReadSheetLoadCombination(dataSheet, pSapApp);
                    break;
                case "StructuralPointAction":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralPointAction") && !InfoImport.m_importLoad) break;
                    ReadSheetPointAction(dataSheet, pSapApp);
                    break;
                case "StructuralCurveAction":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralCurveAction") && !InfoImport.m_importLoad) break;
                    ReadSheetCurveAction(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceAction":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralSurfaceAction") && !InfoImport.m_importLoad) break;
                    ReadSheetSurfaceAction(dataSheet, pSapApp);
                    break;
                case "StructuralPointActionFree":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralPointActionFree") && !InfoImport.m_importLoad) break;
                    ReadSheetPointActionFree(dataSheet, pSapApp);
                    break;
                case "StructuralCurveActionFree":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralCurveActionFree") && !InfoImport.m_importLoad) break;
                    ReadSheetCurveActionFree(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceActionFree":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralSurfaceActionFree") && !InfoImport.m_importLoad) break;
                    ReadSheetSurfaceActionFree(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceActionDistribution":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralSurfaceActionDistribution") && !InfoImport.m_importLoad) break;
                    ReadSheetSurfaceActionDistribution(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceActionThermal":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralSurfaceActionThermal") && !InfoImport.m_importLoad) break;
                    ReadSheetSurfaceActionThermal(dataSheet, pSapApp);
                    break;
                case "StructuralCurveActionThermal":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralCurveActionThermal") && !InfoImport.m_importLoad) break;
                    ReadSheetCurveActionThermal(dataSheet, pSapApp);
                    break;
                case "StructuralPointMoment":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralPointMoment") && !InfoImport.m_importLoad) break;
                    ReadSheetPointMoment(dataSheet, pSapApp);
                    break;
                case "StructuralCurveMoment":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralCurveMoment") && !InfoImport.m_importLoad) break;
                    ReadSheetCurveMoment(dataSheet, pSapApp);
                    break;
                case "StructuralPointSupport":
                    // Supports and connection sheets, from here to the end of the switch, are
                    // skipped whenever they appear in the ignore list; `m_importLoad` has no
                    // effect on them.
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralPointSupport")) break;
                    ReadSheetPointSupport(dataSheet, pSapApp);
                    break;
                case "StructuralSurfaceConnection":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralSurfaceConnection")) break;
                    ReadSheetSurfaceConnection(dataSheet, pSapApp);
                    break;
                case "StructuralCurveConnection":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralCurveConnection")) break;
                    ReadSheetCurveConnection(dataSheet, pSapApp);
                    break;
                case "StructuralEdgeConnection":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "StructuralEdgeConnection")) break;
                    ReadSheetEdgeConnection(dataSheet, pSapApp);
                    break;
                case "RelConnectsStructuralMember":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "RelConnectsStructuralMember")) break;
                    ReadSheetRelConnectsStructuralMember(dataSheet, pSapApp);
                    break;
                case "RelConnectsSurfaceEdge":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "RelConnectsSurfaceEdge")) break;
                    ReadSheetRelConnectsSurfaceEdge(dataSheet, pSapApp);
                    break;
                case "RelConnectsRigidCross":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "RelConnectsRigidCross")) break;
                    ReadSheetRelConnectsRigidCross(dataSheet, pSapApp);
                    break;
                case "RelConnectsRigidLink":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "RelConnectsRigidLink")) break;
                    ReadSheetRelConnectsRigidLink(dataSheet, pSapApp);
                    break;
                case "RelConnectsRigidMember":
                    if (ServiceFun.IsStringInArray(ListIgnorObj, "RelConnectsRigidMember")) break;
                    ReadSheetRelConnectsRigidMember(dataSheet, pSapApp);
                    break;
            }
        }

        //кол-во строк в таблице
        private static int GetRowCount(NanoXLSX.Worksheet table)
        {
            // Starting from -1 makes a sheet with no cells return 0. Otherwise the result is the
            // highest row index plus one: cells in rows 0 to 4 give 5, even when some rows in
            // between have no cells.
            int nRow = -1;
            // Each entry of `Cells` carries its own `RowNumber`, so a single pass finds the
            // maximum without relying on the order of the cells.
            foreach (var cellInfo in table.Cells)
            {
                if (cellInfo.Value.RowNumber > nRow)
                {
                    nRow = cellInfo.Value.RowNumber;
                }
            }
            return nRow + 1;
        }
        //кол-во столбцов в таблице
        private static int GetColCount(NanoXLSX.Worksheet table)
        {
            // Counts only the populated cells in the header row 0; that count is then used by the
            // readers as an exclusive upper bound on column indexes. For example, header cells in
            // columns 0, 1 and 2 give 3.
            int nCol = 0;
            foreach (var cellInfo in table.Cells)
            {
                if (cellInfo.Value.RowNumber == 0)
                    nCol++;

            }
            return nCol;
        }
        /// <summary>
        /// Resets the shared project info, then fills it from a two-column sheet in which column 0
        /// holds the key and column 1 the value. There is no header row, so row 0 is read as data.
        /// </summary>
        private static void ReadSheetProject(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            SAFComponents.InfoProject.Init();
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            // A sheet whose row 0 does not have exactly two cells is left unread, so the project
            // info keeps only the values that `Init` gave it.
            if (colCount == 2)
            {
                for (int ncurStr = 0; ncurStr < rowCount; ncurStr++)
                {
                    // Stepping by 2 from column 0 with two columns means a single pass per row,
                    // over the pair made of columns 0 and 1.
                    for (int ncurCol = 0; ncurCol < colCount; ncurCol += 2)
                    {
                        NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr))
                        {
                            var zz = table.GetCell(addr);
                            if (zz == null) continue;
                            // The key is put through `GetNewNameStr` before it is matched, so the
                            // case labels below must equal its normalized form, not the raw cell
                            // text.
                            string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                            NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol + 1, ncurStr);
                            // A row with a key but no value cell is skipped; a present value of
                            // any type becomes text through `ToString`.
                            if (table.HasCell(addr1))
                            {
                                string value = string.Empty;
                                var xx = table.GetCell(addr1);
                                if (xx == null)
                                    continue;
                                value = (string)((object)xx.Value).ToString();
                                //читаем инфу по проекту
                                switch (key)
                                {
                                    case "NAME":
                                        SAFComponents.InfoProject.Name = value;
                                        break;
                                    case "DESCRIPTION":
                                        SAFComponents.InfoProject.Description = value;
                                        break;
                                    case "PROJECTNR.":
                                        SAFComponents.InfoProject.ProjectNR = value;
                                        break;
                                    case "CREATED":
                                        SAFComponents.InfoProject.Created = value;
                                        break;
                                    case "LASTUPDATE":
                                        SAFComponents.InfoProject.LastUpdate = value;
                                        break;
                                    case "PROJECTTYPE":
                                        SAFComponents.InfoProject.ProjectType = value;
                                        break;
                                    case "PROJECTKIND":
                                        SAFComponents.InfoProject.ProjectKind = value;
                                        break;
                                    case "BUILDINGTYPE":
                                        SAFComponents.InfoProject.BuildingType = value;
                                        break;
                                    case "STATUS":
                                        SAFComponents.InfoProject.Status = value;
                                        break;
                                    case "LOCATION":
                                        SAFComponents.InfoProject.Location = value;
                                        break;
                                    case "ID":
                                        SAFComponents.InfoProject.Id = value;
                                        break;
                                }
                            }
                        }
                    }
                    // The row counter advances once per row from 0 to the highest row index,
                    // including rows that have no cells, and this keeps the progress total
                    // consistent.
                    TM.curStringFile++;
                    if (!PutDisplayStatusProgressImport(pSapApp))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the two-column model sheet in the same key/value form as the project sheet. `Init`
        /// runs before the null check, so the model info is reset even when no sheet is given.
        /// </summary>
        private static void ReadSheetModel(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            SAFComponents.InfoModel.Init();
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            if (colCount == 2)
            {
                for (int ncurStr = 0; ncurStr < rowCount; ncurStr++)
                {
                    for (int ncurCol = 0; ncurCol < colCount; ncurCol += 2)
                    {
                        NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr))
                        {
                            var zz = table.GetCell(addr);
                            if (zz == null) continue;
                            string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                            NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol + 1, ncurStr);
                            if (table.HasCell(addr1))
                            {
                                string value = string.Empty;
                                var xx = table.GetCell(addr1);
                                if (xx == null)
                                    continue;
                                value = (string)((object)xx.Value).ToString();
                                //читаем инфу по модели
                                switch (key)
                                {
                                    case "NAME":
                                        SAFComponents.InfoModel.Name = value;
                                        break;
                                    case "DESCRIPTION":
                                        SAFComponents.InfoModel.Description = value;
                                        break;
                                    case "DISCIPLINE":
                                        SAFComponents.InfoModel.Discipline = value;
                                        break;
                                    case "LEVELOFDETAIL":
                                        SAFComponents.InfoModel.LevelOfDetail = value;
                                        break;
                                    case "STATUS":
                                        SAFComponents.InfoModel.Status = value;
                                        break;
                                    case "OWNER":
                                        SAFComponents.InfoModel.Owner = value;
                                        break;
                                    case "REVISIONNUMBER":
                                        SAFComponents.InfoModel.RevisionNumber = value;
                                        break;
                                    case "CREATED":
                                        SAFComponents.InfoModel.Created = value;
                                        break;
                                    case "LASTUPDATE":
                                        SAFComponents.InfoModel.LastUpdate = value;
                                        break;
                                    case "SOURCETYPE":
                                        SAFComponents.InfoModel.SourceType = value;
                                        break;
                                    case "SOURCEAPPLICATION":
                                        SAFComponents.InfoModel.SourceApplication = value;
                                        break;
                                    case "SAFVERSION":
                                        SAFComponents.InfoModel.SAFVersion = value;
                                        break;
                                    case "SOURCECOMPANY":
                                        SAFComponents.InfoModel.SourceCompany = value;
                                        break;
                                    case "GLOBALCOORDINATESYSTEM":
                                        // Coordinate-system, cross-section LCS, unit-system and
                                        // national-code values are converted by the
                                        // `SAFComponents` mapping functions instead of being
                                        // stored as raw text.
                                        var zns0 = SAFComponents.GetModGlobalCoordinateSystem(value);
                                        SAFComponents.InfoModel.GlobalCoordinateSystem = zns0;
                                        break;
                                    case "LCSOFCROSSSECTION":
                                        var zns1 = SAFComponents.GetModLCSOfXrossSection(value);
                                        SAFComponents.InfoModel.LCSOfXrossSection = zns1;
                                        break;
                                    case "SYSTEMOFUNITS":
                                        var zns2 = SAFComponents.GetModSystemOfUnits(value);
                                        SAFComponents.InfoModel.SystemOfUnits = zns2;
                                        break;
                                    case "NATIONALCODE":
                                        var zns3 = SAFComponents.GetModNationalCode(value);
                                        SAFComponents.InfoModel.NationalCode = zns3;
                                        break;
                                    // Besides storing the raw text, the ignored-object list is
                                    // split with `GetArrayStr` into `ListIgnorObj`, which
                                    // `ReadSheet` checks for every load, support and connection
                                    // sheet dispatched after this one.
                                    case "IGNOREDOBJECTS":
                                        SAFComponents.InfoModel.IgnoredObjects = value;
                                        ListIgnorObj = ServiceFun.GetArrayStr(value);
                                        break;
                                    case "IGNOREDGROUPS":
                                        SAFComponents.InfoModel.IgnoredGroups = value;
                                        break;
                                    case "ID":
                                        SAFComponents.InfoModel.Id = value;
                                        break;
                                }
                            }
                        }
                    }
                    TM.curStringFile++;
                    if (!PutDisplayStatusProgressImport(pSapApp))
                    {
                        break;
                    }
                }
            }
        }
        /// <summary>
        /// Reads the storey table, where row 0 holds the column keys and each later row becomes one
        /// storey record.
        /// </summary>
        private static void ReadSheetStorey(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            // A sheet with only a header row, or with no cells at all, yields no storeys.
            if (rowCount <= 1) return;
            for (int ncurStr = 1; ncurStr < rowCount; ncurStr++)
            {
                // A fresh, initialized record per row means columns missing from a row keep `Init`
                // defaults instead of values from the previous row.
                SAFComponents.StructuralStorey str = new SAFComponents.StructuralStorey();
                str.Init();
                for (int ncurCol = 0; ncurCol < colCount; ncurCol++)
                {
                    // The key is read again from the header cell in row 0 for every data row, so
                    // columns can appear in any order and columns with unknown keys are ignored.
                    NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, 0);
                    if (table.HasCell(addr))
                    {
                        var zz = table.GetCell(addr);
                        if (zz == null) continue;
                        string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                        // The value comes from the same column in the current row; an absent cell
                        // leaves that field at its default.
                        NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr1))
                        {
                            string value = string.Empty;
                            var xx = table.GetCell(addr1);
                            if (xx == null)
                                continue;
                            value = (string)((object)xx.Value).ToString();
                            switch (key)
                            {
                                case "NAME":
                                    str.NameStorey = value;
                                    break;
                                case "HEIGHTLEVEL":
                                    // Height text is converted by `ServiceFun.ConvertToDouble`; a
                                    // numeric cell reaches it as its `ToString` text.
                                    str.HeightLevel = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "ID":
                                    str.Id = value;
                                    break;
                            }
                        }
                    }
                }
                //добавляем этаж в список
                SAFComponents.ListStructuralStorey.Add(str);
                //увеличиваем текущий счётчик обрабатываемых строк
                TM.curStringFile++;
                //увеличиваем счётчик элементов при наполнения таблиц параметров
                TM.cntElem++;
                // On cancel the loop stops, but storeys already added stay in the list and the
                // counters keep the rows processed so far.
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
        /// <summary>
        /// Reads the material table one record per row after the header, in the same way as the
        /// storey reader. Each row is added to `ListStructuralMaterial` even if none of its columns
        /// matched.
        /// </summary>
        private static void ReadSheetMaterial(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            if (rowCount <= 1) return;
            for (int ncurStr = 1; ncurStr < rowCount; ncurStr++)
            {
                SAFComponents.StructuralMaterial str = new SAFComponents.StructuralMaterial();
                str.Init();
                for (int ncurCol = 0; ncurCol < colCount; ncurCol++)
                {
                    NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, 0);
                    if (table.HasCell(addr))
                    {
                        var zz = table.GetCell(addr);
                        if (zz == null) continue;
                        string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                        NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr1))
                        {
                            string value = string.Empty;
                            var xx = table.GetCell(addr1);
                            if (xx == null)
                                continue;
                            value = (string)((object)xx.Value).ToString();
                            switch (key)
                            {
                                case "NAME":
                                    str.NameMaterial = value;
                                    break;
                                case "TYPE":
                                    // The material type text is mapped to the enumerated SAF
                                    // material type by `SAFComponents.GetSafTypeMaterial`; subtype
                                    // and quality stay as text.
                                    var x1 = SAFComponents.GetSafTypeMaterial(value);
                                    str.Type = x1;
                                    break;
                                case "SUBTYPE":
                                    str.Subtype = value;
                                    break;
                                case "QUALITY":
                                    str.Quality = value;
                                    break;
                                case "UNITMASS":
                                    // Mass, moduli, Poisson coefficient and thermal expansion are
                                    // each parsed separately; a row can set any subset of them.
                                    str.UnitMass = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "EMODULUS":
                                    str.EModulus = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "GMODULUS":
                                    str.GModulus = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "POISSONCOEFFICIENT":
                                    str.PoissonCoeff = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "THERMALEXPANSION":
                                    str.ThermalExpansion = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "DESIGNPROPERTIES":
                                    str.DesignProperties = value;
                                    break;
                                case "ID":
                                    str.Id = value;
                                    break;
                            }
                        }
                    }
                }
                //увеличиваем текущий счётчик обрабатываемых строк
                SAFComponents.ListStructuralMaterial.Add(str);
                // Each material row raises both the file-row counter and the element counter.
                TM.curStringFile++;
                TM.cntElem++;
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
        /// <summary>
        /// Reads cross-section rows after the header row. Each section keeps its material as a name
        /// string, so linking it to a record in `ListStructuralMaterial` is left to later code.
        /// </summary>
        private static void ReadSheetCrossSection(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            if (rowCount <= 1) return;
            for (int ncurStr = 1; ncurStr < rowCount; ncurStr++)
            {
                SAFComponents.StructuralCrossSection str = new SAFComponents.StructuralCrossSection();
                str.Init();
                for (int ncurCol = 0; ncurCol < colCount; ncurCol++)
                {
                    NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, 0);
                    if (table.HasCell(addr))
                    {
                        var zz = table.GetCell(addr);
                        if (zz == null) continue;
                        string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                        NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr1))
                        {
                            string value = string.Empty;
                            var xx = table.GetCell(addr1);
                            if (xx == null)
                                continue;
                            value = (string)((object)xx.Value).ToString();
                            switch (key)
                            {
                                case "NAME":
                                    str.NameSection = value;
                                    break;
                                case "MATERIAL":
                                    str.NameMaterial = value;
                                    break;
                                case "CROSSSECTIONTYPE":
                                    // Section type, form code and profile-description ID are each
                                    // converted by their own `SAFComponents` mapping functions.
                                    var x1 = SAFComponents.GetTypeCrossSection(value);
                                    str.CrossSectionType = x1;
                                    break;
                                case "SHAPE":
                                    str.Shape = value;
                                    break;
                                case "PARAMETERS":
                                    // The parameter list is split into doubles by
                                    // `ServiceFun.GetDoubleArray(value, true, null)`; the meaning
                                    // of its flag and null argument is defined by that helper.
                                    str.Parameters = ServiceFun.GetDoubleArray(value, true, null);
                                    break;
                                case "PROFILE":
                                    str.Profile = value;
                                    break;
                                case "FORMCODE":
                                    var x2 = SAFComponents.GetSCrossSectionFormCode(value);
                                    str.FormCode = x2;
                                    break;
                                case "DESCRIPTIONIDOFTHEPROFILE":
                                    var x3 = SAFComponents.GetSIDDescriptionProfile(value);
                                    str.IDDescriptionProfile = x3;
                                    break;
                                case "A":
                                    // Area, second moments (`Iy`, `Iz`), torsion and warping
                                    // constants and plastic moduli are parsed one by one; any of
                                    // them may be missing and keep their `Init` value.
                                    str.A = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "IY":
                                    str.Iy = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "IZ":
                                    str.Iz = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "IT":
                                    str.It = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "IW":
                                    str.Iw = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "WPLY":
                                    str.Wply = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "WPLZ":
                                    str.Wplz = ServiceFun.ConvertToDouble(value);
                                    break;
                                    case "ID":
                                    str.Id = value;
                                    break;
                            }
                        }
                    }
                }
                SAFComponents.ListStructuralCrossSection.Add(str);
                //увеличиваем текущий счётчик обрабатываемых строк
                TM.curStringFile++;
                //увеличиваем счётчик элементов при наполнения таблиц параметров
                TM.cntElem++;
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }

        // узлы расчётной модели
        private static void ReadSheetPointConnection(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            if (rowCount <= 1) return;
            for (int ncurStr = 1; ncurStr < rowCount; ncurStr++)
            {
                SAFComponents.StructuralPointConnection str = new SAFComponents.StructuralPointConnection();
                str.Init();
                for (int ncurCol = 0; ncurCol < colCount; ncurCol++)
                {
                    NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, 0);
                    if (table.HasCell(addr))
                    {
                        var zz = table.GetCell(addr);
                        if (zz == null) continue;
                        string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                        NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr1))
                        {
                            string value = string.Empty;
                            var xx = table.GetCell(addr1);
                            if (xx == null)
                                continue;
                            value = (string)((object)xx.Value).ToString();
                            switch (key)
                            {
                                case "NAME":
                                    str.Name = value;
                                    break;
                                case "COORDINATEX":
                                    // A row without some coordinate column keeps the `Init` value
                                    // for that axis, not 0 from the text.
                                    str.Coordinate[0] = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "COORDINATEY":
                                    str.Coordinate[1] = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "COORDINATEZ":
                                    str.Coordinate[2] = ServiceFun.ConvertToDouble(value);
                                    break;
                                case "ID":
                                    str.Id = value;
                                    break;
                            }
                        }
                    }
                }
                // Unlike storeys, materials and sections, node rows raise only the file-row
                // counter and not `TM.cntElem`.
                SAFComponents.ListStructuralPointConnection.Add(str);
                //увеличиваем текущий счётчик обрабатываемых строк
                TM.curStringFile++;
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }

        // отрезки КЭ ломаной линии
        private static void ReadSheetCurveEdge(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            if (table == null) return;
            int colCount = GetColCount(table);
            int rowCount = GetRowCount(table);
            if (rowCount <= 1) return;
            for (int ncurStr = 1; ncurStr < rowCount; ncurStr++)
            {
                SAFComponents.StructuralCurveEdge str = new SAFComponents.StructuralCurveEdge();
                str.Init();
                for (int ncurCol = 0; ncurCol < colCount; ncurCol++)
                {
                    NanoXLSX.Address addr = new NanoXLSX.Address(ncurCol, 0);
                    if (table.HasCell(addr))
                    {
                        var zz = table.GetCell(addr);
                        if (zz == null) continue;
                        string key = (string)ServiceFun.GetNewNameStr(((object)zz.Value).ToString());
                        NanoXLSX.Address addr1 = new NanoXLSX.Address(ncurCol, ncurStr);
                        if (table.HasCell(addr1))
                        {
                            string value = string.Empty;
                            var xx = table.GetCell(addr1);
                            if (xx == null)
                                continue;
                            value = (string)((object)xx.Value).ToString();
                            switch (key)
                            {
                                case "NAME":
                                    str.Name = value;
                                    break;
                                case "2DMEMBER":
                                    str.Name2DMember = value;
                                    break;
                                case "NODES":
                                    // The node list cell is split into an array of names by
                                    // `ServiceFun.GetArrayStr`.
                                    str.Nodes = ServiceFun.GetArrayStr(value);
                                    break;
                                case "SEGMENTS":
                                    // `GetArraySegment` returns the segments and fills `listCnt`
                                    // with the point counts per segment. The counts replace
                                    // `CntPointsForSegment` only when there is at least one entry,
                                    // so an empty result keeps the `Init` value.
                                    List<int> listCnt = new List<int>();
                                    str.Segments = SAFComponents.GetArraySegment(value, listCnt);
                                    if (listCnt.Count() > 0)
                                    {
                                        str.CntPointsForSegment = listCnt;
                                    }
                                    break;
                                case "PARENTID":
                                    str.ParentID = value;
                                    break;
                                case "ID":
                                    str.Id = value;
                                    break;
                            }
                        }
                    }
                }
                // Edge rows, like node rows, raise only the file-row counter, and a cancel at this
                // point keeps the edges read so far.
                SAFComponents.ListStructuralCurveEdge.Add(str);
                //увеличиваем текущий счётчик обрабатываемых строк
                TM.curStringFile++;
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
        #endregion
    }
}
