/*
 * Uploads a local family-tree project to the remote tree service in one bulk pass and returns
 * whether the new tree could be confirmed afterwards. ExecuteAsync runs API3BulkUpload on a
 * long-running task. API3BulkUpload creates the tree, then fills it stage by stage with media,
 * repositories, sources, empty persons, citations, person data, crops and the root person, and
 * finally imports the returned id mappings into the sync manager. The stages share one
 * AP3TreesDataWriter and a set of local maps, so ids returned by one stage feed the requests of
 * the next, and their order matters. Every remote call waits while API3ThrottleManager reports
 * throttling, is resent after a 429 and calls DecreaseTaskCounts, and the person and citation
 * stages run that pattern across parallel workers that drain shared queues. Any failure after the
 * tree exists deletes that tree and rethrows.
 */
using Connectivity;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.PowerManagment;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Manager.SpecificSyncEntities;
using FTM.Sync.Manager.Tasks;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.UI.Common.Properties;
using InLib;
using TaldaTor.Shared.LocationConfiguration;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Threading;
using System.Threading.Tasks;
using System.Xml.Linq;
using WebServiceProxies;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using WebServiceProxies.SyncService;
using Citation = Sync.BRATAVO.Model.Citation;
using File = Sync.BRATAVO.Model.File;
using Person = FTM.Sync.Data.Person;
using Task = System.Threading.Tasks.Task;
using Utils = FTM.Shared.Utils;

namespace FTM.UI.PlanModule.SpecificSyncEntities
{
    public partial class BulkUploadEntity : IUploadSyncEntity
    {
        /// <summary>
        /// Keyed by media id, each entry holds the exception and the file path of a media file that
        /// failed to upload. API3BulkUpload clears it at the start of the media stage, fills it
        /// from the uploader's failed list, and reads it at the very end to log one warning per
        /// nonzero id. A second failure for an id already present is not added.
        /// </summary>
        private readonly Dictionary<int, Tuple<Exception, string>> _mediaFilesErrors = new Dictionary<int, Tuple<Exception, string>>();
        /// <summary>
        /// Caps the rounds of ProcessFailedPersons in API3BulkUpload. The check runs before each
        /// round, so three rounds are allowed and a fourth pass throws. The same value is handed to
        /// the media uploader as its fail count.
        /// </summary>
        private const int MAX_FAIL_COUNT = 3;
        /// <summary>
        /// Starting value of _max_tasks_count. API3BulkUpload puts the cap back to this value
        /// before creating the tree, so reductions made while media files were uploading do not
        /// carry into the tree stages.
        /// </summary>
        private const int MAX_TASK_COUNT = 15;
        private const int MEDIUM_TASKS_COUNT = 8;
        private const int MIN_TASKS_COUNT = 2;

        /// <summary>
        /// The Project property keeps returning this instance even when API3BulkUpload's local
        /// project variable is replaced through a ref call.
        /// </summary>
        private Project _project;
        private SyncImportOptions _options;
        private SyncManager _syncManager;
        /// <summary>
        /// May be null. API3BulkUpload then shows the media stage without a count.
        /// </summary>
        private List<MediaUploaded> _mediaToUpload;
        private Guid _projectID;

        /// <summary>
        /// Set by ExecuteAsync before the work task starts. Every stage polls it between requests,
        /// and Notify429Fenbera hands it to the subscriber so a throttle wait can end on
        /// cancellation.
        /// </summary>
        private CancellationToken _cancellationToken;
        /// <summary>
        /// Step counter pair for ExecutionProgress. _currentStep starts at 1 inside the work task
        /// and only IncrementTotalProgress raises it. _totalSteps keeps the value set in the
        /// constructor.
        /// </summary>
        private int _totalSteps;
        private int _currentStep;
        /// <summary>
        /// Null when the constructor got no data manager. The temporary-tree-id helpers and the
        /// final media warnings check for that and then do nothing.
        /// </summary>
        private IFtmDatabaseNext _dbFrom;
        /// <summary>
        /// Upper bound on the number of parallel workers in the empty-person, citation and
        /// person-update stages, shared by every stage of one upload. Each 429 handler calls
        /// DecreaseTaskCounts before retrying, and worker counts computed afterwards are clamped to
        /// this field.
        /// </summary>
        private int _max_tasks_count;
        /// <summary>
        /// Detailed progress state behind ClarificationExecutionProgress. SetupCurrentProgress
        /// resets it at the start of a stage, the increment helpers and
        /// UploadedMediaFilesCountChanged move the counter, and UpdateStepText replaces the
        /// description.
        /// </summary>
        private int _currentDetailedStep;
        private int _maximumDetailedStep;
        private string _detailedStepDescription;
        private bool _isDetailedStepCountUnknow;

        /// <summary>
        /// Only syncManager, project and options are checked. A null mediaToUpload reaches
        /// API3BulkUpload as it is, and a null dataManager leaves _dbFrom null.
        /// </summary>
        public BulkUploadEntity(SyncManager syncManager, Guid projectID, Project project, List<MediaUploaded> mediaToUpload, SyncImportOptions options, DataManager dataManager)
        {
            if (null == syncManager)
                throw new ArgumentNullException("syncManager");

            if (project == null)
                throw new ArgumentNullException("project");

            if (options == null)
                throw new ArgumentNullException("options");

            _max_tasks_count = MAX_TASK_COUNT;
            _syncManager = syncManager;
            _projectID = projectID;
            _project = project;
            _options = options;
            _mediaToUpload = mediaToUpload;
            _dbFrom = dataManager?.NextDB;
            // Thirteen matches a full run. The counter starts at 1, API3BulkUpload calls
            // IncrementTotalProgress eleven times when nothing is cancelled, and
            // SyncManager_MappingsImportStarting adds one per MappingsImportStarting event, so a
            // single such event ends the run at 13.
            _totalSteps = 13;
        }

        /// <summary>
        /// ExecutionProgress carries (total steps, current step, text).
        /// ClarificationExecutionProgress carries (maximum, current value, description, whether the
        /// count is unknown). NotifyFenbera429 carries the throttle message, the AutoResetEvent the
        /// subscriber must set, and the cancellation token.
        /// </summary>
        public event EventHandler<Tuple<int, int, string>> ExecutionProgress;
        public event EventHandler<bool> ExecutionDone;
        public event EventHandler<Tuple<int, int, string, bool>> ClarificationExecutionProgress;
        public event EventHandler<ProcessEventArgs> ChangeStepText;
        public event EventHandler<ProcessEventArgs> ResetStepProgress;
        public event EventHandler<ProcessEventArgs> NotifyStepValueChanged;
        public event EventHandler<Tuple<string, AutoResetEvent, CancellationToken>> NotifyFenbera429;

        /// <summary>
        /// Besides raising ChangeStepText, the text is kept as the detailed description, so the
        /// next ClarificationExecutionProgress raised by an increment helper repeats it. Parallel
        /// workers call this from inside their own locks.
        /// </summary>
        private void UpdateStepText(string text)
        {
            ChangeStepText?.Invoke(this, new ProcessEventArgs(text));
            this._detailedStepDescription = text;
        }

        /// <summary>
        /// Raises ResetStepProgress with a range from 0 to maxValue. The detailed progress fields
        /// are left as they are.
        /// </summary>
        private void ResetStepProgressMaxValueAndText(string text, int maxValue)
        {
            ResetStepProgress?.Invoke(this, new ProcessEventArgs(text, minValue: 0, maxValue: maxValue));
        }

        /// <summary>
        /// Only raises NotifyStepValueChanged. The stored _currentDetailedStep is not changed, so a
        /// later increment helper continues from its own value.
        /// </summary>
        private void ChangeStepProgressValue(int value)
        {
            NotifyStepValueChanged?.Invoke(this, new ProcessEventArgs(value));
        }

        /// <summary>
        /// Blocks the calling thread until a NotifyFenbera429 subscriber sets the passed
        /// AutoResetEvent, so a handler must be attached before the upload starts. The token is
        /// passed so the handler can stop waiting on cancellation. Exceptions are swallowed, so the
        /// caller goes on to its next send.
        /// </summary>
        private void Notify429Fenbera()
        {
            try
            {
                // A fresh event is created for each wait and disposed once WaitOne returns, so a
                // set meant for an earlier wait cannot release this one.
                using (AutoResetEvent stepImportProgressEvent = new AutoResetEvent(false))
                {
                    NotifyFenbera429?.Invoke(this, System.Tuple.Create(GlobalStrings.Fenbera429Error, stepImportProgressEvent, this._cancellationToken));
                    stepImportProgressEvent.WaitOne();
                }
            }
            catch { }
        }

