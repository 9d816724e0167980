using FTM.Shared.Commands;

namespace FTM.Data.Commands.Merge
{
    /// <summary>
    /// Merge the facts, notes and media of a web record into a person of the tree.
    /// </summary>
    public class CommandWebMerge : CommandBoundary
    {
        public CommandWebMerge()
            : base(FTM.Data.Properties.Resources.WebMergeCommandString, CommandManager.Current)
        {
        }
    }
}
