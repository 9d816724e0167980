/*
 * Shows a CategorizeViewModel, optionally owned by a native window handle, and gives the view
 * model callbacks to reach this window and to close it with a result.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using FTM.Shared.Controls.CategoryViewsWPF.ViewModels;

namespace FTM.Shared.Controls.CategoryViewsWPF.Views
{
    public partial class CategorizeViewDialog : Window
    {
        public CategorizeViewDialog(CategorizeViewModel viewModel, IntPtr intPtrOwnerWindow)
        {
            InitializeComponent();
            if (intPtrOwnerWindow != IntPtr.Zero)
            {
                new WindowInteropHelper(this) {Owner = intPtrOwnerWindow};
            }
            DataContext = viewModel;
            viewModel.GetWindow = () => this;
            viewModel.ActionCloseWindow = CloseWindow;
        }

        public void CloseWindow(bool dialogResult)
        {
            // WPF accepts a DialogResult only when the window was opened with ShowDialog.
            DialogResult = dialogResult;
            Close();

        }

    }
}
