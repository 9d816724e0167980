/*
 * Connects the placeholder parts to the base report: it builds a PlaceholderContext from the
 * report's data service, a PlaceholderSource over that context, and loads the report resources
 * named "Placeholder".
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports.Document;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports;


namespace FTM.UI.PublishModule.ReportsWPF.Placeholder
{
    public class PlaceholderReport : BaseReport<PlaceholderContext, PlaceholderSource>
    {
        internal PlaceholderReport(TaldaTor.Shared.Interfaces.IDataService ds)
            : base(ds)
        {
        }

        protected override PlaceholderContext CreateContext()
        {
            return new PlaceholderContext(this.DataService);
        }

        protected override PlaceholderSource CreateSource()
        {
            return new PlaceholderSource(this.Context);
        }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("Placeholder"));
        }
    }
}