        public string VeldaniaTreeName
        {
            get { return _options.TreeName; }
        }

        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// Starts the upload on a long-running task and returns it. The task's result combines
        /// API3BulkUpload with SyncManager_ProccessUploadComplete. ExecutionDone is raised from the
        /// task's finally block with that result, and also here with false when cancellation is
        /// already requested as this method returns.
        /// </summary>
        public Task<bool> ExecuteAsync(CancellationToken cancellationToken)
        {
            // Stored before the task starts, because the task body, every stage and
            // Notify429Fenbera read the field rather than the parameter.
            this._cancellationToken = cancellationToken;

            var task = System.Threading.Tasks.Task.Factory.StartNew(() =>
            {
                // Reset on each run, so a second call on the same instance starts the step counter
                // over.
                _currentStep = 1;

                bool retVal = false;
                FtmSyncState state = null;

                InitInitialUploadRequest();

                try
                {
                    // ts receives the remaining throttle delay by reference. When throttled, the
                    // subscriber is asked to wait it out first, and the two opening progress
                    // events below are left out.
                    TimeSpan ts = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref ts))
                    {
                        Notify429Fenbera();
                    }

                    // Without a login nothing is sent. retVal stays false and the finally block
                    // still raises ExecutionDone(false).
                    if (FTMSecurity.IsLoggedIn)
                    {
                        // The state is refreshed with the tree name and rights before
                        // GetCurrentState reads it back. A null state makes API3BulkUpload log and
                        // return false without sending any request.
                        _syncManager.UpdateSyncState(_projectID, _options.TreeName, _options.TreeRights);
                        state = _syncManager.GetCurrentState();

                        if (ts == TimeSpan.Zero)
                        {
                            // The first event reports 0 of 13 and the second moves to step 1, so
                            // listeners start from an empty bar.
                            ExecutionProgress?.Invoke(this, new Tuple<int, int, string>(this._totalSteps, 0, Resources.UploadingToFenbera));
                            ExecutionProgress?.Invoke(this, new Tuple<int, int, string>(this._totalSteps, this._currentStep, Resources.UploadingToFenbera));
                        }

                        AddSyncLogEntry("InitiateBulkUpload");
                        // SyncManager_ProccessUploadComplete is written first in the &&
                        // expression, so it runs even when the upload returned false. It makes the
                        // result false on a recorded sync error or on cancellation, and performs
                        // the cancellation cleanup.
                        retVal = API3BulkUpload(_project, _mediaToUpload, _options, state);
                        retVal = SyncManager_ProccessUploadComplete() && retVal;
                    }
                }
                catch (Exception ex)
                {
                    // Cleanup for any failure. With a known tree id the sync for that tree is
                    // removed; otherwise the mappings are cleared and validation is marked
                    // canceled. The error is stored on the sync manager, and a non-null state is
                    // saved once more.
                    SyncLog.AddLogEntry(ex, "Failed to upload project");
                    retVal = false;

                    // TreeId is written by API3BulkUpload once the tree exists. The else branch
                    // covers a missing state as well as a zero id.
                    if (state?.TreeId > 0)
                    {
                        try
                        {
                            _syncManager.RemoveSync(treeId: state.TreeId);
                        }
                        catch { }
                    }
                    else
                    {
                        _syncManager.ClearMappings();
                        Settings.Default.SyncValidateState = SyncValidateState.ValidatingCanceled;
                    }
                    _syncManager.Error = ex;
                    if (state != null)
                    {
                        _syncManager.UpdateFtmState(state, true, false);
                    }
                    // Only a 429 is rethrown, which faults the returned task. Every other error
                    // ends with a false result, and the finally block runs in both cases.
                    if(API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        throw;
                    }
                }
                finally
                {
                    // Runs on every exit from the try, including the rethrown 429. The user agent
                    // is restored, the critical operation state set during the upload is cleared,
                    // and ExecutionDone reports retVal, which is false after any caught failure.
                    ResetInitialUploadRequest();
                    ApplicationExecutionState.Instance.ResetCriticalOperationState();
                    ExecutionDone?.Invoke(this, retVal);
                }

                return retVal;
            }, _cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);
            // NOTE: If user calls _cts.Cancell() by this time and threadpool has not yet started perform the task
            // the tast will never execute and never be canceled, because his state is still NEW not CANCELLED. So we need to handl this situation
            if (_cancellationToken.IsCancellationRequested)
                ExecutionDone?.Invoke(this, false);
            return task;
        }

        /// <summary>
        /// The request is never sent; it exists only to call SetFenberaInitialUploadUserAgent.
        /// ResetInitialUploadRequest calls SetDefaultUserAgent in ExecuteAsync's finally block, so
        /// this pairing holds on every exit path.
        /// </summary>
        private void InitInitialUploadRequest()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(LocationProvider.Current.FenberaURL);
            request.SetFenberaInitialUploadUserAgent();
        }

        private void ResetInitialUploadRequest()
        {
            HttpWebRequest request = (HttpWebRequest)WebRequest.Create(LocationProvider.Current.FenberaURL);
            request.SetDefaultUserAgent();
        }

        /// <summary>
        /// Runs the stages in order. It deletes a leftover temporary tree, uploads media files and
        /// creates the tree. It then attaches media, uploads repositories, sources and source-title
        /// fixes, empty persons, citations and person updates. After the failed-person rounds come
        /// crops, the root person and the final tree update, then the mapping import and the state
        /// save. Later stages read maps filled by earlier ones. Returns true only when the run was
        /// not cancelled and the new tree's attributes could be read back.
        /// </summary>
        private bool API3BulkUpload(Project project, List<MediaUploaded> mediaToUpload, SyncImportOptions options, FtmSyncState syncState)
        {
            // A null state means nothing has been sent yet. The log line gets a fresh GUID prefix
            // and the method returns false.
            bool isSyncProcStarted = syncState != null;
            if (!isSyncProcStarted)
            {
                SyncLog.AddLogEntry($"{Guid.NewGuid().ToString()}API3BulkUpload: syncState is null ");
                return isSyncProcStarted;
            }

            // Start time, project file and last sync time are stamped before any request. The end
            // time and final status are written after the mapping import.
            syncState.SyncStart = DateTime.UtcNow;
            syncState.ProjectFile = options.FtmFullFilename;
            syncState.LastSync = project.ProjectModificationDate;

            // One writer carries ids from stage to stage: the media map, the created tree id,
            // MapGid and the fact-to-citation maps are stored on it. Each Create builder below is
            // called repeatedly until it returns null, and ClearIndex is called before each such
            // series.
            AP3TreesDataWriter writer = new AP3TreesDataWriter(SchemaType.Trees3);

            // With no settings object, no new FTMSyncID is written, and the person update stage
            // reads whatever GetSettings returns then.
            FtmSyncSetting ftmSetting = _syncManager?.GetSettings();
            if (ftmSetting != null)
            {
                // Each upload gets a fresh FTMSyncID, which MakeUpdatePersonItemsFenberaTree
                // reads back as the session ID for person updates.
                ftmSetting.FTMSyncID = System.Guid.NewGuid().ToString();
                _syncManager.SetSetting(ftmSetting);
            }
            bool need429Retry = false;
            // A nonzero id was saved by SaveAncTemporaryTreeID during an upload that did not reach
            // its final RemoveAncTemporaryTreeID. That tree is deleted before a new one is
            // created.
            long oldTreeID = GetAncTemporaryTreeID();
            if (oldTreeID != 0)
            {
                // Every request in this class follows this pattern. While the throttle manager
                // reports a delay, the thread blocks in Notify429Fenbera; then the request is
                // sent. On a 429 concurrency shrinks and the loop runs again, and any other
                // outcome ends the loop. The throttle check sits inside the loop so each resend
                // waits out the new delay.
                do
                {
                    need429Retry = false;
                    var delayTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                    {
                        Notify429Fenbera();
                    }

                    // Cancellation skips the delete and leaves the stored id for a later run.
                    if (_cancellationToken.IsCancellationRequested)
                        break;
                    try
                    {
                        var deleteProvider = new DeleteTreesServiceProvider(new long[] { oldTreeID });
                        var response = deleteProvider.SendRequest();
                        if (response != null)
                        {
                            // Only error code 0 clears the stored id. A nonzero code keeps it, so
                            // the next upload tries this delete again.
                            if (response.ErrorCode == 0)
                            {
                                RemoveAncTemporaryTreeID(oldTreeID);
                            }
                        }
                    }
                    catch (Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            need429Retry = true;
                            DecreaseTaskCounts();
                        }
                        else
                        {
                            // Any non-429 exception also clears the stored id, so a tree that
                            // cannot be deleted is not retried by every later upload.
                            RemoveAncTemporaryTreeID(oldTreeID);
                        }
                    }
                } while (need429Retry);
            }
            // The media file stage runs only without cancellation. Its IncrementTotalProgress is
            // inside this block, so a cancelled run skips this step count.
            if (!_cancellationToken.IsCancellationRequested)
            {
                // With a null list the label is shown with a maximum of 0. Otherwise it reads 0 of
                // the list's count and the maximum is that count.
                if (mediaToUpload == null)
                {
                    SetupCurrentProgress(GlobalStrings.UploadingMediaFiles, 0, false);
                }
                else
                {
                    SetupCurrentProgress(string.Format(GlobalStrings.UploadMediaFilesFormatter, 0, mediaToUpload.Count), mediaToUpload.Count, false);
                }
                // Cleared so that a second run on the same instance reports only its own failures.
                _mediaFilesErrors.Clear();
                var uploadedMediaList = new Dictionary<string, string>();
                var failedMediaIDs = new List<Tuple<int, Exception>>();
                // The uploader fills failedMediaIDs with (media id, exception) pairs and
                // uploadedMediaList with entries for the files it uploaded. project is passed by
                // reference and may be replaced.
                ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs, uploadedMediaList);

                if (failedMediaIDs.Count > 0)
                {
                    // Only failures whose id appears in mediaToUpload are recorded, each once,
                    // with the path of the first entry carrying that id.
                    foreach (var item in failedMediaIDs)
                    {
                        if (mediaToUpload.Any(m => m.Id == item.Item1) && !_mediaFilesErrors.ContainsKey(item.Item1))
                        {
                            _mediaFilesErrors.Add(item.Item1, new Tuple<Exception, string>(item.Item2, mediaToUpload.First(m => m.Id == item.Item1).Path));
                        }
                    }
                }

                // The uploaded-media map is stored on the writer before CreateAddTreeRequest and
                // the media attach requests are built.
                writer.MediaIDAmt = uploadedMediaList;
                IncrementTotalProgress();
            }

            // From here until ExecuteAsync's finally block the application is marked as being in a
            // critical operation.
            ApplicationExecutionState.Instance.SetCriticalOperationState();

            // Throttling met while media files were uploading lowered the cap, and the tree stages
            // start again from the full value.
            _max_tasks_count = MAX_TASK_COUNT;

            // Creating the tree has no known count, so the detailed bar is put into unknown-count
            // mode with a nominal maximum of 100.
            SetupCurrentProgress(GlobalStrings.CreatingYourFamilyTreeOnFenbera, 100, true);

            // The create-tree request is rebuilt on each attempt. This loop sits before the try
            // that deletes the tree on failure, since no tree exists yet, so its non-429 errors go
            // straight to ExecuteAsync's catch.
            do
            {
                need429Retry = false;

                var delayTime = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                {
                    Notify429Fenbera();
                }

                if (_cancellationToken.IsCancellationRequested)
                    break;
                API3AddTreesRequest createTreeRequest = writer.CreateAddTreeRequest(project, options);

                var createTreeProvider = new CreateTreeServiceProvider(createTreeRequest);
                createTreeProvider.IsDownloadInformation = false;
                try
                {
                    var response = createTreeProvider.SendRequest();
                    // A null response or any top-level error counts as failure. Request and
                    // response are logged under one GUID and the response is thrown as
                    // API3ResponseException into the catch below.
                    if (response != null && (response.Errors == null || !response.Errors.Any()))
                    {
                    }
                    else
                    {
                        Guid guiderror = Guid.NewGuid();
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error creating tree request: " + createTreeRequest?.ToJson() ?? string.Empty);
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error creating tree response: " + response?.ToJson() ?? string.Empty);
                        throw new API3ResponseException(response);
                    }

                    // WriteData reads the response into the writer, which is where writer.TreeID
                    // comes from. The id is copied into the state and saved at once.
                    var dataProvider = new API3ProvideData(project, response);

                    writer.WriteData(dataProvider);

                    syncState.TreeId = writer.TreeID;

                    // lets save TreeId to the database so our application can fetch sync status later
                    _syncManager.UpdateFtmState(syncState, false, true);
                }
                catch (Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        need429Retry = true;
                        DecreaseTaskCounts();
                    }
                    else
                    {
                        throw;
                    }
                }
            } while (need429Retry);

            IncrementTotalProgress();

            // The new tree id is persisted as the temporary marker right after creation. A run
            // that stops before the mapping import leaves this id behind, and the next upload
            // deletes that tree first.
            SaveAncTemporaryTreeID(writer.TreeID);

            // Declared outside the try because the mapping import after it needs the attribute ids
            // returned by the person updates.
            Dictionary<string, string> mapAttributeIdMap = new Dictionary<string, string>();

            try // catching exceptions to remove tree in the catch block if there are errors on upload process
            {
                // These maps chain the stages. repositoriesIdDbIdMap feeds CreateSources,
                // sourceGidAMT feeds the citation builders, and factCitationsDic and
                // factCitationsDeleted go to the writer before the person updates.
                // peopleWithMediaGids collects gids of persons whose citations or updates failed,
                // for the failed-person rounds.
                Dictionary<string, Gid> mapSourceAMTGid = new Dictionary<string, Gid>();
                Dictionary<string, string> repositoriesIdDbIdMap = new Dictionary<string, string>();
                Dictionary<string, string> sourceGidAMT = new Dictionary<string, string>();
                Dictionary<string, string> citationGidToDbIdMap = new Dictionary<string, string>();
                Dictionary<string, List<Tuple<string, string, int>>> factCitationsDic = new Dictionary<string, List<Tuple<string, string, int>>>();
                Dictionary<string, List<string>> factCitationsDeleted = new Dictionary<string, List<string>>();
                Dictionary<string, Gid> mapPersonAMTGid = new Dictionary<string, Gid>();
                HashSet<Gid> peopleWithMediaGids = new HashSet<Gid>();
                writer.ClearIndex();
                writer.Project = project;
                long requestCount = 0;
                int totalCount = 0;
                // needClean turns true when creating empty persons hits an error. It makes the
                // final stage look for and delete leftover placeholder persons.
                bool needClean = false;

                // Skipped when cancelled or when the project has no artifacts. The step count
                // below advances either way.
                if (!_cancellationToken.IsCancellationRequested && (project.Artifacts != null) && project.Artifacts.Count > 0)
                {
                    // Unknown-count mode with the artifact count as maximum. Each batch adds its
                    // returned gid count to the counter.
                    SetupCurrentProgress(GlobalStrings.BulkUploadAttachingMedia, project.Artifacts.Count, true);
                    writer.ClearIndex();
                    var createMediaRequest = writer.CreateOrModifyMediaRequest(project.Artifacts, null);

                    // Set when OnErrorAttachingMedia could not attach an item even on its own. The
                    // batch loop stops, and the exception below sends control to the catch that
                    // deletes the tree.
                    bool needEmergencyStop = false;

                    while (createMediaRequest != null)
                    {
                        if (_cancellationToken.IsCancellationRequested)
                            break;

                        // Reset per batch. It ends as the GidMap count, and
                        // IncrementCurrentProgressByValue adds 1 instead when it stays 0.
                        totalCount = 0;

                        UpdateContainerResponse mediaResponse = null;
                        do
                        {
                            need429Retry = false;
                            var delayTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                            {
                                Notify429Fenbera();
                            }

                            // Cleared before each attempt, so a retried send cannot leave a
                            // response from an earlier attempt.
                            mediaResponse = null;
                            var provMakeMediaRequest = new UpdateContainerProvider(createMediaRequest);
                            provMakeMediaRequest.IsDownloadInformation = false;
                            try
                            {
                                mediaResponse = provMakeMediaRequest.SendRequest();
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    need429Retry = true;
                                    DecreaseTaskCounts();
                                }
                                else
                                {
                                    // A non-429 exception is logged and then treated like a failed
                                    // response, so the batch falls through to the one-by-one
                                    // attach below.
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error attaching Media to Tree request:" + createMediaRequest.ToJson());
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error attaching Media to Tree response:" + mediaResponse?.ToJson() ?? string.Empty);
                                    mediaResponse = null;
                                }
                            }
                        } while (need429Retry);
                        if (mediaResponse?.AddMediaResponse != null && mediaResponse.AddMediaResponse.ErrorCode == 0)
                        {
                        }
                        else
                        {
                            // This extra log runs only for a nonzero error code.
                            if ((mediaResponse?.AddMediaResponse?.ErrorCode ?? 0) != 0)
                            {
                                Guid guiderror = Guid.NewGuid();
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error attaching Media to Tree request : " + createMediaRequest.ToJson() ?? string.Empty);
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error attaching Media to Tree response : " + mediaResponse?.ToJson() ?? string.Empty);
                            }
                            // Every failed batch gets a one-by-one attempt, whether the response
                            // was null, carried an error code or came from an exception.
                            needEmergencyStop = OnErrorAttachingMedia(createMediaRequest);
                            if (needEmergencyStop)
                                break;
                        }
                        if (mediaResponse?.GidMap != null)
                            totalCount = mediaResponse.GidMap.Count();

                        // The next batch is built only after this one is handled. A null request
                        // ends the loop.
                        createMediaRequest = writer.CreateOrModifyMediaRequest(project.Artifacts, null);

                        IncrementCurrentProgressByValue(totalCount);
                    }

                    if (needEmergencyStop)
                        throw new Exception("Media attach to Tree Error");
                }

                IncrementTotalProgress();

                // Repositories and sources share one detailed bar, so its maximum is their
                // combined count. A null list counts 0.
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, (project.Sources?.Count ?? 0) + (project.Repositories?.Count ?? 0));


                if (!_cancellationToken.IsCancellationRequested && project.Repositories != null && project.Repositories.Count > 0)
                {
                    requestCount = 0;

                    // Filled across all batches and applied to the project once the loop ends.
                    Dictionary<string, Gid> mapRepositoryAMTGid = new Dictionary<string, Gid>();

                    writer.ClearIndex();
                    API3UpdateContainerRequest createRepoRequest = writer.CreateRepositories(project.Repositories);

                    while (createRepoRequest != null)
                    {
                        if (_cancellationToken.IsCancellationRequested)
                        {
                            // A cancelled repository stage marks the result false and stops. The
                            // stages after it check the token themselves.
                            isSyncProcStarted = false;
                            break;
                        }

                        // A batch with no repositories is not sent, but it still counts as a
                        // request and moves the bar by 1.
                        if (createRepoRequest.Container?.Repositories?.Count > 0)
                        {
                            do
                            {
                                need429Retry = false;
                                var delayTime = TimeSpan.Zero;
                                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                                {
                                    Notify429Fenbera();
                                }

                                // Reset on each attempt, so only the gid count of the send that
                                // succeeded reaches the progress bar.
                                totalCount = 0;
                                try
                                {
                                    var provMakeCitationRequest = new UpdateContainerProvider(createRepoRequest);
                                    provMakeCitationRequest.IsDownloadInformation = false;
                                    var response = provMakeCitationRequest.SendRequest();
                                    if (response != null)
                                    {
                                        if (response.AddCitationRepositoriesResponse != null
                                            && (response.AddCitationRepositoriesResponse.Errors == null || !response.AddCitationRepositoriesResponse.Errors.Any())
                                            && (response.Errors == null || !response.Errors.Any()))
                                        {
                                        }
                                        else
                                        {
                                            Guid guiderror = Guid.NewGuid();
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading repositories request:" + createRepoRequest.ToJson());
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading repositories response: " + (response.AddCitationRepositoriesResponse?.ToJson() ?? response.ToJson() ?? string.Empty));
                                            // Unless classified as a 429, this exception leaves
                                            // through the catch below and reaches the handler that
                                            // deletes the tree.
                                            throw new API3ResponseException(response.AddCitationRepositoriesResponse);
                                        }

                                        if ((response.AddCitationRepositoriesResponse.GidMap?.Count ?? 0) > 0)
                                        {
                                            foreach (KeyValuePair<string, Gid> gidMapItem in response.AddCitationRepositoriesResponse.GidMap)
                                            {
                                                // Dictionary.Add throws when a key comes back in a
                                                // second batch, which also aborts the upload and
                                                // deletes the tree.
                                                mapRepositoryAMTGid.Add(gidMapItem.Key, gidMapItem.Value);
                                                totalCount += 1;
                                            }
                                        }

                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                    {
                                        need429Retry = true;
                                        DecreaseTaskCounts();
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            } while (need429Retry);
                        }

                        requestCount++;

                        createRepoRequest = writer.CreateRepositories(project.Repositories);

                        IncrementCurrentProgressByValue(totalCount);
                    }

                    // Writes the returned gids into the project's repositories and fills
                    // repositoriesIdDbIdMap, which CreateSources reads to link sources to their
                    // repositories.
                    writer.UpdateProjectRepositories(mapRepositoryAMTGid, ref project, ref repositoriesIdDbIdMap);
                }

                IncrementTotalProgress();

                if (!_cancellationToken.IsCancellationRequested && project.Sources != null && project.Sources.Count > 0)
                {
                    requestCount = 0;

                    mapSourceAMTGid = new Dictionary<string, Gid>();


                    writer.ClearIndex();

                    var createSourcesRequest = writer.CreateSources(project.Sources, repositoriesIdDbIdMap);

                    while (createSourcesRequest != null)
                    {
                        totalCount = 0;

                        if (createSourcesRequest.Container?.Sources?.Count > 0)
                        {
                            // Cancellation is checked only for non-empty batches. An empty batch
                            // just moves on to the next builder call.
                            if (_cancellationToken.IsCancellationRequested)
                            {
                                isSyncProcStarted = false;
                                break;
                            }

                            do
                            {
                                need429Retry = false;

                                var delayTime = TimeSpan.Zero;
                                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                                {
                                    Notify429Fenbera();
                                }

                                try
                                {
                                    //Call API to create Sources batch for current source record
                                    var provSourceRequest = new UpdateContainerProvider(createSourcesRequest);
                                    provSourceRequest.IsDownloadInformation = false;
                                    var responseSourcesResponse = provSourceRequest.SendRequest();
                                    if (responseSourcesResponse != null)
                                    {
                                        if (responseSourcesResponse.AddCitationSourcesResponse != null
                                            && (responseSourcesResponse.AddCitationSourcesResponse.Errors == null || !responseSourcesResponse.AddCitationSourcesResponse.Errors.Any())
                                            && (responseSourcesResponse.Errors == null || !responseSourcesResponse.Errors.Any()))
                                        {
                                        }
                                        else
                                        {
                                            Guid guiderror = Guid.NewGuid();
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading sources request: " + createSourcesRequest.ToJson());
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading sources response: " + (responseSourcesResponse.AddCitationSourcesResponse?.ToJson() ?? responseSourcesResponse.ToJson() ?? string.Empty));
                                            throw new API3ResponseException(responseSourcesResponse.AddCitationSourcesResponse);
                                        }

                                        if ((responseSourcesResponse.AddCitationSourcesResponse.GidMap?.Count ?? 0) > 0)
                                        {
                                            //Get IDs created by response
                                            foreach (KeyValuePair<string, Gid> gidMapItem in responseSourcesResponse.AddCitationSourcesResponse.GidMap)
                                            {
                                                // As with repositories, a key repeated across
                                                // batches makes Add throw and aborts the upload.
                                                mapSourceAMTGid.Add(gidMapItem.Key, gidMapItem.Value);
                                                totalCount += 1;
                                            }
                                        }
                                    }
                                }
                                catch (Exception ex)
                                {
                                    // A 429 sends the batch again. Any other error aborts the
                                    // upload and deletes the tree.
                                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                    {
                                        need429Retry = true;
                                        DecreaseTaskCounts();
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            } while (need429Retry);
                        }

                        //Get new source batch
                        createSourcesRequest = writer.CreateSources(project.Sources, repositoriesIdDbIdMap);

                        requestCount++;

                        IncrementCurrentProgressByValue(totalCount);
                    }

                    // Copies the created source gids into the project and fills sourceGidAMT,
                    // which the citation builders read to point citations at their sources.
                    writer.UpdateProjectSources(mapSourceAMTGid, ref project, ref sourceGidAMT);

                    // Sends follow-up requests that set titles on the sources just created. It
                    // runs only inside this stage, so a project without sources skips it.
                    FixSourcesTitles(mapSourceAMTGid, writer, project.Sources, _cancellationToken, ref requestCount);
                }

                IncrementTotalProgress();

                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    // Creates an empty person on the tree for each project person. The returned
                    // gid map becomes writer.MapGid, which the failed-person rounds and the final
                    // cleanup check read, and the attribute map becomes MapAtrributEmptyToClean.
                    SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People.Count);

                    var uploadResult = MakeEmptyPersonItemsFenberaTree(project.People, writer, ref needClean, GlobalStrings.BulkUploadCreateEmptyPeople);

                    mapPersonAMTGid = uploadResult.Item1;
                    writer.MapGid = mapPersonAMTGid;
                    writer.MapAtrributEmptyToClean = uploadResult.Item2;
                }

                IncrementTotalProgress();

                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    // All citation batches are built first and queued, then uploaded by parallel
                    // workers. Each entry pairs a citation request with an optional media request
                    // that the builder fills through its ref parameter.
                    ConcurrentQueue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> listOfRequests = new ConcurrentQueue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>>();
                    Dictionary<string, Gid> mapCitationAMTGid = new Dictionary<string, Gid>();
                    Dictionary<string, string> mapCitationAttributeIdMap = new Dictionary<string, string>();
                    Dictionary<string, string> citationsIDDbIdMap = new Dictionary<string, string>();

                    requestCount = 0;

                    writer.ClearIndex();

                    API3UpdateContainerRequest createCitationsMediaRequest = null;

                    var createCitationsRequest = writer.CreatePersonCitations(project.People, sourceGidAMT, ref mapCitationAttributeIdMap, ref createCitationsMediaRequest, ref citationsIDDbIdMap);

                    while (createCitationsRequest != null)
                    {
                        listOfRequests.Enqueue(new Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>(createCitationsRequest, createCitationsMediaRequest));

                        requestCount++;

                        // Reset before each builder call, so a batch without media does not reuse
                        // the media request of the previous batch.
                        createCitationsMediaRequest = null;
                        createCitationsRequest = writer.CreatePersonCitations(project.People, sourceGidAMT, ref mapCitationAttributeIdMap, ref createCitationsMediaRequest, ref citationsIDDbIdMap);
                    }

                    // The returned map holds the created citation gids. Persons whose citations
                    // could not be created are added to peopleWithMediaGids.
                    mapCitationAMTGid = MakeCitationsInItemsFenberaTree(listOfRequests, peopleWithMediaGids, GlobalStrings.BulkUploadCitations);

                    // Writes the created citation gids into the project and produces the
                    // fact-to-citation maps that the person update stage hands to the writer.
                    writer.UpdateProjectCitations(mapCitationAMTGid, mapCitationAttributeIdMap, ref project, ref citationGidToDbIdMap, ref factCitationsDic, ref factCitationsDeleted);
                }

                IncrementTotalProgress();

                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People.Count);
                    writer.ClearIndex();
                    // The fact-to-citation maps from the citation stage are set on the writer
                    // before the person requests are built from them.
                    writer.FactToCitations = factCitationsDic;
                    writer.FactToCitationsDeleted = factCitationsDeleted;

                    // The attribute id map returned here is applied to the project before the
                    // mapping import. Persons failing here are added to peopleWithMediaGids as
                    // well.
                    mapAttributeIdMap = MakeUpdatePersonItemsFenberaTree(project.People, writer, peopleWithMediaGids, GlobalStrings.BulkUploadPeople);
                }

                IncrementTotalProgress();

                UpdateStepText(GlobalStrings.UploadingDataToFenbera);

                if (!_cancellationToken.IsCancellationRequested)
                {
                    // Each round deletes and re-uploads the failed persons and returns those that
                    // failed again. An empty or null result ends the loop, and a fourth pass
                    // throws, which deletes the tree. For example, a first round returning 2 gids
                    // and a second returning none ends after two rounds without error.
                    int retriesCount = 0;
                    while ((peopleWithMediaGids?.Count ?? 0) > 0)
                    {
                        if (_cancellationToken.IsCancellationRequested)
                            break;
                        if (retriesCount >= MAX_FAIL_COUNT)
                        {
                            SyncLog.AddLogEntry(Guid.NewGuid().ToString() + " Fails Retry count > MAX_FAIL_COUNT ");
                            throw new RestServiceProviderException(new Exception("Fails Retry count > MAX_FAIL_COUNT "), "");
                        }
                        bool needCleanFailed = false;
                        retriesCount++;
                        peopleWithMediaGids = ProcessFailedPersons(peopleWithMediaGids, writer, project, sourceGidAMT, mapAttributeIdMap, ref needCleanFailed);
                        // needClean is only ever switched to true here, so a true from the first
                        // empty-person stage survives the rounds.
                        if ((!needClean) && needCleanFailed) needClean = true;
                    }

                }

                if (!_cancellationToken.IsCancellationRequested)
                {
                    // Crop tags are sent after the failed-person rounds. Any non-429 error aborts
                    // the upload and deletes the tree.
                    ProcessTags(writer, project);
                }

                if (!_cancellationToken.IsCancellationRequested && !string.IsNullOrWhiteSpace(project.RootPerson))
                {
                    // The root person request is sent only when a tree exists. Its response is not
                    // inspected; only an exception counts as failure.
                    if (writer.TreeID != 0)
                    {
                        // Built once and resent unchanged on each 429 retry.
                        API3UpdateContainerRequest updateRootPersonRequest = writer.GetUpdateRootPersonRequst(project.RootPerson);
                        do
                        {
                            need429Retry = false;
                            var delayTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                            {
                                Notify429Fenbera();
                            }
                            var rootPersonProvider = new UpdateContainerProvider(updateRootPersonRequest);
                            try
                            {
                                rootPersonProvider.SendRequest();
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    need429Retry = true;
                                    DecreaseTaskCounts();
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        } while (need429Retry);
                    }
                }

                IncrementTotalProgress();

                if (!_cancellationToken.IsCancellationRequested)
                {
                    if (writer.TreeID != 0)
                    {
                        // Placeholder persons are searched for and deleted only if an empty-person
                        // batch reported an error and MapGid holds entries.
                        if (needClean)
                        {
                            if ((writer.MapGid?.Count ?? 0) > 0)
                                DeleteFailedEmptyPersons(writer.TreeID);
                        }

                        // Built once before the loop and resent unchanged on each 429 retry.
                        API3UpdateContainerRequest updateTreeRequest = writer.GetUpdateTreeRequest(project, options);
                        do
                        {
                            need429Retry = false;
                            var delayTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                            {
                                Notify429Fenbera();
                            }

                            var updateTreeProvider = new UpdateContainerProvider(updateTreeRequest);

                            try
                            {
                                var response = updateTreeProvider.SendRequest();
                                // When response.Errors is present, its emptiness decides alone.
                                // Only when it is null are the UpdateTreesResponse errors
                                // consulted, and null for both counts as success.
                                if (response != null && !(response.Errors?.Any() ?? response.UpdateTreesResponse?.Errors?.Any() ?? false))
                                {
                                }
                                else
                                {
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error updating tree service request: " + updateTreeRequest.ToJson());
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error updating tree service response: " + (response?.UpdateTreesResponse?.ToJson() ?? response?.ToJson() ?? string.Empty));
                                    throw new API3ResponseException(response);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    need429Retry = true;
                                    DecreaseTaskCounts();
                                }
                                else
                                {
                                    throw;
                                }
                            }
                        } while (need429Retry);
                    }
                }

                IncrementTotalProgress();
            }
            catch (Exception)
            {
                // Deletes the half-built tree, retrying only on 429 and ignoring other delete
                // errors, then rethrows the original exception to ExecuteAsync. The temporary id
                // is removed only when the delete returns code 0; otherwise it stays for the next
                // upload.
                if (writer.TreeID > 0)
                {
                    do
                    {
                        need429Retry = false;
                        var delayTime = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                        {
                            Notify429Fenbera();
                        }
                        try
                        {
                            var delteProvider = new DeleteTreesServiceProvider(new long[] { writer.TreeID });
                            var delResponse = delteProvider.SendRequest();
                            if (delResponse != null)
                            {
                                if (delResponse.ErrorCode == 0)
                                {
                                    RemoveAncTemporaryTreeID(writer.TreeID);
                                }
                            }
                        }
                        catch (Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                need429Retry = true;
                                DecreaseTaskCounts();
                            }
                        }
                    } while (need429Retry);
                }
                throw;
            }

            // The import handlers are attached only around the import, so its progress flows into
            // this upload's bars, and they are detached right after. Skipped on cancellation,
            // together with the temporary id removal.
            if (!_cancellationToken.IsCancellationRequested)
            {
                _syncManager.MappingsImportProgress += SyncManager_MappingsImportProgress;
                _syncManager.MappingsImportStarting += SyncManager_MappingsImportStarting;

                // Called after the handlers are attached, so any MappingsImportStarting event it
                // raises is counted by this instance.
                _syncManager.OnMappingsImportStarting(syncState);
                // Applies the attribute id map from the person updates to the project before
                // ImportMappingsBulk reads it.
                writer.UpdateProject(mapAttributeIdMap, ref project);
                _syncManager.ImportMappingsBulk(project);
                _syncManager.MappingsImportStarting -= SyncManager_MappingsImportStarting;
                _syncManager.MappingsImportProgress -= SyncManager_MappingsImportProgress;
                // The temporary id is cleared only after the mappings are imported. A cancelled
                // run keeps it, and the next upload deletes that tree.
                RemoveAncTemporaryTreeID(writer.TreeID);
            }

            IncrementTotalProgress();

            _syncManager.BulkClearIsTeplate();

            // From here the result depends only on cancellation and on whether the tree attributes
            // can be read back.
            isSyncProcStarted = !_cancellationToken.IsCancellationRequested;

            // The final state fields are written even for a cancelled run. UpdateSyncState below
            // saves them with the finished flag equal to the result so far.
            syncState.HintsSyncState = HintsSyncState.Updating;
            syncState.IsSyncing = true;
            syncState.Status = new SyncStatus() { State = SyncState.FinishedSyncing };
            syncState.SyncEnd = DateTime.UtcNow;
            syncState.TaskType = SyncType.Trees;
            syncState.LastSync = project.ProjectModificationDate;

            UpdateSyncState(syncState, isSyncProcStarted);

            MemberTreeAttributes treeAttributes = null;

            // The tree's attributes are fetched back. A null answer turns the result false;
            // otherwise the tree's modification date is recorded in the state.
            if (isSyncProcStarted)
            {
                treeAttributes = this._syncManager.GetTreeAttributes(syncState.TreeId, true);
                if (treeAttributes != null)
                {
                    syncState.TreeModified = treeAttributes.DateModified;
                }
                else
                {
                    isSyncProcStarted = false;
                }
            }

            // Saved a second time, now with the finished flag set, so TreeModified reaches the
            // sync manager and both stores.
            UpdateSyncState(syncState, true);

            if (isSyncProcStarted)
            {
                _syncManager.ValidateSyncState(treeAttributes, syncState);
            }

            // Failed media files are only logged as warnings and do not change the result. Id 0 is
            // skipped, and a missing database record logs a placeholder file name.
            if (_mediaFilesErrors.Count > 0 && _dbFrom != null)
            {
                foreach (var mediaIDs in _mediaFilesErrors)
                {
                    if (mediaIDs.Key != 0)
                    {
                        var mFile = _dbFrom.DbMediaFileManager.Get(mediaIDs.Key);

                        AddSyncLogEntry(string.Format("Warning!!! Adding Media failed {0} : {1}",
                            mFile?.FileName ?? "Can't get media Filename",
                            mediaIDs.Value?.Item1?.Message ?? "Empty message Error"));
                    }
                }
            }

            return isSyncProcStarted;
        }

        /// <summary>
        /// Builds a map from each source's AmtId to its title and database id, then sends the
        /// writer's title-fix batches until the builder returns null. A duplicate AmtId throws
        /// ArgumentException, which aborts the upload and deletes the tree. Non-429 send errors are
        /// ignored, so a failed batch keeps its original titles, and requestCount only counts
        /// batches.
        /// </summary>
        private void FixSourcesTitles(Dictionary<string, Gid> sourceGid, AP3TreesDataWriter writer, List<Source> sources, CancellationToken cancellationToken, ref long requestCount)
        {
            if ((sourceGid != null) && sourceGid.Any())
            {
                var amtIdToSourceTitle = new Dictionary<string, (string title, string dbId)>();
                foreach (var source in sources.Where(x => !string.IsNullOrEmpty(x.AmtId)))
                {
                    if (!amtIdToSourceTitle.TryGetValue(source.AmtId, out  var titleAndDbId))
                    {
                        // The entry stored is (source.Title, source.DatabaseId). The assignments
                        // into titleAndDbId only supply those two values.
                        amtIdToSourceTitle.Add(source.AmtId, (titleAndDbId.title = source.Title, titleAndDbId.dbId = source.DatabaseId));
                    }
                    else
                    {
                        SyncLog.AddLogEntry("LUNAWIN23-18616: Duplication AMTID Gid issue from Fenbera");
                        throw new ArgumentException("LUNAWIN23-18616: Duplication AMTID Gid in Sources issue from Fenbera");
                    }
                }

                writer.ClearIndex();

                // The builder is given the created source gids and the title map, and is called
                // again after each batch until it returns null.
                var fixSourceTitlesRequest = writer.FixCreatedSourcesTitles(sourceGid.Values.ToList(), amtIdToSourceTitle);
                while (fixSourceTitlesRequest != null)
                {
                    if (fixSourceTitlesRequest.Container?.Sources?.Count > 0)
                    {
                        if (_cancellationToken.IsCancellationRequested)
                            break;
                        bool need429Retry = false;
                        do
                        {
                            need429Retry = false;
                            var delayTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                            {
                                Notify429Fenbera();
                            }
                            try
                            {
                                var provSourceRequest = new UpdateContainerProvider(fixSourceTitlesRequest);
                                provSourceRequest.IsDownloadInformation = true;
                                provSourceRequest.SendRequest();
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    need429Retry = true;
                                    DecreaseTaskCounts();
                                }
                            }
                        } while (need429Retry);
                    }

                    fixSourceTitlesRequest = writer.FixCreatedSourcesTitles(sourceGid.Values.ToList(), amtIdToSourceTitle);

                    requestCount++;
                }
            }
        }

        /// <summary>
        /// Sends the crop requests built from project.CropRects one after another. Each waits out
        /// the throttle and is resent after a 429. An error response or any other exception
        /// propagates and aborts the upload.
        /// </summary>
        private void ProcessTags(AP3TreesDataWriter writer, Project project)
        {
            if ((project.CropRects != null) && project.CropRects.Count > 0)
            {
                var addCropRequests = writer.UpdateOrCreateCrops(project.CropRects);

                foreach (var addCropRequest in addCropRequests)
                {
                    bool need429Retry = false;
                    do
                    {
                        need429Retry = false;
                        var delayTime = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                        {
                            Notify429Fenbera();
                        }

                        var cropProvider = new CreateMediaTagsServiceProvider(addCropRequest);
                        AddMediaTagsResponse cropResponse = null;
                        try
                        {
                            cropResponse = cropProvider.SendRequest();
                            if (cropResponse != null && (cropResponse.Errors == null || !cropResponse.Errors.Any()))
                            {
                            }
                            else
                            {
                                Guid guiderror = Guid.NewGuid();
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading crops request:" + addCropRequest.ToJson());
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error uploading crops response: " + (cropResponse?.ToJson() ?? string.Empty));
                                throw new API3ResponseException(cropResponse);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                need429Retry = true;
                                DecreaseTaskCounts();
                            }
                            else
                            {
                                throw;
                            }
                        }
                    } while (need429Retry);
                }
            }
        }
        /// <summary>
        /// One repair round for persons whose citations or updates failed. It finds the matching
        /// project people and clears their ids. It deletes the failed gids from the tree in batches
        /// of 20 and recreates empty persons. It rebuilds and uploads their citations, updates them
        /// again and merges new attribute ids into dictAttr. Returns only the persons that failed
        /// during this round.
        /// </summary>
        private HashSet<Gid> ProcessFailedPersons(HashSet<Gid> failedPersonsListIn, AP3TreesDataWriter writer, Project project, Dictionary<string, string> sourceGidAMT, Dictionary<string, string> dictAttr, ref bool needClean)
        {
            // A null result ends the caller's retry loop just like an empty set.
            if (project?.People == null || project?.People.Count == 0 || failedPersonsListIn == null || failedPersonsListIn.Count == 0)
                return null;
            if (writer == null)
                return null;
            SyncLog.AddLogEntry(string.Format("Start processing failed persons: {0}", failedPersonsListIn.Count));

            //failed empty persons
            HashSet<Gid> failedMapResultList = new HashSet<Gid>();
            //clean persons, sources, citations, facts
            HashSet<string> failedIDsList = new HashSet<string>();
            // peopleFailedList holds the project people to rebuild. failedIDsList keeps a person
            // with a repeated Id from being handled twice, and failedMapResultList above starts
            // empty to collect new failures.
            List<Person> peopleFailedList = new List<Person>();

            foreach (Person p in project.People)
            {
                // Two gid forms are built per person. The AmtId-based one is matched against the
                // failed set, and the Id-based one is the MapGid key of that person's empty
                // placeholder, removed so the recreated placeholder can take its place.
                Gid personAmtPersonGid = new Gid($"{p.AmtId}:1030:{writer.TreeID}");
                Gid personAmtEmptyPersonGid = new Gid($"{p.Id}:1:{writer.TreeID}");
                if (failedPersonsListIn.Contains(personAmtPersonGid) && !failedIDsList.Contains(p.Id))
                {
                    peopleFailedList.Add(p);
                    failedIDsList.Add(p.Id);
                    if (writer.MapGid.ContainsKey(personAmtEmptyPersonGid.V))
                    {
                        writer.MapGid.Remove(personAmtEmptyPersonGid.V);
                    }
                    // The failed gids are deleted from the tree below. Before the person is
                    // rebuilt, the AmtIds on the person and its facts, relationships, citations
                    // and media references are blanked.
                    SetEmptyAmtIDsInFailedPerson(p);
                }
            }


            //lets place around 20 empty person in one request
            int personsInOneRequestAmount = 20;
            //Delete all failed persons
            if (failedPersonsListIn.Count > 0)
            {
                // One provider is reused for every batch, and only its request is swapped.
                DeletePersonsServiceProvider delProvider = new DeletePersonsServiceProvider();
                //compose Personlists with need Amount of Person gids in each list
                List<API3DeletePersonsRequest> personsToDeleteRequests = new List<API3DeletePersonsRequest>();
                int index = 0;
                API3DeletePersonsRequest delRequest = new API3DeletePersonsRequest();
                // Gids are packed 20 per request and the remainder forms a last request. For
                // example, 45 failed gids give requests of 20, 20 and 5.
                foreach (Gid personGid in failedPersonsListIn.ToList())
                {
                    delRequest.PersonGids.Add(new MemberTreePersonGid(personGid.V));
                    index++;
                    if (index == personsInOneRequestAmount)
                    {
                        personsToDeleteRequests.Add(delRequest);
                        index = 0;
                        delRequest = new API3DeletePersonsRequest();
                    }
                }
                if (delRequest.PersonGids.Count > 0)
                {
                    // add last rest request
                    personsToDeleteRequests.Add(delRequest);
                }

                // Fallback used when a batch delete throws something other than a 429. Each gid is
                // deleted in its own request, and errors there are logged and skipped, so one bad
                // gid does not stop the others.
                Action<API3DeletePersonsRequest> deleteRequestWithRetryOneByOne = (requestToDelete) =>
                {
                    if (requestToDelete != null)
                    {
                        foreach (MemberTreePersonGid personGid in requestToDelete.PersonGids)
                        {
                            bool need429Retry = false;
                            do
                            {
                                need429Retry = false;

                                var delayTime = TimeSpan.Zero;
                                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                                {
                                    Notify429Fenbera();
                                }

                                var delRequestPersons = new API3DeletePersonsRequest()
                                {
                                    PersonGids = new List<MemberTreePersonGid> { personGid }
                                };

                                var oneDelProvider = new DeletePersonsServiceProvider();
                                oneDelProvider.IsDownloadInformation = true;


                                DeletePersonsResponse response = null;

                                oneDelProvider.PersonsRequest = delRequestPersons;
                                //send request
                                try
                                {
                                    // An error response is turned into an exception so it takes
                                    // the same logging path as a thrown error.
                                    response = oneDelProvider.SendRequest();
                                    if (response != null && (response.Errors == null || !response.Errors.Any()))
                                    {
                                    }
                                    else
                                    {
                                        throw new RestServiceProviderException(new Exception("Error response delete one by one person"), "");
                                    }
                                }
                                catch (Exception ex)
                                {
                                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                    {
                                        need429Retry = true;
                                        DecreaseTaskCounts();
                                    }
                                    else
                                    {
                                        Guid guiderror = Guid.NewGuid();
                                        SyncLog.AddLogEntry(guiderror.ToString() + " Error delete oneByOne Person request : " + delRequestPersons?.ToJson() ?? string.Empty);
                                        SyncLog.AddLogEntry(guiderror.ToString() + " Error delete oneByOne Person response : " + response?.ToJson() ?? string.Empty);
                                    }
                                }
                            } while (need429Retry);
                        }
                    }
                };
                //send each by 20 persons
                foreach (API3DeletePersonsRequest delRequestPersons in personsToDeleteRequests)
                {
                    // An error response on a batch is only logged. Only a thrown non-429 exception
                    // triggers the one-by-one fallback.
                    bool need429Retry = false;
                    do
                    {
                        need429Retry = false;
                        var delayTime = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                        {
                            Notify429Fenbera();
                        }

                        delProvider.PersonsRequest = delRequestPersons;
                        //send request
                        try
                        {
                            var response = delProvider.SendRequest();
                            if (response != null && (response.Errors == null || !response.Errors.Any()))
                            {
                            }
                            else
                            {
                                Guid guiderror = Guid.NewGuid();
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error delete Person request : " + delRequestPersons?.ToJson() ?? string.Empty);
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error delete Person response : " + response?.ToJson() ?? string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                need429Retry = true;
                                DecreaseTaskCounts();
                            }
                            else
                            {
                                // old behavior try one by one
                                deleteRequestWithRetryOneByOne(delRequestPersons);
                            }
                        }
                    } while (need429Retry);
                }
            }

            if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
            {
                // The bar is sized to the failed people of this round.
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, peopleFailedList.Count);


                Dictionary<string, Gid> mapResultList = new Dictionary<string, Gid>();
                var uploadResult = MakeEmptyPersonItemsFenberaTree(peopleFailedList, writer, ref needClean, GlobalStrings.BulkUploadCreateEmptyPeople);
                mapResultList = uploadResult.Item1;
                // New placeholders are merged into MapGid. ToDictionary throws if one key arrives
                // with two different gids; the removal of the failed persons' old keys above keeps
                // those keys from clashing.
                writer.MapGid = writer.MapGid.Union(mapResultList).ToDictionary(a => a.Key, a => a.Value);
                // Unlike MapGid, the clean-up map is replaced with this round's result only.
                writer.MapAtrributEmptyToClean = uploadResult.Item2;
            }

            Dictionary<string, string> citationsIdDbIdMapIgnored = new Dictionary<string, string>();
            Dictionary<string, string> mapAttributeIdMapCit = new Dictionary<string, string>();
            Dictionary<string, List<Tuple<string, string, int>>> factCitationsDic = new Dictionary<string, List<Tuple<string, string, int>>>();
            Dictionary<string, List<string>> factCitationsDeleted = new Dictionary<string, List<string>>();

            if (!_cancellationToken.IsCancellationRequested)
            {
                ConcurrentQueue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> listOfRequests = new ConcurrentQueue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>>();
                Dictionary<string, Gid> mapCitationAMTGidIgnr = new Dictionary<string, Gid>();
                Dictionary<string, string> citationsIdDbIdMap = new Dictionary<string, string>();

                writer.ClearIndex();

                API3UpdateContainerRequest createCitationsMediaRequest = null;


                // The citation builder runs over the failed people only, against the same
                // sourceGidAMT map the first pass used.
                var createCitationsRequest = writer.CreatePersonCitations(peopleFailedList, sourceGidAMT, ref mapAttributeIdMapCit, ref createCitationsMediaRequest, ref citationsIdDbIdMap);

                while (createCitationsRequest != null)
                {
                    listOfRequests.Enqueue(new Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>(createCitationsRequest, createCitationsMediaRequest));

                    createCitationsMediaRequest = null;

                    createCitationsRequest = writer.CreatePersonCitations(peopleFailedList, sourceGidAMT, ref mapAttributeIdMapCit, ref createCitationsMediaRequest, ref citationsIdDbIdMap);
                }

                // failedMapResultList started empty, so it collects only the persons failing again
                // in this round, which become the next round's input.
                mapCitationAMTGidIgnr = MakeCitationsInItemsFenberaTree(listOfRequests, failedMapResultList, GlobalStrings.BulkUploadCitations);

                writer.UpdateProjectCitations(mapCitationAMTGidIgnr, mapAttributeIdMapCit, ref project, ref citationsIdDbIdMapIgnored, ref factCitationsDic, ref factCitationsDeleted);
            }

            if (!_cancellationToken.IsCancellationRequested)
            { 
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, peopleFailedList.Count);
                writer.ClearIndex();
                // The fact-to-citation maps are local to this round and replace the writer's maps
                // from the first pass.
                writer.FactToCitations = factCitationsDic;
                writer.FactToCitationsDeleted = factCitationsDeleted;

                // New attribute ids overwrite any existing entry for the same key in the caller's
                // map.
                foreach (var item in MakeUpdatePersonItemsFenberaTree(peopleFailedList, writer, failedMapResultList, GlobalStrings.BulkUploadPeople))
                {
                    dictAttr[item.Key] = item.Value;
                }
            }
            return failedMapResultList;
        }

        /// <summary>
        /// Blanks AmtId on the person and on every fact, fact media reference, relationship,
        /// citation, citation reference, media reference and that reference's references. Only a
        /// null person is handled; its collections are walked without null checks.
        /// </summary>
        private void SetEmptyAmtIDsInFailedPerson(Person person)
        {
            if (person == null) return;

            person.AmtId = String.Empty;
            foreach (var fact in person.Facts)
            {
                fact.AmtId = String.Empty;
                foreach (var artref in fact.Artifacts)
                    artref.AmtId = String.Empty;
            }
            foreach (var relationship in person.Relationships)
                relationship.AmtId = String.Empty;

            foreach (var citation in person.Citations)
            {
                citation.AmtId = String.Empty;
                foreach (var citref in citation.References)
                    citref.AmtId = String.Empty;
            }

            foreach (var artref in person.Artifacts)
            {
                artref.AmtId = String.Empty;
                foreach(var citref in artref.AllReferences)
                {
                    citref.AmtId = String.Empty;
                }
            }
        }

        /// <summary>
        /// Finds leftover placeholder persons by listing the tree's persons with the placeholder
        /// given name as filter, 50 per page, until a page comes back empty. Those whose first
        /// given name equals the prefix exactly are kept and deleted in batches of 50. A non-429
        /// listing error is logged and ends the method with nothing deleted; a non-429 delete
        /// exception propagates.
        /// </summary>
        private void DeleteFailedEmptyPersons(long treeID)
        {
            bool need429Retry = false;
            int page = 1;
            // rows is both the page size of the listing and the size of each delete batch.
            int rows = 50;
            API3ListPersonsRequest personsRequest = new API3ListPersonsRequest();
            personsRequest.TreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeID));
            personsRequest.Options = new ListPersonOptions();
            personsRequest.Options.IncludeLiving = true;
            // The listing includes living persons and is filtered by the placeholder given name.
            personsRequest.Options.GivenName = GlobalStrings.UploadingPersonFakePrefix;
            personsRequest.Rows = rows.ToString();


            HashSet<Gid> failedPersonsGorDelete = new HashSet<Gid>();
            int personsRecieved = 0;
            // The page loop ends on the first page with no persons. A null response counts as
            // empty.
            do
            {
                personsRecieved = 0;
                personsRequest.Page = page.ToString();
                ListPersonsResponse listPersonsResponse = null;
                do
                {
                    need429Retry = false;

                    var delayTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                    {
                        Notify429Fenbera();
                    }

                    var listPersonsProvider = new BaseServiceProvider<ListPersonsRequest, ListPersonsResponse>(personsRequest, personsRequest);
                    try
                    {
                        listPersonsResponse = listPersonsProvider.SendRequest();
                    }
                    catch (Exception ex)
                    {
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            need429Retry = true;
                            DecreaseTaskCounts();
                        }
                        else
                        {
                            SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider listPersonsProvider.SendRequest(): result response contains error(s)");
                            Guid guiderror = Guid.NewGuid();
                            SyncLog.AddLogEntry(guiderror.ToString() + " " + personsRequest.ToJson());
                            if (listPersonsResponse != null)
                                SyncLog.AddLogEntry(guiderror.ToString() + " " + listPersonsResponse.ToJson());
                            // Returning here also skips deleting the placeholders found on earlier
                            // pages.
                            return; // old behavior try catch
                        }
                    }
                } while (need429Retry);


                personsRecieved += listPersonsResponse?.Container?.Persons?.Count ?? 0;
                if (personsRecieved > 0)
                {
                    foreach (var person in listPersonsResponse.Container.Persons)
                    {
                        // The set drops persons seen on more than one page.
                        if (!failedPersonsGorDelete.Contains(person.Gid))
                        {
                            string nameStr = person.Names?.FirstOrDefault()?.G;
                            if (!string.IsNullOrEmpty(nameStr))
                            {
                                // The exact comparison keeps only persons whose first given name
                                // is the prefix itself, whatever the listing filter returned.
                                if (nameStr.Equals(FTM.Shared.GlobalStrings.UploadingPersonFakePrefix))
                                {
                                    failedPersonsGorDelete.Add(person.Gid);
                                }
                            }
                        }
                    }
                }

                page++;
            } while (personsRecieved != 0);

            if (failedPersonsGorDelete.Count > 0)
            {
                DeletePersonsServiceProvider delProvider = new DeletePersonsServiceProvider();
                //compose Personlists with need Amount of Person gids in each list
                List<API3DeletePersonsRequest> personsToDeleteRequests = new List<API3DeletePersonsRequest>();
                int index = 0;
                API3DeletePersonsRequest delRequest = new API3DeletePersonsRequest();
                // Same packing as in ProcessFailedPersons, with 50 per request. For example, 120
                // placeholders give delete requests of 50, 50 and 20.
                foreach (Gid personGid in failedPersonsGorDelete.ToList())
                {
                    delRequest.PersonGids.Add(new MemberTreePersonGid(personGid.V));
                    index++;
                    if (index == rows)
                    {
                        personsToDeleteRequests.Add(delRequest);
                        index = 0;
                        delRequest = new API3DeletePersonsRequest();
                    }
                }
                if (delRequest.PersonGids.Count > 0)
                {
                    // add last rest request
                    personsToDeleteRequests.Add(delRequest);
                }
                foreach (API3DeletePersonsRequest delRequestPersons in personsToDeleteRequests)
                {
                    delProvider.PersonsRequest = delRequestPersons;
                    //send request
                    do
                    {
                        need429Retry = false;
                        var delayTime = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                        {
                            Notify429Fenbera();
                        }
                        try
                        {
                            var response = delProvider.SendRequest();
                            if (response != null && (response.Errors == null || !response.Errors.Any()))
                            {
                            }
                            else
                            {
                                Guid guiderror = Guid.NewGuid();
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error delete Person request : " + delRequestPersons?.ToJson() ?? string.Empty);
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error delete Person response : " + response?.ToJson() ?? string.Empty);
                            }
                        }
                        catch (Exception ex)
                        {
                            if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                            {
                                need429Retry = true;
                                DecreaseTaskCounts();
                            }
                            else
                            {
                                throw;
                            }
                        }
                    } while (need429Retry);
                }
            }
        }

        /// <summary>
        /// Clears the initial-upload state through ResetStateThatInitialUploadWasStarted when a
        /// settings manager exists. Without a database nothing happens.
        /// </summary>
        private void RemoveAncTemporaryTreeID(long treeID)
        {
            if (_dbFrom?.DbSettingsManager != null)
            {
                ResetStateThatInitialUploadWasStarted(_dbFrom?.DbSettingsManager);
            }
        }

        /// <summary>
        /// Stores the id as a decimal string in the database settings, which GetAncTemporaryTreeID
        /// parses back.
        /// </summary>
        private void SaveAncTemporaryTreeID(long treeID)
        {
            if (_dbFrom?.DbSettingsManager != null)
            {
                _dbFrom.DbSettingsManager.FenberaTempTree = treeID.ToString();
            }
        }

        /// <summary>
        /// Returns 0 when there is no database, the stored value is empty, or it does not parse as
        /// a long. API3BulkUpload treats 0 as no leftover tree.
        /// </summary>
        private long GetAncTemporaryTreeID()
        {
            if (_dbFrom?.DbSettingsManager != null)
            {
                var resultString = _dbFrom.DbSettingsManager.FenberaTempTree;
                if (!string.IsNullOrEmpty(resultString) && long.TryParse(resultString, out long result))
                {
                    return result;
                }
                else
                {
                    return 0;
                }
            }
            return 0;
        }


        /// <summary>
        /// Advances the step counter and reports it. Once cancellation is requested, the text
        /// switches to the cancel message.
        /// </summary>
        private void IncrementTotalProgress()
        {
            this._currentStep++;

            ExecutionProgress?.Invoke(this,
                new Tuple<int, int, string>(_totalSteps,
                    _currentStep,
                    !_cancellationToken.IsCancellationRequested ? Resources.UploadingToFenbera : GlobalStrings.CancelUploading));
        }

        /// <summary>
        /// Retries a failed batch one person per request over queueItem's [from, to). If the
        /// throttle is active before a send, or a send raises a 429, queueItem becomes a new tuple
        /// starting at the unfinished index, which the caller detects by reference; exOut is set
        /// only for the 429. Other errors, including an error response, are rethrown. Returns null
        /// when no person was created. Example: (100, 150) throttled at index 120 returns persons
        /// 100 to 119 and leaves (120, 150).
        /// </summary>
        private AddPersonsResponse AddEmptyPersonOneByOne(AP3TreesDataWriter writer, List<Person> people_in, long treeId_in, ref Tuple<int, int> queueItem, out Exception exOut)
        {
            int from_in = queueItem.Item1;
            int to_in = queueItem.Item2;

            exOut = null;//use return to set new queue item

            // Starts with empty maps. GidMap stays empty if no person was created, which becomes
            // the null return below.
            AddPersonsResponse returnResponse = new AddPersonsResponse(null, null);
            returnResponse.GidMap = new Dictionary<string, Gid>();
            returnResponse.AttributeIdMap = new Dictionary<string, string>();

            CreatePersonsServiceProvider provider = new CreatePersonsServiceProvider();

            for (int i = from_in; i < to_in; i++)
            {
                var delayTime = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                {
                    //enqueue current item index, if we can't complete current one.
                    queueItem = Tuple.Create<int, int>(i, to_in);
                    break;
                }

                // treeId_in reaches the writer as given; the caller passes 0, as the batch path
                // does. A null request ends the loop without changing queueItem.
                var createPersonsRequest = writer.CreatePersonsRequest(people_in, treeId_in, i, i + 1);

                if (_cancellationToken.IsCancellationRequested||createPersonsRequest==null)
                    break;

                provider.PersonsRequest = createPersonsRequest;
                provider.IsDownloadInformation = false;
                try
                {
                    var response = provider.SendRequest();
                    // A response counts only if it has no errors and at least one gid.
                    if (response != null && (response.Errors == null || !response.Errors.Any()) && response?.GidMap?.Count > 0)
                    {
                    }
                    else
                    {
                        Guid guiderror = Guid.NewGuid();
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error making empty person OneByOne items request: " + createPersonsRequest.ToJson());
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error making empty person OneByOne items response: " + response?.ToJson() ?? string.Empty);
                        throw new API3ResponseException(response);
                    }

                    // Only the first entry of each returned map is kept, and a key already present
                    // is skipped.
                    KeyValuePair<string, Gid> gidMapItem = response.GidMap.First();
                    if (!returnResponse.GidMap.ContainsKey(gidMapItem.Key))
                    {
                        returnResponse.GidMap.Add(gidMapItem.Key, gidMapItem.Value);
                    }

                    KeyValuePair<string, string> attribMapItem = response.AttributeIdMap.First();
                    if (!returnResponse.AttributeIdMap.ContainsKey(attribMapItem.Key))
                    {
                        returnResponse.AttributeIdMap.Add(attribMapItem.Key, attribMapItem.Value);
                    }
                }
                catch (Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        //enqueue current item index, if we can't complete current one.
                        queueItem = Tuple.Create<int, int>(i, to_in);
                        exOut = ex;

                        break;
                    }
                    else
                    {
                        throw;
                    }
                }
            }

            if (returnResponse.GidMap.Count <= 0)
                return null;

            return returnResponse;
        }


        /// <summary>
        /// Creates empty persons in intervals of 50 across parallel workers and returns the merged
        /// gid and attribute maps. Intervals sit in a concurrent queue. A worker that meets the
        /// throttle returns, and an interval hit by a 429 is queued again. The outer loop reruns
        /// the workers after a 429 or while intervals remain, and sets needClean when any batch had
        /// an error.
        /// </summary>
        private Tuple<Dictionary<string, Gid>, Dictionary<string, string>> MakeEmptyPersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer, ref bool needClean, string messageCreateEmptyPersons)
        {
            bool isNeedClean = false;
            // Workers append their maps under mapResultListLocker, and the maps are merged only
            // after all workers finish.
            List<Tuple<Dictionary<string, Gid>, Dictionary<string, string>>> mapResultList = new List<Tuple<Dictionary<string, Gid>, Dictionary<string, string>>>();
            object mapResultListLocker = new object();

            ConcurrentQueue<Tuple<int, int>> intervals = new ConcurrentQueue<Tuple<int, int>>();

            int totalPeopleCount = people.Count;
            int kCount = 50;

            // One interval per start index. For example, 120 people queue starts 0, 50 and 100,
            // with the ends taken from Utils.GetEndItem.
            for (int i = 0; i < totalPeopleCount; i += kCount)
            {
                intervals.Enqueue(Tuple.Create<int, int>(i, Utils.GetEndItem(i, kCount, totalPeopleCount)));
            }

            int createdPeople = 0;
            object lockCreatedPeople = new object();

            Action uploadAction = () =>
            {
                int from;
                int to;

                // Each worker reuses one provider for all its batches.
                CreatePersonsServiceProvider provider = new CreatePersonsServiceProvider();

                do
                {
                    from = -1;
                    to = -1;

                    var delayTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                    {
                        // A throttled worker stops instead of waiting. The outer loop waits
                        // through Notify429Fenbera and starts new workers.
                        return;
                    }

                    Tuple<int, int> queueItem = null;

                    // Count is checked first, but TryDequeue decides, and a failed dequeue ends
                    // the worker.
                    if (intervals.Count != 0 && intervals.TryDequeue(out queueItem))
                    {
                        from = queueItem.Item1;
                        to = queueItem.Item2;
                    }
                    else
                    {
                        return;
                    }

                    if (_cancellationToken.IsCancellationRequested)
                        break;

                    if (from == -1)
                        return;

                    // A null request from the writer ends this worker.
                    var createPersonsRequest = writer.CreatePersonsRequest(people, 0, from, to);

                    if (_cancellationToken.IsCancellationRequested||createPersonsRequest==null)
                        break;

                    provider.PersonsRequest = createPersonsRequest;
                    AddPersonsResponse response = null;

                    try
                    {
                        response = provider.SendRequest();

                    }
                    catch (Exception ex)
                    {
                        // On a 429 the interval is queued again and needClean is set, so the final
                        // stage looks for leftover placeholders. Any exception then ends this
                        // worker and reaches Task.WaitAll below.
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            isNeedClean = true;
                            intervals.Enqueue(queueItem);
                        }
                        throw;
                    }
                    
                    Exception exOut = null;
                    // pendingItem keeps the dequeued tuple. AddEmptyPersonOneByOne replaces
                    // queueItem only when it stops early, so a reference comparison tells whether
                    // part of the range is left.
                    var pendingItem = queueItem;

                    if (response != null && (response.Errors == null || !response.Errors.Any()))
                    {
                    }
                    else
                    {
                        isNeedClean = true;
                        Guid guiderror = Guid.NewGuid();
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error making empty person items request: " + createPersonsRequest.ToJson());
                        SyncLog.AddLogEntry(guiderror.ToString() + " Error making empty person items response: " + response?.ToJson() ?? string.Empty);
                        // A batch that fails without an exception is sent again one person per
                        // request for the same range. If that also creates nothing without
                        // stopping early on a throttle or a 429, the exception ends the whole
                        // upload.
                        response = this.AddEmptyPersonOneByOne(writer, people, 0, ref queueItem, out exOut);
                        if (response != null && (response.Errors == null || !response.Errors.Any()))
                        {
                        }
                        else if (!ReferenceEquals(pendingItem, queueItem))
                        {
                            // Nothing was created but part of the range is left. The rest is
                            // queued again, a 429 is rethrown if there was one, and the worker
                            // ends.
                            intervals.Enqueue(queueItem);
                            if (exOut != null)
                                throw exOut;
                            return;
                        }
                        else
                        {
                            SyncLog.AddLogEntry(guiderror.ToString() + " Error making empty person One By One - aborting");
                            throw new API3ResponseException(response);
                        }
                    }


                    // The counter adds the batch's full person count, even after a partial
                    // one-by-one run.
                    lock (lockCreatedPeople)
                    {
                        createdPeople += createPersonsRequest.Persons.Count;
                        UpdateStepText(string.Format(messageCreateEmptyPersons, createdPeople, people.Count));

                        ChangeStepProgressValue(createdPeople);
                    }

                    lock (mapResultListLocker)
                    {
                        // For a one-by-one run these are the maps collected by
                        // AddEmptyPersonOneByOne, holding one entry per created person.
                        mapResultList.Add(new Tuple<Dictionary<string, Gid>, Dictionary<string, string>>(response.GidMap, response.AttributeIdMap));
                    }

                    // After a partial one-by-one run the unfinished rest is queued again. With a
                    // 429 the exception is rethrown, so the outer loop retries after
                    // DecreaseTaskCounts; without one, the worker ends and the rest waits for the
                    // next pass.
                    if (exOut != null)
                    {
                        //if exception while requesting make queue action again
                        intervals.Enqueue(queueItem);
                        throw exOut;
                    }
                    else if (!ReferenceEquals(pendingItem, queueItem))
                    {
                        intervals.Enqueue(queueItem);
                        return;
                    }
                }
                while (from > -1);
            };

            bool need429Retry = false;
            // Repeats after a 429, and also whenever intervals are left, such as when every worker
            // returned on the throttle, until the queue is empty or the run is cancelled.
            do
            {
                need429Retry = false;

                var delayTime = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                {
                    Notify429Fenbera();
                }

                // One worker per 20 people plus one, clamped to _max_tasks_count. For example, 120
                // people give 7 workers, and 1000 people give 51, clamped to 15 under the initial
                // cap.
                int taskCount = totalPeopleCount / 20 + 1;

                if (taskCount > _max_tasks_count)
                    taskCount = _max_tasks_count;

                try
                {
                    // Task.WaitAll rethrows worker failures. A 429 here starts another pass, which
                    // picks up the intervals queued again by the workers.
                    Task.WaitAll(Utils.RunParallelTasksWithAction(uploadAction, taskCount));
                }
                catch (Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        need429Retry = true;
                    }
                    else
                    {
                        throw;
                    }
                }
            } while (need429Retry || (!intervals.IsEmpty && !_cancellationToken.IsCancellationRequested));



            Dictionary<string, Gid> mapResult = new Dictionary<string, Gid>();
            Dictionary<string, string> attrResult = new Dictionary<string, string>();
            // Batches are merged in completion order. For a key returned twice, the first value
            // wins.
            foreach (var map in mapResultList)
            {
                foreach (var idMap in map.Item1)
                {
                    if (!mapResult.ContainsKey(idMap.Key))
                    {
                        mapResult.Add(idMap.Key, idMap.Value);
                    }
                }
                foreach (var idMap in map.Item2)
                {
                    if (!attrResult.ContainsKey(idMap.Key))
                    {
                        attrResult.Add(idMap.Key, idMap.Value);
                    }
                }
            }

            var result = new Tuple<Dictionary<string, Gid>, Dictionary<string, string>>(mapResult, attrResult);

            // needClean is only ever raised here, so a true the caller already had survives.
            if (isNeedClean)
                needClean = isNeedClean;

            return result;
        }

        /// <summary>
        /// True at each multiple of threshold and at the last item. For example, threshold 10 over
        /// 25 items gives true at 10, 20 and 25.
        /// </summary>
        private bool ReachThreshold(int current, int total, int threshold)
        {
            return current % threshold == 0 || current == total;
        }

        /// <summary>
        /// Uploads queued pairs of (citation request, media request) with parallel workers and
        /// returns the merged gid map of created citations. A worker sends the citation request,
        /// rewrites the media request's citation gids with the returned ones, then sends the media
        /// request. Persons whose citations fail with a non-429 error are added to
        /// failedPersonsList and skipped. After a 429 or throttle the remaining part of the pair is
        /// queued again, and the workers rerun until the queue is empty.
        /// </summary>
        private Dictionary<string, Gid> MakeCitationsInItemsFenberaTree(ConcurrentQueue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> updateCitations, HashSet<Gid> failedPersonsList, string messageUploadCitations)
        {
            Dictionary<string, Gid> result = new Dictionary<string, Gid>();
            List<Dictionary<string, Gid>> mapResultList = new List<Dictionary<string, Gid>>();
            object mapResultListLocker = new object();
            object failedPersonsBlocker = new object();
            // totalRequests is taken before any worker dequeues and sizes the worker count below.
            int totalRequests = updateCitations.Count;
            // The total is summed over Item2's citations, and a pair without a media request
            // counts 0. For example, 3 pairs holding 10, 4 and 6 citations give 20.
            int totalCitations = updateCitations.Sum(rec => rec.Item2?.Container?.Citations?.Count ?? 0);
            object uploadedLocker = new object();
            int uploadedCount = 0;

            // The bar starts at 0 of totalCitations, with the message formatted the same way the
            // workers format it.
            SetupCurrentProgress(string.Format(messageUploadCitations, uploadedCount, totalCitations), totalCitations);

            Action uploadAction = () =>
            {
                Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest> currentRequests = null;

                // The loop keeps taking pairs while the last dequeue succeeded. Workers end on an
                // empty queue, an active throttle or cancellation, and the outer loop decides
                // whether to start them again.
                do
                {
                    if (0 == updateCitations.Count)
                        return;

                    var delayTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                    {
                        return;
                    }

                    if (_cancellationToken.IsCancellationRequested)
                        return;

                    if (!updateCitations.TryDequeue(out currentRequests))
                        return;

                    var createCitationsRequest = currentRequests.Item1;
                    var createCitationsMediaRequest = currentRequests.Item2;

                    if (_cancellationToken.IsCancellationRequested)
                        return;

                    try
                    {
                        // A null citation part means this pair was requeued after its citations
                        // were created, so only the media part is sent.
                        if (createCitationsRequest != null)
                        {
                            var provCitationRequest = new UpdateContainerProvider(createCitationsRequest);

                            provCitationRequest.IsDownloadInformation = false;

                            var responseCitationResponse = provCitationRequest.SendRequest();
                            if (responseCitationResponse != null)
                            {
                                if (responseCitationResponse.AddCitationsResponse != null &&
                                    ((responseCitationResponse.AddCitationsResponse.Errors == null || !responseCitationResponse.AddCitationsResponse.Errors.Any())
                                        && (responseCitationResponse.Errors == null || !responseCitationResponse.Errors.Any())))
                                {
                                }
                                else
                                {
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error making citations request #1 :" + createCitationsRequest?.ToJson() ?? string.Empty);
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error making citations response #1 :" + (responseCitationResponse.AddCitationsResponse?.ToJson() ?? responseCitationResponse.ToJson() ?? string.Empty));
                                    throw new API3ResponseException(responseCitationResponse.AddCitationsResponse);
                                }

                                // Cleared after success, so a requeued pair carries a null
                                // citation request and only the media request is sent again.
                                createCitationsRequest = null;
                                if ((responseCitationResponse.AddCitationsResponse.GidMap?.Count ?? 0) > 0)
                                {
                                    lock (uploadedLocker)
                                    {
                                        // Progress counts the citations listed in the media
                                        // request, matching how totalCitations was summed.
                                        uploadedCount += currentRequests.Item2?.Container?.Citations?.Count ?? 0;
                                        UpdateStepText(string.Format(messageUploadCitations, uploadedCount, totalCitations));
                                        ChangeStepProgressValue(uploadedCount);
                                    }

                                    lock (mapResultListLocker)
                                    {
                                        mapResultList.Add(responseCitationResponse.AddCitationsResponse.GidMap);
                                    }

                                    // Each media-request citation whose gid value is a key in the
                                    // returned GidMap gets the server gid, so the media request
                                    // refers to the created citations.
                                    if (currentRequests.Item2?.Container?.Citations != null)
                                    foreach (Citation citation in currentRequests.Item2.Container.Citations)
                                    {
                                        if (responseCitationResponse.AddCitationsResponse.GidMap.ContainsKey(citation.Gid.V))
                                            citation.Gid = responseCitationResponse.AddCitationsResponse.GidMap[citation.Gid.V];
                                    }
                                }
                            }
                            else
                            {
                                // A null response to the citation request is thrown as an error.
                                // Since the citation part is still pending, the catch below marks
                                // its persons failed.
                                Guid guiderror = Guid.NewGuid();
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error updating citations request * : " + currentRequests.Item2?.ToJson() ?? string.Empty);
                                SyncLog.AddLogEntry(guiderror.ToString() + " Error updating citations response * : no responseSourcesResponse");
                                throw new API3ResponseException(responseCitationResponse);
                            }
                        }

                        // A throttle between the two sends requeues the pair, with its citation
                        // part already null, and ends this worker.
                        delayTime = TimeSpan.Zero;
                        if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                        {
                            updateCitations.Enqueue(Tuple.Create<API3UpdateContainerRequest, API3UpdateContainerRequest>(createCitationsRequest, createCitationsMediaRequest));
                            break;
                        }

                        if (_cancellationToken.IsCancellationRequested)
                            break;


                        // A pair without media ends here after its citation request.
                        if (createCitationsMediaRequest != null)
                        {
                            //add media for citations
                            try
                            {
                                var provCitationMediaRequest = new UpdateContainerProvider(createCitationsMediaRequest);
                                provCitationMediaRequest.IsDownloadInformation = true;

                                var responseCitationMediaResponse = provCitationMediaRequest.SendRequest();
                                if (responseCitationMediaResponse != null && (responseCitationMediaResponse.Errors == null || !responseCitationMediaResponse.Errors.Any()))
                                {
                                }
                                else
                                {
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error updating citations request #2 : " + createCitationsMediaRequest?.ToJson() ?? string.Empty);
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error updating citations response #2 : " + responseCitationMediaResponse?.ToJson() ?? string.Empty);
                                    throw new API3ResponseException(responseCitationMediaResponse);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    throw;
                                }
                                else
                                {
                                    // A protocol error on the media request is retried item by
                                    // item through ProjectUploaderCitations. Other non-429 errors
                                    // are rethrown, and because the citation part is already done,
                                    // the outer catch rethrows them and the upload aborts.
                                    if (API3ExceptionUtils.IsWebExceptionStatus(ex, WebExceptionStatus.ProtocolError))
                                    {
                                        //lets create person media one by one
                                        ProjectUploaderCitations.TryUploadCitationsUpdatesContainerOneByOne(createCitationsMediaRequest);
                                    }
                                    else
                                    {
                                        throw;
                                    }
                                }
                            }
                        }

                        if (this._cancellationToken.IsCancellationRequested)
                            break;
                    }
                    catch (Exception ex)
                    {
                        // A 429 requeues whatever part of the pair is left. Otherwise, if the
                        // citation request was still pending with citations, the persons named by
                        // their Pgid are marked failed and the worker moves on. An error after the
                        // citations were created is rethrown.
                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                        {
                            updateCitations.Enqueue(Tuple.Create<API3UpdateContainerRequest, API3UpdateContainerRequest>(createCitationsRequest, createCitationsMediaRequest));
                            throw;
                        }
                        else if (((createCitationsRequest?.Container?.Citations?.Count ?? 0) > 0))
                        {
                            //we can't find person do not upload person media
                            //add person gid to failed list
                            Guid guiderror = Guid.NewGuid();
                            SyncLog.AddLogEntry(ex, guiderror.ToString() + " Error create citations: - reapply for failed persons " + createCitationsRequest?.ToJson() ?? string.Empty);
                            foreach (Citation c in currentRequests.Item1.Container.Citations)
                            {
                                Gid personGid = c.Pgid;
                                if (!string.IsNullOrEmpty(personGid?.V))
                                {
                                    lock (failedPersonsBlocker)
                                    {
                                        if (!failedPersonsList.Contains(personGid))
                                        {
                                            failedPersonsList.Add(personGid);
                                        }
                                    }
                                }
                            }

                        }
                        else
                            throw;
                    }
                }
                while (currentRequests != null);

            };

            bool need429Retry = false;
            // Repeats after a 429 and while pairs remain queued without cancellation, like the
            // empty-person stage.
            do
            {
                need429Retry = false;

                var delayTime = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                {
                    Notify429Fenbera();
                }

                // One worker per 5 queued pairs plus one, clamped to _max_tasks_count. For
                // example, 12 pairs give 3 workers.
                int taskCount = totalRequests / 5 + 1;

                if (taskCount > _max_tasks_count)
                    taskCount = _max_tasks_count;

                try
                {
                    if (this._cancellationToken.IsCancellationRequested)
                        break;

                    Task.WaitAll(Utils.RunParallelTasksWithAction(uploadAction, taskCount));
                }
                catch (Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        need429Retry = true;
                    }
                    else
                    {
                        throw;
                    }
                }
            } while (need429Retry || (!updateCitations.IsEmpty && !this._cancellationToken.IsCancellationRequested));

            // A cancelled run returns an empty map, even if some citations were created.
            if (!this._cancellationToken.IsCancellationRequested)
            {
                foreach (var map in mapResultList)
                {
                    foreach (var item in map)
                    {
                        if (!result.ContainsKey(item.Key))
                        {
                            result.Add(item.Key, item.Value);
                        }
                    }
                }
            }
            return result;
        }


        /// <summary>
        /// Sends the person update requests for intervals of 50 people across parallel workers and
        /// returns the merged attribute id map. For each interval the writer builds person
        /// requests, one gender request and linked-tree requests. Ids returned by each person
        /// request are written into the gender and linked-tree requests before they are sent. Work
        /// cut off by the throttle or a 429 goes into problemsRequests, which workers take before
        /// new intervals. Persons with non-429 errors are added to failedPersonsList and dropped
        /// from later requests.
        /// </summary>
        private Dictionary<string, string> MakeUpdatePersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer, HashSet<Gid> failedPersonsList, string messageUploadPersons)
        {
            Dictionary<string, string> result = new Dictionary<string, string>();
            List<Dictionary<string, string>> mapResultList = new List<Dictionary<string, string>>();
            object mapResultListLocker = new object();
            ConcurrentQueue<Tuple<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>> problemsRequests = new ConcurrentQueue<Tuple<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>>();
            object failedPersonsBlocker = new object();
            ConcurrentQueue<int> intervals = new ConcurrentQueue<int>();
            int totalPeopleCount = people.Count;
            int kCount = 50;
            // The session id is the FTMSyncID that API3BulkUpload set for this upload.
            string sessionId = _syncManager.GetSettings()?.FTMSyncID;

            for (int i = 0; i < totalPeopleCount; i += kCount)
            {
                intervals.Enqueue(i);
            }

            HashSet<Gid> peopleGids = new HashSet<Gid>();
            object uploadingLocker = new object();

            Action uploadAction = () =>
            {
                // Each worker keeps its own value and passes it by reference into every batch it
                // builds.
                DummyFactList lastAliveAndDeathFact = default;
                int counter = -1;

                // The loop leaves through its break and return statements: both queues drained,
                // cancellation, or the throttle.
                do
                {
                    if (_cancellationToken.IsCancellationRequested)
                    {
                        break;
                    }
                    var delayTime = TimeSpan.Zero;
                    if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                    {
                        return;
                    }

                    Tuple<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>> startDataToSend = null;
                    counter = -1;
                    // Resumed work has priority. When TryDequeue fails on a queue that is not
                    // empty, the loop tries again, and a new interval is taken only when
                    // problemsRequests is empty.
                    if (!problemsRequests.TryDequeue(out startDataToSend))
                    {
                        startDataToSend = null;
                        if (!problemsRequests.IsEmpty)
                        {
                            //problem with concurent collection sequence check
                            continue;
                        }
                        else
                        {
                            if (!intervals.TryDequeue(out counter))
                            {
                                counter = -1;
                                if (!intervals.IsEmpty)
                                {
                                    continue;
                                }
                            }
                        }
                    }

                    if (_cancellationToken.IsCancellationRequested || (counter == -1 && startDataToSend == null))
                    {
                        break;
                    }

                    // Progress is the number of people whose intervals have been taken. With 300
                    // people and 4 of 6 intervals left, the value is 300 - 200 = 100.
                    // IncrementCurrentProgress ignores values at or above the maximum.
                    IncrementCurrentProgress(totalPeopleCount - intervals.Count * kCount);



                    List<API3UpdateContainerRequest> updatePersonsRequest;
                    int to = Utils.GetEndItem(counter, kCount, people.Count);

                    Dictionary<string, string> personsAttributeIdMap = new Dictionary<string, string>();

                    List<API3UpdateContainerRequest> updateLinkedTreesListRequest = new List<API3UpdateContainerRequest>();
                    API3UpdateContainerRequest updateGenderRequest = null;


                    // A new interval builds its requests from counter and the end index. A failed
                    // person already in failedPersonsList is passed to the builder as well.
                    if (startDataToSend == null)
                    {
                        //start data to send
                        updatePersonsRequest = writer.GetPersonsRequestContainerList(people, ref updateGenderRequest, ref personsAttributeIdMap, ref updateLinkedTreesListRequest, false, sessionId, ref lastAliveAndDeathFact, failedPersonsList, counter, to);
                    }
                    else
                    {
                        //data from some exception - try rest of needed to send
                        updatePersonsRequest = startDataToSend.Item1;
                        // Resumed work brings its own unsent requests, and the interval bounds are
                        // not used for it.
                        updateGenderRequest = startDataToSend.Item2;
                        updateLinkedTreesListRequest = startDataToSend.Item3;
                        failedPersonsList = startDataToSend.Item4;
                    }

                    if (updatePersonsRequest != null && updatePersonsRequest.Any())
                    {
                        // The step label is singular only when the whole list holds one person.
                        string stepLabel = people.Count > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;

                        // A copy whose first entry is removed after each handled request, so when
                        // work stops early it holds the requests not yet finished. For example,
                        // with 3 requests and a 429 on the second, the second and third are
                        // queued.
                        var tempUpdatePersonsRequest = updatePersonsRequest.ToList();

                        foreach (API3UpdateContainerRequest updatePersonRequest in updatePersonsRequest)
                        {
                            delayTime = TimeSpan.Zero;
                            if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                            {
                                problemsRequests.Enqueue(
                                    Tuple.Create<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>(
                                        tempUpdatePersonsRequest,
                                        updateGenderRequest,
                                        updateLinkedTreesListRequest,
                                        failedPersonsList));

                                return;
                            }

                            if (_cancellationToken.IsCancellationRequested)
                                break;

                            if ((updatePersonRequest?.Container?.Persons?.Count ?? 0) != 0)
                            {
                                // Persons already marked failed are dropped before sending, and a
                                // request left empty is skipped.
                                updatePersonRequest.Container.Persons.RemoveAll(x => failedPersonsList.Contains(x.Gid));
                                if (updatePersonRequest.Container.Persons.Any())
                                {
                                    //we have data
                                    var provPersonRequest = new UpdateContainerProvider(updatePersonRequest);

                                    provPersonRequest.IsDownloadInformation = updatePersonRequest.UpdateContainerCanBeRetry;

                                    if (_cancellationToken.IsCancellationRequested)
                                        break;

                                    // peopleGids counts the distinct persons sent so far, which is
                                    // the number shown in the step text.
                                    lock (uploadingLocker)
                                    {
                                        if (updatePersonRequest.Container.Persons != null)
                                            peopleGids.UnionWith(updatePersonRequest.Container.Persons.Select(p => p.Gid));

                                        UpdateStepText(string.Format(messageUploadPersons, peopleGids.Count, people.Count, stepLabel));
                                    }

                                    try
                                    {
                                        var responseUpdatePersons = provPersonRequest.SendRequest();
                                        if (responseUpdatePersons != null)
                                        {
                                            var response = responseUpdatePersons;
                                            // Success needs no errors at either level. A missing
                                            // UpdatePersonsResponse also counts as success.
                                            if ((response.UpdatePersonsResponse == null || response.UpdatePersonsResponse.Errors == null || !response.UpdatePersonsResponse.Errors.Any())
                                                && (response.Errors == null || !response.Errors.Any()))
                                            { }
                                            else
                                            {
                                                Guid guiderror = Guid.NewGuid();
                                                SyncLog.AddLogEntry(guiderror.ToString() + " Error updating person items request : " + updatePersonRequest?.ToJson() ?? string.Empty);
                                                SyncLog.AddLogEntry(guiderror.ToString() + " Error updating person items response: " + response?.ToJson() ?? responseUpdatePersons?.ToJson() ?? string.Empty);
                                                throw new API3ResponseException(response);
                                            }

                                            // The returned attribute id map translates the ids
                                            // used in this request into server ids. The gender
                                            // request's gender ids and the linked-tree requests'
                                            // name, gender and event ids are rewritten with it
                                            // before those requests go out below.
                                            if (response.UpdatePersonsResponse != null)
                                            {
                                                if (response.UpdatePersonsResponse.AttributeIdMap != null)
                                                {
                                                    lock (mapResultListLocker)
                                                    {
                                                        mapResultList.Add(response.UpdatePersonsResponse.AttributeIdMap);
                                                    }


                                                    if (_cancellationToken.IsCancellationRequested)
                                                        break;
                                                    if (updateGenderRequest?.Container?.Persons?.Any()??false)
                                                    {
                                                        foreach (var updateGenderPersons in updateGenderRequest.Container.Persons)
                                                        {
                                                            if (_cancellationToken.IsCancellationRequested)
                                                                break;
                                                            foreach (var idGender in updateGenderPersons.Genders)
                                                            {
                                                                if (response.UpdatePersonsResponse.AttributeIdMap.ContainsKey(idGender.Id))
                                                                {
                                                                    idGender.Id = response.UpdatePersonsResponse.AttributeIdMap[idGender.Id];
                                                                }
                                                                if (_cancellationToken.IsCancellationRequested)
                                                                    break;
                                                            }
                                                        }

                                                        if (_cancellationToken.IsCancellationRequested)
                                                            break;
                                                    }

                                                    if (_cancellationToken.IsCancellationRequested)
                                                        break;

                                                    if (updateLinkedTreesListRequest!=null && updateLinkedTreesListRequest.Any())
                                                    {
                                                        foreach (var itemUpdatePersonRequest in updateLinkedTreesListRequest)
                                                        {
                                                            if (_cancellationToken.IsCancellationRequested)
                                                                break;

                                                            if (itemUpdatePersonRequest?.Container?.Persons != null)
                                                            {
                                                                foreach (var person in itemUpdatePersonRequest.Container.Persons)
                                                                {
                                                                    if (_cancellationToken.IsCancellationRequested)
                                                                        break;

                                                                    if (person?.Names != null)
                                                                    {
                                                                        foreach (var name in person.Names)
                                                                        {
                                                                            if (response.UpdatePersonsResponse.AttributeIdMap.ContainsKey(name.Id))
                                                                            {
                                                                                name.Id = response.UpdatePersonsResponse.AttributeIdMap[name.Id];
                                                                            }
                                                                            if (_cancellationToken.IsCancellationRequested)
                                                                                break;
                                                                        }
                                                                    }
                                                                    if (person?.Genders != null)
                                                                    {
                                                                        foreach (var gender in person.Genders)
                                                                        {
                                                                            if (response.UpdatePersonsResponse.AttributeIdMap.ContainsKey(gender.Id))
                                                                            {
                                                                                gender.Id = response.UpdatePersonsResponse.AttributeIdMap[gender.Id];
                                                                            }
                                                                            if (_cancellationToken.IsCancellationRequested)
                                                                                break;
                                                                        }
                                                                    }
                                                                    if (person?.Events != null)
                                                                    {
                                                                        foreach (var eventFact in person.Events)
                                                                        {
                                                                            if (response.UpdatePersonsResponse.AttributeIdMap.ContainsKey(eventFact.Id))
                                                                            {
                                                                                eventFact.Id = response.UpdatePersonsResponse.AttributeIdMap[eventFact.Id];
                                                                            }
                                                                            if (_cancellationToken.IsCancellationRequested)
                                                                                break;
                                                                        }

                                                                    }
                                                                }

                                                            }
                                                        }

                                                    }
                                                }
                                            }
                                        }
                                        else
                                        {
                                            Guid guiderror = Guid.NewGuid();
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error updating person items request * :" + updatePersonRequest?.ToJson() ?? string.Empty);
                                            SyncLog.AddLogEntry(guiderror.ToString() + " Error updating person items response* : Empty responsePersons");
                                            throw new API3ResponseException(responseUpdatePersons);
                                        }
                                    }
                                    catch (Exception ex)
                                    {
                                        // A 429 queues the unfinished requests of this interval
                                        // and ends the worker. Other errors mark the request's
                                        // persons failed and continue with the next request.
                                        if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                        {
                                            problemsRequests.Enqueue(
                                                Tuple.Create<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>(
                                                    tempUpdatePersonsRequest,
                                                    updateGenderRequest,
                                                    updateLinkedTreesListRequest,
                                                    failedPersonsList));

                                            throw;
                                        }
                                        else if ((updatePersonRequest?.Container?.Persons?.Count ?? 0) > 0)
                                        {
                                            //we can't find person do not upload person media
                                            //add person gid to failed list
                                            Guid guiderror = Guid.NewGuid();
                                            SyncLog.AddLogEntry(ex, guiderror.ToString() + " Error update persons: - reapply for failed persons " + updatePersonRequest?.ToJson() ?? string.Empty);
                                            foreach (var p in updatePersonRequest.Container.Persons)
                                            {
                                                Gid personGid = p.Gid;
                                                if (!string.IsNullOrEmpty(personGid?.V))
                                                {
                                                    lock (failedPersonsBlocker)
                                                    {
                                                        if (!failedPersonsList.Contains(personGid))
                                                        {
                                                            failedPersonsList.Add(personGid);
                                                        }
                                                    }
                                                }
                                            }
                                        }
                                        else
                                            throw;
                                    }
                                    tempUpdatePersonsRequest.RemoveAt(0);
                                }
                            }
                        }
                    }

                    // The gender request goes after all person requests of the interval, so its
                    // ids have been rewritten. On a 429 it is queued with no person requests, so
                    // resuming does not resend them.
                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        if (updateGenderRequest?.Container?.Persons != null)
                        {
                            // update gender media
                            var provMediaRequest = new UpdateContainerProvider(updateGenderRequest);

                            provMediaRequest.IsDownloadInformation = updateGenderRequest.UpdateContainerCanBeRetry;
                            try
                            {
                                var responseGender = provMediaRequest.SendRequest();
                                // Only UpdatePersonsResponse errors are checked here, and a
                                // missing UpdatePersonsResponse counts as success.
                                if (responseGender != null && 
                                    ((responseGender.UpdatePersonsResponse == null || responseGender.UpdatePersonsResponse.Errors == null || !responseGender.UpdatePersonsResponse.Errors.Any()) ))
                                {
                                }
                                else
                                {
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error update gender media request : " + updateGenderRequest?.ToJson());
                                    SyncLog.AddLogEntry(guiderror.ToString() + " Error update gender media response: " + responseGender?.ToJson() ?? string.Empty);
                                    throw new API3ResponseException(responseGender);
                                }
                            }
                            catch (Exception ex)
                            {
                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                {
                                    problemsRequests.Enqueue(
                                        Tuple.Create<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>(
                                            null,
                                            updateGenderRequest,
                                            updateLinkedTreesListRequest,
                                            failedPersonsList));
                                    throw;
                                }
                                else if ((updateGenderRequest?.Container?.Persons?.Count ?? 0) > 0)
                                {
                                    //we can't find person
                                    //add person gid to failed list
                                    Guid guiderror = Guid.NewGuid();
                                    SyncLog.AddLogEntry(ex, guiderror.ToString() + " Error update persons: - reapply for failed persons " + updateGenderRequest?.ToJson() ?? string.Empty);
                                    foreach (var p in updateGenderRequest.Container.Persons)
                                    {
                                        Gid personGid = p.Gid;
                                        if (!string.IsNullOrEmpty(personGid?.V))
                                        {
                                            lock (failedPersonsBlocker)
                                            {
                                                if (!failedPersonsList.Contains(personGid))
                                                {
                                                    failedPersonsList.Add(personGid);
                                                }
                                            }
                                        }
                                    }
                                }
                                else
                                    throw;
                            }
                        }
                    }

                    if (!_cancellationToken.IsCancellationRequested)
                    {
                        // Linked-tree requests go last. Each is sent up to three times while the
                        // response is null or carries errors. After the third, the exception
                        // raised is caught below like any non-429 error, so its persons are marked
                        // failed and the next request follows.
                        if (updateLinkedTreesListRequest?.Count > 0)
                        {
                            // Copy used for resumption like tempUpdatePersonsRequest; its head is
                            // removed after each handled request.
                            var updateLinkedTreesRequest = updateLinkedTreesListRequest.ToList();
                            foreach (API3UpdateContainerRequest updatePersonRequest in updateLinkedTreesListRequest)
                            {
                                delayTime = TimeSpan.Zero;
                                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                                {
                                    problemsRequests.Enqueue(
                                        Tuple.Create<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>(
                                            null,
                                            null,
                                            updateLinkedTreesRequest,
                                            failedPersonsList));
                                    return;
                                }

                                if (updatePersonRequest?.Container?.Persons != null)
                                {
                                    updatePersonRequest.Container.Persons.RemoveAll(x => failedPersonsList.Contains(x.Gid));
                                    if (updatePersonRequest.Container.Persons.Any())
                                    {
                                        //we have data
                                        int retryCountRequest = 0;
                                        while(true)
                                        {
                                            if (_cancellationToken.IsCancellationRequested)
                                                break;

                                            var updatePersonProvider = new UpdateContainerProvider(updatePersonRequest);
                                            updatePersonProvider.IsDownloadInformation = true;
                                            try
                                            {
                                                var responseUpdatePersons = updatePersonProvider.SendRequest();
                                                if (responseUpdatePersons == null
                                                    || (responseUpdatePersons.UpdatePersonsResponse?.Errors?.Any() ?? false))
                                                {
                                                    retryCountRequest++;//if total errors we need to change count.

                                                    if (retryCountRequest >= 3)
                                                    {
                                                        Guid guiderror = Guid.NewGuid();
                                                        SyncLog.AddLogEntry(guiderror.ToString() + " Error update factAfterUpdate request : " + updatePersonRequest?.ToJson());
                                                        SyncLog.AddLogEntry(guiderror.ToString() + " Error update factAfterUpdate response: " + responseUpdatePersons?.ToJson());
                                                        throw new API3ResponseException(responseUpdatePersons);
                                                    }
                                                }
                                                else
                                                {
                                                    break;
                                                }
                                            }
                                            catch (Exception ex)
                                            {
                                                if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                                                {
                                                    problemsRequests.Enqueue(
                                                        Tuple.Create<List<API3UpdateContainerRequest>, API3UpdateContainerRequest, List<API3UpdateContainerRequest>, HashSet<Gid>>(
                                                            null,
                                                            null,
                                                            updateLinkedTreesRequest,
                                                            failedPersonsList));

                                                    throw;
                                                }
                                                else if ((updatePersonRequest?.Container?.Persons?.Count ?? 0) > 0)
                                                {
                                                    //we can't find person use it without error
                                                    //add person gid to failed list
                                                    Guid guiderror = Guid.NewGuid();
                                                    SyncLog.AddLogEntry(ex, guiderror.ToString() + " Error update persons: - reapply for failed persons " + updatePersonRequest?.ToJson() ?? string.Empty);
                                                    foreach (var p in updatePersonRequest.Container.Persons)
                                                    {
                                                        Gid personGid = p.Gid;
                                                        if (!string.IsNullOrEmpty(personGid?.V))
                                                        {
                                                            lock (failedPersonsBlocker)
                                                            {
                                                                if (!failedPersonsList.Contains(personGid))
                                                                {
                                                                    failedPersonsList.Add(personGid);
                                                                }
                                                            }
                                                        }
                                                    }
                                                    break;
                                                }
                                                else
                                                    throw;
                                            }
                                        }
                                       

                                        updateLinkedTreesRequest.RemoveAt(0);
                                    }
                                }
                            }
                        }
                    }
                }
                while ((counter > -1) || (problemsRequests.Count >= 0));

            };

            bool need429Retry = false;
            // Repeats only after a 429. The new workers pick up what the 429 handlers left in
            // problemsRequests.
            do
            {
                need429Retry = false;

                var delayTime = TimeSpan.Zero;
                if (API3ThrottleManager.Instance.IsInThrottle(ref delayTime))
                {
                    Notify429Fenbera();
                }

                // Same sizing as the empty-person stage: one worker per 20 people plus one,
                // clamped to _max_tasks_count.
                int taskCount = totalPeopleCount / 20 + 1;

                if (taskCount > _max_tasks_count)
                    taskCount = _max_tasks_count;


                if (_cancellationToken.IsCancellationRequested)
                    break;
                
                try
                {
                    Task.WaitAll(Utils.RunParallelTasksWithAction(uploadAction, taskCount));
                }
                catch (Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        DecreaseTaskCounts();
                        need429Retry = true;
                    }
                    else
                    {
                        throw;
                    }
                }
            } while (need429Retry);

            // Maps are merged in the order the responses arrived. For a key returned twice, the
            // first value wins.
            foreach (var map in mapResultList)
            {
                foreach (var item in map)
                {
                    if (!result.ContainsKey(item.Key))
                    {
                        result.Add(item.Key, item.Value);
                    }
                }
            }

            // The writer's index is cleared again only when some attribute ids came back and
            // fact-to-citation data was set.
            if (result?.Count > 0)
            {
                if (writer.FactToCitations?.Count > 0)
                    writer.ClearIndex();
            }

            return result;
        }

        /// <summary>
        /// Attaches the media of a failed batch one item per request. An item that still fails is
        /// marked NeverAddedToAMT and sent once more. If that also fails, the error is logged, the
        /// loop stops and true is returned. A 429 on the first try propagates, as does any
        /// exception from the second send.
        /// </summary>
        private bool OnErrorAttachingMedia(API3UpdateContainerRequest updateMediaRequest)
        {
            Guid guid = Guid.NewGuid();
            SyncLog.AddLogEntry(guid.ToString() + " Start attaching Media to Tree one by one.");
            bool hasErrors = false;
            foreach (var m in updateMediaRequest.Container.Media)
            {
                var uploadOneMediaRequest = new API3UpdateContainerRequest()
                {
                    Container = new Container()
                    {
                        Media = new List<Media>() { m },
                    }
                };

                var mediaProviderOne = new UpdateContainerProvider(uploadOneMediaRequest) { IsDownloadInformation = false };

                UpdateContainerResponse mediaResponseTry = null;
                try
                {
                    mediaResponseTry = mediaProviderOne.SendRequest();
                }
                catch(Exception ex)
                {
                    if (API3ExceptionUtils.Is429TooManyRequestsError(ex))
                    {
                        throw;
                    }
                    else
                    {
                        mediaResponseTry = null;
                    }
                }


                if (mediaResponseTry?.AddMediaResponse != null && mediaResponseTry.AddMediaResponse.ErrorCode == 0)
                {
                    continue;
                }
                else 
                {
                    // The item is marked NeverAddedToAMT before being sent again on its own.
                    m.Us = EntityBase.UsEnum.NeverAddedToAMT;
                    API3UpdateContainerRequest provRequest = new API3UpdateContainerRequest();

                    provRequest.Container = new Container()
                    {
                        Media = new List<Media>() { m },
                    };


                    UpdateContainerProvider mediaProvider = new UpdateContainerProvider(provRequest) { IsDownloadInformation = false };

                    UpdateContainerResponse mediaResponse = mediaProvider.SendRequest();
                    // The second attempt is judged on the response's top-level ErrorCode, while
                    // the first is judged on AddMediaResponse.ErrorCode.
                    if (mediaResponse != null && mediaResponse.ErrorCode == 0)
                    {
                    }
                    else
                    {
                        SyncLog.AddLogEntry(guid.ToString() + " Error attaching Media to Tree request : " + provRequest.ToJson() ?? string.Empty);
                        SyncLog.AddLogEntry(guid.ToString() + " Error attaching Media to Tree response : " + mediaResponse?.ToJson() ?? string.Empty);
                        hasErrors = true;
                        break;
                    }
                }

            }
            return hasErrors;
        }

        /// <summary>
        /// Saves the state through the sync manager, then into both SyncProjects stores, opened
        /// with true and with false as the first argument.
        /// </summary>
        private void UpdateSyncState(FtmSyncState syncState, bool syncFinished = false)
        {
            _syncManager.UpdateFtmState(syncState, syncFinished, true);

            using (var syncDb = new SyncProjects(false, false))
                syncDb.UpdateProject(syncState);
            using (var syncDb = new SyncProjects(true, false))
                syncDb.UpdateProject(syncState);
        }

        /// <summary>
        /// Import progress sets the detailed value. Values at or above the maximum leave it
        /// unchanged.
        /// </summary>
        private void SyncManager_MappingsImportProgress(object sender, EventArgs<int> e)
        {
            IncrementCurrentProgress(e.Data);
        }

        /// <summary>
        /// Counts the mapping import as one total step and moves the detailed bar by one.
        /// </summary>
        private void SyncManager_MappingsImportStarting(object sender, EventArgs<FtmSyncState> e)
        {
            IncrementTotalProgress();
            IncrementCurrentProgress();
        }

        private void AddSyncLogEntry(string message, FtmSyncState state = null)
        {
            SyncLog.AddLogEntry(message, state);
        }

        /// <summary>
        /// Returns false when the sync manager reports a last error or the run was cancelled. On
        /// cancellation it clears the mappings and, if a tree id is known, removes the project from
        /// both SyncProjects stores and removes the tree; every cleanup step swallows its errors.
        /// With a last error no state is read, so treeId stays 0 and no tree is removed.
        /// </summary>
        private bool SyncManager_ProccessUploadComplete()
        {
            bool retVal = true;
            AddSyncLogEntry("BulkUpload complete");

            FtmSyncState state = null;

            var lastError = _syncManager.GetLastError();
            long treeId = 0;

            if (lastError != null)
            {
                FTM.Sync.Shared.SyncLog.AddLogEntry(lastError);
                retVal = false;
            }
            else
            {
                try
                {
                    state = _syncManager.GetCurrentState();
                    if (state != null) treeId = state.TreeId;

                    if (state != null)
                    {
                        AddSyncLogEntry("Get state in sync db", state);
                    }
                    else
                    {
                        AddSyncLogEntry("There is no state in sync db");
                    }
                }
                catch { }
            }

            if (_cancellationToken.IsCancellationRequested)
            {
                retVal = false;

                try
                {
                    AddSyncLogEntry("User canceled. Clear sync mappings.");
                    _syncManager.ClearMappings();
                }
                catch { }

                if (treeId > 0)
                {
                    try
                    {
                        AddSyncLogEntry("User canceled. Remove tree from AMT with TreeId: " + treeId, state);

                        using (SyncProjects SyncDb = new SyncProjects(true, false))
                        {
                            SyncDb.RemoveProject(treeId);
                            SyncDb.SaveChanges();
                        }

                        using (SyncProjects SyncDb = new SyncProjects(false, false))
                        {
                            SyncDb.RemoveProject(treeId);
                            SyncDb.SaveChanges();
                        }

                        _syncManager.RemoveTree(treeId);
                    }
                    catch { }
                }
            }

            return retVal;
        }

        /// <summary>
        /// Attaches this instance to the shared uploader only for the duration of the call. The
        /// finally block detaches both handlers even when the upload throws, so later uploads do
        /// not report into this one.
        /// </summary>
        private void ProcessUploadMediaToFenbera(ref Project project, List<MediaUploaded> mediaToUpload, List<Tuple<int, Exception>> failedMediaIDs, Dictionary<string, string> successMedias)
        {
            API3MediaFilesUploader.Instance.MediaFileProcessed += UploadedMediaFilesCountChanged;
            // Notify429Fenbera is the uploader's throttle callback, so media uploads wait on the
            // same subscriber as the other stages.
            API3MediaFilesUploader.Instance.Notify429Fenbera += Notify429Fenbera;

            try
            {
                API3MediaFilesUploader.Instance.ProcessUploadMediaToFenbera(ref project,
                                                                 mediaToUpload,
                                                                 failedMediaIDs,
                                                                 successMedias,
                                                                 mediaID =>
                                                                 {
                                                                     // The uploader gets the starting cap,
                                                                     // MAX_FAIL_COUNT, and a callback that calls
                                                                     // DecreaseTaskCounts and returns _max_tasks_count
                                                                     // read afterwards. Each media id it passes out goes
                                                                     // to IgnoreUnsupportedMedia.
                                                                     _syncManager?.IgnoreUnsupportedMedia(mediaID);
                                                                 }, _max_tasks_count, MAX_FAIL_COUNT, (x) => { DecreaseTaskCounts(); return _max_tasks_count; }, _cancellationToken);

            }
            finally
            {
                API3MediaFilesUploader.Instance.MediaFileProcessed -= UploadedMediaFilesCountChanged;
                API3MediaFilesUploader.Instance.Notify429Fenbera -= Notify429Fenbera;
            }
        }


        /// <summary>
        /// Starts a new detailed stage. The counter goes to 0, and the label, maximum and
        /// unknown-count flag are stored for later increments.
        /// </summary>
        private void SetupCurrentProgress(string stepLabel, int stepMaximum = 100, bool isStepCountUnknow = false)
        {
            this._currentDetailedStep = 0;
            this._maximumDetailedStep = stepMaximum;
            this._detailedStepDescription = stepLabel;
            this._isDetailedStepCountUnknow = isStepCountUnknow;

            ClarificationExecutionProgress?.Invoke(this,
                new Tuple<int, int, string, bool>(_maximumDetailedStep,
                    _currentDetailedStep,
                    _detailedStepDescription, isStepCountUnknow));
        }

        /// <summary>
        /// A positive argument is an absolute count, accepted only below the maximum; zero or less
        /// adds one. With a maximum of 10, an argument of 4 sets 4, 10 leaves the value, and 0 adds
        /// one.
        /// </summary>
        void UploadedMediaFilesCountChanged(int uploadedMedia)
        {
            if (uploadedMedia > 0)
            {
                if (uploadedMedia < _maximumDetailedStep)
                {
                    _currentDetailedStep = uploadedMedia;
                }
            }
            else
            {
                _currentDetailedStep += 1;
            }
            UpdateStepText(string.Format(FTM.Shared.GlobalStrings.UploadMediaFilesFormatter, _currentDetailedStep, _maximumDetailedStep));
            ChangeStepProgressValue(_currentDetailedStep);
        }

        /// <summary>
        /// Same rule as the media callback: positive values below the maximum replace the counter,
        /// and zero or less adds one. The event then goes out with the stored description.
        /// </summary>
        private void IncrementCurrentProgress(int currentDetailedProgressValue = 0)
        {
            if (currentDetailedProgressValue > 0)
            {
                if (currentDetailedProgressValue < _maximumDetailedStep)
                {
                    this._currentDetailedStep = currentDetailedProgressValue;
                }
            }
            else
            {
                this._currentDetailedStep += 1;
            }

            ClarificationExecutionProgress?.Invoke(this,
                new Tuple<int, int, string, bool>(_maximumDetailedStep,
                    _currentDetailedStep,
                    _detailedStepDescription,
                    this._isDetailedStepCountUnknow));
        }

        /// <summary>
        /// Adds the value, or 1 when it is zero or less, with no upper clamp, so the counter can
        /// pass the maximum.
        /// </summary>
        private void IncrementCurrentProgressByValue(int valueToAdd)
        {
            if (valueToAdd > 0)
            {
                this._currentDetailedStep += valueToAdd;
            }
            else
            {
                this._currentDetailedStep += 1;
            }

            ClarificationExecutionProgress?.Invoke(this,
                new Tuple<int, int, string, bool>(_maximumDetailedStep,
                    _currentDetailedStep,
                    _detailedStepDescription,
                    this._isDetailedStepCountUnknow));
        }
    }
}
