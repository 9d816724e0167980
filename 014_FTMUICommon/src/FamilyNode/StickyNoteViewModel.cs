namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// A sticky note shown as a node of the family viewer (drawn by <see cref="StickyNote"/>).
    /// </summary>
    public class StickyNoteViewModel
    {
    }
}
