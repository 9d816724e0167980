/*
 * Mirrors the state of a cloud tree backup into bindable properties for a summary panel, and
 * reports status changes back through callbacks passed in by its owner. The constructor subscribes
 * to the upload service, the sharing manager and the parent's PropertyChanged. Sync events are
 * attached whenever FileSyncSmkCloudService is assigned. Upload events drive the progress panel
 * and labels, and sync events drive the step counters and parent notifications. Tree name and
 * dates come from the sharing manager's TreeInfo, or from the watcher's document info when no
 * cloud info exists. Dispose removes the subscriptions made here and through the service setter.
 */
#region

using System;
using System.ComponentModel;
using System.Globalization;
using System.Threading;
using System.Windows;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.SQLiteImpl.DataObjects;
using FTM.Shared.TreeVault;
using System.Windows.Input;
using FTM.UI.Common.TreeVaultInviteGuest;
using FTM.UI.Common.TreeVaultInviteGuest.ViewModels;
using FTM.UI.Common.Services;
using FTM.Data;
using FTM.Shared;
using Sync.SMK;
using TaldaTor.Shared.Interfaces;

#endregion

namespace FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault
{
    /// <summary>
    /// Callers must call Dispose, because the services and the parent hold delegates to this
    /// instance until their handlers are removed there.
    /// </summary>
    public class TreeVaultActiveViewModel : FTM.Shared.ViewModels.ViewModelBase, IDisposable
    {
        /// <summary>
        /// Backing field that should only change through FileSyncSmkCloudService, so the sync
        /// handlers move together with the reference.
        /// </summary>
        private IFileSyncSmkCloudService _fileSyncSmkCloudService;

        #region Private fields

        /// <summary>
        /// Guards the swap of _cancellationTokenSource in ResetCancellationTokenSource, so two
        /// callers never cancel or dispose the same source while the other replaces it.
        /// </summary>
        private readonly object _ctsLockObject = new object();
        private readonly ISmkCloudTreeUploadService _cloudTreeUploadService;
        private readonly ITreeVaultSharingService _treeSharingManager;
        private readonly IExistenceOriginalFileWatcher _existenceOriginalFileWatcher;
        private string _progressMessage;
        private Visibility _uploadingInfoVisibility;
        private int _progressStepCount;
        private double _progressCurrentStep;
        private DateTime? _lastBackup;
        private string _treeName;
        private WorkItem _workItem;
        /// <summary>
        /// Its IsMediaSyncAllowed and IsMediaSyncEnabled flags gate MediaNotUploadedTextValue, and
        /// its PropertyChanged triggers that text's refresh.
        /// </summary>
        TreeVaultWidgetViewModel _parent;
        //Current cancellation token, cancel when recreate
        private CancellationTokenSource _cancellationTokenSource;
        /// <summary>
        /// Most handlers invoke this without a null check, so it must be non-null for them to run.
        /// SyncFailed alone uses the null-conditional form.
        /// </summary>
        private Action<TreeVaultTextStatus, Exception> _notifyParent;
        private Action _uploadStarted;
        private Action _uploadFinished;
        private Action<Exception> _uploadFailed;
        /// <summary>
        /// Set by SyncFailed so that the SyncFinished that follows keeps the failure display
        /// instead of resetting it. SyncFinished clears it again, so one failure suppresses exactly
        /// one finish.
        /// </summary>
        private bool _syncFailedCalled = false;

