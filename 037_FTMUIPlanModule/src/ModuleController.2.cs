/*
 * Registers the Plan module with the shell: it wires the global Plan_View command, adds a toolbar
 * button, a recent-trees dropdown and a View menu item, and creates the child PlanWorkItem that
 * holds the views. When the module work item is activated, the button and menu item are checked
 * and PlanWorkItem is activated in turn. It also handles the compact, backup and dashboard-options
 * commands, each by running child work items in sequence. Global tree open and close events keep
 * _currFtmFilename, MyProject.Current and the dropdown caption in step. The dropdown is rebuilt
 * from the saved recent-file list each time it opens, and its per-tree actions are passed on to
 * root commands.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.Exceptions;
using FTM.Shared.Services;
using FTM.Shared.UIStateManagement;
using static FTM.Shared.Utils;
using FTM.Sync.Manager;
using FTM.UI.Common;
using FTM.UI.PlanModule.Properties;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using Fenbera.WorkItemStats.Composite;

namespace FTM.UI.PlanModule
{
    /// <summary>
    /// Controller for the module.
    /// 
    /// This controller responsible for initializing the 
    /// plan PlanController (that contains all views for the module)
    /// and contains delegates for global command handling.
    /// </summary>
    public class ModuleController : WorkItemController
    {
        /// <summary>
        /// Created in ExtendToolStrip and checked or unchecked by the activation handlers, so those
        /// handlers rely on Run having built it first.
        /// </summary>
        private ToolStripButton _toolStripButton;
        /// <summary>
        /// Shows the open tree's name, or the select-tree text when none is open; its items are
        /// rebuilt on every opening.
        /// </summary>
        private ToolStripDropDownButton _toolStripButtonMRU;
        private ToolStripSeparator _toolStripSeparator;
        /// <summary>
        /// Created in ExtendMenu and kept in the same checked state as _toolStripButton.
        /// </summary>
        private ToolStripMenuItem _viewMenuItem;
        /// <summary>
        /// Maps root command names to the handlers attached while the work item runs, so attaching
        /// and detaching walk the same set.
        /// </summary>
        private Dictionary<string, EventHandler> _globalCommands;

        /// <summary>
        /// Published globally and raised after an entry is removed from the recent-file list, so
        /// other listeners can refresh their copies.
        /// </summary>
        [EventPublication("FileMruChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs> FileMruChanged;

        /// <summary>
        /// Full path of the open tree, or empty when none is open; compared case-insensitively
        /// against recent-file entries and used as the compact target.
        /// </summary>
        private string _currFtmFilename = string.Empty;

        /// <summary>
        /// Initializes a new instance of the <see cref="ModuleController"/> class.
        /// </summary>
        public ModuleController()
        {
            _globalCommands = new Dictionary<string, EventHandler>();
            // Only Plan_View is routed here; OnActivatePlanView is also marked as its navigation
            // handler.
            _globalCommands.Add("Plan_View", OnActivatePlanView);
        }

        protected override void OnBuiltUp()
        {
            // Hooking run and terminate here ties the command wiring to the work item's own
            // lifetime rather than to this controller's construction.
            WorkItem.RunStarted += WorkItem_RunStarted;
            WorkItem.Terminated += WorkItem_Terminated;
        }

        private void WorkItem_RunStarted(object sender, EventArgs e)
        {
            foreach (string commandName in _globalCommands.Keys)
            {
                // Looks the command up on the root work item, so the handler fires no matter which
                // module's invoker triggers it.
                Command command = WorkItem.RootWorkItem.Commands[commandName];
                command.ExecuteAction += _globalCommands[commandName];
            }
        }

        private void WorkItem_Terminated(object sender, EventArgs e)
        {
            foreach (string commandName in _globalCommands.Keys)
            {
                Command command = WorkItem.RootWorkItem.Commands[commandName];
                // Removes exactly the handlers added in WorkItem_RunStarted, so a terminated
                // module no longer reacts to the root command.
                command.ExecuteAction -= _globalCommands[commandName];
            }
        }

        /// <summary>
        /// Run method of the workitem.
        /// 
        /// Subscribes to activation / deactivation events, adds UI extensions,
        /// and runs the PlanWorkItem.
        /// </summary>
        public override void Run()
        {
            // The handlers mark the toolbar and menu items as checked, so they depend on
            // ExtendToolStrip and ExtendMenu having run, which happens before any activation.
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;

            ExtendToolStrip();
            ExtendMenu();

            // Create and run the Plan work item
            var planWorkItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<PlanController>>("PlanWorkItem");
            // The id "PlanWorkItem" is the key WorkItem_Activated uses to find and activate this
            // child.
            planWorkItem.Run();
        }

        /// <summary>
        /// Extend Plan item to toolstrip.
        /// 
        /// Adds a button that represents the Plan item on the toolstrip.
        /// </summary>
        private void ExtendToolStrip()
        {
            // Create button
            _toolStripButton = new ToolStripButton(Resources.Plan_ViewToolStripText, FTM.Shared.GlobalResources.ToolStripPlan)
            {
                ToolTipText = Resources.Plan_ViewTooltip
            };

            // Connect button to the command and as UI extension to the site
            WorkItem.Commands["Plan_View"].AddInvoker(_toolStripButton, "Click");
            // Items go into the toolbar site in the order added: Plan button, separator, then the
            // recent-trees dropdown.
            WorkItem.UIExtensionSites[@"MainToolbar"].Add(_toolStripButton);

            // Add separator
            _toolStripSeparator = new ToolStripSeparator();
            WorkItem.UIExtensionSites[@"MainToolbar"].Add(_toolStripSeparator);

            // Create add MRU dropdown button
            _toolStripButtonMRU = new ToolStripDropDownButton(GlobalStrings.SelectTree);
            // The list is built on demand, so files deleted or renamed since the last opening are
            // picked up.
            _toolStripButtonMRU.DropDownOpening += _toolStripButtonMRU_DropDownOpening;

            // Connect button to the command and as UI extension to the site
            WorkItem.UIExtensionSites[@"MainToolbar"].Add(_toolStripButtonMRU);
        }

        /// <summary>
        /// Extend Plan item to menu.
        /// 
        /// Goes through all the menu extension site and adds a Plan menu option
        /// that contains access to Plan module functionality
        /// </summary>
        private void ExtendMenu()
        {
            _viewMenuItem = new ToolStripMenuItem(Resources.Plan_ViewMenuItemText);
            _viewMenuItem.ShortcutKeys = Keys.Control | Keys.Space | Keys.ShiftKey | Keys.LButton;
            _viewMenuItem.ShortcutKeyDisplayString = GlobalStrings.CtrlPlus + "1";
            // The menu item and the toolbar button invoke the same command, so both reach
            // OnActivatePlanView.
            WorkItem.Commands["Plan_View"].AddInvoker(_viewMenuItem, "Click");
            // Placed in the shell's ViewMenu extension site.
            WorkItem.UIExtensionSites["ViewMenu"].Add(_viewMenuItem);
        }

        /// <summary>
        /// Occurs when the workitem deactivates.
        /// 
        /// Uncheck all the menu and toolbar buttons that represent the workitem.
        /// </summary>
        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // Both visual markers are cleared together so the toolbar and the menu never disagree.
            _toolStripButton.Checked = false;
            _viewMenuItem.Checked = false;
        }

        /// <summary>
        /// Occurs when the workitem activates.
        /// 
        /// Check the menu and toolbar buttons that represent the workitem.
        /// Get the actual workitem and activate it
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            _toolStripButton.Checked = true;
            _viewMenuItem.Checked = true;
            // Activating the module cascades to the child, whose controller shows the Plan panels.
            WorkItem.WorkItems.Get("PlanWorkItem").Activate();
        }

        /// <summary>
        /// Global command handler - called when the Plan_View command is executed
        /// via a menu or a toolbar button.
        /// 
        /// Activates the module work item (and thus the view controller)
        /// </summary>
        [NavigationHandler("Plan_View", typeof(FTM.UI.PlanModule.Properties.Resources))]
        public void OnActivatePlanView(object sender, EventArgs e)
        {
            // Logged as an informational trace event before activation.
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "Plan.Nav", null);
            // Raises Activated, which checks the UI items and activates PlanWorkItem.
            WorkItem.Activate();
        }

        [CommandHandler("LaunchFileCompacter")]
        public void OnAnalyzeAndCompactFile(object sender, EventArgs args)
        {
            // Trace event id 7 marks the start of a compact request.
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 7, "General.CompactFile", null);

            // A null data service is taken to mean no tree is open, which decides whether the user
            // must pick a file and whether backup and reopening apply.
            IDataService dataSvc = WorkItem.Services.Get<IDataService>();
            IFtmFileDatabase storage = null;
            bool closed = false;
            string filename = null;
            
            try
            {
                // With no tree open, the target file comes from a file chooser instead of
                // _currFtmFilename.
                if (dataSvc == null)
                {
                    ControlledWorkItem<ChooseFileController> workItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<ChooseFileController>>();
                    try
                    {
                        workItem.State["Plan_FileFilter"] = Resources.CompactFilefilter;
                        workItem.Controller.Run();
                        // Stays null if the chooser returns no name, in which case nothing further
                        // is done.
                        filename = (string)workItem.State["Plan_Filename"];
                        // The extension check is an exact, case-sensitive string comparison; a
                        // NotSupportedException here is caught below and its message shown.
                        if (filename != null && Path.GetExtension(filename) != @".ftm")
                        {
                            throw new NotSupportedException(Resources.CompactFileInvalidFile);
                        }
                    }
                    finally
                    {
                        // The chooser work item is terminated even when the extension check
                        // throws.
                        workItem.Terminate();
                    }
                }
                else
                {
                    filename = _currFtmFilename;
                }

                // Covers both a cancelled chooser and the empty _currFtmFilename when no tree was
                // open.
                if (!String.IsNullOrEmpty(filename))
                {
                    var fileInfo = new FileInfo(filename);
                    if (fileInfo.IsReadOnly)
                    {
                        // The return still runs the finally block, which has nothing to undo at
                        // this point because storage is null and closed is false.
                        MessageBox.Show("Cannot perform compact operation because FTM database is readonly", Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        return;
                    }
                    // Captured before any work so the compact step can compare sizes afterwards.
                    long initialFileSize = fileInfo.Length;

                    using (CompactFileView compactDlg = new CompactFileView())
                    {
                        // Added to the work item's items while shown and removed once the dialog
                        // has been handled.
                        WorkItem.Items.Add(compactDlg);
                        // Backup is offered only for an open tree, since the backup work item acts
                        // on the current database.
                        compactDlg.AllowBackup = (dataSvc != null);
                        compactDlg.ShowDialog();
                        if (compactDlg.DialogResult == DialogResult.OK)
                        {
                            bool cancelled = false;
                            // A backup that does not report success counts as a cancel and stops
                            // every later step.
                            if (compactDlg.BackupBeforeCompacting && dataSvc != null)
                            {
                                var backupWorkItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
                                backupWorkItem.Run();
                                // A false Succeeded sets cancelled to true.
                                cancelled = !(bool)(backupWorkItem.State[@"Succeeded"]);
                                backupWorkItem.Terminate();
                            }

                            closed = false;
                            if (!cancelled && dataSvc != null)
                            {
                                // The open tree is closed before the file is checked and
                                // compacted; closed records that it must be reopened.
                                WorkItem.Commands[@"CloseFtmDatabase"].Execute();
                                closed = true;
                            }

                            if (!cancelled)
                            {
                                var fixFileWi = WorkItem.WorkItems.AddNew<ControlledWorkItem<CheckAndFixIntegrityFileController>>();
                                // The integrity check gets the path directly, because the database
                                // is closed or was never opened.
                                fixFileWi.Controller.FileName = filename;
                                fixFileWi.Run();
                                fixFileWi.Terminate();
                            }

                            if (!cancelled)
                            {
                                // The storage provider opened here is shared by the analyze and
                                // compact steps through the Plan_Storage state entry.
                                storage = DbProviderFactory.Default.CreateStorageProvider(filename);
                                storage.OpenForAnalyze();
                            }

                            if (!cancelled)
                            {
                                var analyzeCompactWi = WorkItem.WorkItems.AddNew<ControlledWorkItem<AnalyzeFileController>>();
                                analyzeCompactWi.State["Plan_Storage"] = storage;
                                analyzeCompactWi.Controller.Extended = compactDlg.ExtendedAnalysis;
                                analyzeCompactWi.Run();
                                // A missing or non-boolean Cancelled entry counts as not
                                // cancelled.
                                cancelled = (analyzeCompactWi.State[@"Cancelled"] as bool? ?? false);
                                analyzeCompactWi.Terminate();
                            }

                            if (!cancelled)
                            {
                                // Runs only when the user did not cancel during analysis.
                                var compactWi = WorkItem.WorkItems.AddNew<ControlledWorkItem<CompactFileController>>();
                                compactWi.State["Plan_Storage"] = storage;
                                // The pre-compact size from earlier is passed on so the compact
                                // step can relate old and new sizes.
                                compactWi.State["InitialFileSize"] = initialFileSize;
                                compactWi.Run();
                                compactWi.Terminate();
                            }
                            // Storage is closed here on every path after OK; the finally block
                            // closes it only when an exception skipped this step.
                            if (storage != null)
                            {
                                // Set to null afterwards so the finally block does not close it a
                                // second time.
                                storage.Close();
                                storage = null;
                            }

                            if (closed)
                            {
                                // Cleared before reopening so the finally block does not reopen
                                // the tree again.
                                closed = false;
                                ((MyCommand)WorkItem.RootWorkItem.Commands[@"OpenFtmDatabase"]).Execute(new EventArgs<string>(filename));
                            }
                        }
                        // Runs whether or not the dialog was confirmed.
                        WorkItem.Items.Remove(compactDlg);
                    }
                }
                // The return still runs the finally block, which by now has nothing left to do on
                // the normal path.
                return;

            }
            catch (NotSupportedException nsex)
            {
                // Shows the specific message, such as the invalid-extension text from the chooser
                // step.
                MessageBox.Show(nsex.Message, Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            catch
            {
                // Any other failure gets one generic error message.
                MessageBox.Show(Resources.CompactFileError, Resources.CompactFileTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
            finally
            {
                // Covers storage left open and a closed tree left unopened when an exception
                // skipped the steps above.
                if (storage != null)
                {
                    storage.Close();
                }
                // True only when an exception came after CloseFtmDatabase ran but before the
                // reopen above, so the user's tree is opened again.
                if (closed)
                {
                    ((MyCommand)WorkItem.RootWorkItem.Commands[@"OpenFtmDatabase"]).Execute(new EventArgs<string>(filename));
                }
            }
        }

        /// <summary>
        /// Command handler - called when the 'BackupFtmDatabase' command is executed
        ///   (via a menu or a toolbar button) which launches the BackupDialog.
        /// </summary>
        [CommandHandler("LaunchBackupDialog")]
        [CommandHandler("BackupFtmDatabase")]
        public void LaunchBackupDialog(object sender, EventArgs e)
        {
            // Getting the service with true requests that it exist; the backup work item is added
            // under the active work item rather than this module's.
            var activationService = WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
            var backupWi = activationService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<BackupFileController>>();
            // Run then terminated at once, so each request starts a fresh backup work item.
            backupWi.Run();
            backupWi.Terminate();
        }

        [CommandHandler("DashboardOptions")]
        public void Options(object sender, EventArgs e)
        {
            var activationService = WorkItem.Services.Get<IWorkItemActivationService>(true) as WorkItemActivationService;
            // The options work item is likewise added under whichever work item is active.
            activationService.ActiveWorkItem.WorkItems.AddNew<ControlledWorkItem<DashboardOptionsController>>().Run();
        }

        /// <summary>
        /// e.Data carries the path of the tree that was opened.
        /// </summary>
        [EventSubscription("FtmDatabaseOpened", ThreadOption = ThreadOption.UserInterface)]
        public void HandleFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            // Updating local info.
            try
            {
                var dataSvc = WorkItem.Services.Get<IDataService>();
                if (dataSvc != null)
                {
                    // The data service is cast to reach the per-table managers used for the
                    // settings and counts below.
                    var dbManagers = (IManagersProvider)dataSvc;
                    IDbSetting projectIdSetting = dbManagers.NextDB.DbSettingsManager.Get("ProjectID");
                    Guid projectId = Guid.Empty;
                    // An empty ProjectID means the tree has none yet, so a new GUID is created and
                    // saved; later opens parse the stored value and get the same ID.
                    if (projectIdSetting.Value == string.Empty)
                    {
                        projectId = Guid.NewGuid();
                        projectIdSetting.Value = projectId.ToString();
                        projectIdSetting.Save();
                    }
                    else
                    {
                        projectId = new Guid(projectIdSetting.Value);
                    }

                    var fileInfo = new FileInfo(e.Data);
                    // Counts are read once, when the tree opens, and stored in the shared
                    // current-project object.
                    MyProject.Current = new FTMProject
                    {
                        ID = projectId,
                        FileSize = fileInfo.Length,
                        CountPeople = dbManagers.NextDB.DbPersonManager.PersonCount,
                        CountMedia = dbManagers.NextDB.DbMediaFileManager.MediaCount,
                        CountPlaces = dbManagers.NextDB.DbPlaceManager.PlaceCount,
                        CountSources = dbManagers.NextDB.DbMasterSourceManager.MasterSourceCount,
                        CountCitations = dbManagers.NextDB.DbCitationManager.SourceCount,
                        ExternalId = WorkItem.GetTreeAmtId()
                    };
                    // The path is stored only after the project object is built, so if any earlier
                    // step throws, the previous filename and caption remain.
                    _currFtmFilename = e.Data;
                    // The caption is the bare file name, for example Family for a path ending in
                    // Family.ftm.
                    _toolStripButtonMRU.Text = Path.GetFileNameWithoutExtension(fileInfo.FullName);
                }
            }
            catch
            {
                // The Membership database is not loaded.
            }
        }

        [EventSubscription("FtmDatabaseClosing", ThreadOption = ThreadOption.UserInterface)]
        public void HandleDatabaseClosing(object sender, EventArgs e)
        {
            // Brings the Plan module to the front as the tree closes.
            this.WorkItem.Activate();
        }

        [EventSubscription("FtmDatabaseClosed", ThreadOption = ThreadOption.UserInterface)]
        public void HandleFtmDatabaseClosed(object sender, EventArgs eventArgs)
        {
            // Clears the state set in HandleFtmDatabaseOpened so nothing refers to the closed
            // tree.
            MyProject.Current = null;
            _currFtmFilename = String.Empty;
            _toolStripButtonMRU.Text = GlobalStrings.SelectTree;
        }

        private void _toolStripButtonMRU_DropDownOpening(object sender, EventArgs e)
        {
            InitializeMruList();
        }

        /// <summary>
        /// Each file that still exists becomes one entry with a submenu of actions, followed by a
        /// separator and a Browse item.
        /// </summary>
        private void InitializeMruList()
        {
            // Update list in case another instance of FTM changed it.
            _toolStripButtonMRU.DropDownItems.Clear();
            foreach (MRUItem mruItem in FTM.Shared.Settings.Default.MRU)
            {
                // Entries whose files no longer exist are skipped but stay in the saved list.
                if (File.Exists(mruItem.Filename))
                {
                    // An ampersand is doubled so the toolstrip shows it literally instead of
                    // treating it as a mnemonic; A&B displays as A&B.
                    var menuItem = new ToolStripMenuItem(Path.GetFileNameWithoutExtension(mruItem.Filename).Replace(@"&", @"&&"))
                                   {
                                       Checked = mruItem.Filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase),
                                       Tag = mruItem.Filename,
                                   };
                    // Clicking the open tree's own entry does not reopen it; its submenu is still
                    // available.
                    if (!menuItem.Checked)
                    {
                        menuItem.Click += menuItemOpen_Click;
                    }
                    // Submenu order is open, open in new window, separator, rename, delete, remove
                    // from list.
                    AddMenuItemOpenTree(menuItem, mruItem.Filename);
                    AddMenuItemOpenInWindow(menuItem, mruItem.Filename);
                    AddMenuItemSeparator(menuItem);
                    AddMenuItemRename(menuItem, mruItem.Filename);
                    AddMenuItemDelete(menuItem, mruItem.Filename);
                    AddMenuItemRemove(menuItem, mruItem.Filename);

                    _toolStripButtonMRU.DropDownItems.Add(menuItem);
                    // The sync check runs each time the submenu opens, so the enabled states
                    // reflect the moment of opening.
                    menuItem.DropDownOpening += MenuItemOnDropDownOpening;
                }
            }

            // The separator is added only when at least one entry exists, so an empty list shows
            // just Browse.
            if (0 < _toolStripButtonMRU.DropDownItems.Count)
            {
                AddMenuItemSeparator(_toolStripButtonMRU);
            }
            // Browse is always last; its empty tag is never read by its handler.
            AddMenuItemBrowse(_toolStripButtonMRU, string.Empty);

        }

        private void MenuItemOnDropDownOpening(object sender, EventArgs eventArgs)
        {
            var menuItem = sender as ToolStripMenuItem;
            if (menuItem == null) return;

            // If the sync service is missing or is not a SyncManager, the state is null and no
            // sync counts as running.
            FtmSyncState syncState = (WorkItem.RootWorkItem.Services.Get<ISyncService>() as SyncManager)?.GetCurrentState();
            // Both the live state and the saved setting must report an active sync for the items
            // to be disabled.
            bool syncInProgress = syncState != null && syncState.IsSyncing && 
                FTM.Shared.Settings.Default.SyncValidateSate == SyncValidateState.SyncInProgress;

            for (var idx = 0; idx < menuItem.DropDownItems.Count; idx++)
            {
                var subMenuItem = menuItem.DropDownItems[idx];
                // Each time, every item is enabled first, and then only the gated items below can
                // end up disabled.
                subMenuItem.Enabled = true; // default enable sub menu

                // disable submenu items when active sync detected
                if (GlobalStrings.FTMRemoveTreeFromList == subMenuItem.Text ||
                    GlobalStrings.FTMDeleteTree == subMenuItem.Text ||
                    GlobalStrings.FTMRenameTree == subMenuItem.Text)
                {
                    subMenuItem.Enabled = !syncInProgress;
                }
            }
        }
        
        private void AddMenuItemOpenTree(ToolStripDropDownItem menuItemRoot, string filename)
        {
            // The open action is disabled for the tree that is already open.
            var menuItemOpenTree = new ToolStripMenuItem(GlobalStrings.FTMOpenTree)
                                   {
                                       Tag = filename,
                                       Enabled = !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase)
                                   };
            menuItemOpenTree.Click += menuItemOpen_Click;
            menuItemRoot.DropDownItems.Add(menuItemOpenTree);
        }

        private void AddMenuItemOpenInWindow(ToolStripDropDownItem menuItemRoot, string filename)
        {
            // Opening in a new window is likewise disabled for the current tree.
            var menuItemOpenInWindow = new ToolStripMenuItem(GlobalStrings.FTMOpenTreeInNewWindow)
                                       {
                                           Tag = filename,
                                           Enabled = !filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase)
                                       };
            menuItemOpenInWindow.Click += menuItemOpenInWindow_Click;
            menuItemRoot.DropDownItems.Add(menuItemOpenInWindow);
        }

        private void AddMenuItemRename(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItemRename = new ToolStripMenuItem(GlobalStrings.FTMRenameTree)
                                 {
                                     Tag = filename
                                 };
            menuItemRename.Click += menuItemRename_Click;
            menuItemRoot.DropDownItems.Add(menuItemRename);
        }

        private void AddMenuItemDelete(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItemDelete = new ToolStripMenuItem(GlobalStrings.FTMDeleteTree)
                                 {
                                     Tag = filename
                                 };
            menuItemDelete.Click += menuItemDelete_Click;
            menuItemRoot.DropDownItems.Add(menuItemDelete);
        }

        private void AddMenuItemRemove(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItemRemove = new ToolStripMenuItem(GlobalStrings.FTMRemoveTreeFromList)
                                 {
                                     Tag = filename
                                 };
            menuItemRemove.Click += menuItemRemove_Click;
            menuItemRoot.DropDownItems.Add(menuItemRemove);
        }

        private void AddMenuItemBrowse(ToolStripDropDownItem menuItemRoot, string filename)
        {
            var menuItemBrowse = new ToolStripMenuItem(GlobalStrings.FTMBrowse)
                                 {
                                     Tag = filename
                                 };
            menuItemBrowse.Click += menuItemBrowse_Click;
            menuItemRoot.DropDownItems.Add(menuItemBrowse);
        }

        private void AddMenuItemSeparator(ToolStripDropDownItem menuItemRoot)
        {
            // Used both inside each entry's submenu and between the entries and Browse.
            var menuItemSeparator = new ToolStripSeparator();
            menuItemRoot.DropDownItems.Add(menuItemSeparator);
        }

        private static string GetMenuItemFilename(object sender)
        {
            var menuItem = sender as ToolStripMenuItem;
            // Returns empty for a sender that is not a menu item, and null if the tag is not a
            // string.
            return menuItem == null ? string.Empty : menuItem.Tag as string;
        }

        private void menuItemOpen_Click(object sender, EventArgs e)
        {
            // Closes the whole recent-trees dropdown so it does not stay open while the tree
            // loads.
            _toolStripButtonMRU.DropDown.Close();
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands[@"OpenFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemOpenInWindow_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands[@"OpenFtmDatabaseNewWindow"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemRename_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands[@"RenameFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemDelete_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            ((MyCommand)WorkItem.RootWorkItem.Commands[@"DeleteFtmDatabase"]).Execute(new EventArgs<string>(filename));
        }

        private void menuItemRemove_Click(object sender, EventArgs e)
        {
            string filename = GetMenuItemFilename(sender);
            // Removing the tree that is open first closes it through the root command.
            if (filename.Equals(_currFtmFilename, StringComparison.InvariantCultureIgnoreCase))
            {
                WorkItem.RootWorkItem.Commands[@"CloseFtmDatabase"].Execute();
            }
            // The entry is looked up by path in the saved list and then removed.
            FTM.Shared.Settings.Default.MRU.Remove(FTM.Shared.Settings.Default.MRU.Find(filename));
            // Lets other views, such as the start page's recent list, rebuild from the changed
            // list.
            FileMruChanged.Raise(this, new EventArgs());
        }

        private void menuItemBrowse_Click(object sender, EventArgs e)
        {
            // Runs the root command for the open-file dialog.
            WorkItem.RootWorkItem.Commands[@"OpenFtmDialog"].Execute();
        }
    }
}
