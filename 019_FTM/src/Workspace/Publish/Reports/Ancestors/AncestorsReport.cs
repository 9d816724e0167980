/*
 * Ancestors report type that plugs the ancestors context, source and XAML resources into the
 * BaseReport pipeline; CreateContext and CreateSource are factories, and the source gets the same
 * context and data service.
 */
using FTM.BaseWPF;
using FTM.Data;
using FTM.Reports;
using FTM.Charting.Shared;
using FTM.Charting.Shared.Containers.Graphs;
using System.Windows;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared;
using FTM.Shared;
using FTM.UI.PublishModule.Utilities;
using FTM.Reports.Utils;

namespace FTM.Workspace.Publish.Reports.Ancestors
{
  public class AncestorsReport : BaseReport<AncestorsReportContext, AncestorsReportSource>
  {
    public AncestorsReport(IDataService ds) : base(ds)
    {
    }

    protected override AncestorsReportContext CreateContext()
    {
      return new AncestorsReportContext(DataService);
    }

    protected override AncestorsReportSource CreateSource()
    {
      return new AncestorsReportSource(Context, DataService);
    }

    protected override XAMLResource LoadResources()
    {
      // Resource URI is built for this report under the "Ancestors" name.
      return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "Ancestors"));
    }
  }
}
