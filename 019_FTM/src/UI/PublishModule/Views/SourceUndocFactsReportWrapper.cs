/*
 * Builds the undocumented-facts report from a data service and copies the preferred-facts-only
 * option into its context after the base setup. The context's data-change check runs only after
 * that option is set.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.SourceUndocFacts;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views
{
	class SourceUndocFactsReportWrapper : 
		SelectedIndividualReportWrapper<SourceUndocFactsReport, 
			UnDocumentedFactsReportOptions>
	{
		protected override SourceUndocFactsReport CreateReport(IDataService ds)
		{
			return new SourceUndocFactsReport(ds);
		}
		protected override void SetupReportWithOptions(UnDocumentedFactsReportOptions options, IReportDataChangeWatcher dcw)
		{
			base.SetupReportWithOptions(options, dcw);
			SourceUndocFactsContext context = Report.Context;
			context.PreferredFactsOnly = options.PreferredFactsOnly;
			context.CheckDataChanges(dcw);
		}
	}
}
