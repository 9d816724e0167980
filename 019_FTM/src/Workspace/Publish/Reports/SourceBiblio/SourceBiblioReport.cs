/*
 * Builds the source bibliography report from three parts: its XAML resources, loaded under the
 * "SourceBiblio" name; a SourceBiblioContext created from the data service; and a
 * SourceBiblioSource built around that context.
 */
using FTM.BaseWPF;
using FTM.BaseWPF.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;

using TaldaTor.Shared.Data;

namespace FTM.Workspace.Publish.Reports.SourceBiblio
{
    
    public class SourceBiblioReport : BaseReport<SourceBiblioContext, SourceBiblioSource>
    {
        public SourceBiblioReport(TaldaTor.Shared.Interfaces.IDataService ds) : base(ds) {}

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("SourceBiblio"));
        }

        protected override SourceBiblioContext CreateContext()
        {
            return new SourceBiblioContext(DataService);
        }

        protected override SourceBiblioSource CreateSource()
        {
            // The source takes the report's Context, so the options set on the context reach item
            // loading.
            return new SourceBiblioSource(Context);
        }
    }
}
