using FTM.Connectivity;
using FTM.Services;

namespace FTM.UI.Common
{
    /// <summary>
    /// A view showing web pages in a browser control; the page's script reaches it as the
    /// browser's scripting object.
    /// </summary>
    public interface IBrowserView
    {
        void Register();
        void Logout();
        void Login();
        void Browse(string url);
        void Browse(Endpoint ep);
        MyWebBrowser Browser { get; }
        ConnectionState ConnectionState { set; }
        void Navigate(string url);
        void Wait(bool enabled);
    }
}
