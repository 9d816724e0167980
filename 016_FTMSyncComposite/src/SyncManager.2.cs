/*
 * Adds media transfer to a base sync manager. Download and upload requests are stored as records
 * through a MediaManager over the shared data provider, marked as in flight, and handed to a
 * MediaQueue as commands. The queue exists only while the database is open, the app is online,
 * initialization has finished and, unless told otherwise, no sync runs. Closing the database,
 * going offline and starting a sync tear it down. A five-second timer, login, online and
 * connectivity events lead to a background retry pass. The finalize methods, passed to
 * MediaManager as delegates, report progress against a shared running total and raise the
 * completion events.
 */
namespace FTM.Sync.Composite
{
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using System.Collections.Generic;
    using System;
    using System.IO;
    using System.Linq;
    using System.Threading;
    using FTM.Shared;
    using FTM.Shared.Services;
    using FTM.Sync.Shared;
    using DF = FTM.Data.DF;
    using WebServiceProxies;
    using FTM.Data.DF.Sync;
    using TaldaTor.Shared.Interfaces;

    /// <summary>
    /// Both constructors pass false to the base constructor. All ISyncService members below forward
    /// to the base class; the media members share the queue, the progress flag and the running
    /// total.
    /// </summary>
    public class SyncManager : FTM.Sync.Manager.SyncManager, ISyncService, IDisposable
    {
        #region private fields

        /// <summary>
        /// Gates most progress events. Batch methods clear it while they insert and queue records,
        /// then set it again. AddMediaToDownload with runQueue false leaves it false until another
        /// method sets it.
        /// </summary>
        bool publishProgress;
        FTM.Services.ITransferService transferService;
        FTM.Services.ILocatorService locatorService;
        /// <summary>
        /// Used twice: as the count of uploaded records that triggers a prepare-project call, and
        /// as the interval at which the download log is rotated, for example at 50 and at 25
        /// remaining items.
        /// </summary>
        const int UploadChunkSize = 25;

        /// <summary>
        /// Second value of every progress tuple. The Add methods increase it, retry passes
        /// overwrite it, and finalizing resets it to 0 once nothing remains.
        /// </summary>
        private int _totalMediaCount = 0;
        private FTM.Sync.Media.MediaQueue mediaQueue;
        /// <summary>
        /// The Unix epoch in UTC. When a tree's LastSync equals it, downloaded files get the
        /// current UTC time instead of the last sync time.
        /// </summary>
        private readonly DateTime _minValue = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        /// <summary>
        /// Static, so it is shared by every instance. Both finalize methods hold it, so they never
        /// run at the same time, even across managers.
        /// </summary>
        private static readonly object lockObject = new object();
        /// <summary>
        /// Held while a record is read again, re-marked and queued. A second pass that takes the
        /// lock next sees the new status and skips the record, so the record is not queued twice.
        /// </summary>
        private object _mediaLocker = new object();

        /// <summary>
        /// Lets the first prepare-project attempt skip the 60-second spacing in
        /// FinalizeUploadedMediaItem.
        /// </summary>
        private bool _firstMediaProjectUploadPass = true;
        /// <summary>
        /// Local time of the last prepare-project attempt. It starts at construction.
        /// </summary>
        private DateTime _lastPrepareAttempt = DateTime.Now;
        /// <summary>
        /// When true, the protected OpenDatabase overload does not reset media states.
        /// </summary>
        private bool _isDbReadOnly = false;
        /// <summary>
        /// Retry timer created by RecreateRetryTimer. RetryMediaByTimer and KillRetryTimer stop it.
        /// </summary>
        System.Threading.Timer _timer;
        /// <summary>
        /// Set only by SyncManager_MediaUploaded.
        /// </summary>
        FtmSyncProject _mediaUploadProject = null;
        #endregion

        #region public event handlers

