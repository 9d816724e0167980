using System;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared.Interfaces;
using FTM.UI.Common;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// The invitation composer: the compose web page in a browser control. The view model (the
    /// DataContext, an IInvokeScriptHost) gets this control as the runner of the page's
    /// functions and is the page's scripting object.
    /// </summary>
    public class ComposeControl2 : UserControl, ICanInvokeScript
    {
        private WebView2WPF _browser;
        private IInvokeScriptHost _host;

        public ComposeControl2()
        {
            _browser = new WebView2WPF { IsWebBrowserContextMenuEnabled = false };
            Content = _browser;
            DataContextChanged += OnDataContextChanged;
        }

        private void OnDataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            _host?.UnregisterScriptInvoker(this);
            _host = e.NewValue as IInvokeScriptHost;
            if (_host == null || _browser == null)
            {
                return;
            }
            _browser.ObjectForScripting = _host;
            _host.RegisterScriptInvoker(this);
            var endpoint = (e.NewValue as InvitationTabViewModel)?.ComposeEndpoint;
            if (!string.IsNullOrEmpty(endpoint))
            {
                _browser.Navigate(endpoint);
            }
        }

        public Task<string> InvokeScriptAsync(string name, params object[] args)
        {
            return _browser?.InvokeScriptAsync(name, args) ?? Task.FromResult<string>(null);
        }

        public void DisposeBrowser()
        {
            _host?.UnregisterScriptInvoker(this);
            _host = null;
            _browser?.Dispose();
            _browser = null;
            Content = null;
        }
    }
}
