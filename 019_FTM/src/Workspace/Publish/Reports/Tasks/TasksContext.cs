using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Workspace.Publish.Reports.Tasks
{
	/// <summary>
	/// Specific context for Tasks report.
	/// </summary>
	public class TasksContext : BaseReportContext
	{
		/// <summary>
		/// Include completed tasks in the report.
		/// </summary>
		public bool IncludeCompletedTasks
		{
			get { return _includeCompletedTasks; }
			set
			{
				if (_includeCompletedTasks == value)
					return;
				_includeCompletedTasks = value;
				// Which tasks are kept is decided when the source loads its items, so this setting
				// reloads items instead of only redrawing them.
				InvalidateItems();
			}
		}
		private bool _includeCompletedTasks;

		/// <summary>
		/// Include the owner in the report.
		/// </summary>
		public bool IncludeOwner
		{
			get { return _includeOwner; }
			set
			{
				if (_includeOwner == value)
					return;
				_includeOwner = value;
				// Owner, create date, due date and category only change how each task is drawn, so
				// a layout pass is enough.
				InvalidateLayout();
			}
		}
		private bool _includeOwner;

		/// <summary>
		/// Include the create date in the report.
		/// </summary>
		public bool IncludeCreateDate
		{
			get { return _includeCreateDate; }
			set
			{
				if (_includeCreateDate == value)
					return;
				_includeCreateDate = value;
				InvalidateLayout();
			}
		}
		private bool _includeCreateDate;

		/// <summary>
		/// Include the due date in the report.
		/// </summary>
		public bool IncludeDueDate
		{
			get { return _includeDueDate; }
			set
			{
				if (_includeDueDate == value)
					return;
				_includeDueDate = value;
				InvalidateLayout();
			}
		}
		private bool _includeDueDate;

		/// <summary>
		/// Include the category in the report.
		/// </summary>
		public bool IncludeCategory
		{
			get { return _includeCategory; }
			set
			{
				if (_includeCategory == value)
					return;
				_includeCategory = value;
				InvalidateLayout();
			}
		}
		private bool _includeCategory;

		/// <summary>
		/// Constructs a new instance of <see cref="TasksContext"/> with the specified data service.
		/// </summary>
		/// <param name="ds">The data service to use.</param>
		public TasksContext(IDataService ds)
			: base(ds)
		{
		}

		/// <summary>
		/// Sets the underlying list of tasks to display, and invalidates the currently rendered report.
		/// Null is treated the same as an empty list.
		/// </summary>
		/// <param name="tasks">The new tasks to display.</param>
		public void SetTasks(IList<ITask> tasks)
		{
			// Replacing null with null changes nothing, so no reload is requested.
			if (tasks == null && ItemsSource == null)
				return;
			// SequenceEqual compares element by element and in order, so a new list holding the
			// same tasks in the same order also skips the reload.
			if (tasks != null && ItemsSource is IList<ITask> && ((IList<ITask>)ItemsSource).SequenceEqual(tasks))
				return;

			ItemsSource = tasks;
			InvalidateItems();
		}
	}
}
