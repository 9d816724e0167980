using FTM.BaseWPF;
using FTM.Reports;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Surname
{
	/// <summary>
	/// SurnameReport is the manager class that manages the creation of the context and the source classes,
	/// as well as the loading of the WPF resources with the instance specific information and templates.
	/// </summary>
	public class SurnameReport: BaseReport<SurnameContext, SurnameSource>
	{
		/// <summary>
		/// Constructs an <c>SurnameReport</c> with the specified data service.
		/// </summary>
		/// <param name="ds">The data service to use.</param>
		internal SurnameReport(IDataService ds)
			: base(ds)
		{
		}

		/// <summary>
		/// Loads style resources for the Surname Report.  This includes specific information about what
		/// to include in the report, and templates for how to draw information about the included items.
		/// </summary>
		protected override XAMLResource LoadResources()
		{
			return new XAMLResource(ReportExtensions.UriStringForReportResources(this, "Surname"));
		}

		/// <summary>
		/// Creates a new <see cref="SurnameContext"/> instance for this report instance.
		/// </summary>
		protected override SurnameContext CreateContext()
		{
			return new SurnameContext(DataService);
		}

		/// <summary>
		/// Creates a new <see cref="SurnameSource"/> instance for this report instance.
		/// </summary>
		protected override SurnameSource CreateSource()
		{
			// The source receives this report's Context, so settings changed there reach the
			// source's loading and rendering. The context must exist before the source is created.
			return new SurnameSource(Context);
		}
	}
}
