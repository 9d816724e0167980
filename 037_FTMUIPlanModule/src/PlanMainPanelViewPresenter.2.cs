/*
 * Presenter for the plan main panel that links project files on disk, saved settings and the
 * dashboard browser to the view. Subscribed events track which database is open in
 * _currFtmDatabase and copy it into Settings.Default.LastOpenedProject. Command handlers open,
 * restore, rename, delete and export project files, usually closing the current database through a
 * root work item command first. Rename and delete also handle the side files (media folder,
 * .import.log, sync mappings database, sync project records), then update the MRU list and raise
 * FileMruChanged. OnViewSet creates _dashboard, so it must run before anything that uses it.
 */
#region Using Directives
#endregion Using Directives

namespace FTM.UI.PlanModule
{
    #region Using Directives
        #region System

    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Diagnostics;
    using System.Drawing;
    using System.Text;
    using System.Threading.Tasks;
    using System.Windows;
    using System.Windows.Forms.Integration;
    using System.Windows.Media;
    using System.Runtime.InteropServices;
    using System.Linq;
    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.CompositeUI.SmartParts;
    using Microsoft.Practices.CompositeUI.Utility;
    using Microsoft.Practices.SmartClient;
    using Microsoft.Practices.SmartClient.Library;
    using System.Windows.Forms;

        #endregion System

        #region FTM

    using FTM.Connectivity;
    using FTM.Data;
    using FTM.Data.DB;
    using FTM.Data.NextDB;
    using FTM.Services;
    using FTM.Shared;
    using FTM.Shared.Controls;
    using FTM.Shared.Services;
    using FTM.Sync.Manager;
    using FTM.Sync.Shared;
    using FTM.UI.Common;
    using FTM.UI.Extra;
    using FTM.UI.Extra.Helpers;
    using FTM.UI.PlanModule.Views;
    using FTM.UI.PlanModule.Views.PlanProjectWelcomePanel;
    using global::Sync.BRATAVO;
    using global::Sync.BRATAVO.Model;
    using global::Sync.Shared;
    using TaldaTor.Shared.Data;
    using TaldaTor.Shared.Interfaces;
    using Newtonsoft.Json;
    using static PlanMainPanelViewPresenter;
        #endregion FTM

    using WebServiceProxies;
    using WinForms = System.Windows.Forms;
    using MessageBox = System.Windows.Forms.MessageBox;
    using Color = System.Drawing.Color;
    using Utils = FTM.Shared.Utils;

    #endregion Using Directives

    /// <summary>
    /// Presenter for PlanMainPanelView.cs.
    /// </summary>
    public class PlanMainPanelViewPresenter : Presenter<IPlanMainPanelView>
    {
        #region Event Publishers
        /// <summary>
        /// Global refreshing event
        /// </summary>
        [EventPublication(EventTopicNames.GlobalRefresh, PublicationScope.Global)]
        public event EventHandler<EventArgs> GlobalRefresh;

        /// <summary>
        /// Called when files are deleted, moved, or renamed
        /// </summary>
        [EventPublication(EventTopicNames.FileMruChanged, PublicationScope.Global)]
        public event EventHandler<EventArgs> FileMruChanged;

        #endregion Event Publishers

        #region Event Handlers

        #region Global Refresh

        /// <summary>
        /// Invokes the global refresh event
        /// </summary>
        public void DoGlobalRefresh()
        {
            // Raising a delegate with no subscribers would throw, so the check comes first.
            // Subscribers get null instead of EventArgs.Empty.
            if (GlobalRefresh != null)
            {
                GlobalRefresh(this, null);
            }
        }

        #endregion
        #endregion Event Handlers

        #region Publishers