        #endregion
        /// <summary>
        /// Subscription order matters here. UploadProgressChanged is attached only when an upload
        /// is already running, to join it midway. Otherwise UploadStarted attaches it and
        /// UploadFinished removes it.
        /// </summary>
        public TreeVaultActiveViewModel(WorkItem workItem, ISmkCloudTreeUploadService cloudTreeUploadService, 
            ITreeVaultSharingService treeSharingManager, IExistenceOriginalFileWatcher existenceOriginalFileWatcher,
            TreeVaultWidgetViewModel parent, Action<TreeVaultTextStatus, Exception> notifyParent, Action uploadStarted, 
            Action uploadFinished, Action<Exception> uploadFailed)
        {
            _workItem = workItem;
            _parent = parent;
            _parent.PropertyChanged += Parent_PropertyChanged;

            _cloudTreeUploadService = cloudTreeUploadService;
            _treeSharingManager = treeSharingManager;
            _treeSharingManager.GuestCollectionChanged += _treeSharingManager_GuestCollectionChanged;
            _treeSharingManager.TreeInfoViewModelUpdated += _treeSharingManager_TreeInfoViewModelUpdated;

            _existenceOriginalFileWatcher = existenceOriginalFileWatcher;

            // Starts with the progress panel collapsed. UpdateUploadingStatus and ReportProgress
            // show it later.
            HideUploadingStatus();
            if (_cloudTreeUploadService.IsUploading)
            {
                _cloudTreeUploadService.UploadProgressChanged += CloudTreeUploadServiceOnUploadProgressChanged;
            }
            _cloudTreeUploadService.UploadStarted += CloudTreeUploadServiceOnUploadStarted;
            _cloudTreeUploadService.UploadStartWaitingChanged += CloudTreeUploadServiceOnUploadStartWaitingChanged;
            _cloudTreeUploadService.UploadFinished += CloudTreeUploadServiceOnUploadFinished;
            _cloudTreeUploadService.UploadFailed += _cloudTreeUploadService_UploadFailed;
            // ProgressUpload is only subscribed if it exists at construction. A progress reporter
            // set on the service later is never observed by this instance.
            if (_cloudTreeUploadService?.ProgressUpload != null)
            {
                _cloudTreeUploadService.ProgressUpload.ReportProgress += ProgressUpload_ReportProgress;
            }
            _notifyParent = notifyParent;
            _uploadStarted = uploadStarted;
            _uploadFinished = uploadFinished;
            _uploadFailed = uploadFailed;
            // Builds the storage indicator from the same work item that is used for event topics
            // and service lookups.
            StorageIndicator = new FTM.UI.PlanModule.Views.PlanNewProjectPanel.NewTreeVault.ViewModels.TreeVaultStorageIndicatorViewModel(_workItem);
        }

        public PlanNewProjectPanel.NewTreeVault.ViewModels.TreeVaultStorageIndicatorViewModel StorageIndicator { get; private set; }

        private void _treeSharingManager_GuestCollectionChanged(object sender, EventArgs e)
        {
            RaisePropertyChanged(nameof(InvitationAcceptedGuestCount));
        }

        /// <summary>
        /// Translates reporter states into label, percent and visibility. StartRequest shows the
        /// panel with a connecting label. Start collapses it and clears everything. Upload sets the
        /// step from e.Percent, so Percent 42 gives ProgressCurrentStep 42 and a ProgressPercent of
        /// GlobalStrings.ProgressItems formatted with 42. Other states leave the properties
        /// untouched.
        /// </summary>
        private void ProgressUpload_ReportProgress(object sender, Shared.TreeVault.ArgsEvent.UploadProgressReportArgs e)
        {
            switch (e.State)
            {
                case Shared.TreeVault.ProgressState.StartRequest:
                    ProgressLabel = GlobalStrings.ConnectToTV;
                    ProgressPercent = string.Empty;
                    ProgressCurrentStep = 0;
                    UploadingInfoVisibility = Visibility.Visible;
                    break;
                case Shared.TreeVault.ProgressState.Start:
                    UploadingInfoVisibility = Visibility.Collapsed;
                    ProgressCurrentStep = 0;
                    ProgressPercent = string.Empty;
                    ProgressLabel = string.Empty;
                    break;
                case Shared.TreeVault.ProgressState.WaitingMessages:
                    ProgressLabel = GlobalStrings.CalculatingSize;
                    break;
                case Shared.TreeVault.ProgressState.Verifying:
                    ProgressLabel = GlobalStrings.Verifying;
                    ProgressPercent = string.Empty;
                    break;
                case Shared.TreeVault.ProgressState.Upload:
                    // Any UploadAction not listed here, including ones added later, falls to the
                    // media-deleting label.
                    switch (e.UploadAction)
                    {
                        case Shared.TreeVault.ProgressAction.Data:
                            ProgressLabel = GlobalStrings.UploadingData;
                            break;
                        case Shared.TreeVault.ProgressAction.DataNewMedia:
                        case Shared.TreeVault.ProgressAction.DataModfiedMedia:
                            ProgressLabel = GlobalStrings.UploadingData;
                            break;
                        case Shared.TreeVault.ProgressAction.NewMedia:
                            ProgressLabel = GlobalStrings.UploadingMedia;
                            break;
                        case Shared.TreeVault.ProgressAction.Snapshot:
                            ProgressLabel = GlobalStrings.Upload + "...";
                            break;
                        default:
                            ProgressLabel = GlobalStrings.MediaDeleting;
                            break;
                    }
                    ProgressCurrentStep = e.Percent;
                    ProgressPercent = string.Format(GlobalStrings.ProgressItems, e.Percent);
                    break;
                default:
                    /* Do not do anything here */
                    break;
            }
        }

