using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Imaging;
using FTM.Shared;
using Microsoft.Win32;

namespace FTM.UI.TreeSharingModule.Views.Shared
{
    /// <summary>
    /// Interaction logic for PhotoUploader.xaml
    /// </summary>
    public partial class PhotoUploader
    {
        /// <summary>
        /// The cropped image chosen by the user. It is null after Remove, or when opening the crop
        /// dialog fails.
        /// </summary>
        public static readonly DependencyProperty PhotoProperty =
            DependencyProperty.Register("Photo", typeof(BitmapSource), typeof(PhotoUploader));

        public BitmapSource Photo
        {
            get => (BitmapSource)GetValue(PhotoProperty);
            set => SetValue(PhotoProperty, value);
        }

        public static readonly DependencyProperty DefaultPhotoProperty =
            DependencyProperty.Register("DefaultPhoto", typeof(BitmapSource), typeof(PhotoUploader));

        public BitmapSource DefaultPhoto
        {
            get => (BitmapSource)GetValue(DefaultPhotoProperty);
            set => SetValue(DefaultPhotoProperty, value);
        }

        public PhotoUploader()
        {
            InitializeComponent();
        }

        /// <summary>
        /// Returns null when the user cancels. It is also handed to the crop model so the dialog
        /// can pick a replacement file.
        /// </summary>
        private string ShowImagePickerDialog()
        {
            var afd = new OpenFileDialog
            {
                Filter = GlobalStrings.PersonImage_FileFilter,
                CheckFileExists = true,
                CheckPathExists = true,
                InitialDirectory =
                    Environment.GetFolderPath(Environment.SpecialFolder.MyPictures),
                RestoreDirectory = true,
                Title = GlobalStrings.SelectPersonPhoto
            };

            if (afd.ShowDialog() != true)
            {
                return null;
            }

            return afd.FileName;
        }

        private void OnChangePhotoClick(object sender, RoutedEventArgs e)
        {
            var filePath = ShowImagePickerDialog();
            if (string.IsNullOrWhiteSpace(filePath))
            {
                return;
            }

            try
            {
                // The using block disposes the model, and with it the file watcher and image
                // loader, after the dialog has closed and Bitmap has been read.
                using var imageModel = new PhotoUploaderCropModel(filePath, ShowImagePickerDialog);
                var viewModel = new CropMediaDialogViewModel(imageModel);
                var w = new FTM.Media.Views.CropMediaDialog.CropMediaDialog();
                w.SetViewModel(viewModel);
                var result = w.ShowDialog();
                // Photo changes only when the dialog is accepted, so cancelling keeps the current
                // photo.
                if (result == true)
                {
                    Photo = imageModel.Bitmap;
                }
            }
            catch
            {
                // Any failure while building or showing the dialog clears the photo instead of
                // keeping the old one.
                Photo = null;
            }
        }

        private void OnRemovePhotoClick(object sender, RoutedEventArgs e)
        {
            Photo = null;
        }
    }
}
