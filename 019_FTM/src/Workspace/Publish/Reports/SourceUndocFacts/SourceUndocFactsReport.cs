/*
 * Wires the report together. It loads the "SourceUndocFacts" XAML resources, supplies a
 * SourceUndocFactsContext over the data service, and builds a SourceUndocFactsSource on that
 * context.
 */
using FTM.BaseWPF;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceUndocFacts
{
	public class SourceUndocFactsReport : BaseReport<SourceUndocFactsContext, SourceUndocFactsSource>
	{
		public SourceUndocFactsReport(IDataService ds) : base(ds)
		{ }

		protected override XAMLResource LoadResources()
		{
			return new XAMLResource(this.UriStringForReportResources("SourceUndocFacts"));
		}

		protected override SourceUndocFactsContext CreateContext()
		{
			return new SourceUndocFactsContext(DataService);
		}

		protected override SourceUndocFactsSource CreateSource()
		{
			return new SourceUndocFactsSource(Context);
		}
	}
}
