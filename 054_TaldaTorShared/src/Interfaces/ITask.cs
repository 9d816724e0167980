using System;

namespace TaldaTor.Shared.Interfaces
{
    /// <summary>
    /// Defines tasks associated with hosts.
    /// </summary>
    public interface ITask : IIdentifiable<TaskID>, ICategorized<string>
    {
        /// <summary>
        /// Gets or sets the text of the task.
        /// </summary>
        string Text { get; set; }

        /// <summary>
        /// Gets or sets the priority of the task, determined by a user-defined value.
        /// </summary>
        /// <value>A value greater than or equal to 0.</value>
        int Priority { get; set; }

        /// <summary>
        /// Gets or sets the due date of this task.
        /// </summary>
        DateTime? DueDate { get; set; }

        /// <summary>
        /// Gets the UTC create date/time of this task.
        /// </summary>
        DateTime CreateDate { get; }

        /// <summary>
        /// Gets or sets a value indicating whether this task is complete.
        /// </summary>
        bool IsComplete { get; set; }

        /// <summary>
        /// Gets a value indicating whether this task is a system task.
        /// </summary>
        bool IsSystemTask { get; }
    }
}
