/*
 * Connects the main work item to the rest of the application: Run sets up dispatcher-bound
 * helpers, logging upload, shutdown cleanup, the transaction factory, login and sync hooks and
 * shared services, and the remaining handlers react to EventBroker topics. State shared between
 * handlers lives in _dbManager, which is null while no database is open, and in WorkItem.State
 * entries "SelectedPerson" and "PersonMru". Command enabling always goes through SetCommandState,
 * which moves the change onto the form's UI thread when needed. Run must record the current
 * dispatcher before any window exists and before WeakEventManagerHelper is initialized.
 */
namespace FTM
{
    using FTM.Charting.Shared;
    using FTM.Copilot;
    using FTM.Data.DB;
    using FTM.Data.DB.SQLite;
    using FTM.Data.DF.Utils;
    using FTM.Data.NextDB;
    using FTM.Data.NextDB.Managers;
    using FTM.UI.Common;
    using FTM.UI.Extra;
    using FTM.Shared;
    using FTM.Sync;
    using FTM.Sync.Manager;
    using FTM.Sync.Shared;
    using FTM.TreeVault;
    using FTMUpdater;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Interfaces;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.UIElements;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using OutlookNewContacts;
    
    using global::Sync.JALTALOR;
    using IJaltalorCloudTreeUploadService = global::Sync.SMK.ISmkCloudTreeUploadService;
    using System;
    using System.Collections.Generic;
    using System.Diagnostics;
    using System.Runtime.InteropServices;
    using System.Threading;
    using System.Windows;
    using System.Windows.Forms;
    using System.Windows.Threading;
    using WebServiceProxies;
    using WebServiceProxies.FamilySearch;
    using FTM.Data;
    using FTM.Sync.Data;
    using Task = System.Threading.Tasks.Task;
    using SeMs = FTM.UI.Extra.SearchService;
    using PeMmrkChg = System.Tuple<TaldaTor.Shared.Interfaces.PersonID, string>;
	using IWeatherChecker = FTM.Shared.IWeatherChecker;

    public partial class FTMController : WorkItemController, IMsgLoopProcessor
    {
        #region Private members

        /// <summary>
        /// Null while no database is open, so the handlers below test it (directly or through
        /// IsDbManagerAvailable) before touching the database.
        /// </summary>
        private DataManager _dbManager;
        private IFtmDatabaseNext _dbInterface;
        private IFtmFileDatabase _dbStorage;
        private string _activePersonOriginalName;
        private IPersonName _activePersonOriginalPersonName;
        private IFactType _changedFactType;
        private Microsoft.Practices.SmartClient.Library.Job _calculatorJob;
        private RelationshipCalculatorDialog _relationshipCalculatorDlg;
        private DateCalculatorDlg _dateCalculatorDlg;
        private PlaceAuthorityDialog _placeAuthorityDlg;
        private UserSubmitterInfo _submitterInfoDlg;
        private bool _firstRunFlag;
        private WorkingSyncService _workingSyncService;
        private FTM.UI.Extra.EventStat.EventStatProvider _eventStatProvider;
        /// <summary>
        /// Holds the one log upload in flight: a new upload starts only when this is null or
        /// completed, and shutdown waits up to one second for it.
        /// </summary>
        private Task _eventStatTask = null;
        private VeldaniaUploader veldaniaUploader;
        private bool _albumWalkTapFilePoolCreated;
        private int incrementalSyncControllerCount;
        /// <summary>
        /// Win32 message number for WM_SETREDRAW; in the shown code its value is also cast to
        /// EventId for the FamilySearch login trace.
        /// </summary>
        const int WM_SETREDRAW = 0x0B;

        private bool _privatized = false;
        private bool _isTreeVaultAccountManagerOpened = false;
        private bool _repairMissingIncrementalSyncData = false;

        private Project _originalSyncChanges = null;

        private FTM.TreeVault.TreeVaultController _treeVaultController;

