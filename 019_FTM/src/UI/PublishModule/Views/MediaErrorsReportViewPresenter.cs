/*
 * Presenter for the media errors report editor. It starts from the preferred options stored for
 * this report type and writes checkbox and font choices straight into those options.
 */
namespace FTM.UI.PublishModule.Views
{
	using System.Windows.Forms;

	using TaldaTor.Shared.Interfaces;
	using FTM.Charting.Shared.Models;
	using Models.Reports;
	using Models.ReportOptions;

	public sealed class MediaErrorsReportViewPresenter : BasePublishDetailsEditReportViewPresenter
	{
		public MediaErrorsReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			// Loads the saved preferred options for the MediaErrors type from the data service,
			// and the report document is built from them.
			_reportOptions = Utilities.ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaErrors,
			                                                                             dbManager);
			_reportDoc = new MediaErrorsReportDocument(_reportOptions, _dbManager);
			_report = new Reports.MediaErrorsReport();
		}


		public override void InitReport()
		{
			// Replaces the report with a fresh instance, as the constructor does.
			_report = new Reports.MediaErrorsReport();
		}

		public void HandleShowDividerChanged(bool isChecked)
		{
			((MediaErrorsReportOptions) _reportOptions).ShowDivider = isChecked;
		}

		internal void HandleIncludeMediaWithoutErrorsChanged(bool isChecked)
		{
			((MediaErrorsReportOptions)_reportOptions).IncludeMediaWithoutErrors = isChecked;
		}

		public override DialogResult LaunchFontsDialog()
		{
			DialogResult result;
			using (var dialog = new Dialogs.FontDialog(_reportOptions.FontOptions, PublicationCategory.Media, false))
			{
				result = dialog.ShowDialog();
				if (DialogResult.OK == result)
				{
					// The font options change only when the dialog closes with OK; the dialog
					// result is returned in every case.
					_reportOptions.FontOptions.Set(dialog.Options);
				}
			}
			return result;	
		}
	}
}
