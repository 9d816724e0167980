/*
 * A Windows Forms view that hosts a MyWebBrowser under a WaitControl overlay and registers itself
 * with COM as the page's scripting object. Page script can then call the IBrowserView members,
 * which run WorkItem commands, start a login, open web links in the system handler or navigate the
 * embedded browser. Navigation and wait requests from other threads are posted to the UI thread
 * with BeginInvoke before they touch the controls. Browser progress switches the overlay, and the
 * navigation events are passed to empty virtual hooks for subclasses. A list view subitem that
 * carries a list of colors is defined alongside it.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using System.Diagnostics;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Connectivity;
using FTM.Shared.Controls;
using FTM.Services;
using System.Runtime.InteropServices;
using System.IO;
using FTM.UI.Common.Properties;
using System.Threading;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    [SmartPart]
    [ComVisible(true)]
    [ComDefaultInterface(typeof(IBrowserView))]
    public class BrowserView : UserControl, IBrowserView
    {
        WorkItem _workItem;
        private IContainer components;
        private MyWebBrowser webBrowser1;
        private WaitControl ctlWait;
        readonly object _syncObj = new object();
        public BrowserView()
        {
            InitializeComponent();
        }

        void Window_Error(object sender, HtmlElementErrorEventArgs e)
        {
            e.Handled = true;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The assignment happens only when the property is empty, so a scripting object set
            // before load is kept.
            if (webBrowser1.ObjectForScripting == null)
            {
                webBrowser1.ObjectForScripting = this;
            }
        }

        /// <summary>
        /// ObjectBuilder injects the WorkItem when the view is built through CompositeUI. Until
        /// then it is null, and Register and Logout cannot look up their commands.
        /// </summary>
        [DependencyAttribute]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            set { _workItem = value; }
        }

        #region IBrowserView Members

        void IBrowserView.Register()
        {
            // Commands are looked up by name, so the WorkItem must have a command registered as
            // "Registration".
            WorkItem.Commands["Registration"].Execute();
        }

        void IBrowserView.Logout()
        {
            WorkItem.Commands["Logout"].Execute();
        }

        void IBrowserView.Login()
        {
            WebServiceProxies.FTMSecurity.Login(false);
        }

        void IBrowserView.Browse(string url)
        {
            Uri uri;
            // Only absolute http or https URLs reach Process.Start; file paths and other schemes
            // passed in from page script are ignored.
            if (!Uri.TryCreate(url, UriKind.Absolute, out uri)
                || (uri.Scheme != Uri.UriSchemeHttp && uri.Scheme != Uri.UriSchemeHttps))
                return;
            Process.Start(url);
        }

        void IBrowserView.Browse(Endpoint ep)
        {
            // This goes through the public Browse, so a call from page script gets the same thread
            // marshalling as any other caller.
            Browse(ep);
        }

        MyWebBrowser IBrowserView.Browser
        {
            get { return Browser; }
        }

        ConnectionState IBrowserView.ConnectionState
        {
            set { this.ConnectionState = value; }
        }

        void IBrowserView.Navigate(string url)
        {
            if (this.InvokeRequired)
            {
                // BeginInvoke only queues the call, so this returns before the navigation has
                // started.
                this.BeginInvoke((Action<string>)InnerNavigate, url);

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

        public virtual void Wait(bool enabled)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action<bool>)InnerWait, enabled);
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
            // The overlay shows only while a known total is still unfinished. For example, Maximum
            // 100 and Current 40 shows it, while Current 100 or Maximum 0 hides it.
            Wait(e.MaximumProgress != 0 && e.MaximumProgress > e.CurrentProgress);
        }

        private void webBrowser1_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs e)
        {
            OnDocumentCompleted(e);
        }

        /// <summary>
        /// These three hooks do nothing here. Subclasses override them to react to navigation
        /// without wiring the browser's events themselves.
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
        /// Only one of the overlay and the browser is visible at a time. This method does not
        /// marshal threads, so a caller off the UI thread should use Wait instead.
        /// </summary>
        public void InnerWait(bool enabled)
        {
            if (enabled)
                ctlWait.BringToFront();
            else
                ctlWait.SendToBack();
            ctlWait.Visible = enabled;
            webBrowser1.Visible = !enabled;
        }

        public MyWebBrowser Browser { get { return webBrowser1; } }

        public void Browse(Endpoint ep)
        {
            if (this.InvokeRequired)
            {
                this.BeginInvoke((Action<Endpoint>)InnerBrowse, ep);

                return;
            }

            InnerBrowse(ep);
        }

        void InnerBrowse(Endpoint ep)
        {
            webBrowser1.Focus();
            // A POST is sent only when there is data and the method is exactly "POST"; any other
            // case, including "post", falls through to a plain GET.
            if(ep.Method == "POST" && ep.Data != null)
            {
                this.webBrowser1.Navigate(ep.Location,null,ep.Data,null);
            }
            else
            {
                webBrowser1.Navigate(ep.Location);
            }
        }
        

        /// <summary>
        /// The property has only a setter, and only Disconnected does anything. Any other state
        /// leaves the current page in place.
        /// </summary>
        public virtual ConnectionState ConnectionState
        {
            set {
                if(value == ConnectionState.Disconnected)
                {
                    // The embedded NoConnection resource is read as text and copied to a file with
                    // a fixed name in the user's temp folder, so the browser can load it by path.
                    Stream stream = new MemoryStream(Resources.NoConnection);
                    var windowsTempPath = Path.GetTempPath();
                    windowsTempPath = Path.Combine(windowsTempPath, "NoConnection.mht");
                    // The lock covers only this instance, so another view or process may still
                    // hold the file open, which is what the retry loop handles.
                    lock (_syncObj)
                    {
                        using (var s = new StreamReader(stream))
                        {
                            var retryCount = 0;
                            while (true)
                            {
                                try
                                {
                                    using (var writer = new StreamWriter(windowsTempPath))
                                    {
                                        writer.Write(s.ReadToEnd());
                                        // Breaking inside the using block still disposes the
                                        // writer, so the file is flushed and closed before
                                        // navigation.
                                        break;
                                    }
                                }
                                catch (IOException)
                                {
                                    // Up to four attempts are made, one second apart, and the
                                    // fourth IOException propagates to the code setting the
                                    // property.
                                    if (retryCount == 3) throw;
                                    retryCount++;
                                    Thread.Sleep(1000);
                                }
                            }
                        }
                    }
                    
                    // Unlike Browse and Navigate, this runs on the calling thread, so the setter
                    // is meant to be called from the UI thread.
                    webBrowser1.Navigate(windowsTempPath);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing && components != null)
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        /// <summary>
        /// Both controls are placed from resources. InnerWait changes their z-order at runtime, so
        /// the order they are added here does not decide which one covers the other during a wait.
        /// </summary>
        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BrowserView));
            this.webBrowser1 = new MyWebBrowser();
            this.ctlWait = new WaitControl();
            this.SuspendLayout();
            // 
            // webBrowser1
            // 
            resources.ApplyResources(this.webBrowser1, "webBrowser1");
            this.webBrowser1.MinimumSize = new Size(20, 20);
            this.webBrowser1.Name = "webBrowser1";
            this.webBrowser1.Navigated += new WebBrowserNavigatedEventHandler(this.webBrowser1_Navigated);
            this.webBrowser1.ProgressChanged += new WebBrowserProgressChangedEventHandler(this.webBrowser1_ProgressChanged);
            this.webBrowser1.Navigating += new WebBrowserNavigatingEventHandler(this.webBrowser1_Navigating);
            this.webBrowser1.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(this.webBrowser1_DocumentCompleted);
            // 
            // ctlWait
            // 
            this.ctlWait.AutoValidate = AutoValidate.Disable;
            this.ctlWait.BackColor = Color.Transparent;
            this.ctlWait.CausesValidation = false;
            resources.ApplyResources(this.ctlWait, "ctlWait");
            this.ctlWait.MinimumSize = new Size(20, 20);
            this.ctlWait.Name = "ctlWait";
            // 
            // BrowserView
            // 
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = AutoScaleMode.Font;
            this.Controls.Add(this.webBrowser1);
            this.Controls.Add(this.ctlWait);
            this.Name = "BrowserView";
            this.ResumeLayout(false);
        }
    }

    /// <summary>
    /// A list view subitem that also carries a list of colors.
    /// </summary>
    public class PersonColorSubItem:ListViewItem.ListViewSubItem
    {
        private List<Color> personColors;
        public List<Color> PersonColors
        {
            get
            {
                return personColors;
            }
            set
            {
                // A null assignment is stored as an empty list, but the getter still returns null
                // until the property is first set.
                if(value!=null)
                {
                    personColors = value;
                }
                else
                {
                    personColors = new List<Color>();
                }
            }
        }

        public int ColorsCount
        {
            get
            {
                // A subitem whose colors were never assigned reports zero rather than throwing.
                if(personColors == null)
                {
                    return 0;
                }
                return personColors.Count;
            }   
        }
    }
}
