/*
 * Code-behind for the crop dialog window. It makes the application's main form its native owner.
 * It also closes itself with a result when the current view model asks, moving that close hook
 * over whenever the data context is swapped.
 */
using TaldaTor.Shared.Properties;
using System.Windows.Interop;
using FTM.Shared;
using FTM.Media.Views.CropMediaDialog.ViewModel;

namespace FTM.Media.Views.CropMediaDialog
{
    /// <summary>
    /// Interaction logic for CropMediaDialog.xaml
    /// </summary>
    public partial class CropMediaDialog
    {
        public CropMediaDialog()
        {
            InitializeComponent();
            // Sets the main form's window handle as the native owner, so this WPF window stays
            // attached to that form.
            new WindowInteropHelper(this).Owner = FTMApplicationContext.Instance.MainForm.Handle;
            DataContextChanged += OnDataContextChanged;
        }
        public void SetViewModel(CropMediaDialogViewModel viewModel)
        {
            DataContext = viewModel;
        }
        private void OnDataContextChanged(object sender,System.Windows.DependencyPropertyChangedEventArgs e)
        {
            var oldViewModel = e.OldValue as CropMediaDialogViewModel;
            if (oldViewModel != null)
            {
                // Unhooking the old view model keeps a replaced model from closing this window
                // later.
                oldViewModel.ActionCloseWindow -= OnActionClose;
            }

            var newViewModel = e.NewValue as CropMediaDialogViewModel;
            if (newViewModel != null)
            {
                newViewModel.ActionCloseWindow += OnActionClose;
            }
        }
        private void OnActionClose(bool? result)
        {
            // The result set here is what ShowDialog returns to the controller that opened the
            // window.
            DialogResult = result;
            Close();
        }
    }
}