        /// <summary>
        /// The assignment only raises a change notification for IsInitialUploadingOccurring, whose
        /// value is read from the service. The exception is handed to the owner unchanged.
        /// </summary>
        private void _cloudTreeUploadService_UploadFailed(Exception obj)
        {
            IsInitialUploadingOccurring = false;
            _uploadFailed?.Invoke(obj);
        }

        /// <summary>
        /// Removes the progress handler whether or not the upload succeeded. On success the status
        /// is re-read, which hides the panel once IsUploading is false and copies the final counts,
        /// and the owner then gets Updated. On failure the panel is only hidden, and the owner
        /// hears of it through UploadFailed.
        /// </summary>
        private void CloudTreeUploadServiceOnUploadFinished(UploadFinishedArgs e)
        {
            IsInitialUploadingOccurring = false;
            _cloudTreeUploadService.UploadProgressChanged -= CloudTreeUploadServiceOnUploadProgressChanged;
            if (e.IsSuccessful)
            {
                UpdateUploadingStatus();
            }
            else
            {
                HideUploadingStatus();
            }
            if (e.IsSuccessful)
            {
                _uploadFinished?.Invoke();
                _notifyParent(TreeVaultTextStatus.Updated, null);
            }
        }

        /// <summary>
        /// The progress handler is attached before the first status read, so the following progress
        /// events update the panel.
        /// </summary>
        private void CloudTreeUploadServiceOnUploadStarted()
        {
            _cloudTreeUploadService.UploadProgressChanged += CloudTreeUploadServiceOnUploadProgressChanged;
            _uploadStarted?.Invoke();
            UpdateUploadingStatus();
            IsInitialUploadingOccurring = true;
        }

        private void CloudTreeUploadServiceOnUploadStartWaitingChanged()
        {
            UpdateUploadingStatus();
        }

        private void CloudTreeUploadServiceOnUploadProgressChanged(int i, int i1, string arg3)
        {
            UpdateUploadingStatus();
        }

        /// <summary>
        /// Shows or hides the panel based on the service's IsUploading, and in both cases copies
        /// the step count, current step and message from the service. While uploading it also
        /// refreshes the label and asks the owner to autodetect its status.
        /// </summary>
        private void UpdateUploadingStatus()
        {
            if (_cloudTreeUploadService.IsUploading)
            {
                ShowUploadingStatus();
                // Reached only while IsUploading is true, so the label becomes either the waiting
                // text (indeterminate) or the uploading text.
                UpdateProgressLabel();
                _notifyParent(TreeVaultTextStatus.Autodetect, null);
            }
            else
            {
                HideUploadingStatus();
            }
            ProgressStepCount = _cloudTreeUploadService.CurrentProgressStepCount;
            ProgressCurrentStep = _cloudTreeUploadService.CurrentProgressStep;
            ProgressMessage = _cloudTreeUploadService.CurrentProgressMessage;
        }

        public void HideUploadingStatus()
        {
            UploadingInfoVisibility = Visibility.Collapsed;
        }

        private void ShowUploadingStatus()
        {
            UploadingInfoVisibility = Visibility.Visible;
        }

        #region Interface Implementation 

        /// <summary>
        ///     Sync service; setting it re-attaches the synchronisation handlers
        /// </summary>
        public IFileSyncSmkCloudService FileSyncSmkCloudService
        {
            get => _fileSyncSmkCloudService;
            // Detaches from the old instance before replacing it, so the old service's events no
            // longer reach this view model. Assigning the same instance detaches and reattaches,
            // without subscribing twice.
            set
            {
                DetachSyncHandlers();
                _fileSyncSmkCloudService = value;
                AttachSyncHandlers();
            }
        }

