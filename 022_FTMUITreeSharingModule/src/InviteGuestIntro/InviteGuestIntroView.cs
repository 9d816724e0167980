using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Interop;
using FTM.Connectivity;
using FTM.Shared;

namespace FTM.UI.Common.InviteGuestIntro
{
    /// <summary>
    /// The Connect workspace's intro and tips window: shows the tips page of the current tab, or
    /// says the program is offline when there is no network.
    /// </summary>
    public class InviteGuestIntroView : Window
    {
        private readonly IConnectionManager _connectionManager;
        private readonly Func<string> _getUrl;
        private WebView2WPF _browser;

        public InviteGuestIntroView(IConnectionManager connectionManager, string title)
            : this(connectionManager, title, null)
        {
        }

        public InviteGuestIntroView(IConnectionManager connectionManager, string title, Func<string> getUrl)
        {
            _connectionManager = connectionManager;
            _getUrl = getUrl;
            Title = title;
            Width = 700;
            Height = 490;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            Loaded += (s, e) => ShowPage();
        }

        private void ShowPage()
        {
            string url = _getUrl?.Invoke();
            if (_connectionManager?.ConnectionState == ConnectionState.Offline || string.IsNullOrEmpty(url))
            {
                Content = new TextBlock { Text = _connectionManager?.ConnectionState == ConnectionState.Offline ? GlobalStrings.FTMIsOffline : Title, Margin = new Thickness(20), TextWrapping = TextWrapping.Wrap };
                return;
            }

            _browser = new WebView2WPF();
            Content = _browser;
            _browser.Navigate(url);
        }

        /// <summary>
        /// Runs a function of the tips page shown (e.g. the tab whose tips to show); nothing while
        /// no page is shown.
        /// </summary>
        public void UpdateNavigationUsingJS(string functionName, params object[] args)
        {
            _browser?.InvokeScriptAsync(functionName, args);
        }

        /// <summary>
        /// Shows the window owned by a Windows Forms window, then runs the given action.
        /// </summary>
        public void Show(System.Windows.Forms.IWin32Window owner, Action shown)
        {
            if (owner != null)
            {
                new WindowInteropHelper(this).Owner = owner.Handle;
            }
            Show();
            shown?.Invoke();
        }

        /// <summary>
        /// Opens the window at this saved place when it is still on a screen; else centred on its owner.
        /// </summary>
        public void SetPreferredLeftTopStartPosition(double left, double top)
        {
            var point = new System.Drawing.Point((int)left, (int)top);
            if (System.Windows.Forms.Screen.AllScreens.Any(screen => screen.WorkingArea.Contains(point)))
            {
                WindowStartupLocation = WindowStartupLocation.Manual;
                Left = left;
                Top = top;
            }
            else
            {
                WindowStartupLocation = WindowStartupLocation.CenterOwner;
            }
        }
    }
}