        /// <summary>
        /// The events in this region are published through the CompositeUI event broker at global
        /// scope, so subscribers anywhere in the application receive them.
        /// </summary>
        [EventPublication("ReopenFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> ReopenFtmFile;

        [EventPublication("RestartFtm", PublicationScope.Global)]
        public event EventHandler<EventArgs<string>> RestartFtm;

        [EventPublication("SyncOnlineChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmSyncState>> OnlineChanged;

        [EventPublication("SyncStatusChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<FtmSyncStatus>> SyncStatusChanged;

        /// <summary>
        /// Raised after a successful prepare-project authorization in FinalizeUploadedMediaItem,
        /// and after RetryMediaItems processes a non-empty list.
        /// </summary>
        [EventPublication("FinalizeUploadMediaTask", PublicationScope.Global)]
        public event EventHandler<EventArgs> FinalizeUploadMediaTask;
        #endregion

        #region Presenter Only Event handlers

        /// <summary>
        /// Plain .NET events for a presenter, not published through the broker. Raised when the
        /// count of remaining upload or download records reaches zero.
        /// </summary>
        public event EventHandler<EventArgs> AllSyncMediaCompleted;
        /// <summary>
        /// The tuple carries a count and _totalMediaCount. The count is remaining, uploaded or
        /// in-flight records, depending on the caller.
        /// </summary>
        public event EventHandler<EventArgs<Tuple<int, int>>> SyncMediaUploadProgress;
        public event EventHandler<EventArgs<Tuple<int, int>>> SyncMediaDownloadProgress;
        /// <summary>
        /// Carries the tree name, the FTM media id and the full local path of a file that has just
        /// been finalized.
        /// </summary>
        public event EventHandler<EventArgs<Tuple<string, long?, string>>> SyncMediaItemDownloaded;
        #endregion

        /// <summary>
        /// Leaves both services null. They can be set later through the properties, and MediaWorker
        /// instances read the fields when they are created.
        /// </summary>
        public SyncManager()
            : base(false)
        {
        }

        public SyncManager(FTM.Services.ITransferService transferService, FTM.Services.ILocatorService locatorService)
            : base(false)
        {
            this.transferService = transferService;
            this.locatorService  = locatorService;
        }

        public FTM.Services.ITransferService TransferService
        {
            get { return this.transferService; }
            set { this.transferService = value; }
        }

        public FTM.Services.ILocatorService LocatorService
        {
            get { return this.locatorService; }
            set { this.locatorService = value; }
        }

        /// <summary>
        /// Runs on the UI thread. Each deleted media's MediaID is cast to int and the records are
        /// removed through RemoveMediaItems.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void HandleMediaDeleted(object sender, MediaEventArgs e)
        {
            IEnumerable<int> ids = e.Media.Select(media => (int)((IIdentifiable<MediaID>)media).ID);
            RemoveMediaItems(ids.ToList());
        }

        #region base class overrides

        /// <summary>
        /// Cancels the current queue's token so running downloads see the cancellation, then
        /// disposes the queue and builds a new one. It passes true so the new queue is created even
        /// if a sync is already marked as in progress.
        /// </summary>
        public override void OnSyncStarted(FtmSyncState state)
        {
            mediaQueue?.CancelationSource?.Cancel();
            StopAndRemoveMediaQueue();
            SetupMediaQueue(true);
            base.OnSyncStarted(state);
        }

        /// <summary>
        /// On open, only the retry timer is restarted. On close, the closing flag is set first, so
        /// loops in the Add and retry methods stop at their next item. Then the queue is dropped
        /// and record states are reset.
        /// </summary>
        protected override void OnConnectionChanged(object sender, DF.Sync.SyncManager.ConnectionChangedEventArgs eventArgs)
        {
            if (eventArgs.IsOpened)
            {
                RecreateRetryTimer();
                return;
            }

            databaseClosing = true;
            StopAndRemoveMediaQueue();
            ClearMediaStates();
        }

        /// <summary>
        /// Republishes the status through the broker before the base class handles it.
        /// </summary>
        public override void OnStatusChanged(FtmSyncStatus status)
        {
            this.SyncStatusChanged?.Raise(this, new EventArgs<FtmSyncStatus>(status));
            base.OnStatusChanged(status);
        }

        /// <summary>
        /// Republishes the tree state as SyncOnlineChanged, which HandleSyncOnlineChanged also
        /// receives.
        /// </summary>
        public override void OnTreeChanged(FtmSyncState state)
        {
            this.OnlineChanged?.Raise(this, new EventArgs<FtmSyncState>(state));
            base.OnTreeChanged(state);
        }

        /// <summary>
        /// Does nothing, so a restart request reaching this override produces no action here.
        /// </summary>
        public override void OnFtmRestartRequired(string msg) { }

        /// <summary>
        /// Order matters. Progress is silenced and the closing flag is set before the queue is
        /// removed, so loops see the flag and stop. Only then does the base class close the
        /// database.
        /// </summary>
        public override void CloseDatabase()
        {
            this.publishProgress = false;
            base.databaseClosing = true;
            this.StopAndRemoveMediaQueue();
            base.CloseDatabase();
        }

        /// <summary>
        /// Resets media states after opening in every case, unlike the protected overload.
        /// </summary>
        [Obsolete("Can be used for cases when the work with sync tables only  is required, without any writing data to data tables")]
        public override void OpenDatabase(string connectionString, Guid projectId, bool createIfNotExists = true)
        {
            base.OpenDatabase(connectionString, projectId, createIfNotExists);
            ClearMediaStates();
        }

        /// <summary>
        /// Skips the reset when the data is marked read-only, so opening for export does not
        /// rewrite media records.
        /// </summary>
        protected override void OpenDatabase(DF.Sync.SyncManager syncManager, Guid projectId, bool createIfNotExists = true)
        {
            base.OpenDatabase(syncManager, projectId, createIfNotExists);

            if (!_isDbReadOnly)
                ClearMediaStates();
        }

        #endregion

        /// <summary>
        /// Sets the behavior flag that indicates that the current sync data can not be altered and should only be used for exports.
        /// </summary>
        /// <param name="isReadOnly"></param>
        public void SetDatabaseIsReadOnly(bool isReadOnly = false)
        {
            // Calling it with no argument clears the flag, because the parameter defaults to
            // false.
            this._isDbReadOnly = isReadOnly;
        }

        /// <summary>
        /// Clears pending commands, then disposes the queue. It does not cancel the token;
        /// OnSyncStarted does that first. Setting the field to null makes the queuing loops return
        /// early and lets SetupMediaQueue create a fresh queue.
        /// </summary>
        private void StopAndRemoveMediaQueue()
        {
            if (this.mediaQueue != null)
            {
                this.mediaQueue.ClearQueue();
                this.mediaQueue.Dispose();
                this.mediaQueue = null;
            }
        }

        /// <summary>
        /// Resets record states and reports zero remaining against the current total. For example,
        /// a total of 12 is reported as (0, 12), but only while publishProgress is true.
        /// </summary>
        private void OnAbortMediaDownloading()
        {
            ClearMediaStates();

            if (SyncMediaDownloadProgress != null && this.publishProgress)
                SyncMediaDownloadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(0, (int)_totalMediaCount)));
        }

        #region Event handlers
        /// <summary>
        /// Runs on the UI thread. Going online clears workingOffline before SetupMediaQueue, which
        /// refuses to build a queue while offline. It then retries unfinished items. Going offline
        /// drops the queue and reports the aborted downloads.
        /// </summary>
        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
        {
            if (e.CurrentState == Connectivity.ConnectionState.Online)
            {
                //This event means nothing abount being "signed on". It just indicates whether you can talk to the website or not.
                workingOffline = false;

                if (mediaQueue == null)
                    SetupMediaQueue();

                RetryUnfinishedItems();
            }
            else
            {
                workingOffline = true;

                StopAndRemoveMediaQueue();
                OnAbortMediaDownloading();
            }
        }
        #endregion

        /// <summary>
        /// A queue is built only if none exists, the database is not closing, the app is online,
        /// initialization is done, and either ignoreSyncInProgress is true or no sync runs. For
        /// example, during a sync with the default argument, no queue is built. The media log is
        /// created for the project whether or not a queue was built.
        /// </summary>
        void SetupMediaQueue(bool ignoreSyncInProgress = false)
        {
            if (!databaseClosing && !workingOffline && isInitialized && mediaQueue == null && (ignoreSyncInProgress || !base.SyncIsInProgress))
                mediaQueue = new FTM.Sync.Media.MediaQueue();

            MediaSyncLog.CreateMediaSyncLog(this.ftmProjectId);
        }

        /// <summary>
        /// Creates one MediaManager and removes each id in turn. An empty sequence does nothing.
        /// </summary>
        public void RemoveMediaItems(IEnumerable<int> ftmId)
        {
            var mgr = new FTM.Sync.Media.MediaManager(dataProvider);

            foreach (var id in ftmId)
                mgr.RemoveMediaItem(id);
        }

        /// <summary>
        /// Blocks the caller, polling every 250 ms, until isInitialized is true; it does not return
        /// before that. It then tries to set up the queue, adds the request count to the running
        /// total, maps each info to a LiteDownloadEntity and bulk-inserts them. The manager is
        /// built with FinalizeDownloadedMediaItem as its delegate.
        /// </summary>
        public void AddMediaToDownload(List<MediaDownloadInfo> mediaDownloadInfos, bool runQueue = true)
        {
            while (!this.isInitialized)
                System.Threading.Thread.Sleep(250);

            this.SetupMediaQueue();

            this.publishProgress = false;

            // Add the # of medias to download for progress bar purposes
            this._totalMediaCount += mediaDownloadInfos.Count;

            var mediaManager = new FTM.Sync.Media.MediaManager(dataProvider, FinalizeDownloadedMediaItem);

            List<DF.Sync.DataObjects.LiteDownloadEntity> liteDownloadEntities = new List<DF.Sync.DataObjects.LiteDownloadEntity>(mediaDownloadInfos.Count);
            foreach (MediaDownloadInfo mediaInfo in mediaDownloadInfos)
            {
                DF.Sync.DataObjects.LiteDownloadEntity liteDownloadEntity = new DF.Sync.DataObjects.LiteDownloadEntity()
                {
                    AmtId = mediaInfo.AmtId,
                    DownloadUrl = mediaInfo.DownloadUrl,
                    Path = mediaInfo.LocalFilePath,
                    FtmMediaId = mediaInfo.FtmMediaId,
                    Endpoint = mediaInfo.Endpoint
                };
                liteDownloadEntities.Add(liteDownloadEntity);
            }

            // insert the media into the file
            var medias = mediaManager.BulkInsertMediaToDownload(liteDownloadEntities);
            // With runQueue false, the records are only stored, to be picked up later by a retry
            // pass.
            if (runQueue)
            {

                // Update Progress bar with correct total # of downloads
                if (!databaseClosing && liteDownloadEntities.Count > 0)
                    SyncMediaUploadProgress?.Invoke(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(liteDownloadEntities.Count, liteDownloadEntities.Count)));

                // Set before queuing, so finalize calls from finished downloads can report
                // progress.
                this.publishProgress = true;

                foreach (var media in medias)
                {
                    // Returning here leaves the rest of the batch in whatever status the insert
                    // gave them.
                    if (databaseClosing || this.mediaQueue == null)
                        return;

                    // Only records whose fresh status is InProgress or Error are queued. They are
                    // marked Downloading locally and in the database first, so a concurrent pass
                    // skips them.
                    lock (_mediaLocker)
                    {
                        // grab it again. hope for fewer stale reads during async purgatory
                        var m = mediaManager.GetMediaItemsToRetry(media.Id);

                        if (m.Status == DF.Sync.DataObjects.MediaStatus.InProgress || m.Status == DF.Sync.DataObjects.MediaStatus.Error)
                        {
                            // mark our local copy
                            media.Status = DF.Sync.DataObjects.MediaStatus.Downloading;

                            // mark db copy
                            mediaManager.UpdateMedia(media);

                            // Relative record paths are resolved against the media directory of
                            // the tree data file. An ArgumentException while building or queuing
                            // the command marks the record Error, a status the retry passes treat
                            // as a download to try again.
                            try
                            {
                                // queue up the work
                                this.mediaQueue.AddCommandToQueue(new FTM.Sync.Media.DownloadMediaCommand(
                                    new FTM.Sync.Media.MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                    media,
                                    mediaManager,
                                    media.DownloadUrl, Path.IsPathRooted(media.Path) ? media.Path : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), media.Path),
                                    mediaQueue.CancelationSource.Token));
                            }
                            catch (ArgumentException)
                            {
                                media.Status = DF.Sync.DataObjects.MediaStatus.Error;
                                mediaManager.UpdateMedia(media);
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Unlike AddMediaToDownload, this does not wait for initialization. Workers use
        /// transService when it is given and the instance's service otherwise, and get no locator
        /// service.
        /// </summary>
        public void AddMediaToUpload(List<MediaUploadInfo> mediaUploadInfos, FTM.Services.ITransferService transService, bool isIncrementalSync = false)
        {
            this.SetupMediaQueue();

            this.publishProgress = false;

            // Add the # of medias to upload for progress bar purposes
            this._totalMediaCount += mediaUploadInfos.Count;

            var mediaManager = new FTM.Sync.Media.MediaManager(this.dataProvider, FinalizeUploadedMediaItem);

            List<DF.Sync.DataObjects.LiteUploadEntity> liteUploadEntities = new List<DF.Sync.DataObjects.LiteUploadEntity>(mediaUploadInfos.Count);
            foreach (var mediaInfo in mediaUploadInfos)
            {
                DF.Sync.DataObjects.LiteUploadEntity liteUploadEntity = new DF.Sync.DataObjects.LiteUploadEntity()
                {
                    AmtId = mediaInfo.AmtId,
                    Path = mediaInfo.LocalFilePath,
                    FtmMediaId = mediaInfo.FtmMediaId
                };
                liteUploadEntities.Add(liteUploadEntity);
            }

            // add medias if they're safe
            var medias = mediaManager.BulkInsertMediaToUpload(liteUploadEntities, isIncrementalSync);
            // Set before queuing, so finalize calls from finished uploads can report progress.
            this.publishProgress = true;

            foreach (var media in medias)
            {
                if (databaseClosing || this.mediaQueue == null)
                    return;

                lock (_mediaLocker)
                {
                    //grab it again. hope for fewer stale reads during async purgatory
                    var m = mediaManager.GetMediaItemsToRetry(media.Id);

                    // Added and ReadyForSignOn records are marked UploadingToServer. A command is
                    // queued only when the fresh record has no AMT id, either null or an empty
                    // Guid.
                    if (m.Status == DF.Sync.DataObjects.MediaStatus.Added || m.Status == DF.Sync.DataObjects.MediaStatus.ReadyForSignOn)
                    {
                        // mark our local copy
                        media.Status = DF.Sync.DataObjects.MediaStatus.UploadingToServer;

                        // mark db copy
                        mediaManager.UpdateMedia(media);

                        // queue up the work
                        if (m.AMTId == null || (Guid)m.AMTId == Guid.Empty)
                            this.mediaQueue.AddCommandToQueue(new FTM.Sync.Media.UploadMediaCommand(
                                    new FTM.Sync.Media.MediaWorker(transService ?? this.transferService, null, () => this.IsSyncAvailable, this.dataProvider),
                                    media, mediaManager));
                    }
                }
            }
        }

        /// <summary>
        /// The closing flag is cleared before SetupMediaQueue, which refuses to build a queue while
        /// it is set. The timer callback calls this too.
        /// </summary>
        protected override void InitializeSupportingComponents()
        {
            base.InitializeSupportingComponents();

            base.databaseClosing = false;

            this.SetupMediaQueue();

            this.RetryUnfinishedItems();
        }

        /// <summary>
        /// Retries up all unfinished items.
        /// </summary>
        private void RetryUnfinishedItems()
        {
            // Needs a logged-in user and sync availability. DoRetryItems then runs on a
            // thread-pool thread through the delegate's BeginInvoke. The delegate itself is passed
            // as async state so the callback can call EndInvoke.
            if (!FTMSecurity.IsLoggedIn || !this.IsSyncAvailable)
                return;

            var retry = new AsyncRetryCaller(this.DoRetryItems);
            AsyncCallback respCallBack = new AsyncCallback(DoNothingCallBack);
            retry.BeginInvoke(respCallBack, retry);
        }

        /// <summary>
        /// Runs on the UI thread when a tree database opens, restarting the five-second retry
        /// timer.
        /// </summary>
        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void HandleDbOpened(object sender, EventArgs e)
        {
            RecreateRetryTimer();
        }

        /// <summary>
        /// The old timer is killed first, so only one timer runs. The new one first fires after 5 s
        /// and repeats every 5 s until RetryMediaByTimer stops it.
        /// </summary>
        void RecreateRetryTimer()
        {
            TimerCallback tCb = new TimerCallback(RetryMediaByTimer);

            KillRetryTimer();
            _timer = new System.Threading.Timer(tCb, null, 5000, 5000);
        }

        /// <summary>
        /// Change(-1, -1) uses Timeout.Infinite to stop further ticks before the timer is disposed.
        /// The field is nulled so a second call returns at once.
        /// </summary>
        void KillRetryTimer()
        {
            if (_timer == null)
                return;

            _timer.Change(-1, -1);
            _timer.Dispose();
            _timer = null;
        }

        /// <summary>
        /// Marks the database as closing and drops the queue, without touching record states.
        /// </summary>
        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void HandleDbClosing(object sender, EventArgs e)
        {
            base.databaseClosing = true;
            this.StopAndRemoveMediaQueue();
        }

        /// <summary>
        /// Runs on the UI thread, including for this class's own OnlineChanged publication.
        /// </summary>
        [EventSubscription("SyncOnlineChanged", ThreadOption.UserInterface)]
        public void HandleSyncOnlineChanged(object sender, EventArgs e)
        {
            RetryUnfinishedItems();
        }

        /// <summary>
        /// Called by the retry timer to retry media
        /// </summary>
        /// <param name="o"></param>
        private void RetryMediaByTimer(object o)
        {
            // While no user is logged in or a sync runs, the tick is skipped and the timer keeps
            // firing every 5 s. The first tick that passes stops the timer, so the retry runs once
            // per timer. Any error while stopping it is ignored.
            if (!FTMSecurity.IsLoggedIn || base.SyncIsInProgress)
                return;

            try
            {
                KillRetryTimer();
            }
            catch { }

            this.InitializeSupportingComponents();
        }

        /// <summary>
        /// Subscribed with ThreadOption.Publisher, so it runs on the thread that raised
        /// UserLoggedIn.
        /// </summary>
        [EventSubscription("UserLoggedIn", ThreadOption.Publisher)]
        public void UserLogIn(object sender, EventArgs arguments)
        {
            RetryUnfinishedItems();
        }

        /// <summary>
        /// Completes the asynchronous call with EndInvoke. Any exception DoRetryItems threw
        /// surfaces there and is discarded.
        /// </summary>
        private static void DoNothingCallBack(IAsyncResult result)
        {
            AsyncRetryCaller caller = (AsyncRetryCaller)result.AsyncState;

            try
            {
                caller.EndInvoke(result);
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Background retry pass. It first finalizes downloads that are waiting for it, then
        /// requeues unfinished uploads and downloads. Finally, if uploaded records exist, it runs
        /// the upload finalize step once. It does nothing while a sync runs or before a connection
        /// string is known.
        /// </summary>
        private void DoRetryItems()
        {
            if (base.SyncIsInProgress || string.IsNullOrWhiteSpace(ftmConnectionString)) // Do not RetryUnfinishedItems while syncing is in progress
                return;

            // Two managers, so completed uploads and downloads reach the matching finalize method.
            var mm = new FTM.Sync.Media.MediaManager(this.dataProvider, FinalizeUploadedMediaItem);
            var dmm = new FTM.Sync.Media.MediaManager(this.dataProvider, FinalizeDownloadedMediaItem);

            // Each download waiting to be finalized is finalized directly, with an empty database
            // path.
            foreach (var media in dmm.GetMediaItemsToFinalize())
                FinalizeDownloadedMediaItem(media, string.Empty);

            IList<DF.Sync.DataObjects.MediaEntity> mixedMedias = null;
            // A failure while reading the retry list is treated like having no list, and the pass
            // ends.
            try
            {
                mixedMedias = mm.GetMediaItemsToRetry(false);
            }
            catch
            {
                mixedMedias = null;
            }

            // Without a queue nothing can be requeued, so finalized downloads are the only work
            // done.
            if (this.mediaQueue == null || mixedMedias == null)
                return;

            var itemsCount = mixedMedias.Count;

            // The total only grows here. For example, a total of 3 with 10 records to retry
            // becomes 10, while a total of 15 stays 15.
            if (itemsCount > _totalMediaCount)
                _totalMediaCount = itemsCount;

            this.publishProgress = false;

            // With nothing to retry and an upload subscriber present, uploaded records drive a
            // single finalize call. The total is first set to their count.
            if (itemsCount == 0)
            {
                if (SyncMediaUploadProgress != null)
                {
                    IList<DF.Sync.DataObjects.MediaEntity> uploaded = mm.GetMediaItemsThatAreUploaded();

                    if (uploaded != null && uploaded.Count > 0)
                    {
                        this.publishProgress = true;
                        _totalMediaCount = uploaded.Count;
                        FinalizeUploadedMediaItem(null, base.DatabasePath);
                    }
                }
            }
            else
            {
                // Update Progress bar with correct total # of downloads
                if (!databaseClosing && itemsCount > 0)
                    SyncMediaUploadProgress?.Invoke(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(itemsCount, (int)_totalMediaCount)));

                // The loop returns as soon as the database starts closing, skipping the final
                // steps below.
                foreach (var media in mixedMedias)
                {
                    if (databaseClosing)
                        return;

                    // InProgress and Error records are downloads. Added and ReadyForSignOn records
                    // are uploads. Every other status is skipped.
                    bool isDownload = false;
                    if (media.Status == DF.Sync.DataObjects.MediaStatus.InProgress || media.Status == DF.Sync.DataObjects.MediaStatus.Error)
                        isDownload = true;
                    else if (media.Status != DF.Sync.DataObjects.MediaStatus.Added && media.Status != DF.Sync.DataObjects.MediaStatus.ReadyForSignOn)
                        continue;

                    // The record is read again under the lock, and only a status still eligible
                    // for its direction leads to work. LastAttemptDate is stamped in UTC before
                    // the status changes.
                    lock (_mediaLocker)
                    {
                        // get it again, hope for less chance of stale read...in case the lock process was blocked for a hot minute...
                        var m = mm.GetMediaItemsToRetry(media.Id);

                        // Yes, we have our checks above but this is a thread-safety issue.
                        if (isDownload && m != null && (m.Status == DF.Sync.DataObjects.MediaStatus.InProgress || m.Status == DF.Sync.DataObjects.MediaStatus.Error))
                        {
                            // mark our local copy
                            media.LastAttemptDate = DateTime.UtcNow;
                            // After this the record reads Downloading, so later passes do not pick
                            // it up as a download.
                            media.Status = DF.Sync.DataObjects.MediaStatus.Downloading;

                            // mark the database copy
                            dmm.UpdateMedia(media);

                            // queue up the work
                            try
                            {
                                this.mediaQueue.AddCommandToQueue(new FTM.Sync.Media.DownloadMediaCommand(
                                    new FTM.Sync.Media.MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                    media,
                                    dmm,
                                    media.DownloadUrl,
                                    Path.IsPathRooted(media.Path) ? media.Path : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), media.Path),
                                    mediaQueue.CancelationSource.Token));
                            }
                            catch (ArgumentException)
                            {
                                media.Status = DF.Sync.DataObjects.MediaStatus.Error;
                                dmm.UpdateMedia(media);
                            }
                        }
                        else if (!isDownload && (m.Status == DF.Sync.DataObjects.MediaStatus.Added || m.Status == DF.Sync.DataObjects.MediaStatus.ReadyForSignOn)) // if upload
                        {
                            // mark our local copy
                            media.LastAttemptDate = DateTime.UtcNow;
                            // Upload path: the same marking. A command is queued only when the
                            // fresh record has no AMT id. This worker gets the instance's transfer
                            // and locator services.
                            media.Status = DF.Sync.DataObjects.MediaStatus.UploadingToServer;

                            // mark db copy
                            mm.UpdateMedia(media);

                            // queue up the work
                            if (m.AMTId == null || (Guid)m.AMTId == Guid.Empty)
                                this.mediaQueue.AddCommandToQueue(new FTM.Sync.Media.UploadMediaCommand(
                                    new FTM.Sync.Media.MediaWorker(this.transferService, this.locatorService, () => this.IsSyncAvailable, this.dataProvider),
                                    media,
                                    mm));
                        }
                    }
                }

                // Reports the number of records now uploading or downloading against the total.
                if (!databaseClosing && itemsCount > 0)
                {
                    var count = mm.CountUploadingMedia() + dmm.CountDownloadingMedia();

                    SyncMediaUploadProgress?.Invoke(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>((int)count, (int)_totalMediaCount)));
                }
            }

            // Uploaded records set the total to their count before the upload finalize step runs.
            // Full progress is then reported, for example (7, 7) for seven records.
            if (!databaseClosing)
            {
                IList<DF.Sync.DataObjects.MediaEntity> uploaded = mm.GetMediaItemsThatAreUploaded(); // includes 'finalized'.
                if (uploaded != null && uploaded.Count > 0)
                {
                    this.publishProgress = true;
                    this._totalMediaCount = uploaded.Count;
                    this.FinalizeUploadedMediaItem(null, base.DatabasePath);

                    if (this.SyncMediaUploadProgress != null)
                    {
                        this.SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(this._totalMediaCount, this._totalMediaCount)));
                    }
                }
            }

            // Reached unless the pass returned early. A return from inside the loop leaves
            // publishProgress false.
            this.publishProgress = true;
        }

        /// <summary>
        /// Raises the media upload progress and, when nothing remains, the completion event.
        /// </summary>
        public void RaiseSyncMediaUploadProgress(int remainingItemsCount)
        {
            // Progress goes out only while publishProgress is true. The completion event is raised
            // at zero regardless of that flag.
            if (SyncMediaUploadProgress != null && this.publishProgress)
                SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(remainingItemsCount, (int)_totalMediaCount)));

            if (remainingItemsCount == 0 && AllSyncMediaCompleted != null)
            {
                AllSyncMediaCompleted(this, new EventArgs());
            }
        }

        /// <summary>
        /// Runs under the static lock. Remaining is the count of uploading records with no AMT id.
        /// The first progress value is that count when it is positive and the uploaded count
        /// otherwise. A prepare-project authorization is attempted when sync settings are valid,
        /// uploaded records exist, and either nothing remains or at least UploadChunkSize records
        /// are uploaded.
        /// </summary>
        public void FinalizeUploadedMediaItem(DF.Sync.DataObjects.MediaEntity mediaEntity, string syncDbPath)
        {
            lock (lockObject)
            {
                // MediaManager to look at media items we haven't uploaded yet
                var mediaManager = new FTM.Sync.Media.MediaManager(dataProvider);

                // count of medias not finalized or accepted
                long remainingCount = mediaManager.CountUploadingMediaWithoutAMTId();
                IList<DF.Sync.DataObjects.MediaEntity> mediasUploaded = mediaManager.GetMediaItemsThatAreUploaded();

                if (SyncMediaUploadProgress != null && publishProgress && !databaseClosing)
                {
                    SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(remainingCount > 0 ? (int)(remainingCount) : mediasUploaded.Count, (int)_totalMediaCount)));
                }

                // Prevent sync from running if it's in an invalid state
                if (FTM.Shared.Settings.Default.SyncIsValid && mediasUploaded.Count > 0)
                {
                    if (remainingCount == 0 || mediasUploaded.Count >= UploadChunkSize)
                    {
                        // Elapsed time since the last prepare attempt, computed from local-time
                        // ticks.
                        var thisAttempt = System.TimeSpan.FromTicks(DateTime.Now.Ticks - _lastPrepareAttempt.Ticks);

                        // Keep prepare attempts at least 60 seconds apart so the server
                        // is not flooded with prepare-sync-project calls.
                        if (!_firstMediaProjectUploadPass && thisAttempt.TotalSeconds < 60)
                        {
                            // Sleeps for the rest of the 60 s while still holding the lock, so
                            // other finalize calls wait too. For example, 20 s after the last
                            // attempt it sleeps 40 s. If that sleep throws, it sleeps the full 60
                            // s instead.
                            try
                            {
                                System.Threading.Thread.Sleep(60000 - (int)thisAttempt.TotalMilliseconds);
                            }
                            catch { System.Threading.Thread.Sleep(60000); }
                        }

                        _lastPrepareAttempt = DateTime.Now;
                        _firstMediaProjectUploadPass = false;

                        // Call AuthorizeSync which will do the prepare steps
                        try
                        {
                            // A false result throws the base class's Error. Even a null Error ends
                            // up in this catch, because throwing null raises
                            // NullReferenceException. The catch logs the exception and returns,
                            // skipping FinalizeUploadMediaTask and the completion block.
                            if (!AuthorizeSync(FTM.Services.SyncOperation.PrepareProject))
                            {
                                throw base.Error;
                            }
                        }

                        catch (Exception ex)
                        {
                            MediaSyncLog.AddLogEntry(ex, "AuthorizeSync failed", null);
                            return;
                        }

                        // This is a bit problematic since "Busy" is inspected here and in AuthorizeSync
                        // It means AuthorizeSync can return false simply because IsSyncAvalable is false.
                        if (!this.IsSyncAvailable)
                        {
                            MediaSyncLog.AddLogEntry("Sync is not available");
                            return;
                        }

                        // Reached only after a successful authorization while sync is still
                        // available.
                        this.FinalizeUploadMediaTask?.Raise(this, new EventArgs());
                    }
                }

                // Media uploading complete (or was cancelled)
                if (remainingCount == 0 || !FTM.Shared.Settings.Default.SyncIsValid)
                {
                    // Runs when nothing remains or sync settings are invalid. It reports the
                    // remaining count, resets the total to 0 and raises AllSyncMediaCompleted. The
                    // earlier returns skip this block.
                    if (SyncMediaUploadProgress != null && publishProgress && !databaseClosing)
                    {
                        SyncMediaUploadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>((int)remainingCount, (int)_totalMediaCount)));
                    }

