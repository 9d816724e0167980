/*
 * Chooses whether a CSV export lays its data out in columns or rows.
 */
namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
	public enum CSVExportFormat
	{
		Columns,
		Rows
	}
}
