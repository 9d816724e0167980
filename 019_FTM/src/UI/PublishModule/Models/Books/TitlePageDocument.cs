/*
 * Report document for a title page. The parameterless constructor starts from default
 * TitlePageReportOptions, and the empty GenerateReportSpecificData adds no report-specific data.
 */
using System.Threading;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Books {
    public sealed class TitlePageDocument : BaseReportDocument {
        public TitlePageDocument() {
            reportOptions = new TitlePageReportOptions();
        }

        public TitlePageDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager) {
        }

        protected override void GenerateReportSpecificData(CancellationToken cancellationToken = default(CancellationToken)) { }
    }
}
