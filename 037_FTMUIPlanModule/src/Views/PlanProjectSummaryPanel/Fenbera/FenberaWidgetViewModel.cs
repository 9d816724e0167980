/*
 * Drives a sync panel widget. It listens to database, sync, connectivity, login and settings
 * events from the work item, works out a SyncUIStates value and pushes it to whichever of two
 * sharing view models, shared or not shared, is selected. The sync service, its manager and the
 * data provider are picked up when a database opens, and the state and provider are cleared around
 * closing, so most queries give a neutral answer before the first open. Most state updates go
 * through DetermineSyncState, which checks connectivity, then login, then validation settings and
 * online versus local changes. Media progress from the composite sync manager is forwarded to the
 * shared view, and once all media finish, failed items are classified and offered for retry. User
 * actions such as syncing down, opening sync options, unlinking and opening online pages check
 * connectivity and availability first, and use a custom message box or fall back to a WinForms box
 * when that service is missing.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net.NetworkInformation;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.Utility;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.ObjectBuilder;
using Microsoft.Practices.SmartClient.Library;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Shared.ViewModels;
using FTM.Sync.Composite;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.UI.CustomMessageBoxes;
using WebServiceProxies;
using FTM.UI.Common;
using FTM.Shared.Helpers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.UI.Common.Services;
using FTM.Shared.Services.MessageBoxService;
using FTM.UI.PlanModule.Properties;
using FTM.UI.Common.ProblematicMedia.ViewModels;
using FTM.UI.Common.ProblematicMedia.Views;
using Settings = FTM.Shared.Settings;

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera
{
    /// <summary>
    /// Four members, GetOnlineTreeModificationDate, GetLastAtmChange, GetLastFtmChange and
    /// IsPrivatized, exist twice: once as internal methods and once as explicit IFenberaWidget
    /// implementations with the same logic, so a change to one copy must be made to the other.
    /// </summary>
    public class FenberaWidgetViewModel : ViewModelBase, IFenberaWidget, IDisposable
    {
		/// <summary>
		/// Result of GetSyncMediaErrorStatus. The first failed item with a recognised status
		/// decides the value. NoErrors is also what any exception during that check yields.
		/// </summary>
		public enum SyncMediaErrorStatus
		{
			NoConnection,
			FilesNotFound,
			NoErrors
		}

		/// <summary>
		/// Both sharing view models are created once in the constructor and swapped into
		/// SelectedSharingViewModel. Each gets this instance so it can call back into it.
		/// </summary>
		private readonly FenberaTreeSharedTemplateViewModel _sharedTreeViewModel;

        private readonly FenberaTreeNotSharedTemplateViewModel _notSharedTreeViewModel;

        private DateTime _syncStarted = DateTime.UtcNow;

		//AR 976 Refresh FTM medias during sync download
		private const int DownloadedMediaRefreshInterval = 100;

		/// <summary>
		/// Published globally under the RefreshMedia topic. It is raised by the download progress
		/// handler at each interval step and once more after all media items complete.
		/// </summary>
		[EventPublication("RefreshMedia", PublicationScope.Global)]
		public event EventHandler SyncMediaRefreshNeeded;
		#region ViewModel Management

		/// <summary>
		/// Builds both sharing view models and starts on the not-shared one. When a work item is
		/// given, it subscribes the nine handlers below by method name on the UI thread. The
		/// strings must match the public method names exactly, and Dispose removes the same nine,
		/// so any handler renamed or added here must also change there.
		/// </summary>
		public FenberaWidgetViewModel(WorkItem workItem)
        {
            _workItem = workItem;
            _sharedTreeViewModel = new FenberaTreeSharedTemplateViewModel(this,workItem);
            _notSharedTreeViewModel = new FenberaTreeNotSharedTemplateViewModel(this,_workItem);
            // This first assignment already runs DetermineSyncState before any database is opened.
            // At that point _syncManager and _provider are still null, so LoggedOut cannot be
            // returned yet.
            SelectedSharingViewModel = _notSharedTreeViewModel;
            if (_workItem != null)
            {
                workItem.EventTopics["SyncUIComplete"].AddSubscription(this, "OnSyncUICompleted", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["FtmDatabaseOpened"].AddSubscription(this, "OnFtmDatabaseOpened", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["SyncOnlineChanged"].AddSubscription(this, "OnSyncOnlineChanged", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["FtmDatabaseClosing"].AddSubscription(this, "OnDatabaseClosing", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["DatabaseHasChanged"].AddSubscription(this, "OnDatabaseHasChanged", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["FtmDatabaseClosed"].AddSubscription(this, "OnDatabaseClosed", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["ProgramSettingsChanged"].AddSubscription(this, "OnProgramSettingsChanged", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["ConnectivityChanged"].AddSubscription(this, "OnConnectivityChanged", workItem, ThreadOption.UserInterface);
                _workItem.EventTopics["UserLoggedIn"].AddSubscription(this, "OnUserLoggedIn", workItem, ThreadOption.UserInterface);
            }
        }
        
        /// <summary>
        /// Each change of the selected view model pushes a freshly computed state to the newly
        /// selected one. Assigning the instance that is already selected does nothing when Set
        /// reports no change.
        /// </summary>
        public IFenberaSharingViewModel SelectedSharingViewModel
        {
            get
            {
                return Get<IFenberaSharingViewModel>();
            }
            set
            {
                if (Set(value))
                {
                    SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
                }
            }
        }

		
		#endregion

		private readonly WorkItem _workItem;
        private string _currentFtmFile;
        private ISyncService _syncService;
        private Sync.Manager.SyncManager _syncManager;
        /// <summary>
        /// Last sync state seen. Reading CurrentSyncState refreshes it as a side effect, and
        /// database closing clears it. While it is null, OnConnectivityChanged and GetInvitees do
        /// nothing.
        /// </summary>
        private FtmSyncState _syncState;
        /// <summary>
        /// Project record that GetSyncStateFromXml finds for the open database's project ID.
        /// UpdateSyncState and DoIncrementalSyncDownload reload it.
        /// </summary>
        private FtmSyncState _syncStateFromXml;
        private SyncEditLockState _editLockState;
        private ConnectionState _connectionState = ConnectionState.Online;
        /// <summary>
        /// Set when a database opens and cleared when it closes. While it is null, UpdateSyncState
        /// ignores incoming states and HasLocalTreeChanged reports no local changes.
        /// </summary>
        private DataManager _provider;

        internal IPlanProjectSummaryContainerControl SummaryContainer { get; set; }

        /// <summary>
        /// The constructor also subscribes this instance to a topic of the same name, so raising
        /// this event reaches the broker topic that OnSyncOnlineChanged listens on.
        /// </summary>
        [EventPublication("SyncOnlineChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmSyncState>> SyncOnlineChanged;

        public bool SyncIsInProgress
        {
            get
            {
                // Without a manager no sync can be running, so this reports false instead of
                // failing.
                return _syncManager != null && _syncManager.SyncIsInProgress;
            }
        }

        public bool IsSyncAvailable
        {
            get
            {
                if (_syncManager == null) return false;
                return _syncManager.IsSyncAvailable;
            }
        }

        /// <summary>
        /// Without a manager this returns the cached _syncState unchanged. With a manager, every
        /// read fetches the current state and overwrites _syncState, so reading this property has
        /// side effects.
        /// </summary>
        public FtmSyncState CurrentSyncState
        {
            get
            {
                if (_syncManager == null) return _syncState;
                _syncState = _syncManager.GetCurrentState();
                var emptyDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                // A TreeModified equal to the Unix epoch in UTC is treated as unset.
                // UpdateOnlineTreeModified then supplies the state to keep.
                if (_syncState != null && _syncState.TreeModified == emptyDate)
                {
                    _syncState = _syncManager.UpdateOnlineTreeModified(_syncState);
                }
                return _syncState;
            }
        }

		/// <summary>
		/// Any non-null error here makes CurrentSyncUIState report Error, ahead of any change
		/// detection.
		/// </summary>
		internal Exception LastSyncError
        {
            get
            {
                if (_syncManager == null) return null;
                return _syncManager.GetLastError();
            }
        }

        #region EventSubscriptions

        public void SetSharedState()
        {
            SelectedSharingViewModel = _sharedTreeViewModel;
        }

        public void SetNotSharedState()
        {
            SelectedSharingViewModel = _notSharedTreeViewModel;
        }

        /// <summary>
        /// Acts only while the shared view is selected and the event carries a state. Only
        /// IncrementalValidate, IncrementalDownload and BulkUpload completions update the state;
        /// other task types are ignored.
        /// </summary>
        public void OnSyncUICompleted(object sender, EventArgs<FtmSyncState> arguments)
        {
            if (
                !(SelectedSharingViewModel is FenberaTreeNotSharedTemplateViewModel)
                && arguments.Data != null
                )
            {
                if (arguments.Data.TaskType == SyncType.IncrementalValidate ||
                    arguments.Data.TaskType == SyncType.IncrementalDownload ||
                    arguments.Data.TaskType == SyncType.BulkUpload
                )
                {
                    UpdateSyncState(arguments.Data);
                }
            }
        }

        /// <summary>
        /// Relevant only while shared. It asks this work item's sync service whether a current
        /// state exists. If none exists, the widget falls back to not-shared and the setter pushes
        /// the recomputed state.
        /// </summary>
        public void OnSyncOnlineChanged(object sender, EventArgs<FtmSyncState> arguments)
        {
            if (SelectedSharingViewModel is FenberaTreeSharedTemplateViewModel)
            {
                var syncService = _workItem.Services.Get<ISyncService>();
                _syncState = syncService.GetCurrentState();
                if (_syncState != null)
                {
                    // UpdateSyncState stores the event's own state, not the one just fetched, and
                    // drops it if it is null.
                    UpdateSyncState(arguments.Data);
                }
                else
                {
                    _syncState = null;
                    SelectedSharingViewModel = _notSharedTreeViewModel;
                }
            }
        }

        /// <summary>
        /// The guards run in this order: no state, an IncrementalUpload state, or no open database
        /// leaves everything unchanged. Otherwise the state and its project record are stored
        /// before the view is refreshed, because DetermineSyncState reads them.
        /// </summary>
        private void UpdateSyncState(FtmSyncState state)
        {
            if (state == null) return;
            if (state.TaskType == SyncType.IncrementalUpload) return;
            if (_provider == null) return;
            _syncState = state;
            _syncStateFromXml = GetSyncStateFromXml();
            SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
        }

        public void OnDatabaseHasChanged(object sender, EventArgs<DateTime> e)
        {
            // This check refreshes _syncState itself, through the CurrentSyncState getter.
            if (CurrentSyncState == null) return;

            // The state is computed later on the UI thread. OnlyOnRanToCompletion means a faulting
            // DetermineSyncState leaves the panel unchanged.
            var uiScheduler = TaskScheduler.FromCurrentSynchronizationContext();
            Task.Factory.StartNew(
                () =>
                {
                    return DetermineSyncState();
                },
                System.Threading.CancellationToken.None, TaskCreationOptions.None, uiScheduler
            ).ContinueWith(t =>
                    {
                        SelectedSharingViewModel.OnlineStateChanged(t.Result);
                    },
                    System.Threading.CancellationToken.None,
                    TaskContinuationOptions.OnlyOnRanToCompletion,
                    uiScheduler
                );
        }

        /// <summary>
        /// Acts only when sync settings are valid and a lock state already exists that is not
        /// marked most recent. It then marks that state most recent with the tree data path and the
        /// given time, and hands it to the sync service. With no lock state it does nothing.
        /// </summary>
        private void SetEditLockState(DateTime dt)
        {
            if (Settings.Default.SyncIsValid)
            {
                if (_editLockState == null || _editLockState.IsMostRecentVersion == false)
                {
                    if (_editLockState != null)
                    {
                        _editLockState.IsMostRecentVersion = true;
                        _editLockState.MostRecentVersionFilePath = FileUtils.FtmTreeDataFilePath;
                        _editLockState.MostRecentVersionDateTime = dt;
                        _syncService.SetEditLockState(_editLockState);
                    }
                }
            }
        }

        /// <summary>
        /// True only when all of these hold: the manager exists, the state has a positive TreeId
        /// and a TreeModified on or after 1970-01-01, and the cached online attributes have a later
        /// DateModified. For example, TreeModified 10:00 and a cached DateModified of 10:05 give
        /// true, while equal times give false. A null state fails the null-conditional comparisons
        /// and returns false.
        /// </summary>
        private bool HasOnlineTreeChanged(FtmSyncState syncState)
        {
            // START IZ-72
            var baseLine = new DateTime(1970, 1, 1);
            if (_syncManager != null && syncState?.TreeId > 0 && syncState?.TreeModified >= baseLine)
            {
                var attributes = _syncManager.GetTreeAttributesCached(syncState.TreeId);
                if (attributes != null)
                {
                    return attributes.DateModified > syncState.TreeModified;
                }
            }
            return false;
            // END IZ-72
        }

        /// <summary>
        /// Compares the latest database version with the sync version minus one, so equal values
        /// already count as a local change. For example, latest 12 against sync version 12 gives 12
        /// &gt; 11, which is true; latest 11 gives false. With no open database the result is
        /// false.
        /// </summary>
        private bool HasLocalTreeChanged()
        {
            if (_provider != null && _provider.NextDB != null)
            {
                if (_provider.NextDB.GetLatestVersion() > (_provider.NextDB.SyncVersionManager.Version - 1))
                    return true;
            }
            return false;
        }

        SyncUIStates CurrentSyncUIState
        {
            get
            {
                // Starts from InSync and moves off it only when a recognised condition applies.
                SyncUIStates curState = SyncUIStates.InSync;

                // While sync is not valid, the validate state chooses between IsValidating and
                // ValidateError. Any value not listed in the switch leaves InSync.
                if (!Settings.Default.SyncIsValid)
                {
                    switch (Settings.Default.SyncValidateState)
                    {
                        case SyncValidateState.IsInvalid:
                        case SyncValidateState.IsValidating:
                            curState = SyncUIStates.IsValidating;
                            break;
                        case SyncValidateState.InvalidOther:
                        case SyncValidateState.InvalidPel:
                        case SyncValidateState.ValidateDownload:
                            curState = SyncUIStates.ValidateError;
                            break;
                    }
                }
                else
                {
                    // Precedence while valid: a last sync error wins, then changes on both sides,
                    // then online-only changes (AMTChanges), then local-only changes (FTMChanges).
                    // Local changes are checked only when a current state exists. Each read of
                    // CurrentSyncState here fetches from the manager again.
                    bool atmChanges = HasOnlineTreeChanged(CurrentSyncState);
                    bool ftmChanges = CurrentSyncState != null ? HasLocalTreeChanged() : false;
                    if (LastSyncError != null)
                    {
                        curState = SyncUIStates.Error;
                    }
                    else if (atmChanges && ftmChanges)
                    {
                        curState = SyncUIStates.BothChanges;
                    }
                    else if (atmChanges)
                    {
                        curState = SyncUIStates.AMTChanges;
                    }
                    else if (ftmChanges)
                    {
                        curState = SyncUIStates.FTMChanges;
                    }
                }

                return curState;
            }
        }

        /// <summary>
        /// Called when a database opens. It stores the database path, resolves the sync service
        /// from the root work item and the provider from this work item, then refreshes the view.
        /// _provider must be set before DetermineSyncState runs, because local change detection
        /// reads it.
        /// </summary>
        public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            _currentFtmFile = e.Data;
            _syncService = _workItem.RootWorkItem.Services.Get<ISyncService>(true);
            _syncManager = _syncService as Sync.Manager.SyncManager;
            var syncManager = _syncManager as Sync.Composite.SyncManager;
            // The media handlers are attached only when the manager is the composite type and the
            // shared view is selected at this moment. A database opened while the not-shared view
            // is selected gets no media progress.
            if (syncManager != null && SelectedSharingViewModel is FenberaTreeSharedTemplateViewModel)
            {
                    syncManager.SyncMediaUploadProgress += HandleSyncMediaUploadProgress;
                    syncManager.SyncMediaDownloadProgress += HandleSyncMediaDownloadProgress;
                    syncManager.AllSyncMediaCompleted += HandleAllSyncMediaItemsCompleted;
            }
			_provider = _workItem.Services.Get<IDataService>(true) as DataManager;

			SelectedSharingViewModel.UpdateUIComponentsState();

			if (CurrentSyncState != null)
			{
				SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
			}
		}

        public void OnDatabaseClosed(object sender, System.EventArgs e)
        {
            // Clearing the provider makes UpdateSyncState ignore later states and makes local
            // change detection report none until the next open.
            _provider = null;
        }

        /// <summary>
        /// Forwards the counts to the view. It then raises a global media refresh whenever Item2
        /// minus the completed count is a multiple of the interval and the shared view is selected.
        /// For example, with the interval of 100: Item1 50 and Item2 250 give 200 % 100 == 0, so a
        /// refresh is raised; Item1 51 gives 199, so none is raised.
        /// </summary>
        private void HandleSyncMediaDownloadProgress(object sender, EventArgs<Tuple<int, int>> e)
        {
			SelectedSharingViewModel.UpdateMediaStatus(e.Data.Item1, e.Data.Item2);

			int completedItemsCount = e.Data.Item1;
			if ((e.Data.Item2 - completedItemsCount) % DownloadedMediaRefreshInterval == 0 &&
			    SelectedSharingViewModel is FenberaTreeSharedTemplateViewModel)
			{
				SyncMediaRefreshNeeded.Raise(this);
			}
		}

        private void HandleSyncMediaUploadProgress(object sender, EventArgs<Tuple<int, int>> e)
        {
            SelectedSharingViewModel.UpdateMediaStatus(e.Data.Item1, e.Data.Item2);
		}

        /// <summary>
        /// Walks the failed media and stops at the first item whose status is UploadError
        /// (NoConnection) or LocalMediaMissing (FilesNotFound); other statuses are skipped. If the
        /// manager is not the composite type, the cast gives null and the call throws. That
        /// exception, like any other here, is swallowed and yields NoErrors.
        /// </summary>
        private SyncMediaErrorStatus GetSyncMediaErrorStatus()
        {
            SyncMediaErrorStatus errorStatus = SyncMediaErrorStatus.NoErrors;
            Sync.Composite.SyncManager stateSyncMgr = _syncManager as Sync.Composite.SyncManager;

            try
            {
                List<MediaEntity> failedMedia = stateSyncMgr.GetFailedMedia();
                foreach (var media in failedMedia)
                {
                    if (media.Status == MediaStatus.UploadError)
                    {
                        errorStatus = SyncMediaErrorStatus.NoConnection;
                        break;
                    }

                    if (media.Status == MediaStatus.LocalMediaMissing)
                    {
                        errorStatus = SyncMediaErrorStatus.FilesNotFound;
                        break;
                    }
                }
            }
            catch
            { }

            return errorStatus;
        }

		/// <summary>
		/// Starts at true, so a connection manager lookup or state read that throws is treated as
		/// online. Only ConnectionState.Online counts as alive.
		/// </summary>
		private bool ConnectionIsAlive()
        {
            bool bConnectionIsAlive = true;
            try
            {
                var connectionManager = _workItem.Services.Get<IConnectionManager>();
                bConnectionIsAlive = connectionManager.ConnectionState == ConnectionState.Online;
            }
            catch (Exception)
            {}

            return bConnectionIsAlive;
        }

        /// <summary>
        /// Runs when the composite manager reports that all media are done. It picks a status text
        /// from the error classification, shows it in the view as plain text or a link, and raises
        /// a global media refresh.
        /// </summary>
        public void HandleAllSyncMediaItemsCompleted(object sender, EventArgs e)
        {
            string statusString = GlobalStrings.TaskStatusComplete;
            Sync.Composite.SyncManager stateSyncMgr = _syncManager as Sync.Composite.SyncManager;

            SyncMediaErrorStatus errorStatus = GetSyncMediaErrorStatus();

            switch (errorStatus)
            {
                case SyncMediaErrorStatus.NoErrors:
                    statusString = GlobalStrings.TaskStatusComplete;
                    break;

                case SyncMediaErrorStatus.NoConnection:
                    // The count message depends on whether the connection is still up: a
                    // processing-error text when online, a no-connection text otherwise. Any
                    // failure while building it keeps the completed text.
                    bool bConnectionIsAlive = ConnectionIsAlive();
                    try
                    {
                        int failedMediaCount = stateSyncMgr.GetFailedMedia().Count;
                        statusString = String.Format(bConnectionIsAlive ? Resources.XMediaNotCompleteProcessError : Resources.XMediaNotCompleteNoConnection, failedMediaCount);
                    }
                    catch
                    { }
                    break;

                case SyncMediaErrorStatus.FilesNotFound:
                    // Missing local files are split into two groups. Items whose media record
                    // still exists in the database stay reported; items whose record is gone are
                    // removed from the sync manager by ID. For example, three missing items with
                    // one deleted record give a count of two and one removed ID. With no open
                    // database the lookup throws and the completed text is kept.
                    try
                    {
                        List<MediaEntity> failedMedia = stateSyncMgr.GetFailedMedia();
                        var remainingFailedMediaList = new List<MediaEntity>();
                        var remainingFailedMediaIdList = new List<int>();
                        foreach (var media in failedMedia)
                        {
                            if (media.Status == MediaStatus.LocalMediaMissing)
                            {
                                if (_provider.Media.Get((MediaID)media.FtmMediaId.Value) != null)
                                {
                                    remainingFailedMediaList.Add(media);
                                }
                                else
                                {
                                    remainingFailedMediaIdList.Add((int)media.FtmMediaId.Value);
                                }
                            }
                        }

                        stateSyncMgr.RemoveMediaItems(remainingFailedMediaIdList);
                        statusString = remainingFailedMediaList.Count > 0 ? String.Format(Resources.XMediaNotCompleteMissingFiles, remainingFailedMediaList.Count) : statusString;
                    }
                    catch
                    { }
                    break;
            }

            // The status is offered as a link for NoConnection and FilesNotFound. A clean completion
            // is shown as plain text.
            var isLink = errorStatus == SyncMediaErrorStatus.NoConnection || errorStatus == SyncMediaErrorStatus.FilesNotFound;
            // isLink depends only on errorStatus, so FilesNotFound is shown as a link even when no
            // file remained and the text stayed the completed one.
            SelectedSharingViewModel.UpdateMediaDetailsLink(statusString, isLink);
			SyncMediaRefreshNeeded.Raise(this);
		}

		/// <summary>
		/// Clears the cached state and, when the shared view is selected, hides the media status
		/// before the database actually closes.
		/// </summary>
		public void OnDatabaseClosing(object sender, System.EventArgs e)
        {
            _syncState = null;
            if (SelectedSharingViewModel is FenberaTreeSharedTemplateViewModel)
            {
                (SelectedSharingViewModel as FenberaTreeSharedTemplateViewModel)?.HideMediaStatus();
            }
        }

        #endregion

        public bool IsLoggedIn
        {
            get
            {
                return FTMSecurity.IsLoggedIn;
            }
        }
       
        /// <summary>
        /// Passes the changed-settings data unchanged to the selected view model.
        /// </summary>
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            SelectedSharingViewModel.PreferencesChanged(e.Data);
        }

        internal string CurrentFtmFile
        {
            get
            {
                return _currentFtmFile;
            }
        }

        /// <summary>
        /// The order matters. Connectivity comes first: no network interface gives NetworkOffline,
        /// and an unreachable service otherwise gives FtmOffline. LoggedOut comes next and is
        /// checked only once a sync manager exists. Only after both does the detailed
        /// CurrentSyncUIState apply.
        /// </summary>
        private SyncUIStates DetermineSyncState()
        {
            if (!ConnectionIsAlive())
            {
                if (!NetworkInterface.GetIsNetworkAvailable())
                {
                    return SyncUIStates.NetworkOffline;
                }
                return SyncUIStates.FtmOffline;
            }
            if (_syncManager != null && IsLoggedIn == false)
            {
                return SyncUIStates.LoggedOut;
            }

            return CurrentSyncUIState;
        }

        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // Does nothing until a sync state has been seen; after that, each connectivity change
            // recomputes and pushes the state.
            if (_syncState == null) return;
            SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
        }

        public void OnUserLoggedIn(object sender, FTM.Shared.EventArgs<bool> e)
        {
            SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
        }

        /// <summary>
        /// Defaults to false when no data service is registered.
        /// </summary>
        public bool IsReadOnly()
        {
            bool isReadonly = false;
            IDataService service = _workItem.Services.Get<IDataService>();
            if (service != null)
            {
                isReadonly = service.IsReadOnly;
            }

            return isReadonly;
        }

        /// <summary>
        /// Defaults to false without a data service; otherwise it reads the flag from the data
        /// manager's NextDB.
        /// </summary>
        internal bool IsPrivatized()
        {
            bool isPrivatized = false;
            IDataService service = _workItem.Services.Get<IDataService>();
            if (service != null)
            {
                isPrivatized = service.AsDataManager().NextDB.IsPrivitized;
            }

            return isPrivatized;
        }

        #region Proxy Method
        
        /// <summary>
        /// Public entry point the views use to request a recompute and push of the state.
        /// </summary>
        public void CheckOnlieStateChanged()
        {
            SelectedSharingViewModel.OnlineStateChanged(DetermineSyncState());
        }
        internal void LaunchFileStatisticsDialog()
        {
            _workItem.RootWorkItem.Commands["LaunchFileStatisticsDialog"].Execute();
        }
        /// <summary>
        /// If the current state already names a tree (TreeId above zero), the tree counts as linked
        /// and the view only switches to shared. Otherwise the InitialSyncToFenbera command runs.
        /// It reads _syncManager directly, so a database must have been opened first.
        /// </summary>
        internal void DoInitialSyncToVeldania()
        {
            var smgr = _syncManager;
            FtmSyncState syncState = smgr.GetCurrentState();

            if (syncState != null && syncState.TreeId > 0)
            {
                SelectedSharingViewModel = _sharedTreeViewModel;
                return;
            }

            _workItem.RootWorkItem.Commands["InitialSyncToFenbera"].Execute();
        }

        /// <summary>
        /// Refreshes both the online state and the local project record before deciding. No online
        /// state combined with an existing project record is an error path that ends in
        /// ErrorRestartNeeded. Otherwise it checks validation, then either reports in sync or runs
        /// the download command.
        /// </summary>
        public void DoIncrementalSyncDownload()
        {
            var smgr = _workItem.Services.Get<ISyncService>() as Sync.Manager.SyncManager;
            _syncState = smgr.GetOnlineState();
            _syncStateFromXml = GetSyncStateFromXml();

            var emptyDate = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            var service = _workItem.Services.Get<IFTMMessageBoxService>();
            

            var okayButtonInfo = MessageBoxPredefinedButtonInfoFactory.CreateOk();
            bool bUseDefaultMessageBox = true;

            if (_syncState == null && _syncStateFromXml != null)
            {
                // This exact combination gets the delete offer instead of the default error
                // message: still syncing, a BulkUpload task, no download file, SyncEnd at the
                // epoch and State equal to 5.
                if (_syncStateFromXml.IsSyncing && _syncStateFromXml.TaskType == SyncType.BulkUpload
                    && string.IsNullOrEmpty(_syncStateFromXml.DownloadFile) && _syncStateFromXml.SyncEnd == emptyDate && _syncStateFromXml.State == 5)
                {
                    bUseDefaultMessageBox = false;
                    bool deleteFtm = false;
                    if (service != null)
                    {
                        var yesButtonInfo = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.Yes);
                        var noButtonInfo = MessageBoxButtonFactory.CreateClosingButton(GlobalStrings.No);
                        var dialog = CustomMessageBoxHelper.CreateFenberaSyncDialog(service, GlobalStrings.WindowTitleBlank, GlobalStrings.SyncError,
                            GlobalStrings.ACriticalErrorOccurredDuringTheInitialUploadOfYourFileToFenbera,
                            new[] { yesButtonInfo, noButtonInfo },
                            yesButtonInfo
                            );

                        // A dialog result of 0 counts as delete. Yes is listed first and is the
                        // default button.
                        deleteFtm = dialog.ShowDialog() == 0;
                    }
                    else
                    {
                        deleteFtm = System.Windows.Forms.MessageBox.Show(GlobalStrings.ACriticalErrorOccurredDuringTheInitialUploadOfYourFileToFenbera, GlobalStrings.SyncError, System.Windows.Forms.MessageBoxButtons.YesNo,  System.Windows.Forms.MessageBoxIcon.Error) == System.Windows.Forms.DialogResult.Yes;
                    }

                    // Deleting removes the tree data file through the manager, drops the project
                    // record, then tells the user a restart is needed. The using block disposes
                    // the project list after the removal.
                    if (deleteFtm)
                    {
                        smgr.DeleteDatabase(FileUtils.FtmTreeDataFilePath, _syncStateFromXml, true);
                        using (SyncProjects Projects = new SyncProjects(false, false))
                        {
                            Projects.RemoveProject(_syncStateFromXml);
                        }

                        if (service != null)
                        {
                            var dialog = CustomMessageBoxHelper.CreateFenberaSyncDialog(service, GlobalStrings.WindowTitleBlank, GlobalStrings.SyncError,
                            GlobalStrings.SuccessYouWillNeedToReStartFTM,
                            new[] { okayButtonInfo },  okayButtonInfo);

                            dialog.ShowDialog();
                        }
                        else
                        {
                            System.Windows.Forms.MessageBox.Show(GlobalStrings.SuccessYouWillNeedToReStartFTM, GlobalStrings.SyncError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                        }
                    }
                }

                // Pushed on every path through this branch, whether or not anything was deleted.
                SelectedSharingViewModel.OnlineStateChanged(SyncUIStates.ErrorRestartNeeded);

                if (bUseDefaultMessageBox)
                {
                    if (service != null)
                    {
                        var dialog = CustomMessageBoxHelper.CreateFenberaSyncDialog(service, GlobalStrings.WindowTitleBlank, GlobalStrings.SyncError,
                            GlobalStrings.ThereWasAnErrorWhilePreparingToSyncYourTree,
                            new[] { okayButtonInfo }, okayButtonInfo);

                        dialog.ShowDialog();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(GlobalStrings.ThereWasAnErrorWhilePreparingToSyncYourTree, GlobalStrings.SyncError, System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                }
            }
            else
            {
                // An invalid validation state re-announces the current online state on the global
                // topic and opens the invalid-sync dialog instead of syncing.
                if (Settings.Default.SyncValidateState != SyncValidateState.IsValid)
                {
                    SyncOnlineChanged.Raise(this, new EventArgs<FtmSyncState>(_syncState));
                    ShowSyncIsInvalid();
                }
                else
                {
                    // This runs the full change detection. Only InSync short-circuits with a
                    // message; any other result starts the download command.
                    if (CurrentSyncUIState == SyncUIStates.InSync)
                    {
                        System.Windows.Forms.MessageBox.Show(GlobalStrings.TreesAreInSync + ".", GlobalStrings.TreesAreInSync);
                    }
                    else
                    {
                        _workItem.Commands["IncrementalSyncDown"].Execute();
                    }
                }
            }
        }

        /// <summary>
        /// Returns null when there is no DataManager. Otherwise it looks up, in SyncProjects, the
        /// project whose ID matches the open database's ProjectID; that lookup can also come back
        /// null.
        /// </summary>
        internal FtmSyncState GetSyncStateFromXml()
        {
            var ftmService = _workItem.Services.Get<IDataService>() as DataManager;
            if (ftmService == null)
            {
                return null;
            }

            var ftmTreeGuid = ftmService.Settings.ProjectID;

            var projects = new SyncProjects(false, false);
            return projects.FindProject(ftmTreeGuid);
        }

        /// <summary>
        /// Checks run in this order: online, sync available, sync valid. Only when all three pass
        /// is a sync options work item created, run and then terminated. _syncManager is read
        /// directly, so a database must have been opened first.
        /// </summary>
        public void ShowSyncOptions()
        {
            if (_connectionState == ConnectionState.Online)
            {
                if (!_syncManager.IsSyncAvailable)
                {

                    var service = _workItem.Services.Get<IFTMMessageBoxService>();
                    if (service != null)
                    {
                        var okayButtonInfo = MessageBoxPredefinedButtonInfoFactory.CreateOk();
                        var dialog = CustomMessageBoxHelper.CreateFenberaSyncDialog(service,
                            GlobalStrings.WindowTitleBlank, GlobalStrings.TreeSyncNotAvailable,
                            Settings.Default.SyncNotAvailableMessage, new[] {okayButtonInfo}, okayButtonInfo);

                        dialog.ShowDialog();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Settings.Default.SyncNotAvailableMessage,
                            GlobalStrings.TreeSyncNotAvailable, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    return;
                }

                if (!Settings.Default.SyncIsValid)
                {
                    ShowSyncIsInvalid();
                }
                else
                {
                    WorkItem wiSyncOptions = _workItem.WorkItems.AddNew<ControlledWorkItem<SyncOptionsController>>();
                    wiSyncOptions.Run();
                    wiSyncOptions.Terminate();
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// Makes the same connectivity and availability checks as ShowSyncOptions, then runs the
        /// UnlinkTrees command. Sync validity is not checked here.
        /// </summary>
        public void UnlinkTree()
        {
            if (_connectionState == ConnectionState.Online)
            {
                if (!_syncManager.IsSyncAvailable)
                {
                    var service = _workItem.Services.Get<IFTMMessageBoxService>();
                    if (service != null)
                    {
                        var okayButtonInfo = MessageBoxPredefinedButtonInfoFactory.CreateOk();
                        var dialog = CustomMessageBoxHelper.CreateFenberaSyncDialog(service,
                            GlobalStrings.WindowTitleBlank, GlobalStrings.TreeSyncNotAvailable,
                            Settings.Default.SyncNotAvailableMessage, new[] {okayButtonInfo}, okayButtonInfo);

                        dialog.ShowDialog();
                    }
                    else
                    {
                        System.Windows.Forms.MessageBox.Show(Settings.Default.SyncNotAvailableMessage,
                            GlobalStrings.TreeSyncNotAvailable, System.Windows.Forms.MessageBoxButtons.OK,
                            System.Windows.Forms.MessageBoxIcon.Warning);
                    }
                    return;
                }
                _workItem.Commands["UnlinkTrees"].Execute();
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        public void ShowSyncIsInvalid()
        {
            _workItem.Commands["ShowSyncIsInvalidDialog"].Execute();
        }

        /// <summary>
        /// Needs a connection. The tree ID is turned into bytes with BitConverter, in the machine's
        /// byte order, and passed as the locator parameter. A null current state does nothing.
        /// </summary>
        public void NavigateToOnlineTree()
        {
            if (_workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online)
            {
                var locatorService = _workItem.RootWorkItem.Services.Get<ILocatorService>(true);
                var currentSyncState = _syncManager.GetCurrentState();

                if (currentSyncState != null)
                {
                    var onlineTreeEndpoint = locatorService.GetEndpoint(Location.ONLINETREES, BitConverter.GetBytes(currentSyncState.TreeId));

                    if (onlineTreeEndpoint != null && !string.IsNullOrEmpty(onlineTreeEndpoint.Location))
                    {
                        Utils.OpenUrlInBrowser(onlineTreeEndpoint.Location);
                    }

                    else if (FTMSecurity.IsLoggedIn == false)
                    {
                        // When no endpoint comes back and the user is logged out, a login is
                        // offered and the lookup repeated once. When the user is logged in and
                        // there is still no endpoint, nothing happens.
                        FTMSecurity.EnableLoginDialog();
                        if (FTMSecurity.Login(false))
                        {
                            onlineTreeEndpoint = locatorService.GetEndpoint(Location.ONLINETREES, BitConverter.GetBytes(currentSyncState.TreeId));
                            if (!string.IsNullOrEmpty(onlineTreeEndpoint?.Location))
                            {
                                Utils.OpenUrlInBrowser(onlineTreeEndpoint.Location);
                            }
                        }
                    }
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// Reads the current state's TreeId with no null check, so it needs a linked tree with a
        /// known state.
        /// </summary>
        public void NavigateToTreePrivacy()
        {
            if (_workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online)
            {
                var onlineTreeEndpoint = _workItem.RootWorkItem.Services.Get<ILocatorService>(true).GetEndpoint(Location.TREEPRIVACY, BitConverter.GetBytes(_syncManager.GetCurrentState().TreeId));

                if (onlineTreeEndpoint != null && !string.IsNullOrEmpty(onlineTreeEndpoint.Location))
                {
                    Utils.OpenUrlInBrowser(onlineTreeEndpoint.Location);
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        internal void NavigateToAboutSyncPage()
        {
            if (_workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online)
            {
                // Unlike the tree pages, this page takes no tree parameter.
                var aboutSyncEndpoint = _workItem.RootWorkItem.Services.Get<ILocatorService>(true).GetEndpoint(Location.SYNCABOUT, null);
                if (aboutSyncEndpoint != null && !string.IsNullOrEmpty(aboutSyncEndpoint.Location))
                {
                    Utils.OpenUrlInBrowser(aboutSyncEndpoint.Location);
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// Needs an open database, since _provider is null otherwise.
        /// </summary>
        internal DateTime GetLastFtmChange()
        {
            return _provider.NextDB.GetLatestChange();
        }

        internal bool GetLastAtmChange(FtmSyncState syncState)
        {
            return HasOnlineTreeChanged(syncState);
        }

        /// <summary>
        /// Uses GetTreeAttributes with false, unlike the cached lookup behind GetLastAtmChange.
        /// Returns null when there is no manager or no attributes; syncState itself must not be
        /// null.
        /// </summary>
        internal DateTime? GetOnlineTreeModificationDate(FtmSyncState syncState)
        {
            if (_syncManager == null) 
                return null;
            var attributes = _syncManager.GetTreeAttributes(syncState.TreeId, false);
            if (attributes == null)
                return null;
            return attributes.DateModified;
        }

        /// <summary>
        /// Null when there is no manager or no attributes. syncState itself must not be null.
        /// </summary>
        internal string GetOnlineTreeName(FtmSyncState syncState)
        {
            var attributes = _syncManager?.GetTreeAttributes(syncState.TreeId, false);
            return attributes?.Name;
        }

        /// <summary>
        /// Needs a non-zero TreeId. After opening the invite page it refreshes the invite panel
        /// from the cached attributes.
        /// </summary>
        public void ShowInviteManager()
        {
            if (_workItem.Services.Get<IConnectionManager>().ConnectionState == ConnectionState.Online)
            {
                if ((_syncManager?.GetCurrentState()?.TreeId ?? 0) != 0)
                {
                    var inviteManagementEndpoint = _workItem.RootWorkItem.Services.Get<ILocatorService>(true).GetEndpoint(Location.TREESHARE, BitConverter.GetBytes(_syncManager.GetCurrentState().TreeId));

                    if (inviteManagementEndpoint != null && !string.IsNullOrEmpty(inviteManagementEndpoint.Location))
                    {
                        Utils.OpenUrlInBrowser(inviteManagementEndpoint.Location);
                        SelectedSharingViewModel.UpdateInvitePanel(GetInvitees());
                    }
                }
            }
            else
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(_workItem.Services.Get<IFTMMessageBoxService>());
            }
        }

        /// <summary>
        /// Gives the composite manager transfer and locator services if they are missing, before
        /// any retry. It then acts on the same error classification as the completion handler.
        /// </summary>
        public void HandleSyncMediaErrors()
        {
            Sync.Composite.SyncManager stateSyncMgr = _syncManager as Sync.Composite.SyncManager;
            if (stateSyncMgr.TransferService == null)
            {
                stateSyncMgr.TransferService = _workItem.Services.Get<ITransferService>(true);
            }
            if (stateSyncMgr.LocatorService == null)
            {
                stateSyncMgr.LocatorService = _workItem.Services.Get<ILocatorService>(true);
            }

            var errorStatus = GetSyncMediaErrorStatus();
            switch (errorStatus)
            {
                case SyncMediaErrorStatus.NoConnection:
                    bool repeatOperation;

                    // With the connection up, the failure is treated as a processing problem and
                    // the problematic-media list opens in a modal WPF window. Nothing is retried
                    // from this path.
                    if (ConnectionIsAlive())
                    {
                        var mediaManager = _workItem.Services.Get<IDataService>()?.Media;
                        if (mediaManager == null || stateSyncMgr == null)
                        {
                            break;
                        }
                        var problematicMediaVm = new ProblematicMediaViewModel(stateSyncMgr, mediaManager);
                        var problematicMediaView = new ProblematicMedia
                        {
                            DataContext = problematicMediaVm
                        };
                        new Window { Content = problematicMediaView, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
                        break;
                    }


                    var service = _workItem.Services.Get<IFTMMessageBoxService>();
                    if (service != null)
                    {
                        var retryButtonInfo = MessageBoxPredefinedButtonInfoFactory.CreateRetry();
                        var cancelButtonInfo = MessageBoxPredefinedButtonInfoFactory.CreateCancel();
                        // A result of 0 counts as retry; Retry is listed first and is the default.
                        // The WinForms fallback compares against DialogResult.Retry instead.
                        repeatOperation = CustomMessageBoxHelper.CreateFenberaSyncDialog(service,
                            GlobalStrings.WindowTitleBlank, Resources.NoConnectionCaption,
                            Resources.NoConnectionToInternetMessage, new[] {retryButtonInfo, cancelButtonInfo},
                            retryButtonInfo).ShowDialog() == 0;
                    }
                    else
                    {
                        repeatOperation = System.Windows.Forms.MessageBox.Show(FTMApplicationContext.Instance.MainForm,
                            Resources.NoConnectionToInternetMessage,
                            Resources.NoConnectionCaption, System.Windows.Forms.MessageBoxButtons.RetryCancel,
                            System.Windows.Forms.MessageBoxIcon.Warning) ==
                                          System.Windows.Forms.DialogResult.Retry;
                    }

                    // Retry hides the status panel and resubmits every failed item. Any failure
                    // here is swallowed.
                    if (repeatOperation)
                    {
                        try
                        {
                            //AN-129: Hide media status if present
                            (SelectedSharingViewModel as FenberaTreeSharedTemplateViewModel)?.HideMediaStatus();
                            stateSyncMgr.RetryMediaItems(stateSyncMgr.GetFailedMedia());
                        }
                        catch
                        { }
                    }
                    break;

                case SyncMediaErrorStatus.FilesNotFound:
                    try
                    {
                        // missingFiles and missingMedia are filled in step, so the paths shown in
                        // the dialog match the items considered for retry.
                        List<string> missingFiles = new List<string>();
                        List<MediaEntity> missingMedia = new List<MediaEntity>();
                        IList<MediaEntity> mediaItemsToRetry = new List<MediaEntity>();
                        foreach (var media in stateSyncMgr.GetFailedMedia())
                        {
                            if (media.Status == MediaStatus.LocalMediaMissing)
                            {
                                bool addToMissingFiles = true;
                                // PLM-1538
                                // Check if the media file has been moved by the user on the file system.
                                if (media.FtmMediaId != null && media.FtmMediaId > 0 && String.IsNullOrEmpty(media.DownloadUrl))
                                {
                                    // For an item with a positive media ID and no download URL,
                                    // the database record is consulted. If the record's filename
                                    // is non-empty, differs from the item's path ignoring case,
                                    // and exists on disk, the item takes that path and is retried
                                    // without being listed as missing. For example, an item
                                    // pointing to an old folder whose record points to an existing
                                    // file elsewhere is retried from the new place.
                                    var knownMediaInPlm = _provider.Media.Get((MediaID)media.FtmMediaId.Value);
                                    if (knownMediaInPlm != null)
                                    {
                                        if (!String.IsNullOrEmpty(knownMediaInPlm.Filename)
                                            && !knownMediaInPlm.Filename.Equals(media.Path, StringComparison.InvariantCultureIgnoreCase)
                                            && File.Exists(knownMediaInPlm.Filename))
                                        {
                                            addToMissingFiles = false;
                                            media.Path = knownMediaInPlm.Filename;
                                            mediaItemsToRetry.Add(media);
                                        }
                                    }
                                }
                                
                                if (addToMissingFiles)
                                {
                                    missingFiles.Add(media.Path);
                                    missingMedia.Add(media);
                                }
                            }
                        }

                        // An empty list means every missing file was found at its recorded
                        // location.
                        if (missingFiles.Count == 0)
                        {
                            // We might have moved the file and didn't fail this time round. Hide problems info if present.
                            (SelectedSharingViewModel as FenberaTreeSharedTemplateViewModel)?.HideMediaStatus();
                        }
                        else
                        {
                            using (SyncMediaNotFoundDialog dlg = new SyncMediaNotFoundDialog(_workItem))
                            {
                                dlg.MissingMedia = missingFiles;

                                // On Retry, an item is queued when its status is LocalMediaMissing
                                // and its file now exists, or when its status is anything other
                                // than DownloadError.
                                if (dlg.ShowDialog() == System.Windows.Forms.DialogResult.Retry)
                                {
                                    //AN-129: Hide media status if present
                                    (SelectedSharingViewModel as FenberaTreeSharedTemplateViewModel)?.HideMediaStatus();

                                    foreach (var mediaItem in missingMedia)
                                    {
                                        if (mediaItem.Status == MediaStatus.LocalMediaMissing && File.Exists(mediaItem.Path))
                                        {
                                            mediaItemsToRetry.Add(mediaItem);
                                        }
                                        else if (mediaItem.Status != MediaStatus.DownloadError)
                                        {
                                            mediaItemsToRetry.Add(mediaItem);
                                        }
                                    }
                                }
                            }
                        }

                        // Relocated items and items queued from the dialog are retried in one
                        // call. Errors anywhere in this case are swallowed.
                        if (mediaItemsToRetry.Count > 0)
                        {
                            stateSyncMgr.RetryMediaItems(mediaItemsToRetry);
                        }
                    }
                    catch
                    { }
                    break;
            }
        }

        /// <summary>
        /// Returns an empty list when no state is known, the user is logged out, the attributes or
        /// invitees are null, or anything throws. Otherwise it returns a new list copied from the
        /// cached attributes.
        /// </summary>
        public List<TreeInvitee> GetInvitees()
        {
            List<TreeInvitee> list = new List<TreeInvitee>();
            if (_syncState == null) 
                return list;

            try
            {
                if (FTMSecurity.IsLoggedIn == true)
                {
                    var attributes = _syncManager.GetTreeAttributesCached(_syncState.TreeId);
                    if ((attributes != null) && (attributes.Invitees != null))
                    {
                        list = new List<TreeInvitee>(attributes.Invitees);
                    }
                }
            }
            catch (Exception)
            {}

            return list;
        }

        public void Logout()
        {
            _workItem.Commands["Logout"].Execute();
        }
        #endregion
        #region interface IDisposable
        /// <summary>
        /// Removes the same nine subscriptions the constructor adds. Unlike the constructor, it
        /// uses the work item without a null check.
        /// </summary>
        public void Dispose()
        {
            _workItem.EventTopics["SyncUIComplete"].RemoveSubscription(this, "OnSyncUICompleted");
            _workItem.EventTopics["FtmDatabaseOpened"].RemoveSubscription(this, "OnFtmDatabaseOpened");
            _workItem.EventTopics["SyncOnlineChanged"].RemoveSubscription(this, "OnSyncOnlineChanged");
            _workItem.EventTopics["FtmDatabaseClosing"].RemoveSubscription(this, "OnDatabaseClosing");
            _workItem.EventTopics["DatabaseHasChanged"].RemoveSubscription(this, "OnDatabaseHasChanged");
            _workItem.EventTopics["FtmDatabaseClosed"].RemoveSubscription(this, "OnDatabaseClosed");
            _workItem.EventTopics["ProgramSettingsChanged"].RemoveSubscription(this, "OnProgramSettingsChanged");
            _workItem.EventTopics["ConnectivityChanged"].RemoveSubscription(this, "OnConnectivityChanged");
            _workItem.EventTopics["UserLoggedIn"].RemoveSubscription(this, "OnUserLoggedIn");
        }
        #endregion
        #region interface IFenberaWidget

        /// <summary>
        /// Same non-cached attribute lookup as the internal GetOnlineTreeModificationDate, reached
        /// through the interface.
        /// </summary>
        DateTime? IFenberaWidget.GetOnlineTreeModificationDate(FtmSyncState syncState)
        {
            if (_syncManager == null)
                return null;

            var attributes = _syncManager.GetTreeAttributes(syncState.TreeId, false);
            if (attributes == null)
                return null;

            return attributes.DateModified;
        }

        bool IFenberaWidget.GetLastAtmChange(FtmSyncState syncState)
        {
            // Uses the cached attributes through HasOnlineTreeChanged, so it can differ from the
            // non-cached modification date.
            return HasOnlineTreeChanged(syncState);
        }

        DateTime IFenberaWidget.GetLastFtmChange()
        {
            // Needs an open database, like the internal version.
            return _provider.NextDB.GetLatestChange();
        }

        bool IFenberaWidget.IsPrivatized()
        {
            // Defaults to false without a data service, as in the internal version.
            bool isPrivatized = false;
            IDataService service = _workItem.Services.Get<IDataService>();
            if (service != null)
            {
                isPrivatized = service.AsDataManager().NextDB.IsPrivitized;
            }

            return isPrivatized;
        }
        #endregion


    }
}
