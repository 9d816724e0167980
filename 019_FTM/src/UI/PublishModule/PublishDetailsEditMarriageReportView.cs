/*
 * Code-behind for the marriage report options panel, built on the selected-individuals report view
 * for MarriageReportOptions. The constructor wires the toolbar and tooltip while bInitializing is
 * raised. The injected presenter is then linked back to this view. Most handlers forward to
 * base-class operations. The sort-by-wife checkbox also updates the presenter and regenerates the
 * report, but only once a presenter exists and initialization is over.
 */
using System;
using System.Windows.Forms;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Views;

using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    public partial class PublishDetailsEditMarriageReportView : SelectedIndividualsReportView<MarriageReportOptions>
    {
        public PublishDetailsEditMarriageReportView()
        {
            // Raised so CheckedChanged handlers fired while controls are configured skip presenter
            // calls and report generation.
            bInitializing = true;
            try
            {
                //
                // Required for Windows Form Designer support
                //
                InitializeComponent();

                // The two null arguments leave those InitToolStripEx slots without a button; each
                // remaining button must sit in the position the base method expects.
                this.InitToolStripEx(this.toolStripExChartOptionsStrip, null, this.toolStripButtonFonts, this.toolStripButtonPageSetup, this.toolStripButtonSaveChart, null,
                    this.toolStripButtonHeaderFooter, this.toolStripButtonSaveSettings, this.toolStripButtonUseSettings);

                this.toolTipResetReportTitle.SetToolTip(this.buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        /// <summary>
        /// CreateNew has ObjectBuilder build a new presenter and pass it to this setter.
        /// </summary>
        [CreateNew]
        public FTM.UI.PublishModule.Views.PublishDetailsEditMarriageReportView.MarriageReportViewPresenter Presenter
        {
            set 
            {
                _presenter = value; 
                _presenter.View = this;

                this.watermarkControl.WorkItem = this._presenter.WorkItem;

                // The BookMode entry in the root work item's shared state is unboxed to bool, so
                // it must be present; when true, saving the chart from this toolbar is disabled.
                if ((bool)this._presenter.WorkItem.RootWorkItem.State["BookMode"])
                {
                    this.toolStripButtonSaveChart.Enabled = false;
                }
                else
                {
                    this.toolStripButtonSaveChart.Enabled = true;
                }

            }
        }


        /// <summary>
        /// Re-reads BookMode on each activation, since the shared state may change after injection;
        /// _presenter must already be set.
        /// </summary>
        public override void Activate()
        {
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


        #region Event handlers

        private void toolStripButtonFonts_Click(object sender, EventArgs e)
        {
            this.OnSelectFonts();
        }


        private void toolStripButtonPageSetup_Click(object sender, EventArgs e)
        {
            this.OnPageSetup();
        }

        //
        // LocalSave toolbar button click handler:
        //   - captures title name and calls base class method OnSave()
        //
        private void toolStripButtonSaveChart_Click(object sender, EventArgs e)
        {
            String title = this.txtReportTitle.Text;
            this.OnSave(title);
        }

        //
        // Show Divider checkbox click handler
        //
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            this.OnShowDivider();

        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            this.OnChangeHeaderFooterOptions();
        }


        private void checkBoxSortByWife_CheckedChanged(object sender, EventArgs e)
        {
            // Skips the call until a presenter is injected, and while the checkbox is being set in
            // code by the constructor or UpdateUI.
            if (this._presenter != null && ! this.bInitializing)
            {
                (this._presenter as FTM.UI.PublishModule.Views.PublishDetailsEditMarriageReportView.MarriageReportViewPresenter).SortByWifeChanged(this.checkBoxSortByWife.Checked);

                GenerateReport();
            }

        }


        /// <summary>
        /// SortBySecondary drives the sort-by-wife checkbox; bInitializing is raised around the
        /// assignment so it does not call the presenter or regenerate the report, and the remaining
        /// options are applied by the base class.
        /// </summary>
        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            this.checkBoxSortByWife.Checked = ((MarriageReportOptions)reportOptions).SortBySecondary;
            bInitializing = false;

            base.UpdateUI(reportOptions);
        }

        //
        // "Reset Chart Title" button click handler
        //
        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            this.OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            this.OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            this.OnUseSavedSettings();
        }

        #endregion

        #region Designer code

        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #endregion

    }
}
