/*
 * Handles the media side of sync on top of the base sync manager. It turns media rows stored
 * through the data provider into queued download and upload commands, retries unfinished items,
 * and turns each finished item into progress and completion events. SetupMediaQueue creates a
 * MediaQueue2 only while the database is open, the app is online and the manager is initialized.
 * StopAndRemoveMediaQueue tears it down on database close, disconnect or sync start. Each queuing
 * path re-reads an item's stored status under _mediaLocker, marks it Downloading or Uploading,
 * then adds a command under mediaQueueLocker. Finalize callbacks handed to MediaManager report
 * back into the two Finalize methods, which share a static lock and the _totalMediaCount used as
 * the progress total.
 */
using FTM.Connectivity;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Properties;
using FTM.Shared.Services;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Media;
using FTM.Sync.Shared;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Net;
using System.Security.Principal;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using WebServiceProxies;
using Timer = System.Threading.Timer;
using MediaEntity = FTM.Data.DF.Sync.DataObjects.MediaEntity;

namespace FTM.Sync.Composite
{
    /// <summary>
    /// Extends the base sync manager with media queuing and retry logic. It also implements
    /// ISyncService, mostly through explicit members that forward straight to the base class.
    /// </summary>
    public class SyncManager : Manager.SyncManager, ISyncService, IDisposable
    {
        /// <summary>
        /// Static, so it is shared by every instance. It makes upload and download finalization run
        /// one at a time, so counts read from the store and the events raised from them don't
        /// interleave.
        /// </summary>
        private static readonly object lockObject = new();
        /// <summary>
        /// Gates most progress events. Batch-queuing paths set it false while they insert and
        /// queue, then set it true, so completions that arrive mid-batch don't report against a
        /// half-built total.
        /// </summary>
        private bool publishProgress;
        private ITransferService? transferService;
        private ILocatorService? locatorService;
        /// <summary>
        /// Used in two ways. Upload finalization starts once 25 or more uploaded items are waiting,
        /// and the download log is rotated whenever the remaining download count is a multiple of
        /// 25.
        /// </summary>
        private const int UploadChunkSize = 25;
        /// <summary>
        /// Denominator of the progress tuples. Batches add to it, retry passes may raise or replace
        /// it, and it returns to 0 when a finalize path sees nothing left.
        /// </summary>
        private int _totalMediaCount;
        /// <summary>
        /// Null whenever no queue exists. Code that adds to it re-checks for null, or uses ?.,
        /// because another thread may remove it at any time.
        /// </summary>
        private MediaQueue2? mediaQueue;
        /// <summary>
        /// When true, OpenDatabase leaves stored media states untouched instead of clearing them.
        /// </summary>
        private bool _isDbReadOnly;
        /// <summary>
        /// Written only by SyncManager_MediaUploaded.
        /// </summary>
        private FtmSyncProject? _mediaUploadProject;
        /// <summary>
        /// Backing field for SyncIsInProgress; the override's setter adds retry behaviour on
        /// change.
        /// </summary>
        private bool _syncIsInProgress;

        public event EventHandler<EventArgs>? AllSyncMediaCompleted;

        /// <summary>
        /// Item1 is a remaining or current item count and Item2 is normally _totalMediaCount.
        /// AddMediaToDownload also raises it with the batch size in both slots.
        /// </summary>
        public event EventHandler<EventArgs<Tuple<int, int>>> SyncMediaUploadProgress;

        public event EventHandler<EventArgs<Tuple<int, int>>> SyncMediaDownloadProgress;

        /// <summary>
        /// Carries the tree name, the FTM media id and the full local path of a file that has just
        /// been downloaded and had its timestamp set.
        /// </summary>
        public event EventHandler<EventArgs<Tuple<string, long?, string>>> SyncMediaItemDownloaded;

        /// <summary>
        /// Raised after media items removed locally.
        /// </summary>
        public event EventHandler<EventArgs<IEnumerable<int>>> SyncMediaItemsLocalyRemoved;

