/*
 * Report document for a title page. The parameterless constructor gives it TitlePageReportOptions,
 * while the other passes the given options and data service to the base. Its report-specific
 * generation step does nothing.
 */
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Books
{
    public sealed class TitlePageDocument : BaseReportDocument
    {
        public TitlePageDocument()
        {
            this.reportOptions = new ReportOptions.TitlePageReportOptions();
        }

        public TitlePageDocument(ReportOptions.BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
        }

        protected override void GenerateReportSpecificData()
        {
        }
    }
}
