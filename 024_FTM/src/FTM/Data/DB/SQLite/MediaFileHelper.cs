using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Drawing;
using System.IO;
using System.Drawing.Imaging;
using FTM.Shared;
using FTM.Data.DF;

namespace FTM.Data.DB.SQLite
{
    internal static class MediaFileHelper
    {
        public const int ThumbnailSize = 128;
        public const long ThumbnailQuality = 90L;

        /// <summary>
        /// EXIF orientation values 2 to 8 mapped to a RotateFlipType. Value 1 and unknown values
        /// are absent, so they yield no transform.
        /// </summary>
        private static readonly Dictionary<uint, RotateFlipType> _orientationMap =
            new Dictionary<uint, RotateFlipType>()
            {
                { 2, RotateFlipType.RotateNoneFlipX },
                { 3, RotateFlipType.Rotate180FlipNone },
                { 4, RotateFlipType.Rotate180FlipX },
                { 5, RotateFlipType.Rotate90FlipX },
                { 6, RotateFlipType.Rotate90FlipNone },
                { 7, RotateFlipType.Rotate270FlipX },
                { 8, RotateFlipType.Rotate270FlipNone },
            };

        /// <summary>
        /// EXIF Orientation tag ID (0x0112).
        /// </summary>
        private const int TagOrientation = 274;


        /// <summary>
        /// Try to get orientation tag from media image metadata
        /// </summary>
        /// <param name="img">Media image</param>
        /// <param name="transformType">Trnasfrom type which will be applied for image (i.e. rotation)</param>
        /// <returns>True if have meatadata information</returns>
        public static bool TryGetOrientationTag(Image img, out RotateFlipType transformType)
        {
            // Returns false with RotateNoneFlipNone when the image is null, lacks the tag, holds
            // an unmapped value, or reading the tag throws.
            if (img != null && (img.PropertyIdList?.Any(v=>v == TagOrientation) == true))
            {
                try
                {
                    uint orientation;
                    if (TryGetPropertyItemUintValue(img.GetPropertyItem(TagOrientation), out orientation) &&
                        _orientationMap.ContainsKey(orientation))
                    {
                        transformType = _orientationMap[orientation];
                        return true;
                    }
                }
                catch { }
            }
            transformType = RotateFlipType.RotateNoneFlipNone;
            return false;
        }

        /// <summary>
        /// Reads SHORT (type 3) as 2 bytes and LONG (type 4) as 4 bytes from offset 0. Any other
        /// type gives false and 0. A buffer shorter than the read size throws, which
        /// TryGetOrientationTag catches.
        /// </summary>
        private static bool TryGetPropertyItemUintValue(System.Drawing.Imaging.PropertyItem propItem, out uint value)
        {
            //1 = BYTE An 8-bit unsigned integer.,
            //2 = ASCII An 8-bit byte containing one 7-bit ASCII code. The final byte is terminated with NULL.,
            //3 = SHORT A 16-bit (2-byte) unsigned integer,
            //4 = LONG A 32-bit (4-byte) unsigned integer,
            //5 = RATIONAL Two LONGs. The first LONG is the numerator and the second LONG expresses the  
            //    denominator.,
            //7 = UNDEFINED An 8-bit byte that can take any value depending on the field definition,
            //9 = SLONG A 32-bit (4-byte) signed integer (2's complement notation),
            //10 = SRATIONAL Two SLONGs. The first SLONG is the numerator and the second SLONG is the  
            //    denominator.

            if (propItem != null && propItem.Value != null && propItem.Value.Length > 0)
            {
                switch (propItem.Type)
                {
                    case 3:
                        value = BitConverter.ToUInt16(propItem.Value, 0);
                        return true;

                    case 4:
                        value = BitConverter.ToUInt32(propItem.Value, 0);
                        return true;
                }
            }

            value = uint.MinValue;
            return false;
        }

        /// <summary>
        /// Get scaled rectangle that mantain image ASPECT
        /// </summary>
        /// <param name="image">Source image</param>
        /// <param name="bounds">Bounding rectangle</param>
        /// <returns>Scaled rectangle</returns>
        public static Rectangle GetScaledRectangle(Image image, Rectangle bounds)
        {
            // With a null image, the bounds come back unchanged.
            var rect = bounds;
            if (image != null)
            {
                // Hold the original bounds size; the offsets below centre the result within it.
                int xcenter = rect.Width;
                int ycenter = rect.Height;

                // Shrink the rectangle to a square on its shorter side, e.g. 200x100 becomes
                // 100x100.
                if (rect.Width < rect.Height)
                {
                    rect.Height = rect.Width;
                }
                if (rect.Height < rect.Width)
                {
                    rect.Width = rect.Height;
                }

                // An image smaller than the square in both dimensions keeps its own size and is
                // not enlarged.
                if (image.Width < rect.Width && image.Height < rect.Height)
                {
                    rect.Width = image.Width;
                    rect.Height = image.Height;
                }
                else
                {
                    // The longer image side fills the square and the shorter side is scaled by the
                    // aspect ratio. Example: a 400x200 image in a 128 square gives 128x64.
                    var factorWidth = 1.0f;
                    var factorHeight = 1.0f;

                    if (image.Width > image.Height)
                    {
                        factorHeight = (float)image.Height / image.Width;
                    }
                    else if (image.Height > image.Width)
                    {
                        factorWidth = (float)image.Width / image.Height;
                    }

                    rect.Width = (int)(factorWidth * rect.Width);
                    rect.Height = (int)(factorHeight * rect.Height);
                }

                // Example: 128x64 inside 128x128 bounds moves Y by (128-64)/2 = 32.
                rect.X += (xcenter - rect.Width) / 2;
                rect.Y += (ycenter - rect.Height) / 2;

                // A square image in square bounds returns the bounds as they were, even when the
                // image is smaller.
                if (image.Width == image.Height && bounds.Width == bounds.Height)
                {
                    return bounds;
                }
            }
            return rect;
        }