        [EventPublication("ReopenFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> ReopenFtmFile;

        [EventPublication("RestartFtm", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> RestartFtm;

        /// <summary>
        /// Raised from OnTreeChanged, before the base handler runs.
        /// </summary>
        [EventPublication("SyncOnlineChanged")]
        public event EventHandler<EventArgs<FtmSyncState>>? OnlineChanged;

        /// <summary>
        /// Raised from OnStatusChanged, before the base handler runs.
        /// </summary>
        [EventPublication("SyncStatusChanged")]
        public event EventHandler<EventArgs<FtmSyncStatus>>? SyncStatusChanged;

        /// <summary>
        /// Raised once uploaded media is ready for the next step, after authorization succeeds, and
        /// also at the end of RetryMediaItems.
        /// </summary>
        [EventPublication("FinalizeUploadMediaTask")]
        public event EventHandler<EventArgs>? FinalizeUploadMediaTask;

        /// <summary>
        /// Leaves both services null. They can be assigned later through the properties; until
        /// then, every MediaWorker built here receives null services.
        /// </summary>
        public SyncManager()
            : base(false)
        {
        }

        public SyncManager(ITransferService transferService, ILocatorService locatorService)
            : base(false)
        {
            TransferService = transferService;
            LocatorService = locatorService;
        }

        /// <summary>
        /// Cancels the token shared by queued commands, disposes the queue, then builds a new one.
        /// ignoreSyncInProgress is passed as true so the new queue is created even though a sync is
        /// starting.
        /// </summary>
        public override void OnSyncStarted(FtmSyncState state)
        {
            mediaQueue?.CancelationSource?.Cancel();
            StopAndRemoveMediaQueue();
            SetupMediaQueue(true);
            base.OnSyncStarted(state);
        }

        /// <summary>
        /// When the connection opens, the retry timer is restarted. When it closes, databaseClosing
        /// is set first so running queue loops stop at their next check, then the queue is dropped
        /// and stored media states are reset.
        /// </summary>
        protected override void OnConnectionChanged(object sender, FTM.Data.DF.Sync.SyncManager.ConnectionChangedEventArgs eventArgs)
        {
            if (eventArgs.IsOpened)
            {
                RecreateRetryTimer();
            }
            else
            {
                databaseClosing = true;
                StopAndRemoveMediaQueue();
                ClearMediaStates();
            }
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void HandleMediaDeleted(object sender, MediaEventArgs e)
        {
            // Media IDs are narrowed to int, matching RemoveMediaItems.
            var ids = e.Media.Select(id => (int)id.ID).ToList();
            RemoveMediaItems(ids);
        }

        /// <summary>
        /// Removes each stored media row, then raises SyncMediaItemsLocalyRemoved with the same
        /// sequence. A lazy sequence would be enumerated again by the handlers; HandleMediaDeleted
        /// passes a List.
        /// </summary>
        public void RemoveMediaItems(IEnumerable<int> ftmId)
        {
            FTM.Sync.Media.MediaManager mediaManager = new(this.dataProvider);
            foreach (var id in ftmId)
            {
                mediaManager.RemoveMediaItem(id);
            }

            this.SyncMediaItemsLocalyRemoved?.Invoke(this, new EventArgs<IEnumerable<int>>(ftmId));
        }

        public ITransferService? TransferService
        {
            get
            {
                return transferService;
            }
            set
            {
                transferService = value;
            }
        }

        public ILocatorService? LocatorService
        {
            get
            {
                return locatorService;
            }
            set
            {
                locatorService = value;
            }
        }

        /// <summary>
        /// Set only by AddMediaToUpload.
        /// </summary>
        private List<MediaUploadInfo> MediaUploadInfos { get; set; }

        public override void OnStatusChanged(FtmSyncStatus status)
        {
            SyncStatusChanged.Raise(this, new EventArgs<FtmSyncStatus>(status));
            base.OnStatusChanged(status);
        }

        public override void OnTreeChanged(FtmSyncState state)
        {
            OnlineChanged.Raise(this, new EventArgs<FtmSyncState>(state));
            base.OnTreeChanged(state);
        }

        /// <summary>
        /// Overrides the base handler with an empty body, so a restart request reaching this class
        /// does nothing here.
        /// </summary>
        public override void OnFtmRestartRequired(string msg)
        {
            return;
        }

        /// <summary>
        /// Turns progress reporting off and marks the database as closing before removing the
        /// queue. Loops in AddMediaToDownload, DoRetryItems and RetryMediaItems check
        /// databaseClosing and stop queuing.
        /// </summary>
        public override void CloseDatabase()
        {
            publishProgress = false;
            databaseClosing = true;
            StopAndRemoveMediaQueue();
            base.CloseDatabase();
        }

        /// <summary>
        /// Stored media states are cleared after every non-read-only open, so rows left
        /// mid-transfer by an earlier session can be picked up again.
        /// </summary>
        protected override void OpenDatabase(FTM.Data.DF.Sync.SyncManager syncManager, Guid projectId, bool createIfNotExists = true)
        {
            base.OpenDatabase(syncManager, projectId, createIfNotExists);
            if (!_isDbReadOnly)
            {
                ClearMediaStates();
            }
        }

        public void SetDatabaseIsReadOnly(bool isReadOnly = false)
        {
            _isDbReadOnly = isReadOnly;
        }

        /// <summary>
        /// Guards creation, removal and additions to mediaQueue, so a command is never added to a
        /// queue that is being disposed.
        /// </summary>
        private readonly object mediaQueueLocker = new();

        /// <summary>
        /// Double-checked removal. The unlocked null test avoids taking the lock when there is no
        /// queue, and the test inside the lock catches another thread that removed it first.
        /// Pending commands are cleared before Dispose.
        /// </summary>
        private void StopAndRemoveMediaQueue()
        {
            if (this.mediaQueue != null)
            {
                lock (mediaQueueLocker)
                {
                    if (this.mediaQueue != null)
                    {
                        this.mediaQueue.ClearQueue();
                        this.mediaQueue.Dispose();
                        this.mediaQueue = null;
                    }
                }
            }
        }

        /// <summary>
        /// Resets stored media states, then reports 0 of _totalMediaCount on the download progress
        /// event, provided progress publishing is on.
        /// </summary>
        private void OnAbortMediaDownloading()
        {
            this.ClearMediaStates();
            if (this.SyncMediaDownloadProgress != null && this.publishProgress)
            {
                this.SyncMediaDownloadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(0, this._totalMediaCount)));
            }
        }

        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // On Connected, it leaves offline mode, creates a queue if none exists and starts a
            // retry pass. Any other state switches to offline, drops the queue and reports
            // downloads as aborted.
            if (e.CurrentState == FTM.Connectivity.ConnectionState.Connected)
            {
                this.workingOffline = false;
                if (this.mediaQueue == null)
                {
                    this.SetupMediaQueue();
                }
                this.RetryUnfinishedItems();
            }
            else
            {
                this.workingOffline = true;
                this.StopAndRemoveMediaQueue();
                this.OnAbortMediaDownloading();
            }
        }

        /// <summary>
        /// Unix epoch in UTC. A LastSync equal to this value is treated as never synced, and the
        /// current time is used instead.
        /// </summary>
        private DateTime _minValue = new(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

        /// <summary>
        /// Creates a queue only when the database is not closing, the app is online, the manager is
        /// initialized and no queue exists. A running sync also blocks creation unless
        /// ignoreSyncInProgress is true. The conditions are tested again inside the lock, and the
        /// media sync log is created whether or not a queue was made.
        /// </summary>
        private void SetupMediaQueue(bool ignoreSyncInProgress = false)
        {
            if (!this.databaseClosing && !this.workingOffline && this.isInitialized && this.mediaQueue == null)
            {
                if (ignoreSyncInProgress || ! this.SyncIsInProgress)
                {
                    lock (this.mediaQueueLocker)
                    {
                        if (!this.databaseClosing && !this.workingOffline && this.isInitialized && this.mediaQueue == null)
                        {
                            if (ignoreSyncInProgress || ! this.SyncIsInProgress)
                            {
                                this.mediaQueue = new MediaQueue2();
                            }
                        }
                    }
                }
            }
            MediaSyncLog.CreateMediaSyncLog(this.ftmProjectId, 0);
        }

        /// <summary>
        /// Held across re-reading an item's stored status, changing it and enqueuing it, so two
        /// queuing paths cannot both claim the same item.
        /// </summary>
        private readonly object _mediaLocker = new();

        /// <summary>
        /// Maps media entity ID to the last non-OK HTTP status seen by download finalization. An OK
        /// or null status removes the entry.
        /// </summary>
        private readonly Dictionary<long, HttpStatusCode> _lastStatusCodes = new();

        /// <summary>
        /// Cleared after the first prepare attempt in this class. While it is true, the 60-second
        /// spacing before finalizing uploads is skipped.
        /// </summary>
        private bool _firstMediaProjectUploadPass = true;

        /// <summary>
        /// Starts at construction time and is reset on each prepare attempt in
        /// FinalizeUploadedMediaItem.
        /// </summary>
        private DateTime _lastPrepareAttempt = DateTime.Now;

        /// <summary>
        /// Blocks the calling thread, polling every 250 ms with no timeout, until the manager is
        /// initialized. It then inserts the batch as stored rows and, if runQueue is true, queues a
        /// download command for each row that is still eligible.
        /// </summary>
        public void AddMediaToDownload(List<MediaDownloadInfo> mediaDownloadInfos, bool runQueue = true)
        {
            while (!this.isInitialized)
            {
                Thread.Sleep(250);
            }
            this.SetupMediaQueue();
            // Reporting stays off during the bulk insert so completions don't publish against the
            // growing total.
            this.publishProgress = false;
            // The total accumulates across batches. With 10 items already counted and a batch of
            // 5, progress is reported against 15.
            this._totalMediaCount += mediaDownloadInfos.Count;
            var mediaManager = new MediaManager(this.dataProvider, this.FinalizeDownloadedMediaItem);

            var downloadInfos = new List<LiteDownloadEntity>(mediaDownloadInfos.Count);
            foreach (var info in mediaDownloadInfos)
            {
                LiteDownloadEntity liteInfo = new()
                {
                    AmtId = info.AmtId,
                    DownloadUrl = info.DownloadUrl,
                    Path = info.LocalFilePath,
                    FtmMediaId = info.FtmMediaId,
                    Endpoint = null
                };
                downloadInfos.Add(liteInfo);
            }
            // Returns the inserted entities that may be queued. With runQueue false they are only
            // stored, for a later retry pass.
            var mediaToDownload = mediaManager.BulkInsertMediaToDownload(downloadInfos);
            if (runQueue)
            {
                // Reports the batch size as both the current and total values on the upload
                // progress event, before any command is queued.
                if (!this.databaseClosing && downloadInfos.Count > 0 && this.SyncMediaUploadProgress != null)
                {
                    this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(downloadInfos.Count, downloadInfos.Count)));
                }

                this.publishProgress = true;
                foreach (var mediaEntity in mediaToDownload)
                {
                    // Once the database is closing or the queue is gone, the queue's token is
                    // cancelled and the loop ends, leaving the remaining entities unqueued.
                    if (!this.databaseClosing && this.mediaQueue != null)
                    {
                        lock (_mediaLocker)
                        {
                            // The stored status is re-read under _mediaLocker. Only items still
                            // NeedsDownload (as inserted) or Aborted are queued, which keeps an item
                            // picked up by another path from being queued twice.
                            var mediaEntityLocal = mediaManager.GetMediaItemsToRetry(mediaEntity.Id);
                            if (mediaEntityLocal != null && (mediaEntityLocal.Status == MediaStatus.NeedsDownload || mediaEntityLocal.Status == MediaStatus.Aborted))
                            {
                                // The status is changed to Downloading before enqueueing, so a
                                // concurrent retry pass re-reading the row no longer sees it as
                                // eligible.
                                mediaEntity.Status = MediaStatus.Downloading;
                                mediaManager.UpdateMedia(mediaEntity);
                                try
                                {
                                    if (this.mediaQueue != null)
                                    {
                                        lock (mediaQueueLocker)
                                        {
                                            // A relative stored path is resolved under the media
                                            // directory of the current tree file; a rooted path is
                                            // used as is.
                                            this.mediaQueue?.AddCommandToQueue(new DownloadMediaCommand(
                                                new MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                                mediaEntity,
                                                mediaManager, mediaEntity.DownloadUrl,
                                                Path.IsPathRooted(mediaEntity.Path)
                                                    ? mediaEntity.Path
                                                    : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), mediaEntity.Path),
                                                this.mediaQueue.CancelationSource.Token));
                                        }
                                    }
                                }
                                catch (ArgumentException ex)
                                {
                                    // If building or adding the command throws ArgumentException,
                                    // the item is marked Aborted. That is a status the retry paths
                                    // accept, so it can be queued again later.
                                    mediaEntity.Status = MediaStatus.Aborted;
                                    mediaManager.UpdateMedia(mediaEntity);
                                }
                            }
                        }
                    }
                    else
                    {
                        this.mediaQueue?.CancelationSource?.Cancel();
                        break;
                    }
                }
            }
        }

