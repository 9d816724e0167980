/*
 * Calendar report support for the publish view. The presenter loads the preferred calendar options
 * for the data service, hands a new CalendarReportWrapper to its base class, and then edits those
 * options from UI handlers and the calendar options dialog. The wrapper builds a CalendarReport on
 * the same data service. At setup it copies the font size index and calendar options onto the
 * report context and then checks for data changes. Its export features are the base set with the
 * HTML bit flipped.
 */
using System.Windows.Forms;
using FTM.Charting.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.PublishModule.Views.PublishDetailsEditCalendarReportView;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using TaldaTor.Shared;
using FTM.UI.PublishModule.Utilities;
using FTM.Charting.Shared.Models;
using FTM.Workspace.Publish.Reports.Calendar;
using FTM.UI.Common;

namespace FTM.UI.PublishModule.Views.PublishDetailsEditCalendarReportView
{
    class CalendarReportWrapper : SelectedIndividualReportWrapper<CalendarReport, CalendarReportOptions>
    {
        public override ExportFeatures ExportFeatures
        {
            get
            {
                // XOR flips the HTML bit, so a base value that includes HTML comes back without
                // it, while one lacking it would gain it.
                return base.ExportFeatures ^ ExportFeatures.HTML;
            }
        }

        protected override CalendarReport CreateReport(IDataService ds)
        {
            return new CalendarReport(ds);
        }

        protected override void SetupReportWithOptions(CalendarReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            var context = Report.Context;
            context.FontSizeIndex = options.FontSizeIndex;
            context.CalendarOptions = options.CalendarOptions;
            // Runs last, once the context already holds the new font size index and calendar
            // options.
            context.CheckDataChanges(dcw);
        }
    }

    public sealed class CalendarReportViewPresenter : SelectedIndividualsReportViewPresenter<CalendarReportOptions>
    {
        #region Public Interface

        public CalendarReportViewPresenter(IDataService dbManager)
            : base(dbManager)
        {
            // The cast throws InvalidCastException if the returned preferred options are not
            // CalendarReportOptions.
            ReportOptions = (CalendarReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.CalendarReportChartType, dbManager as IDataService);
            SetReportObject(new CalendarReportWrapper());
        }
        #endregion

        #region Launch Dialogs

        public DialogResult LaunchCalendarOptionsDialog()
        {
            DialogResult result;
            CalendarReportOptions options = ReportOptions;
            using (CalendarOptionsDialog dlg = new CalendarOptionsDialog(options.CalendarOptions) )
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                result = dlg.ShowDialog();
                // Only OK copies the dialog's edited options back through Set; any other result
                // leaves ReportOptions untouched, and the result is returned either way.
                if (DialogResult.OK == result)
                {
                    options.CalendarOptions.Set(dlg.Options);
                }
            }
            return result;
        }
        #endregion
        #region Event Handling

        public void IncludeFullEventList(bool isChecked)
        {
            ReportOptions.IncludeFullEventList = isChecked;
        }

        public void FontSize(int fontSize)
        {
            ReportOptions.FontSizeIndex = fontSize;
        }
        #endregion
    }
}
