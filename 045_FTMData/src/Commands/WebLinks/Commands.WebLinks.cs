using FTM.Shared.Commands;

namespace FTM.Data.Commands.WebLinks
{
    /// <summary>
    /// Command object for creating a web link.
    /// </summary>
    public class CommandCreateWebLink : CommandBoundary
    {
        /// <summary>
        /// Named history step for adding a web link.
        /// </summary>
        public CommandCreateWebLink()
            : base(FTM.Data.Properties.Resources.WebLinkAddCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Command object for deleting a web link.
    /// </summary>
    public class CommandDeleteWebLink : CommandBoundary
    {
        /// <summary>
        /// Named history step for removing a web link.
        /// </summary>
        public CommandDeleteWebLink()
            : base(FTM.Data.Properties.Resources.WebLinkRemoveCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Command object for editing a web link.
    /// </summary>
    public class CommandEditWebLink : CommandBoundary
    {
        /// <summary>
        /// Named history step for changing a web link.
        /// </summary>
        public CommandEditWebLink()
            : base(FTM.Data.Properties.Resources.WebLinkEditCommandString, CommandManager.Current)
        {
        }
    }
}
