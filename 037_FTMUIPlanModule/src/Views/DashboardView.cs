using System;
using System.ComponentModel;
using System.Runtime.InteropServices;
using System.Windows.Forms;
using FTM.Connectivity;
using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PlanModule.Views
{
    /// <summary>
    /// The Plan workspace's online dashboard: a browser showing the dashboard page, whose script
    /// calls back into the view (IDashboardView) for the account's subscription and trees, which
    /// arrive later through the Update...WithInfo calls.
    /// </summary>
    [ToolboxItem(false)]
    [SmartPart]
    [ComVisible(true)]
    public class DashboardView : UserControl, IDashboardView
    {
        private readonly WebBrowser _browser = new WebBrowser { Name = "browser", Dock = DockStyle.Fill, ScriptErrorsSuppressed = true };
        private readonly Label _waitLabel = new Label { Name = "labelWait", Dock = DockStyle.Top, AutoSize = true, Visible = false, Text = FTM.Shared.GlobalStrings.Loading };
        private ConnectionState _connectionState;

        public DashboardView()
        {
            Controls.Add(_browser);
            Controls.Add(_waitLabel);
            _browser.ObjectForScripting = this;
        }

        public object Browser => _browser;

        internal PlanMainPanelViewPresenter Presenter { get; set; }

        /// <summary>
        /// Offline the page is left as it is and nothing is asked of the service.
        /// </summary>
        public ConnectionState ConnectionState
        {
            get { return _connectionState; }
            set
            {
                _connectionState = value;
                _browser.Enabled = value == ConnectionState.Connected;
            }
        }

        /// <summary>
        /// Called from the presenter's refresh task as well as the UI thread.
        /// </summary>
        public void Wait(bool wait)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<bool>(Wait), wait);
                return;
            }
            _waitLabel.Visible = wait;
            UseWaitCursor = wait;
        }

        public void Browse(string url)
        {
            if (InvokeRequired)
            {
                BeginInvoke(new Action<string>(Browse), url);
                return;
            }
            if (!string.IsNullOrEmpty(url))
            {
                _browser.Navigate(url);
            }
        }

        /// <summary>
        /// Shows the page at the endpoint the locator gave for the dashboard.
        /// </summary>
        public void Browse(FTM.Services.Endpoint endpoint)
        {
            Browse(endpoint?.Location);
        }

        public void UpdateSubscriptionWithInfo(string info)
        {
            _browser.Document?.InvokeScript("updateSubscriptionWithInfo", new object[] { info });
        }

        public void UpdateTreeListWithInfo(string info)
        {
            _browser.Document?.InvokeScript("updateTreeListWithInfo", new object[] { info });
        }

        public void Login()
        {
            Presenter?.Login();
        }

        public void Logout()
        {
            Presenter?.Logout();
        }

        public void Options()
        {
            Presenter?.InvokeDashboardOptions();
        }

        public string GetLocationByID(int locationID)
        {
            return Presenter?.GetLocationByID(locationID) ?? string.Empty;
        }

        public string GetSubscriptionInfo()
        {
            return Presenter?.GetSubscriptionInfo();
        }

        public string GetTreeList(int maxCount)
        {
            return Presenter?.GetTreeList(maxCount);
        }
    }
}
