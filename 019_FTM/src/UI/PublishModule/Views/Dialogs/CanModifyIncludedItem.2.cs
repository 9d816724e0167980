/*
 * Predicate deciding whether an included item may be modified.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public delegate bool CanModifyIncludedItem(IncludedItemOptions itemOptions);
}
