/*
 * Presenter for the undocumented facts report, built on the selected-individuals presenter. Its
 * constructor replaces the options, document and report with ones for this report type, and one
 * handler stores the preferred-facts-only choice.
 */
using System.Windows.Forms;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    public sealed class UnDocumentedFactsReportViewPresenter : SelectedIndividualsReportViewPresenter
    {     
        public UnDocumentedFactsReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.UnDocumentedFactsReport, dbManager);
            _reportDoc = new UnDocumentedFactsReportDocument(_reportOptions, _dbManager);
            _report = new UnDocumentedFactsReport();
        }

        public override void InitReport()
        {
            _report = new UnDocumentedFactsReport();
        }

        /// <summary>
        /// The cast relies on the options retrieved in the constructor being
        /// UnDocumentedFactsReportOptions.
        /// </summary>
        public void PreferredFactsOnly(bool isChecked)
        {
            ((UnDocumentedFactsReportOptions)_reportOptions).PreferredFactsOnly = isChecked;
        }
    }
}
