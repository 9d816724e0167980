/*
 * Uploads a whole local tree project to a remote tree service in one bulk operation and records
 * the outcome in the sync state. ExecuteAsync runs the work on a long-running task. Inside it,
 * API3BulkUpload uploads media files, creates the remote tree, then sends media links,
 * repositories, sources, placeholder persons, citations and full person data in that order, and
 * each step feeds server-assigned ids into the shared AP3TreesDataWriter for the next.
 * Placeholder-person, citation and person-update batches are sent by parallel workers that drain a
 * locked queue and merge their id maps afterwards. A tree id kept in the database settings lets a
 * later run delete a tree left by an interrupted upload, and a failure after tree creation deletes
 * the new tree.
 */
using System;
using System.Collections.Generic;
using System.IdentityModel.Selectors;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;

using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using VELBELIO.Shared.PowerManagment;
using FTM.Sync.Data;
using FTM.Sync.Manager;
using FTM.Sync.Manager.SpecificSyncEntities;
using FTM.Sync.Shared;
using FTM.Sync.Shared.API3;
using FTM.UI.Common.Properties;

using WebServiceProxies;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;

using Sync.BRATAVO;
using Sync.BRATAVO.Model;
using Sync.BRATAVO.JSON;

using Citation = Sync.BRATAVO.Model.Citation;
using Person = FTM.Sync.Data.Person;

namespace FTM.UI.PlanModule.SpecificSyncEntities
{
    public partial class BulkUploadEntity : IUploadSyncEntity
    {
        /// <summary>
        /// MAX_FAIL_COUNT and MAX_TASK_COUNT are passed unchanged to the media uploader, so media
        /// upload always runs with up to 10 tasks. Only the placeholder-person, citation and
        /// person-update steps read _max_tasks_count, which starts at 10 and is lowered by
        /// DecreaseTaskCounts.
        /// </summary>
        private const int MAX_FAIL_COUNT = 3;
        private const int MAX_TASK_COUNT = 10;
        private const int MEDIUM_TASKS_COUNT = 8;
        private const int MIN_TASKS_COUNT = 2;
        /// <summary>
        /// _max_tasks_count belongs to this instance and is read only when a parallel step computes
        /// how many workers to start, so a change affects the next step and not workers already
        /// running.
        /// </summary>
        private int _max_tasks_count = MAX_TASK_COUNT;

        #region pivate fields

        private Project _project;
        private SyncImportOptions _options;
        private SyncManager _syncManager;
        /// <summary>
        /// Maps a media id to a string value. The id is used later to look up the database media
        /// record when failures are logged. The map may be null, and then the media step shows an
        /// indeterminate bar.
        /// </summary>
        private Dictionary<int, String> _mediaToUpload;
        private Guid _projectID;

        /// <summary>
        /// Set by ExecuteAsync and read by every step, worker and progress helper, so cancellation
        /// is seen everywhere through this one field.
        /// </summary>
        private CancellationToken _cancellationToken;

        private int _totalSteps;
        private int _currentStep;
        /// <summary>
        /// Stays null when no data manager is given. In that case the temporary tree id is neither
        /// stored nor read, and media failures are not written to the log by file name. These are
        /// the only two uses of the database here.
        /// </summary>
        private IFtmDatabaseNext _dbFrom = null;

        /// <summary>
        /// These four fields hold the detailed progress of the current step: counter, maximum,
        /// label and whether the maximum is known. SetupCurrentProgress resets them, the Increment
        /// helpers move the counter, and every ClarificationExecutionProgress event carries all
        /// four.
        /// </summary>
        private int _currentDetailedStep;
        private int _maximumDetailedStep;
        private string _detailedStepDescription;
        private bool _isDetailedStepCountUnknow;

        /// <summary>
        /// Maps a media id to the exception and that id's value from _mediaToUpload. It is cleared
        /// at the start of each upload, keeps only the first error per id, and is written to the
        /// sync log as warnings at the end.
        /// </summary>
        private readonly Dictionary<int, Tuple<Exception, string>> _mediaFilesErrors = new Dictionary<int, Tuple<Exception, string>>();

        #endregion

        #region constructor

        /// <summary>
        /// Throws ArgumentNullException for a null sync manager, project or options. mediaToUpload
        /// and dataManager may be null. Nothing is sent until ExecuteAsync is called.
        /// </summary>
        public BulkUploadEntity(SyncManager syncManager,
                                Guid projectID,
                                Project project,
                                Dictionary<int, String> mediaToUpload,
                                SyncImportOptions options,
                                FTM.Data.DataManager dataManager)
        {

            if (syncManager == null)
                throw new ArgumentNullException("syncManager");
            if (project == null)
                throw new ArgumentNullException("project");
            if (options == null)
                throw new ArgumentNullException("options");

            _syncManager = syncManager;
            _projectID = projectID;
            _project = project;
            _options = options;
            _mediaToUpload = mediaToUpload;
            _dbFrom = dataManager?.NextDB;
            // 1. OAC-2730, Added two more steps, 1) Make empty persons: step added, request can be too large 2) Make citations model: step added, request can be too large.
            _totalSteps = 13;
        }

        #endregion

        #region public properties

        /// <summary>
        /// These events are raised synchronously on whichever thread does the work: the task
        /// started by ExecuteAsync, or a parallel worker during the placeholder-person, citation
        /// and person-update steps. A UI subscriber therefore has to marshal to its own thread.
        /// </summary>
        public event EventHandler<Tuple<int, int, String>> ExecutionProgress;
        public event EventHandler<bool> ExecutionDone;

        public event EventHandler<Tuple<int, int, string, bool>> ClarificationExecutionProgress;

        public event EventHandler<ProcessEventArgs> ChangeStepText;
        public event EventHandler<ProcessEventArgs> ResetStepProgress;
        public event EventHandler<ProcessEventArgs> NotifyStepValueChanged;
        public event EventHandler<Tuple<string, AutoResetEvent, CancellationToken>> NotifyFenbera429;

        /// <summary>
        /// Raises ChangeStepText and also stores the text as the detailed step description, so
        /// later ClarificationExecutionProgress events repeat it. Workers call this inside their
        /// own locks, which keeps text updates from different workers in order.
        /// </summary>
        void UpdateStepText(string text)
        {
            ChangeStepText?.Invoke(this, new ProcessEventArgs(text));
            _detailedStepDescription = text;
        }

        /// <summary>
        /// Raises ResetStepProgress with a range from 0 to maxValue. It does not touch the
        /// detailed-progress fields that the Increment helpers use.
        /// </summary>
        void ResetStepProgressMaxValueAndText(string text, int maxValue)
        {
            ResetStepProgress?.Invoke(this, new ProcessEventArgs(text, 0, maxValue));
        }

        /// <summary>
        /// Reports an absolute progress value, not an increment. Workers pass running totals, such
        /// as the number of persons submitted so far.
        /// </summary>
        void ChangeStepProgressValue(int value)
        {
            NotifyStepValueChanged?.Invoke(this, new ProcessEventArgs(value));
        }

        #endregion

        #region Interface methods

        /// <summary>
        /// Reads the tree name from the options on each access, so a later change to the options is
        /// reflected here.
        /// </summary>
        public String VeldaniaTreeName
        {
            get
            {
                return _options.TreeName;
            }
        }

        public Project Project
        {
            get { return _project; }
        }

        /// <summary>
        /// Stores the token for every later step and returns the running task at once. The result
        /// is true only when the user is logged in, the bulk upload succeeds and the completion
        /// check passes. Exceptions are caught inside the task body, so once the body runs the task
        /// ends with false instead of faulting.
        /// </summary>
        public Task<bool> ExecuteAsync(CancellationToken cancellationToken)
        {
            _cancellationToken = cancellationToken;

            Task<bool> result = Task<bool>.Factory.StartNew(() =>
            {
                // The overall bar has 13 steps and starts at 1. IncrementTotalProgress in
                // API3BulkUpload reaches 11 by the end of the tree update. The mappings-import
                // starting handler adds one, and the final increment after the import brings it to
                // 13.
                _currentStep = 1;
                bool success = false;
                FtmSyncState syncState = null;
                try
                {
                    if (FTMSecurity.IsLoggedIn)
                    {
                        // start sync
                        _syncManager.UpdateSyncState(_projectID, _options.TreeName, _options.TreeRights);
                        syncState = _syncManager.GetCurrentState();

                        // The first event, with step 0, resets the overall bar. The second event
                        // then reports step 1.
                        ExecutionProgress?.Invoke(this, new Tuple<int, int, string>(_totalSteps, 0, Resources.UploadingToFenbera));
                        ExecutionProgress?.Invoke(this, new Tuple<int, int, string>(_totalSteps, _currentStep, Resources.UploadingToFenbera));
                        AddSyncLogEntry("InitiateBulkUpload");
                        success = API3BulkUpload(_project, _mediaToUpload, _options, syncState);
                        // &= does not short-circuit, so the completion check and its cancellation
                        // cleanup run even when the upload returned false.
                        success &= SyncManager_ProccessUploadComplete();
                    }
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "Failed to upload project");     //UAT-2820 log error
                    success = false;
                    // API3BulkUpload stores the tree id in the sync state right after the tree is
                    // created. A positive id therefore means a tree exists, and its sync is
                    // removed. A failure before that point clears the mappings and marks
                    // validation as failed instead.
                    if ((syncState?.TreeId ?? 0) > 0)
                    {
                        try
                        {
                            _syncManager.RemoveSync(syncState.TreeId);
                        }
                        catch { }
                    }
                    else
                    {
                        _syncManager.ClearMappings();
                        FTM.Shared.Settings.Default.SyncValidateState = SyncValidateState.Error;
                    }
                    // The exception is stored on the sync manager. When a state exists, that state
                    // is written with the finished flag set.
                    _syncManager.Error = ex;
                    if (syncState != null)
                    {
                        _syncManager.UpdateFtmState(syncState, true);
                    }
                }
                finally
                {
                    // Runs on every exit path, so the critical-operation flag set before tree
                    // creation never stays set after a failure or cancellation.
                    ApplicationExecutionState.Instance.ResetCriticalOperationState();
                    ExecutionDone?.Invoke(this, success);
                }
                return success;
            }, _cancellationToken, TaskCreationOptions.LongRunning, TaskScheduler.Default);

