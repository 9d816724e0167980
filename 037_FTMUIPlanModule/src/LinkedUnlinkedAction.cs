/*
 * Lists three choices: linked, unlinked or cancel. Linked has value 0 and the others follow.
 */
namespace FTM.UI.PlanModule
{
    public enum LinkedUnlinkedAction
    {
        Linked = 0,
        Unlinked,
        Cancel
    }
}
