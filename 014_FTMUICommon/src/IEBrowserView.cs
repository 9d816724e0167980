/*
 * Hosts an embedded web browser with a wait overlay on top, and also serves as the object that
 * page script calls through the IBrowserView interface. Calls from script or other threads that
 * navigate or toggle the overlay are queued onto the UI thread with BeginInvoke, so they return
 * before the work runs. Browser progress events drive the overlay, and the other browser events go
 * to virtual hooks that subclasses override. Setting the connection state to Disconnected writes
 * an embedded page to a temp file and shows that page instead.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Windows.Forms;
using FTM.Services;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using FTM.Connectivity;
using Microsoft.Practices.ObjectBuilder;
using WebServiceProxies;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    [System.Runtime.InteropServices.ComVisible(true)]
    [System.Runtime.InteropServices.ComDefaultInterface(typeof(IBrowserView))]
    public partial class IEBrowserView : UserControl, IBrowserView
    {
        /// <summary>
        /// Injected through the Dependency attribute; Register and Logout look up their commands in
        /// it by name, so it must be set before script calls them.
        /// </summary>
        private WorkItem _workItem;
        /// <summary>
        /// Serializes writes to the single temp-file path, so overlapping disconnect notifications
        /// cannot write the offline page at the same time.
        /// </summary>
        private readonly object _syncObj = new object();

        public IEBrowserView()
        {
            InitializeComponent();
        }

        private void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            // Marking the error handled stops the browser from reporting the script error itself.
            e.Handled = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // Assign this view to the page scripting object.
            if (webBrowser1.ObjectForScripting == null)
            {
                webBrowser1.ObjectForScripting = this;
            }
        }

        [Dependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        #region IBrowserView Members

        void IBrowserView.Register()
        {
            WorkItem.Commands["Registration"].Execute();
        }

        void IBrowserView.Logout()
        {
            WorkItem.Commands["Logout"].Execute();
        }

        void IBrowserView.Login()
        {
            FTMSecurity.Login(false);
        }

        void IBrowserView.Browse(string url)
        {
            Uri uri;
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return;
            System.Diagnostics.Process.Start(url);
        }

        void IBrowserView.Browse(Endpoint ep)
        {
            // Forwards to the public Browse, which does the UI-thread marshalling.
            Browse(ep);
        }

        MyWebBrowser IBrowserView.IEBrowser
        {
            get { return Browser; }
        }

        ConnectionState IBrowserView.ConnectionState
        {
            // Write-only; goes through the virtual property so overrides take effect.
            set { this.ConnectionState = value; }
        }

        void IBrowserView.Navigate(string url)
        {
            if (InvokeRequired)
            {
                // The call is queued, so Navigate returns before navigation has started.
                this.BeginInvoke(new Action<string>(InnerNavigate), url);
                return;
            }
            InnerNavigate(url);
        }

        void IBrowserView.Wait(bool enabled)
        {
            Wait(enabled);
        }

        #endregion

        private void InnerNavigate(string url)
        {
            webBrowser1.Navigate(url);
        }

        /// <summary>
        /// Called when the view needs to take action to indicate the browser is busy.
        /// </summary>
        /// <param name="enabled">True to indicate the control is currently waiting for an operation.</param>
        public virtual void Wait(bool enabled)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new Action<bool>(InnerWait), enabled);
                return;
            }
            InnerWait(enabled);
        }

        private void webBrowser1_Navigating(object sender, WebBrowserNavigatingEventArgs e)
        {
            OnNavigating(e);
        }

        private void webBrowser1_ProgressChanged(object sender, WebBrowserProgressChangedEventArgs e)
        {
            // Shows the overlay while a download reports progress below its maximum: 40 of 100
            // gives true, 100 of 100 gives false, and a maximum of 0 always gives false.
            Wait(e.MaximumProgress != 0 && e.MaximumProgress > e.CurrentProgress);
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            OnDocumentCompleted(e);
        }

        /// <summary>
        /// Empty hooks for subclasses; the base view does nothing on these events.
        /// </summary>
        protected virtual void OnDocumentCompleted(WebBrowserDocumentCompletedEventArgs e)
        {
        }

        protected virtual void OnNavigating(WebBrowserNavigatingEventArgs e)
        {
        }

        private void webBrowser1_Navigated(object sender, WebBrowserNavigatedEventArgs e)
        {
            OnNavigated(e);
        }

        protected virtual void OnNavigated(WebBrowserNavigatedEventArgs e)
        {
        }

        /// <summary>
        /// Called when the view needs to take action to indicate the browser is busy.
        /// </summary>
        /// <param name="enabled">True to indicate the control is currently waiting for an operation.</param>
        public void InnerWait(bool enabled)
        {
            // Swaps the overlay and the browser so that exactly one of them is visible, with the
            // overlay raised above the browser while it shows.
            if (enabled)
            {
                ctlWait.BringToFront();
            }
            else
            {
                ctlWait.SendToBack();
            }
            ctlWait.Visible = enabled;
            webBrowser1.Visible = !enabled;
        }

        public MyWebBrowser Browser
        {
            get { return webBrowser1; }
        }

        /// <summary>
        /// Navigate the control to a previously constructed request.
        /// </summary>
        /// <param name="ep">An Endpoint representing the request to navigate to.</param>
        public void Browse(Endpoint ep)
        {
            if (InvokeRequired)
            {
                this.BeginInvoke(new Action<Endpoint>(InnerBrowse), ep);
                return;
            }
            InnerBrowse(ep);
        }

        private void InnerBrowse(Endpoint ep)
        {
            webBrowser1.Focus();
            // Post data is sent only for POST with non-null Data; a POST with null Data falls back
            // to a plain navigation to Location.
            if (ep.Method == "POST" && ep.Data != null)
                webBrowser1.Navigate(ep.Location, null, ep.Data, null);
            else
                webBrowser1.Navigate(ep.Location);
        }

        public virtual ConnectionState ConnectionState
        {
            set
            {
                // Only the disconnected state changes the page; other states leave the current
                // document in place.
                if (value == ConnectionState.Disconnected)
                {
                    Stream noConn = new MemoryStream(Properties.Resources.NoConnection);
                    string destFile = FileUtils.TempDirectory;
                    destFile = System.IO.Path.Combine(destFile, "NoConnection.mht");
                    lock (_syncObj)
                    {
                        // Write noConn resource into the temp file
                        using (StreamReader r = new StreamReader(noConn))
                        {
                            // i counts failed writes: failures at 0, 1 and 2 each wait one second
                            // and retry, and a failure at 3 rethrows, so there are at most four
                            // attempts and about three seconds of waiting.
                            for (int i = 0; ; )
                            {
                                try
                                {
                                    using (StreamWriter w = new StreamWriter(destFile))
                                    {
                                        w.Write(r.ReadToEnd());
                                        // Breaking inside the using block still disposes the
                                        // writer, so the file is closed before navigation.
                                        break;
                                    }
                                }
                                catch (IOException)
                                {
                                    if (i == 3)
                                        throw;
                                    else
                                        i++;
                                    System.Threading.Thread.Sleep(1000); // sleep one second and loop
                                }
                            }
                        } // resource temp file is released for sure at this point;
                    }
                    // Navigation happens outside the lock, after the file is complete, and loads
                    // the saved page from its local path.
                    webBrowser1.Navigate(destFile);
                }
            }
        }
    }
}
