using System.Linq;
using FTM.Data.Properties;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Category
{
    /// <summary>
    /// Command to remove category from associated media.
    /// </summary>
    public class CommandRemoveCategory : CommandBoundary
    {
        /// <summary>
        /// Same boundary pattern as adding a category, with the remove label.
        /// </summary>
        public CommandRemoveCategory()
            : base(Resources.RemoveCategoryCommandString, CommandManager.Current, true)
        {
        }
    }
}
