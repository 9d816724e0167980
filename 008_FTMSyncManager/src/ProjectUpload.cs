/*
 * Uploads a local project to the online tree service as one bulk upload. UploadProject runs the
 * stages in a fixed order: serialize the project, push tree changes and uploads, clear and
 * re-import mappings, then record the final sync state. PushChanges sends a tree update request,
 * uploads media files, then runs the person, media, repository, source and citation uploaders and
 * sends crop tags before a closing tree update. The stages share _max_tasks_count, which every 429
 * (too many requests) path lowers through DecreaseTaskCounts and which the uploader callbacks read
 * back. While the service is throttling, OnWaitingFenbera429Response blocks the upload thread, and
 * WasOnlineTreeChangedSinceThrottleStart decides whether the online tree changed during the wait.
 */
using FTM.Services;
using FTM.Sync.Data;
using FTM.Sync.Mapping;
using Person = FTM.Sync.Data.Person;
using Source = FTM.Sync.Data.Source;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.Shared;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;
using FTM.Sync.Manager.Tasks;

namespace FTM.Sync.Manager
{
    /// <summary>
    /// Holds the state of one upload. The constructor fixes the schema to ATM and the task type to
    /// BulkUpload, so each instance serves a single upload run.
    /// </summary>
    internal class ProjectUpload : ProjectBase
    {
        #region Variables and Constructors

        /// <summary>
        /// Passed to the media file uploader as its failure limit.
        /// </summary>
        internal const int MAX_FAIL_COUNT = 3;
        /// <summary>
        /// Starting parallelism. DecreaseTaskCounts steps down from 15 to MEDIUM_TASKS_COUNT on the
        /// first throttle and halves after that, never going below MIN_TASKS_COUNT.
        /// </summary>
        internal const int MAX_TASK_COUNT = 15;
        internal const int MEDIUM_TASKS_COUNT = 8;
        internal const int MIN_TASKS_COUNT = 2;
        /// <summary>
        /// Stays -1 until the media uploader reports a total through
        /// NotifyTotalMediaCountToProcess. Until then, Instance_MediaFileProcessed shows only the
        /// generic progress text.
        /// </summary>
        private int _total_media_to_upload = -1;
        /// <summary>
        /// Current concurrency limit. Callbacks passed to the uploaders lower it on 429 errors and
        /// return it. PushChanges resets it to MAX_TASK_COUNT before the person stage.
        /// </summary>
        private int _max_tasks_count;
        private bool _showMediaProgressFromZero;
        /// <summary>
        /// Step between media progress updates, passed to ReachedThreshold.
        /// </summary>
        private int _threshold_media = 30;
        /// <summary>
        /// Offset between server and local clocks, captured after the first tree update.
        /// SaveUploadDate adds it to local UtcNow to stamp the crash time.
        /// </summary>
        private double _msDelta;
        /// <summary>
        /// Tree modification date on the server and the local UTC time when the person stage
        /// starts. WasOnlineTreeChangedSinceThrottleStart needs both and treats the tree as changed
        /// while either is null.
        /// </summary>
        private DateTime? _startingModificationTreeDate;
        private DateTime? _startingSyncLocalDate;
        /// <summary>
        /// Filled in PushChanges with the first failure for each media id, paired with that media's
        /// local path.
        /// </summary>
        public Dictionary<int, Tuple<Exception, string>> MediaFilesErrors { get; } = new Dictionary<int, Tuple<Exception, string>>();


        protected UploadState uploadState = UploadState.None;
        protected SchemaType schemaType;
        protected Project projectData = null;

        protected string extraDataZipFilePath;

        protected SyncImportOptions importOptions;

