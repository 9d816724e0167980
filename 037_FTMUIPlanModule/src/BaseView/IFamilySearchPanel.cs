namespace FTM.UI.PlanModule.BaseView
{
    /// <summary>
    /// The new-tree panel's FamilySearch download view (a window its view model opens dialogs
    /// over).
    /// </summary>
    public interface IFamilySearchPanel
    {
    }
}