        /// <summary>
        ///     Gets new CancellationToken for using with the backing task
        /// </summary>
        /// <returns></returns>
        public CancellationToken ResetCancellationTokenSource()
        {
            // Each call cancels and disposes the previously returned source, so a token from an
            // earlier call becomes cancelled as soon as a new one is issued.
            lock (_ctsLockObject)
            {
                // The field is null before the first call, so the null-conditional calls skip
                // cancelling and disposing on that first call.
                _cancellationTokenSource?.Cancel();
                _cancellationTokenSource?.Dispose();
                _cancellationTokenSource = new CancellationTokenSource();
                return _cancellationTokenSource.Token;
            }
        }

        /// <summary>
        /// With no sync id the display is reset to fallback values. Otherwise the sharing manager's
        /// TreeInfo is applied, and any exception it throws is swallowed, so a failed read leaves
        /// the previous values in place.
        /// </summary>
        public void UpdateTreeInfo()
        {
            if (string.IsNullOrEmpty(_existenceOriginalFileWatcher.OriginalFileSyncId))
            {
                ResetTreeInfo();
                return;
            }

            try
            {
                try
                {
                    UpdateFromModel(_treeSharingManager.TreeInfo);
                }
                catch (OperationCanceledException)
                {
                    /* Don't care */
                    //Probably not worth refreshing if the task was moot anyway  :P
                }
            }
            catch (Exception ex)
            {
                /* Don't care */
            }
        }

        public void ResetTreeInfo()
        {
            UpdateFromModel(null);
        }

        /// <summary>
        /// Ignores the event argument and re-reads TreeInfo from the manager, with every exception
        /// swallowed as in UpdateTreeInfo.
        /// </summary>
        private void _treeSharingManager_TreeInfoViewModelUpdated(object sender, TreeInfoViewModel e)
        {
            try
            {
                UpdateFromModel(_treeSharingManager.TreeInfo);
            }
            catch (OperationCanceledException) { }
            catch (Exception) { }
        }

        /// <summary>
        /// A null model, or one whose Created is DateTime.MinValue, counts as having no cloud info.
        /// In that case treeName, when given, overrides the displayed name. A valid model always
        /// uses its own name and dates, and treeName is ignored.
        /// </summary>
        private void UpdateFromModel(TreeInfoViewModel treeInfo, string treeName = null)
        {
            if (treeInfo == null || treeInfo.Created == DateTime.MinValue)
            {
                //Default to essential file info, if it's available
                if (!(_fileSyncSmkCloudService is null))
                {
                    // Uses the local document's info only when a sync service is attached, the
                    // open file matches the watched path ignoring case, and the watcher reports it
                    // exists. DataManager must be set before this runs, because its FileName is
                    // dereferenced directly.
                    if (DataManager.FileName.Equals(_existenceOriginalFileWatcher?.OriginalFilePath, StringComparison.OrdinalIgnoreCase)
                        && _existenceOriginalFileWatcher?.OriginalFileStatus == Shared.TreeVault.OriginalFileStatus.Exists)
                    {
                        TreeName = treeName ?? _existenceOriginalFileWatcher.DocumentInfo?.DocName ?? string.Empty;

                        Created = _existenceOriginalFileWatcher.DocumentInfo?.CreateDate;
                        LastBackup = _existenceOriginalFileWatcher.DocumentInfo?.ModifyDate;

                        // Raised here because the early return skips the shared notification at
                        // the end.
                        RaisePropertyChanged(nameof(MediaNotUploadedTextValue));
                        return;
                    }
                }
                TreeName = treeName ?? string.Empty;
                Created = null;
                LastBackup = null;
            }
            else
            {
                TreeName = treeInfo.Name;
                // ToLocalTime treats values whose Kind is Unspecified as UTC, so the server dates
                // must be UTC or Unspecified for the shown times to be right.
                Created = treeInfo.Created.ToLocalTime();
                LastBackup = treeInfo.Modified.ToLocalTime();
            }
            RaisePropertyChanged(nameof(MediaNotUploadedTextValue));
        }