        /// <summary>
        /// Unchangedson facts created by project Importer
        /// Used to delete unchanged son facts after tree import operation
        /// </summary>
        protected HashSet<string> _ignoreUnchangedUnionFacts;
        protected List<MediaUploaded> MediasLocalPathes;
        internal ProjectUpload(Project project, string extraDataZipFile, List<MediaUploaded> mediasLocalPathes, HashSet<string> ignoreUnchangedUnionFacts)
            : base()
        {
            _max_tasks_count = MAX_TASK_COUNT;
            this.projectData = project;
            this.extraDataZipFilePath = extraDataZipFile;
            this.MediasLocalPathes = mediasLocalPathes;
            this.schemaType = SchemaType.ATM;
            this.uploadState = UploadState.None;
            this.syncState.TaskType = SyncType.BulkUpload;
            _ignoreUnchangedUnionFacts = ignoreUnchangedUnionFacts;
        }
        #endregion

        internal bool MappingsImported { get; set; }

        protected virtual Guid MonitorId
        {
            get
            {
                return syncState.SyncId;
            }
        }

        /// <summary>
        /// Entry point that takes an untyped argument. Only a SyncImportOptions value replaces
        /// importOptions; null or any other type leaves it unchanged. OnUploadComplete fires after
        /// UploadProject whether the upload succeeded or failed.
        /// </summary>
        internal void DoUpload(object data)
        {
            if (data != null && data is SyncImportOptions)
            {
                this.importOptions = data as SyncImportOptions;
            }
            UploadProject();
            syncManager.OnUploadComplete(this.syncState);

        }

        /// <summary>
        /// Any exception from a stage skips the remaining stages, aborts the sync and passes the
        /// error to AbortProcess. Exceptions thrown while aborting are discarded so that
        /// SaveUploadDate still runs and the state is still returned.
        /// </summary>
        internal FtmSyncState UploadProject()
        {
            bool isFailed = false;
            try
            {
                PrepareData();
                PushChanges();
                PrepareImport();
                ImportMappings();
                UploadComplete();
            }
            catch (Exception ex)
            {
                isFailed = true;

                try
                {
                    syncManager.AbortSync();
                    AbortProcess(ex, MonitorId);
                }
                catch { }
            }
            SaveUploadDate(isFailed);
            return this.syncState;
        }

        /// <summary>
        /// Stores the tree id as AmtId only when it is positive, so a tree id of 0 yields null.
        /// Then writes the project to a new project file and gives the settings a fresh FTMSyncID
        /// for each upload.
        /// </summary>
        protected virtual void PrepareData()
        {
            uploadState = UploadState.Transform;
            projectData.AmtId = (this.syncState.TreeId > 0) ? this.syncState.TreeId.ToString() : null;

            syncState.ProjectFile = CreateFile(projectData.Id);
            syncState.FtmId = new Guid(projectData.Id);
            if (String.IsNullOrEmpty(this.syncState.TreeName))
            {
                // A tree name already in the state is kept; the project name only fills an empty
                // one.
                this.syncState.TreeName = projectData.Name;
            }
            this.syncManager.WriteProject(projectData, schemaType, syncState.ProjectFile);
            FtmSyncSetting setting = this.syncManager.GetSettings();
            if (setting != null)
            {
                setting.FTMSyncID = Guid.NewGuid().ToString();
                this.syncManager.SetSetting(setting);
            }

            // Keeps a timestamped copy of the written project file in the sync log zip.
            SyncLog.SaveToZip(syncState.ProjectFile, DateTime.Now.ToString("HHmmss") + "_UploadPrepare");
        }
        /// <summary>
        /// Order matters. The first tree update must succeed before the recovery timestamps are
        /// saved. The per-type uploaders then run before the closing tree update, and only after
        /// that does ChangesUploaded end the import on the server.
        /// </summary>
        protected virtual void PushChanges()
        {
            syncManager.OnUploadFileStarted(this.syncState);

            bool upsertFailChecker = false;
            uploadState = UploadState.Upload;
            var dataWriter = new AP3TreesDataWriter(SchemaType.API3);

            var tree = this.syncManager.GetCurrentState();
            dataWriter.Project = projectData;
            dataWriter.SetTreeID(tree.TreeId);
            Dictionary<string, string> dicListRepositoryLocalToFenberaId = new Dictionary<string, string>();
            Dictionary<string, string> dicListSourceLocalToFenberaId = new Dictionary<string, string>();

            bool needToRepeat = false;
            UpdateContainerProvider tProvider = null;

            // First tree update, built with true as the last argument. A 429 error lowers the task
            // count and sends a freshly built request.
            do
            {
                needToRepeat = false;
                var durationToWait = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref durationToWait))
                {
                    OnWaitingFenbera429Response();
                }
                var request = dataWriter.GetUpdateTreeOffRequest(projectData, importOptions, true);