            // If the token was already cancelled when StartNew was called, the task is created
            // cancelled. Its body, whose finally raises ExecutionDone, then never runs, so this
            // check raises the event for that case.
            if (_cancellationToken.IsCancellationRequested)
            {
                ExecutionDone?.Invoke(this, false);
            }

            return result;
        }

        /// <summary>
        /// Runs the whole upload on the calling thread. It returns true only when the upload
        /// finished without cancellation and the tree attributes could be read back. It returns
        /// false at once for a null sync state. It throws when tree creation or any later step
        /// fails, after trying to delete the tree it created. The project is passed by ref to the
        /// writer's Update methods after each step.
        /// </summary>
        private bool API3BulkUpload(Project project, Dictionary<int, String> mediaToUpload, SyncImportOptions options, FtmSyncState syncState)
        {
            // sanity check
            var success = syncState != null;

            if (!success)
            {
                // Each logged failure uses a fresh GUID as a prefix, so the request and response
                // entries of one failure can be matched in the log. The same pattern is used in
                // every logging block below.
                var guid = Guid.NewGuid();
                SyncLog.AddLogEntry($"{guid.ToString()}API3BulkUpload: syncState is null ");
                return success;
            }

            // Update sync state
            syncState.SyncStart      = DateTime.UtcNow;
            // The project file and last-sync date are recorded before any request is sent. The
            // tree id is added only once the tree exists.
            syncState.ProjectFile    = options.FtmFullFilename;
            syncState.LastSync       = project.ProjectModificationDate;

            // Create tree
            var writer = new AP3TreesDataWriter(SchemaType.API3);

            // OAC-4183 Check and delete temporary trees
            var gid = GetAncTemporaryTreeID();
            // A non-zero stored id marks a tree left by an upload that never finished. The id is
            // dropped from the settings when the delete succeeds or throws. When the service
            // answers with a non-zero error code, the id stays and the delete is tried again on
            // the next run.
            if (gid != 0)
            {
                try
                {
                    var deleteTree = new DeleteTreesServiceProvider(new []{gid}).SendRequest();
                    if (deleteTree != null && deleteTree.ErrorCode == 0)
                    {
                        RemoveAncTemporaryTreeID(gid);
                    }
                }
                catch
                {
                    RemoveAncTemporaryTreeID(gid);
                }
            }

            // OAC-3999 : Get list of failed media
            if (mediaToUpload == null)
            {
                SetupCurrentProgress(GlobalStrings.UploadingMediaFiles, 0); // Get indefinite animation bar
            }
            else
            {
                // For example, 12 media items show 0 of 12 with a maximum of 12.
                // UploadedMediaFilesCountChanged then advances the counter as the uploader reports
                // processed files.
                SetupCurrentProgress(string.Format(GlobalStrings.UploadMediaFilesFormatter, 0, mediaToUpload.Count), mediaToUpload.Count);
            }
            _mediaFilesErrors.Clear();
            var successUploadUploadedFiles = new Dictionary<string, string>(); // PL-2693 upload file AMT can fail, but sync project is continued
            // Collects (media id, exception) pairs from the uploader. Only pairs whose id is a key
            // of mediaToUpload become _mediaFilesErrors entries below.
            var failedMediaIDs = new List<Tuple<int, Exception>>();

            // call the API to update the Fenbera tree with project media.
            ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs, successUploadUploadedFiles);

            // Only the first failure per media id is kept. Ids that the uploader reports but
            // mediaToUpload does not contain are ignored.
            if (failedMediaIDs.Count > 0)
            {
                foreach (var mediaItem in failedMediaIDs)
                {
                    if (mediaToUpload.ContainsKey(mediaItem.Item1) && !_mediaFilesErrors.ContainsKey(mediaItem.Item1))
                    {
                        _mediaFilesErrors.Add(mediaItem.Item1, new Tuple<Exception, string>(mediaItem.Item2, mediaToUpload[mediaItem.Item1]));
                    }
                }
            }

            // Files that uploaded are handed to the writer before the tree request is built.
            // Failed files are not in this map, and the upload continues without them.
            writer.MediaIDAmt = successUploadUploadedFiles;
            IncrementTotalProgress(); // _currentStep == 2

            // capture the critical operation state so the app doesn't acidently get closed mid operation.
            ApplicationExecutionState.Instance.SetCriticalOperationState();
            // Tree creation has no countable items, so the detailed bar is flagged as having an
            // unknown length, with a nominal maximum of 100.
            SetupCurrentProgress(GlobalStrings.CreatingYourFamilyTreeOnFenbera, 100, true);
            var addTreeRequest = writer.CreateAddTreeRequest(project, options);
            var addTreeResponse = new CreateTreeServiceProvider(addTreeRequest).SendRequest();

            // A null response or any error aborts here, before the protected section, so no tree
            // deletion is attempted. The sync state has no tree id yet, so ExecuteAsync clears the
            // mappings and flags the validation error.
            if (addTreeResponse == null || addTreeResponse.Errors?.Any() == true)
            {
                var guid = Guid.NewGuid();
                SyncLog.AddLogEntry($"{guid.ToString()} Error creating tree request: {addTreeRequest?.ToJson() ?? string.Empty }");
                SyncLog.AddLogEntry($"{guid.ToString()} Error creating tree response: {addTreeResponse?.ToJson()       ?? string.Empty}");
                throw new API3ResponseException(addTreeResponse);
            }

            // WriteData consumes the create response. The new tree id is then read back from
            // writer.TreeID.
            var provideData = new API3ProvideData(project, addTreeResponse);
            writer.WriteData(provideData);

            // update sync state
            syncState.TreeId = writer.TreeID;
            // The tree id is written to the sync state and to the settings before any content is
            // sent. A failure later in this run, or a crash before it ends, therefore still leaves
            // a record of which tree to remove.
            _syncManager.UpdateFtmState(syncState);
            IncrementTotalProgress(); // _currentStep == 3
            SaveAncTemporaryTreeID(writer.TreeID);

            // Declared outside the try because the person attribute map it receives is applied to
            // the project after the try, during the mappings import.
            var upDatedPersonsMap = new Dictionary<string, string>();

            // proceed uploading
            try
            {
                // These maps pass ids between steps: server Gids of placeholder persons,
                // old-to-new ids for citations, sources and repositories, and the per-person
                // citation links that the person update step hands to the writer.
                Dictionary<string, Gid> emptyPersonsMap   = null;
                Dictionary<string, string> newCitationIds = new Dictionary<string, string>();
                Dictionary<string, string> newSourceIds   = new Dictionary<string, string>();
                Dictionary<string, string> newRepIds      = new Dictionary<string, string>();
                Dictionary<string, List<Tuple<string, string, int>>> citationsOfPersonMap = new Dictionary<string, List<Tuple<string, string, int>>>();
                Dictionary<string, List<string>> updPersonCitations = new Dictionary<string, List<string>>();

                #region create empty persons
                var createEmptyPersonsServiceProvider = new CreatePersonsServiceProvider();
                writer.ClearIndex();
                writer.Project = project;

                long RequestCount = 0;
                int createdPersons = 0;
                // Becomes true when any placeholder-person batch had to be retried one person at a
                // time. Later it decides whether leftover placeholder persons are searched for and
                // deleted.
                bool needClean = false;
                // Media links are sent before repositories. ClearIndex is called before the first
                // request of each step, and the loop asks CreateOrModifyMediaRequest for batches
                // until it returns null.
                if (!_cancellationToken.IsCancellationRequested && project.Artifacts != null && project.Artifacts.Count > 0)
                {
                    SetupCurrentProgress(GlobalStrings.BulkUploadAttachingMedia, project.Artifacts.Count, true);

                    #region UploadMediaAndAttachToTree

                    writer.ClearIndex();

                    var mediaRequest = writer.CreateOrModifyMediaRequest(project.Artifacts);
                    bool OnErrorRun = false;

                    while (mediaRequest != null)
                    {
                        createdPersons = 0;
                        var updateMediaServiceProvider = new UpdateContainerProvider(mediaRequest);

                        UpdateContainerResponse updateMediaServiceResponse = null;
                        try
                        {
                            updateMediaServiceResponse = updateMediaServiceProvider.SendRequest();
                        }
                        catch (Exception)
                        {
                            var guid = Guid.NewGuid();
                            SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree request:{mediaRequest.ToJson()}");
                            SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree response:{updateMediaServiceResponse?.ToJson() ?? string.Empty}");
                            updateMediaServiceResponse = null;
                        }

                        // The empty branch is the success path: an error code of 0 needs no
                        // action. A send that threw was already logged in the catch and left the
                        // response null, so the ?? 0 test skips the second log. Any failure
                        // retries the batch item by item. If an item cannot be placed, the loop
                        // stops and the exception below ends the upload, which deletes the tree.
                        if (updateMediaServiceResponse?.AddMediaResponse?.ErrorCode == 0)
                        {
                        }
                        else
                        {
                            if ((updateMediaServiceResponse?.AddMediaResponse?.ErrorCode ?? 0) != 0)
                            {
                                var guid = Guid.NewGuid();
                                SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree request : {mediaRequest.ToJson() ?? string.Empty}");
                                SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree response : {updateMediaServiceResponse?.ToJson() ?? string.Empty}");
                            }
                            OnErrorRun = OnErrorAttachingMedia(mediaRequest);
                            if (OnErrorRun)
                                break;
                        }

                        // Progress advances by the number of ids the server returned. When that
                        // number is 0, including when the response is null,
                        // IncrementCurrentProgressByValue still adds 1.
                        createdPersons = updateMediaServiceResponse?.GidMap?.Count() ?? 0;
                        mediaRequest = writer.CreateOrModifyMediaRequest(project.Artifacts);

                        IncrementCurrentProgressByValue(createdPersons);
                    }

                    if (OnErrorRun)
                        throw new Exception("Media attach to Tree Error");
                    #endregion
                }

                // Repositories are created before Sources since Sources need mapped Repo IDs.
                IncrementTotalProgress(); // _currentStep == 4
                // One bar covers both repositories and sources, and both loops add to the same
                // counter. For example, 3 repositories and 7 sources give a maximum of 10.
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, (project.Sources?.Count ?? 0) + (project.Repositories?.Count ?? 0));

