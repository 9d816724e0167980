/*
 * Predicate that decides whether the given included item may be deleted; returns true to allow.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{

    public delegate bool CanDeleteIncludedItem(IncludedItemOptions itemOptions);

}
