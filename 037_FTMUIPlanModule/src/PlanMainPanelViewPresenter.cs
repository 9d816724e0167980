/*
 * Drives the plan workspace: a browser-hosted dashboard, lazily created project panels, and the
 * commands that open, restore, import, export, rename and delete tree files. Composite UI event
 * subscriptions and command handlers call into it. Opening, renaming and deleting talk to the
 * close command through the root work item State key "CommandExecutionResult": it is set to true,
 * the command runs, and the value is read back. Dashboard refreshes run on background tasks
 * chained through _refreshDashboardTask, and the dashboard data getters return null at once and
 * send JSON back later with BeginInvoke. AlbumWalk gallery items are downloaded under a progress
 * dialog into tap files cached by server id in _cachedTaps, then passed to the MediaNewMedia
 * command through work item state.
 */
using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Forms;
using System.Windows.Forms.Integration;
using System.Windows.Interop;
using FTM.Connectivity;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.NextDB;
using FTM.Import;
using FTM.Services;
using FTM.Shared;
using FTM.Shared.AlbumWalk;
using FTM.Shared.AlbumWalk.Interfaces;
using FTM.Shared.AlbumWalk.SerializationModels;
using FTM.Shared.Controls;
using FTM.Shared.Controls.WinForm;
using FTM.Shared.Services;
using static FTM.Shared.Utils;
using FTM.Sync.Manager;
using FTM.Sync.Shared;
using FTM.UI.Common;
using FTM.UI.Common.AlbumWalkGallery;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Common.ResourceCenter;
using FTM.UI.Common.Services;
using FTM.UI.CustomMessageBoxes;
using FTM.UI.Extra;
using FTM.UI.PlanModule.SearchManager;
using FTM.UI.PlanModule.Views;
using FTM.UI.PlanModule.Views.PlanProjectTabView;
using FTM.UI.PlanModule.Views.PlanProjectWelcomePanel;
using FTM.UI.PlanModule.Views.TreeDashBoard.View;
using FTM.UI.PlanModule.Views.TreeDashBoard.Helpers;
using FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared.LocationConfiguration;
using Newtonsoft.Json;
using Sync.SMK;
using Sync.SMK.AlbumWalk;
using WebServiceProxies;
using WebServiceProxies.API3.Exception;
using WebServiceProxies.API3.ServiceProvider;
using Point = System.Drawing.Point;
using System.Web;
using Application = System.Windows.Forms.Application;
using MessageBox = System.Windows.Forms.MessageBox;
using IWin32Window = System.Windows.Forms.IWin32Window;

namespace FTM.UI.PlanModule
{
    using System.ComponentModel;
    using System.Diagnostics;

    using FTM.Data;
    using FTM.Shared;
    using FTM.Shared.AlbumWalk;
    using FTM.UI.Common;
    using FTM.UI.CustomMessageBoxes;
    using static FTM.Shared.Utils;

    using Microsoft.Practices.CompositeUI;
    using Microsoft.Practices.CompositeUI.Commands;
    using Microsoft.Practices.CompositeUI.EventBroker;
    using Microsoft.Practices.SmartClient.Library;
    using Microsoft.Practices.SmartClient.Library.Commands;

    using TaldaTor.Shared.Interfaces;
    using Settings = FTM.Shared.Settings;

    public class PlanMainPanelViewPresenter : Presenter<IPlanMainPanelView>
    {
        /// <summary>
        /// Integer ids that GetLocationByID accepts from callers and maps to site URLs. Values run
        /// from 1 to 8, and any other integer matches no case.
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
            kPLNDashboardLocationIDRecentActivity = 8
        }

        /// <summary>
        /// Full path of the tree file currently open, or null when none is open.
        /// OnFtmDatabaseOpened sets it and OnFtmDatabaseClosed clears it, and open, rename and
        /// delete compare against it to decide whether the file must be closed first.
        /// </summary>
        private string _currFtmDatabase;

        /// <summary>
        /// Created on first request by GetProjectWelcomePanel and reused after that, like the other
        /// panel fields below.
        /// </summary>
        private ElementHost _projectWelcomePanel;

        private PlanProjectSummaryContainerControl _projectSummaryPanel;

        private PlanNewProjectPanel _newProjectPanel;

        private PlanProjectMruPanel _projectMruPanel;

        private PlanProjectHistoryPanel _projectHistoryPanel;

        private PlanProjectTasksPanel _projectTasksPanel;

        private PlanProjectTabView _projectTabView;

        private DashboardView _dashboard;

        /// <summary>
        /// Created the first time OpenTreeDashBoard runs and kept for the presenter's lifetime.
        /// Hide and rename only talk to it when it exists.
        /// </summary>
        private TreeDashBoardWindow _treeDashBoardWindow;

        /// <summary>
        /// Starts as an already completed task, so the first RefreshDashboard call starts work
        /// right away instead of queuing behind nothing.
        /// </summary>
        private Task _refreshDashboardTask = Task.CompletedTask;

        /// <summary>
        /// Last known sign-in state for FTMSecurity. HandleUserLoggedIn compares incoming events
        /// against it so an unchanged state does not reload the dashboard.
        /// </summary>
        private bool _isLoggedInToFenbera;

        /// <summary>
        /// Which search service the most recent login control reported. It selects the branch in
        /// HandleUserLoggedIn.
        /// </summary>
        private SearchService _controlLogin_SearchService;

        /// <summary>
        /// Maps a tap file server id to the local path of its downloaded .tap file. It is rebuilt
        /// from the download folder when the gallery opens, added to by downloads, and read by
        /// DownloadStoryItemAsTapFile to skip files already on disk.
        /// </summary>
        private readonly IDictionary<string, string> _cachedTaps = new Dictionary<string, string>();

        /// <summary>
        /// Key under which RecycleFile stores the failing path in Exception.Data, so
        /// HandleSharingViolationError can name the locked file.
        /// </summary>
        private const string ExceptionDataFilePathKey = "FTM_FilePath";

        /// <summary>
        /// Wrapped in Lazy so the resource center window is built only when it is first shown, and
        /// only once.
        /// </summary>
        private Lazy<ResourceCenterWindow> _resourceCenterWindow;

        [EventPublication("GlobalRefresh", PublicationScope.Global)]
        public event EventHandler<EventArgs> GlobalRefresh;

