/*
 * Adapts IndexReport to the WPF report wrapper base: it builds the report over the data service,
 * declares itself not indexable, and forwards a book indexer into the report's context.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.Index;
using TaldaTor.Shared.Interfaces;
using FTM.Workspace.Publish.Reports;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.ReportWPF;
using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportViewers;

namespace FTM.UI.PublishModule.ReportsWPF
{
    internal class IndexReportWrapper : BaseReportWPFWrapper<IndexReport, IndexReportOptions>
    {
        /// <summary>
        /// Fixed at false whatever the options.
        /// </summary>
        public override bool Indexable
        {
            get
            {
                return false;
            }
        }

        protected override IndexReport CreateReport(IDataService ds)
        {
            return new IndexReport(ds);
        }

        /// <summary>
        /// Needs Report to exist already; the indexer is stored on the report's context.
        /// </summary>
        internal void SetIndexer(IBookIndexer indexer)
        {
            Report.Context.SetIndexer(indexer);
        }
    }
}