        /// <summary>
        /// Open file event
        /// </summary>
        [EventPublication(EventTopicNames.OpenFtmFile, PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<Tuple<string, bool>>> OpenFtmFile;

        /// <summary>
        /// the event issued when saved publications are changed.
        /// </summary>
        [EventPublication(EventTopicNames.PublicationUpdatedToDatabase, PublicationScope.Global)]
        public event EventHandler<EventArgs> SavedPublicationChanged;
        #endregion

        #region Private Fields
        /// <summary>
        /// Full path from the last FtmDatabaseOpened event, or null before any open and after
        /// FtmDatabaseClosed. Most comparisons against it use plain string equality, so the same
        /// file spelled another way counts as a different file; RenameFtmDatabase is the
        /// case-insensitive exception.
        /// </summary>
        private string _currFtmDatabase;
        /// <summary>
        /// WinForms host for a WPF header control. GetProjectWelcomePanel builds it on first use
        /// and returns the same instance afterwards.
        /// </summary>
        private ElementHost _projectWelcomePanel;
        /// <summary>
        /// These panel fields stay null until their Get...Panel method creates them through
        /// WorkItem.Items. From then on that one instance is reused.
        /// </summary>
        private PlanProjectSummaryContainerControl _projectSummaryPanel;
        /// <summary>
        /// When the new project panel is created, GetNewProjectPanel also points its _mainPanel at
        /// the view.
        /// </summary>
        private PlanNewProjectPanel _newProjectPanel;
        private PlanProjectMruPanel _projectMruPanel;
        private PlanProjectHistoryPanel _projectHistoryPanel;
        private PlanProjectTasksPanel _projectTasksPanel;
        /// <summary>
        /// Assigned only in OnViewSet. The connectivity handler and RefreshDashboard use it without
        /// a null check, so they depend on OnViewSet having run.
        /// </summary>
        private Views.DashboardView _dashboard;
        #endregion Private Fields

        #region Event Subscriptions

        /// <summary>
        /// Delivered on the UI thread. Every state change is passed to the dashboard, but content
        /// is reloaded only on the change to Connected.
        /// </summary>
        [EventSubscription(FTM.Connectivity.EventTopicNames.ConnectivityChanged, ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, FTM.Connectivity.ConnectionStateChangedEventArgs e)
        {
            _dashboard.ConnectionState = e.CurrentState;
            if (e.CurrentState == FTM.Connectivity.ConnectionState.Connected)
            {
                // RefreshDashboard checks the connection again and returns early when offline, so
                // this reload only matters in the Connected branch.
                RefreshDashboard();
            }
        }

        /// <summary>
        /// Passes the settings-change payload to the view unchanged.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, FTM.Shared.EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        /// <summary>
        /// Remembers the opened database and shows its summary.
        /// </summary>
        [EventSubscription("FtmDatabaseOpened", ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, FTM.Shared.EventArgs<string> e)
        {
            // Set first so later checks in this presenter see the new file: the already-open test
            // in OpenFtmDatabase, and the rename or delete of the open project.
            _currFtmDatabase = e.Data;
            // Saved at once so the last opened project is kept even if the application ends before
            // a later save.
            Settings.Default.LastOpenedProject = e.Data;
            Settings.Default.TrySave();
            View.ProjectOpened();
            // The empty string means no file is handed to the tab.
            View.ActivateTab(TabName.ProjectSummary, string.Empty);
        }

        /// <summary>
        /// Forgets the closed database and returns to the new project tab.
        /// </summary>
        [EventSubscription("FtmDatabaseClosed", ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            // The saved last-opened entry is cleared only if it still names the file being closed.
            // A different value already stored there is left alone.
            if (_currFtmDatabase == Settings.Default.LastOpenedProject)
            {
                Settings.Default.LastOpenedProject = null;
                Settings.Default.TrySave();
            }
            _currFtmDatabase = null;
            View.ProjectClosed();
            View.ActivateTab(TabName.NewProject, string.Empty);
        }

        /// <summary>
        /// Asks the user to delete the given file and removes it from the MRU list.
        /// </summary>
        [EventSubscription("DeleteFtmFile", ThreadOption.UserInterface)]
        public void OnDeleteFtmFile(object sender, FTM.Shared.EventArgs<string> e)
        {
            // Unlike DeleteFtmDatabase, a missing file is ignored here with no message, and the
            // file stays in the MRU list.
            string filename = e.Data;
            if (!File.Exists(filename))
            {
                return;
            }

            using (DeleteDialog deleteDlg = new DeleteDialog())
            {
                deleteDlg.ProjectName = filename;
                Guid projectId;
                // GetMediaList returns the files in the project's media folder and fills
                // projectId. If listing fails it shows an error and returns null, and projectId
                // can stay Guid.Empty.
                deleteDlg.MediaList = GetMediaList(filename, out projectId);

                if (DialogResult.OK == deleteDlg.ShowDialog())
                {
                    // openNextProject is false, so deleting from this path never opens another MRU
                    // project. The MRU removal and FileMruChanged below run here as well, although
                    // DoDeleteFtmDatabase does both on its own success path.
                    DoDeleteFtmDatabase(filename, projectId, deleteDlg.FileList, false);
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));
                    if (FileMruChanged != null)
                    {
                        FileMruChanged(this, new EventArgs());
                    }
                }
            }
        }

        /// <summary>
        /// Called when a user's USER_LOGIN flag is changed.
        /// </summary>
        /// <param name="sender">The sender of the event.</param>
        /// <param name="args">args.Data contains an updated flag value for the USER_LOGIN credential.</param>
        [EventSubscription(FTM.Sync.Shared.EventTopicNames.UserLoggedIn, ThreadOption.UserInterface)]
        public void HandleUserLoggedIn(object sender, EventArgs<bool> args)
        {
            // Events this presenter published itself (sender is this) are ignored. For any other
            // sender the dashboard is reloaded and redrawn, and the view gets the new flag plus
            // the user name from the current credentials.
            if (this != sender)
            {
                RefreshDashboard();
                View.UpdateDashboard();
                View.UpdateLoggedInState(args.Data, WebServiceProxies.FTMSecurity.GetCredentials().UserName.UserName);
            }
        }

        /// <summary>
        /// Only redraws the view. The next RefreshDashboard picks up the new option flags.
        /// </summary>
        [EventSubscription(FTM.Sync.Shared.EventTopicNames.DashboardOptionsChanged, ThreadOption.UserInterface)]
        public void DashboardOptionsChanged(object sender, EventArgs args)
        {
            this.View.UpdateDashboard();
        }

        /// <summary>
        /// Runs the command registered under the dashboard options constant. The Commands indexer
        /// looks it up by name.
        /// </summary>
        internal void InvokeDashboardOptions()
        {
            base.WorkItem.Commands[CommandConstants.CommandDashboardOptions].Execute();
        }

        /// <summary>
        /// Builds a query string from the dashboard option flags, the section counts and the theme
        /// colors. It sends that string UTF-8 encoded to the locator service for the PlanDashboard
        /// location and loads the returned result into the browser when the callback arrives.
        /// </summary>
        internal void RefreshDashboard()
        {
            if (WorkItem.Services.Get<IConnectionManager>(true).ConnectionState != ConnectionState.Connected)
            {
                // there is no point in trying to do anything with the dashboard if there is no connection.
                return;
            }
            // This Wait(true) pairs with the Wait(false) inside the GetEndpoint callback below.
            _dashboard.Wait(true);

            // The settings store the flags as a number, which is cast to the DashboardOptions
            // flags enum. Each Show/Expand flag is then tested by masking and written as 1 or 0.
            DashboardOptions options = (DashboardOptions)Properties.Settings.Default.DashboardOptionFlags;
            StringBuilder sb = new StringBuilder();
            if (WebServiceProxies.FTMSecurity.IsLoggedIn)
            {
                // For example, if options has ShowSubs but not ExpandSubs, the string begins
                // "?ss=1&xs=0". Only the first parameter uses '?'; every later one starts with
                // '&'.
                sb.AppendFormat("?ss={0}", (options & DashboardOptions.ShowSubs) == DashboardOptions.ShowSubs ? 1 : 0);
                sb.AppendFormat("&xs={0}", (options & DashboardOptions.ExpandSubs) == DashboardOptions.ExpandSubs ? 1 : 0);
                sb.AppendFormat("&st={0}", (options & DashboardOptions.ShowTrees) == DashboardOptions.ShowTrees ? 1 : 0);
                sb.AppendFormat("&xt={0}", (options & DashboardOptions.ExpandTrees) == DashboardOptions.ExpandTrees ? 1 : 0);
                // Count settings are written as stored, unlike the flags, which become 1 or 0.
                sb.AppendFormat("&tc={0}", Properties.Settings.Default.DashboardTreeCount);
                sb.AppendFormat("&sac={0}", (options & DashboardOptions.ShowCommunity) == DashboardOptions.ShowCommunity ? 1 : 0);
                sb.AppendFormat("&xac={0}", (options & DashboardOptions.ExpandCommunity) == DashboardOptions.ExpandCommunity ? 1 : 0);
                sb.AppendFormat("&acc={0}", Properties.Settings.Default.DashboardCommunityCount);
                sb.AppendFormat("&smc={0}", (options & DashboardOptions.ShowConnect) == DashboardOptions.ShowConnect ? 1 : 0);
                sb.AppendFormat("&xmc={0}", (options & DashboardOptions.ExpandConnect) == DashboardOptions.ExpandConnect ? 1 : 0);
                sb.AppendFormat("&mcc={0}", Properties.Settings.Default.DashboardConnectCount);
                sb.AppendFormat("&sf={0}", (options & DashboardOptions.ShowFeeds) == DashboardOptions.ShowFeeds ? 1 : 0);
                sb.AppendFormat("&xf={0}", (options & DashboardOptions.ExpandFeeds) == DashboardOptions.ExpandFeeds ? 1 : 0);
                sb.AppendFormat("&fc={0}", Properties.Settings.Default.DashboardFeedsCount);
            }
            else
            {
                // When logged out, a fixed string turns off every account-dependent section and
                // sets its count to zero. The link flags below are added in both branches.
                sb.Append("?ss=0&xs=0&st=0&xt=0&tc=0&sac=0&xac=0&acc=0&smc=0&xmc=0&mcc=0&sf=0&xf=0&xf=0&fc=0");
            }
            // The link flags do not depend on login state and are always taken from the options.
            sb.AppendFormat("&sl={0}", (options & DashboardOptions.ShowLinks) == DashboardOptions.ShowLinks ? 1 : 0);
            sb.AppendFormat("&xl={0}", (options & DashboardOptions.ExpandLinks) == DashboardOptions.ExpandLinks ? 1 : 0);

            var newCol = FTM.Shared.Settings.Default.ControlColor;
            // The background shade is the control color with each channel scaled to 90 percent,
            // truncated by the int cast, and alpha set to 0. For example, control color (200, 150,
            // 100) gives (180, 135, 90).
            var darkestCol = System.Drawing.Color.FromArgb(0, (int)(newCol.R * 0.9), (int)(newCol.G * 0.9), (int)(newCol.B * 0.9));

            // ToArgb sends each color as a signed 32-bit ARGB integer.
            sb.AppendFormat("&bkc={0}", FTM.Shared.Settings.Default.ControlColor.ToArgb());
            sb.AppendFormat("&bklc={0}", FTM.Shared.Settings.Default.ControlLightColor.ToArgb());
            sb.AppendFormat("&bgc={0}", darkestCol.ToArgb());
            sb.AppendFormat("&brc={0}", FTM.Shared.Settings.Default.ControlDarkDarkColor.ToArgb());
            sb.AppendFormat("&txc={0}", FTM.Shared.Settings.Default.ControlTextColor.ToArgb());

            // Requesting the service with true marks it as required, so a missing service is an
            // error here, not a null.
            var locatorService = WorkItem.Services.Get<ILocatorService>(true);
            try
            {
                // The callback may run later. It uses the _dashboard field and hides the wait
                // state whatever the outcome.
                locatorService.GetEndpoint(Location.PlanDashboard, Encoding.UTF8.GetBytes(sb.ToString()), (success, result) =>
                {
                    // even if the call failed, hide the wait box. there may be things on the dashboard that work
                    if (success)
                    {
                        _dashboard.Browse(result);
                    }
                    _dashboard.Wait(false);
                });
            }
            catch (IOException ex)
            {
                // Only disk-full IOExceptions get a message. Other IOExceptions are swallowed, and
                // other exception types propagate to the caller.
                int errorCode = FileUtils.ErrorCodes.MaskErrorCode(ex.HResult);
                if ((errorCode == 112) || (errorCode == 39))
                {
                    // error code 112 ==> ERROR_DISK_FULL; code 39 ==> ERROR_HANDLE_DISK FULL
                    MessageBox.Show(System.Windows.Forms.Application.OpenForms[0],
                        FTM.Shared.GlobalStrings.NotEnoughSpace,
                        FTM.Shared.GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        public string GetLocationByID(int locationID)
        {
            string retVal = String.Empty;

            string fenberaHost = FTM.Shared.Utils.GetLocalizedFenberaHost();
            // The int is cast without checking. Any value outside 1 to 8 matches no case, so the
            // method returns the empty string.
            switch ((PLNDashboardLocationID)(locationID))
            {
                case PLNDashboardLocationID.kPLNDashboardLocationIDRoot:
                    retVal = string.Format("https://www.{0}", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDAccount:
                    retVal = string.Format("https://www.{0}/secure/account", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDTrees:
                    retVal = string.Format("http://trees.{0}", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDCommunity:
                    retVal = string.Format("http://community.{0}", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDMessages:
                    retVal = string.Format("http://connect.{0}/messagecenter/folder/inbox", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDMessageBoards:
                    retVal = string.Format("http://boards.{0}", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDConnectActivity:
                    retVal = string.Format("http://community.{0}", fenberaHost);
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDRecentActivity:
                    retVal = string.Format("http://community.{0}", fenberaHost);
                    break;
            }

            return retVal;
        }

        /// <summary>
        /// Starts background work and returns null at once. The result reaches the dashboard later,
        /// through UpdateSubscriptionWithInfo on the dashboard's thread.
        /// </summary>
        public string GetSubscriptionInfo()
        {
            // Copied to a local so the task uses the dashboard instance that existed at call time.
            DashboardView dashboard = _dashboard;
            Task.Factory.StartNew(() =>
            {
                string serializedJSON = null;
                // Only the first subscription entry is sent. If there are no entries, nothing is
                // posted to the dashboard.
                IDictionary<string, string> firstInfo = FTMSecurity.GetSubscriptionInfo().FirstOrDefault();
                if (firstInfo != null)
                    serializedJSON = JsonConvert.SerializeObject(firstInfo, Formatting.Indented);
                if (serializedJSON != null)
                    dashboard.BeginInvoke((Action<string>)((string param) => { dashboard.UpdateSubscriptionWithInfo(param); }), new object[] { serializedJSON });
            });

            return null;
        }

        /// <summary>
        /// Works the same way as GetSubscriptionInfo: returns null at once and posts the tree list
        /// later through UpdateTreeListWithInfo. When the user is not logged in, no task starts and
        /// the dashboard receives nothing.
        /// </summary>
        public string GetTreeList(int maxCount)
        {
            DashboardView dashboard = _dashboard;

            // Caps the request at 100; for example, 250 becomes 100. Values of 100 or less,
            // including zero or negative ones, pass through unchanged.
            if (maxCount > 100)
            {
                maxCount = 100;
            }
            if (WebServiceProxies.FTMSecurity.IsLoggedIn)
            {
                Task.Factory.StartNew(() =>
                {
                    // The null-conditional chain yields a null list when the response or its
                    // container is missing. In that case no trees are processed, and an empty JSON
                    // array is posted.
                    List<global::Sync.BRATAVO.Model.Tree> list = WebServiceProxies.API3.ServiceProvider.TreeListServiceProviderInstance.Instance.GetListTreeResponse(true, "Date", maxCount)?.Container?.Trees;
                    List<IDictionary<string, string>> infos = new List<IDictionary<string, string>>();

                    if (list != null)
                    {
                        // A single sync project store, opened once, is reused for every tree
                        // lookup below.
                        SyncProjects syncServiceProvider = new SyncProjects(true);
                        foreach (global::Sync.BRATAVO.Model.Tree tree in list)
                        {
                            // Trees whose Gid has an empty group part are skipped entirely.
                            string gid = GidHelper.GetGroup(tree.Gid);

                            if (!string.IsNullOrEmpty(gid))
                            {
                                // Skips trees whose name starts with the uploading prefix, because
                                // IndexOf returns 0 for them. A null name also becomes 0 through
                                // the ?? and is skipped. A name without the prefix gives -1 and is
                                // listed.
                                if ((tree?.Name?.IndexOf(FTM.Shared.GlobalStrings.UploadingTreePrefix) ?? 0) != 0)
                                {
                                    var syncFileFound = false;
                                    long checkGid = 0;
                                    try
                                    {
                                        // A non-numeric gid leaves checkGid at 0. The sync lookup
                                        // is then skipped and linkStatus stays "0".
                                        checkGid = Convert.ToInt64(gid);
                                    }
                                    catch
                                    {
                                    }

                                    // Try to find existing sync project with given GID and that those FTM files not deleted in Finder
                                    if (checkGid > 0)
                                    {
                                        var ftmSyncState = syncServiceProvider.FindProject(checkGid);
                                        if (ftmSyncState != null)
                                        {
                                            // FtmFilePath is preferred, with ProjectFile as the
                                            // fallback. The tree counts as linked only if that
                                            // file still exists on disk.
                                            var path = !String.IsNullOrEmpty(ftmSyncState.FtmFilePath) ? ftmSyncState.FtmFilePath : ftmSyncState.ProjectFile;
                                            if (!string.IsNullOrWhiteSpace(path) && File.Exists(path))
                                            {
                                                syncFileFound = true;
                                            }
                                        }
                                    }

                                    // GIDs are retrieved from trees servers, so are guaranteed to be in valid format.
                                    IDictionary<string, string> treeInfoDictionary = new Dictionary<string, string>();
                                    // The dashboard receives the keys Title, url and linkStatus. A
                                    // null tree name is sent as an empty title.
                                    treeInfoDictionary["Title"] = tree.Name ?? "";
                                    treeInfoDictionary["url"] = "http://trees." + FTM.Shared.Utils.GetLocalizedFenberaHost() + "/tree/" + gid;
                                    // "1" means a local synced project file exists for this tree.
                                    treeInfoDictionary["linkStatus"] = syncFileFound ? "1" : "0";
                                    infos.Add(treeInfoDictionary);
                                }
                            }
                        }
                    }

                    string serializedJSON = null;
                    // infos is created above and is never null, so the JSON is posted whenever the
                    // task reaches this point. An empty list is posted as "[]".
                    if (infos != null)
                        serializedJSON = JsonConvert.SerializeObject(infos, Formatting.Indented);
                    if (serializedJSON != null)
                        dashboard.BeginInvoke((Action<string>) ((string param) => { dashboard.UpdateTreeListWithInfo(param); }), new object[] { serializedJSON });
                });
            }
            return null;
        }
        #endregion Controller Extension
        #region Controller Overrides

        protected override void OnViewSet()
        {
            // Creates the dashboard as a smart part of this work item and shows it in the view's
            // workspace.
            _dashboard = WorkItem.SmartParts.AddNew<Views.DashboardView>();
            _dashboard.BackColor = Color.Transparent;
            View.DashboardWorkspace.Show(_dashboard);
            // CreateControl forces the window handle to exist. The BeginInvoke calls from
            // background tasks in GetSubscriptionInfo and GetTreeList need that handle.
            _dashboard.CreateControl();
            _dashboard.Browser.IsWebBrowserContextMenuEnabled = false;
            // Gives the dashboard a reference back to this presenter.
            _dashboard.Presenter = this;
            // Requested without the required flag, so the service can be null. Sync begin/end
            // handlers are attached only when it exists.
            var workingSyncSrv = WorkItem.Services.Get<IWorkingSyncService>();
            if (workingSyncSrv != null)
            {
                workingSyncSrv.OnSyncBegin += SyncSrv_OnSyncBegin;
                workingSyncSrv.OnSyncEnd += SyncSrv_OnSyncEnd;
            }
            // First load of the dashboard. If offline it returns early, and OnConnectivityChanged
            // reloads it once a connection is made.
            RefreshDashboard();
        }

        #endregion Controller Overrides
        #region Commands

        /// <summary>
        /// Handles issuance of the FTM command 'Export...'
        /// </summary>
        /// <param name="sender">Who called this.</param>
        /// <param name="e">This call's event arguments.</param>
        [CommandHandler(CommandConstants.CommandFileExport)]
        public void ExportDatabase(object sender, EventArgs e)
        {
            Utils.InstrumentationTracer.TraceEvent(TraceEventType.Information, 0, "App.ExportFile", null);
            IDataService dataSrv = WorkItem.Services.Get<IDataService>();
            // Before we open the export choice dialog we need to save the currently selected 
            // persons in the db. Otherwise we loose our choice when we switch to the db view.

            IList<IPerson> persons = WorkItem.RootWorkItem.State[CommandConstants.ItemSelectedPersons] as IList<IPerson>;
            // Clearing the slot means the saved selection is handed to this export only once.
            WorkItem.RootWorkItem.State[CommandConstants.ItemSelectedPersons] = null;

            // Show file protection card if need
            if (Settings.Default.ShowFileProtectionCard)
            {
                using (var fileProtectionDialog = new PlanMainPanelView.FileProtectionCard())
                {
                    if (fileProtectionDialog.ShowDialog() == DialogResult.OK)
                    {
                        // The setting changes only when the card returns OK. It is not saved here.
                        Settings.Default.ShowFileProtectionCard = !fileProtectionDialog.chkNotShowAgain.Checked;
                    }
                }
            }

            // open the export dialog
            using (ExportDialog exportDlg = new ExportDialog(dataSrv, WorkItem, persons))
            {
                exportDlg.StartPosition = FormStartPosition.CenterParent;
                // The dialog is modal. Temp file cleanup below runs after it closes, whatever the
                // result.
                exportDlg.ShowDialog();

                // try deleting .tmp files
                try
                {
                    // 1. <current db>.tmp
                    string tmpFile = dataSrv.FileName + ".tmp";
                    if (File.Exists(tmpFile))
                        File.Delete(tmpFile);

                    // 2. <current db copy> + ".out.tmp" copy file
                    tmpFile = dataSrv.FileName + ".out.tmp";
                    if (File.Exists(tmpFile))
                        File.Delete(tmpFile);
                }
                catch (Exception) { }
            }
        }

        /// <summary>
        /// Handles issuance of the FTM command 'Import Books'
        /// </summary>
        /// <param name="sender">Who called this.</param>
        /// <param name="e">This call's event arguments.</param>
        [CommandHandler(CommandConstants.CommandImportBooks)]
        public void ImportBooksToDatabase(object sender, EventArgs e)
        {
            // Optional backup prompt. Yes runs the backup command before importing; any other
            // answer goes straight to the import.
            if (Settings.Default.ShowBackupWarningDialog)
            {
                using (BackupWarningDialog backupWarningDialog = new BackupWarningDialog())
                {
                    if (DialogResult.Yes == backupWarningDialog.ShowDialog())
                    {
                        WorkItem.RootWorkItem.Commands[CommandConstants.CommandBackupFtmDatabase].Execute();
                    }
                }
            }

            // Try to import ftw books.
            using (var importFtw = new ImportFtwBooksDialog(WorkItem.Services.Get<IDataService>() as DataManager))
            {
                importFtw.RunImportBooks();
                // trigger a refresh if books were imported
                if (importFtw.ImportComplete)
                {
                    // The global refresh runs only when the import finished.
                    DoGlobalRefresh();
                }
            }
            // Raised whether or not anything was imported.
            SavedPublicationsUpdated();
        }

        /// <summary>
        /// Handle issuance of the command "Open FTM Database" (OpenFtmDatabase).
        /// This override allows Presenter to access the command out out the box.
        /// </summary>
        /// <param name="sender">who called this</param>
        /// <param name="e">event args, containing the name of a file to open </param>
        [CommandHandler(CommandConstants.CommandOpenFtmDatabase)]
        public void OpenFtmDatabase(object sender, EventArgs e)
        {
            // Only EventArgs<string> carries a file name. Other argument types are ignored, and
            // nothing opens.
            if (e is FTM.Shared.EventArgs<string>)
            {
                string fileName = ((FTM.Shared.EventArgs<string>)e).Data;
                OpenFtmDatabase(fileName);
            }
        }

        /// <summary>
        /// Picks an action by extension, compared case-insensitively. The project extension raises
        /// OpenFtmFile with (path, false). ".ftmb" runs the restore command. Anything else opens
        /// the new project tab with the path. For example, "C:\P\Tree.FTMB" lowercases to ".ftmb"
        /// and is restored. supressMessages silences only the missing-file message.
        /// </summary>
        public void OpenFtmDatabase(string ftmFile, bool supressMessages = false)
        {
            string currFile = _currFtmDatabase;
            // Exact string comparison, so a differently cased path to the open file is not caught
            // here.
            if ((currFile != null) && (currFile == ftmFile))
            {
                // the selected ftm database is already open. notify the user.
                MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileAlreadyOpen, currFile),
                    GlobalStrings.PlanOpenDB_FileAlreadyOpenTitle);
                return;
            }

            var fileInfo = new FileInfo(ftmFile);
            if (!fileInfo.Exists)
            {
                // if the file doesn't exist, notify the user.
                if (!supressMessages)
                {
                    MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileDoesNotExist, ftmFile),
                        GlobalStrings.PlanOpenDB_FileDoesNotExistTitle);
                }
            }
            else
            {
                // The date cache is cleared before any action on an existing file.
                DateExtensions.ClearDateHash();

                string fileExt = fileInfo.Extension;
                // ProjectExtension is stored without the dot, so the dot is added before
                // comparing.
                string expectedExt = string.Format(".{0}", Settings.Default.ProjectExtension);

                // if the selected file is an FTM project, open it
                if (!string.IsNullOrEmpty(fileExt) && (fileExt.ToLower() == expectedExt.ToLower()))
                {
                    EventExtensions.Raise(OpenFtmFile, this, new FTM.Shared.EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(ftmFile, false)));
                }
                else if (!string.IsNullOrEmpty(fileExt) && fileExt.ToLower() == ".ftmb")
                {
                    // if the selected file is an FTM backup, restore it and start anew
                    WorkItem.RootWorkItem.State[CommandConstants.ItemRestoreFileName] = ftmFile;
                    // Execute takes no argument here, so the backup path goes through the root
                    // state slot, which is set first.
                    var restore = WorkItem.Commands[CommandConstants.CommandRestoreFtmDatabase];
                    restore.Execute();
                }
                else
                {
                    // otherwise, hand the file to the new project tab.
                    View.ActivateTab(TabName.NewProject, ftmFile);
                }
            }
        }

        [CommandHandler(CommandConstants.CommandOpenFtmDialog)]
        public void OpenFtmDialog(object sender, EventArgs e)
        {
            OpenFtmDialog();
        }

        /// <summary>
        /// If a sync is running, asks first. Button 0 (StopAndOpen) cancels the sync and then opens
        /// the file dialog; button 1 (ContinueUploading) leaves the sync running and returns. With
        /// no sync running, it closes to the plan view and shows the open dialog.
        /// </summary>
        public void OpenFtmDialog()
        {
            var wss = WorkItem.Services.Get<IWorkingSyncService>(true);
            if (wss?.IsSyncing == true)
            {
                var msbx =
                    CustomMessageBox.CreateMessageBox(
                        GlobalStrings.OpenFile,
                        GlobalStrings.CancelUploading_Message,
                        GlobalStrings.CancelUploading_DetailedMessage,
                        MessageBoxImage.Warning,
                        new[]
                        {
                            new CustomMessageBox.ButtonInfo(
                                GlobalStrings.StopAndOpen,
                                async (msgDlg) =>
                                {
                                    // Shows a wait cursor and locks the buttons so the box cannot
                                    // close while CancelSync is awaited. It is closed only after
                                    // cancellation completes.
                                    msgDlg.Cursor = System.Windows.Input.Cursors.Wait;
                                    msgDlg.EnableButtonsAndPreventClosing(false);
                                    await wss.CancelSync();
                                    msgDlg.Close();
                                }
                            ),
                            new CustomMessageBox.ButtonInfo(GlobalStrings.ContinueUploading, null)
                        },
                        1);
                // will dispose of the closers when message box gets closed
                using (var _ = new CustomMessageBoxClosers(msbx,
                    (act) => { wss.OnSyncEnd += act; },
                    (act) => { wss.OnSyncEnd -= act; }))
                {
                    msbx.ShowDialog();
                }
                // A null index, when the box closes without a button click, also counts as
                // declining.
                if ((msbx.ClickedButtonIndex ?? 1) == 1) // don't open file if user declines
                {
                    return;
                }
            }
            // close any open database file. Plan database view will be restored in the event handlers.
            WorkItem.RootWorkItem.Commands[FTM.UI.PlanModule.CommandConstants.CommandPlanView].Execute();

            using (OpenFileDialog openDialog = new OpenFileDialog())
            {
                openDialog.DefaultExt = Settings.Default.ProjectExtension;
                openDialog.Filter = GlobalStrings.PlanOpenDialogFileFilter;
                openDialog.Title = GlobalStrings.SelectFTMFile;
                string currFile = _currFtmDatabase;
                // if the current database has a valid file open, set dialog initial directory to it.
                if (currFile != null)
                {
                    openDialog.FileName = string.Empty;
                    // When a database is open, the dialog starts in that file's folder.
                    openDialog.InitialDirectory = new FileInfo(currFile).DirectoryName;
                }
                else
                {
                    openDialog.FileName = string.Empty;
                    openDialog.InitialDirectory = Settings.Default.ProjectExtension;
                }
                if (openDialog.ShowDialog() == DialogResult.OK)
                {
                    // Backups bypass OpenFtmDatabase. The current database is closed explicitly,
                    // then the backup path is placed in root state before the restore command
                    // runs.
                    if (Path.GetExtension(openDialog.FileName).ToLower() == ".ftmb")
                    {
                        // if the selected file is an FTM backup, restore it and start anew
                        WorkItem.RootWorkItem.Commands[CommandConstants.CommandCloseFtmDatabase].Execute();
                        WorkItem.RootWorkItem.State[CommandConstants.ItemRestoreFileName] = openDialog.FileName;
                        var restore = WorkItem.Commands[CommandConstants.CommandRestoreFtmDatabase];
                        restore.Execute();

                    }
                    else
                    {
                        // open the selected database
                        OpenFtmDatabase(openDialog.FileName);
                    }
                }
            }
        }

        /// <summary>
        /// Handle issuance of the command "Open FTM Database in a new window" (OpenFtmDatabaseNewWindow).
        /// 
        /// </summary>
        /// <param name="sender">who called this</param>
        /// <param name="e">event args, containing the name of a file to open </param>
        [CommandHandler(CommandConstants.CommandOpenFtmDatabaseNewWindow)]
        public void OpenFtmDatabaseNewWindow(object sender, EventArgs e)
        {
            // As with OpenFtmDatabase, only EventArgs<string> supplies a file name; other
            // arguments are ignored.
            if (e is FTM.Shared.EventArgs<string>)
            {
                string fileName = ((FTM.Shared.EventArgs<string>)e).Data;
                OpenFtmDatabaseInNewWindow(fileName);
            }
        }

        /// <summary>
        /// Starts another instance of this executable with /F and the quoted path, so paths with
        /// spaces stay one argument. Any failure to start is swallowed with no message.
        /// </summary>
        public void OpenFtmDatabaseInNewWindow(string filename)
        {
            try
            {
                // start the process with our executable path and requsted OpenInNewWindow option
                Process p = new Process()
                {
                    StartInfo = new ProcessStartInfo()
                    {
                        FileName = System.Windows.Forms.Application.ExecutablePath,
                        Arguments = string.Format("/F \"{0}\"", filename),
                        WindowStyle = ProcessWindowStyle.Normal
                    }
                };
                p.Start();
            }
            catch (Exception)
            {
            }
        }

        /// <summary>
        /// Handles issuance of the FTM command 'Rename FTM Database'
        /// </summary>
        /// <param name="sender">Who called this.</param>
        /// <param name="e">This call's event arguments.</param>
        [CommandHandler(CommandConstants.CommandRenameFtmDatabase)]
        public void RenameFtmDatabase(object sender, EventArgs e)
        {
            // Falls back to the open database when the arguments carry no file name. That value is
            // null if nothing is open.
            string filename = _currFtmDatabase;
            if (e is FTM.Shared.EventArgs<string>)
            {
                filename = ((FTM.Shared.EventArgs<string>)e).Data;
            }
            RenameFtmDatabase(filename);
        }

        /// <summary>
        /// A null or missing file fails File.Exists, shows the not-found message and removes the
        /// MRU entry. Otherwise the rename dialog opens with the name without the extension and the
        /// folder; the rename runs only on OK with a changed full path.
        /// </summary>
        public void RenameFtmDatabase(string filename)
        {
            using (RenameDialog renameDlg = new RenameDialog())
            {
                // hold on to the old project name as it could be changed in the event handler
                String oldCurrentProject = _currFtmDatabase;

                // if the selected file no longer exists, notify the user and remove it from the MRU list
                if (!File.Exists(filename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.Project_FileNotFound, filename),
                         GlobalStrings.PlanRenameDB,
                         MessageBoxButtons.OK);
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));
                    return;
                }

                // initialize the value and display the file-rename dialog.
                var fileInfo = new FileInfo(filename);
                // The search runs on the upper-cased name and the cut is made at the last match.
                // For example, if the constant were ".FTM", "Smith.ftm" becomes "SMITH.FTM", the
                // match is at index 5, and the dialog shows "Smith". With no match, the full name
                // is shown.
                if (-1 != fileInfo.Name.ToUpper().LastIndexOf(GlobalStrings.FTMProjectExtension))
                {
                    renameDlg.ProjectName = fileInfo.Name.Substring(0, fileInfo.Name.ToUpper().LastIndexOf(GlobalStrings.FTMProjectExtension));
                }
                else
                {
                    renameDlg.ProjectName = fileInfo.Name;
                }

                renameDlg.ProjectPath = fileInfo.DirectoryName;
                // Case-insensitive comparison tells the dialog whether this is the open project.
                renameDlg.IsCurrentProject = filename.Equals(oldCurrentProject, StringComparison.InvariantCultureIgnoreCase);

                // if the user chooses to rename the file, do so, 
                //   and update the MRU list and the running presenter list
                if (DialogResult.OK == renameDlg.ShowDialog()
                    && renameDlg.FullProjectName != fileInfo.FullName)
                {

                    DoRenameFtmDatabase(renameDlg.FullProjectName, fileInfo);
                }
            }
        }

        


        /// <summary>
        /// Order: close if open, move media, move the import log, update sync records, move the
        /// sync mappings file, move the database, update the MRU list, reopen or touch the MRU, fix
        /// media paths in the loaded database, raise FileMruChanged. Any exception shows a message,
        /// and steps already done are not undone.
        /// </summary>
        internal void DoRenameFtmDatabase(string newFile, FileInfo fi)
        {
            try
            {

                // get the full filename (the passed-in parameter may have been relative)
                String processedFile = fi.FullName;

                // close the current database, if necessary
                bool reopenFile = false;
                // Exact comparison of the full path with the open file decides whether to close
                // now and reopen at the end.
                if (processedFile == _currFtmDatabase)
                {
                    WorkItem.RootWorkItem.Commands[CommandConstants.CommandCloseFtmDatabase].Execute();
                    reopenFile = true;
                }

                // move the media containing folder if necessary
                string currMedia = FileUtils.GetMediaDirectory(processedFile);
                string newMedia = FileUtils.GetMediaDirectory(newFile);

                // If the target media folder does not exist, the whole folder is moved. Otherwise
                // files are moved one by one into the existing folder.
                if (Directory.Exists(currMedia))
                {
                    if (!Directory.Exists(newMedia))
                    {
                        Directory.Move(currMedia, newMedia);
                    }
                    else
                    {
                        Guid projectId;
                        foreach (var fileName in GetMediaList(processedFile, out projectId))
                        {
                            // Only entries whose path text contains the old media folder are
                            // moved.
                            if (fileName.Contains(currMedia))
                            {
                                var destinationFileName = Path.Combine(newMedia, Path.GetFileName(fileName));

                                if (File.Exists(destinationFileName))
                                {
                                    // An existing file of the same name is sent to the recycle bin
                                    // first, since File.Move throws when the destination exists.
                                    ShellUtils.Recycle(destinationFileName);
                                }

                                File.Move(fileName, destinationFileName);
                            }
                        }

                        string[] files = Directory.GetFiles(currMedia);
                        string[] dirs = Directory.GetDirectories(currMedia);

                        // The old media folder is deleted only when it has no files and no
                        // subdirectories left. A failure there is ignored.
                        if (files == null || files.Length == 0)
                        {
                            if (dirs == null || dirs.Length == 0)
                            {
                                try
                                {
                                    Directory.Delete(currMedia);
                                }
                                catch (Exception) {; }
                            }
                        }
                    }
                }

                //move the import.log files
                var curImportLogFile = processedFile + ".import.log";
                // The import log sits beside the database as its full name plus ".import.log".
                var newImportLogFile = newFile + ".import.log";
                if (File.Exists(curImportLogFile))
                    File.Move(curImportLogFile, newImportLogFile);

                // move the sync_mappings.db file
                UpdateSyncState(newFile, processedFile);

                var curSyncFile = FileUtils.GetSyncMappingsDbFilePath(processedFile);
                var newSyncFile = FileUtils.GetSyncMappingsDbFilePath(newFile);
                if (File.Exists(curSyncFile))
                {
                    try
                    {
                        File.Move(curSyncFile, newSyncFile);
                    }
                    catch
                    {
                        // If moving fails, the old target is deleted and the file copied instead,
                        // leaving the original in place. A failure here too is ignored.
                        try
                        {
                            File.Delete(newSyncFile);
                            File.Copy(curSyncFile, newSyncFile);
                        }
                        catch
                        {

                        }
                    }
                }


                // move the database if necessary
                fi.MoveTo(newFile);

                // move the file in the MRU list also
                Settings.Default.MRU.Remove(Settings.Default.MRU.Find(processedFile));
                // The MRU entry is replaced: the old path is removed and the new one added.
                Settings.Default.MRU.Add(new MRUItem(newFile));
                // if the renamed file was open, re-open it.
                if (reopenFile)
                {
                    OpenFtmDatabase(newFile);
                }
                else
                {
                    // touch the mru item so the proper item gets fresh most recently opened time
                    //   since we're touching _currFtmDatabase, switch them back and forth to
                    //   make sure it's not renamed twice into the future by accident
                    var mru = new MRUItem(_currFtmDatabase);
                    mru.LastAccessed = mru.LastAccessed.AddSeconds(1);
                    Settings.Default.MRU.Add(mru);
                }

                // update the media location on our loaded db if it exists
                var dataService = WorkItem.Services.Get<IDataService>() as DataManager;
                // The loaded database's media paths are rewritten by replacing the old folder text
                // with the new. For example, if currMedia were "C:\P\Old Media", "C:\P\Old
                // Media\a.jpg" becomes "C:\P\New Media\a.jpg".
                if (dataService != null)
                {
                    foreach (var m in dataService.Media.GetAll())
                    {
                        if (m.Filename.Contains(currMedia))
                        {
                            var newFileName = m.Filename.Replace(currMedia, newMedia);

                            // NOTE: setting the Filename property performs the move operation only if the resource has been previously loaded
                            m.Filename = newFileName;
                        }
                    }
                }

                // issue an event so the MRU file lists can refresh their card info
                if (FileMruChanged != null)
                {
                    // Raised only when every step above succeeded.
                    FileMruChanged(this, new EventArgs());
                }
            }
            catch (Exception e)

            {
                MessageBox.Show(e.Message,
                    GlobalStrings.PlanRenameDB_UnableToRename,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Finds the one sync project whose FtmFilePath or ProjectFile matches the old path
        /// exactly, sets both fields to the new path and saves. No match gives a default pair with
        /// a null Value, so nothing changes. SingleOrDefault throws if more than one project
        /// matches, and DoRenameFtmDatabase reports that.
        /// </summary>
        private static void UpdateSyncState(string newFile, string oldFile)
        {
            var sp = new SyncProjects(true);
            var found = sp.GetAllProjects().SingleOrDefault(p => (p.Value?.FtmFilePath?.Equals(oldFile) == true) || (p.Value?.ProjectFile?.Equals(oldFile) == true)).Value;
            if (found != null)
            {
                found.FtmFilePath = newFile;
                found.ProjectFile = newFile;
                sp.UpdateProject(found);
                sp.SaveChanges();
            }
        }

        /// <summary>
        /// Handles issuance of the FTM command 'Delete FTM Database'
        /// </summary>
        /// <param name="sender">Who called this.</param>
        /// <param name="e">This call's event arguments.</param>
        [CommandHandler(CommandConstants.CommandDeleteFtmDatabase)]
        public void DeleteFtmDatabase(object sender, EventArgs e)
        {
            // Defaults to the open database when the arguments carry no file name.
            string filename = _currFtmDatabase;
            if (e is FTM.Shared.EventArgs<string>)
            {
                filename = ((FTM.Shared.EventArgs<string>)e).Data;
            }
            DeleteFtmDatabase(filename);

        }

        public void DeleteFtmDatabase(string filename)
        {
            // This compares against Settings.Default.CurrentProject, not _currFtmDatabase. The
            // close runs before the dialog, so it happens even if the user then cancels.
            if (filename == Settings.Default.CurrentProject)
                WorkItem.RootWorkItem.Commands[CommandConstants.CommandCloseFtmDatabase].Execute();

            using (DeleteDialog deleteDlg = new DeleteDialog())
            {
                // if the selected file no longer exists, notify the user and remove it from the MRU list
                if (!File.Exists(filename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.Project_FileNotFound, filename),
                        GlobalStrings.PlanDeleteDB,
                        MessageBoxButtons.OK);
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));
                    return;
                }


                //if database is locked show message and return immediately
                bool isFileLocked = FileIsLocked(filename);
                // A file that cannot be opened exclusively is reported with the already-open
                // message, using only its file name, and nothing is deleted.
                if (isFileLocked)
                {
                    MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileAlreadyOpen, Path.GetFileName(filename)), GlobalStrings.PlanOpenDB_FileAlreadyOpenTitle);
                    return;
                }

                // otherwise, show delete dialog

                deleteDlg.ProjectName = filename;
                Guid projectId;
                deleteDlg.MediaList = GetMediaList(filename, out projectId);
               
                if (DialogResult.OK == deleteDlg.ShowDialog())
                {
                    // Uses the default openNextProject of true, so deleting the open project can
                    // open the first MRU entry afterwards.
                    DoDeleteFtmDatabase(filename, projectId, deleteDlg.FileList);
                }
            }
        }

        /// <summary>
        /// Sends the database and related files to the recycle bin, updates the MRU list and
        /// optionally opens another project. Errors show a message box instead of propagating.
        /// </summary>
        internal void DoDeleteFtmDatabase(string ftmFilename, Guid projectId, List<string> attachedFileList, bool openNextProject = true)
        {
            bool reopenCurrent = false;

            // The open database is closed before anything is recycled. reopenCurrent then records
            // that it was open, which later decides whether to open the next project.
            if (ftmFilename == _currFtmDatabase) reopenCurrent = true;

            if (reopenCurrent)
                WorkItem.RootWorkItem.Commands[CommandConstants.CommandCloseFtmDatabase].Execute();

            try
            {

                // if the selected file no longer exists, notify the user and remove it from the MRU list
                if (!File.Exists(ftmFilename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.FileDoesNotExistItWillBeRemovedFromTheMyprojectsList, ftmFilename),
                        GlobalStrings.DeleteProject,
                        MessageBoxButtons.OK);
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(ftmFilename));
                    if (FileMruChanged != null)
                    {
                        FileMruChanged(this, new EventArgs());
                    }
                    return;
                }

                // The related-file cleanup below runs only if the database file is gone after this
                // call. If it still exists, nothing else happens and the MRU list is not touched.
                ShellUtils.Recycle(ftmFilename);
                
                //delete the database
                FileInfo ftmfile = new FileInfo(ftmFilename);

                if (!ftmfile.Exists)
                {
                    // delete the import.log file
                    foreach (var logFile in ftmfile.Directory.GetFiles("*.import.log"))
                    {
                        var fullPath = logFile.FullName;
                        if (!File.Exists(fullPath.Replace(".import.log", "")))
                        {
                            ShellUtils.Recycle(fullPath);
                        }
                    }

                    // For "Smith.ftm" the pattern is "*Smith.*.xml", which matches a file such as
                    // "Smith.2.xml".
                    foreach (var snapshotFile in ftmfile.Directory.GetFiles("*" + Path.GetFileNameWithoutExtension(ftmFilename) + ".*.xml"))
                    {
                        ShellUtils.Recycle(snapshotFile.FullName);
                    }

                    // If the registered sync service is a SyncManager, its sync data for this
                    // project is removed using the state read from the mappings database. Any
                    // failure is ignored.
                    var existingTransformationSet = WorkItem.RootWorkItem.Services.Get<ISyncService>(true) as SyncManager;
                    if (existingTransformationSet != null)
                    {
                        try
                        {
                            var syncState = SyncManager.GetCurrentState(FileUtils.GetSyncMappingsDbFilePath(ftmFilename));
                            existingTransformationSet?.DeleteDatabase(ftmFilename, projectId, syncState);
                        }
                        catch { /* Ignore if old state is invalid or old set was removed. */ }
                    }

                    // delete the temp file
                    string tmpFile = ftmFilename.Substring(0, ftmFilename.LastIndexOf(".")) + ".tmp";
                    if (File.Exists(tmpFile))
                    {
                        ShellUtils.Recycle(tmpFile);
                    }

                    // delete all the attached media    
                    if (attachedFileList != null && attachedFileList.Count > 0)
                    {
                        var po = new ParallelOptions();
                        // Attached files are recycled in parallel. A failure in any of them
                        // surfaces as an exception, which the catch below reports.
                        Parallel.ForEach(attachedFileList, po, file =>
                        {
                            ShellUtils.Recycle(file);
                        });
                    }

                    // remove the media directory
                    var mediaDir = ftmFilename.Substring(0, ftmFilename.LastIndexOf(".")) + " Media";
                    // Recycled only when it holds no files. Subdirectories are not counted.
                    if (Directory.Exists(mediaDir) && Directory.GetFiles(mediaDir).Length == 0)
                    {
                        ShellUtils.Recycle(mediaDir);
                    }

                    // remove the file from the MRU list and issue an event
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(ftmFilename));
                    if (FileMruChanged != null)
                    {
                        FileMruChanged(this, new EventArgs());
                    }

                    // Opens the first MRU entry only when the caller allows it, the deleted file
                    // was the open one, and entries remain.
                    if (openNextProject && (reopenCurrent && (Settings.Default.MRU.Count > 0)))
                    {
                        OpenFtmDatabase(Settings.Default.MRU[0].Filename);
                    }
                }
            }
            catch (Exception e)

            {
                MessageBox.Show(e.Message,
                    GlobalStrings.PlanDeleteDB_UnableToDelete,
                    MessageBoxButtons.OK, MessageBoxIcon.Hand);
            }
        }