                #region Create Repositories
                // MARK: repository - start
                if (!_cancellationToken.IsCancellationRequested && project.Repositories != null && project.Repositories.Count > 0)
                {
                    RequestCount = 0;
                    var gidIndex = new Dictionary<string, Gid>();
                    writer.ClearIndex();
                    // Each call returns the next batch, or null when no repositories remain. A
                    // batch with no repositories is not sent, but progress still moves by 1.
                    var repoRequest = writer.CreateRepositories(project.Repositories);
                    while (repoRequest != null)
                    {
                        if (repoRequest.Container?.Repositories?.Count > 0)
                        {
                            createdPersons = 0;
                            var uploadRepositoriesServiceProvider = new UpdateContainerProvider(repoRequest);
                            // Cancellation mid-loop leaves the remaining batches unsent, and the
                            // repository map built so far is still applied below. The method's
                            // final result is taken from the token later, so this local value does
                            // not decide it.
                            if (_cancellationToken.IsCancellationRequested)
                            {
                                success = false;
                                break;
                            }
                            var uploadRepositoriesResponse = uploadRepositoriesServiceProvider.SendRequest();
                            if (uploadRepositoriesResponse == null)
                            {
                                SyncLog.AddLogEntry($"{Guid.NewGuid().ToString()} Error uploading repositories request: {repoRequest.ToJson()} : no response");
                                throw new API3ResponseException(uploadRepositoriesResponse);
                            }
                            if (uploadRepositoriesResponse != null)
                            {
                                var repositoriesResponse = uploadRepositoriesResponse.AddCitationRepositoriesResponse;
                                // A failure is either a missing repository sub-response or errors
                                // at either level. Each throws into the catch that deletes the
                                // tree.
                                if (repositoriesResponse == null || repositoriesResponse.Errors?.Any() == true || uploadRepositoriesResponse.Errors?.Any() == true)
                                {
                                    var guid = Guid.NewGuid();
                                    SyncLog.AddLogEntry($"{guid.ToString()} Error uploading repositories request:{repoRequest.ToJson()}");
                                    SyncLog.AddLogEntry($"{guid.ToString()} Error uploading repositories response: {repositoriesResponse?.ToJson() ?? uploadRepositoriesResponse.ToJson() ?? string.Empty}");
                                    throw new API3ResponseException(repositoriesResponse);
                                }

                                // gidIndex maps each id sent in the request to the server's Gid.
                                // Dictionary.Add throws when two batches return the same key, and
                                // that also aborts the upload.
                                if ((repositoriesResponse.GidMap?.Count ?? 0) > 0)
                                {
                                    foreach (var item in repositoriesResponse.GidMap)
                                    {
                                        gidIndex.Add(item.Key, item.Value);
                                        createdPersons++;
                                    }
                                }
                            }
                        }
                        RequestCount++;
                        repoRequest = writer.CreateRepositories(project.Repositories);
                        IncrementCurrentProgressByValue(createdPersons);
                    }

                    // Update ID with the one from AMT
                    writer.UpdateProjectRepositories(gidIndex, ref project, ref newRepIds);
                }
                #endregion

                IncrementTotalProgress(); // _currentStep == 5
                #region Create Sources
                // MARK: sources m- start
                if (!_cancellationToken.IsCancellationRequested && project.Sources != null && project.Sources.Count > 0)
                {
                    RequestCount = 0;
                    var gidIndex = new Dictionary<string, Gid>();
                    writer.ClearIndex();
                    // Sources are built with newRepIds, the repository id map produced above, and
                    // are sent the same way as repositories. UpdateProjectSources then fills
                    // newSourceIds for the citation step.
                    var sourceRequest = writer.CreateSources(project.Sources, newRepIds);
                    while (sourceRequest != null)
                    {
                        createdPersons = 0;
                        if (sourceRequest.Container?.Sources?.Count > 0)
                        {
                            var uploadSourcesServiceProvider = new UpdateContainerProvider(sourceRequest);
                            if (_cancellationToken.IsCancellationRequested)
                            {
                                success = false;
                                break;
                            }
                            var uploadSourcesResponse = uploadSourcesServiceProvider.SendRequest();
                            if (uploadSourcesResponse == null)
                            {
                                SyncLog.AddLogEntry($"{Guid.NewGuid().ToString()} Error uploading sources request: {sourceRequest.ToJson()} : no response");
                                throw new API3ResponseException(uploadSourcesResponse);
                            }

                            if (uploadSourcesResponse != null)
                            {
                                var sourcesResponse = uploadSourcesResponse.AddCitationSourcesResponse;
                                if (sourcesResponse == null || sourcesResponse.Errors?.Any() == true || uploadSourcesResponse.Errors?.Any() == true)
                                {
                                    var guid = Guid.NewGuid();
                                    SyncLog.AddLogEntry($"{guid.ToString()} Error uploading sources request: {sourceRequest.ToJson()}");
                                    SyncLog.AddLogEntry($"{guid.ToString()} Error uploading sources response: {sourcesResponse?.ToJson() ?? uploadSourcesResponse.ToJson() ?? string.Empty}");
                                    throw new API3ResponseException(sourcesResponse);
                                }

                                if ((sourcesResponse.GidMap?.Count ?? 0) > 0)
                                {
                                    foreach (var item in sourcesResponse.GidMap)
                                    {
                                        gidIndex.Add(item.Key, item.Value);
                                        createdPersons++;
                                    }
                                }
                            }
                        }
                        sourceRequest = writer.CreateSources(project.Sources, newRepIds);
                        RequestCount++;
                        IncrementCurrentProgressByValue(createdPersons);
                    }

                    // Update ID with the one from AMT
                    writer.UpdateProjectSources(gidIndex, ref project, ref newSourceIds);
                }
                #endregion

