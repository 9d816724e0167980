/*
 * Hosts the auto-resolve conflict dialog and lets its view model drive it. When the DataContext
 * becomes a CloseableViewModel, the window subscribes to its close, hide and show-dialog requests,
 * and drops those subscriptions from any previous model. Hide and show-dialog requests act only
 * while the DataContext is still a CloseableViewModel. A closing request detaches everything,
 * hands the model's bool? result out as DialogResult when the window is visible, and closes the
 * window.
 */
using System;
using System.CodeDom.Compiler;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Markup;
using FTM.Data;
using Sync.JALTALOR;
using Application = System.Windows.Application;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    /// <summary>
    /// Interaction logic for AutoResolveConflictWindow.xaml
    /// </summary>
    public partial class AutoResolveConflictWindow : Window
    {
        public AutoResolveConflictWindow()
        {
            InitializeComponent();

            DataContextChanged += AutoResolveConflictWindow_DataContextChanged;
        }

        private void AutoResolveConflictWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Unsubscribing the old model first keeps a replaced view model from still hiding or
            // closing this window.
            if (e.OldValue is CloseableViewModel closeableVm)
            {
                UnsubscribeModel(closeableVm);
            }

            if (e.NewValue is CloseableViewModel closeableVm2)
            {
                SubscribeModel(closeableVm2);
            }
        }

        private void SubscribeModel(CloseableViewModel model)
        {
            model.ClosingRequest += ModelOnClosingRequest;
            model.HideRequest += ModelOnHideRequest;
            model.ShowDialogRequest += ModelOnShowDialogRequest;
        }

        private void UnsubscribeModel(CloseableViewModel model)
        {
            model.ClosingRequest -= ModelOnClosingRequest;
            model.HideRequest -= ModelOnHideRequest;
            model.ShowDialogRequest -= ModelOnShowDialogRequest;
        }

        void ModelOnHideRequest(object sender, EventArgs eventArgs)
        {
            if ((DataContext as CloseableViewModel) != null)
            {
                Hide();
            }
        }

        void ModelOnShowDialogRequest(object sender, EventArgs eventArgs)
        {
            if ((DataContext as CloseableViewModel) != null)
            {
                ShowDialog();
            }
        }

        void ModelOnClosingRequest(object sender, FTM.Shared.EventArgs<bool?> eventArgs)
        {
            if (DataContext is CloseableViewModel closeableVm)
            {
                UnsubscribeModel(closeableVm);
            }

            // After a close the window stops tracking DataContext changes, so no later model gets
            // subscribed to a closed window.
            DataContextChanged -= AutoResolveConflictWindow_DataContextChanged;

            if (IsVisible)
            {
                DialogResult = eventArgs.Data;
            }
            Close();
        }
    }
}
