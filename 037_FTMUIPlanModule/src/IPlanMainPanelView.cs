using Microsoft.Practices.CompositeUI.SmartParts;

namespace FTM.UI.PlanModule
{
    using FTM.Connectivity;
    using TaldaTor.Shared;
    using TaldaTor.Shared.Data;
    using FTM.UI.Common.ProgramSettingsInfoChanged;

    public interface IPlanMainPanelView
    {
        void ProjectOpened();
        void ProjectClosed();
        void UpdateDashboard();
        void ActivateTab(TabName tab, string importFilename);
        void PreferencesChanged(SettingsChanged info);
        IWorkspace DashboardWorkspace { get; }
        void UpdateLoggedInState(bool loggedIn, string username);
        /// <summary>
        /// The signed-in state of the service the login control shows.
        /// </summary>
        void UpdateLoggedInState(bool loggedIn, string username, FTM.UI.Extra.SearchService service);
        /// <summary>
        /// Shows the open tree's page, or the new-tree page when no tree is open.
        /// </summary>
        void DisplayCurrentProjectTab();
        /// <summary>
        /// bDisable defaults to true, so a call with no argument disables the button; pass false to
        /// enable it again.
        /// </summary>
        void DisableAncesrtyLoginButton(bool bDisable = true);
    }
}
