/*
 * A table of contents report with no specific content of its own: GenerateData writes a
 * TableOfContents root that holds at most the preparer block.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class TableOfContentsReportDocument : BaseReportDocument
    {
        public TableOfContentsReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            // Set after the base constructor has assigned BaseReport, so this root element name
            // replaces it.
            reportName = "TableOfContents";
        }

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        {
        }
    }
}
