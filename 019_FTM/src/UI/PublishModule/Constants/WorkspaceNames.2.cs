namespace FTM.UI.PublishModule.Constants
{
    /// <summary>
    /// Statically typed constants for Workspace names.
    /// </summary>
    public class WorkspaceNames : FTM.UI.Common.Constants.WorkspaceNames
    {
    }
}
