using System;

namespace FTM.Data
{
    /// <summary>
    /// Raised by DataManager when a write is refused because the tree is read-only. The handler
    /// takes the place of the exception, which it can read here.
    /// </summary>
    public class AccessDeniedEventArgs : EventArgs
    {
        private readonly Exception _exception;

        public AccessDeniedEventArgs(Exception exception)
        {
            _exception = exception;
        }

        /// <summary>
        /// The exception that would have been thrown had no handler been attached.
        /// </summary>
        public Exception Exception
        {
            get { return _exception; }
        }
    }
}
