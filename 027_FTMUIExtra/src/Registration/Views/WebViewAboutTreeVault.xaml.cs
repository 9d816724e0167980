/*
 * Hosts an embedded browser that shows the TreeVault welcome page and exposes this control to the
 * page's script. The browser is set up in the constructor, navigates only once its Initialized
 * event fires, and is detached and disposed when the control unloads. Script can call Cancel,
 * which reaches the WebViewAboutTreeVaultVM on the UI thread, as well as OpenExternalLink and
 * GetAppVersion.
 */
using System;
using System.Reflection;
using System.Windows.Controls;
using System.Windows.Forms;
using System.Windows.Threading;
using FTM.Shared;
using FTM.Shared.IO;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;
using Sync.JALTALOR.SSO.Client;
using Sync.SMK.SSO.Client;
using Application = System.Windows.Application;

namespace FTM.UI.Extra.Registration.Views
{
    public partial class WebViewAboutTreeVault : System.Windows.Controls.UserControl
    {
        public WebViewAboutTreeVault()
        {
            InitializeComponent();
            if (Wv2Wb != null)
            {
                Wv2Wb.IsWebBrowserContextMenuEnabled = true;
                Wv2Wb.IsContextMenuInEditFieldsOnly = true;
                Wv2Wb.IsViewSourceEnabled = false;
                Wv2Wb.AllowZoom = false;
                Wv2Wb.Initialized += CefWbOnInitialized;
                Wv2Wb.DocumentCompleted += CefWbOnDocumentCompleted;
            }
            Unloaded += OnUnloaded;
        }

        private void OnUnloaded(object sender, System.Windows.RoutedEventArgs e)
        {
            if (Wv2Wb != null)
            {
                Wv2Wb.Initialized -= CefWbOnInitialized;
                Wv2Wb.DocumentCompleted -= CefWbOnDocumentCompleted;
                // Clearing the field after disposal makes any later Unloaded event skip the
                // browser.
                Wv2Wb.Dispose();
                Wv2Wb = null;
            }
        }

        private void CefWbOnDocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
        }

        private void CefWbOnInitialized(object sender, EventArgs e)
        {
            // Set before navigating, so the page's script can reach the public methods of this
            // control.
            Wv2Wb.ObjectForScripting = this;
            // The page address is the TreeVault welcome path, resolved against the configured HTTP
            // base path.
            Wv2Wb.Navigate(new Uri(new Uri(HttpConfiguration.Default.BasePath), TaldaTor.Shared.LocationConfiguration.LocationProvider.Current.TreeVaultWelcomePath).AbsoluteUri);
        }

        public void Cancel()
        {
            // Script calls may arrive off the UI thread; Invoke runs the view model's Cancel there
            // and waits. Nothing happens if DataContext is not a WebViewAboutTreeVaultVM.
            Dispatcher.Invoke(new System.Action(() =>
            {
                (DataContext as WebViewAboutTreeVaultVM)?.Cancel();
            }), System.Windows.Threading.DispatcherPriority.Normal);
        }

        public void OpenExternalLink(string url)
        {
            Utils.OpenUrlInBrowser(url);
        }

        public string GetAppVersion()
        {
            // Reports the version of the assembly that contains this control.
            return Assembly.GetExecutingAssembly().GetName().Version.ToString();
        }
    }
}
