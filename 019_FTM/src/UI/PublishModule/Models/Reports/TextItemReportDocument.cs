/*
 * A text item report with no specific content of its own: GenerateData writes a TextItem root that
 * holds at most the preparer block.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.PublishModule.Models.Reports
{
    public sealed class TextItemReportDocument : BaseReportDocument
    {
        public TextItemReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
            : base(reportOptions, dbManager)
        {
            // Set after the base constructor has assigned BaseReport, so this root element name
            // replaces it.
            reportName = "TextItem";
        }

        protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
        { }
    }
}
