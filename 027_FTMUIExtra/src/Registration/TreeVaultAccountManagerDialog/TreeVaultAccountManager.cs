using System;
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
            AntennaTrees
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
