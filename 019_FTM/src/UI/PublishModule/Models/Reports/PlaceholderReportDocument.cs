/*
 * Supplies a report document named "Placeholder" that hands its options and data service to the
 * base class and generates no report-specific data.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class PlaceholderReportDocument : BaseReportDocument
    {
        public PlaceholderReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            reportName = "Placeholder";
        }

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
            /* do nothing for now*/
        }
    }
}
