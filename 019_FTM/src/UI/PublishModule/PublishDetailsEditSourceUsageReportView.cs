/*
 * A WinForms smart part that shows and edits the options of a source usage report. It offers a
 * facts checkbox, a notes checkbox and a citations checkbox, plus a toolbar, on top of the
 * individual-selection controls it inherits. ObjectBuilder injects a presenter that is linked back
 * to this view. Each checkbox change is passed to the presenter and rebuilds the report, unless
 * the inherited bInitializing flag is set. LoadReport and UpdateUI set that flag while they copy
 * stored options into the checkboxes, so those changes update the presenter without rebuilding the
 * report. The save button is disabled whenever the root work item's "BookMode" state is true.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

using DevExpress.XtraReports.UI;

using FTM.Shared.Controls;

using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule {
    [SmartPart]
    public class PublishDetailsEditSourceUsageReportView : SelectedIndividualsReportView<SourceUsageReportOptions> {
        #region Initialization Functions

        public PublishDetailsEditSourceUsageReportView() {
            // The flag is raised before InitializeComponent because the designer code sets
            // chkShowFacts.Checked to true, which raises CheckedChanged. The try/finally lowers
            // the flag even if building the controls throws.
            bInitializing = true;
            try {
                InitializeComponent();

                //init float toolstrip
                this.InitToolStripEx( this.toolStripExChartOptionsStrip,
                    null ,
                    this.toolStripButtonFonts,
                    this.toolStripButtonPageSetup,
                    this.toolStripButtonSaveChart,
                    null,
                    this.toolStripButtonHeaderFooter,
                    this.toolStripButtonSaveSettings,
                    this.toolStripButtonUseSettings
                );

                this.toolTipResetReportTitle.SetToolTip( this.buttonResetChartTitle, Properties.Resources.ResetReportTitle );
            }
            finally {
                bInitializing = false;
            }
        }

        /// <summary>
        /// With [CreateNew], ObjectBuilder builds a fresh presenter and passes it through this
        /// setter. The setter points the presenter's View back at this control and gives the
        /// watermark control the same WorkItem, so both share one work item.
        /// </summary>
        [CreateNew]
        public SourceUsageReportViewPresenter Presenter {
            set {
                this._presenter = value; 
                this._presenter.View = this;

                this.watermarkControl.WorkItem = this._presenter.WorkItem;
            }
        }

        public override void Activate()
        {
            // The root work item's State must hold a bool under "BookMode". If the key is missing,
            // unboxing null to bool throws instead of falling through to the else branch.
            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            base.Activate();
        }

        #endregion

        #region Property Change Event Wireup

        /// <summary>
        /// _presenter is still null while the designer code runs, so the handler does nothing until
        /// the presenter is injected. After that, the presenter always records the new value, but
        /// the report is only rebuilt when the change comes from the user rather than from
        /// LoadReport or UpdateUI.
        /// </summary>
        private void chkShowFacts_CheckedChanged(object sender, EventArgs e)
        {
            if ( this._presenter != null )
            {
                (this._presenter as SourceUsageReportViewPresenter).ShowFactsChanged(this.chkShowFacts.Checked);

                if (!bInitializing)
                {
                	this.GenerateReport();
                }
            }
        }

        #endregion

        #region Control Events

        protected override void LoadReport()
        {
            this.bInitializing = true;

            // The `as` cast gives null for any other options type, and the next line would then
            // throw. The presenter's options must therefore be SourceUsageReportOptions.
            SourceUsageReportOptions options = (this._presenter.ReportOptions as SourceUsageReportOptions);

            this.chkShowFacts.Checked = options.ShowFacts;
            this.checkBoxShowNotes.Checked = options.ShowNotes;
            this.checkBoxShowCitations.Checked = options.ShowCitations;

            // The base load runs while the flag is still raised, so any control changes it makes
            // do not trigger an early rebuild.
            base.LoadReport();

            this.bInitializing = false;
        }

        /// <summary>
        /// Does the same checkbox sync as LoadReport, but from the options passed in, and also
        /// re-applies the BookMode rule to the save button.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            this.bInitializing = true;

            SourceUsageReportOptions options = (reportOptions as SourceUsageReportOptions);

            this.chkShowFacts.Checked = options.ShowFacts;
            this.checkBoxShowNotes.Checked = options.ShowNotes;
            this.checkBoxShowCitations.Checked = options.ShowCitations;

            if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            base.UpdateUI(reportOptions);

            this.bInitializing = false;
        }

        /// <summary>
        /// Same pattern as the facts handler: notify the presenter first, then rebuild only outside
        /// initialization.
        /// </summary>
        private void checkBoxShowNotes_CheckedChanged(object sender, EventArgs e)
        {
            if ( this._presenter != null )
            {
                (this._presenter as SourceUsageReportViewPresenter).ShowNotesChanged(this.checkBoxShowNotes.Checked);

                if (!bInitializing)
                {
                	this.GenerateReport();
                }
            }
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click( object sender, EventArgs e ) {
            this.OnPageSetup();
        }

        /// <summary>
        /// The report title currently in the text box is passed to the save routine.
        /// </summary>
        private void toolStripButtonSaveChart_Click( object sender, EventArgs e ) {
            this.OnSave( this.txtReportTitle.Text );
        }

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Same pattern again for citations. For example, a user unticking it calls
        /// ShowCitationsChanged(false) and then GenerateReport.
        /// </summary>
        private void checkBoxShowCitations_CheckedChanged(object sender, EventArgs e)
        {
            if ( this._presenter != null )
            {
                (this._presenter as SourceUsageReportViewPresenter).ShowCitationsChanged(this.checkBoxShowCitations.Checked);

                if (!bInitializing)
                {
                	this.GenerateReport();
                }
            }
        }

        private void buttonResetChartTitle_Click( object sender, EventArgs e )
        {
            this.OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click( object sender, EventArgs e )
        {
            this.OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click( object sender, EventArgs e ) {
            this.OnUseSavedSettings();
        }
        #endregion

        /// <summary>
        /// Disposes the designer container only when disposing managed resources, then lets the
        /// base class release its own controls.
        /// </summary>
        protected override void Dispose( bool disposing ) {
            if ( disposing && ( components != null ) ) {
                components.Dispose( );
            }
            base.Dispose( disposing );
        }

        #region Component Designer generated code

        /// <summary> 
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent() {
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditSourceUsageReportView));
			this.chkShowFacts = new System.Windows.Forms.CheckBox();
			this.toolStripExChartOptionsStrip = new FTM.Shared.Controls.ToolStripEx();
			this.toolStripButtonFonts = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonHeaderFooter = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator1 = new System.Windows.Forms.ToolStripSeparator();
			this.toolStripButtonPageSetup = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonUseSettings = new System.Windows.Forms.ToolStripButton();
			this.toolStripButtonSaveChart = new System.Windows.Forms.ToolStripButton();
			this.toolStripSeparator2 = new System.Windows.Forms.ToolStripSeparator();
			this.label2 = new System.Windows.Forms.Label();
			this.checkBoxShowNotes = new System.Windows.Forms.CheckBox();
			this.checkBoxShowCitations = new System.Windows.Forms.CheckBox();
			this.buttonResetChartTitle = new System.Windows.Forms.Button();
			this.toolStripExChartOptionsStrip.SuspendLayout();
			this.SuspendLayout();
			// 
			// labelIndToInclude
			// 
			resources.ApplyResources(this.labelIndToInclude, "labelIndToInclude");
			// 
			// rbtnImmediateFamily
			// 
			resources.ApplyResources(this.rbtnImmediateFamily, "rbtnImmediateFamily");
			this.rbtnImmediateFamily.Tag = "I&mmediate family: {0}";
			this.rbtnImmediateFamily.UseVisualStyleBackColor = true;
			// 
			// rbtnExtendedFamily
			// 
			resources.ApplyResources(this.rbtnExtendedFamily, "rbtnExtendedFamily");
			// 
			// rbtnPersonList
			// 
			resources.ApplyResources(this.rbtnPersonList, "rbtnPersonList");
			this.rbtnPersonList.Checked = true;
			this.rbtnPersonList.TabStop = true;
			this.rbtnPersonList.UseVisualStyleBackColor = true;
			// 
			// rbtnFilterList
			// 
			resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
			this.rbtnFilterList.Tag = "Sele&cted individuals: {0}";
			this.rbtnFilterList.UseVisualStyleBackColor = true;
			// 
			// btnFilter
			// 
			resources.ApplyResources(this.btnFilter, "btnFilter");
			this.btnFilter.UseVisualStyleBackColor = true;
			// 
			// chkShowDivider
			// 
			resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
			this.chkShowDivider.Checked = true;
			this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowDivider.UseVisualStyleBackColor = true;
			this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);
			// 
			// labelBackground
			// 
			resources.ApplyResources(this.labelBackground, "labelBackground");
			// 
			// labelChartTitle
			// 
			resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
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
			// chkShowFacts
			// 
			resources.ApplyResources(this.chkShowFacts, "chkShowFacts");
			this.chkShowFacts.Checked = true;
			this.chkShowFacts.CheckState = System.Windows.Forms.CheckState.Checked;
			this.chkShowFacts.Name = "chkShowFacts";
			this.chkShowFacts.UseVisualStyleBackColor = true;
			this.chkShowFacts.CheckedChanged += new System.EventHandler(this.chkShowFacts_CheckedChanged);
			// 
			// toolStripExChartOptionsStrip
			// 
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
			// label2
			// 
			resources.ApplyResources(this.label2, "label2");
			this.label2.BorderStyle = System.Windows.Forms.BorderStyle.Fixed3D;
			this.label2.Name = "label2";
			// 
			// checkBoxShowNotes
			// 
			resources.ApplyResources(this.checkBoxShowNotes, "checkBoxShowNotes");
			this.checkBoxShowNotes.Name = "checkBoxShowNotes";
			this.checkBoxShowNotes.UseVisualStyleBackColor = true;
			this.checkBoxShowNotes.CheckedChanged += new System.EventHandler(this.checkBoxShowNotes_CheckedChanged);
			// 
			// checkBoxShowCitations
			// 
			resources.ApplyResources(this.checkBoxShowCitations, "checkBoxShowCitations");
			this.checkBoxShowCitations.Name = "checkBoxShowCitations";
			this.checkBoxShowCitations.UseVisualStyleBackColor = true;
			this.checkBoxShowCitations.CheckedChanged += new System.EventHandler(this.checkBoxShowCitations_CheckedChanged);
			// 
			// buttonResetChartTitle
			// 
			resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
			this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
			this.buttonResetChartTitle.Name = "buttonResetChartTitle";
			this.buttonResetChartTitle.UseVisualStyleBackColor = true;
			this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
			// 
			// PublishDetailsEditSourceUsageReportView
			// 
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
			this.Controls.Add(this.buttonResetChartTitle);
			this.Controls.Add(this.checkBoxShowCitations);
			this.Controls.Add(this.checkBoxShowNotes);
			this.Controls.Add(this.rbtnExtendedFamily);
			this.Controls.Add(this.rbtnImmediateFamily);
			this.Controls.Add(this.label2);
			this.Controls.Add(this.labelIndToInclude);
			this.Controls.Add(this.btnFilter);
			this.Controls.Add(this.btnRestart);
			this.Controls.Add(this.rbtnFilterList);
			this.Controls.Add(this.chkShowFacts);
			this.Controls.Add(this.rbtnPersonList);
			this.Controls.Add(this.chkShowDivider);
			this.Controls.Add(this.formCreator);
			this.Controls.Add(this.watermarkControl);
			this.Controls.Add(this.chkPreparerInfo);
			this.Controls.Add(this.txtReportTitle);
			this.Controls.Add(this.toolStripExChartOptionsStrip);
			this.Controls.Add(this.labelBackground);
			this.Controls.Add(this.labelChartTitle);
			this.MinimumSize = new System.Drawing.Size(150, 350);
			this.Name = "PublishDetailsEditSourceUsageReportView";
			resources.ApplyResources(this, "$this");
			this.Controls.SetChildIndex(this.labelChartTitle, 0);
			this.Controls.SetChildIndex(this.labelBackground, 0);
			this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
			this.Controls.SetChildIndex(this.txtReportTitle, 0);
			this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
			this.Controls.SetChildIndex(this.watermarkControl, 0);
			this.Controls.SetChildIndex(this.formCreator, 0);
			this.Controls.SetChildIndex(this.chkShowDivider, 0);
			this.Controls.SetChildIndex(this.rbtnPersonList, 0);
			this.Controls.SetChildIndex(this.chkShowFacts, 0);
			this.Controls.SetChildIndex(this.rbtnFilterList, 0);
			this.Controls.SetChildIndex(this.btnRestart, 0);
			this.Controls.SetChildIndex(this.btnFilter, 0);
			this.Controls.SetChildIndex(this.labelIndToInclude, 0);
			this.Controls.SetChildIndex(this.label2, 0);
			this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
			this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
			this.Controls.SetChildIndex(this.checkBoxShowNotes, 0);
			this.Controls.SetChildIndex(this.checkBoxShowCitations, 0);
			this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
			this.toolStripExChartOptionsStrip.ResumeLayout(false);
			this.toolStripExChartOptionsStrip.PerformLayout();
			this.ResumeLayout(false);
			this.PerformLayout();

        }

        #endregion

        private System.ComponentModel.IContainer components;
        CheckBox chkShowFacts;
        FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        ToolStripButton toolStripButtonFonts;
        ToolStripSeparator toolStripSeparator1;
        ToolStripButton toolStripButtonPageSetup;
        ToolStripButton toolStripButtonSaveSettings;
        ToolStripButton toolStripButtonSaveChart;
        ToolStripSeparator toolStripSeparator2;
        System.Windows.Forms.CheckBox checkBoxShowNotes;
        System.Windows.Forms.Label label2;
        System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.CheckBox checkBoxShowCitations;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
    }
}
