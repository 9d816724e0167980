/*
 * Edit view for the task list report: it mirrors five TaskListReportOptions flags in check boxes
 * and wires the toolbar buttons to base-class actions. The presenter is injected through the
 * Presenter setter, which links it back to this view. LoadReport and UpdateUI then copy the
 * options into the controls while bInitializing is set, so the CheckedChanged handlers stay quiet.
 * When the user toggles a box, its handler writes the new flag to the presenter and regenerates
 * the report. The save button is disabled whenever the root work item's BookMode state is true.
 */
using System;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using FTM.UI.PublishModule.Views.Dialogs;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Reports;

using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    [System.ComponentModel.ToolboxItem(false)]
    [SmartPart]
    public partial class PublishDetailsEditTaskListReportView : BasePublishDetailsEditReportView
    {
        public PublishDetailsEditTaskListReportView()
        {
            // The flag covers the whole build-up, and the finally clears it even if a step throws,
            // so no handler treats setup as a user edit.
            bInitializing = true;
            try
            {
                InitializeComponent();

                InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null,
                                                              toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // The same BookMode check runs in UpdateUI, so the save button is set right whichever
            // path shows the view.
            if((Boolean)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }
            base.Activate();
        }


        /// <summary>
        /// ObjectBuilder creates a new presenter for this view. The setter points it back at the
        /// view and gives its work item to the watermark control; this must happen before
        /// LoadReport or any handler uses _presenter.
        /// </summary>
        [CreateNew]
        public PublishDetailsEditTaskListReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                watermarkControl.WorkItem = _presenter.WorkItem;
            }
        }

        protected override void LoadReport()
        {
            bInitializing = true;
            // bInitializing stays true while the boxes are filled, because setting Checked raises
            // CheckedChanged, which would otherwise push each value back and regenerate the report
            // once per box.
            UpdateUI(_presenter.ReportOptions as TaskListReportOptions);
            base.LoadReport();
            bInitializing = false;
        }

        // Called when view is launched from chart with the options specifically for this instance
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;

            if ((Boolean)_presenter.WorkItem.RootWorkItem.State["BookMode"] == true)
            {
                this.toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                this.toolStripButtonSaveChart.Enabled = true;
            }

            // The cast makes the compiler pick the private TaskListReportOptions overload below
            // rather than this override, so there is no recursion.
            UpdateUI(reportOptions as TaskListReportOptions);

            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        /// <summary>
        /// Copies the five flags one-to-one into the check boxes; reportOptions must be non-null.
        /// </summary>
        private void UpdateUI(TaskListReportOptions reportOptions)
        {
            chkIncludeComplete.Checked = reportOptions.IncludeCompletedTasks;
            chkIncludeOwner.Checked = reportOptions.IncludeOwner;
            chkIncludeCategory.Checked = reportOptions.IncludeCategory;
            chkIncludeCreateDate.Checked = reportOptions.IncludeCreateDate;
            chkIncludeDueDate.Checked = reportOptions.IncludeDueDate;
        }


        #region - ToolStrip and Menu Handlers

        private void chkIncludeComplete_CheckedChanged(object sender, EventArgs e)
        {
            // This is ignored while the controls are being filled from options and before a
            // presenter is injected. Otherwise the flag goes into the presenter's options first,
            // so the regenerated report already sees it.
            if (!bInitializing && _presenter != null)
            {
                (_presenter as PublishDetailsEditTaskListReportViewPresenter).IncludeCompleteChanged(chkIncludeComplete.Checked);
                GenerateReport();
            }
        }

        private void chkIncludeOwner_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                (_presenter as PublishDetailsEditTaskListReportViewPresenter).IncludeOwnerChanged(chkIncludeOwner.Checked);
                GenerateReport();
            }
        }

        private void chkIncludeCategory_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                (_presenter as PublishDetailsEditTaskListReportViewPresenter).IncludeCategoryChanged(chkIncludeCategory.Checked);
                GenerateReport();
            }
        }

        private void chkIncludeCreateDate_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                (_presenter as PublishDetailsEditTaskListReportViewPresenter).IncludeCreateDateChanged(chkIncludeCreateDate.Checked);
                GenerateReport();
            }
        }

        /// <summary>
        /// Handles chkIncludeDueDate with the same pattern as the other filter handlers.
        /// </summary>
        private void chkIncludedueDueDate_CheckedChanged(object sender, EventArgs e)
        {
            if (!bInitializing && _presenter != null)
            {
                (_presenter as PublishDetailsEditTaskListReportViewPresenter).IncludeDueDateChanged(chkIncludeDueDate.Checked);
                GenerateReport();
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

        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            // Saves under the title currently typed in txtReportTitle.
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        // Save as default
        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        // Use Saved as default
        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }
        #endregion
    }
}
