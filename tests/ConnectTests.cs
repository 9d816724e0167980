using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;
using FTM.Shared;
using FTM.TreeVault;
using Sync.SMK;
using TaldaTor.Shared;
using Xunit;

namespace FTM.Tests
{
    /// <summary>
    /// The cloud backup's account checks in 004's TreeVault folder.
    /// </summary>
    public class ConnectTests
    {
        // The daily subscription check reports an expired trial, and only that (a trial that
        // has ended is not "about to expire").
        [Fact]
        public void SubscriptionCheckReportsAnExpiredTrial()
        {
            var account = new CloudAccount { Profile = new CloudProfile { IsTrialAccount = true, IsExpired = true, IsAboutToExpire = false } };
            var messages = new Messages();

            new SubscriptionExpirationHandler(account, messages);

            Assert.Equal(1, account.Profile.Updates);
            Assert.Equal(new[] { "TrialExpired" }, messages.Sent);
        }

        // The cloud client asks the dispatcher whether a callback must be passed to the UI thread:
        // not when it already runs there, yes from a worker thread.
        [Fact]
        public void DispatcherPassesOnlyCallsFromOtherThreads()
        {
            var dispatcher = new EventHandlerDispatcher(System.Windows.Threading.Dispatcher.CurrentDispatcher);

            Assert.False(dispatcher.HasToBeDispatched);
            bool fromWorker = false;
            var worker = new System.Threading.Thread(() => fromWorker = dispatcher.HasToBeDispatched);
            worker.Start();
            worker.Join();
            Assert.True(fromWorker);
        }

        class Messages : ITreeVaultStatusMessageProvider
        {
            public readonly List<string> Sent = new List<string>();
            public void NotifyAboutToExpire() => Sent.Add("AboutToExpire");
            public void NotifyTrialExpired() => Sent.Add("TrialExpired");
            public void NotifyServiceUnavailable() => Sent.Add("ServiceUnavailable");
            public void NotifyLoginReminder(ITreeVaultSettings settings) => Sent.Add("LoginReminder");
            public void NotifyNotSourceTree(ITreeVaultSettings settings) => Sent.Add("NotSourceTree");
            public void NotifyNoSourceTree(ITreeVaultSettings settings) => Sent.Add("NoSourceTree");
            public void NotifyIsMediaAllowedChanged() => Sent.Add("IsMediaAllowedChanged");
            public void NotifyStorageUpgradeRequired() => Sent.Add("StorageUpgradeRequired");
            public void NotifyStorageUpgradeImpossible() => Sent.Add("StorageUpgradeImpossible");
        }
    }

    // Stand-in cloud account and profile for the tests (here and in StartSatellitesTests).
    class CloudProfile : IUserProfileService
    {
        public int Updates;
        public UserCoPilot CoPilot;
        public bool IsTrialAccount { get; set; }
        public string UserSubscriptionTitle => "";
        public bool? IsAboutToExpire { get; set; }
        public bool? IsExpired { get; set; }
        public bool? IsMediaAllowed => null;
        public Task UpdateIsExpired() { Updates++; return Task.CompletedTask; }
        public Task<UserCoPilot> GetUserCoPilotAsync(CancellationToken ct) => Task.FromResult(CoPilot);
        public Task<UserProfile> GetProfileAsync(CancellationToken token) => throw new NotSupportedException();
        public Task<UserSize> GetUserSizeAsync() => throw new NotSupportedException();
        public event EventHandler<bool?> IsExpiredChanged { add { } remove { } }
        public bool IsClientOutOfDate => false;
        public string ClientOutOfDateDetailsUrl => null;
        public bool IsGuestAccount => false;
    }

    class CloudAccount : ICloudSyncService
    {
        public CloudProfile Profile;
        public IUserProfileService GetUserProfileService() => Profile;
        public bool IsLoggedIn => true;
        public global::Sync.SMK.AlbumWalk.IAlbumWalkGalleryService AlbumWalkGallery => null;
        public string Id => "1";
        public string UserEmail => "a@b.c";
        public IDocumentsCloudService Documents => null;
        public ICloudStateReporter CloudStateReporter => null;
        public event EventHandler<LoginStateChangedArgs> LoginStateChanged { add { } remove { } }
        public event EventHandler<(string syncId, CloudDocumentOperation operation)> DocumentsChanged { add { } remove { } }
        public event EventHandler<(bool ok, FtmServiceId serviceId)> ServiceRequestCompleted { add { } remove { } }
        public event EventHandler<(bool ok, FtmServiceId serviceId)> CloudServiceRequestCompleted { add { } remove { } }
        public event EventHandler<(global::Sync.SMK.SydeNor.Client.HttpApiException ex, FtmServiceId serviceId)> HttpApiException { add { } remove { } }
        public event EventHandler<bool> HasConnectionErrorChanged { add { } remove { } }
        public event EventHandler<bool> InMaintenanceChanged { add { } remove { } }
        public event EventHandler LogoutedByCloud { add { } remove { } }
        public Task<(bool?, bool?, bool?, bool?, bool?, bool?, DateTime?, string)> GetEmailVerificationData(string email, CancellationToken token) => throw new NotSupportedException();
        public Task SSOLoginAsync(string login, string password, CancellationToken token) => throw new NotSupportedException();
        public Task SSOLogoutAsync(CancellationToken token) => throw new NotSupportedException();
        public Task SSORegisterAsync(string email, string firstName, string lastName, string password, DateTime? birthDate,
            string countryCode, string state, string otherCountry, string language, CancellationToken token) => throw new NotSupportedException();
        public bool HasConnectionError => false;
        public bool SuppressIsExpiredNotification { get; set; }
        public Task HandleOnline() => throw new NotSupportedException();
        public Task HandleOffline() => throw new NotSupportedException();
        public Task ClearUnusedJobs(CancellationToken token) => throw new NotSupportedException();
        public Task<bool> WaitForAuthorizeAsync(CancellationToken token) => throw new NotSupportedException();
        public IFileSyncSmkCloudService GetFileSyncService(object databaseManager, string mediaDirectory, object treeVaultSettings,
            object mediaFileManager, object stickyNoteManager, bool suspendByCreate, object progress) => throw new NotSupportedException();
    }
}
