/*
 * Edits the meshing options, FE generation options, analytical materials and export targets that a
 * Revit document carries for LIRA-SAPR and Sapfir. On open, saved defaults are read from an
 * extensible-storage entity on ProjectInformation. Any shared parameters found on selected
 * analytical elements then override them, and the result is pushed into the controls. Buttons do
 * not edit the document themselves: they pass their data to m_ExternalEventHandler and raise
 * m_ExternalEvent. The internal methods ApplyPropToSel, SetDefParsToActiveDoc_Transacted and
 * ExportAndClose do the document work and open their own transaction where needed. State is shared
 * through m, m_Ops and the selection flags, which UpdateSelFlags must refresh before data is
 * queued.
 */
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using RalriZo.Properties;

namespace RalriZo
{
    internal partial class ExportToLiraForm : Form
    {
        /// <summary>
        /// Parameter group used when a new instance binding is inserted; the ReInsert calls further
        /// down name the same enum value directly.
        /// </summary>
        static BuiltInParameterGroup GroupForgeTypeId_StructuralAnalysis = BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS;
        /// <summary>
        /// Fixed GUIDs of the shared parameters. EnsureLiraSharedParametersInElsAreCreated matches
        /// existing definitions by these values, and elements are read and written by them.
        /// Changing one leaves values already stored in projects under the old GUID unreachable.
        /// </summary>
        public static Guid m_s_GuidSpfMat1 = new Guid("D9B25E99-E378-493A-9CA8-9F3580ED1E4C");
        public static Guid m_s_GuidSpfMat2 = new Guid("097CF3A9-3E16-43F1-88CB-25708BC6D435");
        public static Guid m_s_GuidOptTriOpts = new Guid("4500E595-E090-49E1-A7B2-292A4E99DABA");
        public static Guid m_s_GuidDefBarLen = new Guid("78383847-B066-4D14-8217-E14291411968");
        public static Guid m_s_GuidEpsCoinc1 = new Guid("7F532297-2C5E-4437-B91D-42BEDE81D715");
        public static Guid m_s_GuidEpsCoinc2 = new Guid("FF8DD8EF-372E-498C-A1C3-86DC4E8BBDF2");
        public static Guid m_s_GuidArb1 = new Guid("327EE816-A9E1-409F-A768-DBD72F04115F");
        public static Guid m_s_GuidArb2 = new Guid("9BBE3098-D6D7-46D7-8115-FA957AFC01F5");
        public static Guid m_s_GuidArm1 = new Guid("F751567E-F0C8-44AF-9282-2674939F3333");
        public static Guid m_s_GuidArm2 = new Guid("8F34BEB6-41E7-433C-B44F-5B15F0F4B5F6");
        public static Guid m_s_GuidSupport = new Guid("FF890A11-D2EA-45F5-863A-F64A81768490");
        public static Guid m_s_GuidIscMethod1 = new Guid("2589A8E1-B98F-4363-BE91-E34B0972AC2C");
        public static Guid m_s_GuidIscMethod2 = new Guid("BA53DBAE-CCAF-4A67-ABC6-424249B5325B");
        public static Guid m_s_GuidIscEpsS1 = new Guid("4B16D8D1-BE10-47F3-997D-2E31635D7DE6");
        public static Guid m_s_GuidIscEpsS2 = new Guid("0931D6D5-6246-485F-876A-8D3499737005");
        public static Guid m_s_GuidIscBarElong = new Guid("838B5571-125E-49A8-AF88-1980606CF583");
        public static Guid m_s_GuidIscBarTR = new Guid("0B8DC803-EBB3-403B-B880-64397491C622");
        // schema
        private static Autodesk.Revit.DB.ExtensibleStorage.Schema m_s_LiraSaprEStorageSchema = null;
        /// <summary>
        /// Material names collected from Sapfir. The list is static, so it survives between form
        /// instances and is only requeried when empty.
        /// </summary>
        private static List<string> m_s_SapfirMats = new List<string>();

        /// <summary>
        /// Describes one shared parameter: the name and description used when its definition must
        /// be created, the fixed GUID, the type, and the definition found or created at run time.
        /// </summary>
        struct ParData
        {
            public string strName;
            public string strDescr;
            public Guid Guid;
            public ParameterType eType;
            public ExternalDefinition Def;
            /// <summary>
            /// Def starts null so the creation pass can tell which definitions the shared-parameter
            /// file still lacks.
            /// </summary>
            public ParData(string aName, string aDescr, Guid aGuid, ParameterType aType)
            {
                strName = aName;
                strDescr = aDescr;
                Guid = aGuid;
                eType = aType;
                Def = null;
            }
        }
        /// <summary>
        /// Mirrors checkBoxApplyByDef and is refreshed by GetDataFromCtrls. When true,
        /// SetDefParsToActiveDoc also stores the bar step and meshing options as project-wide
        /// defaults.
        /// </summary>
        private bool m_bDefault = true;
        /// <summary>
        /// Working mesh options: loaded from the project and selection, shown by SetDataToCtrls,
        /// and written back by GetDataFromCtrls.
        /// </summary>
        private TriOpts m = new TriOpts();
        /// <summary>
        /// FE generation options shown in propertyGrid1 and stored field by field by
        /// SetDefParsToActiveDoc.
        /// </summary>
        private SapfirFeaOptions m_Ops = new SapfirFeaOptions();

        /// <summary>
        /// Schema identity for the project-level entity. Once a schema with this GUID exists, its
        /// field list is fixed, so adding a field needs a new GUID.
        /// </summary>
        private static readonly Guid m_s_GuidSchema = new Guid("21F12FB3-5AE2-4371-9ED9-DBC90C132C32");
        /// <summary>
        /// Paths remembered while their export checkbox is cleared, so that re-checking it can
        /// restore them.
        /// </summary>
        public string m_strExportLiraKm = "";
        public string m_strExportIfc = "";
        public string m_strExportS2L = "";

        /// <summary>
        /// InitializeComponent must run first, because loading writes into controls.
        /// m_bHandleModified stays false while controls are filled, so the TextChanged and
        /// CheckedChanged handlers return early. It is then switched on and the preview is computed
        /// once. The material list is rebuilt only if Sapfir was already queried; otherwise the
        /// designer items stay until a refresh.
        /// </summary>
        public ExportToLiraForm(UIApplication App, ExportToLira ExpObj)
        {
            m_App = App;
            m_ExpObj = ExpObj;

            InitializeComponent();
            GetParsFromActiveDocOrSel();
            SetDataToCtrls();

            if (m_s_SapfirMats.Count > 0)
                UpdateMatList();

            // Restores the tab last used in any earlier instance of the form; this also fires
            // tab_SelectedIndexChanged, which stores the same value back.
            tab.SelectedIndex = m_s_iLastSelIndex;
            m_bHandleModified = true;
            Update_textBoxParVal(null, null);

            m_ExternalEventHandler = new ExportToLiraForm_ExternalEventHandler();
            m_ExternalEvent = ExternalEvent.Create(m_ExternalEventHandler);
        }
        