        /// <summary>
        /// With WM_SETREDRAW, a false wParam stops a window repainting and true resumes it; the
        /// bool is marshalled as a Win32 BOOL.
        /// </summary>
        [DllImport("user32.dll")]
        public static extern int SendMessage(IntPtr hWnd, int wMsg, bool wParam, int lParam);

        /// <summary>
        /// Lazy defers building the weather view until Value is first read.
        /// </summary>
        private Lazy<FTM.UI.Common.HistoricalWeatherDialog.HistoricalWeatherView> _historicalWeatherView;
        private CopilotController _coPilotController;

        private FTM.Shared.UserInputMessageFilter _inputMessageFilter;

        #endregion
        #region Events

        /// <summary>
        /// Global scope delivers to subscribers in every work item; subscribers match the topic
        /// string, not the C# event name, so PersonFactChanged is received as "FactChanged".
        /// </summary>
        [EventPublication("PersonNameChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPerson>> PersonNameChanged;

            [EventPublication("PersonFactSelected", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IFact>> PersonFactSelected;

            [EventPublication("PersonFactDeleted", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<Tuple<FactData, IFactContainer, bool>>> PersonFactDeleted;


            [EventPublication("FactChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IFact>> PersonFactChanged;

            /// <summary>
            /// WorkItem scope limits delivery to subscribers in this controller's work item and its
            /// children, unlike the global topics around it.
            /// </summary>
            [EventPublication("PersonFactAdded", PublicationScope.WorkItem)]
            public event EventHandler<FTM.Shared.EventArgs<IFact>> PersonFactAdded;

            [EventPublication("PreviewPersonDeleted", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<PersonData>> PreviewPersonDeleted;

            [EventPublication("PersonDeleted", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<PersonData>> PersonDeleted;

            [EventPublication("PersonDeleting", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPerson>> PersonDeleting;

            [EventPublication("ManyPersonsDeleted", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IList<PersonData>>> ManyPersonsDeleted;


            [EventPublication("FtmDatabaseOpened", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<string>> FtmDatabaseOpened;

            [EventPublication("FtmDatabaseClosed", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> FtmDatabaseClosed;

            [EventPublication("FtmDatabaseClosing", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> FtmDatabaseClosing;

            [EventPublication("PersonSelected", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<Tuple<IPerson, bool>>> PersonSelected;

            [EventPublication("PlaceNameChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPlace>> PlaceNameChanged;

            [EventPublication("ProgramSettingsChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged>> ProgramSettingsChanged;

            [EventPublication("ProductRegistered", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<bool>> ProductRegistered;

            /// <summary>
            /// Published under the topic "StatusUpdate", which OnStatusUpdate below also subscribes
            /// to.
            /// </summary>
            [EventPublication("StatusUpdate", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<FtmStatusMessage>> StatusChanged;

            [EventPublication("FactTypeChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IFactType>> FactTypeChanged;

            [EventPublication("PlaceDeleted", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPlace>> PlaceDeleted;


            [EventPublication("GlobalRefresh", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> GlobalRefresh;

            [EventPublication("HomePersonChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPerson>> HomePersonChanged;

            /// <summary>
            /// The topic is "PrePrivatize", differing from the event name PrePrivatizing.
            /// </summary>
            [EventPublication("PrePrivatize", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> PrePrivatizing;

            [EventPublication("DatabaseHasChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<DateTime>> DatabaseHasChanged;

            [EventPublication("SyncUIComplete", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<FtmSyncState>> SyncUIComplete;

            [EventPublication("SyncUICompletedWithAMTChanges", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> SyncUICompletedWithAMTChanges;

            [EventPublication("UserInfoChanged", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> UserInfoChanged;

            [EventPublication("UserLoggedIn", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<bool>> UserLoggedIn;

            [EventPublication("SyncOnlineChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<FtmSyncState>> SyncOnlineChanged;

            [EventPublication("SortChildrenByBirthChanged", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> SortChildrenByBirthChanged;

            [EventPublication("FileMruChanged", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> FileMruChanged;

            [EventPublication("PlaceSelected", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<IPlace>> PlaceSelected;


            [EventPublication("AllSyncMediaCompleted", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> AllSyncMediaCompleted;

            [EventPublication("ControlLogin_SearchService", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<SeMs>> ControlLogin_SearchService;

            [EventPublication("UserLoggedInFS", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<bool>> UserLoggedInFS;

            [EventPublication("FamilySearchHintSelected", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<PersonID>> FamilySearchHintSelected;

            /// <summary>
            /// PeMmrkChg is the alias for Tuple&lt;PersonID, string&gt;, so subscribers receive a
            /// person ID paired with a string.
            /// </summary>
            [EventPublication("PersonMatchChanged", PublicationScope.Global)]
            public event EventHandler<FTM.Shared.EventArgs<PeMmrkChg>> PersonMatchChanged;

            [EventPublication("UndoChanges", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> UndoChanges;

            [EventPublication("RedoChanges", PublicationScope.Global)]
            public event EventHandler<System.EventArgs> RedoChanges;

        #endregion

        /// <summary>
        /// Startup order matters: dispatcher helpers first, then logging, exit hook, transaction
        /// factory, navigation, logins, sync, weather and tree vault services, command states,
        /// activation and service registration.
        /// </summary>
        public override void Run()
        {
            // FIRST ... MUST BE FIRST - BEFORE ANY WINDOWS CREATED
            WeakRefDictionaryCacheHelper.Dipsatcher = Dispatcher.CurrentDispatcher;
            // Stored beside the dispatcher so the cache helper can tell whether it is running on
            // the UI thread.
            WeakRefDictionaryCacheHelper.DispatcherThreadId = Thread.CurrentThread.ManagedThreadId;

            FTM.Shared.WeakEventManagerHelper.Initialize(Thread.CurrentThread.ManagedThreadId, Dispatcher.CurrentDispatcher); // must be after WeakRefDictionaryCacheHelper

            // Failures building the stat provider or tracer are swallowed, so _eventStatProvider
            // may stay null; later uses go through ?. or null checks.
            try
            {
                _eventStatProvider = new FTM.UI.Extra.EventStat.EventStatProvider();

                FTM.Shared.Instrumentation.SimpleLog _tracer = FTM.Shared.Utils.InstrumentationTracer.GetTracer<FTM.Shared.Instrumentation.SimpleLog>();

                if (_tracer != null)
                { // Since we are reacting only on the event published by SimpleLog class, unliterally, the underlying tracer should be an instance of the SimpleLog.
                    // Removed again at the end of Application_ApplicationExit.
                    _tracer.FileToSendAdded += OnSimpleLogOnFileToSendAdded;
                }
            }
            catch (Exception)
            { // Do nothing. Simple method calls underling class constructors which
                // can fail.
            }

            // The exit handler disposes services, stops uploads and closes logs.
            System.Windows.Forms.Application.ApplicationExit += new EventHandler(Application_ApplicationExit);

            InitializeDatePreferences();
            // Every FtmTransactionScope asks this callback for a transaction, so scopes use
            // whichever database is open at that moment.
            FTM.Shared.FtmTransactionScope.SetTransactionInitiationAction(BeginTransactionInCurrentlyOpenedDB);

            // in order to get Navigation commands activated..
            base.WorkItem.Services.Get<NavigationManager>().StateChanged += new EventHandler<System.EventArgs>(Nav_StateChanged);

            // Security starts initializing asynchronously; login changes arrive later through
            // LoginChanged.
            FTMSecurity.InitializeAsync();
            FTMSecurity.LoginChanged += new EventHandler(FTMSecurity_LoginChanged);

            FamilySearchSecurity.LoginChanged += new EventHandler(FamilySearchSecurity_LoginChanged);

            // Sync begin and end disable and re-enable the file compacter command, so compaction
            // cannot be launched from the UI while a sync runs.
            _workingSyncService = new WorkingSyncService(base.WorkItem);
            _workingSyncService.OnSyncBegin += new Action(WorkingSyncService_OnSyncBegin);
            _workingSyncService.OnSyncEnd += new Action(WorkingSyncService_OnSyncEnd);
            WorkItem.Services.Add<FTM.Shared.Services.IWorkingSyncService>(_workingSyncService);

            // Initialization must come first, because the next line registers the Instance it
            // creates.
            JALTALORWeatherChecker.InitJALTALORWeatherChecker(base.WorkItem.RootWorkItem);
            // Registered on the root work item so every work item can resolve the weather checker.
            base.WorkItem.RootWorkItem.Services.Add<FTM.Shared.IWeatherChecker>(JALTALORWeatherChecker.Instance);
            _treeVaultController = new FTM.TreeVault.TreeVaultController(WorkItem, System.Windows.Threading.Dispatcher.CurrentDispatcher);
            // The same controller is exposed as ITreeVaultFinalizer and also shut down in
            // Application_ApplicationExit.
            WorkItem.Services.Add<ITreeVaultFinalizer>(_treeVaultController);

            SetCommandState(false, false);

            // Ensure the Privatized menu need no display.
            FTMForm.Instance.SetPrivatizationDisabled();
            SetCommandState("TreeVaultRegistrationConnected", false);

            // Activate this workitem.
            base.WorkItem.Activate();

            // Add this as IMsgLoopProcessor
            WorkItem.Services.Add<IMsgLoopProcessor>(this);
            // AddNew constructs the MRUEventsManager and registers it under the IMRUEventsManager
            // interface.
            WorkItem.Services.AddNew<MRUEventsManager, IMRUEventsManager>();
            // Reacts to services registered after startup.
            WorkItem.Services.Added += WorkItemServices_Added;
        }

        /// <summary>
        /// Announces FamilySearch as the changed service before publishing its login state; the
        /// connect command is enabled only while logged out.
        /// </summary>
        private void FamilySearchSecurity_LoginChanged(object sender, System.EventArgs e)
        {
            EventExtensions.Raise(ControlLogin_SearchService, this, new FTM.Shared.EventArgs<SeMs>(SeMs.FamilySearch));
            EventExtensions.Raise(UserLoggedInFS, this, new FTM.Shared.EventArgs<bool>(FamilySearchSecurity.IsLoggedIn));
            SetCommandState("ConnectToFamilySearch", !FamilySearchSecurity.IsLoggedIn);

            FTM.Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, (EventId)WM_SETREDRAW, FamilySearchSecurity.IsLoggedIn ? "FSHint.LoggedIn" : "FSHint.LoggedOut");
        }

        /// <summary>
        /// Returns null when no database is open, because ?. short-circuits on a null _dbManager.
        /// </summary>
        private IDQTransaction BeginTransactionInCurrentlyOpenedDB(bool openCommandBoundary, bool checkForeignKeysBeforeCommit, int? tableId)
        {
            return _dbManager?.NextDB.BeginTransaction(openCommandBoundary: openCommandBoundary, checkForeignKeysBeforeCommit: checkForeignKeysBeforeCommit, tableId: tableId);
        }

        /// <summary>
        /// Skips starting a second upload while one is still running; SendLog is not called if the
        /// provider failed to construct.
        /// </summary>
        private void OnSimpleLogOnFileToSendAdded(object sender, EventArgs e)
        {
            if (_eventStatTask == null || _eventStatTask.IsCompleted)
            {
                _eventStatTask = _eventStatProvider?.SendLog(WorkItem.Services.Get<Connectivity.IConnectionManager>());
            }
        }

        private void FTMSecurity_LoginChanged(object sender, EventArgs e)
        {
            // The Fenbera service is announced as the one whose login changed before the
            // logged-in state is published.
            EventExtensions.Raise(ControlLogin_SearchService, this, new FTM.Shared.EventArgs<SeMs>(SeMs.Fenbera));

            // The true argument makes Get fail rather than return null when no sync service is
            // registered; the cast needs the concrete SyncManager to start validation.
            if (FTM.Shared.Settings.Default.SyncValidateState == SyncValidateState.Unchecked)
            {
                var syncMan = (FTM.Sync.Composite.SyncManager)WorkItem.Services.Get<FTM.Shared.Services.ISyncService>(true);
                syncMan.InitiateValidateSyncState();
            }

            OnUserLoggedIn(FTMSecurity.IsLoggedIn);
            // Registration stays enabled only while the user is not logged in.
            SetCommandState("RegistrationWithFenbera", !FTMSecurity.IsLoggedIn);
        }

        /// <summary>
        /// Publishes UserLoggedIn with the sign-in state.
        /// </summary>
        private void OnUserLoggedIn(bool isLoggedIn)
        {
            EventExtensions.Raise(UserLoggedIn, this, new FTM.Shared.EventArgs<bool>(isLoggedIn));
        }

        /// <summary>
        /// Back follows the navigator's CanUndo and Forward its CanRedo on every history change.
        /// </summary>
        private void Nav_StateChanged(object sender, System.EventArgs e)
        {
            NavigationManager nav = (NavigationManager)sender;

            SetCommandState("Back", nav.CanUndo);
            SetCommandState("Forward", nav.CanRedo);
        }

        /// <summary>
        /// Shutdown order: dispose the cloud upload service, shut the tree vault, cancel the stat
        /// provider, close the media log, trace and close the tracer, wait briefly for a pending
        /// upload, then drop references and unhook the log event.
        /// </summary>
        private void Application_ApplicationExit(object sender, System.EventArgs e)
        {
            IJaltalorCloudTreeUploadService jaltalorCloudTreeUploadService = WorkItem.Services.Get<IJaltalorCloudTreeUploadService>();

            if (jaltalorCloudTreeUploadService != null)
            {
                ((IDisposable)jaltalorCloudTreeUploadService).Dispose();
            }
            _treeVaultController?.OnShutDown();

            if(_eventStatProvider != null)
            {
                // Signals a running SendLog to stop so the wait below is likely to be short.
                _eventStatProvider.IsCancel = true;
            } 
                

            MediaSyncLog.Close();

            // Trace app shutdown.
            FTM.Shared.Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "App.Shutdown");

            // Flush the instrumentor.
            FTM.Shared.Utils.InstrumentationTracer.Flush();

            FTM.Shared.Utils.InstrumentationTracer.Close();

            if (_eventStatTask != null && !_eventStatTask.IsCompleted)
            {
                // Waits at most one second; Wait returns false on timeout, and the reference is
                // then dropped so exit is not held up.
                if(!_eventStatTask.Wait(TimeSpan.FromMilliseconds(1000)))
                {
                    if(_eventStatTask != null && !_eventStatTask.IsCompleted)
                    {
                        if(_eventStatTask.Status == System.Threading.Tasks.TaskStatus.RanToCompletion || _eventStatTask.Status == System.Threading.Tasks.TaskStatus.Canceled || _eventStatTask.Status == System.Threading.Tasks.TaskStatus.Faulted)
                        {
                            _eventStatTask.Dispose();
                        }
                    }

                    _eventStatTask = null;
                }
            }

            _eventStatProvider = null;

            // The tracer is fetched again only to remove the handler added in Run.
            FTM.Shared.Instrumentation.SimpleLog s = FTM.Shared.Utils.InstrumentationTracer.GetTracer<FTM.Shared.Instrumentation.SimpleLog>();

            if(s != null)
            {
                s.FileToSendAdded -= OnSimpleLogOnFileToSendAdded;
            }
        }

        private void WorkingSyncService_OnSyncBegin()
        {
            SetCommandState("LaunchFileCompacter", false);
        }

        private void WorkingSyncService_OnSyncEnd()
        {
            SetCommandState("LaunchFileCompacter", true);
        }

        /// <summary>
        /// When called off the UI thread the change is queued with BeginInvoke and applied later,
        /// so exceptions raised inside the action happen on the UI thread outside this catch.
        /// </summary>
        private void SetCommandState(string commandName, bool status)
        {
            try
            {
                Action action = () =>
                {
                    WorkItem.Commands[commandName].Status = status ? CommandStatus.Enabled : CommandStatus.Disabled;
                };
                if (FTMForm.Instance.InvokeRequired)
                    FTMForm.Instance.BeginInvoke(action);
                else
                    action();


            }
            catch (InvalidOperationException)
            {
            }
        }

        /// <summary>
        /// Hides and disables the main menu while the darkroom is open.
        /// </summary>
        [EventSubscription("MediaDarkroomOpen", ThreadOption.UserInterface)]
        public void OnMediaDarkroomOpen(object sender, FTM.Shared.EventArgs<UIElement> args)
        {
            MenuStrip strip = FTMForm.Instance.MainMenuStrip;

            if (strip != null)
            {
                strip.Visible = false;
                strip.Enabled = false;
            }
        }

        [EventSubscription("MediaDarkroomClose", ThreadOption.UserInterface)]
        public void OnMediaDarkroomClose(object sender, System.EventArgs args)
        {
            MenuStrip strip = FTMForm.Instance.MainMenuStrip;

            // Restores the menu only when it is hidden, so a close with the menu already visible
            // changes nothing.
            if (strip != null && !strip.Visible)
            {
                strip.Enabled = true;
                strip.Visible = true;
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // Flags are bitwise, so one event can carry several changes and each block below tests
            // its own bit.
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.AutoRin) != 0
                && _dbManager != null)
            {
                IDbSettingsManager nextDb = _dbManager.NextDB.DbSettingsManager;

                // Booleans are stored as integers: AutoRINPersonEnabled true is written as 1,
                // false as 0.
                nextDb.AutoRinPersonEnabled = FTM.Shared.Settings.Default.AutoRINPersonEnabled ? 1 : 0;
                nextDb.AutoRinPersonOption = FTM.Shared.Settings.Default.AutoRINPersonOption;
                nextDb.AutoRinPersonValue = FTM.Shared.Settings.Default.AutoRINPersonValue;

                nextDb.AutoRinUnionEnabled = FTM.Shared.Settings.Default.AutoRINUnionEnabled ? 1 : 0;
                nextDb.AutoRinUnionOption = FTM.Shared.Settings.Default.AutoRINUnionOption;
                nextDb.AutoRinUnionValue = FTM.Shared.Settings.Default.AutoRINUnionValue;
            }

            // update the toolstrips to reflect the new settings
            FTMForm.Instance.RefreshToolStrips();

            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.FontsChanged) != 0)
            {
                FTMForm.Instance.setApplicationFonts();
            }

            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.LdsPlaceAuthorityChanged) != 0)
            {
                PlaceAuthority placeAuthority = new PlaceAuthority();

                // LDS support is applied only when the place authority initialized.
                if (placeAuthority.Initialized)
                {
                    placeAuthority.LDSSupport = FTM.Shared.Settings.Default.LDSSupport;
                }
            }

            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.DateFormatOptionsChanged) != 0 && _dbManager != null)
            {
                // Only the date-format output cache is flushed; other cached data stays.
                _dbManager.FlushCache(TaldaTor.Shared.Interfaces.FlushOption.DateFormatOutputOnly);
            }
        }

        [EventSubscription("StatusUpdate", ThreadOption.UserInterface)]
        public void OnStatusUpdate(object sender, FTM.Shared.EventArgs<FtmStatusMessage> e)
        {
            // Messages flagged IsPreviousUnknownStatus are not shown.
            if (!e.Data.IsPreviousUnknownStatus)
            {
                FTMForm.Instance.ShowStatusMessage(e.Data);
            }
        }

        [EventSubscription("SyncUIComplete", ThreadOption.UserInterface)]
        public void HandleSyncComplete(object sender, FTM.Shared.EventArgs<FtmSyncState> e)
        {
            // Throws rather than returning null if no sync service is registered.
            FTM.Shared.Services.ISyncService syncService = (FTM.Shared.Services.ISyncService)WorkItem.Services.Get(typeof(FTM.Shared.Services.ISyncService), true);

            // A success message appears only for an error-free file sync; other sync types or a
            // recorded error show nothing here.
            if (syncService.GetLastError() == null && e.Data.TaskType == SyncType.SyncFile)
            {
                var statusMessage = new FtmStatusMessage(FtmStatusType.Normal, FTM.Shared.GlobalStrings.MyTitle,
                                                         FTM.Shared.GlobalStrings.SyncSuccessful, null,
                                                         false, true);
                // Calls the status handler directly instead of publishing StatusUpdate, so only
                // this form shows the message.
                OnStatusUpdate(null, new FTM.Shared.EventArgs<FtmStatusMessage>(statusMessage));
            }
        }

#pragma warning disable IDE0060 // Remove unused parameter
        [EventSubscription("DateFormatOutputUpdated", ThreadOption.UserInterface)]
        public void OnDateFormatOutputUpdated(object sender, System.EventArgs eventArgs)
        {
            if (_dbManager != null)
            {
                _dbManager.FlushCache(TaldaTor.Shared.Interfaces.FlushOption.DateFormatOutputOnly);
            }
        }
#pragma warning restore IDE0060 // Remove unused parameter

        /// <summary>
        /// Only a change to the preferred Name fact refreshes the cached display name; other fact
        /// types are ignored.
        /// </summary>
        [EventSubscription("PreferredPersonFactChanged", ThreadOption.UserInterface)]
        public void HandlePreferredPersonFactChanged(object sender, FTM.Shared.EventArgs<Tuple<IPerson, FactTypeID>> e)
        {
            IPerson person = e.Data.Item1;
            FactTypeID factType = e.Data.Item2;

            if (person != null && factType == FactTypeID.Name)
            {
                // if the person's name changed, remember the newly formatted full name.
                _activePersonOriginalName = person.ToString();
            }
        }

        [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
        public void HandlePersonAdded(object sender, FTM.Shared.EventArgs<IPerson> e)
        {
            IPerson addedPerson = e.Data;

            if (addedPerson != null)
            {
                // The added person becomes the selected person and its display name is cached.
                WorkItem.State["SelectedPerson"] = addedPerson;
                _activePersonOriginalName = addedPerson.ToString();
            }

            // Called even when the event carried a null person.
            UpdatePersonMru(addedPerson, addPerson: true);
        }

        /// <summary>
        /// Objects in work item state can outlive a reload, so the selected person and MRU list are
        /// re-resolved against the database.
        /// </summary>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, System.EventArgs e)
        {
            if (!IsDbManagerAvailable)
                return;

            var selectedPerson = (IPerson)WorkItem.State["SelectedPerson"];
            if (selectedPerson != null)
            {
                // Re-fetched by ID; if the person no longer exists the selection falls back to the
                // database's current person, which may itself be null.
                selectedPerson = _dbManager.People.Get(selectedPerson.ID);
                if (selectedPerson != null)
                    WorkItem.State["SelectedPerson"] = selectedPerson;
                else
                    WorkItem.State["SelectedPerson"] = _dbManager.People.Get(_dbManager.CurrentPerson);
            }

            // Clears cached selection info on the root work item; the MRU step is skipped when the
            // state entry is not a List<IPerson>, and drops entries whose IDs no longer resolve.
            WorkItem.RootWorkItem.State["SelectedPersonInfo"] = null;
            (WorkItem.State["PersonMru"] as List<IPerson>)?.RemoveAll(v => null == _dbManager.People.Get(v.ID));
        }
    }
}
