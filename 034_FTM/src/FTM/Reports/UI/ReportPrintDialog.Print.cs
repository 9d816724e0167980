using System.Printing;
using FTM.Reports.Printing;
using System.Windows.Controls;

namespace FTM.Reports.UI
{
    public partial class ReportPrintDialog
    {
        /// <summary>
        /// Writes the paginator's pages to the queue chosen in the print dialog, with its ticket,
        /// while this window shows a Cancel button. The window closes when the writer completes or
        /// is cancelled.
        /// </summary>
        private static void DoPrint(ReportPrintingPaginator paginator, PrintDialog dlg)
        {
            var window = new ReportPrintDialog();
            window.DocPaginator = paginator;
            window.DocWriter = PrintQueue.CreateXpsDocumentWriter(dlg.PrintQueue);
            window.DocWriter.WritingPrintTicketRequired += new PrintDlgPrintTicketEventHandler(dlg.PrintTicket).SetPrintTicket;
            window.DocWriter.WritingCompleted += window.OnWritingCompleted;
            window.DocWriter.WritingCancelled += window.OnWritingCancelled;
            window.DocWriter.WriteAsync(paginator);
            window.ShowDialog();
        }
    }
}
