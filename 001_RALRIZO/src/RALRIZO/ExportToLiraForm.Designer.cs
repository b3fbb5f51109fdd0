using RalriZo.Properties;

namespace RalriZo
{
    partial class ExportToLiraForm
    {
        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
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
            this.labelPicture.Image = global::RalriZo.Properties.Resources.mesher1;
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
            this.pictureBoxMatEditInfoIcon.Image = global::RalriZo.Properties.Resources.IconInfo;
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
    }
}