        private bool _isBackingUp;
        private DateTime? _created;
        private bool _isIndeterminate;
        private bool _canBackupNow;
        private string _progressLabel;
        private string _progressPercent;
        /// <summary>
        /// When the value changes in either direction, the display is first reset to fallback
        /// values named after the current project file without its extension, and the new flag is
        /// stored afterwards. Setting the same value does nothing.
        /// </summary>
        public bool IsBackingUp
        {
            get { return _isBackingUp; }
            set
            {
                if (_isBackingUp != value)
                {
                    UpdateFromModel(null, Shared.Utils.FileNameWithoutExtension(Shared.Settings.Default.CurrentProject));
                    _isBackingUp = value;
                    RaisePropertyChanged(nameof(IsBackingUp));
                }
            }
        }

        public string TreeName
        {
            get { return _treeName; }
            private set
            {
                _treeName = value;
                RaisePropertyChanged(nameof(TreeName));
            }
        }
        public DateTime? LastBackup
        {
            get { return _lastBackup; }
            private set
            {
                _lastBackup = value;
                RaisePropertyChanged(nameof(LastBackup));
            }
        }
        /// <summary>
        /// Read by UpdateFromModel to compare the open file with the watched original file.
        /// </summary>
        public FTM.Data.DataManager DataManager { get; set; }

        public DateTime? Created
        {
            get { return _created; }
            private set
            {
                _created = value;
                RaisePropertyChanged(nameof(Created));
            }
        }

        public Visibility UploadingInfoVisibility
        {
            get => _uploadingInfoVisibility;
            set { _uploadingInfoVisibility = value; RaisePropertyChanged(nameof(UploadingInfoVisibility)); }
        }

        /// <summary>
        /// Reports false when no sharing manager is present.
        /// </summary>
        public bool IsConnectWSVisible => _treeSharingManager?.IsConnectWSVisible ?? false;
        /// <summary>
        /// Formatted with the current UI culture, and refreshed through GuestCollectionChanged.
        /// </summary>
        public string InvitationAcceptedGuestCount { get => _treeSharingManager.InvitationAcceptedGuestCount.ToString(CultureInfo.CurrentUICulture); }
        /// <summary>
        /// Builds a new RelayCommand on every read.
        /// </summary>
        public ICommand OpenInviteGuestsCommand
        {
            get
            {
                return new RelayCommand(CallSubscriptionTreeVaultManager);
            }
        }

        private void CallSubscriptionTreeVaultManager()
        {
            // Fires only if the root work item has that topic registered, and publishes globally
            // with the guests view as the argument.
            _workItem.RootWorkItem.EventTopics["ShowUrlOnManageTreeVaultWindow"]?.Fire(this, new EventArgs<UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView>(UI.Common.TreeVaultAccountManagerDialog.TreeVaultAccountManager.TreeVaultManagerView.TreeVaultGuests), _workItem.RootWorkItem, PublicationScope.Global);
        }


        #endregion
        /// <summary>
        ///     progress message update while sync is in progress, null allowed
        /// </summary>
        public string ProgressMessage
        {
            get => _progressMessage;
            set
            {
                _progressMessage = value;
                RaisePropertyChanged("ProgressMessage");
            }
        }

        public int ProgressStepCount
        {
            get => _progressStepCount;
            set
            {
                _progressStepCount = value;
                RaisePropertyChanged(nameof(ProgressStepCount));
            }
        }

        public double ProgressCurrentStep
        {
            get => _progressCurrentStep;
            set
            {
                _progressCurrentStep = value;
                RaisePropertyChanged(nameof(ProgressCurrentStep));
            }
        }

        public bool IsIndeterminate
        {
            get => _isIndeterminate;
            set
            {
                _isIndeterminate = value;
                RaisePropertyChanged(nameof(IsIndeterminate));
            }
        }

        public bool CanBackupNow
        {
            get => _canBackupNow;
            set
            {
                _canBackupNow = value;
                RaisePropertyChanged(nameof(CanBackupNow));
            }
        }

        /// <summary>
        /// Also notifies ProgressInfo, because that property is derived from this one.
        /// </summary>
        public string ProgressLabel
        {
            get => _progressLabel;
            set
            {
                _progressLabel = value;
                RaisePropertyChanged(nameof(ProgressLabel));
                RaisePropertyChanged(nameof(ProgressInfo));
            }
        }