                tProvider = new UpdateContainerProvider(request);

                try
                {
                    var result = tProvider.SendRequest();

                    // Top-level Errors decides when it is present; the nested UpdateTreesResponse
                    // errors are checked only when Errors is null. A shared guid ties the two log
                    // lines together.
                    if ((result?.Errors?.Any() ?? result?.UpdateTreesResponse?.Errors?.Any()) == true)
                    {
                        var log = Guid.NewGuid();
                        SyncLog.AddLogEntry($"{log} Error updating tree service request: {request.ToJson()}");
                        SyncLog.AddLogEntry($"{log} Error updating tree service response: {result?.UpdateTreesResponse?.ToJson() ?? result?.ToJson() ?? string.Empty}");
                        throw new API3ResponseException(result);
                    }
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        needToRepeat = true;
                    }
                }
            } while (needToRepeat);

            // The provider's server time, or local UtcNow when none is available, is compared with
            // local UtcNow to get the clock offset used by SaveUploadDate.
            _msDelta = Utils.DetectDifferenceTime(tProvider?.ServerDateTime ?? DateTime.UtcNow, DateTime.UtcNow);
            {
                var settings = this.syncManager.GetSettings();
                // Both recovery markers start at the known tree modification date. SaveUploadDate
                // later moves the crash marker or clears both, depending on how the upload ends.
                settings.StartUpdateByAncServerTime = Utils.ConvertDateTimeToStringInvariant(syncState.TreeModified);
                settings.CrashUpdateByAncServerTime = Utils.ConvertDateTimeToStringInvariant(syncState.TreeModified);
                this.syncManager.SetSetting(settings);
            }

            int percentPersonMedia = 50;
            // Media files upload before any person data. Failures are collected as (media id,
            // exception) pairs and copied into MediaFilesErrors with their local path.
            if (MediasLocalPathes?.Count > 0)
            {
                MediaFilesErrors.Clear();
                var dicMediaLocalIDToMediaFenberaId = new Dictionary<string, string>();
                List<Tuple<int, Exception>> failed_media_item = new List<Tuple<int, Exception>>();
                ProcessUploadMediaToFenbera(ref projectData, MediasLocalPathes, failed_media_item, dicMediaLocalIDToMediaFenberaId);
                // if Images dont uploaded 
                if (failed_media_item.Count > 0)
                {
                    foreach (var item in failed_media_item)
                    {
                        // Failures whose id is not in MediasLocalPathes are dropped. For a
                        // repeated id only the first exception is kept, because of the ContainsKey
                        // check.
                        if (MediasLocalPathes.Any(m => m.Id == item.Item1)
                            && !this.MediaFilesErrors.ContainsKey(item.Item1))
                        {
                            MediaFilesErrors.Add(item.Item1, new Tuple<Exception, string>(item.Item2, MediasLocalPathes.First(m => m.Id == item.Item1).Path));
                        }
                    }
                }
            }
            syncManager.OnCurrentProgressIsMargee(GlobalStrings.UploadingDataToFenbera);
            // Restores full parallelism for the person stage, whatever the media upload lowered it
            // to.
            _max_tasks_count = MAX_TASK_COUNT;
            var projectUploaderPerson = new ProjectUploaderPerson(this.projectData, this.syncManager, dataWriter,
                OnWaitingFenbera429Response, WasOnlineTreeChangedSinceThrottleStart);

            // Captures the server modification date and the local start time that
            // WasOnlineTreeChangedSinceThrottleStart compares against after a throttle.
            _startingModificationTreeDate = projectUploaderPerson.GetTreeMdUsingEmptyPersonCreation(tree.TreeId, syncState.TreeModified);
            _startingSyncLocalDate = DateTime.UtcNow;

            // Each deletion step shares percentPersonMedia and the same task-count callback. The
            // list arguments are null when the sync manager has no delete maps.
            projectUploaderPerson.InstrumentalEventDelete(this.syncManager.InstumentalDeleteMaps?.EventList, percentPersonMedia, () => DecreaseTaskCounts());
            projectUploaderPerson.InstrumentalGenderDelete(this.syncManager.InstumentalDeleteMaps?.GenderList, percentPersonMedia, () => DecreaseTaskCounts());
            projectUploaderPerson.InstrumentalNameDelete(this.syncManager.InstumentalDeleteMaps?.NameList, percentPersonMedia, () => DecreaseTaskCounts());

            projectUploaderPerson.DeleteFailedEmptyPersons(tree.TreeId, percentPersonMedia, () => { DecreaseTaskCounts(); return _max_tasks_count; });
            // The callback lowers the limit and returns the new value so the uploader can resize
            // its work. upsertFailChecker is passed by reference and later handed to Upload.
            projectUploaderPerson.Add(_max_tasks_count, (x) => { DecreaseTaskCounts(); return _max_tasks_count; }, CancellationToken.None, ref upsertFailChecker);

            // Medias uploading
            {
                var mediaUploader = new ProjectUploaderMedia(this.projectData, this.syncManager, dataWriter,
                    OnWaitingFenbera429Response, WasOnlineTreeChangedSinceThrottleStart);
                mediaUploader.Upload(MediasLocalPathes, percentPersonMedia, () => { DecreaseTaskCounts(); });
            }
            {
                var repositoryUploader = new ProjectUploaderRepositories(this.projectData, this.syncManager, dataWriter,
                    OnWaitingFenbera429Response, WasOnlineTreeChangedSinceThrottleStart);
                // One repository dictionary instance goes to the repository, source and citation
                // uploaders. One source dictionary instance goes to the source and citation
                // uploaders. The call order here is the order in which they receive them.
                repositoryUploader.Upload(dicListRepositoryLocalToFenberaId, percentPersonMedia, () => { DecreaseTaskCounts(); });
            }


            // Sources uploading
            {
                var sourceUploader = new ProjectUploaderSources(this.projectData, this.syncManager, dataWriter,
                    OnWaitingFenbera429Response, WasOnlineTreeChangedSinceThrottleStart);

                sourceUploader.Upload(dicListSourceLocalToFenberaId, dicListRepositoryLocalToFenberaId, percentPersonMedia, () => { DecreaseTaskCounts(); });
                var citationUploader = new ProjectUploaderCitations(this.projectData, this.syncManager, dataWriter,
                    OnWaitingFenbera429Response, WasOnlineTreeChangedSinceThrottleStart);
                citationUploader.Upload(dicListSourceLocalToFenberaId, dicListRepositoryLocalToFenberaId, percentPersonMedia, () => { DecreaseTaskCounts(); });
            }

            projectUploaderPerson.Upload(percentPersonMedia, upsertFailChecker, _max_tasks_count,
                () => { DecreaseTaskCounts(); return _max_tasks_count; },
                this._ignoreUnchangedUnionFacts);
            ProcessTags(dataWriter, projectData);

            // Closing tree update, built with false as the last argument. After a throttle wait, a
            // change to the online tree aborts with TreeWasModifiedException. A 429 error retries;
            // any other exception propagates to UploadProject.
            do
            {
                needToRepeat = false;

                TimeSpan loopTimeSpan = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref loopTimeSpan))
                {
                    OnWaitingFenbera429Response();

                    if (WasOnlineTreeChangedSinceThrottleStart())
                    {
                        throw new TreeWasModifiedException();
                    }
                }
                var request = dataWriter.GetUpdateTreeOffRequest(projectData, importOptions, false);

                UpdateContainerResponse result = null;

                var provider = new UpdateContainerProvider(request);

                try
                {
                    result = provider.SendRequest();
                }
                catch (Exception ex)
                {
                    if (ex.Is429TooManyRequestsError())
                    {
                        DecreaseTaskCounts();
                        needToRepeat = true;
                    }
                    else
                    {
                        throw;
                    }
                }

                // The response is checked only when no retry is pending. The error rule is the
                // same as in the first update.
                if (!needToRepeat)
                {
                    if ((result?.Errors?.Any() ?? result?.UpdateTreesResponse?.Errors?.Any()) == true)
                    {
                        var log = Guid.NewGuid();

                        SyncLog.AddLogEntry($"{log} Error updating tree service request: {request.ToJson()}");
                        SyncLog.AddLogEntry($"{log} Error updating tree service response: {result?.UpdateTreesResponse?.ToJson() ?? result?.ToJson() ?? string.Empty}");
                        throw new API3ResponseException(result);
                    }
                }
            } while (needToRepeat == true);

            syncManager.OnUploadFileCompleted(this.syncState);

            // ChangesUploaded replaces the state's TreeId and Status with what EndSyncImport
            // returns.
            uploadState = UploadState.Process;
            ChangesUploaded();
            syncManager.OnMappingsFileDownloadStarting(syncState);
        }

        /// <summary>
        /// Sends crops grouped by operation: additions, then deletions, then modifications. Null
        /// entries are skipped, and a null or empty list sends nothing.
        /// </summary>
        private void ProcessTags(AP3TreesDataWriter writer, Project project)
        {
            if (project.CropRects != null && project.CropRects.Count > 0)
            {
                var cropsCreated = project.CropRects.Where(p => p != null && p.Operation == OperationType.Add);
                UpdateOrCreateCrops(writer, cropsCreated);

                var cropsDeleted = project.CropRects.Where(p => p != null && p.Operation == OperationType.Delete);
                DeleteCrops(writer, cropsDeleted);

                var cropsUpdated = project.CropRects.Where(p => p != null && p.Operation == OperationType.Modify);
                UpdateOrCreateCrops(writer, cropsUpdated);
            }
        }

        /// <summary>
        /// The writer can split the crops into several requests, which are sent one after another.
        /// Each request is retried while it hits 429. A null response or any error throws, which
        /// stops the remaining requests.
        /// </summary>
        private void UpdateOrCreateCrops(AP3TreesDataWriter writer, IEnumerable<CropRect> cropList)
        {
            var crops = cropList.ToList();
            if(crops.Count > 0)
            {
                var requests = writer.UpdateOrCreateCrops(crops);

                foreach (var request in requests)
                {
                    bool needToRepeat = false;
                    do
                    {
                        needToRepeat = false;

                        var durationToWait = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref durationToWait))
                        {
                            OnWaitingFenbera429Response();

                            if (WasOnlineTreeChangedSinceThrottleStart())
                            {
                                throw new TreeWasModifiedException();
                            }
                        }

                        AddMediaTagsResponse result = null;

                        var provider = new CreateMediaTagsServiceProvider(request);

                        try
                        {
                            result = provider.SendRequest();
                        }
                        catch (Exception ex)
                        {
                            // Only 429 errors are turned into retries here. With any other
                            // exception, result stays null and the null check below throws
                            // API3ResponseException.
                            if (ex.Is429TooManyRequestsError())
                            {
                                DecreaseTaskCounts();
                                needToRepeat = true;
                            }
                        }

                        if (!needToRepeat)
                        {
                            if (result == null || result.Errors?.Any() == true)
                            {
                                var log = Guid.NewGuid();

                                SyncLog.AddLogEntry($"{ log } Error uploading crops request:{ request.ToJson() }");
                                SyncLog.AddLogEntry($"{ log } Error uploading crops response: { result?.ToJson() }");
                                throw new API3ResponseException(result);
                            }
                        }
                    } while (needToRepeat == true);
                }
            }
        }

        /// <summary>
        /// Deletion reuses the create/update request with the rectangle set to zero on X, Y, Width
        /// and Height. This changes the CropRect objects held by the project itself.
        /// </summary>
        private void DeleteCrops(AP3TreesDataWriter writer, IEnumerable<CropRect> cropList)
        {
            var crops = cropList.ToList();
            crops.ForEach(crop => crop.X = crop.Y = crop.Width = crop.Height = 0);
            if (crops.Count > 0)
            {
                var requests = writer.UpdateOrCreateCrops(crops);

                foreach (var request in requests)
                {
                    bool needToRepeat = false;
                    do
                    {
                        needToRepeat = false;

                        var durationToWait = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref durationToWait))
                        {
                            OnWaitingFenbera429Response();

                            if (WasOnlineTreeChangedSinceThrottleStart())
                            {
                                throw new TreeWasModifiedException();
                            }
                        }

                        AddMediaTagsResponse result = null;

                        var provider = new CreateMediaTagsServiceProvider(request);

                        try
                        {
                            result = provider.SendRequest();
                        }
                        catch (Exception ex)
                        {
                            if (ex.Is429TooManyRequestsError())
                            {
                                DecreaseTaskCounts();
                                needToRepeat = true;
                            }
                        }

                        if (!needToRepeat)
                        {
                            if (result == null || result.Errors?.Any() == true)
                            {
                                var log = Guid.NewGuid();

                                SyncLog.AddLogEntry($"{ log } Error delete crops request:{ request.ToJson() }");
                                SyncLog.AddLogEntry($"{ log } Error delete crops response: { result?.ToJson() }");
                                throw new API3ResponseException(result);
                            }
                        }
                    } while (needToRepeat == true);
                }
            }
        }

        /// <summary>
        /// Runs after PushChanges, so mappings are cleared only once the data has reached the
        /// server.
        /// </summary>
        protected virtual void PrepareImport()
        {
            syncManager.ClearMappings();
        }
        /// <summary>
        /// When OnMappingsFileDownloaded returns false, mappings are imported from the project
        /// data, for all persons and not only new ones. MappingsImported is set in either case, and
        /// UploadComplete needs it before it marks the sync finished.
        /// </summary>
        protected virtual void ImportMappings()
        {
            syncManager.OnMappingsImportStarting(syncState);
            uploadState = UploadState.Import;

            syncManager.ChangeToFtmMappings(projectData);

            if (!syncManager.OnMappingsFileDownloaded(projectData))
            {
                bool importOnlyForNewPersons = false;

                syncManager.ImportMappings(projectData, false, importOnlyForNewPersons);
            }

            MappingsImported = true;
        }

        /// <summary>
        /// Marks the state Finished and refreshes the dates from the server. If reading the
        /// attributes fails, LastSync and TreeModified both fall back to UtcNow. The state is saved
        /// even when mappings were not imported.
        /// </summary>
        protected virtual void UploadComplete()
        {
            if (MappingsImported)
            {
                uploadState = UploadState.Complete;
                syncState.Status.State = SyncState.Finished;
                try
                {
                    MemberTreeAttributes attr = this.syncManager.GetSyncAttributes(syncState.TreeId, true);
                    // The server date is tagged as UTC without shifting its value, matching the
                    // conversion in WasOnlineTreeChangedSinceThrottleStart.
                    syncState.TreeModified = System.DateTime.SpecifyKind(attr.DateModified, System.DateTimeKind.Utc);
                    syncState.LastSync = projectData?.ProjectModificationDate ?? DateTime.UtcNow;
                }
                catch (Exception)
                {
                    syncState.LastSync = DateTime.UtcNow;
                    syncState.TreeModified = DateTime.UtcNow;
                }
            }

            syncManager.SetSyncState(syncState, true);
        }

        /// <summary>
        /// True at 0, at each multiple of the threshold and at the total. For example, with
        /// threshold 30 and total 95, progress is reported at 0, 30, 60, 90 and 95.
        /// </summary>
        private bool ReachedThreshold(int current, int total, int threshold = 10)
        {
            return current == 0 || current % threshold == 0 || current == total;
        }

        /// <summary>
        /// Subscribes the progress and 429 handlers, reports 0, then runs the shared media uploader
        /// with the current task limit, the failure limit and a callback that lowers and returns
        /// the limit. The finally block removes the progress and 429 handlers even when the
        /// uploader throws.
        /// </summary>
        private void ProcessUploadMediaToFenbera(ref Project project, List<MediaUploaded> mediaToUpload, List<Tuple<int, Exception>> failedMediaIDs, Dictionary<string, string> successMedias)
        {
            syncManager.OnCurrentProgressIsBlock(GlobalStrings.UploadingMediaFiles, mediaToUpload?.Count ?? 0);

            API3MediaFilesUploader.Instance.MediaFileProcessed += Instance_MediaFileProcessed;
            // Stores the total count that Instance_MediaFileProcessed needs to switch from the
            // generic text to the "n of total" text.
            API3MediaFilesUploader.Instance.NotifyTotalMediaCountToProcess += (args) => _total_media_to_upload = args.TotalCount;
            API3MediaFilesUploader.Instance.Notify429Fenbera += OnWaitingFenbera429Response;
            Instance_MediaFileProcessed(0);

            try
            {
                using (var cancelTokenSource = new CancellationTokenSource())
                {
                    API3MediaFilesUploader.Instance.ProcessUploadMediaToFenbera(
                        ref project,
                        mediaToUpload,
                        failedMediaIDs,
                        successMedias,
                        (mediaID) => { this.syncManager?.IgnoreUnsupportedMedia(mediaID); },
                        this._max_tasks_count,
                        MAX_FAIL_COUNT,
                        validate: (x) => { DecreaseTaskCounts(); return _max_tasks_count; },
                        cancellationToken: cancelTokenSource.Token);
                }
            }
            finally
            {
                API3MediaFilesUploader.Instance.MediaFileProcessed -= Instance_MediaFileProcessed;
                API3MediaFilesUploader.Instance.Notify429Fenbera -= OnWaitingFenbera429Response;
            }
        }

        /// <summary>
        /// Once the total is known, updates are sent at threshold points, plus one extra time for
        /// the first event that misses them; _showMediaProgressFromZero guards that extra update.
        /// Before the total is known, every event shows the generic message.
        /// </summary>
        private void Instance_MediaFileProcessed(int processedFilesCount)
        {
            if (_total_media_to_upload > 0)
            {
                bool showProgressConditionally = false;

                if (ReachedThreshold(processedFilesCount, _total_media_to_upload, this._threshold_media))
                {
                    showProgressConditionally = true;
                }
                else if (!this._showMediaProgressFromZero)
                {
                    // if the first progress event was not captured yet
                    this._showMediaProgressFromZero = true;
                    showProgressConditionally = true;
                }

                if (showProgressConditionally)
                {
                    syncManager.OnCurrentProgressChanged(string.Format(GlobalStrings.UploadMediaFilesFormatter, processedFilesCount, this._total_media_to_upload), processedFilesCount);
                }
            }
            else
            {
                syncManager.OnCurrentProgressChanged(GlobalStrings.UploadingMediaFiles, processedFilesCount);
            }
        }

        /// <summary>
        /// Changes SyncId only for the ATM schema. Other schemas keep the current id.
        /// </summary>
        protected virtual void SaveIdentity(Guid syncId)
        {
            if (schemaType == SchemaType.ATM)
            {
                syncState.SyncId = syncId;
            }
        }

        /// <summary>
        /// End sync_import and save sync_id on server
        /// </summary>
        protected virtual void ChangesUploaded()
        {
            var syncStatus = this.syncManager.EndSyncImport(this.syncState.SyncId);
            syncState.TreeId = syncStatus.TreeId;
            syncState.Status = syncStatus;
        }
        /// <summary>
        /// On a failed run that has a start marker, only the crash marker moves, to local UtcNow
        /// shifted by _msDelta. In every other case, including success, both markers are cleared.
        /// Errors are logged rather than rethrown, so UploadProject still returns.
        /// </summary>
        private void SaveUploadDate(bool isUploadFailed)
        {
            try
            {
                var settings = this.syncManager.GetSettings();
                if (settings != null)
                {
                    if (isUploadFailed && !String.IsNullOrEmpty(settings.StartUpdateByAncServerTime))
                    {
                        settings.CrashUpdateByAncServerTime = Utils.ConvertDateTimeToStringInvariant(System.DateTime.UtcNow.AddMilliseconds(this._msDelta));
                    }
                    else
                    {
                        settings.StartUpdateByAncServerTime = String.Empty;
                        settings.CrashUpdateByAncServerTime = String.Empty;
                    }
                    this.syncManager.SetSetting(settings);
                }
            }
            catch (Exception ex_)
            {
                SyncLog.AddLogEntry(ex_, "Can't save date for Recover mode");
            }
        }
        /// <summary>
        /// The first call drops from 15 to 8, and later calls halve with a floor of 2. So 15
        /// becomes 8, then 4, then 2, then stays at 2; from 3 it would go to 2, since 1.5 is below
        /// the floor.
        /// </summary>
        public void DecreaseTaskCounts()
        {
            if (this._max_tasks_count == MAX_TASK_COUNT)
            {
                this._max_tasks_count = MEDIUM_TASKS_COUNT;
                return;
            }

            var decreasedTasksCount = this._max_tasks_count / 2.0;
            if (decreasedTasksCount < MIN_TASKS_COUNT)
            {
                this._max_tasks_count = MIN_TASKS_COUNT;
            }
            else
            {
                this._max_tasks_count = (int)decreasedTasksCount;
            }
        }

        /// <summary>
        /// Returns true when the start dates or a successful post-throttle request time are
        /// missing, so callers treat an unknown state as changed. Otherwise the expected server
        /// date is the start date plus the local time that passed until that successful request.
        /// </summary>
        private bool WasOnlineTreeChangedSinceThrottleStart()
        {
            bool reuslt = true;

            var downloadSyncProcessWaitOnThrottle = TimeSpan.Zero;
            if (API3ThrottleManager.Instance.IsInThrottle(ref downloadSyncProcessWaitOnThrottle))
            {
                OnWaitingFenbera429Response();
            }

            if (this._startingModificationTreeDate == null || this._startingSyncLocalDate == null)
            {
                return reuslt;
            }

            var successRequestTime = API3ThrottleManager.Instance.AfterThrottleSuccessRequestTime;

            if (successRequestTime == DateTime.MinValue)
            {
                return reuslt;
            }

            // For example, with a start date of 10:00:00, a local start of 10:05:00 and a success
            // at 10:07:00, the expected date is 10:02:00. A server date of 10:02:00.5 is within
            // the 1 second allowance and returns false; 10:03:00 returns true.
            var duration = successRequestTime - this._startingSyncLocalDate.Value;
            var expectedTreeModificationDateOnServerSinceThrottle = this._startingModificationTreeDate.Value + duration;

            var currentTreeModificationDate = DateTime.SpecifyKind(this.syncManager.GetSyncAttributes(syncState.TreeId, true).DateModified, DateTimeKind.Utc);

            // +1 is needed to ignore tree modification date miliseconds. The projectUploader.GetTreeMdUsingEmptyPersonCreation works with DateTime.UtcNow
            return expectedTreeModificationDateOnServerSinceThrottle.AddSeconds(1) < currentTreeModificationDate;
        }

        /// <summary>
        /// Hands a fresh AutoResetEvent to the sync manager and blocks the calling thread until it
        /// is set. Exceptions while notifying or waiting are ignored, and the thread then continues
        /// without waiting.
        /// </summary>
        private void OnWaitingFenbera429Response()
        {
            var are = new AutoResetEvent(initialState: false);

            try
            {
                this.syncManager.OnNotify429Error(GlobalStrings.Fenbera429Error, are);
                are.WaitOne();
            }
            catch {}
        }

        /// <summary>
        /// Stage marker that the stages set as they run: Transform in PrepareData, Upload and
        /// Process in PushChanges, Import in ImportMappings and Complete in UploadComplete.
        /// </summary>
        protected enum UploadState
        {
            None = 0,
            Transform = 1,
            Upload = 2,
            Finalize = 3,
            Process = 4,
            Download = 5,
            Import = 6,
            Complete = 7,
        }
    }
}
