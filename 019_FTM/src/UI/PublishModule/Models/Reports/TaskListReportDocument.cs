/*
 * Writes a task list report as one tabTask element per task. Tasks come from the TaskList
 * property, which sorts them when assigned, or from all tasks in the data service when that list
 * is null or empty. Completed tasks are written only when TaskListReportOptions includes them.
 */
using System;
using System.Collections.Generic;
using FTM.Charting.Shared.Models;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;

namespace FTM.UI.PublishModule.Models.Reports
{
	public sealed class TaskListReportDocument : BaseReportDocument
	{
		#region Member Variables
		private List<ITask> taskList;
		#endregion Member Variables

		#region Constructors
		public TaskListReportDocument(BaseReportOptions reportOptions, IDataService dbManager)
			: base(reportOptions, dbManager)
		{
			reportName = "TaskListReport";
			taskList = new List<ITask>();
		}
		#endregion Constructors

		#region Properties
		public List<ITask> TaskList
		{
			get { return taskList; }
			set
			{
				taskList = value;
				// Incomplete tasks come first because false sorts before true, then tasks sort by
				// ascending priority, then by text. For example, an open priority 1 task comes
				// before an open priority 2 task, and completed tasks come last.
				taskList.Sort((ITask x, ITask y) =>
				{
					var compare = x.IsComplete.CompareTo(y.IsComplete);
					if (compare == 0)
						compare = x.Priority.CompareTo(y.Priority);
					if (compare == 0)
						compare = x.Text.CompareTo(y.Text);
					return compare;
				});
			}
		}
		#endregion Properties

		#region Methods
		protected override void GenerateReportSpecificData(System.Threading.CancellationToken cancellationToken = default(System.Threading.CancellationToken))
		{
			if (taskList == null || (taskList != null && taskList.Count == 0))
			{
				// Tasks loaded here are not sorted, because sorting happens only in the TaskList
				// setter.
				taskList = dbManager.Tasks.GetAll() as List<ITask>;
			}

			foreach (var task in taskList)
			{
				if (CancelReportGeneration)
					break;
				if (!task.IsComplete || ((reportOptions as TaskListReportOptions).IncludeCompletedTasks))
				{
					WriteTask(task);
				}
			}
		}

		private void WriteTask(ITask task)
		{
			var personNameOptions = ReportUtils.GetNameOptions(reportOptions.ItemsToIncludeOptions.IncludedItemsList);

			xmlWriter.WriteStartElement("tabTask");
			ReportUtils.WriteElement(xmlWriter, "colComplete", task.IsComplete ? "X" : "");
			ReportUtils.WriteElement(xmlWriter, "colPriority", task.Priority.ToString());
			var ownerString = GlobalStrings.TaskGeneral;
			// The owner defaults to the general label with no person ID. A person owner gives its
			// formatted name and ID; a place owner gives only its name.
			var ownerID = (int)PersonID.None;
			if (task is IOwned)
			{
				if ((task as IOwned).Owner is IPerson)
				{
                    ownerString = ReportUtils.FormatPersonName((task as IOwned).Owner as IPerson, personNameOptions);
					ownerID = (int)((task as IOwned).Owner as IPerson).ID;
				}
				else if ((task as IOwned).Owner is IPlace)
				{
					ownerString = ((task as IOwned).Owner as IPlace).Name.ToString();
				}
			}
			ReportUtils.WriteElement(xmlWriter, "colOwner", ownerString);
			// colPersonId is written only for person owners, because only they change ownerID from
			// None.
			if ((PersonID)ownerID != PersonID.None)
				ReportUtils.WriteElement(xmlWriter, "colPersonId", ownerID.ToString());

			var tempString = string.Empty;
			if (task.Categories != null && task.Categories.Count > 0)
			{
				// Categories are joined with commas, e.g. Census and Military give "Census,
				// Military". Cancelling stops the join, but the element is still written and
				// closed.
				foreach (var category in task.Categories)
				{
					if (CancelReportGeneration)
						break;
					if (!string.IsNullOrEmpty(tempString))
						tempString += ", ";
					tempString += category;
				}
			}
			ReportUtils.WriteElement(xmlWriter, "colCategories", tempString);

			// Dates use the current culture's short date format, and a task with no due date gets
			// an empty column.
			ReportUtils.WriteElement(xmlWriter, "colDueDate", task.DueDate.HasValue ? task.DueDate.Value.ToShortDateString() : string.Empty);
			ReportUtils.WriteElement(xmlWriter, "colCreateDate", task.CreateDate.ToShortDateString());
			ReportUtils.WriteElement(xmlWriter, "colDescription", task.Text);

			xmlWriter.WriteEndElement();
		}
		#endregion Methods
	}
}
