using FTM.Shared;
using FTM.Shared.Commands;

namespace FTM.Data.Commands.Sources
{
    /// <summary>
    /// Copy several citations to an object at once; each copy is a command of its own inside it.
    /// </summary>
    public class CommandCopyMultipleCitations : CommandBoundary
    {
        public CommandCopyMultipleCitations()
            : base(GlobalStrings.Sources_CopyMultipleSourceCitation, CommandManager.Current)
        {
        }
    }
}
