using FTM.Shared.Commands;

namespace FTM.Data
{
    /// <summary>
    /// Named history step for merging a person's duplicate facts into one; the base class gathers
    /// the edits made while it is open into one undoable entry.
    /// </summary>
    public class CommandMergeDuplicateFacts : CommandBoundary
    {
        public CommandMergeDuplicateFacts()
            : base(FTM.Shared.GlobalStrings.MergeDuplicateFacts, CommandManager.Current)
        {
        }
    }
}
