namespace FTM.UI.Common
{
    /// <summary>
    /// A view that offers the people of a saved list (a named group of the tree) and hands its
    /// view model to SavedListsVM. The saved-lists view model calls no member of it.
    /// </summary>
    public interface IPeopleFilterSupport
    {
    }
}
