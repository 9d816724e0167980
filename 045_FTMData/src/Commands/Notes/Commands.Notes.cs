using FTM.Shared.Commands;

using FTM.Data.DB;
using FTM.Shared;

namespace FTM.Data.Commands.Notes
{
    /// <summary>
    /// Create a note which can attach to a fact or a citation.
    /// </summary>
    public class CommandCreateNote : CommandBoundary
    {
        /// <summary>
        /// Named history step for creating a note; the note edits happen inside the boundary.
        /// </summary>
        public CommandCreateNote()
            : base(FTM.Data.Properties.Resources.CreateNoteCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Delete a note which may be attached to a fact or a citation.
    /// </summary>
    public class CommandDeleteNote : CommandBoundary
    {
        /// <summary>
        /// Named history step for removing a note from its fact or citation.
        /// </summary>
        public CommandDeleteNote()
            : base(FTM.Data.Properties.Resources.DeleteNoteCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Edit a note which may be attached to a fact or a citation.
    /// </summary>
    public class CommandEditNote : CommandBoundary
    {
        /// <summary>
        /// Named history step for changing a note's text.
        /// </summary>
        public CommandEditNote()
            : base(FTM.Data.Properties.Resources.EditNoteCommandString, CommandManager.Current)
        {
        }
    }
}
