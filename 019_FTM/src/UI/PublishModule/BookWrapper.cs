/*
 * Presents a book as a report. It owns a BookBuilder and a BookPaginatedViewSource over it, starts
 * pagination on request, and offers printing and PDF export of the paginated pages. PDF export
 * runs the layout export behind a progress dialog, then optionally opens the file or mails it
 * through MAPI.
 */
using System;
using System.Threading;
using System.Windows;

using FTM.UI.PublishModule.ReportWPF.UI;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.ReportsWPF.ProgressUI;
using FTM.Charting.Shared.Models;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Export.PDF;
using FTM.Reports.UI;
using FTM.UI.Common;
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.PublishModule
{
    public class BookWrapper : IReportWrapper, IDisposable
    {
        private readonly BookBuilder _bookBuilder;
        private readonly BookPaginatedViewSource _source;
        /// <summary>
        /// Once set, layout requests are ignored and further Dispose calls do nothing.
        /// </summary>
        private bool _disposed;

        public IReportPaginatedViewSource PagesSource => _source;
        public ExportFeatures ExportFeatures => ExportFeatures.PDF;
        public PublicationID PublicationID => PublicationID.Invalid;

        public BookWrapper(PersistableBook book, BookProperties bookProperties, IDataService dataManager)
        {
            _bookBuilder = new BookBuilder(book, bookProperties, dataManager);
            _source = new BookPaginatedViewSource(_bookBuilder);
        }

        public void Dispose()
        {
            if (_disposed)
                return;

            _disposed = true;
            // Disposing the source waits for any running pagination to end.
            _source?.Dispose();
        }

        public void GenerateReportLayout(int startPageNum, IBookIndexer indexer, CancellationToken token)
        {
            if (_disposed)
                return;

            // The source starts pagination only once; repeat calls while running or after success
            // are ignored.
            _source.StartPaginationIfNeeded(indexer, token);
        }

        public void OnPrint(int curPageIdx)
        {
            ReportPrintDialog.ShowPrintDialog(_source, curPageIdx);
        }

        /// <summary>
        /// PagesCount is read when export begins, so it covers only pages paginated so far; the
        /// path prompt is passed to the exporter as a callback.
        /// </summary>
        public void OnExportPDF(PostExportAction postAction, BookIndexer indexer)
        {
            var docInfo = new PdfExporter.DocInfo
            {
                PagesCount = _source.PagesCount,
                Title = _bookBuilder.Properties.BookTitle,
                Author = _bookBuilder.Properties.Author,
                Application = GlobalStrings.ProductName
            };
            var exporter = PdfExporter.CreateExporterConfigured(docInfo, () =>
            {
                return ReportWrapper.AskReportPathPDF(docInfo.Title);
            });
            ExportLayout(exporter, postAction, indexer);
        }

        public void OnExportText(PostExportAction postAction)
        {
            
        }

        public void OnExportImage(PostExportAction postAction, BookIndexer indexer)
        {
        }

        public void OnExportHtml(PostExportAction postAction)
        {
        }

        public void OnExportCsv(PostExportAction postAction)
        {
        }

        /// <summary>
        /// A null exporter ends the export with no dialog, and the post-export action runs only
        /// when the progress dialog reports success.
        /// </summary>
        private void ExportLayout(BaseLayoutExporter exporter, PostExportAction postAction, BookIndexer bookIndexer)
        {
            if (exporter == null)
                return;

            new ProgressDialogHelper(new ExportLayoutCallbacks(exporter, _bookBuilder, bookIndexer))
            {
                FinalizeCallback = res =>
                {
                    if (res)
                        PerformPostExportAction(exporter.Path, postAction);
                }
            }.Start();
        }

        private void PerformPostExportAction(string path, PostExportAction postAction)
        {
            // An empty path skips the action, and PostExportAction values other than Open and Send
            // do nothing.
            if (string.IsNullOrEmpty(path))
                return;

            switch (postAction)
            {
                case PostExportAction.Open:
                    ReportWrapper.TryOpenDocAtPath(path);
                    break;
                case PostExportAction.Send:
                    SendReport(path);
                    break;
            }
        }

        /// <summary>
        /// Mails the exported file as the only attachment. For a book titled Atlas the subject is
        /// "Atlas (" plus the product name and ")", and the body comes from the CreatedBy format.
        /// Any failure is swallowed, so sending never throws to the caller.
        /// </summary>
        private void SendReport(string fileName)
        {
            try
            {
                string content = string.Format(GlobalStrings.CreatedBy, _bookBuilder.Properties.BookTitle, GlobalStrings.ProductName);
                string title = string.Format("{0} ({1})", _bookBuilder.Properties.BookTitle, GlobalStrings.ProductName);

                new MAPI(new[] { fileName }, title, content, new string[0]).SendMessage();
            }
            catch (Exception)
            {
            }
        }
    }
}
