/*
 * Sort keys for the Fenbera tree list, numbered 0 to 3.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel
{
    public enum FenberaSortByOptions
    {
        Name,
        CreationDate,
        ModificationDate,
        Status
    }
}   