        /// <summary>
        /// Creates media thumbnail with original image or return NULL if it could not be created.
        /// </summary>
        /// <param name="source">Original media image</param>
        /// <returns>Thumbnail image or NULL</returns>
        public static Image CreateThumbnail(Image source)
        {
            // The result fits within a ThumbnailSize square. Any failure, including a null source,
            // returns null.
            Image ret = null;

            try
            {
                Rectangle target = new Rectangle(0, 0, ThumbnailSize, ThumbnailSize);
                target = GetScaledRectangle(source, target);
                ret = source.GetThumbnailImage(target.Width, target.Height, null, IntPtr.Zero);
            }
            catch
            {
                ret = null;
            }
            return ret;
        }
        /// <summary>
        /// Encodes thumbnail image
        /// </summary>
        /// <param name="source">Thumbnail image</param>
        /// <returns>Encoded image bytes (or empty array)</returns>
        public static byte[] SaveThumbnail(Bitmap source)
        {
            // A null source gives an empty array; otherwise the image is encoded as JPEG at
            // ThumbnailQuality (90). GetCodec throws if no JPEG encoder is found, and that
            // exception is not caught here.
            byte[] ret = new byte[0];
            if (source != null)
            {
                using (MemoryStream stream = new MemoryStream())
                {
                    using (EncoderParameters encParam = new EncoderParameters(1))
                    {
                        encParam.Param[0] = new EncoderParameter(System.Drawing.Imaging.Encoder.Quality,
                            MediaFileHelper.ThumbnailQuality);

                        source.Save(stream, GetCodec(ImageFormat.Jpeg), encParam);
                    }
                    ret = stream.ToArray();
                }
            }
            return ret;
        }

        public const string ImageFormatBmp = "image/bmp";
        public const string ImageFormatJpeg = "image/jpeg";
        public const string ImageFormatPng = "image/png";

        /// <summary>
        /// Gets codec for the specified image format
        /// </summary>
        /// <param name="format">Image format</param>
        /// <returns>Codec image or throw new exception if codec does not exists.</returns>
        public static ImageCodecInfo GetCodec(ImageFormat format)
        {
            // Formats are matched by Guid. Anything other than JPEG or PNG falls back to the BMP
            // encoder.
            string mime = ImageFormatBmp;
            if (format.Guid == ImageFormat.Jpeg.Guid)
            {
                mime = ImageFormatJpeg;
            }
            else if (format.Guid == ImageFormat.Png.Guid)
            {
                mime = ImageFormatPng;
            }

            var codecs = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in codecs)
            {
                // MIME types compare case-insensitively.
                if (string.Compare(codec.MimeType, mime, true) == 0)
                {
                    return codec;
                }
            }
            throw new ArgumentException("Image codec not found", format.ToString());
        }

        /// <summary>
        /// Resolves the path of a media file, relative paths starting with "~\" being placed in the media directory
        /// </summary>
        /// <param name="pathOfMedia">Stored media path</param>
        /// <param name="mediaDirectory">Media directory</param>
        /// <returns>Resolved media path</returns>
        public static string GetPathOfMedia(string pathOfMedia, string mediaDirectory)
        {
            // pathOfMedia must not be null. A "~\" prefix is replaced by mediaDirectory plus a
            // backslash, e.g. "~\a.jpg" with "D" gives "D\a.jpg", and the rest passes through
            // GetValidatedFilePath. Rooted paths come back unchanged.
            string mediaPath = pathOfMedia;
            if (mediaPath.IndexOf("~\\", System.StringComparison.Ordinal).Equals(0))
            {
                mediaPath = mediaPath.Substring(2);
                mediaPath = FileUtils.GetValidatedFilePath(mediaPath);
                return mediaDirectory + "\\" + mediaPath;
            }

            // On .NET Framework, Path.IsPathRooted throws ArgumentException for characters invalid
            // in a path. Such a path is then passed through GetValidatedFilePath as well.
            try
            {
                if (!Path.IsPathRooted(mediaPath))
                {
                    mediaPath = FileUtils.GetValidatedFilePath(mediaPath);
                }
            }
            catch (ArgumentException)
            {
                mediaPath = FileUtils.GetValidatedFilePath(mediaPath);
            }

            return mediaPath;

        }
    }
}
