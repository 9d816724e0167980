using System;
using System.Threading.Tasks;
using FTM.Connectivity;
using System.Windows;
using System.Windows.Controls;
using FTM.Shared;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;

namespace FTM.UI.Common.TreeVaultAccountManagerDialog
{
    /// <summary>
    /// The cloud-backup account window: the summary of the signed-in account (its e-mail and
    /// subscription), or the recovery of an account whose password was lost.
    /// </summary>
    public class TreeVaultAccountManager : Window
    {
        public enum TreeVaultManagerView
        {
            AccountSummary,
            AccountRecovery,
            /// <summary>
            /// The account's trees (the page comparing plans).
            /// </summary>
            AntennaTrees,
            // The account's sign-in, its subscription, the DNA project registration, its trees on
            // the server, the connection page and the tree's guests.
            Login,
            Subscription,
            RegisterDNAProject,
            YourProjects,
            TreeVaultConnect,
            TreeVaultGuests
        }

        /// <summary>
        /// The service's maintenance notice with the page that explains it.
        /// </summary>
        public TreeVaultAccountManager(Uri explanationUrl, IConnectionManager connectionManager)
            : this(Task.FromResult(explanationUrl?.ToString()), connectionManager)
        {
        }

        /// <summary>
        /// The same, for an explanation page still on its way: the window shows it once it comes.
        /// </summary>
        public TreeVaultAccountManager(Task<string> explanationUrl, IConnectionManager connectionManager)
        {
            Title = GlobalStrings.TreeVaultCloudServices;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var text = new TextBlock { Margin = new Thickness(12), Text = GlobalStrings.TreeVaultMaintenance };
            Content = text;
            explanationUrl?.ContinueWith(t => Dispatcher.BeginInvoke(new Action(() =>
                    text.Text = GlobalStrings.TreeVaultMaintenance + Environment.NewLine + t.Result)),
                TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        public TreeVaultAccountManager(WorkItem workItem, TreeVaultManagerView view, string login)
        {
            Title = GlobalStrings.TreeVaultCloudServices;
            SizeToContent = SizeToContent.WidthAndHeight;
            WindowStartupLocation = WindowStartupLocation.CenterOwner;
            var profile = workItem?.Services?.Get<ICloudSyncService>()?.GetUserProfileService();
            Content = new TextBlock
            {
                Margin = new Thickness(12),
                Text = view == TreeVaultManagerView.AccountSummary
                    ? login + Environment.NewLine + profile?.UserSubscriptionTitle
                    : GlobalStrings.CannotConnectToTreeVault
            };
        }
    }
}
