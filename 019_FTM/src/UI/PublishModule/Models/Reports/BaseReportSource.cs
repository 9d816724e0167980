/*
 * Pairs a source number with its text for a report; both values are set through the two-argument
 * constructor or later through the read-write properties.
 */
namespace FTM.UI.PublishModule.Models.Reports
{
	public class BaseReportSource
	{
		private int sourceNumber;
		private string sourceText;

		public BaseReportSource()
		{
		}

		public BaseReportSource(int sourceNumber, string sourceText)
		{
			this.sourceNumber = sourceNumber;
			this.sourceText = sourceText;
		}

		public int SourceNumber
		{
			get
			{
				return sourceNumber;
			}
			set
			{
				sourceNumber = value;
			}
		}

		public string SourceText
		{
			get
			{
				return sourceText;
			}
			set
			{
				sourceText = value;
			}
		}
	}
}
