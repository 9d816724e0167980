/*
 * Abstract report base that binds a report context type to a matching data source type and passes
 * the data service to ReportGeneric.
 */
using FTM.Reports;
using FTM.UI.PublishModule;
using TaldaTor.Shared.Interfaces;


namespace FTM.Workspace.Publish.Reports
{
    public abstract class BaseReport<ContextT, SourceT> : ReportGeneric<ContextT, SourceT>
                                                                        where ContextT : BaseReportContext
                                                                        where SourceT : BaseReportSource<ContextT>
    {
        protected BaseReport(IDataService ds) : base(ds)
        {
        }
    }
}
