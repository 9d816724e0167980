/*
 * Predicate over two included items that decides whether a move is allowed.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public delegate bool CanMoveIncludedItem(IncludedItemOptions item1, IncludedItemOptions item2);
}
