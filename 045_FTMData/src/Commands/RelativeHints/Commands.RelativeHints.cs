using FTM.Shared.Commands;

namespace FTM.Data.Commands.RelativeHints
{
    /// <summary>
    /// Delete a relative hint (it is kept, marked deleted).
    /// </summary>
    public class CommandDeleteRelativeHint : CommandBoundary
    {
        public CommandDeleteRelativeHint()
            : base(FTM.Data.Properties.Resources.DeleteRelativeHintCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Restore deleted relative hints.
    /// </summary>
    public class CommandRestoreRelativeHint : CommandBoundary
    {
        public CommandRestoreRelativeHint()
            : base(FTM.Data.Properties.Resources.RestoreRelativeHintCommandString, CommandManager.Current)
        {
        }
    }

    /// <summary>
    /// Mark a relative hint done.
    /// </summary>
    public class CommandMarkHintDone : CommandBoundary
    {
        public CommandMarkHintDone()
            : base(FTM.Data.Properties.Resources.MarkHintDoneCommandString, CommandManager.Current)
        {
        }
    }
}
