using System;
using FTM.Shared.ViewModels;

namespace FTM.UI.Common.ClosableBase
{
    /// <summary>
    /// Base for view models shown in a CloseableWindow: the view model asks its window to close.
    /// </summary>
    public abstract class CloseableViewModel : ViewModelBase
    {
        public event EventHandler ClosingRequest;

        protected void OnClosingRequest()
        {
            ClosingRequest?.Invoke(this, EventArgs.Empty);
        }
    }
}
