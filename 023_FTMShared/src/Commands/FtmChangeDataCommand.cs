/*
 * Records a value change as an undoable command that raises no events. Each execute or unexecute
 * swaps the current value with the one held, so repeated calls alternate between the two values.
 */
using System;

// ReSharper disable StaticMemberInGenericType

namespace FTM.Shared.Commands
{
    public class FtmChangeDataCommand<T> : FTMCommand
    {
        private T _storage;
        private readonly Func<T> _getter;
        private readonly Action<T> _setter;

        public FtmChangeDataCommand(Func<T> getter, Action<T> setter, T newValue)
        {
            _getter = getter ?? throw new ArgumentException("getter");
            _setter = setter ?? throw new ArgumentException("setter");
            _storage = newValue;
        }

        public override EventsToFire EventsToFireAfterExecute => EventsToFire.None;

        public override EventsToFire EventsToFireAfterUnexecute => EventsToFire.None;

        protected override void DoExecute()
        {
            SwapData();
        }

        protected override void DoUnexecute()
        {
            SwapData();
        }

        private void SwapData()
        {
            // Reading first keeps the prior value for the next swap; for example, with 5 held and
            // 3 current, the swap sets 5 and holds 3.
            var tempStore = _getter();
            _setter(_storage);
            _storage = tempStore;
        }

    }
}
