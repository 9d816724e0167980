/*
 * Closes a CustomMessageBox when an outside signal fires. The constructor passes CloseByInvoke to
 * the subscribe callback, and Dispose passes the same method to unSubscribe. Closing goes through
 * the box's Dispatcher, so the signal may come from a non-UI thread.
 */
using System;

namespace FTM.UI.Extra.Helpers
{
	public class CustomMessageBoxClosers: IDisposable
	{
		#region Members

		private CustomMessageBox _messageBoxToClose;

		private Action<Action> _subscribe;
		private Action<Action> _unSubscribe;

		#endregion

		#region Constructor

		public CustomMessageBoxClosers(CustomMessageBox messageBoxToClose, Action<Action> subscribe, Action<Action> unSubscribe)
		{
			_messageBoxToClose = messageBoxToClose;

			_subscribe = subscribe;
			_unSubscribe = unSubscribe;

			_subscribe(CloseByInvoke);
		}

		#endregion

		#region Methods

		public void CloseByInvoke()
		{
			// Nothing happens when the box is null.
			_messageBoxToClose?.Dispatcher.Invoke(() => { _messageBoxToClose.Close(); });
		}

		#endregion

		#region IDisposable members

		bool _disposedValue;

		/// <summary>
		/// Unsubscribes at most once, and only when reached through Dispose().
		/// </summary>
		protected virtual void Dispose(bool disposing)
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
