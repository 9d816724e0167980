/*
 * Builds the WPF custom report and gates its CSV export behind a dialog that chooses between
 * column and row layout. The choice is written into the report context before the base export
 * runs.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.Custom;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCustomReportView
{
	internal class CustomReportWrapper :
		SelectedIndividualReportWrapper<CustomReport, SelectedIndividualReportOptions>
	{
		protected override CustomReport CreateReport(IDataService ds)
		{
			return new CustomReport(ds);
		}

		protected override void SetupReportWithOptions(
			SelectedIndividualReportOptions options, IReportDataChangeWatcher dcw)
		{
			base.SetupReportWithOptions(options, dcw);

			// Runs after the base setup so the change check covers the options just applied.
			Report.Context.CheckDataChanges(dcw);
		}

		public override void OnExportCsv(PostExportAction postAction)
		{
			bool? result = AskCSVExportFormat();

			// Export proceeds only on a true result; cancelling returns null, so nothing is
			// written.
			if (result != null && result.Value)
			{
				base.OnExportCsv(postAction);
			}
		}

		private bool? AskCSVExportFormat()
		{
			var viewModel = new CustomReportCSVExportDialogViewModel();
			// Columns is the preselected layout.
			viewModel.IsColumns = true;			
			var dialog = new CustomReportCSVExportDialog();
			dialog.DataContext = viewModel;
			var result = dialog.ShowDialog();
			if (result??false)
			{
				// If the context is not a CustomReportContext, the method returns null even after
				// Export, and the export is skipped.
				if (_report.Context is CustomReportContext)
				{
					((CustomReportContext)_report.Context).IsRows = viewModel.IsRows;
					return true;
				}
			}
			return null;
		}
			
	}
}
