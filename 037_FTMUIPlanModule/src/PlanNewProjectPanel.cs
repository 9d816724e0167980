/*
 * Hosts the new-tree page: a header label, a row of option buttons and a content area that shows
 * one of five sub-panels at a time (create, import, two download panels and a search-service
 * panel). Setting the presenter builds all the sub-panels, so they exist only after injection.
 * After that, the radio-button clicks and the interface methods switch between panels, and every
 * switch goes through EnableView. Connection and login changes reach a matching visible panel at
 * once; otherwise they are cached with a pending flag and replayed by OpenDownloadView.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using FTM.UI.Common;
using FTM.Connectivity;
using FTM.Shared;
using FTM.UI.PlanModule.Views.PlanNewProjectPanel;

namespace FTM.UI.PlanModule
{
    [ToolboxItem(false)]
    [Microsoft.Practices.CompositeUI.SmartParts.SmartPart]
    public partial class PlanNewProjectPanel : UserControl, IPlanNewProjectPanel
    {
        #region Construction and Closing
        /// <summary>
        /// The option row starts collapsed and hidden. It becomes visible again only on the
        /// download choice (tag "3", OpenDownloadView or OpenGedzView).
        /// </summary>
        public PlanNewProjectPanel()
        {
            InitializeComponent();
            rbtnDownload.Image = GlobalResources.FenberaSync_mini;
            SetDisplayColors();
            panelOptions.Height = 0;
            panelOptions.Visible = false;
        }

        /// <summary>
        /// Replaces the designer's fixed colors with the current scheme from settings.
        /// PreferencesChanged calls this again whenever the ColorScheme flag is set.
        /// </summary>
        private void SetDisplayColors()
        {
            this.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            this.newProjectPanel.BackColor = FTM.Shared.Settings.Default.ControlLightColor;
            this.newProjectPanel.BorderColor = FTM.Shared.Settings.Default.GrayTextColor;
            this.newProjectPanel.CaptionForeColor = FTM.Shared.Settings.Default.ControlTextColor;
            this.newProjectPanel.CaptionGradientBegin = FTM.Shared.Settings.Default.ControlDarkColor;
            this.newProjectPanel.CaptionGradientEnd = FTM.Shared.Settings.Default.ControlDarkDarkColor;
            this.labelDivider.BackColor = FTM.Shared.Settings.Default.GrayTextColor;
        }

        /// <summary>
        /// Runs from the Presenter setter, so every sub-panel gets the same presenter. The create
        /// panel is shown first, matching rbtnCreate being checked in the designer. The two
        /// FenberaTreePanelNew instances differ only by the boolean argument: false backs
        /// _fenberaView and true backs _gedzView.
        /// </summary>
        private void CreateViews()
        {

            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedNewTree;

            _createView = new CreateProjectPanel { Presenter = _presenter };
            _importView = new ImportFilePanel(_presenter);
            _fenberaView
                = new FenberaTreePanelNew(_presenter, false);
            _gedzView
                = new FenberaTreePanelNew(_presenter, true);
            _familySearchView
                = new FamilySearchPanel(_presenter);
            EnableView(_createView);
        }

        /// <summary>
        /// The object builder supplies a new presenter instance here. The setter links the
        /// presenter back to this view before building the sub-panels, because each sub-panel takes
        /// the presenter in its constructor.
        /// </summary>
        [Microsoft.Practices.ObjectBuilder.CreateNew]
        public PlanNewProjectPanelPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
                CreateViews();
            }
        }

        /// <summary>
        /// Keeps exactly one panel in the content area. The identity check skips the clear-and-add
        /// when the panel is already shown, so repeated calls do not reparent it. Controls.Clear
        /// does not dispose the removed panel, so it stays in its field and is reused later. The
        /// view must be a UserControl for the add to place anything.
        /// </summary>
        private void EnableView(INewProjectPanel view)
        {
            if (contentPanel.Controls.Count == 0 || contentPanel.Controls[0] != view)
            {
                contentPanel.Controls.Clear();
                contentPanel.Controls.Add(view as UserControl);
                contentPanel.Controls[0].Dock = DockStyle.Fill;
            }
        }

        /// <summary>
        /// Hides the options, checks Import, then fills the file and project-name fields;
        /// OpenImportView(string) passes null for the project name.
        /// </summary>
        public void InitiateImportView(string fileToImport, string projectName)
        {
            panelOptions.Visible = false;
            rbtnImport.Checked = true;
            EnableView(_importView);
            _importView.SetDisplayFields(fileToImport, projectName);
        }
        #endregion

        #region Mouse Paint and Click handling

        /// <summary>
        /// Tags set in the designer route the click: "2" import, "3" download, "4" search, and
        /// anything else non-empty (including "1") falls to create. A sender that is neither a
        /// RadioButton nor a Label leaves the tag empty, and the method returns without changing
        /// anything.
        /// </summary>
        private void rbtnProjectType_Clicked(object sender, EventArgs e)
        {
            string tag = string.Empty;
            if (sender is RadioButton)
                tag = (sender as RadioButton).Tag.ToString();
            else if (sender is Label)
                tag = (sender as Label).Tag.ToString();
            if (string.IsNullOrEmpty(tag))
                return;

            switch (tag)
            {
                case "2":
                    panelOptions.Visible = false;
                    rbtnImport.Checked = true;
                    chkLinkDownload.Visible = false;
                    EnableView(_importView);
                    break;
                // Does not pick a panel directly; the checkbox handler chooses from the checkbox's
                // current state. For example, if the box is unchecked, _gedzView is shown.
                case "3":
                    panelOptions.Visible = true;
                    rbtnDownload.Checked = true;
                    chkLinkDownload.Visible = true;
                    chkLinkDownload_CheckedChanged(this, null);
                    break;
                case "4":
                    panelOptions.Visible = false;
                    rbtnFamilySearch.Checked = true;
                    chkLinkDownload.Visible = false;
                    EnableView(_familySearchView);
                    break;
                default:
                    panelOptions.Visible = false;
                    rbtnCreate.Checked = true;
                    chkLinkDownload.Visible = false;
                    EnableView(_createView);
                    break;
            }
        }

        /// <summary>
        /// Checked shows _fenberaView and unchecked shows _gedzView. DisplayView runs on every
        /// call, even when that panel is already showing.
        /// </summary>
        private void chkLinkDownload_CheckedChanged(object sender, EventArgs e)
        {
            if (chkLinkDownload.Checked)
            {
                EnableView(_fenberaView);
                _fenberaView.DisplayView();
            }
            else
            {
                EnableView(_gedzView);
                _gedzView.DisplayView();
            }
        }
        #endregion
        #region IPlanNewProjectPanel Members
        /// <summary>
        /// Passes the flags to each existing sub-panel, then reapplies colors only when the
        /// ColorScheme bit is set.
        /// </summary>
        void IPlanNewProjectPanel.PreferencesChanged(ProgramSettingsInfoChanged.SettingsChanged info)
        {
            if (_createView != null)
                ((INewProjectPanel)_createView).PreferencesChanged(info);
            if (_importView != null)
                ((INewProjectPanel)_importView).PreferencesChanged(info);
            if (_fenberaView != null)
                ((INewProjectPanel)_fenberaView).PreferencesChanged(info);
            if (_fenberaView != null)
                ((INewProjectPanel)_gedzView).PreferencesChanged(info);
            if (_familySearchView != null)
                ((INewProjectPanel)_familySearchView).PreferencesChanged(info);
            if ((info & ProgramSettingsInfoChanged.SettingsChanged.ColorScheme) != 0)
                SetDisplayColors();
        }

        #endregion

        /// <summary>
        /// May be called off the UI thread; Invoke marshals the clear onto the UI thread and blocks
        /// until it finishes.
        /// </summary>
        void IPlanNewProjectPanel.ClearForms()
        {
            if (this.InvokeRequired)
            {
                this.Invoke(new System.Windows.Forms.MethodInvoker(InnerClearForms));
                return;
            }
            InnerClearForms();
        }

        /// <summary>
        /// Only the create and import panels have fields to clear here.
        /// </summary>
        private void InnerClearForms()
        {
            _createView.ClearDisplayFields();
            _importView.ClearDisplayFields();
        }

        /// <summary>
        /// Every Open method follows the same order: set the header text, bring the main panel's
        /// new-project tab forward if a main panel is attached, set option-row visibility, check
        /// the matching radio button, then show the panel.
        /// </summary>
        void IPlanNewProjectPanel.OpenNewTreeView()
        {
            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedNewTree;
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            panelOptions.Visible = false;
            rbtnCreate.Checked = true;
            EnableView(_createView);
        }

        void IPlanNewProjectPanel.OpenImportView(bool launchBrowse)
        {
            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedImportTree;
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            panelOptions.Visible = false;
            rbtnImport.Checked = true;
            EnableView(_importView);
            // Opens the file browser only after the import panel is in place.
            if (launchBrowse)
                _importView.BrowseForFile();
        }

        void IPlanNewProjectPanel.OpenImportView(string filename)
        {
            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedImportTree;
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            InitiateImportView(filename, null);
        }

        /// <summary>
        /// The cloud copies are the account's online trees: the download view.
        /// </summary>
        void IPlanNewProjectPanel.OpenCloudSyncView()
        {
            ((IPlanNewProjectPanel)this).OpenDownloadView();
        }

        /// <summary>
        /// The recent trees changed: the main view's list shows them again.
        /// </summary>
        void IPlanNewProjectPanel.MRUChanged()
        {
            if (_mainPanel != null)
                _mainPanel.RefreshMruList();
        }

        void IPlanNewProjectPanel.OpenDownloadView()
        {
            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedDownloadTree;
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            panelOptions.Visible = true;
            rbtnDownload.Checked = true;
            // If Checked changes here, CheckedChanged already shows the fenbera view, and the
            // EnableView call below does nothing.
            chkLinkDownload.Checked = true;
            EnableView(_fenberaView);

            // _loginStateChanged starts true, so the first opening always pushes a login state. If
            // no login event has arrived yet, the state is read directly from the security proxy.
            if (_loginStateChanged)
            {
                _loginStateChanged = false;
                if (_isUserLoggedIn == null)
                    _isUserLoggedIn = WebServiceProxies.FTMSecurity.IsLoggedIn;
                _fenberaView.LoginStateChanged(_isUserLoggedIn.Value);
            }
            // Replays a connection change that arrived while another panel was visible. If no
            // connection manager service is registered, the method returns and the panel gets no
            // state.
            if (_connectionStateChanged)
            {
                _connectionStateChanged = false;
                if (_connectionState == null)
                {
                    var c = _presenter.WorkItem.RootWorkItem.Services.Get<FTM.Connectivity.IConnectionManager>();
                    if (c == null)
                        return;
                    _connectionState = c.ConnectionState;
                }
                _fenberaView.ConnectionStateChanged(_connectionState.Value);
            }
        }

        void IPlanNewProjectPanel.OpenGedzView()
        {
            labelGettingStarted.Text = FTM.Shared.GlobalStrings.GettingStartedDownloadTree;
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            panelOptions.Visible = true;
            rbtnDownload.Checked = true;
            chkLinkDownload.Checked = false;
            EnableView(_gedzView);
        }

        void IPlanNewProjectPanel.OpenFamilySearchView()
        {
            labelGettingStarted.Text = "Let's start by downloading your tree from FamilySearch";
            if (_mainPanel != null)
                _mainPanel.DisplayNewProjectTab();
            panelOptions.Visible = false;
            rbtnFamilySearch.Checked = true;
            EnableView(_familySearchView);
        }

        /// <summary>
        /// The download or search panel receives the state at once if it is the visible panel;
        /// otherwise the pending flag makes OpenDownloadView replay it later.
        /// </summary>
        void IPlanNewProjectPanel.ConnectionStateChanged(FTM.Connectivity.ConnectionState cs)
        {
            _connectionState = cs;
            if (contentPanel.Controls.Count > 0
                && contentPanel.Controls[0] == _fenberaView)
                _fenberaView.ConnectionStateChanged(cs);
            else if (contentPanel.Controls.Count > 0
                     && contentPanel.Controls[0] == _familySearchView)
                _familySearchView.ConnectionStateChanged(cs);
            else
                _connectionStateChanged = true;

            // Forwards the state to temporary panels subscribed by DownloadFromFenbera, whatever
            // view is shown here.
            ConnectionStateChanged?.Invoke(cs);
        }

        /// <summary>
        /// A direct login event clears the pending flag. While the search panel is visible, the
        /// change is neither forwarded nor marked pending, but the cached value is still updated
        /// for later.
        /// </summary>
        void IPlanNewProjectPanel.LoginStateChanged(bool isUserLoggedIn)
        {
            _isUserLoggedIn = isUserLoggedIn;
            _loginStateChanged = false;
            if (contentPanel.Controls.Count > 0
                && contentPanel.Controls[0] == _fenberaView)
                _fenberaView.LoginStateChanged(isUserLoggedIn);
            else if (contentPanel.Controls.Count > 0
                     && contentPanel.Controls[0] == _gedzView)
                _gedzView.LoginStateChanged(isUserLoggedIn);
            else if (contentPanel.Controls.Count > 0
                     && contentPanel.Controls[0] == _familySearchView)
                /* nothing */;
            else
                _loginStateChanged = true;
        }

        /// <summary>
        /// Raised after every connection change. It is null when nothing is subscribed, hence the
        /// null-conditional invoke.
        /// </summary>
        private event Action<FTM.Connectivity.ConnectionState> ConnectionStateChanged;

        /// <summary>
        /// Builds a temporary download panel, separate from _fenberaView, and shows it in a modal
        /// dialog. The panel is subscribed to connection changes for the dialog's lifetime and
        /// unsubscribed on both exits before the using block disposes it. If the user is still not
        /// logged in after DisplayView, no dialog appears.
        /// </summary>
        void IPlanNewProjectPanel.DownloadFromFenbera()
        {
            this.Cursor = Cursors.WaitCursor;
            using (var fenberaPanel = new FenberaTreePanelNew(_presenter, false))
            {
                ConnectionStateChanged += fenberaPanel.ConnectionStateChanged;

                fenberaPanel.DisplayView();
                if (!WebServiceProxies.FTMSecurity.IsLoggedIn)
                {
                    ConnectionStateChanged -= fenberaPanel.ConnectionStateChanged;
                    this.Cursor = Cursors.Default;
                    return;
                }
                using (var dialog = new Views.PlanNewProjectPanel.DownloadFromFenberaDialog(fenberaPanel))
                {
                    // The cursor is reset before the modal loop starts, so the dialog does not
                    // open under a wait cursor.
                    this.Cursor = Cursors.Default;
                    dialog.ShowDialog();
                }

                ConnectionStateChanged -= fenberaPanel.ConnectionStateChanged;
            }
        }

        /// <summary>
        /// Forwards the name to the search panel, which exists only after the presenter has been
        /// set.
        /// </summary>
        public string TreeName
        {
            set
            {
                _familySearchView.TreeName = value;
            }
        }

        /// <summary>
        /// Opening and closing a database both just tell the download panel that the database
        /// changed.
        /// </summary>
        public void FtmDatabaseOpened()
        {
            _fenberaView.FtmDatabaseChanged();
        }

        public void FtmDatabaseClosed()
        {
            _fenberaView.FtmDatabaseChanged();
        }
        
        /// <summary>
        /// Sync results go only to the main download panel, not to _gedzView or any temporary
        /// dialog panel.
        /// </summary>
        public void HandleSyncComplete(EventArgs<FtmSyncState> args)
        {
            _fenberaView.HandleSyncComplete(args);
        }

        /// <summary>
        /// The presenter is disposed together with the designer components when the control is
        /// disposed.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_presenter != null)
                    _presenter.Dispose();
                if (components != null)
                    components.Dispose();
            }
            base.Dispose(disposing);
        }
    }
}
