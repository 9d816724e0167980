/*
 * Ties a message box to an outside close signal. Construction subscribes a callback that closes
 * the box, and Dispose unsubscribes it once. One constructor takes signals that carry an optional
 * result; the other takes parameterless signals and closes the box with a null result.
 */
using FTM.Shared.Services;
using System;

namespace FTM.UI.Extra.Helpers
{
    public sealed class CustomMessageBoxClosers : IDisposable
    {
        private readonly IMessageBox _messageBoxToClose;

        private readonly Action<Action<int?>> _unSubscribe;

        public CustomMessageBoxClosers(
            IMessageBox messageBoxToClose,
            Action<Action<int?>> subscribe,
            Action<Action<int?>> unSubscribe)
        {
            _messageBoxToClose = messageBoxToClose;
            _unSubscribe = unSubscribe;
            subscribe(CloseByInvoke);
        }

        public CustomMessageBoxClosers(
            IMessageBox messageBoxToClose,
            Action<Action> subscribe,
            Action<Action> unSubscribe)
        {
            _messageBoxToClose = messageBoxToClose;
            // Wrapped so that Dispose can always call _unSubscribe with the int? callback; the
            // wrapper ignores that argument and removes the parameterless CloseByInvoke that was
            // subscribed.
            _unSubscribe = (Action<int?> act) =>
            {
                unSubscribe(CloseByInvoke);
            };
            subscribe(CloseByInvoke);
        }

        private void CloseByInvoke(int? dlgReturnValue)
        {
            _messageBoxToClose.Close(dlgReturnValue);
        }

        private void CloseByInvoke()
        {
            CloseByInvoke(null);
        }

        #region IDisposable Support
        private bool _disposedValue = false; // To detect redundant calls

        /// <summary>
        /// _disposedValue turns repeated Dispose calls into no-ops, so the callback is removed at
        /// most once.
        /// </summary>
        private void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    _unSubscribe(CloseByInvoke);
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            Dispose(true);
        }
        #endregion
    }
}
