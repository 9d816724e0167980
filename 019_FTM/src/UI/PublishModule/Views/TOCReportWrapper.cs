/*
 * Wraps TOCReport for TableOfContentsReportOptions, building it from the data service and letting
 * the presenter push a book indexer into the report's context.
 */
using FTM.Workspace.Publish.Reports.TOC;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Data;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    internal class TOCReportWrapper : BaseReportWPFWrapper<TOCReport, TableOfContentsReportOptions>
    {
        protected override TOCReport CreateReport(IDataService ds)
        {
            return new TOCReport(ds);
        }

        /// <summary>
        /// Forwards straight to Report.Context, so the report must already exist; the presenter may
        /// pass null here.
        /// </summary>
        internal void SetIndexer(IBookIndexer indexer)
        {
            Report.Context.SetIndexer(indexer);
        }
    }
}
