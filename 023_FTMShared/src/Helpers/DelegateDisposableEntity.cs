/*
 * A disposable that runs a supplied action on its first Dispose, then drops the action and sets a
 * flag so later calls do nothing. A null action is accepted and skipped. Dispose(bool) is virtual,
 * so a subclass can add its own cleanup.
 */
using System;

namespace FTM.Shared.Helpers
{
    public class DelegateDisposableEntity : IDisposable
    {
        public DelegateDisposableEntity(Action disposeAction)
        {
            this._disposeAction = disposeAction;
        }

        bool _disposedValue = false;
        private Action _disposeAction;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    this._disposeAction?.Invoke();
                    this._disposeAction = null;
                }
                _disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            Dispose(true);
        }
    }
}