        /// <summary>
        /// Also notifies ProgressInfo, because that property is derived from this one.
        /// </summary>
        public string ProgressPercent
        {
            get => _progressPercent;
            set
            {
                _progressPercent = value;
                RaisePropertyChanged(nameof(ProgressPercent));
                RaisePropertyChanged(nameof(ProgressInfo));
            }
        }

        /// <summary>
        /// Joins label and percent with a space. For example, a label of the uploading text and an
        /// empty percent produce that text followed by a trailing space.
        /// </summary>
        public string ProgressInfo => ProgressLabel + " " + ProgressPercent;

        /// <summary>
        ///     true if size can be increased, false if not (Unit Limited), null if not set
        /// </summary>
        public bool? MediaSizeLimitCanBeUpgraded
        {
            // Stored through the base class's name-keyed Get/Set, and null until a size-limit
            // event arrives.
            get => Get<bool?>(nameof(MediaSizeLimitCanBeUpgraded));
            private set => Set(value, nameof(MediaSizeLimitCanBeUpgraded));
        }

        public ICommand OpenMediaNotUploadedCommand => new RelayCommand(OpenMediaNotUploaded);

        /// <summary>
        /// A null upgrade flag is treated as true. The data service must be a DataManager, because
        /// its Media is read without a null check. ShowDialog blocks until the dialog window
        /// closes.
        /// </summary>
        private void OpenMediaNotUploaded()
        {
            var upgradeToExtra = MediaSizeLimitCanBeUpgraded ?? true;
            var dataMngr = _workItem.Services.Get<IDataService>() as FTM.Data.DataManager;
            var viewModel = new UI.Common.TVProblematicMedia.ViewModels.TVProblematicMediaViewModel(upgradeToExtra, dataMngr.Media, GetErrorMediaList(), _workItem);
            var view = new UI.Common.TVProblematicMedia.TVProblematicMedia
            {
                DataContext = viewModel
            };
            new Window { Content = view, SizeToContent = SizeToContent.WidthAndHeight }.ShowDialog();
        }

        /// <summary>
        /// Walks the data manager down to the cloud media provider, and returns the IDs of
        /// upload-type media in the Illegal state under the tree's media directory. It returns null
        /// if any step in that chain is null or the data is not available. Other exceptions
        /// propagate to the caller.
        /// </summary>
        private System.Collections.Generic.IList<long> GetErrorMediaList()
        {
            try
            {
                var mediaProvider = (_workItem.Services.Get<IDataService>() as FTM.Data.DataManager)?.NextDB?.Storage?.IDatabaseManager()?.GetCloudMediaProvider();
                if (mediaProvider != null)
                {
                    /*
                     * In the DataManager, 'MediaIDs' are 'long's
                     */
                    var ids = mediaProvider.GetAllExistedNotEmptyMediaIDs(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), CloudMediaType.Upload, CloudMediaState.Illegal);
                    return ids;
                }
            }
            catch (DataIsNotAvailableException)
            {
                /* Don't care. */
            }
            return null;
        }

        /* Returns null if no media are not uploaded, so that the text doesn't show when it shouldn't */
        public string MediaNotUploadedTextValue
        {
            // Returns null unless both parent flags are exactly true and at least one media item
            // is illegal. Each read queries the database twice through IllegalMediaCount. For
            // example, with both flags true and 3 illegal items, the format string is filled with
            // 3.
            get
            {
                if (_parent.IsMediaSyncAllowed != true || _parent.IsMediaSyncEnabled != true || IllegalMediaCount < 1)
                {
                    return null;
                }
                return string.Format(GlobalStrings.TV_Widget_WarningItemsNotUploadedFormatter, IllegalMediaCount);
            }
            // Assignments are ignored, because the value is always computed in the getter.
            set
            {
                //Do nothing--the string is derived from whether there are Illegal Media on this thread
            }
        }

        /// <summary>
        /// Recomputed from the database on every read, with a null list counting as 0. Assigning
        /// any value only raises a refresh of MediaNotUploadedTextValue.
        /// </summary>
        public int IllegalMediaCount
        {
            get => (GetErrorMediaList())?.Count ?? 0;
            set
            {
                RaisePropertyChanged(nameof(MediaNotUploadedTextValue));
            }
        }

