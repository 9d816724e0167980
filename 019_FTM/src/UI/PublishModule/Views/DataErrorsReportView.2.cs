/*
 * Shows the options panel for a data errors report: two check boxes, "preferred facts only" and
 * "include individuals without errors", and a tool strip whose buttons each call a base-class
 * handler. The view and its presenter share the DataErrorsReportOptions object that the presenter
 * holds. Each check-box change is written into those options through the presenter and then the
 * report is regenerated. The bInitializing flag is raised while controls are filled from the
 * options, so the CheckedChanged events those assignments fire do not regenerate the report. The
 * save button is disabled whenever the root work item's "BookMode" state is true.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Properties;
using FTM.Data;

namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Summary description for DataErrorsReportView.
    /// </summary>
    [SmartPart]
    public class DataErrorsReportView : SelectedIndividualsReportView
    {
        /// <summary> 
        /// Required designer variable.
        /// </summary>
        private IContainer components;
        FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private ToolStripButton toolStripButtonItemsToInclude;
        private ToolStripButton toolStripButtonFonts;
        private ToolStripSeparator toolStripSeparator1;
        private ToolStripButton toolStripButtonPageSetup;
        private ToolStripButton toolStripButtonSaveSettings;
        private ToolStripButton toolStripButtonSaveChart;
        private ToolStripSeparator toolStripSeparator2;
        private ToolStripButton toolStripButtonHeaderFooter;
        private Button buttonResetChartTitle;
        private ToolStripButton toolStripButtonUseSettings;
        private CheckBox chkPreferredFactsOnly;
        private CheckBox chkIncIndvidualsWithoutErrors;

        /// <summary>
        /// Constructor
        /// </summary>
        public DataErrorsReportView()
        {
            // The flag blocks report generation while the designer code and tool strip are being
            // set up; the finally clears it even if setup throws.
            bInitializing = true;
            try
            {
                InitializeComponent();

                // Hands the strip and its buttons to the base-class helper; the sixth argument is
                // null, so no button is supplied for that position.
                InitToolStripEx(toolStripExChartOptionsStrip, 
                    toolStripButtonItemsToInclude, 
                    toolStripButtonFonts,
                    toolStripButtonPageSetup, 
                    toolStripButtonSaveChart, 
                    null,
                    toolStripButtonHeaderFooter,
                    toolStripButtonSaveSettings,
                    toolStripButtonUseSettings);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            // While the flag is raised, the assignments below still reach the presenter through
            // the CheckedChanged handlers, but they do not call GenerateReport.
            bInitializing = true;

            // The options must be DataErrorsReportOptions; any other type makes the cast return
            // null, and the next line then throws.
            DataErrorsReportOptions options = reportOptions as DataErrorsReportOptions;
            chkPreferredFactsOnly.Checked = options.PreferredFactsOnly;
            chkIncIndvidualsWithoutErrors.Checked = options.IncludeIndividualsWithoutErrors;
            // The state entry is unboxed directly, so it must exist and hold a bool; true means
            // book mode, where saving is disabled.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // The flag stays raised through the base update; with no try/finally here, an
            // exception from the base leaves it raised.
            base.UpdateUI(reportOptions);

            bInitializing = false;
        }

        protected override void LoadReport()
        {
            bInitializing = true;

            // Reads the options from the presenter rather than from a parameter, so the check
            // boxes match whatever options the presenter currently holds.
            DataErrorsReportOptions reportOptions = _presenter.ReportOptions as DataErrorsReportOptions;
            chkPreferredFactsOnly.Checked = reportOptions.PreferredFactsOnly;
            chkIncIndvidualsWithoutErrors.Checked = reportOptions.IncludeIndividualsWithoutErrors;

            base.LoadReport();
            bInitializing = false;
        }

        public override void Activate()
        {
            // Checked again on each activation, so the save button follows the current BookMode
            // value.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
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
        /// ObjectBuilder injects a newly created presenter here; "new" hides the base property so
        /// the injected type is the data errors presenter.
        /// </summary>
        [CreateNew]
        public new DataErrorsReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Gives the presenter its view back-reference, and gives the watermark control the
                // work item, before BookMode is read through that work item.
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
                if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
                {
                    toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    toolStripButtonSaveChart.Enabled = true;
                }
            }
        }

        protected void toolStripButtonItemsToInclude_Click(object sender, EventArgs e)
        {
            OnSelectItemsToInclude();
        }

        protected override void OnSelectItemsToInclude()
        {
            // The report is regenerated only when the dialog returns OK outside initialization;
            // Cancel leaves both the options and the report unchanged.
            if (( _presenter as DataErrorsReportViewPresenter).LaunchErrorsToIncludeDialog() == DialogResult.OK)
            {
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            OnSelectFonts();
        }

        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            OnPageSetup();
        }

        private void toolStripButtonSaveChart_Click(Object sender, EventArgs e)
        {
            // The current title text is passed as the name to save under.
            OnSave(txtReportTitle.Text);
        }

        private void chkPreferredFactsOnly_CheckedChanged(object sender, EventArgs e)
        {
            // Ignores changes raised before a presenter has been injected; after that, the option
            // is updated even during initialization, and only regeneration is suppressed.
            if (_presenter != null)
            {
                (_presenter as DataErrorsReportViewPresenter).PreferredFactsOnly(chkPreferredFactsOnly.Checked);
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkIncIndvidualsWithoutErrors_CheckedChanged(object sender, EventArgs e)
        {
            // Same pattern as the preferred-facts box: update the option first, then regenerate
            // unless initializing.
            if (_presenter != null)
            {
                (_presenter as DataErrorsReportViewPresenter).IncludeIndividualsWithoutErrors(chkIncIndvidualsWithoutErrors.Checked);
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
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
        ///  Clean up any resources being used.
        /// </summary>
        /// <param name="disposing"></param>
        protected override void Dispose(bool disposing)
        {
            // The designer container is disposed only on an explicit dispose, before the base
            // class releases its own resources.
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }
		
        #region Windows Form Designer generated code
        /// <summary>
        /// Required method for Designer support -- do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(DataErrorsReportView));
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
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.chkPreferredFactsOnly = new System.Windows.Forms.CheckBox();
            this.chkIncIndvidualsWithoutErrors = new System.Windows.Forms.CheckBox();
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
            this.rbtnImmediateFamily.Checked = true;
            this.rbtnImmediateFamily.TabStop = true;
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
            this.rbtnPersonList.Tag = "&All Individuals: {0}";
            this.rbtnPersonList.UseVisualStyleBackColor = true;
            // 
            // rbtnFilterList
            // 
            resources.ApplyResources(this.rbtnFilterList, "rbtnFilterList");
            this.rbtnFilterList.Tag = "Sele&cted individuals:  {0}";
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
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkPreferredFactsOnly
            // 
            resources.ApplyResources(this.chkPreferredFactsOnly, "chkPreferredFactsOnly");
            this.chkPreferredFactsOnly.Name = "chkPreferredFactsOnly";
            this.chkPreferredFactsOnly.UseVisualStyleBackColor = true;
            this.chkPreferredFactsOnly.CheckedChanged += new System.EventHandler(this.chkPreferredFactsOnly_CheckedChanged);
            // 
            // chkIncIndvidualsWithoutErrors
            // 
            resources.ApplyResources(this.chkIncIndvidualsWithoutErrors, "chkIncIndvidualsWithoutErrors");
            this.chkIncIndvidualsWithoutErrors.Name = "chkIncIndvidualsWithoutErrors";
            this.chkIncIndvidualsWithoutErrors.UseVisualStyleBackColor = true;
            this.chkIncIndvidualsWithoutErrors.CheckedChanged += new System.EventHandler(this.chkIncIndvidualsWithoutErrors_CheckedChanged);
            // 
            // DataErrorsReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkIncIndvidualsWithoutErrors);
            this.Controls.Add(this.chkPreferredFactsOnly);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.rbtnExtendedFamily);
            this.Controls.Add(this.rbtnImmediateFamily);
            this.Controls.Add(this.labelDivider);
            this.Controls.Add(this.labelIndToInclude);
            this.Controls.Add(this.btnFilter);
            this.Controls.Add(this.rbtnFilterList);
            this.Controls.Add(this.btnRestart);
            this.Controls.Add(this.rbtnPersonList);
            this.Controls.Add(this.chkShowDivider);
            this.Controls.Add(this.formCreator);
            this.Controls.Add(this.watermarkControl);
            this.Controls.Add(this.chkPreparerInfo);
            this.Controls.Add(this.txtReportTitle);
            this.Controls.Add(this.toolStripExChartOptionsStrip);
            this.Controls.Add(this.labelBackground);
            this.Controls.Add(this.labelChartTitle);
            this.Name = "DataErrorsReportView";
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
            this.Controls.SetChildIndex(this.btnRestart, 0);
            this.Controls.SetChildIndex(this.rbtnFilterList, 0);
            this.Controls.SetChildIndex(this.btnFilter, 0);
            this.Controls.SetChildIndex(this.labelIndToInclude, 0);
            this.Controls.SetChildIndex(this.labelDivider, 0);
            this.Controls.SetChildIndex(this.rbtnImmediateFamily, 0);
            this.Controls.SetChildIndex(this.rbtnExtendedFamily, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.chkPreferredFactsOnly, 0);
            this.Controls.SetChildIndex(this.chkIncIndvidualsWithoutErrors, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion
    }
}
