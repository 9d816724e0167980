/*
 * Report context base that adds nothing to BaseReportContext; its protected constructor lets only
 * subclasses create it.
 */
using FTM.Reports;
using FTM.Reports.Interfaces;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;
using FTM.UI.PublishModule;


namespace FTM.Workspace.Publish.Reports
{
    public class BasePersonReportContext : BaseReportContext
    {
        protected BasePersonReportContext(IDataService ds) : base(ds)
        {
        }
    }
}
