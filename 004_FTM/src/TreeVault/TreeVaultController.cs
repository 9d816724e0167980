/*
 * Connects the open family tree to its cloud copy and keeps that link current as login,
 * connection, power and document state change. The constructor builds the cloud sync service and
 * the upload service, registers them and several helper services on the work item, and subscribes
 * to their events. Services added or removed later are caught by ServicesOnAdded and
 * ServicesOnRemoved, which track the active file-sync service and the connection and command
 * managers. SetDbManager supplies the open tree before InitTreeVaultForDocument or
 * CheckForTreeVault can do anything. InitTreeVaultForDocument then either continues an interrupted
 * upload, attaches a file-sync service, or leads to the keep-cloud-copy wizard that uploads or
 * re-uploads the tree. Overlapping checks and re-uploads share one task field, and
 * OnSplashScreenClosed releases the initialisation that waits for the splash screen to close.
 */
namespace FTM.TreeVault
{
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using TaldaTor.Shared.HistoricalWeather;
    using Data;
    using Data.DB;
    using Data.DF.DataObjectProvider.Journal;
    using Data.NextDB;
    using Data.NextDB.Managers;
    using FTM.Shared;
    using FTM.Shared.Commands;
    using FTM.Shared.Interfaces;
    using FTM.Shared.Services;
    using FTM.Shared.TreeVault;
    using FTM.UI.Common;
    using FTM.UI.Common.Services;
    using FTM.UI.Common.TreeVault;
    using FTM.UI.Common.TreeVaultTreeSetup;
    using FTM.UI.Extra.TV2WelcomeWizard;
    using FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using Microsoft.Win32;
    using Sync.Data;
    using global::Sync.SMK;
    using global::Sync.SMK.Services;
    using global::Sync.SMK.SydeNor.Client;
    using global::Sync.SMK.Utils;
    using global::Sync.JALTALOR.Utils;
    using CodeEnum = global::Sync.SMK.SydeNor.Model.Error.CodeEnum;
    using InstallerLib.Registration;
    using SharedFTMSecure;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Drawing;
    using System.IO;
    using System.Linq;
    using System.Security.Cryptography;
    using System.Threading;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Interop;
    using System.Windows.Threading;
    using SydeNorApi = global::Sync.SMK.SydeNor.Api;

    public partial class TreeVaultController : IUploadInBackgroundControllerServices, ITreeVaultFinalizer
    {
        /// <summary>
        /// The work item whose Services, Commands, State and EventTopics carry every service
        /// lookup, command toggle and hand-off in this class.
        /// </summary>
        private readonly WorkItem _workItem;
        /// <summary>
        /// The open tree, or null when none is open. Most members test IsDbManagerAvailable first,
        /// because the manager can also be disposed while a reference is still held.
        /// </summary>
        private DataManager _dbManager;
        /// <summary>
        /// Guards AddFileSyncSmkCloudService, so that removing the old file-sync service and
        /// registering the new one happen as a single step.
        /// </summary>
        private readonly Object _locker = new Object();
        /// <summary>
        /// The one check or re-upload task in flight. CheckForTreeVault and ReuploadTree start a
        /// new task only when this one has finished, so callers that arrive in the meantime await
        /// the same task. A result of true makes CheckForTreeVault remove the file-sync service.
        /// </summary>
        private Task<bool> _checkingForTreeVaultTask;
        /// <summary>
        /// Holds the initial upload only while CreateBackup awaits it. The finally block in
        /// CreateBackup sets it back to null.
        /// </summary>
        private Task _initialBackupUploadTask;
        private readonly UploadInBackgroundController _uploadInBackgroundController;
        private readonly TreeVaultExceptionHandler _exceptionHandler;
        private readonly UI.Common.TreeVault.ExpirationHandler _expirationHandler;
        /// <summary>
        /// Created by WaitWhileSplashFormClosed and completed by OnSplashScreenClosed. Stays null
        /// whenever nothing is waiting.
        /// </summary>
        private TaskCompletionSource<Boolean> _tcs;
        private Data.DF.DataObjectProvider.Journal.ITreeVaultJournalProvider _treeVaultJournalProvider;
        /// <summary>
        /// Replaced on every EnableTreeVault call, which cancels the expiration check started by
        /// the previous call.
        /// </summary>
        private CancellationTokenSource _enableTreeVaultCancellationTokenSource = new CancellationTokenSource();
        /// <summary>
        /// Becomes true once InitTreeVaultForDocument finishes without a connection error. While it
        /// is false, going online, a connection error clearing, or the login UI callback reruns
        /// initialisation.
        /// </summary>
        private Boolean _isOpenedTreeInitialized;
        private ExistenceOriginalFileWatcher _tvFileWatcher;
        /// <summary>
        /// A non-empty value marks the open document as not created by this application, and
        /// InitTreeVaultForDocument then treats the check as relink mode.
        /// </summary>
        private String _relinkedTreeName;
        /// <summary>
        /// Set while the cannot-login dialog is open, so that repeated logouts by the cloud do not
        /// stack more dialogs.
        /// </summary>
        private Boolean _cannotLoginDisplayed;
        private IProgressNotificationTV _progressNotifycation;
        private readonly ITreeVaultStatusMessageProvider _treeVaultStatusMessageProvider;
        private TreeVaultMediaWatcher _treeVaultMediaWatcher;
        private readonly SydeNorSyncService _cloudSyncService;
        /// <summary>
        /// Kept weak so that Finalize can still detach from a connection manager caught by
        /// ServicesOnAdded without keeping it alive.
        /// </summary>
        private WeakReference<FTM.Connectivity.IConnectionManager> _connectionManager;
        private WeakReference<CommandManager> _commandManager;
        private Boolean? _beforeMinimizedStickyNoteDisableSync;
        private readonly HttpClientLoggingHandlerFactory _loggingHandlerFactoryMain;
        private readonly HttpClientLoggingHandlerFactory _loggingHandlerFactorySso;
        private readonly HttpClientLoggingHandlerFactory _loggingHandlerFactoryWeather;

        /// <summary>
        /// A one-shot flag, set by SetDbManager when the tree is journaling and was not renamed for
        /// this purpose. It is cleared when a check consumes it and set again if the expiration
        /// update fails.
        /// </summary>
        private bool _journalOversizeMustBeCheck;

        /// <summary>
        /// Backing field of CurrentFileSyncSmkCloudService. CloudSyncSrv_DocumentsChanged reads it
        /// directly from a non-UI callback.
        /// </summary>
        private IFileSyncSmkCloudService _currentFileSyncSmkCloudService;

        private Boolean _isFromRestoreController;
        private Boolean _isDetectedAndShowedAlert;

        /// <summary>
        /// The number of uploads and syncs currently running. Interlocked keeps increments and
        /// decrements from different threads exact. Example: an upload starts (1, SyncOrUploadBegin
        /// fires), a sync starts (2), the upload finishes (1), the sync finishes (0,
        /// SyncOrUploadEnd fires).
        /// </summary>
        private volatile int _startedSyncOrUploadCount = 0;

        /// <summary>
        /// Cancels a pending expiration check when another historical-weather request or shutdown
        /// arrives.
        /// </summary>
        private CancellationTokenSource _showHistWeatherWindowCts;

        /// <summary>
        /// Raises SyncOrUploadBegin only on the move from zero to one, so listeners see a single
        /// begin for overlapping operations.
        /// </summary>
        private void OnSyncOrUploadBegin()
        {
            if (1 == Interlocked.Increment(ref _startedSyncOrUploadCount))
            {
                SyncOrUploadBegin?.Invoke();
            }
        }

        /// <summary>
        /// Raises SyncOrUploadEnd only when the count returns to zero. Every end call must be
        /// paired with an earlier begin, or the count goes negative and the end event is lost.
        /// </summary>
        private void OnSyncOrUploadEnd()
        {
            if (Interlocked.Decrement(ref _startedSyncOrUploadCount) == 0)
            {
                SyncOrUploadEnd?.Invoke();
            }
        }

        /// <summary>
        /// Observers see one Begin/End pair around any run of overlapping uploads and syncs, not
        /// one pair per operation.
        /// </summary>
        public event Action SyncOrUploadBegin;
        public event Action SyncOrUploadEnd;

        private void CloudTreeUploadService_UploadStarted()
        {
            OnSyncOrUploadBegin();
        }

        /// <summary>
        /// Closes the count opened by UploadStarted and records a successful upload for
        /// instrumentation.
        /// </summary>
        private void CloudTreeUploadService_UploadFinished(UploadFinishedArgs a)
        {
            OnSyncOrUploadEnd();

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync, "TVSync.AntennaCreateSuccess");
        }

        private void CurrentFileSyncSmkCloudService_SyncStarted()
        {
            OnSyncOrUploadBegin();
        }

