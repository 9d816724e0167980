/*
 * Empty subclass exposing the common workspace names under this namespace.
 */
namespace FTM.UI.TreeSharingModule.Constants
{
    public class WorkspaceNames : FTM.UI.Common.Constants.WorkspaceNames
    {
       
    }
}
