/*
 * Dialog that edits meshing options, finite-element generation settings and analytical-material
 * assignments for a Revit model, and that starts the export. Document-wide defaults are kept in
 * one extensible-storage entity on ProjectInformation. GetParsFromActiveDocOrSel reads that entity
 * when the form opens, and SetDefParsToActiveDoc writes it back. Per-element values live in shared
 * parameters keyed by the static GUIDs, and EnsureLiraSharedParametersInElsAreCreated binds them
 * to analytical members and panels. Handlers that change the document only load a request into
 * m_ExternalEventHandler and raise m_ExternalEvent. ApplyPropToSel and
 * SetDefParsToActiveDoc_Transacted open their own Transaction, so they must run where the document
 * may be modified.
 */
using System;
using System.Collections.Generic;
using System.Windows.Forms;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExtensibleStorage;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB.Structure;

namespace RalriZo
{
	/// <summary>
	/// Modeless-style form. The selection flags, the options objects and the static material cache
	/// are shared state that the handlers below read and refresh.
	/// </summary>
	internal class ExportToLiraForm : System.Windows.Forms.Form
	{
		/// <summary>
		/// Source of the active UI document. Every document read and write, and the current
		/// selection, go through this application object.
		/// </summary>
		private UIApplication m_App;
		/// <summary>
		/// Owner object. It runs the export in ExportAndClose and is told in FormClosed that the
		/// form is gone.
		/// </summary>
		private ExportToLira m_ExpObj;
		private TriOpts m = new TriOpts();
		/// <summary>
		/// Finite-element generation options shown in propertyGrid1. The grid edits this object in
		/// place, so changes reach the document only when SetDefParsToActiveDoc runs.
		/// </summary>
		private SapfirFeaOptions m_Ops = new SapfirFeaOptions();

		/// <summary>
		/// Mirrors checkBoxApplyByDef, and is refreshed each time GetDataFromCtrls runs. While
		/// true, SetDefParsToActiveDoc also stores BarDivStep and TriOpts in the document entity,
		/// and GetDataFromCtrls validates every field whatever is selected.
		/// </summary>
		private bool m_bDefault = true;
		/// <summary>
		/// Set by UpdateSelFlags when the selection holds at least one analytical member (bars) or
		/// panel (plates). m_bHandleModified stays false during construction so that control-change
		/// events fired while filling the controls are ignored.
		/// </summary>
		private bool m_bSelBars, m_bSelPlates, m_bHandleModified;

		/// <summary>
		/// Shared-parameter identities. In EnsureLiraSharedParametersInElsAreCreated, each "...1"
		/// GUID is bound to analytical members and each "...2" GUID to analytical panels.
		/// m_s_GuidOptTriOpts and m_s_GuidSupport go to panels only, and m_s_GuidDefBarLen,
		/// m_s_GuidIscBarElong and m_s_GuidIscBarTR go to members only.
		/// </summary>
		public static Guid  m_s_GuidSpfMat1 = new Guid("D9B25E99-E378-493A-9CA8-9F3580ED1E4C");
		public static Guid  m_s_GuidSpfMat2 = new Guid("097CF3A9-3E16-43F1-88CB-25708BC6D435");
		public static Guid  m_s_GuidOptTriOpts = new Guid("4500E595-E090-49E1-A7B2-292A4E99DABA");
    public static Guid  m_s_GuidDefBarLen = new Guid("78383847-B066-4D14-8217-E14291411968");
		public static Guid  m_s_GuidEpsCoinc1 = new Guid("7F532297-2C5E-4437-B91D-42BEDE81D715");
		public static Guid  m_s_GuidEpsCoinc2 = new Guid("FF8DD8EF-372E-498C-A1C3-86DC4E8BBDF2");
		public static Guid  m_s_GuidArb1 = new Guid("327EE816-A9E1-409F-A768-DBD72F04115F");
		public static Guid  m_s_GuidArb2 = new Guid("9BBE3098-D6D7-46D7-8115-FA957AFC01F5");
		public static Guid  m_s_GuidArm1 = new Guid("F751567E-F0C8-44AF-9282-2674939F3333");
		public static Guid  m_s_GuidArm2 = new Guid("8F34BEB6-41E7-433C-B44F-5B15F0F4B5F6");
        public static Guid  m_s_GuidSupport  = new Guid("FF890A11-D2EA-45F5-863A-F64A81768490");
		public static Guid  m_s_GuidIscMethod1 = new Guid("2589A8E1-B98F-4363-BE91-E34B0972AC2C");
		public static Guid  m_s_GuidIscMethod2 = new Guid("BA53DBAE-CCAF-4A67-ABC6-424249B5325B");
		public static Guid  m_s_GuidIscEpsS1 = new Guid("4B16D8D1-BE10-47F3-997D-2E31635D7DE6");
		public static Guid  m_s_GuidIscEpsS2 = new Guid("0931D6D5-6246-485F-876A-8D3499737005");
		public static Guid  m_s_GuidIscBarElong = new Guid("838B5571-125E-49A8-AF88-1980606CF583");
		public static Guid  m_s_GuidIscBarTR = new Guid("0B8DC803-EBB3-403B-B880-64397491C622");


		/// <summary>
		/// Created once per form in the constructor and disposed in FormClosed. Raising it lets the
		/// handler run the queued request inside Revit's API context.
		/// </summary>
		private ExternalEvent m_ExternalEvent;
		private ExportToLiraForm_ExternalEventHandler m_ExternalEventHandler;

    /// <summary>
    /// The order matters here. Controls must exist before SetDataToCtrls fills them, and the stored
    /// options must be read before they are shown.
    /// </summary>
    public ExportToLiraForm(UIApplication App, ExportToLira ExpObj)
		{
		  m_App = App;
		  m_ExpObj = ExpObj;
      InitializeComponent();
      GetParsFromActiveDocOrSel();
      SetDataToCtrls();

      // The material list is rebuilt only when the static cache is already filled, so opening the
      // form does not query the material application. The first query happens on Refresh.
      if (m_s_SapfirMats.Count != 0)
        UpdateMatList();
	    // Reopens the tab last chosen in this session, because m_s_iLastSelIndex is static.
	    tab.SelectedIndex = m_s_iLastSelIndex;

      // Change events are handled only from here on. The explicit call below then builds the first
      // preview that SetDataToCtrls skipped while the flag was still false.
      m_bHandleModified = true;

      Update_textBoxParVal(null, null);

			// идентификатор внешнего события
      m_ExternalEventHandler = new ExportToLiraForm_ExternalEventHandler();
      // ExternalEvent.Create must be called from a valid Revit API context, which is why it
      // happens while the command that builds the form is still running.
      m_ExternalEvent = ExternalEvent.Create(m_ExternalEventHandler);
    }


    ////////////////////////////////////////////////////////////////////
	  private struct ParData
		{
			/// <summary>
			/// Localized parameter name and description used only when the definition has to be
			/// created in the shared-parameter file.
			/// </summary>
			public string strName;
			public string strDescr;
			public Guid   Guid;
			/// <summary>
			/// Data type of a newly created definition (text, number, yes/no or integer).
			/// </summary>
			public ForgeTypeId eType;
			/// <summary>
			/// Null until a matching definition is found by GUID or created. It is the key for the
			/// category binding.
			/// </summary>
			public ExternalDefinition Def;
			public ParData(string aName, string aDescr, Guid aGuid, ForgeTypeId aType)
			{
			  strName = aName;
			  strDescr = aDescr;
			  Guid  = aGuid;
			  eType = aType;
			  Def = null;
			}
    }




    /// <summary>
    /// Identity of the extensible-storage schema that holds document defaults. Existing projects
    /// find their stored entity through this value, so it must not change.
    /// </summary>
    private static readonly Guid m_s_GuidSchema = new Guid("21F12FB3-5AE2-4371-9ED9-DBC90C132C32");
		/// <summary>
		/// Process-wide cache of the schema, filled on first use.
		/// </summary>
		private static Schema   m_s_ZenreTiaEStorageSchema = null;
    private static BuiltInParameterGroup GroupForgeTypeId_StructuralAnalysis = BuiltInParameterGroup.PG_STRUCTURAL_ANALYSIS;


