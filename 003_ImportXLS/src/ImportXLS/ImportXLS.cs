/*
 * Reads spreadsheet sheets that describe three kinds of rigid connection, builds the model in the
 * host document, clears shared import state, and maps section shape names to standard sections.
 * Each ReadSheet method treats row 0 as a header of column names and turns every later row into
 * one item. It appends that item to a static list on SAFComponents and advances the shared row
 * counter TM.curStringFile. The readers only append, so items from an earlier run stay in the
 * lists until ClearData empties them and zeroes the TM counters. MakeModelsSAF then runs material,
 * section, storey and model-creation steps in a fixed order inside one undo group.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using LiraCADlib;
using NanoXLSX;
using Microsoft.Win32;

namespace ImportXLS
{
    public partial class Import
    {
#region Define
        /// <summary>
        /// Converts one sheet into StructuralRelConnectsRigidCross items. For each data row j, it
        /// walks every column i, reads the header name in row 0 and the value in row j, and lets
        /// the header pick the field to set. A sheet with 4 rows (header plus 3) yields 3 items,
        /// one per data row, whatever the cells hold.
        /// </summary>
        private static void ReadSheetRelConnectsRigidCross(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            // A null sheet adds nothing and leaves the progress counter unchanged.
            if (table == null) return;
            // Both counts are used as exclusive upper bounds, so column indexes run 0..dXmax-1 and
            // row indexes run 0..dYmax-1.
            int dXmax = GetColCount(table);
            int dYmax = GetRowCount(table);
            // With one row or none there is at most a header and no data, so nothing is read.
            if (dYmax <= 1) return;
            // Row 0 holds the column names, so data rows start at 1.
            for (int j = 1; j < dYmax; j++)
            {
                var item = new SAFComponents.StructuralRelConnectsRigidCross();
                // Init runs before any column is applied. A field whose column is absent, whose
                // header or data cell is missing, or whose header matches no case keeps the state
                // Init left.
                item.Init();
                for (int i = 0; i < dXmax; i++)
                {
                    // Address takes the column first and the row second, so this is the header
                    // cell of column i.
                    Address address_i = new Address(i, 0);
                    // Columns without a header cell are skipped entirely, even if the data row has
                    // a value there.
                    if (table.HasCell(address_i))
                    {
                        Cell cell_i = table.GetCell(address_i);
                        if (cell_i != null)
                        {
                            // The header text is passed through ServiceFun.GetNewNameStr before
                            // matching. The switch compares the result exactly against the
                            // upper-case labels below, so a header that normalizes to anything
                            // else is ignored silently.
                            string val_i = ServiceFun.GetNewNameStr(cell_i.Value.ToString());
                            // This is the data cell in the same column i, on the current row j.
                            Address address_j = new Address(i, j);
                            if (table.HasCell(address_j))
                            {
                                Cell cell_j = table.GetCell(address_j);
                                if (cell_j != null)
                                {
                                    // Only the header is normalized; the raw cell text goes
                                    // straight to the converters, which turn it into lists,
                                    // enum-like support types or doubles.
                                    string val_j = cell_j.Value.ToString();
                                    switch (val_i)
                                    {
                                        case "NAME":
                                            item.Name = val_j;
                                            break;
                                        case "1DMEMBERS":
                                            // This column holds a list of names, so it is parsed
                                            // into an array with ServiceFun.GetArrayStr rather
                                            // than stored as one string.
                                            item.Name1DMembers = ServiceFun.GetArrayStr(val_j);
                                            break;
                                        case "TYPE":
                                            // GetSHingesType maps the cell text to the hinge type
                                            // value stored on the item.
                                            item.Type = SAFComponents.GetSHingesType(val_j);
                                            break;
                                        case "U1":
                                            // Each of the six degree-of-freedom columns below goes
                                            // through GetSTypePointSupport. The matching stiffness
                                            // and resistance columns are plain numbers parsed with
                                            // ServiceFun.ConvertToDouble.
                                            item.u1 = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "U2":
                                            item.u2 = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "U":
                                            item.u = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FI1":
                                            item.fi1 = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FI2":
                                            item.fi2 = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FI":
                                            item.fi = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "STIFFNESSU1":
                                            item.StiffnessU1 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEU1":
                                            item.ResitanceU1 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSU2":
                                            item.StiffnessU2 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEU2":
                                            item.ResitanceU2 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSU":
                                            item.StiffnessU = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEU":
                                            item.ResitanceU = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFI1":
                                            item.StiffnessFi1 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESISTANCEFI1":
                                            item.ResistanceFi1 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFI2":
                                            item.StiffnessFi2 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESISTANCEFI2":
                                            item.ResistanceFi2 = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFI":
                                            item.StiffnessFi = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESISTANCEFI":
                                            item.ResistanceFi = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "PARENTID":
                                            item.ParentID = val_j;
                                            break;
                                        case "ID":
                                            item.Id = val_j;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The item is added after all columns are applied, even when only some fields were
                // filled.
                SAFComponents.ListRelConnectsRigidCross.Add(item);
                // This counter is shared by all sheet readers, so it counts rows across the whole
                // import, not per sheet.
                TM.curStringFile++;
                // When the progress call returns false, reading stops. The item for the current
                // row has already been added, and the rows read so far stay in the list.
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
        /// <summary>
        /// Fills ListRelConnectsRigidLink with the same header-row and data-row walk as
        /// ReadSheetRelConnectsRigidCross. Here NODES becomes a string array, HINGEPOSITION goes
        /// through GetSTypePosition, and the six UX..FIZ columns go through GetSTypePointSupport
        /// with their stiffness and resistance as doubles.
        /// </summary>
        private static void ReadSheetRelConnectsRigidLink(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            // Returns early on a null sheet or one with no data rows (checked below), adding
            // nothing.
            if (table == null) return;
            int dXmax = GetColCount(table);
            int dYmax = GetRowCount(table);
            if (dYmax <= 1) return;
            for (int j = 1; j < dYmax; j++)
            {
                var item = new SAFComponents.StructuralRelConnectsRigidLink();
                // Fields without a matching column keep the state Init left.
                item.Init();
                for (int i = 0; i < dXmax; i++)
                {
                    Address address_i = new Address(i, 0);
                    if (table.HasCell(address_i))
                    {
                        Cell cell_i = table.GetCell(address_i);
                        if (cell_i != null)
                        {
                            // Header names are normalized and then matched exactly, so an
                            // unmatched header leaves its column unused.
                            string val_i = ServiceFun.GetNewNameStr(cell_i.Value.ToString());
                            Address address_j = new Address(i, j);
                            if (table.HasCell(address_j))
                            {
                                Cell cell_j = table.GetCell(address_j);
                                if (cell_j != null)
                                {
                                    string val_j = cell_j.Value.ToString();
                                    switch (val_i)
                                    {
                                        case "NAME":
                                            item.Name = val_j;
                                            break;
                                        case "NODES":
                                            // The node list is parsed into an array of strings
                                            // with ServiceFun.GetArrayStr.
                                            item.Nodes = ServiceFun.GetArrayStr(val_j);
                                            break;
                                        case "HINGEPOSITION":
                                            // This column uses GetSTypePosition, unlike the
                                            // support columns below, which use
                                            // GetSTypePointSupport.
                                            item.HingePosition = SAFComponents.GetSTypePosition(val_j);
                                            break;
                                        case "UX":
                                            item.ux = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "UY":
                                            item.uy = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "UZ":
                                            item.uz = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIX":
                                            item.fix = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIY":
                                            item.fiy = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIZ":
                                            item.fiz = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "STIFFNESSX":
                                            item.StiffnessX = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEX":
                                            item.ResistanceX = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSY":
                                            item.StiffnessY = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEY":
                                            item.ResistanceY = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSZ":
                                            item.StiffnessZ = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEZ":
                                            item.ResistanceZ = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIX":
                                            item.StiffnessFix = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIX":
                                            item.ResistanceFix = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIY":
                                            item.StiffnessFiy = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIY":
                                            item.ResistanceFiy = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIZ":
                                            item.StiffnessFiz = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIZ":
                                            item.ResistanceFiz = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "ID":
                                            item.Id = val_j;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The row's item is appended even if only some of its columns matched.
                SAFComponents.ListRelConnectsRigidLink.Add(item);
                TM.curStringFile++;
                // A false result from the progress display stops the loop after this row's item is
                // already stored.
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
        /// <summary>
        /// Fills ListRelConnectsRigidMember with the same row-per-item walk as the other readers.
        /// It also accepts a single NODE string, lists of 2D and 1D member names, integer EDGES,
        /// and a string array for INTERNALEDGE.
        /// </summary>
        private static void ReadSheetRelConnectsRigidMember(NanoXLSX.Worksheet table, IApplication pSapApp)
        {
            // Nothing is read from a null sheet or from a sheet with only a header row (checked
            // below).
            if (table == null) return;
            int dXmax = GetColCount(table);
            int dYmax = GetRowCount(table);
            if (dYmax <= 1) return;
            for (int j = 1; j < dYmax; j++)
            {
                var item = new SAFComponents.StructuralRelConnectsRigidMember();
                // Fields left without a matching column keep the state Init left.
                item.Init();
                for (int i = 0; i < dXmax; i++)
                {
                    Address address_i = new Address(i, 0);
                    if (table.HasCell(address_i))
                    {
                        Cell cell_i = table.GetCell(address_i);
                        if (cell_i != null)
                        {
                            // The header is normalized before the exact switch match; unknown
                            // headers are skipped without error.
                            string val_i = ServiceFun.GetNewNameStr(cell_i.Value.ToString());
                            Address address_j = new Address(i, j);
                            if (table.HasCell(address_j))
                            {
                                Cell cell_j = table.GetCell(address_j);
                                if (cell_j != null)
                                {
                                    string val_j = cell_j.Value.ToString();
                                    switch (val_i)
                                    {
                                        case "NAME":
                                            item.Name = val_j;
                                            break;
                                        case "NODE":
                                            // NODE is kept as one raw string, while the list
                                            // columns below are split into arrays.
                                            item.Node = val_j;
                                            break;
                                        case "2DMEMBERS":
                                            item.Name2DMembers = ServiceFun.GetArrayStr(val_j);
                                            break;
                                        case "EDGES":
                                            // EDGES is the only column parsed as integers, through
                                            // ServiceFun.GetArrayInt; the other list columns stay
                                            // strings.
                                            item.Edges = ServiceFun.GetArrayInt(val_j);
                                            break;
                                        case "INTERNALEDGE":
                                            item.InternalEdge = ServiceFun.GetArrayStr(val_j);
                                            break;
                                        case "1DMEMBERS":
                                            item.Name1DMembers = ServiceFun.GetArrayStr(val_j);
                                            break;
                                        case "TYPE":
                                            item.Type = SAFComponents.GetSHingesType(val_j);
                                            break;
                                        case "UX":
                                            item.ux = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "UY":
                                            item.uy = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "UZ":
                                            item.uz = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIX":
                                            item.fix = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIY":
                                            item.fiy = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "FIZ":
                                            item.fiz = SAFComponents.GetSTypePointSupport(val_j);
                                            break;
                                        case "STIFFNESSX":
                                            item.StiffnessX = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEX":
                                            item.ResistanceX = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSY":
                                            item.StiffnessY = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEY":
                                            item.ResistanceY = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSZ":
                                            item.StiffnessZ = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEZ":
                                            item.ResistanceZ = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIX":
                                            item.StiffnessFix = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIX":
                                            item.ResistanceFix = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIY":
                                            item.StiffnessFiy = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIY":
                                            item.ResistanceFiy = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "STIFFNESSFIZ":
                                            item.StiffnessFiz = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "RESITANCEFIZ":
                                            item.ResistanceFiz = ServiceFun.ConvertToDouble(val_j);
                                            break;
                                        case "ID":
                                            item.Id = val_j;
                                            break;
                                    }
                                }
                            }
                        }
                    }
                }
                // The item goes into the shared list whether or not every column was present.
                SAFComponents.ListRelConnectsRigidMember.Add(item);
                TM.curStringFile++;
                // Stopping here leaves all rows read so far, including this one, in the list.
                if (!PutDisplayStatusProgressImport(pSapApp)) break;
            }
        }
#endregion
#region MakeModel
        /// <summary>
        /// Builds the model in the current host document. It opens one undo group, creates
        /// materials, sections and storeys, and then runs the MakeModels passes 1 through 5 in
        /// order. Pass 0 and the slab-level storeys come first only when both slab flags are set.
        /// </summary>
        private static void MakeModelsSAF(IApplication pSapApp)
        {
            // Without an application or a document it returns before an undo group is opened, so
            // there is nothing to close.
            if (pSapApp == null) return;
            var autoDoc = Sapfir.GetDocument();
            if (autoDoc == null) return;
            // From here on, every exit closes the group exactly once. The early returns close it
            // themselves, the catch closes it and sets autoDoc to null, and the final line closes
            // it only when autoDoc is still set.
            autoDoc.BeginGroupUndoParam(1, "Import SAF", 0);
            var autoProject = Sapfir.GetProject(Sapfir.m_IdPrj);
            if (autoProject == null)
            {
                autoDoc.EndGroupUndo();
                return;
            }
            IAutoFactory factory = autoDoc.GetFactory();
            if (factory == null)
            {
                autoDoc.EndGroupUndo();
                return;
            }
            try
            {
                // Materials, sections and storeys are created before any MakeModels pass runs.
                CreateMaterials(pSapApp, autoDoc);
                InitSections(pSapApp, autoDoc, factory);
                CreateStorey(pSapApp, autoProject);
                // Both flags must be true. Otherwise the storeys from CreateStorey stay as they
                // are and pass 0 is skipped.
                if (InfoImport.m_makeStoreyBySlab && InfoImport.m_importSlab) // (0) ПЕРВЫМ !!!!!! создаем модели по слоям для перекрытий если переопределяем этажи
                {
                    MakeModels(0, pSapApp, autoDoc, autoProject, factory);
                    CreateStoreyBySlabLevel(pSapApp, autoProject);
                }
                MakeModels(1, pSapApp, autoDoc, autoProject, factory);
                MakeModels(2, pSapApp, autoDoc, autoProject, factory);
                MakeModels(3, pSapApp, autoDoc, autoProject, factory);
                MakeModels(4, pSapApp, autoDoc, autoProject, factory);
                MakeModels(5, pSapApp, autoDoc, autoProject, factory);
                // The redraw runs only after all passes succeed; a throwing pass jumps to the
                // catch without drawing.
                autoDoc.DrawModel(143360);
            }
            catch
            {
                autoDoc.EndGroupUndo();
                pSapApp.PutDisplayString(2, StringTable.IDS_IMPORT_ERROR, 0);
                // Clearing the reference keeps the final line from closing the undo group a second
                // time.
                autoDoc = null;
            }
            if (autoDoc != null) autoDoc.EndGroupUndo();
        }
#endregion
#region ClearData
        /// <summary>
        /// Resets all shared import state. It empties every SAFComponents list, the project and
        /// model info, and the proxy element list, then zeroes the TM progress counters and slab
        /// area bounds.
        /// </summary>
        private static void ClearData()
        {
            // The ReadSheet methods only append to these lists, so without this step a second
            // import would add to the items of the first.
            SAFComponents.ListStructuralStorey.Clear();
            SAFComponents.ListStructuralMaterial.Clear();
            SAFComponents.ListMaterial.Clear();
            SAFComponents.ListStructuralCrossSection.Clear();
            SAFComponents.ListSection.Clear();
            SAFComponents.ListStructuralPointConnection.Clear();
            SAFComponents.ListStructuralCurveEdge.Clear();
            SAFComponents.ListStructuralCurveMember.Clear();
            SAFComponents.ListStructuralSurfaceMember.Clear();
            SAFComponents.ListSurfaceMember.Clear();
            SAFComponents.ListCurveMember.Clear();
            SAFComponents.ListSlabs.Clear();
            SAFComponents.ListStructuralSurfaceMemberOpening.Clear();
            SAFComponents.ListStructuralSurfaceMemberRegion.Clear();
            SAFComponents.ListCompositeShapeDef.Clear();
            SAFComponents.ListStructuralLoadGroup.Clear();
            SAFComponents.ListStructuralLoadCase.Clear();
            SAFComponents.ListLoadCase.Clear();
            SAFComponents.ListStructuralLoadCombination.Clear();
            SAFComponents.ListStructuralPointAction.Clear();
            SAFComponents.ListStructuralCurveAction.Clear();
            SAFComponents.ListStructuralSurfaceAction.Clear();
            SAFComponents.ListStructuralPointActionFree.Clear();
            SAFComponents.ListStructuralCurveActionFree.Clear();
            SAFComponents.ListStructuralSurfaceActionFree.Clear();
            SAFComponents.ListStructuralSurfaceActionDistribution.Clear();
            SAFComponents.ListStructuralSurfaceActionThermal.Clear();
            SAFComponents.ListStructuralCurveActionThermal.Clear();
            SAFComponents.ListStructuralPointMoment.Clear();
            SAFComponents.ListStructuralCurveMoment.Clear();
            SAFComponents.ListStructuralPointSupport.Clear();
            SAFComponents.ListStructuralSurfaceConnection.Clear();
            SAFComponents.ListStructuralCurveConnection.Clear();
            SAFComponents.ListStructuralEdgeConnection.Clear();
            SAFComponents.ListRelConnectsStructuralMember.Clear();
            SAFComponents.ListRelConnectsSurfaceEdge.Clear();
            SAFComponents.ListRelConnectsRigidCross.Clear();
            SAFComponents.ListRelConnectsRigidLink.Clear();
            SAFComponents.ListRelConnectsRigidMember.Clear();
            SAFComponents.InfoProject.Clear();
            SAFComponents.InfoModel.Clear();

            SAFComponents.ListProxyElement.Clear();

            // The TM progress counters restart from zero, including curStringFile, which the sheet
            // readers increment once per row.
            TM.cntStringFile = 0;
            TM.curStringFile = 0;
            TM.cntElem = 0;
            TM.curElem = 0;
            TM.cntCreateModel = 0;
            // Both slab area bounds return to 0.0.
            TM.minSlabSquare = 0.0;
            TM.maxSlabSquare = 0.0;
        }
#endregion
#region DefineSection
        /// <summary>
        /// Sets pSec to a standard section chosen by shape name. It returns true when the name
        /// matched a case and SetStandartSection was called, and false otherwise. On a false result
        /// pSec is not touched.
        /// </summary>
        private static bool DefineSection(AutoMultiContour pSec, string val, List<double> param)
        {
            bool rez = false;
            // Null or empty names return false at once. The == operator on strings handles null,
            // so the order of the two checks does not matter.
            if (val == string.Empty || val == null) return rez;
            // Lower-casing makes the match case-insensitive, so "Rectangle" and "RECTANGLE" both
            // reach the "rectangle" case.
            val = val.ToLower();
            object[] parVar = null;
            object[] parVal = null;
            // Whole names are matched, so "i section with haunch" and "i section with haunch
            // asymmetric" are different cases. Any name not listed falls through and leaves rez
            // false.
            switch (val)
            {
                case "circle":
                    // Круг радиуса r (открытый с одним параметром)
                    parVar = new object[] { "057F1B3C-0A3E-4900-AA01-805E7F87AB40" /* CIRCLE  */ };
                    // Most shapes pass param straight through in its given order, with no check on
                    // the count, so the section receives as many values as the caller supplied.
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "rectangle":
                    // Прямоугольник высоты h и ширины b
                    parVar = new object[] { "7FF54307-9220-40a6-9A50-F9A5EFEA3E2B" /* RECTANGLE */ };
                    // The default pair is used when fewer than two parameters are given.
                    parVal = new object[] { 0.2, 0.2 };
                    // The first two parameters are swapped. For param [0.3, 0.5], parVal becomes
                    // {0.5, 0.3}; any extra values are ignored.
                    if (param.Count() >= 2) parVal = new object[] { param[1], param[0] };
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "double rectangle":
                    // Два прямоугольника уложенных рядом h, b1, b2
                    parVar = new object[] { "A39A7291-0E1E-4DA4-8843-6319014E03D5" /* D_RECTANGLE  */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "triple rectangle":
                    // Три прямоугольника уложенных рядом H, B, B1, B2
                    parVar = new object[] { "B5707C4E-3841-459D-B92E-15C8FDC1C0F0" /* T_RECTANGLE  */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "rectangle with plates":
                    // Прямоугольник с платиками
                    parVar = new object[] { "C5B2C205-FB6C-4617-B927-3057F563FBBE" /* RECT_WITH_PL  */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "double rectangle with plates":
                    // Два прямоугольника с платиками
                    parVar = new object[] { "9FACADE6-A5F2-4254-A460-C717E13C19CD" /* D_RECT_WITH_PL  */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "i section":
                    // Двутавр (высота, высота стенки, ширина полки низ, ширина полки верх, толщина стенки, толщина полки низ и толщина полки верх)
                    parVar = new object[] { "499BAFB6-9975-4b5f-82F5-EAF9B59E676D" /* I_SECTION */ };
                    // The six default values apply when fewer than six parameters are given.
                    parVal = new object[] { 0.1, 0.3, 0.4, 0.07, 0.3, 0.07 };
                    // The parameters are reordered rather than passed through. For param p0..p5,
                    // parVal is {p5, p0, p2, p3, p1, p4}, so [1, 2, 3, 4, 5, 6] becomes {6, 1, 3,
                    // 4, 2, 5}. Values past the sixth are dropped.
                    if (param.Count() >= 6) parVal = new object[] { param[5], param[0], param[2], param[3], param[1], param[4] };
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "i section with haunch":
                    // Двутавр с полкой и стенкой переменного сечения (h1, hw, b1, b2, tw, tf1 и tf2)
                    parVar = new object[] { "44002AB7-FDE5-415A-B8EB-CBA3E5356292" /* I_SECTION_WITH_HAUNCH */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "i section with haunch asymmetric":
                    // Асимметричный двутавр с полкой и стенкой переменного сечения (h1, h2, b11, b12, b21, b22, tw, tf11, tf12, tf21 и tf22)
                    parVar = new object[] { "D74880B3-C182-4FE3-8E1F-3E095F2131E0" /* ASI_DIFF_TAPER_FLANGE_I_SECTION */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "t section":
                    // Тавр (высота, высота стенки, ширина полки, толщина стенки, толщина полки)
                    parVar = new object[] { "81A83117-6CB5-44f1-919B-FCEE909CB770" /* T_SECTION */ };
                    // These defaults apply when fewer than four parameters are given.
                    parVal = new object[] { 0.15, 0.3, 0.4, 0.15 };
                    // The fourth parameter moves to the front and the first three follow. For [a,
                    // b, c, d], parVal is {d, a, b, c}.
                    if(param.Count() >= 4) parVal = new object[] { param[3], param[0], param[1], param[2] };
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "t section with haunch":
                    // Тавр с полкой и стенкой переменного сечения (h1, hw, b1, tw, tf)
                    parVar = new object[] { "5E5695EF-B34E-4B5D-AC90-A39C01929A0C" /* T_SECTION_WITH_HAUNCH */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "c section":
                    // Швеллер (высота, высота стенки, ширина полки, толщина стенки, толщина полки)
                    parVar = new object[] { "C7BE891F-E972-4F63-BF8C-964ABDBA3148" /* C_SECTION */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "l section":
                    // Сторона полки Углового двутавра равнобокого
                    parVar = new object[] { "295C7201-590E-4929-9DEE-446A711BB477" /* L_SECT_60 */ };
                    // With fewer than four parameters these four defaults are used.
                    parVal = new object[] { 0.4, 0.4, 0.15, 0.1 };
                    // Each pair is swapped. For [a, b, c, d], parVal is {b, a, d, c}.
                    if (param.Count() >= 4) parVal = new object[] { param[1], param[0], param[3], param[2] };
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "l section opposite":
                    // Симметричный угол (противоположные стороны)
                    parVar = new object[] { "36F52A0E-B948-4C23-9AB3-984BA9EFAE3D" /* L_SECTION_OPPOSITE */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "u section":
                    // Швеллер У-образный (ширина стенки, ширина левой полки, ширина правой полки, толщина полки)
                    parVar = new object[] { "35BA152B-398F-4bda-8A13-FDD92C009652" /* U_MOD_SECTION_24 */ };
                    // These four defaults apply when fewer than four parameters are given.
                    parVal = new object[] { 0.15, 0.4, 0.4, 0.07 };
                    // This uses the same rotation as the t section case: [a, b, c, d] becomes {d,
                    // a, b, c}, and any extra values are ignored.
                    if (param.Count() >= 4) parVal = new object[] { param[3], param[0], param[1], param[2] };
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "oval":
                    // Овал
                    parVar = new object[] { "E5E7A1D6-27E1-4706-836C-D56082087C2C" /* OVERALL_SECTION */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "pipe":
                    // Трубчатое сечение с параметрами диаметр и толщина стенки
                    parVar = new object[] { "30953F23-2265-4692-8652-36F42C4C5A69" /* PIPE_SECTION */ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "polygon":
                    // Многоугольник колонны (количество углов, радиус, толщина)
                    parVar = new object[] { "54C68FAC-AEAE-4CF0-8F00-850218BDE3C9"/*POLYGONAL_COLUMN*/ };
                    // The polygon parameters are passed on unchanged in the caller's order.
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "trapezoid":
                    // Трапецеидальная колонна (ширина, ширина внизу, высота, толщина)
                    parVar = new object[] { "98862009-CDBA-435C-92F2-5EA48B51FF41"/*TRAPEZOIDAL_COLONN*/ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "x section":
                    // Крестообразное сечение (ширина, высота, толщина)
                    parVar = new object[] { "F95CB8C2-2910-46C7-9461-5C4529911A89"/*X_SHAPED_COLUMN*/ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "z section":
                    // Z-образная колонна (ширина, высота, толщина)
                    parVar = new object[] { "B7EAB0AA-F113-4E0A-A0C8-1AC407AA3E40"/*Z_COLUMN*/ };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "box":
                    // SL_BOX
                    parVar = new object[] { "BAAC7949-FD02-455C-AD7B-F60C1A922549" };
                    // As with the other pass-through shapes, the box takes param as given, without
                    // reordering or defaults.
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
                case "double box":
                    // SL_DOUBLE_BOX
                    parVar = new object[] { "65E172FB-9D20-4441-943A-80A94D5B5F6E" };
                    parVal = param.Cast<object>().ToArray();
                    pSec.SetStandartSection(parVar, parVal);
                    rez = true;
                    break;
            }
            // rez is true only when one of the cases above ran.
            return rez;
        }
#endregion
    }
}
