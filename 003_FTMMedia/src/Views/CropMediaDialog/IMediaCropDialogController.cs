/*
 * Operations for the crop dialog: open or recover media, link and set a cropped photo, or add a
 * picture.
 */
using System.Windows;
using FTM.Media.Views.CropMediaDialog.Enums;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media.Views.CropMediaDialog
{
    public interface IMediaCropDialogController
    {
        bool? HasProfilePricture { get;}
        void OpenSourceMedia();
        IMedia TryRecoveryMedia();
        void LinkAndSetMediaPhoto(Rect cropRect, Rect imageRect);
        void OpenDialogLinkAddPicture(bool reloadEditWindow);
    }
}
