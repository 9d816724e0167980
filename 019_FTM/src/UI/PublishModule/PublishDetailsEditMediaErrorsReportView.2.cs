/*
 * Shows the media errors report editor as a smart part built on the base report view, adding two
 * options checkboxes and a toolbar whose buttons forward to base-class actions. The presenter is
 * injected through the Presenter setter, which links it back to this view and hands its work item
 * to the watermark control. The bInitializing flag makes the checkbox handlers return early while
 * options are copied into the controls, so a reload does not push values back to the presenter or
 * regenerate the report. The root work item's BookMode flag disables the save chart button,
 * checked on both activation and options refresh.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.SmartParts;
using DevExpress.XtraBars;
using DevExpress.Utils;
using FTM.Shared.Controls;
using DevExpress.XtraReports.UI;
using FTM.UI.PublishModule.Properties;

namespace FTM.UI.PublishModule
{
    /// <summary>
    /// View displaying the Media Errors Report
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    public class PublishDetailsEditMediaErrorsReportView : BasePublishDetailsEditReportView
    {
        /// <summary>
        /// Constructor
        /// </summary>
        public PublishDetailsEditMediaErrorsReportView()
        {
            // Raised around designer setup and toolbar wiring so any CheckedChanged fired in that
            // window returns early; the finally clears it even if initialization throws.
            bInitializing = true;
            try
            {
                InitializeComponent();
                // The base takes buttons by position; each null leaves that slot without a button
                // in this view.
                InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null,
                                toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // The BookMode state entry is unboxed to bool; this same test is repeated in UpdateUI
            // so the button state holds after activation and after an options reload.
            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // Button state is settled before the base activation runs.
            base.Activate();
        }


        /// <summary>
        /// Presenter
        /// </summary>
        [CreateNew]
        public MediaErrorsReportViewPresenter Presenter
        {
            set
            {
                // The presenter is stored first, then given this view and its work item passed to
                // the watermark control; ObjectBuilder creates a new presenter here because of
                // CreateNew.
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }

        #region change handlers
        /// <summary>
        /// action when checkbox checked changed
        /// </summary>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            // Skips echoing values that UpdateUI is writing into the checkbox back to the
            // presenter.
            if (bInitializing) return;
            // Before a presenter is injected the change is ignored and no report is generated.
            if (_presenter != null)
            {
                ((MediaErrorsReportViewPresenter)_presenter).HandleShowDividerChanged(chkShowDivider.Checked);
                // Regenerates only after the presenter has the new value, so the report reflects
                // it.
                this.GenerateReport();
            }
        }

        private void chkIncMediaWithoutErrors_CheckedChanged(object sender, EventArgs e)
        {
            // Same guard as the divider handler: programmatic updates during loading are not
            // echoed.
            if (bInitializing) return;
            if (_presenter != null)
            {
                ((MediaErrorsReportViewPresenter)_presenter).HandleIncludeMediaWithoutErrorsChanged(chkIncMediaWithoutErrors.Checked);
                this.GenerateReport();
            }
        }
        #endregion

        #region update UI
        protected override void LoadReport()
        {
            // The nested UpdateUI also clears the flag on return, so it is already false while
            // base.LoadReport runs.
            bInitializing = true;
            // The as cast yields null when ReportOptions is another type.
            DividedSectionsReportOptions options = _presenter.ReportOptions as DividedSectionsReportOptions;
            UpdateUI(options);
            base.LoadReport();
            bInitializing = false;
        }

        /// <summary>
        /// called from interface. 
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            if ((bool)_presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }
            // The static type MediaErrorsReportOptions selects the private overload rather than
            // recursing; a non-matching options object arrives there as null and fails on the
            // first property read.
            UpdateUI(reportOptions as MediaErrorsReportOptions);
            // Base options are applied after this view's two checkboxes, still under the flag.
            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        /// <summary>
        /// Copies the two options into the checkboxes; callers raise bInitializing first so the
        /// change handlers stay silent.
        /// </summary>
        void UpdateUI(MediaErrorsReportOptions options)
        {
            chkIncMediaWithoutErrors.Checked = options.IncludeMediaWithoutErrors;
            chkShowDivider.Checked = options.ShowDivider;
        }
        #endregion

        #region handle Tool strip click
        /// <summary>
        /// select font
        /// </summary>
        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }

        /// <summary>
        /// show page setup dialog
        /// </summary>
        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        /// <summary>
        /// save current form as acharting form
        /// </summary>
        private void toolStripButtonSaveChart_Click(object sender, System.EventArgs e)
        {
            // Saves using the title currently typed, not the presenter's stored title.
            OnSave(txtReportTitle.Text);
        }

        /// <summary>
        /// header and footer button click
        /// </summary>
        private void toolStripButtonHeaderFooter_Click(object sender, System.EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }

        /// <summary>
        /// Reset Report Title
        /// </summary>
        private void buttonResetChartTitle_Click(object sender, System.EventArgs e)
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

        #endregion

        /// <summary>
        /// disposing
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            // Only the explicit dispose path releases the container; the base handles the
            // inherited controls.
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
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(PublishDetailsEditMediaErrorsReportView));
            this.chkShowDivider = new System.Windows.Forms.CheckBox();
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
            this.buttonResetChartTitle = new System.Windows.Forms.Button();
            this.chkIncMediaWithoutErrors = new System.Windows.Forms.CheckBox();
            this.toolStripExChartOptionsStrip.SuspendLayout();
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
            // chkShowDivider
            // 
            resources.ApplyResources(this.chkShowDivider, "chkShowDivider");
            this.chkShowDivider.Checked = true;
            this.chkShowDivider.CheckState = System.Windows.Forms.CheckState.Checked;
            this.chkShowDivider.Name = "chkShowDivider";
            this.chkShowDivider.UseVisualStyleBackColor = true;
            this.chkShowDivider.CheckedChanged += new System.EventHandler(this.chkShowDivider_CheckedChanged);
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
            // buttonResetChartTitle
            // 
            resources.ApplyResources(this.buttonResetChartTitle, "buttonResetChartTitle");
            this.buttonResetChartTitle.Image = global::FTM.UI.PublishModule.Properties.Resources.publish_reset_charttitle;
            this.buttonResetChartTitle.Name = "buttonResetChartTitle";
            this.buttonResetChartTitle.UseVisualStyleBackColor = true;
            this.buttonResetChartTitle.Click += new System.EventHandler(this.buttonResetChartTitle_Click);
            // 
            // chkIncMediaWithoutErrors
            // 
            resources.ApplyResources(this.chkIncMediaWithoutErrors, "chkIncMediaWithoutErrors");
            this.chkIncMediaWithoutErrors.Name = "chkIncMediaWithoutErrors";
            this.chkIncMediaWithoutErrors.UseVisualStyleBackColor = true;
            this.chkIncMediaWithoutErrors.CheckedChanged += new System.EventHandler(this.chkIncMediaWithoutErrors_CheckedChanged);
            // 
            // PublishDetailsEditMediaErrorsReportView
            // 
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Inherit;
            this.Controls.Add(this.chkIncMediaWithoutErrors);
            this.Controls.Add(this.buttonResetChartTitle);
            this.Controls.Add(this.label2);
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
            this.Name = "PublishDetailsEditMediaErrorsReportView";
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
            this.Controls.SetChildIndex(this.label2, 0);
            this.Controls.SetChildIndex(this.buttonResetChartTitle, 0);
            this.Controls.SetChildIndex(this.chkIncMediaWithoutErrors, 0);
            this.toolStripExChartOptionsStrip.ResumeLayout(false);
            this.toolStripExChartOptionsStrip.PerformLayout();
            this.ResumeLayout(false);
            this.PerformLayout();

        }



        private System.ComponentModel.IContainer components;
        private FTM.Shared.Controls.ToolStripEx toolStripExChartOptionsStrip;
        private System.Windows.Forms.ToolStripButton toolStripButtonFonts;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator1;
        private System.Windows.Forms.ToolStripButton toolStripButtonPageSetup;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveSettings;
        private System.Windows.Forms.ToolStripButton toolStripButtonSaveChart;
        /// <summary>
        /// Starts checked from the designer; UpdateUI overwrites it from the loaded options.
        /// </summary>
        private System.Windows.Forms.CheckBox chkShowDivider;
        private System.Windows.Forms.ToolStripSeparator toolStripSeparator2;
        private System.Windows.Forms.Label label2;
        private System.Windows.Forms.ToolStripButton toolStripButtonHeaderFooter;
        private System.Windows.Forms.Button buttonResetChartTitle;
        private System.Windows.Forms.ToolStripButton toolStripButtonUseSettings;
        private System.Windows.Forms.CheckBox chkIncMediaWithoutErrors;
        #endregion
    }
}
