/*
 * Presenter for the task-list report editor. It starts from the preferred stored options for the
 * TaskList report type and a TasksReportWrapper. The view's check-box handlers call its
 * IncludeXChanged methods, which only update options; the view then regenerates. It also runs the
 * font dialog without the bar-chart text type, and rebuilds the whole report whenever a task is
 * added, changed or deleted.
 */
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using TaldaTor.Shared.Interfaces;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.UI.PublishModule.Utilities;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Views.Dialogs;
using FTM.Charting.Shared.Models;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditTaskListReportViewPresenter : TypedPublishDetailsEditReportViewPresenter<TaskListReportOptions>
    {
        public PublishDetailsEditTaskListReportViewPresenter([ServiceDependency] IDataService dbManager)
            : base(dbManager)
        {
            // The stored preferences are cast to TaskListReportOptions, so the preferences for
            // this report type must be of that type.
            this.ReportOptions = (TaskListReportOptions)ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TaskList, dbManager);

            // Set the report and View afterward so that the presenter is set up when it
            // is loaded
            SetReportObject(new TasksReportWrapper());
        }

        /// <summary>
        /// These setters only change options; regenerating the report is left to the view's
        /// handlers.
        /// </summary>
        public void IncludeCompleteChanged(bool isChecked)
        {
            ReportOptions.IncludeCompletedTasks = isChecked;
        }
        public void IncludeOwnerChanged(bool isChecked)
        {
            ReportOptions.IncludeOwner = isChecked;
        }
        public void IncludeCategoryChanged(bool isChecked)
        {
            ReportOptions.IncludeCategory = isChecked;
        }
        public void IncludeCreateDateChanged(bool isChecked)
        {
            ReportOptions.IncludeCreateDate = isChecked;
        }
        public void IncludeDueDateChanged(bool isChecked)
        {
            ReportOptions.IncludeDueDate = isChecked;
        }

        public override DialogResult LaunchFontsDialog()
        {
            // Stays Cancel unless the dialog returns OK, so the font options change only on OK.
            DialogResult result = DialogResult.Cancel;
            using (FontDialog fontdialog = new FontDialog(
                ReportOptions.FontOptions,
                PublicationCategory.Tasks,
                HandleAddFontItemToFormat))
            {
                result = fontdialog.ShowDialog();
                if (result == DialogResult.OK)
                {
                    // Set copies the dialog's choices into the existing FontOptions object instead
                    // of replacing it.
                    ReportOptions.FontOptions.Set(fontdialog.Options);
                }
            }

            return result;
        }

        /// <summary>
        /// Passed to the FontDialog as its per-text-type callback: true for every type except
        /// BarText.
        /// </summary>
        static bool HandleAddFontItemToFormat(TextType texttype)
        {
            // TextType.BarText applies only to Bar Charts
            return (texttype != TextType.BarText);
        }

        /// <summary>
        /// All three task events run on the UI thread and force a full rebuild of the report.
        /// </summary>
        [EventSubscription("TaskDeleted", ThreadOption.UserInterface)]
        [EventSubscription("TaskAdded", ThreadOption.UserInterface)]
        [EventSubscription("TaskChanged", ThreadOption.UserInterface)]
        public void HandleTaskChanged(object sender, System.EventArgs e)
        {
            View.GenerateReport(ReportGenerationType.Complete);
        }

	}
}
