/*
 * WPF wizard dialog that has no close button and is dragged by its header. It can be owned by a
 * native window handle and tells its view model when it closes. The factory builds the view model
 * from the last step, a work item and the single-step flag, and it sets the Win32 owner before the
 * window is shown.
 */
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using Microsoft.Practices.CompositeUI;

namespace FTM.UI.Extra.TV2WelcomeWizard
{
    /// <summary>
    /// Interaction logic for TV2WelcomeWizardDialog.xaml
    /// </summary>
    public partial class TV2WelcomeWizardDialog
    {
        public TV2WelcomeWizardDialog()
        {
            InitializeComponent();
        }

        public static TV2WelcomeWizardDialog CreateWithOwnerHandle(System.IntPtr ownerHandle, WorkItem wi, TV2WelcomeWizardLastStep lastStep, bool singleStepMode)
        {            
            
            TV2WelcomeWizardDialog dialog = new TV2WelcomeWizardDialog { DataContext = new TV2WelcomeWizardDialogViewModel(lastStep, wi, singleStepMode)};
            var helper = new WindowInteropHelper(dialog);
            // Setting the owner through the handle keeps the dialog above a non-WPF owner window,
            // which cannot be assigned through Window.Owner.
            helper.Owner = ownerHandle;
            return dialog;
        }

        protected override void OnSourceInitialized(System.EventArgs e)
        {
            // OnSourceInitialized is the earliest point at which the window's HWND exists, so the
            // close button can only be removed here or later.
            var helper = new WindowInteropHelper(this);
            Shared.Win32Utils.RemoveCloseButton(helper.Handle);
            base.OnSourceInitialized(e);
        }

        protected override void OnClosed(System.EventArgs e)
        {
            // The view model is notified only after base closing has finished.
            base.OnClosed(e);
            (DataContext as TV2WelcomeWizardDialogViewModel)?.OnWizardClosed();
        }

        private void Header_MouseDown(object sender, MouseButtonEventArgs e)
        {
            // DragMove throws InvalidOperationException unless the left button is down, hence this
            // check.
            if (e.LeftButton == MouseButtonState.Pressed)
            {
                DragMove();
            }
        }
    }
}
