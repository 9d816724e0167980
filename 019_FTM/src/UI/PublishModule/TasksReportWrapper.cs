/*
 * Adapts TasksReport to the shared report wrapper. CreateReport builds the report from the data
 * service. SetupReportWithOptions runs the base setup first, then copies the task-list options
 * into the report's context, loads every task and has the context check data changes against the
 * watcher.
 */
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.ReportsWPF;
using FTM.Workspace.Publish.Reports.Tasks;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.PublishModule
{
    class TasksReportWrapper : BaseReportWPFWrapper<TasksReport, TaskListReportOptions>
    {
        protected override TasksReport CreateReport(IDataService ds)
        {
            return new TasksReport(ds);
        }

        protected override void SetupReportWithOptions(TaskListReportOptions options, IReportDataChangeWatcher dcw)
        {
            base.SetupReportWithOptions(options, dcw);

            TasksContext ctx = Report.Context;
            // Separators are always on and are not tied to any option.
            ctx.DisplaySeparators = true;
            ctx.IncludeCompletedTasks = options.IncludeCompletedTasks;
            ctx.IncludeCategory = options.IncludeCategory;
            ctx.IncludeCreateDate = options.IncludeCreateDate;
            ctx.IncludeDueDate = options.IncludeDueDate;
            ctx.IncludeOwner = options.IncludeOwner;
            // Every task from the data service is handed to the context; it then checks data
            // changes against the watcher.
            ctx.SetTasks(ctx.DataService.Tasks.GetAll());
            ctx.CheckDataChanges(dcw);
        }

        public TasksContext Context
        {
            get { return Report.Context; }
        }
    }
}
