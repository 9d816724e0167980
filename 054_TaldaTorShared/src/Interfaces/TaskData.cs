/*
 * Task fields in a plain record, copied from an ITask or set directly.
 */
using System;

namespace TaldaTor.Shared.Interfaces
{
	public class TaskData
	{
		public TaskID ID;
		public bool Complete;
		public int Priority;
		public DateTime CreateDate;
		public string Text;

        private DateTime? _dueDate;

		public DateTime? DueDate
		{
            get { return _dueDate; }
            // Drops the time of day, so a due value at 14:30 is stored at 00:00 of the same day;
            // null stays null.
            set { _dueDate = value.HasValue ? value.Value.Date : value; }
		}

		public TaskData() { }

		public TaskData( ITask t )
		{
			this.ID = t.ID;
			this.Complete = t.IsComplete;
			this.Priority = t.Priority;
			this.CreateDate = t.CreateDate;
			this.DueDate = t.DueDate;
			this.Text = t.Text;
		}
	}
}
