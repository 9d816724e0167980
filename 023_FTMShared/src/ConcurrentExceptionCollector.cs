/*
 * Collects exceptions reported from any thread in a concurrent queue, in arrival order, for later
 * reading through GetExceptions.
 */
using System;
using System.Collections.Concurrent;

namespace FTM.Shared
{
    public class ConcurrentExceptionCollector: IExceptionCollector, IExceptionNotifyee
    {
        private ConcurrentQueue<Exception> _exceptions = new ConcurrentQueue<Exception>();

        public void HandleException(Exception exception)
        {
            if( exception == null )
            {
                throw new ArgumentNullException("exception");
            }

            _exceptions.Enqueue(exception);
        }

        public void Clear()
        {
            // Replaces the queue instead of emptying it, so an enumerable returned earlier by
            // GetExceptions keeps the old exceptions.
            _exceptions = new ConcurrentQueue<Exception>();
        }

        public System.Collections.Generic.IEnumerable<Exception> GetExceptions()
        {
            return _exceptions;
        }
    }
}
