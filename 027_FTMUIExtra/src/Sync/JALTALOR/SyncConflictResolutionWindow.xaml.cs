/*
 * Lets a CloseableViewModel close this window: on each DataContext change the window moves its
 * ClosingRequest subscription from the old model to the new one. Hide and show requests are not
 * handled here.
 */
using System.CodeDom.Compiler;
using System.Windows;

namespace FTM.UI.Extra.Sync.JALTALOR
{
    /// <summary>
    ///     Interaction logic for SyncConflictResolutionWindow.xaml
    /// </summary>
    public partial class SyncConflictResolutionWindow : Window
    {
        public SyncConflictResolutionWindow()
        {
            InitializeComponent();

            DataContextChanged += AutoResolveConflictWindow_DataContextChanged;
        }

        private void AutoResolveConflictWindow_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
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
        }

        private void UnsubscribeModel(CloseableViewModel model)
        {
            model.ClosingRequest -= ModelOnClosingRequest;
        }

        /// <summary>
        /// Closing detaches from the model and from DataContext changes, so nothing fires into a
        /// closed window. The model's result becomes DialogResult only while the window is visible,
        /// and Close runs either way.
        /// </summary>
        private void ModelOnClosingRequest(object sender, FTM.Shared.EventArgs<bool?> eventArgs)
        {
            if (DataContext is CloseableViewModel closeableVm)
            {
                UnsubscribeModel(closeableVm);
            }

            DataContextChanged -= AutoResolveConflictWindow_DataContextChanged;

            if (IsVisible)
            {
                DialogResult = eventArgs.Data;
            }

            Close();
        }
    }
}
