/*
 * Supplies the base report with an individual report's parts: XAML resources found under the
 * "Individual" name, a context built on the data service, and a source built from that context and
 * the same service.
 */
using FTM.BaseWPF;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Extensions;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Individual
{
    public class IndividualReport : BaseReport<IndividualContext, IndividualSource>
    {
        public IndividualReport(IDataService ds) : base(ds) { }

        protected override XAMLResource LoadResources()
        {
            return new XAMLResource(this.UriStringForReportResources("Individual"));
        }

        protected override IndividualContext CreateContext() { return new IndividualContext(DataService); }

        /// <summary>
        /// Reads the Context property, so the source gets whatever context the base holds when this
        /// runs.
        /// </summary>
        protected override IndividualSource CreateSource() { return new IndividualSource(Context, DataService); }
    }
}
