/*
 * Plan page tabs, where NewProject is 0 and the others follow in order.
 */
namespace FTM.UI.PlanModule
{
    public enum TabName
    {
        NewProject = 0,
        ProjectSummary,
        ProjectTasks
    }
}
