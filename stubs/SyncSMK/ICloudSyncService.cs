// Stands in for the cloud-sync client's service interface (the online tree backup), a web service
// that can't be had.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Sync.SMK
{
    public interface ICloudSyncService
    {
        /// <summary>
        /// A request to the account's services ended (ok or not), per service.
        /// </summary>
        event EventHandler<(bool ok, FtmServiceId serviceId)> ServiceRequestCompleted;

        /// <summary>
        /// A request to the tree backup service ended (ok or not), per service.
        /// </summary>
        event EventHandler<(bool ok, FtmServiceId serviceId)> CloudServiceRequestCompleted;

        /// <summary>
        /// A service answered with an error.
        /// </summary>
        event EventHandler<(SydeNor.Client.HttpApiException ex, FtmServiceId serviceId)> HttpApiException;

        event EventHandler<bool> HasConnectionErrorChanged;

        /// <summary>
        /// The service went into (true) or out of maintenance.
        /// </summary>
        event EventHandler<bool> InMaintenanceChanged;

        /// <summary>
        /// The server signed the account out.
        /// </summary>
        event EventHandler LogoutedByCloud;

        bool IsLoggedIn { get; }

        /// <summary>
        /// The account's album-walk gallery online.
        /// </summary>
        Sync.SMK.AlbumWalk.IAlbumWalkGalleryService AlbumWalkGallery { get; }

        /// <summary>
        /// The signed-in account's id; null when signed out.
        /// </summary>
        string Id { get; }

        /// <summary>
        /// The signed-in account's e-mail; null when signed out.
        /// </summary>
        string UserEmail { get; }

        /// <summary>
        /// What the account service knows of an e-mail's subscription; the values are null when
        /// it does not say.
        /// </summary>
        Task<(bool? subscriptionGrantsAccessToAllFeatures, bool? SubscriptionAllowsAccess, bool? hasRegisteredTreesOnSsm,
            bool? canManageAccountUpgrade, bool? isAccountIsSubscribedInSSM, bool? isLegacyAccount, DateTime? expirationDate,
            string subscriptionName)> GetEmailVerificationData(string email, CancellationToken token);

        Task SSOLoginAsync(string login, string password, CancellationToken token);

        Task SSOLogoutAsync(CancellationToken token = default);

        Task SSORegisterAsync(string email, string firstName, string lastName, string password, DateTime? birthDate,
            string countryCode, string state, string otherCountry, string language, CancellationToken token);

        /// <summary>
        /// The signed-in account's profile; null when signed out.
        /// </summary>
        IUserProfileService GetUserProfileService();

        event EventHandler<LoginStateChangedArgs> LoginStateChanged;

        IDocumentsCloudService Documents { get; }

        ICloudStateReporter CloudStateReporter { get; }

        /// <summary>
        /// A tree of the account was created, changed or deleted on the server.
        /// </summary>
        event EventHandler<(string syncId, CloudDocumentOperation operation)> DocumentsChanged;

        /// <summary>
        /// Whether the last call to the server failed for want of a connection.
        /// </summary>
        bool HasConnectionError { get; }

        /// <summary>
        /// While true, the account service does not tell the user that the subscription has ended.
        /// </summary>
        bool SuppressIsExpiredNotification { get; set; }

        /// <summary>
        /// The computer went online: the client reconnects to the server.
        /// </summary>
        Task HandleOnline();

        /// <summary>
        /// The computer went offline: the client stops talking to the server.
        /// </summary>
        Task HandleOffline();

        /// <summary>
        /// Drops the jobs the server keeps for trees of the account that no longer need them.
        /// </summary>
        Task ClearUnusedJobs(CancellationToken token);

        /// <summary>
        /// Waits until the saved sign-in has been tried; true when the account is signed in.
        /// </summary>
        Task<bool> WaitForAuthorizeAsync(CancellationToken token);

        /// <summary>
        /// The sync service of the open tree (its database, media folder, tree-vault settings, media
        /// and sticky-note managers); with suspendByCreate it starts suspended.
        /// </summary>
        IFileSyncSmkCloudService GetFileSyncService(object databaseManager, string mediaDirectory, object treeVaultSettings,
            object mediaFileManager, object stickyNoteManager, bool suspendByCreate, object progress);
    }

    public interface IUserProfileService
    {
        /// <summary>
        /// The account's profile as the account service gives it.
        /// </summary>
        Task<UserProfile> GetProfileAsync(CancellationToken token);

        /// <summary>
        /// The account's storage: what it may hold and what it holds; null when the service does
        /// not answer.
        /// </summary>
        Task<UserSize> GetUserSizeAsync();

        event EventHandler<bool?> IsExpiredChanged;

        /// <summary>
        /// Whether the service no longer takes this version of the program.
        /// </summary>
        bool IsClientOutOfDate { get; }

        /// <summary>
        /// The page saying why the program's version is out of date.
        /// </summary>
        string ClientOutOfDateDetailsUrl { get; }

        /// <summary>
        /// Whether the account is a guest's (invited to another's tree) only.
        /// </summary>
        bool IsGuestAccount { get; }

        bool IsTrialAccount { get; }

        /// <summary>
        /// The name of the account's subscription; empty without one.
        /// </summary>
        string UserSubscriptionTitle { get; }

        /// <summary>
        /// Null until the account service has said whether the subscription ends soon.
        /// </summary>
        bool? IsAboutToExpire { get; }

        /// <summary>
        /// Null until the account service has said whether the subscription has ended.
        /// </summary>
        bool? IsExpired { get; }

        /// <summary>
        /// Whether the subscription lets the tree's media be backed up; null until the account
        /// service has said.
        /// </summary>
        bool? IsMediaAllowed { get; }

        /// <summary>
        /// Asks the account service again for <see cref="IsExpired"/> and <see cref="IsAboutToExpire"/>.
        /// </summary>
        Task UpdateIsExpired();

        /// <summary>
        /// The account's copilot profile; null when the service has none.
        /// </summary>
        Task<UserCoPilot> GetUserCoPilotAsync(CancellationToken ct);
    }

    /// <summary>
    /// The copilot part of an account's profile: per instrumentation place, whether the cloud saw it
    /// happen (null when it does not know).
    /// </summary>
    public class UserCoPilot
    {
        public IReadOnlyDictionary<string, bool?> Statistics { get; set; }
    }

    public interface ICloudSyncManagementService
    {
        /// <summary>
        /// The signed-in account's access token for the cloud services; null when signed out.
        /// </summary>
        string GetToken();

        /// <summary>
        /// The page where the account's password is reset; null when the service does not give one.
        /// </summary>
        string GetRestorePasswordUrl(string login);

        /// <summary>
        /// Renews the signed-in account's session token with the server.
        /// </summary>
        System.Threading.Tasks.Task UpdateSessionToken(System.Threading.CancellationToken cancellationToken);
    }

    public class UserProfile
    {
        public string Email { get; set; }
    }

    public class UserSize
    {
        public long TotalSize { get; set; }

        public long UsedSize { get; set; }

        /// <summary>
        /// What the account may still hold.
        /// </summary>
        public long GetFreeSize()
        {
            return TotalSize - UsedSize;
        }
    }

    public class LoginStateChangedArgs : EventArgs
    {
        /// <summary>
        /// The account's login (e-mail); null when signed out.
        /// </summary>
        public string Login { get; set; }

        public LoginStateChangedArgs(bool isLoggedIn)
        {
            IsLoggedIn = isLoggedIn;
        }

        public bool IsLoggedIn { get; private set; }

        /// <summary>
        /// Whether the user signed in or out himself (not the saved credentials or the server).
        /// </summary>
        public bool UserAction { get; set; }
    }
}
