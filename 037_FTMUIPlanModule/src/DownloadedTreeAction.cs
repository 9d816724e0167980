/*
 * Lists three choices for a downloaded tree: import, merge or cancel.
 */
namespace FTM.UI.PlanModule
{
    public enum DownloadedTreeAction
    {
        Import = 0,
        Merge,
        Cancel
    }
}
