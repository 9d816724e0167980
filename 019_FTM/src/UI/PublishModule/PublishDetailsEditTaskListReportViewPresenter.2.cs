/*
 * Presenter for the task list report: it starts from the stored preferred options for that report
 * type, builds the task list document and report, and lets the view change five include flags in
 * those options. Before a report is generated, SetupReportSpecificSettings loads every task from
 * the data service into the document and then runs the base setup. The fonts dialog changes the
 * font options only when it is confirmed. Task added, changed or deleted events regenerate the
 * view's report on the UI thread.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI;
using System.Windows.Forms;

using FTM.UI.PublishModule.Views.Dialogs;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Models.Reports;
using FTM.UI.PublishModule.Views;
using FTM.UI.PublishModule.Reports;
using FTM.UI.PublishModule.Utilities;
using TaldaTor.Shared.Interfaces;
using FTM.Charting.Shared.Models;
using TaldaTor.Shared;
using FontDialog = FTM.UI.PublishModule.Views.Dialogs.FontDialog;

namespace FTM.UI.PublishModule
{
    public class PublishDetailsEditTaskListReportViewPresenter : BasePublishDetailsEditReportViewPresenter
    {
        public PublishDetailsEditTaskListReportViewPresenter([ServiceDependency] IDataService dbManager)
            : base(dbManager)
        {
            // Use preferred options as the starting point for this report
            _reportOptions = ReportUtils.RetrievePreferredOptionsForReportType(ChartReportType.TaskList, dbManager);

            // Create report doc object
            _reportDoc = new TaskListReportDocument(_reportOptions, _dbManager);

            // Create report object
            _report = new TaskListReport();
        }

        public override void InitReport()
        {
            // Replaces the report object with a fresh one; the options and document built in the
            // constructor are kept.
            _report = new TaskListReport();
        }

        #region - Customizing Report Document

        // Prepares & sets ReportDocumentData object on Report for generating lines
        // (to set parameters that are report specific)
        public override void SetupReportSpecificSettings()
        {
            // Task List
            (_reportDoc as TaskListReportDocument).TaskList = GetTaskList();

            // The task list is set on the document first, so it is in place when the base setup
            // runs.
            base.SetupReportSpecificSettings();
        }

        // Gets the tasks for the report
        private List<ITask> GetTaskList()
        {
            // Fetches all tasks with no filtering here; the include flags are held in the options.
            return _dbManager.Tasks.GetAll() as List<ITask>;
        }
        #endregion

        #region - Filters

        /// <summary>
        /// Only records the flag; the view calls GenerateReport right after.
        /// </summary>
        public void IncludeCompleteChanged(Boolean isChecked)
        {
            (_reportOptions as TaskListReportOptions).IncludeCompletedTasks = isChecked;
        }

        public void IncludeOwnerChanged(Boolean isChecked)
        {
            (_reportOptions as TaskListReportOptions).IncludeOwner = isChecked;
        }
        public void IncludeCategoryChanged(Boolean isChecked)
        {
            (_reportOptions as TaskListReportOptions).IncludeCategory = isChecked;
        }

        public void IncludeCreateDateChanged(Boolean isChecked)
        {
            (_reportOptions as TaskListReportOptions).IncludeCreateDate = isChecked;
        }

        public void IncludeDueDateChanged(Boolean isChecked)
        {
            (_reportOptions as TaskListReportOptions).IncludeDueDate = isChecked;
        }
        #endregion - Filters


        #region - Dialogs

        public override DialogResult LaunchFontsDialog()
        {
            DialogResult result;

            using (FontDialog dialog = new FontDialog(_reportOptions.FontOptions,
                                                      PublicationCategory.Report,
                                                      HandleAddFontItemToFormat))
            {
                result = dialog.ShowDialog();

                if (result == DialogResult.OK)
                {
                    // The options change only on OK, so Cancel leaves the fonts as they were; the
                    // result is returned for the caller to act on.
                    _reportOptions.FontOptions.Set(dialog.Options);
                }
            }

            return result;
        }

        static bool HandleAddFontItemToFormat(TextType texttype)
        {
            // Passed to FontDialog as a callback; it returns false only for ScenarioName.
            return texttype != TextType.ScenarioName;
        }
        #endregion - Dialogs


        #region - Respond to Event Brokers


        [EventSubscription("TaskChanged", ThreadOption.UserInterface)]
        [EventSubscription("TaskAdded", ThreadOption.UserInterface)]
        [EventSubscription("TaskDeleted", ThreadOption.UserInterface)]
        public void HandleTaskChanged(object sender, EventArgs e)
        {
            // One handler serves all three task topics and regenerates the report whatever the
            // change.
            base.View.GenerateReport();

        }

        #endregion
    }
}
