// Stands in for the program's Chromium browser control: no browser engine can be had here, so it is
// the WebView2 stand-in (it shows the address or page it is asked to open as text, runs no script and
// never redirects, so a sign-in page shown in it never returns a result), with the one member the
// Chromium dialog adds.
namespace FTM.UI.Common.CEF
{
    public class CEFWPFWebBrowser : WebView2WPF
    {
        /// <summary>
        /// With no engine there are no cookies to write out.
        /// </summary>
        public void FlushCookie()
        {
        }
    }
}
