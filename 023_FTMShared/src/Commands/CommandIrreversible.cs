namespace FTM.Shared.Commands
{
    /// <summary>
    /// A boundary whose commands are executed but not recorded for undo: bulk edits (name
    /// capitalisation, find and replace, chart edits) open one around their work. notify says
    /// whether the boundary announces its commands when it closes.
    /// </summary>
    public class CommandIrreversible : CommandBoundary
    {
        public CommandIrreversible()
            : this(true)
        {
        }

        public CommandIrreversible(bool notify)
            : base(null, CommandManager.Current, notify, false, false, CommandOwner.Other, null, CommandOperationType.Other)
        {
        }
    }
}
