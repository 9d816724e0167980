using FTM.Shared.ViewModels;

namespace FTM.Shared.Controls.WPFUtils
{
    /// <summary>
    /// A view model that owns a WinForms view: the view is made by InitView on first use.
    /// </summary>
    public abstract class WinFormsViewModelBase<TView> : ViewModelBase where TView : System.Windows.Forms.Control
    {
        private TView _view;

        public TView View => _view ?? (_view = InitView());

        public abstract TView InitView();
    }
}