        /// <summary>
        /// Tries an exclusive read open. An IOException means another handle holds the file.
        /// OpenOrCreate creates an empty file if none exists, which is why callers check
        /// File.Exists first. Exceptions other than IOException propagate.
        /// </summary>
        public bool FileIsLocked(string strFullFileName)
        {
            bool isFileLocked = false;
            try
            {
                File.Open(strFullFileName, FileMode.OpenOrCreate, FileAccess.Read, FileShare.None).Close();
            }
            catch (IOException)
            {
                isFileLocked = true;
            }

            return isFileLocked;
        }

        #endregion Commands
        #region Public Functions

        /// <summary>
        /// Gets the new project panel
        /// </summary>
        /// <returns></returns>
        internal PlanNewProjectPanel GetNewProjectPanel()
        {
            if (_newProjectPanel == null)
            {
                _newProjectPanel = WorkItem.Items.AddNew<PlanNewProjectPanel>();
                _newProjectPanel._mainPanel = View as PlanMainPanelView;
            }
            return _newProjectPanel;
        }

        /// <summary>
        /// Returns the absolute path to the currently open FTM database.
        /// </summary>
        /// <returns>The file name.</returns>
        internal string CurrentlyOpenDatabaseFile()
        {
            return _currFtmDatabase;
        }

