/*
 * Predicate deciding whether an included item may be deleted.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public delegate bool CanDeleteIncludedItem(IncludedItemOptions itemOptions);
}