        [Obsolete("We don't upload media using mediaqueue")]
        public void AddMediaToUpload(List<MediaUploadInfo> mediaUploadInfos, ITransferService transService, bool isIncrementalSync = false)
        {
            this.MediaUploadInfos = mediaUploadInfos;
            this.SetupMediaQueue();
            this.publishProgress = false;
            this._totalMediaCount += mediaUploadInfos.Count;
            var mediaManager = new MediaManager(this.dataProvider, this.FinalizeUploadedMediaItem);

            var uploadInfos = new List<LiteUploadEntity>(mediaUploadInfos.Count);
            foreach (var info in mediaUploadInfos)
            {
                LiteUploadEntity liteInfo = new()
                {
                    AmtId = info.AmtId,
                    Path = info.LocalFilePath,
                    FtmMediaId = info.FtmMediaId
                };
                uploadInfos.Add(liteInfo);
            }
            var mediaToUpload = mediaManager.BulkInsertMediaToUpload(uploadInfos, isIncrementalSync);

            this.publishProgress = true;
            foreach (var mediaEntity in mediaToUpload)
            {
                if (databaseClosing)
                {
                    break;
                }

                lock (_mediaLocker)
                {
                    var mediaEntityLocal = mediaManager.GetMediaItemsToRetry(mediaEntity.Id);
                    if (mediaEntityLocal.Status == MediaStatus.NeedsUpload || mediaEntityLocal.Status == MediaStatus.ChecksumFailed)
                    {
                        mediaEntity.Status = MediaStatus.Uploading;
                        mediaManager.UpdateMedia(mediaEntity);

                        // An empty or missing AMT ID means the file has not been uploaded yet, so
                        // an upload command is needed.
                        if (mediaEntityLocal.AMTId.GetValueOrDefault(Guid.Empty) == Guid.Empty)
                        {
                            MediaWorker mediaWorker = new(transService ?? this.transferService, null, () => this.IsSyncAvailable, this.dataProvider);
                            mediaQueue.AddCommandToQueue(
                                new UploadMediaCommand(mediaWorker, mediaEntity, mediaManager));
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Clears databaseClosing so queue creation is allowed again, then tries to create the
        /// queue and start a retry pass.
        /// </summary>
        protected override void InitializeSupportingComponents()
        {
            base.InitializeSupportingComponents();
            this.databaseClosing = false;
            this.SetupMediaQueue();
            this.RetryUnfinishedItems();
        }

        /// <summary>
        /// Runs only when the user is logged in and sync is available. DoRetryItems is started
        /// asynchronously through the delegate's BeginInvoke, and the callback ends the call and
        /// discards any exception.
        /// </summary>
        private void RetryUnfinishedItems()
        {
            if (FTMSecurity.IsLoggedIn && IsSyncAvailable)
            {
                AsyncRetryCaller retryCaller = DoRetryItems;
                var dummyCallBack = new AsyncCallback(DoNothingCallBack);
                retryCaller.BeginInvoke(dummyCallBack, retryCaller);
            }
        }

        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void HandleDbOpened(object sender, EventArgs e)
        {
            RecreateRetryTimer();
        }

        /// <summary>
        /// Replaces any existing timer, so only one runs. The first tick comes after 5 seconds and
        /// then every 5 seconds.
        /// </summary>
        private void RecreateRetryTimer()
        {
            TimerCallback retryMediaTimerCallBack = RetryMediaByTimer;
            KillRetryTimer();
            _timer = new Timer(retryMediaTimerCallBack, null, 5000, 5000);
        }

        /// <summary>
        /// The timer is stopped with Change before Dispose, so no further callbacks are scheduled
        /// while it is being torn down.
        /// </summary>
        private void KillRetryTimer()
        {
            if (_timer == null) return;
            _timer.Change(Timeout.Infinite, Timeout.Infinite);
            _timer.Dispose();
            _timer = null;
        }
        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void HandleDbClosing(object sender, EventArgs e)
        {
            // Stops queue loops and drops the queue without clearing stored media states.
            databaseClosing = true;
            StopAndRemoveMediaQueue();
        }

        [EventSubscription("SyncOnlineChanged", ThreadOption.UserInterface)]
        public void HandleSyncOnlineChanged(object sender, EventArgs e)
        {
            RetryUnfinishedItems();
        }

        /// <summary>
        /// Acts once the user is logged in and no sync is running. It then kills the timer, so it
        /// fires only until it succeeds once, and reinitializes, which also starts a retry pass.
        /// Until then it keeps ticking every 5 seconds.
        /// </summary>
        private void RetryMediaByTimer(object o)
        {
            if (FTMSecurity.IsLoggedIn && !SyncIsInProgress)
            {
                try
                {
                    KillRetryTimer();
                }
                catch
                {
                    // ignored
                }

                InitializeSupportingComponents();
            }
        }

        [EventSubscription("UserLoggedIn", ThreadOption.Publisher)]
        public void UserLogIn(object sender, EventArgs arguments)
        {
            RetryUnfinishedItems();
        }

        private delegate void AsyncRetryCaller();

        /// <summary>
        /// Completes the asynchronous DoRetryItems call, which AsyncState carries as the delegate
        /// itself. Any exception the retry threw is swallowed here.
        /// </summary>
        private static void DoNothingCallBack(IAsyncResult result)
        {
            AsyncRetryCaller caller = (AsyncRetryCaller)result.AsyncState;
            try
            {
                caller.EndInvoke(result);
            }
            catch (Exception)
            {
                // who cares?
            }
        }

        /// <summary>
        /// Acts only when the value actually changes. A change to false with data available starts
        /// a retry pass, so media held back during sync is picked up.
        /// </summary>
        public override bool SyncIsInProgress
        {
            get
            {
                return this._syncIsInProgress;
            }
            set
            {

                if(_syncIsInProgress != value)
                {
                    _syncIsInProgress = value;
                    if(_syncIsInProgress == false)
                    {
                        if(this.dataProvider?.IsDataAvailable == true)
                        {
                            this.RetryUnfinishedItems();
                        }
                    }

                }
            }
        }

        System.Threading.Timer? _timer;

        /// <summary>
        /// Retry pass. It exits early while a sync runs, when the sync state is invalid with a
        /// fatal error, without a connection string or data provider, or while the API throttle is
        /// active. It then finalizes finished downloads, queues retryable downloads and uploads,
        /// and runs upload finalization if uploaded items are waiting.
        /// </summary>
        private void DoRetryItems()
        {
            var syncIsFatallyWrong = FTM.Shared.Settings.Default.SyncValidateState == SyncValidateState.IsInvalid &&
                                     FTM.Shared.Settings.Default.SyncValidateError == SyncValidateErrorType.Fatal;

            if (SyncIsInProgress || syncIsFatallyWrong)
            {
                return;
            }

            if (string.IsNullOrWhiteSpace(this.ftmConnectionString) || this.dataProvider == null)
            {
                return;
            }

            // Skips the whole pass while the API throttle reports that it is active; the next
            // trigger tries again.
            if (WebServiceProxies.SyncService.API3ThrottleManager.Instance.IsInThrottle())
                return;

            var mediaManagerForUploads = new MediaManager(this.dataProvider, this.FinalizeUploadedMediaItem);
            var mediaManagerForDownloads = new MediaManager(this.dataProvider, this.FinalizeDownloadedMediaItem);
            // First, make sure we finish anything which is waiting to finish
            var mediaEntitiesToFinalize = mediaManagerForDownloads.GetMediaItemsToFinalize();
            foreach (var mediaEntity in mediaEntitiesToFinalize)
            {
                this.FinalizeDownloadedMediaItem(mediaEntity, String.Empty, null);
            }
            // Get the list of remaining media items to retry.

            IList<MediaEntity> mediaEntityList = null;
            try
            {
                // Any failure reading the retry list is treated like a missing list, and the pass
                // ends.
                mediaEntityList = mediaManagerForUploads.GetMediaItemsToRetry(false);
            }
            catch
            {
                mediaEntityList = null;
            }
            if (this.mediaQueue == null || mediaEntityList == null)
            {
                return;
            }
            var mediaCount = mediaEntityList.Count;
            // The total is raised to at least the retry list's size, never lowered. With a total
            // of 3 and 8 items to retry, progress is reported against 8.
            if (mediaCount > this._totalMediaCount)
            {
                this._totalMediaCount = mediaCount;
            }
            this.publishProgress = false;

            // With nothing to retry and an upload progress listener attached, any uploaded items
            // still waiting are finalized once, with the total set to their count.
            if (mediaCount == 0)
            {
                if (this.SyncMediaUploadProgress != null)
                {
                    var mediaItemsUploaded = mediaManagerForUploads.GetMediaItemsThatAreUploaded();
                    if (mediaItemsUploaded != null && mediaItemsUploaded.Count > 0)
                    {
                        this.publishProgress = true;
                        this._totalMediaCount = mediaItemsUploaded.Count;
                        this.FinalizeUploadedMediaItem(null, this.DatabasePath, null);
                    }
                }
            }
            else
            {
                if (!databaseClosing && mediaCount > 0)
                    this.SyncMediaUploadProgress?.Invoke(this, new EventArgs<Tuple<int, int>>(Tuple.Create(mediaCount, this._totalMediaCount)));

                foreach (var mediaEntity in mediaEntityList)
                {
                    if (!databaseClosing && this.mediaQueue != null)
                    {
                        // NeedsDownload and Aborted items are downloads to retry. NeedsUpload and
                        // ChecksumFailed items are uploads. Each is re-read under _mediaLocker
                        // before its status is changed.
                        if (mediaEntity.Status == MediaStatus.NeedsDownload || mediaEntity.Status == MediaStatus.Aborted)
                        {
                            lock (_mediaLocker)
                            {
                                var mediaEntityLocal = mediaManagerForDownloads.GetMediaItemsToRetry(mediaEntity.Id);
                                if ((mediaEntityLocal != null && mediaEntityLocal.Status == MediaStatus.NeedsDownload) ||
                                    (mediaEntityLocal != null && mediaEntityLocal.Status == MediaStatus.Aborted))
                                {
                                    // The attempt time is stamped together with the status change
                                    // in a single update.
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    mediaEntity.Status = MediaStatus.Downloading;
                                    mediaManagerForDownloads.UpdateMedia(mediaEntity);
                                    try
                                    {
                                        if (this.mediaQueue != null)
                                        {
                                            lock (mediaQueueLocker)
                                            {
                                                if (this.mediaQueue != null)
                                                {
                                                    this.mediaQueue.AddCommandToQueue(new DownloadMediaCommand(
                                                        new MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                                        mediaEntity,
                                                        mediaManagerForDownloads, mediaEntity.DownloadUrl,
                                                        Path.IsPathRooted(mediaEntity.Path)
                                                            ? mediaEntity.Path
                                                            : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), mediaEntity.Path),
                                                        this.mediaQueue.CancelationSource.Token));
                                                }
                                            }
                                        }
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        mediaEntity.Status = MediaStatus.Aborted;
                                        mediaManagerForDownloads.UpdateMedia(mediaEntity);
                                    }
                                }
                            }
                        }

                        // This tests the in-memory status, which the download branch above may
                        // just have changed to Downloading, so one entity never enters both
                        // branches.
                        if (mediaEntity.Status == MediaStatus.NeedsUpload || mediaEntity.Status == MediaStatus.ChecksumFailed)
                        {
                            lock (_mediaLocker)
                            {
                                MediaEntity mediaEntityLocal = mediaManagerForUploads.GetMediaItemsToRetry(mediaEntity.Id);
                                if (mediaEntityLocal.Status == MediaStatus.NeedsUpload ||
                                    mediaEntityLocal.Status == MediaStatus.ChecksumFailed)
                                {
                                    mediaEntity.LastAttemptDate = DateTime.UtcNow;
                                    mediaEntity.Status = MediaStatus.Uploading;
                                    mediaManagerForUploads.UpdateMedia(mediaEntity);
                                    // As in the other upload paths, only items still without an
                                    // AMT ID get an upload command.
                                    if (mediaEntityLocal.AMTId.GetValueOrDefault(Guid.Empty) == Guid.Empty)
                                    {
                                        MediaWorker mediaWorker = new(this.transferService, this.locatorService,
                                            () => this.IsSyncAvailable, this.dataProvider);
                                        mediaQueue.AddCommandToQueue(
                                            new UploadMediaCommand(mediaWorker, mediaEntity, mediaManagerForUploads));
                                    }
                                }
                            }
                        }
                    }
                    else
                    {
                        // Cancels queued work and returns before the final steps below.
                        // publishProgress then keeps the false value set earlier until another
                        // path sets it.
                        this.mediaQueue?.CancelationSource?.Cancel();
                        return;
                    }
                }

                if (!databaseClosing && mediaCount > 0)
                {
                    // After queuing, it counts the items in flight in both directions and reports
                    // that count against the total.
                    var mCount = mediaManagerForUploads.CountUploadingMedia() + mediaManagerForDownloads.CountDownloadingMedia();
                    this.SyncMediaUploadProgress?.Invoke(this, new EventArgs<Tuple<int, int>>(Tuple.Create((int)mCount, this._totalMediaCount)));
                }
            }
            if (!databaseClosing)
            {
                // Any uploaded items now waiting are finalized. The total is set to their count,
                // then full progress is reported as that count over itself.
                var mediaItemsUploaded = mediaManagerForUploads.GetMediaItemsThatAreUploaded();
                if (mediaItemsUploaded != null && mediaItemsUploaded.Count > 0)
                {
                    this.publishProgress = true;
                    this._totalMediaCount = mediaItemsUploaded.Count;
                    this.FinalizeUploadedMediaItem(null, this.DatabasePath, null);
                    if (this.SyncMediaUploadProgress != null)
                    {
                        this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(this._totalMediaCount, this._totalMediaCount)));
                    }
                }
            }
            publishProgress = true;
        }


        /// <summary>
        /// Progress respects publishProgress, but AllSyncMediaCompleted is raised whenever the
        /// remaining count is 0, whether or not progress is published.
        /// </summary>
        public void RaiseSyncMediaUploadProgress(int remainingItemsCount)
        {
            if (this.SyncMediaUploadProgress != null && this.publishProgress)
                this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(remainingItemsCount, this._totalMediaCount)));

