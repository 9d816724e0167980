/*
 * Wires up the relationship view report. It loads the XAML resources named RelationshipView and
 * creates the context, then a RelationshipViewSource over that context, for the generic base
 * report.
 */
using FTM.BaseWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.RelationshipView
{
	public class RelationshipViewReport : BaseReport<RelationshipViewContext, RelationshipViewSource>
	{
		internal RelationshipViewReport(IDataService ds) : base(ds)
		{ }

		protected override XAMLResource LoadResources()
		{
			return new XAMLResource(this.UriStringForReportResources("RelationshipView"));
		}

		protected override RelationshipViewContext CreateContext() => new RelationshipViewContext(DataService);

		protected override RelationshipViewSource CreateSource() => new RelationshipViewSource(Context);
	}
}
