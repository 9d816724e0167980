// Stands in for the program's WebView2 browser control: no browser engine can be had here, so the
// control shows the address or page it is asked to open as text, runs no script and never
// redirects (a sign-in page shown in it never returns a result).
using System;
using System.Collections.Generic;
using System.Threading.Tasks;
using System.Windows.Controls;
using System.Windows.Forms;
using FTM.Shared;

namespace FTM.UI.Common
{
    public class WebView2WPF : ContentControl, IDisposable
    {
        private static readonly List<WebView2WPF> LivingWebViews = new List<WebView2WPF>();

        public WebView2WPF()
        {
            lock (LivingWebViews)
            {
                LivingWebViews.Add(this);
            }
        }

        public event EventHandler<string> ResultRedirectReady;
        public event EventHandler<IHtmlElementErrorEventArgs> Document_Window_Error;
        public event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        public event WebBrowserNavigatedEventHandler Navigated;

        public bool IsWebBrowserContextMenuEnabled { get; set; }
        public bool AllowZoom { get; set; }
        public bool IsOpenPopupInExternalBrowser { get; set; }
        public bool DisableScrollBarsForMainFrame { get; set; }
        public bool DisablePasswordManagerAddDialog { get; set; }
        public string PreconditionURL { get; set; }
        public object ObjectForScripting { get; set; }
        public bool IsFirstStartWithoutCache => false;
        public ScriptHost CoreWebView2 { get; } = new ScriptHost();
        public bool AllowWebBrowserDrop { get; set; }
        public bool IsRefreshOnKeyF5 { get; set; }
        public bool IsReloadContextMenuEnabled { get; set; }
        public bool IsViewSourceEnabled { get; set; }
        public bool IsContextMenuInEditFieldsOnly { get; set; }

        /// <summary>
        /// Disposes every browser not yet disposed; called once when the program ends.
        /// </summary>
        public static void DisposeLivingWebViews()
        {
            WebView2WPF[] living;
            lock (LivingWebViews)
            {
                living = LivingWebViews.ToArray();
            }
            foreach (WebView2WPF view in living)
            {
                view.Dispose();
            }
        }

        public void Navigate(string url)
        {
            ShowText(url);
            Uri.TryCreate(url, UriKind.RelativeOrAbsolute, out Uri uri);
            Navigated?.Invoke(this, new WebBrowserNavigatedEventArgs(uri));
        }

        /// <summary>
        /// With no engine, a page function gives no result.
        /// </summary>
        public Task<string> InvokeScriptAsync(string name, params object[] args)
        {
            return Task.FromResult<string>(null);
        }

        public void SetBrowserFocusable(bool focusable)
        {
            Focusable = focusable;
        }

        public void LoadHTMLToBrowser(string html, string baseUrl)
        {
            ShowText(html);
        }

        public void Refresh(WebBrowserRefreshOption option)
        {
        }

        public void SetFocusToBrowser()
        {
            Focus();
        }

        public void DisableImageScrapping()
        {
        }

        public void ClearCachesOnStart()
        {
        }

        public void Dispose()
        {
            lock (LivingWebViews)
            {
                LivingWebViews.Remove(this);
            }
            Content = null;
        }

        private void ShowText(string text)
        {
            Content = new TextBlock { Text = text, TextWrapping = System.Windows.TextWrapping.Wrap };
        }

        /// <summary>
        /// The page's script host; with no engine, a script gives no result.
        /// </summary>
        public class ScriptHost
        {
            public Task<string> ExecuteScriptAsync(string script)
            {
                return Task.FromResult<string>(null);
            }
        }
    }
}
