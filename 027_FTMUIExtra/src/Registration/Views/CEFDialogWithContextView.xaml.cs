/*
 * Shows a window that hosts an embedded CEF browser for a login-style dialog and returns a result
 * string from its view model. The constructor attaches the window to an owner, creates the view
 * model around the Browser control and listens for its close request. Callers pass the context
 * through SetContext, then call GetResult, which shows the window modally.
 */
using System;
using System.Windows;
using System.Windows.Interop;
using FTM.Shared;
using FTM.UI.Extra.Registration.ViewModels;
using WebServiceProxies.API3.Authorization;
using FTM.UI.Common.CEF;

namespace FTM.UI.Extra.Registration.Views
{
    /// <summary>
    /// Interaction logic for CEFDialogWithContextView.xaml
    /// </summary>
    public partial class CEFDialogWithContextView : Window, IAPI3LoginDialog
    {
        public CEFDialogWithContextView()
        {
            // This runs before the view model is built so that the Browser declared in XAML
            // exists.
            InitializeComponent();
            SetOwner();
            var vm = new CEFDialogWithContextVM(this.Browser);
            vm.RequestClose += DataContext_RequestClose;
            this.DataContext = vm;
            this.Title = GlobalStrings.WindowTitleBlank;
        }

        private void SetOwner()
        {
            // With a WPF main window, the dialog is owned by it and closes when it closes.
            // Otherwise it closes on WinForms application exit and is parented to the first open
            // form's handle.
            if (System.Windows.Application.Current?.MainWindow != null)
            {
                Owner = System.Windows.Application.Current.MainWindow;
                System.Windows.Application.Current.MainWindow.Closed += (sender, args) => Close();
            }
            else
            {
                System.Windows.Forms.Application.ApplicationExit += (sender, args) => Close();
                WindowInteropHelper wih = new WindowInteropHelper(this);
                wih.Owner = System.Windows.Forms.Application.OpenForms[0]?.Handle ?? IntPtr.Zero;
            }
        }

        public string GetResult()
        {
            if (ShowDialog() == true)
                return (this.DataContext as CEFDialogWithContextVM).GetResult();
            // Any dialog outcome other than true, including false and null, gives an empty string.
            return string.Empty;
        }

        public void SetContext(string context, string redirectBaseURL)
        {
            (this.DataContext as CEFDialogWithContextVM).SetContext(context, redirectBaseURL);
        }

        private void DataContext_RequestClose(object sender, bool? e)
        {
            // Tell CEF to flush its cookies
            Browser?.FlushCookie();

            // DialogResult must be set on the window's own thread, so a request raised on another
            // thread is marshalled through the Dispatcher.
            if (!this.Dispatcher.CheckAccess())
            {
                this.Dispatcher.Invoke(() => DialogResult = e);
            }
            else
            {
                DialogResult = e;
            }
        }
    }
}