        /// <summary>
        /// Returns the cached schema, else looks it up by GUID, else builds and registers it. The
        /// field names here are the exact keys used by ReadSapfirOptions, GetParsFromActiveDocOrSel
        /// and SetDefParsToActiveDoc. A misspelt name makes GetField return null, and the entity
        /// access then fails.
        /// </summary>
        public static Schema GetOrCreateDefParsEStorageSchema()
        {
            if (m_s_LiraSaprEStorageSchema == null)
                m_s_LiraSaprEStorageSchema = Schema.Lookup(m_s_GuidSchema);
            if (m_s_LiraSaprEStorageSchema == null)
            {
                SchemaBuilder schemaBuilder = new SchemaBuilder(m_s_GuidSchema);
                schemaBuilder.SetReadAccessLevel(AccessLevel.Public);      // public read access is required
                schemaBuilder.SetWriteAccessLevel(AccessLevel.Public);     // public write access is required
                schemaBuilder.SetSchemaName("LiraSaprSchema");

                schemaBuilder.AddSimpleField("BarDivStep", typeof(string));
                schemaBuilder.AddSimpleField("TriOpts", typeof(string));
                // Length-typed double fields need a length display unit on every Get and Set; this
                // code always passes decimal feet, so the values are held in Revit internal units.
                schemaBuilder.AddSimpleField("EpsIsc", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("EpsAng", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("StepAppr", typeof(double)).SetUnitType(UnitType.UT_Length); // задается Revit-ом всегда в футах, а не в текущих единицах!
                schemaBuilder.AddSimpleField("EpsCoinc", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("EpsUnion", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("IscMethod", typeof(int));
                schemaBuilder.AddSimpleField("DLenthenBar", typeof(double)).SetUnitType(UnitType.UT_Length);

                schemaBuilder.AddSimpleField("ArbAng", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("ArbAxes", typeof(bool));
                schemaBuilder.AddSimpleField("ArbBars", typeof(bool));

                schemaBuilder.AddSimpleField("IscParlBars", typeof(int));
                schemaBuilder.AddSimpleField("IscBarR", typeof(double)).SetUnitType(UnitType.UT_Length);

                schemaBuilder.AddSimpleField("LoadDiscr", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("LoadR", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("LoadRm", typeof(double)).SetUnitType(UnitType.UT_Length);
                schemaBuilder.AddSimpleField("LoadL", typeof(double)).SetUnitType(UnitType.UT_Length);

                schemaBuilder.AddSimpleField("RcNorms", typeof(int));
                schemaBuilder.AddSimpleField("PassDefMats", typeof(bool));

                m_s_LiraSaprEStorageSchema = schemaBuilder.Finish();
            }
            return m_s_LiraSaprEStorageSchema;
        }

        /// <summary>
        /// UpdateSelFlags must run first, because GetDataFromCtrls uses m_bSelBars and m_bSelPlates
        /// to choose which fields to validate. Any error aborts before anything is queued. The two
        /// values pair by position with the two GUIDs. The boolean arguments line up with
        /// ApplyPropToSel's bCreatePropsInDoc and bCreateProp: save the project defaults and make
        /// sure the shared parameters exist.
        /// </summary>
        private void buttonApply_Click(object sender, EventArgs e)
        {
            UpdateSelFlags();

            string strErrMsg = GetDataFromCtrls(m);
            if (strErrMsg.Length > 0)
            {
                MessageBox.Show(strErrMsg);
                return;
            }
            m_ExternalEventHandler.SetApplyToSelData(this, true, true, new Object[] { m.fBarDivStep, m.GetTriOptsStr() }, new Guid[] { m_s_GuidDefBarLen, m_s_GuidOptTriOpts }, Properties.Resources.UNDO_ACT_TRI_OPT);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Clears the bar step and meshing options on the selected elements only. The 0 is cast to
        /// double so that ApplyPropToSel's type dispatch calls Par.Set(double); a bare 0 would box
        /// as int and reach Par.Set(int) instead.
        /// </summary>
        private void buttonReset_Click(object sender, EventArgs e)
        {
            UpdateSelFlags();
            if (!(m_bSelBars || m_bSelPlates))
                return; // если нет выделенных элементов, которые можно триангулировать, то выйти
            m_ExternalEventHandler.SetApplyToSelData(this, false, false, new Object[] { (double)0, "" }, new Guid[] { m_s_GuidDefBarLen, m_s_GuidOptTriOpts }, Properties.Resources.UNDO_ACT_TRI_OPT);
            m_ExternalEvent.Raise();
        }

        private void buttonClose_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Empty value and GUID arrays with the first flag set: only the project-level defaults,
        /// including the grid-edited m_Ops, are stored, and no element parameter is touched.
        /// </summary>
        private void buttonOK_Click(object sender, EventArgs e)
        {
            UpdateSelFlags();
            m_ExternalEventHandler.SetApplyToSelData(this, true, false, new Object[] { }, new Guid[] { }, Properties.Resources.UNDO_ACT_FE_GEN_PARAMS);
            m_ExternalEvent.Raise();
        }

        private void buttonClose3_Click(object sender, EventArgs e)
        {
            Close();
        }

        /// <summary>
        /// Opens the settings file KmRst.ini from the settings folder in Notepad for manual
        /// editing; the process is started and not awaited.
        /// </summary>
        private void buttonOptions_Click(object sender, EventArgs e)
        {
            string IniFileName = Utility.GetDir(LiraDirEnum.kSett) + @"\KmRst.ini";
            System.Diagnostics.Process.Start("notepad.exe", IniFileName);
        }

        private void buttonOptions2_Click(object sender, EventArgs e)
        {
            buttonOptions_Click(sender, e);
        }

        private void checkBoxOpenInVisor_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxOpenInVisor.Checked)
                checkBoxOpenInSapfir.Checked = false;
        }

        /// <summary>
        /// Keeps the two "open after export" options mutually exclusive: checking Sapfir clears
        /// Visor.
        /// </summary>
        private void checkBoxOpenInSapfir_CheckedChanged(object sender, EventArgs e)
        {
            if (checkBoxOpenInSapfir.Checked)
                checkBoxOpenInVisor.Checked = false;
        }

        /// <summary>
        /// Runs the export before Close. Close fires FormClosed, which disposes the external event
        /// and notifies m_ExpObj.
        /// </summary>
        public void ExportAndClose()
        {
            m_ExpObj.ExecuteExport();
            Close();
        }

        /// <summary>
        /// The export itself is deferred to the external event; only the dialog result is set here.
        /// </summary>
        private void buttonExport1_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            m_ExternalEventHandler.SetExport(this);
            m_ExternalEvent.Raise();
        }

        private void buttonExport2_Click(object sender, EventArgs e)
        {
            DialogResult = DialogResult.OK;
            m_ExternalEventHandler.SetExport(this);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Recomputes both flags from the current selection. Each element is used either as an
        /// analytical model itself or through ExportToLira.GetAnalyticalModel, and elements without
        /// one are ignored. Brace, beam and column analytical categories set m_bSelBars; foundation
        /// slab, floor and wall set m_bSelPlates. A mixed selection sets both.
        /// </summary>
        private void UpdateSelFlags()
        {
            m_bSelBars = m_bSelPlates = false;
            Document Doc =  m_App.ActiveUIDocument.Document;
            foreach (ElementId id in m_App.ActiveUIDocument.Selection.GetElementIds())
            {
                Element el = Doc.GetElement(id);
                AnalyticalModel Mod = el as AnalyticalModel;
                if (Mod == null)
                    Mod = ExportToLira.GetAnalyticalModel(el);
                if (Mod != null)
                {
                    BuiltInCategory ICatId = (BuiltInCategory)ExportToLira.Value(Mod.Category.Id);
                    if (ICatId == BuiltInCategory.OST_BraceAnalytical || ICatId == BuiltInCategory.OST_BeamAnalytical || ICatId == BuiltInCategory.OST_ColumnAnalytical)     // Analytical Beams
                        m_bSelBars = true;
                    if (ICatId == BuiltInCategory.OST_FoundationSlabAnalytical || ICatId == BuiltInCategory.OST_FloorAnalytical || ICatId == BuiltInCategory.OST_WallAnalytical)     // Analytical Walls or Slabs
                        m_bSelPlates = true;
                }
            }
        }

        /// <summary>
        /// Lengths are read in decimal feet to match how they are written; enums are stored as int
        /// and cast back. If any field is missing or a read throws, Ops is replaced by a new
        /// default object, so a partial read never survives. This is why Ops is passed by ref.
        /// </summary>
        public static void ReadSapfirOptions(Schema Schema, Entity Entity, ref SapfirFeaOptions Ops)
        {
            try
            {
                Ops.fEpsIsc         = Entity.Get<double>(Schema.GetField("EpsIsc"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fEpsAng         = Entity.Get<double>(Schema.GetField("EpsAng"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fStepAppr       = Entity.Get<double>(Schema.GetField("StepAppr"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fEpsCoinc       = Entity.Get<double>(Schema.GetField("EpsCoinc"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fEpsUnion       = Entity.Get<double>(Schema.GetField("EpsUnion"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.eIscMethod      = (DoIsc)Entity.Get<int>(Schema.GetField("IscMethod"), DisplayUnitType.DUT_UNDEFINED);
                Ops.fDLenthenBar    = Entity.Get<double>(Schema.GetField("DLenthenBar"), DisplayUnitType.DUT_DECIMAL_FEET);

                Ops.fArbAng         = Entity.Get<double>(Schema.GetField("ArbAng"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.bArbAxes        = Entity.Get<bool>(Schema.GetField("ArbAxes"), DisplayUnitType.DUT_UNDEFINED);
                Ops.bArbBars        = Entity.Get<bool>(Schema.GetField("ArbBars"), DisplayUnitType.DUT_UNDEFINED);

                Ops.eIscParlBars    = (IscParlBars)Entity.Get<int>(Schema.GetField("IscParlBars"), DisplayUnitType.DUT_UNDEFINED);
                Ops.fIscBarR        = Entity.Get<double>(Schema.GetField("IscBarR"), DisplayUnitType.DUT_DECIMAL_FEET);

                Ops.fLoadDiscr      = Entity.Get<double>(Schema.GetField("LoadDiscr"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fLoadR          = Entity.Get<double>(Schema.GetField("LoadR"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fLoadRm         = Entity.Get<double>(Schema.GetField("LoadRm"), DisplayUnitType.DUT_DECIMAL_FEET);
                Ops.fLoadL          = Entity.Get<double>(Schema.GetField("LoadL"), DisplayUnitType.DUT_DECIMAL_FEET);

                Ops.iRcNorms        = Entity.Get<int>(Schema.GetField("RcNorms"), DisplayUnitType.DUT_UNDEFINED);
                Ops.bPassDefMats    = Entity.Get<bool>(Schema.GetField("PassDefMats"), DisplayUnitType.DUT_UNDEFINED);  
            }
            catch (Exception) { Ops = new SapfirFeaOptions(); }
        }

        /// <summary>
        /// Works in two layers. First the project entity supplies the stored defaults and the FE
        /// options. Then, among the selected analytical models, the first one that has each
        /// parameter supplies it. For example, a beam holding a bar step and a floor holding mesh
        /// options give the step from the beam and the options from the floor. The loop stops once
        /// both are found.
        /// </summary>
        private void GetParsFromActiveDocOrSel()
        {
            Schema Schema = GetOrCreateDefParsEStorageSchema();
            Document Doc = m_App.ActiveUIDocument.Document;
            Entity Entity = Doc.ProjectInformation.GetEntity(Schema);
            if (Entity != null && Entity.IsValid())
            {
                string strBarDivStep    = Entity.Get<string>(Schema.GetField("BarDivStep"), DisplayUnitType.DUT_UNDEFINED);
                string strTriOpts       = Entity.Get<string>(Schema.GetField("TriOpts"), DisplayUnitType.DUT_UNDEFINED);
                ReadSapfirOptions(Schema, Entity, ref m_Ops);
                m.SetBarDivStepStr(strBarDivStep);
                m.SetTriOptsStr(strTriOpts);
            }
            //-- теперь доводим до ума данные, взятые из активного документа, попробуем взять их из выделенных балок и плит
            ICollection<ElementId> setIds = m_App.ActiveUIDocument.Selection.GetElementIds();
            string strBarDivStep2 = "", strTriOpts2 = "";
            // Also initialises the selection flags that GetDataFromCtrls relies on later.
            UpdateSelFlags();
            foreach (ElementId id in setIds)
            {
                Element el = Doc.GetElement(id);
                AnalyticalModel Mod = el as AnalyticalModel;
                if (Mod == null)
                    Mod = ExportToLira.GetAnalyticalModel(el);
                if (Mod != null)
                {
                    // AsString can return null. The null check then stops further lookups for this
                    // value, and IsNullOrEmpty below keeps it from overriding the default.
                    if (strBarDivStep2 != null && strBarDivStep2.Length == 0)
                    {
                        Parameter Par = Mod.get_Parameter(m_s_GuidDefBarLen);
                        if (Par != null)
                            strBarDivStep2 = Par.StorageType == StorageType.Double ? Utility.ToStringC_G(Par.AsDouble()) : Par.AsString();
                    }
                    if (strTriOpts2 != null && strTriOpts2.Length == 0)
                    {
                        Parameter Par = Mod.get_Parameter(m_s_GuidOptTriOpts);
                        if (Par != null)
                            strTriOpts2 = Par.AsString();
                    }
                    if (!string.IsNullOrEmpty(strBarDivStep2) && !string.IsNullOrEmpty(strTriOpts2))
                        break;
                }
            }
            if (!string.IsNullOrEmpty(strBarDivStep2))
                m.SetBarDivStepStr(strBarDivStep2);
            if (!string.IsNullOrEmpty(strTriOpts2))
                m.SetTriOptsStr(strTriOpts2);
        }
        /// <summary>
        /// Builds a fresh entity and replaces the stored one as a whole. When m_bDefault is false,
        /// BarDivStep and TriOpts are left unset, and the previously saved values are not carried
        /// over. Must run inside an open transaction: ApplyPropToSel and
        /// SetDefParsToActiveDoc_Transacted provide one.
        /// </summary>
        internal void SetDefParsToActiveDoc() // вызывать внутри транзакции!
        {
            Schema Schema  = GetOrCreateDefParsEStorageSchema();
            Entity Entity = new Entity(Schema);
            if (m_bDefault) // если установлен этот флаг, то применять КЭ ко всем балкам и плитам
            {
                Field fieldBarDivStep = Schema.GetField("BarDivStep");
                Entity.Set(fieldBarDivStep, m.GetBarDivStepStr(), DisplayUnitType.DUT_UNDEFINED);
                Field fieldTriOpts = Schema.GetField("TriOpts");
                Entity.Set(fieldTriOpts, m.GetTriOptsStr(), DisplayUnitType.DUT_UNDEFINED);
            }
            Field fieldEpsIsc = Schema.GetField("EpsIsc");
            Entity.Set(fieldEpsIsc, m_Ops.fEpsIsc, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldEpsAng = Schema.GetField("EpsAng");
            Entity.Set(fieldEpsAng, m_Ops.fEpsAng, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldStepAppr = Schema.GetField("StepAppr");
            Entity.Set(fieldStepAppr, m_Ops.fStepAppr, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldEpsCoinc = Schema.GetField("EpsCoinc");
            Entity.Set(fieldEpsCoinc, m_Ops.fEpsCoinc, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldEpsUnion = Schema.GetField("EpsUnion");
            Entity.Set(fieldEpsUnion, m_Ops.fEpsUnion, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldIscMethod = Schema.GetField("IscMethod");
            Entity.Set(fieldIscMethod, (int)m_Ops.eIscMethod, DisplayUnitType.DUT_UNDEFINED);
            Field fieldDLenthenBar = Schema.GetField("DLenthenBar");
            Entity.Set(fieldDLenthenBar, m_Ops.fDLenthenBar, DisplayUnitType.DUT_DECIMAL_FEET);

            Field fieldArbAng = Schema.GetField("ArbAng");
            Entity.Set(fieldArbAng, m_Ops.fArbAng, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldArbAxes = Schema.GetField("ArbAxes");
            Entity.Set(fieldArbAxes, m_Ops.bArbAxes, DisplayUnitType.DUT_UNDEFINED);
            Field fieldArbBars = Schema.GetField("ArbBars");
            Entity.Set(fieldArbBars, m_Ops.bArbBars, DisplayUnitType.DUT_UNDEFINED);

            Field fieldIscParlBars = Schema.GetField("IscParlBars");
            Entity.Set(fieldIscParlBars, (int)m_Ops.eIscParlBars, DisplayUnitType.DUT_UNDEFINED);
            Field fieldIscBarR = Schema.GetField("IscBarR");
            Entity.Set(fieldIscBarR, m_Ops.fIscBarR, DisplayUnitType.DUT_DECIMAL_FEET);

            Field fieldLoadDiscr = Schema.GetField("LoadDiscr");
            Entity.Set(fieldLoadDiscr, m_Ops.fLoadDiscr, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldLoadR = Schema.GetField("LoadR");
            Entity.Set(fieldLoadR, m_Ops.fLoadR, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldLoadRm = Schema.GetField("LoadRm");
            Entity.Set(fieldLoadRm, m_Ops.fLoadRm, DisplayUnitType.DUT_DECIMAL_FEET);
            Field fieldLoadL = Schema.GetField("LoadL");
            Entity.Set(fieldLoadL, m_Ops.fLoadL, DisplayUnitType.DUT_DECIMAL_FEET);

            Field fieldRcNorms = Schema.GetField("RcNorms");
            Entity.Set(fieldRcNorms, m_Ops.iRcNorms, DisplayUnitType.DUT_UNDEFINED);
            Field fieldPassDefMats = Schema.GetField("PassDefMats");
            Entity.Set(fieldPassDefMats, m_Ops.bPassDefMats, DisplayUnitType.DUT_UNDEFINED);


            m_App.ActiveUIDocument.Document.ProjectInformation.SetEntity(Entity);
        }
        /// <summary>
        /// One shared-parameter file per interface language, named after the LANG_SUFFIX resource,
        /// in the settings folder.
        /// </summary>
        private static string CalcSharedParsFilePathName()
        {
            return Utility.GetDir(LiraDirEnum.kSett) + @"\SsmRP_" /*не обязательно строковый ресурс*/ + Resources.LANG_SUFFIX + ".ini";
        }
        /// <summary>
        /// Creates the file if it is missing and points the application-wide shared-parameter file
        /// setting at it. It then opens the file and gets or creates the LIRA-SAPR group. Each
        /// definition whose GUID matches a ParsData entry is reused; the rest are created with
        /// those exact GUIDs. Every parameter is then bound per instance to either the bar or the
        /// plate analytical categories. Binding changes the document, so a transaction must be
        /// open.
        /// </summary>
        private void EnsureLiraSharedParametersInElsAreCreated()
        {
            if (m_App == null || m_App.ActiveUIDocument == null)
                return;
            string FN = CalcSharedParsFilePathName();
            if (!System.IO.File.Exists(FN))
                System.IO.File.Create(FN).Close();
            if (m_App.Application.SharedParametersFilename != FN)
                m_App.Application.SharedParametersFilename = FN;
            DefinitionFile File = m_App.Application.OpenSharedParameterFile();
            BindingMap BM = m_App.ActiveUIDocument.Document.ParameterBindings;
            DefinitionGroup Group = File.Groups.get_Item("LIRA-SAPR"/*не локализуется*/);
            if (Group == null)
                Group = File.Groups.Create("LIRA-SAPR"/*не локализуется*/);
            ParameterType kText = ParameterType.Text;
            ParameterType kIntNo = ParameterType.Integer;
            ParameterType kNumber = ParameterType.Number;
            ParameterType kYesNo = ParameterType.YesNo;
            // Order matters: cBars and cPlats below refer to entries by position, so inserting or
            // reordering entries here shifts those indices.
            ParData[] ParsData = new ParData[]
            {
                new ParData(Resources.PARS_SPF_MAT1,        Resources.PARS_SPF_MAT_DESCR,        m_s_GuidSpfMat1,        kText),
                new ParData(Resources.PARS_SPF_MAT2,        Resources.PARS_SPF_MAT_DESCR,        m_s_GuidSpfMat2,        kText),
                new ParData(Resources.PARS_PLATE_TRI_OPTS,  Resources.PARS_PLATE_TRI_OPTS_DESCR, m_s_GuidOptTriOpts,    kText),
                new ParData(Resources.PARS_BAR_DIV_STEP,    Resources.PARS_BAR_DIV_STEP_DESCR,   m_s_GuidDefBarLen,     kNumber),
                new ParData(Resources.SETT_NAME_EPS_COINC1, Resources.SETT_DESCR_EPS_COINC2,   m_s_GuidEpsCoinc1,     kNumber),
                new ParData(Resources.SETT_NAME_EPS_COINC2, Resources.SETT_DESCR_EPS_COINC2,   m_s_GuidEpsCoinc2,     kNumber),
                new ParData(Resources.SETT_NAME_ARB1,       Resources.SETT_DESCR_ARB,           m_s_GuidArb1,           kYesNo),
                new ParData(Resources.SETT_NAME_ARB2,       Resources.SETT_DESCR_ARB,           m_s_GuidArb2,           kYesNo),
                new ParData(Resources.SETT_NAME_ARM1,       Resources.SETT_DESCR_ARM,           m_s_GuidArm1,           kText),
                new ParData(Resources.SETT_NAME_ARM2,       Resources.SETT_DESCR_ARM,           m_s_GuidArm2,           kText),
                new ParData(Resources.SETT_NAME_SUPPORT,    Resources.SETT_DESCR_SUPPORT,       m_s_GuidSupport,        kText),
                new ParData(Resources.SETT_NAME_ISC_METHOD, Resources.SETT_DESCR_ISC_METHOD,    m_s_GuidIscMethod1,     kIntNo),
                new ParData(Resources.SETT_NAME_ISC_METHOD2, Resources.SETT_DESCR_ISC_METHOD,    m_s_GuidIscMethod2,    kIntNo),
                new ParData(Resources.SETT_NAME_EPS_ISC,   Resources.SETT_DESCR_EPS_ISC,    m_s_GuidIscEpsS1,          kNumber),
                new ParData(Resources.SETT_NAME_EPS_ISC2,   Resources.SETT_DESCR_EPS_ISC,    m_s_GuidIscEpsS2,         kNumber),
                new ParData(Resources.SETT_NAME_ISC_BARLTN, Resources.SETT_DESCR_ISC_BARLTN,    m_s_GuidIscBarElong,    kNumber),
                new ParData(Resources.SETT_NAME_ISC_BAR_TR,   Resources.SETT_DESCR_ISC_BAR_TR,    m_s_GuidIscBarTR,     kNumber),
            };
            // Together the two index lists cover positions 0 to 16 exactly once. Each parameter
            // goes to one family, e.g. index 0 (material 1) to bars and index 1 (material 2) to
            // plates.
            int[] cBars = new int[] { 0, 11, 13, 15, 16, 6, 3, 4, 8 };
            int[] cPlats = new int[] { 1, 12, 14, 7, 2, 5, 9, 10 };
            // The group may also hold unrelated definitions; only those with a matching GUID are
            // attached.
            foreach(ExternalDefinition ED in Group.Definitions)
            {
                if (ED != null)
                {
                    for (int i = 0; i < ParsData.Length; i++)
                    {
                        Guid Guid = ED.GUID;
                        if (Guid.CompareTo(ParsData[i].Guid) == 0)
                        {
                            ParsData[i].Def = ED;
                            break;
                        }
                    }
                }
            }
            for(int i = 0; i < ParsData.Length; i++)
            {
                ParData P = ParsData[i];
                if (P.Def == null)
                {
                    ExternalDefinitionCreationOptions Opt = new ExternalDefinitionCreationOptions(P.strName, P.eType);
                    Opt.GUID = P.Guid;
                    Opt.Description = P.strDescr;
                    // ParData is a struct, so the edited copy must be written back into the array
                    // or the new definition would be lost.
                    P.Def = Group.Definitions.Create(Opt) as ExternalDefinition;
                    ParsData[i] = P;
                }
            }
            Category CatOSTBraces = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_BraceAnalytical);
            Category CatOSTColumns = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_ColumnAnalytical);
            Category CatOSTBeams = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_BeamAnalytical);
            foreach (int I in cBars)
            {
                // A null binding means the definition is not bound yet and gets a new binding. An
                // existing binding that lacks any of the three categories is extended and
                // reinserted, so categories bound to it before are kept.
                InstanceBinding IB = BM.get_Item(ParsData[I].Def) as InstanceBinding;
                if (IB == null)
                {
                    CategorySet CS = m_App.Application.Create.NewCategorySet();
                    CS.Insert(CatOSTBraces);
                    CS.Insert(CatOSTColumns);
                    CS.Insert(CatOSTBeams);
                    InstanceBinding NewIB = m_App.Application.Create.NewInstanceBinding(CS);
                    BM.Insert(ParsData[I].Def, NewIB, GroupForgeTypeId_StructuralAnalysis);
                }
                else if (!IB.Categories.Contains(CatOSTBraces) || !IB.Categories.Contains(CatOSTColumns) || !IB.Categories.Contains(CatOSTBeams))
                {
                    CategorySet CS = IB.Categories;
                    if (!CS.Contains(CatOSTBraces))
                        CS.Insert(CatOSTBraces);
                    if (!CS.Contains(CatOSTColumns))
                        CS.Insert(CatOSTColumns);
                    if (!CS.Contains(CatOSTBeams))
                        CS.Insert(CatOSTBeams);
                    InstanceBinding NewIB = m_App.Application.Create.NewInstanceBinding(CS);
                    BM.ReInsert(ParsData[I].Def, NewIB, BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS);
                }
            }

            Category CatOSTSlabs = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_FloorAnalytical);
            Category CatOSTWalls = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_WallAnalytical);
            Category CatOSTFoundSlabs = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(BuiltInCategory.OST_FoundationSlabAnalytical);
            foreach (int I in cPlats)
            {
                InstanceBinding IB = BM.get_Item(ParsData[I].Def) as InstanceBinding;
                if (IB == null)
                {
                    CategorySet CS = m_App.Application.Create.NewCategorySet();
                    CS.Insert(CatOSTSlabs);
                    CS.Insert(CatOSTWalls);
                    CS.Insert(CatOSTFoundSlabs);
                    InstanceBinding NewIB = m_App.Application.Create.NewInstanceBinding(CS);
                    BM.Insert(ParsData[I].Def, NewIB, GroupForgeTypeId_StructuralAnalysis);
                }
                else if (!IB.Categories.Contains(CatOSTSlabs) || !IB.Categories.Contains(CatOSTWalls) || !IB.Categories.Contains(CatOSTFoundSlabs))
                {
                    CategorySet CS = IB.Categories;
                    if (!CS.Contains(CatOSTSlabs))
                        CS.Insert(CatOSTSlabs);
                    if (!CS.Contains(CatOSTWalls))
                        CS.Insert(CatOSTWalls);
                    if (!CS.Contains(CatOSTFoundSlabs))
                        CS.Insert(CatOSTFoundSlabs);
                    InstanceBinding NewIB = m_App.Application.Create.NewInstanceBinding(CS);
                    BM.ReInsert(ParsData[I].Def, NewIB, BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS);
                }
            }
        }
        /// <summary>
        /// The stored code is 1-based while the list index is 0-based. For example, 3 selects index
        /// 2. A code above the item count, such as 15 with 11 items, is shown as free text. Zero or
        /// a negative code selects index 6, which is code 7, the same default that
        /// GetRcNormsFromComboBox uses.
        /// </summary>
        private void SetRcNormsToComboBox(int iNorms)
        {
            if (iNorms >= 1 && iNorms <= comboBoxRcNorms.Items.Count)
                comboBoxRcNorms.SelectedIndex = iNorms - 1;
            else if (iNorms >= 1)
                comboBoxRcNorms.Text = iNorms.ToString();
            else // default
                comboBoxRcNorms.SelectedIndex = 6;
        }

        /// <summary>
        /// The three radio buttons all derive from the one method enum. The final preview call only
        /// has an effect once m_bHandleModified is true.
        /// </summary>
        private void SetDataToCtrls()
        {
            textBoxDivideBars.Text = m.GetBarDivStepStr();
            radioButtonMeshTriang.Checked   = m.eTriMethod == TriMethodEnum.eTriang;
            radioButtonMeshQuadAdapt.Checked = m.eTriMethod == TriMethodEnum.eQuadAdapt;
            radioButtonMeshQuad.Checked     = m.eTriMethod == TriMethodEnum.eQuad;
            textBoxMeshStep.Text            = m.GetTriStepStr();
            checkBoxAddNewPts.Checked       = m.bAddNewPts;
            checkBoxConvertToTriangs.Checked = m.bMakeTriangles;
            textBoxMinTriangAngle.Text      = m.GetTriAngleStr();
            checkBoxApplyByDef.Checked      = m_bDefault;

            // The grid edits m_Ops directly, so changes reach storage only through a later save of
            // the defaults.
            propertyGrid1.SelectedObject = m_Ops;
            checkAssignMatByType.Checked = m_Ops.bPassDefMats;
            SetRcNormsToComboBox(m_Ops.iRcNorms);
            Update_textBoxParVal(null, null);
        }
        /// <summary>
        /// Queries Sapfir only when the static list is empty, then replaces all list box items,
        /// including the designer placeholders.
        /// </summary>
        private void UpdateMatList()
        {
            if (m_s_SapfirMats.Count <= 0)
                RefillSapfirMats();
            listBoxMats.Items.Clear();
            foreach (string strMatName in m_s_SapfirMats)
                listBoxMats.Items.Add(strMatName);
            UpdateAnalytMatButtonState();
        } 
        /// <summary>
        /// Collects only materials that carry analysis data. Any exception is swallowed, which
        /// leaves the list empty or holding the names added before the failure. An empty list keeps
        /// buttonAssignMat disabled.
        /// </summary>
        static private void RefillSapfirMats()
        {
            m_s_SapfirMats.Clear();
            try
            {
                SapfirApplication SpfApp = new SapfirApplication(false);
                SapfirMaterials SpfMats = SpfApp.GetSetMaterials();
                for (int i = 0, cnt = SpfMats.GetCount(); i < cnt; i++)
                {
                    SapfirMaterial M = SpfMats.GetMaterialByIndex(i);
                    if (M.HasAnalysisData())
                        m_s_SapfirMats.Add(M.GetName());
                }
            }
            catch
            {
            }
        }
        /// <summary>
        /// Takes the leading number before the first '.', space or comma. For example, "12,x" gives
        /// 12. Empty or non-numeric text, where Split yields one string that does not parse, gives
        /// the default 7.
        /// </summary>
        private int GetRcNormsFromComboBox()
        {
            int iRes = 7; // default
            string[] strSubstrings = comboBoxRcNorms.Text.Split(new char[] { '.', ' ', ',' });
            int iVal;
            if (strSubstrings != null && strSubstrings.Length > 0 && int.TryParse(strSubstrings[0], out iVal))
                iRes = iVal;
            return iRes;
        }

        private string GetDataFromCtrls()
        {
            return GetDataFromCtrls(m);
        }
        private string GetDataFromCtrls(TriOpts Dst)
        {
            return GetDataFromCtrls(Dst, true);
        }
        /// <summary>
        /// m_bDefault is refreshed first because it chooses what to read. The bar step is read only
        /// with defaults on or bars selected, and plate mesh settings only with defaults on or
        /// plates selected. The minimum angle is read only in triangle mode. Messages accumulate
        /// one per line, and an empty result means success. Setters run one by one, so Dst can
        /// already hold some new values when errors are returned.
        /// </summary>
        private string GetDataFromCtrls(TriOpts Dst, bool bGetBarDivStep)
        {
            if (Dst == null)
                Dst = m;
            string strRes = "";
            m_bDefault  = checkBoxApplyByDef.Checked;
            if (bGetBarDivStep)
            {
                if (m_bDefault || m_bSelBars)
                {
                    if (!Dst.SetBarDivStepStr(textBoxDivideBars.Text))
                        strRes += Properties.Resources.ERR_TRI_BAR_DIV + "\n";
                }
            }
            if (m_bDefault || m_bSelPlates)
            {
                if (!Dst.SetTriStepStr(textBoxMeshStep.Text))
                    strRes += Properties.Resources.ERR_TRI_STEP + "\n";
                if (radioButtonMeshTriang.Checked && !Dst.SetTriAngleStr(textBoxMinTriangAngle.Text))
                    strRes += Properties.Resources.ERR_TRI_STEP + "\n";
                TriMethodEnum kMethod;
                if (radioButtonMeshTriang.Checked)
                    kMethod = TriMethodEnum.eTriang;
                else if (radioButtonMeshQuadAdapt.Checked)
                    kMethod = TriMethodEnum.eQuadAdapt;
                else
                    kMethod = TriMethodEnum.eQuad;
                Dst.SetTriMethod(kMethod);
                Dst.bAddNewPts      = checkBoxAddNewPts.Checked;
                Dst.bMakeTriangles  = checkBoxConvertToTriangs.Checked;
            }
            return strRes;
        }

        /// <summary>
        /// Removes the meshing, parameters and materials pages, leaving only the two export pages.
        /// </summary>
        void HideTriangOptions()
        {
            tab.TabPages.Remove(tabPageTriang);
            tab.TabPages.Remove(tabPageSettings);
            tab.TabPages.Remove(tabPageMats);
        }

        /// <summary>
        /// Parses into a scratch TriOpts so m is not changed while typing. The preview text changes
        /// only when parsing succeeds, so bad input keeps the last valid string. Without
        /// checkBoxApplyByDef checked and without selected plates, the mesh fields are skipped and
        /// dst keeps TriOpts defaults, which then choose the picture.
        /// </summary>
        private void Update_textBoxParVal(object sender, EventArgs e)
        {
            if (!m_bHandleModified)
                return;
            TriOpts dst = new TriOpts();
            if (GetDataFromCtrls(dst) == "")
                textBoxParVal.Text = dst.GetTriOptsStr();
            if (dst.eTriMethod == TriMethodEnum.eTriang && labelPicture.Image != Properties.Resources.mesher0)
                labelPicture.Image = Properties.Resources.mesher0;
            if (dst.eTriMethod == TriMethodEnum.eQuadAdapt && labelPicture.Image != Properties.Resources.mesher1)
                labelPicture.Image = Properties.Resources.mesher1;
            if (dst.eTriMethod == TriMethodEnum.eQuad && labelPicture.Image != Properties.Resources.mesher2)
                labelPicture.Image = Properties.Resources.mesher2;
        }

        /// <summary>
        /// The three browse handlers share one SaveFileDialog, so each sets its own filter. Each
        /// seeds the dialog with the current path, and the text box changes only on OK.
        /// </summary>
        private void buttonBrowseForFileS2L_Click(object sender, EventArgs e)
        {
            saveFileDlg.FileName    = editFileNameS2L.Text.ToString();
            saveFileDlg.Filter      = Properties.Resources.FILTER_FILE_S2L;
            if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                editFileNameS2L.Text = saveFileDlg.FileName;
        }

        private void buttonBrowseForFileLirakm_Click(object sender, EventArgs e)
        {
            saveFileDlg.FileName = editFileNameLiraKm.Text.ToString();
            saveFileDlg.Filter = Properties.Resources.FILTER_FILE_LIRAKM;
            if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                editFileNameLiraKm.Text = saveFileDlg.FileName;
        }

        private void buttonBrowseForFileIfc_Click(object sender, EventArgs e)
        {
            saveFileDlg.FileName = editFileNameIfc.Text.ToString();
            saveFileDlg.Filter = Properties.Resources.FILTER_FILE_IFC;
            if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
                editFileNameIfc.Text = saveFileDlg.FileName;
        }

        /// <summary>
        /// Shared by both export pages: opens the settings file RevitProfiles.ini in Notepad.
        /// </summary>
        private void buttonEdit_Click(object sender, EventArgs e)
        {
            string FN = Utility.GetDir(LiraDirEnum.kSett) + @"\RevitProfiles.ini";
            System.Diagnostics.Process.Start("notepad.exe", FN);
        }

        /// <summary>
        /// Stores the parsed code, then queues a full save of the defaults. This also writes every
        /// other m_Ops field and, if m_bDefault was last read as true, the bar and mesh defaults.
        /// </summary>
        private void buttonApplyRcNorms_Click(object sender, EventArgs e)
        {
            m_Ops.iRcNorms = GetRcNormsFromComboBox();
            m_ExternalEventHandler.SetDefParsToActiveDocData(this, Properties.Resources.UNDO_ACT_TRI_OPT);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Wrapper for callers outside a transaction. ApplyPropToSel instead calls
        /// SetDefParsToActiveDoc inside its own transaction.
        /// </summary>
        internal void SetDefParsToActiveDoc_Transacted()
        {
            Transaction transaction = new Transaction(m_App.ActiveUIDocument.Document, Properties.Resources.UNDO_ACT_TRI_OPT);
            transaction.Start();
            SetDefParsToActiveDoc();
            transaction.Commit();
        }

        /// <summary>
        /// The equality guard matters during construction. SetDataToCtrls sets Checked from m_Ops
        /// before the external event handler exists, and the values then already match, so nothing
        /// is raised.
        /// </summary>
        private void checkAssignMatByType_CheckedChanged(object sender, EventArgs e)
        {
            if (m_Ops.bPassDefMats == checkAssignMatByType.Checked)
                return;
            m_Ops.bPassDefMats = checkAssignMatByType.Checked;
            m_ExternalEventHandler.SetDefParsToActiveDocData(this, Properties.Resources.UNDO_ACT_TRI_OPT);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Refuses while Sapfir has an active document. Otherwise it clears the static list so that
        /// UpdateMatList queries Sapfir again.
        /// </summary>
        private void buttonMatsRefresh_Click(object sender, EventArgs e)
        {
            // если есть активный документ Сапфира, выдать сообщение, что список материалов не будет обновлен до закрытия текущего документа Сапфира
            SapfirApplication SpfApp = new SapfirApplication(false);
            SapfirDocument SpfDoc = SpfApp.GetActiveDoc();
            if (SpfDoc != null)
            {
                MessageBox.Show(Properties.Resources.ERR_ANALYT_MAT_ACTIVE_DOC_EXIST, Properties.Resources.LIRA_SAPR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            m_s_SapfirMats.Clear();
            UpdateMatList();
            HideEditHint();
        }
        /// <summary>
        /// Refuses while Sapfir has an active document. The hint is shown before the modal dialog
        /// runs, so it is visible afterwards until a refresh or a copy hides it.
        /// </summary>
        private void buttonEditMats_Click(object sender, EventArgs e)
        {
            // если есть активный документ Сапфира, выдать сообщение и выйти
            SapfirApplication SpfApp = new SapfirApplication(true);
            SapfirDocument SpfDoc = SpfApp.GetActiveDoc();
            if (SpfDoc != null)
            {
                MessageBox.Show(Properties.Resources.ERR_ANALYT_MAT_ACTIVE_DOC_EXIST, Properties.Resources.LIRA_SAPR, MessageBoxButtons.OK, MessageBoxIcon.Hand);
                return;
            }
            SapfirMaterialsDialog Dlg = SpfApp.GetMaterialDlg();
            Dlg.EnableSaveButton(true);
            ShowEditHint();
            Dlg.DoModal();
        }
        private void ShowEditHint()
        {
            pictureBoxMatEditInfoIcon.Show();
            labelMatEditHint1.Show();
            labelMatEditHint2.Show();
        }
        private void HideEditHint()
        {
            pictureBoxMatEditInfoIcon.Hide();
            labelMatEditHint1.Hide();
            labelMatEditHint2.Hide();
        }
        /// <summary>
        /// Joins the selected names with CRLF after each one. Clipboard.SetText throws on an empty
        /// string, hence the length check.
        /// </summary>
        private void buttonMatsCopyText_Click(object sender, EventArgs e)
        {
            string str = "";
            for (int i = 0, cnt = listBoxMats.Items.Count; i < cnt; i++)
            {
                if (listBoxMats.GetSelected(i))
                    str += listBoxMats.Items[i]?.ToString() + "\r\n";
            }
            if (str.Length > 0)
                System.Windows.Forms.Clipboard.SetText(str);
            HideEditHint();
        }

        private void buttonClose4_Click(object sender, EventArgs e)
        {
            Close();
        }
        /// <summary>
        /// Assigning needs exactly one selection from a list that came from Sapfir, so designer
        /// placeholders never enable it. Copying accepts any selection.
        /// </summary>
        private void UpdateAnalytMatButtonState()
        {
            buttonAssignMat.Enabled = listBoxMats.SelectedIndices.Count == 1 && m_s_SapfirMats.Count > 0;
            buttonMatsCopyText.Enabled  = listBoxMats.SelectedIndices.Count > 0;
        }
        private void listBoxMats_SelectedIndexChanged(object sender, EventArgs e)
        {
            UpdateAnalytMatButtonState();
        }

        /// <summary>
        /// Exits without a transaction when there is nothing to create and nothing selected. Inside
        /// one transaction, defaults are stored first and the parameter definitions and bindings
        /// are ensured before lookup, since get_Parameter(Guid) finds only bound parameters.
        /// Props[i] pairs with Guids[i], and the loop is driven by Props.Length. The flags come
        /// from the last UpdateSelFlags, while the selection is read anew here.
        /// </summary>
        internal void ApplyPropToSel(bool bCreatePropsInDoc, bool bCreateProp, Object[] Props, Guid[] Guids, string strUndoName)
        {
            if (!bCreatePropsInDoc && !bCreateProp && !m_bSelBars && !m_bSelPlates)
                return; // если нет выделенных элементов, которым можно присваивать опции триангуляции, то выйти
            Transaction transaction = new Transaction(m_App.ActiveUIDocument.Document, strUndoName);
            transaction.Start();
            if (bCreatePropsInDoc)
                SetDefParsToActiveDoc();
            if (bCreateProp)
                EnsureLiraSharedParametersInElsAreCreated();
            if (m_bSelBars || m_bSelPlates)
            {
                ICollection<ElementId> setIds = m_App.ActiveUIDocument.Selection.GetElementIds();
                Document Doc = m_App.ActiveUIDocument.Document;
                foreach (ElementId id in setIds)
                {
                    Element el = Doc.GetElement(id);
                    AnalyticalModel Mod = el as AnalyticalModel;
                    if (Mod == null)
                        Mod = ExportToLira.GetAnalyticalModel(el);
                    if (Mod != null)
                    {
                        int cProps = Props.Length;
                        for (int i = 0; i < cProps; i++)
                        {
                            // Elements whose category does not carry this parameter return null
                            // and are skipped. With the bindings made above, a bar carries only
                            // material 1 and a plate only material 2.
                            Parameter Par = Mod.get_Parameter(Guids[i]);
                            if (Par != null)
                            {
                                object Val = Props[i];
                                // Dispatch is on the exact runtime type; a value of any other type
                                // is left unset.
                                if (Val.GetType() == typeof(string))
                                    Par.Set((string)Val);
                                else if (Val.GetType() == typeof(double))
                                    Par.Set((double)Val);
                                else if (Val.GetType() == typeof(int))
                                    Par.Set((int)Val);
                                else if (Val.GetType() == typeof(ElementId))
                                    Par.Set((ElementId)Val);
                            }
                        }
                    }
                }
            }
            transaction.Commit();
        }
        /// <summary>
        /// Uses the first selected index; the button is enabled only with exactly one selection.
        /// The same name goes to both material parameters, so bars and plates in the selection each
        /// receive it.
        /// </summary>
        private void buttonAssignMat_Click(object sender, EventArgs e)
        {
            int iSel = listBoxMats.SelectedIndices[0];
            string strMatName = listBoxMats.Items[iSel].ToString();
            UpdateSelFlags();
            m_ExternalEventHandler.SetApplyToSelData(this, false, true, new Object[] { strMatName, strMatName }, new Guid[] { m_s_GuidSpfMat1, m_s_GuidSpfMat2 }, Properties.Resources.UNDO_ACT_ANALYT_MATS);
            m_ExternalEvent.Raise();
        }
        /// <summary>
        /// Writes empty names to both material parameters; returns early when no bar or plate is
        /// selected.
        /// </summary>
        private void buttonResetMat_Click(object sender, EventArgs e)
        {
            UpdateSelFlags();
            if (!(m_bSelBars || m_bSelPlates))
                return; // если нет выделенных элементов, которым можно назначить материал, то выйти
            m_ExternalEventHandler.SetApplyToSelData(this, false, true, new Object[] { "", "" }, new Guid[] { m_s_GuidSpfMat1, m_s_GuidSpfMat2 }, Properties.Resources.UNDO_ACT_ANALYT_MATS);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Anchors follow the designer tab order: meshing, parameters, materials, Lira export and
        /// Sapfir export. An index past the list falls back to the first anchor.
        /// </summary>
        private void ExportToLiraForm_HelpRequested(object sender, HelpEventArgs hlpevent)
        {
            string[] Hlps = {   "Explain/_EXPL_REVIT.htm#cmd_triang",
                                "Explain/_EXPL_REVIT.htm#cmd_parameters",
                                "Explain/_EXPL_REVIT.htm#cmd_materials",
                                "Explain/_EXPL_REVIT.htm#cmd_export_Lira",
                                "Explain/_EXPL_REVIT.htm#cmd_export_Sapfir"};
            string SubjAnchor = tab.SelectedIndex < Hlps.Length ? Hlps[tab.SelectedIndex] : Hlps[0];
            Help.ShowHelp(this, Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Help) + @"\LiraFEM.chm", SubjAnchor);
        }

        /// <summary>
        /// Empty value arrays with bCreateProp set: only the shared parameter definitions and
        /// bindings are ensured, and nothing is assigned.
        /// </summary>
        private void buttonCreateIndividualParams_Click(object sender, EventArgs e)
        {
            UpdateSelFlags();
            m_ExternalEventHandler.SetApplyToSelData(this, false, true, new Object[] { }, new Guid[] { }, Properties.Resources.UNDO_ACT_FE_GEN_PARAMS);
            m_ExternalEvent.Raise();
        }

        /// <summary>
        /// Static, so the next form instance opens on the same tab.
        /// </summary>
        private void tab_SelectedIndexChanged(object sender, EventArgs e)
        {
            m_s_iLastSelIndex = tab.SelectedIndex;
        }

        /// <summary>
        /// The three export toggles work alike. Clearing a box stashes the path and empties the
        /// text. Re-checking restores the stash only if the text is still empty, so a path typed in
        /// the meantime is kept.
        /// </summary>
        private void checkBoxExportLirakm_CheckedChanged(object sender, EventArgs e)
        {
            if(!checkBoxExportLirakm.Checked)
            {
                m_strExportLiraKm = editFileNameLiraKm.Text;
                editFileNameLiraKm.Text = "";
            }
            else
            {
                if (editFileNameLiraKm.Text.Length == 0)
                {
                    editFileNameLiraKm.Text = m_strExportLiraKm;
                }
            }
        }

        private void checkBoxExportIfc_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxExportIfc.Checked)
            {
                m_strExportIfc = editFileNameIfc.Text;
                editFileNameIfc.Text = "";
            }
            else
            {
                if (editFileNameIfc.Text.Length == 0)
                {
                    editFileNameIfc.Text = m_strExportIfc;
                }
            }
        }

        private void checkBoxExportS2L_CheckedChanged(object sender, EventArgs e)
        {
            if (!checkBoxExportS2L.Checked)
            {
                m_strExportS2L = editFileNameS2L.Text;
                editFileNameS2L.Text = "";
            }
            else
            {
                if (editFileNameS2L.Text.Length == 0)
                {
                    editFileNameS2L.Text = m_strExportS2L;
                }
            }
        }
        /// <summary>
        /// Releases the external event and tells the owning export object that the form is gone.
        /// ExportAndClose relies on this running after the export.
        /// </summary>
        private void ExportToLiraForm_FormClosed(object sender, EventArgs e)
        {
            m_ExternalEvent.Dispose();
            m_ExternalEvent = null;
            m_ExternalEventHandler = null;
            m_ExpObj.ExportFormClosed();
        }
        /// <summary>
        /// Source of the active document and selection for every read and write in this form.
        /// </summary>
        private UIApplication m_App;
        private ExportToLira m_ExpObj;
        /// <summary>
        /// Set only by UpdateSelFlags; GetDataFromCtrls, buttonReset_Click and ApplyPropToSel read
        /// them.
        /// </summary>
        private bool m_bSelBars;
        private bool m_bSelPlates;

        private static int m_s_iLastSelIndex = 0;
        /// <summary>
        /// Gate for Update_textBoxParVal; false until the constructor has filled the controls.
        /// </summary>
        private bool m_bHandleModified = false;
        /// <summary>
        /// Created in the constructor and disposed in ExportToLiraForm_FormClosed; every button
        /// that changes the document raises it.
        /// </summary>
        private ExternalEvent m_ExternalEvent = null;
        private ExportToLiraForm_ExternalEventHandler m_ExternalEventHandler = null;
    }
}
