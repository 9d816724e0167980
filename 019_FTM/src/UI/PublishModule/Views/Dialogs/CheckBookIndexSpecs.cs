/*
 * Predicate delegate that decides whether a text type can be added to a format.
 */
namespace FTM.UI.PublishModule.Views.Dialogs
{
    public delegate bool CanAddItemToFormat(FTM.Charting.Shared.Models.TextType textType);
}
