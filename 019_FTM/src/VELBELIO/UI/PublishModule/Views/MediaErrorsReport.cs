/*
 * Builds the media errors report and the presenter that edits its options. When options are
 * applied, the wrapper copies the include-media-without-errors flag onto the report context and
 * then runs the data change check with the watcher. The presenter loads the preferred options for
 * this report type, installs the wrapper, and writes checkbox and font dialog choices into those
 * options.
 */
using System.Windows.Forms;

using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.Workspace.Publish.Reports.MediaErrors;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace VELBELIO.UI.PublishModule.Views
{
	class MediaErrorsReportWrapper : BaseReportWPFWrapper<MediaErrorsReport, MediaErrorsReportOptions>
	{
		protected override MediaErrorsReport CreateReport(IDataService ds)
		{
			return new MediaErrorsReport(ds);
		}

		protected override void SetupReportWithOptions(MediaErrorsReportOptions options, IReportDataChangeWatcher dcw)
		{
			base.SetupReportWithOptions(options, dcw);

			var context = Report.Context;

			// The flag is set on the context before CheckDataChanges runs, so the check sees the
			// current setting.
			context.IncludeMediaWithoutErrors = options.IncludeMediaWithoutErrors;
			context.CheckDataChanges(dcw);
		}
	}

	public sealed class MediaErrorsReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<MediaErrorsReportOptions>
	{
		public MediaErrorsReportViewPresenter(IDataService dbManager)
			: base(dbManager)
		{
			// The cast throws InvalidCastException if the stored options are of another type.
			ReportOptions = (MediaErrorsReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.MediaErrorsReport, dbManager);
			SetReportObject(new MediaErrorsReportWrapper());
		}

		public void HandleShowDividerChanged(bool isChecked)
		{
			// Only the options object changes here; the report is not redrawn by this handler.
			ReportOptions.ShowDivider = isChecked;
		}

		internal void HandleIncludeMediaWithoutErrorsChanged(bool isChecked)
		{
			ReportOptions.IncludeMediaWithoutErrors = isChecked;
		}

		public override DialogResult LaunchFontsDialog()
		{
			DialogResult result;

			// The using block disposes the dialog only after its options have been copied.
			using (FontDialog dlg = new FontDialog(ReportOptions.FontOptions, TaldaTor.Shared.Interfaces.PublicationCategory.Check, false))
			{
				result = dlg.ShowDialog();

				// Fonts are copied back only on OK; any other result leaves FontOptions unchanged
				// but is still returned.
				if (DialogResult.OK == result)
				{
					ReportOptions.FontOptions.Set(dlg.Options);
				}
			}

			return result;
		}
	}}