            if (remainingItemsCount == 0 && this.AllSyncMediaCompleted != null)
            {
                this.AllSyncMediaCompleted(this, new EventArgs());
            }
        }
        /// <summary>
        /// Works from stored counts rather than from the single item. mediaCount is the number
        /// still uploading without an AMT ID, and mediaItemsUploaded is the set waiting for the
        /// next step. When enough have gathered, it authorizes a bulk-up operation and raises
        /// FinalizeUploadMediaTask.
        /// </summary>
        public void FinalizeUploadedMediaItem(MediaEntity mediaEntity, string syncDbPath, HttpStatusCode? httpStatusCode)
        {
            lock (lockObject)
            {
                var mediaManager = new MediaManager(this.dataProvider);
                
                var mediaCount = mediaManager.CountUploadingMediaWithoutAMTId();
                var mediaItemsUploaded = mediaManager.GetMediaItemsThatAreUploaded();

                if (this.SyncMediaUploadProgress != null && this.publishProgress && !databaseClosing)
                    this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(mediaCount > 0 ? (int) mediaCount : mediaItemsUploaded.Count, this._totalMediaCount)));

                // Proceeds when sync is valid, something is waiting, and either every upload is
                // done or at least 25 are waiting. With 30 uploading and 25 waiting it proceeds;
                // with 30 uploading and 10 waiting it waits for more.
                if (FTM.Shared.Settings.Default.SyncIsValid && mediaItemsUploaded.Count > 0 && (mediaCount == 0 || mediaItemsUploaded.Count >= UploadChunkSize))
                {
                    // Prevent repeatedly calling the API to prepare for upload too quickly
                    var timeSinceLastAttempt = TimeSpan.FromTicks(DateTime.Now.Ticks - this._lastPrepareAttempt.Ticks);
                    if (
                        !this._firstMediaProjectUploadPass
                        &&
                        timeSinceLastAttempt.TotalSeconds < 60
                    )
                    {
                        try
                        {
                            // Waiting any less than 60 seconds may result in a 429 error from the API
                            Thread.Sleep(60000 - (int)timeSinceLastAttempt.TotalMilliseconds);
                        }
                        catch { Thread.Sleep(60000); }
                    }
                    // The attempt time and the first-pass flag are updated before authorization,
                    // so a failed authorization still counts toward the 60-second spacing.
                    this._lastPrepareAttempt = DateTime.Now;
                    this._firstMediaProjectUploadPass = false;

                    try
                    {
                        // An authorization failure or exception is logged and the method returns,
                        // skipping the completion block below.
                        if (!this.AuthorizeSync(FTM.Services.SyncOperation.BulkUp))
                        {
                            throw Error;
                        }

                    }
                    catch (Exception ex)
                    {
                        MediaSyncLog.AddLogEntry(ex, "AuthorizeSync failed");
                        return;
                    }

                    // A sync that is unavailable is logged and the method returns, skipping the
                    // completion block below.
                    if (!IsSyncAvailable)
                    {
                        MediaSyncLog.AddLogEntry("Sync is not available");
                        return;
                    }
                    
                    FinalizeUploadMediaTask.Raise(this, new EventArgs());
                }
                // When nothing is still uploading, or sync is invalid, it sends a final progress
                // report, resets the total and raises AllSyncMediaCompleted.
                if (mediaCount == 0 || !FTM.Shared.Settings.Default.SyncIsValid)
                {
                    if (this.SyncMediaUploadProgress != null && this.publishProgress && !databaseClosing)
                        this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create((int)mediaCount, this._totalMediaCount)));
                    this._totalMediaCount = 0;

                    if (this.AllSyncMediaCompleted != null)
                    {
                        this.AllSyncMediaCompleted(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Keeps the project carried by the event for later use.
        /// </summary>
        private void SyncManager_MediaUploaded(object? sender, EventArgs<FtmSyncProject> e)
        {
            this._mediaUploadProject = e.Data;
        }

        /// <summary>
        /// The unlocked null check skips taking the lock when there is no data provider, and the
        /// check is repeated inside the lock. Done items get their file timestamp set and their row
        /// removed, Duplicate rows are removed, then the remaining count drives log rotation,
        /// progress and completion.
        /// </summary>
        public void FinalizeDownloadedMediaItem(MediaEntity? mediaEntity, string? syncDbPath, HttpStatusCode? httpStatusCode)
        {
            if (this.dataProvider == null)
                return;

            lock (lockObject)
            {
                if (this.dataProvider == null)
                    return;
                var mediaManager = new MediaManager(this.dataProvider);
                if (mediaEntity.Status == MediaStatus.Done)
                {
                    // A relative stored path is resolved the same way as when the download command
                    // was built, so the same file is found.
                    var saveLocation = Path.IsPathRooted(mediaEntity.Path)
                        ? mediaEntity.Path
                        : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), mediaEntity.Path);
                    if (File.Exists(saveLocation))
                    {
                        // The file's write time is set to the last sync time in UTC, or to now if
                        // the tree never synced. The row is removed only when a sync state exists;
                        // any error in this block is swallowed, and the row then stays.
                        try
                        {
                            var syncState = this.GetCurrentState();
                            if (syncState != null)
                            {
                                var lastSyncTime = syncState.LastSync != this._minValue
                                    ? syncState.LastSync.ToUniversalTime()
                                    : DateTime.UtcNow;
                                File.SetLastWriteTimeUtc(saveLocation, lastSyncTime);
                                this.SyncMediaItemDownloaded?.Invoke(this, new EventArgs<Tuple<string, long?, string>>(
                                    new Tuple<string, long?, string>(syncState.TreeName, mediaEntity.FtmMediaId, saveLocation)));
                                mediaManager.RemoveMediaItem(mediaEntity);
                            }
                            else
                            {
                                File.SetLastWriteTimeUtc(saveLocation, DateTime.UtcNow);
                            }
                        }
                        catch
                        {
                        }
                    }
                }
                else if (mediaEntity.Status == MediaStatus.Duplicate)
                {
                    // Duplicate items are removed without any file checks.
                    mediaManager.RemoveMediaItem(mediaEntity);
                }

                var mediaCount = (int)mediaManager.CountDownloadingMedia();

                // Rotates the media sync log each time the remaining count reaches a multiple of
                // 25. Going from 60 to 0 rotates it at 50 and 25, and at 0 it is simply closed.
                if (mediaCount > 0 && mediaCount % UploadChunkSize == 0)
                {
                    MediaSyncLog.Close();
                    MediaSyncLog.CreateMediaSyncLog(this.ftmProjectId, 0);
                }

                if (this.SyncMediaDownloadProgress != null && this.publishProgress && !databaseClosing)
                    this.SyncMediaDownloadProgress(this, new EventArgs<Tuple<int, int>>(Tuple.Create(mediaCount, this._totalMediaCount)));
                // When no downloads remain, the log is closed, the total is reset and
                // AllSyncMediaCompleted is raised.
                if (mediaCount == 0)
                {
                    MediaSyncLog.Close();
                    this._totalMediaCount = 0;
                    if (this.AllSyncMediaCompleted != null)
                    {
                        this.AllSyncMediaCompleted(this, new EventArgs());
                    }
                }
                // Runs inside lockObject, which also protects _lastStatusCodes here.
                SaveLastStatusCode(mediaEntity, httpStatusCode);
            }
        }

        /// <summary>
        /// Returns null when no non-OK status is recorded for the ID.
        /// </summary>
        public HttpStatusCode? GetLastHttpStatusCode(long mediaEntityId)
        {
            HttpStatusCode? result = null;
            if (this._lastStatusCodes.ContainsKey(mediaEntityId))
                result = this._lastStatusCodes[mediaEntityId];

            return result;
        }

        public List<MediaEntity> GetFailedMedia()
        {
            var mediaManager = new MediaManager(this.dataProvider);
            return mediaManager.GetMediaItemsWithErrors();
        }

        /// <summary>
        /// Retries items chosen by the caller, replacing the total with their count. Unlike
        /// DoRetryItems, it also accepts DownloadError and UploadError. It stops without raising
        /// anything once the queue is gone or the database is closing; otherwise it raises
        /// FinalizeUploadMediaTask whenever the list was not empty.
        /// </summary>
        public void RetryMediaItems(IList<MediaEntity> retryItems)
        {
            var mediaManagerDownloads = new MediaManager(this.dataProvider, this.FinalizeDownloadedMediaItem);
            var mediaManagerUploads = new MediaManager(this.dataProvider, this.FinalizeUploadedMediaItem);

            this._totalMediaCount = retryItems.Count;
            this.publishProgress = false;
            foreach (var mediaEntity in retryItems)
            {
                if (!databaseClosing && this.mediaQueue != null)
                {
                    switch (mediaEntity.Status)
                    {
                        case MediaStatus.DownloadError:
                        case MediaStatus.Aborted:
                            lock (_mediaLocker)
                            {
                                var mediaEntityLocal = mediaManagerDownloads.GetMediaItemsToRetry(mediaEntity.Id);
                                // The stored status is re-read under the lock; an item already
                                // moved on by another path is skipped.
                                if (mediaEntityLocal.Status == MediaStatus.DownloadError || mediaEntityLocal.Status == MediaStatus.Aborted)
                                {
                                    mediaEntity.Status = MediaStatus.Downloading;
                                    mediaManagerDownloads.UpdateMedia(mediaEntity);
                                    try
                                    {
                                        if (this.mediaQueue != null)
                                        {
                                            lock (mediaQueueLocker)
                                            {
                                                if (this.mediaQueue != null)
                                                {
                                                    this.mediaQueue.AddCommandToQueue(new DownloadMediaCommand(
                                                        new MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                                        mediaEntity,
                                                        mediaManagerDownloads, mediaEntity.DownloadUrl,
                                                        Path.IsPathRooted(mediaEntity.Path)
                                                            ? mediaEntity.Path
                                                            : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), mediaEntity.Path),
                                                        this.mediaQueue.CancelationSource.Token));
                                                }
                                            }
                                        }
                                    }
                                    catch (ArgumentException ex)
                                    {
                                        mediaEntity.Status = MediaStatus.Aborted;
                                        mediaManagerDownloads.UpdateMedia(mediaEntity);
                                    }
                                }
                            }
                            break;
                        case MediaStatus.NeedsUpload:
                        case MediaStatus.UploadError:
                        case MediaStatus.ChecksumFailed:
                            lock (_mediaLocker)
                            {
                                MediaEntity mediaEntityLocal = mediaManagerUploads.GetMediaItemsToRetry(mediaEntity.Id);

                                if (mediaEntityLocal.Status == MediaStatus.NeedsUpload || mediaEntityLocal.Status == MediaStatus.UploadError ||
                                    mediaEntityLocal.Status == MediaStatus.ChecksumFailed)
                                {
                                    mediaEntity.Status = MediaStatus.Uploading;
                                    mediaManagerUploads.UpdateMedia(mediaEntity);
                                    // Only items without an AMT ID get an upload command; the rest
                                    // are only marked Uploading.
                                    if (mediaEntityLocal.AMTId.GetValueOrDefault(Guid.Empty) == Guid.Empty)
                                    {
                                        MediaWorker mediaWorker = new(this.transferService, this.locatorService,
                                            () => this.IsSyncAvailable, this.dataProvider);
                                        mediaQueue.AddCommandToQueue(new UploadMediaCommand(mediaWorker, mediaEntity, mediaManagerUploads));
                                    }
                                }
                            }
                            break;
                    }
                }
                else
                {
                    return;
                }
            }
            this.publishProgress = true;
            if (retryItems.Count > 0)
                FinalizeUploadMediaTask.Raise(this, new EventArgs());
        }

        /// <summary>
        /// Builds a download command without adding it to any queue, using a worker whose
        /// availability check always returns true. It returns null if the stored status is not
        /// DownloadError or Aborted, or if construction throws ArgumentException, which marks the
        /// item Aborted.
        /// </summary>
        public DownloadMediaCommand? CreateDownloadMediaCommand(MediaEntity entity, CancellationToken cancellationToken)
        {
            DownloadMediaCommand? downloadMediaCommand = null;

            var mediaManagerDownloads = new MediaManager(this.dataProvider, this.FinalizeDownloadedMediaItem);
            MediaEntity mediaEntityLocal = mediaManagerDownloads.GetMediaItemsToRetry(entity.Id);
            if (mediaEntityLocal.Status == MediaStatus.DownloadError || mediaEntityLocal.Status == MediaStatus.Aborted)
            {
                // The status is set to Downloading before the command exists, so if construction
                // fails, the Aborted update in the catch replaces it.
                entity.Status = MediaStatus.Downloading;
                mediaManagerDownloads.UpdateMedia(entity);
                try
                {
                    downloadMediaCommand = new DownloadMediaCommand(
                        new MediaWorker(this.transferService, this.locatorService, () => true, this.dataProvider),
                        entity,
                        mediaManagerDownloads, entity.DownloadUrl,
                        Path.IsPathRooted(entity.Path)
                            ? entity.Path
                            : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), entity.Path),
                        cancellationToken);
                }
                catch (ArgumentException ex)
                {
                    entity.Status = MediaStatus.Aborted;
                    mediaManagerDownloads.UpdateMedia(entity);
                }
            }

            return downloadMediaCommand;
        }

        /// <summary>
        /// Resets stored media states when a data provider exists. Any failure is swallowed, so
        /// closing and opening continue.
        /// </summary>
        private void ClearMediaStates()
        {
            if (this.dataProvider != null)
            {
                try
                {
                    var mediaManager = new MediaManager(this.dataProvider);
                    mediaManager.ClearMediaStates();
                }
                catch
                {
                }
            }
        }

        #region ISyncService

        /// <summary>
        /// The explicit ISyncService members in this region forward to the base implementation of
        /// the same name.
        /// </summary>
        Task<string> ISyncService.GetPersonAmtIdAsync(long personId)
        {
            return base.GetPersonAmtIdAsync(personId);
        }

        /// <summary>
        /// Drops any earlier code for the item, then stores the new one only if it is present and
        /// not OK. A null entity changes nothing.
        /// </summary>
        private void SaveLastStatusCode(MediaEntity mediaEntity, HttpStatusCode? httpStatusCode)
        {
            if (mediaEntity != null)
            {
                if (this._lastStatusCodes.ContainsKey(mediaEntity.Id))
                {
                    this._lastStatusCodes.Remove(mediaEntity.Id);
                }

                if (httpStatusCode != null && httpStatusCode != HttpStatusCode.OK)
                {
                    this._lastStatusCodes.Add(mediaEntity.Id, httpStatusCode.Value);
                }
            }
        }

        SyncEditLockState ISyncService.GetEditLockState(long amtTreeId)
        {
            return base.GetEditLockState(amtTreeId);
        }

        void ISyncService.SetEditLockState(SyncEditLockState lockState)
        {
            base.SetEditLockState(lockState);
        }

        void ISyncService.DeleteDatabase(String ftmFilePath, FtmSyncState syncStateToDelete)
        {
            base.DeleteDatabase(ftmFilePath, syncStateToDelete);
        }

        bool ISyncService.AuthorizeSync(FTM.Services.SyncOperation operation)
        {
            return base.AuthorizeSync(operation);
        }

        void ISyncService.InitiateBulkUpload(FTM.Sync.Data.Project projectData, String extraDataFile, SyncImportOptions importOptions)
        {
            base.InitiateBulkUpload(projectData, extraDataFile, importOptions);
        }

        void ISyncService.InitiateBulkDownload(String treeName, long treeId)
        {
            base.InitiateBulkDownload(treeName, treeId);
        }

        void ISyncService.InitiateIncrementalUpload(FTM.Sync.Data.Project projectData, String extraDataFile)
        {
            base.InitiateIncrementalUpload(projectData, extraDataFile);
        }

        void ISyncService.PrepareIncrementalUpload(FTM.Sync.Data.Project projectData, String extraDataFile)
        {
            // The two extra base parameters are passed as null.
            base.PrepareIncrementalUpload(projectData, extraDataFile, null, null);
        }

        void ISyncService.InitiateIncrementalDownload(MemberTreeAttributes treeInfo, String ftmTreeName, FTM.Shared.Services.ISyncErrorHandler syncErrorHandler, IDataService dataService, List<String> amtIds, HashSet<string> amtPersonIds)
        {
            base.InitiateIncrementalDownload(treeInfo, ftmTreeName, syncErrorHandler, dataService, amtIds, amtPersonIds);
        }

        void ISyncService.FreeResourcesAfterIncrementalDownload()
        {
            base.FreeResourcesAfterIncrementalDownload();
        }

        void ISyncService.InitiateExportIds(MemberTreeAttributes treeInfo, String ftmTreeName)
        {
            base.InitiateExportIds(treeInfo, ftmTreeName);
        }

        void ISyncService.InitiateFullIncrementalDownload()
        {
            base.InitiateFullIncrementalDownload();
        }

        void ISyncService.EndIncrementalSync()
        {
            base.EndIncrementalSync();
        }

        void ISyncService.BeginExportIds(Guid syncId, String filename)
        {
            base.BeginExportIds(syncId, filename);
        }

        void ISyncService.StartIncrementalUpload()
        {
            base.StartIncrementalUpload();
        }

        bool ISyncService.UnlinkTrees(FtmSyncState syncState, string projectName, bool deleteOnline = false)
        {
            return base.UnlinkTrees(syncState, projectName, deleteOnline);
        }

        bool ISyncService.UnlinkTree(MemberTreeAttributes treeAttributes, bool deleteOnline, bool forceMatchBlankMachineName, bool forceMatchAnyMachine, bool skipUnlinkVerification)
        {
            return base.UnlinkTree(treeAttributes, deleteOnline, forceMatchBlankMachineName, forceMatchAnyMachine, skipUnlinkVerification);
        }

        bool ISyncService.SetStateToRestoreState()
        {
            return base.SetStateToRestoreState();
        }

        System.Guid ISyncService.ResetSync(long treeId, DateTime lastSync)
        {
            return base.ResetSync(treeId, lastSync);
        }

        FtmSyncState ISyncService.GetCurrentState()
        {
            return base.GetCurrentState();
        }

        FtmSyncState ISyncService.GetCurrentState(bool getRestoreState)
        {
            return base.GetCurrentState(getRestoreState);
        }

        FtmSyncState ISyncService.GetOnlineState()
        {
            return base.GetOnlineState();
        }

        FtmSyncSetting ISyncService.GetSettings()
        {
            return base.GetSettings();
        }

        void ISyncService.SetSetting(FtmSyncSetting settings)
        {
            base.SetSetting(settings);
        }

        IEnumerable<MemberTreeAttributes> ISyncService.ListMemberTrees()
        {
            return base.ListMemberTrees();
        }

        MemberTreeAttributes ISyncService.GetTreeAttributes(long treeId, bool forceGet = false)
        {
            return base.GetTreeAttributes(treeId, forceGet);
        }

        MemberTreeAttributes ISyncService.GetSyncAttributes(long treeId, bool forceGet = false)
        {
            return base.GetSyncAttributes(treeId, forceGet);
        }

        SyncAttributes ISyncService.GetSyncRecordForMachine(MemberTreeAttributes treeInfo, bool forceMatchBlankMachineName, bool forceMatchAnyMachine)
        {
            return base.GetSyncRecordForMachine(treeInfo, forceMatchBlankMachineName, forceMatchAnyMachine);
        }

        Data.ConflictCollection ISyncService.IdentifyConflicts(Data.Project ftmChanges, Data.Project amtChanges, HashSet<string> ignoreUnchangedUnionFacts)
        {
            return base.IdentifyConflicts(ftmChanges, amtChanges, ignoreUnchangedUnionFacts);
        }

        bool ISyncService.IsRelationshipChanged(Data.Relationship relationship)
        {
            return base.IsRelationshipChanged(relationship);
        }

        int ISyncService.GetRelationshipOwner(Data.Relationship relationship)
        {
            return base.GetRelationshipOwner(relationship);
        }

        Exception ISyncService.GetLastError()
        {
            return base.GetLastError();
        }

        string ISyncService.GetArtifactAmtIdByFtmId(string ftmId)
        {
            return base.GetArtifactAmtIdByFtmId(ftmId);
        }

        string ISyncService.GetConnectionString()
        {
            return base.GetConnectionString();
        }

        bool ISyncService.OnlineVersionHasChanges
        {
            get
            {
                return base.OnlineVersionHasChanges;
            }
        }

        void ISyncService.UpdateOnlineVersionHasChanges()
        {
            base.UpdateOnlineVersionHasChanges();
        }

        void ISyncService.ValidateSyncState(object blah)
        {
            base.ValidateSyncState(blah);
        }

        bool ISyncService.IsSyncAvailable
        {
            get
            {
                return base.IsSyncAvailable;
            }
        }

        long ISyncService.GetPersonFtmId(string amtId)
        {
            return base.GetPersonFtmId(amtId);
        }
        #endregion

    }
}
