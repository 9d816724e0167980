/*
 * Places a Windows Forms web browser behind an interface. It mirrors the WebBrowser control's
 * navigation, state, document and scripting members and its events. It also adds text sizing,
 * full-screen and script-error events, a custom download manager switch, image scraping and a list
 * of redirects.
 */
using FTM.Services;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Shared {
    public interface IMyWebBrowser {

        System.Uri Url2 { get; }

        bool CanGoBack { get; }
        bool CanGoForward { get; }
        Uri Url { get; set; }
        WebBrowserReadyState ReadyState { get; }
        bool IsWebBrowserContextMenuEnabled { get; set; }
        bool AllowWebBrowserDrop { get; set; }
        bool ScriptErrorsSuppressed { get; set; }
        bool UseCustomDownloadManager { get; set; }
        bool ScrollBarsEnabled { get; set; }
        bool WebBrowserShortcutsEnabled { get; }
        /// <summary>
        /// As with a Windows Forms Control, when InvokeRequired is true, calls from another thread
        /// should go through Invoke.
        /// </summary>
        bool InvokeRequired { get; }
        bool Visible { get; set; }
        HtmlDocument Document { get; }
        object ObjectForScripting { get; set; }
        IEnumerable<string> RedirectedList { get; }
        bool IgnoreConnectAborted { get; }
        event WebBrowserNavigatedEventHandler Navigated;


        event WebBrowserNavigatingEventHandler Navigating;
        event WebBrowserProgressChangedEventHandler ProgressChanged;
        event WebBrowserDocumentCompletedEventHandler DocumentCompleted;
        event EventHandler DownloadComplete;
        event EventHandler Initialized;
        event EventHandler<EventArgs<int>> TextSizeWebBrowserChanged;
        /// <summary>
        /// Subscribers receive IHtmlElementErrorEventArgs and can set its Handled flag.
        /// </summary>
        event EventHandler<IHtmlElementErrorEventArgs> Document_Window_Error;
        event EventHandler<EventArgs<bool>> FullScreenModeChanged;

        void TextSize(int size);
        void Navigate(string url);

        void Navigate(string urlString, string targetFrameName, byte[] postDataBytes, string additionalHeaders);
        void ShowPrintDialog();
        /// <summary>
        /// Both return whether the navigation took place; CanGoBack and CanGoForward tell
        /// beforehand whether it can.
        /// </summary>
        bool GoBack();
        bool GoForward();
        void Refresh(WebBrowserRefreshOption opt);
        bool ShowContextMenu(int x, int y);
        void InvokeScript(string scriptName, object[] args);
        object Invoke(Delegate method, params object[] args);
        void Refresh();
        void Stop();
        bool Focus();
        string GetDocumentTitle();
        void EnableImageScrape(bool enable);
        bool IsMainFrame(string frameName);
        bool IsInitialized { get; }
        Color BackColor { get; set; }
        bool ClearHistory();
    }
}
