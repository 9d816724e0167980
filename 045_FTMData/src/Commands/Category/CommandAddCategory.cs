using FTM.Data.Properties;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Category
{
    /// <summary>
    /// Command to add category to associated media.
    /// </summary>
    public class CommandAddCategory : CommandBoundary
    {
        /// <summary>
        /// Opens a named, undoable command boundary on the current command manager. Edits made
        /// inside it are grouped as one step.
        /// </summary>
        public CommandAddCategory()
            : base(Resources.AddCategoryCommandString, CommandManager.Current, true)
        {
        }

    }
}
