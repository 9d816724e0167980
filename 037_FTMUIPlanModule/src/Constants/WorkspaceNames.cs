/*
 * Adds one workspace name, for the dashboard, to the shared workspace names.
 */
using FTM.UI.Common.Constants;

namespace FTM.UI.PlanModule.Constants
{
    public class WorkspaceNames
        : UI.Common.Constants.WorkspaceNames
    {
        public const string DashboardWorkspace = "dashboardWorkspace";
    }
}
