/*
 * Hosts the embedded browser for TreeVault registration and links it to the registration workflow.
 * When the browser initializes, the registration URL is built from the configured base path plus a
 * query made of the machine ID and stored contact details, and the page loads unless the view
 * model reports no connection. Load results and page errors set the view model's
 * IsWebBrowserEnabled and NoConnectionTreeVaultState, and a bad-request flag is shared between the
 * two handlers. On the first DataContext the control creates a TreeVaultWebViewRegister smart
 * part, and the script-callable Connect and Cancel forward to it on the UI thread.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.Threading;
using System.Web;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI.Collections;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Extra.Registration.ViewModels;
using InstallerLib.Registration;
using TaldaTor.Shared.LocationConfiguration;
using Sync.JALTALOR.SSO.Client;
using Sync.SMK.SSO.Client;
using TreeVaultAccountManagerDialog = FTM.UI.Common.TreeVaultAccountManagerDialog;
using WebServiceProxies.FTMSMKLogger.Authorization;

namespace FTM.UI.Extra.Registration.Views
{
    public partial class WebViewTVRegistration : System.Windows.Controls.UserControl
    {
        /// <summary>
        /// Created on the first DataContext change; Connect and Cancel call through it.
        /// </summary>
        private TreeVaultWebViewRegister _treeVaultRegister;
        /// <summary>
        /// Recomputed on every read from the current HTTP configuration and location provider.
        /// </summary>
        private string RegistrationUrl =>
            new Uri(new Uri(HttpConfiguration.Default.BasePath), LocationProvider.Current.TreeVaultRegistrationPath).AbsoluteUri;

        /// <summary>
        /// Set by each DocumentCompleted; while it is true, page errors leave the view model alone,
        /// so the payment error shown for a bad request stays in place.
        /// </summary>
        private bool _isBadRequest;

        public WebViewTVRegistration()
        {
            // Attached before InitializeComponent, so the handler is in place before any
            // DataContext can arrive.
            DataContextChanged += WebViewTVRegistration_DataContextChanged;
            InitializeComponent();
            if (RegistrationWB != null)
            {
                RegistrationWB.IsWebBrowserContextMenuEnabled = true;
                RegistrationWB.IsContextMenuInEditFieldsOnly = true;
                RegistrationWB.IsViewSourceEnabled = false;
                RegistrationWB.IsRefreshOnKeyF5 = false;
                RegistrationWB.Initialized += RegistrationWB_Initialized;
                RegistrationWB.DocumentCompleted += RegistrationWB_DocumentCompleted;
                RegistrationWB.Document_Window_Error += RegistrationWbOnDocumentWindowError;
            }
            Unloaded += WebViewTVRegistration_Unloaded;
            _isBadRequest = false;
        }

        private void WebViewTVRegistration_Unloaded(object sender, RoutedEventArgs e)
        {
            if (RegistrationWB != null)
            {
                RegistrationWB.Initialized -= RegistrationWB_Initialized;
                RegistrationWB.DocumentCompleted -= RegistrationWB_DocumentCompleted;
                RegistrationWB.Document_Window_Error -= RegistrationWbOnDocumentWindowError;

                // The field is cleared after disposal, so any later Unloaded event skips the
                // browser.
                RegistrationWB.Dispose();
                RegistrationWB = null;
            }
        }

        private void RegistrationWB_Initialized(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(RegistrationUrl))
            {
                // A null result is treated as an empty dictionary, so every missing key leaves its
                // value null and its parameter out of the query.
                var infos = RegistrationTools.GetRegistrationInfo() ?? new Dictionary<string, string>();
                infos.TryGetValue("t_firstname", out var firstName);
                infos.TryGetValue("t_lastname", out var lastName);
                infos.TryGetValue("t_email", out var email);
                infos.TryGetValue("l_country", out var country);
                infos.TryGetValue("l_state", out var state);

                var senderToken = new JALTALORSyncLogSenderToken();
                var deviceUniqueId = senderToken.UserId;
                // Each parameter is added only when it is not empty, with '&' before every one but
                // the first; with only lastName Ng and state WA the query reads
                // lastName=Ng&state=WA.
                var sb = new StringBuilder();
                if (!string.IsNullOrEmpty(deviceUniqueId))
                {
                    sb.Append("uniqueMachineId=" + deviceUniqueId);
                }

                if (!string.IsNullOrEmpty(firstName))
                {
                    if (sb.Length > 0) sb.Append("&");
                    sb.Append("firstName=" + HttpUtility.UrlPathEncode(firstName));
                }

                if (!string.IsNullOrEmpty(lastName))
                {
                    if (sb.Length > 0) sb.Append("&");
                    sb.Append("lastName=" + HttpUtility.UrlPathEncode(lastName));
                }

                if (!string.IsNullOrEmpty(email))
                {
                    if (sb.Length > 0) sb.Append("&");
                    sb.Append("email=" + HttpUtility.UrlPathEncode(email));
                }

                if (!string.IsNullOrEmpty(country))
                {
                    if (sb.Length > 0) sb.Append("&");
                    sb.Append("country=" + HttpUtility.UrlPathEncode(country));
                }

                if (!string.IsNullOrEmpty(state))
                {
                    if (sb.Length > 0) sb.Append("&");
                    sb.Append("state=" + HttpUtility.UrlPathEncode(state));
                }
                
                var registrationUrl = string.Empty;
                // The base URL and '?' go in front only when a query exists, so a URL with no
                // parameters gets no bare '?'.
                if (sb.Length > 0)
                {
                    sb.Insert(0, RegistrationUrl + "?");
                    registrationUrl = sb.ToString();
                }
                else
                {
                    registrationUrl = RegistrationUrl;
                }

                // Set before navigating, so the page's script can call Connect, Cancel and
                // OpenExternalLink on this control.
                RegistrationWB.ObjectForScripting = this;

                // Without a connection the page is not loaded; the browser is disabled and the
                // no-connection state is reset to None.
                if (DataContext is TreeVaultWebViewRegisterVM context && context.ConnectionState != Connectivity.ConnectionState.CONNECTED)
                {
                    context.IsWebBrowserEnabled = false;
                    context.NoConnectionTreeVaultState = TreeVaultAccountManagerDialog.NoConnectionTreeVaultState.None;
                    return;
                }
                RegistrationWB.Navigate(registrationUrl);
            }
        }

        private void RegistrationWbOnDocumentWindowError(object sender, IHtmlElementErrorEventArgs e)
        {
            // Both branches disable the browser. While offline the state is reset to None; while
            // connected, any error except ERR_ABORTED shows NoConnectionTV. After a bad request
            // nothing changes.
            if (DataContext is TreeVaultWebViewRegisterVM context && !_isBadRequest)
            {
                context.IsWebBrowserEnabled = false;
                if (context.ConnectionState != Connectivity.ConnectionState.CONNECTED)
                {
                    context.NoConnectionTreeVaultState = TreeVaultAccountManagerDialog.NoConnectionTreeVaultState.None;
                }
                else if (!e.Description.Equals("ERR_ABORTED"))
                {
                    context.NoConnectionTreeVaultState = TreeVaultAccountManagerDialog.NoConnectionTreeVaultState.NoConnectionTV;
                }
            }
        }

        private void RegistrationWB_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // Only WV2BrowserDocumentCompletedEventArgs carry the bad-request flag; other event
            // args change nothing.
            if (e is WV2BrowserDocumentCompletedEventArgs eventArgs)
            {
                if (DataContext is TreeVaultWebViewRegisterVM context)
                {
                    _isBadRequest = eventArgs.IsBadRequest;
                    if (_isBadRequest)
                    {
                        context.IsWebBrowserEnabled = false;
                        context.NoConnectionTreeVaultState = TreeVaultAccountManagerDialog.NoConnectionTreeVaultState.NoConnectionFTMPayment;
                    }
                    else
                        context.IsWebBrowserEnabled = true;
                }
            }
        }

        private void WebViewTVRegistration_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            // Only the first DataContext change is handled, because the handler removes itself at
            // the end; later contexts get no smart part and no event wiring.
            if (e.NewValue != null)
            {
                if (e.NewValue is TreeVaultWebViewRegisterVM context)
                {
                    _treeVaultRegister = context.WorkItem.SmartParts.AddNew<TreeVaultWebViewRegister>();

                    context.RefreshWebBrowser += WebViewTVRegistration_RefreshWebBrowser;
                    context.CloseWebBrowser += DataContext_CloseWebBrowser;
                }
                else if (e.NewValue is WindowTreeVaultWebViewRegisterVM winContext)
                {
                    // The window-level view model gets a smart part but no refresh or close
                    // events.
                    _treeVaultRegister = winContext.WorkItem.SmartParts.AddNew<TreeVaultWebViewRegister>();
                }
                // View stays null unless Parent is a WindowWebWiewTVRegistration.
                _treeVaultRegister.View = Parent as WindowWebWiewTVRegistration;
            }
            DataContextChanged -= WebViewTVRegistration_DataContextChanged;
        }

        private void DataContext_CloseWebBrowser(object sender, EventArgs e)
        {
            Cancel();
        }

        private void WebViewTVRegistration_RefreshWebBrowser(object sender, EventArgs e)
        {
            // A refresh reruns the Initialized handler, which rebuilds the URL and navigates
            // again; that handler does not use its arguments.
            RegistrationWB_Initialized(this, null);
        }

        public void Connect()
        {
            void ConnectTreeVault()
            {
                _treeVaultRegister.Connect();
            }

            // Script calls may come off the UI thread; InvokeAsync then queues the call and
            // returns without waiting. On the UI thread the call runs at once.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.InvokeAsync(ConnectTreeVault);
            }
            else
            {
                ConnectTreeVault();
            }
        }

        public void Cancel()
        {
            void CancelConnectTreeVault()
            {
                _treeVaultRegister.Cancel();
            }

            // Uses the same thread check as Connect, so a call from page script never blocks
            // waiting for the UI thread.
            if (Dispatcher.Thread != Thread.CurrentThread)
            {
                Dispatcher.InvokeAsync(CancelConnectTreeVault);
            }
            else
            {
                CancelConnectTreeVault();
            }
        }

        public void OpenExternalLink(string url)
        {
            // Exposed to page script so that links are handed to Utils.OpenUrlInBrowser.
            Utils.OpenUrlInBrowser(url);
        }
    }
}
