namespace FTM.UI.Common.FamilyNode
{
    /// <summary>
    /// How a person box of the family view is drawn: plain (None, also called Normal), as the
    /// selected person, as a person related to the selection, or as the box that adds a person.
    /// </summary>
    public enum SelectionState
    {
        None,
        Selected,
        Subselected,
        AddNewNode,
        Normal = None
    }
}
