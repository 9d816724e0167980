/*
 * Runs the system print dialog for a paginated report, turns the chosen page selection into a
 * range on a ReportPrintingPaginator, and prints through DoPrint, disposing the paginator
 * afterward. The progress window can close only after the XPS writer reports completion or
 * cancellation, and its cancel button stops both pagination and writing.
 * PrintDlgPrintTicketEventHandler supplies its stored print ticket only at the document-sequence
 * level.
 */
using FTM.BaseWPF;
using FTM.Reports.Printing;
using FTM.Shared;
using FTM.Themes;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents.Serialization;
using System.Windows.Threading;
using System.Windows.Xps;
using System.Windows.Xps.Serialization;

namespace FTM.Reports.UI
{
    public partial class ReportPrintDialog : Window
    {
        protected ReportPrintingPaginator DocPaginator { get; private set; }
        protected XpsDocumentWriter       DocWriter { get; private set; }

        public static void ShowPrintDialog(IReportPaginatedSource source, int currentPageIdx)
        {
            // The offered range runs to the real page count once pagination is complete and has
            // pages, and to 9999 pages otherwise.
            var dlg = new PrintDialog
            {
                UserPageRangeEnabled = true,
                CurrentPageEnabled = currentPageIdx >= 0,
                PageRangeSelection = PageRangeSelection.AllPages,
                PageRange = new PageRange(1, source.IsPaginationCompleted && source.PagesCount > 0 ? source.PagesCount : 9999)
            };

            if (dlg.ShowDialog() == true)
            {
                using (var paginator = new ReportPrintingPaginator(source))
                {
                    if (dlg.PageRangeSelection == PageRangeSelection.CurrentPage && currentPageIdx >= 0)
                    {
                        paginator.SetPagesRange(currentPageIdx, 1);
                    }

                    // Converts the one-based inclusive range into a zero-based start and a count:
                    // pages 3 to 7 become start 2, count 5.
                    if (dlg.PageRangeSelection == PageRangeSelection.UserPages)
                    {
                        paginator.SetPagesRange(dlg.PageRange.PageFrom - 1, dlg.PageRange.PageTo - dlg.PageRange.PageFrom + 1);
                    }

                    DoPrint(paginator, dlg);
                }
            }
        }

        private bool _allowClose;
        public ReportPrintDialog()
        {
            InitializeComponent();
        }
        private void OnCancelClick(object sender, RoutedEventArgs e)
        {
            DocPaginator.CancelPagination();
            DocWriter.CancelAsync();
        }
        private void OnWritingCompleted(object sender, WritingCompletedEventArgs e)
        {
            _allowClose = true;
            Close();
        }

        private void OnWritingCancelled(object sender, WritingCancelledEventArgs e)
        {
            _allowClose = true;
            Close();
        }

        /// <summary>
        /// Blocks every close, including one started by the user, until the writing-completed or
        /// writing-cancelled handler sets _allowClose.
        /// </summary>
        protected override void OnClosing(System.ComponentModel.CancelEventArgs e)
        {
            if (!_allowClose)
            {
                e.Cancel = true;
            }
        }
    }

    class PrintDlgPrintTicketEventHandler
    {
        [System.Security.SecurityCritical]
        private System.Printing.PrintTicket _printTicket;
        [System.Security.SecurityCritical]
        public PrintDlgPrintTicketEventHandler(System.Printing.PrintTicket printTicket)
        {
            _printTicket = printTicket;
        }

        [System.Security.SecurityCritical]
        public void SetPrintTicket(object sender, System.Windows.Documents.Serialization.WritingPrintTicketRequiredEventArgs args)
        {
            // Only the fixed-document-sequence ticket is replaced; tickets requested at other
            // levels are left as they are.
            if (args.CurrentPrintTicketLevel == System.Windows.Xps.Serialization.PrintTicketLevel.FixedDocumentSequencePrintTicket)
            {
                args.CurrentPrintTicket = _printTicket;
            }
        }
    }
}