        [EventPublication("FileMruChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs> FileMruChanged;

        [EventPublication("MediaSelected", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaSelected;

        /// <summary>
        /// Raises GlobalRefresh with null event args, so subscribers must not dereference the args.
        /// If nobody subscribed, nothing happens.
        /// </summary>
        public void DoGlobalRefresh()
        {
            if (this.GlobalRefresh != null)
            {
                this.GlobalRefresh(this, null);
            }
        }

        protected override void OnViewSet()
        {
            // Adding through WorkItem.SmartParts lets the container build the view and inject its
            // dependencies before it is shown in the dashboard workspace.
            this._dashboard = WorkItem.SmartParts.AddNew<DashboardView>();

            this._dashboard.BackColor = System.Drawing.Color.Transparent;
            this.View.DashboardWorkspace.Show(this._dashboard);
            // Forces the control's handle into existence. The background getters below check
            // IsHandleCreated before BeginInvoke, and without a handle their results would be
            // silently dropped.
            this._dashboard.CreateControl();
            ((WebBrowser)_dashboard.Browser).IsWebBrowserContextMenuEnabled = false;

            // Back-reference so the dashboard view can call GetLocationByID, GetTreeList and the
            // other public members of this presenter.
            this._dashboard.Presenter = this;

            var syncService = WorkItem.Services.Get<IWorkingSyncService>();
            // The login button is disabled for the length of a sync through these two handlers. If
            // the service is absent, no sync events are wired.
            if (syncService != null)
            {
                syncService.OnSyncBegin += SyncSrv_OnSyncBegin;
                syncService.OnSyncEnd += SyncSrv_OnSyncEnd;
            }

            // Snapshot of the sign-in state, taken before the first refresh, so that a later
            // UserLoggedIn event reporting the same state can be ignored.
            this._isLoggedInToFenbera = WebServiceProxies.FTMSecurity.IsLoggedIn;

            this.RefreshDashboard();

        }

        [EventSubscription("ControlLogin_SearchService", ThreadOption.UserInterface)]
        public void HandleControlLogin_SearchService(object sender, EventArgs<SearchService> e)
        {
            _controlLogin_SearchService = e.Data;
        }

        [EventSubscription("UserLoggedIn", ThreadOption.UserInterface)]
        public void HandleUserLoggedIn(object sender, EventArgs<bool> args)
        {
            // Events this presenter raised itself are ignored. For services other than Fenbera
            // the dashboard always reloads. For Fenbera it reloads only when the signed-in state
            // actually changes. The user name is shown only for Fenbera and FamilySearch.
            if (this != sender)
            {
                if (this._controlLogin_SearchService != SearchService.Fenbera)
                {
                    this.View.UpdateDashboard();
                }
                else if (this._isLoggedInToFenbera != args.Data)
                {
                    this._isLoggedInToFenbera = args.Data;
                    this.View.UpdateDashboard();
                }
                if (this._controlLogin_SearchService == SearchService.Fenbera)
                {
                    // The user name comes from whichever service's credentials match the reporting
                    // control. For any other service the view's logged-in state is left untouched.
                    this.View.UpdateLoggedInState(args.Data, WebServiceProxies.FTMSecurity.GetCredentials().UserName.UserName, this._controlLogin_SearchService);
                }
                else if (this._controlLogin_SearchService == SearchService.FamilySearch)
                {
                    this.View.UpdateLoggedInState(args.Data, WebServiceProxies.FamilySearch.FamilySearchSecurity.GetCredentials().UserName.UserName, this._controlLogin_SearchService);
                }
            }
            
        }   

        [EventSubscription("DashboardOptionsChanged", ThreadOption.UserInterface)]
        public void DashboardOptionsChanged(object sender, EventArgs args)
        {
            View.UpdateDashboard();
        }

        /// <summary>
        /// Runs the shared "DashboardOptions" command. When the options change, the
        /// DashboardOptionsChanged subscription above updates the view.
        /// </summary>
        internal void InvokeDashboardOptions()
        {
            WorkItem.Commands["DashboardOptions"].Execute();
        }

        /// <summary>
        /// Refreshes never overlap. If the previous refresh is still running, the new one is
        /// chained with ContinueWith and runs after it, whether the earlier one succeeded or
        /// faulted. Otherwise a fresh thread-pool task starts. Either way RefreshDashboardInternal
        /// runs off the UI thread.
        /// </summary>
        internal void RefreshDashboard()
        {
            this._refreshDashboardTask = this._refreshDashboardTask.IsCompleted
                                             ? Task.Run((Action)this.RefreshDashboardInternal)
                                             : this._refreshDashboardTask.ContinueWith(
                                                 task => { this.RefreshDashboardInternal(); });
        }

        /// <summary>
        /// Builds a query string from the saved dashboard option flags and counts, then asks the
        /// locator service for the dashboard endpoint with that query as the payload and browses to
        /// the result. Nothing happens while the connection manager reports anything other than
        /// Connected.
        /// </summary>
        private void RefreshDashboardInternal()
        {
            var connectionManager = this.WorkItem.Services.Get<IConnectionManager>(true);
            if (connectionManager.ConnectionState == ConnectionState.Connected)
            {
                _dashboard.Wait(true);

                // The saved integer is read as a DashboardOptions bit set. Each flag below becomes
                // a 1 or 0 parameter.
                var options = (DashboardOptions)Properties.Settings.Default.DashboardOptionFlags;

                var args = new StringBuilder();


                if (WebServiceProxies.FTMSecurity.IsLoggedIn)
                {
                    // Example: if only ShowTrees and ShowLinks are set and DashboardTreeCount is
                    // 10, the query starts "?ss=0&xs=0&st=1&xt=0&tc=10" and later carries
                    // "&sl=1&xl=0".
                    args.AppendFormat("?ss={0}", (options & DashboardOptions.ShowSubs) == DashboardOptions.ShowSubs ? 1 : 0);
                    args.AppendFormat("&xs={0}", (options & DashboardOptions.ExpandSubs) == DashboardOptions.ExpandSubs ? 1 : 0);
                    args.AppendFormat("&st={0}", (options & DashboardOptions.ShowTrees) == DashboardOptions.ShowTrees ? 1 : 0);
                    args.AppendFormat("&xt={0}", (options & DashboardOptions.ExpandTrees) == DashboardOptions.ExpandTrees ? 1 : 0);
                    args.AppendFormat("&tc={0}", Properties.Settings.Default.DashboardTreeCount);
                    args.AppendFormat("&sac={0}", (options & DashboardOptions.ShowCommunity) == DashboardOptions.ShowCommunity ? 1 : 0);
                    args.AppendFormat("&xac={0}", (options & DashboardOptions.ExpandCommunity) == DashboardOptions.ExpandCommunity ? 1 : 0);
                    args.AppendFormat("&acc={0}", Properties.Settings.Default.DashboardCommunityCount);
                    args.AppendFormat("&smc={0}", (options & DashboardOptions.ShowConnect) == DashboardOptions.ShowConnect ? 1 : 0);
                    args.AppendFormat("&xmc={0}", (options & DashboardOptions.ExpandConnect) == DashboardOptions.ExpandConnect ? 1 : 0);
                    args.AppendFormat("&mcc={0}", Properties.Settings.Default.DashboardConnectCount);
                    args.AppendFormat("&sf={0}", (options & DashboardOptions.ShowFeeds) == DashboardOptions.ShowFeeds ? 1 : 0);
                    args.AppendFormat("&xf={0}", (options & DashboardOptions.ExpandFeeds) == DashboardOptions.ExpandFeeds ? 1 : 0);
                    args.AppendFormat("&fc={0}", Properties.Settings.Default.DashboardFeedsCount);
                }
                else
                {
                    // When signed out, every account section is sent as hidden with zero counts,
                    // whatever the saved options say. The link parameters below are still taken
                    // from the options.
                    args.Append("?ss=0&xs=0&st=0&xt=0&tc=0&sac=0&xac=0&acc=0&smc=0&xmc=0&mcc=0&sf=0&xf=0&xf=0&fc=0");
                }


                args.AppendFormat("&sl={0}", (options & DashboardOptions.ShowLinks) == DashboardOptions.ShowLinks ? 1 : 0);
                args.AppendFormat("&xl={0}", (options & DashboardOptions.ExpandLinks) == DashboardOptions.ExpandLinks ? 1 : 0);

                // The background colour is the control colour scaled to 90 percent with alpha 0,
                // and the cast truncates. For example, R=255, G=100, B=50 becomes 229, 90, 45.
                System.Drawing.Color tileColor = Shared.Settings.Default.ControlColor;
                var bgColor = System.Drawing.Color.FromArgb(
                    0,
                    (int)(tileColor.R * 0.9),
                    (int)(tileColor.G * 0.9),
                    (int)(tileColor.B * 0.9)
                    );

                // Colours are sent as signed ARGB integers from Color.ToArgb, so values with a
                // high alpha appear as negative numbers in the query.
                args.AppendFormat("&bkc={0}", Shared.Settings.Default.ControlColor.ToArgb());
                args.AppendFormat("&bklc={0}", Shared.Settings.Default.ControlLightColor.ToArgb());
                args.AppendFormat("&bgc={0}", bgColor.ToArgb());
                args.AppendFormat("&brc={0}", Shared.Settings.Default.ControlDarkDarkColor.ToArgb());
                args.AppendFormat("&txc={0}", Shared.Settings.Default.ControlTextColor.ToArgb());

                var locator = this.WorkItem.Services.Get<ILocatorService>(true);
                try
                {
                    // The query text is sent as UTF-8 bytes. The callback browses only on success
                    // but always clears the wait indicator, so a failed lookup does not leave the
                    // dashboard spinning.
                    locator.GetEndpoint(
                        Location.DASHBOARD,
                        Encoding.UTF8.GetBytes(args.ToString()),
                        (success, result) =>
                            {
                                if (success)
                                {
                                    _dashboard.Browse(result);
                                }
                                _dashboard.Wait(false);
                            });
                }
                catch (IOException exIO)
                {
                    // The HResult is masked down to its Win32 error code before comparing. Any
                    // other IOException is swallowed without a message.
                    int errorCode = FileUtils.ErrorCodes.MaskErrorCode(exIO.HResult);

                    //handling for disk full error
                    if ((errorCode == 112) || (errorCode == 39))
                    {
                        // The message box is parented to the first open form, so at least one form
                        // must exist when a disk-full error reaches here.
                        MessageBox.Show((IWin32Window)Application.OpenForms[0], GlobalStrings.NotEnoughSpace, GlobalStrings.Warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                }
            }
        }

        /// <summary>
        /// Unknown ids leave url null and return an empty string rather than throwing. For example,
        /// 3 returns the trees URL and 9 returns "".
        /// </summary>
        public string GetLocationByID(int locationID)
        {
            Uri url = null;

            switch ((PLNDashboardLocationID)locationID)
            {
                case PLNDashboardLocationID.kPLNDashboardLocationIDRoot:
                    url = LocationProvider.Current.FenberaURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDAccount:
                    url = LocationProvider.Current.FenberaAccountURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDTrees:
                    url = LocationProvider.Current.FenberaTreesURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDCommunity:
                    url = LocationProvider.Current.FenberaCommunityURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDMessages:
                    url = LocationProvider.Current.FenberaMessagesURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDMessageBoards:
                    url = LocationProvider.Current.FenberaMessageBoardsURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDConnectActivity:
                    url = LocationProvider.Current.FenberaConnectActivityURL;
                    break;
                case PLNDashboardLocationID.kPLNDashboardLocationIDRecentActivity:
                    url = LocationProvider.Current.FenberaRecentActivityURL;
                    break; 
            }

            return url != null ? url.AbsoluteUri : "";

        }

        /// <summary>
        /// Returns null immediately. The subscription lookup runs on a background task, and its
        /// first entry, serialized as indented JSON, is posted to the dashboard with BeginInvoke.
        /// When there is no subscription, or the dashboard has no handle yet, nothing is posted.
        /// </summary>
        public string GetSubscriptionInfo()
        {
            // Copied to a local so the background task keeps using this dashboard instance even if
            // the field is later reassigned.
            var dashboard = this._dashboard;
            Task.Factory.StartNew(
                () =>
                    {
                        var subscription = WebServiceProxies.FTMSecurity.GetSubscriptionInfo().FirstOrDefault();
                        string subscriptionInfoJson=null;

                        if (subscription != null)
                        {
                            subscriptionInfoJson = JsonConvert.SerializeObject(subscription, Formatting.Indented);
                        }
                        
                        if (subscriptionInfoJson !=null && dashboard.IsHandleCreated)
                        {
                            dashboard.BeginInvoke(new Action<string>(param => dashboard.UpdateSubscriptionWithInfo(param)), subscriptionInfoJson);
                        }

                    });
            return null;
        }

        /// <summary>
        /// Returns null immediately and, when signed in, fetches the account's trees on a
        /// background task, marks which ones have an existing local file, and posts a JSON list of
        /// Title/url/linkStatus entries to the dashboard. When signed out, nothing is fetched or
        /// posted.
        /// </summary>
        public string GetTreeList(int maxCount)
        {
            var dashboard = this._dashboard;

            // Caps the request at 100 trees. For example, 250 becomes 100, while values of 100 or
            // less, including zero or negative ones, pass through unchanged.
            if (maxCount > 100)
            {
                maxCount = 100;
            }

            if (WebServiceProxies.FTMSecurity.IsLoggedIn)
            {
                Task.Factory.StartNew(
                () =>
                {
                    var trees = WebServiceProxies.API3.ServiceProvider.TreeListServiceProviderInstance.Instance
                        .GetListTreeResponse(true, "Date", maxCount)
                        ?.Container?.Trees;

                    var treelist = new List<IDictionary<string, string>>();
                    if (trees != null)
                    {
                        // One project list is loaded per call and searched for every tree, rather
                        // than reloaded per tree.
                        var projects = new SyncProjects(true, false);
                        foreach (var t in trees)
                        {
                            string group = global::Sync.BRATAVO.GidHelper.GetGroup(t.Gid);
                            // Trees whose Gid yields no group are left out of the list entirely.
                            if (!string.IsNullOrEmpty(group))
                            {
                                //filter uploading projects
                                if ((t?.Name?.IndexOf(GlobalStrings.UploadingTreePrefix) ?? 0) != 0)
                                {
                                    bool linkStatus = false;
                                    long treeId = 0;
                                    try
                                    {
                                        // A group that is not numeric becomes -1, so it is still
                                        // listed but can never be linked to a local project.
                                        treeId = Convert.ToInt64(@group);
                                    }
                                    catch
                                    {
                                        treeId = -1;
                                    }
                                    if (treeId > 0)
                                    {
                                        var project = projects.FindProject(treeId);
                                        if (project != null)
                                        {
                                            // The explicit tree file path wins over the project
                                            // file. The tree counts as linked only when the chosen
                                            // path names a file that exists right now.
                                            var projectPath = 
                                                !string.IsNullOrEmpty(project.FtmFilePath)
                                                    ? project.FtmFilePath
                                                    : project.ProjectFile;

                                            if (!string.IsNullOrWhiteSpace(projectPath) && File.Exists(projectPath))
                                                linkStatus = true;
                                        }
                                    }

                                    // Example entry: {"Title":"My Tree","url":<tree URL for group
                                    // 12345>,"linkStatus":"1"} when project 12345 has an existing
                                    // local file.
                                    var item = new Dictionary<string, string>();
                                    item["Title"] = t.Name ?? "";
                                    item["url"] = LocationProvider.Current.GetFenberaURLForTree(group).AbsoluteUri;
                                    item["linkStatus"] = linkStatus ? "1" : "0";
                                    treelist.Add(item);
                                }
                            }
                        }

                    }
                    var treelistStr = (string)null;
                    if (treelist != null)
                    {
                        treelistStr = JsonConvert.SerializeObject(treelist, Formatting.Indented);
                    }

                    if (treelistStr != null)
                    {
                        // Skips the post once the dashboard has been disposed or has no handle,
                        // since BeginInvoke would throw.
                        if (dashboard?.IsDisposed == false &&  dashboard.IsHandleCreated)
                        {
                            dashboard.BeginInvoke(new Action<string>(param => dashboard.UpdateTreeListWithInfo(param)), treelistStr);
                        }
                    }

                });
            }
            return null;
        }

        [EventPublication("OpenFtmFile", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;

        [EventPublication("PublicationUpdatedToDatabase", PublicationScope.Global)]
        public event EventHandler<EventArgs> SavedPublicationChanged;

        [EventSubscription("ConnectivityChanged", ThreadOption.UserInterface)]
        public void OnConnectivityChanged(object sender, ConnectionStateChangedEventArgs e)
        {
            // The dashboard always receives the new state. A reload is started only on reconnect,
            // because RefreshDashboardInternal does nothing while disconnected.
            this._dashboard.ConnectionState = e.CurrentState;

            if (e.CurrentState == ConnectionState.Connected)
            {
                this.RefreshDashboard();
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> e)
        {
            this.View.PreferencesChanged(e.Data);
        }

        [EventSubscription("FtmDatabaseOpened", Thread=ThreadOption.UserInterface)]
        public void OnFtmDatabaseOpened(object sender, EventArgs<string> e)
        {
            // Any open tree dashboard window is hidden before the new tree takes over.
            HideTreeDashBoard(sender, e);

            _currFtmDatabase = e.Data;
            // The path is persisted right away so the next start can find the last opened project.
            Settings.Default.LastOpenedProject = e.Data;
            Settings.Default.TrySave();

            this.View.ProjectOpened();
            this.View.ActivateTab(TabName.ProjectSummary, string.Empty);

            // Called last, after the view has switched to the project summary tab.
            WorkspaceSwitcher.TrySwitchWorkspace(WorkItem);
        }

        [EventSubscription("FtmDatabaseClosed", Thread=ThreadOption.UserInterface)]
        public void OnFtmDatabaseClosed(object sender, EventArgs e)
        {
            // The saved last project is cleared only if it still names the file being closed. If
            // the setting already points elsewhere, it is kept.
            if (_currFtmDatabase == Settings.Default.LastOpenedProject)
            {
                Settings.Default.LastOpenedProject = null;
                Settings.Default.TrySave();
            }

            _currFtmDatabase = null;
            this.View.ProjectClosed();
            this.View.ActivateTab(TabName.NewProject, string.Empty);
        }
        [EventSubscription("DeleteFtmFile", Thread = ThreadOption.UserInterface)]
        public void OnDeleteFtmFile(object sender, EventArgs<(string, bool)> e)
        {
            // The tuple carries the file path and whether its media files should also be offered
            // for deletion.
            var ftmFile = e.Data.Item1;
            var deleteMediaFolder = e.Data.Item2;

            if (!File.Exists(ftmFile))
            {
                WorkItem.Services.Get<IFTMMessageBoxService>().ShowCannotFindTreeFileForDeleteMessage(ftmFile);
                return;
            }

            // The lock probe opens the file exclusively, so a tree open here or in another process
            // is refused before the dialog appears.
            if (this.FileIsLocked(ftmFile))
            {
                ShowFileAlreadyOpenErrorDlg(ftmFile);
                return;
            }

            using (var dlg = new DeleteDialog())
            {
                dlg.ProjectName = ftmFile;
                // Without the media flag, the dialog gets no media list, and DoDeleteFtmDatabase
                // below is told not to touch media.
                if (deleteMediaFolder)
                    dlg.MediaList = GetMediaList(ftmFile);

                // Remove from Project Info tables
                if ((dlg.ShowDialog() == DialogResult.OK) && this.DoDeleteFtmDatabase(ftmFile, dlg.FileList, false, deleteMediaFolder))
                {
                    // Runs only when the user confirmed and the delete reported success.
                    // openNextProject is false here, so no other project is opened afterwards.
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(ftmFile));
                    this.FileMruChanged?.Invoke(this, new EventArgs());
                }
            }
        }

        internal PlanNewProjectPanel GetNewProjectPanel()
        {
            if (this._newProjectPanel == null)
            {
                // Created through WorkItem.Items so the container injects its dependencies. The
                // panel also gets a direct reference to the concrete main view, which is null if
                // the view is some other IPlanMainPanelView.
                this._newProjectPanel = this.WorkItem.Items.AddNew<PlanNewProjectPanel>();
                this._newProjectPanel._mainPanel = this.View as PlanMainPanelView;
            }
            return _newProjectPanel;
        }

        internal string CurrentlyOpenDatabaseFile()
        {
            return this._currFtmDatabase;
        }

        internal Control GetProjectWelcomePanel()
        {
            if (this._projectWelcomePanel == null)
            {
                // The WPF header control is hosted inside a WinForms ElementHost so it can sit
                // among the WinForms panels.
                this._projectWelcomePanel = new ElementHost();
                this._projectWelcomePanel.Child = new PlanWorkspaceImageHeaderControl();
                this._projectWelcomePanel.AutoSize = true;
                this._projectWelcomePanel.BackColor = System.Drawing.Color.White;

                // Applied before layout is resumed so the hosted WPF content updates its cursor
                // correctly from the start.
                ElementHostHelper.FixCursorUpdating( this._projectWelcomePanel );
                this._projectWelcomePanel.ResumeLayout(false);
            }
            return this._projectWelcomePanel;
        }

        internal PlanProjectSummaryContainerControl GetProjectSummaryPanel()
        {
            if (this._projectSummaryPanel == null)
            {
                this._projectSummaryPanel = this.WorkItem.Items.AddNew<PlanProjectSummaryContainerControl>();
            }
            return this._projectSummaryPanel;
        }

        internal PlanProjectHistoryPanel GetProjectHistoryPanel()
        {
            if (this._projectHistoryPanel == null)
            {
                this._projectHistoryPanel = this.WorkItem.Items.AddNew<PlanProjectHistoryPanel>();
            }
            return this._projectHistoryPanel;
        }

        internal PlanProjectTasksPanel GetProjectTasksPanel()
        {
            if (this._projectTasksPanel == null)
            {
                this._projectTasksPanel = this.WorkItem.Items.AddNew<PlanProjectTasksPanel>();
            }
            return this._projectTasksPanel;
        }

        internal PlanProjectMruPanel GetProjectMruPanel()
        {
            if (this._projectMruPanel == null)
            {
                this._projectMruPanel = this.WorkItem.Items.AddNew<PlanProjectMruPanel>();
            }
            return this._projectMruPanel;
        }
        
        /// <summary>
        /// Returns null, not an empty dictionary, when the MRU list is empty, so callers must check
        /// for null. Entries are keyed by last-access time, and Dictionary.Add throws if two MRU
        /// items share the same timestamp.
        /// </summary>
        internal Dictionary<DateTime, string> GetMruList()
        {
            Dictionary<DateTime, string> info = null;

            if (Settings.Default.MRU.Count > 0)
            {
                info = new Dictionary<DateTime, string>(Settings.Default.MRU.Count);
                foreach (var item in Settings.Default.MRU)
                {
                    info.Add(item.LastAccessed, item.Filename);
                }
            }

            return info;
        }

        /// <summary>
        /// Lists only the top-level files of the tree's media directory. A missing directory gives
        /// an empty list. Any error shows an alert and returns null, so callers must handle null
        /// separately from empty.
        /// </summary>
        internal IList<string> GetMediaList(string ftmFilename)
        {
            List<string> files;
            try
            {
                var mediaDir = StorageProvider.GetMediaDirectory(ftmFilename);
                if (Directory.Exists(mediaDir))
                {
                    files = Directory.EnumerateFiles(mediaDir).ToList();
                }
                else
                {
                    files = new List<string>();
                }
            }
            catch (Exception)
            {
                CustomMessageBoxHelper.CreateAlert(
                    WorkItem.Services.Get<IFTMMessageBoxService>(),
                    GlobalStrings.WindowTitleBlank, 
                    GlobalStrings.PlanDeleteDB_UnableToGetMediaList,
                    FTM.Shared.Services.MessageBoxService.Image.Error).ShowDialog();
                return null;
            }
            return files;
        }

        /// <summary>
        /// Passes a null payload to the locator, unlike the dashboard refresh, which sends its
        /// query bytes.
        /// </summary>
        internal FTM.Services.Endpoint getURL(FTM.Services.Location location)
        {
           return this.WorkItem.Services.Get<ILocatorService>(true).GetEndpoint(location, null);
        }

        internal void SavedPublicationsUpdated()
        {
            if (this.SavedPublicationChanged != null)
            {
                this.SavedPublicationChanged(this, null);
            }
        }

        [CommandHandler("FileExport")]
        public void ExportDatabase(object sender, EventArgs e)
        {
            // The export trace event is written before any dialog appears, so it is logged even
            // when the user cancels.
            InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)EventId.Plan_ExportFile, "App.ExportFile");

            var dataService = this.WorkItem.Services.Get<IDataService>();

            // The selection is taken from shared root state and cleared at once, so it is used by
            // this export only and is not carried into a later one.
            IList<IPerson> persons = this.WorkItem.RootWorkItem.State["SelectedPersons"] as IList<IPerson>;
            this.WorkItem.RootWorkItem.State["SelectedPersons"] = null;

            if(Settings.Default.ShowFileProtectionCard)
            {
                using (Views.PlanMainPanelView.FileProtectionCard fileProtectionCard = new Views.PlanMainPanelView.FileProtectionCard())
                {
                    if(fileProtectionCard.ShowDialog() == DialogResult.OK)
                    {
                        // The card's "do not show again" choice is saved only when the card is
                        // closed with OK.
                        Settings.Default.ShowFileProtectionCard = !fileProtectionCard.chkNotShowAgain.Checked;
                    }
                }
            }

            using (var dlg = new ExportDialog(dataService, WorkItem, persons))
            {
                dlg.StartPosition = FormStartPosition.CenterParent;
                dlg.ShowDialog();

                try
                {
                    // Whatever the export did, temp files named after the open tree file plus
                    // ".tmp" and ".out.tmp" are removed. Delete errors are ignored.
                    if(File.Exists(dataService.FileName + ".tmp"))
                        File.Delete(dataService.FileName + ".tmp");

                    if(File.Exists(dataService.FileName + ".out.tmp"))
                        File.Delete(dataService.FileName + ".out.tmp");
                }
                catch (Exception) { }
            }
        }

        [CommandHandler("ImportBooks")]
        public void ImportBooksToDatabase(object sender, EventArgs e)
        {
            // The backup runs only if the setting asks for the warning and the user agrees in it.
            // Declining continues straight to the import.
            if (Settings.Default.ShowBackupWarningDialog && WorkItem.Services.Get<IFTMMessageBoxService>().ShowBackupWarningDialog())
            {
                this.WorkItem.RootWorkItem.Commands["BackupFtmDatabase"].Execute();
            }

            // The dialog receives null if the data service is not a DataManager.
            using (var dlg = new ImportFtwBooksDialog(this.WorkItem.Services.Get<IDataService>() as DataManager))
            {
                dlg.RunImportBooks();

                if (dlg.ImportComplete)
                {
                    // Listeners get a full refresh only after a completed import.
                    this.DoGlobalRefresh();
                }
            }

            // Raised whether or not the import completed.
            this.SavedPublicationsUpdated();
        }

        [CommandHandler("OpenFtmDatabase")]
        public void OpenFtmDatabase(object sender, EventArgs e)
        {
            var ev = e as EventArgs<string>;
            // The command reaches here only with a non-empty path carried in EventArgs<string>.
            // Any other args are ignored.
            if (ev != null && !string.IsNullOrEmpty(ev?.Data))
            {
                var strFullFileName = ev.Data;
                OpenFtmDatabase(strFullFileName);
            }
        }

        /// <summary>
        /// Decides what to do with a file from its name alone. It may raise OpenFtmFile with an
        /// optional path to relink to, start a restore, or switch to the new-project tab and
        /// import. supressMessages hides only the "file does not exist" message; the "already open"
        /// message always shows.
        /// </summary>
        public void OpenFtmDatabase(string ftmFile, bool supressMessages = false, string ftmFileRelink = null)
        {
            // If this is the same file that is already opened, no need to open it
            if (_currFtmDatabase != null && _currFtmDatabase == ftmFile)
            {
                MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileAlreadyOpen, _currFtmDatabase), GlobalStrings.PlanOpenDB_FileAlreadyOpenTitle);
                return;
            }
            
            FileInfo fi = new FileInfo(ftmFile);

            if (!fi.Exists)
            {
                if (!supressMessages)
                    MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileDoesNotExist, ftmFile), GlobalStrings.PlanOpenDB_FileDoesNotExistTitle);
                return;
            }

            // The date cache is cleared before any open, restore or import, so cached date values
            // from the previous tree are not reused.
            FTM.Data.DB.DateExtensions.ClearDateHash();

            OpenAction openAction = OpenActionUtils.GetOpenActionForFile(fi.Name);
            switch (openAction)
            {
                case OpenAction.Open:
                    OpenFtmFile?.Invoke(this, new OpenFtmFileEventArgs(ftmFile, false, ftmFileRelink));
                    break;
                case OpenAction.Restore:
                    // RestoreFileName must be in root state before the restore command runs, since
                    // that is where the path is passed.
                    WorkItem.RootWorkItem.State["RestoreFileName"] = ftmFile;
                    WorkItem.Commands["RestoreFtmDatabase"].Execute();
                    break;
                case OpenAction.Import:
                    // The new-project tab receives the file path first. The import command then
                    // runs with false as its argument.
                    View.ActivateTab(TabName.NewProject, ftmFile);
                    ((MyCommand)WorkItem.RootWorkItem.Commands["ImportNewDatabase"]).Execute(new EventArgs<bool>(false));
                    break;
                case OpenAction.Abort:
                default:
                    return;
            }
        }


        /// <summary>
        /// Reports the outcome to callers that pass CancelEventArgs: Cancel is true when nothing
        /// was opened or restored, or the close before a restore failed.
        /// </summary>
        [CommandHandler("OpenFtmDialog")]
        public void OpenFtmDialog(object sender, EventArgs e)
        {
            var result = this.OpenFtmDialog();

            var eventArgs = e as CancelEventArgs;
            if (eventArgs != null)
            {
                eventArgs.Cancel = !result;
            }
        }

        public bool OpenFtmDialog()
        {
            var _syncSrv = this.WorkItem.Services.Get<IWorkingSyncService>(true);
            var cloudService = this.WorkItem.Services.Get<ISmkCloudTreeUploadService>();
            // If a sync or cloud upload is running and the user does not agree to stop it, nothing
            // is opened and false is returned.
            if (!CheckFileSyncState.CheckSyncAndAskUserToCancel(this.WorkItem, _syncSrv, GlobalStrings.OpenFile, GlobalStrings.CancelUploading_Message, GlobalStrings.StopAndOpen, cloudService))
                return false;

            this.WorkItem.RootWorkItem.Commands["Plan_View"].Execute();

            using (var dlg = new OpenFileDialog())
            {
                dlg.DefaultExt = Settings.Default.ProjectExtension;
                dlg.Filter = GlobalStrings.PlanOpenDialogFileFilter;
                dlg.Title = GlobalStrings.OpenFilePrompt;

                if (this._currFtmDatabase != null)
                {
                    dlg.FileName = "";
                    dlg.InitialDirectory = new FileInfo(this._currFtmDatabase).DirectoryName;
                }
                else
                {
                    dlg.FileName = "";
                    dlg.InitialDirectory = Settings.Default.ProjectExtension;
                }

                if (DialogResult.OK == dlg.ShowDialog())
                {
                    var result = true;

                    // Reached only after a file has been chosen, so cancelling the dialog never
                    // interrupts an upload.
                    CheckFileSyncState.InterruptUploadingToCloudIfCan(cloudService);

                    // Backup files (.ftmb, case-insensitive) are restored. Any other extension
                    // goes through OpenFtmDatabase.
                    if (Path.GetExtension(dlg.FileName).ToLower() == ".ftmb")
                    {
                        // The close command reports failure by setting this state entry to false.
                        // It is seeded true so a close that never touches it counts as success,
                        // and a null value reads as failure.
                        WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
                        WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
                        if (((bool?)WorkItem.RootWorkItem.State["CommandExecutionResult"]).GetValueOrDefault())
                        {
                            WorkItem.RootWorkItem.State["RestoreFileName"] = dlg.FileName;
                            WorkItem.Commands["RestoreFtmDatabase"].Execute();
                        }
                        else
                        {
                            result = false;
                        }
                    }
                    else
                    {
                        OpenFtmDatabase(dlg.FileName);
                    }

                    return result;
                }
            }
            return false;
        }

        [CommandHandler("OpenFtmDatabaseNewWindow")]
        public void OpenFtmDatabaseNewWindow(object sender, EventArgs e)
        {
            if (e is EventArgs<string>)
            {
                var ftmFile = ((EventArgs<string>)e).Data;
               
                OpenFtmDatabaseInNewWindow(ftmFile);
            }

        }
        [CommandHandler("OpenAlbumWalkGallery")]
        public void OpenAlbumWalkGallery(object sender, EventArgs e)
        {
            var galleryDialogViewModel = new AlbumWalkDialogViewModel(this.WorkItem);
            var albumWalkDialog = new AlbumWalkDialog();

            // Centre on screen when the main form is maximized, otherwise centre on the owner.
            albumWalkDialog.WindowStartupLocation = Application.OpenForms[0].WindowState == FormWindowState.Maximized ? WindowStartupLocation.CenterScreen : WindowStartupLocation.CenterOwner;

            // The main WinForms form is made the owner of the WPF dialog, so the dialog stays
            // above it and CenterOwner has a real owner.
            new WindowInteropHelper(albumWalkDialog).Owner = Application.OpenForms[0].Handle;
            albumWalkDialog.DataContext = galleryDialogViewModel;

            //Copy to Cache
            if (Directory.Exists(AlbumWalkUtils.AWTapDownloadPath))
            {
                this._cachedTaps.Clear();
                // Each download subfolder's id is the text after its last underscore, and its
                // first .tap file is the cached file. For example, folder "Story_a1b2" holding
                // "x.tap" gives a1b2 -> x.tap. Folders without a .tap file are skipped.
                foreach (var dir in Directory.GetDirectories(AlbumWalkUtils.AWTapDownloadPath))
                {
                    var mId = dir.Split('_').LastOrDefault();
                    var file = Directory.GetFiles(dir).FirstOrDefault(a => a.EndsWith(".tap"));
                    if(!string.IsNullOrWhiteSpace(mId) && !string.IsNullOrWhiteSpace(file))
                        this._cachedTaps[mId] = file;
                }
            }

            // Entries added during earlier downloads that were not found on disk are kept as well,
            // because the dictionary is cleared only when the download folder exists.
            foreach (var tap in this._cachedTaps)
            {
                galleryDialogViewModel.CachedTaps[tap.Key] = tap.Value;
            }
            galleryDialogViewModel.Load();

            if (albumWalkDialog.ShowDialog() != true)
            {
                //Copy from Cache
                foreach (var tap in galleryDialogViewModel.CachedTaps)
                {
                    this._cachedTaps[tap.Key] = tap.Value;
                }
                return;
            }

            if (galleryDialogViewModel.SelectedGalleryItem == null)
            {
                return;
            }

            // Only the single selected item is imported. Closing with OK and no selection does
            // nothing.
            var items = new [] { galleryDialogViewModel.SelectedGalleryItem };
            //Import selected item
            this.ImportAWItem(items);
        }

        /// <summary>
        /// Turns a gallery item into a download item. An album maps to itself. A story that belongs
        /// to an album maps to that album, with its Taps narrowed to this one story. A story
        /// without an album maps to itself. Anything else gives null.
        /// </summary>
        private static AwTvItem ConvertTo(AWGalleryItemVM galleryItem)
        {
            switch (galleryItem.Type)
            {
                case AWGalleryItemType.Album:
                    var albumItem = galleryItem as AWGalleryAlbumItemVM;
                    if (albumItem != null)
                    {
                        return new AwTvItem(albumItem.AWTapAlbum);
                    }
                    break;
                case AWGalleryItemType.Story:
                    var storyItem = galleryItem as AWGalleryStoryItemVM;
                    if (storyItem != null)
                    {
                        var tvItem = new AwTvItem(storyItem.AWTapData);
                        var album = storyItem.AlbumItem?.AWTapAlbum as AWTapAlbum;
                        if (album != null)
                        {
                            // Overwrites the album's Taps on the shared album object, so
                            // afterwards the album holds only the chosen story.
                            album.Taps = new IAWTapDataJSON[] { tvItem.AWTapData };
                        }
                        if (album == null)
                        {
                            return tvItem;
                        }
                        return new AwTvItem((IAWTapAlbum)album);
                    }
                    break;
            }
            return null;
        }

        private void ImportAWItem(params AWGalleryItemVM[] selectedItems)
        {
            // Items that ConvertTo cannot map are dropped here, so the downloader sees no nulls.
            var itemsToDownload = selectedItems.Select(ConvertTo).Where(a => a != null).ToList();

            IList<string> selectedMediaCat = null;

            var cts = new CancellationTokenSource();

            ProgressDialog progressDlg = null;
            IList<AwTvItem> downloadedItems = null;
            bool showCantDownloadAlert = false;

            // The task is created unstarted, and progressDlg is assigned before it is handed over,
            // so the lambda reads the dialog instance rather than null.
            var tFunc = new Task(async () =>
            {
                var result = await this.ImportAWItemsFromTV(itemsToDownload, progressDlg, cts.Token);

                downloadedItems = result.downloadedItems;
                showCantDownloadAlert = result.showCantDownload;
            });

            progressDlg = new ProgressDialog(GlobalStrings.Download, true, 100, tFunc, new[] { GlobalStrings.Download });
            progressDlg.CanCancel = true;
            // Cancelling the dialog cancels the shared token, which the download loop checks
            // between steps.
            progressDlg.Canceled += (sender, e) => cts?.Cancel();
            progressDlg.ShowDialog();
            progressDlg.Dispose();
            if (showCantDownloadAlert)
            {
                this.DisplayCannotDownloadAlert();
            }

            // Downloaded media are added only when something came back and the user did not
            // cancel.
            if (downloadedItems?.Count > 0 && !cts.IsCancellationRequested)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, (int)EventId.Media_Add, "Media.Add");
                InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync_AlbumWALKPhotoImported, "TVSync.AlbumWALKPhotoImported");

                var workItem = ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
                // The entries written to the active work item's state below are scoped to this
                // using block.
                using (new VolatileState(workItem.State))
                {
                    workItem.RootWorkItem.State["SelectedMediaFiles"] = null;
                    workItem.State["SelectedMediaFromTV"] = downloadedItems;
                    workItem.State["SelectedCategories"] = selectedMediaCat;

                    // The command's status is set from the read-only and cloud login checks right
                    // before it runs, so it reflects the current state.
                    workItem.Commands["MediaNewMedia"].Status = this.CheckCommandStatus();

                    workItem.Commands["MediaNewMedia"].Execute();

                    // The new-media command leaves its created media in root state under
                    // "SelectedMedia". They are then broadcast so other views can select them.
                    var selectedMedia = workItem.RootWorkItem.State["SelectedMedia"] as IList<IMedia>;
                    if (selectedMedia != null)
                    {
                        this.MediaSelected?.Invoke(this, new MediaEventArgs(selectedMedia));
                    }
                }
            }
        }


        /// <summary>
        /// Wraps ImportAwNodes for the progress dialog. On success it waits one second and then
        /// closes the dialog as OK, or as Cancel if a cancel is pending. On any exception,
        /// including cancellation during the wait, it deletes the files downloaded so far, empties
        /// the result and closes the dialog as Cancel.
        /// </summary>
        private async Task<(IList<AwTvItem> downloadedItems, bool showCantDownload)> ImportAWItemsFromTV(IList<AwTvItem> awTvItems, ProgressDialog progressDialog, CancellationToken cancellationToken)
        {
            if (awTvItems == null)
            {
                return (awTvItems: null, showCantDownload: false);
            }

            IList<AwTvItem> result = null;
            bool showCantDownloadAlert = false;

            try
            {
                // Pumps pending UI messages so a click on the dialog's cancel button is processed
                // before the token is checked.
                Application.DoEvents();
                cancellationToken.ThrowIfCancellationRequested();

                var resultImport = await this.ImportAwNodes(awTvItems, progressDialog, cancellationToken);
                result = resultImport.downloadedItems;
                showCantDownloadAlert = resultImport.showCannotDownload;

                await Task.Delay(1000, cancellationToken);
                Application.DoEvents();
                cancellationToken.ThrowIfCancellationRequested();

                progressDialog.DialogResult = progressDialog.IsCancelling ? System.Windows.Forms.DialogResult.Cancel : DialogResult.OK;
            }
            catch
            {
                //Delete cancel downloaded files
                if (result != null)
                {
                    foreach (var i in result)
                    {
                        RemoveNotCompletedFile(i.MediaFilename);
                    }
                    result.Clear();
                }
                progressDialog.DialogResult = System.Windows.Forms.DialogResult.Cancel;
            }
            return (downloadedItems: result, showCantDownload: showCantDownloadAlert);
        }

        /// <summary>
        /// Downloads each album or story in order and returns what finished, plus a flag that asks
        /// for the "cannot download" alert. Cancellation ends the loop quietly with the partial
        /// list. Any other error logs a trace event, sets the flag and also returns the partial
        /// list.
        /// </summary>
        private async Task<(IList<AwTvItem> downloadedItems, bool showCannotDownload)> ImportAwNodes(IList<AwTvItem> awTvItems, IProgressCallback progressDlg, CancellationToken token = default(CancellationToken))
        {
            if (awTvItems == null)
            {
                return (awTvItems: null, showCannotDownload: false);
            }

            var mediaFolder = Path.Combine(WorkItem.Services.Get<IDataService>().MediaDirectory, "Albums");

            progressDlg.SetText(0, GlobalStrings.DownloadingMedia);
            // Each item gets 100 progress units. For example, 3 items give a range of 300, and the
            // position moves to 100, 200 and 300 as each finishes.
            progressDlg.SetRange(0, awTvItems.Count * 100);

            var downloadedItems = new List<AwTvItem>();
            var showCantDownloadAlert = false;

            try
            {
                if (!Directory.Exists(mediaFolder))
                {
                    Directory.CreateDirectory(mediaFolder);
                }

                
                int current = 0;
                foreach (var awTvItem in awTvItems)
                {
                    Application.DoEvents();
                    token.ThrowIfCancellationRequested();

                    if (awTvItem.AWAlbum != null)
                    {
                        var item = await this.DownloadAlbumNode(awTvItem, progressDlg, current, token);
                        downloadedItems.Add(item);
                    }
                    else if (awTvItem.AWTapData != null)
                    {
                        var item = await this.DownloadStoryItemAsTapFile(awTvItem, progressDlg, current, token);
                        downloadedItems.Add(item);
                    }
                    else
                    {
                        // Items that are neither album nor story are skipped without moving the
                        // progress position.
                        continue;
                    }
                    Application.DoEvents();
                    token.ThrowIfCancellationRequested();

                    current++;
                    progressDlg.SetPosition(current * 100);
                }
            }
            catch (OperationCanceledException)
            {

            }
            catch
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, EventId.TVSync_AlbumWALKPhotoImportError, "TVSync.AlbumWALKPhotoImportError");
                showCantDownloadAlert = true;
            }

            return (downloadedItems: downloadedItems, showCannotDownload: showCantDownloadAlert);
        }


        /// <summary>
        /// Fetches the album node to store its custom properties as the item's Payload, then
        /// downloads every child story as a tap file. The album item is returned with its children
        /// updated in place. An absent gallery or a signed-out cloud service throws, which the
        /// caller reports through the cannot-download alert.
        /// </summary>
        private async Task<AwTvItem> DownloadAlbumNode(AwTvItem awTvAlbumItem, IProgressCallback progressDlg, int current, CancellationToken token)
        {
            var cloudService = base.WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (cloudService?.AlbumWalkGallery == null)
            {
                throw new ArgumentNullException("cloudSrv/AlbumWalkGallery does not exist");
            }
            if(!cloudService.IsLoggedIn)
            {
                throw new ArgumentException("cloudSrv does not login");
            }

            //Get payload
            var albumNode= await cloudService.AlbumWalkGallery.GetNodeAsync(awTvAlbumItem.Id, token);
            awTvAlbumItem.Payload = JsonConvert.SerializeObject(albumNode.CustomProperties);
            
            var mediaFolder = Path.Combine(WorkItem.Services.Get<IDataService>().MediaDirectory, "Albums");
            if (!Directory.Exists(mediaFolder))
                Directory.CreateDirectory(mediaFolder);

            //Download children node
            foreach (var storyItem in awTvAlbumItem.ChildrenItems)
            {
                var downStoryItem = await this.DownloadStoryItemAsTapFile(storyItem, progressDlg, current, token);
                // Children are marked with MediaParent 0 after download. The album item itself is
                // what gets added to the result list.
                downStoryItem.MediaParent = 0;
            }
            return awTvAlbumItem;
        }

        /// <summary>
        /// Resolves a story to a local .tap file, reusing the cached path for its server id when
        /// there is one and otherwise building the file through AlbumWalkUtils, with
        /// DownloadMediaTask as the downloader. The chosen path is stored on the item as
        /// MediaFilename.
        /// </summary>
        private async Task<AwTvItem> DownloadStoryItemAsTapFile(AwTvItem awTvStoryItem, IProgressCallback progressDlg, int current, CancellationToken token)
        {
            var cloudService = base.WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (cloudService?.AlbumWalkGallery == null)
            {
                throw new ArgumentNullException("cloudSrv/AlbumWalkGallery does not exist");
            }
            if (!cloudService.IsLoggedIn)
            {
                throw new ArgumentException("cloudSrv does not login");
            }

            if (!this._cachedTaps.TryGetValue(awTvStoryItem.AWTapData.TapFile.ServerId, out var destFile))
            {
                destFile = await AlbumWalkUtils.CreateTapFileFromAWTapData(awTvStoryItem.AWTapData, this.DownloadMediaTask, progressDlg, current, token);
                // A null path from the tap builder is turned into an exception, so the caller
                // treats it as a failed download.
                if (destFile == null)
                {
                    throw new ArgumentNullException();
                }

                // When cancelled after the file was built, the partial file and any cache entry
                // are removed before the cancellation is rethrown, so no half-written tap is
                // reused later.
                if (token.IsCancellationRequested)
                {
                    if (FileUtils.Exists(destFile))
                        FileUtils.Delete(destFile);

                    if (this._cachedTaps.ContainsKey(awTvStoryItem.AWTapData.TapFile.ServerId))
                        this._cachedTaps.Remove(awTvStoryItem.AWTapData.TapFile.ServerId);

                    token.ThrowIfCancellationRequested();
                }
                this._cachedTaps[awTvStoryItem.AWTapData.TapFile.ServerId] = destFile;
            }
            awTvStoryItem.MediaFilename = destFile;

            return awTvStoryItem;
        }

        /// <summary>
        /// Passed to the tap builder as its media downloader. It repeats the service and login
        /// checks because it may run later than the checks in its caller.
        /// </summary>
        private async Task<(bool isDownloaded, bool isFailed)> DownloadMediaTask(IList<(string mediaId, string destFileName, bool isTap)> mediaIds, IProgressCallback progressDlg, int current, CancellationToken token)
        {
            var cloudService = base.WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (cloudService?.AlbumWalkGallery == null)
            {
                throw new ArgumentNullException("cloudSrv/AlbumWalkGallery does not exist");
            }
            if (!cloudService.IsLoggedIn)
            {
                throw new ArgumentException("cloudSrv does not login");
            }
            return await cloudService.AlbumWalkGallery.DownloadMedia(mediaIds, progressDlg, current, token);
        }

        /// <summary>
        /// Deletes a partly downloaded file. Failures are ignored so cleanup of the other files
        /// goes on.
        /// </summary>
        private static void RemoveNotCompletedFile(string destFile)
        {
            try
            {
                if (File.Exists(destFile))
                {
                    File.Delete(destFile);
                }
            }
            catch
            {
            }
        }

        private string CorrectDestinationFileName(string mediaDirectory, string mediaFilename)
        {
            FileInfo destFile = new FileInfo(Path.Combine(mediaDirectory, mediaFilename));

            if (destFile.Exists)
            {
                Action func = () =>
                {
                    destFile = this.RenameFileWithDialog(destFile.FullName);
                };

                var mainPanelView = this.View as PlanMainPanelView;
                if (mainPanelView != null && mainPanelView.InvokeRequired)
                {
                    mainPanelView.Invoke(func);
                }
                else
                {
                    func();
                }
            }

            return destFile?.FullName;
        }

        private void DisplayCannotDownloadAlert()
        {
            CustomMessageBoxHelper.CreateSimpleDialog(
                WorkItem.Services.Get<IFTMMessageBoxService>(),
                GlobalStrings.CannotDownloadFileAlbumWALKTitle,
                GlobalStrings.CannotDownloadFileAlbumWALKMessage)
                .ShowDialog();
        }

        /// <summary>
        /// Keeps asking for a new name until RenameFileDialog accepts it. Each prompt starts from
        /// the original name. Cancel returns null, and any exception falls back to RenameFile's
        /// automatic numbered name.
        /// </summary>
        protected FileInfo RenameFileWithDialog(string fileName)
        {
            try
            {
                string newFileName = fileName;
                while (!RenameFileDialog.IsValidFileName(newFileName))
                {
                    var renameFileDialog = new RenameFileDialog(fileName);
                    using (renameFileDialog)
                    {
                        var result =
                            renameFileDialog.ShowDialog(FTMApplicationContext.Instance.MainForm);
                        if (result == DialogResult.Cancel)
                        {
                            return null;
                        }
                        newFileName = renameFileDialog.FileName;
                    }
                }

                return new FileInfo(newFileName);
            }
            catch
            {
                return this.RenameFile(fileName);
            }
        }
        /// <summary>
        /// Returns the first free name of the form name_N.ext, starting at 1. The original name
        /// itself is never returned. For example, if photo_1.jpg exists and photo_2.jpg does not,
        /// photo_2.jpg is returned.
        /// </summary>
        protected virtual FileInfo RenameFile(string filename)
        {
            var directory = Path.GetDirectoryName(filename);
            var oldFileName = Path.GetFileNameWithoutExtension(filename);
            var extention = Path.GetExtension(filename);
            int index = 1;
            while (true)
            {
                var newFile =
                    new FileInfo(Path.Combine(directory, $"{oldFileName}_{index}{extention}"));
                if (!newFile.Exists)
                {
                    return newFile;
                }

                index += 1;
            }
        }

        /// <summary>
        /// Adding new media is disabled when the data service is not a DataManager, when the tree
        /// is read-only, or when the cloud service is signed out.
        /// </summary>
        private CommandStatus CheckCommandStatus()
        {
            var dataService = WorkItem.Services.Get<IDataService>() as DataManager;
            if (dataService?.IsReadOnly ?? true)
            {
                return CommandStatus.Disabled;
            }

            var cloudService = WorkItem.RootWorkItem.Services.Get<ICloudSyncService>();
            if (!cloudService.IsLoggedIn)
            {
                return CommandStatus.Disabled;
            }
            return CommandStatus.Enabled;
        }

        #region Ribbon Actions
        public void OpenFtmDatabaseInNewWindow(string filename)
        {
            var p = new Process();

            p.StartInfo.FileName = Application.ExecutablePath;
            // The path is quoted so names with spaces reach the new instance as a single argument
            // after /F.
            p.StartInfo.Arguments = string.Format("/F \"{0}\"", filename);
            p.StartInfo.WindowStyle = ProcessWindowStyle.Normal;
            try
            {
                // Start failures are swallowed, so no window appears and no message is shown.
                p.Start();
            }
            catch (System.Exception)
            {
            }
            
        }

        [CommandHandler("OpenTreeDashBoard")]
        public void OpenTreeDashBoard(object sender, EventArgs e)
        {
            var needAutoSize = false;
            // needAutoSize marks that the window was created in this call. Only a reused window
            // gets an explicit Update, because a new view model has just loaded.
            if (this._treeDashBoardWindow == null)
            {
                var treeBoardViewModel = new TreeDashBoardViewModel(this.WorkItem);
                this._treeDashBoardWindow = new TreeDashBoardWindow()
                {
                    DataContext = treeBoardViewModel
                };

                // The main WinForms form becomes the owner of the WPF window, and the view model
                // gets a WinForms-compatible handle for any dialogs it opens.
                new WindowInteropHelper(this._treeDashBoardWindow).Owner = Application.OpenForms[0].Handle;
                treeBoardViewModel.ThisWin32Window = this._treeDashBoardWindow.GetIWin32Window();
                needAutoSize = true;
            }

            var viewModel = this._treeDashBoardWindow.DataContext as TreeDashBoardViewModel;

            if (viewModel == null)
            {
                return;
            }

            // Callers can ask for a particular dashboard view by putting a TreeDashBoardView value
            // in root state before running the command. Any other value falls through to a plain
            // update.
            var type = WorkItem.RootWorkItem.State["TreeDashBoardView"];

            if (type is TreeDashBoardViewModel.TreeDashBoardView)
            {
                var view = (TreeDashBoardViewModel.TreeDashBoardView) type;
                viewModel.SwitchToView(view);
            }
            else if (!needAutoSize)
            {
                viewModel.Update();
            }
            viewModel.OnShowDialogRequest();
        }

        [CommandHandler("HideTreeDashBoard")]
        public void HideTreeDashBoard(object sender, EventArgs e)
        {
            var viewModel = this._treeDashBoardWindow?.DataContext as TreeDashBoardViewModel;
            viewModel?.OnHideRequest();
        }

        #region ResourceCenter

        [CommandHandler("OpenResourceCenter")]
        public void OpenResourceCenter(object sender, EventArgs e)
        {
            if (this._resourceCenterWindow == null)
            {
                this._resourceCenterWindow = new Lazy<ResourceCenterWindow>(this.CreateResourceCenterWindow);
            }

            // An already visible window is brought forward. Show is then called in every case with
            // a callback that activates the window again.
            if (this._resourceCenterWindow.Value.IsVisible)
            {
                this._resourceCenterWindow.Value.Activate();
            }

            this._resourceCenterWindow.Value.Show(
                Application.OpenForms[0],
                () =>
                    {
                        this._resourceCenterWindow.Value.Activate();
                    });
        }

        private ResourceCenterWindow CreateResourceCenterWindow()
        {
            var newWindow = new ResourceCenterWindow(this.WorkItem.Services.Get<IConnectionManager>());
            // Lets a modeless WPF window hosted by a WinForms application receive keyboard input
            // correctly.
            ElementHost.EnableModelessKeyboardInterop(newWindow);
            return newWindow;
        }

        #endregion // ResourceCenter

        #region MyProjects...
        [CommandHandler("RenameFtmDatabase")]
        public void RenameFtmDatabase(object sender, EventArgs e)
        {
            // Defaults to the open tree, which may be null when no tree is open, unless the
            // command carries a path in EventArgs<string>.
            var filename = _currFtmDatabase;
            if (e is EventArgs<string>)
            {
                filename = ((EventArgs<string>)e).Data;
            }

            this.RenameFtmDatabase(filename);
        }

        public void RenameFtmDatabase(string filename)
        {
            using (var renameDialog = new RenameDialog())
            {
                // Read before the dialog runs so the comparison below uses the path that was open
                // when the rename began.
                var currFile = this._currFtmDatabase; // Need to save this

                if (!File.Exists(filename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.Project_FileNotFound, filename), GlobalStrings.PlanRenameDB, MessageBoxButtons.OK);
                    // A file that no longer exists is also removed from the recent-files list, so
                    // it stops being offered.
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));
                    return;
                }
              
                var fi = new FileInfo(filename);
                // The name is upper-cased before the search, so the match is found only if
                // GlobalStrings.FTMProjectExtension is itself upper case. When it is found,
                // everything before its last occurrence becomes the editable project name.
                if (fi.Name.ToUpper().LastIndexOf(GlobalStrings.FTMProjectExtension) != -1)
                {
                    renameDialog.ProjectName = fi.Name.Substring(0, fi.Name.ToUpper().LastIndexOf(GlobalStrings.FTMProjectExtension));
                }
                else
                {
                    renameDialog.ProjectName = fi.Name;
                }
                renameDialog.ProjectPath = fi.DirectoryName;
                renameDialog.IsCurrentProject = filename.Equals(currFile, StringComparison.InvariantCultureIgnoreCase);
                if (DialogResult.OK == renameDialog.ShowDialog())
                {
                    // Nothing is renamed when the chosen full name equals the open file.
                    if (renameDialog.FullProjectName != currFile)
                        this.DoRenameFtmDatabase(renameDialog.FullProjectName, fi);
                }
            }
        }

        /// <summary>
        /// Sends the file to the recycle bin. On failure the path is attached to the exception's
        /// Data before rethrowing, so the sharing-violation handler can name the file.
        /// </summary>
        private static void RecycleFile(string filePath)
        {
            try
            {
                ShellUtils.Recycle(filePath);
            }
            catch (Exception ex)
            {
                ex.Data.Add(ExceptionDataFilePathKey, filePath);
                throw;
            }
        }

        private static void ShowFileAlreadyOpenErrorDlg(string filePath)
        {
            MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileAlreadyOpen, Path.GetFileName(filePath)),
                GlobalStrings.PlanOpenDB_FileAlreadyOpenTitle);
        }

         /// <summary>
         /// Renames a tree file together with its media folder, import log, sync mapping database,
         /// sync project record, recent-files entry and stored media paths. An open tree is closed
         /// first and reopened under the new name. Errors stop the sequence where they occur and
         /// are reported once at the end, so a failure can leave some companions moved and others
         /// not.
         /// </summary>
         internal void DoRenameFtmDatabase(string newFile, FileInfo fi)
        {
            try
            {
                var oldFile = fi.FullName;
                bool isOpen = false;

                // Close the db if it is the currently open db
                if (oldFile == this._currFtmDatabase)
                {
                    DataManager dataManager = this.WorkItem.Services.Get<IDataService>() as DataManager;
                    if (dataManager != null)
                    {
                        // The target name is recorded on the open database's settings before the
                        // close command runs.
                        dataManager.NextDB.DbSettingsManager.RenameToFileName = newFile;
                        dataManager.NextDB.DbSettingsManager.RenameToFileNameRedBy = 0;
                    }

                    this.WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;

                    this.WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
                    
                    // NOTE: THIS IS REALLY NOT SAFE - SINCE THE "STATE" MIGHT BE USED BY OTHERS!!!
                    if (((bool?)this.WorkItem.RootWorkItem.State["CommandExecutionResult"]).GetValueOrDefault())
                    {
                        // isOpen means the tree was open and closed cleanly, so it is reopened
                        // under the new name at the end.
                        isOpen = true;
                    }
                    else
                    {
                        // Something went wrong - just return
                        return;
                    }
                }

                // Move the attached files to the new directory before moving the db
                var oldAttachPath = FileUtils.GetMediaDirectory(oldFile);
                // Media folder paths are derived from the tree file names. The old path is used
                // again at the end to rewrite the media file names stored in the database.
                var newAttachPath = FileUtils.GetMediaDirectory(newFile);

                var oldSyncMappingDb = FileUtils.GetSyncMappingsDbFilePath(oldFile);
                var newSyncMappingDb = FileUtils.GetSyncMappingsDbFilePath(newFile);

                if (Directory.Exists(oldAttachPath))
                {
                    if (!Directory.Exists(newAttachPath))
                    {
                        // If the target folder does not exist, the whole folder, with any
                        // subfolders, is moved in one step.
                        Directory.Move(oldAttachPath, newAttachPath);
                    }
                    else
                    {
                        // This is really complicated because we are moving files into an existing folder that might
                        // have files in it already and for which delete permissions might not be granted

                        // Media List has the current Media Path directory so we need to process it
                        foreach (var file in GetMediaList(oldFile))
                        {
                            // Only files that really sit under the old folder are moved. An
                            // existing file with the same name in the target is recycled first.
                            if (file.Contains(oldAttachPath))
                            {
                                // Copy it into the new path - trying to delete the old destination before the copy
                                var dest = Path.Combine(newAttachPath, Path.GetFileName(file));
                                if (File.Exists(dest))
                                {
                                    RecycleFile(dest);
                                }

                                File.Move(file, dest);
                            }
                        }

                        // If we have created a dead-end directory, delete it
                        var files = Directory.GetFiles(oldAttachPath);
                        var dirs = Directory.GetDirectories(oldAttachPath);
                        // The old folder is removed only when it holds no files and no subfolders.
                        if (files == null || files.Length == 0)
                        {
                            if (dirs == null || dirs.Length == 0)
                            {
                                try
                                {
                                    Directory.Delete(oldAttachPath);
                                }
                                catch (Exception)
                                {
                                    // If we can't delete it, who cares
                                }
                            }
                        }
                    }
                }

                // Import logs need to be renamed and moved
                var oldImportLogPath = oldFile + ".import.log";
                var newImportLogPath = newFile + ".import.log";

                if (File.Exists(oldImportLogPath))
                {
                    File.Move(oldImportLogPath, newImportLogPath);
                }

                // Runs before the mapping database and the tree file move, and matches the sync
                // project by its old path.
                UpdateSyncState(newFile, oldFile);

                // Move the SyncMappings.Db
                if (File.Exists(oldSyncMappingDb))
                {

                    try
                    {
                        // If a move fails, the target is deleted and the old database copied
                        // instead, which leaves the original in place. Failures there are ignored
                        // as well.
                        File.Move(oldSyncMappingDb, newSyncMappingDb);
                    }
                    catch
                    {
                        try
                        {
                            File.Delete(newSyncMappingDb);
                            File.Copy(oldSyncMappingDb, newSyncMappingDb);
                        }
                        catch
                        {
                            // Can't help here; maybe the file is locked
                        }
                    }
                }

                // Move the db
                fi.MoveTo(newFile);

                // Update MRU
                Settings.Default.MRU.Replace(Settings.Default.MRU.Find(oldFile), new MRUItem(newFile));

                // Open newFile
                if (isOpen)
                {
                    // Reopened with messages suppressed and with newFile as the relink path.
                    this.OpenFtmDatabase(newFile, true, newFile);
                }
                // Otherwise, make sure the old file that was open is in the MRU
                else
                {
                    var mruItem = new MRUItem(_currFtmDatabase);
                    // Re-adds the open tree to the recent list with its time pushed one second
                    // past the moment the item was created.
                    mruItem.LastAccessed = mruItem.LastAccessed.AddSeconds(1);
                    Settings.Default.MRU.Add(mruItem);
                }
                
                // Update all the attached file paths in the media table
                
                var dataManager1 = this.WorkItem.Services.Get<IDataService>() as DataManager;
                if (dataManager1 != null)
                {
                    // Stored media paths are rewritten by plain substring replacement. For
                    // example, "C:\T\Old Media\a.jpg" becomes "C:\T\New Media\a.jpg" when those
                    // are the old and new folders.
                    foreach (var media in dataManager1.Media.GetAll())
                    {
                        if(media.Filename.Contains(oldAttachPath))
                            media.Filename = media.Filename.Replace(oldAttachPath, newAttachPath);
                    }
                }

                if (this.FileMruChanged != null)
                {
                    this.FileMruChanged(this, new EventArgs());
                }

                // An open tree dashboard window is told the recent list changed, so its list
                // matches the rename.
                TreeDashBoardWindow dashBoardWin = (_treeDashBoardWindow as Window) as TreeDashBoardWindow;
                if (dashBoardWin != null)
                {
                    var dataContext =
                        dashBoardWin.DataContext as
                        FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel.TreeDashBoardViewModel;
                    if (dataContext != null)
                        dataContext.MRUChanged();
                }
            }
            catch (Exception ex)
            {
                // A sharing violation with a recorded path shows the "already open" dialog. Every
                // other error shows its own message.
                if (!HandleSharingViolationError(ex))
                    MessageBox.Show(ex.Message, GlobalStrings.PlanRenameDB_UnableToRename, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        private static void UpdateSyncState(string newFile, string oldFile)
        {
            var manager = new SyncProjects(true, false);
            // SingleOrDefault throws if more than one sync project matches the old path. That
            // exception reaches the catch in DoRenameFtmDatabase.
            var fts = manager.GetAllProjects().SingleOrDefault(p => p.Value?.FtmFilePath?.Equals(oldFile) == true || p.Value?.ProjectFile?.Equals(oldFile) == true).Value;
            if (fts != null)
            {
                // Both path fields are set to the new file, whichever of them matched.
                fts.FtmFilePath = newFile;
                fts.ProjectFile = newFile;

                manager.UpdateProject(fts);
                manager.SaveChanges();
            }
        }
       #endregion //...MyProjects

        #region Delete

        [CommandHandler("DeleteFtmDatabase")]
        public void DeleteFtmDatabase(object sender, EventArgs e)
        {
            var filename = _currFtmDatabase;
            if (e is EventArgs<string>)
            {
                filename = ((EventArgs<string>)e).Data;
            }

            bool result;
            this.DeleteFtmDatabase(filename, out result);
        }

        /// <summary>
        /// result is true only when the user confirmed and DoDeleteFtmDatabase succeeded. Missing,
        /// locked or cancelled files leave it false.
        /// </summary>
        private void DeleteFtmDatabase(string filename, out bool result)
        {
            result = false;

            if (filename == Settings.Default.CurrentProject)
            {
                this.WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
                this.WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();
                // Only an explicit false from the close command stops the delete. A null value
                // lets it continue.
                if ((bool?)this.WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
                    return;
            }

            using (var dlg = new DeleteDialog())
            {
                if (!File.Exists(filename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.Project_FileNotFound, filename), GlobalStrings.PlanDeleteDB, MessageBoxButtons.OK);
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(filename));
                    return;
                }

                if (this.FileIsLocked(filename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.PlanOpenDB_FileAlreadyOpen, Path.GetFileName(filename)), GlobalStrings.PlanOpenDB_FileAlreadyOpenTitle);
                    return;
                }

                dlg.ProjectName = filename;
                // Unlike the event-driven delete, the media list is always offered here, and
                // DoDeleteFtmDatabase runs with its defaults, so media are deleted and the next
                // recent project may be opened.
                dlg.MediaList = GetMediaList(filename);
                if (DialogResult.OK == dlg.ShowDialog())
                {
                    // Remove from Project Info tables
                    result = this.DoDeleteFtmDatabase(filename, dlg.FileList);
                }
            }
        }


        /// <summary>
        /// Recycles a tree file and, once it is gone, the files that belong to it. Returns true on
        /// success or when the file was already missing, and false when a sync blocks closing, the
        /// close fails, or recycling throws.
        /// </summary>
        private bool DoDeleteFtmDatabase(string ftmFilename, List<string> attachedFileList, bool openNextProject = true, bool deleteMediaFolder = true)
        {
            if (ftmFilename == this._currFtmDatabase)
            {
                var syncService = this.WorkItem.Services.Get<ISyncService>();

                // A tree that is syncing is never closed for deletion. false is returned without a
                // message.
                if (syncService?.SyncIsInProgress == true)
                    return false;

                this.WorkItem.RootWorkItem.State["CommandExecutionResult"] = true;
                this.WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();

                if ((bool?)this.WorkItem.RootWorkItem.State["CommandExecutionResult"] == false)
                {
                    return false;
                }
            }

            try
            {
                if (!File.Exists(ftmFilename))
                {
                    MessageBox.Show(string.Format(GlobalStrings.FileDoesNotExistItWillBeRemovedFromTheMyprojectsList, ftmFilename),
                                    GlobalStrings.DeleteProject,
                                    MessageBoxButtons.OK);

                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(ftmFilename));
                    this.FileMruChanged?.Invoke(this, new EventArgs());

                    return true;
                }

                RecycleFile(ftmFilename);
                
                var fi = new FileInfo(ftmFilename);
                // Cleanup continues only if recycling really removed the file.
                if (!fi.Exists)
                {
                    foreach (var importLog in fi.Directory.GetFiles("*.import.log"))
                    {
                        var logFileName = importLog.FullName;
                        // Recycles import logs in the same folder whose tree file is gone. For
                        // example, "Tree.ftm.import.log" is recycled when "Tree.ftm" no longer
                        // exists, which also covers logs left by earlier deletes.
                        if (!File.Exists(logFileName.Replace(".import.log", "")))
                            RecycleFile(logFileName);
                    }
                    // Recycles XML files in the same folder whose names contain this tree's base
                    // name followed by a dot and end in .xml.
                    foreach (var convertFile in fi.Directory.GetFiles($"*{Path.GetFileNameWithoutExtension(ftmFilename)}.*.xml"))
                    {
                        RecycleFile(convertFile.FullName);
                    }


                    // Remove from SyncManager
                    var sm = this.WorkItem.RootWorkItem.Services.Get<ISyncService>(true) as FTM.Sync.Manager.SyncManager;
                    if (sm != null)
                    {
                        try
                        {
                            // Errors while removing the sync record are ignored, so a broken
                            // mapping database does not block the delete.
                            var currentState = FTM.Sync.Manager.SyncManager.GetCurrentState(FileUtils.GetSyncMappingsDbFilePath(ftmFilename), false);
                            sm.DeleteDatabase(ftmFilename, currentState);
                        }
                        catch
                        {
                        }
                    }

                    // Remove temp file for partial edits
                    var pFile = ftmFilename.Substring(0, ftmFilename.LastIndexOf(".")) + ".tmp";
                    if (File.Exists(pFile))
                    {
                        RecycleFile(pFile);
                    }

                    if (deleteMediaFolder)
                    {
                        // Delete associated files
                        if (attachedFileList != null && attachedFileList.Count > 0)
                        {
                            // Files are recycled in parallel. A failure surfaces as an
                            // AggregateException, which HandleSharingViolationError unwraps.
                            Parallel.ForEach(attachedFileList, RecycleFile);
                        }

                        // Delete media folder if it's empty
                        var mPath = ftmFilename.Substring(0, ftmFilename.LastIndexOf(".")) + " Media";
                        if (Directory.Exists(mPath) && !Directory.EnumerateFiles(mPath).Any())
                        {
                            ShellUtils.Recycle(mPath);
                        }
                    }
                    // Update Settings
                    Settings.Default.MRU.Remove(Settings.Default.MRU.Find(ftmFilename));
                    this.FileMruChanged?.Invoke(this, new EventArgs());

                    // Open next most recently used project if the open project was the one just deleted
                    if (openNextProject && ftmFilename == this._currFtmDatabase && Settings.Default.MRU.Count > 0)
                    {
                        // MRU[0] is opened as the next project. The deleted file was removed from
                        // the list just above, so it cannot be picked.
                        this.OpenFtmDatabase(Settings.Default.MRU[0].Filename);
                    }
                }

                return true;
            }
            catch (Exception ex)
            {
                if (!HandleSharingViolationError(ex))
                    MessageBox.Show(ex.Message, GlobalStrings.PlanDeleteDB_UnableToDelete, MessageBoxButtons.OK, MessageBoxIcon.Error);
                return false;
            }
        }

        /// <summary>
        /// Returns true after showing the "already open" dialog when the error is Win32 error 32 (a
        /// sharing violation), either directly or as the first Win32Exception inside an
        /// AggregateException, and the exception carries a recorded path. Otherwise it returns
        /// false and the caller shows its own message.
        /// </summary>
        private static bool HandleSharingViolationError(Exception ex)
        {
            Win32Exception winException;
            var aggregateException = ex as AggregateException;

            if (aggregateException != null)
            {
                winException =
                    aggregateException.InnerExceptions.FirstOrDefault(iex => iex is Win32Exception) as
                    Win32Exception;
            }
            else
            {
                winException = ex as Win32Exception;
            }

            if (winException != null && winException.NativeErrorCode == 32 && ex.Data.Contains(ExceptionDataFilePathKey))
            {
                ShowFileAlreadyOpenErrorDlg((string)ex.Data[ExceptionDataFilePathKey]);
                return true;
            }
            return false;
        }
        #endregion

        /// <summary>
        /// Probes by opening for read with FileShare.None, so any other open handle makes the open
        /// fail. Any exception counts as locked, including a missing folder or denied access.
        /// OpenOrCreate creates the file if it is missing, which is why the callers check that it
        /// exists first.
        /// </summary>
        public bool FileIsLocked(string strFullFileName)
        {
            bool blnReturn = false;

            try
            {
                File.Open(strFullFileName, FileMode.OpenOrCreate,
                          FileAccess.Read, FileShare.None).Close();
            }
            catch
            {
                blnReturn = true;
            }

            return blnReturn;
        }
        #endregion

        internal void Login()
        {
            var connectionManager = this.WorkItem.Services.Get<IConnectionManager>(true);
            // Without a connection, a no-network alert is shown instead of the login dialog.
            if (connectionManager.ConnectionState != ConnectionState.Connected)
            {
                FenberaCustomMessageBoxHelper.ShowNoNetworkAlert(WorkItem.Services.Get<IFTMMessageBoxService>());
                return;
            }

            // The login dialog is enabled before logging in, and Logout disables it before logging
            // out.
            WebServiceProxies.FTMSecurity.EnableLoginDialog();
            WebServiceProxies.FTMSecurity.Login();
        }

        internal void Logout()
        {
            WebServiceProxies.FTMSecurity.DisableLoginDialog();
            WebServiceProxies.FTMSecurity.Logout();
        }

        private void SyncSrv_OnSyncBegin()
        {
            // Called by the sync service at the start and end of a sync, so the login button stays
            // disabled while the sync runs.
            this.View.DisableAncesrtyLoginButton(true);
        }

        private void SyncSrv_OnSyncEnd()
        {
            this.View.DisableAncesrtyLoginButton(false);
        }

        public PlanProjectTabView GetProjectTabView()
        {
            // Created once through WorkItem.Items on first use, then reused.
            return this._projectTabView ?? (this._projectTabView = this.WorkItem.Items.AddNew<PlanProjectTabView>());
        }

        [CommandHandler("Plan_View_Current")]
        public void OnPlanViewCurrent(object sender, EventArgs e)
        {
            // Switches to the plan view first, so the current project tab is shown inside it.
            this.WorkItem.RootWorkItem.Commands["Plan_View"].Execute();

            this.View.DisplayCurrentProjectTab();
        }
    }
}
