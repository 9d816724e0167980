namespace FTM.UI.PlanModule.Views.TreeDashBoard.ViewModel
{
    /// <summary>
    /// ModificationDate comes before CreationDate here, the reverse of FenberaSortByOptions, so
    /// casts between them mismatch.
    /// </summary>
    public enum SortByOptions
    {
        Name,
        ModificationDate,
        CreationDate
    }
}
