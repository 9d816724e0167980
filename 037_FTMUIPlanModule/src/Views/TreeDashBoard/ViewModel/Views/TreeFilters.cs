/*
 * Tree dashboard filters: all trees, by file type, by link kind, or backups.
 */
namespace FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel.Views
{
    public enum TreeFilters
    {
        All,
        Ftm,
        Gedcom,
        FenberaLinked,
        TreeVaultLinked,
        Backups
    }
}
