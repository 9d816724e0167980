/*
 * A WinForms smart part that edits the options of an individual report through five check boxes, a
 * tool strip and a title reset button. Values flow from the presenter's IndividualReportOptions
 * into the check boxes in LoadReport and UpdateUI, and back out through the CheckedChanged
 * handlers, which pass each new value to the presenter and then call GenerateReport. The
 * bInitializing flag is raised while the controls are filled from options, so that filling them
 * does not regenerate the report once per box. The Presenter setter has to run before Activate,
 * UpdateUI or any handler, because all of them read _presenter.
 */
using System;
using System.Windows.Forms;
using System.Drawing.Printing;
using DevExpress.XtraPrinting;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using DevExpress.XtraReports.UI;
using FTM.Shared;
using FTM.UI.PublishModule.Models;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// User contrl for creating an Individual report.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false), SmartPart]
    public class PublishDetailsEditIndividualReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// InitializeComponent never assigns this container, so it stays null and Dispose skips it.
        /// </summary>
        System.ComponentModel.IContainer components; 
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonItemsToInclude;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSaveChart;
        private ToolStripSeparator toolStripSeparator2;
        private CheckBox chkShowThumbnail;
        private CheckBox chkUseChronologicalOrder;
        private ToolStripButton toolStripButtonHeaderFooter;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonUseSettings;
        private CheckBox checkBoxShowBlended;
        private CheckBox checkBoxShowLifespan;
        private CheckBox checkBoxShowSummary;

        /// <summary>
        /// Initializes a new instance of the PublishDetailsEditIndividualReportView class.
        /// </summary>
        public PublishDetailsEditIndividualReportView()
        {
            // The flag is cleared in the finally block, so it is reset even if building the
            // controls throws.
            bInitializing = true;

            try
            {
                InitializeComponent();
                // Hands the tool strip buttons to the base view, with null in the one slot this
                // view has no button for.
                InitToolStripEx(toolStripExChartOptionsStrip, toolStripButtonItemsToInclude, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }


        /// <summary>
        /// Reading "BookMode" unboxes the root work item's state entry directly, so the entry must
        /// exist and hold a bool; a missing entry throws instead of counting as false.
        /// </summary>
        public override void Activate()
        {
            //do not allow save if in book mode
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }

        /// <summary>
        /// Marked CreateNew so that ObjectBuilder supplies a new presenter; the setter links the
        /// presenter back to this view and gives the watermark control the same work item.
        /// </summary>
        [CreateNew]
        public Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;

                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }
        /// <summary>
        /// Unlike the blended, lifespan and summary handlers, this one forwards the value to the
        /// presenter even while bInitializing is set; only the regeneration is skipped.
        /// </summary>
        private void chkShowThumbnail_CheckedChanged(object sender, EventArgs e)
        {
            (_presenter as FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter).HandleShowThumbnailChanged(chkShowThumbnail.Checked);
			if (!bInitializing) GenerateReport();
		}
        /// <summary>
        /// Reload the report
        /// </summary>
        protected override void LoadReport()
        {
            bInitializing = true;
			
			// The options must be IndividualReportOptions; any other type gives null here and the
			// next line throws.
			IndividualReportOptions reportOptions = _presenter.ReportOptions as IndividualReportOptions;
			chkShowThumbnail.Checked = reportOptions.ShowIndThumbnail;
            chkUseChronologicalOrder.Checked = reportOptions.UseChronologicalOrder;
            checkBoxShowBlended.Checked = reportOptions.ShowBlendedFamilies;
            checkBoxShowLifespan.Checked = reportOptions.ShowLifespan;
            checkBoxShowSummary.Checked = reportOptions.ShowSummary;
            // The base load runs while the flag is still raised, so check box events it causes do
            // not regenerate the report.
            base.LoadReport();
            bInitializing = false;
		}
        /// <summary>
        /// Selected starting individual changed update UI to reflect new data
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
		{
			bInitializing = true;

			// The same type rule as in LoadReport applies: any other options type gives null and
			// the next line throws.
			IndividualReportOptions options = reportOptions as IndividualReportOptions;

			chkShowThumbnail.Checked = options.ShowIndThumbnail;
            chkUseChronologicalOrder.Checked = options.UseChronologicalOrder;
            //do not allow save if in book mode
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            checkBoxShowBlended.Checked = options.ShowBlendedFamilies;
            checkBoxShowLifespan.Checked = options.ShowLifespan;
            checkBoxShowSummary.Checked = options.ShowSummary;

            // The base update also runs under the raised flag, which is lowered only after it
            // returns.
            base.UpdateUI(reportOptions);
			bInitializing = false;
		}
  
        /// <summary>
        /// Follows the thumbnail pattern: the presenter always gets the new value, but the report
        /// is regenerated only outside initialization.
        /// </summary>
        private void chkUseChronologicalOrder_CheckedChanged(object sender, EventArgs e)
        {
            (_presenter as FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter).HandleUseChronoOrderChanged(chkUseChronologicalOrder.Checked);
			if (!bInitializing) GenerateReport();
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        /// <summary>
        /// The current text of the title box is passed as the name to save under.
        /// </summary>
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }

        /// <summary>
        /// The settings argument is not read; any preference change simply regenerates the report
        /// once a presenter is set and no initialization is running.
        /// </summary>
        public override void PreferencesChanged(SettingsChanged settings)
        {
            if (_presenter != null)
            {
                if (!bInitializing) GenerateReport();
            }
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        /// <summary>
        /// Both checks skip the presenter as well as regeneration, so values written by LoadReport
        /// or UpdateUI are not sent back to the presenter.
        /// </summary>
        private void checkBoxShowBlended_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null && !bInitializing)
            {
                (_presenter as FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter).HandleShowBlendedChanged(checkBoxShowBlended.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Same guard as the blended box: the lifespan value reaches the presenter only on a user
        /// change after a presenter is set.
        /// </summary>
        private void checkBoxShowLifespan_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null && !bInitializing)
            {
                (_presenter as FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter).HandleShowLifespanChanged(checkBoxShowLifespan.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Same guard again; the summary box starts checked in the designer, and LoadReport
        /// replaces that with the stored option.
        /// </summary>
        private void checkBoxShowSummary_CheckedChanged(object sender, EventArgs e)
        {
            if (_presenter != null && !bInitializing)
            {
                (_presenter as FTM.UI.PublishModule.Views.PublishDetailsEditIndividualReportView.IndividualReportViewPresenter).HandleShowSummaryChanged(checkBoxShowSummary.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Releases the designer container when disposing managed resources, then lets the base
        /// view release its own.
        /// </summary>
        protected override void Dispose( bool disposing )
		{
			if( disposing && (components != null) ) 
			{
				components.Dispose();
			}
			base.Dispose( disposing );
		}

		#region Component Designer generated code
		/// <summary> 
		/// Required method for Designer support - do not modify 
		/// the contents of this method with the code editor.
		/// </summary>
		private void InitializeComponent()
		{
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditIndividualReportView));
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
            this.chkShowThumbnail = new System.Windows.Forms.CheckBox();
            this.chkUseChronologicalOrder = new System.Windows.Forms.CheckBox();
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.checkBoxShowBlended = new System.Windows.Forms.CheckBox();
            this.checkBoxShowLifespan = new System.Windows.Forms.CheckBox();
            this.checkBoxShowSummary = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
            this.SuspendLayout();
            // 
            // formCreator
            // 
            resources.ApplyResources(this.formCreator, "formCreator");
            // 
            // txtReportTitle
            // 
            resources.ApplyResources(this.txtReportTitle, "txtReportTitle");
            this.txtReportTitle.MinimumSize = new System.Drawing.Size(100, 48);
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
            this.toolStripExChartOptionsStrip.TabStop = true;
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
            // chkShowThumbnail
            // 
            resources.ApplyResources(this.chkShowThumbnail, "chkShowThumbnail");
            this.chkShowThumbnail.Checked = true;
            this.chkShowThumbnail.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowThumbnail.Name = "chkShowThumbnail";
            this.chkShowThumbnail.UseVisualStyleBackColor = true;
            this.chkShowThumbnail.CheckedChanged += new System.EventHandler(this.chkShowThumbnail_CheckedChanged);
            // 
            // chkUseChronologicalOrder
            // 
            resources.ApplyResources(this.chkUseChronologicalOrder, "chkUseChronologicalOrder");
            this.chkUseChronologicalOrder.Name = "chkUseChronologicalOrder";
            this.chkUseChronologicalOrder.UseVisualStyleBackColor = true;
            this.chkUseChronologicalOrder.CheckedChanged += new System.EventHandler(this.chkUseChronologicalOrder_CheckedChanged);
            // 
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // checkBoxShowBlended
            // 
            resources.ApplyResources(this.checkBoxShowBlended, "checkBoxShowBlended");
            this.checkBoxShowBlended.Name = "checkBoxShowBlended";
            this.checkBoxShowBlended.UseVisualStyleBackColor = true;
            this.checkBoxShowBlended.CheckedChanged += new System.EventHandler(this.checkBoxShowBlended_CheckedChanged);
            // 
            // checkBoxShowLifespan
            // 
            resources.ApplyResources(this.checkBoxShowLifespan, "checkBoxShowLifespan");
            this.checkBoxShowLifespan.Name = "checkBoxShowLifespan";
            this.checkBoxShowLifespan.UseVisualStyleBackColor = true;
            this.checkBoxShowLifespan.CheckedChanged += new System.EventHandler(this.checkBoxShowLifespan_CheckedChanged);
            // 
            // checkBoxShowSummary
            // 
            resources.ApplyResources(this.checkBoxShowSummary, "checkBoxShowSummary");
            this.checkBoxShowSummary.Checked = true;
            this.checkBoxShowSummary.CheckState = System.Windows.Forms.CheckState.Checked;
            this.checkBoxShowSummary.Name = "checkBoxShowSummary";
            this.checkBoxShowSummary.UseVisualStyleBackColor = true;
            this.checkBoxShowSummary.CheckedChanged += new System.EventHandler(this.checkBoxShowSummary_CheckedChanged);
            // 
            // labelBackground
            //             
            resources.ApplyResources(this.labelBackground, "labelBackground");
            // 
            // labelChartTitle
            //             
            resources.ApplyResources(this.labelChartTitle, "labelChartTitle");
            // 
            // watermarkControl
            // 
            resources.ApplyResources(this.watermarkControl, "watermarkControl");
            // 
            // PublishDetailsEditIndividualReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.checkBoxShowSummary);
            this.Controls.Add(this.checkBoxShowLifespan);
            this.Controls.Add(this.checkBoxShowBlended);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.chkUseChronologicalOrder);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.chkShowThumbnail);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelChartTitle);
            this.Controls.Add(this.watermarkControl);
            this.MinimumSize = new System.Drawing.Size(150, 350);
            this.Name = "PublishDetailsEditIndividualReportView";
            resources.ApplyResources(this, "$this");
            this.Controls.SetChildIndex(this.watermarkControl, 0);
            this.Controls.SetChildIndex(this.labelChartTitle, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.labelBackground, 0);
            this.Controls.SetChildIndex(this.toolStripExChartOptionsStrip, 0);
            this.Controls.SetChildIndex(this.txtReportTitle, 0);
            this.Controls.SetChildIndex(this.chkPreparerInfo, 0);
            this.Controls.SetChildIndex(this.formCreator, 0);
            this.Controls.SetChildIndex(this.chkShowThumbnail, 0);
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.chkUseChronologicalOrder, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.checkBoxShowBlended, 0);
            this.Controls.SetChildIndex(this.checkBoxShowLifespan, 0);
            this.Controls.SetChildIndex(this.checkBoxShowSummary, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }
		#endregion
	}
}