		/// <summary>
		/// Returns the cached schema, or one already registered in the session, and builds it only
		/// when neither exists. A schema registered under a GUID cannot be redefined. The field
		/// names and types below must therefore stay exactly in step with ReadSapfirOptions and
		/// SetDefParsToActiveDoc.
		/// </summary>
		public static Schema GetOrCreateDefParsEStorageSchema()
		{
			if (m_s_ZenreTiaEStorageSchema == null)
				m_s_ZenreTiaEStorageSchema = Schema.Lookup(m_s_GuidSchema);
			if (m_s_ZenreTiaEStorageSchema == null)
			{
				SchemaBuilder builder = new SchemaBuilder(m_s_GuidSchema);
				builder.SetReadAccessLevel(AccessLevel.Public);
				builder.SetWriteAccessLevel(AccessLevel.Public);
				builder.SetSchemaName("ZenreTiaSchema");

				FieldBuilder fBuilder;
				// The two string fields hold the bar division step and the meshing options in
				// their text form.
				builder.AddSimpleField("BarDivStep", typeof(string));
				builder.AddSimpleField("TriOpts", typeof(string));
				// Double fields need a spec. Reads and writes then pass UnitTypeId.General, so the
				// values are stored unconverted.
				fBuilder = builder.AddSimpleField("EpsIsc", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("EpsAng", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("StepAppr", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("EpsCoinc", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("EpsUnion", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				builder.AddSimpleField("IscMethod", typeof(int));
				fBuilder = builder.AddSimpleField("DLenthenBar", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("ArbAng", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				builder.AddSimpleField("ArbAxes", typeof(bool));
				builder.AddSimpleField("ArbBars", typeof(bool));
				builder.AddSimpleField("IscParlBars", typeof(int));
				fBuilder = builder.AddSimpleField("IscBarR", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("LoadDiscr", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("LoadR", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("LoadRm", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				fBuilder = builder.AddSimpleField("LoadL", typeof(double));
				fBuilder.SetSpec(SpecTypeId.Number);
				builder.AddSimpleField("RcNorms", typeof(int));
				builder.AddSimpleField("PassDefMats", typeof(bool));

				// Finish registers the schema in the session, so later calls find it through
				// Lookup even after the cache is reset.
				m_s_ZenreTiaEStorageSchema = builder.Finish();
			}
			return m_s_ZenreTiaEStorageSchema;
		}


		/// <summary>
		/// Shared by all instances, so the next form opens on the same tab. Only
		/// tab_SelectedIndexChanged updates it.
		/// </summary>
		static int m_s_iLastSelIndex = 0;



/////////////////////////////

    private void buttonApply_Click(object sender, EventArgs e)
		{
      // The flags must be current before validation, because GetDataFromCtrls checks bar and plate
      // fields depending on what is selected.
      UpdateSelFlags();

      string str = GetDataFromCtrls(m);
      // A non-empty result lists one localized error per invalid field. The user fixes them and
      // nothing is queued.
      if (str.Length != 0)
      {
        System.Windows.Forms.MessageBox.Show(str);
        return;
      }

			// Values and GUIDs are matched by index. ApplyPropToSel writes Props[i] into the
			// parameter Guids[i] on each selected analytical element, so both arrays must keep the
			// same length and order.
			m_ExternalEventHandler.SetApplyToSelData(this, true, true,
				new object[] { m.fBarDivStep, m.GetTriOptsStr() },
				new Guid[] { m_s_GuidDefBarLen, m_s_GuidOptTriOpts },
				RalriZo.Properties.Resources.UNDO_ACT_TRI_OPT);
			m_ExternalEvent.Raise();
		}


    private void buttonReset_Click(object sender, EventArgs e)
		{
      UpdateSelFlags();

      // Reset only clears element values, so without a selected member or panel there is nothing
      // to do.
      if (!m_bSelBars && !m_bSelPlates)
        return;

      // Writes 0.0 and an empty string over the per-element step and options, leaving the element
      // without its own override.
      m_ExternalEventHandler.SetApplyToSelData(this, false, false,
				new object[] { 0.0, "" },
				new Guid[] { m_s_GuidDefBarLen, m_s_GuidOptTriOpts},
				RalriZo.Properties.Resources.UNDO_ACT_TRI_OPT);
			m_ExternalEvent.Raise();
		}


    private void buttonClose_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Queues a request with empty value arrays, so only document-level work is done. No element
    /// parameter is written.
    /// </summary>
    private void buttonOK_Click(object sender, EventArgs e)  // Click on OK button on tab page 'Settings'
		{
      UpdateSelFlags();

      m_ExternalEventHandler.SetApplyToSelData(this, true, false, new object[]{},new Guid[]{}, RalriZo.Properties.Resources.UNDO_ACT_FE_GEN_PARAMS);
		  m_ExternalEvent.Raise();
		}

    private void buttonClose3_Click(object sender, EventArgs e)
    {
			Close();
    }


    private void buttonOptions_Click(object sender, EventArgs e)
		{
      // Opens the settings file in Notepad for hand editing. The settings folder comes from
      // Utility.GetDir.
      System.Diagnostics.Process.Start("notepad.exe", Utility.GetDir(LiraDirEnum.kSett) + "\\KmRst.ini");
    }


    private void buttonOptions2_Click(object sender, EventArgs e) // кнопка настроек для Sapfir FEA
    {
      buttonOptions_Click(sender, e);
    }


		/// <summary>
		/// This checkbox and checkBoxOpenInSapfir exclude each other. Checking one clears the
		/// other, and that change re-enters the other handler, which then does nothing because its
		/// box is unchecked.
		/// </summary>
		private void checkBoxOpenInVisor_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxOpenInVisor.Checked)
				checkBoxOpenInSapfir.Checked = false;
		}


    private void checkBoxOpenInSapfir_CheckedChanged(object sender, EventArgs e)
    {
      if (checkBoxOpenInSapfir.Checked)
        checkBoxOpenInVisor.Checked = false;
    }


    /// <summary>
    /// Called from the external-event handler, so the export runs in Revit's API context before the
    /// form closes.
    /// </summary>
    public void ExportAndClose() 
    {
       m_ExpObj.ExecuteExport();
       Close();
    }


    /// <summary>
    /// Both export buttons queue the same SetExport request. Which tab was used is not passed on.
    /// </summary>
    private void buttonExport1_Click(object sender, EventArgs e) // кнопка 'Экспорт' для Lira
		{
		  DialogResult = DialogResult.OK;
			m_ExternalEventHandler.SetExport(this);
			m_ExternalEvent.Raise();
		}
    private void buttonExport2_Click(object sender, EventArgs e) // кнопка 'Экспорт' для Sapfir FEA
    {
      DialogResult = DialogResult.OK;
      m_ExternalEventHandler.SetExport(this);
      m_ExternalEvent.Raise();
    }



    /// <summary>
    /// Both flags can end up true for a mixed selection, and both stay false for an empty one. A
    /// host element that is not itself analytical counts through the analytical element returned by
    /// GetAnalyticalModel.
    /// </summary>
    private void UpdateSelFlags()
    {
      m_bSelBars = m_bSelPlates = false;
      Document doc = m_App.ActiveUIDocument.Document;
			foreach (ElementId id in m_App.ActiveUIDocument.Selection.GetElementIds())
      {
        Element E = doc.GetElement(id);
        AnalyticalElement AE = E as AnalyticalElement;
        if (AE == null)
          AE = ExportToLira.GetAnalyticalModel(E);
        if (AE != null)
        {
          // Category ids are compared as numbers against BuiltInCategory values. Any other
          // category leaves the flags unchanged.
          long iCat = ExportToLira.Value(AE.Category.Id);
          if (iCat == (long)BuiltInCategory.OST_AnalyticalMember)
            m_bSelBars = true;
          if (iCat == (long)BuiltInCategory.OST_AnalyticalPanel)
            m_bSelPlates = true;
        }
      }
    }



    /// <summary>
    /// Reads every stored option into Ops. Any failure, such as a field missing from the schema or
    /// a value of the wrong type, replaces Ops with a fresh SapfirFeaOptions. Values already read
    /// are then lost too, which is why Ops is passed by ref.
    /// </summary>
    static public void ReadSapfirOptions(Schema Schema, Entity Entity, ref SapfirFeaOptions Ops)
    {
      try
      {
        Ops.fEpsIsc = Entity.Get<double>(Schema.GetField("EpsIsc"), UnitTypeId.General);
        Ops.fEpsAng = Entity.Get<double>(Schema.GetField("EpsAng"), UnitTypeId.General);
        Ops.fStepAppr = Entity.Get<double>(Schema.GetField("StepAppr"), UnitTypeId.General);
        Ops.fEpsCoinc = Entity.Get<double>(Schema.GetField("EpsCoinc"), UnitTypeId.General);
        Ops.fEpsUnion = Entity.Get<double>(Schema.GetField("EpsUnion"), UnitTypeId.General);
        // Integer fields are cast straight to the enums. The stored numbers must therefore match
        // the enum values.
        Ops.eIscMethod = (DoIsc)Entity.Get<int>(Schema.GetField("IscMethod"));
        Ops.fDLenthenBar = Entity.Get<double>(Schema.GetField("DLenthenBar"), UnitTypeId.General);
        Ops.fArbAng = Entity.Get<double>(Schema.GetField("ArbAng"), UnitTypeId.General);
        Ops.bArbAxes = Entity.Get<bool>(Schema.GetField("ArbAxes"));
        Ops.bArbBars = Entity.Get<bool>(Schema.GetField("ArbBars"));
        Ops.eIscParlBars = (IscParlBars)Entity.Get<int>(Schema.GetField("IscParlBars"));
        Ops.fIscBarR = Entity.Get<double>(Schema.GetField("IscBarR"), UnitTypeId.General);
        Ops.fLoadDiscr = Entity.Get<double>(Schema.GetField("LoadDiscr"), UnitTypeId.General);
        Ops.fLoadR = Entity.Get<double>(Schema.GetField("LoadR"), UnitTypeId.General);
        Ops.fLoadRm = Entity.Get<double>(Schema.GetField("LoadRm"), UnitTypeId.General);
        Ops.fLoadL = Entity.Get<double>(Schema.GetField("LoadL"), UnitTypeId.General);
        Ops.iRcNorms = Entity.Get<int>(Schema.GetField("RcNorms"));
        Ops.bPassDefMats = Entity.Get<bool>(Schema.GetField("PassDefMats"));
      }
      catch (System.Exception)
      {
        Ops = new SapfirFeaOptions();
      }
    }

    /// <summary>
    /// Loads the document defaults from ProjectInformation first. It then searches the selection
    /// for per-element values and passes what it found, possibly empty strings, to the same
    /// setters.
    /// </summary>
    private void GetParsFromActiveDocOrSel()
		{
		  Schema Schema = GetOrCreateDefParsEStorageSchema();

      Document Doc = m_App.ActiveUIDocument.Document; 

      Entity Entity = Doc.ProjectInformation.GetEntity(Schema);
			// A project that never saved defaults has no valid entity, so the current values of m
			// and m_Ops are kept.
			if (Entity != null && Entity.IsValid())
			{
				String BarDivStep = Entity.Get<String>(Schema.GetField("BarDivStep"));
				String triOpts = Entity.Get<String>(Schema.GetField("TriOpts"));
        ReadSapfirOptions(Schema, Entity, ref m_Ops);

        m.SetBarDivStepStr(BarDivStep);
        m.SetTriOptsStr(triOpts);
			}

      ICollection<ElementId> Ids = m_App.ActiveUIDocument.Selection.GetElementIds();
      string strBarDivStep = "";
      string triOpts2 = "";

      UpdateSelFlags();

			foreach (ElementId id in Ids)
			{
			  Element E = Doc.GetElement(id);
			  AnalyticalElement AE = E as AnalyticalElement;
			  if (AE == null)
			    AE = ExportToLira.GetAnalyticalModel(E);
			  if (AE != null)
			  {
			    // Each value is taken from the first analytical element that carries it. The
			    // empty-string check stops later elements from overwriting it.
			    if (strBarDivStep != null && strBarDivStep.Length == 0)
			    { 
			      Parameter param = AE.get_Parameter(m_s_GuidDefBarLen);
			      if (param != null)
			        strBarDivStep = param.StorageType == StorageType.Double ? Utility.ToStringC_G(param.AsDouble()) : param.AsString();
			    }
			    if (triOpts2 != null && triOpts2.Length == 0)
			    { 
			      Parameter param = AE.get_Parameter(m_s_GuidOptTriOpts);
			      if (param != null)
			        triOpts2 = param.AsString();
			    }
			    // Searching stops once both values are filled. With a single element missing
			    // either value, the whole selection is walked.
			    if (strBarDivStep != null && strBarDivStep.Length != 0
			    &&  triOpts2 != null && triOpts2.Length != 0)
            break;
        }
      }
      m.SetBarDivStepStr(strBarDivStep);
      m.SetTriOptsStr(triOpts2);
    }

		
    /// <summary>
    /// Builds a new entity and stores it with SetEntity, which replaces the stored entity as a
    /// whole. Writing to ProjectInformation needs an open transaction, which ApplyPropToSel and
    /// SetDefParsToActiveDoc_Transacted provide.
    /// </summary>
    internal void SetDefParsToActiveDoc()
		{
		  Schema Schema  = GetOrCreateDefParsEStorageSchema();
		  Entity Entity  = new Entity(Schema);

		  // When the apply-by-default box is unchecked, BarDivStep and TriOpts are not set on the
		  // new entity. The saved entity then carries no values taken from m for these two fields.
		  if (m_bDefault)
		  {
        // сохраняем информацию по раздельному заданию опций триангуляции для стержней и пластин
        Field fieldBarDivStep = Schema.GetField("BarDivStep");
        Entity.Set<String>(fieldBarDivStep, m.GetBarDivStepStr());

        Field fieldTriOpts = Schema.GetField("TriOpts");  //указывают тип элементов (стержни/пластины), для которых задаются опции
        Entity.Set<String>(fieldTriOpts, m.GetTriOptsStr());
			}


      // Every m_Ops field is written on each save, so edits made in the property grid persist here
      // too.
      Field fieldEpsIsc = Schema.GetField("EpsIsc");
      Entity.Set<double>(fieldEpsIsc, m_Ops.fEpsIsc, UnitTypeId.General);
      Field fieldEpsAng = Schema.GetField("EpsAng");
      Entity.Set<double>(fieldEpsAng, m_Ops.fEpsAng, UnitTypeId.General);
      Field fieldStepAppr = Schema.GetField("StepAppr");
      Entity.Set<double>(fieldStepAppr, m_Ops.fStepAppr, UnitTypeId.General);
      Field fieldEpsCoinc = Schema.GetField("EpsCoinc");
      Entity.Set<double>(fieldEpsCoinc, m_Ops.fEpsCoinc, UnitTypeId.General);
      Field fieldEpsUnion = Schema.GetField("EpsUnion");
      Entity.Set<double>(fieldEpsUnion, m_Ops.fEpsUnion, UnitTypeId.General);
      Field fieldIscMethod = Schema.GetField("IscMethod");
      Entity.Set<int>(fieldIscMethod, (int)m_Ops.eIscMethod);
      Field fieldDLenthenBar = Schema.GetField("DLenthenBar");
      Entity.Set<double>(fieldDLenthenBar, m_Ops.fDLenthenBar, UnitTypeId.General);
      Field fieldArbAng = Schema.GetField("ArbAng");
      Entity.Set<double>(fieldArbAng, m_Ops.fArbAng, UnitTypeId.General);
      Field fieldArbAxes = Schema.GetField("ArbAxes");
      Entity.Set<bool>(fieldArbAxes, m_Ops.bArbAxes);
      Field fieldArbBars = Schema.GetField("ArbBars");
      Entity.Set<bool>(fieldArbBars, m_Ops.bArbBars);
      Field fieldIscParlBars = Schema.GetField("IscParlBars");
      Entity.Set<int>(fieldIscParlBars, (int)m_Ops.eIscParlBars);
      Field fieldIscBarR = Schema.GetField("IscBarR");
      Entity.Set<double>(fieldIscBarR, m_Ops.fIscBarR, UnitTypeId.General);
      Field fieldLoadDiscr = Schema.GetField("LoadDiscr");
      Entity.Set<double>(fieldLoadDiscr, m_Ops.fLoadDiscr, UnitTypeId.General);
      Field fieldLoadR = Schema.GetField("LoadR");
      Entity.Set<double>(fieldLoadR, m_Ops.fLoadR, UnitTypeId.General);
      Field fieldLoadRm = Schema.GetField("LoadRm");
      Entity.Set<double>(fieldLoadRm, m_Ops.fLoadRm, UnitTypeId.General);
      Field fieldLoadL = Schema.GetField("LoadL");
      Entity.Set<double>(fieldLoadL, m_Ops.fLoadL, UnitTypeId.General);
      Field fieldRcNorms = Schema.GetField("RcNorms");
      Entity.Set<int>(fieldRcNorms, m_Ops.iRcNorms);
      Field fieldPassDefMats = Schema.GetField("PassDefMats");
      Entity.Set<bool>(fieldPassDefMats, m_Ops.bPassDefMats);

      m_App.ActiveUIDocument.Document.ProjectInformation.SetEntity(Entity);
    }


    /// <summary>
    /// Example: a language suffix of EN gives the settings folder followed by \RalriZo_EN.ini.
    /// </summary>
    static string CalcSharedParsFilePathName()
    {
      string strName = Utility.GetDir(LiraDirEnum.kSett) + "\\RalriZo_" + RalriZo.Properties.Resources.LANG_SUFFIX + ".ini";
      return strName;
    }

    /// <summary>
    /// Makes the shared-parameter definitions exist in the ZENRETIA group and binds each one to its
    /// analytical category. It runs inside the transaction opened by ApplyPropToSel.
    /// </summary>
    private void EnsureLiraSharedParametersInElsAreCreated()
		{
      if (m_App == null || m_App.ActiveUIDocument == null)
        return;
      string strFileName = CalcSharedParsFilePathName();
      // OpenSharedParameterFile needs an existing file, so an empty one is created. Close releases
      // the handle at once.
      if (!System.IO.File.Exists(strFileName))
        System.IO.File.Create(strFileName).Close();
      // This changes the application-wide shared-parameter file for the rest of the session, not
      // only for this document.
      if (m_App.Application.SharedParametersFilename != strFileName)
        m_App.Application.SharedParametersFilename = strFileName;

      DefinitionFile df = m_App.Application.OpenSharedParameterFile();
      BindingMap BindingMap = m_App.ActiveUIDocument.Document.ParameterBindings;
      DefinitionGroup DefGroup = df.Groups.get_Item("ZENRETIA");
      if (DefGroup == null)
        DefGroup = df.Groups.Create("ZENRETIA");

      ForgeTypeId eTypeText = SpecTypeId.String.Text;
      ForgeTypeId eTypeReal = SpecTypeId.Number;
      ForgeTypeId eTypeBool = SpecTypeId.Boolean.YesNo;
			ForgeTypeId eTypeInt = SpecTypeId.Int.Integer;

      // The position of each entry is its index in iParBar and iParPlate below. Reordering or
      // inserting entries must be reflected in both index arrays.
      ParData[] ParDatas = new [] {
				new ParData(Properties.Resources.PARS_SPF_MAT1, Properties.Resources.PARS_SPF_MAT_DESCR, m_s_GuidSpfMat1, eTypeText),
				new ParData(Properties.Resources.PARS_SPF_MAT2, Properties.Resources.PARS_SPF_MAT_DESCR, m_s_GuidSpfMat2, eTypeText),
        new ParData(Properties.Resources.PARS_PLATE_TRI_OPTS, Properties.Resources.PARS_PLATE_TRI_OPTS_DESCR, m_s_GuidOptTriOpts, eTypeText),
        new ParData(Properties.Resources.PARS_BAR_DIV_STEP, Properties.Resources.PARS_BAR_DIV_STEP_DESCR,  m_s_GuidDefBarLen, eTypeReal),
        new ParData(Properties.Resources.SETT_NAME_EPS_COINC1, Properties.Resources.SETT_DESCR_EPS_COINC2,  m_s_GuidEpsCoinc1, eTypeReal),
        new ParData(Properties.Resources.SETT_NAME_EPS_COINC2, Properties.Resources.SETT_DESCR_EPS_COINC2,  m_s_GuidEpsCoinc2, eTypeReal),
        new ParData(Properties.Resources.SETT_NAME_ARB1, Properties.Resources.SETT_DESCR_ARB, m_s_GuidArb1, eTypeBool),
        new ParData(Properties.Resources.SETT_NAME_ARB2, Properties.Resources.SETT_DESCR_ARB, m_s_GuidArb2, eTypeBool),
        new ParData(Properties.Resources.SETT_NAME_ARM1, Properties.Resources.SETT_DESCR_ARM, m_s_GuidArm1, eTypeText),
        new ParData(Properties.Resources.SETT_NAME_ARM2, Properties.Resources.SETT_DESCR_ARM, m_s_GuidArm2, eTypeText),
        new ParData(Properties.Resources.SETT_NAME_SUPPORT, Properties.Resources.SETT_DESCR_SUPPORT, m_s_GuidSupport, eTypeText),
        new ParData(Properties.Resources.SETT_NAME_ISC_METHOD, Properties.Resources.SETT_DESCR_ISC_METHOD, m_s_GuidIscMethod1, eTypeInt),
        new ParData(Properties.Resources.SETT_NAME_ISC_METHOD2, Properties.Resources.SETT_DESCR_ISC_METHOD, m_s_GuidIscMethod2, eTypeInt),
        new ParData(Properties.Resources.SETT_NAME_EPS_ISC, Properties.Resources.SETT_DESCR_EPS_ISC, m_s_GuidIscEpsS1, eTypeReal),
        new ParData(Properties.Resources.SETT_NAME_EPS_ISC2, Properties.Resources.SETT_DESCR_EPS_ISC, m_s_GuidIscEpsS2, eTypeReal),
        new ParData(Properties.Resources.SETT_NAME_ISC_BARLTN, Properties.Resources.SETT_DESCR_ISC_BARLTN, m_s_GuidIscBarElong, eTypeReal),
				new ParData(Properties.Resources.SETT_NAME_ISC_BAR_TR, Properties.Resources.SETT_DESCR_ISC_BAR_TR, m_s_GuidIscBarTR, eTypeReal)};


      // Example: index 3 is the bar division step and index 2 the plate meshing options. So 3 is
      // bound to members and 2 to panels.
      int[] iParBar = new int[] { 0, 11, 13, 15, 16,
																	6, 3, 4, 8};  // стержни
      int[] iParPlate = new int[] { 1, 12, 14,
																	7, 2, 5, 9, 10};  // пластины

			// Existing definitions are matched by GUID, not by name. Renamed or relocalized
			// parameters are therefore still found.
			foreach (ExternalDefinition Def in DefGroup.Definitions)
			{
        if (Def != null)
        {
          for (int i = 0; i < ParDatas.Length; i++)
          {
            Guid guid = Def.GUID;
            if (guid.CompareTo(ParDatas[i].Guid) == 0)
            {
              ParDatas[i].Def = Def;
              break;
            }
          }
        }
      }

      // Missing definitions are created with the fixed GUID so that element values written through
      // get_Parameter(Guid) find them.
      for (int i = 0; i < ParDatas.Length; i++)
			{
			  ParData PD = ParDatas[i];
				if (PD.Def == null)
				{
				  ExternalDefinitionCreationOptions op = new ExternalDefinitionCreationOptions(PD.strName, PD.eType);
          op.GUID = PD.Guid;
				  op.Description = PD.strDescr;
		      PD.Def = DefGroup.Definitions.Create(op) as ExternalDefinition;
		      // ParData is a struct, so the copy PD must be stored back or the new definition
		      // would be lost.
		      ParDatas[i] = PD;
				}
			}


      // For each bar parameter, a new instance binding to analytical members is added, or the
      // member category is added to an existing binding. Categories already present are left as
      // they are.
      Category cat1 = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item(  BuiltInCategory.OST_AnalyticalMember );
      foreach (int i in iParBar)
      {
        InstanceBinding InstanceBinding = BindingMap.get_Item(ParDatas[i].Def) as InstanceBinding;
        if (InstanceBinding == null)
        {
          CategorySet catSet = m_App.Application.Create.NewCategorySet();
          catSet.Insert(cat1);
          InstanceBinding iBinding = m_App.Application.Create.NewInstanceBinding(catSet);
          BindingMap.Insert(ParDatas[i].Def, iBinding, GroupForgeTypeId_StructuralAnalysis);
        }
        else
				if (!InstanceBinding.Categories.Contains(cat1))
        {
          CategorySet existingSet = InstanceBinding.Categories;
          if (!existingSet.Contains(cat1))
            existingSet.Insert(cat1);
          InstanceBinding iBinding = m_App.Application.Create.NewInstanceBinding(existingSet);
          BindingMap.ReInsert(ParDatas[i].Def, iBinding, GroupForgeTypeId_StructuralAnalysis);
        }
      }


      // Same procedure for panel parameters with the analytical panel category.
      Category cat2 = m_App.ActiveUIDocument.Document.Settings.Categories.get_Item( BuiltInCategory.OST_AnalyticalPanel);
      foreach (int i in iParPlate)
      {
        InstanceBinding InstanceBinding = BindingMap.get_Item(ParDatas[i].Def) as InstanceBinding;
        if (InstanceBinding == null)
        {
          CategorySet catSet = m_App.Application.Create.NewCategorySet();
          catSet.Insert(cat2);
          InstanceBinding iBinding = m_App.Application.Create.NewInstanceBinding(catSet);
          BindingMap.Insert(ParDatas[i].Def, iBinding, GroupForgeTypeId_StructuralAnalysis);
        }
        else
        if (!InstanceBinding.Categories.Contains(cat2))
        {
          CategorySet existingSet = InstanceBinding.Categories;
          if (!existingSet.Contains(cat2))
            existingSet.Insert(cat2);
          InstanceBinding iBinding = m_App.Application.Create.NewInstanceBinding(existingSet);
          BindingMap.ReInsert(ParDatas[i].Def, iBinding, GroupForgeTypeId_StructuralAnalysis);
        }
      }
    }


    /// <summary>
    /// Maps the 1-based stored value to a list index. Example: 3 selects index 2. A value past the
    /// item count, say 15 with eleven items, is shown as the text "15". Zero or a negative value
    /// selects index 6.
    /// </summary>
    private void SetRcNormsToComboBox(int iNorms)
    {
      if (iNorms >= 1 && iNorms <= comboBoxRcNorms.Items.Count)
        comboBoxRcNorms.SelectedIndex = iNorms - 1;
      else if (iNorms >= 1)
        comboBoxRcNorms.Text = iNorms.ToString();
      else
        comboBoxRcNorms.SelectedIndex = 6;
    }

    /// <summary>
    /// The controls take their values from m, m_Ops and m_bDefault. Radio buttons are set from the
    /// stored method, so a method not listed leaves all three unchecked.
    /// </summary>
    private void SetDataToCtrls()
    {
      textBoxDivideBars.Text = m.GetBarDivStepStr();
		  radioButtonMeshTriang.Checked    = (m.eTriMethod == TriMethodEnum.eTriang);
		  radioButtonMeshQuadAdapt.Checked = (m.eTriMethod == TriMethodEnum.eQuadAdapt);
		  radioButtonMeshQuad.Checked      = (m.eTriMethod == TriMethodEnum.eQuad);
		  textBoxMeshStep.Text = m.GetTriStepStr();
      checkBoxAddNewPts.Checked    = m.bAddNewPts;
      checkBoxConvertToTriangs.Checked    = m.bMakeTriangles;
		  textBoxMinTriangAngle.Text = m.GetTriAngleStr();
      checkBoxApplyByDef.Checked = m_bDefault;

      // The grid edits m_Ops directly, so no copy-back is needed before saving.
      propertyGrid1.SelectedObject = m_Ops;
      checkAssignMatByType.Checked = m_Ops.bPassDefMats;

      SetRcNormsToComboBox(m_Ops.iRcNorms);

		  Update_textBoxParVal(null, null);
		}

    /// <summary>
    /// Clears the cache and refills it with the names of materials that have analysis data. Any
    /// exception from the material application is swallowed, which can leave the list empty or only
    /// partly filled.
    /// </summary>
    static private void RefillSapfirMats()
    {
      m_s_SapfirMats.Clear();
      try
      {
        SapfirApplication app = new SapfirApplication(false);
        SapfirMaterials mats = app.GetSetMaterials();
        for (int i = 0, count = mats.GetCount(); i < count; i++)
        {
          SapfirMaterial mat = mats.GetMaterialByIndex(i);
          if (mat.HasAnalysisData())
            m_s_SapfirMats.Add(mat.GetName());
        }
      }
      catch
      { }
    }


    /// <summary>
    /// Queries the material application only when the cache is empty. Otherwise the list box is
    /// rebuilt from the cached names.
    /// </summary>
    private void UpdateMatList()
    {
      if(m_s_SapfirMats.Count == 0)
        RefillSapfirMats();
      listBoxMats.Items.Clear();
      foreach(String mat in m_s_SapfirMats)
        listBoxMats.Items.Add(mat);

      UpdateAnalytMatButtonState();
    }

    /// <summary>
    /// Static cache shared by every instance, so reopening the form can show materials without a
    /// new query.
    /// </summary>
    static private List<string> m_s_SapfirMats = new List<string>();



    /// <summary>
    /// Takes the leading number before the first '.', space or comma. Example: "5. text" gives 5.
    /// When nothing parses it returns 7, which SetRcNormsToComboBox maps back to index 6.
    /// </summary>
    private int GetRcNormsFromComboBox()
    {
      int iNorms = 7;
      String[] subStrs = comboBoxRcNorms.Text.Split(new char[] { '.', ' ', ',' });
      int iParsed;
      if (subStrs != null && subStrs.Length != 0 && int.TryParse(subStrs[0], out iParsed))
        iNorms = iParsed;
      return iNorms;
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
    /// Returns accumulated error texts, and an empty string when all checked fields parsed. Fields
    /// outside the scope of defaults and selection are not read at all.
    /// </summary>
    private string GetDataFromCtrls(TriOpts Dst, bool bGetBarDivStep)
    {
      // A null target means the form's own options are updated.
      if (Dst == null)
        Dst = m;
	    string str = "";
      // This runs on every call, including preview calls into a temporary object, so m_bDefault
      // always follows the checkbox.
      m_bDefault = checkBoxApplyByDef.Checked;
      // The bar step is checked only when requested, and only for defaults or a selection with
      // bars. Plate fields below are checked for defaults or plates.
      if (bGetBarDivStep)
      if (m_bDefault || m_bSelBars)
			{
			  if (!Dst.SetBarDivStepStr(textBoxDivideBars.Text))
				  str += RalriZo.Properties.Resources.ERR_TRI_BAR_DIV + "\n";
			}
      if (m_bDefault || m_bSelPlates)
      {
		  if (!Dst.SetTriStepStr(textBoxMeshStep.Text))
				  str += RalriZo.Properties.Resources.ERR_TRI_STEP + "\n";
		  // The minimum-angle field is parsed only for the triangulation method.
		  if (radioButtonMeshTriang.Checked && !Dst.SetTriAngleStr(textBoxMinTriangAngle.Text))
				str += RalriZo.Properties.Resources.ERR_TRI_STEP + "\n";

			// With neither of the first two radio buttons checked, the quadrilateral method is
			// chosen.
			TriMethodEnum eTri;
		  if (radioButtonMeshTriang.Checked)
        eTri = TriMethodEnum.eTriang;
			else
			if (radioButtonMeshQuadAdapt.Checked)
        eTri = TriMethodEnum.eQuadAdapt;
      else
        eTri = TriMethodEnum.eQuad;
			Dst.SetTriMethod(eTri);
      Dst.bAddNewPts    = checkBoxAddNewPts.Checked;
      Dst.bMakeTriangles = checkBoxConvertToTriangs.Checked;
      }
      return str;
    }

    /// <summary>
    /// Removing pages shifts the indices of the remaining tabs, which m_s_iLastSelIndex and the
    /// help-link table both rely on.
    /// </summary>
    private void HideTriangOptions()
    {
      tab.TabPages.Remove(tabPageTriang);
      tab.TabPages.Remove(tabPageSettings);
      tab.TabPages.Remove(tabPageMats);
    }


    /// <summary>
    /// Rebuilds the read-only preview into a throwaway object, so m is not changed while the user
    /// types. An invalid entry keeps the last valid preview text.
    /// </summary>
    private void Update_textBoxParVal(object sender, EventArgs e)
		{
      if (!m_bHandleModified)
			  return;
  	  TriOpts x = new TriOpts();
  	  if (GetDataFromCtrls(x) == "")
	      textBoxParVal.Text = x.GetTriOptsStr();

			// The image is replaced only when it differs. A method matching none of the three
			// cases keeps the previous picture.
			if (x.eTriMethod == TriMethodEnum.eTriMesher0
      && labelPicture.Image != RalriZo.Properties.Resources.mesher0)
			  labelPicture.Image = RalriZo.Properties.Resources.mesher0;
			if (x.eTriMethod == TriMethodEnum.eQuadAdapt
      && labelPicture.Image != RalriZo.Properties.Resources.mesher1)
			  labelPicture.Image = RalriZo.Properties.Resources.mesher1;
			if (x.eTriMethod == TriMethodEnum.eQuad
      && labelPicture.Image != RalriZo.Properties.Resources.mesher2)
			  labelPicture.Image = RalriZo.Properties.Resources.mesher2;
		}


    /// <summary>
    /// The three browse handlers share one save dialog. Each one sets its own filter and starting
    /// name before showing it, and on cancel the text box keeps its value.
    /// </summary>
    private void buttonBrowseForFileS2L_Click(object sender, EventArgs e)
    {
      saveFileDlg.FileName = editFileNameS2L.Text;
      saveFileDlg.Filter = RalriZo.Properties.Resources.FILTER_FILE_S2L;
      if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        editFileNameS2L.Text = saveFileDlg.FileName;
    }

    private void buttonBrowseForFileLirakm_Click(object sender, EventArgs e)
    {
      saveFileDlg.FileName = editFileNameLiraKm.Text;
      saveFileDlg.Filter = RalriZo.Properties.Resources.FILTER_FILE_LIRAKM;
      if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        editFileNameLiraKm.Text = saveFileDlg.FileName;
    }

    private void buttonBrowseForFileIfc_Click(object sender, EventArgs e)
    {
      saveFileDlg.FileName = editFileNameIfc.Text;
      saveFileDlg.Filter = RalriZo.Properties.Resources.FILTER_FILE_IFC;
      if (saveFileDlg.ShowDialog() == System.Windows.Forms.DialogResult.OK)
        editFileNameIfc.Text = saveFileDlg.FileName;
    }

    /// <summary>
    /// Opens the profile settings file from the settings folder in Notepad.
    /// </summary>
    private void buttonEdit_Click(object sender, EventArgs e)
    {
      System.Diagnostics.Process.Start("notepad.exe", Utility.GetDir(LiraDirEnum.kSett) + "\\RevitProfiles.ini");
    }


    private void buttonApplyRcNorms_Click(object sender, EventArgs e)
    {
      // The parsed norm number goes into m_Ops, and the save request then stores the whole default
      // set.
      m_Ops.iRcNorms = GetRcNormsFromComboBox();
      
      m_ExternalEventHandler.SetDefParsToActiveDocData(this, RalriZo.Properties.Resources.UNDO_ACT_TRI_OPT);
			m_ExternalEvent.Raise();
    }


    /// <summary>
    /// Wraps the save in its own transaction, named with the meshing-options undo text.
    /// </summary>
    internal void SetDefParsToActiveDoc_Transacted()
		{
			Transaction trans = new Transaction(m_App.ActiveUIDocument.Document, RalriZo.Properties.Resources.UNDO_ACT_TRI_OPT);
			trans.Start();
			SetDefParsToActiveDoc();
			trans.Commit();
		}

    private void checkAssignMatByType_CheckedChanged(object sender, EventArgs e)
    {
      // The guard stops SetDataToCtrls, which sets the box to the stored value, from queuing a
      // needless save while the form is built.
      if (m_Ops.bPassDefMats == checkAssignMatByType.Checked)
        return;
      m_Ops.bPassDefMats = checkAssignMatByType.Checked;
      m_ExternalEventHandler.SetDefParsToActiveDocData(this, RalriZo.Properties.Resources.UNDO_ACT_TRI_OPT);
      m_ExternalEvent.Raise();
    }

    /// <summary>
    /// Refresh is refused while the material application has an open document. Otherwise the cache
    /// is cleared and requeried.
    /// </summary>
    private void buttonMatsRefresh_Click(object sender, EventArgs e)
    {
      SapfirApplication app = new SapfirApplication(false);
			if (app.GetActiveDoc() != null)
			{
				System.Windows.Forms.MessageBox.Show(RalriZo.Properties.Resources.ERR_ANALYT_MAT_ACTIVE_DOC_EXIST, RalriZo.Properties.Resources.ZENRETIA, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			m_s_SapfirMats.Clear();
      UpdateMatList();
      HideEditHint();
    }

    /// <summary>
    /// Opens the material editor modally with saving enabled. The hint shown first stays visible
    /// until Refresh or Copy hides it.
    /// </summary>
    private void buttonEditMats_Click(object sender, EventArgs e)
    {
      SapfirApplication app = new SapfirApplication(true);
			if (app.GetActiveDoc() != null)
			{
				System.Windows.Forms.MessageBox.Show(RalriZo.Properties.Resources.ERR_ANALYT_MAT_ACTIVE_DOC_EXIST, RalriZo.Properties.Resources.ZENRETIA, MessageBoxButtons.OK, MessageBoxIcon.Error);
				return;
			}
			SapfirMaterialsDialog matDlg = app.GetMaterialDlg();
			matDlg.EnableSaveButton(true);
			ShowEditHint();
			matDlg.DoModal();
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
    /// Joins the selected names, each followed by CRLF, the last one included. The length check
    /// keeps an empty string away from Clipboard.SetText, which throws on it.
    /// </summary>
    private void buttonMatsCopyText_Click(object sender, EventArgs e)
    {
      String text = "";
      for(int i = 0, count = listBoxMats.Items.Count; i < count; i++)
      {
        if (listBoxMats.GetSelected(i))
          text = text + listBoxMats.Items[i]?.ToString() + "\r\n";
      }
      if (text.Length != 0)
        Clipboard.SetText(text);
      HideEditHint();
    }

    private void buttonClose4_Click(object sender, EventArgs e)
    {
      Close();
    }

    /// <summary>
    /// Assign needs exactly one selected name and a filled cache. The two items added in
    /// InitializeComponent therefore cannot be assigned before a refresh.
    /// </summary>
    private void UpdateAnalytMatButtonState()
		{
      buttonAssignMat.Enabled = (listBoxMats.SelectedIndices.Count == 1) && (m_s_SapfirMats.Count > 0);
      buttonMatsCopyText.Enabled = listBoxMats.SelectedIndices.Count > 0;
    }


    private void listBoxMats_SelectedIndexChanged(object sender, EventArgs e)
    {
      UpdateAnalytMatButtonState();
    }


    /// <summary>
    /// Does all its work in one undoable transaction named strUndoName. The selection flags come
    /// from the last UpdateSelFlags call and are not read again here.
    /// </summary>
    internal void ApplyPropToSel(bool bCreatePropsInDoc, bool bCreateProp, Object[] Props, Guid[] Guids, String strUndoName)
    {
      // Nothing to create and nothing selected means no transaction is opened.
      if (!bCreatePropsInDoc && !bCreateProp && !m_bSelBars && !m_bSelPlates)
				return;

      Transaction trans = new Transaction(m_App.ActiveUIDocument.Document, strUndoName);
			trans.Start();

      // Defaults are saved first. Parameters are then created and bound before the selection loop,
      // so newly bound parameters can already receive values.
      if (bCreatePropsInDoc)
        SetDefParsToActiveDoc();
      if (bCreateProp)
        EnsureLiraSharedParametersInElsAreCreated();

      if (m_bSelBars || m_bSelPlates)
      {
        ICollection<ElementId> Ids = m_App.ActiveUIDocument.Selection.GetElementIds();
        Document Doc = m_App.ActiveUIDocument.Document;
        foreach (ElementId id in Ids)
        {
          Element E = Doc.GetElement(id);
          AnalyticalElement AE = E as AnalyticalElement;
          if (AE == null)
            AE = ExportToLira.GetAnalyticalModel(E);
        
          if (AE != null)
          {
            for (int i = 0, len = Props.Length; i < len; i++)
            {
              // A GUID whose parameter is not bound to this element's category returns null and is
              // skipped. This lets one call target both member and panel parameters.
              Parameter param = AE.get_Parameter(Guids[i]);
              //May be Guids[i] is missing in AE
              if (param != null)
              {
                object prop = Props[i];

                // Only string, double, int and ElementId values are written. A value of any other
                // type is passed over without notice.
                if (prop.GetType() == typeof(string))
                  param.Set((string)prop);
                else if (prop.GetType() == typeof(double))
                  param.Set((double)prop);
                else if (prop.GetType() == typeof(int))
                  param.Set((int)prop);
                else if (prop.GetType() == typeof(ElementId))
                  param.Set((ElementId)prop);
              }
            }
          }
        }
      }

      trans.Commit();
    }


    private void buttonAssignMat_Click(object sender, EventArgs e)
    {
      // Index 0 is the only one, because UpdateAnalytMatButtonState enables the button only for a
      // single selection.
      int index = listBoxMats.SelectedIndices[0];
      String name = listBoxMats.Items[index].ToString();
      UpdateSelFlags();

			// The same name goes to both material GUIDs. Members receive it through the first and
			// panels through the second, since each element has only the parameter bound to its
			// category.
			m_ExternalEventHandler.SetApplyToSelData(this, false, true,
				new Object[] { name, name},
				new Guid[] { m_s_GuidSpfMat1, m_s_GuidSpfMat2},
        RalriZo.Properties.Resources.UNDO_ACT_ANALYT_MATS);
			m_ExternalEvent.Raise();
		}

    private void buttonResetMat_Click(object sender, EventArgs e)
    {
      UpdateSelFlags();

      if (!m_bSelBars && !m_bSelPlates)
        return;

      // Empty strings clear the assigned material on the selected members and panels.
      m_ExternalEventHandler.SetApplyToSelData(this, false, true,
				new object[] { "", ""},
				new Guid[] { m_s_GuidSpfMat1, m_s_GuidSpfMat2},
				RalriZo.Properties.Resources.UNDO_ACT_ANALYT_MATS);
			m_ExternalEvent.Raise();
		}

    /// <summary>
    /// Вызов окна Справка для текущей вкладки
    /// </summary>
    private void ExportToLiraForm_HelpRequested(object sender, HelpEventArgs hlpevent)
    {
      // Entries follow the tab order: meshing, settings, materials, export one, export two.
      // Removing a tab would misalign them.
      string[] strHref = new string[] { 
					"Explain/_EXPL_REVIT.htm#cmd_triang", // вкладка "Параметры триангуляции"
					"Explain/_EXPL_REVIT.htm#cmd_parameters", // вкладка "Параметры экспорта"
					"Explain/_EXPL_REVIT.htm#cmd_materials", 
					"Explain/_EXPL_REVIT.htm#cmd_export_Lira", // вкладка "Выгрузить в ZenreTia"
					"Explain/_EXPL_REVIT.htm#cmd_export_Sapfir"}; // вкладка "Выгрузить в SAPFIR FEA"
      // An index of 5 or more falls back to the first entry.
      string strHrefOut = (tab.SelectedIndex < 5) ? strHref[tab.SelectedIndex] : strHref[0];
      System.Windows.Forms.Help.ShowHelp(this, Utility.GetKmDirs().GetDir(KM.LiraDirEnum.kLiraDir_Help) + "\\LiraFEM.chm", strHrefOut);
    }

    private void buttonCreateIndividualParams_Click(object sender, EventArgs e) // кнопка в закладке 'Настройки'
    {
	    UpdateSelFlags();
			// Requests creation of the shared parameters without writing any values. The two empty
			// arrays make the selection loop write nothing.
			m_ExternalEventHandler.SetApplyToSelData(this, false, true, new object[]{},new Guid[]{}, RalriZo.Properties.Resources.UNDO_ACT_FE_GEN_PARAMS);
					m_ExternalEvent.Raise();
		}


		private void tab_SelectedIndexChanged(object sender, EventArgs e)
		{
      // Stored statically so the next form opens on this tab.
      m_s_iLastSelIndex = tab.SelectedIndex;
		}

		/// <summary>
		/// Unchecking keeps the typed path in the public field and clears the box. Checking again
		/// restores it only if the box is still empty, so a path typed meanwhile wins.
		/// </summary>
		private void checkBoxExportLirakm_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxExportLirakm.Checked)
			{
				if (editFileNameLiraKm.Text.Length == 0)
					editFileNameLiraKm.Text = m_strExportLiraKm;
			}
			else
			{
				m_strExportLiraKm = editFileNameLiraKm.Text;
				editFileNameLiraKm.Text="";
			}
		}

		private void checkBoxExportIfc_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxExportIfc.Checked)
			{
				if (editFileNameIfc.Text.Length == 0)
					editFileNameIfc.Text = m_strExportIfc;
			}
			else
			{
				m_strExportIfc = editFileNameIfc.Text;
				editFileNameIfc.Text="";
			}
		}

		private void checkBoxExportS2L_CheckedChanged(object sender, EventArgs e)
		{
			if (checkBoxExportS2L.Checked)
			{
				if (editFileNameS2L.Text.Length == 0)
					editFileNameS2L.Text = m_strExportS2L;
			}
			else
			{
				m_strExportS2L = editFileNameS2L.Text;
				editFileNameS2L.Text="";
			}
		}

		/// <summary>
		/// Paths kept while their export box is unchecked. They are public, so other code can read
		/// or set them.
		/// </summary>
		public string m_strExportLiraKm = "";
		public string m_strExportIfc = "";
		public string m_strExportS2L = "";

		/// <summary>
		/// The event is disposed here. Once the references are cleared, no queued request can reach
		/// this form again, and the owner is told the form is gone.
		/// </summary>
		private void ExportToLiraForm_FormClosed(object sender, System.EventArgs e)
		{
			m_ExternalEvent.Dispose();
			m_ExternalEvent = null;
			m_ExternalEventHandler = null;
			m_ExpObj.ExportFormClosed();
		}


    #region Windows Form Designer generated code

    private System.ComponentModel.IContainer components = null;
    private System.Windows.Forms.Button buttonExport1;
    private System.Windows.Forms.Button buttonClose1;
    private System.Windows.Forms.Button buttonOptions1;
    private System.Windows.Forms.ToolTip toolTip1;
    internal System.Windows.Forms.TextBox editFileNameS2L;
    internal System.Windows.Forms.TabControl tab;
    internal System.Windows.Forms.TabPage tabPageLira;
    internal System.Windows.Forms.TabPage tabPageSapfir;
    internal System.Windows.Forms.CheckBox checkBoxDoIntersect;
    internal System.Windows.Forms.CheckBox checkBoxDoMesh;
    internal System.Windows.Forms.CheckBox checkBoxOpenInVisor;
    internal System.Windows.Forms.CheckBox checkBoxExportS2L;
    private System.Windows.Forms.TabPage tabPageTriang;
    private System.Windows.Forms.GroupBox groupBox1;
    private System.Windows.Forms.GroupBox groupBox2;
    private System.Windows.Forms.Label label5;
    private System.Windows.Forms.TextBox textBoxMinTriangAngle;
    private System.Windows.Forms.Label label6;
    private System.Windows.Forms.CheckBox checkBoxConvertToTriangs;
    private System.Windows.Forms.CheckBox checkBoxAddNewPts;
    private System.Windows.Forms.Label label4;
    private System.Windows.Forms.TextBox textBoxMeshStep;
    private System.Windows.Forms.Label label3;
    private System.Windows.Forms.Label label8;
    private System.Windows.Forms.RadioButton radioButtonMeshQuad;
    private System.Windows.Forms.RadioButton radioButtonMeshQuadAdapt;
    private System.Windows.Forms.RadioButton radioButtonMeshTriang;
    private System.Windows.Forms.Label label9;
    private System.Windows.Forms.TextBox textBoxParVal;
    private System.Windows.Forms.Label labelPicture;
    private System.Windows.Forms.Button buttonAssign;
    private System.Windows.Forms.Button buttonClose;
    private System.Windows.Forms.Button buttonReset;
    private System.Windows.Forms.CheckBox checkBoxApplyByDef;
    private System.Windows.Forms.TextBox textBoxDivideBars;
    private System.Windows.Forms.Label label2;
    private System.Windows.Forms.Label label1;
    private System.Windows.Forms.TabPage tabPageSettings;
    private System.Windows.Forms.Button buttonOK;
    private System.Windows.Forms.Button buttonClose3;
    internal System.Windows.Forms.PropertyGrid propertyGrid1;
    private System.Windows.Forms.Label label10;
    private System.Windows.Forms.Button buttonBrowseForFileS2L;
    private System.Windows.Forms.SaveFileDialog saveFileDlg;
    private System.Windows.Forms.Label label12;
    private System.Windows.Forms.Button buttonEdit1;
    private System.Windows.Forms.TabPage tabPageMats;
    private System.Windows.Forms.Button buttonAssignMat;
    private System.Windows.Forms.Button buttonClose4;
    private System.Windows.Forms.Button buttonResetMat;
    private System.Windows.Forms.Button buttonEditMats;
    private System.Windows.Forms.ListBox listBoxMats;
    private System.Windows.Forms.Label label7;
    private System.Windows.Forms.ComboBox comboBoxRcNorms;
    private System.Windows.Forms.Label label13;
    private System.Windows.Forms.Button buttonMatsCopyText;
    private System.Windows.Forms.Button buttonApplyRcNorms;
    internal System.Windows.Forms.CheckBox checkAssignMatByType;
    private System.Windows.Forms.Button buttonMatsRefresh;
    private System.Windows.Forms.PictureBox pictureBoxMatEditInfoIcon;
    private System.Windows.Forms.Label labelMatEditHint1;
    private System.Windows.Forms.Label labelMatEditHint2;
    private System.Windows.Forms.Button buttonCreateIndividualParams;
    internal System.Windows.Forms.CheckBox checkBoxExportOnlyVisible1;
    internal System.Windows.Forms.CheckBox checkBoxExportOnlyVisible2;
    private System.Windows.Forms.Label label11;
    private System.Windows.Forms.Button buttonBrowseForFileIfc;
    private System.Windows.Forms.Button buttonBrowseForFileLirakm;
    private System.Windows.Forms.Button buttonEdit2;
    private System.Windows.Forms.Button buttonOptions2;
    internal System.Windows.Forms.CheckBox checkBoxOpenInSapfir;
    private System.Windows.Forms.Button buttonClose2;
    internal System.Windows.Forms.TextBox editFileNameIfc;
    private System.Windows.Forms.Button buttonExport2;
    internal System.Windows.Forms.CheckBox checkBoxExportLirakm;
    internal System.Windows.Forms.TextBox editFileNameLiraKm;
    internal System.Windows.Forms.CheckBox checkBoxExportIfc;

    /// <summary>
    /// Standard designer disposal of the components container, followed by the base form.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      if (disposing && (components != null))
        components.Dispose();
      base.Dispose(disposing);
    }

    /// <summary>
    /// Builds and wires all controls. Meshing fields and radio buttons feed Update_textBoxParVal.
    /// The adaptive-quad radio button and the matching mesher1 image are the initial state.
    /// </summary>
    private void InitializeComponent()
    {
      System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportToLiraForm));
      this.buttonExport1 = new System.Windows.Forms.Button();
      this.buttonClose1 = new System.Windows.Forms.Button();
      this.buttonOptions1 = new System.Windows.Forms.Button();
      this.toolTip1 = new System.Windows.Forms.ToolTip();
      this.checkBoxOpenInVisor = new System.Windows.Forms.CheckBox();
      this.checkBoxDoIntersect = new System.Windows.Forms.CheckBox();
      this.textBoxMinTriangAngle = new System.Windows.Forms.TextBox();
      this.checkBoxConvertToTriangs = new System.Windows.Forms.CheckBox();
      this.checkBoxAddNewPts = new System.Windows.Forms.CheckBox();
      this.textBoxParVal = new System.Windows.Forms.TextBox();
      this.buttonAssign = new System.Windows.Forms.Button();
      this.buttonClose = new System.Windows.Forms.Button();
      this.buttonReset = new System.Windows.Forms.Button();
      this.checkBoxApplyByDef = new System.Windows.Forms.CheckBox();
      this.textBoxDivideBars = new System.Windows.Forms.TextBox();
      this.buttonOK = new System.Windows.Forms.Button();
      this.buttonClose3 = new System.Windows.Forms.Button();
      this.tabPageSettings = new System.Windows.Forms.TabPage();
      this.label10 = new System.Windows.Forms.Label();
      this.buttonCreateIndividualParams = new System.Windows.Forms.Button();
      this.propertyGrid1 = new System.Windows.Forms.PropertyGrid();
      this.buttonAssignMat = new System.Windows.Forms.Button();
      this.buttonClose4 = new System.Windows.Forms.Button();
      this.buttonResetMat = new System.Windows.Forms.Button();
      this.buttonMatsCopyText = new System.Windows.Forms.Button();
      this.buttonEditMats = new System.Windows.Forms.Button();
      this.buttonApplyRcNorms = new System.Windows.Forms.Button();
      this.checkAssignMatByType = new System.Windows.Forms.CheckBox();
      this.buttonMatsRefresh = new System.Windows.Forms.Button();
      this.checkBoxExportOnlyVisible1 = new System.Windows.Forms.CheckBox();
      this.checkBoxExportOnlyVisible2 = new System.Windows.Forms.CheckBox();
      this.buttonExport2 = new System.Windows.Forms.Button();
      this.checkBoxOpenInSapfir = new System.Windows.Forms.CheckBox();
      this.buttonOptions2 = new System.Windows.Forms.Button();
      this.tabPageTriang = new System.Windows.Forms.TabPage();
      this.groupBox2 = new System.Windows.Forms.GroupBox();
      this.label5 = new System.Windows.Forms.Label();
      this.label6 = new System.Windows.Forms.Label();
      this.label4 = new System.Windows.Forms.Label();
      this.textBoxMeshStep = new System.Windows.Forms.TextBox();
      this.label3 = new System.Windows.Forms.Label();
      this.label8 = new System.Windows.Forms.Label();
      this.radioButtonMeshQuad = new System.Windows.Forms.RadioButton();
      this.radioButtonMeshQuadAdapt = new System.Windows.Forms.RadioButton();
      this.radioButtonMeshTriang = new System.Windows.Forms.RadioButton();
      this.label9 = new System.Windows.Forms.Label();
      this.labelPicture = new System.Windows.Forms.Label();
      this.label1 = new System.Windows.Forms.Label();
      this.groupBox1 = new System.Windows.Forms.GroupBox();
      this.label2 = new System.Windows.Forms.Label();
      this.checkBoxDoMesh = new System.Windows.Forms.CheckBox();
      this.tab = new System.Windows.Forms.TabControl();
      this.tabPageMats = new System.Windows.Forms.TabPage();
      this.pictureBoxMatEditInfoIcon = new System.Windows.Forms.PictureBox();
      this.comboBoxRcNorms = new System.Windows.Forms.ComboBox();
      this.listBoxMats = new System.Windows.Forms.ListBox();
      this.labelMatEditHint2 = new System.Windows.Forms.Label();
      this.labelMatEditHint1 = new System.Windows.Forms.Label();
      this.label13 = new System.Windows.Forms.Label();
      this.label7 = new System.Windows.Forms.Label();
      this.tabPageLira = new System.Windows.Forms.TabPage();
      this.label12 = new System.Windows.Forms.Label();
      this.buttonEdit1 = new System.Windows.Forms.Button();
      this.buttonBrowseForFileS2L = new System.Windows.Forms.Button();
      this.checkBoxExportS2L = new System.Windows.Forms.CheckBox();
      this.editFileNameS2L = new System.Windows.Forms.TextBox();
      this.tabPageSapfir = new System.Windows.Forms.TabPage();
      this.label11 = new System.Windows.Forms.Label();
      this.buttonBrowseForFileIfc = new System.Windows.Forms.Button();
      this.buttonBrowseForFileLirakm = new System.Windows.Forms.Button();
      this.buttonEdit2 = new System.Windows.Forms.Button();
      this.buttonClose2 = new System.Windows.Forms.Button();
      this.editFileNameIfc = new System.Windows.Forms.TextBox();
      this.checkBoxExportLirakm = new System.Windows.Forms.CheckBox();
      this.editFileNameLiraKm = new System.Windows.Forms.TextBox();
      this.checkBoxExportIfc = new System.Windows.Forms.CheckBox();
      this.saveFileDlg = new System.Windows.Forms.SaveFileDialog();
      this.tabPageSettings.SuspendLayout();
      this.tabPageTriang.SuspendLayout();
      this.groupBox2.SuspendLayout();
      this.groupBox1.SuspendLayout();
      this.tab.SuspendLayout();
      this.tabPageMats.SuspendLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMatEditInfoIcon)).BeginInit();
      this.tabPageLira.SuspendLayout();
      this.tabPageSapfir.SuspendLayout();
      this.SuspendLayout();
      // 
      // buttonExport1
      // 
      this.buttonExport1.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonExport1, "buttonExport1");
      this.buttonExport1.Name = "buttonExport1";
      this.toolTip1.SetToolTip(this.buttonExport1, resources.GetString("buttonExport1.ToolTip"));
      this.buttonExport1.UseVisualStyleBackColor = true;
      this.buttonExport1.Click += new System.EventHandler(this.buttonExport1_Click);
      // 
      // buttonClose1
      // 
      this.buttonClose1.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonClose1, "buttonClose1");
      this.buttonClose1.Name = "buttonClose1";
      this.buttonClose1.UseVisualStyleBackColor = true;
      this.buttonClose1.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // buttonOptions1
      // 
      resources.ApplyResources(this.buttonOptions1, "buttonOptions1");
      this.buttonOptions1.Name = "buttonOptions1";
      this.buttonOptions1.Tag = "";
      this.toolTip1.SetToolTip(this.buttonOptions1, resources.GetString("buttonOptions1.ToolTip"));
      this.buttonOptions1.UseVisualStyleBackColor = true;
      this.buttonOptions1.Click += new System.EventHandler(this.buttonOptions_Click);
      // 
      // checkBoxOpenInVisor
      // 
      resources.ApplyResources(this.checkBoxOpenInVisor, "checkBoxOpenInVisor");
      this.checkBoxOpenInVisor.Name = "checkBoxOpenInVisor";
      this.toolTip1.SetToolTip(this.checkBoxOpenInVisor, resources.GetString("checkBoxOpenInVisor.ToolTip"));
      this.checkBoxOpenInVisor.UseVisualStyleBackColor = true;
      // 
      // checkBoxDoIntersect
      // 
      resources.ApplyResources(this.checkBoxDoIntersect, "checkBoxDoIntersect");
      this.checkBoxDoIntersect.Checked = true;
      this.checkBoxDoIntersect.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDoIntersect.Name = "checkBoxDoIntersect";
      this.toolTip1.SetToolTip(this.checkBoxDoIntersect, resources.GetString("checkBoxDoIntersect.ToolTip"));
      this.checkBoxDoIntersect.UseVisualStyleBackColor = true;
      // 
      // textBoxMinTriangAngle
      // 
      resources.ApplyResources(this.textBoxMinTriangAngle, "textBoxMinTriangAngle");
      this.textBoxMinTriangAngle.Name = "textBoxMinTriangAngle";
      this.toolTip1.SetToolTip(this.textBoxMinTriangAngle, resources.GetString("textBoxMinTriangAngle.ToolTip"));
      this.textBoxMinTriangAngle.TextChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // checkBoxConvertToTriangs
      // 
      resources.ApplyResources(this.checkBoxConvertToTriangs, "checkBoxConvertToTriangs");
      this.checkBoxConvertToTriangs.Name = "checkBoxConvertToTriangs";
      this.toolTip1.SetToolTip(this.checkBoxConvertToTriangs, resources.GetString("checkBoxConvertToTriangs.ToolTip"));
      this.checkBoxConvertToTriangs.UseVisualStyleBackColor = true;
      this.checkBoxConvertToTriangs.CheckedChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // checkBoxAddNewPts
      // 
      resources.ApplyResources(this.checkBoxAddNewPts, "checkBoxAddNewPts");
      this.checkBoxAddNewPts.Checked = true;
      this.checkBoxAddNewPts.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxAddNewPts.Name = "checkBoxAddNewPts";
      this.toolTip1.SetToolTip(this.checkBoxAddNewPts, resources.GetString("checkBoxAddNewPts.ToolTip"));
      this.checkBoxAddNewPts.UseVisualStyleBackColor = true;
      this.checkBoxAddNewPts.CheckedChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // textBoxParVal
      // 
      this.textBoxParVal.ForeColor = System.Drawing.SystemColors.WindowText;
      resources.ApplyResources(this.textBoxParVal, "textBoxParVal");
      this.textBoxParVal.Name = "textBoxParVal";
      this.textBoxParVal.ReadOnly = true;
      this.toolTip1.SetToolTip(this.textBoxParVal, resources.GetString("textBoxParVal.ToolTip"));
      // 
      // buttonAssign
      // 
      resources.ApplyResources(this.buttonAssign, "buttonAssign");
      this.buttonAssign.Name = "buttonAssign";
      this.buttonAssign.Tag = "";
      this.toolTip1.SetToolTip(this.buttonAssign, resources.GetString("buttonAssign.ToolTip"));
      this.buttonAssign.UseVisualStyleBackColor = true;
      this.buttonAssign.Click += new System.EventHandler(this.buttonApply_Click);
      // 
      // buttonClose
      // 
      resources.ApplyResources(this.buttonClose, "buttonClose");
      this.buttonClose.Name = "buttonClose";
      this.buttonClose.Tag = "";
      this.toolTip1.SetToolTip(this.buttonClose, resources.GetString("buttonClose.ToolTip"));
      this.buttonClose.UseVisualStyleBackColor = true;
      this.buttonClose.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // buttonReset
      // 
      resources.ApplyResources(this.buttonReset, "buttonReset");
      this.buttonReset.Name = "buttonReset";
      this.buttonReset.Tag = "";
      this.toolTip1.SetToolTip(this.buttonReset, resources.GetString("buttonReset.ToolTip"));
      this.buttonReset.UseVisualStyleBackColor = true;
      this.buttonReset.Click += new System.EventHandler(this.buttonReset_Click);
      // 
      // checkBoxApplyByDef
      // 
      resources.ApplyResources(this.checkBoxApplyByDef, "checkBoxApplyByDef");
      this.checkBoxApplyByDef.Name = "checkBoxApplyByDef";
      this.toolTip1.SetToolTip(this.checkBoxApplyByDef, resources.GetString("checkBoxApplyByDef.ToolTip"));
      this.checkBoxApplyByDef.UseVisualStyleBackColor = true;
      // 
      // textBoxDivideBars
      // 
      resources.ApplyResources(this.textBoxDivideBars, "textBoxDivideBars");
      this.textBoxDivideBars.Name = "textBoxDivideBars";
      this.toolTip1.SetToolTip(this.textBoxDivideBars, resources.GetString("textBoxDivideBars.ToolTip"));
      // 
      // buttonOK
      // 
      resources.ApplyResources(this.buttonOK, "buttonOK");
      this.buttonOK.Name = "buttonOK";
      this.buttonOK.Tag = "";
      this.toolTip1.SetToolTip(this.buttonOK, resources.GetString("buttonOK.ToolTip"));
      this.buttonOK.UseVisualStyleBackColor = true;
      this.buttonOK.Click += new System.EventHandler(this.buttonOK_Click);
      // 
      // buttonClose3
      // 
      resources.ApplyResources(this.buttonClose3, "buttonClose3");
      this.buttonClose3.Name = "buttonClose3";
      this.buttonClose3.Tag = "";
      this.toolTip1.SetToolTip(this.buttonClose3, resources.GetString("buttonClose3.ToolTip"));
      this.buttonClose3.UseVisualStyleBackColor = true;
      this.buttonClose3.Click += new System.EventHandler(this.buttonClose3_Click);
      // 
      // tabPageSettings
      // 
      this.tabPageSettings.Controls.Add(this.label10);
      this.tabPageSettings.Controls.Add(this.buttonCreateIndividualParams);
      this.tabPageSettings.Controls.Add(this.buttonOK);
      this.tabPageSettings.Controls.Add(this.buttonClose3);
      this.tabPageSettings.Controls.Add(this.propertyGrid1);
      resources.ApplyResources(this.tabPageSettings, "tabPageSettings");
      this.tabPageSettings.Name = "tabPageSettings";
      this.toolTip1.SetToolTip(this.tabPageSettings, resources.GetString("tabPageSettings.ToolTip"));
      this.tabPageSettings.UseVisualStyleBackColor = true;
      // 
      // label10
      // 
      resources.ApplyResources(this.label10, "label10");
      this.label10.Name = "label10";
      // 
      // buttonCreateIndividualParams
      // 
      resources.ApplyResources(this.buttonCreateIndividualParams, "buttonCreateIndividualParams");
      this.buttonCreateIndividualParams.Name = "buttonCreateIndividualParams";
      this.buttonCreateIndividualParams.Tag = "";
      this.toolTip1.SetToolTip(this.buttonCreateIndividualParams, resources.GetString("buttonCreateIndividualParams.ToolTip"));
      this.buttonCreateIndividualParams.UseVisualStyleBackColor = true;
      this.buttonCreateIndividualParams.Click += new System.EventHandler(this.buttonCreateIndividualParams_Click);
      // 
      // propertyGrid1
      // 
      this.propertyGrid1.LineColor = System.Drawing.SystemColors.ControlDark;
      resources.ApplyResources(this.propertyGrid1, "propertyGrid1");
      this.propertyGrid1.Name = "propertyGrid1";
      this.propertyGrid1.PropertySort = System.Windows.Forms.PropertySort.Categorized;
      this.propertyGrid1.ToolbarVisible = false;
      // 
      // buttonAssignMat
      // 
      resources.ApplyResources(this.buttonAssignMat, "buttonAssignMat");
      this.buttonAssignMat.Name = "buttonAssignMat";
      this.buttonAssignMat.Tag = "";
      this.toolTip1.SetToolTip(this.buttonAssignMat, resources.GetString("buttonAssignMat.ToolTip"));
      this.buttonAssignMat.UseVisualStyleBackColor = true;
      this.buttonAssignMat.Click += new System.EventHandler(this.buttonAssignMat_Click);
      // 
      // buttonClose4
      // 
      resources.ApplyResources(this.buttonClose4, "buttonClose4");
      this.buttonClose4.Name = "buttonClose4";
      this.buttonClose4.Tag = "";
      this.toolTip1.SetToolTip(this.buttonClose4, resources.GetString("buttonClose4.ToolTip"));
      this.buttonClose4.UseVisualStyleBackColor = true;
      this.buttonClose4.Click += new System.EventHandler(this.buttonClose4_Click);
      // 
      // buttonResetMat
      // 
      resources.ApplyResources(this.buttonResetMat, "buttonResetMat");
      this.buttonResetMat.Name = "buttonResetMat";
      this.buttonResetMat.Tag = "";
      this.toolTip1.SetToolTip(this.buttonResetMat, resources.GetString("buttonResetMat.ToolTip"));
      this.buttonResetMat.UseVisualStyleBackColor = true;
      this.buttonResetMat.Click += new System.EventHandler(this.buttonResetMat_Click);
      // 
      // buttonMatsCopyText
      // 
      resources.ApplyResources(this.buttonMatsCopyText, "buttonMatsCopyText");
      this.buttonMatsCopyText.Name = "buttonMatsCopyText";
      this.toolTip1.SetToolTip(this.buttonMatsCopyText, resources.GetString("buttonMatsCopyText.ToolTip"));
      this.buttonMatsCopyText.UseVisualStyleBackColor = true;
      this.buttonMatsCopyText.Click += new System.EventHandler(this.buttonMatsCopyText_Click);
      // 
      // buttonEditMats
      // 
      resources.ApplyResources(this.buttonEditMats, "buttonEditMats");
      this.buttonEditMats.Name = "buttonEditMats";
      this.toolTip1.SetToolTip(this.buttonEditMats, resources.GetString("buttonEditMats.ToolTip"));
      this.buttonEditMats.UseVisualStyleBackColor = true;
      this.buttonEditMats.Click += new System.EventHandler(this.buttonEditMats_Click);
      // 
      // buttonApplyRcNorms
      // 
      resources.ApplyResources(this.buttonApplyRcNorms, "buttonApplyRcNorms");
      this.buttonApplyRcNorms.ForeColor = System.Drawing.Color.Blue;
      this.buttonApplyRcNorms.Name = "buttonApplyRcNorms";
      this.toolTip1.SetToolTip(this.buttonApplyRcNorms, resources.GetString("buttonApplyRcNorms.ToolTip"));
      this.buttonApplyRcNorms.UseVisualStyleBackColor = true;
      this.buttonApplyRcNorms.Click += new System.EventHandler(this.buttonApplyRcNorms_Click);
      // 
      // checkAssignMatByType
      // 
      resources.ApplyResources(this.checkAssignMatByType, "checkAssignMatByType");
      this.checkAssignMatByType.Name = "checkAssignMatByType";
      this.toolTip1.SetToolTip(this.checkAssignMatByType, resources.GetString("checkAssignMatByType.ToolTip"));
      this.checkAssignMatByType.UseVisualStyleBackColor = true;
      this.checkAssignMatByType.CheckedChanged += new System.EventHandler(this.checkAssignMatByType_CheckedChanged);
      // 
      // buttonMatsRefresh
      // 
      resources.ApplyResources(this.buttonMatsRefresh, "buttonMatsRefresh");
      this.buttonMatsRefresh.Name = "buttonMatsRefresh";
      this.toolTip1.SetToolTip(this.buttonMatsRefresh, resources.GetString("buttonMatsRefresh.ToolTip"));
      this.buttonMatsRefresh.UseVisualStyleBackColor = true;
      this.buttonMatsRefresh.Click += new System.EventHandler(this.buttonMatsRefresh_Click);
      // 
      // checkBoxExportOnlyVisible1
      // 
      resources.ApplyResources(this.checkBoxExportOnlyVisible1, "checkBoxExportOnlyVisible1");
      this.checkBoxExportOnlyVisible1.Name = "checkBoxExportOnlyVisible1";
      this.toolTip1.SetToolTip(this.checkBoxExportOnlyVisible1, resources.GetString("checkBoxExportOnlyVisible1.ToolTip"));
      this.checkBoxExportOnlyVisible1.UseVisualStyleBackColor = true;
      // 
      // checkBoxExportOnlyVisible2
      // 
      resources.ApplyResources(this.checkBoxExportOnlyVisible2, "checkBoxExportOnlyVisible2");
      this.checkBoxExportOnlyVisible2.Name = "checkBoxExportOnlyVisible2";
      this.toolTip1.SetToolTip(this.checkBoxExportOnlyVisible2, resources.GetString("checkBoxExportOnlyVisible2.ToolTip"));
      this.checkBoxExportOnlyVisible2.UseVisualStyleBackColor = true;
      // 
      // buttonExport2
      // 
      this.buttonExport2.DialogResult = System.Windows.Forms.DialogResult.OK;
      resources.ApplyResources(this.buttonExport2, "buttonExport2");
      this.buttonExport2.Name = "buttonExport2";
      this.toolTip1.SetToolTip(this.buttonExport2, resources.GetString("buttonExport2.ToolTip"));
      this.buttonExport2.UseVisualStyleBackColor = true;
      this.buttonExport2.Click += new System.EventHandler(this.buttonExport2_Click);
      // 
      // checkBoxOpenInSapfir
      // 
      resources.ApplyResources(this.checkBoxOpenInSapfir, "checkBoxOpenInSapfir");
      this.checkBoxOpenInSapfir.Name = "checkBoxOpenInSapfir";
      this.toolTip1.SetToolTip(this.checkBoxOpenInSapfir, resources.GetString("checkBoxOpenInSapfir.ToolTip"));
      this.checkBoxOpenInSapfir.UseVisualStyleBackColor = true;
      this.checkBoxOpenInSapfir.CheckedChanged += new System.EventHandler(this.checkBoxOpenInSapfir_CheckedChanged);
      // 
      // buttonOptions2
      // 
      resources.ApplyResources(this.buttonOptions2, "buttonOptions2");
      this.buttonOptions2.Name = "buttonOptions2";
      this.buttonOptions2.Tag = "";
      this.toolTip1.SetToolTip(this.buttonOptions2, resources.GetString("buttonOptions2.ToolTip"));
      this.buttonOptions2.UseVisualStyleBackColor = true;
      this.buttonOptions2.Click += new System.EventHandler(this.buttonOptions_Click);
      // 
      // tabPageTriang
      // 
      this.tabPageTriang.Controls.Add(this.groupBox2);
      this.tabPageTriang.Controls.Add(this.buttonAssign);
      this.tabPageTriang.Controls.Add(this.buttonClose);
      this.tabPageTriang.Controls.Add(this.buttonReset);
      this.tabPageTriang.Controls.Add(this.checkBoxApplyByDef);
      this.tabPageTriang.Controls.Add(this.textBoxDivideBars);
      this.tabPageTriang.Controls.Add(this.label1);
      this.tabPageTriang.Controls.Add(this.groupBox1);
      resources.ApplyResources(this.tabPageTriang, "tabPageTriang");
      this.tabPageTriang.Name = "tabPageTriang";
      this.tabPageTriang.UseVisualStyleBackColor = true;
      // 
      // groupBox2
      // 
      this.groupBox2.Controls.Add(this.label5);
      this.groupBox2.Controls.Add(this.textBoxMinTriangAngle);
      this.groupBox2.Controls.Add(this.label6);
      this.groupBox2.Controls.Add(this.checkBoxConvertToTriangs);
      this.groupBox2.Controls.Add(this.checkBoxAddNewPts);
      this.groupBox2.Controls.Add(this.label4);
      this.groupBox2.Controls.Add(this.textBoxMeshStep);
      this.groupBox2.Controls.Add(this.label3);
      this.groupBox2.Controls.Add(this.label8);
      this.groupBox2.Controls.Add(this.radioButtonMeshQuad);
      this.groupBox2.Controls.Add(this.radioButtonMeshQuadAdapt);
      this.groupBox2.Controls.Add(this.radioButtonMeshTriang);
      this.groupBox2.Controls.Add(this.label9);
      this.groupBox2.Controls.Add(this.textBoxParVal);
      this.groupBox2.Controls.Add(this.labelPicture);
      resources.ApplyResources(this.groupBox2, "groupBox2");
      this.groupBox2.Name = "groupBox2";
      this.groupBox2.TabStop = false;
      // 
      // label5
      // 
      resources.ApplyResources(this.label5, "label5");
      this.label5.Name = "label5";
      // 
      // label6
      // 
      resources.ApplyResources(this.label6, "label6");
      this.label6.Name = "label6";
      // 
      // label4
      // 
      resources.ApplyResources(this.label4, "label4");
      this.label4.Name = "label4";
      // 
      // textBoxMeshStep
      // 
      resources.ApplyResources(this.textBoxMeshStep, "textBoxMeshStep");
      this.textBoxMeshStep.Name = "textBoxMeshStep";
      this.textBoxMeshStep.TextChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // label3
      // 
      resources.ApplyResources(this.label3, "label3");
      this.label3.Name = "label3";
      // 
      // label8
      // 
      resources.ApplyResources(this.label8, "label8");
      this.label8.Name = "label8";
      // 
      // radioButtonMeshQuad
      // 
      resources.ApplyResources(this.radioButtonMeshQuad, "radioButtonMeshQuad");
      this.radioButtonMeshQuad.Name = "radioButtonMeshQuad";
      this.radioButtonMeshQuad.UseVisualStyleBackColor = true;
      this.radioButtonMeshQuad.CheckedChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // radioButtonMeshQuadAdapt
      // 
      resources.ApplyResources(this.radioButtonMeshQuadAdapt, "radioButtonMeshQuadAdapt");
      this.radioButtonMeshQuadAdapt.Checked = true;
      this.radioButtonMeshQuadAdapt.Name = "radioButtonMeshQuadAdapt";
      this.radioButtonMeshQuadAdapt.TabStop = true;
      this.radioButtonMeshQuadAdapt.UseVisualStyleBackColor = true;
      this.radioButtonMeshQuadAdapt.CheckedChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // radioButtonMeshTriang
      // 
      resources.ApplyResources(this.radioButtonMeshTriang, "radioButtonMeshTriang");
      this.radioButtonMeshTriang.Name = "radioButtonMeshTriang";
      this.radioButtonMeshTriang.UseVisualStyleBackColor = true;
      this.radioButtonMeshTriang.CheckedChanged += new System.EventHandler(this.Update_textBoxParVal);
      // 
      // label9
      // 
      resources.ApplyResources(this.label9, "label9");
      this.label9.ForeColor = System.Drawing.SystemColors.GrayText;
      this.label9.Name = "label9";
      // 
      // labelPicture
      // 
      this.labelPicture.Image = RalriZo.Properties.Resources.mesher1;
      resources.ApplyResources(this.labelPicture, "labelPicture");
      this.labelPicture.Name = "labelPicture";
      // 
      // label1
      // 
      resources.ApplyResources(this.label1, "label1");
      this.label1.Name = "label1";
      // 
      // groupBox1
      // 
      this.groupBox1.Controls.Add(this.label2);
      resources.ApplyResources(this.groupBox1, "groupBox1");
      this.groupBox1.Name = "groupBox1";
      this.groupBox1.TabStop = false;
      // 
      // label2
      // 
      resources.ApplyResources(this.label2, "label2");
      this.label2.Name = "label2";
      // 
      // checkBoxDoMesh
      // 
      resources.ApplyResources(this.checkBoxDoMesh, "checkBoxDoMesh");
      this.checkBoxDoMesh.Checked = true;
      this.checkBoxDoMesh.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxDoMesh.Name = "checkBoxDoMesh";
      this.checkBoxDoMesh.UseVisualStyleBackColor = true;
      // 
      // tab
      // 
      this.tab.Controls.Add(this.tabPageTriang);
      this.tab.Controls.Add(this.tabPageSettings);
      this.tab.Controls.Add(this.tabPageMats);
      this.tab.Controls.Add(this.tabPageLira);
      this.tab.Controls.Add(this.tabPageSapfir);
      resources.ApplyResources(this.tab, "tab");
      this.tab.Name = "tab";
      this.tab.SelectedIndex = 0;
      this.tab.SelectedIndexChanged += new System.EventHandler(this.tab_SelectedIndexChanged);
      // 
      // tabPageMats
      // 
      this.tabPageMats.Controls.Add(this.pictureBoxMatEditInfoIcon);
      this.tabPageMats.Controls.Add(this.checkAssignMatByType);
      this.tabPageMats.Controls.Add(this.comboBoxRcNorms);
      this.tabPageMats.Controls.Add(this.buttonAssignMat);
      this.tabPageMats.Controls.Add(this.buttonClose4);
      this.tabPageMats.Controls.Add(this.buttonResetMat);
      this.tabPageMats.Controls.Add(this.buttonApplyRcNorms);
      this.tabPageMats.Controls.Add(this.buttonMatsCopyText);
      this.tabPageMats.Controls.Add(this.buttonMatsRefresh);
      this.tabPageMats.Controls.Add(this.buttonEditMats);
      this.tabPageMats.Controls.Add(this.listBoxMats);
      this.tabPageMats.Controls.Add(this.labelMatEditHint2);
      this.tabPageMats.Controls.Add(this.labelMatEditHint1);
      this.tabPageMats.Controls.Add(this.label13);
      this.tabPageMats.Controls.Add(this.label7);
      resources.ApplyResources(this.tabPageMats, "tabPageMats");
      this.tabPageMats.Name = "tabPageMats";
      this.tabPageMats.UseVisualStyleBackColor = true;
      // 
      // pictureBoxMatEditInfoIcon
      // 
      resources.ApplyResources(this.pictureBoxMatEditInfoIcon, "pictureBoxMatEditInfoIcon");
      this.pictureBoxMatEditInfoIcon.Image = RalriZo.Properties.Resources.IconInfo;
      this.pictureBoxMatEditInfoIcon.Name = "pictureBoxMatEditInfoIcon";
      this.pictureBoxMatEditInfoIcon.TabStop = false;
      // 
      // comboBoxRcNorms
      // 
      this.comboBoxRcNorms.ForeColor = System.Drawing.Color.Blue;
      this.comboBoxRcNorms.FormattingEnabled = true;
      this.comboBoxRcNorms.Items.AddRange(new object[] {
            resources.GetString("comboBoxRcNorms.Items"),
            resources.GetString("comboBoxRcNorms.Items1"),
            resources.GetString("comboBoxRcNorms.Items2"),
            resources.GetString("comboBoxRcNorms.Items3"),
            resources.GetString("comboBoxRcNorms.Items4"),
            resources.GetString("comboBoxRcNorms.Items5"),
            resources.GetString("comboBoxRcNorms.Items6"),
            resources.GetString("comboBoxRcNorms.Items7"),
            resources.GetString("comboBoxRcNorms.Items8"),
            resources.GetString("comboBoxRcNorms.Items9"),
            resources.GetString("comboBoxRcNorms.Items10")});
      resources.ApplyResources(this.comboBoxRcNorms, "comboBoxRcNorms");
      this.comboBoxRcNorms.Name = "comboBoxRcNorms";
      // 
      // listBoxMats
      // 
      this.listBoxMats.FormattingEnabled = true;
      this.listBoxMats.Items.AddRange(new object[] {
            resources.GetString("listBoxMats.Items"),
            resources.GetString("listBoxMats.Items1")});
      resources.ApplyResources(this.listBoxMats, "listBoxMats");
      this.listBoxMats.Name = "listBoxMats";
      this.listBoxMats.SelectionMode = System.Windows.Forms.SelectionMode.MultiExtended;
      this.listBoxMats.SelectedIndexChanged += new System.EventHandler(this.listBoxMats_SelectedIndexChanged);
      // 
      // labelMatEditHint2
      // 
      resources.ApplyResources(this.labelMatEditHint2, "labelMatEditHint2");
      this.labelMatEditHint2.Name = "labelMatEditHint2";
      // 
      // labelMatEditHint1
      // 
      resources.ApplyResources(this.labelMatEditHint1, "labelMatEditHint1");
      this.labelMatEditHint1.Name = "labelMatEditHint1";
      // 
      // label13
      // 
      resources.ApplyResources(this.label13, "label13");
      this.label13.ForeColor = System.Drawing.Color.Blue;
      this.label13.Name = "label13";
      // 
      // label7
      // 
      resources.ApplyResources(this.label7, "label7");
      this.label7.Name = "label7";
      // 
      // tabPageLira
      // 
      this.tabPageLira.Controls.Add(this.label12);
      this.tabPageLira.Controls.Add(this.buttonEdit1);
      this.tabPageLira.Controls.Add(this.buttonBrowseForFileS2L);
      this.tabPageLira.Controls.Add(this.checkBoxExportOnlyVisible1);
      this.tabPageLira.Controls.Add(this.checkBoxExportS2L);
      this.tabPageLira.Controls.Add(this.buttonOptions1);
      this.tabPageLira.Controls.Add(this.buttonClose1);
      this.tabPageLira.Controls.Add(this.checkBoxOpenInVisor);
      this.tabPageLira.Controls.Add(this.buttonExport1);
      this.tabPageLira.Controls.Add(this.checkBoxDoIntersect);
      this.tabPageLira.Controls.Add(this.checkBoxDoMesh);
      this.tabPageLira.Controls.Add(this.editFileNameS2L);
      resources.ApplyResources(this.tabPageLira, "tabPageLira");
      this.tabPageLira.Name = "tabPageLira";
      this.tabPageLira.UseVisualStyleBackColor = true;
      // 
      // label12
      // 
      resources.ApplyResources(this.label12, "label12");
      this.label12.Name = "label12";
      // 
      // buttonEdit1
      // 
      resources.ApplyResources(this.buttonEdit1, "buttonEdit1");
      this.buttonEdit1.Name = "buttonEdit1";
      this.buttonEdit1.UseVisualStyleBackColor = true;
      this.buttonEdit1.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // buttonBrowseForFileS2L
      // 
      resources.ApplyResources(this.buttonBrowseForFileS2L, "buttonBrowseForFileS2L");
      this.buttonBrowseForFileS2L.Name = "buttonBrowseForFileS2L";
      this.buttonBrowseForFileS2L.UseVisualStyleBackColor = true;
      this.buttonBrowseForFileS2L.Click += new System.EventHandler(this.buttonBrowseForFileS2L_Click);
      // 
      // checkBoxExportS2L
      // 
      resources.ApplyResources(this.checkBoxExportS2L, "checkBoxExportS2L");
      this.checkBoxExportS2L.Checked = true;
      this.checkBoxExportS2L.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxExportS2L.Name = "checkBoxExportS2L";
      this.checkBoxExportS2L.UseVisualStyleBackColor = true;
      this.checkBoxExportS2L.CheckedChanged += new System.EventHandler(this.checkBoxExportS2L_CheckedChanged);
      // 
      // editFileNameS2L
      // 
      resources.ApplyResources(this.editFileNameS2L, "editFileNameS2L");
      this.editFileNameS2L.Name = "editFileNameS2L";
      // 
      // tabPageSapfir
      // 
      this.tabPageSapfir.Controls.Add(this.checkBoxExportOnlyVisible2);
      this.tabPageSapfir.Controls.Add(this.label11);
      this.tabPageSapfir.Controls.Add(this.buttonBrowseForFileIfc);
      this.tabPageSapfir.Controls.Add(this.buttonBrowseForFileLirakm);
      this.tabPageSapfir.Controls.Add(this.buttonEdit2);
      this.tabPageSapfir.Controls.Add(this.buttonOptions2);
      this.tabPageSapfir.Controls.Add(this.checkBoxOpenInSapfir);
      this.tabPageSapfir.Controls.Add(this.buttonClose2);
      this.tabPageSapfir.Controls.Add(this.editFileNameIfc);
      this.tabPageSapfir.Controls.Add(this.buttonExport2);
      this.tabPageSapfir.Controls.Add(this.checkBoxExportLirakm);
      this.tabPageSapfir.Controls.Add(this.editFileNameLiraKm);
      this.tabPageSapfir.Controls.Add(this.checkBoxExportIfc);
      resources.ApplyResources(this.tabPageSapfir, "tabPageSapfir");
      this.tabPageSapfir.Name = "tabPageSapfir";
      this.tabPageSapfir.UseVisualStyleBackColor = true;
      // 
      // label11
      // 
      resources.ApplyResources(this.label11, "label11");
      this.label11.Name = "label11";
      // 
      // buttonBrowseForFileIfc
      // 
      resources.ApplyResources(this.buttonBrowseForFileIfc, "buttonBrowseForFileIfc");
      this.buttonBrowseForFileIfc.Name = "buttonBrowseForFileIfc";
      this.buttonBrowseForFileIfc.UseVisualStyleBackColor = true;
      this.buttonBrowseForFileIfc.Click += new System.EventHandler(this.buttonBrowseForFileIfc_Click);
      // 
      // buttonBrowseForFileLirakm
      // 
      resources.ApplyResources(this.buttonBrowseForFileLirakm, "buttonBrowseForFileLirakm");
      this.buttonBrowseForFileLirakm.Name = "buttonBrowseForFileLirakm";
      this.buttonBrowseForFileLirakm.UseVisualStyleBackColor = true;
      this.buttonBrowseForFileLirakm.Click += new System.EventHandler(this.buttonBrowseForFileLirakm_Click);
      // 
      // buttonEdit2
      // 
      resources.ApplyResources(this.buttonEdit2, "buttonEdit2");
      this.buttonEdit2.Name = "buttonEdit2";
      this.buttonEdit2.UseVisualStyleBackColor = true;
      this.buttonEdit2.Click += new System.EventHandler(this.buttonEdit_Click);
      // 
      // buttonClose2
      // 
      this.buttonClose2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
      resources.ApplyResources(this.buttonClose2, "buttonClose2");
      this.buttonClose2.Name = "buttonClose2";
      this.buttonClose2.UseVisualStyleBackColor = true;
      this.buttonClose2.Click += new System.EventHandler(this.buttonClose_Click);
      // 
      // editFileNameIfc
      // 
      resources.ApplyResources(this.editFileNameIfc, "editFileNameIfc");
      this.editFileNameIfc.Name = "editFileNameIfc";
      // 
      // checkBoxExportLirakm
      // 
      resources.ApplyResources(this.checkBoxExportLirakm, "checkBoxExportLirakm");
      this.checkBoxExportLirakm.Checked = true;
      this.checkBoxExportLirakm.CheckState = System.Windows.Forms.CheckState.Checked;
      this.checkBoxExportLirakm.Name = "checkBoxExportLirakm";
      this.checkBoxExportLirakm.UseVisualStyleBackColor = true;
      this.checkBoxExportLirakm.CheckedChanged += new System.EventHandler(this.checkBoxExportLirakm_CheckedChanged);
      // 
      // editFileNameLiraKm
      // 
      resources.ApplyResources(this.editFileNameLiraKm, "editFileNameLiraKm");
      this.editFileNameLiraKm.Name = "editFileNameLiraKm";
      // 
      // checkBoxExportIfc
      // 
      resources.ApplyResources(this.checkBoxExportIfc, "checkBoxExportIfc");
      this.checkBoxExportIfc.Name = "checkBoxExportIfc";
      this.checkBoxExportIfc.UseVisualStyleBackColor = true;
      this.checkBoxExportIfc.CheckedChanged += new System.EventHandler(this.checkBoxExportIfc_CheckedChanged);
      // 
      // ExportToLiraForm
      // 
      resources.ApplyResources(this, "$this");
      this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
      this.Controls.Add(this.tab);
      this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
      this.MaximizeBox = false;
      this.MinimizeBox = false;
      this.Name = "ExportToLiraForm";
      this.ShowInTaskbar = false;
      this.FormClosed += new System.Windows.Forms.FormClosedEventHandler(this.ExportToLiraForm_FormClosed);
      this.HelpRequested += new System.Windows.Forms.HelpEventHandler(this.ExportToLiraForm_HelpRequested);
      this.tabPageSettings.ResumeLayout(false);
      this.tabPageSettings.PerformLayout();
      this.tabPageTriang.ResumeLayout(false);
      this.tabPageTriang.PerformLayout();
      this.groupBox2.ResumeLayout(false);
      this.groupBox2.PerformLayout();
      this.groupBox1.ResumeLayout(false);
      this.groupBox1.PerformLayout();
      this.tab.ResumeLayout(false);
      this.tabPageMats.ResumeLayout(false);
      this.tabPageMats.PerformLayout();
      ((System.ComponentModel.ISupportInitialize)(this.pictureBoxMatEditInfoIcon)).EndInit();
      this.tabPageLira.ResumeLayout(false);
      this.tabPageLira.PerformLayout();
      this.tabPageSapfir.ResumeLayout(false);
      this.tabPageSapfir.PerformLayout();
      this.ResumeLayout(false);
    }

    #endregion
	}
}
