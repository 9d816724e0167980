/*
 * Edits the options of a place usage report. Two check boxes pass their state to a
 * PlaceUsageReportViewPresenter and rebuild the report, while the toolbar and title buttons call
 * handlers inherited from SelectedIndividualsReportView. The shared bInitializing flag is raised
 * while controls are filled from options, so the CheckedChanged events this fires still update the
 * presenter but skip GenerateReport. Activate and UpdateUI both disable chart saving while the
 * root work item's "BookMode" state is true.
 */
using System;
using FTM.UI.PublishModule.Models.ReportOptions;
using System.Windows.Forms;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.PublishDetailsEditPlaceUsageReportView;
using FTM.UI.PublishModule.Presenters;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;

namespace FTM.UI.PublishModule
{
    [SmartPart]
    public partial class PublishDetailsEditPlaceUsageReportView : SelectedIndividualsReportView<PlaceUsageReportOptions>
    {
        public PublishDetailsEditPlaceUsageReportView()
        {
            // Raised so that no CheckedChanged raised during setup regenerates the report; the
            // finally block clears it even if setup throws.
            bInitializing = true;
            try
            {
                InitializeComponent();
                InitToolStripEx(toolStripExChartOptionsStrip, null, toolStripButtonFonts, toolStripButtonPageSetup, toolStripButtonSaveChart, null, toolStripButtonHeaderFooter, toolStripButtonSaveSettings, toolStripButtonUseSettings);
                toolTipResetReportTitle.SetToolTip(buttonResetChartTitle, Properties.Resources.ResetReportTitle);
            }
            finally
            {
                bInitializing = false;
            }
        }

        public override void Activate()
        {
            // BookMode comes from the root work item's shared state and is unboxed to bool; the
            // else branch re-enables saving when book mode is off.
            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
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
        /// [CreateNew] has ObjectBuilder inject a fresh presenter, and the getter casts the stored
        /// base presenter back to the place usage type.
        /// </summary>
        [CreateNew]
        public PlaceUsageReportViewPresenter Presenter
        {
            protected get { return (PlaceUsageReportViewPresenter)base.Presenter; }
            set { base.Presenter = value; }
        }

        private void chkShowFacts_CheckedChanged(object sender, EventArgs e)
        {
            // Events can fire before a presenter has been injected, so nothing is forwarded then.
            if (Presenter != null)
            {
                Presenter.ShowFactsChanged(chkShowFacts.Checked);
                // The presenter is always updated, but the report is rebuilt only for user
                // changes, not while options are being loaded.
                if (!bInitializing)
                {
                    GenerateReport();
                }
            }
        }

        private void chkReversePlaceOrder_CheckedChanged(object sender, EventArgs e)
        {
            if (Presenter == null)
            {
                return;
            }
            Presenter.SetReversePlaceOrder(chkReversePlaceOrder.Checked);
            if (!bInitializing)
            {
                GenerateReport();
            }
        }

        protected override void LoadReport()
        {
            // Setting Checked below fires chkShowFacts_CheckedChanged; the flag stops it from
            // generating a report before base.LoadReport has finished.
            bInitializing = true;
            PlaceUsageReportOptions options = Presenter.ReportOptions;
            chkShowFacts.Checked = options.ShowFacts;
            base.LoadReport();
            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            bInitializing = true;
            // Options arrive as the base type and are cast to PlaceUsageReportOptions to read
            // ShowFacts.
            chkShowFacts.Checked = (reportOptions as PlaceUsageReportOptions).ShowFacts;

            if ((bool)Presenter.WorkItem.RootWorkItem.State["BookMode"])
            {
                toolStripButtonSaveChart.Enabled = false;
            }
            else
            {
                toolStripButtonSaveChart.Enabled = true;
            }

            base.UpdateUI(reportOptions);
            bInitializing = false;
        }

        /// <summary>
        /// This handler and the ones below each hand off to a method inherited from the base report
        /// view.
        /// </summary>
        private void chkShowDivider_CheckedChanged(object sender, EventArgs e)
        {
            OnShowDivider();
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
            // The title currently in the text box is passed to the save handler.
            OnSave(txtReportTitle.Text);
        }

        private void toolStripButtonHeaderFooter_Click(object sender, EventArgs e)
        {
            OnChangeHeaderFooterOptions();
        }

        private void buttonResetChartTitle_Click(object sender, EventArgs e)
        {
            OnResetReportTitle();
        }

        private void toolStripButtonSaveSettings_Click(object sender, EventArgs e)
        {
            OnSaveSettings();
        }

        private void toolStripButtonUseSettings_Click(object sender, EventArgs e)
        {
            OnUseSavedSettings();
        }
    }
}
