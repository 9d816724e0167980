using System;
using System.Windows.Interop;
using FTM.UI.Extra.Registration.Views;
using WebServiceProxies.API3.Authorization;

namespace FTM.UI.Extra.FSLogin
{
    /// <summary>
    /// The FamilySearch sign-in window.
    /// </summary>
    public static class OAuthDialog
    {
        /// <summary>
        /// Runs the sign-in page in the web sign-in dialog, owned by the window whose Handle is
        /// given, and hands back what the page redirected to.
        /// </summary>
        public class OAuthDialogProcessor : IOpenIDLoginDialog
        {
            private readonly WV2DialogWithContextView _view = new WV2DialogWithContextView();

            /// <summary>
            /// The owner window of the sign-in dialog.
            /// </summary>
            public IntPtr Handle
            {
                set { new WindowInteropHelper(_view).Owner = value; }
            }

            public void SetContext(string context, string redirectBaseURL, string responseURI, bool isFamilySearch, bool refreshOnFirstStart)
            {
                _view.SetContext(context, redirectBaseURL, responseURI, isFamilySearch, refreshOnFirstStart);
            }

            public void SetContext(string context, string redirectBaseURL, Func<int, Uri> getResponseURI, bool isFamilySearch)
            {
                _view.SetContext(context, redirectBaseURL, getResponseURI, isFamilySearch);
            }

            public string GetResult(bool isVisible = true)
            {
                return _view.GetResult(isVisible);
            }

            public void ClearCacheOnStart()
            {
                _view.ClearCacheOnStart();
            }
        }
    }
}
