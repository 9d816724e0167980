/*
 * Predicate deciding whether a text type may be added to a format.
 */
using FTM.Charting.Shared.Models;

namespace FTM.UI.PublishModule.Views.Dialogs
{
    public delegate bool CanAddItemToFormat(TextType textType);
}
