/*
 * Plugs the Tasks report into the base report: these overrides supply the "Tasks" XAML resources,
 * a TasksContext over the data service, and a TasksSource built on that context.
 */
using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Tasks
{
	public class TasksReport: BaseReport<TasksContext, TasksSource>
	{
		internal TasksReport(IDataService ds)
			: base(ds)
		{
		}

		protected override XAMLResource LoadResources()
		{
			return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "Tasks"));
		}

		protected override TasksContext CreateContext()
		{
			return new TasksContext(DataService);
		}

		protected override TasksSource CreateSource()
		{
			return new TasksSource(Context);
		}
	}
}
