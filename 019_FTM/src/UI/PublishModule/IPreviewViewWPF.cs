/*
 * Contract for a WPF preview that is handed a report paginator to display.
 */
using FTM.Reports;

namespace FTM.UI.PublishModule
{
    public interface IPreviewViewWPF
    {
        void SetReportPaginator(ReportPaginator paginator);
    }
}
