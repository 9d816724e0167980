using System;
using System.Threading.Tasks;
using FTM.Data;
using FTM.UI.Common.TreeVault;
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using Sync.SMK.Utils.Threading;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The tree's cloud copy as far as it runs without the main window: the subscription
    /// check the tree-vault controller asks before it uploads, and the cloud-copy settings the tree
    /// file keeps.
    /// </summary>
    public class TreeVaultTests : TreeFileTestBase
    {
        public TreeVaultTests() : base("treevault") { }

        // Create backup: the account service stand-in finds no saved sign-in, so there is no
        // subscription; the controller's keep-cloud-copy step uploads only when the check is not
        // true, so nothing is uploaded.
        [Fact]
        public async Task CloudBackupWithoutAnAccountCountsAsExpired()
        {
            var root = new WorkItem();
            var account = new SydeNorSyncService(new NoDispatcher());
            await account.TryLoginWithSavedCredentials(default);
            root.Services.Add<ICloudSyncService>(account);

            var expired = await new ExpirationHandler(root).CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate);

            Assert.False(account.IsLoggedIn);
            Assert.True(expired);
        }

        // A signed-in account: the check answers what the account service says after asking it
        // again, and a cached answer is not asked again.
        [Fact]
        public async Task SubscriptionCheckAnswersTheAccountService()
        {
            var root = new WorkItem();
            var profile = new CloudProfile { IsExpired = false };
            root.Services.Add<ICloudSyncService>(new CloudAccount { Profile = profile });
            var handler = new ExpirationHandler(root);

            Assert.False(await handler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate));
            profile.IsExpired = true;
            Assert.False(await handler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.UseCached));
            Assert.True(await handler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate));
            Assert.Equal(2, profile.Updates);
        }

        // Settings: the cloud-copy choices live in the tree file and are read back when it is
        // opened again; clearing the backup choice asks the user again (null).
        [Fact]
        public void TreeFileKeepsItsCloudCopySettings()
        {
            var dm = Open(true);
            ProjectSettingsProvider.DataProvider = dm.NextDB;
            try
            {
                int changes = 0;
                dm.Settings.TreeVaultChanged += () => changes++;
                dm.Settings.TreeVaultAccount = "a@b.c";
                dm.Settings.TreeVaultAutoBackup = true;
                dm.Settings.LastFileLocationURI = new Uri(_file);
                Assert.Equal(3, changes);

                dm = Open(false);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                Assert.Equal("a@b.c", dm.Settings.TreeVaultAccount);
                Assert.True(dm.Settings.TreeVaultAutoBackup);
                Assert.Equal(new Uri(_file), dm.Settings.LastFileLocationURI);
                Assert.Null(dm.Settings.TreeVaultIncludeMedia);

                dm.Settings.ResetTreeVaultAutoBackup();
                dm = Open(false);
                ProjectSettingsProvider.DataProvider = dm.NextDB;
                Assert.Null(dm.Settings.TreeVaultAutoBackup);
            }
            finally
            {
                ProjectSettingsProvider.DataProvider = null;
            }
        }

        class NoDispatcher : ICallDispatcher
        {
            public bool HasToBeDispatched => false;
            public void Invoke(Action callback) => callback();
            public Task InvokeAsync(Action callback) { callback(); return Task.CompletedTask; }
        }
    }
}
