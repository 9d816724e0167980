using System;
using System.Collections.Generic;
using System.ComponentModel;
using System.IO;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.Sync.Shared;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel
{
    /// <summary>
    /// The download view of the new-tree panel (online trees; with isGedz, the gedzip download):
    /// offline or signed out it says so (with a sign-in button); signed in it lists the account's
    /// online trees, marking those linked to a tree file here, which a double-click opens. Both
    /// views list the same trees.
    /// </summary>
    [ToolboxItem(false)]
    public class FenberaTreePanelNew : UserControl, INewProjectPanel
    {
        private readonly PlanNewProjectPanelPresenter _presenter;
        private readonly Label _state = new Label { Name = "labelState", Dock = DockStyle.Top, AutoSize = true };
        private readonly Button _login = new Button { Name = "btnLogin", Dock = DockStyle.Top, AutoSize = true, Text = GlobalStrings.LogInToFenbera };
        private readonly ListView _trees = new ListView { Name = "listTrees", Dock = DockStyle.Fill, View = View.Details, FullRowSelect = true, MultiSelect = false };
        private ConnectionState? _connectionState;
        private bool? _loggedIn;

        public FenberaTreePanelNew(PlanNewProjectPanelPresenter presenter, bool isGedz)
        {
            _presenter = presenter ?? throw new ArgumentNullException(nameof(presenter));
            _trees.Columns.Add(GlobalStrings.ProjectName, 260);
            _trees.Columns.Add(string.Empty, 260);
            Controls.Add(_trees);
            Controls.Add(_login);
            Controls.Add(_state);
            _login.Click += (s, e) =>
            {
                WebServiceProxies.FTMSecurity.EnableLoginDialog();
                WebServiceProxies.FTMSecurity.Login();
                RefreshOnlineState();
            };
            _trees.ItemActivate += OnTreeActivate;
            BackColor = Settings.Default.ControlLightColor;
        }

        /// <summary>
        /// Raised each time the online state and tree list were read again.
        /// </summary>
        public event EventHandler TreeInfoRefreshed;

        public void DisplayView()
        {
            RefreshOnlineState();
        }

        /// <summary>
        /// Reads the connection and sign-in state, then the account's trees.
        /// </summary>
        public void RefreshOnlineState()
        {
            var connection = _connectionState ?? _presenter.WorkItem?.RootWorkItem.Services.Get<IConnectionManager>()?.ConnectionState;
            var loggedIn = _loggedIn ?? WebServiceProxies.FTMSecurity.IsLoggedIn;
            _trees.Items.Clear();
            _login.Visible = false;
            if (connection != ConnectionState.Connected)
            {
                _state.Text = GlobalStrings.NoInternetConnection;
            }
            else if (!loggedIn)
            {
                _state.Text = GlobalStrings.LogInToFenbera;
                _login.Visible = true;
            }
            else
            {
                _state.Text = string.Empty;
                foreach (var item in ReadTrees())
                {
                    _trees.Items.Add(item);
                }
            }
            TreeInfoRefreshed?.Invoke(this, EventArgs.Empty);
        }

        /// <summary>
        /// The account's trees from the tree list service; a tree linked to a tree file here
        /// carries the file. The service out of reach gives none.
        /// </summary>
        private IEnumerable<ListViewItem> ReadTrees()
        {
            var items = new List<ListViewItem>();
            try
            {
                var trees = WebServiceProxies.API3.ServiceProvider.TreeListServiceProviderInstance.Instance.GetListTreeResponse(true)?.Container?.Trees;
                if (trees == null)
                    return items;
                var projects = new SyncProjects(true, false);
                foreach (var tree in trees)
                {
                    string file = null;
                    if (long.TryParse(global::Sync.BRATAVO.GidHelper.GetGroup(tree.Gid), out var treeId))
                    {
                        var project = projects.FindProject(treeId);
                        file = project != null ? (!string.IsNullOrEmpty(project.FtmFilePath) ? project.FtmFilePath : project.ProjectFile) : null;
                    }
                    // A tree not linked here carries what its download needs.
                    items.Add(new ListViewItem(new[] { tree.Name ?? string.Empty, file ?? string.Empty })
                    {
                        Tag = file ?? (object)new FTM.Services.MemberTreeAttributes { TreeId = treeId, Name = tree.Name }
                    });
                }
            }
            catch (Exception ex)
            {
                _state.Text = ex.Message;
            }
            return items;
        }

        private void OnTreeActivate(object sender, EventArgs e)
        {
            var tag = _trees.SelectedItems.Count == 1 ? _trees.SelectedItems[0].Tag : null;
            var file = tag as string;
            if (!string.IsNullOrEmpty(file) && File.Exists(file))
            {
                _presenter.DoOpenFtmFile(file);
            }
            else if (tag is FTM.Services.MemberTreeAttributes tree)
            {
                DownloadTree(tree);
            }
        }

        /// <summary>
        /// Downloads an online tree not linked here into a new tree file linked to it, in the
        /// default tree folder, opens it and hands its media files to the sync engine to fetch; a
        /// failed download tells the user why.
        /// </summary>
        private void DownloadTree(FTM.Services.MemberTreeAttributes tree)
        {
            var services = _presenter.WorkItem.RootWorkItem.Services;
            var syncManager = services.Get<FTM.Shared.Services.ISyncService>() as FTM.Sync.Manager.SyncManager;
            string fileToSave = Utils.FindNextAvailableFileName(Utils.GetDefaultProjectFolder(), tree.Name, ".ftm", "_", null, true);
            using (var dialog = new BulkDownloadProgressDialog(services.Get<FTM.UI.Common.Services.IFTMMessageBoxService>()))
            {
                dialog.InitBulkDownload(_presenter.DataService, syncManager, _presenter.Locator, tree, LinkedUnlinkedAction.Linked, fileToSave);
                dialog.ShowDialog(this);
                if (dialog.Success)
                {
                    _presenter.DoOpenFtmFile(fileToSave);
                    // The media files the import queued go to the sync engine's downloads for the opened tree.
                    if (dialog.MediaDownloadInfos?.Count > 0)
                        (syncManager as FTM.Sync.Composite.SyncManager)?.AddMediaToDownload(dialog.MediaDownloadInfos);
                    return;
                }
                if (!dialog.IsCancelling)
                {
                    MessageBox.Show(this, syncManager?.Error?.Message ?? GlobalStrings.AnErrorOccurredWhileDownloadingTheTreeFromFenbera,
                        GlobalStrings.SyncError, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        public void LoginStateChanged(bool isUserLoggedIn)
        {
            _loggedIn = isUserLoggedIn;
            RefreshOnlineState();
        }

        public void ConnectionStateChanged(ConnectionState cs)
        {
            _connectionState = cs;
            RefreshOnlineState();
        }

        /// <summary>
        /// A tree opened or closed: which online tree is the open one changed.
        /// </summary>
        public void FtmDatabaseChanged()
        {
            if (Visible)
                RefreshOnlineState();
        }

        public void HandleSyncComplete(EventArgs<FtmSyncState> args)
        {
            if (Visible)
                RefreshOnlineState();
        }

        public void ResizeControls()
        {
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            if ((info & SettingsChanged.ColorScheme) != 0)
                BackColor = Settings.Default.ControlLightColor;
        }
    }
}