        internal Control GetProjectWelcomePanel()
        {
            // Built once, as a WinForms host around a WPF header control with auto size and a
            // white background.
            if (_projectWelcomePanel == null)
            {
                _projectWelcomePanel = new ElementHost();
                PlanWorkspaceImageHeaderControl userControl = new PlanWorkspaceImageHeaderControl();
                _projectWelcomePanel.Child = userControl;
                _projectWelcomePanel.AutoSize = true;
                _projectWelcomePanel.BackColor = Color.White;
                _projectWelcomePanel.ResumeLayout(false);
            }
            return _projectWelcomePanel;
        }

        internal PlanProjectSummaryContainerControl GetProjectSummaryPanel()
        {
            if (_projectSummaryPanel == null)
            {
                _projectSummaryPanel = WorkItem.Items.AddNew<PlanProjectSummaryContainerControl>();
            }
            return _projectSummaryPanel;
        }

        internal PlanProjectHistoryPanel GetProjectHistoryPanel()
        {
            if (_projectHistoryPanel == null)
            {
                _projectHistoryPanel = WorkItem.Items.AddNew<PlanProjectHistoryPanel>();
            }
            return _projectHistoryPanel;
        }

        internal PlanProjectTasksPanel GetProjectTasksPanel()
        {
            if (_projectTasksPanel == null)
            {
                _projectTasksPanel = WorkItem.Items.AddNew<PlanProjectTasksPanel>();
            }
            return _projectTasksPanel;
        }


