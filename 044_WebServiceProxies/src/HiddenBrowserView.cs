/*
 * Provides a hidden WinForms control that hosts a WebBrowser and loads URLs out of view. A reset
 * event tracks page loading: navigation starts clear it and document completion sets it. Each
 * Navigate call waits briefly for the previous page before starting the next, and one shared
 * instance can be kept in the static Instance property.
 */
using System.ComponentModel;
using System.Windows.Forms;
using System.Threading;

namespace WebServiceProxies
{
    [ToolboxItem(false)]
    public partial class HiddenBrowserView : UserControl
    {
        /// <summary>
        /// Starts signaled so that the first Navigate call does not wait.
        /// </summary>
        private ManualResetEvent waitHandle = new ManualResetEvent(true);

        public static HiddenBrowserView Instance { get; set; }

        public HiddenBrowserView()
        {
            InitializeComponent();
            
            this.Visible = false;
            this.webBrowser.DocumentCompleted += new WebBrowserDocumentCompletedEventHandler(webBrowser_DocumentCompleted);
            this.webBrowser.Navigating += new WebBrowserNavigatingEventHandler(webBrowser_Navigating);
        }

        public void Navigate(string url)
        {
            // Waits at most 500 ms and navigates even if the previous page has not finished,
            // because the result of the wait is ignored.
            waitHandle.WaitOne(500, false);
            this.webBrowser.Navigate(url);
        }

        void webBrowser_Navigating(object sender, WebBrowserNavigatingEventArgs args)
        {
            // A navigation starting clears the signal until its document completes.
            waitHandle.Reset();
        }

        void webBrowser_DocumentCompleted(object sender, WebBrowserDocumentCompletedEventArgs args)
        {
            waitHandle.Set();
        }
    }
}
