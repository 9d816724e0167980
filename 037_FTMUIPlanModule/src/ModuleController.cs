/*
 * Integrates the plan module into the shell. When the work item runs, it attaches the global
 * "Plan_View" handler. When the work item ends, it detaches that handler and disposes the two
 * widget view models. Run adds the toolbar button, the tree widget host, the tree-selection
 * drop-down and the View menu item, then starts the child "PlanWorkItem". The database opened,
 * closing and closed events keep _currFtmFilename, _databaseClosing and the drop-down caption in
 * step, and that shared state decides which drop-down entries are enabled and whether activation
 * writes the last-used workspace. Command handlers run compaction, backup and dashboard options as
 * child controlled work items.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library.Commands;
using Microsoft.Practices.SmartClient.Library.EventBroker;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Managers;
using System.Windows.Forms;
using Sync.JALTALOR;
using FTM.Connectivity;
using System.Windows.Threading;
using FTM.Shared.TreeVault;
using System.Windows.Forms.Integration;
using FTM.UI.Common;
using FTM.UI.Common.Services;
using TaldaTor.Shared.Interfaces;
using FTM.Shared.Services;
using FTM.Sync.Manager;
using static FTM.Shared.Utils;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.Fenbera;
using FTM.UI.PlanModule.Views.PlanProjectSummaryPanel.TreeVault;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using Settings = FTM.Shared.Settings;
using ICloudSyncService = global::Sync.SMK.ICloudSyncService;
using ICloudSyncManagementService = global::Sync.SMK.ICloudSyncManagementService;
using IJaltalorCloudTreeUploadService = global::Sync.SMK.ISmkCloudTreeUploadService;
using IFileSyncJaltalorCloudService = global::Sync.SMK.IFileSyncSmkCloudService;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Several handlers dereference the toolbar and menu fields that Run creates, so those handlers
    /// rely on Run having executed first.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Keys under which ExtendToolStrip stores the two widget view models in WorkItem.Items,
        /// and under which WorkItem_Terminated looks them up again to dispose them.
        /// </summary>
        public const string FenberaWidgetViewModel_Instance = "FenberaWidgetViewModel_Instance";
        public const string TreeVaultWidgetViewModel_Instance = "TreeVaultWidgetViewModel_Instance";

        /// <summary>
        /// The check state of this button and of _viewMenuItem mirrors whether this work item is
        /// active, set in WorkItem_Activated and cleared in WorkItem_Deactivated.
        /// </summary>
        private ToolStripButton _toolStripButton = null;
        /// <summary>
        /// Caption shows the open tree's file name, or GlobalStrings.SelectTree when none is open;
        /// its items are rebuilt each time it opens.
        /// </summary>
        private ToolStripDropDownButton _toolStripButtonMRU = null;
        private ToolStripSeparator _toolStripSeparator = null;
        private ToolStripMenuItem _viewMenuItem = null;
        /// <summary>
        /// Full path of the open database, or empty when none is open; it is compared
        /// case-insensitively against MRU paths to pick the checked and disabled entries.
        /// </summary>
        private string _currFtmFilename = string.Empty;
        /// <summary>
        /// Command name to handler map; keeping the same delegate instances here lets the run and
        /// termination handlers add and remove exactly the same subscriptions.
        /// </summary>
        private Dictionary<string, EventHandler> _globalCommands;
        /// <summary>
        /// True from FtmDatabaseClosing until FtmDatabaseClosed or FtmDatabaseOpened; while set,
        /// activation does not touch the last-used workspace settings.
        /// </summary>
        private bool _databaseClosing = false;

        /// <summary>
        /// Raised after an entry is removed from the MRU list so that subscribers in any scope can
        /// refresh their own lists.
        /// </summary>
        [EventPublication("FileMruChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs> FileMruChanged;

        public ModuleController()
        {
            _globalCommands = new Dictionary<string, EventHandler>();

            _globalCommands.Add("Plan_View", OnActivatePlanView);
        }

        protected override void OnBuiltUp()
        {
            // Command subscriptions are deferred to RunStarted and undone in Terminated, so the
            // root commands only reach this controller while its work item is alive.
            WorkItem.RunStarted += new EventHandler(WorkItem_RunStarted);
            WorkItem.Terminated += new EventHandler(WorkItem_Terminated);
        }

        void WorkItem_RunStarted(object sender, EventArgs e)
        {
            foreach (string commandName in _globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[commandName].ExecuteAction += _globalCommands[commandName];
        }

        void WorkItem_Terminated(object sender, EventArgs e)
        {
            // Removes the same delegate instances that WorkItem_RunStarted added, so each root
            // command loses exactly this controller's handler.
            foreach (string commandName in _globalCommands.Keys)
                WorkItem.RootWorkItem.Commands[commandName].ExecuteAction -= _globalCommands[commandName];

            // The "as" cast yields null when the item is absent or of another type, and disposal
            // is then skipped; each model is taken out of Items before Dispose so that Items no
            // longer holds a disposed object.
            var fenberaWidgetViewModel = WorkItem.Items.Get(FenberaWidgetViewModel_Instance) as FenberaWidgetViewModel;
            if (fenberaWidgetViewModel != null)
            {
                WorkItem.Items.Remove(fenberaWidgetViewModel);
                fenberaWidgetViewModel.Dispose();
            }

            var treeVaultWidgetViewModel = WorkItem.Items.Get(TreeVaultWidgetViewModel_Instance) as TreeVaultWidgetViewModel;
            if (treeVaultWidgetViewModel != null)
            {
                WorkItem.Items.Remove(treeVaultWidgetViewModel);
                treeVaultWidgetViewModel.Dispose();
            }
        }

        public override void Run()
        {
            // Activation handlers are attached before the UI is built; both of them touch
            // _toolStripButton and _viewMenuItem, which ExtendToolStrip and ExtendMenu assign.
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
            WorkItem.Deactivated += new EventHandler(WorkItem_Deactivated);

            ExtendToolStrip();
            ExtendMenu();

            // The id "PlanWorkItem" is the key WorkItem_Activated uses to forward activation, so
            // both places must change together.
            var workitem = WorkItem.WorkItems.AddNew<ControlledWorkItem<PlanController>>("PlanWorkItem");
            workitem.Run();
        }

        private void ExtendToolStrip()
        {
            _toolStripButton = new ToolStripButton(Properties.Resources.Plan_ViewToolStripText, GlobalResources.ToolStripPlan);
            _toolStripButton.ToolTipText = Properties.Resources.Plan_ViewTooltip;
            // Clicking the button executes the "Plan_View" command, which reaches
            // OnActivatePlanView through the subscription made in WorkItem_RunStarted.
            WorkItem.Commands["Plan_View"].AddInvoker(_toolStripButton, "Click");
            WorkItem.UIExtensionSites["MainToolbar"].Add(_toolStripButton);

            _toolStripSeparator = new ToolStripSeparator();
            WorkItem.UIExtensionSites["MainToolbar"].Add(_toolStripSeparator);

            // All services come from the root work item; the "as" cast leaves connectionManager
            // null for any other implementation, while the direct cast to ITreeVaultSharingService
            // throws InvalidCastException for a non-null service that lacks that interface.
            var cloudSyncService = WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            var connectionManager = (WorkItem.RootWorkItem.Services.Get<IConnectionManager>() as ConnectionManager);
            var cloudSyncService2 = WorkItem.RootWorkItem.Services.Get<IJaltalorCloudTreeUploadService>();
            var treeSharingService = (ITreeVaultSharingService)WorkItem.RootWorkItem.Services.Get<ITreeVaultSharingBaseService>();
            var treeVaultService = WorkItem.RootWorkItem.Services.Get<ICloudSyncManagementService>();
            var fileWatcher = WorkItem.RootWorkItem.Services.Get<IExistenceOriginalFileWatcher>();

            // Stored under its key so that termination can find and dispose it.
            var fenberaWidgetViewModel = new FenberaWidgetViewModel(WorkItem);
            WorkItem.Items.Add(fenberaWidgetViewModel, FenberaWidgetViewModel_Instance);

            // Dispatcher.CurrentDispatcher captures the dispatcher of the thread that is executing
            // Run, not some later caller's.
            var treeVaultWidgetViewModel = new TreeVaultWidgetViewModel(cloudSyncService, treeVaultService, cloudSyncService2, connectionManager, fileWatcher, treeSharingService, WorkItem, isAlwaysPresent: true)
            {
                FileSyncSmkCloudService = WorkItem.RootWorkItem.Services.Get<IFileSyncJaltalorCloudService>(),
                DataManager = WorkItem.RootWorkItem.Services.Get<IDataService>() as DataManager,
                Dispatcher = Dispatcher.CurrentDispatcher
            };
            WorkItem.Items.Add(treeVaultWidgetViewModel, TreeVaultWidgetViewModel_Instance);

            // WPF control whose bindings resolve against the tree widget view model through
            // DataContext.
            var treeVaultButton = new Views.TreeVaultButtonControl
            {
                MinWidth = 48,
                MinHeight = 25,
                MaxHeight = 30,
                DataContext = treeVaultWidgetViewModel
            };

            // ElementHost hosts the WPF button inside WinForms, and ToolStripControlHost lets that
            // host sit on the right-hand tool strip.
            var toolItem = new ToolStripControlHost(new ElementHost()
            {
                Child = treeVaultButton,
                BackColorTransparent = true
            });
            WorkItem.UIExtensionSites["RightToolbar"].Add(toolItem);

            _toolStripButtonMRU = new ToolStripDropDownButton(GlobalStrings.SelectTree);
            // The list is rebuilt on every opening, so it reflects the current MRU setting, file
            // existence, the open file and the sync state at that moment.
            _toolStripButtonMRU.DropDownOpening += _toolStripButtonMRU_DropDownOpening;
            WorkItem.UIExtensionSites["MainToolbar"].Add(_toolStripButtonMRU);
        }

        private void ExtendMenu()
        {
            _viewMenuItem = new ToolStripMenuItem(Properties.Resources.Plan_ViewMenuItemText);
            _viewMenuItem.ShortcutKeys = Keys.Control | Keys.Space | Keys.ShiftKey | Keys.D1;
            // ShortcutKeyDisplayString replaces the text WinForms would generate from
            // ShortcutKeys, so the menu shows this string instead.
            _viewMenuItem.ShortcutKeyDisplayString = GlobalStrings.CtrlPlus + "1";
            WorkItem.Commands["Plan_View"].AddInvoker(_viewMenuItem, "Click");
            WorkItem.UIExtensionSites["ViewMenu"].Add(_viewMenuItem);
        }

        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // Clears both check marks when another module becomes active, so only the active
            // module appears checked.
            _toolStripButton.Checked = false;
            _viewMenuItem.Checked = false;
        }

        void WorkItem_Activated(object sender, EventArgs e)
        {
            // The workspace reset runs only when a database is loaded and not in the middle of
            // closing. The data service copy is written only if the service is neither disposed
            // nor read-only; the settings value is written in either case.
            if ((WorkItem.Services.Get<IDataService>() != null) && (!_databaseClosing))
            {
                Settings.Default.LastUsedWS = 0;
                IDataService ds = WorkItem.Services.Get<IDataService>();
                if ((ds != null) && (!ds.IsDisposed) && (!ds.IsReadOnly))
                    ds.LastVisitedWS = 0;
            }

            _toolStripButton.Checked = true;
            _viewMenuItem.Checked = true;
            // Activation cascades to the child plan work item that Run created.
            WorkItem.WorkItems.Get("PlanWorkItem").Activate();
        }

        [NavigationHandler("Plan_View", typeof(Properties.Resources))]
        public void OnActivatePlanView(object sender, EventArgs e)
        {
            // Send to instrumentation statistics
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "Plan.Nav", null);

            // Activating the work item raises Activated, which runs WorkItem_Activated and sets
            // the check marks.
            WorkItem.Activate();
        }

        /// <summary>
        /// Compaction pipeline. Each stage runs only while cancelled is still false: optional
        /// backup, closing the open database, integrity repair, opening for analysis, analysis,
        /// then compaction. Sync stays suspended throughout. The outer finally closes the analysis
        /// storage and reopens the original tree when an exception interrupts the sequence.
        /// </summary>
        [CommandHandler("LaunchFileCompacter")]
        public void OnAnalyzeAndCompactFile(object sender, EventArgs args)
        {
            IDataService ds = WorkItem.Services.Get<IDataService>();
            IFtmFileDatabase compactBase = null;
            bool reopenAfterCompact = false;
            string ftmFilePath = null;

            IFileSyncJaltalorCloudService fileSyncJaltalorCloudService = WorkItem.Services.Get<IFileSyncJaltalorCloudService>();

            // Blocks compaction while a tree is open and an upload or a file sync is running,
            // unless external entities are syncing. For example, an open tree with IsSyncing true
            // and AreExternalEnitiesSyncing true falls through to the user decision step instead
            // of showing the warning.
            if (ds != null && (WorkItem.Services.Get<IJaltalorCloudTreeUploadService>()?.IsUploading == true || fileSyncJaltalorCloudService?.IsSyncing == true) &&
                fileSyncJaltalorCloudService?.AreExternalEnitiesSyncing != true)
            {
                var fileName = _currFtmFilename != null ? Path.GetFileNameWithoutExtension(_currFtmFilename) : string.Empty;
                WorkItem.Services.Get<IFTMMessageBoxService>().ShowCompactWarningDuringUpload(fileName);
                return;
            }

            // The command handlers fill in eventArgs; ContinueUploading set to true means the user
            // chose to keep uploading, so compaction is abandoned before anything changes.
            var eventArgs = new UserDecisionRequiredEventArgs();
            ((MyCommand)WorkItem.Commands["UserDecisionRequired"]).Execute(eventArgs);// the application calls this command if treevault is uploading
            if (eventArgs.ContinueUploading) // resulted from the events in the daashboard regarding a user's answer
                return;

            try
            {
                if (fileSyncJaltalorCloudService != null)
                {
                    // Wait blocks this thread until cancellation finishes; any exception,
                    // including the AggregateException that Wait throws, is swallowed so that
                    // compaction still proceeds.
                    fileSyncJaltalorCloudService.CancelSyncing().Wait();
                }
            }
            catch (Exception)
            {

            }

            // Send to instrumentation statistics
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CompactFile", null);

            try
            {
                // Without an open tree the user picks a file; with one, the open file is compacted
                // and later reopened.
                ftmFilePath = null;

                // Show 'Choose file' dialog only if there isn't 'current' FTM file
                if (ds == null)
                {
                    // The chooser is a temporary child work item; the finally below terminates it
                    // even when the extension check throws.
                    var chooseFileController = WorkItem.WorkItems.AddNew<ControlledWorkItem<ChooseFileController>>();
                    try
                    {
                        chooseFileController.State["Plan_FileFilter"] = Properties.Resources.CompactFilefilter;
                        chooseFileController.Controller.Run();

                        // Get file name in work item state
                        ftmFilePath = (string)chooseFileController.State["Plan_Filename"];
                        // A null path (chooser dismissed) passes this check and is then skipped by
                        // the IsNullOrEmpty test. A wrong extension throws NotSupportedException,
                        // which the dedicated catch below turns into a message box.
                        if (ftmFilePath != null && Path.GetExtension(ftmFilePath) != ".ftm")
                            throw new NotSupportedException(Properties.Resources.CompactFileInvalidFile);
                    }
                    finally
                    {
                        chooseFileController.Terminate();
                    }
                }
                else
                    ftmFilePath = _currFtmFilename;

                // An empty path ends the command silently, and the outer finally has nothing to do
                // because compactBase is null and reopenAfterCompact is false.
                if (!string.IsNullOrEmpty(ftmFilePath))
                {
                    FileInfo fi = new FileInfo(ftmFilePath);
                    // FileInfo.IsReadOnly reflects the file's read-only attribute; the early
                    // return still passes through the outer finally.
                    if (fi.IsReadOnly)
                    {
                        MessageBox.Show("Cannot perform compact operation because FTM database is readonly", Properties.Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Size captured before any stage touches the file, and handed to the
                    // compaction stage as its baseline.
                    long initialFileSize = fi.Length;

                    IFileSyncJaltalorCloudService treeVaultSyncService = WorkItem.Services.Get<IFileSyncJaltalorCloudService>();
                    if (treeVaultSyncService != null)
                        ((TaldaTor.Shared.IFileSyncSmkCloudServiceController)treeVaultSyncService).SuspendSync();
                    try
                    {
                        using (var compactFileView = new CompactFileView())
                        {
                            // Added to Items while shown, and removed before the using block
                            // disposes it.
                            WorkItem.Items.Add(compactFileView);

                            // Backup is offered only when a tree is open, and the backup stage
                            // below also checks ds.
                            compactFileView.AllowBackup = (ds != null);
                            compactFileView.ShowDialog();

                            if (compactFileView.DialogResult == DialogResult.OK)
                            {
                                bool cancelled = false;
                                if (compactFileView.BackupBeforeCompacting && (ds != null))
                                {
                                    // Backup FTM database
                                    var backupSuccessfully = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
                                    backupSuccessfully.Run();

                                    // The backup work item reports its outcome in
                                    // State["Succeeded"]; a failed or cancelled backup stops every
                                    // later stage.
                                    cancelled = !(bool)backupSuccessfully.State["Succeeded"];
                                    // The backup controller may already have terminated itself, so
                                    // Terminate is called only when it has not.
                                    if (backupSuccessfully.Status != WorkItemStatus.Terminated)
                                        backupSuccessfully.Terminate();
                                }

                                reopenAfterCompact = false;
                                if (!cancelled && (ds != null))
                                {
                                    // Handshake with CloseFtmDatabase: the flag is preset to true
                                    // and the close handler can overwrite it. If it is still true,
                                    // the tree is reopened later; false or null cancels the run,
                                    // because the cast of null to bool? is not true.
                                    WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
                                    WorkItem.Commands["CloseFtmDatabase"].Execute();
                                    if ((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"] == true)
                                    {
                                        reopenAfterCompact = true;
                                    }
                                    else
                                    {
                                        cancelled = true;
                                    }
                                }

                                // Check and Repair file integrity
                                if (!cancelled)
                                {
                                    // Integrity repair works on the path alone, after the open
                                    // tree, if any, has been closed.
                                    var checkAndFixIntegrityController = WorkItem.WorkItems.AddNew<ControlledWorkItem<CheckAndFixIntegrityFileController>>();
                                    checkAndFixIntegrityController.Controller.FileName = ftmFilePath;
                                    checkAndFixIntegrityController.Run();
                                    checkAndFixIntegrityController.Terminate();
                                }

                                // Open FTM file to analyze
                                if (!cancelled)
                                {
                                    // A separate storage provider opened in analyze mode is shared
                                    // by the analysis and compaction stages through
                                    // State["Plan_Storage"].
                                    compactBase = DbProviderFactory.Default.CreateStorageProvider(ftmFilePath);
                                    compactBase.OpenForAnalyze();
                                }

                                // Analyze file
                                if (!cancelled)
                                {
                                    var analyzeFile = WorkItem.WorkItems.AddNew<ControlledWorkItem<AnalyzeFileController>>();
                                    analyzeFile.State["Plan_Storage"] = compactBase;
                                    analyzeFile.Controller.Extended = compactFileView.ExtendedAnalysis;
                                    analyzeFile.Controller.Owner = FTMApplicationContext.Instance.MainForm;
                                    analyzeFile.Run();

                                    // A missing "Cancelled" entry counts as not cancelled.
                                    cancelled = (bool)(analyzeFile.State["Cancelled"] ?? false);
                                    analyzeFile.Terminate();
                                }

                                // Compact file
                                if (!cancelled)
                                {
                                    var compactFile = WorkItem.WorkItems.AddNew<ControlledWorkItem<CompactFileController>>();
                                    compactFile.State["Plan_Storage"] = compactBase;
                                    compactFile.State["InitialFileSize"] = initialFileSize;
                                    compactFile.Run();
                                    compactFile.Terminate();
                                }

                                // Close file
                                if (compactBase != null)
                                {
                                    // Nulled after closing so that the outer finally does not
                                    // close it a second time.
                                    compactBase.Close();
                                    compactBase = null;
                                }

                                // Reopen project if [Current] is opened
                                if (reopenAfterCompact)
                                {
                                    // The flag is cleared before reopening so that the outer
                                    // finally does not reopen the same file again.
                                    reopenAfterCompact = false;
                                    ((MyCommand)WorkItem.RootWorkItem.Commands["OpenFtmDatabase"]).Execute(new EventArgs<string>(ftmFilePath));
                                }
                            }

                            WorkItem.Items.Remove(compactFileView);
                        }
                    }
                    finally
                    {
                        // Runs whether the pipeline finished, was cancelled or threw.
                        if (treeVaultSyncService != null)
                            ((TaldaTor.Shared.IFileSyncSmkCloudServiceController)treeVaultSyncService).ResumeSync();
                    }
                }

            }
            catch (NotSupportedException notSupportedEx)
            {
                // Only the extension check raises NotSupportedException, so its message goes
                // straight to the user; any other failure shows the generic compact error.
                MessageBox.Show(notSupportedEx.Message, Properties.Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                MessageBox.Show(Properties.Resources.CompactFileError, Properties.Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Close file if it is still open, and reopen [Current] if it was closed
                if (compactBase != null)
                    compactBase.Close();
                // Reached with the flag still true only when an exception interrupted the run
                // after the tree was closed, for example during analysis, so the user ends up with
                // the original tree open again.
                if (reopenAfterCompact)
                    ((MyCommand)WorkItem.RootWorkItem.Commands["OpenFtmDatabase"]).Execute(new EventArgs<string>(ftmFilePath));
            }

        }

        /// <summary>
        /// Both commands open the same backup dialog as a child of whichever work item is currently
        /// active.
        /// </summary>
        [CommandHandler("LaunchBackupDialog")]
        [CommandHandler("BackupFtmDatabase")]
        public void LaunchBackupDialog(object sender, EventArgs e)
        {
            var backupSuccessfully = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
            backupSuccessfully.Run();
            // Terminates the backup work item only if it did not already terminate itself.
            if (backupSuccessfully.Status != WorkItemStatus.Terminated)
                backupSuccessfully.Terminate();
        }

        [CommandHandler("DashboardOptions")]
        public void Options(object sender, EventArgs e)
        {
            // The options work item is created under the currently active work item, not under
            // this module's own work item.
            var activeWorkItem = (WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService).ActiveWorkItem;
            var dashboardOptionsController = activeWorkItem.WorkItems.AddNew<ControlledWorkItem<DashboardOptionsController>>();
            dashboardOptionsController.Run();
        }

        /// <summary>
        /// ThreadOption.UserInterface delivers the event on the UI thread; e.Data carries the path
        /// of the opened file.
        /// </summary>
        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void HandleFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            try
            {
                _databaseClosing = false;

                IDataService ds = WorkItem.Services.Get<IDataService>();
                // When no data service is registered, _currFtmFilename and the caption keep their
                // previous values.
                if (ds != null)// IF USER READY OPEN A MRU FILE OR OPEN A NEW
                {
                    // A direct cast, so a service without IManagersProvider throws, and the catch
                    // below silently ignores it.
                    var dataManager = (IManagersProvider)ds;
                    IDbSettingsManager dbSetting = dataManager.NextDB.DbSettingsManager;
                    Guid uniqueID = Guid.Empty;
                    // We need this to send along the time the program is used. Every time the user opens a tree, this data gets flushed to the LocalInfo table
                    if (!Guid.TryParse(dbSetting.ProjectId, out uniqueID))
                    {
                        // A missing or unparsable project id is replaced with a fresh GUID and
                        // written back through the settings manager, so later opens of the same
                        // file read the same id.
                        uniqueID = Guid.NewGuid(); // DE20628
                        dbSetting.ProjectId = uniqueID.ToString(); // we need the project ID in the file to sync so we're going to add one. // DE20628
                    }
                    // FileInfo.Length throws for a missing file; the catch below then leaves the
                    // previous state untouched.
                    FileInfo fi = new FileInfo(e.Data);
                    MyProject.Current = new FTM.Services.FTMProject
                    {
                        ID = uniqueID,
                        FileSize = fi.Length,
                        CountPeople = dataManager.NextDB.DbPersonManager.PersonCount,
                        CountMedia = dataManager.NextDB.DbMediaFileManager.MediaCount,
                        CountPlaces = dataManager.NextDB.DbPlaceManager.PlaceCount,
                        CountSources = dataManager.NextDB.DbMasterSourceManager.MasterSourceCount,
                        CountCitations = dataManager.NextDB.DbCitationManager.SourceCount,
                        ExternalId = WorkItemExtensions.GetTreeAmtId(WorkItem)
                    };
                    // Assigned only after the project snapshot succeeds, so any earlier exception
                    // leaves the current file name and caption unchanged.
                    _currFtmFilename = e.Data;
                    _toolStripButtonMRU.Text = System.IO.Path.GetFileNameWithoutExtension(fi.FullName);
                }
            }
            catch
            {

            }
        }

        [EventSubscription("FtmDatabaseClosing", ThreadOption.UserInterface)]
        public void HandleDatabaseClosing(object sender, EventArgs e)
        {
            // Setting the flag before Activate makes WorkItem_Activated skip the workspace reset
            // while the tree is shutting down.
            _databaseClosing = true;
            WorkItem.Activate(); // Show plan module while FTM DB is closing (#251001)
        }

        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void HandleFtmDatabaseClosed(object sender, EventArgs e)
        {
            // Clears the closing flag, the project snapshot, the current file name and the
            // caption, so the next drop-down shows no checked entry.
            _databaseClosing = false;
            MyProject.Current = null;
            _currFtmFilename = string.Empty;
            _toolStripButtonMRU.Text = FTM.Shared.GlobalStrings.SelectTree;
        }

        private void _toolStripButtonMRU_DropDownOpening(object sender, EventArgs e)
        {
            InitializeMruList();
        }

        private void InitializeMruList()
        {
            _toolStripButtonMRU.DropDownItems.Clear();
            // The dashboard entry always comes first, even when no MRU file exists.
            AddMenuItemTreeDashBoard(_toolStripButtonMRU, string.Empty);

            // isUploading is true only when the sync manager reports syncing and the validate
            // state is UploadFile; any other service type makes syncService null and isUploading
            // false.
            var syncService = WorkItem.RootWorkItem.Services.Get<ISyncService>() as SyncManager;
            var currentState = syncService?.GetCurrentState();
            var isUploading = currentState != null && currentState.IsSyncing && Settings.Default.SyncValidateState == SyncValidateState.UploadFile;

            var haveMenuItem = false;
            // MRU entries whose file no longer exists are skipped here but stay in the MRU
            // setting.
            foreach (MRUItem item in Settings.Default.MRU)
            {
                if (File.Exists(item.Filename))
                {
                    // A single & would be read as a mnemonic prefix, so it is doubled; "Smith &
                    // Jones.ftm" displays as "Smith & Jones".
                    var menuItemMRU = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(item.Filename).Replace("&", "&&"));
                    // The open file is checked and gets no click handler, so clicking its entry
                    // does nothing; every other entry opens its file on click.
                    menuItemMRU.Checked = item.Filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase);
                    menuItemMRU.Tag = item.Filename;
                    if (!menuItemMRU.Checked)
                        menuItemMRU.Click += new EventHandler(menuItemOpen_Click);

                    // One separator is added before the first existing file only; with no existing
                    // files the drop-down holds just the dashboard entry.
                    if (!haveMenuItem)
                    {
                        AddMenuItemSeparator(_toolStripButtonMRU);
                        haveMenuItem = true;
                    }

                    // Each file entry gets a submenu: open, open in new window, a separator, then
                    // rename, delete and remove from list.
                    AddMenuItemOpenTree(menuItemMRU, item.Filename);
                    AddMenuItemOpenInWindow(menuItemMRU, item.Filename);
                    AddMenuItemSeparator(menuItemMRU);
                    AddMenuItemRename(menuItemMRU, item.Filename, isUploading);
                    AddMenuItemDelete(menuItemMRU, item.Filename, isUploading);
                    AddMenuItemRemove(menuItemMRU, item.Filename, isUploading);

                    _toolStripButtonMRU.DropDownItems.Add(menuItemMRU);
                }
            }
        }

        private void AddMenuItemOpenTree(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.FTMOpenTree) { Tag = filename };
            // Disabled for the file that is already open.
            menuItem.Enabled = !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase); // current file is opened already
            menuItem.Click += new EventHandler(menuItemOpen_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemOpenInWindow(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.FTMOpenTreeInNewWindow) { Tag = filename };
            menuItem.Enabled = !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase); // current file is opened already
            menuItem.Click += new EventHandler(menuItemOpenInWindow_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemRename(ToolStripDropDownItem menuItemRoot, string filename, bool isUploading)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.FTMRenameTree) { Tag = filename };
            // Disabled only for the open file during an upload. For example, with isUploading true
            // the current file's entry is disabled while other files stay enabled, and with
            // isUploading false every entry is enabled.
            menuItem.Enabled = !isUploading || !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase);
            menuItem.Click += new EventHandler(menuItemRename_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemDelete(ToolStripDropDownItem menuItemRoot, string filename, bool isUploading)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.FTMDeleteTree) { Tag = filename };
            // Same enable rule as rename: only the open file during an upload is blocked.
            menuItem.Enabled = !isUploading || !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase);
            menuItem.Click += new EventHandler(menuItemDelete_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemRemove(ToolStripDropDownItem menuItemRoot, string filename, bool isUploading)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.FTMRemoveTreeFromList) { Tag = filename };
            // Same enable rule as rename and delete.
            menuItem.Enabled = !isUploading || !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase);
            menuItem.Click += new EventHandler(menuItemRemove_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemTreeDashBoard(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItem = new ToolStripMenuItem(GlobalStrings.TreeDashboardMenuItem) { Tag = filename, ShortcutKeys = Keys.ShiftKey | Keys.Space | Keys.Control };
            menuItem.Click += new EventHandler(menuItemTreeDashBoard_Click);
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private void AddMenuItemSeparator(ToolStripDropDownItem menuItemRoot)
        {
            var menuItem = new ToolStripSeparator();
            menuItemRoot.DropDownItems.Add(menuItem);
        }

        private string GetMenuItemFilename(object sender)
        {
            // A sender that is not a menu item yields an empty string, and a non-string Tag yields
            // null.
            ToolStripMenuItem menuItem = sender as ToolStripMenuItem;
            if (menuItem == null)
            {
                return string.Empty;
            }
            return menuItem.Tag as string;
        }

        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            // The drop-down is closed first so that it does not stay open while the decision
            // prompt or the open command runs.
            _toolStripButtonMRU.DropDown.Close();

            // The same upload decision gate as compaction, so opening another tree can be refused
            // while an upload continues.
            var eventArgs = new UserDecisionRequiredEventArgs();
            ((MyCommand)WorkItem.Commands["UserDecisionRequired"]).Execute(eventArgs);// the application calls this command if treevault is uploading
            if (eventArgs.ContinueUploading) // resulted from the events in the daashboard regarding a user's answer
                return;

            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands["OpenFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemOpenInWindow_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands["OpenFtmDatabaseNewWindow"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands["RenameFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands["DeleteFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);

            // Removing the open tree closes it first through the CommandExecutionResult handshake;
            // here only an explicit false aborts, so a null result still lets the removal proceed.
            if (filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase))
            {
                WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
                WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
                if ((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
                {
                    // Close file failed
                    return;
                }
            }

            // Remove File from MRU list (and save setting)
            Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));

            // Raise [File MRU Changed] event
            FileMruChanged.Raise(this, new EventArgs());
        }

        /// <summary>
        /// Executes the root "OpenTreeDashBoard" command; the entry's empty Tag is not used.
        /// </summary>
        private void menuItemTreeDashBoard_Click(object sender, EventArgs e)
        {
            WorkItem.RootWorkItem.Commands["OpenTreeDashBoard"].Execute();
        }
    }
}
