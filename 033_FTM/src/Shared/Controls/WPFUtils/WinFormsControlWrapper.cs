using System.Windows;
using System.Windows.Forms.Integration;

namespace FTM.Shared.Controls.WPFUtils
{
    /// <summary>
    /// Shows a view model's WinForms view inside WPF: setting ViewModel hosts that view model's
    /// view and tells the wrapper which view model it replaced.
    /// </summary>
    public class WinFormsControlWrapper<TView, TViewModel> : WindowsFormsHost
        where TView : System.Windows.Forms.Control
        where TViewModel : WinFormsViewModelBase<TView>
    {
        public static readonly DependencyProperty ViewModelProperty = DependencyProperty.Register(
            nameof(ViewModel), typeof(TViewModel), typeof(WinFormsControlWrapper<TView, TViewModel>),
            new PropertyMetadata(null, OnViewModelPropertyChanged));

        public TViewModel ViewModel
        {
            get { return (TViewModel)GetValue(ViewModelProperty); }
            set { SetValue(ViewModelProperty, value); }
        }

        private static void OnViewModelPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var wrapper = (WinFormsControlWrapper<TView, TViewModel>)d;
            var newVm = (TViewModel)e.NewValue;
            wrapper.Child = newVm?.View;
            wrapper.OnViewModelChanged((TViewModel)e.OldValue, newVm);
        }

        protected virtual void OnViewModelChanged(TViewModel oldVm, TViewModel newVm)
        {
        }
    }
}
