/*
 * Builds a ListOfIndividualsReport and, after the base setup, copies the list type, living-only
 * flag, sort-by-date flag and sort order into the report's context. It then has the context check
 * for data changes.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.Workspace.Publish.Reports.ListOfIndividuals;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF
{
    internal class ListOfIndividsReportWrapper : SelectedIndividualReportWrapper<ListOfIndividualsReport, IndexOfIndividualsReportOptions>
    {
        protected override ListOfIndividualsReport CreateReport(IDataService ds)
        {
            return new ListOfIndividualsReport(ds);
        }

        protected override void SetupReportWithOptions(IndexOfIndividualsReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);
            // Assumes the report's context is a ListOfIndividualsContext; any other type gives
            // null here.
            ListOfIndividualsContext context = Report.Context as ListOfIndividualsContext;
            context.ListType = options.ListType;
            context.LivingPeopleOnly = options.LivingOnly;
            context.DoSortByDate = options.SortByDate;
            context.SortByOrder = options.SortByOrder;
            // Runs after the four settings are applied, so the check sees the current options.
            context.CheckDataChanges(dcw);
        }
    }
}
