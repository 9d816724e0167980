/*
 * Callbacks for building a book document. They give notifications for render start, pagination
 * start, progress and completion. They also offer four ways to add a page: blank, from a report
 * paginator, from a chart page, or from a DevExpress report page, each cancellable by token.
 */
using System.Drawing;
using System.Threading;
using DevExpress.XtraReports.UI;
using FTM.Reports;

namespace FTM.UI.PublishModule
{
    public interface IBookBuilderCallbacks
    {
        void DocumentRenderWillStart();
        void DocumentRenderDidFinish(bool res);
        void ReportPaginationWillStart(bool isChart);
        void DocumentRenderProgressUpdated(double p);
        void AddEmptyPage(System.Windows.Size pageSize, BookHeaderFooterReportInfo extras, CancellationToken token);
        void AddPageFromPaginator(ReportPaginator paginator, int pageIdx, CancellationToken token);
        void AddPageFromChart(FTM.Charting.Shared.Gadgets.Page page, BookHeaderFooterChartInfo extras, GraphicsUnit graphicsUnit, CancellationToken token);
        void AddPageFromDevExReport(DevExpress.XtraPrinting.Page page, XtraReport report, CancellationToken token);
    }
}
