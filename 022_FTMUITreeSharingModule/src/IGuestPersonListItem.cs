namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// An item of the guest lists (a guest group, one guest or a tree person).
    /// </summary>
    public interface IGuestPersonListItem
    {
    }
}
