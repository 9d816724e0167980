// Stands in for the cloud-sync client's account service (sign-in to the online tree backup) and its
// HTTP logging handler factory, web services that can't be had: no saved sign-in is found, so the
// account stays signed out (no id, no profile, no documents, no token); events are declared and
// never raised.
using System;
using System.IO;
using System.Threading;
using System.Threading.Tasks;
using Sync.SMK.Utils.Threading;

namespace Sync.SMK
{
    /// <summary>
    /// Asks the user to sign in for the client (the shell implements it).
    /// </summary>
    public interface ICloudSyncLoginUiService
    {
    }

    /// <summary>
    /// What the client runs once a sign-in asked for on its behalf has ended.
    /// </summary>
    public interface ILoginDelegate
    {
    }

    public class SydeNorSyncService : ICloudSyncService, ICloudSyncManagementService
    {
        private readonly ICallDispatcher _dispatcher;

        /// <summary>
        /// Events are raised through the dispatcher (the shell's UI thread).
        /// </summary>
        public SydeNorSyncService(ICallDispatcher dispatcher)
        {
            _dispatcher = dispatcher;
        }

        public ICloudSyncLoginUiService LoginUiService { get; set; }

        public bool IsLoggedIn => false;

        public Sync.SMK.AlbumWalk.IAlbumWalkGalleryService AlbumWalkGallery { get; } = new Sync.SMK.AlbumWalk.AlbumWalkGalleryService();

        public string Id => null;

        public string UserEmail => null;

        public IDocumentsCloudService Documents => null;

        public ICloudStateReporter CloudStateReporter => null;

        public event EventHandler<LoginStateChangedArgs> LoginStateChanged;

        /// <summary>
        /// Before a sign-in (true) or sign-out (false), with the account's e-mail.
        /// </summary>
        public event EventHandler<(bool, string)> LoginStateChanging;

        /// <summary>
        /// The server ended the account's session.
        /// </summary>
        public event EventHandler LogoutedByCloud;

        public event EventHandler<(bool ok, FtmServiceId serviceId)> ServiceRequestCompleted;

        public event EventHandler<(bool ok, FtmServiceId serviceId)> CloudServiceRequestCompleted;

        public event EventHandler<(SydeNor.Client.HttpApiException ex, FtmServiceId serviceId)> HttpApiException;

        public event EventHandler<bool> InMaintenanceChanged;

        /// <summary>
        /// The server became unreachable (true) or reachable again (false).
        /// </summary>
        public event EventHandler<bool> HasConnectionErrorChanged;

        public event EventHandler<(string syncId, CloudDocumentOperation operation)> DocumentsChanged;

