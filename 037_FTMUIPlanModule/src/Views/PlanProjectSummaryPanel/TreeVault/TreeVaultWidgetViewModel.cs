/*
 * Reduces the state of a cloud tree backup (login, network, server maintenance, subscription,
 * initial upload and incremental sync) to one TreeVaultTextStatus, which drives the widget's
 * caption, hint, selected sub-view, failure flag and menu enabling. Events from the cloud sync
 * service, connection manager, original-file watcher, user profile service, shared settings and,
 * for the toolbar instance, root work item service add/remove feed into either the cancellable
 * async UpdateTextStatus or the synchronous priority chain in SetTextStatus. Upload progress
 * arrives through the NotifyParent, UploadStarted, UploadFinished and UploadFailed callbacks
 * handed to TreeVaultActiveViewModel, which also shares DataManager, the file sync service and
 * IsBackingUp with this class. Most commands run named root work item commands or fire global
 * event topics. Dispose removes every subscription made in the constructor and in the property
 * setters it resets.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Configuration;
using System.Diagnostics;
using System.Linq;
using System.Runtime.CompilerServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Input;
using System.Windows.Interop;
using System.Windows.Threading;
using FTM.UI.Common.Services;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.DF.SQLiteImpl.DataObjects;
using FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Helpers;
using FTM.Shared.Services;
using FTM.Shared.TreeVault;
using FTM.Shared.ViewModels;
using FTM.UI.Common;
using FTM.UI.Common.TreeVault;
using FTM.UI.Common.TreeVaultAccountManagerDialog;
using FTM.UI.Common.TreeVaultTreeSetup;
using FTM.UI.PlanModule.Properties;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Sync.SMK;
using Sync.SMK.SydeNor.Model;
using Sync.SMK.Utils;
using Sync.SMK.SydeNor.Client;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.ViewModels;
using static FTM.UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager;
using IFtmDatabaseNext = FTM.Data.NextDB.IFtmDatabaseNext;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault
{
    public class TreeVaultWidgetViewModel : ViewModelBase, IDisposable
    {
        /// <summary>
        /// Pairs the caption and hint shown for one status; CaptionText and CaptionTextHint read
        /// the pair for the current TextStatus from _textStatusToString.
        /// </summary>
        private struct Headers
        {
            public Headers(string header, string hint)
            {
                Header = header;
                Hint = hint;
            }

            public string Header { get; set; }
            public string Hint { get; set; }
        }
        private readonly ICloudSyncService _cloudSyncService;
        private readonly ICloudSyncManagementService _cloudSyncManService;
        private IUserProfileService _userProfileService;
        private readonly TreeVaultActiveViewModel _activeModel;
        private readonly TreeVaultWidgetNotUploadedViewModel _notUploadedViewModel;
        private readonly ITreeVaultSharingService _treeSharingManager;
        /// <summary>
        /// Guards the swap of _cts in ResetCancellationTokenSource, which can be reached from event
        /// handlers on different threads.
        /// </summary>
        object _ctsLockObject = new object();
        private FTM.Data.DataManager _dataManager;
        private WorkItem _workItem;
        /// <summary>
        /// Belongs to the latest status computation; each ResetCancellationTokenSource cancels the
        /// previous source, so an older UpdateTextStatus that is still awaiting stops before it
        /// writes a stale status.
        /// </summary>
        private CancellationTokenSource _cts;
        /// <summary>
        /// When true, this instance follows the root work item's service container to pick up the
        /// file sync service and the data manager on its own; the value is also exposed as
        /// IsToolbarButton.
        /// </summary>
        private bool _isAlwaysPresent;
        private IExistenceOriginalFileWatcher _tvExistenceFileWatcher;
        /// <summary>
        /// Kept across failures so that AnalyzeExceptionFromSyncFailed can tell a first incremental
        /// failure from a repeated one; NotifyParent resets it to None when an Updated status
        /// arrives.
        /// </summary>
        private IncrementalUploadErrorType _lastSyncErrorType;
        /// <summary>
        /// Job id taken from the last failed incremental upload; it is passed to the error-report
        /// helper when the user sends a report.
        /// </summary>
        private string _lastErrorJobId;
        /// <summary>
        /// Lets the maintenance dialog open before the explanation URL is known and receive it
        /// later; it is completed by the first 503 maintenance response and replaced when a new
        /// maintenance period begins.
        /// </summary>
        private TaskCompletionSource<string> _receiveServerMaintenanceExplanationUrl;
        /// <summary>
        /// Cached result of IsFileRenamingStillNotSend for the current tree; null means "not
        /// computed yet". The DataManager setter clears it when the tree is closed.
        /// </summary>
        private bool? _isFileRenamingStillNotSend;
        /// <summary>
        /// Number of sharing operations in progress; the handlers change it with Interlocked, and
        /// IsSharingOperationInProgress reads it.
        /// </summary>
        private volatile int _sharingOpsCounter;
        
        /// <summary>
        /// Some statuses share texts: UploadingServiceData reuses the CopyingChanges caption and
        /// hint, and both IncrementalUpdateFailed statuses show UploadFailed. CaptionText and
        /// CaptionTextHint return an empty string for any status that is not a key here.
        /// </summary>
        private readonly IDictionary<TreeVaultTextStatus, Headers> _textStatusToString =
            new Dictionary<TreeVaultTextStatus, Headers>
            {
                {
                    TreeVaultTextStatus.Copying,
                    new Headers(NewTreeVaultResources.Copying, NewTreeVaultResources.CopyingHint)
                },
                {
                    TreeVaultTextStatus.InitialUploadWaiting,
                    new Headers(NewTreeVaultResources.InitialUploadWaiting, NewTreeVaultResources.InitialUploadWaitingHint)
                },
                {
                    TreeVaultTextStatus.CopyingChanges,
                    new Headers(NewTreeVaultResources.CopyingChanges, NewTreeVaultResources.CopyingChangesHint)
                },
                {
                    TreeVaultTextStatus.UploadingMedia,
                    new Headers(NewTreeVaultResources.UploadingMedia, NewTreeVaultResources.UploadingMediaHint)
                },
                {
                    TreeVaultTextStatus.UploadingServiceData,
                    new Headers(NewTreeVaultResources.CopyingChanges, NewTreeVaultResources.CopyingChangesHint)
                },
                {
                    TreeVaultTextStatus.Failure,
                    new Headers(NewTreeVaultResources.Failure, NewTreeVaultResources.FailureHint)
                },
                {
                    TreeVaultTextStatus.IncrementalUpdateFailedFirstTime,
                    new Headers(NewTreeVaultResources.UploadFailed, NewTreeVaultResources.UploadFailedHint)
                },
                {
                    TreeVaultTextStatus.IncrementalUpdateFailedSecondTime,
                    new Headers(NewTreeVaultResources.UploadFailed, NewTreeVaultResources.UploadFailedHint)
                },
                {
                    TreeVaultTextStatus.NoConnection,
                    new Headers(NewTreeVaultResources.NoConnection, NewTreeVaultResources.NoConnectionHint)
                },
                {
                    TreeVaultTextStatus.NotCopied,
                    new Headers(NewTreeVaultResources.NotCopied, NewTreeVaultResources.NotCopiedHint)
                },
                {
                    TreeVaultTextStatus.NotLoggedIn,
                    new Headers(NewTreeVaultResources.NotLoggedIn, NewTreeVaultResources.NotLoggedInHint)
                },
                {
                    TreeVaultTextStatus.Updated,
                    new Headers(NewTreeVaultResources.Updated, NewTreeVaultResources.UpdatedHint)
                },
                {
                    TreeVaultTextStatus.ToBeUpdated,
                    new Headers(NewTreeVaultResources.WaitingUpload, NewTreeVaultResources.WaitingUploadHint)
                },
                {
                    TreeVaultTextStatus.MediaToBeUpdated,
                    new Headers(NewTreeVaultResources.WaitingUploadSomeMedia,
                        NewTreeVaultResources.WaitingUploadSomeMediaHint)
                },
                {
                    TreeVaultTextStatus.Autodetect,
                    new Headers("", "")
                },
                {
                    TreeVaultTextStatus.OriginalTreeNotFound,
                    new Headers(NewTreeVaultResources.OriginalTreeNotFound,
                        NewTreeVaultResources.OriginalTreeNotFoundHint)
                },
                {
                    TreeVaultTextStatus.ConnectingToTreeVault,
                    new Headers(NewTreeVaultResources.ConnectingToTreeVault, "")
                },
                {
                    TreeVaultTextStatus.SubscriptionExpired,
                    new Headers(NewTreeVaultResources.SubscriptionExpired,
                        NewTreeVaultResources.SubscriptionExpiredHint)
                },
                {
                    TreeVaultTextStatus.NoSubscription,
                    new Headers(NewTreeVaultResources.NoSubscription, NewTreeVaultResources.NoSubscriptionHint)
                },
                {
                    TreeVaultTextStatus.ServerMaintenance,
                    new Headers(NewTreeVaultResources.ServerMaintenance, NewTreeVaultResources.ServerMaintenanceHint)
                },
                {
                    TreeVaultTextStatus.ClientOutOfDate,
                    new Headers(NewTreeVaultResources.ClientOutOfDate, NewTreeVaultResources.ClientOutOfDateShortHint)
                }
            };

        /// <summary>
        /// Written only through the TextStatus setter, which drops every value except NotLoggedIn
        /// while the user is logged out.
        /// </summary>
        private TreeVaultTextStatus _textStatus;

        /// <summary>
        /// Order in the constructor matters: _activeModel must exist before
        /// SubscribeToConnectionManager and UpdateIsLoggedIn, because the handlers and the status
        /// computation use it. UpdateIsLoggedIn runs before the profile service is assigned, so the
        /// first status is computed with IsExpired, IsGuestAccount and IsClientOutOfDate all false.
        /// </summary>
        public TreeVaultWidgetViewModel(ICloudSyncService cloudSyncService, ICloudSyncManagementService cloudSyncManService,
            ISmkCloudTreeUploadService cloudTreeUploadService, ConnectionManager connectionManager,
            IExistenceOriginalFileWatcher tvExistenceFileWatcher, ITreeVaultSharingService treeSharingManager, WorkItem workItem, bool isAlwaysPresent = false)
        {
            _workItem = workItem;
            _cloudSyncService = cloudSyncService;
            _cloudSyncManService = cloudSyncManService;
            // Created up front so that ClickOnStateButtonCommandExecuted always has a task to hand
            // the maintenance dialog, even before any maintenance event has arrived.
            _receiveServerMaintenanceExplanationUrl = new TaskCompletionSource<string>();
            _treeSharingManager = treeSharingManager;
            _treeSharingManager.GuestCollectionChanged += _treeSharingManager_GuestCollectionChanged;
            // The four callbacks are the only way upload progress and sync outcomes from the
            // active sub-view model reach this widget's status.
            _activeModel = new TreeVaultActiveViewModel(workItem, cloudTreeUploadService, _treeSharingManager, tvExistenceFileWatcher, this,
                NotifyParent, UploadStarted, UploadFinished, UploadFailed);
            // The not-uploaded sub-view shares this class's CopyCommand, so its button follows
            // CopyCommandCanExecuted.
            _notUploadedViewModel = new TreeVaultWidgetNotUploadedViewModel(CopyCommand);

            ConnectionManager = connectionManager;
            // ConnectionManager has to be set first; SubscribeToConnectionManager does nothing
            // when it is null.
            SubscribeToConnectionManager();

            _tvExistenceFileWatcher = tvExistenceFileWatcher;
            _tvExistenceFileWatcher.OriginalFileStatusChanged += TvExistenceFileWatcherOriginalFileStatusChanged;
            _tvExistenceFileWatcher.IsFirstConnectingInProcessChanged += TvExistenceFileWatcherIsFirstConnectingInProcessChanged;
            // While this is false, SetTextStatus holds the status at ConnectingToTreeVault. It
            // becomes true on the first completed cloud service request.
            IsFirstRequestOccurred = false;
            
            // Raises the login-related property changes and starts the first status computation
            // before any cloud events are wired.
            UpdateIsLoggedIn();

            if (_cloudSyncService != null)
            {
                _cloudSyncService.ServiceRequestCompleted += CloudSyncService_ServiceRequestCompleted;
                _cloudSyncService.CloudServiceRequestCompleted += CloudSyncService_CloudServiceRequestCompleted;
                _cloudSyncService.HttpApiException += CloudSyncService_HttpApiException;
                _cloudSyncService.LoginStateChanged += CloudSyncServiceOnLoginStateChanged;
                _cloudSyncService.HasConnectionErrorChanged += CloudSyncServiceOnHasConnectionErrorChanged;
                _cloudSyncService.DocumentsChanged += CloudSyncService_DocumentsChanged;
                _cloudSyncService.LogoutedByCloud += CloudSyncService_LogoutedByCloud;
                _cloudSyncService.InMaintenanceChanged += CloudSyncService_InMaintenanceChanged;
            }

            // Assigning through the property hooks IsExpiredChanged and raises change
            // notifications for the profile-derived flags.
            UserProfileService = _cloudSyncService?.GetUserProfileService();

            FTM.Shared.Settings.Default.PropertyChanged += Default_PropertyChanged;
            _isAlwaysPresent = isAlwaysPresent;
            // Only the always-present toolbar instance follows service registration; any other
            // instance gets DataManager and FileSyncSmkCloudService from its owner.
            if (_isAlwaysPresent)
            {
                _workItem.RootWorkItem.Services.Added += Services_Added;
                _workItem.RootWorkItem.Services.Removed += Services_Removed;
            }
        }

        /// <summary>
        /// The cloud can end the session on its own, so login-derived properties and the status are
        /// refreshed the same way as for a local logout.
        /// </summary>
        private void CloudSyncService_LogoutedByCloud(object sender, EventArgs e)
        {
            UpdateIsLoggedIn();
        }

        private void CloudSyncServiceOnHasConnectionErrorChanged(object sender, bool e)
        {
            UpdateIsLoggedIn();
        }

        /// <summary>
        /// The file sync service's connection error feeds IsConnected, so it triggers the same
        /// refresh as the cloud service's error flag.
        /// </summary>
        private void FileSyncSmkCloudServiceHasConnectionErrorChanged(object sender, bool e)
        {
            UpdateIsLoggedIn();
        }

        /// <summary>
        /// Sync progress changes (initial, service data or media syncing) are turned into a new
        /// status through the async path.
        /// </summary>
        private void FileSyncSmkCloudService_FileSyncStateChanged()
        {
            UpdateTextStatus();
        }

        /// <summary>
        /// Callback from the active sub-view model. Autodetect recomputes the status from scratch.
        /// NotCopied clears IsBackedUp but keeps the current status while an upload is still
        /// running. Updated recomputes unless auto backup is explicitly off, and clears the
        /// remembered error. Any other status is applied only when logged in and connected;
        /// otherwise only NotLoggedIn is applied, and it is recorded as the last error type.
        /// </summary>
        private async void NotifyParent(TreeVaultTextStatus textStatus, Exception ex)
        {
            if (textStatus == TreeVaultTextStatus.Autodetect)
            {
                SetTextStatus();
                // Refreshed here as well because the TextStatus setter is not reached when
                // SetTextStatus leaves the status unchanged by returning early.
                IsMediaUploading = TextStatus == TreeVaultTextStatus.UploadingMedia || TextStatus == TreeVaultTextStatus.UploadingServiceData;
                return;
            }

            if (textStatus == TreeVaultTextStatus.NotCopied)
            {
                IsBackedUp = false;
                // The "!= true" test also treats a missing active model or upload service as "not
                // uploading".
                if (_activeModel?.CloudTreeUploadService?.IsUploading != true)
                    TextStatus = TreeVaultTextStatus.NotCopied;
            }
            else if (textStatus == TreeVaultTextStatus.Updated)
            {
                // "!= false" means a missing settings object or an unset auto-backup flag still
                // counts as enabled.
                if (TVSettings?.TreeVaultAutoBackup != false)
                    SetTextStatus();
                _lastSyncErrorType = IncrementalUploadErrorType.None;
            }
            else if (IsLoggedInAndConnected)
            {
                TextStatus = textStatus;

                // The exception is analysed after ToBeUpdated is stored, so a recognised failure
                // can replace that status with a more specific one.
                if (textStatus == TreeVaultTextStatus.ToBeUpdated)
                    AnalyzeExceptionFromSyncFailed(ex);
            }
            else if (textStatus == TreeVaultTextStatus.NotLoggedIn)
            {
                TextStatus = textStatus;
                _lastSyncErrorType = IncrementalUploadErrorType.NotLoggedIn;
            }
        }

        /// <summary>
        /// Checks run in order of precedence and the first match wins: a grace-period closed-tree
        /// code only records the error type; a database error that carries a job id marks an
        /// incremental failure; an HttpServiceException marks a general failure. A null exception
        /// changes nothing.
        /// </summary>
        private void AnalyzeExceptionFromSyncFailed(Exception ex)
        {
            if (ex == null)
                return;                
            
            if (ex.HasErrorCode(Error.CodeEnum.ClosedTreeOnGrace))
            {
                // TextStatus is left as ToBeUpdated, as set by NotifyParent.
                _lastSyncErrorType = IncrementalUploadErrorType.ClosedTreeOnGrace;
                return;
            }

            if (ex.HasSequelizeError() && ex.TryGetJobId(out var jobId))
            {
                // With auto sync off, the AutoSyncEnabled check in SetTextStatus returns early, so
                // later recomputations keep the failure status instead of replacing it. Example:
                // first failure with _lastSyncErrorType None gives
                // IncrementalUpdateFailedFirstTime and stores Unknown; the next such failure sees
                // Unknown and gives IncrementalUpdateFailedSecondTime.
                FileSyncSmkCloudService.AutoSyncEnabled = false;
                TextStatus = _lastSyncErrorType != IncrementalUploadErrorType.Unknown
                    ? TreeVaultTextStatus.IncrementalUpdateFailedFirstTime
                    : TreeVaultTextStatus.IncrementalUpdateFailedSecondTime;

                _lastSyncErrorType = IncrementalUploadErrorType.Unknown;
                // Kept for IncrementalUploadFailedSendReportExecuted.
                _lastErrorJobId = jobId;
                return;
            }

            // Reached only when neither earlier check matched; any other exception leaves the
            // status as ToBeUpdated.
            if (ex.Contains<HttpServiceException>())
            {
                TextStatus = TreeVaultTextStatus.Failure;
                _lastSyncErrorType = IncrementalUploadErrorType.SqliteErrorAndSendReportAnyTime;
            }
        }

        /// <summary>
        /// Returns true if user can upload tree without exceeding megabityte limit.  
        /// </summary>
        /// <returns></returns>
        private async Task<bool> HandleSizeLimitError()
        {
            try
            {
                // Invoke runs the view switch synchronously on the UI thread; without a Dispatcher
                // the views are not switched, but the size check still runs.
                Dispatcher?.Invoke(() =>
                {
                    _workItem.Commands["Plan_View"].Execute();
                    _workItem.Commands["Plan_View_Current"].Execute();
                });
                // Resolved from the root services here rather than using _cloudSyncService; no
                // profile service means the answer is false.
                ICloudSyncService cloudSyncService = _workItem.RootWorkItem.Services.Get<ICloudSyncService>();
                IUserProfileService userProfileService = cloudSyncService?.GetUserProfileService();
                if (userProfileService == null)
                {
                    return false;
                }

                var beforeSize = await userProfileService.GetUserSizeAsync();
                // ManageTreeVaultSubscription also uses Dispatcher.Invoke, so the second size read
                // runs after the command has returned.
                ManageTreeVaultSubscription();

                var afterSize = await userProfileService.GetUserSizeAsync();

                var freeSizeAfter = afterSize?.GetFreeSize();
                var freeSizeBefore = beforeSize?.GetFreeSize();

                // Both free sizes must be known and the free size must have grown. Example: before
                // 10 and after 50 gives true; before 50 and after 50 gives false; a missing user
                // size gives false. Any exception also gives false.
                return freeSizeAfter > freeSizeBefore && freeSizeAfter.HasValue && freeSizeBefore.HasValue;
            }
            catch
            {
               return false;
            }
        }

        private void ManageTreeVaultSubscription()
        {
            // Does nothing when Dispatcher is null; OptionsCommandExecuted and
            // HandleSizeLimitError both rely on this helper.
            Dispatcher?.Invoke(() =>
            {
                this._workItem.RootWorkItem.Commands["ManageTreeVaultSubscription"].Execute();
            });
        }

        /// <summary>
        /// Set by the hosting view. When it is null, the view switch before the size check, the
        /// subscription command, maintenance recovery and the HTTP error handling that is posted
        /// through it are all skipped.
        /// </summary>
        public Dispatcher Dispatcher { get; set; }

        /// <summary>
        /// The service itself lives on the active sub-view model; this property moves this widget's
        /// handlers to the new instance. Setting it to null hides the uploading status and cancels
        /// the old service's sync on a worker thread. UpdateTextStatus runs on every set, even when
        /// there is no active model.
        /// </summary>
        public IFileSyncSmkCloudService FileSyncSmkCloudService
        {
            get => _activeModel?.FileSyncSmkCloudService;
            set
            {
                if (_activeModel != null)
                {
                    if (value == null)
                    {
                        _activeModel.HideUploadingStatus();
                        // The old instance is captured before it is replaced, because the cancel
                        // runs later on the thread pool.
                        var oldService = _activeModel.FileSyncSmkCloudService;
                        Task.Run(() => CancelUpdate(oldService));
                    }

                    if (_activeModel.FileSyncSmkCloudService != null)
                    {
                        _activeModel.FileSyncSmkCloudService.HasConnectionErrorChanged -= FileSyncSmkCloudServiceHasConnectionErrorChanged;
                        _activeModel.FileSyncSmkCloudService.FileSyncStateChanged -= FileSyncSmkCloudService_FileSyncStateChanged;    
                    }
                    _activeModel.FileSyncSmkCloudService = value;

                    if (_activeModel.FileSyncSmkCloudService != null)
                    {
                        _activeModel.FileSyncSmkCloudService.HasConnectionErrorChanged += FileSyncSmkCloudServiceHasConnectionErrorChanged;    
                        _activeModel.FileSyncSmkCloudService.FileSyncStateChanged += FileSyncSmkCloudService_FileSyncStateChanged;
                    }
                }
                UpdateTextStatus();
            }
        }

        /// <summary>
        /// Used when the cloud document is deleted or maintenance ends, so that neither "backed up"
        /// nor "backing up" carries over into the next status.
        /// </summary>
        private void ResetState()
        {
            IsBackedUp = false;
            IsBackingUp = false;
        }
        
        /// <summary>
        /// The three upload callbacks keep IsBackedUp and IsBackingUp consistent: a started upload
        /// shows Copying at once, a finished one recomputes the status, and a failed one shows
        /// NotCopied, which also resets the tree info through the TextStatus setter.
        /// </summary>
        private void UploadStarted()
        {
            IsBackedUp = false;
            IsBackingUp = true;
            TextStatus = TreeVaultTextStatus.Copying;
        }

        private void UploadFinished()
        {
            IsBackedUp = true;
            IsBackingUp = false;
            SetTextStatus();
        }
        
        private void UploadFailed(Exception ex)
        {
            IsBackedUp = false;
            IsBackingUp = false;
            TextStatus = TreeVaultTextStatus.NotCopied;
        }

        /// <summary>
        /// Only these two settings affect the status chain: one of them suppresses the
        /// OriginalTreeNotFound branch in SetTextStatus.
        /// </summary>
        private void Default_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            if (e.PropertyName == nameof(FTM.Shared.Settings.TreeVaultEnabled) ||
                e.PropertyName == nameof(FTM.Shared.Settings.DoNotAlertAboutMissingTVLinkedTree))
            {
                UpdateTextStatus();
            }
        }

        /// <summary>
        /// The profile service is fetched again because a new login can return a different one. The
        /// email is stored lowercased and cleared on logout; after a logout or when not connected
        /// the uploading status is hidden, otherwise the file sync service re-reads its auto-sync
        /// flag.
        /// </summary>
        private void CloudSyncServiceOnLoginStateChanged(object sender, LoginStateChangedArgs e)
        {
            UserProfileService = _cloudSyncService?.GetUserProfileService();
            UpdateIsLoggedIn();
            UserEmail = IsLoggedIn ? e.Login?.ToLower() : null;
            if (!IsLoggedInAndConnected)
            {
                _activeModel?.HideUploadingStatus();
            }
            else
            {
                FileSyncSmkCloudService?.UpdateAutoSyncEnabled();
            }
        }

        #region Properties

        /// <summary>
        /// Set by either service-request-completed handler, including for failed requests;
        /// SetTextStatus waits for it before moving past ConnectingToTreeVault.
        /// </summary>
        private bool IsFirstRequestOccurred { get; set; }
        
        /// <summary>
        /// Also disables CopyCommand, through CopyCommandCanExecuted.
        /// </summary>
        public bool IsDisabledMenuItem => TextStatus is TreeVaultTextStatus.ConnectingToTreeVault or TreeVaultTextStatus.ServerMaintenance;

        /// <summary>
        /// HasFailedConnection is derived from the last TextStatus, so this goes false as soon as
        /// the status becomes NoConnection, Failure or ServerMaintenance, even while the network is
        /// online.
        /// </summary>
        public bool IsLoggedInAndConnected => IsLoggedIn && IsConnected && !HasFailedConnection;

        public bool IsConnectWSVisible => true;

        public bool IsFamousTreesVisible => IsConnectWSVisible;
        
        public bool IsLoggedIn => _cloudSyncService?.IsLoggedIn ?? false;

        /// <summary>
        /// "&amp;&amp;" binds tighter than "||": the item needs an open tree and either the open
        /// file is the existing linked original or the sticky note manager has items. The path
        /// comparison here is case-sensitive, unlike the one in UpdateIsBackedUp.
        /// </summary>
        public bool IsShowStickyNotesMenuItemEnabled => DataManager != null &&
                                                        (_tvExistenceFileWatcher.OriginalFileStatus == OriginalFileStatus.Exists &&
                                                         DataManager.FileName.Equals(_tvExistenceFileWatcher.OriginalFilePath) ||
                                                         DataManager.StickyNoteManager.HasItems);

        public bool IsShowStickyNotesMenuItemVisible => true;

        /// <summary>
        /// True only when the watcher reports that the original exists and the open file's path
        /// equals it exactly, with case-sensitive comparison.
        /// </summary>
        public bool HasSyncAntennaTree => _tvExistenceFileWatcher?.OriginalFileStatus == OriginalFileStatus.Exists
                                          && DataManager?.FileName.Equals(_tvExistenceFileWatcher.OriginalFilePath) == true;

        /// <summary>
        /// Notifies the bindings first, then starts the async status computation; UserEmail is
        /// raised last because UpdateTextStatus may fill it in.
        /// </summary>
        private void UpdateIsLoggedIn()
        {
            RaisePropertyChanged(nameof(IsLoggedIn));
            RaisePropertyChanged(nameof(IsConnected));
            RaisePropertyChanged(nameof(IsLoggedInAndConnected));
            UpdateTextStatus();
            RaisePropertyChanged(nameof(UserEmail));
        }

        /// <summary>
        /// Also resets the active sub-view model's own source. The previous source is cancelled and
        /// disposed under the lock, and the token of a fresh one is returned, so only the newest
        /// caller's token stays live.
        /// </summary>
        private CancellationToken ResetCancellationTokenSource()
        {
            _activeModel?.ResetCancellationTokenSource();
            lock (_ctsLockObject)
            {
                _cts?.Cancel();
                _cts?.Dispose();
                _cts = new CancellationTokenSource();
                return _cts.Token;
            }
        }

        private async void UpdateTextStatus()
        {
            var cancellationToken = ResetCancellationTokenSource();
            // True only if another caller has already replaced and cancelled this source between
            // the lock and this check.
            if (cancellationToken.IsCancellationRequested)
            {
                return;
            }

            // Read before anything else because SetTextStatus checks IsBackingUp before the
            // original-file and auto-backup branches.
            IsBackingUp = _activeModel?.CloudTreeUploadService?.IsUploading ?? false;

            try
            {
                // Email and backup checks need the server. When logged out or offline the method
                // goes straight to SetTextStatus, which reports NotLoggedIn, Failure or
                // NoConnection.
                if (IsLoggedInAndConnected)
                {
                    if (_cloudSyncService != null && _userProfileService != null && string.IsNullOrEmpty(UserEmail))
                    {
                        UserEmail = (await _userProfileService.GetProfileAsync(cancellationToken)).Email;
                    }
                    // false means UpdateIsBackedUp has already set a status, a sync is running
                    // (sync events will trigger the next computation), or the fit check failed or
                    // was cancelled; SetTextStatus is then skipped.
                    if (!await UpdateIsBackedUp(cancellationToken))
                    {
                        return;
                    }
                }
                // Stops here if a newer computation has started while this one was awaiting, so it
                // does not overwrite the newer result.
                cancellationToken.ThrowIfCancellationRequested();
                SetTextStatus();
            }
            catch (OperationCanceledException)
            {
            }
            catch (Exception ex)
            {
                // Any other failure is swallowed and the status stays as it was.
                ex.Contains<OperationCanceledException>();
            }
        }

        /// <summary>
        /// Priority chain in which the first matching rule sets the status and returns; reordering
        /// the checks changes which status wins. Example: logged in, online, subscription expired,
        /// guest account, upload running gives NoSubscription, because the expiry check comes
        /// before the IsBackingUp check.
        /// </summary>
        private void SetTextStatus()
        {
            if (!IsLoggedIn)
            {
                TextStatus = TreeVaultTextStatus.NotLoggedIn;
                return;
            }

            // The cloud service's connection error outranks the network check, so a reachable
            // network with a failing service shows Failure rather than NoConnection.
            if (_cloudSyncService?.HasConnectionError ?? false)
            {
                TextStatus = TreeVaultTextStatus.Failure;
                return;
            }

            if (!IsConnected)
            {
                TextStatus = TreeVaultTextStatus.NoConnection;
                return;
            }
            
            // ServerMaintenance is never left from here; only RecoverStateAfterServerMaintenance
            // moves off it, by setting ConnectingToTreeVault first.
            if (TextStatus == TreeVaultTextStatus.ServerMaintenance)
            {
                return;
            }

            if (IsClientOutOfDate)
            {
                TextStatus = TreeVaultTextStatus.ClientOutOfDate;
                return;
            }

            if (IsExpired)
            {
                if (IsGuestAccount)
                {
                    TextStatus = TreeVaultTextStatus.NoSubscription;
                    return;
                }
                else
                {
                    TextStatus = TreeVaultTextStatus.SubscriptionExpired;
                    return;
                }
            }

            // Until the first service request completes, or while the watcher is making its first
            // connection, ConnectingToTreeVault is shown, except that an active sync status or
            // Updated that is already set is kept.
            if (_tvExistenceFileWatcher.IsFirstConnectingInProcess || !IsFirstRequestOccurred)
            {
                if (TextStatus != TreeVaultTextStatus.CopyingChanges && 
                    TextStatus != TreeVaultTextStatus.UploadingServiceData && 
                    TextStatus != TreeVaultTextStatus.UploadingMedia &&
                    TextStatus != TreeVaultTextStatus.Updated)
                {
                    TextStatus = TreeVaultTextStatus.ConnectingToTreeVault;
                }
                return;
            }

            if (IsBackingUp)
            {
                // Assumes the active model and its upload service exist whenever IsBackingUp is
                // true; the upload service reports whether it is still queued.
                TextStatus = _activeModel.CloudTreeUploadService.IsWaitingForUploading
                    ? TreeVaultTextStatus.InitialUploadWaiting
                    : TreeVaultTextStatus.Copying;
                return;
            }

            // The linked original tree is missing and the user has not turned off the alert for
            // it.
            if (_tvExistenceFileWatcher.OriginalFileStatus == OriginalFileStatus.NotExists &&
                !FTM.Shared.Settings.Default.DoNotAlertAboutMissingTVLinkedTree)
            {
                // "??=" computes the rename check only while the cache is null; a null result from
                // IsFileRenamingStillNotSend leaves the cache empty, so the check runs again on
                // the next call.
                _isFileRenamingStillNotSend ??= IsFileRenamingStillNotSend();
                // A rename that the journal holds but has not yet uploaded explains why the
                // original path is not found, so the tree is shown as waiting for upload instead
                // of missing.
                if (_isFileRenamingStillNotSend == true)
                {
                    TextStatus = TreeVaultTextStatus.ToBeUpdated;
                    return;
                }

                //Uploading changes while Deleted original stage might occur when:
                //no internet one time and in another run of FTM -- main tree re-found and auto-connect process started
                if (!string.IsNullOrWhiteSpace(DataManager?.NextDB?.TreeVaultJournalJournalProvider?.PendingJobId))
                {
                    // With a pending journal job, ConnectingToTreeVault is shown unless the status
                    // is already ConnectingToTreeVault or CopyingChanges, in which case it is left
                    // unchanged.
                    if (TextStatus != TreeVaultTextStatus.ConnectingToTreeVault &&
                        TextStatus != TreeVaultTextStatus.CopyingChanges)
                    {
                        TextStatus = TreeVaultTextStatus.ConnectingToTreeVault;
                        return;
                    }
                }
                else if (TextStatus != TreeVaultTextStatus.OriginalTreeNotFound)
                {
                    TextStatus = TreeVaultTextStatus.OriginalTreeNotFound;
                    _activeModel?.UpdateTreeInfo();
                }

                return;
            }

            // An unset auto-backup choice, or no open tree, skips this block and reaches the
            // fallback at the end.
            if (TVSettings?.TreeVaultAutoBackup != null)
            {
                if (TVSettings.TreeVaultAutoBackup.Value)
                {
                    // Auto backup is on but the tree was never confirmed as uploaded.
                    if (IsBackedUp == false)
                    {
                        TextStatus = TreeVaultTextStatus.NotCopied;
                        return;
                    }

                    // With auto sync off the current status is kept; this is how an incremental
                    // failure status survives recomputation. Only a missing sync service forces
                    // NotCopied.
                    if (FileSyncSmkCloudService?.AutoSyncEnabled != true)
                    {
                        if (FileSyncSmkCloudService == null)
                        {
                            TextStatus = TreeVaultTextStatus.NotCopied;
                        }
                        return;
                    }

                    // Media over the size limit is checked only while idle and after media syncing
                    // has been turned on and enabled; null from IsMediaSyncEnabled means it has
                    // never started.
                    if (FileSyncSmkCloudService?.IsSyncing == false &&
                        IsMediaSyncEnabled == true &&
                        HasMediaThatExceededSizeLimit())
                    {
                        TextStatus = TreeVaultTextStatus.MediaToBeUpdated;
                        return;
                    }
                        
                    // Changes still waiting in the journal, or media not yet uploaded, show
                    // ToBeUpdated while the service is idle.
                    if (FileSyncSmkCloudService?.IsSyncing == false && HasChanges())
                    {
                        TextStatus = TreeVaultTextStatus.ToBeUpdated;
                        return;
                    }
                        
                    // Sub-states of a running sync, in priority order: initial service data, then
                    // service data, then media; anything else shows CopyingChanges.
                    if (FileSyncSmkCloudService?.IsSyncing == true)
                    {
                        if (FileSyncSmkCloudService.IsInitialServiceDataSyncing)
                        {
                            TextStatus = TreeVaultTextStatus.CopyingChanges;
                            return;
                        }
                        if (FileSyncSmkCloudService.IsServiceDataSyncing)
                        {
                            TextStatus = TreeVaultTextStatus.UploadingServiceData;
                            return;
                        }
                        if (FileSyncSmkCloudService.IsMediaSyncing)
                        {
                            TextStatus = TreeVaultTextStatus.UploadingMedia;
                            return;
                        }
                        TextStatus = TreeVaultTextStatus.CopyingChanges;
                        return;
                    }

                    TextStatus = TreeVaultTextStatus.Updated;
                    return;
                }

                // Auto backup is explicitly off.
                TextStatus = TreeVaultTextStatus.NotCopied;
                return;
            }

            // No settings or no auto-backup choice: the tree is treated as not backed up, and
            // NotCopied is shown only when the upload service reports it is not uploading; a
            // missing active model leaves the status as it is.
            IsBackedUp = false;
            if (_activeModel?.CloudTreeUploadService.IsUploading == false)
                TextStatus = TreeVaultTextStatus.NotCopied;
        }

        /// <summary>
        /// Pending work exists when the journal has changes, or when media is allowed and not yet
        /// uploaded, or when media is not allowed and the service media is not yet uploaded.
        /// Example: no journal changes, media allowed, IsMediaUploadedToTreeVault false gives true.
        /// No open journal gives false.
        /// </summary>
        private bool HasChanges()
        {
            var journalProvider = DataManager?.NextDB?.TreeVaultJournalJournalProvider;
            if (journalProvider is null)
            {
                return false;
            }

            return journalProvider.HasChanges ||
                   IsMediaAllowed(journalProvider) && !journalProvider.IsMediaUploadedToTreeVault ||
                   !IsMediaAllowed(journalProvider) && !journalProvider.IsServiceMediaUploaded;
        }

        private bool HasMediaThatExceededSizeLimit()
        {
            // No cloud media provider, no media directory or any exception gives false.
            ICloudMediaProvider cloudMediaProvider = DataManager?.NextDB?.Storage?.IDatabaseManager()
                ?.GetCloudMediaProvider();
            if (cloudMediaProvider == null)
                return false;
            try
            {
                string mediaDirectory = FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath);
                if (string.IsNullOrEmpty(mediaDirectory))
                {
                    return false;
                }
                // True when at least one unsynced small image, image or video entry has its second
                // tuple item set.
                return cloudMediaProvider.GetAllMediaExistanceInfo(mediaDirectory,
                        CloudMediaType.SmallImages | CloudMediaType.Images | CloudMediaType.Videos,
                        CloudMediaState.UnSynced)
                    .Where(x => x.Item2)
                    .Any();
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// The return value tells UpdateTextStatus whether to go on to SetTextStatus. A tree
        /// without a sync id is not backed up and the chain continues. A running sync returns false
        /// and leaves the status to the sync events.
        /// </summary>
        private async Task<bool> UpdateIsBackedUp(CancellationToken token)
        {
            if ((DataManager?.NextDB?.TreeVaultJournalJournalProvider?.SyncId ?? Guid.Empty) == Guid.Empty)
            {
                IsBackedUp = false;
                return true;
            }
            if (FileSyncSmkCloudService?.IsSyncing == true)
            {
                return false;
            }
            try
            {
                // The tree counts as backed up when the real original exists and either the open
                // file is that original, compared case-insensitively, or a rename to the current
                // name is still waiting in the journal.
                IsBackedUp = this._tvExistenceFileWatcher.RealOriginalFileStatus == OriginalFileStatus.Exists &&
                             ((DataManager?.FileName.Equals(this._tvExistenceFileWatcher.OriginalFilePath, StringComparison.OrdinalIgnoreCase) ?? false) ||
                              IsFileRenamingStillNotSend() == true);

                if (this.IsBackedUp)
                {
                    _activeModel?.UpdateTreeInfo();
                    return true;
                }


                // Only reached for a linked tree that is not confirmed as backed up; the fit check
                // honours the token, and its cancellation exception lands in the catch below, so a
                // superseded computation returns false without setting a status.
                var (ok, fitsServer) = await TreeVaultAccountUtils.WillTreeFit(this._cloudSyncService,
                    this.DataManager.FileName,
                    this.DataManager.MediaDirectory, token);
                // The second value of the fit check is not consulted here; only a failed check
                // leads to NotCopied.
                if (!ok)
                {
                    TextStatus = TreeVaultTextStatus.NotCopied;
                    return false;
                }
            }
            catch (Exception)
            {
                return false;
            }

            return true;
        }

        #region Document service

        /// <summary>
        /// Stored in the base class's property bag; the setter moves the sharing handlers from the
        /// old document to the new one, so only one document's events are followed at a time.
        /// </summary>
        private IDocumentCloudService DocumentCloudService
        {
            get => Get<IDocumentCloudService>(nameof(DocumentCloudService));
            set
            {
                if (DocumentCloudService != value)
                {
                    if (DocumentCloudService != null)
                    {
                        DocumentCloudService.SharingOperationExecuted -= DocumentCloudService_SharingOperationExecuted;
                        DocumentCloudService.SharingOperationCompleted -= DocumentCloudService_SharingOperationCompleted;
                    }

                    if (value != null)
                    {
                        value.SharingOperationExecuted += DocumentCloudService_SharingOperationExecuted;
                        value.SharingOperationCompleted += DocumentCloudService_SharingOperationCompleted;
                    }

                    Set(value, nameof(DocumentCloudService));
                }
            }
        }

        /// <summary>
        /// The counter rises at once, but the change is announced only after two seconds. An
        /// operation that completes sooner has already brought the counter back to zero, so the
        /// indicator never shows for it.
        /// </summary>
        private async void DocumentCloudService_SharingOperationExecuted(object sender, EventArgs e)
        {
            Interlocked.Increment(ref _sharingOpsCounter);
            var delay = Task.Delay(TimeSpan.FromSeconds(2));
            await delay;
            RaisePropertyChanged(nameof(IsSharingOperationInProgress));
        }

        /// <summary>
        /// Completion is announced at once, so the indicator clears as soon as the last operation
        /// ends.
        /// </summary>
        private void DocumentCloudService_SharingOperationCompleted(object sender, TreeSharingOperationCompletedEventArgs e)
        {
            Interlocked.Decrement(ref _sharingOpsCounter);
            RaisePropertyChanged(nameof(IsSharingOperationInProgress));
        }

        public bool IsSharingOperationInProgress => _sharingOpsCounter > 0;
        #endregion

        /// <summary>
        /// Written by the TextStatus setter from FailTreeVaultConnectionStates; the comparison
        /// avoids raising the change when the value is the same.
        /// </summary>
        public bool HasFailedConnection
        {
            get => Get<bool>(nameof(HasFailedConnection));
            set
            {
                if (Get<bool>(nameof(HasFailedConnection)) != value)
                {
                    Set(value, nameof(HasFailedConnection));
                }
            }
        }

        public bool IsBackedUp
        {
            get => Get<bool>(nameof(IsBackedUp));
            set
            {
                if (Get<bool>(nameof(IsBackedUp)) != value)
                {
                    Set(value, nameof(IsBackedUp));
                }
            }
        }

        /// <summary>
        /// Unlike the other flags, this setter writes even when the value is unchanged, and it
        /// mirrors the value to the active sub-view model each time.
        /// </summary>
        public bool IsBackingUp
        {
            get => Get<bool>(nameof(IsBackingUp));
            set
            {
                Set(value, nameof(IsBackingUp));
                if (_activeModel != null)
                {
                    _activeModel.IsBackingUp = value;
                }
            }
        }

        public bool IsMediaUploading
        {
            get => Get<bool>(nameof(IsMediaUploading));
            set
            {
                if (this.IsMediaUploading != value)
                {
                    Set(value, nameof(IsMediaUploading));
                }
            }
        }

        public bool? IsMediaSyncAllowed => UserProfileService?.IsMediaAllowed;

        /// <summary>
        /// The getter returns null when there is no open tree or media syncing has never started,
        /// and otherwise the include-media setting with an unset value read as false. The setter
        /// stores the value and recomputes the status only when the change makes the current status
        /// wrong: turning media off while MediaToBeUpdated, or turning it on while Updated.
        /// </summary>
        public bool? IsMediaSyncEnabled
        {
            get
            {
                ITreeVaultSettings settings = DataManager?.Settings;
                if (settings == null || !settings.TreeVaultMediaStartSyncing)
                    return null;
                return settings.TreeVaultIncludeMedia ?? false;
            }
            set
            {
                ITreeVaultSettings settings = DataManager?.Settings;
                if (settings == null)
                {
                    return;
                }

                if (settings.TreeVaultIncludeMedia == value)
                {
                    return;
                }

                settings.TreeVaultIncludeMedia = value;
                RaisePropertyChanged(nameof(IsMediaSyncEnabled));
                if (settings.TreeVaultIncludeMedia == false &&
                    TextStatus == TreeVaultTextStatus.MediaToBeUpdated ||
                    settings.TreeVaultIncludeMedia == true &&
                    TextStatus == TreeVaultTextStatus.Updated)
                {
                    SetTextStatus();
                }
            }
        }

        /// <summary>
        /// Looks up a stored command by name and falls back to CreateCommand; the other command
        /// properties follow the same pattern.
        /// </summary>
        public ICommand IncludeMediaCommand =>
            Get<ICommand>(nameof(IncludeMediaCommand)) ??
            CreateCommand(IncludeMediaCommandExecuted, IncludeMediaCommandCanExecute, nameof(IncludeMediaCommand));

        /// <summary>
        /// Does nothing when no tree is open or media syncing has already started. Otherwise it
        /// runs the add-media wizard and, if media is accepted, enables media sync and tells the
        /// user that media uploads in the background. Wizard or dialog exceptions are swallowed.
        /// </summary>
        private void IncludeMediaCommandExecuted()
        {
            ITreeVaultSettings settings = DataManager?.Settings;
            if (settings == null)
            {
                return;
            }

            var tvIsAlreadyLastUpdatedTime = settings.TreeVaultMediaStartSyncing;
            if (tvIsAlreadyLastUpdatedTime)
            {
                return;
            }

            try
            {
                var setup = TreeSetupWizard.AddMedia(_workItem);
                if (setup.IncludeMedia == true)
                {
                    this.IsMediaSyncEnabled = true;
                    var closeButton = MessageBoxPredefinedButtonInfoFactory.CreateClose();
                    {
                        _workItem.Services.Get<IFTMMessageBoxService>().CreateStandardDialog(GlobalStrings.TreeVaultCloudServices,
                                GlobalStrings.UploadingMediaInBackgroundTitleWindow,
                                GlobalStrings.UploadingMediaInBackgroundTVMessage,
                                FTM.Shared.Services.MessageBoxService.Image.Information,
                                new[] { closeButton },
                                closeButton, Process.GetCurrentProcess().MainWindowHandle)
                            .Show();
                    }
                }
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Media can be added only to the open tree when it is the existing linked original; the
        /// path comparison ignores case.
        /// </summary>
        private bool IncludeMediaCommandCanExecute()
        {
            if (_dataManager == null)
            {
                return false;
            }

            return _tvExistenceFileWatcher.OriginalFileStatus == OriginalFileStatus.Exists &&
                   _dataManager.FileName.Equals(_tvExistenceFileWatcher.OriginalFilePath, StringComparison.OrdinalIgnoreCase);
        }

        public bool IsExpired => _userProfileService?.IsExpired ?? false;

        public bool IsClientOutOfDate => _userProfileService?.IsClientOutOfDate ?? false;
        
        public bool IsGuestAccount => _userProfileService?.IsGuestAccount ?? false;

        /// <summary>
        /// The not-uploaded panel is shown only for NotCopied; every other status shows the active
        /// panel.
        /// </summary>
        public ViewModelBase SelectedMode =>
            TextStatus == TreeVaultTextStatus.NotCopied ? _notUploadedViewModel : _activeModel;

        public ICommand LoginCommand =>
            Get<ICommand>(nameof(LoginCommand)) ??
            CreateCommand(LoginCommandExecuted, nameof(LoginCommand));
        
        public bool IsToolbarButton => _isAlwaysPresent;
        
        private void LoginCommandExecuted()
        {
            _workItem.RootWorkItem.Commands["LoginWindowTreeVault"].Execute();
        }

        public bool IsDatabaseClosed => _dataManager == null;

        public ICommand LogoutCommand =>
            Get<ICommand>(nameof(LogoutCommand)) ?? CreateCommand(LogoutCommandExecuted, nameof(LogoutCommand));

        /// <summary>
        /// Only the toolbar instance reacts. A data service that is not a DataManager becomes null
        /// through "as", which counts as a closed database. The cloud document is found by the
        /// watcher's original-file sync id, so sharing events follow that document.
        /// </summary>
        private void Services_Added(object sender, DataEventArgs<object> e)
        {
            if (_isAlwaysPresent)
            {
                if (e.Data is IFileSyncSmkCloudService smkService)
                {
                    FileSyncSmkCloudService = smkService;
                }
                else if (e.Data is IDataService)
                {
                    DataManager = e.Data as DataManager;
                    RaisePropertyChanged(nameof(IsDatabaseClosed));
                    DocumentCloudService = _cloudSyncService?.Documents?.GetDocument(_tvExistenceFileWatcher.OriginalFileSyncId);
                }
            }
        }

        /// <summary>
        /// Mirrors Services_Added: removing either service clears the matching property, and the
        /// setters unhook the handlers.
        /// </summary>
        private void Services_Removed(object sender, DataEventArgs<object> e)
        {
            if (_isAlwaysPresent)
            {
                if (e.Data is IFileSyncSmkCloudService)
                {
                    FileSyncSmkCloudService = null;
                }
                else if (e.Data is IDataService)
                {
                    DataManager = null;
                    RaisePropertyChanged(nameof(IsDatabaseClosed));
                    DocumentCloudService = null;
                }
            }
        }
        
        private void LogoutCommandExecuted()
        {
            _workItem.RootWorkItem.Commands["LogoutTreeVault"].Execute();
        }

        public new RelayCommand CopyCommand =>
            Get<RelayCommand>(nameof(CopyCommand)) ??
            CreateCommand(CopyCommandExecuted, CopyCommandCanExecuted, nameof(CopyCommand));

        /// <summary>
        /// A guest account can see the command enabled with no tree open, but it stays disabled
        /// while connecting or during maintenance.
        /// </summary>
        private bool CopyCommandCanExecuted()
        {
            return (IsGuestAccount || !IsDatabaseClosed) && !IsDisabledMenuItem;
        }

        /// <summary>
        /// NoOriginal means the tree has never been uploaded, so the button reads as a first
        /// upload; any other watcher state shows re-upload.
        /// </summary>
        public string CopyCommandHeader
        {
            get
            {
                return _tvExistenceFileWatcher?.OriginalFileStatus == OriginalFileStatus.NoOriginal
                    ? GlobalStrings.UploadToTreeVaultButton
                    : GlobalStrings.ReuploadToTreeVaultButton;
            }
        }

        /// <summary>
        /// Checks run in order: no open tree does nothing; guest or expired accounts go to the
        /// subscription page; a tree never uploaded starts the first upload; anything else runs the
        /// re-upload command.
        /// </summary>
        private void CopyCommandExecuted()
        {
            if (IsDatabaseClosed)
            {
                return;
            }

            if (IsGuestAccount || IsExpired)
            {
                ShowTreeVaultPage(TreeVaultManagerView.Subscription);
                return;
            }

            if (_tvExistenceFileWatcher?.OriginalFileStatus == OriginalFileStatus.NoOriginal)
            {
                UploadTree();
            }
            else
            {
                _workItem.Commands["REUploadToTreeVault"].Execute();
            }
        }

       

        public new RelayCommand OptionsCommand =>
            Get<RelayCommand>(nameof(OptionsCommand)) ??
            CreateCommand(OptionsCommandExecuted, nameof(OptionsCommand));

        /// <summary>
        /// Needs an open tree with a journal provider; without one the pattern match fails and
        /// nothing happens. The dialog is modal and owned by the first open WinForms form through
        /// the interop helper.
        /// </summary>
        private async void OptionsCommandExecuted()
        {
            if (DataManager == null)
            {
                return;
            }

            if (DataManager.NextDB?.TreeVaultJournalJournalProvider?.SyncId.ToString() is not { } id)
            {
                //not expected
                return;
            }
            
            ITreeVaultSettings settings = DataManager.Settings;
            var model = new TreeVaultUploadOptionsViewModel(
                DataManager.NextDB?.TreeVaultJournalJournalProvider, ManageTreeVaultSubscription, 
                settings.TreeVaultAutoBackup ?? false, 
                settings.TreeVaultIncludeMedia ?? false);
            var dialog = new TreeVaultUploadOptionsDialog
            {
                DataContext = model
            };

            var owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            var helper = new WindowInteropHelper(dialog);
            helper.EnsureHandle();
            helper.Owner = owner;
            var result = dialog.ShowDialog();
            if (result == true)
            {
                //sync right away when backup or media upload gets turned on
                var hasToSync = settings.TreeVaultAutoBackup == false && model.AutoBackup ||
                                settings.TreeVaultIncludeMedia == false && model.IncludeMedia;
                
                settings.TreeVaultAutoBackup = model.AutoBackup;
                settings.TreeVaultIncludeMedia = model.IncludeMedia;
                // The journal's cached media-allowed flag is reset after the include-media setting
                // changes, and the settings are committed before the sync starts.
                DataManager.NextDB?.TreeVaultJournalJournalProvider?.ResetIsMediaAllowed();
                DataManager.NextDB.DbSettingsManager.SettingsProvider.Commit();

                if (hasToSync && _activeModel?.FileSyncSmkCloudService != null)
                {
                    await _activeModel.FileSyncSmkCloudService.SyncNow(true);
                }
            }
        }

        /// <summary>
        /// Clears the auto-backup choice so that the upload flow sets it again, then broadcasts the
        /// request to upload through a global event topic.
        /// </summary>
        private void UploadTree()
        {
            ITreeVaultSettings settings = DataManager?.Settings;
            settings?.ResetTreeVaultAutoBackup();

            _workItem.RootWorkItem.EventTopics["UpdateTreeVaultSync"].Fire(this,
                new TreeVaultEventArgs {HasToBeUploaded = true}, _workItem, PublicationScope.Global);
        }
        
        #region Main menu

        public RelayCommand OpenTreesExplorerCommand =>
            Get<RelayCommand>(nameof(OpenTreesExplorerCommand)) ??
            CreateCommand(OpenTreesExplorerExecute, nameof(OpenTreesExplorerCommand));

        /// <summary>
        /// The dashboard reads its starting tab from root state, so the current value (Recent when
        /// none or not a dashboard view) is saved, TreeVault is forced for this opening, and the
        /// saved value is restored afterwards.
        /// </summary>
        private void OpenTreesExplorerExecute()
        {
            var currentView = _workItem.RootWorkItem.State["TreeDashBoardView"] is TreeDashBoardViewModel.TreeDashBoardView view ? view : TreeDashBoardViewModel.TreeDashBoardView.Recent;
            _workItem.RootWorkItem.State["TreeDashBoardView"] =
                TreeDashBoardViewModel.TreeDashBoardView.TreeVault;
            _workItem.RootWorkItem.Commands["OpenTreeDashBoard"].Execute();
            _workItem.RootWorkItem.State["TreeDashBoardView"] = currentView;
        }

        public RelayCommand OpenAlbumWalkGalleryCommand =>
            Get<RelayCommand>(nameof(OpenAlbumWalkGalleryCommand)) ??
            CreateCommand(OpenAlbumWalkGalleryExecute, OpenAlbumWalkGalleryCanExecute, nameof(OpenAlbumWalkGalleryCommand));

        private bool OpenAlbumWalkGalleryCanExecute()
        {
            return !IsDatabaseClosed;
        }

        private void OpenAlbumWalkGalleryExecute()
        {
            _workItem.RootWorkItem.Commands["OpenAlbumWalkGallery"].Execute();
        }
        
        public RelayCommand UnlinkTreeCommand =>
            Get<RelayCommand>(nameof(UnlinkTreeCommand)) ??
            CreateCommand(UnlinkTreeExecute, nameof(UnlinkTreeCommand));

        /// <summary>
        /// Unlinks only after the user confirms in a dialog owned by the first open WinForms form.
        /// </summary>
        private void UnlinkTreeExecute()
        {
            var titleWindow = NewTreeVaultResources.UnlinkTitle;
            var messageWindow = NewTreeVaultResources.UnlinkMessage;
            var checkBoxWindow = NewTreeVaultResources.UnlinkWindowTitle;
            var owner = System.Windows.Forms.Application.OpenForms[0].Handle;
            var confirmationTreeVaultWindow =
                new ConfirmationTreeVaultWindow(owner, titleWindow, messageWindow, checkBoxWindow);

            if (confirmationTreeVaultWindow.ShowDialog() == true)
            {
                _workItem.RootWorkItem.Commands["UnlinkTree"].Execute();
            }
        }
        
        public RelayCommand HistoricalWeatherCommand =>
            Get<RelayCommand>(nameof(HistoricalWeatherCommand)) ??
            CreateCommand(HistoricalWeatherExecute, nameof(HistoricalWeatherCommand));
        
        /// <summary>
        /// Expired or guest accounts are sent to subscription management instead; exceptions from
        /// the command are swallowed.
        /// </summary>
        private void HistoricalWeatherExecute()
        {
            var cmdName = IsExpired || IsGuestAccount ?
                "ManageTreeVaultSubscription" :
                "HistoricalWeather";
            try
            {
                _workItem.RootWorkItem.Commands[cmdName].Execute();
            }
            catch
            {
                //for the time if user doesn't have Cloud profile
            }
        }

        public RelayCommand ManageAccountCommand =>
            Get<RelayCommand>(nameof(ManageAccountCommand)) ??
            CreateCommand(ManageAccountCommandExecute, nameof(ManageAccountCommand));

        /// <summary>
        /// Same routing as HistoricalWeatherExecute, but exceptions from the command are not
        /// caught.
        /// </summary>
        private void ManageAccountCommandExecute()
        {
            var cmdName = IsExpired || IsGuestAccount ?
                "ManageTreeVaultSubscription" :
                "ManageTreeVault";
            _workItem.RootWorkItem.Commands[cmdName].Execute();
        }

        public RelayCommand ShowNextOfKinViewCommand =>
            Get<RelayCommand>(nameof(ShowNextOfKinViewCommand)) ??
            CreateCommand(ShowNextOfKinPageExecute, nameof(ShowNextOfKinViewCommand));

        private void ShowNextOfKinPageExecute()
        {
            // Guest accounts get the projects page instead of registration.
            TreeVaultManagerView view = TreeVaultManagerView.RegisterDNAProject;
            if (IsGuestAccount)
            {
                view = TreeVaultManagerView.YourProjects;
            }

            ShowTreeVaultPage(view);
        }

        public RelayCommand FTMDownloadFamousTreesCommand =>
            Get<RelayCommand>(nameof(FTMDownloadFamousTreesCommand)) ??
            CreateCommand(FTMDownloadFamousTreesExecute, nameof(FTMDownloadFamousTreesCommand));

        private void FTMDownloadFamousTreesExecute()
        {
            Utils.OpenUrlInBrowser(((ILocationSet)LocationProvider.Current).TreeVaultDownloadFamousTreesURL.AbsoluteUri);
        }

        public RelayCommand ShowFTMConnectViewCommand =>
            Get<RelayCommand>(nameof(ShowFTMConnectViewCommand)) ??
            CreateCommand(ShowFTMConnectPageExecute, nameof(ShowFTMConnectViewCommand));

        private void ShowFTMConnectPageExecute()
        {
            ShowTreeVaultPage(TreeVaultManagerView.TreeVaultConnect);
        }
        
        public RelayCommand ShowFTMAWalkViewCommand =>
            Get<RelayCommand>(nameof(ShowFTMAWalkViewCommand)) ??
            CreateCommand(ShowFTMAwalkPageExecute, nameof(ShowFTMAWalkViewCommand));

        private void ShowFTMAwalkPageExecute()
        {
            using (new VolatileState(_workItem.State))
            {
                // This state change is needed because of the bug: we need to change Status to Enabled from Disabled  
                //  + GridSix + launch from toolbar
                var cmd = _workItem.Commands["OpenAlbumWalkGallery"];
                if (cmd == null)
                {
                    return;
                }

                cmd.Status = CommandStatus.Enabled;
                cmd.Execute();
            }
        }

        /// <summary>
        /// Fires globally from the root work item; a missing topic is skipped by the
        /// null-conditional.
        /// </summary>
        private void ShowTreeVaultPage(TreeVaultManagerView view)
        {
            _workItem.RootWorkItem
                .EventTopics["ShowUrlOnManageTreeVaultWindow"]?.Fire(this,
                    new EventArgs<TreeVaultManagerView>(view),
                    _workItem.RootWorkItem, PublicationScope.Global);
        }

        #endregion
        
        #endregion

        #region Text properties
        
        /// <summary>
        /// While logged in, any status is stored, and NotCopied also resets the active model's tree
        /// info. While logged out, only NotLoggedIn is stored and every other value is dropped.
        /// Derived flags and notifications are refreshed on every assignment, even a dropped one.
        /// </summary>
        public TreeVaultTextStatus TextStatus
        {
            get => _textStatus;
            set
            {
                if (_cloudSyncService?.IsLoggedIn ?? false)
                {
                    this._textStatus = value;
                    if (value == TreeVaultTextStatus.NotCopied)
                    {
                        _activeModel?.ResetTreeInfo();
                    }

                    RaisePropertyChanged(nameof(TextStatus));
                }
                else if (value == TreeVaultTextStatus.NotLoggedIn)
                {
                    this._textStatus = value;
                    RaisePropertyChanged(nameof(TextStatus));
                }

                IsMediaUploading = TextStatus == TreeVaultTextStatus.UploadingMedia ||
                                   TextStatus == TreeVaultTextStatus.UploadingServiceData;
                // NoConnection, Failure and ServerMaintenance mark the connection as failed, which
                // also makes IsLoggedInAndConnected false.
                HasFailedConnection = FailTreeVaultConnectionStates.Contains(_textStatus);
                RaisePropertyChanged(nameof(IsDisabledMenuItem));
                RaisePropertyChanged(nameof(CaptionText));
                RaisePropertyChanged(nameof(CaptionTextHint));
                RaisePropertyChanged(nameof(SelectedMode));
                RaisePropertyChanged(nameof(IsLoggedInAndConnected));
            }
        }

        private IEnumerable<TreeVaultTextStatus> FailTreeVaultConnectionStates
        {
            get
            {
                yield return TreeVaultTextStatus.NoConnection;
                yield return TreeVaultTextStatus.Failure;
                yield return TreeVaultTextStatus.ServerMaintenance;
            }
        }

        public string CaptionText => _textStatusToString.TryGetValue(TextStatus, out var headers) ? headers.Header : string.Empty;

        public string CaptionTextHint => _textStatusToString.TryGetValue(TextStatus, out var headers) ? headers.Hint : string.Empty;

        #endregion
        
        /// <summary>
        /// Setting the same instance does nothing. Any status computation in flight is cancelled
        /// first. Closing the tree detaches the journal handler and clears the rename cache; the
        /// active model gets the new manager before the status is recomputed, and a new manager
        /// gets the journal handler and a tree-info refresh.
        /// </summary>
        public DataManager DataManager
        {
            get { return _dataManager; }
            set
            {
                if (value == _dataManager)
                {
                    return;
                }
                
                ResetCancellationTokenSource();
                if (value == null)
                {
                    DetachDataManagerHandlers(_dataManager);
                    _isFileRenamingStillNotSend = null;
                }
                _dataManager = value;
                if (_activeModel != null)
                {
                    _activeModel.DataManager = _dataManager;
                    UpdateTextStatus();
                    _activeModel.IsIndeterminate = false;
                }

                if (_dataManager != null)
                {
                    AttachDataManagerHandlers(_dataManager);
                    _activeModel?.UpdateTreeInfo();
                }
            }
        }

        /// <summary>
        /// Journal change notifications go to HasChangesChanged, which updates ToBeUpdated and
        /// Updated without waiting for a sync event.
        /// </summary>
        private void AttachDataManagerHandlers(DataManager dm)
        {
            var journalProvider = dm?.NextDB?.TreeVaultJournalJournalProvider;
            if (journalProvider != null)
            {
                journalProvider.HasChangesChanged += HasChangesChanged;
            }
        }

        private void DetachDataManagerHandlers(DataManager dm)
        {
            var journalProvider = dm?.NextDB?.TreeVaultJournalJournalProvider;
            if (journalProvider != null)
            {
                journalProvider.HasChangesChanged -= HasChangesChanged;
            }
        }

        /// <summary>
        /// Synchronous recompute with no server calls, so it cannot be cancelled by another
        /// computation.
        /// </summary>
        private void HasChangesChanged(object sender, bool e)
        {
            SetTextStatus();
        }

        public string ErrorTitle
        {
            get => Get<string>(nameof(ErrorTitle));
            set => Set(value, nameof(ErrorTitle));
        }

        public string ErrorMessage
        {
            get => Get<string>(nameof(ErrorMessage));
            set => Set(value, nameof(ErrorMessage));
        }

        /// <summary>
        /// A missing or disposed manager counts as read-only.
        /// </summary>
        public bool IsDatabaseReadOnly
        {
            get
            {
                if (_dataManager == null || _dataManager.IsDisposed)
                {
                    return true;
                }

                return _dataManager.IsReadOnly;
            }
        }

        /// <summary>
        /// Moves the expiry handler from the old service to the new one and raises the four
        /// profile-derived properties, even when the new service is null.
        /// </summary>
        private IUserProfileService UserProfileService
        {
            get => _userProfileService;
            set
            {
                if (_userProfileService == value)
                {
                    return;
                }

                if (_userProfileService != null)
                {
                    _userProfileService.IsExpiredChanged -= UserProfileServiceOnIsExpiredChanged;
                }
                
                _userProfileService = value;
                
                if (_userProfileService != null)
                {
                    _userProfileService.IsExpiredChanged += UserProfileServiceOnIsExpiredChanged;
                }

                RaisePropertyChanged(nameof(IsExpired));
                RaisePropertyChanged(nameof(IsGuestAccount));
                RaisePropertyChanged(nameof(IsClientOutOfDate));
                RaisePropertyChanged(nameof(IsMediaSyncAllowed));
            }
        }
        
        /// <summary>
        /// When the subscription expires for a tree that is not backed up, auto backup is turned
        /// off. IsBackedUp is read right away, while the UpdateTextStatus started just before may
        /// still be running.
        /// </summary>
        private void UserProfileServiceOnIsExpiredChanged(object sender, bool? e)
        {
            RaisePropertyChanged(nameof(IsExpired));
            UpdateTextStatus();
            if (!IsBackedUp && IsExpired)
            {
                ITreeVaultSettings settings = DataManager?.Settings;
                if (settings != null)
                {
                    settings.TreeVaultAutoBackup = false;
                }
            }
        }

        private void _treeSharingManager_GuestCollectionChanged(object sender, EventArgs e)
        {
            _activeModel?.UpdateTreeInfo();
        }

        #region IDisposable Support

        /// <summary>
        /// Setting FileSyncSmkCloudService to null unhooks its handlers, cancels its sync and
        /// recomputes the status while the watcher is still set; the watcher is cleared only after
        /// its own handlers are removed.
        /// </summary>
        public void Dispose()
        {
            _activeModel?.Dispose();
            if (_cloudSyncService != null)
            {
                _cloudSyncService.LoginStateChanged -= CloudSyncServiceOnLoginStateChanged;
                _cloudSyncService.HasConnectionErrorChanged -= CloudSyncServiceOnHasConnectionErrorChanged;
                _cloudSyncService.HttpApiException -= CloudSyncService_HttpApiException;
                _cloudSyncService.CloudServiceRequestCompleted -= CloudSyncService_CloudServiceRequestCompleted;
                _cloudSyncService.ServiceRequestCompleted -= CloudSyncService_ServiceRequestCompleted;
                _cloudSyncService.DocumentsChanged -= CloudSyncService_DocumentsChanged;
                _cloudSyncService.LogoutedByCloud -= CloudSyncService_LogoutedByCloud;
                _cloudSyncService.InMaintenanceChanged -= CloudSyncService_InMaintenanceChanged;
            }

            _workItem.RootWorkItem.Services.Added -= Services_Added;
            _workItem.RootWorkItem.Services.Removed -= Services_Removed;
            _treeSharingManager.GuestCollectionChanged -= _treeSharingManager_GuestCollectionChanged;
            if (_userProfileService != null)
            {
                _userProfileService.IsExpiredChanged -= UserProfileServiceOnIsExpiredChanged;
            }

            FileSyncSmkCloudService = null;

            FTM.Shared.Settings.Default.PropertyChanged -= Default_PropertyChanged;
            UnsubscribeToConnectionManager();
            if (_tvExistenceFileWatcher != null)
            {
                _tvExistenceFileWatcher.OriginalFileStatusChanged -= TvExistenceFileWatcherOriginalFileStatusChanged;
                _tvExistenceFileWatcher.IsFirstConnectingInProcessChanged -=
                    TvExistenceFileWatcherIsFirstConnectingInProcessChanged;
            }

            _tvExistenceFileWatcher = null;
        }

        private ConnectionManager ConnectionManager { get; }

        private void SubscribeToConnectionManager()
        {
            if (this.ConnectionManager == null)
                return;

            this.ConnectionManager.ConnectionStateChangedEvent += ConnectionManager_ConnectionStateChangedEvent;
        }

        /// <summary>
        /// Backup-now follows the online state. A drop in connection hides the uploading status and
        /// cancels upload and sync, swallowing HttpServiceException; a return refreshes the
        /// auto-sync flag. SetTextStatus then runs synchronously after the async computation
        /// started by UpdateIsLoggedIn.
        /// </summary>
        private async void ConnectionManager_ConnectionStateChangedEvent(object sender,
            ConnectionStateChangedEventArgs e)
        {
            if (_activeModel != null)
            {
                _activeModel.CanBackupNow = e.CurrentState == ConnectionState.Online;
            }

            ResetCancellationTokenSource();
            UpdateIsLoggedIn();
            if (!IsConnected)
            {
                _activeModel?.HideUploadingStatus();
                try
                {
                    await CancelUploadAndSync(CancellationReason.NetworkStatus);
                }
                catch (HttpServiceException)
                {
                }
            }
            else
            {
                FileSyncSmkCloudService?.UpdateAutoSyncEnabled();
            }
            SetTextStatus();
        }

        /// <summary>
        /// The upload is cancelled only while it is running; the sync service's update is always
        /// cancelled through CancelUpdate.
        /// </summary>
        private async Task CancelUploadAndSync(CancellationReason reason = CancellationReason.Unknown)
        {
            if (_activeModel != null)
            {
                var cloudTreeUploadService = _activeModel.CloudTreeUploadService;
                if (cloudTreeUploadService is {IsUploading: true})
                {
                    await cloudTreeUploadService.Cancel(reason);
                }

                await CancelUpdate(_activeModel.FileSyncSmkCloudService);
            }
        }

        /// <summary>
        /// Auto sync is turned off before any cancel so that the service does not start again, and
        /// CancelSyncing is called only while a sync is running.
        /// </summary>
        private static async Task CancelUpdate(IFileSyncSmkCloudService fileSyncSmkCloudService)
        {
            if (fileSyncSmkCloudService != null)
            {
                fileSyncSmkCloudService.AutoSyncEnabled = false;
                if (fileSyncSmkCloudService.IsSyncing)
                {
                    await fileSyncSmkCloudService.CancelSyncing();
                }
            }
        }

        private void UnsubscribeToConnectionManager()
        {
            if (this.ConnectionManager == null)
                return;

            this.ConnectionManager.ConnectionStateChangedEvent -= ConnectionManager_ConnectionStateChangedEvent;
        }

        /// <summary>
        /// Requires an online network and no connection error from either cloud service; a missing
        /// ConnectionManager reads as offline.
        /// </summary>
        public bool IsConnected => (ConnectionManager?.ConnectionState == ConnectionState.Online) &&
                                   _cloudSyncService?.HasConnectionError != true &&
                                   FileSyncSmkCloudService?.HasConnectionError != true;

        /// <summary>
        /// Returns the stored email, or, when none is stored and the user is logged in, the
        /// service's email lowercased.
        /// </summary>
        public string UserEmail
        {
            get
            {
                var email = Get<string>(nameof(UserEmail));
                if (string.IsNullOrEmpty(email) && IsLoggedIn)
                {
                    return _cloudSyncService?.UserEmail?.ToLower();
                }
                else
                {
                    return email;
                }
            }
            private set => Set(value);
        }
        #endregion

        /// <summary>
        /// A change to the original file can switch between OriginalTreeNotFound and the backed-up
        /// states, and it changes the two path-dependent menu flags.
        /// </summary>
        private void TvExistenceFileWatcherOriginalFileStatusChanged(object sender, OriginalFileStatus e)
        {
            UpdateTextStatus();
            RaisePropertyChanged(nameof(HasSyncAntennaTree));
            RaisePropertyChanged(nameof(IsShowStickyNotesMenuItemEnabled));
        }

        /// <summary>
        /// Synchronous recompute so that the ConnectingToTreeVault rule is re-evaluated as soon as
        /// the first connection starts or ends.
        /// </summary>
        private void TvExistenceFileWatcherIsFirstConnectingInProcessChanged(object sender, bool e)
        {
            SetTextStatus();
        }

        public ICommand ClientOutOfDateCommand =>
            Get<ICommand>(nameof(ClientOutOfDateCommand)) ??
            CreateCommand(ClientOutOfDateExecuted, nameof(ClientOutOfDateCommand));

        /// <summary>
        /// Reuses the subscription command to show the client-update details page: the maintenance
        /// flag and URL go into root state only for the duration of the call and are cleared
        /// afterwards.
        /// </summary>
        private void ClientOutOfDateExecuted()
        {
            _workItem.RootWorkItem.State["IsServerMaintenance"] = true;
            _workItem.RootWorkItem.State["ServerMaintenanceURL"] = UserProfileService?.ClientOutOfDateDetailsUrl;
            _workItem.RootWorkItem.Commands["ManageTreeVaultSubscription"].Execute();
            _workItem.RootWorkItem.State["ServerMaintenanceURL"] = null;
            _workItem.RootWorkItem.State["IsServerMaintenance"] = null;
        }


        public ICommand FindOriginalTreeCommand =>
            Get<ICommand>(nameof(FindOriginalTreeCommand)) ??
            CreateCommand(FindOriginalTreeExecuted, nameof(FindOriginalTreeCommand));

        /// <summary>
        /// Opens the dashboard on the TreeVault tab, then clears the state key instead of restoring
        /// the previous value as OpenTreesExplorerExecute does.
        /// </summary>
        private void FindOriginalTreeExecuted()
        {
            _workItem.RootWorkItem.State["TreeDashBoardView"] =
                TreeDashBoardViewModel.TreeDashBoardView.TreeVault;
            _workItem.RootWorkItem.Commands["OpenTreeDashBoard"].Execute();
            _workItem.RootWorkItem.State["TreeDashBoardView"] = null;
        }

        public ICommand IncrementalUploadFailedResolve =>
            Get<ICommand>(nameof(IncrementalUploadFailedResolve)) ??
            CreateCommand(IncrementalUploadFailedResolveExecuted, nameof(IncrementalUploadFailedResolve));

        /// <summary>
        /// Runs only if the user agrees in the compact dialog. After compaction it re-enables auto
        /// sync, stops the error timer and starts a sync without awaiting it; exceptions from these
        /// steps are swallowed.
        /// </summary>
        private void IncrementalUploadFailedResolveExecuted()
        {
            if (!TreeVaultDbExceptionHelper.UpdateTryCompactDialog(_workItem.Services.Get<IFTMMessageBoxService>()))
                return;

            try
            {
                new CompactHelper(this._workItem.RootWorkItem).CompactTree();

                // Resets failure and resumes sync
                FileSyncSmkCloudService?.UpdateAutoSyncEnabled();
                FileSyncSmkCloudService?.StopErrorTimer();
                FileSyncSmkCloudService?.SyncNow(true);
            }
            catch (Exception)
            {
            }
        }

        public ICommand IncrementalUploadFailedSendReport =>
            Get<ICommand>(nameof(IncrementalUploadFailedSendReport)) ??
            CreateCommand(IncrementalUploadFailedSendReportExecuted, nameof(IncrementalUploadFailedSendReport));

        private void IncrementalUploadFailedSendReportExecuted()
        {
            TreeVaultDbExceptionHelper.HandleUpdateSendErrorReport(_workItem.Services.Get<IFTMMessageBoxService>(), _cloudSyncService, _lastErrorJobId);
        }

        public ICommand EmergencyTreeRestoreCommand =>
            Get<ICommand>(nameof(EmergencyTreeRestoreCommand)) ??
            CreateCommand(EmergencyTreeRestoreExecuted, nameof(EmergencyTreeRestoreCommand));

        private void EmergencyTreeRestoreExecuted()
        {
            var cmdName = IsExpired || IsGuestAccount ?
                "ManageTreeVaultSubscription" :
                "CloudSync";
            _workItem.RootWorkItem.Commands[cmdName].Execute();
        }

        public ICommand ClickOnStateButtonCommand =>
            Get<ICommand>(nameof(ClickOnStateButtonCommand)) ??
            CreateCommand(ClickOnStateButtonCommandExecuted, nameof(ClickOnStateButtonCommand));
       
        /// <summary>
        /// The flag is set here as well as in the delegated handler, before delegating.
        /// </summary>
        private void CloudSyncService_CloudServiceRequestCompleted(object sender, (bool ok, FtmServiceId serviceId) e)
        {
            IsFirstRequestOccurred = true;
            CloudSyncService_ServiceRequestCompleted(sender, e);
        }

        /// <summary>
        /// Any completed request, successful or not, ends the initial connecting phase. Failed
        /// requests and requests without a service id stop there. A normal status with a backed-up
        /// tree only recomputes; otherwise the tree info is refreshed and recovery from maintenance
        /// or failure is attempted.
        /// </summary>
        private void CloudSyncService_ServiceRequestCompleted(object sender, (bool ok, FtmServiceId serviceId) e)
        {
            IsFirstRequestOccurred = true;
            var (ok, serviceId) = e;
            if (!ok)
            {
                return;
            }

            if (serviceId == FtmServiceId.None)
            {
                return;
            }

            if (TextStatus != TreeVaultTextStatus.ServerMaintenance &&
                TextStatus != TreeVaultTextStatus.Failure && 
                IsBackedUp)
            {
                UpdateTextStatus();
                return;
            }

            _activeModel?.UpdateTreeInfo();
            RecoverStateAfterServerMaintenance();
        }

        /// <summary>
        /// Queued on the UI thread; nothing happens without a Dispatcher. From maintenance or
        /// failure, ConnectingToTreeVault is set first, because SetTextStatus never leaves
        /// ServerMaintenance on its own; the flags are then reset, auto sync refreshed and the
        /// status recomputed. Otherwise only a tree that is not backed up is recomputed.
        /// </summary>
        private void RecoverStateAfterServerMaintenance()
        {
            Dispatcher?.BeginInvoke(DispatcherPriority.Normal, new Action(() =>
            {
                if (TextStatus is TreeVaultTextStatus.ServerMaintenance or TreeVaultTextStatus.Failure)
                {
                    TextStatus = TreeVaultTextStatus.ConnectingToTreeVault;
                    ResetState();
                    FileSyncSmkCloudService?.UpdateAutoSyncEnabled();
                    UpdateTextStatus();
                }
                else if (!IsBackedUp)
                {
                    UpdateTextStatus();
                }
            }));
        }

        /// <summary>
        /// A 503 carrying the maintenance code maps to ServerMaintenance; a server-unavailable
        /// error maps to Failure; any other error is ignored. Each handler returns true only on the
        /// change into its status, so repeated errors cancel upload and sync only once.
        /// </summary>
        private void CloudSyncService_HttpApiException(object sender, (HttpApiException ex, FtmServiceId serviceId) e)
        {
            var (httpEx, _) = e;
            Func<bool> errorHandlerAction = null;
            if (httpEx.ErrorCode == 503 && httpEx.HasErrorCode(Error.CodeEnum.ServiceUnderMaintenance))
            {
                errorHandlerAction = () =>
                {
                    var res = TextStatus != TreeVaultTextStatus.ServerMaintenance;
                    if (res)
                    {
                        TextStatus = TreeVaultTextStatus.ServerMaintenance;
                    }

                    // The URL is taken from the first maintenance error of the period;
                    // InMaintenanceChanged clears it when a new period starts.
                    if (string.IsNullOrEmpty(ServerMaintenanceExplanationUrl))
                    {
                        ServerMaintenanceExplanationUrl =
                            (httpEx.ErrorContent as Error)?.ExplanationURL;
                        // TrySetResult does not throw when the task is already complete, which
                        // happens for later maintenance errors.
                        _receiveServerMaintenanceExplanationUrl.TrySetResult(ServerMaintenanceExplanationUrl);
                    }

                    return res;
                };
            }
            else if (httpEx.IsServerUnavailableError())
            {
                errorHandlerAction = () =>
                {
                    if (TextStatus != TreeVaultTextStatus.Failure)
                    {
                        TextStatus = TreeVaultTextStatus.Failure;
                        return true;
                    }

                    return false;
                };
            }

            if (errorHandlerAction == null)
                return;

            // The handler runs on the UI thread; without a Dispatcher the error leaves the status
            // unchanged. Cancel failures are swallowed.
            Dispatcher?.BeginInvoke(DispatcherPriority.Normal, new Action(async () =>
            {
                if (errorHandlerAction())
                {
                    try
                    {
                        _activeModel?.HideUploadingStatus();
                        await CancelUploadAndSync();
                    }
                    catch
                    {
                    }
                }
            }));
        }

        /// <summary>
        /// Only the deletion of the open tree's own document clears the backup flags and shows
        /// NotCopied.
        /// </summary>
        private void CloudSyncService_DocumentsChanged(object sender, (string, CloudDocumentOperation) e)
        {
            // The deleted document is matched against the sync id of the open tree's file sync
            // service.
            if (e.Item2 == CloudDocumentOperation.Deleted && FileSyncSmkCloudService?.SyncId == e.Item1)
            {
                ResetState();
                TextStatus = TreeVaultTextStatus.NotCopied;
            }
        }

        private string ServerMaintenanceExplanationUrl { get; set; }

        /// <summary>
        /// During maintenance, a missing URL opens the dialog with the pending URL task and a valid
        /// absolute URL opens it directly; an invalid URL falls to the else branch and shows
        /// nothing. NoConnection and Failure open the login view; the connection-state value only
        /// decides whether a dialog is shown. Any other status does nothing.
        /// </summary>
        private void ClickOnStateButtonCommandExecuted()
        {
            TreeVaultAccountManager dialog = null;
            Uri uri = null;
            if (TextStatus == TreeVaultTextStatus.ServerMaintenance &&
                (string.IsNullOrWhiteSpace(ServerMaintenanceExplanationUrl) ||
                 Uri.TryCreate(ServerMaintenanceExplanationUrl, UriKind.Absolute, out uri)))
            {
                if (!string.IsNullOrWhiteSpace(ServerMaintenanceExplanationUrl))
                {
                    dialog = new TreeVaultAccountManager(uri, _workItem.Services.Get<FTM.Connectivity.IConnectionManager>());
                }
                else
                {
                    dialog = new TreeVaultAccountManager(_receiveServerMaintenanceExplanationUrl.Task,
                        _workItem.Services.Get<FTM.Connectivity.IConnectionManager>());
                }
            }
            else
            {
                FTM.UI.Common.TreeVaultAccountManagerDialog.NoConnectionTreeVaultState? noConnectionState = null;
                if (TextStatus == TreeVaultTextStatus.NoConnection)
                {
                    noConnectionState = NoConnectionTreeVaultState.NoInternetHost;
                }
                else if (TextStatus == TreeVaultTextStatus.Failure)
                {
                    noConnectionState = NoConnectionTreeVaultState.FtmService;
                }

                if (noConnectionState.HasValue)
                {
                    dialog = new TreeVaultAccountManager(_workItem, TreeVaultManagerView.Login, null);
                }
            }

            if (dialog == null)
                return;

            // The dialog is owned by the application's main form through the interop helper, so it
            // stays modal over it.
            var owner = FTM.Shared.FTMApplicationContext.Instance.MainForm.Handle;
            var helper = new WindowInteropHelper(dialog);
            helper.EnsureHandle();
            helper.Owner = owner;
            dialog.ShowDialog();
        }

        /// <summary>
        /// Entering maintenance sets the status once, clears the URL and creates a new completion
        /// source, so the next 503 can supply this period's URL. A dialog opened earlier keeps the
        /// old task. Leaving maintenance starts recovery only if the status is still
        /// ServerMaintenance.
        /// </summary>
        private void CloudSyncService_InMaintenanceChanged(object sender, bool e)
        {
            if (e)
            {
                if (TextStatus == TreeVaultTextStatus.ServerMaintenance)
                {
                    return;
                }
                TextStatus = TreeVaultTextStatus.ServerMaintenance;
                ServerMaintenanceExplanationUrl = null;
                _receiveServerMaintenanceExplanationUrl = new TaskCompletionSource<string>();
            }
            else
            {
                if (TextStatus == TreeVaultTextStatus.ServerMaintenance)
                {
                    RecoverStateAfterServerMaintenance();
                }
            }
        }

        #region HelperMethods
        
        /// <summary>
        /// Null when no tree is open; callers treat that as no auto-backup or media choice.
        /// </summary>
        private ITreeVaultSettings TVSettings => DataManager?.Settings;
        
        /// <summary>
        /// Media counts as allowed when the journal allows it and the include-media setting is on;
        /// a missing setting counts as on. Example: journal allows media and the setting is false
        /// gives false.
        /// </summary>
        private bool IsMediaAllowed(ITreeVaultJournalProvider journalProvider)
        {
            return journalProvider.IsMediaAllowed &&
                   (TVSettings?.TreeVaultIncludeMedia ?? true);
        }
        
        /// <summary>
        /// Returns null when there is no open database, the manager is disposed, or the journal is
        /// absent or not journaling. Otherwise it returns true only when the file name is set, a
        /// "RenameToFileName" setting exists, and the journal holds a rename to the current name
        /// under that setting's id.
        /// </summary>
        private bool? IsFileRenamingStillNotSend()
        {
            var dm = DataManager?.NextDB;
            if (dm == null || DataManager.IsDisposed)
            {
                return null;
            }

            var journalProvider = dm.TreeVaultJournalJournalProvider;
            if (journalProvider == null || !journalProvider.IsJournaling)
            {
                return null;
            }

            var currentFileName = dm.FileName;
            var journalProviderMediaLifeSpanIndex = dm.DbSettingsManager.Get("RenameToFileName")?.ID;
            return !string.IsNullOrEmpty(currentFileName) &&
                   journalProviderMediaLifeSpanIndex != null &&
                   journalProvider.DoesJournalContainRenameFile(currentFileName,
                       journalProviderMediaLifeSpanIndex.Value);
        }

        private void WriteToLog(string text)
        {
        }
        #endregion
    }
}
