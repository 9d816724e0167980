/*
 * Predicate that decides whether two included items may be moved relative to each other.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{

    public delegate bool CanMoveIncludedItem(IncludedItemOptions item1, IncludedItemOptions item2);

}
