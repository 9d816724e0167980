using FTM.Shared.Commands;

namespace FTM.Data.Commands.ColorCoding
{
    /// <summary>
    /// Class for create macro command that contains more then one simple commands
    /// </summary>
    public class ColorCodingMacroCommand : MacroCommand
    {
        /// <summary>
        /// True unless the bool constructor is used, so named or single-command macros raise the
        /// global refresh flags.
        /// </summary>
        private bool _raiseGlobalRefreshEvent = true;

        public ColorCodingMacroCommand(bool raiseGlobalRefreshEvent)
            :this("")
        {
            _raiseGlobalRefreshEvent = raiseGlobalRefreshEvent;
        }

        /// <summary>
        /// Create macro command
        /// </summary>
        public ColorCodingMacroCommand(string name = "") :
            base(name)
        {
        }

        /// <summary>
        /// Create macro command for one color coding command
        /// </summary>
        public ColorCodingMacroCommand(ColorCodingCommand c, string name = "")
            : this(name)
        {
            // Wraps a single colour-coding command so it can be run and undone as one macro step.
            this.Add(c);
        }

        public override EventsToFire EventsToFireAfterExecute
        {
            get
            {
                // DataObjectListChanged is added to the base set when global refresh is on and
                // cleared from it otherwise. When it is off, only ActiveDataObjectChanged is masked
                // out. Both properties read the base undo set.
                return (_raiseGlobalRefreshEvent ? base.EventsToFireAfterUnexecute | EventsToFire.DataObjectListChanged : base.EventsToFireAfterUnexecute & ~EventsToFire.DataObjectListChanged)
                    & (_raiseGlobalRefreshEvent ? EventsToFire.DataObjectListChanged | EventsToFire.ActiveDataObjectChanged : ~EventsToFire.ActiveDataObjectChanged);
            }
        }

        public override EventsToFire EventsToFireAfterUnexecute
        {
            get
            {
                // Same mask as after execute, so execute and undo raise the same events.
                return (_raiseGlobalRefreshEvent ? base.EventsToFireAfterUnexecute | EventsToFire.DataObjectListChanged : base.EventsToFireAfterUnexecute & ~EventsToFire.DataObjectListChanged)
                    & (_raiseGlobalRefreshEvent ? EventsToFire.DataObjectListChanged | EventsToFire.ActiveDataObjectChanged : ~EventsToFire.ActiveDataObjectChanged);
            }
        }
    }
}
