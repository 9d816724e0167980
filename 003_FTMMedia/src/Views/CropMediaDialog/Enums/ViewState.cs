/*
 * States of the crop media dialog: editing, showing cache, or media not found.
 */
namespace FTM.Media.Views.CropMediaDialog.Enums
{
    internal enum ViewState
    {
        Edit,
        ShowCache,
        MediaNotFound
    }
}
