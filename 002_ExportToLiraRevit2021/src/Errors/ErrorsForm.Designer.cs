namespace RalriZo
{
    partial class ErrorsForm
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
            this.components = new System.ComponentModel.Container();
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ErrorsForm));
            this.m_Splitter1 = new System.Windows.Forms.SplitContainer();
            this.m_LbErrs = new System.Windows.Forms.ListBox();
            this.m_LbEls = new System.Windows.Forms.ListBox();
            this.m_Label1 = new System.Windows.Forms.Label();
            this.m_BtnSelect = new System.Windows.Forms.Button();
            this.m_Label2 = new System.Windows.Forms.Label();
            this.buttonSave = new System.Windows.Forms.Button();
            this.saveFileDialog = new System.Windows.Forms.SaveFileDialog();
            this.toolTip1 = new System.Windows.Forms.ToolTip(this.components);
            this.m_Splitter1.Panel1.SuspendLayout();
            this.m_Splitter1.Panel2.SuspendLayout();
            this.m_Splitter1.SuspendLayout();
            this.SuspendLayout();
            // 
            // m_Splitter1
            // 
            resources.ApplyResources(this.m_Splitter1, "m_Splitter1");
            this.m_Splitter1.Name = "m_Splitter1";
            // 
            // m_Splitter1.Panel1
            // 
            this.m_Splitter1.Panel1.Controls.Add(this.m_LbErrs);
            // 
            // m_Splitter1.Panel2
            // 
            this.m_Splitter1.Panel2.Controls.Add(this.m_LbEls);
            // 
            // m_LbErrs
            // 
            resources.ApplyResources(this.m_LbErrs, "m_LbErrs");
            this.m_LbErrs.FormattingEnabled = true;
            this.m_LbErrs.Name = "m_LbErrs";
            this.m_LbErrs.SelectedIndexChanged += new System.EventHandler(this.LbErrs_SelectedIndexChanged);
            this.m_LbErrs.DoubleClick += new System.EventHandler(this.LbErrs_DoubleClick);
            // 
            // m_LbEls
            // 
            resources.ApplyResources(this.m_LbEls, "m_LbEls");
            this.m_LbEls.FormattingEnabled = true;
            this.m_LbEls.Name = "m_LbEls";
            this.m_LbEls.SelectionMode = System.Windows.Forms.SelectionMode.MultiSimple;
            this.m_LbEls.DoubleClick += new System.EventHandler(this.LbEls_DoubleClick);
            // 
            // m_Label1
            // 
            resources.ApplyResources(this.m_Label1, "m_Label1");
            this.m_Label1.Name = "m_Label1";
            // 
            // m_BtnSelect
            // 
            resources.ApplyResources(this.m_BtnSelect, "m_BtnSelect");
            this.m_BtnSelect.Name = "m_BtnSelect";
            this.m_BtnSelect.UseVisualStyleBackColor = true;
            this.m_BtnSelect.Click += new System.EventHandler(this.BtnSelect_Click);
            // 
            // m_Label2
            // 
            resources.ApplyResources(this.m_Label2, "m_Label2");
            this.m_Label2.Name = "m_Label2";
            // 
            // buttonSave
            // 
            resources.ApplyResources(this.buttonSave, "buttonSave");
            this.buttonSave.Name = "buttonSave";
            this.toolTip1.SetToolTip(this.buttonSave, resources.GetString("buttonSave.ToolTip"));
            this.buttonSave.UseVisualStyleBackColor = true;
            this.buttonSave.Click += new System.EventHandler(this.BtnSave_Click);
            // 
            // saveFileDialog
            // 
            resources.ApplyResources(this.saveFileDialog, "saveFileDialog");
            // 
            // ErrorsForm
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.m_Splitter1);
            this.Controls.Add(this.m_Label2);
            this.Controls.Add(this.buttonSave);
            this.Controls.Add(this.m_BtnSelect);
            this.Controls.Add(this.m_Label1);
            this.Name = "ErrorsForm";
            this.m_Splitter1.Panel1.ResumeLayout(false);
            this.m_Splitter1.Panel2.ResumeLayout(false);
            this.m_Splitter1.ResumeLayout(false);
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private System.Windows.Forms.Label m_Label1;
        private System.Windows.Forms.Button m_BtnSelect;
        private System.Windows.Forms.Label m_Label2;
        private System.Windows.Forms.SplitContainer m_Splitter1;
        private System.Windows.Forms.ListBox m_LbErrs;
        private System.Windows.Forms.ListBox m_LbEls;
        private System.Windows.Forms.Button buttonSave;
        private System.Windows.Forms.SaveFileDialog saveFileDialog;
        private System.Windows.Forms.ToolTip toolTip1;

    }
}
