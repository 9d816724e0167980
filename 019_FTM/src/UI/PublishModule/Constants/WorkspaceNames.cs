/*
 * Exposes the common workspace names under the publish module namespace by empty inheritance.
 */
namespace FTM.UI.PublishModule.Constants
{
    public class WorkspaceNames : FTM.UI.Common.Constants.WorkspaceNames
    {
    }
}