                    _totalMediaCount = 0;

                    if (AllSyncMediaCompleted != null)
                    {
                        AllSyncMediaCompleted(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Stores the project carried by the event in _mediaUploadProject.
        /// </summary>
        private void SyncManager_MediaUploaded(object sender, EventArgs<FtmSyncProject> e)
        {
            _mediaUploadProject = e.Data;
        }


        /// <summary>
        /// Handler for when item is now on the file system
        /// </summary>
        public void FinalizeDownloadedMediaItem(DF.Sync.DataObjects.MediaEntity mediaEntity, string syncDbPath)
        {
            if (dataProvider == null)
                return;

            lock (lockObject)
            {
                if (dataProvider == null)
                    return;

                var mediaManager = new FTM.Sync.Media.MediaManager(dataProvider);

                // mediaEntity must not be null here, because its Status is read directly.
                if (mediaEntity.Status == DF.Sync.DataObjects.MediaStatus.Accepted)
                {
                    var localFilePath = Path.IsPathRooted(mediaEntity.Path) ? mediaEntity.Path : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), mediaEntity.Path);

                    // A missing file leaves the record in place. Any exception while stamping,
                    // notifying or removing is swallowed and also leaves the record.
                    if (File.Exists(localFilePath))
                    {
                        try
                        {
                            var currentState = base.GetCurrentState();

                            // Update file's last write time to tree's last sync time, else current time
                            if (currentState != null)
                            {
                                var lastUpdatedFtmMediaTimeStampUTC = currentState.LastSync != _minValue ? currentState.LastSync.ToUniversalTime() : DateTime.UtcNow;

                                File.SetLastWriteTimeUtc(localFilePath, lastUpdatedFtmMediaTimeStampUTC);

                                SyncMediaItemDownloaded?.Invoke(this, new EventArgs<Tuple<string, long?, string>>(new Tuple<string, long?, string>(currentState.TreeName, mediaEntity.FtmMediaId, localFilePath)));

                                mediaManager.RemoveMediaItem(mediaEntity);
                            }
                            else
                                System.IO.File.SetLastWriteTimeUtc(localFilePath, DateTime.UtcNow);
                        }
                        catch { }
                    }
                }

                // The downloading count drives log rotation, progress and completion.
                int remainingItemsCount = (int)mediaManager.CountDownloadingMedia();

                // The log is closed and reopened at each multiple of 25 remaining. For example, it
                // rotates at 50 and 25 remaining but not at 49.
                if (remainingItemsCount > 0 && (remainingItemsCount % UploadChunkSize) == 0)
                {
                    MediaSyncLog.Close();
                    MediaSyncLog.CreateMediaSyncLog(this.ftmProjectId);
                }

                if (SyncMediaDownloadProgress != null && publishProgress && !databaseClosing)
                {
                    SyncMediaDownloadProgress(this, new EventArgs<Tuple<int, int>>(new Tuple<int, int>(remainingItemsCount, (int)this._totalMediaCount)));
                }

                // At zero remaining the log is closed, the total is reset and
                // AllSyncMediaCompleted is raised. The other managers report this event as well.
                if (remainingItemsCount == 0)
                {
                    MediaSyncLog.Close();
                    this._totalMediaCount = 0;

                    if (AllSyncMediaCompleted != null)
                    {
                        // spawn overall download succes message
                        AllSyncMediaCompleted(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Returns the records the manager reports as having errors, typically as input for
        /// RetryMediaItems.
        /// </summary>
        public List<DF.Sync.DataObjects.MediaEntity> GetFailedMedia()
        {
            var mediaManager = new FTM.Sync.Media.MediaManager(dataProvider);
            var mediaItems = mediaManager.GetMediaItemsWithErrors();

            return mediaItems;
        }

        /// <summary>
        /// The total is replaced by the list's count, and progress stays silenced while commands
        /// are queued. Error and InProgress records are requeued as downloads. Added, ReadyForRetry
        /// and ReadyForSignOn records are requeued as uploads. Other statuses only reach the debug
        /// line.
        /// </summary>
        public void RetryMediaItems(IList<DF.Sync.DataObjects.MediaEntity> retryItems)
        {
            var downloadMediaManager = new FTM.Sync.Media.MediaManager(dataProvider, FinalizeDownloadedMediaItem);
            var uploadMediaManager = new FTM.Sync.Media.MediaManager(dataProvider, FinalizeUploadedMediaItem);

            _totalMediaCount = retryItems.Count;
            this.publishProgress = false;
            foreach (var media in retryItems)
            {
                // Returning here leaves publishProgress false and raises no
                // FinalizeUploadMediaTask.
                if (databaseClosing || this.mediaQueue == null)
                    return;

                switch (media.Status)
                {
                    case DF.Sync.DataObjects.MediaStatus.Error:
                    case DF.Sync.DataObjects.MediaStatus.InProgress:
                        // The record is read again under the lock and queued only if it is still
                        // Error or InProgress. An ArgumentException marks it Error.
                        lock (_mediaLocker)
                        {
                            // get it again, hope for less chance of stale read...in case the lock process was blocked for a hot minute...
                            var m = downloadMediaManager.GetMediaItemsToRetry(media.Id);

                            if (m.Status == DF.Sync.DataObjects.MediaStatus.InProgress || m.Status == DF.Sync.DataObjects.MediaStatus.Error)
                            {
                                // mark our local copy
                                media.Status = DF.Sync.DataObjects.MediaStatus.Downloading;

                                // mark db copy
                                downloadMediaManager.UpdateMedia(media);

                                try
                                {
                                    // queue up the work
                                    mediaQueue.AddCommandToQueue(new FTM.Sync.Media.DownloadMediaCommand(
                                        new FTM.Sync.Media.MediaWorker(transferService, this.locatorService, () => this.IsSyncAvailable, dataProvider),
                                        media,
                                        downloadMediaManager,
                                        media.DownloadUrl, Path.IsPathRooted(media.Path) ? media.Path : Path.Combine(FileUtils.GetMediaDirectory(FileUtils.FtmTreeDataFilePath), media.Path),
                                        mediaQueue.CancelationSource.Token));
                                }
                                catch (ArgumentException)
                                {
                                    media.Status = DF.Sync.DataObjects.MediaStatus.Error;
                                    downloadMediaManager.UpdateMedia(media);
                                }
                            }
                        }
                        break;
                    case DF.Sync.DataObjects.MediaStatus.Added:
                    case DF.Sync.DataObjects.MediaStatus.ReadyForRetry:
                    case DF.Sync.DataObjects.MediaStatus.ReadyForSignOn:
                        // The record is read again under the lock. It is marked UploadingToServer
                        // in any of the three statuses, but queued only when it has no AMT id.
                        lock (_mediaLocker)
                        {
                            // get it again, hope for less chance of stale read...in case the lock process was blocked for a hot minute...
                            var m = uploadMediaManager.GetMediaItemsToRetry(media.Id);


                            if (m.Status == DF.Sync.DataObjects.MediaStatus.Added || m.Status == DF.Sync.DataObjects.MediaStatus.ReadyForRetry || m.Status == DF.Sync.DataObjects.MediaStatus.ReadyForSignOn)
                            {
                                // mark our local copy
                                media.Status = DF.Sync.DataObjects.MediaStatus.UploadingToServer;

                                // mark db copy
                                uploadMediaManager.UpdateMedia(media);

                                // queue up the work
                                if (m.AMTId == null || (Guid)m.AMTId == Guid.Empty)
                                    mediaQueue.AddCommandToQueue(new FTM.Sync.Media.UploadMediaCommand(
                                        new FTM.Sync.Media.MediaWorker(transferService, this.locatorService, () => this.IsSyncAvailable, dataProvider),
                                        media,
                                        uploadMediaManager));
                            }
                        }
                        break;
                }
                System.Diagnostics.Debug.WriteLine("media:" + media.FtmMediaId.ToString() + " done");
            }
            publishProgress = true;

            // Raised for any non-empty list, even when no command was queued.
            if (retryItems.Count > 0)
                FinalizeUploadMediaTask?.Raise(this, new EventArgs());
        }

        /// <summary>
        /// Goes through all media and resets their states.
        /// We'll do this at app start, and tree open.
        /// </summary>
        private void ClearMediaStates()
        {
            if (this.dataProvider != null)
            {
                var mediaManager = new FTM.Sync.Media.MediaManager(dataProvider);
                mediaManager.ClearMediaStates();
            }
        }

        #region ISyncService Members

        /// <summary>
        /// Explicit ISyncService implementations. Each passes its arguments to the base member of
        /// the same name and returns its result unchanged. They are reachable only through an
        /// ISyncService reference.
        /// </summary>
        SyncEditLockState ISyncService.GetEditLockState(long amtTreeId)
        {
            return base.GetEditLockState(amtTreeId);
        }

        void ISyncService.SetEditLockState(SyncEditLockState lockState)
        {
            base.SetEditLockState(lockState);
        }

        /// <summary>
        /// Both the getter and the setter go straight to the base property.
        /// </summary>
        bool ISyncService.SyncIsInProgress
        {
            get
            {
                return base.SyncIsInProgress;
            }
            set
            {
                base.SyncIsInProgress = value;
            }
        }

        void ISyncService.DeleteDatabase(string ftmFilePath, Guid projectId, FtmSyncState syncStateToDelete)
        {
            base.DeleteDatabase(ftmFilePath, projectId, syncStateToDelete);
        }

        bool ISyncService.AuthorizeSync(FTM.Services.SyncOperation operation)
        {
            return base.AuthorizeSync(operation);
        }

        void ISyncService.InitiateBulkUpload(Sync.Data.Project projectData, string extraDataFile, SyncImportOptions importOptions)
        {
            base.InitiateBulkUpload(projectData, extraDataFile, importOptions);
        }

        void ISyncService.InitiateBulkDownload(string treeName, long treeId)
        {
            base.InitiateBulkDownload(treeName, treeId);
        }

        void ISyncService.InitiateIncrementalUpload(Sync.Data.Project projectData, string extraDataFile)
        {
            base.InitiateIncrementalUpload(projectData, extraDataFile);
        }

        void ISyncService.InitiateIncrementalDownload(FTM.Services.MemberTreeAttributes treeInfo, string ftmTreeName, ISyncErrorHandler syncErrorHandler)
        {
            base.InitiateIncrementalDownload(treeInfo, ftmTreeName, syncErrorHandler);
        }

        void ISyncService.FreeResourcesAfterIncrementalDownload()
        {
            base.FreeResourcesAfterIncrementalDownload();
        }

        void ISyncService.InitiateExportIds(FTM.Services.MemberTreeAttributes treeInfo, string ftmTreeName)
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

        void ISyncService.BeginExportIds(Guid syncId, string filename)
        {
            base.BeginExportIds(syncId, filename);
        }

        void ISyncService.StartIncrementalUpload()
        {
            base.StartIncrementalUpload();
        }

        bool ISyncService.UnlinkTrees(FtmSyncState syncState, string projectName, bool deleteOnline)
        {
            return base.UnlinkTrees(syncState, projectName, deleteOnline);
        }

        bool ISyncService.UnlinkTree(FTM.Services.MemberTreeAttributes treeAttributes, bool deleteOnline, bool forceMatchBlankMachineName, bool forceMatchAnyMachine, bool skipUnlinkVerification)
        {
            return base.UnlinkTree(treeAttributes, deleteOnline, forceMatchBlankMachineName, forceMatchAnyMachine, skipUnlinkVerification);
        }

        bool ISyncService.SetStateToRestoreState()
        {
            return base.SetStateToRestoreState();
        }

        Guid ISyncService.ResetSync(long treeId, DateTime lastSync)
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

        IEnumerable<FTM.Services.MemberTreeAttributes> ISyncService.ListMemberTrees()
        {
            return base.ListMemberTrees();
        }

        FTM.Services.MemberTreeAttributes ISyncService.GetTreeAttributes(long treeId, bool forceGet)
        {
            return base.GetTreeAttributes(treeId, forceGet);
        }

        FTM.Services.MemberTreeAttributes ISyncService.GetSyncAttributes(long treeId, bool forceGet)
        {
            return base.GetSyncAttributes(treeId, forceGet);
        }

        FTM.Services.SyncAttributes ISyncService.GetSyncRecordForMachine(FTM.Services.MemberTreeAttributes treeInfo, bool forceMatchBlankMachineName, bool forceMatchAnyMachine)
        {
            return base.GetSyncRecordForMachine(treeInfo, forceMatchBlankMachineName, forceMatchAnyMachine);
        }

        FTM.Sync.Data.ConflictCollection ISyncService.IdentifyConflicts(Sync.Data.Project ftmChanges, Sync.Data.Project amtChanges)
        {
            return base.IdentifyConflicts(ftmChanges, amtChanges);
        }

        bool ISyncService.IsRelationshipChanged(Sync.Data.Relationship relationship)
        {
            return base.IsRelationshipChanged(relationship);
        }

        int ISyncService.GetRelationshipOwner(Sync.Data.Relationship relationship)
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

        /// <summary>
        /// Read-only through the interface.
        /// </summary>
        bool ISyncService.OnlineVersionHasChanges
        {
            get { return base.OnlineVersionHasChanges; }
        }

        void ISyncService.UpdateOnlineVersionHasChanges()
        {
            base.UpdateOnlineVersionHasChanges();
        }

        void ISyncService.ValidateSyncState(object blah)
        {
            base.ValidateSyncState(blah);
        }
        #endregion

        /// <summary>
        /// Read-only pass-through of the base availability flag. The retry paths and worker
        /// delegates also read this flag.
        /// </summary>
        bool ISyncService.IsSyncAvailable
        {
            get
            {
                return base.IsSyncAvailable;
            }
        }

        /// <summary>
        /// Matches DoRetryItems so it can run through BeginInvoke and EndInvoke.
        /// </summary>
        private delegate void AsyncRetryCaller();

    }
}
