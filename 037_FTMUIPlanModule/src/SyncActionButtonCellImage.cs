/*
 * Says what a sync action grid cell shows: text, a button, nothing, a cancel image or a delete
 * image.
 */
namespace FTM.UI.PlanModule
{
    internal enum SyncActionButtonCellImage
    {
        TextValue,
        Button,
		Blank,
        CancelImage,
        DeleteImage
    }
}
