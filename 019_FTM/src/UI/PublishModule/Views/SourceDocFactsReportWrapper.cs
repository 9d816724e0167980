/*
 * Connects the SourceDocFactsReport to the documented-facts options. CreateReport builds the
 * report over the given data service. SetupReportWithOptions runs the base setup, copies three
 * flags into the report's context and then has that context check for data changes through the
 * supplied watcher.
 */
using TaldaTor.Shared.Interfaces;

using System.Windows.Controls;

using FTM.Workspace;

using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;

using FTM.Workspace.Publish.Reports.SourceDocFacts;

namespace FTM.UI.PublishModule.Views
{
    #region PrivateClasses

    class SourceDocFactsReportWrapper : SelectedIndividualReportWrapper<SourceDocFactsReport, DocumentedFactsReportOptions>
    {
        #region Inherited methods

        protected override SourceDocFactsReport CreateReport(IDataService ds)
        {
            return new SourceDocFactsReport(ds);
        }

        protected override void SetupReportWithOptions(DocumentedFactsReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            SourceDocFactsContext ctx = Report.Context;

            ctx.PreferredFactsOnly = options.PreferredFactsOnly;
            ctx.IncludeCitationNotes = options.IncludeCitationNotes;
            ctx.IncludeCitationRating = options.IncludeCitationRating;

            // Called last, after the flags are set, so the check runs against the context as it
            // now stands.
            ctx.CheckDataChanges(dcw);
        }

        #endregion Inherited methods
    }

    #endregion PrivateClasses
}
