/*
 * Pairs a source fact item for a person with the report context it was gathered under.
 */
using FTM.Workspace.Publish.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.ReportsWPF.Common
{
	public class FactInfoWithContext : SourceFactItem
	{
		public BaseReportContext Context { get; private set; }

		internal FactInfoWithContext(IFact fact, IPerson person, BaseReportContext ctx)
			: base(fact, person)
		{
			this.Context = ctx;
		}
	}
}
