/*
 * Progress callbacks for exporting a whole book. Preparation asks the format info to prepare its
 * exporter. The work step wraps the book and indexer in a BookDocumentRenderer, passes itself as
 * the callbacks to DoExport, disposes the renderer afterwards and returns DoExport's result.
 */
using System.Threading;

using FTM.Reports.Export;
using FTM.Workspace.Publish.Reports;


namespace FTM.UI.PublishModule.ReportsWPF.ProgressUI
{
    internal class ExportBookCallbacks : BaseCallbacks
    {
        private ExportFormatInfo _formatInfo;
        private BookBuilder _book;
        private BookIndexer _bookIndexer;


        internal ExportBookCallbacks(ExportFormatInfo fi, BookBuilder book, BookIndexer bookIndexer)
        {
            this._formatInfo = fi;
            this._book = book;
            this._bookIndexer = bookIndexer;
        }


        public override bool PrepareWorkWithProgress()
        {
            return this._formatInfo.TryPrepareExporter();
        }

        protected override bool PerformWorkWithProgress(CancellationToken token)
        {
            bool retVal = false;
            using (var rendererSource = new BookDocumentRenderer(this._book, this._bookIndexer, this))
            {
                retVal = this._formatInfo.DoExport(rendererSource, this);
            }
            return retVal;
        }
    }
}
