/*
 * Runs a bulk upload of the open FTM tree to Fenbera behind a progress dialog. InitBulkUpload must
 * be called before the dialog is shown: it authorizes the sync, clears old mappings, sets up the
 * exporter and logs in, and records the outcome in _success. OnShown then starts a worker that
 * calls RunExport. RunExport runs an export stage and then an upload stage, each on its own
 * BackgroundWorker, and waits on a shared AutoResetEvent until that worker signals. _success is
 * set by every stage, by the cancel handler and by the workers, and each stage runs only if it is
 * still true. API3BlunkUpload sends a project to the tree service in a fixed order, spreading
 * batches over up to MAX_TASK_COUNT tasks that share a locked queue.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Windows.Forms;
using System.ComponentModel;
using System.Diagnostics;
using System.IO;
using System.Threading;
using WebServiceProxies;
using System.Threading.Tasks;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Sync.Shared;
using FTM.UI.Common.SyncProgress;
using FTM.UI.PlanModule.SpecificSyncEntities;
using FTM.Shared;
using FTM.Shared.Services;
using FTM.Export;
using FTM.Sync.Manager;
using static FTM.Shared.Utils;
using FTM.Services;
using FTM.Services.Research;
using FTM.UI.PlanModule.Views.SyncUI;
using FTM.Sync.Composite;
using FTM.Sync.Data;
using WebServiceProxies.API3;
using WebServiceProxies.API3.Exception;
using FTM.Sync.Shared.API3;
using Sync.BRATAVO.Model;
using Sync.BRATAVO.JSON;
using WebServiceProxies.API3.ServiceProvider;
using SyncManager = FTM.Sync.Composite.SyncManager;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Sync Progress dialog
    /// </summary>
    public class BulkUploadProgressDialog : SyncProgressDialog
    {
        /// <summary>
        /// Taken from the data manager's settings in InitBulkUpload; keys the sync log and is
        /// passed to the BulkUploadEntity.
        /// </summary>
        private Guid _projectId;
        private DataManager _dataManager;
        /// <summary>
        /// Created in InitBulkUpload. Its events drive the progress bar, RunExport runs it, and the
        /// upload worker reads its Project and MediaToUpload.
        /// </summary>
        private VeldaniaSyncExportGenerator _exporter;
        private ISyncService _syncService;
        private ISearchService _searchService;
        private SyncManager _syncManager;
        private ITransferService _transferService;
        /// <summary>
        /// Set by Path.GetTempFileName in RunExport, used as the export target, and deleted at the
        /// end of RunExport once both stages have finished.
        /// </summary>
        private string tempFilePath;
        private SyncImportOptions _importOptions;
        /// <summary>
        /// Shared between the UI thread (CancelExport) and the worker threads. Each stage checks it
        /// before doing anything and overwrites it with its own result.
        /// </summary>
        private bool _success;
        /// <summary>
        /// Recreated before each worker is started. RunExport blocks on WaitOne, so both workers
        /// call Set after their try/catch, so the wait ends even when a stage throws.
        /// </summary>
        private AutoResetEvent _autoResetEvent;
        private bool _uploadOnly;
        /// <summary>
        /// Record count reported by the exporter's PreProcessingCompleted event; the denominator
        /// for per-mille progress.
        /// </summary>
        private int _totalFTMRecsToProcess;
        /// <summary>
        /// Last per-mille value shown, so the bar only moves forward while records are processed.
        /// </summary>
        private int _lastFTMProgress;

        /// <summary>
        /// Local paths of media files whose upload failed in API3BlunkUpload; emptied at the start
        /// of each call.
        /// </summary>
        private readonly List<String> _mediaFilesErrors = new List<string>();

        /// <summary>
        /// Handed to the base Init and to the media uploader as the failure limit.
        /// </summary>
        const int MAX_FAIL_COUNT = 3;
        /// <summary>
        /// Upper bound on parallel tasks in the batch helpers and in the media uploader.
        /// </summary>
        const int MAX_TASK_COUNT = 10;

        public BulkUploadProgressDialog(bool uploadOnly)
        {
            _uploadOnly = uploadOnly;
        }

        /// <summary>
        /// The form 004's upload dialog opens it in; the dialog shows no message of its own (its
        /// errors go back to the caller), so the message box service is not kept.
        /// </summary>
        public BulkUploadProgressDialog(bool uploadOnly, FTM.UI.Common.Services.IFTMMessageBoxService messageBoxService)
            : this(uploadOnly)
        {
        }

        /// <summary>
        /// Outcome of the run. It is read after the dialog closes and is true only if every stage
        /// that ran left _success set.
        /// </summary>
        public bool Success
        {
            get
            {
                return _success;
            }
        }

        /// <summary>
        /// True when the base dialog is cancelling or the exporter has been told to cancel.
        /// RunExport and the upload worker test this property; API3BlunkUpload and its helpers test
        /// the base _isCancelling field, which CancelExport sets together with the exporter flag.
        /// </summary>
        public bool IsCancelling
        {
            get
            {
                return base.IsCancelling || (_exporter != null && _exporter.IsCancelling);
            }
        }

        /// <summary>
        /// Assigned by the upload worker once the BulkUploadEntity is built. It stays null if
        /// building throws or the run is cancelled first.
        /// </summary>
        public IUploadSyncEntity SyncEntity { get; private set; }

        /// <summary>
        /// Starts the run off the UI thread once the dialog is visible, so progress updates and the
        /// Cancel button stay responsive.
        /// </summary>
        protected override void OnShown(System.EventArgs e)
        {
            var bw = new BackgroundWorker();
            bw.DoWork += mainWorker_DoWork;
            bw.RunWorkerAsync();
        }

        /// <summary>
        /// Runs on a background thread. It runs the whole export and upload, then closes the dialog
        /// by setting DialogResult: OK on success, Abort on failure.
        /// </summary>
        void mainWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            AddSyncLogEntry("Starting mainWorker_DoWork");
            RunExport();

            if (_syncManager != null)
            {
                // A cancelled or failed run clears the sync mappings, so a partial upload does not
                // leave mappings behind. InitBulkUpload cleared them before the run as well.
                if (IsCancelling || !_success)
                {
                    _syncManager.ClearMappings();
                }
            }

            if (_success)
            {
                AddSyncLogEntry("Success");
            }
            else
            {
                // Logs the sync manager's error, if any, with the last message kept by the base
                // dialog, and closes the log. Only the failure path closes it here.
                SyncLog.AddLogEntry(_syncManager == null ? null : _syncManager.Error, "Failure. Last error: " + _lastErrorMessage, null);
                SyncLog.Close();
            }

            // DialogResult must be set on the UI thread, so from a worker the assignment is posted
            // with BeginInvoke.
            if (this.InvokeRequired)
            {
                this.BeginInvoke((MethodInvoker)delegate { DialogResult = _success ? DialogResult.OK : DialogResult.Abort; });
            }
            else
            {
                DialogResult = _success ? DialogResult.OK : DialogResult.Abort;
            }
        }

        /// <summary>
        /// The same with no search service (004's upload dialog has none to hand).
        /// </summary>
        public void InitBulkUpload(DataManager dataManager, ISyncService syncService, SyncImportOptions importOptions,
            ITransferService transferService)
        {
            // Passes a null search service; the overload below only stores it.
            InitBulkUpload(dataManager, syncService, null, importOptions, transferService);
        }

        /// <summary>
        /// Sets up state for the run in a fixed order: services, base dialog texts, cancel hook,
        /// sync log, authorization, mapping reset, exporter, login. If authorization fails or login
        /// does not succeed, _success is false and RunExport returns immediately.
        /// </summary>
        public void InitBulkUpload(DataManager dataManager, ISyncService syncService, ISearchService searchService,
            SyncImportOptions importOptions, ITransferService transferService)
        {
            SyncType = SyncType.BulkUpload;
            _syncService = syncService;
            // The explicit cast requires the service to be the composite SyncManager. Another
            // ISyncService implementation throws InvalidCastException here; a null service leaves
            // _syncManager null.
            _syncManager = (SyncManager)syncService;

            _searchService = searchService;
            _dataManager = dataManager;
            _transferService = transferService;
            _importOptions = importOptions;
            // The caption shows the database file name without its extension and the tree name
            // from the import options; MAX_FAIL_COUNT goes to the base dialog.
            Init(GlobalStrings.UploadProgress, GlobalStrings.UploadingToFenberaFromFTM,
                Path.GetFileNameWithoutExtension(_dataManager.NextDB.FileName),
                _importOptions.TreeName, MAX_FAIL_COUNT);
            // Pressing Cancel in the base dialog runs CancelExport, which sets the flags the
            // workers poll.
            Canceled += CancelExport;
            _projectId = _dataManager.Settings.ProjectID;

            // The log is created before authorization so that an authorization failure can still
            // be written to it.
            SyncLog.CreateSyncLog(_projectId, DateTime.Now, SyncType.BulkUpload);

            // A null sync manager counts as an authorization failure. SetAuthorizeError then
            // receives null instead of an error.
            _success = _syncManager != null && _syncManager.AuthorizeSync(SyncOperation.BulkUp);
            if (!_success)
            {
                SetAuthorizeError(_syncManager == null ? null : _syncManager.Error);
                return;
            }

            // A failure while clearing old mappings is swallowed so that setup continues.
            try
            {
                if (_syncManager != null)
                {
                    _syncManager.ClearMappings();
                }
            }
            catch { }

            // The exporter builds only the project, with GUIDs, and is tied to the same sync
            // manager that later imports the mappings.
            _exporter = new VeldaniaSyncExportGenerator() { GenerateProjectOnly = true, IncludeGUID = true, SyncManager = _syncManager };
            _exporter.PreProcessingCompleted += _exporter_PreProcessingCompleted;
            _exporter.RecordsProcessed += _exporter_RecordsProcessed;

            _exporter.ProcessingTextChanged += ExporterOnProcessingTextChanged;

            // Logs in only when no session exists. _success becomes the login result, which
            // replaces the earlier authorization result.
            if (!FTMSecurity.IsLoggedIn)
            {
                AddSyncLogEntry("Login");
                FTMSecurity.Login();
            }
            _success = FTMSecurity.IsLoggedIn;
        }

        /// <summary>
        /// Shows the exporter's current step text in the progress area.
        /// </summary>
        private void ExporterOnProcessingTextChanged(object sender, ProcessEventArgs e)
        {
            SetupCurrentProgressText(e.ProcessText);
        }

        /// <summary>
        /// The exporter reports how many records it will process. The current bar is reset to a
        /// 0–1000 per-mille scale and the overall step advances.
        /// </summary>
        void _exporter_PreProcessingCompleted(object sender, EventArgs<int> e)
        {
            _totalFTMRecsToProcess = e.Data;
            _lastFTMProgress = 0;
            IncrementTotalProgress();
            SetupCurrentProgress(GlobalStrings.PreparingDataToBeUploadedToFenbera, 1000, ProgressBarStyle.Blocks);
        }

        /// <summary>
        /// e.Data is the number of records done so far. With 4000 total and e.Data = 1000, progress
        /// = 0.25 × 1000 = 250. Counts equal to or above the total are skipped, so this handler
        /// does not push the bar to 1000.
        /// </summary>
        void _exporter_RecordsProcessed(object sender, EventArgs<int> e)
        {
            if (_totalFTMRecsToProcess > e.Data)  // don't run off the wall...
            {
                try
                {
                    int progress = Convert.ToInt32(((double)e.Data / (double)_totalFTMRecsToProcess) * 1000.0);
                    // Only strictly larger values below 1000 are shown, which keeps repeated or
                    // out-of-order events from moving the bar back.
                    if (progress > _lastFTMProgress && progress < 1000)
                    {
                        _lastFTMProgress = progress;
                        IncrementCurrentProgress(progress);
                    }
                }
                catch { }
            }
        }

        /// <summary>
        /// Runs the export stage and then the upload stage, each on its own worker, blocking this
        /// thread until each one signals. It fills _lastErrorMessage with a stage-specific message
        /// when a stage fails without one, and returns the final _success.
        /// </summary>
        bool RunExport()
        {
            if (!_success)
            {
                return false;
            }

            DataManager tmpDataManager = null;

            IFtmFileDatabase storageProvider = null;
            IFtmDatabaseNext dataProvider = null;
            try
            {
                // Pending edits are saved first so that the read-only copy opened next sees them.
                _dataManager.NextDB.SaveAllChanges();
                AddSyncLogEntry("Init exporter: creating fast managers...");
                var dbProviderFactory = DbProviderFactory.Default;
                // Opens a separate read-only "fast" storage and data provider over the same file,
                // so the export reads through its own DataManager instead of the open one.
                storageProvider = dbProviderFactory.CreateReadonlyFastStorageProvider(_dataManager.FileName,false);
                dataProvider = dbProviderFactory.CreateDataProvider(storageProvider, true);
                tmpDataManager = new DataManager(dataProvider);
                // Weak event handling is switched off while the export runs; the finally block
                // below turns it back on.
                WeakEventManagerHelper.IsDisabled = true;
            }
            catch (Exception ex)
            {
                // If the fast managers cannot be built, any half-created providers are closed and
                // the export falls back to the open _dataManager (see the ?? below).
                SyncLog.AddLogEntry(ex, "Init exporter: error on creating fast managers");
                if (dataProvider != null)
                {
                    dataProvider.Close();
                }
                dataProvider = null;
                if (storageProvider != null)
                {
                    storageProvider.Close();
                }
                storageProvider = null;
                tmpDataManager = null;
            }
            try
            {
                // init the exporter
                AddSyncLogEntry("Init exporter");
                // Creates a new empty temporary file whose path is the export target.
                tempFilePath = Path.GetTempFileName();
                // When initialization succeeds, the export includes living people and media,
                // leaves out private facts and notes, and clears SelectedPeople.
                if (_exporter.InitExport(tmpDataManager ?? _dataManager, tempFilePath, false))
                {
                    _exporter.SelectedPeople = null;
                    _exporter.IncludeOnlySelectedItems = true;
                    _exporter.IncludeLivingPeople = true;
                    _exporter.IncludePrivateFacts = false;
                    _exporter.IncludePrivateNotes = false;
                    _exporter.IncludeMedia = true;

                }
                else
                {
                    // The message is recorded for the final report.
                    _lastErrorMessage = GlobalStrings.AnErrorOccurredDuringDataExportInitialization;
                }

                if (_success)
                {
                    // The export runs on a second worker while this thread waits.
                    // exportWorker_DoWork calls Set when it finishes.
                    _autoResetEvent = new AutoResetEvent(false);
                    var bw = new BackgroundWorker();
                    bw.DoWork += exportWorker_DoWork;
                    bw.RunWorkerAsync();
                    _autoResetEvent.WaitOne();
                }
            }
            finally
            {
                // Always runs, even if the export throws: restores weak events and closes the
                // read-only providers opened above.
                WeakEventManagerHelper.IsDisabled = false;
                if (dataProvider != null)
                {
                    dataProvider.Close();
                }
                if (storageProvider != null)
                {
                    storageProvider.Close();
                }
                tmpDataManager = null;
            }

            // A generic export message is used only when the run was not cancelled and no earlier
            // stage left a message.
            if (!_success && !IsCancelling && string.IsNullOrWhiteSpace(_lastErrorMessage))
            {
                _lastErrorMessage = GlobalStrings.AnErrorOccurredDuringTheDataExportProcessFromFTM;
            }

            if (_success)
            {
                // Export stats are traced before any server call.
                DoInstrumentDetails();
                AddSyncLogEntry("Connecting to server");
                IncrementTotalProgress();
                // A marquee bar with a range of 100; uploadWorker_DoWork moves it to 100 when
                // done.
                SetupCurrentProgress(GlobalStrings.ConnectingToServers, 100, ProgressBarStyle.Marquee);
                var bw = new BackgroundWorker();
                bw.DoWork += uploadWorker_DoWork;
                // A fresh event for the upload worker, used the same way as in the export stage.
                _autoResetEvent = new AutoResetEvent(false);
                bw.RunWorkerAsync();
                _autoResetEvent.WaitOne();
            }

            if (!_success && !IsCancelling && string.IsNullOrWhiteSpace(_lastErrorMessage))
            {
                // Same defaulting rule as above, now with the upload message.
                _lastErrorMessage = GlobalStrings.AnErrorOccurredDuringTheDataUploadToFenbera;
            }

            AddSyncLogEntry("Deleting temp file: " + tempFilePath);
            // The temporary export file is removed after both stages.
            File.Delete(tempFilePath);
            return _success;
        }

        /// <summary>
        /// Runs on a worker thread. It advances the overall progress around the exporter run, sets
        /// _success from the exporter's result (false if it throws) and always signals RunExport.
        /// </summary>
        void exportWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                //Validting is running during the generation - keep it for feature changes
                SetupCurrentProgress(GlobalStrings.ValidatingData, 1000, ProgressBarStyle.Marquee);
                IncrementTotalProgress();

                SetupCurrentProgress(GlobalStrings.PreparingDataToBeUploadedToFenbera, 1000, ProgressBarStyle.Blocks);
                _success = _exporter.RunExport();
                IncrementTotalProgress();
            }
            catch
            {
                _success = false;
            }

            _autoResetEvent.Set();
        }        

        /// <summary>
        /// Runs on a worker thread. It takes the exported project, computes its statistics, names
        /// it after the chosen tree, and wraps it with the media map in a BulkUploadEntity exposed
        /// through SyncEntity. It signals RunExport whether or not it succeeded.
        /// </summary>
        void uploadWorker_DoWork(object sender, DoWorkEventArgs e)   // aka bulk upload
        {
            // the exporter has done its stuff, let's find out what's in store for us
            if (!IsCancelling)
            {
                try
                {
                    FTM.Sync.Data.Project project = _exporter.Project;
                    // Maps each media key to its local file path. It is null when the exporter has
                    // no media list.
                    Dictionary<int, string> mediaToUpload =  _exporter.MediaToUpload == null
                        ? null :  _exporter.MediaToUpload.ToDictionary(kvp => kvp.Key, kvp => kvp.Value.LocalFilePath);
                    project.Statistics = FTM.Sync.Data.Statistics.CalculateStatistics(project);
                    project.Name = _importOptions.TreeName;
                    // With no root person set, the first exported person becomes the root. An
                    // empty people list leaves it unset.
                    if (String.IsNullOrEmpty(project.RootPerson) && project.People.Count > 0)
                    {
                        project.RootPerson = project.People[0].Id;
                    }

                    // Cleared before building the entity, so an exception thrown by the
                    // constructor leaves the run marked failed.
                    _success = false;
                    var entity = new BulkUploadEntity(_syncManager, _projectId, project, mediaToUpload, _importOptions, _dataManager);
                    SyncEntity = entity;

                    _success = true;
                }
                catch (Exception ex)
                {
                    _success = false;
                }
                // Completes the 0–100 marquee bar set up before this worker started.
                IncrementCurrentProgress(100);
            }//end if IsCancelling
            _autoResetEvent.Set();
        }


        /// <summary>
        /// Sends a project to the tree service in dependency order. Media files are uploaded first
        /// and the tree is created to obtain its TreeID. Then media, repositories, sources, empty
        /// people and citations are attached, and people are updated with their attributes and
        /// citation links. Finally the root person and tree are set and the mappings are imported
        /// locally. Each later stage uses the Gid maps returned by earlier ones.
        /// </summary>
        private void API3BlunkUpload(FTM.Sync.Data.Project project, Dictionary<int, string> mediaToUpload, SyncImportOptions options)
        {
            var action = _syncManager.GetCurrentState();
            action.SyncStart = DateTime.UtcNow;
            action.ProjectFile = options.FtmFullFilename;
            AP3TreesDataWriter API3TreesDataWriter = new AP3TreesDataWriter(FTM.Sync.Shared.SchemaType.API3);
            _mediaFilesErrors.Clear();

            var media = new Dictionary<string, string>();
            var failedMediaIDs = new List<Tuple<int, System.Exception>>();
            // Uploads local media files. Any failure records the file paths in _mediaFilesErrors
            // and aborts the whole upload with FileLoadException.
            ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs,media);
            if(failedMediaIDs.Count > 0)
            {
                foreach (var failItem in failedMediaIDs)
                {
                    if (mediaToUpload.ContainsKey(failItem.Item1))
                    {
                        _mediaFilesErrors.Add(mediaToUpload[failItem.Item1]);
                    }
                }
                throw new FileLoadException("Some media files can't be found");
            }
            // IDs of successfully uploaded media go to the writer before the add-tree request is
            // built.
            API3TreesDataWriter.MediaIDAmt = media;

            API3AddTreesRequest createTreeRequest = API3TreesDataWriter.CreateAddTreeRequest(project,options);
            var response =
                new CreateTreeServiceProvider(createTreeRequest).SendRequest();
            // A null response or any error aborts. The request and the response are logged under
            // one shared Guid so the two entries can be matched in the log.
            if (response == null || (response.Errors != null && response.Errors.Any()))
            {
                Guid errorGuid = Guid.NewGuid();
                SyncLog.AddLogEntry(errorGuid.ToString() + " Error creating tree request: " + (createTreeRequest?.ToJson()?? string.Empty));
                SyncLog.AddLogEntry(errorGuid.ToString() + " Error creating tree response: " + (response?.ToJson() ?? string.Empty));
                throw new API3ResponseException(response);
            }
            // WriteData reads the create-tree response into the writer, which then provides the
            // TreeID stored in the sync state.
            var provider = new API3ProvideData(project, response);
            API3TreesDataWriter.WriteData(provider);
            action.TreeId = API3TreesDataWriter.TreeID;

            IncrementTotalProgress();

            var mapGid = new Dictionary<string, Gid>();
            var mapPeopleGidToAttributeId = new Dictionary<string, string>();
            var mapFactToCitationGid = new Dictionary<string, string>();
            var mapRepositoriesGidToId = new Dictionary<string, string>();
            var mapSourcesGidToId = new Dictionary<string, string>();
            var factToCitations = new Dictionary<string, List<Tuple<string, string, int>>>();
            var factDeletedCitations = new Dictionary<string, List<string>>();

            CreatePersonsServiceProvider personsCreateProvider = new CreatePersonsServiceProvider();

            // Request builders are called with the same arguments until they return null, so the
            // writer keeps its own position. ClearIndex resets it before each batched stage.
            API3TreesDataWriter.ClearIndex();


            // Media and Media citations
            int requestsCount = 0;
            // Progress Calculation:
            SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People.Count * 2 + (project.Repositories != null ? project.Repositories.Count : 0) + (project.Sources != null ? project.Sources.Count : 0), ProgressBarStyle.Blocks);

            API3TreesDataWriter.Project = project;
            requestsCount = 0;

            var listOfHttpClient = new List<Guid>();
            // Attaches media to the tree batch by batch. A null response, a missing media response
            // or a nonzero ErrorCode stops the loop and throws, which ends the upload.
            if (!_isCancelling && project.Artifacts != null && project.Artifacts.Count > 0)
            {
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.Artifacts != null ? project.Artifacts.Count : 0, ProgressBarStyle.Blocks);
                API3TreesDataWriter.ClearIndex();
                var repositoryGidToCitationGid = new Dictionary<Tuple<string, string>, List<MediaPointer>>();
                API3UpdateContainerRequest mediaRequest = API3TreesDataWriter.CreateOrModifyMediaRequest(project.Artifacts, null);
                bool mediaToCitationsError = false;
                while (mediaRequest != null)
                {
                    var mediaResponse = new UpdateContainerProvider(mediaRequest).SendRequest();
                    if (mediaResponse == null || mediaResponse.AddMediaResponse == null ||
                        mediaResponse.AddMediaResponse.ErrorCode != 0)
                    {
                        SyncLog.AddLogEntry("Error attaching Media to Tree :" + (mediaResponse == null ? "null" : mediaResponse.ToJson()));
                        mediaToCitationsError = true;
                        break;
                    }
                    mediaRequest = API3TreesDataWriter.CreateOrModifyMediaRequest(project.Artifacts, null);
                    IncrementCurrentProgress(listOfHttpClient.Count);
                }
                if (mediaToCitationsError)
                {
                    throw new Exception("Media attach to Tree Error");
                }
            }
            IncrementTotalProgress();

            // Repositories
            if (!_isCancelling && project.Repositories != null && project.Repositories.Count > 0) // trees with no repo citations won't have repos so avoid sending requests
            {
                requestsCount = 0;
                IncrementTotalProgress();
                //Progress Calculation:
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.Repositories != null ? project.Repositories.Count : 0, ProgressBarStyle.Blocks);

                Dictionary<string, Gid> mapRepositoryGid = new Dictionary<string, Gid>();
                API3TreesDataWriter.ClearIndex();
                API3UpdateContainerRequest repositoryRequest = API3TreesDataWriter.CreateRepositories(project.Repositories);

                while (repositoryRequest != null)
                {
                    // Empty batches are not sent, but the builder is still advanced below so the
                    // loop reaches null.
                    if ((repositoryRequest.Container?.Repositories?.Count ?? 0) > 0)
                    {
                        var requsetTemp2 = new UpdateContainerProvider(repositoryRequest);
                        if (_isCancelling)
                        {
                            _success = false;
                            break;
                        }
                        var response2 = requsetTemp2.SendRequest();
                        if (response2 != null && response2.AddCitationRepositoriesResponse != null && response2.AddCitationRepositoriesResponse.GidMap != null)
                        {
                            foreach (var keyValue in response2.AddCitationRepositoriesResponse.GidMap)
                            {
                                mapRepositoryGid.Add(keyValue.Key, keyValue.Value);
                            }
                        }
                    }
                    requestsCount++;
                    repositoryRequest = API3TreesDataWriter.CreateRepositories(project.Repositories); ;
                    IncrementCurrentProgress(mapRepositoryGid.Count);
                }
                // Fills mapRepositoriesGidToId, which the source stage needs to link sources to
                // their repositories.
                API3TreesDataWriter.UpdateProjectRepositories(mapRepositoryGid, ref project, ref mapRepositoriesGidToId);
            }
            IncrementTotalProgress();

            // Source
            if (!_isCancelling && project.Sources != null && project.Sources.Count > 0) // trees with no source citations won't have sources so avoid sending requests
            {

                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.Sources != null ? project.Sources.Count : 0, ProgressBarStyle.Blocks);
                requestsCount = 0;
                Dictionary<string, Gid> mapSourceGid = new Dictionary<string, Gid>();
                API3TreesDataWriter.ClearIndex();
                API3UpdateContainerRequest sourceRequest = API3TreesDataWriter.CreateSources(project.Sources, mapRepositoriesGidToId);
                while (sourceRequest != null)
                {
                    if ((sourceRequest.Container?.Sources?.Count ?? 0) > 0)
                    {
                        var requsetTemp2 = new UpdateContainerProvider(sourceRequest);
                        if (_isCancelling)
                        {
                            _success = false;
                            break;
                        }
                        var response2 = requsetTemp2.SendRequest();
                        if (response2 != null && response2.AddCitationSourcesResponse != null && response2.AddCitationSourcesResponse.GidMap != null)
                        {
                            foreach (var keyValue in response2.AddCitationSourcesResponse.GidMap)
                            {
                                mapSourceGid.Add(keyValue.Key, keyValue.Value);
                            }
                        }
                    }
                    sourceRequest = API3TreesDataWriter.CreateSources(project.Sources, mapRepositoriesGidToId);
                    requestsCount++;
                    IncrementCurrentProgress(mapSourceGid.Count);
                }
                API3TreesDataWriter.UpdateProjectSources(mapSourceGid, ref project, ref mapSourcesGidToId);
            }
            IncrementTotalProgress();

            // PEOPLE
            if (!_isCancelling && project.People != null && project.People.Count > 0)
            {

                // People are created as empty records in parallel batches. The returned id→Gid map
                // is given to the writer so later requests can refer to people by server Gid.
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People != null ? project.People.Count : 0, ProgressBarStyle.Blocks);
                mapGid = MakeEmptyPersonItemsFenberaTree(project.People, API3TreesDataWriter);

                API3TreesDataWriter.MapGid = mapGid;
            }
            IncrementTotalProgress();

            //
            //Updating All Citations
            //

            if (!_isCancelling && project.People != null && project.People.Count > 0)
            {
                var updateCitations = new Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>>();
                var citationsGidMap = new Dictionary<string, Gid>();
                var personReadOnlyCitationIdToCitationGid = new Dictionary<string, string>();
                var mapIdToNewGid = new Dictionary<string, string>();

                requestsCount = 0;
                API3TreesDataWriter.ClearIndex();
                API3UpdateContainerRequest mediaAndCitationsRequest = null;

                API3UpdateContainerRequest personCitationsRequest = API3TreesDataWriter.CreatePersonCitations(project.People, mapSourcesGidToId, ref personReadOnlyCitationIdToCitationGid, ref mediaAndCitationsRequest, ref mapIdToNewGid);
                while (personCitationsRequest != null)
                {
                    updateCitations.Enqueue(new Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>(personCitationsRequest, mediaAndCitationsRequest));
                    requestsCount++;
                    // Reset before each call because the builder fills it through ref. Otherwise
                    // the previous batch's follow-up request would be queued again.
                    mediaAndCitationsRequest = null;
                    personCitationsRequest = API3TreesDataWriter.CreatePersonCitations(project.People, mapSourcesGidToId, ref personReadOnlyCitationIdToCitationGid, ref mediaAndCitationsRequest, ref mapIdToNewGid);
                    IncrementCurrentProgress(project.People.Count);
                }

                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, updateCitations != null ? updateCitations.Count : 0, ProgressBarStyle.Blocks);
                citationsGidMap = MakeCitationsInItemsFenberaTree(updateCitations);
                // Uses the returned citation Gids to fill the fact→citation maps that the
                // person-update stage sends.
                API3TreesDataWriter.UpdateProjectCitations(citationsGidMap, personReadOnlyCitationIdToCitationGid, ref project, ref mapFactToCitationGid, ref factToCitations, ref factDeletedCitations);
            }
            IncrementTotalProgress();

            if (!_isCancelling && project.People != null && project.People.Count > 0)
            {
                //Progress Calculation:
                SetupCurrentProgress(GlobalStrings.UploadingDataToFenbera, project.People != null ? project.People.Count : 0, ProgressBarStyle.Blocks);
                API3TreesDataWriter.ClearIndex();
                // The writer needs the fact→citation links, and the deleted ones, before person
                // update requests are built.
                API3TreesDataWriter.FactToCitations = factToCitations;
                API3TreesDataWriter.FactToCitationsDeleted = factDeletedCitations;

                mapPeopleGidToAttributeId = MakeUpdatePersonItemsFenberaTree(project.People, API3TreesDataWriter);
            }
            IncrementTotalProgress();

            //
            // Updating root person and the tree
            //
            if (!_isCancelling && !String.IsNullOrWhiteSpace(project.RootPerson) && API3TreesDataWriter.TreeID != 0)
            {
                new UpdateContainerProvider(API3TreesDataWriter.GetUpdateRootPersonRequst(project.RootPerson)).SendRequest();
            }
            IncrementTotalProgress();

            if (!_isCancelling && API3TreesDataWriter.TreeID != 0)
            {
                new UpdateContainerProvider(API3TreesDataWriter.GetUpdateTreeRequest(project, options)).SendRequest();
            }

            if (!_isCancelling)
            {
                //this is where more mappings happen...
                _syncManager.MappingsImportProgress += _syncManager_MappingsImportProgress;
                _syncManager.MappingsImportStarting += _syncManager_MappingsImportStarting;
                _syncManager.OnMappingsImportStarting(action);

                // The attribute-id map from the person updates is written into the project before
                // the mappings are imported from it.
                API3TreesDataWriter.UpdateProject(mapPeopleGidToAttributeId, ref project);
                _syncManager.ImportMappingsBulk(project);

                _syncManager.MappingsImportStarting -= _syncManager_MappingsImportStarting;
                _syncManager.MappingsImportProgress -= _syncManager_MappingsImportProgress;
            }
            IncrementTotalProgress();

            // A cancelled upload is marked failed. The sync state is still recorded as finished
            // with the tree id it reached.
            _success = !_isCancelling;
            action.HintsSyncState = HintsSyncState.Pushed;

            action.IsSyncing = true;
            action.Status = new SyncStatus() { State = SyncState.Finished };
            action.SyncEnd = DateTime.UtcNow;
            action.TaskType = SyncType.BulkUpload;
            action.LastSync = DateTime.UtcNow;
            // The state is saved once with the upload outcome and again below after the tree's
            // attributes are read. That read can still turn the run into a failure.
            UpdateSyncState(action, _success);

            MemberTreeAttributes MTAtributes = null;
            if (_success)
            {
                // Reads the tree's attributes back from the service. A null result fails the run;
                // otherwise the tree's modified date is stored and the sync state is validated
                // against it.
                MTAtributes = _syncService.GetTreeAttributes(action.TreeId, true); // aka mtattributes
                if (MTAtributes != null)
                {
                    action.TreeModified = MTAtributes.DateModified;
                }
                else
                {
                    _success = false;
                }
            }
            UpdateSyncState(action, _success);
            if (_success)
            {
                _syncManager.ValidateSyncState(MTAtributes, action);
            }
        }

        /// <summary>
        /// Hands the upload to the shared media uploader with this dialog's task and failure
        /// limits. Failures go to failedMediaIDs and successes to successMedias.
        /// </summary>
        private void ProcessUploadMediaToFenbera(ref FTM.Sync.Data.Project project, Dictionary<int, string> mediaToUpload, List<Tuple<int, System.Exception>> failedMediaIDs, Dictionary<string,string> successMedias)
        {
            API3MediaFilesUploader.Instance.ProcessUploadMediaToFenbera(ref project, mediaToUpload, failedMediaIDs, successMedias, MAX_TASK_COUNT, MAX_FAIL_COUNT);
        }

        /// <summary>
        /// Sends queued citation pairs on parallel tasks. Task count is requests / 5 + 1, capped at
        /// MAX_TASK_COUNT: 12 requests give 3 tasks, 100 give 10, and an empty queue gives 1 task
        /// that exits at once. It returns the merged citation Gid map; when keys repeat, the map
        /// added to the list first wins.
        /// </summary>
        private Dictionary<string, Gid> MakeCitationsInItemsFenberaTree(Queue<Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest>> updateCitations)
        {
            var repoGidMap = new Dictionary<string, Gid>();

            var mapResultList = new List<Dictionary<string, Gid>>();
            Object mapResultListLocker = new Object();

            Object updateCitationsBlocker = new Object();

            int totalRequests = updateCitations.Count;
            int taskCount = totalRequests / 5 + 1;
            if (taskCount > MAX_TASK_COUNT)
            {
                taskCount = MAX_TASK_COUNT;
            }
            Action act = () =>
            {
                for (Tuple<API3UpdateContainerRequest, API3UpdateContainerRequest> citationAndMediaData = null; ; citationAndMediaData = null)
                {
                    // Dequeue and the empty check share one lock so two tasks cannot take the same
                    // pair. Progress is the number of pairs taken so far.
                    lock (updateCitationsBlocker)
                    {
                        if (updateCitations.Count > 0)
                        {
                            citationAndMediaData = updateCitations.Dequeue();
                            IncrementCurrentProgress(totalRequests - updateCitations.Count);
                        }
                        else
                        {
                            break;
                        }
                    }

                    if (citationAndMediaData != null)
                    {
                        var requsetTemp4InWhile = new UpdateContainerProvider(citationAndMediaData.Item1);

                        // A pair dequeued after cancel is dropped without being sent.
                        if (_isCancelling) return;

                        var response4InWhile = requsetTemp4InWhile.SendRequest();
                        if (response4InWhile != null)
                        {
                            var citationsResponse4 = response4InWhile.AddCitationsResponse;
                            if (citationsResponse4 != null && citationsResponse4.GidMap != null)
                            {
                                lock (mapResultListLocker)
                                {
                                    mapResultList.Add(citationsResponse4.GidMap);
                                }


                                // Item2 is dereferenced here, so every pair whose first response
                                // carries a GidMap needs a second request with a citations
                                // container. Its temporary citation Gids are swapped for the
                                // server's before it is sent.
                                foreach (var citation in citationAndMediaData.Item2.Container.Citations)
                                {
                                    if (citationsResponse4.GidMap.ContainsKey(citation.Gid.V))
                                    {
                                        citation.Gid = citationsResponse4.GidMap[citation.Gid.V];
                                    }
                                }

                                new UpdateContainerProvider(citationAndMediaData.Item2).SendRequest();
                            }
                        }
                    }

                    if (_isCancelling) return;
                }
                return;
            };

            Task[] tasks = new Task[taskCount];
            for (int j = 0; j < taskCount; ++j)
            {
                tasks[j] = new Task(act);
                tasks[j].Start();
            }

            Task.WaitAll(tasks);
            // Merged after every task has finished, so only this thread touches repoGidMap.
            foreach (var dict in mapResultList)
            {
                foreach (var keyAndValue in dict)
                {
                    if (!repoGidMap.ContainsKey(keyAndValue.Key))
                    {
                        repoGidMap.Add(keyAndValue.Key, keyAndValue.Value);
                    }
                }
            }
            return repoGidMap;
        }

        /// <summary>
        /// Creates people in batches of 100 on parallel tasks and returns the merged id→Gid map.
        /// Task count is people / 500 + 1, capped at MAX_TASK_COUNT: 1200 people give 12 batches on
        /// 3 tasks, and 6000 people give 10 tasks.
        /// </summary>
        private Dictionary<string, Gid> MakeEmptyPersonItemsFenberaTree(List<FTM.Sync.Data.Person> people, AP3TreesDataWriter writer)
        {
            var mapResultList = new List<Dictionary<string, Gid>>();
            Object mapResultListLocker = new Object();

            Queue<int> intervals = new Queue<int>();
            Object intervalsBlocker = new Object();

            var repoGidMap = new Dictionary<string, Gid>();

            int totalPeopleCount = people.Count;
            int taskCount = people.Count / 500 + 1;
            if (taskCount > MAX_TASK_COUNT)
            {
                taskCount = MAX_TASK_COUNT;
            }


            // Queues batch start indices: 250 people give 0, 100 and 200.
            for (int i = 0; i < totalPeopleCount; i += 100)
            {
                intervals.Enqueue(i);
            }

            Action act = () =>
            {
                int i = -1;
                // Each task builds its own service provider, because the request is stored on the
                // provider before it is sent.
                var personsFactory = new CreatePersonsServiceProvider();
                do
                {
                    lock (intervalsBlocker)
                    {
                        if (intervals.Count > 0)
                        {
                            i = intervals.Dequeue();
                            // Shows roughly how many people have batches started. With 250 people,
                            // the first dequeue leaves 2 batches, giving 250 − 200 = 50.
                            IncrementCurrentProgress(totalPeopleCount - intervals.Count * 100);
                        }
                        else
                        {
                            i = -1;
                            break;
                        }
                    }

                    if (_isCancelling)
                        break;

                    if (i != -1)
                    {
                        int num = i + 100;
                        // The last batch is cut at the list end. For 250 people, the batch at 200
                        // covers 200 up to 250.
                        if (i + 100 >= people.Count)
                            num = people.Count;

                        var personsRequestJson = writer.CreatePersonsRequest(people, 0, i, num);

                        // A null request ends this task only; other tasks keep taking batches.
                        if (_isCancelling || personsRequestJson == null)
                            break;

                        personsFactory.PersonsRequest = personsRequestJson;
                        AddPersonsResponse resultResponse = personsFactory.SendRequest();
                        if (resultResponse != null && resultResponse.GidMap != null)
                        {
                            lock (mapResultListLocker)
                            {
                                mapResultList.Add(resultResponse.GidMap);
                            }
                        }
                    }
                } while (i > -1);
                return;
            };
            Task[] tasks = new Task[taskCount];
            for (int j = 0; j < taskCount; ++j)
            {
                tasks[j] = new Task(act);
                tasks[j].Start();
            }

            Task.WaitAll(tasks);

            foreach (var dict in mapResultList)
            {
                foreach (var keyAndValue in dict)
                {
                    if (!repoGidMap.ContainsKey(keyAndValue.Key))
                    {
                        repoGidMap.Add(keyAndValue.Key, keyAndValue.Value);
                    }
                }
            }

            // Final progress is the number of people who received a Gid.
            IncrementCurrentProgress(repoGidMap.Count);
            return repoGidMap;
        }

        /// <summary>
        /// Updates people in batches of 100, in the same layout as
        /// MakeEmptyPersonItemsFenberaTree. Returns the merged attribute-id map.
        /// </summary>
        private Dictionary<string, string> MakeUpdatePersonItemsFenberaTree(List<FTM.Sync.Data.Person> people, AP3TreesDataWriter writer)
        {
            // Request building and sending both happen inside the tasks, one batch of 100 at a
            // time.
            var mapResultList = new List<Dictionary<string, string>>();
            Object mapResultListLocker = new Object();

            Queue<int> intervals = new Queue<int>();
            Object intervalsBlocker = new Object();

            var repoGidMap = new Dictionary<string, string>();

            int totalPeopleCount = people.Count;
            int taskCount = people.Count / 500 + 1;
            if (taskCount > MAX_TASK_COUNT)
            {
                taskCount = MAX_TASK_COUNT;
            }


            for (int i = 0; i < totalPeopleCount; i += 100)
            {
                intervals.Enqueue(i);
            }

            Action act = () =>
            {
                int i = -1;
                var personsFactory = new UpdatePersonsServiceProvider();
                do
                {
                    lock (intervalsBlocker)
                    {
                        if (intervals.Count > 0)
                        {
                            i = intervals.Dequeue();
                            IncrementCurrentProgress(totalPeopleCount - intervals.Count * 100);
                        }
                        else
                        {
                            i = -1;
                            break;
                        }
                    }

                    if (_isCancelling)
                    {
                        break;
                    }

                    if (i != -1)
                    {
                        int num = i + 100;
                        if (i + 100 >= people.Count)
                            num = people.Count;
                        var mapIdReadOnlyAttribute = new Dictionary<string, string>();
                        API3UpdateContainerRequest personsRequest = null;
                        // For one batch the writer returns the attribute update requests. Through
                        // ref it also fills a persons request and a read-only attribute map.
                        var updateRequests = writer.UpdatePersonsRequestContainer(people, ref personsRequest, ref mapIdReadOnlyAttribute, i, num);

                        foreach (var requset in updateRequests)
                        {
                            if (_isCancelling)
                            {
                                break;
                            }
                            if (updateRequests != null)
                            {
                                UpdateContainerProvider provider5 = new UpdateContainerProvider(requset);

                                if (_isCancelling)
                                {
                                    break;
                                }
                                UpdateContainerResponse responseContainer5 = provider5.SendRequest();
                                // Each response's AttributeIdMap is kept for the result. It is
                                // also used to replace gender ids in the pending persons request
                                // with the server's ids.
                                if (responseContainer5 != null && responseContainer5.UpdatePersonsResponse != null &&
                                    responseContainer5.UpdatePersonsResponse.AttributeIdMap != null)
                                {
                                    lock (mapResultListLocker)
                                    {
                                        mapResultList.Add(responseContainer5.UpdatePersonsResponse.AttributeIdMap);
                                    }
                                    if (personsRequest != null)
                                    {
                                        foreach (var person in personsRequest.Container.Persons)
                                        {
                                            if (_isCancelling)
                                            {
                                                break;
                                            }

                                            foreach (var gender in person.Genders)
                                            {
                                                if (responseContainer5.UpdatePersonsResponse.AttributeIdMap.ContainsKey(gender.Id))
                                                {
                                                    gender.Id =
                                                        responseContainer5.UpdatePersonsResponse.AttributeIdMap[
                                                            gender.Id];
                                                }

                                                if (_isCancelling)
                                                {
                                                    break;
                                                }
                                            }
                                        }
                                        if (_isCancelling)
                                        {
                                            break;
                                        }
                                    }
                                }
                            }
                        }

                        // The persons request is sent last, after every update request for the
                        // batch, so it carries the ids rewritten above. It is skipped on cancel.
                        if (!_isCancelling)
                        {
                            if (personsRequest != null && personsRequest.Container != null &&
                                personsRequest.Container.Persons != null)
                            {
                                UpdateContainerProvider provider5 = new UpdateContainerProvider(personsRequest);
                                provider5.SendRequest();
                            }
                        }
                    }
                } while (i > -1);
                return;
            };
            Task[] tasks = new Task[taskCount];
            for (int j = 0; j < taskCount; ++j)
            {
                tasks[j] = new Task(act);
                tasks[j].Start();
            }

            Task.WaitAll(tasks);

            foreach (var dict in mapResultList)
            {
                foreach (var keyAndValue in dict)
                {
                    if (!repoGidMap.ContainsKey(keyAndValue.Key))
                    {
                        repoGidMap.Add(keyAndValue.Key, keyAndValue.Value);
                    }
                }
            }

            // Shows the bar as complete for all people once every task has finished.
            IncrementCurrentProgress(people.Count);
            return repoGidMap;
        }


        /// <summary>
        /// Advances the overall step and resets the current bar when the sync manager starts
        /// importing mappings.
        /// </summary>
        void _syncManager_MappingsImportStarting(object sender, EventArgs<FtmSyncState> e)
        {
            //Progress Calculation:
            IncrementTotalProgress();
            IncrementCurrentProgress(0);
        }

        /// <summary>
        /// e.Data from the sync manager is shown directly as the current progress.
        /// </summary>
        void _syncManager_MappingsImportProgress(object sender, EventArgs<int> e)
        {
            IncrementCurrentProgress(e.Data);
        }

        /// <summary>
        /// Writes the state through the sync manager, when there is one, and then to both
        /// SyncProjects stores (the default one and the one constructed with true).
        /// </summary>
        private void UpdateSyncState(FtmSyncState syncState, bool syncFinished = false)
        {
            if (_syncManager != null)
            {
                _syncManager.UpdateFtmState(syncState, syncFinished);
            }
            using (var projects = new SyncProjects())
            {
                projects.UpdateProject(syncState);
            }

            using (var projects = new SyncProjects(true))
            {
                projects.UpdateProject(syncState);
            }
        }

        /// <summary>
        /// Handles a finished upload. A recorded sync error marks the run failed. On cancel it
        /// clears the mappings and, if a tree id was reached, removes that project from both
        /// SyncProjects stores and removes the tree through the sync manager. Errors during this
        /// cleanup are swallowed.
        /// </summary>
        void _syncManager_UploadComplete(object sender, EventArgs<FtmSyncState> e)
        {
            if (_syncManager != null)
            {
                AddSyncLogEntry("BulkUpload complete");
                FtmSyncState curState = null;
                System.Exception syncExc = _syncManager.GetLastError();
                long treeId = 0;
                if (syncExc != null)
                {
                    SyncLog.AddLogEntry(syncExc);
                    _success = false;
                }
                else
                {
                    try
                    {
                        curState = _syncManager.GetCurrentState();
                        if (curState != null)
                        {
                            treeId = curState.TreeId;
                        }
                        AddSyncLogEntry("Get state in sync db", curState);
                    }
                    catch { }
                }
                if (IsCancelling)
                {
                    _success = false;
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
                            AddSyncLogEntry("User canceled. Remove tree from AMT with TreeId: " + treeId, curState);
                            using (var projects = new SyncProjects(true))
                            {
                                projects.RemoveProject(treeId);
                                projects.SaveChanges();
                            }
                            using (var projects = new SyncProjects())
                            {
                                projects.RemoveProject(treeId);
                                projects.SaveChanges();
                            }
                            _syncManager.RemoveTree(treeId);
                        }
                        catch { }
                    }
                }
                else if (treeId > 0)
                {
                    AddSyncLogEntry("Generate PersonData for hint pushing");
                }
            }
        }

        /// <summary>
        /// Runs on the UI thread. It sets the flags polled by the exporter and the upload code,
        /// then closes the dialog with Cancel.
        /// </summary>
        void CancelExport(object sender, System.EventArgs e)
        {
            AddSyncLogEntry("User canceled export");
            _success = false;
            _exporter.IsCancelling = true;
            _isCancelling = true;
            this.BeginInvoke((MethodInvoker)delegate
            {
                DialogResult = DialogResult.Cancel;
            });
        }

        #region Control Layout

        /// <summary>
        /// Applies this form's resource layout and a window-colored background.
        /// </summary>
        void InitializeComponent()
        {
            ComponentResourceManager resource2 = new ComponentResourceManager(typeof(BulkUploadProgressDialog));
            this.SuspendLayout();
            resource2.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "BulkUploadProgressDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }
        #endregion

        /// <summary>
        /// Writes a message to the sync log, with an optional sync state.
        /// </summary>
        private void AddSyncLogEntry(string message, FtmSyncState state = null)
        {
            SyncLog.AddLogEntry(message, state);
        }

        /// <summary>
        /// Runs only when instrumentation is on and an exported project exists. It traces the
        /// project's counts together with previous bulk attempt and success counts from
        /// TreeStatistics. It computes statistics if the project has none, and any error is ignored
        /// so the upload goes on.
        /// </summary>
        private void DoInstrumentDetails()
        {
            if (!InstrumentationTracer.InstrumentationOn || _exporter == null || _exporter.Project == null)
                return;
            try
            {
                var stats = _exporter.Project.Statistics;
                if (stats == null)
                {
                    stats = FTM.Sync.Data.Statistics.CalculateStatistics(_exporter.Project);
                }
                var dict = new Dictionary<string, string>();
                dict.Add("People", stats.People.ToString());
                dict.Add("Facts", stats.Facts.ToString());
                dict.Add("Citations", stats.Citations.ToString());
                dict.Add("Relationships", stats.Relationships.ToString());
                dict.Add("Notes", stats.Notes.ToString());
                dict.Add("Sources", stats.Sources.ToString());
                dict.Add("Repositories", stats.Repositories.ToString());
                dict.Add("Media", stats.Artifacts.ToString());
                int attemptCount = 0;
                int successCount = 0;
                using (var treestats = new TreeStatistics())
                {
                    var pstat = treestats.FindProject(FileUtils.FtmProjectId, true);
                    if (pstat != null)
                    {
                        attemptCount = pstat.BulkAttemptCount;
                        successCount = pstat.BulkSuccessCount;
                    }
                }
                dict.Add("PreviousBulkAttempts", attemptCount.ToString());
                dict.Add("PreviousBulkSuccesses", successCount.ToString());
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 9, "Sync.BulkUpDetails", dict);
            }
            catch
            {
                // ignore - whatever happens just proceed
            }
        }


        /// <summary>
        /// After the base load, the dialog content is replaced by a WPF DetailedSyncInfoControl
        /// bound to a new BulkUploadViewModel, whose top text is then set to the upload heading.
        /// </summary>
        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);
            var dataContext = new BulkUploadViewModel();
            SubstituteContenteByWPFView(new DetailedSyncInfoControl(), dataContext, 50, -15);
            dataContext.TopText = GlobalStrings.UploadingFTMTreeToFenbera;
        }
    }
}
