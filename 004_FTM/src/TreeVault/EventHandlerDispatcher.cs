using System;
using System.Threading.Tasks;
using System.Windows.Threading;

namespace FTM.TreeVault
{
    /// <summary>
    /// This type is an implementation of Utils.Threading.ICallDispatcher which uses a WPF
    /// component Dispatcher for calling methods in the UI thread
    /// </summary>
    internal class EventHandlerDispatcher : global::Sync.SMK.Utils.Threading.ICallDispatcher
    {
        /// <summary>
        /// Creates a new instance of the EventHandlerDispatcher type
        /// </summary>
        /// <param name="dispatcher">Dispachter which is used for UI operations</param>
        public EventHandlerDispatcher(Dispatcher dispatcher)
        {
            // Callbacks passed to Invoke and InvokeAsync run on this dispatcher's thread.
            _dispatcher = dispatcher;
        }

        public bool HasToBeDispatched
        {
            get
            {
                return !_dispatcher.CheckAccess();
            }
        }

        public void Invoke(Action callback)
        {
            // Blocks the caller until the callback has run on the dispatcher thread.
            _dispatcher.Invoke(callback);
        }

        public Task InvokeAsync(Action callback)
        {
            // Queues the callback and returns at once. The task completes when the callback has
            // run.
            return _dispatcher.InvokeAsync(callback).Task;
        }

        private Dispatcher _dispatcher;
    }
}