        /// <summary>
        /// Other parent property changes are ignored, because only these two flags affect the text.
        /// </summary>
        private void Parent_PropertyChanged(object sender, PropertyChangedEventArgs e)
        {
            //Check property name instead of type, so that we don't need to add a dependency just to get the property type
            if ("IsMediaSyncAllowed".Equals(e.PropertyName) || "IsMediaSyncEnabled".Equals(e.PropertyName))
            {
                RaisePropertyChanged(nameof(MediaNotUploadedTextValue));
            }
        }

        #region Commands

        /// <summary>
        /// The waiting state uses an indeterminate bar, because no step counts are meaningful until
        /// the upload actually starts.
        /// </summary>
        private void UpdateProgressLabel()
        {
            if (!_cloudTreeUploadService.IsUploading)
            {
                ProgressLabel = GlobalStrings.UpdatingTV;
                IsIndeterminate = false;
            }
            else
            {
                if (_cloudTreeUploadService.IsWaitingForUploading)
                {
                    ProgressLabel = GlobalStrings.ProgressLabelWaiting;
                    IsIndeterminate = true;
                }
                else
                {
                    ProgressLabel = GlobalStrings.UploadingTV;
                    IsIndeterminate = false;
                }
            }
        }

        /// <summary>
        /// Reads a command stored under its own name, and otherwise builds one through
        /// CreateCommand. Executing it asks the upload service to cancel.
        /// </summary>
        public RelayCommand CancelUploadCommand =>
            Get<RelayCommand>(nameof(CancelUploadCommand)) ?? CreateCommand(() =>
            {
                _cloudTreeUploadService.Cancel();
            }, nameof(CancelUploadCommand));
        #endregion

        public ISmkCloudTreeUploadService CloudTreeUploadService => _cloudTreeUploadService;

        #region IDisposable

        /// <inheritdoc />
        public void Dispose()
        {
            // The progress handler is removed only if an upload is running at this moment,
            // mirroring the conditional subscription in the constructor.
            if (_cloudTreeUploadService.IsUploading)
            {
                _cloudTreeUploadService.UploadProgressChanged -= CloudTreeUploadServiceOnUploadProgressChanged;
            }
            _cloudTreeUploadService.UploadStarted -= CloudTreeUploadServiceOnUploadStarted;
            _cloudTreeUploadService.UploadStartWaitingChanged -= CloudTreeUploadServiceOnUploadStartWaitingChanged;
            _cloudTreeUploadService.UploadFinished -= CloudTreeUploadServiceOnUploadFinished;
            _cloudTreeUploadService.UploadFailed -= _cloudTreeUploadService_UploadFailed;
            if (_cloudTreeUploadService?.ProgressUpload != null)
            {
                _cloudTreeUploadService.ProgressUpload.ReportProgress -= ProgressUpload_ReportProgress;
            }
            _parent.PropertyChanged -= Parent_PropertyChanged;
            _treeSharingManager.GuestCollectionChanged -= _treeSharingManager_GuestCollectionChanged;
            _treeSharingManager.TreeInfoViewModelUpdated -= _treeSharingManager_TreeInfoViewModelUpdated;
            // Removes the sync handlers from the currently assigned service, if there is one.
            DetachSyncHandlers();
        }

        #endregion

        #region FSS interface

        /// <summary>
        ///     register the synchronisation handlers for updating the view
        /// </summary>
        public void AttachSyncHandlers()
        {
            // Resets progress to 0 of 1 before subscribing, so no stale counts show until the
            // first sync event. Calling it twice without DetachSyncHandlers subscribes twice. The
            // FileSyncSmkCloudService setter already pairs the two calls.
            var fss = FileSyncSmkCloudService;
            if(fss != null)
            {
                ProgressMessage = null;
                ProgressCurrentStep = 0;
                ProgressStepCount = 1;
                fss.SyncStarted += SyncStarted;
                fss.SyncFinished += SyncFinished;
                fss.SyncProgress += Fss_SyncProgress;
                fss.SyncFailed += SyncFailed;
                fss.SyncMediaSizeLimitChanged += SyncMediaSizeLimitExceeded;
                fss.DocumentNotFound += DocumentNotFound;
                fss.AutoSyncEnabledChanged += Fss_AutoSyncEnabledChanged;
                fss.KeepCloudDialogShowing += Fss_KeepCloudDialogShowing;
            }
        }

