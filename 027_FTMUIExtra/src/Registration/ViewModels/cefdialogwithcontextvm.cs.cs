/*
 * Hosts a dialog in an embedded browser that renders supplied HTML and captures the redirect
 * target the page finally navigates to. SetContext stores the HTML and redirect base, but the page
 * only loads once the browser reports IsInitialized, so the Initialized handler replays the load
 * when a context is already waiting. When a redirect under the base URL arrives, its tail becomes
 * the result returned by GetResult, and RequestClose is raised with true.
 */
using FTM.UI.Common.CEF;
using System;

namespace FTM.UI.Extra.Registration.ViewModels
{
    public class CEFDialogWithContextVM : BaseVM
    {
        private CEFWPFWebBrowser _browser;
        private string _context;
        private string _result;

        public event EventHandler<bool?> RequestClose;

        public CEFDialogWithContextVM(CEFWPFWebBrowser browser)
        {
            _result = string.Empty;
            _browser = browser;

            SetBrowser();
        }

        void SetBrowser()
        {
            _browser.IsWebBrowserContextMenuEnabled = true;
            _browser.IsRefreshOnKeyF5 = false;
            _browser.AllowZoom = false;
            _browser.IsReloadContextMenuEnabled = false;
            _browser.IsViewSourceEnabled = false;
            _browser.IsContextMenuInEditFieldsOnly = true;
            // The view model itself is exposed to page script.
            _browser.ObjectForScripting = this;
            _browser.IsOpenPopupInExternalBrowser = true;
            _browser.PreconditionURL = "";

            _browser.ResultRedirectReady += _browser_ResultRedirectReady;
            _browser.DisableScrollBarsForMainFrame = true;
            _browser.Initialized += _browser_Initialized;
        }

        internal void SetContext(
            string context,
            string redirectBaseURL
            )
        {
            _context = context;
            if (_browser != null)
            {
                _browser.PreconditionURL = redirectBaseURL;
            }
            // When the browser is not yet initialized this call does nothing, and the Initialized
            // handler loads the page later.
            SetContextImpl();
        }

        void _browser_Initialized(object sender, EventArgs e)
        {
            if (!string.IsNullOrEmpty(_context))
            {
                SetContextImpl();
            }
        }

        void SetContextImpl()
        {
            if (_browser.IsInitialized)
            {
                _browser.LoadHTMLToBrowser(_context, "https://www.fenbera.com/sso/oidc/authorize");
                _browser.SetFocusToBrowser();
            }
        }

        internal string GetResult()
        {
            return _result;
        }

        void _browser_ResultRedirectReady(object sender, string e)
        {
            if (!string.IsNullOrEmpty(e))
            {
                // A result is captured only after SetContext has supplied a non-empty base URL.
                if (!string.IsNullOrEmpty(_browser?.PreconditionURL))
                {
                    // Drops the base URL plus one separator character, so a base of length 10
                    // followed by "?code=7" yields "code=7".
                    _result = e.Substring(_browser.PreconditionURL.Length + 1);
                    RequestClose?.Invoke(this, true);
                }
            }
        }
    }
}
