/*
 * Base for view models that ask their window to close, hide or show itself by raising events
 * instead of touching the window; a window subscribes and does the work. Raising an event with no
 * subscriber does nothing.
 */
using System;
using FTM.Shared;
using FTM.Shared.ViewModels;

namespace FTM.UI.Extra.Sync.JALTALOR
{
	public abstract class CloseableViewModel : ViewModelBase
	{
		public event EventHandler<FTM.Shared.EventArgs<bool?>> ClosingRequest;
		public event EventHandler HideRequest;
		public event EventHandler ShowRequest;
		public event EventHandler ShowDialogRequest;

		protected void OnClosingRequest(bool? result = null)
		{
			var args = new FTM.Shared.EventArgs<bool?>(result);
			ClosingRequest?.Invoke(this, args);
		}

		protected void OnHideRequest() => HideRequest?.Invoke(this, EventArgs.Empty);
		protected void OnShowRequest() => ShowRequest?.Invoke(this, EventArgs.Empty);
		protected void OnShowDialogRequest() => ShowDialogRequest?.Invoke(this, EventArgs.Empty);
	}
}
