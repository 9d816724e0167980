/*
 * Shows a progress dialog that downloads an online family tree and imports it into a local
 * database file. After InitBulkDownload has stored the collaborators, OnShown starts a background
 * worker that runs DownloadTree and then Import. DownloadTree drives a service provider whose
 * progress events update the dialog, and it turns provider failures into exceptions that are
 * logged and stored in _syncManager.Error. A second path, Run, starts the download through the
 * sync manager and blocks on an AutoResetEvent until the manager's events report completion, then
 * imports the same way. Both paths share _success, _lastDownloadProgress and the saved sync state,
 * so they are not meant to run at the same time on one instance.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Runtime;
using System.Threading;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using VELBELIO.Shared.PowerManagment;
using FTM.Shared.Services;
using FTM.Sync.Composite;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.UI.Extra.BulkDownloadProgressDialog.ViewModels;
using FTM.UI.Extra.BulkDownloadProgressDialog.Views;
using FTM.UI.PlanModule;
using FTM.UI.Common.SyncProgress;
using SyncManager = FTM.Sync.Manager.SyncManager;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;
using Newtonsoft.Json;
using Sync.BRATAVO.JSON;
using API3Exception = WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Acts both as the progress window and as the error handler passed to SyncImportController, so
    /// import errors reach this dialog.
    /// </summary>
    public class BulkDownloadProgressDialog : SyncProgressDialog, ISyncErrorHandler
    {
        /// <summary>
        /// The fields up to _ftmSavePath are set once by InitBulkDownload and read by both download
        /// paths.
        /// </summary>
        private ILocatorService _locatorService;
        private IDataService _dataService;
        private SyncManager _syncManager;
        private MemberTreeAttributes _treeToDownload;        
        private LinkedUnlinkedAction _linkOrUnlink;
        /// <summary>
        /// Starts as Cancel; Import sets it to Import or to the merge dialog's choice before the
        /// import runs.
        /// </summary>
        private DownloadedTreeAction _mergeOrSyncImport = DownloadedTreeAction.Cancel;
        private string _ftmSavePath;
        /// <summary>
        /// Path of the file reported by the sync manager's DownloadComplete; null when that file is
        /// missing or an error was recorded.
        /// </summary>
        private string _xmlFileToImport;
        /// <summary>
        /// Overall result; each failure path clears it, and mainWorker_DoWork uses it to pick OK or
        /// Cancel.
        /// </summary>
        private bool _success;
        /// <summary>
        /// Last count from OnChangeMaxStepsCount, used as the total in the per-type progress
        /// messages.
        /// </summary>
        private int currentTotalCount = 0;

        /// <summary>
        /// Non-null only while DownloadTree runs; the finally block sets it back to null, so Cancel
        /// after that point has no provider to stop.
        /// </summary>
        private DownloadFullTreeServiceProvider _serviceProviderAPI3 = null;     
        private API3DownloadTreeResponse _downloadTreeResponseAPI3 = null;
        /// <summary>
        /// Tree attributes read before the request; IsFenberaProblem and the import controller both
        /// compare against it.
        /// </summary>
        private MemberTreeAttributes _attributesBeforeGetData = null;
        
        /// <summary>
        /// Signalled by DownloadComplete or by a failed start in DownloadThread; Run waits on it.
        /// </summary>
        private AutoResetEvent _downloadResetEvent;
        private bool _downloadSuccess;
        /// <summary>
        /// True between SyncStarted and DownloadStarting, the phase in which request progress
        /// events are shown.
        /// </summary>
        private bool _requestRunning;
        /// <summary>
        /// Highest percentage shown so far in the current phase; reset to 0 whenever a new 0 to 100
        /// bar starts, and used to ignore progress that goes backwards.
        /// </summary>
        private int _lastDownloadProgress;
        /// <summary>
        /// State reported by the sync manager's events, used as a fallback when the project store
        /// no longer has the tree.
        /// </summary>
        private FtmSyncState _downloadSyncState;
        /// <summary>
        /// Together with _fileDownloadEnded, limits ProcessingChanged to the window between
        /// DownloadStarting and DownloadComplete.
        /// </summary>
        private bool _fileDownloadStarted;
        private bool _fileDownloadEnded;
        /// <summary>
        /// Set only for a linked import, so mapping progress events are ignored otherwise.
        /// </summary>
        private bool _readyForMappingsImport;
        /// <summary>
        /// Makes the switch to the validation phase happen once, on the first mapping progress
        /// event that counts.
        /// </summary>
        private bool _progressUpdatedForMappings;
        /// <summary>
        /// Makes CancelSync run its clean-up at most once per dialog instance.
        /// </summary>
        private bool _cancelHandled;
        /// <summary>
        /// The download failed because the sign-in was cancelled.
        /// </summary>
        private bool _isAuthProblem;

        /// <summary>
        /// The links the download could not make (citation to person, source to citation,
        /// repository to source), kept for the caller.
        /// </summary>
        public Dictionary<global::Sync.BRATAVO.Model.Gid, List<global::Sync.BRATAVO.Model.Gid>> FailedCitationsLinks { get; private set; }
        /// <summary>
        /// Keyed like FailedCitationsLinks, but each value is a list of Gid pairs; copied from the
        /// provider only when the download finished without errors.
        /// </summary>
        public Dictionary<global::Sync.BRATAVO.Model.Gid, List<Tuple<global::Sync.BRATAVO.Model.Gid, global::Sync.BRATAVO.Model.Gid>>> FailedSourcesLinks { get; private set; }
        public Dictionary<global::Sync.BRATAVO.Model.Gid, List<global::Sync.BRATAVO.Model.Gid>> FailedRepositoryLinks { get; private set; }

        /// <summary>
        /// How bad the last error was; Critical when the import failed.
        /// </summary>
        public SyncErrorLevel ErrorLevel { get; private set; }
        
        /// <summary>
        /// Cleared for an empty tree and for a missing target directory, the failures in this code
        /// that are not reported.
        /// </summary>
        public bool ShouldSendErrorReport { get; set; } = true;

        /// <summary>
        /// Initializes a new instance of the <see cref="BulkDownloadProgressDialog" /> class.
        /// </summary>
        /// <param name="messageBoxService">The message box service.</param>
        public BulkDownloadProgressDialog(IMessageBoxService messageBoxService)
            : base(messageBoxService)
        {
            
        }

        /// <summary>
        /// A cancel requested through the dialog overrides a stored success.
        /// </summary>
        public bool Success => _success && !IsCancelling;
        /// <summary>
        /// Read by the caller after the dialog closes to learn whether the user chose to merge,
        /// import or cancel.
        /// </summary>
        public DownloadedTreeAction DownloadedTreeAction => _mergeOrSyncImport;
        public List<MediaDownloadInfo> MediaDownloadInfos { get; set; }

        /// <summary>
        /// Must be called before the dialog is shown, because OnShown's worker reads every field
        /// stored here.
        /// </summary>
        public void InitBulkDownload(IDataService dataService, SyncManager syncManager,
            ILocatorService locatorService, MemberTreeAttributes treeToDownload,
            LinkedUnlinkedAction linkAction, string ftmSavePath)
        {
            SyncType = SyncType.BulkDownload;

            _locatorService = locatorService;
            _dataService = dataService;
            _syncManager = syncManager;
            _treeToDownload = treeToDownload;            
            _linkOrUnlink = linkAction;
            _ftmSavePath = ftmSavePath;
                        
            Init(GlobalStrings.DownloadProgress_Title, GlobalStrings.DownloadingTreeFromFenbera,
                Path.GetFileName(_ftmSavePath), _treeToDownload.Name, 10);
            // The handler stops the provider and clears _success when the user cancels.
            Canceled += BulkDownloadProgressDialog_Canceled;            
        }

        private void BulkDownloadProgressDialog_Canceled(object sender, EventArgs e)
        {
            // Handlers are removed first, so no progress call reaches the dialog while the
            // provider is stopping.
            UnsubsribeServiceProviderEventHandlers();
            if (_serviceProviderAPI3 != null)
            {
                _serviceProviderAPI3.Cancel();
            }
            
            _success = false;
        }

        /// <summary>
        /// Removing a handler that was never added has no effect, so this can run from both the
        /// cancel handler and the finally block of DownloadTree.
        /// </summary>
        private void UnsubsribeServiceProviderEventHandlers()
        {
            if (_serviceProviderAPI3 != null)
            {
                _serviceProviderAPI3.OnPersonsDonwload -= OnPersonsDownload;
                _serviceProviderAPI3.OnCitationsDownload -= OnCitationsDownload;
                _serviceProviderAPI3.OnSourcesDownload -= OnSourcesDownload;
                _serviceProviderAPI3.OnRepositoriesDownload -= OnRepositoriesDownload;
                _serviceProviderAPI3.OnMediaDownload -= OnMediaDownload;
                _serviceProviderAPI3.OnChangeMaxStepsCount -= OnChangeMaxStepsCount;
                _serviceProviderAPI3.OnPersonListDownload -= OnPersonListDownload;
                _serviceProviderAPI3.OnWaitingFenberaResponse -= OnWaitingFenberaResponse;
            }
        }

        protected override void OnLoad(System.EventArgs e)
        {
            base.OnLoad(e);

            var view = new BulkDownloadProgressView();
            var viewModel = new BulkDialogProgressVM();
            // Replaces the base dialog's content with the WPF progress view.
            SubstituteContenteByWPFView(view, viewModel, 85, -14);
        }

        protected override void OnShown(System.EventArgs e)
        {
            // The download and import run off the UI thread; progress calls and dialogs come back
            // to it through BeginInvoke or Invoke.
            var mainWorker = new BackgroundWorker();
            mainWorker.DoWork += mainWorker_DoWork;
            mainWorker.RunWorkerAsync();
        }

        private void mainWorker_DoWork(object sender, DoWorkEventArgs e)
        {
            try
            {
                API3DownloadTree();
            }
            catch(Exception ex)
            {
                // Exceptions that escape API3DownloadTree end up here and are treated as failure.
                _success = false;
                SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(mainWorker_DoWork)} API3DownloadTree failed");
            }

            // DialogResult is set on the UI thread through BeginInvoke; if the handle does not
            // exist, no result is set and the dialog stays open.
            if (IsHandleCreated)
            {
                if (_success)
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        DialogResult = System.Windows.Forms.DialogResult.OK;
                    }));
                }
                else
                {
                    BeginInvoke(new MethodInvoker(() =>
                    {
                        DialogResult = System.Windows.Forms.DialogResult.Cancel;
                    }));
                }
            }
        }

        private void DownloadTree()
        {
            // Assumed successful until one of the catch blocks below clears it.
            _success = true;
            var sw = Stopwatch.StartNew();

            _serviceProviderAPI3 = new DownloadFullTreeServiceProvider(_treeToDownload.TreeId);

            using (SyncProjects projects = new SyncProjects())
            {
                // A project entry holding the tree id, name and start time is written before the
                // request, so later steps can find it with FindProject.
                var SyncStateReserved = new FtmSyncState()
                {
                    TreeId = _treeToDownload.TreeId,
                    TreeName = _treeToDownload.Name,
                    SyncStart = DateTime.UtcNow
                };
                projects.UpdateProject(SyncStateReserved);
            }
            
            // The handlers are attached before SendRequest, so the first progress callbacks are
            // not lost; the finally block detaches them.
            _serviceProviderAPI3.OnPersonsDonwload += OnPersonsDownload;
            _serviceProviderAPI3.OnCitationsDownload += OnCitationsDownload;
            _serviceProviderAPI3.OnSourcesDownload += OnSourcesDownload;
            _serviceProviderAPI3.OnRepositoriesDownload += OnRepositoriesDownload;
            _serviceProviderAPI3.OnMediaDownload += OnMediaDownload;
            _serviceProviderAPI3.OnChangeMaxStepsCount += OnChangeMaxStepsCount;
            _serviceProviderAPI3.OnPersonListDownload += OnPersonListDownload;
            _serviceProviderAPI3.OnWaitingFenberaResponse += OnWaitingFenberaResponse;

            // Shows a marquee while connecting, until OnChangeMaxStepsCount sets a real maximum.
            IncrementTotalProgress();
            SetupCurrentProgress(GlobalStrings.ConnectingToServer, 100, ProgressBarStyle.Marquee);
            
            try
            {   
                // Marks a critical operation for the whole download; the finally block always
                // resets it, including on early return.
                ApplicationExecutionState.Instance.SetCriticalOperationState();

                // This snapshot must be taken before SendRequest, because IsFenberaProblem
                // compares against it. A null result is turned into a
                // RestServiceProviderException, so its catch stores it in _syncManager.Error.
                _attributesBeforeGetData = _syncManager.GetTreeAttributes(_treeToDownload.TreeId, true);
                if (_attributesBeforeGetData == null)
                {
                    throw new API3Exception.RestServiceProviderException(new Exception("Fenbera connection  problem while getting tree attributes."), "");
                }

                _serviceProviderAPI3.InitializeResponseObjectsPool();
                try
                {
                    // IsFenberaProblem is handed to the provider as a callback. It reports true
                    // whenever the tree's DateModified no longer matches the snapshot taken just
                    // above.
                    _downloadTreeResponseAPI3 = _serviceProviderAPI3.SendRequest(IsFenberaProblem);
                }
                finally
                {
                    // The pool is released even when SendRequest throws.
                    _serviceProviderAPI3.ReleaseResponseObjectsPool();
                }
                

                // A second read after the request; a null result is treated as a connection
                // problem, the same as before the request.
                var attributesAfterGetData = _syncManager.GetTreeAttributes(_treeToDownload.TreeId, true);
                if (attributesAfterGetData == null)
                {
                    throw new API3Exception.RestServiceProviderException(new Exception("Fenbera connection  problem while getting tree attributes."), "");                    
                }                

                // Errors are turned into a single exception: an authorization cancel or a
                // RestServiceProviderException is rethrown as is, an AggregateException is reduced
                // to its first RestServiceProviderException, and anything else becomes an
                // ApplicationException.
                if (_serviceProviderAPI3?.HasErrors ?? true)
                {
                    if (_serviceProviderAPI3 != null)
                    {
                        if (_serviceProviderAPI3.DownloadException?.IsAuthorizationCancelled() ?? false)
                        {
                            throw _serviceProviderAPI3.DownloadException;
                        }
                        else if (_serviceProviderAPI3.DownloadException is API3Exception.RestServiceProviderException)
                        {
                            throw _serviceProviderAPI3.DownloadException;
                        }
                        else if (_serviceProviderAPI3.DownloadException is AggregateException)
                        {
                            if (((AggregateException)_serviceProviderAPI3.DownloadException).InnerExceptions?.OfType<API3Exception.RestServiceProviderException>()?.Any() ?? false)
                            {
                                throw ((AggregateException)_serviceProviderAPI3.DownloadException).InnerExceptions
                                    .OfType<API3Exception.RestServiceProviderException>().First();
                            }
                        }
                    }

                    throw new ApplicationException("Download changes with errors. Please retry again");
                }
                else if (_downloadTreeResponseAPI3 == null || _downloadTreeResponseAPI3.PersonsCollection == null || _downloadTreeResponseAPI3.PersonsCollection.Count == 0)
                {
                    throw new EmptyTreeException();
                }

                // Kept for the caller; these are set only on this success path.
                FailedCitationsLinks = _serviceProviderAPI3.FailedCitationsLinks;
                FailedSourcesLinks = _serviceProviderAPI3.FailedSourcesLinks;
                FailedRepositoryLinks = _serviceProviderAPI3.FailedRepositoryLinks;
            }
            catch (API3Exception.API3ResponseException ex)
            {
                // This catch logs, clears _success and returns.
                SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest failed");
                _success = false;
                return;
            }
            catch(API3Exception.RestServiceProviderException ex)
            {
                // Stored so the caller can show the connection problem.
                _syncManager.Error = ex;
                SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest failed");
                _success = false;
            }
            catch (AggregateException aex)
            {
                _syncManager.Error = aex;
                foreach (var ex in aex.InnerExceptions)
                {
                    SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest failed");
                }

                _success = false;

                // Marks a cancelled sign-in so it can be told apart from other failures.
                if (aex.IsAuthorizationCancelled())
                {
                    _isAuthProblem = true;
                }
            }
            catch(EmptyTreeException ex)
            {
                _syncManager.Error = ex;
                SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest empty tree");
                _success = false;
                ShouldSendErrorReport = false;
            }
            catch (Exception ex)
            {
                // Only an authorization cancel is stored in _syncManager.Error here; other
                // unexpected errors are just logged.
                if (ex.IsAuthorizationCancelled())
                {
                    _isAuthProblem = true;
                    _syncManager.Error = ex;
                    SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest Authorization failed");
                }
                else
                {
                    SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} ServiceProviderAPI3.SendRequest failed");
                }

                _success = false;
            }
            finally
            {
                sw.Stop();

                ApplicationExecutionState.Instance.ResetCriticalOperationState();

                UnsubsribeServiceProviderEventHandlers();
                // Dropping the provider here lets it be collected and makes later cancel calls do
                // nothing.
                _serviceProviderAPI3 = null;
            }
        }

        /// <summary>
        /// Runs the whole download and import on the worker thread; Import runs only when
        /// DownloadTree left _success true.
        /// </summary>
        internal void API3DownloadTree()
        {
            DownloadTree();
            if (_success)
            {
                bool importerSucceeded = false;

                // Download succeeded so now we need to import the tree into the local FTM database.
                using (SyncProjects projects = new SyncProjects())
                {
                    FtmSyncState projState = projects.FindProject(_treeToDownload.TreeId);
                    if (projState != null)
                    {
                        // The project entry written by DownloadTree is marked Finished with an end
                        // time before the import starts.
                        projState.Status = new SyncStatus() { State = SyncState.Finished };
                        projState.SyncEnd = DateTime.UtcNow;
                        projects.UpdateProject(projState);
                    }

                    _syncManager.ValidateSyncState(_treeToDownload, projState);
                }
                
                SetupCurrentProgressText(GlobalStrings.ProcessingDataFromFenbera);
                try
                {                    
                    importerSucceeded = Import();
                }
                catch(System.IO.DirectoryNotFoundException ex)
                {
                    SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} file create failed");

                    // A missing target directory is stored for the caller and not reported.
                    _syncManager.Error = ex;
                    _success = false;
                    ShouldSendErrorReport = false;
                }
                catch(Exception ex)
                {
                    SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(API3DownloadTree)} Import failed");

                    _success = false;
                }

                // Cancelled import
                if (!importerSucceeded)
                {
                    if (_syncManager?.Error != null)
                    {
                        _success = false;
                    }
                }

                // CompactOnce makes the next full blocking collection also compact the large
                // object heap, which frees the space taken by the downloaded response.
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();
            }
        }

        /// <summary>
        /// Starts the data phase: stores the total, moves to the next overall step, nudges the
        /// current bar and resets it with count as its maximum.
        /// </summary>
        private void OnChangeMaxStepsCount(int count)
        {
            this.currentTotalCount = count;
            IncrementTotalProgress();
            IncrementCurrentProgress(1, "");

            SetupCurrentProgress(GlobalStrings.DownloadingDataFromFenbera, count);
        }
        /// <summary>
        /// The service asked the download to slow down: the message is shown on the dialog's
        /// thread, and resetEvent is set once the user has closed it.
        /// </summary>
        private void Process429FenberaError(string message, AutoResetEvent resetEvent)
        {
            BeginInvoke(new Action(() =>
            {
                try
                {
                    MessageBox.Show(this, message, Text, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                finally
                {
                    // Set in finally so the waiting provider thread is released even if the
                    // message box throws.
                    resetEvent.Set();
                }
            }));
        }

        /// <summary>
        /// Blocks the provider's thread until resetEvent is signalled. The event is handed to
        /// Process429FenberaError together with the rate-limit message. Exceptions are swallowed
        /// so the download carries on.
        /// </summary>
        private void OnWaitingFenberaResponse()
        {
            // Created unsignalled, so WaitOne below blocks until the message box is closed; if
            // posting the message throws, the catch skips the wait.
            AutoResetEvent resetEvent = new AutoResetEvent(false);
            try
            {
                Process429FenberaError(GlobalStrings.Fenbera429Error, resetEvent);
                resetEvent.WaitOne();
            }
            catch
            {
                // continue
            }
        }
        /// <summary>
        /// count is the total and addCount the number just added; the plural word is chosen only
        /// when addCount &gt; 1, so 0 and 1 both use the singular.
        /// </summary>
        private void OnPersonListDownload((int count, int addCount) count)
        {
            SetupCurrentProgress(GlobalStrings.DownloadingDataFromFenbera, count.count, ProgressBarStyle.Marquee);

            string newPersonCountText = count.addCount > 1 ? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
            IncrementCurrentProgress(count.addCount, string.Format(GlobalStrings.DownloadPersonsFormatter, count.addCount, count.count, newPersonCountText));
        }

        /// <summary>
        /// Adds count to the current bar with a generic message and no total.
        /// </summary>
        private void OnDataDownload(int count)
        {
            IncrementCurrentProgress((int)count, GlobalStrings.DownloadingDataFromFenbera);
        }

        /// <summary>
        /// For example, 5 people out of a total of 200 gives the plural word with the numbers 5 and
        /// 200; 1 gives the singular.
        /// </summary>
        private void OnPersonsDownload(int count)
        {
            string newPersonCountText = count > 1? GlobalStrings.PeopleStringSmall : GlobalStrings.PersonStringSmall;
            IncrementCurrentProgress((int)count, string.Format(GlobalStrings.DownloadPersonsFormatter, count, currentTotalCount, newPersonCountText));
        }

        private void OnCitationsDownload(int count)
        {
            IncrementCurrentProgress(count, string.Format(GlobalStrings.DownloadCitationsFormatter, count, currentTotalCount));
        }

        private void OnSourcesDownload(int count)
        {
            IncrementCurrentProgress(count, string.Format(GlobalStrings.DownloadSourcesFormatter, count, currentTotalCount));
        }

        private void OnRepositoriesDownload(int count)
        {
            IncrementCurrentProgress(count, string.Format(GlobalStrings.DownloadRepositoriesFormatter, count, currentTotalCount));
        }

        private void OnMediaDownload(int count)
        {
            IncrementCurrentProgress(count, string.Format(GlobalStrings.DownloadMediasFormatter, count, currentTotalCount));
        }
        #region AMT

        /// <summary>
        /// Starts the download through the sync manager instead of the service provider and waits
        /// on this thread until it ends.
        /// </summary>
        internal void Run()
        {
            SetupCurrentProgress(GlobalStrings.ConnectingToServer, 100, ProgressBarStyle.Marquee);            
            // Authorization comes first; on failure the error is shown and nothing is downloaded.
            _success = _syncManager.AuthorizeSync(SyncOperation.BulkDown);

            if (!_success)
            {
                SetAuthorizeError(_syncManager.Error);
                return;
            }

            // Starts false, then takes the download result, so the import below runs only when the
            // download succeeded.
            bool shouldCancelOnlineTreeDownload = false;
            

            SyncProjects projects = new SyncProjects();
            FtmSyncState existingState = projects.FindProject(_treeToDownload.TreeId);
            if (existingState != null)
            {
                if (!shouldCancelOnlineTreeDownload)
                {
                    //
                    // Need to delete previous sync entry or AMT will tell us that it already exists
                    // and won't send it to us.
                    //
                    DeleteGlobalSyncStateEntry(existingState);
                }
            }

            if (!shouldCancelOnlineTreeDownload)
            {
                var worker = new BackgroundWorker();
                worker.DoWork += DownloadThread;
                // Created before the worker starts, so neither DownloadComplete nor DownloadThread
                // can signal an event that does not exist yet.
                _downloadResetEvent = new AutoResetEvent(false);
                worker.RunWorkerAsync();

                // Blocks until _syncManager_DownloadComplete sets the event, or until DownloadThread
                // sets it after starting the download throws.
                _downloadResetEvent.WaitOne();
                // Detached so a later Run does not call DownloadThread twice.
                worker.DoWork -= DownloadThread;
                _success = _downloadSuccess;
                shouldCancelOnlineTreeDownload = _downloadSuccess;
            }
            
            if (shouldCancelOnlineTreeDownload)
            {
                try
                {
                    _success = Import();

                    projects = new SyncProjects();
                    var projState = projects.FindProject(_treeToDownload.TreeId);
                    if (projState != null)
                    {
                        // After a good import the project is marked so its online changes are
                        // checked next.
                        projState.HintsSyncState = HintsSyncState.CheckOnlineChanges;
                        projects.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    // Any import exception is critical and triggers the same clean-up as a user
                    // cancel.
                    ErrorLevel = SyncErrorLevel.Critical;
                    _syncManager.Error = ex;
                    CancelSync();
                }
            }
        }

        private void ShowConnectionSpeedDialog()
        {
        }

        /// <summary>
        /// Clears both result flags, so Run reads false unless DownloadComplete later confirms the
        /// file.
        /// </summary>
        private void DownloadThread(object sender, DoWorkEventArgs e)
        {
            _downloadSuccess = false;
            _success = false;

            if (_syncManager != null)
            {
                // Handlers are removed before being added, so repeated runs keep exactly one
                // subscription for each event.
                _syncManager.SyncStarted -= _syncManager_SyncStarting;
                _syncManager.AmtRequestProcessingChanged -= _syncManager_AmtRequestProcessingChanged;
                _syncManager.DownloadStarting -= _syncManager_DownloadStarting;
                _syncManager.ProcessingChanged -= _syncManager_ProcessingChanged;
                _syncManager.DownloadComplete -= _syncManager_DownloadComplete;
            }            

            // Subscribe to all necessary sync events so we get feedback.
            _syncManager.SyncStarted += _syncManager_SyncStarting;
            _syncManager.AmtRequestProcessingChanged += _syncManager_AmtRequestProcessingChanged;
            _syncManager.DownloadStarting += _syncManager_DownloadStarting;
            _syncManager.ProcessingChanged += _syncManager_ProcessingChanged;
            _syncManager.DownloadComplete += _syncManager_DownloadComplete;
                        
            try
            {
                SyncLog.AddLogEntry(string.Format(GlobalStrings.CallingInitiateBulkDownloadForTreeName,
                    _treeToDownload.Name, _treeToDownload.TreeId));
                _syncManager.InitiateBulkDownload(_treeToDownload.Name, _treeToDownload.TreeId);
            }
            catch (Exception ex)
            {
                SyncLog.AddLogEntry(ex, $"{nameof(BulkDownloadProgressDialog)}.{nameof(DownloadThread)} InitiateBulkDownload failed");
                _syncManager.Error = ex;
                // Releases Run, which then sees _downloadSuccess as false.
                _downloadResetEvent.Set();
            }
        }

        private void _syncManager_AmtRequestProcessingChanged(object sender, FTM.Shared.EventArgs<SyncStatus> e)
        {
            // Ignored outside the request phase, so late request events cannot move the file
            // download bar.
            if (_requestRunning)
            {
                //
                // Get current progress.
                //
                if (e.Data != null)
                {
                    if (e.Data.State == SyncState.Running)
                    {
                        //
                        // Update progress bar and log informational entry.
                        //
                        if (e.Data.Progress > 0 && e.Data.Progress > _lastDownloadProgress && e.Data.Progress < 100)
                        {
                            SyncLog.AddLogEntry(GlobalStrings.AMTExportProgress + e.Data.Progress.ToString());
                            _lastDownloadProgress = e.Data.Progress;
                            IncrementCurrentProgress(_lastDownloadProgress);
                        } 
                    }
                }
            }
        }

        private void _syncManager_SyncStarting(object sender, FTM.Shared.EventArgs<FtmSyncState> e)
        {
            // Only a state with a positive tree id gets the save path and is written to the store;
            // errors while writing are ignored.
            if (e.Data != null && e.Data.TreeId > 0)
            {
                //
                // Update the state.
                //
                try
                {
                    using (SyncProjects projects = new SyncProjects())
                    {
                        e.Data.FtmFilePath = _ftmSavePath;
                        projects.UpdateProject(e.Data);
                    }
                }
                catch
                {

                }                
            }            
            
            // Enters the request phase with a fresh bar; the state is kept for CancelSync and
            // RemoveSyncToOnlineTree.
            _requestRunning = true;
            _lastDownloadProgress = 0;
            _downloadSyncState = e.Data;

            IncrementTotalProgress();
            SyncLog.AddLogEntry(GlobalStrings.WaitingForAMTToExportTree);
            SetupCurrentProgress(GlobalStrings.PreparingDataToBeDownloadedFromFenbera, 100);
        }

        private void _syncManager_ProcessingChanged(object sender, FTM.Shared.EventArgs<Tuple<long, long>> e)
        {
            //
            // Get our current progress value and set it on our progress bar.
            //
            if (_fileDownloadStarted && !_fileDownloadEnded)
            {
                // Item1 > 0 avoids dividing by zero, and Item2 < Item1 keeps the result below 100;
                // for example 50 of 200 gives 25.
                if (e.Data.Item1 > 0 && e.Data.Item2 < e.Data.Item1)
                {
                    try
                    {
                        // Convert.ToInt32 rounds to the nearest integer and sends a halfway value
                        // to the even one, so 12.5 becomes 12.
                        int progress = Convert.ToInt32((double) e.Data.Item2/(double) e.Data.Item1*100.0);

                        if (progress > _lastDownloadProgress && progress < 100)
                        {
                            SyncLog.AddLogEntry(GlobalStrings.DownloadProgress + progress.ToString());
                            _lastDownloadProgress = progress;
                            IncrementCurrentProgress(_lastDownloadProgress);
                        }
                    }
                    catch
                    {
                    }
                }
            }
        }

        private void _syncManager_DownloadStarting(object sender, FTM.Shared.EventArgs<FtmSyncState> e)
        {
            // Leaves the request phase and opens the file phase, resetting progress for a new 0 to
            // 100 bar.
            _requestRunning = false;
            _lastDownloadProgress = 0;
            _downloadSyncState = e.Data;

            _fileDownloadStarted = true;
            _fileDownloadEnded = false;
            IncrementTotalProgress();
            SyncLog.AddLogEntry(GlobalStrings.DownloadStarting);
            SetupCurrentProgress(GlobalStrings.DownloadingTreeFromFenbera, 100);
        }

        private void _syncManager_DownloadComplete(object sender, FTM.Shared.EventArgs<FtmSyncProject> e)
        {
            //
            // Clean up.
            //
            if (e.Data.State.TaskType == SyncType.BulkDownload)
            {
                SyncLog.AddLogEntry(GlobalStrings.DownloadComplete);
                _fileDownloadEnded = true;
                _xmlFileToImport = e.Data.State.DownloadFile;
                if (_syncManager.Error != null || string.IsNullOrEmpty(_xmlFileToImport) || !File.Exists(_xmlFileToImport))
                {
                    _lastErrorMessage = GlobalStrings.AnErrorOccurredWhileDownloadingTheTreeFromFenbera;
                    SyncLog.AddLogEntry(_lastErrorMessage);
                    _xmlFileToImport = null;
                }
                else
                {
                    _downloadSuccess = true;
                }
            }

            // Handlers are removed and the event is set for any task type, so Run always resumes
            // after the first completion.
            _syncManager.SyncStarted -= _syncManager_SyncStarting;
            _syncManager.AmtRequestProcessingChanged -= _syncManager_AmtRequestProcessingChanged;
            _syncManager.DownloadStarting -= _syncManager_DownloadStarting;
            _syncManager.ProcessingChanged -= _syncManager_ProcessingChanged;
            _syncManager.DownloadComplete -= _syncManager_DownloadComplete;

            _downloadResetEvent.Set();
        }

        public void RemoveSyncToOnlineTree()
        {
            //
            // Our sync to the online tree should always be removed.
            //
            try
            {
                // Falls back to the state from the sync manager's events when the store no longer
                // has the tree; any failure, including a null state, is swallowed.
                var state = new SyncProjects().FindProject(_treeToDownload.TreeId);
                if (state == null)
                {                   
                    state = _downloadSyncState;
                }
                // Keeps the downloaded file, then drops the online sync and the database tied to
                // the save path.
                DeleteGlobalSyncStateEntry(state, false);
                _syncManager.RemoveSync(state.SyncId, state.TreeId);
                _syncManager.DeleteDatabase(_ftmSavePath, state);
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// The controller takes the downloaded response and the snapshot taken before the request.
        /// </summary>
        private SyncImportController CreateSyncImportController(FtmSyncState syncState)
        {
            try
            {
                return new SyncImportController(this._treeToDownload.TreeId, this._downloadTreeResponseAPI3,
                          this._attributesBeforeGetData, this._ftmSavePath, this._syncManager, this._locatorService, this._linkOrUnlink, syncState, this, false);
            }
            finally
            {
                // Cleared in finally so the dialog no longer holds the large response once the
                // controller exists or its creation fails, which lets the collection in Import
                // reclaim it.
                this._downloadTreeResponseAPI3 = null;
            }
        }

        /// <summary>
        /// Imports the downloaded tree into FTM.
        /// </summary>
        private bool Import()
        {
            var success = false;
            // Sets the cancel message for the import phase.
            SetCancelMessage(true);

            IncrementTotalProgress();
             var state = new SyncProjects().FindProject(_treeToDownload.TreeId);
            // Reset to Cancel so a merge dialog that never runs cannot leave an older choice in
            // place.
            this._mergeOrSyncImport = DownloadedTreeAction.Cancel;
            if (_linkOrUnlink == LinkedUnlinkedAction.Unlinked)
            {
                // An unlinked import first removes the online sync, so the project entry read
                // above may be gone.
                RemoveSyncToOnlineTree();
                //
                // Never show this if we're dealing with the desktop.
                //
                if (_dataService != null && !_dataService.IsReadOnly && !(_dataService as DataManager).Settings.FilePrivitized)
                {
                    FileInfo info = new FileInfo(_dataService.FileName);
                    if (info != null && (info.Attributes & FileAttributes.ReadOnly) != FileAttributes.ReadOnly)
                    {                        
                        // The merge dialog is shown only when the target file is writable, not
                        // read-only on disk and not privatized; otherwise the tree is imported
                        // directly.
                        var showMergeDialogAction = new Action(() =>
                        {
                            var mergeDialog = new FenberaTreeImportMergeDialog();
                            mergeDialog.StartPosition = FormStartPosition.CenterParent;
                            mergeDialog.ShowDialog(System.Windows.Forms.Application.OpenForms[0]);
                            this._mergeOrSyncImport = mergeDialog.Result;
                            mergeDialog.Dispose();
                            mergeDialog = null;
                        });
                        // Invoke runs the dialog on the UI thread and blocks this worker until the
                        // user closes it.
                        this.Invoke(showMergeDialogAction);
                    }
                    else
                    {
                        this._mergeOrSyncImport = DownloadedTreeAction.Import;
                    }
                }
                else
                {
                    this._mergeOrSyncImport = DownloadedTreeAction.Import;
                }
            }
            else
            {
                this._mergeOrSyncImport = DownloadedTreeAction.Import;
            }

            if (this._mergeOrSyncImport == DownloadedTreeAction.Cancel)
            {
                // Choosing Cancel in the merge dialog clears _success through CancelSync and
                // Import returns false.
                this.CancelSync();
            }
            else
            {
                // Read again because RemoveSyncToOnlineTree may have removed the entry.
                state = new SyncProjects().FindProject(_treeToDownload.TreeId);
                if (_linkOrUnlink == LinkedUnlinkedAction.Linked)
                {
                    // For a linked import, mapping progress is shown on a fresh 0 to 100 bar; the
                    // handler is removed after RunImport returns.
                    _readyForMappingsImport = true;
                    _lastDownloadProgress = 0;
                    _syncManager.MappingsImportProgress += _syncManager_MappingsImportProgress;
                }

                SyncLog.AddLogEntry(GlobalStrings.ImportingTreeIntoFTM);
                var importController = CreateSyncImportController(state);
                GCSettings.LargeObjectHeapCompactionMode = GCLargeObjectHeapCompactionMode.CompactOnce;
                GC.Collect();

                IncrementTotalProgress();
                success = importController.RunImport();
                IncrementTotalProgress();
                if (success)
                {
                    // Media details are copied only after a successful import, but Hints below is
                    // copied either way.
                    MediaDownloadInfos = importController.MediaDownloadInfos;
                }

                this.Hints = importController.Hints;

                if (this._linkOrUnlink == LinkedUnlinkedAction.Linked)
                {
                    this._syncManager.MappingsImportProgress -= this._syncManager_MappingsImportProgress;
                }

                if (!success)
                {
                    this._lastErrorMessage = GlobalStrings.ThereWasAnErrorImportingTheOnlineTreeIntoFTM;
                }
            }
            
            return success;
        }

        public List<Person> Hints { get; private set; }

        /// <summary>
        /// The first rising value switches to the validation phase and disables cancel; later
        /// values only move the bar.
        /// </summary>
        private void _syncManager_MappingsImportProgress(object sender, FTM.Shared.EventArgs<int> e)
        {
            if (_readyForMappingsImport)
            {
                if (e != null && e.Data > 0 && e.Data > _lastDownloadProgress)
                {
                    if (!_progressUpdatedForMappings)
                    {
                        SetCancellable(false);
                        _progressUpdatedForMappings = true;
                        IncrementTotalProgress();
                        SetupCurrentProgress(GlobalStrings.ValidatingData, 100);
                    }

                    // Logs only multiples of 20 and values at or above 100, for example 40 and 100
                    // but not 45.
                    if (e.Data % 20 == 0 || e.Data >= 100)
                    {
                        SyncLog.AddLogEntry(GlobalStrings.ImportMappingsProgress + e.Data.ToString());
                    }
                    _lastDownloadProgress = e.Data;
                    IncrementCurrentProgress(_lastDownloadProgress);
                }
            }
        }

        public void CancelSync()
        {
            // A second call, for example after both an import failure and a user cancel, does
            // nothing.
            if (_cancelHandled)
            {
                return;
            }
            _cancelHandled = true;
            try
            {
                var state = new SyncProjects().FindProject(_treeToDownload.TreeId);
                if (state == null)
                {                   
                    state = _downloadSyncState;
                }

                SyncLog.AddLogEntry(_syncManager.Error, GlobalStrings.CancelSyncCalled, state);
                if (state != null)
                {
                    try
                    {
                        SyncLog.AddLogEntry(GlobalStrings.AbortingSync, state);
                        // A failed RemoveSync is logged and the local project entry is still
                        // deleted.
                        _syncManager.RemoveSync(state.SyncId, state.TreeId);
                    }
                    catch(Exception ex)
                    {
                        SyncLog.AddLogEntry(ex, data: state);
                    }

                    DeleteGlobalSyncStateEntry(state);
                }

                _success = false;
            }
            catch (Exception ex)
            {
                SyncLog.AddLogEntry(ex);
            }
        }
        /// <summary>
        /// Removes the tree's entry from two project stores, the default one and the one opened
        /// with true, and optionally deletes the downloaded file; a null state does nothing and
        /// errors are logged.
        /// </summary>
        internal void DeleteGlobalSyncStateEntry(FtmSyncState syncState, bool deleteFile = true)
        {
            if (syncState != null)
            {
                try
                {
                    // The file path is read from the passed state, not from the stored entry,
                    // before that entry is removed.
                    string fenberaSyncFileName = syncState.DownloadFile;

                    SyncProjects projs = new SyncProjects();
                    var existingState = projs.FindProject(syncState.TreeId);
                    if (existingState != null)
                    {
                        SyncLog.AddLogEntry(GlobalStrings.DeleteSyncStateFromSyncProjects);
                        projs.RemoveProject(existingState);
                        projs.SaveChanges();
                    }

                    if (deleteFile)
                    {
                        if (!string.IsNullOrEmpty(fenberaSyncFileName) && File.Exists(fenberaSyncFileName))
                        {
                            SyncLog.AddLogEntry(GlobalStrings.DeleteFile + fenberaSyncFileName);
                            File.Delete(fenberaSyncFileName);
                        }
                    }

                    projs = new SyncProjects(true);
                    existingState = projs.FindProject(syncState.TreeId);
                    if (existingState != null)
                    {
                        SyncLog.AddLogEntry(GlobalStrings.DeleteSyncStateFromSyncProjects);
                        projs.RemoveProject(existingState);
                        projs.SaveChanges();
                    }
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, data: syncState);
                }
            }
        }

        #endregion

        private void InitializeComponent()
        {
            ComponentResourceManager resources = new ComponentResourceManager(typeof(BulkDownloadProgressDialog));
            this.SuspendLayout();
            // 
            // BulkDownloadProgressDialog
            // 
            resources.ApplyResources(this, "$this");
            this.BackColor = System.Drawing.SystemColors.Window;
            this.Name = "BulkDownloadProgressDialog";
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        public bool ShouldRetrySync { get; set; }

        /// <summary>
        /// Callback for SendRequest. If the attribute read returns null, the lifted comparison of
        /// null with a tick count is true, so a failed read also counts as a problem. It relies on
        /// _attributesBeforeGetData, which DownloadTree checks for null before the request.
        /// </summary>
        private bool IsFenberaProblem()
        {
            var attr = _syncManager.GetTreeAttributes(_treeToDownload.TreeId, true);
            var result = attr?.DateModified.Ticks != _attributesBeforeGetData.DateModified.Ticks;
            return result;
        }
    }
}