        internal PlanProjectMruPanel GetProjectMruPanel()
        {
            if (_projectMruPanel == null)
            {
                _projectMruPanel = WorkItem.Items.AddNew<PlanProjectMruPanel>();

            }
            return _projectMruPanel;
        }

        /// <summary>
        /// Returns null for an empty MRU list, not an empty dictionary. Entries are keyed by
        /// LastAccessed, so two entries with the same time make Add throw.
        /// </summary>
        internal Dictionary<DateTime, string> GetMruList()
        {
            Dictionary<DateTime, string> mruList = null;
            if (Settings.Default.MRU.Count > 0)
            {
                mruList = new Dictionary<DateTime, string>(Settings.Default.MRU.Count);
                foreach (var i in Settings.Default.MRU)
                {
                    mruList.Add(i.LastAccessed, i.Filename);
                }
            }
            return mruList;
        }

        /// <summary>
        /// Lists the files in the project's media folder and reads the project id. The id comes
        /// from the already-loaded storage when the file is the open database, or from a new
        /// storage provider otherwise. A BadImageFormatException while reading the id leaves
        /// Guid.Empty and still returns the list. Any other failure shows an error dialog and
        /// returns null.
        /// </summary>
        internal IList<string> GetMediaList(string ftmFilename, out Guid projectId)
        {
            projectId = Guid.Empty;
            List<string> fileList;
            try
            {
                String mediaDir = StorageProvider.GetMediaDirectory(ftmFilename);

                //if the media directory exists, try to build a list of media files
                if (Directory.Exists(mediaDir))
                {
                    // Lists only the folder's top-level files; subfolders are not searched.
                    fileList = Directory.EnumerateFiles(mediaDir).ToList();
                }
                else
                {
                    fileList = new List<string>();
                }

                //also try to get the project id from the DD database
                try
                {
                    IFtmFileDatabase ddDB = null;

                    if (ftmFilename != _currFtmDatabase)
                    {
                        var factory = DbProviderFactory.GetFactoryForFile(ftmFilename);
                        ddDB = factory.CreateStorageProvider(ftmFilename);
                    }
                    else
                    {
                        ddDB = ((DataManager)WorkItem.Services.Get<IDataService>()).NextDB.Storage;
                    }

                    projectId = ddDB.GetProjectId();                    
                }
                catch (BadImageFormatException) { }
            }
            catch (Exception e)
            {
                // The error box has a single Close button and shows the exception message without
                // detail text.
                var msbx = CustomMessageBox.CreateMessageBox(
                    GlobalStrings.PlanDeleteDB_UnableToGetMediaList,
                    e.Message, 
                    "", MessageBoxImage.Error,
                    new[]
                    {
                        new CustomMessageBox.ButtonInfo(
                            GlobalStrings.Close,
                            (d) => d.Close()
                            )
                    },
                    0);
                msbx.ShowDetailedText = false;
                msbx.MessageFontSize = 12;
                msbx.ShowDialog();
                return null;
            }
            return fileList;
        }



