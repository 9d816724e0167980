/*
 * View model for a WebView2 dialog that shows either a response URL or a block of HTML, then waits
 * for a redirect that carries a result. SetContext may run before the browser is initialized, in
 * which case the Initialized handler repeats the load. After each completed document, script is
 * injected so that ordinary links open in the external browser through notifyURLClick. When the
 * browser reports a result redirect, the part after PreconditionURL is stored for GetResult and
 * RequestClose(true) is raised.
 */
using TaldaTor.Shared.LocationConfiguration;
using System;
using System.Windows.Forms;
using System.Diagnostics.CodeAnalysis;
using FTM.Shared;
using FTM.UI.Common;
using FTM.Shared.ViewModels;
using FTM.Data;

namespace FTM.UI.Extra.Registration.ViewModels
{
    [SuppressMessage("Microsoft.Interoperability", "CA1405:ComVisibleTypeBaseTypesShouldBeComVisible", Justification = "keeping compatibility with previous WB")]
    public class WV2DialogWithContextVM : ViewModelBase
    {
        /// <summary>
        /// The browser is passed in by the view; this object subscribes to its events in
        /// SetBrowser.
        /// </summary>
        private readonly WebView2WPF _browser;

        private string _context;
        private string _result;
        private string _responseURL;
        /// <summary>
        /// One-shot flag: at most one full refresh is forced on the first start without cache.
        /// </summary>
        private bool _refreshOnFirstStart;

        public WV2DialogWithContextVM(WebView2WPF browser)
        {
            this._result = string.Empty;
            this._browser = browser;
            SetBrowser();
        }

        private void SetBrowser()
        {
            this._browser.IsWebBrowserContextMenuEnabled = true;
            this._browser.AllowZoom = false;
            this._browser.IsOpenPopupInExternalBrowser = true;
            this._browser.PreconditionURL = String.Empty;
            this._browser.DisableScrollBarsForMainFrame = true;
            this._browser.DisablePasswordManagerAddDialog = true;
            this._browser.ResultRedirectReady += _browser_ResultRedirectReady;
            this._browser.Initialized += _browser_Initialized;
            this._browser.Document_Window_Error += _browser_Document_Window_Error;
            this._browser.DocumentCompleted += _browser_DocumentCompleted;
            // Makes this object the browser's scripting object; the injected script calls
            // notifyURLClick through window.FTM.
            this._browser.ObjectForScripting = this;
        }

        private void _browser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            // The forced refresh returns early, so script is injected on the next completion
            // instead; clearing the flag first prevents a refresh loop.
            if (_browser.IsFirstStartWithoutCache && _refreshOnFirstStart)
            {
                _refreshOnFirstStart = false;
                _browser.Refresh(WebBrowserRefreshOption.Completely);
                return;
            }

            try
            {
                MakeJSForDocument();
            }
            catch
            {

            }
        }

        /// <summary>
        /// The values are stored before loading, so a call made before the browser is initialized
        /// is not lost; SetContextImpl returns early in that case and the Initialized handler
        /// repeats the load.
        /// </summary>
        internal void SetContext(string context, string redirectBaseURL, string responseURL, bool refreshOnFirstStart)
        {
            this._context = context;
            this._responseURL = responseURL;
            this._refreshOnFirstStart = refreshOnFirstStart;
            if (this._browser != null)
            {
                this._browser.PreconditionURL = redirectBaseURL;
            }

            this.SetContextImpl();
        }

        void _browser_Initialized(object sender, EventArgs e)
        {
            // Reloads only when there is a URL or HTML to load.
            if (!string.IsNullOrEmpty(this._context) || !string.IsNullOrEmpty(this._responseURL))
            {
                this.SetContextImpl();
            }
        }

        private async void MakeJSForDocument()
        {
            try
            {
                // For every link whose href does not contain "account/signin", replaces the click
                // with a call to notifyURLClick and returns false so the page does not navigate
                // itself; sign-in links keep their default behaviour.
                var JS = @"for (var i = 0; i < document.links.length; i++) {  if (document.links[i].href.indexOf(""account/signin"") == -1) { document.links[i].onclick = function() { window.FTM.notifyURLClick(this.href); return false; }}}";
                // This is an async void method, so failures must be caught here; nothing awaits
                // it.
                await this._browser.CoreWebView2.ExecuteScriptAsync(JS);
            }
            catch { }
        }

        private void SetContextImpl()
        {
            if (!this._browser.IsInitialized)
            {
                return;
            }

            // A response URL takes precedence; otherwise the HTML context is loaded with
            // FenberaURL as its base, so relative links resolve against that site.
            if (!string.IsNullOrEmpty(_responseURL))
            {
                this._browser.Navigate(_responseURL);
            }
            else
            {
                Uri baseURL = LocationProvider.Current.FenberaURL;
                this._browser.LoadHTMLToBrowser(this._context, baseURL.AbsoluteUri);
            }

            this._browser.SetFocusToBrowser();
        }

        void _browser_Document_Window_Error(object sender, IHtmlElementErrorEventArgs e)
        {

        }

        internal string GetResult()
        {
            return this._result;
        }

        void _browser_ResultRedirectReady(object sender, string e)
        {
            if (string.IsNullOrEmpty(e))
            {
                return;
            }

            if (!string.IsNullOrEmpty(this._browser?.PreconditionURL))
            {
                this._result = this._browser.PreconditionURL.Length < e.Length ? e.Substring(this._browser.PreconditionURL.Length + 1) : string.Empty;
                this.InvokeCloseDialog();
            }
        }

        /// <summary>
        /// Call from JavaScript
        /// </summary>
        [SuppressMessage("Microsoft.Performance", "CA1822:MarkMembersAsStatic", Justification = "JavaScript calls this method")]
        public void notifyURLClick(string url)
        {
            // Blank URLs are ignored; others open outside the dialog.
            if (!string.IsNullOrWhiteSpace(url))
            {
                Utils.OpenUrlInBrowser(url);
            }
        }

        private void InvokeCloseDialog()
        {
            // True is passed as the dialog result; the caller then reads GetResult.
            RequestClose?.Invoke(this, true);
        }

        public event EventHandler<bool?> RequestClose;
    }
}
