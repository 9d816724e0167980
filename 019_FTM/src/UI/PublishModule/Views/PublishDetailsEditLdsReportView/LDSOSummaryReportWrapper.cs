/*
 * Adapts the LDS ordinance summary report to the selected-individuals report wrapper. It creates
 * the report from the data service and passes the include-missing-only option through the report's
 * context. The base class's own setup runs before that option is applied and the data changes are
 * checked.
 */
using FTM.UI.PublishModule.Models;
using TaldaTor.Shared.Interfaces;
using FTM.Workspace.Publish.Reports.LDSOSummary;
using TaldaTor.Shared;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Data;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditLdsReportView
{
    internal class LDSOSummaryReportWrapper : SelectedIndividualReportWrapper<LDSOSummaryReport, LdsSummaryReportOptions>
    {
        /// <summary>
        /// Called by the base wrapper to make the concrete report for a given data service.
        /// </summary>
        protected override LDSOSummaryReport CreateReport(IDataService ds)
        {
            return new LDSOSummaryReport(ds);
        }

        protected override void SetupReportWithOptions(LdsSummaryReportOptions options, IReportDataChangeWatcher dcw)
        {
            // Communication with the report is done only within the Report Context
            base.SetupReportWithOptions(options, dcw);

            var context = this.Report.Context as LDSOSummaryContext;

            // The flag is set before CheckDataChanges, so the change check runs with the current
            // option already in place.
            context.IncludeMissingOnly = options.IncludeMissingOnly;

            // Check for changes in event status indicator
            context.CheckDataChanges(dcw);
        }
    }
}
