/*
 * Gives every color coding command an empty event set after execute and after undo, unless a
 * subclass overrides it.
 */
using FTM.Shared.Commands;

namespace FTM.Data.Commands.ColorCoding
{
    public abstract class ColorCodingCommand : FTMCommand
    {
        public override EventsToFire EventsToFireAfterExecute
        {
            get
            {
                return 0;
            }
        }

        public override EventsToFire EventsToFireAfterUnexecute
        {
            get
            {
                return 0;
            }
        }
    }
}
