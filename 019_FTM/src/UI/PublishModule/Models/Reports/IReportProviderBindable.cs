/*
 * A bindable report that also receives genealogy report options and a data service through
 * InitProvider.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Models.Reports
{
	public interface IReportProviderBindable : IReportBindable
	{
		void InitProvider(BaseGenealogyReportOptions reportOptions, IDataService dataService);
	}
}
