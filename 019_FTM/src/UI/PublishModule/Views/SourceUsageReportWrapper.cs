/*
 * Connects the SourceUsageReport to the source-usage options. CreateReport builds the report over
 * the given data service. SetupReportWithOptions runs the base setup, copies the display flags and
 * the selected source id into the report context, then has the context check for data changes.
 */
using System.Windows.Controls;

using TaldaTor.Shared.Interfaces;
using FTM.Workspace;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Properties;
using FTM.UI.PublishModule.ReportsWPF;

using FTM.Workspace.Publish.Reports.SourceUsage;

namespace FTM.UI.PublishModule.Views
{
    #region PrivateClasses
    internal class SourceUsageReportWrapper : SelectedIndividualReportWrapper<SourceUsageReport, SourceUsageReportOptions>
    {
        #region Inherited Methods

        protected override SourceUsageReport CreateReport(IDataService ds)
        {
            return new SourceUsageReport(ds);
        }

        protected override void SetupReportWithOptions(SourceUsageReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            SourceUsageContext ctx = Report.Context;

            ctx.ShowFacts = options.ShowFacts;
            ctx.ShowNotes = options.ShowNotes;
            // The plural option ShowCitations feeds the context's singular ShowCitation property.
            ctx.ShowCitation = options.ShowCitations;
            ctx.SelectedSourceId = options.SelectedSourceId;

            // Runs only after all four values are copied, so the check sees the updated context.
            ctx.CheckDataChanges(dcw);
        }

        #endregion Inherited Methods
    }
    #endregion privateClasses
}
