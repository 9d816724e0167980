
/*
 * Wires the LDS ordinance report together by loading the "LDSOrdinances" XAML resources, creating
 * the settings context and building the source from that context and the data service's people.
 */
namespace FTM.Workspace.Publish.Reports.LDSO
{
public class LDSOrdinancesReport : BaseReport<LDSOrdinancesContext, LDSOrdinancesSource>
{
	public LDSOrdinancesReport(TaldaTor.Shared.Interfaces.IDataService ds)
		: base(ds)
	{
	}

	protected override BaseWPF.XAMLResource LoadResources() 
		=> new BaseWPF.XAMLResource(this.UriStringForReportResources("LDSOrdinances"));

	protected override LDSOrdinancesContext CreateContext()
		=> new LDSOrdinancesContext(base.DataService);

	protected override LDSOrdinancesSource CreateSource()
		=> new LDSOrdinancesSource(base.Context, DataService.People);
}
}
