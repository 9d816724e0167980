using FTM.Shared.Commands;

namespace FTM.Data.Commands.Sources
{
    /// <summary>
    /// Attach several citations to an object at once; each attach is a command of its own inside it.
    /// </summary>
    public class CommandAttachMultipleCitations : CommandBoundary
    {
        public CommandAttachMultipleCitations(TaldaTor.Shared.Interfaces.ICitationContainer container)
            : base(null, CommandManager.Current)
        {
            Name = string.Format(FTM.Data.Properties.Resources.AttachCitationCommandString, container);
        }
    }
}
