/*
 * Assembles the marriage report from its "Marriage" resources, a context built on the data
 * service, and a source built from that context. CreateSource passes the current Context, so the
 * context should already exist.
 */
using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Marriage {
public class MarriageReport : BaseReport<MarriageReportContext, MarriageSource> {
    public MarriageReport(IDataService ds) : base(ds) { }
    protected override XAMLResource LoadResources() {
        return new XAMLResource(this.UriStringForReportResources("Marriage"));
    }
    protected override MarriageReportContext CreateContext() {
        return new MarriageReportContext(DataService);
    }
    protected override MarriageSource CreateSource() {
        return new MarriageSource(Context, DataService);
    }
}
} // end of namespace
