/*
 * Message box that shows nothing: IsClosed is always true and Activate returns false. ShowDialog
 * returns whatever index was last passed to Close, or null if Close was never called.
 */
using System;

namespace FTM.Shared.Services
{
    public class DummyDispatcherlessMessageBox : IMessageBox
    {
        public DummyDispatcherlessMessageBox()
        {

        }

        public event EventHandler Closed;

		public bool IsClosed => true;

		public bool Activate()
        {
            return false;
        }

        private int? _resultButtonIndex = null;
        public void Close(int? resultButtonIndex)
        {
            _resultButtonIndex = resultButtonIndex;
        }

        public void Disable()
        {

        }

        public void Enable()
        {

        }

        public void Show()
        {

        }

        public int? ShowDialog()
        {
            return _resultButtonIndex;
        }
    }
}
