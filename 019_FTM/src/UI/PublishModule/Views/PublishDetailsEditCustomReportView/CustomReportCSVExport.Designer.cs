namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
    partial class CustomReportCSVExport
    {
        private System.ComponentModel.IContainer components = null;
        private System.Windows.Forms.Button button1;
        private System.Windows.Forms.Button button2;
        private System.Windows.Forms.RadioButton radioColumns;
        private System.Windows.Forms.RadioButton radioRows;
        private System.Windows.Forms.SaveFileDialog dlgSaveCSV;
        private System.Windows.Forms.Button btnHelp;
        private System.Windows.Forms.HelpProvider helpProvider;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CustomReportCSVExport));
            this.button1 = new System.Windows.Forms.Button();
            this.button2 = new System.Windows.Forms.Button();
            this.radioColumns = new System.Windows.Forms.RadioButton();
            this.radioRows = new System.Windows.Forms.RadioButton();
            this.dlgSaveCSV = new System.Windows.Forms.SaveFileDialog();
            this.btnHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.SuspendLayout();
            // 
            // button1
            // 
            resources.ApplyResources(this.button1, "button1");
            this.button1.Name = "button1";
            this.button1.UseVisualStyleBackColor = true;
            this.button1.Click += new System.EventHandler(this.button1_Click);
            this.button1.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomReportCSVExport_PreviewKeyDown);
            // 
            // button2
            // 
            resources.ApplyResources(this.button2, "button2");
            this.button2.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.button2.Name = "button2";
            this.button2.UseVisualStyleBackColor = true;
            this.button2.Click += new System.EventHandler(this.button2_Click);
            this.button2.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomReportCSVExport_PreviewKeyDown);
            // 
            // radioColumns
            // 
            resources.ApplyResources(this.radioColumns, "radioColumns");
            this.radioColumns.Checked = true;
            this.radioColumns.Name = "radioColumns";
            this.radioColumns.TabStop = true;
            this.radioColumns.UseVisualStyleBackColor = true;
            this.radioColumns.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomReportCSVExport_PreviewKeyDown);
            // 
            // radioRows
            // 
            resources.ApplyResources(this.radioRows, "radioRows");
            this.radioRows.Name = "radioRows";
            this.radioRows.UseVisualStyleBackColor = true;
            this.radioRows.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomReportCSVExport_PreviewKeyDown);
            // 
            // dlgSaveCSV
            // 
            this.dlgSaveCSV.DefaultExt = "csv";
            this.dlgSaveCSV.FileName = "Custom Report";
            resources.ApplyResources(this.dlgSaveCSV, "dlgSaveCSV");
            this.dlgSaveCSV.RestoreDirectory = true;
            this.dlgSaveCSV.SupportMultiDottedExtensions = true;
            // 
            // btnHelp
            // 
            resources.ApplyResources(this.btnHelp, "btnHelp");
            this.btnHelp.Name = "btnHelp";
            this.btnHelp.UseVisualStyleBackColor = true;
            this.btnHelp.Click += new System.EventHandler(this.btnHelp_Click);
            // 
            // CustomReportCSVExport
            // 
            this.AcceptButton = this.button1;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.button2;
            this.Controls.Add(this.btnHelp);
            this.Controls.Add(this.radioRows);
            this.Controls.Add(this.radioColumns);
            this.Controls.Add(this.button2);
            this.Controls.Add(this.button1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "CustomReportCSVExport";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowIcon = false;
            this.PreviewKeyDown += new System.Windows.Forms.PreviewKeyDownEventHandler(this.CustomReportCSVExport_PreviewKeyDown);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion
    }
}
