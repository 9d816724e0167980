using System.Windows;
using System.Windows.Forms.Integration;

namespace FTM.Shared.Controls.WPFUtils
{
    /// <summary>
    /// Shows a WPF view on a WinForms form: hosts a new TView whose DataContext is the view model
    /// the wrapper was made with.
    /// </summary>
    public class WpfHostWrapper<TView, TViewModel> : ElementHost
        where TView : FrameworkElement, new()
        where TViewModel : class
    {
        public WpfHostWrapper(TViewModel viewModel)
        {
            ViewModel = viewModel;
            View = new TView { DataContext = viewModel };
            Child = View;
        }

        public TView View { get; private set; }

        public TViewModel ViewModel { get; private set; }
    }
}
