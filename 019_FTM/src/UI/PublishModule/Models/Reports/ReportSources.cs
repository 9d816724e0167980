using System.Collections.Generic;

namespace FTM.UI.PublishModule.Models.Reports
{
	/// <summary>
	/// The numbered source notes a report prints after its body (the sources subreport binds to
	/// Items).
	/// </summary>
	public class ReportSources
	{
		private readonly List<BaseReportSource> items = new List<BaseReportSource>();

		public List<BaseReportSource> Items
		{
			get
			{
				return items;
			}
		}
	}
}
