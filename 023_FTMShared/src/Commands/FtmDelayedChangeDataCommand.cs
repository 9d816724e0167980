/*
 * Applies a change through the setter alone: execute sets the new value and unexecute sets the old
 * one, with no read of the current value and no events raised.
 */
using System;

namespace FTM.Shared.Commands
{
    public class FtmDelayedChangeDataCommand<T> : FTMCommand
    {
        private readonly T _oldData;
        private readonly T _newData;
        private readonly Action<T> _setter;

        /// <summary>
        /// Both values are fixed here, so repeated executes keep setting the same new value.
        /// </summary>
        public FtmDelayedChangeDataCommand(Action<T> setter, T oldValue, T newValue)
        {
            _setter = setter ?? throw new ArgumentException("setter");
            _oldData = oldValue;
            _newData = newValue;
         }

        public override EventsToFire EventsToFireAfterExecute => EventsToFire.None;

        public override EventsToFire EventsToFireAfterUnexecute => EventsToFire.None;

        protected override void DoExecute()
        {
            _setter(_newData);
        }

        protected override void DoUnexecute()
        {
            _setter(_oldData);
        }
    }
}
