using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule.Views
{
    partial class DescendantReportView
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

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {

            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DescendantReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonItemsToInclude = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.labelGenerations = new System.Windows.Forms.Label();
            this.spinGenerations = new System.Windows.Forms.NumericUpDown();
            this.checkBoxIncludeParentChildRelTypes = new System.Windows.Forms.CheckBox();
            this.checkBoxListNonVitals = new System.Windows.Forms.CheckBox();
            this.labelAncGenerations = new System.Windows.Forms.Label();
            this.comboBoxAncGenerations = new System.Windows.Forms.ComboBox();
            this.comboBoxNumberingSystem = new System.Windows.Forms.ComboBox();
            this.labelNumberingSystem = new System.Windows.Forms.Label();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.ddlChildPhotoPosition = new System.Windows.Forms.ComboBox();
            this.ddlPhotoPosition = new System.Windows.Forms.ComboBox();
            this.ddlChildPhotoSize = new System.Windows.Forms.ComboBox();
            this.ddlPhotoSize = new System.Windows.Forms.ComboBox();
            this.chkUseChildSilhouette = new System.Windows.Forms.CheckBox();
            this.chkUseSilhouette = new System.Windows.Forms.CheckBox();
            this.chkIncludeChildPhoto = new System.Windows.Forms.CheckBox();
            this.chkIncludePhoto = new System.Windows.Forms.CheckBox();
            this.labelDivider2 = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.chkShowGenerationDividerLine = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).BeginInit();
            this.SuspendLayout();
            // 
            // labelBackground
            // 
            resources.ApplyResources(this.labelBackground, "labelBackground");
            // 
            // labelChartTitle
            // 
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            // 
            // labelDivider
            // 
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            // 
            // chkPreparerInfo
            // 
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;
            // 
            // btnRestart
            // 
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            // 
            // watermarkControl
            // 
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            // 
            // txtReportTitle
            // 
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
            // 
            // toolStripExChartOptionsStrip
            // 
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
            this.toolStripButtonItemsToInclude,
            this.toolStripButtonFonts,
            this.toolStripButtonHeaderFooter,
            this.toolStripSeparator1,
            this.toolStripButtonPageSetup,
            this.toolStripButtonSaveSettings,
            this.toolStripButtonUseSettings,
            this.toolStripButtonSaveChart,
            this.toolStripSeparator2});
            resources.ApplyResources(this.toolStripExChartOptionsStrip, "toolStripExChartOptionsStrip");
            this.toolStripExChartOptionsStrip.Name = "toolStripExChartOptionsStrip";
            this.toolStripExChartOptionsStrip.SuppressHighlighting = true;
            // 
            // toolStripButtonItemsToInclude
            // 
            this.toolStripButtonItemsToInclude.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonItemsToInclude, "toolStripButtonItemsToInclude");
            this.toolStripButtonItemsToInclude.Name = "toolStripButtonItemsToInclude";
            this.toolStripButtonItemsToInclude.Click += new System.EventHandler(this.toolStripButtonItemsToInclude_Click);
            // 
            // toolStripButtonFonts
            // 
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            // 
            // toolStripButtonHeaderFooter
            // 
            this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
            // 
            // toolStripSeparator1
            // 
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            // 
            // toolStripButtonPageSetup
            // 
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            // 
            // toolStripButtonSaveSettings
            // 
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            // 
            // toolStripButtonUseSettings
            // 
            this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            // 
            // toolStripButtonSaveChart
            // 
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            // 
            // toolStripSeparator2
            // 
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            // 
            // labelGenerations
            // 
            resources.ApplyResources(this.labelGenerations, "labelGenerations");
            this.labelGenerations.Name = "labelGenerations";
            // 
            // spinGenerations
            // 
            resources.ApplyResources(this.spinGenerations, "spinGenerations");
            this.spinGenerations.Maximum = new decimal(new int[] {
            999,
            0,
            0,
            0});
            this.spinGenerations.Minimum = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGenerations.Name = "spinGenerations";
            this.spinGenerations.Value = new decimal(new int[] {
            1,
            0,
            0,
            0});
            this.spinGenerations.ValueChanged += new System.EventHandler(this.spinGenerations_ValueChanged);
            // 
            // checkBoxIncludeParentChildRelTypes
            // 
            resources.ApplyResources(this.checkBoxIncludeParentChildRelTypes, "checkBoxIncludeParentChildRelTypes");
            this.checkBoxIncludeParentChildRelTypes.Name = "checkBoxIncludeParentChildRelTypes";
            this.checkBoxIncludeParentChildRelTypes.UseVisualStyleBackColor = true;
            this.checkBoxIncludeParentChildRelTypes.CheckedChanged += new System.EventHandler(this.checkBoxIncludeParentChildRelTypes_CheckedChanged);
            // 
            // checkBoxListNonVitals
            // 
            resources.ApplyResources(this.checkBoxListNonVitals, "checkBoxListNonVitals");
            this.checkBoxListNonVitals.Name = "checkBoxListNonVitals";
            this.checkBoxListNonVitals.UseVisualStyleBackColor = true;
            this.checkBoxListNonVitals.CheckedChanged += new System.EventHandler(this.checkBoxListNonVitals_CheckedChanged);
            // 
            // labelAncGenerations
            // 
            resources.ApplyResources(this.labelAncGenerations, "labelAncGenerations");
            this.labelAncGenerations.Name = "labelAncGenerations";
            // 
            // comboBoxAncGenerations
            // 
            resources.ApplyResources(this.comboBoxAncGenerations, "comboBoxAncGenerations");
            this.comboBoxAncGenerations.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxAncGenerations.FormattingEnabled = true;
            this.comboBoxAncGenerations.Items.AddRange(new object[] {
            resources.GetString("comboBoxAncGenerations.Items"),
            resources.GetString("comboBoxAncGenerations.Items1"),
            resources.GetString("comboBoxAncGenerations.Items2")});
            this.comboBoxAncGenerations.Name = "comboBoxAncGenerations";
            this.comboBoxAncGenerations.SelectedIndexChanged += new System.EventHandler(this.comboBoxAncGenerations_SelectedIndexChanged);
            // 
            // comboBoxNumberingSystem
            // 
            resources.ApplyResources(this.comboBoxNumberingSystem, "comboBoxNumberingSystem");
            this.comboBoxNumberingSystem.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            this.comboBoxNumberingSystem.FormattingEnabled = true;
            this.comboBoxNumberingSystem.Items.AddRange(new object[] {
            resources.GetString("comboBoxNumberingSystem.Items"),
            resources.GetString("comboBoxNumberingSystem.Items1"),
            resources.GetString("comboBoxNumberingSystem.Items2"),
            resources.GetString("comboBoxNumberingSystem.Items3")});
            this.comboBoxNumberingSystem.Name = "comboBoxNumberingSystem";
            this.comboBoxNumberingSystem.SelectedIndexChanged += new System.EventHandler(this.comboBoxNumberingSystem_SelectedIndexChanged);
            // 
            // labelNumberingSystem
            // 
            resources.ApplyResources(this.labelNumberingSystem, "labelNumberingSystem");
            this.labelNumberingSystem.Name = "labelNumberingSystem";
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // ddlChildPhotoPosition
            // 
            this.ddlChildPhotoPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlChildPhotoPosition, "ddlChildPhotoPosition");
            this.ddlChildPhotoPosition.FormattingEnabled = true;
            this.ddlChildPhotoPosition.Items.AddRange(new object[] {
            resources.GetString("ddlChildPhotoPosition.Items"),
            resources.GetString("ddlChildPhotoPosition.Items1")});
            this.ddlChildPhotoPosition.Name = "ddlChildPhotoPosition";
            this.ddlChildPhotoPosition.SelectedIndexChanged += new System.EventHandler(this.ddlChildPhotoPosition_SelectedIndexChanged);
            // 
            // ddlPhotoPosition
            // 
            this.ddlPhotoPosition.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlPhotoPosition, "ddlPhotoPosition");
            this.ddlPhotoPosition.FormattingEnabled = true;
            this.ddlPhotoPosition.Items.AddRange(new object[] {
            resources.GetString("ddlPhotoPosition.Items"),
            resources.GetString("ddlPhotoPosition.Items1")});
            this.ddlPhotoPosition.Name = "ddlPhotoPosition";
            this.ddlPhotoPosition.SelectedIndexChanged += new System.EventHandler(this.ddlPhotoPosition_SelectedIndexChanged);
            // 
            // ddlChildPhotoSize
            // 
            this.ddlChildPhotoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlChildPhotoSize, "ddlChildPhotoSize");
            this.ddlChildPhotoSize.FormattingEnabled = true;
            this.ddlChildPhotoSize.Items.AddRange(new object[] {
            resources.GetString("ddlChildPhotoSize.Items"),
            resources.GetString("ddlChildPhotoSize.Items1"),
            resources.GetString("ddlChildPhotoSize.Items2"),
            resources.GetString("ddlChildPhotoSize.Items3")});
            this.ddlChildPhotoSize.Name = "ddlChildPhotoSize";
            this.ddlChildPhotoSize.SelectedIndexChanged += new System.EventHandler(this.ddlChildPhotoSize_SelectedIndexChanged);
            // 
            // ddlPhotoSize
            // 
            this.ddlPhotoSize.DropDownStyle = System.Windows.Forms.ComboBoxStyle.DropDownList;
            resources.ApplyResources(this.ddlPhotoSize, "ddlPhotoSize");
            this.ddlPhotoSize.FormattingEnabled = true;
            this.ddlPhotoSize.Items.AddRange(new object[] {
            resources.GetString("ddlPhotoSize.Items"),
            resources.GetString("ddlPhotoSize.Items1"),
            resources.GetString("ddlPhotoSize.Items2"),
            resources.GetString("ddlPhotoSize.Items3")});
            this.ddlPhotoSize.Name = "ddlPhotoSize";
            this.ddlPhotoSize.SelectedIndexChanged += new System.EventHandler(this.ddlPhotoSize_SelectedIndexChanged);
            // 
            // chkUseChildSilhouette
            // 
            resources.ApplyResources(this.chkUseChildSilhouette, "chkUseChildSilhouette");
            this.chkUseChildSilhouette.Checked = true;
            this.chkUseChildSilhouette.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseChildSilhouette.Name = "chkUseChildSilhouette";
            this.chkUseChildSilhouette.UseVisualStyleBackColor = true;
            this.chkUseChildSilhouette.CheckedChanged += new System.EventHandler(this.chkUseChildSilhouette_CheckedChanged);
            // 
            // chkUseSilhouette
            // 
            resources.ApplyResources(this.chkUseSilhouette, "chkUseSilhouette");
            this.chkUseSilhouette.Checked = true;
            this.chkUseSilhouette.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkUseSilhouette.Name = "chkUseSilhouette";
            this.chkUseSilhouette.UseVisualStyleBackColor = true;
            this.chkUseSilhouette.CheckedChanged += new System.EventHandler(this.chkUseSilhouette_CheckedChanged);
            // 
            // chkIncludeChildPhoto
            // 
            resources.ApplyResources(this.chkIncludeChildPhoto, "chkIncludeChildPhoto");
            this.chkIncludeChildPhoto.Name = "chkIncludeChildPhoto";
            this.chkIncludeChildPhoto.UseVisualStyleBackColor = true;
            this.chkIncludeChildPhoto.CheckedChanged += new System.EventHandler(this.chkIncludeChildPhoto_CheckedChanged);
            // 
            // chkIncludePhoto
            // 
            resources.ApplyResources(this.chkIncludePhoto, "chkIncludePhoto");
            this.chkIncludePhoto.Name = "chkIncludePhoto";
            this.chkIncludePhoto.UseVisualStyleBackColor = true;
            this.chkIncludePhoto.CheckedChanged += new System.EventHandler(this.chkIncludePhoto_CheckedChanged);
            // 
            // labelDivider2
            // 
            resources.ApplyResources(this.labelDivider2, "labelDivider2");
            this.labelDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDivider2.Name = "labelDivider2";
            // 
            // label1
            // 
            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";
            // 
            // chkShowGenerationDividerLine
            // 
            resources.ApplyResources(this.chkShowGenerationDividerLine, "chkShowGenerationDividerLine");
            this.chkShowGenerationDividerLine.Name = "chkShowGenerationDividerLine";
            this.chkShowGenerationDividerLine.UseVisualStyleBackColor = true;
            this.chkShowGenerationDividerLine.CheckedChanged += new System.EventHandler(this.chkShowGenerationDividerLineChanged_CheckedChanged);
            // 
            // DescendantReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelDivider2);
            this.Controls.Add(this.comboBoxNumberingSystem);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.labelNumberingSystem);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.spinGenerations);
            this.Controls.Add(this.labelGenerations);
            this.Controls.Add(this.comboBoxAncGenerations);
            this.Controls.Add(this.checkBoxListNonVitals);
            this.Controls.Add(this.checkBoxIncludeParentChildRelTypes);
            this.Controls.Add(this.labelAncGenerations);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkShowGenerationDividerLine);
            this.Controls.Add(this.ddlChildPhotoPosition);
            this.Controls.Add(this.ddlPhotoPosition);
            this.Controls.Add(this.ddlChildPhotoSize);
            this.Controls.Add(this.ddlPhotoSize);
            this.Controls.Add(this.chkUseChildSilhouette);
            this.Controls.Add(this.chkUseSilhouette);
            this.Controls.Add(this.chkIncludeChildPhoto);
            this.Controls.Add(this.chkIncludePhoto);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "DescendantReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.chkIncludePhoto, 0);
            this.Controls.SetChildIndex(this.chkIncludeChildPhoto, 0);
            this.Controls.SetChildIndex(this.chkUseSilhouette, 0);
            this.Controls.SetChildIndex(this.chkUseChildSilhouette, 0);
            this.Controls.SetChildIndex(this.ddlPhotoSize, 0);
            this.Controls.SetChildIndex(this.ddlChildPhotoSize, 0);
            this.Controls.SetChildIndex(this.ddlPhotoPosition, 0);
            this.Controls.SetChildIndex(this.ddlChildPhotoPosition, 0);
            this.Controls.SetChildIndex(this.chkShowGenerationDividerLine, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.labelAncGenerations, 0);
            this.Controls.SetChildIndex(this.checkBoxIncludeParentChildRelTypes, 0);
            this.Controls.SetChildIndex(this.checkBoxListNonVitals, 0);
            this.Controls.SetChildIndex(this.comboBoxAncGenerations, 0);
            this.Controls.SetChildIndex(this.labelGenerations, 0);
            this.Controls.SetChildIndex(this.spinGenerations, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.labelNumberingSystem, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.comboBoxNumberingSystem, 0);
            this.Controls.SetChildIndex(this.labelDivider2, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            ((System.ComponentModel.ISupportInitialize)(this.spinGenerations)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

        }

        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonItemsToInclude;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label labelGenerations;
        private System.Windows.Forms.NumericUpDown spinGenerations;
        private System.Windows.Forms.CheckBox checkBoxIncludeParentChildRelTypes;
        private System.Windows.Forms.CheckBox checkBoxListNonVitals;
        private System.Windows.Forms.Label labelAncGenerations;
        private System.Windows.Forms.ComboBox comboBoxAncGenerations;
        private System.Windows.Forms.ComboBox comboBoxNumberingSystem;
        private System.Windows.Forms.Label labelNumberingSystem;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.ComboBox ddlChildPhotoPosition;
        private System.Windows.Forms.ComboBox ddlPhotoPosition;
        private System.Windows.Forms.ComboBox ddlChildPhotoSize;
        private System.Windows.Forms.ComboBox ddlPhotoSize;
        private System.Windows.Forms.CheckBox chkUseChildSilhouette;
        private System.Windows.Forms.CheckBox chkUseSilhouette;
        private System.Windows.Forms.CheckBox chkIncludeChildPhoto;
        private System.Windows.Forms.CheckBox chkIncludePhoto;
        private System.Windows.Forms.Label labelDivider2;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.CheckBox chkShowGenerationDividerLine;

    }
}
