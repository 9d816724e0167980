/*
 * Plan module main view: a details panel that shows either the new-tree start page or the tabbed
 * project page, depending on whether a tree is open. It gets every sub-panel from the injected
 * presenter and swaps one page at a time into DetailsPanel. Open, close, preferences and login
 * changes arrive through the IPlanMainPanelView methods and are forwarded to the presenter's
 * panels or the login controls.
 */
using System;
using System.Windows.Forms;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.ObjectBuilder;
using FTM.Data;
using FTM.Shared;
using FTM.Shared.Controls;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Extra;

namespace FTM.UI.PlanModule
{
    public partial class PlanMainPanelView : FTM.UI.Common.BaseView, IPrintChart, IPlanMainPanelView
    {
        /// <summary>
        /// Set only through the injected Presenter property; panel-building methods assume it is
        /// present.
        /// </summary>
        private PlanMainPanelViewPresenter _presenter;

        public PlanMainPanelView()
        {
            InitializeComponent();
            HelpContext = HelpReferenceUtility.GetHelpContext(HelpReferenceUtility.GenericHelpContexts.PlanView);
        }

        /// <summary>
        /// The object builder creates a new presenter for this attribute and assigns it here, and
        /// the setter links the presenter back to this view.
        /// </summary>
        [CreateNew]
        public PlanMainPanelViewPresenter Presenter
        {
            set
            {
                _presenter = value;
                _presenter.View = this;
            }
        }

        #region Private

        private void OnShown(object sender, EventArgs e)
        {
            DetailsPanel.Dock = DockStyle.Fill;
            // The first page is shown only once the presenter has been injected.
            if (_presenter != null)
                DisplayCurrentProjectTab();
        }

        private void ShowPage(Control page)
        {
            // DetailsPanel holds at most one page; the page is cleared and re-added only when a
            // different one is requested, so showing the current page again does nothing.
            if (DetailsPanel.Controls.Count == 0 || DetailsPanel.Controls[0] != page)
            {
                DetailsPanel.Controls.Clear();
                page.Dock = DockStyle.Fill;
                DetailsPanel.Controls.Add(page);
            }
        }

        private void ShowProjectTab(TabName tab)
        {
            var tabView = _presenter.GetProjectTabView();
            // The summary, tasks and history panels are passed in on every call before the tab
            // view is shown.
            tabView.SetPanels(_presenter.GetProjectSummaryPanel(), _presenter.GetProjectTasksPanel(), _presenter.GetProjectHistoryPanel());
            ShowPage(tabView);
            // The tasks tab gets its own display call; every other tab value goes through the
            // general tab initialisation.
            if (tab == TabName.ProjectTasks)
                tabView.DisplayTasksView();
            else
                tabView.InitializeTabView();
        }

        private void buttonLogin_Click(object sender, EventArgs e)
        {
            // The button toggles, logging out when already logged in and logging in otherwise.
            if (WebServiceProxies.FTMSecurity.IsLoggedIn)
                _presenter.Logout();
            else
                _presenter.Login();
        }
        #endregion

        #region Public

        public Panel ChartMainPanel
        {
            get { return DetailsPanel; }
        }

        /// <summary>
        /// The new-tree page: the start list with the recent trees beside the new-tree panel.
        /// </summary>
        public void DisplayNewProjectTab()
        {
            var mruPanel = _presenter.GetProjectMruPanel();
            var newProjectPanel = _presenter.GetNewProjectPanel();
            // The parent check makes the setup run once: the panels are added and the start-button
            // handlers attached only on the first display, so clicks are not handled twice.
            if (mruPanel.Parent != NewProjectPage)
            {
                mruPanel.Presenter = _presenter;
                mruPanel.Dock = DockStyle.Left;
                // The recent-tree list is docked left at a fixed width of 260 while the new-tree
                // panel fills the rest.
                mruPanel.Width = 260;
                newProjectPanel.Dock = DockStyle.Fill;
                NewProjectPage.Controls.Add(newProjectPanel);
                NewProjectPage.Controls.Add(mruPanel);
                var startButtons = mruPanel.StartButtons;
                // Expects at least three start buttons: new tree, import, and download.
                startButtons[0].Click += (s, e) => ((IPlanNewProjectPanel)newProjectPanel).OpenNewTreeView();
                startButtons[1].Click += (s, e) => ((IPlanNewProjectPanel)newProjectPanel).OpenImportView(false);
                startButtons[2].Click += (s, e) => ((IPlanNewProjectPanel)newProjectPanel).OpenDownloadView();
            }
            // The list is refreshed on every display so the open file is marked correctly.
            mruPanel.DisplayMruList(_presenter.CurrentlyOpenDatabaseFile());
            ShowPage(NewProjectPage);
        }

        /// <summary>
        /// Shows the recent trees again (they changed).
        /// </summary>
        internal void RefreshMruList()
        {
            _presenter.GetProjectMruPanel().DisplayMruList(_presenter.CurrentlyOpenDatabaseFile());
        }

        #endregion

        #region IPlanMainPanelView

        public IWorkspace DashboardWorkspace
        {
            get { return dashboardWorkspace; }
        }

        public void ProjectOpened()
        {
            ShowProjectTab(TabName.ProjectSummary);
        }

        public void ProjectClosed()
        {
            DisplayNewProjectTab();
        }

        public void UpdateDashboard()
        {
            _presenter.RefreshDashboard();
        }

        public void ActivateTab(TabName tab, string importFilename)
        {
            if (tab == TabName.NewProject)
            {
                DisplayNewProjectTab();
                if (!string.IsNullOrEmpty(importFilename))
                    ((IPlanNewProjectPanel)_presenter.GetNewProjectPanel()).OpenImportView(importFilename);
            }
            else
            {
                ShowProjectTab(tab);
            }
        }

        public void DisplayCurrentProjectTab()
        {
            // A null from the presenter means no tree is open, so the start page is shown.
            if (_presenter.CurrentlyOpenDatabaseFile() != null)
                ShowProjectTab(TabName.ProjectSummary);
            else
                DisplayNewProjectTab();
        }

        public void PreferencesChanged(SettingsChanged info)
        {
            ((IPlanNewProjectPanel)_presenter.GetNewProjectPanel()).PreferencesChanged(info);
            // The change is forwarded to each cached panel and to the tab view.
            _presenter.GetProjectMruPanel().PreferencesChanged(info);
            _presenter.GetProjectTasksPanel().PreferencesChanged(info);
            _presenter.GetProjectHistoryPanel().PreferencesChanged(info);
            _presenter.GetProjectTabView().PreferencesChanged();
        }

        public void UpdateLoggedInState(bool loggedIn, string username)
        {
            // With no service given, the Fenbera service is assumed, so the button text is
            // updated.
            UpdateLoggedInState(loggedIn, username, SearchService.Fenbera);
        }

        public void UpdateLoggedInState(bool loggedIn, string username, SearchService service)
        {
            labelLoggedIn.Text = loggedIn ? username : string.Empty;
            // The username label changes for every service, but the button text only for Fenbera.
            if (service == SearchService.Fenbera)
                buttonLogin.Text = loggedIn ? GlobalStrings.LogOut : GlobalStrings.LogIn;
        }

        public void DisableAncesrtyLoginButton(bool bDisable = true)
        {
            buttonLogin.Enabled = !bDisable;
        }

        #endregion
    }
}
