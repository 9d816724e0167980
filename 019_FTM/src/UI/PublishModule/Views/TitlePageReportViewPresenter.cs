/*
 * Presenter for the title page. It starts from a new, default TitlePageReportOptions instead of
 * looking up preferred options for a report type. SetupReportCB copies the options' rich text onto
 * a title page report.
 */
using FTM.UI.PublishModule.Models.Books;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Reports;
using TaldaTor.Shared.Interfaces;


namespace FTM.UI.PublishModule.Views
{
    /// <summary>
    /// Presenter for title page report view
    /// </summary>
    public sealed class TitlePageReportViewPresenter : TextItemReportViewPresenter
    {
        public TitlePageReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            TitlePageReportOptions options = new TitlePageReportOptions();
            ReportOptions = options;
        }

        /// <summary>
        /// ReportOptions must still hold a TitlePageReportOptions here; otherwise the as cast gives
        /// null and reading RichText throws.
        /// </summary>
        private void SetupReportCB(TitlePageReport report, TitlePageDocument doc) 
        {
            var options = this.ReportOptions as TitlePageReportOptions;
            report.RichText = options.RichText;
        }
    }
}
