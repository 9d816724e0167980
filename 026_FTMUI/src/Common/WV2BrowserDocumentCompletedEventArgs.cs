using System;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A finished page of the embedded browser, with whether the server refused the request
    /// (400 Bad Request).
    /// </summary>
    public class WV2BrowserDocumentCompletedEventArgs : WebBrowserDocumentCompletedEventArgs
    {
        public WV2BrowserDocumentCompletedEventArgs(Uri url, bool isBadRequest) : base(url)
        {
            IsBadRequest = isBadRequest;
        }

        public bool IsBadRequest { get; }
    }
}
