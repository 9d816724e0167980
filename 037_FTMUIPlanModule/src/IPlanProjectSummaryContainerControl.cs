/*
 * Switches the summary container between the shared and not-shared sync panels.
 */
namespace FTM.UI.PlanModule
{
    public interface IPlanProjectSummaryContainerControl
    {
        void ShowSyncNotSharedPanel();
        void ShowSyncSharedPanel();
    }
}
