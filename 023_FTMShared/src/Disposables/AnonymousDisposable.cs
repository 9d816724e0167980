/*
 * A disposable that runs its action on the first Dispose. Interlocked.Exchange swaps the field to
 * null atomically, so even concurrent calls run the action at most once.
 */
using System;
using System.Threading;

namespace FTM.Shared.Disposables
{
    internal sealed class AnonymousDisposable : IDisposable
    {
        private volatile Action _action;

        public AnonymousDisposable(Action action)
        {
            _action = action;
        }

        public bool IsDisposed => _action == null;

        public void Dispose()
        {
            var action = Interlocked.Exchange(ref this._action, null);
            action?.Invoke();
        }
    }
}
