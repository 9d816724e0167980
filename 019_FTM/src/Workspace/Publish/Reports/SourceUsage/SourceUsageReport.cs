/*
 * Wires the source usage report together. It loads the "SourceUsage" XAML resources and creates a
 * SourceUsageContext over the data service and a SourceUsageSource over that context.
 */
using FTM.BaseWPF;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.SourceUsage
{
	public class SourceUsageReport : BaseReport<SourceUsageContext, SourceUsageSource>
	{
		public SourceUsageReport(IDataService ds) : base(ds)
		{ }

		protected override XAMLResource LoadResources()
		{
			return new XAMLResource(this.UriStringForReportResources("SourceUsage"));
		}

		protected override SourceUsageContext CreateContext()
		{
			return new SourceUsageContext(DataService);
		}

		protected override SourceUsageSource CreateSource()
		{
			return new SourceUsageSource(Context);
		}
	}
}
