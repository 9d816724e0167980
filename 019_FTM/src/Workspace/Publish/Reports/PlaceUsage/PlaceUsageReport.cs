/*
 * Wires the place usage report together: it loads the "PlaceUsage" XAML resources, makes a
 * PlaceUsageContext over the data service, and builds the PlaceUsageSource from that context.
 */
using FTM.BaseWPF;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.PlaceUsage
{
   public class PlaceUsageReport : BaseReport<PlaceUsageContext, PlaceUsageSource>
   {
      public PlaceUsageReport(IDataService ds) : base(ds) { }

      protected override XAMLResource LoadResources()
      {
         return new XAMLResource(this.UriStringForReportResources("PlaceUsage"));
      }

      protected override PlaceUsageContext CreateContext()
      {
         return new PlaceUsageContext(this.DataService);
      }

      protected override PlaceUsageSource CreateSource()
      {
         return new PlaceUsageSource(this.Context);
      }
   }
}
