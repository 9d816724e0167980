using System.Linq;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;

namespace FTM.UI
{
    /// <summary>
    /// Switches the shell between its workspaces (Plan, People, Places, Media, Sources, Publish,
    /// Web Search), each shown by its "&lt;name&gt;_View" command of the root work item.
    /// </summary>
    public static class WorkspaceSwitcher
    {
        /// <summary>
        /// The Plan workspace, where trees are created, opened and imported.
        /// </summary>
        public const string PlanWorkspace = "Plan_View";

        /// <summary>
        /// The workspace the shell starts in: the Plan workspace.
        /// </summary>
        public static string GetDefaultWorkspace(WorkItem workItem)
        {
            return PlanWorkspace;
        }

        /// <summary>
        /// Shows the stored default workspace (as TrySwitchWorkspaceTo).
        /// </summary>
        public static bool TrySwitchWorkspace(WorkItem workItem)
        {
            return TrySwitchWorkspaceTo(GetDefaultWorkspace(workItem), workItem);
        }

        /// <summary>
        /// Shows the workspace when a module has registered its command and the command is
        /// enabled; otherwise nothing changes and false is returned.
        /// </summary>
        public static bool TrySwitchWorkspaceTo(string workspace, WorkItem workItem)
        {
            if (string.IsNullOrEmpty(workspace) || workItem == null)
                return false;
            Command command = workItem.RootWorkItem.Commands
                .Where(c => c.Key == workspace).Select(c => c.Value).FirstOrDefault();
            if (command == null || command.Status != CommandStatus.Enabled)
                return false;
            command.Execute();
            return true;
        }
    }
}
