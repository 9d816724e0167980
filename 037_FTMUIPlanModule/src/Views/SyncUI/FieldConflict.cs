namespace FTM.UI.PlanModule.Views.SyncUI
{
    /// <summary>
    /// One field of a record that differs between the tree file and the online tree; an
    /// IFieldedConflict keys them by field.
    /// </summary>
    internal class FieldConflict
    {
    }
}
