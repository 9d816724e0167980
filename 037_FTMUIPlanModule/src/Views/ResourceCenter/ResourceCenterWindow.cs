using System;
using System.Diagnostics;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using System.Windows.Interop;
using FTM.Connectivity;
using TaldaTor.Shared.LocationConfiguration;

namespace FTM.UI.Common.ResourceCenter
{
    /// <summary>
    /// The resource center: the link to its web page (opened in the user's browser) while the
    /// program is online, a note that it needs a connection otherwise.
    /// </summary>
    public class ResourceCenterWindow : Window
    {
        private readonly IConnectionManager _connectionManager;

        public ResourceCenterWindow(IConnectionManager connectionManager)
        {
            _connectionManager = connectionManager;
            Title = "Resource Center";
            Width = 420;
            Height = 160;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            if (_connectionManager != null)
            {
                _connectionManager.ConnectionStateChangedEvent += (s, e) => Dispatcher.BeginInvoke(new Action(ShowContent));
            }
            ShowContent();
        }

        private bool IsOnline
        {
            get { return _connectionManager == null || _connectionManager.ConnectionState == ConnectionState.Online; }
        }

        private void ShowContent()
        {
            var text = new TextBlock { Margin = new Thickness(16), TextWrapping = TextWrapping.Wrap };
            var url = LocationProvider.Current?.ResourceCenterURL;
            if (IsOnline && url != null)
            {
                var link = new Hyperlink(new Run(url.AbsoluteUri)) { NavigateUri = url };
                link.RequestNavigate += (s, e) => Process.Start(new ProcessStartInfo(e.Uri.AbsoluteUri) { UseShellExecute = true });
                text.Inlines.Add(new Run("Help, videos and articles: "));
                text.Inlines.Add(link);
            }
            else
            {
                text.Text = "The Resource Center needs an internet connection.";
            }
            Content = text;
        }

        /// <summary>
        /// Shows the window modeless over the owner, then runs onShown.
        /// </summary>
        public void Show(System.Windows.Forms.IWin32Window owner, Action onShown)
        {
            if (owner != null)
            {
                new WindowInteropHelper(this).Owner = owner.Handle;
            }
            Show();
            onShown?.Invoke();
        }
    }
}