        /// <summary>
        /// Closes the count opened by SyncStarted. Failed syncs close it in OnSyncFailed instead.
        /// </summary>
        private void CurrentFileSyncSmkCloudService_SyncFinished(Guid obj)
        {
            OnSyncOrUploadEnd();

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync, "TVSync.SyncSuccess");
        }


        /// <summary>
        /// The order matters. HTTP logging is configured before any client is created, and the
        /// cloud sync service exists before it is registered and given to the weather service, the
        /// upload service and the file watcher.
        /// </summary>
        public TreeVaultController(WorkItem workItem, Dispatcher dispatcher)
        {
            _workItem = workItem;

            // The debug level is a bit mask. 0x01, 0x02 and 0x20 enable main, SSO and weather HTTP
            // logging. 0x04, 0x08 and 0x40 make each of those log headers only. 0x10 adds an error
            // log. Example: 0x05 turns on main logging with headers only and leaves the others
            // off.
            var logLevel = Shared.Utils.GetDebugTreeVaultLogLevel();
            if (logLevel > 0)
            {
                Boolean onlyHeaders;
                // A single GUID is shared by all log file names from this run, so the main, SSO
                // and weather logs of one session can be matched. It also keeps CreateNew from
                // finding an existing file.
                String sharedFileNamePattern = Guid.NewGuid().ToString("N");
                if ((logLevel & 0x01) == 0x01)
                {
                    onlyHeaders = (logLevel & 0x04) == 0x04;

                    var tempFileName = $"TreeVaultLog_{sharedFileNamePattern}";
                    _loggingHandlerFactoryMain = CreateLoggingHandlerFactory(tempFileName, onlyHeaders);

                    // The factory is installed in the static default configuration, so every
                    // client built from it afterwards logs through this file. OnShutDown clears it
                    // again.
                    global::Sync.SMK.SydeNor.Client.HttpConfiguration.Default.MessageHandlerFactory = _loggingHandlerFactoryMain;
                    global::Sync.SMK.SydeNor.Client.HttpConfiguration.Default.Logging = _loggingHandlerFactoryMain;
                }

                if ((logLevel & 0x02) == 0x02)
                {
                    onlyHeaders = (logLevel & 0x08) == 0x08;

                    var tempFileName = $"TreeVaultLogSso_{sharedFileNamePattern}";
                    _loggingHandlerFactorySso = CreateLoggingHandlerFactory(tempFileName, onlyHeaders);


                    global::Sync.SMK.SSO.Client.HttpConfiguration.Default.MessageHandlerFactory = _loggingHandlerFactorySso;
                    global::Sync.SMK.SSO.Client.HttpConfiguration.Default.Logging = _loggingHandlerFactorySso;
                }

                if ((logLevel & (0x20)) == (0x20))
                {
                    onlyHeaders = (logLevel & 0x40) == 0x40;

                    var tempFileName = $"TreeVaultLogWeather_{sharedFileNamePattern}";
                    _loggingHandlerFactoryWeather = CreateLoggingHandlerFactory(tempFileName, onlyHeaders);


                    global::Sync.SMK.FTMWeather.Client.HttpConfiguration.Default.MessageHandlerFactory = _loggingHandlerFactoryWeather;
                    global::Sync.SMK.FTMWeather.Client.HttpConfiguration.Default.Logging = _loggingHandlerFactoryWeather;
                }

                // Sends exceptions shown to the user through ExceptionToUserMessageAdapter to a
                // text log in the shared temp directory.
                if ((logLevel & 0x10) == 0x10)
                {
                    ExceptionToUserMessageAdapter.DefaultLogService = new ExceptionToLog(Path.Combine(FileUtils.SharedTempDirectory, "FTM2022TVErrorLog.txt"));
                }
            }
            
            // The status message provider is registered first, because the reminder and
            // notification paths below look it up through this instance.
            _treeVaultStatusMessageProvider = new TreeVaultStatusMessageProvider(workItem);
            _workItem.Services.Add(_treeVaultStatusMessageProvider);

            _cloudSyncService = new SydeNorSyncService(new EventHandlerDispatcher(dispatcher));
            // The login UI gets two callbacks: one to initialise the open tree after login, and
            // the saved-credential login used to retry.
            _cloudSyncService.LoginUiService = new SydeNorSyncLoginUiService(_workItem, InitTreeVaultForDocumentInternal, _cloudSyncService.TryLoginWithSavedCredentials);

            _cloudSyncService.LoginStateChanging += CloudSyncSrv_LoginStateChanging;
            _cloudSyncService.LoginStateChanged += CloudSyncSrv_LoginStateChanged;
            _cloudSyncService.LogoutedByCloud += CloudSyncSrv_LogoutByCloud;
            _cloudSyncService.HasConnectionErrorChanged += CloudSyncSrv_HasConnectionErrorChanged;
            
            _cloudSyncService.DocumentsChanged += CloudSyncSrv_DocumentsChanged;
            // The progress notifier is handed the main form's BeginInvoke as its way to post
            // updates to the UI thread.
            _progressNotifycation = new TVNotificationProgress(FTMApplicationContext.Instance.MainForm.BeginInvoke);
            _workItem.Services.Add<ICloudSyncService>(_cloudSyncService);
            _workItem.Services.Add<ICloudSyncManagementService>(_cloudSyncService);

            var messageBoxService = workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>();

            // The background-upload controller gets this controller back as its
            // IUploadInBackgroundControllerServices.
            _uploadInBackgroundController = new UploadInBackgroundController(workItem, this);

            _expirationHandler = new ExpirationHandler(_workItem);
            // The weather service receives ShowHistoricalWeatherWindow as the callback that opens
            // the window for a fact.
            var historicalWeatherManager = new FtmHistoricalWeatherService(_cloudSyncService, ConnectionManager, messageBoxService, ShowHistoricalWeatherWindow, _expirationHandler);
            _workItem.Services.Add<IHistoricalWeatherManager>(historicalWeatherManager);
            // The exception handler can ask to replace the account's cloud tree through the
            // parameterless HandleReplaceTree.
            _exceptionHandler = new TreeVaultExceptionHandler(workItem, () => HandleReplaceTree(), _expirationHandler);

            // Attempts a login with saved credentials at startup. No cancellation token is used,
            // so the attempt cannot be stopped from here.
            _cloudSyncService.TryLoginWithSavedCredentials(CancellationToken.None);

            var cloudTreeUploadService = new SmkCloudTreeUploadService(CloudSyncService, _progressNotifycation);
            _workItem.Services.Add<ISmkCloudTreeUploadService>(cloudTreeUploadService);

            // Services added after this point, such as the per-tree file-sync service and a late
            // connection manager, reach this class only through these handlers.
            _workItem.Services.Added += ServicesOnAdded;
            _workItem.Services.Removed += ServicesOnRemoved;

            // The connection manager may not be registered yet. If so, ServicesOnAdded subscribes
            // and sets the command state once it arrives.
            if (ConnectionManager != null)
            {
                ConnectionManager.ConnectionStateChangedEvent += ConnectionManagerOnConnectionStateChangedEvent;
                SetCommandState("ManageTreeVault", ConnectionManager.ConnectionState == FTM.Connectivity.ConnectionState.Online);
            }

            // Exceptions from subscribing to system power events are swallowed, so the controller
            // still starts without suspend handling.
            try
            {
                SystemEvents.PowerModeChanged += SystemEvents_PowerModeChanged;
            }
            catch { }

            _tvFileWatcher = new ExistenceOriginalFileWatcher(_cloudSyncService, cloudTreeUploadService, ConnectionManager);
            _workItem.Services.Add<IExistenceOriginalFileWatcher>(_tvFileWatcher);
            _workItem.Services.Add<ITreeDownloadAggregatorService>(new TreeDownloadAggregatorService());
            // Fires when the watcher sees the cloud document moved or replaced, and may detach the
            // current file-sync service.
            _tvFileWatcher.TreeOnServerIsChanged += TvFileWatcher_TreeOnServerIsChanged;

            cloudTreeUploadService.UploadStarted += CloudTreeUploadService_UploadStarted;
            cloudTreeUploadService.UploadFinished += CloudTreeUploadService_UploadFinished;

            var tvSharingService = new UI.Common.Services.TreeVaultSharingService(_workItem);
            _workItem.Services.Add<TaldaTor.Shared.Interfaces.ITreeVaultSharingBaseService>(tvSharingService);
            _workItem.Services.Add<UI.Common.Services.ITreeVaultSharingService>(tvSharingService);

            // These contact services are registered on demand, so each is created on its first
            // lookup and not here.
            _workItem.Services.AddOnDemand<ExactContactMatcher, IContactMatcher>();
            _workItem.Services.AddOnDemand<GoogleContacts.GoogleServices, GoogleContacts.IGoogleServices>();
            _workItem.Services.AddOnDemand<OutlookContacts.OutlookContactsService, OutlookContacts.IOutlookContactsService>();
            _workItem.Services.AddOnDemand<OutlookNewContacts.OutlookNewContactsService, OutlookNewContacts.IOutlookNewContactsService>();

            _treeVaultMediaWatcher = new TreeVaultMediaWatcher(workItem);
            _workItem.Services.Add<global::Sync.SMK.ITreeVaultMediaWatcher>(_treeVaultMediaWatcher);

            //WORK ON WORK ITEM COMMANDS
            _ = _workItem.Commands["LoginWindowTreeVault"];
            // Reading each entry through the Composite UI indexer creates the named command if it
            // does not exist yet. This lets SetCommandState and CreateBackup set Status without a
            // lookup failure. HistoricalWeather is read from the root work item.
            _ = _workItem.Commands["Preferences"];

            _ = _workItem.Commands["ManageTreeVaultSubscription"];
            _ = _workItem.Commands["SmkCloudCreateBackup"];
            _ = _workItem.RootWorkItem.Commands["HistoricalWeather"];

            _ = _workItem.Commands["ManageTreeVault"];
        }



        /// <summary>
        /// Unlinks the open tree when the cloud document it syncs with is deleted. Item1 is the
        /// document id and Item2 is the operation.
        /// </summary>
        private void CloudSyncSrv_DocumentsChanged(object sender, (String, CloudDocumentOperation) e)
        {
            if (e.Item2 == CloudDocumentOperation.Deleted)
            {
                // The first test avoids posting work to the UI thread for unrelated documents.
                if (_currentFileSyncSmkCloudService != null && _currentFileSyncSmkCloudService.SyncId == e.Item1)
                {
                    FTMForm.Instance.BeginInvoke(new Action(() =>
                    {
                        // Tested again on the UI thread, because the current service may have been
                        // replaced or removed before the posted action runs.
                        if (_currentFileSyncSmkCloudService != null && _currentFileSyncSmkCloudService.SyncId == e.Item1)
                        {
                            UnlinkTree();
                        }
                    }));
                }
            }
            WriteToLog("CloudSyncSrv_DocumentsChanged  - FINISHED");
        }

        /// <summary>
        /// When the connection error clears (false) while a tree is open but not yet initialised,
        /// the interrupted initialisation is retried.
        /// </summary>
        private void CloudSyncSrv_HasConnectionErrorChanged(object sender, Boolean e)
        {
            if (e == false && !_isOpenedTreeInitialized && _dbManager != null && _dbManager.IsDisposed == false)
            {
                InitTreeVaultForDocument();
            }
            WriteToLog("CloudSyncSrv_HasConnectionErrorChanged  - FINISH");
        }

        /// <summary>
        /// Opens a write-only log file in the shared temp directory that others may still read.
        /// CreateNew throws if the name exists, which the per-run GUID in the name avoids.
        /// </summary>
        private HttpClientLoggingHandlerFactory CreateLoggingHandlerFactory(String tempFileName, Boolean onlyHeaders)
        {
            return new HttpClientLoggingHandlerFactory(
                new FileStream(Path.Combine(FileUtils.SharedTempDirectory, tempFileName), FileMode.CreateNew, FileAccess.Write, FileShare.Read),
                true,
                onlyHeaders);
        }

        /// <summary>
        /// For each of the three HTTP configurations, the static defaults are cleared before the
        /// factory is disposed, so no new client picks up a disposed factory. Also stops the system
        /// power subscription and any pending weather check.
        /// </summary>
        public void OnShutDown()
        {
            global::Sync.SMK.SydeNor.Client.HttpConfiguration.Default.MessageHandlerFactory = null;
            global::Sync.SMK.SydeNor.Client.HttpConfiguration.Default.Logging = null;
            if (_loggingHandlerFactoryMain != null)
            {
                _loggingHandlerFactoryMain.Dispose();

            }
            global::Sync.SMK.SSO.Client.HttpConfiguration.Default.MessageHandlerFactory = null;
            global::Sync.SMK.SSO.Client.HttpConfiguration.Default.Logging = null;
            if (_loggingHandlerFactorySso != null)
            {
                _loggingHandlerFactorySso.Dispose();
            }
            
            global::Sync.SMK.FTMWeather.Client.HttpConfiguration.Default.MessageHandlerFactory = null;
            global::Sync.SMK.FTMWeather.Client.HttpConfiguration.Default.Logging = null;
            if (_loggingHandlerFactoryWeather != null)
            {
                _loggingHandlerFactoryWeather.Dispose();
            }            

            try
            {
                SystemEvents.PowerModeChanged -= SystemEvents_PowerModeChanged;
            }
            catch { }


            _showHistWeatherWindowCts?.Cancel();
        }

        /// <summary>
        /// Call with the newly opened tree, or with null on close. The journal provider is set
        /// first because the oversize flag below reads it.
        /// </summary>
        public void SetDbManager(DataManager dbManager)
        {
            WriteToLog("SetDbManager  - START");

            _dbManager = dbManager;
            // Setting the property moves the media-allowed subscription to the new provider. A
            // null tree gives a null provider and no subscription.
            TreeVaultJournalProvider = _dbManager?.NextDB?.TreeVaultJournalJournalProvider;
            // The && short-circuits, so WasFileRenamedUsingFTM, which dereferences _dbManager and
            // marks its flag as used, runs only for a journaling tree.
            this._journalOversizeMustBeCheck = (TreeVaultJournalProvider?.IsJournaling ?? false) && !WasFileRenamedUsingFTM(RenameToFileNameRedBy.JournalOversize);

            // Forces a full initialisation the next time a tree is set.
            if (dbManager == null)
            {
                _isOpenedTreeInitialized = false;
            }

            if (dbManager != null)
            {
                dbManager.HistoricalWeather = _workItem.Services.Get<IHistoricalWeatherManager>();
            }

            // A null path when the tree closes hands the media watcher no directory.
            _treeVaultMediaWatcher.SetWatchPath(dbManager?.MediaDirectory);
            WriteToLog("SetDbManager  - FINISH");
        }

        /// <summary>
        /// A non-empty name makes the next InitTreeVaultForDocument run the checks in relink mode.
        /// </summary>
        public void SetRelinkedTreeName(String relinkedTreeName)
        {
            _relinkedTreeName = relinkedTreeName;
        }

        /// <summary>
        /// Shows the login reminder only when informational status is on, the tree asks for offline
        /// notices and is linked to an account, and either the user is online but logged out or the
        /// logged-in email differs from the tree's account (compared case-insensitively).
        /// </summary>
        private void ShowLogInTVReminder()
        {
            // Example: a tree linked to an account, opened while online and logged in as a
            // different address, passes through the right side of the final ||. Logged in as the
            // same address while online, it fails both sides.
            if (FTM.Shared.Settings.Default.DisplayInformationalStatus &&
                TreeVaultSettings?.TreeVaultDisplayIsOfflineNotification == true &&
                !String.IsNullOrWhiteSpace(TreeVaultSettings.TreeVaultAccount) &&
                ((ConnectionManager.ConnectionState == FTM.Connectivity.ConnectionState.Online && !CloudSyncService.IsLoggedIn)
                 || !TreeVaultSettings.TreeVaultAccount.Equals(CloudSyncService.UserEmail, StringComparison.OrdinalIgnoreCase))
                )
            {
                _treeVaultStatusMessageProvider.NotifyLoginReminder(this.TreeVaultSettings);
            }
        }

        /// <summary>
        /// The setter moves the IsMediaAllowedChanged handler from the old provider to the new one,
        /// so a replaced provider keeps no handler from this class.
        /// </summary>
        public ITreeVaultJournalProvider TreeVaultJournalProvider
        {
            get
            {
                return _treeVaultJournalProvider;
            }
            set
            {
                if (_treeVaultJournalProvider != null)
                    _treeVaultJournalProvider.IsMediaAllowedChanged -= OnIsMediaAllowedChanged;
                _treeVaultJournalProvider = value;
                if (_treeVaultJournalProvider != null)
                    _treeVaultJournalProvider.IsMediaAllowedChanged += OnIsMediaAllowedChanged;
            }
        }

        /// <summary>
        /// Notifies only when media becomes disallowed. A change to allowed raises no message.
        /// </summary>
        private void OnIsMediaAllowedChanged(object sender, EventArgs<Boolean> e)
        {
            var node = TreeVaultSettings;
            if (!e.Data)
            {
                _treeVaultStatusMessageProvider.NotifyIsMediaAllowedChanged();
            }
        }

        /// <summary>
        /// Null when no tree is open or the tree's manager has been disposed, so callers must test
        /// for null even after testing _dbManager.
        /// </summary>
        public ITreeVaultSettings TreeVaultSettings
        {
            get
            {
                if (!IsDbManagerAvailable)
                {
                    return null;
                }
                return _dbManager?.Settings;
            }
        }

        /// <summary>
        /// These properties look the service up in the work item on each access, so they reflect
        /// registrations and removals made by other code.
        /// </summary>
        public IDbSettingsManager DbSettingsManager => _dbManager?.NextDB?.DbSettingsManager;
        private IFtmFileDatabase FtmFileDatabase => _dbManager?.NextDB?.Storage;
        public ICloudSyncService CloudSyncService => _workItem.Services.Get<ICloudSyncService>();
        public IFileSyncSmkCloudService FileSyncSmkCloudService => _workItem.Services.Get<IFileSyncSmkCloudService>();

        public ISmkCloudTreeUploadService SmkCloudTreeUploadService => _workItem.Services.Get<ISmkCloudTreeUploadService>();

        /// <summary>
        /// May be null until a connection manager is registered on the work item.
        /// </summary>
        private FTM.Connectivity.IConnectionManager ConnectionManager => _workItem.Services.Get<FTM.Connectivity.IConnectionManager>();
        private Boolean IsDbManagerAvailable => _dbManager != null && _dbManager.IsDisposed == false;

        /// <summary>
        /// Handles a failed sync: a 503 from the HTTP API becomes a service-unavailable message,
        /// and the failure is counted as the end of a sync so the begin/end count stays balanced.
        /// </summary>
        private void OnSyncFailed(Exception ex)
        {

            WriteToLog("OnSyncFailed  " + ex.ToString());
            if (ex is HttpApiException httpException && httpException.ErrorCode == 503)
            {
                _treeVaultStatusMessageProvider.NotifyServiceUnavailable();
            }
            OnSyncOrUploadEnd();

            WriteToLog("OnSyncFailed  - FINISH");

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Error, EventId.TVSync, "TVSync.ErrorOccurred");
        }

        /// <summary>
        /// Assigning the same instance does nothing. Otherwise the old service loses its three
        /// handlers and is disposed before the new one is hooked and has its auto-sync state
        /// refreshed.
        /// </summary>
        private IFileSyncSmkCloudService CurrentFileSyncSmkCloudService
        {
            get { return _currentFileSyncSmkCloudService; }
            set
            {
                if (_currentFileSyncSmkCloudService == value)
                {
                    return;
                }

                if (_currentFileSyncSmkCloudService != null)
                {
                    _currentFileSyncSmkCloudService.SyncStarted -= CurrentFileSyncSmkCloudService_SyncStarted;
                    _currentFileSyncSmkCloudService.SyncFinished -= CurrentFileSyncSmkCloudService_SyncFinished;
                    _currentFileSyncSmkCloudService.SyncFailed -= OnSyncFailed;

                    // The outgoing service is disposed here, so code that replaces it through this
                    // property must not use the old instance afterwards.
                    _currentFileSyncSmkCloudService.Dispose();
                }

                _currentFileSyncSmkCloudService = value;

                if (_currentFileSyncSmkCloudService != null)
                {
                    _currentFileSyncSmkCloudService.SyncStarted += CurrentFileSyncSmkCloudService_SyncStarted;
                    _currentFileSyncSmkCloudService.SyncFinished += CurrentFileSyncSmkCloudService_SyncFinished;
                    _currentFileSyncSmkCloudService.SyncFailed += OnSyncFailed;
                    _currentFileSyncSmkCloudService.UpdateAutoSyncEnabled();
                }
            }
        }

        /// <summary>
        /// Dispatches on the type of service just added. A new file-sync service becomes the
        /// current one and is passed to the file watcher. A connection manager or command manager
        /// is subscribed to and kept as a weak reference for Finalize.
        /// </summary>
        private void ServicesOnAdded(object sender, DataEventArgs<object> dataEventArgs)
        {
            if (dataEventArgs.Data is IFileSyncSmkCloudService currentService)
            {
                CurrentFileSyncSmkCloudService = currentService;

                _tvFileWatcher.SetCurrentFileSyncService(CurrentFileSyncSmkCloudService);
            }
            else if (dataEventArgs.Data is Connectivity.IConnectionManager connectionManager)
            {
                connectionManager.ConnectionStateChangedEvent += ConnectionManagerOnConnectionStateChangedEvent;
                SetCommandState("ManageTreeVault", ConnectionManager.ConnectionState == FTM.Connectivity.ConnectionState.Online);
                _tvFileWatcher.SetConnectionManager(connectionManager);
                _workItem.Services.Get<IHistoricalWeatherManager>().SetConnectionManager(connectionManager);
                // Only a weak reference is stored, so Finalize can later replay the removal
                // without keeping the manager alive.
                _connectionManager = new WeakReference<FTM.Connectivity.IConnectionManager>(connectionManager);
            }
            else if (dataEventArgs.Data is CommandManager commandManager)
            {
                // Every command added, executed or undone re-runs the login reminder check.
                commandManager.CommandAdded += CommandManagerOnCommandAdded;
                commandManager.CommandExecuted += CommandManager_CommandExecuted;
                commandManager.CommandUnexecuted += CommandManager_CommandUnexecuted;
                _commandManager = new WeakReference<CommandManager>(commandManager);
            }
        }

        /// <summary>
        /// Undoes ServicesOnAdded for each service type. Finalize also calls it directly to detach
        /// from services that are still registered.
        /// </summary>
        private void ServicesOnRemoved(object sender, DataEventArgs<object> dataEventArgs)
        {
            if (dataEventArgs.Data is IFileSyncSmkCloudService)
            {
                // The watcher is cleared before the property setter disposes the outgoing service.
                _tvFileWatcher.SetCurrentFileSyncService(null);
                CurrentFileSyncSmkCloudService = null;

            }
            else if (dataEventArgs.Data is FTM.Connectivity.IConnectionManager connectionManager)
            {
                connectionManager.ConnectionStateChangedEvent -= ConnectionManagerOnConnectionStateChangedEvent;
                _connectionManager = null;
            }
            else if (dataEventArgs.Data is CommandManager commandManager)
            {
                commandManager.CommandAdded -= CommandManagerOnCommandAdded;
                commandManager.CommandExecuted -= CommandManager_CommandExecuted;
                commandManager.CommandUnexecuted -= CommandManager_CommandUnexecuted;
                _commandManager = null;
            }
        }

        /// <summary>
        /// The three command-manager handlers all re-run the login reminder check, so its
        /// conditions are re-evaluated after any command activity.
        /// </summary>
        private void CommandManagerOnCommandAdded(object sender, EventArgs<Shared.Commands.FTMCommand> e)
        {
            ShowLogInTVReminder();
        }
        private void CommandManager_CommandUnexecuted(object sender, EventArgs<Shared.Commands.FTMCommand> e)
        {
            ShowLogInTVReminder();
        }
        private void CommandManager_CommandExecuted(object sender, EventArgs<Shared.Commands.FTMCommand> e)
        {
            ShowLogInTVReminder();
        }

        /// <summary>
        /// Keeps ManageTreeVault enabled only while online. On going online, pending cloud work is
        /// resumed and unused jobs cleared before a tree that was opened offline is initialised. On
        /// going offline, the cloud service is told.
        /// </summary>
        private async void ConnectionManagerOnConnectionStateChangedEvent(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
        {
            SetCommandState("ManageTreeVault", e.CurrentState == FTM.Connectivity.ConnectionState.Online);
            if (e.CurrentState == FTM.Connectivity.ConnectionState.Online)
            {
                await CloudSyncService.HandleOnline();
                await CloudSyncService.ClearUnusedJobs(CancellationToken.None);

                WriteToLog($"ConnectionManagerOnConnectionStateChangedEvent: _isOpenedTreeInitialized-{_isOpenedTreeInitialized}, _dbManager != null-{_dbManager != null}, _dbManager.IsDisposed-{_dbManager?.IsDisposed ?? true}");
                // Runs only for an open, undisposed tree that has not been initialised yet, so a
                // tree already linked during this session is not initialised twice.
                if (_isOpenedTreeInitialized == false && _dbManager != null && _dbManager.IsDisposed == false)
                {
                    InitTreeVaultForDocument();
                }
            }
            else if (e.CurrentState == FTM.Connectivity.ConnectionState.Offline)
            {
                WriteToLog("ConnectionManagerOnConnectionStateChangedEvent  - e.CurrentState == ConnectionState.Offline");
                await CloudSyncService.HandleOffline();
            }
            WriteToLog("ConnectionManagerOnConnectionStateChangedEvent  - FINISH");
        }

        /// <summary>
        /// Runs before the login state changes. For an open tree that is journaling, or whose
        /// auto-backup choice is still unset, a true Item1 detaches the file-sync service and
        /// cancels any upload.
        /// </summary>
        private async void CloudSyncSrv_LoginStateChanging(object sender, (Boolean, String) e)
        {
            SetCommandState("ManageTreeVault", ConnectionManager?.ConnectionState == FTM.Connectivity.ConnectionState.Online);

            if (!IsDbManagerAvailable)
            {
                WriteToLog($"CloudSyncSrv_LoginStateChanging  - FINISH 1");
                return;
            }

            // Leaves early when the tree is not journaling and an auto-backup choice (true or
            // false) has already been made.
            if (TreeVaultJournalProvider?.IsJournaling != true)
                if (TreeVaultSettings.TreeVaultAutoBackup != null)
                {
                    WriteToLog($"CloudSyncSrv_LoginStateChanging  - FINISH 2");
                    return;
                }

            if (e.Item1)
            {
                RemoveFileSyncSmkCloudService();
                SmkCloudTreeUploadService?.Cancel();
            }

            WriteToLog($"CloudSyncSrv_LoginStateChanging  - FINISH 3");
        }
        /// <summary>
        /// After a login, once the splash screen has closed and the about page is not set to show,
        /// this checks expiration and then initialises the open tree as caused by a login. After a
        /// logout it drops the welcome-wizard flag.
        /// </summary>
        private async void CloudSyncSrv_LoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            SetCommandState("ManageTreeVault", ConnectionManager?.ConnectionState == FTM.Connectivity.ConnectionState.Online);

            if (e.IsLoggedIn)
            {
                if (FTMApplication.splashForm.IsFormClosed && !FTM.Shared.Settings.Default.ShowAboutTVWebView)
                {
                    // Skipped while the welcome wizard is scheduled or when the login dialog is
                    // disabled. Otherwise expiration is refreshed and an expiration card may be
                    // shown through ShowTVExpirationCard.
                    if (!TV2WelcomeWizardScheduled && WebServiceProxies.FTMSecurity.IsEnabledLoginDialog)
                        await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.Update, default, userAction: e.UserAction, showExpCard: ShowTVExpirationCard);

                    if (!IsDbManagerAvailable)
                    {
                        WriteToLog($"CloudSyncSrv_LoginStateChanged  - FINISH 1");
                        return;
                    }

                    // The same early exit as in LoginStateChanging: not journaling, with auto
                    // backup already chosen.
                    if (TreeVaultJournalProvider?.IsJournaling != true)
                        if (TreeVaultSettings.TreeVaultAutoBackup != null)
                        {
                            WriteToLog($"CloudSyncSrv_LoginStateChanged  - FINISH 2");
                            return;
                        }

                    WriteToLog($"CloudSyncSrv_LoginStateChanged: TreeVaultJournalProvider?.IsJournaling-{TreeVaultJournalProvider?.IsJournaling}, TreeVaultSettings.TreeVaultAutoBackup-{TreeVaultSettings.TreeVaultAutoBackup}");

                    // loginStateChangedReason=true stops InitTreeVaultForDocument from creating a
                    // second file-sync service when one is already registered.
                    InitTreeVaultForDocument(true, true);
                }
            }
            else
            {
                // After a logout, a scheduled welcome wizard no longer blocks the expiration check
                // at the next login.
                TV2WelcomeWizardScheduled = false;
            }

            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync, e.IsLoggedIn ? "TVSync.LoggedIn" : "TVSync.LoggedOut");
            WriteToLog($"CloudSyncSrv_LoginStateChanged  - FINISH 3");
        }

        /// <summary>
        /// Shows a cannot-login error when the cloud logs the user out. The flag is tested both
        /// before posting and on the UI thread, so bursts of logouts produce a single modal dialog.
        /// </summary>
        private void CloudSyncSrv_LogoutByCloud(object sender, EventArgs e)
        {
            if (_cannotLoginDisplayed)
            {
                return;
            }

            FTMForm.Instance.BeginInvoke(new Action(() =>
            {
                if (_cannotLoginDisplayed)
                {
                    return;
                }
                var messageBox = UI.CustomMessageBoxes.CustomMessageBoxHelper.CreateStandardDialog(
                    _workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>(),
                    GlobalStrings.TreeVaultCloudServices,
                    GlobalStrings.CannotLoginToTVAccount,
                    GlobalStrings.EnterCorrectEmailAndPassswordAndTryAgain,
                    MessageBoxService.Image.Error, Process.GetCurrentProcess().MainWindowHandle);

                // Set just before the modal dialog and cleared in finally, so a later logout can
                // show the dialog again even if showing it throws.
                _cannotLoginDisplayed = true;
                try
                {
                    messageBox.ShowDialog();
                    return;
                }
                finally
                {
                    _cannotLoginDisplayed = false;
                }


            }));

            WriteToLog("CloudSyncSrv_LogoutByCloud: FINISH");
        }

        /// <summary>
        /// Sets a command's status on the UI thread, posting the change when called from another
        /// thread. InvalidOperationException, which WinForms throws from BeginInvoke when the form
        /// has no handle, is ignored.
        /// </summary>
        private void SetCommandState(String commandName, Boolean status)
        {
            try
            {
                if (FTMForm.Instance.InvokeRequired)
                {
                    FTMForm.Instance.BeginInvoke(new Action(
                        delegate ()
                        {
                            _workItem.Commands[commandName].Status = status ? CommandStatus.Enabled : CommandStatus.Disabled;
                        }
                        ));
                }
                else
                {
                    _workItem.Commands[commandName].Status = status ? CommandStatus.Enabled : CommandStatus.Disabled;
                }
            }
            catch (InvalidOperationException) { }
        }

        /// <summary>
        /// Opens the connect-cloud-copy dialog with the last machine and the local path of the last
        /// file location, and returns the dialog result.
        /// </summary>
        private static Boolean? ConnectCloudCopyTreeVaultDialog(string lastMachineName, Uri lastFileLocationUri)
        {
            var dialog = new UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.ConnectCloudCopyTVDialog(lastMachineName, lastFileLocationUri.LocalPath);

            return dialog.ShowDialog();
        }

        /// <summary>
        /// A bit per caller of WasFileRenamedUsingFTM. RelinkMode is 1 and JournalOversize is 2, so
        /// both callers together give 3.
        /// </summary>
        [Flags]
        private enum RenameToFileNameRedBy
        {
            RelinkMode = 1,
            JournalOversize = 1 << 1
        }

        /// <summary>
        /// Returns true once per caller for a rename recorded in the tree's settings, and marks
        /// that caller's bit as used. When every bit is set, the pending rename is cleared.
        /// Example: name B.ftm, bits 0, open file B.ftm. JournalOversize gives bits 2 and true.
        /// RelinkMode then gives bits 3, clears the name and bits, and returns true. A third call
        /// returns false.
        /// </summary>
        private Boolean WasFileRenamedUsingFTM(RenameToFileNameRedBy usedBy)
        {
            var renameToFileName = _dbManager.NextDB!.DbSettingsManager.RenameToFileName;
            var renameToFileNameRedBy = _dbManager.NextDB!.DbSettingsManager.RenameToFileNameRedBy;
            // A caller whose bit is already set, or a tree with no pending rename, always gets
            // false.
            if ((renameToFileNameRedBy & (int)usedBy) == 0 && !String.IsNullOrEmpty(renameToFileName))
            {
                // Only counts when the open file's name equals the recorded rename target.
                if (_dbManager.NextDB?.FileName == renameToFileName)
                {
                    _dbManager.NextDB!.DbSettingsManager.RenameToFileNameRedBy |= (int)usedBy;
                    var flags = (RenameToFileNameRedBy)_dbManager.NextDB!.DbSettingsManager.RenameToFileNameRedBy;
                    // Uses every value of the enum, so a new flag added to RenameToFileNameRedBy
                    // delays the reset until its caller has also seen the rename.
                    if (Enum.GetValues(typeof(RenameToFileNameRedBy)).Cast<RenameToFileNameRedBy>().All(flag => flags.HasFlag(flag)))
                    {
                        _dbManager.NextDB!.DbSettingsManager.RenameToFileName = String.Empty;
                        _dbManager.NextDB!.DbSettingsManager.RenameToFileNameRedBy = 0;
                    }

                    return true;
                }
            }

            return false;
        }

        /// <summary>
        /// Returns true when the keep-cloud-copy step should run for this tree, and false when the
        /// cloud copy already belongs to this file or the user adopts it. In the adopting case the
        /// tree's last location, machine and account are set to this file and this computer.
        /// </summary>
        private async Task<bool> CheckTreeInTreeVaultCloud(String lastLocationUri, String lastMachineName, ITreeVaultSettings treeVaultSettings, Boolean isRelinkMode)
        {
            WriteToLog($"CheckTreeInTreeVaultCloud: lastLocationUri-{lastLocationUri}, lastMachineName-{lastMachineName}, isRelinkMode-{isRelinkMode}," +
                $"Environment.MachineName-" + Environment.MachineName);
            bool isPathEqual = false;
            try
            {
                // An invalid or relative URI on either side leaves isPathEqual false instead of
                // throwing.
                isPathEqual = new Uri(lastLocationUri, UriKind.Absolute) == new Uri(Shared.Settings.Default.CurrentProject, UriKind.Absolute);
                WriteToLog("CheckTreeInTreeVaultCloud: Settings.Default.CurrentProject-" + new Uri(Shared.Settings.Default.CurrentProject).AbsoluteUri);
            }
            catch (Exception ex)
            {
                isPathEqual = false;
                WriteToLog("CheckTreeInTreeVaultCloud: exept1-" + ex.ToString());
            }

            // The same path on the same machine means the cloud copy was last opened from this
            // very file, so no question is needed.
            if (isPathEqual && lastMachineName == Environment.MachineName)

            {
                WriteToLog($"CheckTreeInTreeVaultCloud FINISH1");
                return false;
            }

            // If the existence check fails, the status stays Unknown and the first branch below
            // treats it like a missing original file.
            var originalFileStatus = Shared.TreeVault.OriginalFileStatus.Unknown;
            try
            {
                await _tvFileWatcher.CheckExistenceImmediately();
                originalFileStatus = _tvFileWatcher.RealOriginalFileStatus;
            }
            catch { }

            bool? dialogResult = null;
            var dlgShown = false;
            // The || and && short-circuit, so the dialog opens only when the original file is not
            // known to exist and no file rename is still pending. Relink mode or a recorded relink
            // rename adopts this file without asking.
            if (isRelinkMode || WasFileRenamedUsingFTM(RenameToFileNameRedBy.RelinkMode) ||
                originalFileStatus != Shared.TreeVault.OriginalFileStatus.Exists && (IsFileRenamingStillNotSend() ||
                    (dialogResult = GetConnectCloudCopyTreeVaultDialogResult(lastMachineName, lastLocationUri, originalFileStatus, treeVaultSettings, out dlgShown)) == true))
            {
                WriteToLog($"CheckTreeInTreeVaultCloud: UpdateTreeVaultAccountSettings");

                UpdateTreeVaultAccountSettings(treeVaultSettings);
                return false;
            }

            // Example: the original exists at another path. The first condition skips it because
            // the status is Exists. Here the dialog opens. Yes adopts the file and returns false.
            // No sets dlgShown and the method returns true.
            if ((originalFileStatus == Shared.TreeVault.OriginalFileStatus.Exists && isPathEqual == false ||
                originalFileStatus == Shared.TreeVault.OriginalFileStatus.NotExists && lastMachineName != Environment.MachineName)
               && (dialogResult = GetConnectCloudCopyTreeVaultDialogResult(
                lastMachineName, lastLocationUri,
                originalFileStatus, treeVaultSettings, out dlgShown)) == true)
            {
                WriteToLog($"CheckTreeInTreeVaultCloud: UpdateTreeVaultAccountSettings");

                UpdateTreeVaultAccountSettings(treeVaultSettings);
                return false;
            }

            WriteToLog($"CheckTreeInTreeVaultCloud: big check did not work");
            // The original still exists and the user was never asked, for example the same path on
            // another machine, so the link is left alone.
            if (originalFileStatus == Shared.TreeVault.OriginalFileStatus.Exists && dlgShown == false)
            {
                return false;
            }
            WriteToLog($"CheckTreeInTreeVaultCloud: return true");
            return true;
        }

        /// <summary>
        /// Records the current project path, this computer's name, a SHA-512 hex hash of the
        /// signed-in account name and the account itself as the tree's last use. A null settings
        /// object is ignored.
        /// </summary>
        private static void UpdateTreeVaultAccountSettings(ITreeVaultSettings treeVaultSettings)
        {
            if (treeVaultSettings == null)
            {
                return;
            }

            treeVaultSettings.LastFileLocationURI = new Uri(Shared.Settings.Default.CurrentProject);
            treeVaultSettings.LastMachine = Environment.MachineName;
            // The login is stored hashed, while the account name itself is stored in plain form on
            // the next line.
            treeVaultSettings.LastTreeVaultLogin = HashUtil.GetHash(FTM.Shared.Settings.Default.SCldUN, HashUtil.HashType.SHA512, HashStandard.Hex);
            treeVaultSettings.TreeVaultAccount = FTM.Shared.Settings.Default.SCldUN;
        }

        /// <summary>
        /// Runs the connect dialog on the UI thread through a blocking Invoke, so its result can be
        /// returned to a caller on any thread. dlgShown is always set to true, and the dialog uses
        /// the settings' last location.
        /// </summary>
        private static Boolean? GetConnectCloudCopyTreeVaultDialogResult(
            string lastMachineName, String lastLocationUri,
            Shared.TreeVault.OriginalFileStatus originalFileStatus,
            ITreeVaultSettings treeVaultSettings, out Boolean dlgShown)
        {
            Boolean? dialogResult = null;
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(new Action(
                    delegate ()
                    {
                        dialogResult = ConnectCloudCopyTreeVaultDialog(
                            lastMachineName,
                            treeVaultSettings.LastFileLocationURI);

                    }));
            }
            else
            {
                dialogResult = ConnectCloudCopyTreeVaultDialog(
                    lastMachineName,
                    treeVaultSettings.LastFileLocationURI);

            }

            // Callers test dlgShown later to tell "the user was asked and declined" apart from
            // "the user was never asked".
            dlgShown = true;

            return dialogResult;
        }

        /// <summary>
        /// Decides whether the keep-cloud-copy step is needed for the open tree, based on the
        /// journal's sync id, the version last merged to the cloud, the cloud document's sync
        /// status and where the cloud copy was last opened.
        /// </summary>
        private async Task<Boolean> IsNeededKeepCloudCopyDialog(Boolean isRelinkMode)
        {
            var versionMergedToCloud = TreeVaultJournalProvider?.VersionMergedToCloud;
            var documentSyncId = TreeVaultJournalProvider?.SyncId.ToString();
            // With no link data in the journal, the step is needed only while an open tree has no
            // auto-backup choice yet.
            if (String.IsNullOrEmpty(documentSyncId) || versionMergedToCloud == null)
            {
                // null TreeVaultAutoBackup means no choice yet. Both true and false count as
                // decided.
                var ret = this.TreeVaultSettings != null && this.TreeVaultSettings.TreeVaultAutoBackup == null;

                WriteToLog($"IsNeededKeepCloudCopyDialog: return {ret} 1");
                return ret;
            }

            // The tree carries link data but no cloud document is reachable through the file-sync
            // service, so the step is needed.
            var doc = FileSyncSmkCloudService?.GetDocument();
            if (doc == null)
            {
                WriteToLog($"IsNeededKeepCloudCopyDialog: return true 2");
                return true;
            }


            // The cloud holds a newer version than the one merged here, and the sync service
            // cannot continue from it, so the step is needed.
            if ((await IsLastMergedVersion(doc, versionMergedToCloud)) == false)
            {
                if (FileSyncSmkCloudService?.IsSyncMustBeContinued == false)
                {
                    WriteToLog($"IsNeededKeepCloudCopyDialog: return true 3");
                    return true;
                }
            }

            try
            {
                // Reads where and on which machine the cloud copy was last opened, with a
                // 30-second limit, and lets CheckTreeInTreeVaultCloud decide.
                var resp = await doc.GetModel(TimeSpan.FromSeconds(30));
                var ret = await CheckTreeInTreeVaultCloud(resp?.LastFileLocationURI, resp?.LastMachine, this.TreeVaultSettings, isRelinkMode);

                WriteToLog($"IsNeededKeepCloudCopyDialog: return {ret} 4");

                return ret;
            }
            catch (Exception ex)
            {
                // A forbidden error means this account may not use the document, so the step is
                // needed.
                if (ex.HasErrorCode(CodeEnum.FORBIDDEN))
                {
                    WriteToLog($"IsNeededKeepCloudCopyDialog: Exception FORBIDDEN return true");
                    return true;
                }
                // Any other error falls back to the same rule used when no link data exists.
                var ret = this.TreeVaultSettings != null && this.TreeVaultSettings.TreeVaultAutoBackup == null;

                WriteToLog($"IsNeededKeepCloudCopyDialog: return {ret} 5");

                return ret;
            }
        }

        /// <summary>
        /// Compares the cloud's current sync version with the version last merged here, ignoring
        /// case. A failed status request gives a null model, which compares unequal to any non-null
        /// version, so failures count as "not the last version".
        /// </summary>
        private static async Task<Boolean> IsLastMergedVersion(IDocumentCloudService doc, String versionMergedToCloud)
        {

            SyncStatusResponse model;

            try
            {
                model = await doc.GetSyncStatus(TimeSpan.FromSeconds(30), CancellationToken.None);
            }
            catch
            {
                model = null;
            }
            return String.Equals(model?.Version, versionMergedToCloud, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Ends journaling for the open tree. Any exception is swallowed so that unlinking
        /// continues.
        /// </summary>
        private void SmkCloudUnlinkTree()
        {
            WriteToLog("SmkCloudUnlinkTree:");

            WriteToLog(Environment.StackTrace);

            try
            {
                TreeVaultJournalProvider?.FinishJournaling();

            }
            catch (Exception)
            {
            }
            WriteToLog("SmkCloudUnlinkTree - FINISH");
        }

        /// <summary>
        /// Order matters: sticky notes drop the service first, auto-sync is turned off so no new
        /// sync starts, the running sync is cancelled, and only then does the service leave the
        /// work item, which also disposes it. Wait blocks the caller until the cancellation
        /// completes.
        /// </summary>
        public void RemoveFileSyncSmkCloudService()
        {
            // The sticky-note manager stops using the outgoing service's sticky-note sync before
            // anything else changes.
            if (_dbManager?.StickyNoteManager is FtmStickyNoteManager sn)
            {
                sn.SetStickyNoteSyncServiceProvider(null);
            }

            // Also called from inside the lock in AddFileSyncSmkCloudService and when no service
            // is registered. In that case only the sticky-note and controller steps take effect.
            var fileSync = FileSyncSmkCloudService;
            if (fileSync != null)
            {

                fileSync.AutoSyncEnabled = false;
                // Blocks the calling thread until the cancel task completes.
                fileSync.CancelSyncing().Wait();
                _workItem.Services.Remove<IFileSyncSmkCloudService>();

                fileSync.Dispose();
            }

            // The same object is registered a second time as the controller interface, so that
            // registration and its suspend handler are removed separately.
            var syncControl = _workItem.Services.Get<IFileSyncSmkCloudServiceController>();
            if (syncControl != null)
            {
                syncControl.IsSyncSuspendChanged -= IsSyncSuspendChanged;
                _workItem.Services.Remove<IFileSyncSmkCloudServiceController>();
            }

            WriteToLog("RemoveFileSyncSmkCloudService - FINISH");
        }

        /// <summary>
        /// Creates a file-sync service for the open tree's database, media folder, settings, media
        /// and sticky-note managers, marks it relinked when asked, and registers it.
        /// suspendByCreate leaves it suspended until the caller calls ResumeSync.
        /// </summary>
        private IFileSyncSmkCloudService AddFileSyncSmkCloudService(ICloudSyncService cloudSyncService, Boolean suspendByCreate = false, Boolean isRelinkMode = false)
        {
            var service = cloudSyncService.GetFileSyncService(this.FtmFileDatabase?.IDatabaseManager(), _dbManager?.MediaDirectory, TreeVaultSettings, _dbManager?.NextDB?.DbMediaFileManager, _dbManager?.StickyNoteManager, suspendByCreate, _progressNotifycation);
            // Set before registration, so the service already knows it is relinked when
            // ServicesOnAdded hands it to the file watcher.
            service.IsTreeRelinked = isRelinkMode;

            AddFileSyncSmkCloudService(service);

            WriteToLog("AddFileSyncSmkCloudService - FINISH");

            return service;
        }

        /// <summary>
        /// Replaces whatever file-sync service is registered with the given one and starts a sync.
        /// A null service is ignored, leaving the old one in place.
        /// </summary>
        private void AddFileSyncSmkCloudService(IFileSyncSmkCloudService service)
        {
            if (service == null)
            {
                return;
            }
            // Removal and registration happen under one lock, so two concurrent calls cannot leave
            // two services registered.
            lock (_locker)
            {
                RemoveFileSyncSmkCloudService();

                // The sticky-note provider is switched to the new service before registration,
                // mirroring the order used on removal.
                if (_dbManager?.StickyNoteManager is FtmStickyNoteManager sn)
                {
                    var provider = new StickyNoteSyncServiceProvider(service.StickyNoteSyncService);
                    sn.SetStickyNoteSyncServiceProvider(provider);
                }
                // Registration raises ServicesOnAdded, which makes this the current service and
                // hooks its sync events. Because of that, the SyncNow below is counted by
                // OnSyncOrUploadBegin and OnSyncOrUploadEnd.
                _workItem.Services.Add<IFileSyncSmkCloudService>(service);
                _workItem.Services.Add<IFileSyncSmkCloudServiceController>(service);
                service.IsSyncSuspendChanged += IsSyncSuspendChanged;
                // The returned task is not awaited. Failures arrive through the SyncFailed event
                // handled by OnSyncFailed.
                service.SyncNow(true);
            }

            WriteToLog("AddFileSyncSmkCloudService-1 - FINISH");
        }

        /// <summary>
        /// Runs the create-cloud-tree wizard on the UI thread, calling itself back through a
        /// blocking Invoke when needed, so the wizard's state can be returned to any caller.
        /// </summary>
        private TreeSetupWizardState AskToCreateAntennaTree()
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                // The same pattern is used in AskToInviteGuests and ShowAntennaTreeNotUpToDate:
                // re-entry through a blocking Invoke returns the UI-thread result.
                return (TreeSetupWizardState)FTMForm.Instance.Invoke(new Func<TreeSetupWizardState>(AskToCreateAntennaTree));
            }

            return TreeSetupWizard.CreateAntennaTree(_workItem);
        }

        private TreeSetupWizardState AskToInviteGuests()
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                return (TreeSetupWizardState)FTMForm.Instance.Invoke(new Func<TreeSetupWizardState>(AskToInviteGuests));
            }

            return TreeSetupWizard.InviteGuests(_workItem);
        }

        /// <summary>
        /// Detaches the open tree from the cloud: the sync service is removed, media choices are
        /// reset and journaling is finished.
        /// </summary>
        public void UnlinkTree()
        {
            RemoveFileSyncSmkCloudService();

            if (TreeVaultSettings != null)
            {
                // false, not null, records an explicit "no". The null checks in
                // IsNeededKeepCloudCopyDialog and InitTreeVaultForDocumentInternal therefore stop
                // treating the tree as waiting for a choice.
                TreeVaultSettings.TreeVaultAutoBackup = false;
                TreeVaultSettings.TreeVaultIncludeMedia = null;
                TreeVaultSettings.TreeVaultMediaStartSyncing = false;
            }

            this.SmkCloudUnlinkTree();
            
            WriteToLog("UnlinkTree - FINISH");
        }

        /// <summary>
        /// Mirrors the sync-suspended state onto the change-log cleaner: while sync is suspended,
        /// the cleaner is suspended too.
        /// </summary>
        private void IsSyncSuspendChanged(object sender, Boolean e)
        {
            var dbChangeLogManager = _dbManager?.NextDB?.DbChangeLogManager;
            if (dbChangeLogManager != null)
            {
                dbChangeLogManager.SuspendCleaner = e;
            }
        }

        /// <summary>
        /// Decides whether the open tree should lose its file-sync service (true) or keep it
        /// (false), and on the way may show the outdated-tree dialog, a can't-upload message or the
        /// keep-cloud-copy wizard. checkBetaLimit returns true when the account's document or media
        /// limit is reached.
        /// </summary>
        private async Task<Boolean> CheckForTreeVaultTask(Boolean checkBetaLimit = false, Boolean isRelinkMode = false, Boolean shouldProcessKeepCloudCopy = false)
        {
            if (!IsDbManagerAvailable)
            {
                return true;
            }

            WriteToLog("CheckForTreeVaultTask: 1");

            // While logged out the result starts as true. Only the outdated-journal dialog can
            // change it, and it runs only once per tree because the flag is cleared first.
            if (CloudSyncService?.IsLoggedIn == false)
            {
                var returnResult = true as Boolean?;
                if (_journalOversizeMustBeCheck)
                {
                    WriteToLog($"CheckForTreeVaultTask: _journalOversizeMustBeCheck == true");
                    _journalOversizeMustBeCheck = false;
                    if (DoesJournalContainTooOldRecords())
                    {
                        WriteToLog($"CheckForTreeVaultTask: DoesJournalContainTooOldRecords() == true");
                        // Example: the oldest journal record is four days old. The user picks Log
                        // in, and the login succeeds, so the result becomes null and the logged-in
                        // checks below run. If the login does not succeed, true is returned.
                        switch (ShowAntennaTreeNotUpToDate())
                        {
                            case TreeNotUpToDateNoLoginResult.LogIn:
                                {
                                    WriteToLog("CheckForTreeVaultTask: TreeNotUpToDateNoLoginResult.LogIn");
                                    if (CloudSyncService?.IsLoggedIn == true)
                                    {
                                        returnResult = null;
                                        break;
                                    }

                                    break;
                                }
                            case TreeNotUpToDateNoLoginResult.DontUseAsSourceTree:
                                {
                                    
                                    WriteToLog("CheckForTreeVaultTask: TreeNotUpToDateNoLoginResult.DontUseAsSourceTree");

                                    WriteToLog($"CheckForTreeVaultTask: UnlinkTree()");
                                    this.UnlinkTree();
                                    returnResult = false;
                                    break;
                                }
                            case TreeNotUpToDateNoLoginResult.Cancel:
                                {
                                    WriteToLog("CheckForTreeVaultTask: TreeNotUpToDateNoLoginResult.Cancel");
                                    returnResult = false;
                                    break;
                                }
                            // A result outside the three known choices leaves the result at true.
                            default:
                                {
                                    WriteToLog("CheckForTreeVaultTask: default");
                                    break;
                                }
                        }
                    }
                }

                WriteToLog($"CheckForTreeVaultTask: returnResult.HasValue-{returnResult.HasValue}");

                if (returnResult.HasValue)
                {
                    return returnResult.Value;
                }
            }
            else
            {
                WriteToLog($"CheckForTreeVaultTask: else if (CloudSyncService?.IsLoggedIn == false)");
            }
            WriteToLog($"CheckForTreeVaultTask: returnResult.HasValue-{FTM.Shared.Settings.Default.TreeVaultEnabled}");

            // With TreeVault disabled, or with no journal provider, the service is removed.
            if ((FTM.Shared.Settings.Default.TreeVaultEnabled == false))
            {
                return true;
            }

            WriteToLog($"CheckForTreeVaultTask: TreeVaultJournalProvider == null-{TreeVaultJournalProvider == null}");

            if (TreeVaultJournalProvider == null)
            {
                return true;
            }

            // This await can take a long time, so the tree's availability, storage and settings
            // are checked again afterwards.
            var isNeededKeepCloudCopyDialog = await IsNeededKeepCloudCopyDialog(isRelinkMode);

            WriteToLog($"CheckForTreeVaultTask: isNeededKeepCloudCopyDialog - {isNeededKeepCloudCopyDialog}, IsDbManagerAvailable - {IsDbManagerAvailable}, FtmFileDatabase == null - {FtmFileDatabase == null}, _dbManager?.NextDB == null-{_dbManager?.NextDB == null}");
            if (_dbManager?.NextDB == null || !IsDbManagerAvailable || FtmFileDatabase == null)
            {
                WriteToLog($"CheckForTreeVaultTask: FINISH 1");
                return true;
            }

            if (TreeVaultSettings == null)
            {
                WriteToLog($"CheckForTreeVaultTask: FINISH 2");
                return true;
            }

            // The auto-backup choice is made and no keep-cloud-copy step is needed, so the service
            // stays. When the media choice is still unset, the upgrade dialog may ask for it.
            if (TreeVaultSettings.TreeVaultAutoBackup != null && isNeededKeepCloudCopyDialog == false)
            {
                if (shouldProcessKeepCloudCopy && TreeVaultSettings.TreeVaultIncludeMedia == null)
                {
                    ShowUpgradeAntennaTreeDialog();
                }
                WriteToLog($"CheckForTreeVaultTask: FINISH 3");
                return false;
            }

            CannotCreateDocumentReason? cannotCreateDocumentReason = null;

            // The tree's database size, media size and record count are sent to the limit check.
            var treeSize = CloudSyncService.Documents.CalculateTreeSize(_dbManager.NextDB.Storage, _dbManager.MediaDirectory);
            var documentSize = treeSize.DbSize;
            var mediaSize = treeSize.MediaSize;
            var totalRecordCount = treeSize.TotalRecordCount;
            try
            {
                if (checkBetaLimit)
                {
                    var result = await CloudSyncService.Documents.CanCreateDocument(
                        documentSize, mediaSize, totalRecordCount, CancellationToken.None);

                    cannotCreateDocumentReason = result;

                    WriteToLog($"CheckForTreeVaultTask: cannotCreateDocumentReason-{cannotCreateDocumentReason}");

                    // Only document or media limits make the check return true here. Other reasons
                    // are kept for the decision below.
                    if (cannotCreateDocumentReason.HasValue && (cannotCreateDocumentReason.Value == CannotCreateDocumentReason.DocumentLimitReached ||
                        cannotCreateDocumentReason == CannotCreateDocumentReason.MediaLimitReached))
                    {
                        return true;
                    }
                }
            }
            catch (Exception ex)
            {
                WriteToLog("CheckForTreeVaultTask: excepttion1-" + ex.ToString());
                return true;
            }

            var downloadAggregatorService = _workItem.Services.Get<ITreeDownloadAggregatorService>();
            WriteToLog($"CheckForTreeVaultTask: downloadAggregatorService.HasAnyDownloads-{downloadAggregatorService.HasAnyDownloads}");
            // Uploading is refused while any tree download is still running.
            if (!downloadAggregatorService.HasAnyDownloads)
            {
                // Without checkBetaLimit the limit has not been asked for yet, so it is asked
                // here. Errors leave the reason unset.
                if (!cannotCreateDocumentReason.HasValue)
                {
                    try
                    {
                        var result = await CloudSyncService.Documents.CanCreateDocument(
                             documentSize, mediaSize, totalRecordCount, CancellationToken.None);

                        cannotCreateDocumentReason = result;
                    }
                    catch { }
                }

                // The delete dialog is shown only when the document limit is reached, and the
                // wizard runs only if the user then agrees to delete. In any other case the wizard
                // runs directly.
                if (shouldProcessKeepCloudCopy && (cannotCreateDocumentReason != CannotCreateDocumentReason.DocumentLimitReached ||
                      _workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>().ShowDeleteTreeDialog(HandleReplaceTree)))
                {
                    await ProcessKeepCloudCopy();
                }
            }
            else
            {
                // Either way the method returns false, so the current service is kept.
                ShowMsgImpossibleToUploadTree();
            }

            WriteToLog("CheckForTreeVaultTask: return false");
            return false;
        }

        /// <summary>
        /// Uses a blocking Invoke, so the caller continues only after the user closes the message.
        /// </summary>
        private void ShowMsgImpossibleToUploadTree()
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(new Action(ShowMsgImpossibleToUploadTreeImpl));
                return;
            }

            ShowMsgImpossibleToUploadTreeImpl();
        }

        private void ShowMsgImpossibleToUploadTreeImpl()
        {
            var buttonLink = UI.Common.Helpers.FTMTreeVaultMessageBoxPredefinedButtonInfoFactory.CreateGetAssistance();
            var cancelButton = FTM.Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel();
            var msgbox = ((IMessageBoxService)_workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()
                    ).CreateStandardDialog(GlobalStrings.TreeVaultCloudServices,
                        GlobalStrings.CannotUploadToTreeVault, GlobalStrings.UploadToTreeVaultFailedMessageReasonOtherProccess1,
                        MessageBoxService.Image.Error, new [] { buttonLink, cancelButton}, buttonLink, Process.GetCurrentProcess().MainWindowHandle);
            msgbox.ShowDialog();
        }

        /// <summary>
        /// Asks for a media choice on a tree whose choice is still unset, but only when a sync
        /// service exists and the open file is the original cloud-linked file. Runs on the UI
        /// thread, re-entering itself through Invoke. Because this method is async void, that
        /// Invoke returns at its first await.
        /// </summary>
        private async void ShowUpgradeAntennaTreeDialog()
        {
            WriteToLog("ShowUpgradeAntennaTreeDialog - Before invoke");

            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(new Action(ShowUpgradeAntennaTreeDialog));
                return;
            }
            WriteToLog("ShowUpgradeAntennaTreeDialog - After invoke");

            try
            {
                // An exception from the TreeVaultSettings access or from any later step is caught
                // below and only logged.
                if (TreeVaultSettings.TreeVaultIncludeMedia == null && FileSyncSmkCloudService != null)
                {
                    var eofw = _workItem.Services.Get<IExistenceOriginalFileWatcher>();
                    var isOriginalFileInFTM = false;
                    if (eofw != null)
                    {
                        if (eofw.IsCheckInProgress)
                        {
                            await eofw.CheckExistenceImmediately();
                        }

                        // The file path is compared case-insensitively. A copy of the tree opened
                        // from another path is left alone.
                        isOriginalFileInFTM = eofw.OriginalFileStatus == Shared.TreeVault.OriginalFileStatus.Exists &&
                                             _dbManager.FileName.Equals(eofw.OriginalFilePath, StringComparison.OrdinalIgnoreCase);
                    }

                    if(!isOriginalFileInFTM)
                    {
                        return;
                    } 

                    // Waits for any running welcome wizard, so that two wizards never show at
                    // once.
                    await TV2WelcomeWizardDialogViewModel.WizardActiveTask;
                    var state = UI.Common.TreeVaultTreeSetup.TreeSetupWizard.UpgradeAntennaTree(_workItem);
                    TreeVaultSettings.TreeVaultIncludeMedia = state.IncludeMedia;
                    // When media is included, a non-modal notice tells the user that media uploads
                    // in the background. Errors while showing it are ignored.
                    if (state.IncludeMedia == true)
                    {
                        void ShowWindow()
                        {
                            try
                            {
                                var btnClose = Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateClose();
                                var dialog = ((IMessageBoxService)_workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).CreateStandardDialog(
                                    GlobalStrings.TreeVaultCloudServices,
                                    GlobalStrings.UploadingMediaInBackgroundTitleWindow,
                                    GlobalStrings.UploadingMediaInBackgroundTVMessage,
                                    MessageBoxService.Image.Information,
                                    new[] { btnClose }, btnClose, Process.GetCurrentProcess().MainWindowHandle);

                                dialog.Show();
                            }
                            catch { }
                        }

                        if (FTMForm.Instance.InvokeRequired)
                        {
                            FTMForm.Instance.Invoke((Action)ShowWindow);
                        }
                        else
                        {
                            ShowWindow();
                        }
                    }

                    var guestListActionTask = SelectGuestListAction(state.GuestListAction);

                    // A task created but never started would never complete, so it is started
                    // before being awaited.
                    if(guestListActionTask.Status == TaskStatus.Created)
                        guestListActionTask.Start();

                    await guestListActionTask;
                }
            }
            catch (Exception tex2)
            {
                WriteToLog($"ShowUpgradeAntennaTreeDialog - ex-{tex2}");
            }

            WriteToLog("ShowUpgradeAntennaTreeDialog - FINISH");
        }

        /// <summary>
        /// Runs the sharing view with the chosen guest-list action passed through the root work
        /// item's state. A null action does nothing. The work completes synchronously, so the
        /// returned task has already finished.
        /// </summary>
        private Task SelectGuestListAction(GuestListActions? guestListAction)
        {
            if(guestListAction == null)
            {
                return Task.CompletedTask;
            }

            var rootWorkItem = _workItem.RootWorkItem;
            rootWorkItem.State["SelectedGuestListAction"] = guestListAction;
            try
            {
                rootWorkItem.Commands["TreeSharing_View"].Execute();
            }
            finally
            {
                // Cleared in finally, so a later run of the sharing view does not see an old
                // action.
                rootWorkItem.State["SelectedGuestListAction"] = null;
            }

            WriteToLog("SelectGuestListAction  FINISHED");

            return Task.CompletedTask;
        }

        /// <summary>
        /// Runs the action and then, if it changed the user from logged out to logged in, runs the
        /// cloud check with the limit test. A state that was null before, or no change, skips the
        /// check.
        /// </summary>
        public async void CheckForTreeVaultIfNeeded(Action action)
        {
            var cloudSyncService = CloudSyncService;
            var isLoggedIn = cloudSyncService?.IsLoggedIn;

            action?.Invoke();

            // Example: the user signs in inside the wizard opened by LaunchTreeVault. isLoggedIn
            // was false and is now true, so CheckForTreeVault runs.
            if (isLoggedIn == false && cloudSyncService?.IsLoggedIn == true)
            {
                await CheckForTreeVault(false, true);
            }
            WriteToLog("CheckForTreeVaultIfNeeded  FINISHED");
        }

        /// <summary>
        /// Runs or joins the single shared check, then acts on its result. True removes the
        /// service. Otherwise the tree's account is updated if it differs from the signed-in one.
        /// Otherwise an expired plan with an outdated journal shows a notice.
        /// </summary>
        public async Task CheckForTreeVault(Boolean documentNotFound = false, Boolean checkBetaLimit = false, Boolean isRelinkMode = false, Boolean shouldProcessKeepCloudCopy = false)
        {
            // documentNotFound waits for any running check and then always starts a fresh one,
            // ignoring shouldProcessKeepCloudCopy.
            if (documentNotFound)
            {
                if (_checkingForTreeVaultTask != null)
                {
                    await _checkingForTreeVaultTask;
                }

                _checkingForTreeVaultTask = CheckForTreeVaultTask(checkBetaLimit, isRelinkMode);
            }
            else if (_checkingForTreeVaultTask?.IsCompleted ?? true)
            {
                // Without documentNotFound, a check is started only when none is running.
                // Otherwise the running one, possibly a re-upload, is awaited and its result used.
                _checkingForTreeVaultTask = CheckForTreeVaultTask(checkBetaLimit, isRelinkMode, shouldProcessKeepCloudCopy);
            }

            if (await _checkingForTreeVaultTask)
            {
                RemoveFileSyncSmkCloudService();
            }
            else if (TreeVaultSettings?.TreeVaultAccount != FTM.Shared.Settings.Default.SCldUN)
            {
                // Comparing with != treats a null account on the tree as different, so it is
                // replaced by the signed-in account.
                UpdateTreeVaultAccountSettings(TreeVaultSettings);
            }
            else if(_journalOversizeMustBeCheck && FileSyncSmkCloudService != null)
            {
                // The flag is cleared before the work and restored if the expiration update
                // throws, so a failed attempt is tried again at the next check.
                this._journalOversizeMustBeCheck = false;
                if (DoesJournalContainTooOldRecords())
                {
                    try
                    {
                        await this._expirationHandler.UpdateIsExpired();
                        if (this._expirationHandler.IsExpired)
                        {
                            ShowAntennaTreeNotUpToDateExpired();
                        }
                    }
                    catch (Exception)
                    {
                        this._journalOversizeMustBeCheck = true;
                    }
                }
            }

            WriteToLog("CheckForTreeVault  FINISHED");
        }

        /// <summary>
        /// Given to the login UI as its post-login callback. It initialises only an open tree that
        /// has no auto-backup choice yet and has not been initialised.
        /// </summary>
        private void InitTreeVaultForDocumentInternal()
        {
            var treeVaultSettings = _dbManager?.Settings;

            if (treeVaultSettings != null)
            {
                if (treeVaultSettings.TreeVaultAutoBackup == null)
                {
                    if (!_isOpenedTreeInitialized)
                    {
                        InitTreeVaultForDocument();
                    }
                }
            }

            WriteToLog("InitTreeVaultForDocumentInternal  FINISHED");
        }

        /// <summary>
        /// A tree coming from the restore controller starts with the alert not yet shown. Any other
        /// tree is treated as already alerted.
        /// </summary>
        public void SetFromRestoreController(Boolean isFromRestore)
        {
            _isFromRestoreController = isFromRestore;
            _isDetectedAndShowedAlert = !_isFromRestoreController;
        }

        /// <summary>
        /// Links the open tree to the cloud after opening or login. It waits for any initialise
        /// waiter and for the splash screen, continues or starts syncing for a journaling tree, and
        /// then runs the shared cloud check. Nothing happens offline.
        /// </summary>
        public async void InitTreeVaultForDocument(Boolean shouldProcessKeepCloudCopy = false, Boolean loginStateChangedReason = false)
        {
            // Cleared first, so state-change handlers that fire during the awaits below see the
            // tree as not initialised.
            _isOpenedTreeInitialized = false;
                var tvInitializeWaiter = _workItem.Services.Get<UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.Behaviours.ITreeVaultInitializeWaiter>();
                if (tvInitializeWaiter is not null)
                {
                    await tvInitializeWaiter.GetWaiter();
                }

            if (ConnectionManager?.ConnectionState == FTM.Connectivity.ConnectionState.Online)
            {
                try
                {
                    // A relinked tree name marks the document as not created by this application,
                    // and the check below runs in relink mode.
                    var isDocumentNotCreatedByFTM = !String.IsNullOrEmpty(_relinkedTreeName);

                    Boolean? isRenamingFile = null;
                    // Only for a restored tree whose shared cloud document is known while the user
                    // is logged in. A document name there marks the tree as being renamed.
                    if (!isDocumentNotCreatedByFTM && _isFromRestoreController)
                    {
                        if (_tvFileWatcher?.SharedDocModel != null && _isDetectedAndShowedAlert == false && CloudSyncService.IsLoggedIn)
                        {
                            var docName = _tvFileWatcher.SharedDocModel?.DocName;
                            isRenamingFile = !String.IsNullOrEmpty(docName);
                        }
                    }

                    this._uploadInBackgroundController.ClearDefSettings();

                    var journalProvider = this.TreeVaultJournalProvider;

                    IFileSyncSmkCloudServiceController fileSyncService = null;
                    try
                    {
                        if (TreeVaultSettings != null)
                        {
                            // Settings changes now reach SettingsOnTreeVaultChanged.
                            // OnCloseFtmDatabase removes this handler.
                            TreeVaultSettings.TreeVaultChanged += SettingsOnTreeVaultChanged;
                        }

                        Boolean shouldNotifySync = true;
                        if (journalProvider?.IsJournaling == true && CloudSyncService.IsLoggedIn)
                        {
                            // An interrupted upload is continued unless another upload is already
                            // running. Otherwise a suspended file-sync service is added.
                            if (SmkCloudTreeUploadService.UploadingCanBeContinued(TreeVaultJournalProvider))
                            {
                                if (!SmkCloudTreeUploadService.IsUploading)
                                {
                                    fileSyncService = await ContinueUpload();
                                    // If the upload cannot be continued (a null service), the
                                    // cloud check below is skipped.
                                    shouldNotifySync = fileSyncService != null;
                                }
                            }
                            else
                            {
                                // A login-triggered run keeps an existing service instead of
                                // replacing it.
                                if (!loginStateChangedReason || FileSyncSmkCloudService == null)
                                    fileSyncService = AddFileSyncSmkCloudService(CloudSyncService, suspendByCreate: true, isRelinkMode: isDocumentNotCreatedByFTM);
                            }
                        }

                        // The check may show dialogs, so it waits until the splash screen has
                        // closed.
                        await WaitWhileSplashFormClosed();

                        if (shouldNotifySync && ConnectionManager?.ConnectionState == FTM.Connectivity.ConnectionState.Online)
                        {
                            await CheckForTreeVault(false, true, isDocumentNotCreatedByFTM, shouldProcessKeepCloudCopy);
                        }
                    }
                    finally
                    {
                        // Resumes the service created suspended above even when the check throws,
                        // so syncing is not left suspended.
                        fileSyncService?.ResumeSync();
                    }

                    // Left false after a connection error, so clearing the error triggers
                    // CloudSyncSrv_HasConnectionErrorChanged, which runs initialisation again.
                    if (CloudSyncService?.HasConnectionError != true)
                    {
                        _isOpenedTreeInitialized = true;
                    }

                    if (FileSyncSmkCloudService != null)
                    {
                        ShowLogInTVReminder();
                    }

                    if (isRenamingFile == true && _isDetectedAndShowedAlert == false && CloudSyncService.IsLoggedIn)
                    {
                        _isDetectedAndShowedAlert = true;
                    }

                    this.WriteToLog("InitTreeVaultForDocument  FINISHED");
                }
                catch (Exception exc1)
                {
                    this.WriteToLog($"InitTreeVaultForDocument  exception1-{exc1}");
                }
            }
            else
            {
                this.WriteToLog($"InitTreeVaultForDocument  ConnectionManager.ConnectionState  - Offline");
            }

            this.WriteToLog("InitTreeVaultForDocument  FINISHED");
        }

        /// <summary>
        /// Waits only while the splash form is still open. OnSplashScreenClosed completes the wait,
        /// and the source is dropped afterwards.
        /// </summary>
        private async Task WaitWhileSplashFormClosed()
        {
            if (FTMApplication.splashForm.IsFormClosed == false)
            {
                _tcs = new TaskCompletionSource<bool>();
                await _tcs.Task;
                _tcs = null;
            }
        }

        /// <summary>
        /// Continues an interrupted upload of the open tree and returns a new suspended file-sync
        /// service on success. Cancellation or any failure returns null.
        /// </summary>
        private async Task<IFileSyncSmkCloudServiceController> ContinueUpload()
        {
            var tvjournalProv = this.FtmFileDatabase.IDatabaseManager().GetTreeVaultJournalProvider();
            // The sync id is read before the upload, so the exception handler can still be given
            // it after a failure.
            var syncId = tvjournalProv.GuidToServerString(tvjournalProv.SyncId);
            try
            {
                await SmkCloudTreeUploadService.ContinueUploading(
                     this.FtmFileDatabase.IDatabaseManager(),
                     this._dbManager.NextDB.DbMediaFileManager,
                     this._dbManager.StickyNoteManager,
                     this._dbManager.MediaDirectory,
                     this.TreeVaultSettings,
                     _progressNotifycation);

                // suspendByCreate: the caller resumes the service in its finally block.
                return AddFileSyncSmkCloudService(CloudSyncService, suspendByCreate: true, isRelinkMode: false);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                this.WriteToLog($"ContinueUpload  exceptrion1-{ex}");

                var processResult = await this._exceptionHandler.ProcessTreeVaultException(ex, syncId);

                // When the handler asks for a repeat, a fresh backup is started with isRepeat
                // true, so CreateBackup's upload does not loop again.
                var startNew = processResult.NeedRepeat;
                try
                {
                    if (startNew)
                    {
                        this.CreateBackup(true);
                    }
                }
                catch (Exception ex2)
                {
                    this.WriteToLog($"ContinueUpload  exceptrion2-{ex2}");
                }
            }

            this.WriteToLog("ContinueUpload  FINISHED");

            return default;
        }

        /// <summary>
        /// Backs the SmkCloudCreateBackup command. With no cloud copy yet it uploads the tree for
        /// the first time. With one, it syncs if the cloud document still exists and otherwise
        /// hands the missing document to the service.
        /// </summary>
        public async void CreateBackup(Boolean isRepeat = false)
        {
            // The command's Disabled status doubles as a guard against running twice at once.
            if (_workItem.Commands["SmkCloudCreateBackup"].Status == CommandStatus.Disabled ||
                ConnectionManager?.ConnectionState != FTM.Connectivity.ConnectionState.Online)
            {
                return;
            }
            // Disabled for the whole run and enabled again in finally, even when the user is
            // logged out or the run throws.
            _workItem.Commands["SmkCloudCreateBackup"].Status = CommandStatus.Disabled;
            try
            {
                if (CloudSyncService?.IsLoggedIn != true)
                {
                    return;
                }

                var currentService = FileSyncSmkCloudService;
                if (currentService == null)
                {
                    _initialBackupUploadTask = SmkCloudCreateInitialBackup(isRepeat);
                    await _initialBackupUploadTask;
                }
                else
                {
                    // A null status counts as a missing document.
                    var documentStatus = await currentService.GetDocument().GetDocumentStatus();
                    if (documentStatus?.Exists == true)
                    {
                        await currentService.SyncNow(true);
                    }
                    else
                    {
                        currentService.ProcessDocumentNotFoundOnTreeVault();
                    }
                }

            }
            catch (Exception ex)
            {
                ExceptionToUserMessageAdapter.Process(ex);
            }
            finally
            {
                // Re-enables the command and clears the upload task after every path, including
                // errors, which go to ExceptionToUserMessageAdapter.
                _workItem.Commands["SmkCloudCreateBackup"].Status = CommandStatus.Enabled;
                _initialBackupUploadTask = null;
            }
            WriteToLog("CreateBackup    FINISHED");
        }

        /// <summary>
        /// Prepares the tree's settings for a first upload, uploads it and swaps in the resulting
        /// file-sync service. Nothing happens without an upload service or settings.
        /// </summary>
        private async Task SmkCloudCreateInitialBackup(Boolean isRepeat)
        {
            if (SmkCloudTreeUploadService == null)
            {
                return;
            }

            if (TreeVaultSettings == null)
            {
                return;
            }

            // The home-person step and the location, machine and login stamps are written before
            // the upload, so the uploaded tree carries them.
            FixHomePersonSetting();
            TreeVaultSettings.LastFileLocationURI = GetLastFileLocationUri();
            TreeVaultSettings.LastMachine = Shared.Utils.GetComputerName();
            TreeVaultSettings.LastTreeVaultLogin = HashUtil.GetHash(FTM.Shared.Settings.Default.SCldUN, HashUtil.HashType.SHA512, HashStandard.Hex);

            // The previous account is kept, so TryUpload can put it back if the upload fails.
            var prevOwner = TreeVaultSettings.TreeVaultAccount;

            TreeVaultSettings.TreeVaultAccount = FTM.Shared.Settings.Default.SCldUN;

            // The upload's file name comes from the work item state, with any directory and
            // extension removed.
            var fileName = Path.GetFileNameWithoutExtension((String)_workItem.State["SmkCloudCreateBackupFileName"]);

            var service = await TryUpload(
                fileName,
                prevOwner,
                isRepeat);

            // Only a successful upload replaces the registered service and turns sticky notes on.
            // Auto-sync is refreshed once the service is registered.
            if (service != null)
            {
                RemoveFileSyncSmkCloudService();

                AddFileSyncSmkCloudService(service);
                service.UpdateAutoSyncEnabled();

                FTM.Shared.Settings.Default.ShowStickyNotes = true;
            }

            WriteToLog("SmkCloudCreateInitialBackup  FINISHED");
        }

        /// <summary>
        /// Uploads the open tree as the account's new cloud copy named fileName and returns its
        /// sync service, not yet registered; null when the upload fails. A failure puts the tree's
        /// account back to prevOwner and goes to the exception handler, which may ask to upload
        /// once more (not again on a repeat).
        /// </summary>
        private async Task<IFileSyncSmkCloudService> TryUpload(String fileName, String prevOwner, Boolean isRepeat)
        {
            try
            {
                await SmkCloudTreeUploadService.Upload(
                    this.FtmFileDatabase?.IDatabaseManager(),
                    _dbManager.NextDB.DbMediaFileManager,
                    _dbManager.StickyNoteManager,
                    _dbManager.MediaDirectory,
                    TreeVaultSettings,
                    fileName,
                    _progressNotifycation);

                // Built with suspendByCreate false, so it starts unsuspended once registered.
                return CloudSyncService.GetFileSyncService(this.FtmFileDatabase?.IDatabaseManager(), _dbManager?.MediaDirectory, TreeVaultSettings, _dbManager?.NextDB?.DbMediaFileManager, _dbManager?.StickyNoteManager, false, _progressNotifycation);
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                WriteToLog($"TryUpload  exception-{ex}");
                if (TreeVaultSettings != null)
                {
                    TreeVaultSettings.TreeVaultAccount = prevOwner;
                }

                var processResult = await this._exceptionHandler.ProcessTreeVaultException(ex, null);
                if (processResult.NeedRepeat && !isRepeat)
                {
                    // Example: the first upload fails and the handler asks to repeat. The second
                    // call has isRepeat true, so a second failure returns null and does not
                    // recurse further.
                    return await TryUpload(fileName, prevOwner, true);
                }
            }

            return null;
        }

        /// <summary>
        /// Prepares the home-person picture for upload. An existing picture, or a tree with no
        /// specific home person, has a non-PNG picture replaced by a bitmap copy. Otherwise, if the
        /// home person has a photo, SetHomePerson is called again with the same person.
        /// </summary>
        private void FixHomePersonSetting()
        {
            if (_dbManager.HomePersonPicture != null ||
                _dbManager.HomePerson == PersonID.None || _dbManager.HomePerson == PersonID.Any)
            {
                if (!Shared.ImageUtils.ImageUtilsProcessor.IsPngImage(_dbManager.HomePersonPicture))
                {
                    _dbManager.HomePersonPicture =  Shared.ImageUtils.ImageUtilsProcessor.SafeCloneImageToBitmap(_dbManager.HomePersonPicture) as System.Drawing.Image; 
                }
                return;
            }

            // A home person without a photo needs no change.
            if (_dbManager.People.Get(_dbManager.HomePerson)?.Photo == null)
            {
                return;
            }

            _dbManager.SetHomePerson(_dbManager.HomePerson);
            WriteToLog("FixHomePersonSetting  FINISHED");
        }

        /// <summary>
        /// Deletes one of the account's cloud trees to make room for a new upload. It returns the
        /// deletion's result, true when the account has no documents, and false when there is no
        /// document manager or on any exception.
        /// </summary>
        private async Task<Boolean> HandleReplaceTree(Boolean? keepGuests, IList<long> resetSNPersonIDs)
        {
            try
            {
                var documentManager = this.CloudSyncService?.Documents;
                if (documentManager == null)
                {
                    return false;
                }

                var result = await documentManager.GetListOfDocuments(TimeSpan.Zero);
                if (result?.Count > 0)
                {
                    // A document whose database was already uploaded is preferred. Otherwise the
                    // first one listed is used, and only one document is deleted.
                    var documentModel = result.FirstOrDefault(x => x.DatabaseAlreadyUploaded) ?? result.FirstOrDefault();
                    if (documentModel != null)
                    {
                        return await NewBackupVM.DeleteFromTreeVault(_workItem, documentModel.SyncId, false, documentModel.DocName, keepGuests, resetSNPersonIDs);
                    }
                }

                WriteToLog("HandleReplaceTree FINISHED");
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Parameterless form passed to the exception handler and to the delete-tree dialog as
        /// their replace callback: guests are not kept and no sticky-note persons are reset.
        /// </summary>
        private Task<Boolean> HandleReplaceTree()
        {
            return HandleReplaceTree(null, null);
        }

        /// <summary>
        /// Returns the open tree's file name as an absolute URI, or null when it cannot be formed
        /// as one.
        /// </summary>
        private Uri GetLastFileLocationUri()
        {
            this.WriteToLog("GetLastFileLocationUri START");
            Uri fileUri = null;
            try
            {
                fileUri = new Uri(FtmFileDatabase.FileName, UriKind.Absolute);
            }
            catch (Exception)
            {
            }

            return fileUri;
        }

        /// <summary>
        /// Releases WaitWhileSplashFormClosed. TrySetResult does nothing when no wait is pending or
        /// the wait was already released.
        /// </summary>
        public void OnSplashScreenClosed()
        {
            _tcs?.TrySetResult(true);
        }

        /// <summary>
        /// Detaches the settings handler added by InitTreeVaultForDocument and disposes the
        /// registered file-sync service before the tree closes.
        /// </summary>
        public void OnCloseFtmDatabase()
        {
            if (this.TreeVaultSettings != null)
            {
                this.TreeVaultSettings.TreeVaultChanged -= SettingsOnTreeVaultChanged;
            }
            this.FileSyncSmkCloudService?.Dispose();
        }

        /// <summary>
        /// Starts a first backup when TreeVault is enabled, no file-sync service exists and the
        /// tree's auto backup has just become true. In every case it refreshes auto-sync on the
        /// current service.
        /// </summary>
        private void SettingsOnTreeVaultChanged()
        {
            if (IsDbManagerAvailable == false)
            {
                return;
            }

            // This is how ReUpload's setting of auto backup to true, with the service removed
            // beforehand, leads to the SmkCloudCreateBackup command.
            if (FTM.Shared.Settings.Default.TreeVaultEnabled && FileSyncSmkCloudService == null)
            {
                var treeVaultSettings = this._dbManager?.Settings;
                if (treeVaultSettings != null)
                {
                    if (treeVaultSettings.TreeVaultAutoBackup == true)
                    {
                        this._workItem.Commands["SmkCloudCreateBackup"].Execute();
                    }
                }
            }

            // Checked again because the executed command runs other code that may close or dispose
            // the tree.
            if (IsDbManagerAvailable == false)
            {
                return;
            }

            FileSyncSmkCloudService?.UpdateAutoSyncEnabled();
        }

        /// <summary>
        /// While true, a login skips the expiration check, so the expiration card does not compete
        /// with the scheduled welcome wizard. A logout clears it.
        /// </summary>
        internal Boolean TV2WelcomeWizardScheduled { get; set; }

        /// <summary>
        /// Shows the expiration card for the account uid at most once per state, unless the user
        /// asked for renewal reminders. Returns true when a card was shown, false when one was
        /// skipped, and null for no uid, neither state, or an error.
        /// </summary>
        private Boolean? ShowTVExpirationCard(String uid, Boolean? isExpired, Boolean? isAboutToExpire)
        {
            void ShowTVExpirationCard(TV2WelcomeWizardLastStep firstStep)
            {
                TV2WelcomeWizardDialog.CreateWithOwnerHandle(FTMForm.Instance.Handle, _workItem, firstStep, true).ShowDialog();
            }

            try
            {
                if (!String.IsNullOrEmpty(uid))
                {
                    var alreadyShown = RegistrationTools.GetTVExpirationCardShownFlag(uid);

                    // Expired is checked before about-to-expire, so an expired account never sees
                    // the earlier card. Example: flag AboutToExpire, now expired: the card shows
                    // and the flag becomes Expired. The next call returns false unless reminders
                    // are on.
                    if (isExpired.GetValueOrDefault())
                    {
                        if (alreadyShown != TVExpirationCardShown.Expired || FTM.Shared.Settings.Default.RemindToRenewTVSubscription)
                        {
                            ShowTVExpirationCard(TV2WelcomeWizardLastStep.ExpirationCard);
                            RegistrationTools.SetTVExpirationCardShownFlag(uid, TVExpirationCardShown.Expired);
                            return true;
                        }

                        return false;
                    }

                    if (isAboutToExpire.GetValueOrDefault())
                    {
                        if (alreadyShown != TVExpirationCardShown.AboutToExpire || FTM.Shared.Settings.Default.RemindToRenewTVSubscription)
                        {
                            ShowTVExpirationCard(TV2WelcomeWizardLastStep.AboutToExpireCard);
                            RegistrationTools.SetTVExpirationCardShownFlag(uid, TVExpirationCardShown.AboutToExpire);
                            return true;
                        }

                        return false;
                    }
                }
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }

            // Cancellation and every other exception also end here with null.
            return null;
        }

        /// <summary>
        /// Refreshes auto-sync on any file-sync service registered when the application starts.
        /// </summary>
        public void OnStartFtm()
        {
            _workItem.Services.Get<IFileSyncSmkCloudService>()?.UpdateAutoSyncEnabled();
        }

        /// <summary>
        /// Turns on auto-sync for the registered service and forces a fresh expiration check that a
        /// later call can cancel.
        /// </summary>
        public async void EnableTreeVault()
        {
            // The previous run's check is cancelled and its source replaced before anything else,
            // so even an early return leaves a fresh token.
            _enableTreeVaultCancellationTokenSource?.Cancel();
            _enableTreeVaultCancellationTokenSource?.Dispose();
            var recreateCts = new CancellationTokenSource();
            _enableTreeVaultCancellationTokenSource = recreateCts;

            if (FileSyncSmkCloudService == null)
            {
                return;
            }

            try
            {
                FileSyncSmkCloudService.EnableAutoSync();

                await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate, recreateCts.Token);
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }
            WriteToLog("EnableTreeVault  FINISHED");
        }

        public void ManageTreeVaultSubscription()
        {
            _workItem.Commands["ManageTreeVaultSubscription"].Execute();
        }

        /// <summary>
        /// Opens the TreeVault wizard owned by the first open WinForms form, and runs the cloud
        /// check if the user signs in while it is open.
        /// </summary>
        public void LaunchTreeVault()
        {
            var wizard = new WizardDialog(LaunchTreeVaultSettings);

            // EnsureHandle creates the WPF window's handle before the owner is set, since the
            // owner is set through the interop helper.
            var interopHln = new WindowInteropHelper(wizard);
            interopHln.EnsureHandle();


            interopHln.Owner = System.Windows.Forms.Application.OpenForms[0]?.Handle ?? IntPtr.Zero;

            CheckForTreeVaultIfNeeded(() =>
            {
                wizard.ShowDialog();
            });
            WriteToLog("LaunchTreeVault  FINISHED");
        }

        public void LaunchTreeVaultSettings()
        {
            ((MyCommand)_workItem.Commands["Preferences"]).Execute(new UI.Common.OpenPreferencesEventArgs { ShowTreeVaultTab = true });
        }

        /// <summary>
        /// When the system suspends, a running upload is cancelled with the network-status reason.
        /// </summary>
        private void SystemEvents_PowerModeChanged(object sender, PowerModeChangedEventArgs e)
        {
            if (e.Mode == PowerModes.Suspend)
            {
                if (SmkCloudTreeUploadService?.IsUploading ?? false)
                {
                    SmkCloudTreeUploadService.Cancel(CancellationReason.NetworkStatus);
                }
            }
        }

        /// <summary>
        /// Publishes a status message globally on the StatusUpdate topic, always from the UI
        /// thread, posting the call when needed.
        /// </summary>
        private void UpdateStatus(FtmStatusMessage msg)
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.BeginInvoke(new Action(
                    delegate ()
                    {
                        _workItem.EventTopics[@"StatusUpdate"].Fire(null, new EventArgs<FtmStatusMessage>(msg), _workItem, PublicationScope.Global);
                    }
                    ));
            }
            else
            {
                _workItem.EventTopics[@"StatusUpdate"].Fire(null, new EventArgs<FtmStatusMessage>(msg), _workItem, PublicationScope.Global);
            }
        }

        /// <summary>
        /// Opens the historical-weather window for a fact after an expiration check that can use
        /// the cached result. A newer request cancels the older one.
        /// </summary>
        private async void ShowHistoricalWeatherWindow(IFact fact)
        {
            try
            {
                _showHistWeatherWindowCts?.Cancel();
                _showHistWeatherWindowCts = new CancellationTokenSource();

                var token = _showHistWeatherWindowCts.Token;
                try
                {
                    var expired = await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.UseCached, token, true, true);
                    // An expired plan blocks the window. A cancelled check, meaning a newer
                    // request replaced this one, also returns without opening it.
                    if (expired == true)
                    {
                        return;
                    }
                    _workItem.RootWorkItem.State["HistoricalWeatherFact"] = fact;
                }
                catch (OperationCanceledException)
                {
                    return;
                }
                catch
                {
                    // Any other check error still opens the window, but without a fact.
                    _workItem.RootWorkItem.State["HistoricalWeatherFact"] = null;
                }

                _workItem.RootWorkItem.Commands["HistoricalWeather"].Execute();
                // The fact is passed only for the duration of the command and cleared afterwards.
                _workItem.RootWorkItem.State["HistoricalWeatherFact"] = null;
            }
            catch { }
        }

        /// <summary>
        /// Removes the current file-sync service when the watcher reports that the cloud copy has a
        /// different sync id or last location than the service is bound to.
        /// </summary>
        private void TvFileWatcher_TreeOnServerIsChanged(object sender, (String syncId, String lastLocationUri) e)
        {
            var service = FileSyncSmkCloudService;
            if (service != null)
            {
                // Locations are compared as absolute URI strings, so the event's location must use
                // the same form.
                if (service.SyncId != e.syncId || service.LastFileLocationURI.AbsoluteUri != e.lastLocationUri)
                {
                    this.RemoveFileSyncSmkCloudService();
                }
            }

            this.WriteToLog("TvFileWatcher_TreeOnServerIsChanged  FINISHED");
        }

        /// <summary>
        /// Refreshes the expired state only while it is currently expired, for example to notice a
        /// renewal. Otherwise it returns a completed task.
        /// </summary>
        public Task UpdateExpirationIfNeeded(CancellationToken cancellationToken = default)
        {
            if (_expirationHandler.IsExpired)
            {
                return _expirationHandler.UpdateIsExpired(cancellationToken);
            }
            return Task.CompletedTask;
        }

        internal void OnAppWindowStateChanged(FormWindowState state)
        {
        }

        /// <summary>
        /// Replays ServicesOnRemoved for the current file-sync service and for the connection and
        /// command managers that are still alive, so every handler added in ServicesOnAdded is
        /// detached. Then it disposes the cloud sync service.
        /// </summary>
        void ITreeVaultFinalizer.Finalize()
        {
            if (CurrentFileSyncSmkCloudService != null)
            {
                ServicesOnRemoved(this, new DataEventArgs<object>(CurrentFileSyncSmkCloudService));
            }

            FTM.Connectivity.IConnectionManager connectionManager = null;
            // A manager already collected through its weak reference is skipped, since there is
            // nothing left to detach from.
            if (_connectionManager?.TryGetTarget(out connectionManager) == true)
            {
                ServicesOnRemoved(this, new DataEventArgs<object>(connectionManager));
            }

            CommandManager commandManager = null;
            if (_commandManager?.TryGetTarget(out commandManager) == true)
            {
                ServicesOnRemoved(this, new DataEventArgs<object>(commandManager));
            }

            (CloudSyncService as IDisposable)?.Dispose();
        }

        /// <summary>
        /// True when the oldest journal record is more than three days older than now in UTC. An
        /// empty journal or no provider gives false.
        /// </summary>
        private Boolean DoesJournalContainTooOldRecords()
        {
            var date = this.TreeVaultJournalProvider?.GetOldestRecordDate();
            if (date.HasValue)
            {
                var days = (DateTime.UtcNow - date.Value).TotalDays;
                // Example: oldest record 4.2 days ago gives 4.2 > 3, true. Exactly 3.0 days gives
                // false.
                return days > 3;
            }

            return false;
        }

        /// <summary>
        /// The three answers of the outdated-tree dialog shown while logged out.
        /// </summary>
        private enum TreeNotUpToDateNoLoginResult
        {
            DontUseAsSourceTree,
            LogIn,
            Cancel
        }

        /// <summary>
        /// Tells the logged-out user that the tree's journal is outdated and returns the choice.
        /// The Log in button starts the login command before the dialog closes. The caller then
        /// checks IsLoggedIn to see whether it worked.
        /// </summary>
        private TreeNotUpToDateNoLoginResult ShowAntennaTreeNotUpToDate()
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                return (TreeNotUpToDateNoLoginResult)FTMForm.Instance.Invoke(new Func<TreeNotUpToDateNoLoginResult>(this.ShowAntennaTreeNotUpToDate));
            }

            // Cancel is the default, so closing the dialog or an error while showing it counts as
            // Cancel.
            var result = TreeNotUpToDateNoLoginResult.Cancel;
            try
            {
                var cancelBtn = Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel();
                var okBtn = Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.DontUseAsSourceTree, (curMsgBox, buttonIndex) =>
                {
                    result = TreeNotUpToDateNoLoginResult.DontUseAsSourceTree;
                }
                );
                var loginBtn = Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.LogIn, (curMsgBox, buttonIndex) =>
                {
                    result = TreeNotUpToDateNoLoginResult.LogIn;
                    _workItem.RootWorkItem.Commands["LoginWindowTreeVault"].Execute();
                }
                );
                var dialog = ((IMessageBoxService)_workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).CreateStandardDialog(GlobalStrings.TreeVaultCloudServices, GlobalStrings.AntennaTreeNotUpToDate_Title,
                     GlobalStrings.AntennaTreeNotUpToDate_Msg + Environment.NewLine + GlobalStrings.AntennaTreeNotUpToDate_Details, MessageBoxService.Image.Information, new[] { loginBtn, okBtn, cancelBtn }, loginBtn, Process.GetCurrentProcess().MainWindowHandle);

                dialog.ShowDialog();
            }
            catch (Exception)
            {
            }

            WriteToLog($"ShowAntennaTreeNotUpToDate  return-{result}   FINISHED");

            return result;
        }

        /// <summary>
        /// Tells a user with an expired plan that the tree's journal is outdated. They can unlink
        /// the tree, open the plan comparison in the TreeVault account window, or cancel.
        /// </summary>
        private void ShowAntennaTreeNotUpToDateExpired()
        {
            if (FTMForm.Instance.InvokeRequired)
            {
                FTMForm.Instance.Invoke(new Action(ShowAntennaTreeNotUpToDateExpired));
                return;
            }
            try
            {
                var cancelBtn = Shared.Helpers.MessageBoxPredefinedButtonInfoFactory.CreateCancel();
                var okBtn = Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.DontUseAsSourceTree, (curMsgBox, buttonIndex) =>
                {
                    UnlinkTree();
                }
                );
                var viewBtn = Shared.Helpers.MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.ComparePlans, (curMsgBox, buttonIndex) =>
                {
                    this._workItem.RootWorkItem.EventTopics["ShowUrlOnManageTreeVaultWindow"]?.Fire(this, new EventArgs<UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView>(UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView.AntennaTrees)
                        , this._workItem.RootWorkItem, PublicationScope.Global);
                }
                );
                var dialog = ((IMessageBoxService)_workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).CreateStandardDialog(GlobalStrings.TreeVaultCloudServices, GlobalStrings.AntennaTreeNotUpToDate_Title,
                     GlobalStrings.AntennaTreeNotUpToDate_ExpiredMsg + Environment.NewLine + GlobalStrings.AntennaTreeNotUpToDate_ExpiredDetails, MessageBoxService.Image.Information, new[] { viewBtn, okBtn, cancelBtn }, viewBtn, Process.GetCurrentProcess().MainWindowHandle);

                dialog.ShowDialog();
            }
            catch (Exception)
            {
            }

            this.WriteToLog("ShowAntennaTreeNotUpToDateExpired   FINISHED");
        }

        /// <summary>
        /// True when the journal still holds a record renaming the open file to the name kept in
        /// the RenameToFileName setting. False without a tree, a provider, a file name or that
        /// setting.
        /// </summary>
        private Boolean IsFileRenamingStillNotSend()
        {
            var dbManager = this._dbManager?.NextDB;
            if (dbManager == null)
                return false;

            var provider = this.TreeVaultJournalProvider;
            if (provider == null)
                return false;

            var fileName = dbManager.FileName;
            // The setting's property ID is what the journal record refers to.
            var renameToPropertyId = dbManager.DbSettingsManager.Get(nameof(dbManager.DbSettingsManager.RenameToFileName))?.ID;

            return !String.IsNullOrEmpty(fileName) && renameToPropertyId != null && provider.DoesJournalContainRenameFile(fileName, renameToPropertyId.Value);
        }

        private void WriteToLog(String str)
        {

        }

        /// <summary>
        /// Opens the tree dashboard on the trees-on-server view, passing the view through the root
        /// state only for the command's run.
        /// </summary>
        internal void FindOriginalTree()
        {
            var rootWorkItem = this._workItem.RootWorkItem;
            rootWorkItem.State["TreeDashBoardView"] = UI.PlanModule.Views.TreeDashBoard.ViewModel.TreeDashBoardViewModel.TreeDashBoardView.TreesOnServer;
            rootWorkItem.Commands["OpenTreeDashBoard"].Execute();
            rootWorkItem.State["TreeDashBoardView"] = null;
        }

        /// <summary>
        /// Does nothing while an upload runs. Otherwise it starts a re-upload unless a check or
        /// re-upload is already running, and in that case waits for that one instead.
        /// </summary>
        public async Task ReuploadTree()
        {
            if (SmkCloudTreeUploadService?.IsUploading == true)
            {
                return;
            }

            // Sharing _checkingForTreeVaultTask keeps a re-upload and a cloud check from running
            // at the same time.
            if (_checkingForTreeVaultTask?.IsCompleted ?? true)
                _checkingForTreeVaultTask = ReuploadTreeTask();

            await _checkingForTreeVaultTask;

        }

        /// <summary>
        /// Runs the keep-cloud-copy wizard for the open tree. The boolean uses the same meaning as
        /// CheckForTreeVaultTask, because CheckForTreeVault may await this task and then removes
        /// the service on true.
        /// </summary>
        private async Task<Boolean> ReuploadTreeTask()
        {
            if (!IsDbManagerAvailable)
            {
                return true;
            }

            if (Shared.Settings.Default.TreeVaultEnabled == false)
            {
                return true;
            }

            if (CloudSyncService?.IsLoggedIn != true)
            {
                return true;
            }

            if (TreeVaultJournalProvider == null)
            {
                return true;
            }

            var downloadAggregatorService = _workItem.Services.Get<ITreeDownloadAggregatorService>();
            // While downloads run, the user is told that uploading is impossible and the service
            // is kept (false).
            if (downloadAggregatorService.HasAnyDownloads)
            {
                ShowMsgImpossibleToUploadTree();
                return false;
            }

            await ProcessKeepCloudCopy();
            return false;
        }

        /// <summary>
        /// Asks whether to create a cloud copy of the open tree and, if the user agrees and the
        /// plan has not expired, re-uploads it and follows up with guest invitations. If the user
        /// declines, auto backup is turned off unless this file is the original cloud-linked one.
        /// </summary>
        private async Task ProcessKeepCloudCopy()
        {
            // While an upload is already running, only its background progress is shown.
            if ((SmkCloudTreeUploadService?.IsUploading ?? false))
            {
                _uploadInBackgroundController.ShowUploadInBackground();
                WriteToLog($"ProcessKeepCloudCopy - FINISH 1");
                return;
            }

            await UI.Extra.TV2WelcomeWizard.TV2WelcomeWizardDialogViewModel.WizardActiveTask;

            TreeSetupWizardState wizardResult = AskToCreateAntennaTree();
            // The wizard is modal, and the tree may have been closed while it was open.
            if (!IsDbManagerAvailable)
            {
                WriteToLog($"ProcessKeepCloudCopy - FINISH 2");
                return;
            }

            if (wizardResult.CreateAntennaTree == true)
            {
                Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync, "TVSync.AntennaCreateRequested");

                // A forced expiration check. An expired or unknown (null) state differs as
                // follows: null still uploads, only true blocks.
                if (await _expirationHandler.CheckTreeVaultIsExpired(LastCheckExpirationPolicy.ForceUpdate) != true)
                {
                    var uploadResult = await ReUpload(false, uploadMedia: wizardResult.IncludeMedia.GetValueOrDefault());

                    if (uploadResult.Success)
                    {
                        // When guests were kept from the replaced cloud tree, the invite step is
                        // skipped.
                        if (uploadResult.keepGuests != true)
                        {
                            wizardResult = AskToInviteGuests();
                        }
                        _dbManager.NextDB.DbSettingsManager.RestoreGuestListAlertWasShown = false;

                        var adultLivingOrHasEmailIDList = _workItem.Services.Get<UI.Common.Services.ITreeVaultSharingService>().GetAdultLivingOrHasEmailIDs().ToArray();
                        // The IDs of adult living people or people with an email are stored on the
                        // tree before the guest action runs.
                        _dbManager.NextDB.DbSettingsManager.ConnectWorkspaceLastLivingPersonsList = adultLivingOrHasEmailIDList;
                        var guestsAction = SelectGuestListAction(wizardResult.GuestListAction);

                        // The guest action runs only when the upload finishes successfully.
                        if (await SmkCloudTreeUploadService.WaitForUploadFinished())
                        {
                            if (guestsAction.Status == TaskStatus.Created)
                                guestsAction.Start();
                            await guestsAction;
                        }
                    }
                }
            }
            else if (TreeVaultSettings != null)
            {
                // Auto backup is turned off only when this file is not the existing original
                // (compared case-insensitively), so declining on the original tree keeps its link.
                var eofw = _workItem.Services.Get<IExistenceOriginalFileWatcher>();
                if (eofw == null || eofw.OriginalFileStatus != Shared.TreeVault.OriginalFileStatus.Exists || (_dbManager.FileName.Equals(eofw.OriginalFilePath, StringComparison.OrdinalIgnoreCase) == false))
                {
                    TreeVaultSettings.TreeVaultAutoBackup = false;
                }
            }

            WriteToLog($"ProcessKeepCloudCopy - FINISH LAST");
        }

        /// <summary>
        /// Frees room in the account if needed and then schedules a fresh upload of the open tree.
        /// Returns whether the upload was set up and whether guests of the replaced cloud tree are
        /// kept (null when nothing was replaced).
        /// </summary>
        private async Task<(Boolean Success, Boolean? keepGuests)> ReUpload(Boolean compactTree, Boolean uploadMedia)
        {
            Boolean? keepGuests = null;
            try
            {
                // Compacting is optional. Any failure stops the re-upload with no user message
                // here.
                if(compactTree)
                    new CompactHelper(_workItem.RootWorkItem).CompactTree();
            }
            catch(Exception)
            {
                return (false, keepGuests);
            }

            var retry = 0;
            var cannotCreateReason = CannotCreateDocumentReason.None;
            try
            {
                // Asks whether the account can take this tree. A lock error is handled below. Any
                // other error is shown to the user and stops the re-upload.
                cannotCreateReason = await CloudSyncService.Documents.CanCreateDocument(this._dbManager.NextDB!.Storage, this._dbManager.MediaDirectory, CancellationToken.None);
            }
            catch (HttpApiException ex) when (ex.HasErrorCode(CodeEnum.L2300150))
            {
                // The lock case shows the locked dialog and logs out. The same handling repeats
                // for each cloud call below.
                retry = 1;
            }
            catch(Exception ex)
            {
                ExceptionToUserMessageAdapter.Process(ex);
                return (false, keepGuests);
            }

            if (retry == 1)  //000150 Service LOCKED by other using!!!
            {
                TreeVaultExceptionHandler.GetLockedByNokDialog(this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).ShowDialog();
                if (CloudSyncService != null)
                {
                    await CloudSyncService.SSOLogoutAsync(CancellationToken.None);
                }

                return (false, keepGuests);

            }

            Boolean replaceTree = true;
            // At the document limit the user must agree to replace an existing cloud tree. Other
            // reasons go straight to the upload.
            if (cannotCreateReason == CannotCreateDocumentReason.DocumentLimitReached)
            {
                // Declining the replace dialog stops the re-upload.
                if (!this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>().ShowReplaceDialog())
                {
                    return (false, keepGuests);
                }

                // The original of this tree is replaced keeping its guests. Any other tree is
                // compared by project ID first.
                if (CheckIfUploadedTreeIsOriginalAntennaTree())
                {
                    keepGuests = true;
                    replaceTree = await HandleReplaceTree(keepGuests, null);
                }
                else
                {
                    StickyNoteGetPersonsListResponse persons = null;
                    Boolean? isSame = null;
                    retry = 0;
                    try
                    {
                        var checkResult = await CheckIfUploadedTreeIsSameTree();
                        isSame = checkResult.isSame;
                        persons = checkResult.stickyNotePersonsList;

                    }
                    catch (HttpApiException ex) when (ex.HasErrorCode(CodeEnum.L2300150))
                    {
                        retry = 1;
                    }
                    catch (Exception ex)
                    {
                        ExceptionToUserMessageAdapter.Process(ex);
                        return (false, keepGuests);
                    }

                    if (retry == 1)  //000150 Service LOCKED by other using!!!
                    {
                        TreeVaultExceptionHandler.GetLockedByNokDialog(this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).ShowDialog();
                        if (CloudSyncService != null)
                        {
                            await CloudSyncService.SSOLogoutAsync(CancellationToken.None);
                        }

                        return (false, keepGuests);

                    }

                    // A different tree can be replaced only if it has no sticky-note persons and
                    // no invited guests. A null persons result counts as having them.
                    if (!isSame.GetValueOrDefault())
                    {
                        var hasGuestsOrStickyNotes = false;
                        // Example: the sticky-note list is empty and the account's document has
                        // zero invited guests, so the replace continues. Any guests block it.
                        if (persons?.Persons?.Any() == false)
                        {
                            retry = 0;
                            try
                            {
                                if (!String.IsNullOrEmpty(_tvFileWatcher.AccountFileSyncId))
                                {
                                    var guestsCount = await _cloudSyncService.Documents.GetDocument(_tvFileWatcher.AccountFileSyncId)?.GetInvitedGuestsCount(TimeSpan.Zero);
                                    hasGuestsOrStickyNotes = guestsCount > 0;
                                }
                            }
                            catch (HttpApiException ex) when (ex.HasErrorCode(CodeEnum.L2300150))
                            {
                                retry = 1;
                            }
                            catch (Exception ex)
                            {
                                ExceptionToUserMessageAdapter.Process(ex);
                                return (false, keepGuests);
                            }

                            if (retry == 1)  //000150 Service LOCKED by other using!!!
                            {
                                TreeVaultExceptionHandler.GetLockedByNokDialog(this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>()).ShowDialog();
                                if (CloudSyncService != null)
                                {
                                    await CloudSyncService.SSOLogoutAsync(CancellationToken.None);
                                }

                                return (false, keepGuests);

                            }
                        }
                        else
                        {
                            hasGuestsOrStickyNotes = true;
                        }

                        if (hasGuestsOrStickyNotes)
                        {
                            this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>().ShowCannotReplaceDialog();
                            return (false, keepGuests);
                        }
                    }

                    // Sticky-note persons whose id is not 0 and who no longer match a person in
                    // the open tree are passed on to be reset.
                    var deletePersons = new List<long>();
                    if (persons?.Persons?.Any() == true)
                    {
                        foreach (var person in persons.Persons)
                        {
                            if (person == null)
                            {
                                continue;
                            }

                            if (person.PersonId == 0)
                                continue;

                            if (IsPersonInTree(person) == false)
                                deletePersons.Add(person.PersonId);
                        }
                    }

                    // Guests are kept only when the cloud tree is the same project.
                    if (isSame == true)
                    {
                        keepGuests = true;
                    }
                    else
                    {
                        keepGuests = false;
                    }

                    replaceTree = await HandleReplaceTree(keepGuests, deletePersons);
                    persons = null;
                }
            }

            if (!replaceTree)
            {
                return (false, keepGuests);
            }

            // The background upload view starts first, and its task is awaited only after the
            // settings below are changed.
            var uploadTask = _uploadInBackgroundController.ShowUploadInBackground();

            // The old link is cleared so the new upload does not sync into the replaced copy.
            TreeVaultSettings?.ResetTreeVaultAutoBackup();

            RemoveFileSyncSmkCloudService();
            SmkCloudUnlinkTree();

            if (TreeVaultSettings == null)
            {
                return (false, keepGuests);
            }

            TreeVaultSettings.TreeVaultIncludeMedia = uploadMedia;

            // Together with the service removal above, this leaves the state in which
            // SettingsOnTreeVaultChanged executes SmkCloudCreateBackup.
            TreeVaultSettings.TreeVaultAutoBackup = true;

            await uploadTask;

            return (true, keepGuests);
        }

        /// <summary>
        /// Decides whether a sticky-note person still exists in the open tree. The same id must be
        /// present, and full name and birth date must both match exactly (case-sensitive) or both
        /// be empty. Example: the tree has "Ann" with no birth date and the note has "Ann" with
        /// "1900", so the result is false.
        /// </summary>
        private Boolean IsPersonInTree(StickyNotePersonItem person)
        {
            var dbPerson = _dbManager?.NextDB?.DbPersonManager?.Get((Int32)person.PersonId);
            if (dbPerson == null)
            {
                return false;
            }

            if (!String.IsNullOrEmpty(dbPerson.FullName))
            {
                if (String.IsNullOrEmpty(person.FullName))
                {
                    return false;
                }

                if (!dbPerson.FullName.Equals(person.FullName))
                {
                    return false;
                }
            }
            else if (!String.IsNullOrEmpty(person.FullName))
            {
                return false;
            }

            if (!String.IsNullOrEmpty(dbPerson.BirthDate))
            {
                if (String.IsNullOrEmpty(person.BirthDate))
                {
                    return false;
                }

                if (!dbPerson.BirthDate.Equals(person.BirthDate))
                {
                    return false;
                }
            }
            else if (!String.IsNullOrEmpty(person.BirthDate))
            {
                return false;
            }

            return true;

        }

        /// <summary>
        /// Compares the project ID stored with the account's cloud sticky notes against the open
        /// tree's project ID, and returns the result together with the persons list. Throws when
        /// the account has no cloud document id, and returns (false, null) on cancellation.
        /// </summary>
        private async Task<(Boolean isSame, StickyNoteGetPersonsListResponse stickyNotePersonsList)> CheckIfUploadedTreeIsSameTree(CancellationToken token = default)
        {
            var syncId =  _tvFileWatcher.AccountFileSyncId;

            if (String.IsNullOrWhiteSpace(syncId))
            {
                throw new ArgumentNullException("Illegal documentID");
            }

            var isSameTree = false;
            try
            {
                var persons = await new StickyNotesApi().GetListOfPersonsInStickyNotesAsync(syncId, CancellationToken.None);
                if (String.IsNullOrEmpty(persons.ProjectId))
                {
                    return (false, persons);
                }

                var sourceProjectId = Guid.Empty;

                var stringProjectId = persons.ProjectId;
                // A project ID with a "base64:" prefix holds the GUID's bytes in Base64. Otherwise
                // it is parsed as GUID text. A failed parse leaves Guid.Empty.
                if (stringProjectId.StartsWith("base64:", StringComparison.OrdinalIgnoreCase))
                {
                    stringProjectId = stringProjectId.Substring("base64:".Length);
                    if (!String.IsNullOrEmpty(stringProjectId))
                    {
                        sourceProjectId = new Guid(Convert.FromBase64String(stringProjectId));
                    }
                }
                else
                {
                    Guid.TryParse(stringProjectId, out sourceProjectId);
                }

                // An empty source or target ID never counts as the same tree.
                if (sourceProjectId == Guid.Empty)
                {
                    return (false, persons);
                }

                var targetProjectId = _dbManager.Settings.ProjectID;
                if (targetProjectId == Guid.Empty)
                {
                    return (false, persons);
                }

                isSameTree = sourceProjectId == targetProjectId;

                return (isSameTree, persons);
            }
            catch (OperationCanceledException)
            {
                isSameTree = false;
            }

            return (isSameTree, null);
        }

        /// <summary>
        /// True when the account's cloud tree is this tree's own cloud copy at the version last
        /// merged here: both the sync id and the version match, ignoring case. Any error gives
        /// false.
        /// </summary>
        private Boolean CheckIfUploadedTreeIsOriginalAntennaTree()
        {
            try
            {
                var docVersion = _tvFileWatcher.OriginalFileVersion;
                var syncId = _tvFileWatcher.AccountFileSyncId;
                if (!String.IsNullOrEmpty(docVersion) && !String.IsNullOrEmpty(syncId))
                {
                    var versionMergedToCloud = _dbManager.NextDB.TreeVaultJournalJournalProvider.VersionMergedToCloud;
                    var syncIDString = _dbManager.NextDB.TreeVaultJournalJournalProvider.SyncId.ToString();
                    return versionMergedToCloud?.Equals(docVersion, StringComparison.InvariantCultureIgnoreCase) == true && syncIDString?.Equals(syncId, StringComparison.InvariantCultureIgnoreCase) == true;
                }
            }
            catch { }

            return false;
        }

        /// <summary>
        /// Returns true only when the account's cloud document has invited guests and the user
        /// chooses to keep invitations and sticky notes. Missing ids or any error give false.
        /// </summary>
        private async Task<Boolean?> IsNeedToKeepInvitedGuestsAfterReupload()
        {
            Boolean result = false;
            try
            {
                if (!String.IsNullOrEmpty(_tvFileWatcher.AccountFileSyncId) && this._cloudSyncService.Documents != null)
                {

                    var guestsCount = await _cloudSyncService.Documents.GetDocument(_tvFileWatcher.AccountFileSyncId)?.GetInvitedGuestsCount(TimeSpan.Zero);
                    if (guestsCount > 0)
                    {
                        result = this._workItem.Services.Get<UI.Common.Services.IFTMMessageBoxService>().ShowSaveInvitationsStickyNotesDialog();
                    }
                }
            }
            catch (Exception)
            {
            }
            return result;
        }
    }
}
