/*
 * Download state of one cloud item: none, downloading or downloaded.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.CloudSyncUI.ViewModel
{
    public enum CloudItemSyncState
    {
        None,
        Downloading,
        Downloaded
    }
}
