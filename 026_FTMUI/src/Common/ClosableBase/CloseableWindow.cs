using System;
using System.Windows;

namespace FTM.UI.Common.ClosableBase
{
    /// <summary>
    /// A window that closes when its CloseableViewModel (the DataContext) asks it to.
    /// </summary>
    public class CloseableWindow : Window
    {
        public CloseableWindow()
        {
            DataContextChanged += CloseableWindow_DataContextChanged;
        }

        private void CloseableWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (e.OldValue is CloseableViewModel oldVm)
                oldVm.ClosingRequest -= ViewModel_ClosingRequest;
            if (e.NewValue is CloseableViewModel newVm)
                newVm.ClosingRequest += ViewModel_ClosingRequest;
        }

        private void ViewModel_ClosingRequest(object sender, EventArgs e)
        {
            ((CloseableViewModel)sender).ClosingRequest -= ViewModel_ClosingRequest;
            Close();
        }
    }
}