        /// <summary>
        /// Signs in with the credentials saved at the last sign-in; none are saved, so the account
        /// stays signed out.
        /// </summary>
        public Task TryLoginWithSavedCredentials(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        public Task<(bool? subscriptionGrantsAccessToAllFeatures, bool? SubscriptionAllowsAccess, bool? hasRegisteredTreesOnSsm,
            bool? canManageAccountUpgrade, bool? isAccountIsSubscribedInSSM, bool? isLegacyAccount, DateTime? expirationDate,
            string subscriptionName)> GetEmailVerificationData(string email, CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The account service can't be reached.");
        }

        public Task SSOLoginAsync(string login, string password, CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The sign-in service can't be reached.");
        }

        public Task SSOLogoutAsync(CancellationToken token = default)
        {
            return Task.CompletedTask;
        }

        public Task SSORegisterAsync(string email, string firstName, string lastName, string password, DateTime? birthDate,
            string countryCode, string state, string otherCountry, string language, CancellationToken token)
        {
            throw new System.Net.Http.HttpRequestException("The sign-in service can't be reached.");
        }

        public IUserProfileService GetUserProfileService()
        {
            return null;
        }

        public bool HasConnectionError => false;

        public bool SuppressIsExpiredNotification { get; set; }

        public Task HandleOnline()
        {
            return Task.CompletedTask;
        }

        public Task HandleOffline()
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// No account: no jobs to clear.
        /// </summary>
        public Task ClearUnusedJobs(CancellationToken token)
        {
            return Task.CompletedTask;
        }

        /// <summary>
        /// The saved sign-in finds none saved: not signed in.
        /// </summary>
        public Task<bool> WaitForAuthorizeAsync(CancellationToken token)
        {
            return Task.FromResult(false);
        }

        /// <summary>
        /// A tree syncs only with a signed-in account.
        /// </summary>
        public IFileSyncSmkCloudService GetFileSyncService(object databaseManager, string mediaDirectory, object treeVaultSettings,
            object mediaFileManager, object stickyNoteManager, bool suspendByCreate, object progress)
        {
            throw new InvalidOperationException("No account is signed in.");
        }

        public string GetToken()
        {
            return null;
        }

        public string GetRestorePasswordUrl(string login)
        {
            return null;
        }

        /// <summary>
        /// The sign-in server can't be reached: the renewal fails.
        /// </summary>
        public System.Threading.Tasks.Task UpdateSessionToken(System.Threading.CancellationToken cancellationToken)
        {
            return System.Threading.Tasks.Task.FromException(new System.Net.Http.HttpRequestException("The sign-in service can't be reached."));
        }
    }

    /// <summary>
    /// Writes the client's HTTP requests and answers (or only their headers) to a stream.
    /// </summary>
    public class HttpClientLoggingHandlerFactory : IDisposable
    {
        private readonly Stream _stream;
        private readonly bool _ownsStream;

        public HttpClientLoggingHandlerFactory(Stream stream, bool ownsStream, bool onlyHeaders)
        {
            _stream = stream;
            _ownsStream = ownsStream;
            OnlyHeaders = onlyHeaders;
        }

        public bool OnlyHeaders { get; }

        public void Dispose()
        {
            if (_ownsStream)
            {
                _stream.Dispose();
            }
        }
    }

    /// <summary>
    /// Uploads trees to the server; without an account there is none to upload to.
    /// </summary>
    public class SmkCloudTreeUploadService : ISmkCloudTreeUploadService
    {
        private readonly ICloudSyncService _cloudSyncService;

        public SmkCloudTreeUploadService(ICloudSyncService cloudSyncService, object progress)
        {
            _cloudSyncService = cloudSyncService;
        }

        public bool IsUploading => false;

        public FTM.Shared.TreeVault.IUIProgressNotificationTV ProgressUpload => null;

        public event Action<int, int, string> UploadProgressChanged;

        public event Action UploadStartWaitingChanged;

        public bool IsWaitingForUploading => false;

        public int CurrentProgressStep => 0;

        public int CurrentProgressStepCount => 0;

        public string CurrentProgressMessage => null;

        public bool CanBeInterrupted => true;

        public event Action UploadStarted;

        public event Action<UploadFinishedArgs> UploadFinished;

        public event Action<Exception> UploadFailed;

        public Task Cancel()
        {
            return Task.CompletedTask;
        }

        public Task Cancel(FTM.Shared.CancellationReason reason)
        {
            return Task.CompletedTask;
        }

        public bool UploadingCanBeContinued(object journalProvider)
        {
            return false;
        }

        public Task Upload(object databaseManager, object mediaFileManager, object stickyNoteManager, string mediaDirectory,
            object treeVaultSettings, string documentName, object progress)
        {
            throw new System.Net.Http.HttpRequestException("The tree backup service can't be reached.");
        }

        public Task ContinueUploading(object databaseManager, object mediaFileManager, object stickyNoteManager, string mediaDirectory,
            object treeVaultSettings, object progress)
        {
            throw new System.Net.Http.HttpRequestException("The tree backup service can't be reached.");
        }

        public Task<bool> WaitForUploadFinished()
        {
            return Task.FromResult(false);
        }
    }
}
