namespace FTM.UI.PublishModule
{
    public partial class PublishDetailsEditMediaUsageReportView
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditMediaUsageReportView));
            this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
            this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
            this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
            this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
            this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();

            this.checkBoxShowUnlinked = new System.Windows.Forms.CheckBox();
            this.checkBoxShowPerson = new System.Windows.Forms.CheckBox();
            this.checkBoxShowFact = new System.Windows.Forms.CheckBox();
            this.checkBoxShowRelationship = new System.Windows.Forms.CheckBox();
            this.checkBoxShowCitation = new System.Windows.Forms.CheckBox();
            this.checkBoxShowSource = new System.Windows.Forms.CheckBox();
            this.chkShowDate = new System.Windows.Forms.CheckBox();
            this.chkShowDescription = new System.Windows.Forms.CheckBox();
            this.chkShowCategories = new System.Windows.Forms.CheckBox();
            this.chkShowNotes = new System.Windows.Forms.CheckBox();
            this.labelInclude = new System.Windows.Forms.Label();
            this.label1 = new System.Windows.Forms.Label();
            this.labelDivider2 = new System.Windows.Forms.Label();
            this.chkIncludePrivateMedia = new System.Windows.Forms.CheckBox();

            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();

            resources.ApplyResources(this.labelIndToInclude, "labelIndToInclude");

            resources.ApplyResources(this.rbtnImmediateFamily, "rbtnImmediateFamily");
            this.rbtnImmediateFamily.TabStop = true;
            resources.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");
            resources.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
            this.rbtnPersonList.TabStop = true;
            resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.TabStop = true;
            this.rbtnFilterList.Tag = "Sele&cted individuals:  {0}";
            resources.ApplyResources(this.btnFilter, "btnFilter");
            this.btnFilter.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
            this.chkShowDivider.Checked = true;
            this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);

            resources.ApplyResources(this.labelBackground, "labelBackground");
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            resources.ApplyResources(this.labelDivider, "labelDivider");
            this.labelDivider.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            resources.ApplyResources(this.chkPreparerInfo, "chkPreparerInfo");
            this.chkPreparerInfo.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.btnRestart, "btnRestart");
            this.btnRestart.UseVisualStyleBackColor = true;
            resources.ApplyResources(this.formCreator, "formCreator");
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
            this.toolStripExChartOptionsStrip.ClickThrough = false;
            this.toolStripExChartOptionsStrip.GripStyle = System.Windows.Forms.ToolStripGripStyle.Hidden;
            this.toolStripExChartOptionsStrip.Items.AddRange(new System.Windows.Forms.ToolStripItem[] {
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
            this.toolStripExChartOptionsStrip.TabStop = true;
            this.toolStripButtonFonts.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonFonts, "toolStripButtonFonts");
            this.toolStripButtonFonts.Name = "toolStripButtonFonts";
            this.toolStripButtonFonts.Click += new System.EventHandler(this.toolStripButtonFonts_Click);
            this.toolStripButtonHeaderFooter.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonHeaderFooter, "toolStripButtonHeaderFooter");
            this.toolStripButtonHeaderFooter.Name = "toolStripButtonHeaderFooter";
            this.toolStripButtonHeaderFooter.Click += new System.EventHandler(this.toolStripButtonHeaderFooter_Click);
            this.toolStripSeparator1.Name = "toolStripSeparator1";
            resources.ApplyResources(this.toolStripSeparator1, "toolStripSeparator1");
            this.toolStripButtonPageSetup.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonPageSetup, "toolStripButtonPageSetup");
            this.toolStripButtonPageSetup.Name = "toolStripButtonPageSetup";
            this.toolStripButtonPageSetup.Click += new System.EventHandler(this.toolStripButtonPageSetup_Click);
            this.toolStripButtonSaveSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveSettings, "toolStripButtonSaveSettings");
            this.toolStripButtonSaveSettings.Name = "toolStripButtonSaveSettings";
            this.toolStripButtonSaveSettings.Click += new System.EventHandler(this.toolStripButtonSaveSettings_Click);
            this.toolStripButtonUseSettings.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonUseSettings, "toolStripButtonUseSettings");
            this.toolStripButtonUseSettings.Name = "toolStripButtonUseSettings";
            this.toolStripButtonUseSettings.Click += new System.EventHandler(this.toolStripButtonUseSettings_Click);
            this.toolStripButtonSaveChart.DisplayStyle = System.Windows.Forms.ToolStripItemDisplayStyle.Image;
            resources.ApplyResources(this.toolStripButtonSaveChart, "toolStripButtonSaveChart");
            this.toolStripButtonSaveChart.Name = "toolStripButtonSaveChart";
            this.toolStripButtonSaveChart.Click += new System.EventHandler(this.toolStripButtonSaveChart_Click);
            this.toolStripSeparator2.Name = "toolStripSeparator2";
            resources.ApplyResources(this.toolStripSeparator2, "toolStripSeparator2");
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);

            resources.ApplyResources(this.checkBoxShowUnlinked, "checkBoxShowUnlinked");
            this.checkBoxShowUnlinked.Name = "checkBoxShowUnlinked";
            this.checkBoxShowUnlinked.UseVisualStyleBackColor = true;
            this.checkBoxShowUnlinked.CheckedChanged += new System.EventHandler(this.checkBoxShowUnlinked_CheckedChanged);

            resources.ApplyResources(this.checkBoxShowPerson, "checkBoxShowPerson");
            this.checkBoxShowPerson.Name = "checkBoxShowPerson";
            this.checkBoxShowPerson.UseVisualStyleBackColor = true;
            this.checkBoxShowPerson.CheckedChanged += new System.EventHandler(this.checkBoxShowPerson_CheckedChanged);

            resources.ApplyResources(this.checkBoxShowFact, "checkBoxShowFact");
            this.checkBoxShowFact.Name = "checkBoxShowFact";
            this.checkBoxShowFact.UseVisualStyleBackColor = true;
            this.checkBoxShowFact.CheckedChanged += new System.EventHandler(this.checkBoxShowFact_CheckedChanged);

            resources.ApplyResources(this.checkBoxShowRelationship, "checkBoxShowRelationship");
            this.checkBoxShowRelationship.Name = "checkBoxShowRelationship";
            this.checkBoxShowRelationship.UseVisualStyleBackColor = true;
            this.checkBoxShowRelationship.CheckedChanged += new System.EventHandler(this.checkBoxShowRelationship_CheckedChanged);

            resources.ApplyResources(this.checkBoxShowCitation, "checkBoxShowCitation");
            this.checkBoxShowCitation.Name = "checkBoxShowCitation";
            this.checkBoxShowCitation.UseVisualStyleBackColor = true;
            this.checkBoxShowCitation.CheckedChanged += new System.EventHandler(this.checkBoxShowCitation_CheckedChanged);

            resources.ApplyResources(this.checkBoxShowSource, "checkBoxShowSource");
            this.checkBoxShowSource.Name = "checkBoxShowSource";
            this.checkBoxShowSource.UseVisualStyleBackColor = true;
            this.checkBoxShowSource.CheckedChanged += new System.EventHandler(this.checkBoxShowSource_CheckedChanged);

            resources.ApplyResources(this.chkShowDate, "chkShowDate");
            this.chkShowDate.Name = "chkShowDate";
            this.chkShowDate.UseVisualStyleBackColor = true;
            this.chkShowDate.CheckedChanged += new System.EventHandler(this.checkBoxShowDate_CheckedChanged);

            resources.ApplyResources(this.chkShowDescription, "chkShowDescription");
            this.chkShowDescription.Name = "chkShowDescription";
            this.chkShowDescription.UseVisualStyleBackColor = true;
            this.chkShowDescription.CheckedChanged += new System.EventHandler(this.checkBoxShowDescription_CheckedChanged);

            resources.ApplyResources(this.chkShowCategories, "chkShowCategories");
            this.chkShowCategories.Name = "chkShowCategories";
            this.chkShowCategories.UseVisualStyleBackColor = true;
            this.chkShowCategories.CheckedChanged += new System.EventHandler(this.checkBoxShowCategories_CheckedChanged);

            resources.ApplyResources(this.chkShowNotes, "chkShowNotes");
            this.chkShowNotes.Name = "chkShowNotes";
            this.chkShowNotes.UseVisualStyleBackColor = true;
            this.chkShowNotes.CheckedChanged += new System.EventHandler(this.checkBoxShowNotes_CheckedChanged);

            resources.ApplyResources(this.labelInclude, "labelInclude");
            this.labelInclude.Name = "labelInclude";

            resources.ApplyResources(this.label1, "label1");
            this.label1.Name = "label1";

            resources.ApplyResources(this.labelDivider2, "labelDivider2");
            this.labelDivider2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
            this.labelDivider2.Name = "labelDivider2";

            resources.ApplyResources(this.chkIncludePrivateMedia, "chkIncludePrivateMedia");
            this.chkIncludePrivateMedia.Name = "chkIncludePrivateMedia";
            this.chkIncludePrivateMedia.UseVisualStyleBackColor = true;
            this.chkIncludePrivateMedia.CheckedChanged += new System.EventHandler(this.checkBoxIncludePrivateMedia_CheckedChanged);

            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.label1);
            this.Controls.Add(this.labelInclude);
            this.Controls.Add(this.chkShowNotes);
            this.Controls.Add(this.chkShowCategories);
            this.Controls.Add(this.chkShowDescription);
            this.Controls.Add(this.chkIncludePrivateMedia);
            this.Controls.Add(this.chkShowDate);
            this.Controls.Add(this.checkBoxShowSource);
            this.Controls.Add(this.checkBoxShowCitation);
            this.Controls.Add(this.checkBoxShowRelationship);
            this.Controls.Add(this.checkBoxShowFact);
            this.Controls.Add(this.checkBoxShowPerson);
            this.Controls.Add(this.checkBoxShowUnlinked);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelDivider2);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelChartTitle);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "PublishDetailsEditMediaUsageReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.chkShowDivider, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.rbtnPersonList, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.labelDivider2, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxShowUnlinked, 0);
            this.Controls.SetChildIndex(this.checkBoxShowPerson, 0);
            this.Controls.SetChildIndex(this.checkBoxShowFact, 0);
            this.Controls.SetChildIndex(this.checkBoxShowRelationship, 0);
            this.Controls.SetChildIndex(this.checkBoxShowCitation, 0);
            this.Controls.SetChildIndex(this.checkBoxShowSource, 0);
            this.Controls.SetChildIndex(this.chkShowDate, 0);
            this.Controls.SetChildIndex(this.chkIncludePrivateMedia, 0);
            this.Controls.SetChildIndex(this.chkShowDescription, 0);
            this.Controls.SetChildIndex(this.chkShowCategories, 0);
            this.Controls.SetChildIndex(this.chkShowNotes, 0);
            this.Controls.SetChildIndex(this.labelInclude, 0);
            this.Controls.SetChildIndex(this.label1, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        #endregion

        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox checkBoxShowUnlinked;
        private System.Windows.Forms.CheckBox checkBoxShowPerson;
        private System.Windows.Forms.CheckBox checkBoxShowFact;
        private System.Windows.Forms.CheckBox checkBoxShowRelationship;
        private System.Windows.Forms.CheckBox checkBoxShowCitation;
        private System.Windows.Forms.CheckBox checkBoxShowSource;
        private System.Windows.Forms.CheckBox chkShowDate;
        private System.Windows.Forms.CheckBox chkShowDescription;
        private System.Windows.Forms.CheckBox chkShowCategories;
        private System.Windows.Forms.CheckBox chkShowNotes;
        private System.Windows.Forms.Label labelInclude;
        private System.Windows.Forms.Label label1;
        private System.Windows.Forms.Label labelDivider2;
        private System.Windows.Forms.CheckBox chkIncludePrivateMedia;
    }
}
