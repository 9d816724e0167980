/*
 * Lets the user set the page count of a placeholder report through one numeric control (1 to 9999,
 * set in the designer) and keeps that control in step with the presenter's options. A user edit
 * goes to the presenter and then regenerates the report. Loading or refreshing writes the stored
 * count back into the control. The bInitializing flag is raised around those writes so that the
 * ValueChanged they fire does not feed back into the presenter. The presenter must be injected
 * before LoadReport, which reads its options.
 */
using System;
using System.Windows.Forms;

using FTM.Shared.Controls;

using DevExpress.XtraPrinting;

using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.CompositeUI.EventBroker;

using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Shared;

namespace FTM.UI.PublishModule.Views
{
    public partial class PlaceholderReportView : BasePublishDetailsEditReportView
    {

        public PlaceholderReportView()
        {
            // The designer assigns Value = 1, which fires ValueChanged; the flag keeps that
            // start-up value from reaching the handler.
            bInitializing = true;

            InitializeComponent();

            bInitializing = false;
        }

        [CreateNew]
        public PlaceholderReportViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                // Back-reference so the presenter can reach this view.
                _presenter.View = this;
            }
        }

        private void numericUpDownNumPages_ValueChanged(object sender, EventArgs e)
        {
            if (!bInitializing)
            {
                if (_presenter != null)
                {
                    (_presenter as PlaceholderReportViewPresenter).HandleNumberOfPagesChanged(numericUpDownNumPages.Value);
                    // Regenerates after the options hold the new count, so the report is built
                    // with it.
                    GenerateReport();
                }
            }
        }

        protected override void LoadReport()
        {
            bInitializing = true;

            // The cast picks the private overload by static type, so this neither recurses into
            // the override nor runs the base refresh a second time before base.LoadReport.
            UpdateUI(_presenter.ReportOptions as PlaceholderReportOptions);
            base.LoadReport();

            bInitializing = false;
        }

        public override void UpdateUI(BaseReportOptions reportOptions)
        {
            var options = reportOptions as PlaceholderReportOptions;
            UpdateUI(options);

            base.UpdateUI(reportOptions);
        }

        private void UpdateUI(PlaceholderReportOptions reportOptions)
        {
            bInitializing = true;
            // The stored count must lie within 1..9999, or NumericUpDown rejects it with
            // ArgumentOutOfRangeException.
            numericUpDownNumPages.Value = reportOptions.NumberOfPages;
            bInitializing = false;
        }
    }
}
