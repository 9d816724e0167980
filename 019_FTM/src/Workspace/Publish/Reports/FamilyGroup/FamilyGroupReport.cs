/*
 * Connects the family group report's parts: it loads the "FamilyGroup" XAML resources, creates a
 * FamilyGroupContext over the data service, and creates a FamilyGroupSource over that context.
 */
using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.FamilyGroup
{
    public class FamilyGroupReport : BaseReport<FamilyGroupContext, FamilyGroupSource>
    {
        internal FamilyGroupReport(IDataService ds) : base(ds)
        {
        }


        protected override XAMLResource LoadResources() => new XAMLResource(this.UriStringForReportResources("FamilyGroup"));

        protected override FamilyGroupContext CreateContext() => new FamilyGroupContext(DataService);

        protected override FamilyGroupSource CreateSource() => new FamilyGroupSource(Context);
    }
}
