using System.Drawing;
using System.IO;
using System.Windows;
using System.Windows.Media.Imaging;
using Image = System.Drawing.Image;
using Rectangle = System.Drawing.Rectangle;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    /// The image processor FTM.Shared's ImageUtils hands its calls to: each call goes to this
    /// part's ImageUtils with the object values cast to the image types it works on.
    /// </summary>
    public class ImageUtilsInstance : IImageUtilsProcessor
    {
        public int GetScalingFactor() => ImageUtils.GetScalingFactor();

        public string ConvertImageToJpg(string fileSavePath) => ImageUtils.ConvertImageToJpg(fileSavePath);

        public object CreateThumbnail(string filename) => ImageUtils.CreateThumbnail(filename);

        public byte[] SaveThumbnail(object source) => ImageUtils.SaveThumbnail((Bitmap)source);

        public object ImageFromBytes(byte[] bytes) => ImageUtils.ImageFromBytes(bytes);

        public string GetBase64Image(object img, bool usePrefix = true) =>
            img is BitmapSource bitmapSource ? ImageUtils.GetBase64Image(bitmapSource, usePrefix) : ImageUtils.GetBase64Image((Image)img, usePrefix);

        /// <summary>
        /// The importer hands the person's photo crop (an ICropShape).
        /// </summary>
        public object CreateThumbnail(string fileName, object cropShape) => ImageUtils.CreateThumbnail(fileName, cropShape is TaldaTor.Shared.Interfaces.ICropShape crop
            ? new Rectangle((int)crop.X, (int)crop.Y, (int)crop.Width, (int)crop.Height) : (Rectangle)cropShape);

        public bool SaveProfilePicture(string sourcePath, string targetPath, object rectangle) =>
            ImageUtils.SaveProfilePicture(sourcePath, targetPath, (Rect)rectangle);

        public bool SaveProfilePicture(object imageSource, string targetPath, object rectangle) =>
            ImageUtils.SaveProfilePicture((BitmapSource)imageSource, targetPath, (Rect)rectangle);

        public Stream GetProfilePictureStream(string sourcePath) => ImageUtils.GetProfilePictureStream(sourcePath);

        public Stream GetHomePersonThumbnailStream(long personID) => ImageUtils.GetHomePersonThumbnailStream(personID);

        public bool TryGetImageSize(string fileName, out int width, out int height) => ImageUtils.TryGetImageSize(fileName, out width, out height);

        public bool IsPngImage(object img) => ImageUtils.IsPngImage((Image)img);

        public object SafeCloneImageToBitmap(object srcImage) => ImageUtils.SafeCloneImageToBitmap((Image)srcImage);

        public object ImageFromFile(string filePath, bool asBitmapSource) =>
            asBitmapSource ? (object)ImageUtils.ImageFromFile(filePath) : ImageUtils.GdiImageFromFile(filePath);

        public Image Resize(Image source, System.Drawing.Size size, Color color) => ImageUtils.Resize(source, size, color);

        public void Save(Bitmap source, System.Drawing.Imaging.ImageFormat format, long quality, string path) => ImageUtils.Save(source, format, quality, path);
    }
}
