namespace FTM.UI.PlanModule
{
    partial class ExportDialog
    {
        private System.ComponentModel.IContainer components = null;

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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ExportDialog));
            this.dlgSavePath = new System.Windows.Forms.SaveFileDialog();
            this.groupBox1 = new System.Windows.Forms.GroupBox();
            this.radioSavedFilter = new System.Windows.Forms.RadioButton();
            this.btnSelect = new System.Windows.Forms.Button();
            this.label2 = new System.Windows.Forms.Label();
            this.listSelected = new System.Windows.Forms.ListBox();
            this.chkOnlySelectedItems = new System.Windows.Forms.CheckBox();
            this.radioSelected = new System.Windows.Forms.RadioButton();
            this.radioAll = new System.Windows.Forms.RadioButton();
            this.label3 = new System.Windows.Forms.Label();
            this.comboExportFormat = new System.Windows.Forms.ComboBox();
            this.chkIncludePrivateFacts = new System.Windows.Forms.CheckBox();
            this.chkIncludePrivateNotes = new System.Windows.Forms.CheckBox();
            this.chkIncludeMediaFiles = new System.Windows.Forms.CheckBox();
            this.chkIncludeTasks = new System.Windows.Forms.CheckBox();
            this.btnOK = new System.Windows.Forms.Button();
            this.btnCancel = new System.Windows.Forms.Button();
            this.chkPrivatizeLivingPeople = new System.Windows.Forms.CheckBox();
            this.buttonHelp = new System.Windows.Forms.Button();
            this.helpProvider = new System.Windows.Forms.HelpProvider();
            this.chkIncludePublications = new System.Windows.Forms.CheckBox();
            this.chkIncludePrivateMedia = new System.Windows.Forms.CheckBox();
            this.chkEnablePassword = new System.Windows.Forms.CheckBox();
            this.label1 = new System.Windows.Forms.Label();
            this.txtPassword = new System.Windows.Forms.TextBox();
            this.txtConfirmPassword = new System.Windows.Forms.TextBox();
            this.label5 = new System.Windows.Forms.Label();
            this.label6 = new System.Windows.Forms.Label();
            this.panelPasswordEntering = new System.Windows.Forms.Panel();
            this.panelPassworAndConfirm = new System.Windows.Forms.Panel();
            this.labelPasswordInvalid = new System.Windows.Forms.Label();
            this.groupBox2 = new System.Windows.Forms.GroupBox();
            this.elementHost = new System.Windows.Forms.Integration.ElementHost();
            this.groupBox1.SuspendLayout();
            this.panelPasswordEntering.SuspendLayout();
            this.panelPassworAndConfirm.SuspendLayout();
            this.groupBox2.SuspendLayout();
            this.SuspendLayout();
            // 
            // dlgSavePath
            // 
            this.dlgSavePath.DefaultExt = "ged";
            resources.ApplyResources(this.dlgSavePath, "dlgSavePath");
            this.dlgSavePath.RestoreDirectory = true;
            this.dlgSavePath.SupportMultiDottedExtensions = true;
            // 
            // groupBox1
            // 
            resources.ApplyResources(this.groupBox1, "groupBox1");
            this.groupBox1.Controls.Add(this.elementHost);
            this.groupBox1.Controls.Add(this.radioSavedFilter);
            this.groupBox1.Controls.Add(this.btnSelect);
            this.groupBox1.Controls.Add(this.label2);
            this.groupBox1.Controls.Add(this.listSelected);
            this.groupBox1.Controls.Add(this.chkOnlySelectedItems);
            this.groupBox1.Controls.Add(this.radioSelected);
            this.groupBox1.Controls.Add(this.radioAll);
            this.groupBox1.Name = "groupBox1";
            this.helpProvider.SetShowHelp(this.groupBox1, ((bool)(resources.GetObject("groupBox1.ShowHelp"))));
            this.groupBox1.TabStop = false;
            // 
            // radioSavedFilter
            // 
            resources.ApplyResources(this.radioSavedFilter, "radioSavedFilter");
            this.radioSavedFilter.Name = "radioSavedFilter";
            this.helpProvider.SetShowHelp(this.radioSavedFilter, ((bool)(resources.GetObject("radioSavedFilter.ShowHelp"))));
            this.radioSavedFilter.TabStop = true;
            this.radioSavedFilter.UseVisualStyleBackColor = true;
            this.radioSavedFilter.CheckedChanged += new System.EventHandler(this.radioSavedFilter_CheckedChanged);
            // 
            // btnSelect
            // 
            resources.ApplyResources(this.btnSelect, "btnSelect");
            this.btnSelect.Name = "btnSelect";
            this.helpProvider.SetShowHelp(this.btnSelect, ((bool)(resources.GetObject("btnSelect.ShowHelp"))));
            this.btnSelect.UseVisualStyleBackColor = true;
            this.btnSelect.Click += new System.EventHandler(this.btnSelect_Click);
            // 
            // label2
            // 
            resources.ApplyResources(this.label2, "label2");
            this.label2.Name = "label2";
            this.helpProvider.SetShowHelp(this.label2, ((bool)(resources.GetObject("label2.ShowHelp"))));
            // 
            // listSelected
            // 
            resources.ApplyResources(this.listSelected, "listSelected");
            this.listSelected.FormattingEnabled = true;
            this.listSelected.Name = "listSelected";
            this.helpProvider.SetShowHelp(this.listSelected, ((bool)(resources.GetObject("listSelected.ShowHelp"))));
            // 
            // chkOnlySelectedItems
            // 
            resources.ApplyResources(this.chkOnlySelectedItems, "chkOnlySelectedItems");
            this.chkOnlySelectedItems.Checked = true;
            this.chkOnlySelectedItems.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkOnlySelectedItems.Name = "chkOnlySelectedItems";
            this.helpProvider.SetShowHelp(this.chkOnlySelectedItems, ((bool)(resources.GetObject("chkOnlySelectedItems.ShowHelp"))));
            this.chkOnlySelectedItems.UseVisualStyleBackColor = true;
            this.chkOnlySelectedItems.CheckedChanged += new System.EventHandler(this.chkOnlySelectedItems_CheckedChanged);
            // 
            // radioSelected
            // 
            resources.ApplyResources(this.radioSelected, "radioSelected");
            this.radioSelected.Name = "radioSelected";
            this.helpProvider.SetShowHelp(this.radioSelected, ((bool)(resources.GetObject("radioSelected.ShowHelp"))));
            this.radioSelected.TabStop = true;
            this.radioSelected.UseVisualStyleBackColor = true;
            this.radioSelected.CheckedChanged += new System.EventHandler(this.radioSelected_CheckedChanged);
            // 
            // radioAll
            // 
            resources.ApplyResources(this.radioAll, "radioAll");
            this.radioAll.Checked = true;
            this.radioAll.Name = "radioAll";
            this.helpProvider.SetShowHelp(this.radioAll, ((bool)(resources.GetObject("radioAll.ShowHelp"))));
            this.radioAll.TabStop = true;
            this.radioAll.UseVisualStyleBackColor = true;
            this.radioAll.CheckedChanged += new System.EventHandler(this.radioAll_CheckedChanged);
            // 
            // label3
            // 
            resources.ApplyResources(this.label3, "label3");
            this.label3.Name = "label3";
            this.helpProvider.SetShowHelp(this.label3, ((bool)(resources.GetObject("label3.ShowHelp"))));
            // 
            // comboExportFormat
            // 
            resources.ApplyResources(this.comboExportFormat, "comboExportFormat");
            this.comboExportFormat.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboExportFormat.FormattingEnabled = true;
            this.comboExportFormat.Name = "comboExportFormat";
            this.helpProvider.SetShowHelp(this.comboExportFormat, ((bool)(resources.GetObject("comboExportFormat.ShowHelp"))));
            this.comboExportFormat.SelectedIndexChanged += new System.EventHandler(this.comboExportFormat_SelectedIndexChanged);
            // 
            // chkIncludePrivateFacts
            // 
            resources.ApplyResources(this.chkIncludePrivateFacts, "chkIncludePrivateFacts");
            this.chkIncludePrivateFacts.Checked = true;
            this.chkIncludePrivateFacts.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludePrivateFacts.Name = "chkIncludePrivateFacts";
            this.helpProvider.SetShowHelp(this.chkIncludePrivateFacts, ((bool)(resources.GetObject("chkIncludePrivateFacts.ShowHelp"))));
            this.chkIncludePrivateFacts.UseVisualStyleBackColor = true;
            // 
            // chkIncludePrivateNotes
            // 
            resources.ApplyResources(this.chkIncludePrivateNotes, "chkIncludePrivateNotes");
            this.chkIncludePrivateNotes.Checked = true;
            this.chkIncludePrivateNotes.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludePrivateNotes.Name = "chkIncludePrivateNotes";
            this.helpProvider.SetShowHelp(this.chkIncludePrivateNotes, ((bool)(resources.GetObject("chkIncludePrivateNotes.ShowHelp"))));
            this.chkIncludePrivateNotes.UseVisualStyleBackColor = true;
            // 
            // chkIncludeMediaFiles
            // 
            resources.ApplyResources(this.chkIncludeMediaFiles, "chkIncludeMediaFiles");
            this.chkIncludeMediaFiles.Checked = true;
            this.chkIncludeMediaFiles.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeMediaFiles.Name = "chkIncludeMediaFiles";
            this.helpProvider.SetShowHelp(this.chkIncludeMediaFiles, ((bool)(resources.GetObject("chkIncludeMediaFiles.ShowHelp"))));
            this.chkIncludeMediaFiles.UseVisualStyleBackColor = true;
            this.chkIncludeMediaFiles.CheckedChanged += new System.EventHandler(this.chkIncludeMediaFiles_CheckedChanged);
            // 
            // chkIncludeTasks
            // 
            resources.ApplyResources(this.chkIncludeTasks, "chkIncludeTasks");
            this.chkIncludeTasks.Checked = true;
            this.chkIncludeTasks.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludeTasks.Name = "chkIncludeTasks";
            this.helpProvider.SetShowHelp(this.chkIncludeTasks, ((bool)(resources.GetObject("chkIncludeTasks.ShowHelp"))));
            this.chkIncludeTasks.UseVisualStyleBackColor = true;
            // 
            // btnOK
            // 
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.Name = "btnOK";
            this.helpProvider.SetShowHelp(this.btnOK, ((bool)(resources.GetObject("btnOK.ShowHelp"))));
            this.btnOK.UseVisualStyleBackColor = true;
            this.btnOK.Click += new System.EventHandler(this.btnOK_Click);
            // 
            // btnCancel
            // 
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            this.btnCancel.Name = "btnCancel";
            this.helpProvider.SetShowHelp(this.btnCancel, ((bool)(resources.GetObject("btnCancel.ShowHelp"))));
            this.btnCancel.UseVisualStyleBackColor = true;
            this.btnCancel.Click += new System.EventHandler(this.btnCancel_Click);
            // 
            // chkPrivatizeLivingPeople
            // 
            resources.ApplyResources(this.chkPrivatizeLivingPeople, "chkPrivatizeLivingPeople");
            this.chkPrivatizeLivingPeople.Name = "chkPrivatizeLivingPeople";
            this.helpProvider.SetShowHelp(this.chkPrivatizeLivingPeople, ((bool)(resources.GetObject("chkPrivatizeLivingPeople.ShowHelp"))));
            this.chkPrivatizeLivingPeople.UseVisualStyleBackColor = true;
            // 
            // buttonHelp
            // 
            resources.ApplyResources(this.buttonHelp, "buttonHelp");
            this.buttonHelp.Name = "buttonHelp";
            this.helpProvider.SetShowHelp(this.buttonHelp, ((bool)(resources.GetObject("buttonHelp.ShowHelp"))));
            this.buttonHelp.UseVisualStyleBackColor = true;
            this.buttonHelp.Click += new System.EventHandler(this.buttonHelp_Click);
            // 
            // chkIncludePublications
            // 
            resources.ApplyResources(this.chkIncludePublications, "chkIncludePublications");
            this.chkIncludePublications.Checked = true;
            this.chkIncludePublications.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludePublications.Name = "chkIncludePublications";
            this.helpProvider.SetShowHelp(this.chkIncludePublications, ((bool)(resources.GetObject("chkIncludePublications.ShowHelp"))));
            this.chkIncludePublications.UseVisualStyleBackColor = true;
            // 
            // chkIncludePrivateMedia
            // 
            resources.ApplyResources(this.chkIncludePrivateMedia, "chkIncludePrivateMedia");
            this.chkIncludePrivateMedia.Checked = true;
            this.chkIncludePrivateMedia.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkIncludePrivateMedia.Name = "chkIncludePrivateMedia";
            this.helpProvider.SetShowHelp(this.chkIncludePrivateMedia, ((bool)(resources.GetObject("chkIncludePrivateMedia.ShowHelp"))));
            this.chkIncludePrivateMedia.UseVisualStyleBackColor = true;
            // 
            // chkEnablePassword
            // 
            resources.ApplyResources(this.chkEnablePassword, "chkEnablePassword");
            this.chkEnablePassword.Name = "chkEnablePassword";
            this.helpProvider.SetShowHelp(this.chkEnablePassword, ((bool)(resources.GetObject("chkEnablePassword.ShowHelp"))));
            this.chkEnablePassword.UseVisualStyleBackColor = true;
            this.chkEnablePassword.CheckedChanged += new System.EventHandler(this.chkEnablePassword_CheckedChanged);
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            this.helpProvider.SetShowHelp(this.label1, ((bool)(resources.GetObject("label1.ShowHelp"))));
            // 
            // txtPassword
            // 
            resources.ApplyResources(this.txtPassword, "txtPassword");
            this.txtPassword.Name = "txtPassword";
            this.helpProvider.SetShowHelp(this.txtPassword, ((bool)(resources.GetObject("txtPassword.ShowHelp"))));
            this.txtPassword.Validated += new System.EventHandler(this.txtPassword_Validated);
            // 
            // txtConfirmPassword
            // 
            resources.ApplyResources(this.txtConfirmPassword, "txtConfirmPassword");
            this.txtConfirmPassword.Name = "txtConfirmPassword";
            this.helpProvider.SetShowHelp(this.txtConfirmPassword, ((bool)(resources.GetObject("txtConfirmPassword.ShowHelp"))));
            this.txtConfirmPassword.Validated += new System.EventHandler(this.txtConfirmPassword_Validated);
            // 
            // label5
            // 
            resources.ApplyResources(this.label5, "label5");
            this.label5.Name = "label5";
            this.helpProvider.SetShowHelp(this.label5, ((bool)(resources.GetObject("label5.ShowHelp"))));
            // 
            // label6
            // 
            resources.ApplyResources(this.label6, "label6");
            this.label6.Name = "label6";
            this.helpProvider.SetShowHelp(this.label6, ((bool)(resources.GetObject("label6.ShowHelp"))));
            // 
            // panelPasswordEntering
            // 
            this.panelPasswordEntering.Controls.Add(this.panelPassworAndConfirm);
            this.panelPasswordEntering.Controls.Add(this.label1);
            this.panelPasswordEntering.Controls.Add(this.chkEnablePassword);
            resources.ApplyResources(this.panelPasswordEntering, "panelPasswordEntering");
            this.panelPasswordEntering.Name = "panelPasswordEntering";
            this.helpProvider.SetShowHelp(this.panelPasswordEntering, ((bool)(resources.GetObject("panelPasswordEntering.ShowHelp"))));
            // 
            // panelPassworAndConfirm
            // 
            this.panelPassworAndConfirm.Controls.Add(this.labelPasswordInvalid);
            this.panelPassworAndConfirm.Controls.Add(this.label6);
            this.panelPassworAndConfirm.Controls.Add(this.label5);
            this.panelPassworAndConfirm.Controls.Add(this.txtPassword);
            this.panelPassworAndConfirm.Controls.Add(this.txtConfirmPassword);
            resources.ApplyResources(this.panelPassworAndConfirm, "panelPassworAndConfirm");
            this.panelPassworAndConfirm.Name = "panelPassworAndConfirm";
            this.helpProvider.SetShowHelp(this.panelPassworAndConfirm, ((bool)(resources.GetObject("panelPassworAndConfirm.ShowHelp"))));
            // 
            // labelPasswordInvalid
            // 
            resources.ApplyResources(this.labelPasswordInvalid, "labelPasswordInvalid");
            this.labelPasswordInvalid.ForeColor = System.Drawing.Color.Red;
            this.labelPasswordInvalid.Name = "labelPasswordInvalid";
            // 
            // groupBox2
            // 
            this.groupBox2.Controls.Add(this.chkIncludeMediaFiles);
            this.groupBox2.Controls.Add(this.chkIncludePrivateFacts);
            this.groupBox2.Controls.Add(this.chkIncludePrivateNotes);
            this.groupBox2.Controls.Add(this.chkIncludeTasks);
            this.groupBox2.Controls.Add(this.chkIncludePrivateMedia);
            this.groupBox2.Controls.Add(this.chkIncludePublications);
            resources.ApplyResources(this.groupBox2, "groupBox2");
            this.groupBox2.Name = "groupBox2";
            this.groupBox2.TabStop = false;
            // 
            // elementHost
            // 
            resources.ApplyResources(this.elementHost, "elementHost");
            this.elementHost.Name = "elementHost";
            this.elementHost.Child = null;
            // 
            // ExportDialog
            // 
            this.AcceptButton = this.btnOK;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.CancelButton = this.btnCancel;
            this.Controls.Add(this.panelPasswordEntering);
            this.Controls.Add(this.groupBox2);
            this.Controls.Add(this.chkPrivatizeLivingPeople);
            this.Controls.Add(this.buttonHelp);
            this.Controls.Add(this.btnCancel);
            this.Controls.Add(this.btnOK);
            this.Controls.Add(this.comboExportFormat);
            this.Controls.Add(this.label3);
            this.Controls.Add(this.groupBox1);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.helpProvider.SetHelpKeyword(this, resources.GetString("$this.HelpKeyword"));
            this.helpProvider.SetHelpNavigator(this, ((System.Windows.Forms.HelpNavigator)(resources.GetObject("$this.HelpNavigator"))));
            this.MaximizeBox = false;
            this.MinimizeBox = false;
            this.Name = "ExportDialog";
            this.helpProvider.SetShowHelp(this, ((bool)(resources.GetObject("$this.ShowHelp"))));
            this.ShowInTaskbar = false;
            this.groupBox1.ResumeLayout(false);
            this.groupBox1.PerformLayout();
            this.panelPasswordEntering.ResumeLayout(false);
            this.panelPasswordEntering.PerformLayout();
            this.panelPassworAndConfirm.ResumeLayout(false);
            this.panelPassworAndConfirm.PerformLayout();
            this.groupBox2.ResumeLayout(false);
            this.groupBox2.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private System.Windows.Forms.SaveFileDialog dlgSavePath;
        private System.Windows.Forms.GroupBox groupBox1;
        private System.Windows.Forms.Button btnSelect;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ListBox listSelected;
        private System.Windows.Forms.RadioButton radioSelected;
        private System.Windows.Forms.RadioButton radioAll;
        private System.Windows.Forms.Label label3;
        private System.Windows.Forms.ComboBox comboExportFormat;
        private System.Windows.Forms.CheckBox chkIncludePrivateFacts;
        private System.Windows.Forms.CheckBox chkIncludePrivateNotes;
        private System.Windows.Forms.CheckBox chkIncludeMediaFiles;
        private System.Windows.Forms.CheckBox chkIncludeTasks;
        private System.Windows.Forms.Button btnOK;
        private System.Windows.Forms.Button btnCancel;
        private System.Windows.Forms.CheckBox chkPrivatizeLivingPeople;
        private System.Windows.Forms.Button buttonHelp;
        private System.Windows.Forms.HelpProvider helpProvider;
        private System.Windows.Forms.CheckBox chkOnlySelectedItems;
        private System.Windows.Forms.CheckBox chkIncludePublications;
        private System.Windows.Forms.CheckBox chkIncludePrivateMedia;
        private System.Windows.Forms.CheckBox chkEnablePassword;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.TextBox txtPassword;
        private System.Windows.Forms.TextBox txtConfirmPassword;
        private System.Windows.Forms.Label label5;
        private System.Windows.Forms.Label label6;
        private System.Windows.Forms.Panel panelPasswordEntering;
        private System.Windows.Forms.Panel panelPassworAndConfirm;
        private System.Windows.Forms.Label labelPasswordInvalid;
        private System.Windows.Forms.GroupBox groupBox2;
        private System.Windows.Forms.RadioButton radioSavedFilter;
        private System.Windows.Forms.Integration.ElementHost elementHost;
    }
}