                IncrementTotalProgress();
                #region Create Empty Persons
                // MARK: create person empty - start
                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    // Placeholder persons are created before citations and full person data. Their
                    // Gid map, and the map of attributes to clean, are stored on the writer before
                    // it builds those later requests.
                    SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People.Count);
                    //  Making empty person items
                    Tuple<Dictionary<string, Gid>, Dictionary<string, string>> bulkResult = MakeEmptyPersonItemsFenberaTree(project.People, writer, out needClean);
                    emptyPersonsMap               = bulkResult.Item1;
                    writer.MapGid                 = emptyPersonsMap;
                    writer.MapAtrributEmptyToClean = bulkResult.Item2;
                }

                IncrementTotalProgress();
                #endregion
                #region Update citations
                // Citation requests are built one at a time on this thread.
                // MakeCitationsInItemsFenberaTree then sends them with parallel workers, and
                // building finishes before any sending starts.
                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> updateCitations = new Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>>();
                    
                    var gidIndex = new Dictionary<string, Gid>();
                    var citationIds = new Dictionary<string, string>();
                    var personCitationIds = new Dictionary<string, string>();

                    RequestCount = 0;
                    writer.ClearIndex();

                    API3UpdateContainerRequest extraRequest = null;
                    // The writer returns extraRequest paired with each citation request. It is
                    // reset to null before the next call, so no pair carries over the previous
                    // pair's follow-up request.
                    var citationRequest = writer.CreatePersonCitations(project.People, newSourceIds, ref citationIds, ref extraRequest, ref personCitationIds);
                    while (citationRequest != null)
                    {
                        updateCitations.Enqueue(new Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>(citationRequest, extraRequest));
                        RequestCount++;
                        extraRequest = null;
                        citationRequest = writer.CreatePersonCitations(project.People, newSourceIds, ref citationIds, ref extraRequest, ref personCitationIds);
                    }
                    gidIndex = MakeCitationsInItemsFenberaTree(updateCitations);

                    // Applies the server citation Gids to the project. It yields newCitationIds
                    // and the per-person citation links that the person update step hands to the
                    // writer.
                    writer.UpdateProjectCitations(gidIndex, citationIds, ref project, ref newCitationIds, ref citationsOfPersonMap, ref updPersonCitations);
                }

                IncrementTotalProgress();
                #endregion
                #region Update persons
                // MARK: citations - end

                if (!_cancellationToken.IsCancellationRequested && project.People != null && project.People.Count > 0)
                {
                    SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People.Count);
                    writer.ClearIndex(); // OAC-2915 - reorder index items initialization
                    // FactToCitations and FactToCitationsDeleted must be set before
                    // MakeUpdatePersonItemsFenberaTree runs, because its workers build their
                    // requests from the writer.
                    writer.FactToCitations = citationsOfPersonMap;
                    writer.FactToCitationsDeleted = updPersonCitations;

                    //upgrade person items
                    upDatedPersonsMap = MakeUpdatePersonItemsFenberaTree(project.People, writer);
                }

                IncrementTotalProgress();
                #endregion

                #region Testament
                // MARK: testament - start
                UpdateStepText(GlobalStrings.UploadingDataToFenbera);
                // The root-person request is sent only when a root person is named and the tree
                // exists. Its response is not checked, so a failure here does not stop the upload.
                if (!_cancellationToken.IsCancellationRequested && !String.IsNullOrWhiteSpace(project.RootPerson) && writer.TreeID != 0)
                {
                    var tstReq = writer.GetUpdateRootPersonRequst(project.RootPerson, 0);
                    UpdateContainerResponse tstResp = new UpdateContainerProvider(tstReq).SendRequest();
                }
                // MARK: testament - end
                #endregion

                IncrementTotalProgress();

                // MARK: update tree - start
                if (!_cancellationToken.IsCancellationRequested && writer.TreeID != 0)
                {
                    // Leftover placeholder persons are searched for only when a batch fell back to
                    // one-by-one creation and the placeholder map is not empty.
                    // DeleteFailedEmptyPersons logs failed listings and failed delete responses
                    // instead of throwing.
                    if (needClean)
                    {
                        if (writer.MapGid?.Count > 0)
                        {
                            DeleteFailedEmptyPersons(writer.TreeID);
                        }
                    }

                    var updateTreeRequest = writer.GetUpdateTreeRequest(project, options);  // update the AMT with the latest project and sync info.
                    var updateTreeResponse = new UpdateContainerProvider(updateTreeRequest).SendRequest();
                    // If the top-level Errors list exists, its Any() alone decides, and the nested
                    // UpdateTreesResponse errors are not consulted. The nested errors count only
                    // when the top-level list is null. The empty branch is the success path.
                    if (updateTreeResponse != null && !(updateTreeResponse.Errors?.Any() ?? updateTreeResponse.UpdateTreesResponse?.Errors?.Any() ?? false))
                    {
                    }
                    else
                    {
                        {
                            var guid = Guid.NewGuid();
                            SyncLog.AddLogEntry($"{guid.ToString()} Error updating tree service request: {updateTreeRequest.ToJson()}");
                            SyncLog.AddLogEntry($"{guid.ToString()} Error updating tree service response: {updateTreeResponse?.UpdateTreesResponse?.ToJson() ?? updateTreeResponse?.ToJson() ?? string.Empty}");
                            throw new API3ResponseException(updateTreeResponse);
                        }
                    }

                    // cleanup the "temp" tree - we can't have 2 trees with the same id so we need to remove the temp tree/project. The real one will be stored in step 3
                    RemoveAncTemporaryTreeID(writer.TreeID);
                }
                IncrementTotalProgress();
                #endregion
            }
            catch
            {
                // If we have uploaded a tree, remove it when there's an exception (e.g. cancellation), OAC-6492
                if (writer.TreeID > 0)
                {
                    // On any exception in the protected section, the created tree is deleted. The
                    // stored temporary id is cleared only when the delete reports error code 0;
                    // otherwise the next run tries the delete again.
                    try
                    {
                        var deleteTree = new DeleteTreesServiceProvider(new [] { writer.TreeID }).SendRequest();

                        if (deleteTree !=null && deleteTree.ErrorCode == 0)
                        {
                            RemoveAncTemporaryTreeID(writer.TreeID);
                        }
                    }
                    catch
                    {
                        // Do nothing since we already have an exception
                    }
                }

                // The original exception is rethrown, so ExecuteAsync logs it and removes the sync
                // for the tree id that is already in the sync state.
                throw;
            }

            // update mappings
            if (!_cancellationToken.IsCancellationRequested)
            {
                // The progress handlers are attached only for the mappings import. That import
                // adds one overall step when it starts and sets the detailed counter as it
                // proceeds.
                _syncManager.MappingsImportProgress += SyncManager_MappingsImportProgress;
                _syncManager.MappingsImportStarting += SyncManager_MappingsImportStarting;
                _syncManager.OnMappingsImportStarting(syncState);

                // The attribute id map returned by the person update step is applied to the
                // project before ImportMappingsBulk reads the project.
                writer.UpdateProject(upDatedPersonsMap, ref project);

                _syncManager.ImportMappingsBulk(project);
                _syncManager.MappingsImportStarting -= SyncManager_MappingsImportStarting;
                _syncManager.MappingsImportProgress -= SyncManager_MappingsImportProgress;
            }
            IncrementTotalProgress();

            // A cancelled run returns false even if every request succeeded. The state below is
            // still written as finished and pushed.
            success = !_cancellationToken.IsCancellationRequested;

            // Update sync state
            syncState.HintsSyncState = HintsSyncState.Pushed;
            syncState.IsSyncing      = true;
            syncState.Status         = new SyncStatus { State = SyncState.Finished };
            syncState.SyncEnd        = DateTime.UtcNow;
            syncState.TaskType       = SyncType.BulkUpload;
            syncState.LastSync       = project.ProjectModificationDate;

            // Populate modified date
            UpdateSyncState(syncState, success);       //Localization OAC-7463 : called before "ValidateSyncState" so that proper message is shown in validation
            // The tree's modified date is read back only on success. A null result turns the run
            // into a failure and skips validation.
            MemberTreeAttributes treeAttributes = null;
            if (success)
            {
                treeAttributes = _syncManager.GetTreeAttributes(syncState.TreeId, true);
                if (treeAttributes != null)
                {
                    syncState.TreeModified = treeAttributes.DateModified;
                }
                else
                {
                    success = false;
                }
            }

            // The state is written a second time with syncFinished true whatever the outcome, now
            // carrying TreeModified when it could be read.
            UpdateSyncState(syncState, true);

            // Validate persons
            if (success)
            {
                _syncManager.ValidateSyncState(treeAttributes, syncState);
            }

            // OAC-4187: Write media failed reasons into log file
            if (_mediaFilesErrors.Count > 0 && _dbFrom != null)
            {
                // Entries with id 0 are skipped. Each other entry is logged as a warning with the
                // file name from the database, or a fixed text when the record is not found.
                foreach (var mediaError in _mediaFilesErrors)
                {
                    if (mediaError.Key == 0) continue;

                    var dbMediaFile = _dbFrom.DbMediaFileManager.Get(mediaError.Key);
                    AddSyncLogEntry($"Warning!!! Adding Media failed {dbMediaFile?.FileName ?? "Can't get media Filename"} : {mediaError.Value?.Item1?.Message ?? "Empty message Error"}");
                }
            }
            return success;
        }

        /// <summary>
        /// Deletes placeholder persons left in the tree by failed batches. It pages through persons
        /// filtered by the placeholder given name, 50 per page, until a page comes back empty. It
        /// then deletes the collected Gids in batches of 50; for example, 120 found persons are
        /// deleted with requests of 50, 50 and 20.
        /// </summary>
        private void DeleteFailedEmptyPersons(long treeID)
        {
            int currentPage = 1;
            int pageSize = 50;
            API3ListPersonsRequest lpReq = new API3ListPersonsRequest();
            lpReq.TreeGid = GidHelper.GenerateMemberTreeGID(GidHelper.GenerateTreeGID(treeID));
            lpReq.Options = new ListPersonOptions(null, null, null, null);
            lpReq.Options.IncludeLiving = true;
            lpReq.Options.GivenName = GlobalStrings.UploadingPersonFakePrefix;
            lpReq.Rows = pageSize.ToString();
            var deletePersons = new HashSet<Gid>();
            int countPersonResponse = 0;
            do
            {
                countPersonResponse = 0;
                lpReq.Page = currentPage.ToString();
                BaseServiceProvider<ListPersonsRequest, ListPersonsResponse> listPersonsProvider = new BaseServiceProvider<ListPersonsRequest, ListPersonsResponse>(lpReq, lpReq);
                ListPersonsResponse lpResp = null;
                try
                {
                    lpResp = listPersonsProvider.SendRequest();
                }
                catch (Exception ex)
                {
                    // A failed listing is logged and the method returns before any delete, so
                    // persons collected from earlier pages stay in the tree.
                    SyncLog.AddLogEntry(ex, "DownloadFullTreeServiceProvider listPersonsProvider.SendRequest(): result response contains error(s)");
                    var g = Guid.NewGuid();
                    SyncLog.AddLogEntry($"{g.ToString()} {lpReq.ToJson()}");
                    if (lpResp != null)
                    {
                        SyncLog.AddLogEntry($"{g.ToString()} {lpResp.ToJson()}");
                    }
                    return;
                }

                countPersonResponse += lpResp?.Container?.Persons?.Count ?? 0;
                if (countPersonResponse > 0)
                {
                    foreach (var item in lpResp.Container.Persons)
                    {
                        // The HashSet skips Gids already collected from earlier pages.
                        if (deletePersons.Contains(item.Gid))
                            continue;
                        // MARK: if this is temp person - add
                        string firstName = item.Names?.FirstOrDefault()?.G;
                        // Only persons whose first name's given part equals the placeholder text
                        // exactly are deleted, whatever else the server filter returned.
                        if (!String.IsNullOrEmpty(firstName) && firstName.Equals(GlobalStrings.UploadingPersonFakePrefix))
                        {
                            deletePersons.Add(item.Gid);
                        }
                    }
                }

                // The loop stops at the first page with no persons. A page whose persons are all
                // real still counts as non-empty, so the next page is fetched.
                currentPage++;
            }
            while (countPersonResponse != 0);
            if (deletePersons.Count > 0)
            {
                DeletePersonsServiceProvider deletePersonProvider = new DeletePersonsServiceProvider();
                List<API3DeletePersonsRequest> lstDPReqs = new List<API3DeletePersonsRequest>();
                int count = 0;

                API3DeletePersonsRequest dPReq = new API3DeletePersonsRequest();
                // Gids are packed into requests of at most pageSize. Any remainder goes into a
                // final, smaller request.
                foreach (var gId in deletePersons.ToList())
                {
                    dPReq.PersonGids.Add(new MemberTreePersonGid(gId.V));
                    count++;
                    if (count == pageSize)
                    {
                        lstDPReqs.Add(dPReq);
                        count = 0;
                        dPReq = new API3DeletePersonsRequest();
                    }
                }
                if (dPReq.PersonGids.Count > 0)
                {
                    lstDPReqs.Add(dPReq);
                }
                // One provider is reused with each request in turn. A failed delete is logged, and
                // the remaining requests are still sent.
                foreach (var deleteRequest in lstDPReqs)
                {
                    deletePersonProvider.PersonsRequest = deleteRequest;
                    var result = deletePersonProvider.SendRequest();
                    if (result != null && result.Errors?.Any() != true)
                    {
                        continue;
                    }
                    var guid = Guid.NewGuid();
                    SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person request : {deleteRequest?.ToJson() ?? string.Empty}");
                    SyncLog.AddLogEntry($"{guid.ToString()} Error delete Person response : {result?.ToJson() ?? string.Empty}");
                }
            }
        }

        /// <summary>
        /// Empties the stored temporary tree setting when it holds anything. With no database or
        /// settings manager, nothing happens.
        /// </summary>
        private void RemoveAncTemporaryTreeID(long treeID)
        {
            if (!String.IsNullOrEmpty(_dbFrom?.DbSettingsManager?.FenberaTempTree))
            {
                _dbFrom.DbSettingsManager.FenberaTempTree = "";
            }
        }

        /// <summary>
        /// Overwrites any stored id with this tree's id, so at most one temporary tree is tracked
        /// at a time.
        /// </summary>
        private void SaveAncTemporaryTreeID(long treeID)
        {
            if (_dbFrom?.DbSettingsManager != null)
            {
                _dbFrom.DbSettingsManager.FenberaTempTree = treeID.ToString();
            }
        }

        /// <summary>
        /// Returns 0 when there is no settings manager, the setting is empty or it does not parse
        /// as a long. A return of 0 means there is no leftover tree.
        /// </summary>
        private long GetAncTemporaryTreeID()
        {
            if (_dbFrom?.DbSettingsManager != null)
            {
                string tempTreeIDSetting = _dbFrom.DbSettingsManager.FenberaTempTree;

                long tempTreeID = 0;
                if (!String.IsNullOrEmpty(tempTreeIDSetting) &&
                    long.TryParse(tempTreeIDSetting, out tempTreeID))
                {
                    return tempTreeID;
                }
            }
            return 0;
        }

        /// <summary>
        /// Moves the overall step on by one. After cancellation the label switches to the cancel
        /// text, so the steps that still finish report cancelling.
        /// </summary>
        void IncrementTotalProgress()
        {
            _currentStep++;
            ExecutionProgress?.Invoke(this, new Tuple<int, int, string>(_totalSteps, _currentStep, !_cancellationToken.IsCancellationRequested ? Resources.UploadingToFenbera : GlobalStrings.CancelUploading));
        }

        #endregion private methods

        #region MakeEmptyPersonItemsFenberaTree

        /// <summary>
        /// Creates a collection of Empty Person Items in Fenbera Tree
        /// </summary>
        /// <param name="people"></param>
        /// <param name="writer"></param>
        /// <param name="needClean"></param>
        /// <returns></returns>
        private Tuple<Dictionary<string, Gid>, Dictionary<string, string>> MakeEmptyPersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer, out bool needClean)
        {
            object intervalsBlocker = new object();
            Queue<int> intervals = new Queue<int>();
            int countItems = people.Count;
            // Starts one worker per 500 persons plus one, capped at _max_tasks_count. For example,
            // 1,200 persons give 3 workers, and 6,000 give 13, which is capped to 10 or to the
            // lower value set by DecreaseTaskCounts.
            int taskCount = (countItems / 500) + 1;
            if (taskCount > _max_tasks_count) taskCount = _max_tasks_count;

            int kCount = AP3TreesDataWriter.kItemsCount;
            Dictionary<string, Gid> updatePersonsMap;
            Dictionary<string, string> mapAtrributEmptyToClean;

            // The queue holds the start index of each chunk of kItemsCount persons. For example,
            // with a chunk size of 100 and 250 persons it holds 0, 100 and 200, and workers
            // dequeue them in that order.
            int i = 0; while (i < countItems) { intervals.Enqueue(i); i = i + kCount; }

            List<Tuple<Dictionary<string, Gid>, Dictionary<string, string>>> mapResultList =
                                    new List<Tuple<Dictionary<string, Gid>, Dictionary<string, string>>>();
            object mapResultListLocker = new object();

            // declaration for attempt if error
            Func<List<Person>, long, int, int, AddPersonsResponse> addPersonOneByOne
                                = (people_in, treeId_in, startItem_in, endItem_in) =>
                                {
                                    // Fallback for a failed batch. It sends the persons from
                                    // startItem up to, but not including, endItem one at a time
                                    // and merges each single response into one result. It throws
                                    // on the first person that the server rejects or returns no
                                    // Gid for. It stops quietly on cancellation and returns null
                                    // when nothing was added.
                                    AddPersonsResponse mediaPersonResponse = new AddPersonsResponse(null, null);
                                    mediaPersonResponse.GidMap = new Dictionary<string, Gid>();
                                    mediaPersonResponse.AttributeIdMap = new Dictionary<string, string>();
                                    var oneByOneProvider = new CreatePersonsServiceProvider();

                                    for (int i2 = startItem_in; i2 < endItem_in; i2++)
                                    {
                                        var oneByOneReq = writer.CreatePersonsRequest(people_in, treeId_in, i2, i2 + 1);
                                        if (_cancellationToken.IsCancellationRequested || oneByOneReq == null)
                                            break;

                                        oneByOneProvider.PersonsRequest = oneByOneReq;

                                        AddPersonsResponse oneByOneResp = oneByOneProvider.SendRequest();
                                        if ((oneByOneResp?.Errors?.Any() == true) || (oneByOneResp?.GidMap?.Count ?? 0) == 0)
                                        {
                                            var guid = Guid.NewGuid();
                                            SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person OneByOne items request: {oneByOneReq.ToJson()}");
                                            SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person OneByOne items response: {oneByOneResp?.ToJson() ?? string.Empty }");
                                            throw new API3ResponseException(oneByOneResp);
                                        }
                                        // Only the first entry of each single-person map is kept,
                                        // and an id that is already present is not overwritten.
                                        var itemInMap = oneByOneResp.GidMap.First();
                                        if (!mediaPersonResponse.GidMap.ContainsKey(itemInMap.Key))
                                            mediaPersonResponse.GidMap.Add(itemInMap.Key, itemInMap.Value);
                                        var itemInMap2 = oneByOneResp.AttributeIdMap.First();
                                        if (!mediaPersonResponse.AttributeIdMap.ContainsKey(itemInMap2.Key))
                                            mediaPersonResponse.AttributeIdMap.Add(itemInMap2.Key, itemInMap2.Value);
                                    }
                                    if (mediaPersonResponse.GidMap.Count > 0)
                                        return mediaPersonResponse;
                                    return null;
                                };

            int createdPeople = 0;
            object lockCreatedPeople = new object();
            bool isNeedClean = false;
            Action MakeEmptyPersonItemsFenberaTreeParallel =
                (() =>
                {
                    // Each worker takes the next chunk start under intervalsBlocker, then builds
                    // and sends one batch. It repeats until the queue is empty, the token is
                    // cancelled or the writer returns no request, and it stores results in
                    // mapResultList under that list's own lock.
                    int item = -1;

                // Each worker creates its own provider and reassigns its request for every batch,
                // so no provider is shared between threads.
                var oneByOneProvider = new CreatePersonsServiceProvider();

                    do
                    {
                        lock (intervalsBlocker)
                        {
                            if (intervals.Count > 0)
                            {
                                item = intervals.Dequeue();
                            }
                            else
                                item = -1;
                        }
                        if (_cancellationToken.IsCancellationRequested) break;
                    // calculate
                    if (item == -1) return;
                        // The end index comes from Utils.GetEndItem, using the start index, the
                        // chunk size and the person count. The batch request covers the same range
                        // that the one-by-one fallback walks, with tree id 0.
                        int endItem = Utils.GetEndItem(item, kCount, countItems);
                    // make empty persons
                    var req = writer.CreatePersonsRequest(people, 0, item, endItem);
                        if (_cancellationToken.IsCancellationRequested || req == null) break;

                        oneByOneProvider.PersonsRequest = req;
                    // increment
                    lock (lockCreatedPeople)
                        {
                            // The counter grows when a batch is about to be sent, before the
                            // server answers. Progress therefore shows persons submitted rather
                            // than persons confirmed.
                            createdPeople += req.Persons.Count;
                            UpdateStepText(string.Format(GlobalStrings.BulkUploadCreateEmptyPeople, createdPeople, countItems));
                            // update UI
                            ChangeStepProgressValue(createdPeople);
                        }

                        var result = oneByOneProvider.SendRequest();
                        // Success means a response with no errors. The batch's Gid and attribute
                        // maps are then stored exactly as returned.
                        if (result != null && result.Errors?.Any() != true)
                        {
                            //if none of steps failed then we can seve results in dictionary
                            lock (mapResultListLocker)
                            {
                                mapResultList.Add(new Tuple<Dictionary<string, Gid>, Dictionary<string, string>>(result.GidMap, result.AttributeIdMap));
                            }
                            continue;
                        }

                        // Any worker may set this flag, and it is only ever set to true. It later
                        // tells the caller that placeholder cleanup is needed.
                        isNeedClean = true;
                    // log error something is wrong with big request and Start One By One
                        var guid = Guid.NewGuid();
                        SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person items request: {req?.ToJson() ?? string.Empty}");
                        SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person items response: {result?.ToJson() ?? string.Empty }");
                    // go to one-by-onr
                    result = addPersonOneByOne(people, 0, item, endItem);
                        // When the retry yields nothing or reports errors, the worker throws.
                        // Task.WaitAll waits for every worker and then rethrows the error inside
                        // an AggregateException.
                        if (result == null || result.Errors?.Any() == true)
                        {
                            SyncLog.AddLogEntry($"{guid.ToString()} Error making empty person One By One - aborting");
                            throw new API3ResponseException(result);
                        }
                        lock (mapResultListLocker)
                        {
                            mapResultList.Add(new Tuple<Dictionary<string, Gid>, Dictionary<string, string>>(result.GidMap, result.AttributeIdMap));
                        }
                    } while (item > -1);
                });

            // run in parallel
            Task.WaitAll(Utils.RunParallelTasksWithAction(MakeEmptyPersonItemsFenberaTreeParallel, taskCount));

            // The maps are merged after all workers end. On a duplicate key the first map in
            // mapResultList wins, and that list follows the order in which workers finished, not
            // chunk order.
            updatePersonsMap = new Dictionary<string, Gid>();
            mapAtrributEmptyToClean = new Dictionary<string, string>();
            // combine all parts
            foreach (Tuple<Dictionary<string, Gid>, Dictionary<string, string>> mapResult in mapResultList)
            {
                foreach (KeyValuePair<string, Gid> itm in mapResult.Item1)
                {
                    if (!updatePersonsMap.ContainsKey(itm.Key))
                        updatePersonsMap.Add(itm.Key, itm.Value);
                }
                foreach (KeyValuePair<string, string> itm in mapResult.Item2)
                {
                    if (!mapAtrributEmptyToClean.ContainsKey(itm.Key))
                        mapAtrributEmptyToClean.Add(itm.Key, itm.Value);
                }
            }

            var result2 = new Tuple<Dictionary<string, Gid>, Dictionary<string, string>>(updatePersonsMap, mapAtrributEmptyToClean);

            needClean = isNeedClean;
            return result2;
        }
        #endregion

        /// <summary>
        /// Returns true when current is a multiple of threshold or equals total. For example, with
        /// threshold 10 and total 25 it is true at 10, 20 and 25. threshold must be non-zero,
        /// because % by zero throws DivideByZeroException.
        /// </summary>
        private bool ReachThreshold(int current, int total, int threshold)
        {
            return current % threshold == 0 || current == total;
        }

        #region  MakeCitationsInItemsFenberaTree
        /// <summary>
        /// Creates a collection of Citation Items in Fenbera Tree
        /// </summary>
        private Dictionary<string, Gid> MakeCitationsInItemsFenberaTree(Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> updateCitations)
        {
            Dictionary<string, Gid> updatePersonsMap = new Dictionary<string, Gid>();

            List<Dictionary<string, Gid>> mapResultList = new List<Dictionary<string, Gid>>();
            object mapResultListLocker = new object();
            object updateCitationsBlocker = new object();

            // totalCitations counts the citations in each pair's second request, so progress moves
            // in citations rather than in requests.
            int citationRequestCount                         = updateCitations.Count;
            int totalCitations                               = updateCitations.Sum(rec => rec.Item2.Container.Citations.Count);
            object uploadedLocker                            = new object();
            int uploadedCount                                = 0;

            SetupCurrentProgress(string.Format(GlobalStrings.BulkUploadCitations, uploadedCount, totalCitations), totalCitations);

            // Starts one worker per 5 queued requests plus one, capped at _max_tasks_count. For
            // example, 23 requests give 5 workers, and 60 give 13, which is capped to 10.
            int taskCount = citationRequestCount / 5 + 1;
            if (taskCount > _max_tasks_count) taskCount = _max_tasks_count;

            var MakeCitationsInItemsFenberaTreeParralelTask =
                            new Action(
                                () =>
                                {
                                    // Each worker dequeues one pair under updateCitationsBlocker
                                    // and stops when the queue is empty or the token is cancelled.
                                    // newItem never returns to null, so the loop ends only through
                                    // these breaks.
                                    Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest> newItem = null;

                                    do
                                    {
                                        lock (updateCitationsBlocker)
                                        {
                                            if (updateCitations.Count == 0)
                                                break;

                                            newItem = updateCitations.Dequeue();
                                        }

                                        var uploadCitationsServiceProvider = new UpdateContainerProvider(newItem.Item1);
                                        if (_cancellationToken.IsCancellationRequested)
                                            break;

                                        // The first request of the pair creates the citations. A
                                        // null response, a missing AddCitationsResponse, or errors
                                        // at either level make the worker throw.
                                        var citationResponse = uploadCitationsServiceProvider.SendRequest();

                                        if (citationResponse != null)
                                        {
                                            var subResponse = citationResponse.AddCitationsResponse;

                                            if (subResponse == null || subResponse.Errors?.Any() == true || citationResponse.Errors?.Any() == true)
                                            {
                                                var guid = Guid.NewGuid();
                                                SyncLog.AddLogEntry($"{guid.ToString()} Error making citations request #1 :{newItem?.Item1?.ToJson() ?? string.Empty}");
                                                SyncLog.AddLogEntry($"{guid.ToString()} Error making citations response #1 :{subResponse?.ToJson() ?? citationResponse.ToJson() ?? string.Empty}");
                                                throw new API3ResponseException(subResponse);
                                            }

                                            // When the server returns no Gids, the second request
                                            // is not sent and progress does not move for that
                                            // pair.
                                            if ((subResponse.GidMap?.Count ?? 0) > 0)
                                            {
                                                lock (uploadedLocker)                   // Citation makeuping progress
                                                {
                                                    uploadedCount += newItem.Item2.Container.Citations.Count;      
                                                    UpdateStepText(string.Format(GlobalStrings.BulkUploadCitations, uploadedCount, totalCitations));
                                                    ChangeStepProgressValue(uploadedCount);         // update UI
                                                }


                                                // save Citation MapGid into the common Dictionary
                                                lock (mapResultListLocker)
                                                {
                                                    mapResultList.Add(subResponse.GidMap);
                                                }
                                                // NOTE: !!! WARNING !!!!
                                                // We need to check - it was changed ID. If changed - we need to update ids in new model
                                                // Important since OAC-3915. Without it can be collision
                                                foreach (var newItemCitation in newItem.Item2.Container.Citations)
                                                {
                                                    // The pair's second request is sent only after this
                                                    // loop swaps its citation Gids for the Gids the
                                                    // server returned. A citation whose value is not a
                                                    // key in the map keeps its Gid.
                                                    if (subResponse.GidMap.ContainsKey(newItemCitation.Gid.V))
                                                        newItemCitation.Gid = subResponse.GidMap[newItemCitation.Gid.V];
                                                }

                                                var updatePersonCitationsServiceProvider = new UpdateContainerProvider(newItem.Item2);
                                                var metaResponse = updatePersonCitationsServiceProvider.SendRequest();

                                                // The linking request fails on a null response or on
                                                // top-level errors; nested errors are not checked
                                                // here.
                                                if (metaResponse == null || metaResponse.Errors?.Any() == true)
                                                {
                                                    var guid = Guid.NewGuid();

                                                    SyncLog.AddLogEntry($"{guid.ToString()} Error updating citations request #2 : {newItem?.Item2?.ToJson() ?? string.Empty}");
                                                    SyncLog.AddLogEntry($"{guid.ToString()} Error updating citations response #2 : {metaResponse?.ToJson() ?? string.Empty}");
                                                    throw new API3ResponseException(metaResponse);
                                                }
                                            }
                                        }
                                        else
                                        {
                                            {
                                                var guid = Guid.NewGuid();
                                                SyncLog.AddLogEntry($"{guid.ToString()} Error updating citations request * : {newItem?.Item2?.ToJson() ?? string.Empty}");
                                                SyncLog.AddLogEntry($"{guid.ToString()} Error updating citations response * : no responseSourcesResponse");
                                                throw new API3ResponseException(citationResponse);
                                            }
                                        }

                                        if (_cancellationToken.IsCancellationRequested)
                                            break;
                                    } while (newItem != null);
                                }
                            );

            // Blocks until every worker ends. An exception from any worker surfaces after that,
            // inside an AggregateException.
            Task.WaitAll(Utils.RunParallelTasksWithAction(MakeCitationsInItemsFenberaTreeParralelTask, taskCount));

            // combine all parts
            foreach (Dictionary<string, Gid> mapResult in mapResultList)
            {
                // The maps are merged in mapResultList order; for a repeated key the first value
                // wins.
                foreach (KeyValuePair<string, Gid> item in mapResult)
                {
                    if (!updatePersonsMap.ContainsKey(item.Key))
                        updatePersonsMap.Add(item.Key, item.Value);
                }
            }

            return updatePersonsMap;
        }
        #endregion

        #region MakeUpdatePersonItemsFenberaTree
        /// <summary>
        /// Creates a collection of Update Person Items in Fenbera Tree
        /// Must be call after citation request
        /// </summary>
        /// <param name="people"></param>
        /// <param name="writer"></param>
        /// <returns></returns>
        private Dictionary<string, string> MakeUpdatePersonItemsFenberaTree(List<Person> people, AP3TreesDataWriter writer)
        {
            object intervalsBlocker = new object();
            Queue<int> intervals = new Queue<int>();

            Dictionary<string, string> updatePersonsMap = new Dictionary<string, string>();
            int countItems = people.Count;
            // Uses the same worker formula as the placeholder step: one worker per 500 persons
            // plus one, capped at _max_tasks_count.
            int taskCount = (countItems / 500) + 1;

            if (taskCount > _max_tasks_count) taskCount = _max_tasks_count;

            List<Dictionary<string, string>> mapResultList = new List<Dictionary<string, string>>();
            object mapResultListLocker = new object();

            int kCount = AP3TreesDataWriter.kItemsCount;

            // Uses the same chunking as the placeholder step, so each worker handles a run of
            // kItemsCount persons from a start index.
            int i = 0; while (i < countItems) { intervals.Enqueue(i); i = i + kCount; }

            HashSet<Gid> peopleGids = new HashSet<Gid>();
            object uploadingLocker = new object();

            Action UpdatePersonItemsFenberaTreeParallel =
                (() =>
                {
                    int item = -1;
                    UpdatePersonsServiceProvider uploadPersonsServiceProvider = new UpdatePersonsServiceProvider();

                    do
                    {
                        lock (intervalsBlocker)
                        {
                            if (intervals.Count > 0)
                            {
                                item = intervals.Dequeue();
                                // Progress is set to the persons covered by chunks already taken.
                                // For example, with 250 persons and a chunk size of 100: taking 0
                                // leaves 2 chunks and sets 50, and taking 100 sets 150. Taking 200
                                // computes 250, which is not below the maximum of 250, so the
                                // counter stays at 150.
                                IncrementCurrentProgress(countItems - intervals.Count * kCount);
                            }
                            else
                                item = -1;
                        }
                        // Cancellation is checked after a chunk is taken, so a taken chunk may be
                        // dropped without being sent.
                        if (_cancellationToken.IsCancellationRequested)
                            break;

                        if (item == -1)
                            return;

                        int endItem = Utils.GetEndItem(item, kCount, people.Count);
                        Dictionary<string, string> atrributEmptyToClean = new Dictionary<string, string>();

                        API3UpdateContainerRequest onlyGenders = null;
                        // For persons from item to endItem, the writer returns the update requests
                        // and, through onlyGenders, a separate gender request whose attribute ids
                        // are remapped below.
                        List<API3UpdateContainerRequest> requestList = writer.UpdatePersonsRequestContainer(people, ref onlyGenders, ref atrributEmptyToClean, item, endItem);
                        if (requestList != null)
                        {
                            // The wording chooses the plural from the total person count, not from
                            // the size of the chunk.
                            string upd_actionText = (people.Count > 1) ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
                            foreach (var req in requestList)
                            {
                                if (_cancellationToken.IsCancellationRequested)
                                    break;

                                var provider2 = new UpdateContainerProvider(req);

                                if (_cancellationToken.IsCancellationRequested)
                                    break;

                                // make person end remember GUIDs increment step whith throw already added all Persons. 
                                lock (uploadingLocker)
                                {
                                    // peopleGids counts distinct persons seen in sent requests, so
                                    // a person split across several requests is counted once in
                                    // the progress text.
                                    if (req.Container.Persons != null)
                                        peopleGids.UnionWith(from p in req.Container.Persons select p.Gid);

                                    UpdateStepText(string.Format(GlobalStrings.BulkUploadPeople, peopleGids.Count, people.Count, upd_actionText));
                                }

                                var response2 = provider2.SendRequest();
                                if (response2 != null)
                                {
                                    var responsePersons = response2;
                                    if (responsePersons.UpdatePersonsResponse?.Errors?.Any() == true || responsePersons.Errors?.Any() == true)
                                    {
                                        {
                                            var guid = Guid.NewGuid();
                                            SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items request : {req?.ToJson() ?? string.Empty}");
                                            SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items response: {responsePersons.ToJson() ?? (response2.ToJson() ?? string.Empty)}");
                                            throw new API3ResponseException(responsePersons);
                                        }
                                    }
                                    else
                                    {
                                        // A response without an attribute id map skips both
                                        // storing a map and the gender remap for this request.
                                        if (responsePersons.UpdatePersonsResponse == null
                                            || responsePersons.UpdatePersonsResponse.AttributeIdMap == null)
                                            continue;

                                        // save updated are MAP into the common Dictionary
                                        lock (mapResultListLocker)
                                        {
                                            mapResultList.Add(responsePersons.UpdatePersonsResponse.AttributeIdMap);
                                        }
                                    }
                                    if (_cancellationToken.IsCancellationRequested)
                                        break;

                                    // Replaces each gender id found in this response's attribute
                                    // map with its mapped id. Because this runs once per request,
                                    // the maps from every request of the chunk are applied before
                                    // the gender request is sent.
                                    if (onlyGenders?.Container?.Persons != null)
                                    {
                                        foreach (var person in onlyGenders.Container.Persons)
                                        {
                                            if (_cancellationToken.IsCancellationRequested)
                                                break;
                                            foreach (var gen in person.Genders)
                                            {
                                                if (responsePersons.UpdatePersonsResponse.AttributeIdMap.ContainsKey(gen.Id))
                                                {
                                                    gen.Id = responsePersons.UpdatePersonsResponse.AttributeIdMap[gen.Id];
                                                }

                                                if (_cancellationToken.IsCancellationRequested)
                                                    break;
                                            }
                                        }
                                    }
                                }
                                else
                                {
                                    {
                                        var guid = Guid.NewGuid();
                                        SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items request * :{req?.ToJson() ?? string.Empty}");
                                        SyncLog.AddLogEntry($"{guid.ToString()} Error updating person items response* : Empty responsePersons");

                                        throw new API3ResponseException(response2);
                                    }
                                }
                            }
                        }
                        // The gender request is sent once per chunk, after all its update
                        // requests, and only when not cancelled. A null response or nested errors
                        // make the worker throw.
                        if (!_cancellationToken.IsCancellationRequested)
                        {
                            // new section for attaching gender Media
                            // MARK: if there need to update Genders on Person after upload on conteiner Fenbera server
                            if (onlyGenders?.Container?.Persons != null)
                            {
                                var provider3 = new UpdateContainerProvider(onlyGenders);
                                var response3 = provider3.SendRequest();
                                if (response3 == null || response3.UpdatePersonsResponse?.Errors?.Any() == true)
                                {
                                    {
                                        var guid = Guid.NewGuid();
                                        SyncLog.AddLogEntry($"{guid.ToString()} Error update gender media request : {onlyGenders.ToJson()}");
                                        SyncLog.AddLogEntry($"{guid.ToString()} Error update gender media response: {response3?.ToJson() ?? string.Empty}");

                                        throw new API3ResponseException(response3);
                                    }
                                }
                            }
                        }
                    } while (item > -1);
                });

            // WaitAll waits for every worker before rethrowing. A failure in one worker does
            // not stop the others; they stop only when the queue is empty or cancellation is
            // requested. (The writer sends notes as they are, through no shared RTF control, so
            // there is none to clear afterwards.)
            Task.WaitAll(Utils.RunParallelTasksWithAction(UpdatePersonItemsFenberaTreeParallel, taskCount));

            // The maps are merged in mapResultList order; for a repeated key the first value wins.
            // The result goes back to API3BulkUpload, which applies it during the mappings import.
            foreach (var mapResult in mapResultList)
            {
                foreach (KeyValuePair<string, string> item in mapResult)
                {
                    if (!updatePersonsMap.ContainsKey(item.Key))
                        updatePersonsMap.Add(item.Key, item.Value);
                }
            }

            return updatePersonsMap;
        }
        #endregion

        /// <summary>
        /// Retries a failed media batch one item at a time. An item the server accepts is skipped.
        /// An item it rejects, or whose send throws, is marked StopUsing and sent again. Returns
        /// true, after logging, as soon as such a resend comes back null or with a non-zero error
        /// code, and the later items are left unsent. An exception from the resend is not caught
        /// here.
        /// </summary>
        private bool OnErrorAttachingMedia(API3UpdateContainerRequest updateMediaRequest)
        {
            var guid = Guid.NewGuid();
            SyncLog.AddLogEntry($"{guid} Start attaching Media to Tree one by one.");

            bool OnErrorRun = false;
            foreach (var mmv in updateMediaRequest.Container.Media)
            {
                var updateMediaRequest2 = new API3UpdateContainerRequest { Container = new Container(null, null, null, null, null, null) };
                updateMediaRequest2.Container.Media = new List<Media>() { mmv };

                var updateMediaServiceProvider = new UpdateContainerProvider(updateMediaRequest2);

                UpdateContainerResponse updateMediaServiceResponse = null;
                try
                {
                    updateMediaServiceResponse = updateMediaServiceProvider.SendRequest();
                }
                catch (Exception)
                {
                    updateMediaServiceResponse = null;
                }

                if (updateMediaServiceResponse?.AddMediaResponse?.ErrorCode == 0)
                {
                    continue;
                }
                // update media as "not attach to tree"
                mmv.Us = EntityBase.UsEnum.StopUsing;

                // rerun
                var updateMediaRequest3 = new API3UpdateContainerRequest();
                updateMediaRequest3.Container = new Container(null, null, null, null, null, null);
                updateMediaRequest3.Container.Media = new List<Media>() { mmv };

                var updateMediaServiceProvider2 = new UpdateContainerProvider(updateMediaRequest3);
                var updateMediaServiceResponse2 = updateMediaServiceProvider2.SendRequest();

                if (updateMediaServiceResponse2 == null || updateMediaServiceResponse2.ErrorCode != 0)
                {
                    {
                        SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree request : {updateMediaRequest3.ToJson() ?? string.Empty}");
                        SyncLog.AddLogEntry($"{guid.ToString()} Error attaching Media to Tree response : {updateMediaServiceResponse2?.ToJson() ?? string.Empty}");
                        OnErrorRun = true;
                        break;
                    }
                }
            }

            return OnErrorRun;
        }

        /// <summary>
        /// Writes the state through the sync manager, then into two SyncProjects stores, one opened
        /// with false and one with the default. Each store is disposed right after its update.
        /// </summary>
        private void UpdateSyncState(FtmSyncState syncState, bool syncFinished = false)
        {
            _syncManager.UpdateFtmState(syncState, syncFinished);
            using (SyncProjects localProjects = new SyncProjects(false))
            {
                localProjects.UpdateProject(syncState);
            }
            using (SyncProjects ondemandProjects = new SyncProjects())
            {
                ondemandProjects.UpdateProject(syncState);
            }
        }

        /// <summary>
        /// Passes the count reported by the import as an absolute progress value, which is applied
        /// only while it is below the step maximum.
        /// </summary>
        private void SyncManager_MappingsImportProgress(object sender, EventArgs<int> e)
        {
            IncrementCurrentProgress(e.Data);
        }

        /// <summary>
        /// Adds one overall step and one detailed step when the mappings import starts.
        /// </summary>
        private void SyncManager_MappingsImportStarting(object sender, EventArgs<FtmSyncState> e)
        {
            IncrementTotalProgress();
            IncrementCurrentProgress();
        }


        #region BG Sync Staff

        private void AddSyncLogEntry(string message, FtmSyncState state = null)
        {
            SyncLog.AddLogEntry(message, state);
        }

        /// <summary>
        /// Runs after the upload and returns false when the sync manager holds an error or the run
        /// was cancelled. On cancellation it clears the mappings. When the current state names a
        /// tree, it also removes that project from both SyncProjects stores and removes the tree.
        /// Each cleanup block swallows its own exceptions.
        /// </summary>
        private bool SyncManager_ProccessUploadComplete()
        {
            bool ret = true;
            AddSyncLogEntry("BulkUpload complete");
            FtmSyncState syncState = null;
            var error = _syncManager.GetLastError();
            // Stays 0 when there was an error or no state, and then no tree is removed on
            // cancellation.
            long treeID = 0;
            if (error != null)
            {
                SyncLog.AddLogEntry(error);
                ret = false;
            }
            else
            {
                try
                {
                    syncState = _syncManager.GetCurrentState();
                    if (syncState != null)
                    {
                        treeID = syncState.TreeId;
                        AddSyncLogEntry("Get state in sync db", syncState);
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
                ret = false;
                try
                {
                    AddSyncLogEntry("User canceled. Clear sync mappings.");
                    _syncManager.ClearMappings();
                }
                catch { }
                if (treeID > 0)
                {
                    try
                    {
                        AddSyncLogEntry($"User canceled. Remove tree from AMT with TreeId: {treeID}", syncState);
                        using (var lp = new SyncProjects())
                        {
                            lp.RemoveProject(treeID);
                            lp.SaveChanges();
                        }
                        using (var op = new SyncProjects(false))
                        {
                            op.RemoveProject(treeID);
                            op.SaveChanges();
                        }
                        _syncManager.RemoveTree(treeID);
                    }
                    catch { }
                }
            }
            return ret;
        }
        #endregion


        #region UploadPersonMedia Sringht
        /// <summary>
        /// Uplaod Person Media to Fenbera
        /// </summary>
        /// <param name="project"></param>
        /// <param name="mediaToUpload"></param>
        /// <param name="failedMediaIDs"></param>
        /// <param name="successMedias"></param>
        private void ProcessUploadMediaToFenbera(ref Project project, Dictionary<int, string> mediaToUpload, 
                                                  List<Tuple<int, Exception>> failedMediaIDs, Dictionary<string, string> successMedias)
        {
            // The uploader is a shared instance, so the handler is attached only around this call.
            // The call receives the fixed MAX_TASK_COUNT and MAX_FAIL_COUNT, so DecreaseTaskCounts
            // has no effect on media upload.
            API3MediaFilesUploader.Instance.MediaFileProcessed += UploadedMediaFilesCountChanged;

            API3MediaFilesUploader.Instance.ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs, 
                                                                         successMedias, MAX_TASK_COUNT, MAX_FAIL_COUNT, 
                                                                         _cancellationToken);

            API3MediaFilesUploader.Instance.MediaFileProcessed -= UploadedMediaFilesCountChanged;
        }

        /// <summary>
        /// Starts a new detailed step with counter 0 and the given maximum and label, then raises
        /// ClarificationExecutionProgress. A maximum of 0 is used for the indeterminate media bar.
        /// </summary>
        private void SetupCurrentProgress(string stepLabel, int stepMaximum = 100, bool isStepCountUnknow = false)
        {
            _currentDetailedStep = 0;
            _maximumDetailedStep = stepMaximum;
            _detailedStepDescription = stepLabel;
            _isDetailedStepCountUnknow = isStepCountUnknow;
            ClarificationExecutionProgress?.Invoke(this, new Tuple<int, int, string, bool>(_maximumDetailedStep, _currentDetailedStep, _detailedStepDescription, isStepCountUnknow));
        }

        /// <summary>
        /// A positive count from the uploader is taken as the new absolute value, but only while it
        /// is below the maximum; 0 or less adds one instead. For example, with a maximum of 5,
        /// counts of 3 and then 5 leave the counter at 3, so the text shows 3 of 5.
        /// </summary>
        private void UploadedMediaFilesCountChanged(int uploadedMedia)
        {
            if (uploadedMedia > 0)
            {
                if (uploadedMedia < _maximumDetailedStep)
                    _currentDetailedStep = uploadedMedia;
            }
            else
            {
                _currentDetailedStep++;
            }

            UpdateStepText(string.Format(GlobalStrings.UploadMediaFilesFormatter, _currentDetailedStep, _maximumDetailedStep));
            ChangeStepProgressValue(_currentDetailedStep);
        }

        /// <summary>
        /// Follows the same rule as the media handler: a positive value sets the counter if it is
        /// below the maximum, and any other value adds one. The event repeats the stored label and
        /// the unknown-length flag.
        /// </summary>
        private void IncrementCurrentProgress(int currentDetailedProgressValue = 0)
        {
            if (currentDetailedProgressValue > 0)
            {
                if (currentDetailedProgressValue < _maximumDetailedStep)
                    _currentDetailedStep = currentDetailedProgressValue;
            }
            else
            {
                _currentDetailedStep++;
            }
            ClarificationExecutionProgress?.Invoke(this, new Tuple<int, int, string, bool>(_maximumDetailedStep, _currentDetailedStep, _detailedStepDescription, _isDetailedStepCountUnknow));
        }

        /// <summary>
        /// Adds valueToAdd, or 1 when it is 0 or less, with no cap at the maximum. For example,
        /// repository batches returning 4 and then 0 ids move the counter by 4 and then by 1.
        /// </summary>
        private void IncrementCurrentProgressByValue(int valueToAdd)
        {
            if (valueToAdd > 0)
            {
                _currentDetailedStep += valueToAdd;
            }
            else
            {
                _currentDetailedStep++;
            }
            ClarificationExecutionProgress?.Invoke(this, new Tuple<int, int, string, bool>(_maximumDetailedStep, _currentDetailedStep, _detailedStepDescription, _isDetailedStepCountUnknow));
        }
        #endregion


        /// <summary>
        /// Empties every AmtId reachable from the project: repositories, sources, artifacts,
        /// persons, and each person's citations (with their SourceAmtId and references), facts,
        /// relationships and note. Null collections are skipped, and the note's id is set even when
        /// it is already empty.
        /// </summary>
        public void ClearProjectAmtID()
        {
            if (_project != null)
            {
                if (_project.Repositories?.Any() ?? false)
                {
                    foreach (var repo in _project.Repositories)
                    {
                        if (!String.IsNullOrEmpty(repo.AmtId))
                            repo.AmtId = String.Empty;
                    }
                }

                if (_project.Sources?.Any() ?? false)
                {
                    foreach (var source in _project.Sources)
                    {
                        if (!String.IsNullOrEmpty(source.AmtId))
                            source.AmtId = String.Empty;
                    }
                }

                if (_project.Artifacts?.Any() ?? false)
                {
                    foreach (var art in _project.Artifacts)
                    {
                        if (!String.IsNullOrEmpty(art.AmtId))
                            art.AmtId = String.Empty;
                    }
                }

                if (_project.People?.Any() ?? false)
                {
                    foreach (var person in _project.People)
                    {
                        if (!String.IsNullOrEmpty(person.AmtId))
                            person.AmtId = String.Empty;

                        if (person.Citations?.Any() ?? false)
                        {
                            foreach (var cit in person.Citations)
                            {
                                if (!String.IsNullOrEmpty(cit.AmtId))
                                    cit.AmtId = String.Empty;

                                if (!String.IsNullOrEmpty(cit.SourceAmtId))
                                    cit.SourceAmtId = String.Empty;

                                if (cit.References?.Any() ?? false)
                                {
                                    foreach (var citRef in cit.References)
                                    {
                                        if (!String.IsNullOrEmpty(citRef.AmtId))
                                            citRef.AmtId = String.Empty;
                                    }
                                }
                            }
                        }

                        if (person.Facts?.Any() ?? false)
                        {
                            foreach (var fact in person.Facts)
                            {
                                if (!String.IsNullOrEmpty(fact.AmtId))
                                    fact.AmtId = String.Empty;
                            }
                        }

                        if (person.Relationships?.Any() ?? false)
                        {
                            foreach (var rel in person.Relationships)
                            {
                                if (!String.IsNullOrEmpty(rel.AmtId))
                                    rel.AmtId = String.Empty;
                            }
                        }

                        if (person.Note != null)
                            person.Note.AmtId = String.Empty;
                    }
                }
            }
        }

        /// <summary>
        /// Backs off concurrency after a 429. The first call drops 10 to 8, and each later call
        /// halves and rounds down, never going below 2. The sequence is 10, 8, 4, 2, 2; a count of
        /// 3 would give 1.5, which is raised to 2. Only task counts computed after the call use the
        /// new value, and tasks already running keep going.
        /// </summary>
        public void DecreaseTaskCounts()
        {
            if (this._max_tasks_count == MAX_TASK_COUNT)
            {
                this._max_tasks_count = MEDIUM_TASKS_COUNT;
            }
            else
            {
                var newTaskCount = this._max_tasks_count / 2d;
                if (newTaskCount < MIN_TASKS_COUNT)
                {
                    this._max_tasks_count = MIN_TASKS_COUNT;
                }
                else
                {
                    this._max_tasks_count = (int)newTaskCount;
                }
            }
        }
    }

}