        internal Endpoint getURL(Location location)
        {
            // Synchronous locator lookup, unlike the callback form used in RefreshDashboard.
            return WorkItem.Services.Get<ILocatorService>(true).GetEndpoint(location);
        }

        internal void SavedPublicationsUpdated()
        {
            if (SavedPublicationChanged != null)
            {
                // Subscribers get null instead of EventArgs.Empty.
                SavedPublicationChanged(this, null);
            }
        }

        /// <summary>
        /// Shows the login dialog when a connection is available.
        /// </summary>
        internal void Login()
        {
            // When offline, shows the no-internet dialog and never reaches the login calls.
            if (WorkItem.Services.Get<IConnectionManager>(true).ConnectionState != ConnectionState.Connected)
            {
                // there is no point in trying to log in if there is no connection.
                CustomMessageBox.ShowUnifiedNoInternetDialog();
                return;
            }
            // The login dialog is enabled before Login is called.
            FTMSecurity.EnableLoginDialog();
            FTMSecurity.Login(false);
        }

        internal void Logout()
        {
            // The login dialog is disabled before logging out.
            FTMSecurity.DisableLoginDialog();
            FTMSecurity.Logout();
        }
        #endregion Public Functions

        #region Private Functions
        /// <summary>
        /// The numeric values are the ids GetLocationByID accepts. Any other id maps to an empty
        /// address.
        /// </summary>
        private enum PLNDashboardLocationID
        {
            kPLNDashboardLocationIDRoot = 1,
            kPLNDashboardLocationIDAccount = 2,
            kPLNDashboardLocationIDTrees = 3,
            kPLNDashboardLocationIDCommunity = 4,
            kPLNDashboardLocationIDMessages = 5,
            kPLNDashboardLocationIDMessageBoards = 6,
            kPLNDashboardLocationIDConnectActivity = 7,
            kPLNDashboardLocationIDRecentActivity = 8,
        };

        /// <summary>
        /// Attached in OnViewSet only when the sync service exists. The button is disabled while a
        /// sync runs and enabled again when it ends.
        /// </summary>
        private void SyncSrv_OnSyncBegin()
        {
            View.DisableAncesrtyLoginButton(true);
        }
        private void SyncSrv_OnSyncEnd()
        {
            View.DisableAncesrtyLoginButton(false);
        }
        #endregion Private Functions
    }
}
