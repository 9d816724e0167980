/*
 * Binds PlaceholderReport to PlaceholderReportOptions. The base wrapper gets its report from
 * CreateReport, and SetupReportWithOptions copies the options onto the report's context after the
 * base setup has run.
 */
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.ReportsWPF.Placeholder;
using FTM.UI.PublishModule.Models.ReportOptions;

namespace FTM.UI.PublishModule.ReportsWPF
{
    class PlaceholderReportWrapper : BaseReportWPFWrapper<PlaceholderReport, PlaceholderReportOptions>
    {
        protected override PlaceholderReport CreateReport(IDataService ds)
        {
            return new PlaceholderReport(ds);
        }

        protected override void SetupReportWithOptions(PlaceholderReportOptions options, IReportDataChangeWatcher dcw)
        {
            // The base setup runs before Report.Context is touched.
            base.SetupReportWithOptions(options, dcw);

            PlaceholderContext context = Report.Context;
            context.NumberOfPages = options.NumberOfPages;
            // Separators are switched on whatever the options say.
            context.DisplaySeparators = true;
            // The watcher is handed over last, after the page count and separators have been set.
            context.CheckDataChanges(dcw);
        }
    }
}
