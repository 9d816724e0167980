/*
 * Progress callbacks that export through a layout exporter, either from a finished paginator or by
 * paginating a book builder with its indexer. Preparation asks the exporter for an output path.
 * The work step runs whichever source was given, then disposes the exporter and clears it, so a
 * second run returns false. Any exception during the export is caught and reported as false.
 */
using FTM.Reports;
using FTM.Reports.Export;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;
using System.Threading;


namespace FTM.UI.PublishModule.ReportsWPF.ProgressUI
{
    internal class ExportLayoutCallbacks : BaseCallbacks
    {
        private BaseLayoutExporter _exporter;
        private ReportPaginator _paginator;
        private BookBuilder _bookBuilder;
        private BookIndexer _bookIndexer;


        /// <summary>
        /// In this form the book builder stays null, and the indexer is stored but used only by the
        /// book form.
        /// </summary>
        internal ExportLayoutCallbacks(BaseLayoutExporter exporter, ReportPaginator paginator, BookIndexer bookIndexer)
        {
            this._exporter = exporter;
            this._paginator = paginator;
            this._bookIndexer = bookIndexer;
        }

        internal ExportLayoutCallbacks(BaseLayoutExporter exporter, BookBuilder bookBuilder, BookIndexer bookIndexer)
        {
            this._exporter = exporter;
            this._bookBuilder = bookBuilder;
            this._bookIndexer = bookIndexer;
        }


        public override bool PrepareWorkWithProgress()
        {
            if (this._exporter == null)
                return false;
            return this._exporter.SelectOutputPath();
        }

        protected override bool PerformWorkWithProgress(CancellationToken token)
        {
            if (this._exporter == null)
                return false;
            bool retVal = true;

            using (this._exporter)
            {
                try
                {
                    // The paginator takes precedence; if neither source is set, nothing is
                    // exported and the result stays true.
                    if (this._paginator != null)
                    {
                        this._exporter.PerformExport(this._paginator, this, token);
                    }
                    else if (this._bookBuilder != null)
                    {
                        // The exporter and these callbacks are passed to the book's pagination.
                        var layoutSource = new BookBuilderLayoutCallbacks(this._exporter, this);
                        this._bookBuilder.PaginateBook(layoutSource, this._bookIndexer, token);
                    }
                }
                catch
                {
                    retVal = false;
                }
            }
            this._exporter = null;
            return retVal;
        }
    }
}
