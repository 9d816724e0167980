/*
 * Binds SurnameReport to SurnameReportOptions: it builds the report from the data service and,
 * after the base setup, copies the two surname flags into the report's SurnameContext before
 * handing the change watcher to the context.
 */
using FTM.Workspace.Publish.Reports;
using FTM.Workspace.Publish.Reports.Surname;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
    internal class SurnameReportWrapper : SelectedIndividualReportWrapper<SurnameReport, SurnameReportOptions>
    {
        protected override SurnameReport CreateReport(IDataService ds)
        {
            return new SurnameReport(ds);
        }

        protected override void SetupReportWithOptions(SurnameReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            // Both flags are written first, so CheckDataChanges runs against a context that
            // already holds the current options.
            SurnameContext context = this.Report.Context;
            context.CountOnlyIncludedIndividuals = options.CountOnlyIncludedIndividuals;
            context.SortBySurnameCount = options.SortBySurnameCount;

            context.CheckDataChanges(dcw);
        }
    }
}
