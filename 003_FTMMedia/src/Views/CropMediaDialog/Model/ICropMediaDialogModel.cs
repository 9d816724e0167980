/*
 * Model behind the crop media dialog. It loads the image source and exposes the crop rectangle,
 * file name and file-existence state. It raises events when an image loads, when face detection
 * completes, or when the file's existence changes. Saving takes both the crop rectangle and the
 * image rectangle.
 */
using System;
using System.Runtime.Versioning;
using System.Windows;
using System.Windows.Media.Imaging;
using FTM.Media.Views.CropMediaDialog.EventsArgs;

namespace FTM.Media.Views.CropMediaDialog.Model
{
    public interface ICropMediaDialogModel
    {
        event EventHandler<CropImageSourceArgs> LoadedImageSource;
        event EventHandler<CropRectangleArgs> FacesDetectionComplete;
        event EventHandler<FileSourceArgs> ImageSourceExistChanged;
        BitmapSource ImageSource { get; }
        Rect CropRect { get; }
        string FileName { get; }
        bool IsEditMode { get; }
        bool IsFaceDectionEnabled { get; }
        bool IsFirstTimeShow { get; }
        bool IsExistFile { get; }
        void LoadImageSource();
        void LoadOriginalSource();
        void LinkAddPicture(bool reload = false);
        void StartFaceDetection();
        void StopWatching();
        void ShowFile();
        void SaveCropMedia(Rect cropRect, Rect imageRect);
        void Help();
    }
}
