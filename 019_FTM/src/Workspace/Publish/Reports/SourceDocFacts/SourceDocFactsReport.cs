/*
 * Builds the documented-facts report from three parts: its XAML resources, loaded under the
 * "SourceDocFacts" name; a SourceDocFactsContext created from the data service; and a
 * SourceDocFactsSource built around that context.
 */
using FTM.BaseWPF.Reports;
using FTM.UI.PublishModule.ReportsWPF.Common;

using TaldaTor.Shared.Data;

namespace FTM.Workspace.Publish.Reports.SourceDocFacts
{
    public class SourceDocFactsReport : BaseReport<SourceDocFactsContext, SourceDocFactsSource>
    {
        public SourceDocFactsReport(TaldaTor.Shared.Interfaces.IDataService ds) : base(ds) {}

        protected override FTM.BaseWPF.XAMLResource LoadResources()
        {
            return new FTM.BaseWPF.XAMLResource(this.UriStringForReportResources("SourceDocFacts"));
        }

        protected override SourceDocFactsContext CreateContext()
        {
            return new SourceDocFactsContext(DataService);
        }

        protected override SourceDocFactsSource CreateSource()
        {
            // The source reads its options, such as the preferred-facts filter and the rating and
            // notes flags, from this Context.
            return new SourceDocFactsSource(Context);
        }
    }
}
