using FTM.Data.Properties;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Category
{
    /// <summary>
    /// Command to edit the category an associated media.
    /// </summary>
    public class CommandEditCategory : CommandBoundary
    {
        /// <summary>
        /// Same boundary pattern as adding a category, with the edit label.
        /// </summary>
        public CommandEditCategory()
            : base(Resources.EditCategoryCommandString, CommandManager.Current, true)
        {
        }
    }
}
