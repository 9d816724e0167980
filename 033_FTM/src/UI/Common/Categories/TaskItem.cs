/*
 * Wraps a task as a CategoryItem and keeps it typed, so ToString shows the task's text, or an
 * empty string when the text is empty.
 */
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common.Categories
{
    class TaskItem : CategoryItem
    {
        ITask task;

        #region Constructor

        internal TaskItem(ITask task) : base(task){
            this.task = task;
        }
        #endregion

        #region Overrides

        public override string ToString()
        {
            if (!string.IsNullOrEmpty(task.Text))
            {
                return task.Text;
            }
            return string.Empty;
        }

        #endregion

    }
}