        /// <summary>
        /// The tuple holds the current step in Item1 and the total in Item2, and both are copied as
        /// they are.
        /// </summary>
        private void Fss_SyncProgress((int,int) obj)
        {
            _notifyParent(TreeVaultTextStatus.Autodetect, null);
            ProgressCurrentStep = obj.Item1;
            ProgressStepCount = obj.Item2;
        }

        /// <summary>
        /// The flag is ignored, and the owner is always told NotCopied.
        /// </summary>
        private void Fss_KeepCloudDialogShowing(bool documentNotFound)
        {
            _notifyParent(TreeVaultTextStatus.NotCopied, null);
        }

        private void Fss_AutoSyncEnabledChanged(bool obj)
        {
            _notifyParent(TreeVaultTextStatus.Autodetect, null);
        }

        /// <summary>
        /// Clears the message and hides the panel, the same reset SyncFailed performs, then reports
        /// NotCopied.
        /// </summary>
        private void DocumentNotFound()
        {
            ProgressMessage = "";
            IsIndeterminate = false;
            HideUploadingStatus();
            _notifyParent(TreeVaultTextStatus.NotCopied, null);
        }

        /// <summary>
        /// Restarts the counters at 0 of 1 and shows the panel with the sync-started message.
        /// </summary>
        private void SyncStarted()
        {
            ProgressMessage = global::Sync.SMK.Properties.SyncMessages.SyncStarted;
            ProgressCurrentStep = 0;
            ProgressStepCount = 1;
            _notifyParent(TreeVaultTextStatus.CopyingChanges, null);
            ShowUploadingStatus();
        }
        
        /// <summary>
        /// Records the failure so the SyncFinished that follows does not overwrite the ToBeUpdated
        /// status with Autodetect.
        /// </summary>
        private void SyncFailed(Exception ex)
        {
            ProgressMessage = "";
            IsIndeterminate = false;
            HideUploadingStatus();
            _notifyParent?.Invoke(TreeVaultTextStatus.ToBeUpdated, ex);
            _syncFailedCalled = true;
        }
        
        private void UploadSnapshotFinished(int obj)
        {
            ProgressMessage = "";
            IsIndeterminate = false;
            _notifyParent(TreeVaultTextStatus.Updated, null);
            HideUploadingStatus();
        }

        /// <summary>
        /// After a failure the reset is skipped and the flag is cleared. Both paths then refresh
        /// the tree info from the sharing manager.
        /// </summary>
        private void SyncFinished(Guid obj)
        {
            if (!_syncFailedCalled)
            {
                ProgressMessage = "";
                IsIndeterminate = false;
                _notifyParent(TreeVaultTextStatus.Autodetect, null);
                HideUploadingStatus();
            }

            else
            {
                _syncFailedCalled = false;
            }
            UpdateTreeInfo();
        }

        private void SyncMediaSizeLimitExceeded(bool? deadLimitSizeReached)
        {
            // The nullable negation maps true to false, false to true and null to null, which
            // leaves the upgrade flag unset.
            MediaSizeLimitCanBeUpgraded = !deadLimitSizeReached;
        }
        /// <summary>
        ///     detaches from synchronisation events
        /// </summary>
        public void DetachSyncHandlers()
        {
            var fss = FileSyncSmkCloudService;
            if(fss != null)
            {
                fss.SyncStarted -= SyncStarted;
                fss.SyncFinished -= SyncFinished;
                fss.SyncProgress -= Fss_SyncProgress;
                fss.SyncFailed -= SyncFailed;
                fss.SyncMediaSizeLimitChanged -= SyncMediaSizeLimitExceeded;
                fss.DocumentNotFound -= DocumentNotFound;
                fss.AutoSyncEnabledChanged -= Fss_AutoSyncEnabledChanged;
                fss.KeepCloudDialogShowing -= Fss_KeepCloudDialogShowing;
            }
        }

        #endregion

        /// <summary>
        /// The getter reads CanBeInterrupted from the upload service, or false if the service is
        /// null. The setter ignores its value and only raises the change notification, so the
        /// upload handlers use assignment as a refresh trigger.
        /// </summary>
        public bool IsInitialUploadingOccurring
        {
            get
            {
                return _cloudTreeUploadService?.CanBeInterrupted ?? false;
            }
            set { RaisePropertyChanged(nameof(IsInitialUploadingOccurring)); }
        }
    }
}
