/*
 * Static helpers that load, convert, resize, crop, caption, watermark and save images, moving
 * between GDI+ Image/Bitmap objects and WPF BitmapSource objects mostly by round-tripping through
 * in-memory PNG streams. Loading tries the decoder wrappers first and falls back to the stock WPF
 * decoder where one is coded. EXIF orientation is read and applied so thumbnails and profile
 * pictures come out upright. Thumbnail creation picks a path by file kind (image, first PDF page,
 * zipped walk file), then falls back to the shell icon and finally to the global missing-media
 * picture. Extension-keyed icons live in a concurrent cache, and every use of the
 * _mediaMissingImage field takes a lock.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Drawing.Imaging;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using FTM.Shared.AlbumWalk;
using FTM.Shared.Controls.WPFUtils;
using ICSharpCode.SharpZipLib.Zip;
using TaldaTor.Shared.Interfaces;
using PdfiumLite;
using PdfiumLiteWPFExtensions;
using Brush = System.Windows.Media.Brush;
using Color = System.Drawing.Color;
using Image = System.Drawing.Image;
using PixelFormat = System.Drawing.Imaging.PixelFormat;
using Point = System.Drawing.Point;
using Rectangle = System.Drawing.Rectangle;
using Size = System.Drawing.Size;

namespace FTM.Shared.Controls.ImageProcessing
{
    /// <summary>
    /// Assorted image utilities.
    /// </summary>
    public static class ImageUtils
    {
        #region Constants And Static Fields

        // thumbnail size must be small enough that the WPF interface remains snappy, yet not so small it's useless
        // for interface design purposes.
        private const int ThumbnailSize = 128;
        /// <summary>
        /// Quality value that SaveThumbnail attaches as an encoder parameter.
        /// </summary>
        private const long ThumbnailQuality = 90;

        #endregion

        #region Image Utilities


        //Converts BitmapSource to Image
        public static Bitmap BitmapSourceToBitmap(this BitmapSource source)
        {
            // Re-encodes the WPF source as lossless PNG and decodes it with GDI+; a null source
            // returns null. The memory stream is left open on purpose, because a GDI+ Bitmap built
            // from a stream needs that stream for as long as the bitmap lives.
            if (source == null) return null;
            PngBitmapEncoder encoder = new PngBitmapEncoder();
            encoder.Frames.Add(BitmapFrame.Create(source));
            MemoryStream ms = new MemoryStream();
            encoder.Save(ms);
            return new Bitmap(ms);
        }

        // converts a GDI Bitmap into a WPF BitmapImage.
        public static BitmapImage GdiBitmapToImageSource(Bitmap bitmap)
        {
            // The GDI bitmap is saved as PNG, which keeps its alpha channel, and is decoded by
            // WPF. OnLoad makes WPF read every byte during EndInit, which is what lets the using
            // block dispose the stream before the image is ever drawn.
            using (MemoryStream ms = new MemoryStream())
            {
                bitmap.Save(ms, ImageFormat.Png);
                ms.Position = 0;
                BitmapImage bitmapImage = new BitmapImage();
                bitmapImage.BeginInit();
                bitmapImage.StreamSource = ms;
                bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                bitmapImage.EndInit();
                return bitmapImage;
            }
        }

        /// <summary>
        /// Returns instance of an Image from the supplied bytes.
        /// </summary>
        public static Image ImageFromBytes(byte[] bytes)
        {
            // Null or empty input returns null without touching GDI+; bytes that cannot be decoded
            // are traced and also give null.
            if (bytes == null || bytes.Length == 0) return null;
            try
            {
                // The stream stays open because GDI+ needs it for the image's whole lifetime.
                MemoryStream ms = new MemoryStream(bytes, false);
                return Image.FromStream(ms);
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                return null;
            }
        }

        /// <summary>
        /// Returns instance of an Image from the supplied bytes.
        /// </summary>
        public static BitmapImage BitmapImageFromBytes(byte[] bytes)
        {
            // Every failure, including corrupt data, is swallowed and ends in null. Because OnLoad
            // decodes fully inside EndInit, the stream can be disposed when the using block ends.
            try
            {
                if (bytes == null || bytes.Length == 0) return null;
                using (MemoryStream ms = new MemoryStream(bytes))
                {
                    ms.Seek(0, SeekOrigin.Begin);
                    BitmapImage bitmapImage = new BitmapImage();
                    bitmapImage.BeginInit();
                    bitmapImage.StreamSource = ms;
                    bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                    bitmapImage.EndInit();
                    return bitmapImage;
                }
            }
            catch (Exception)
            {
            }
            return null;
        }

        /// <summary>
        /// Returns instance of BitmapSource from the file (locally or a network path).
        /// </summary>
        public static BitmapSource ImageFromFile(string filePath)
        {
            // Convenience overload that discards whether the content was a JPEG stream.
            return ImageFromFile(filePath, out _);
        }

        /// <summary>
        /// Returns instance of BitmapSource from the file (locally or a network path).
        /// </summary>
        public static BitmapSource ImageFromFile(string filePath, out bool isJpegStream)
        {
            // The decoder wrapper is tried first; when it yields nothing, the same open stream is
            // rewound and handed to a WPF BitmapImage. The fallback result is frozen, which makes
            // it read-only and usable from other threads. If both decoders fail a plain Exception
            // is thrown, so a null return only happens when FilePathToFileUrl produced nothing.
            var fi = FileUtils.FilePathToFileUrl(filePath);
            isJpegStream = false;
            if (fi == null)
                return null;

            BitmapSource image = null;
            using (var fs = fi.OpenRead())
            {
                image = ImageFromStream(fs, fi.Extension, out isJpegStream);
                if (image == null)
                {
                    try
                    {
                        // ImageFromStream rewinds only when the wrapper decoder was created, so
                        // after a failed creation the stream may sit mid-file and must be rewound
                        // before the second decoder reads it.
                        fs.Seek(0, SeekOrigin.Begin);
                        var bitmapImage = new BitmapImage();
                        bitmapImage.BeginInit();
                        bitmapImage.StreamSource = fs;
                        bitmapImage.CacheOption = BitmapCacheOption.OnLoad;
                        bitmapImage.EndInit();
                        bitmapImage.Freeze();
                        image = bitmapImage;
                    }
                    catch
                    {
                        throw new Exception("Failed to decode image!");
                    }
                }
            }

            return image;
        }

        /// <summary>
        /// Wraps BitmapDecoderLite: an exception while creating the decoder is swallowed and gives
        /// null with isJpegStream false. When creation succeeds, a seekable stream is rewound so a
        /// caller can read it again from the start. The result is the BitmapSource of the first
        /// frame only, or null when the decoder exposes no frames.
        /// </summary>
        public static BitmapSource ImageFromStream(Stream stream, string fileExtension, out bool isJpegStream)
        {
            BitmapDecoderLite decoder = null;
            try
            {
                decoder = BitmapDecoderLite.Create(stream, fileExtension);
                if (stream.CanSeek)
                    stream.Seek(0, SeekOrigin.Begin);
            }
            catch (Exception) { }

            // isJpegStream reflects the decoder even when the frame lookup below then returns
            // null.
            isJpegStream = decoder?.IsJpegStream() ?? false;
            if (decoder == null)
                return null;

            var frames = decoder.Frames;
            if (frames == null)
                return null;

            return frames.FirstOrDefault()?.BitmapSource;
        }

        /// <summary>
        /// Compares the WPF pixel format against a fixed list of formats that carry alpha; any
        /// other format, indexed ones included, gives false.
        /// </summary>
        public static bool HasAlphaChanel(System.Windows.Media.PixelFormat pixelFormat)
        {
            return pixelFormat == PixelFormats.Bgra32 ||
                   pixelFormat == PixelFormats.Pbgra32 ||
                   pixelFormat == PixelFormats.Rgba64 ||
                   pixelFormat == PixelFormats.Prgba64 ||
                   pixelFormat == PixelFormats.Prgba128Float;
        }

        /// <summary>
        /// Decides by extension only, case-insensitively: .bmp, .png, .tiff, .tif, .jp2 and .gif
        /// return true whether or not the file actually holds transparency, and .jpg returns false.
        /// </summary>
        public static bool HasAlphaChanel(string fileName)
        {
            var lowercaseFileExtensionNames = new[] { ".bmp", ".png", ".tiff", ".tif", ".jp2", ".gif" };
            return lowercaseFileExtensionNames.Contains(Path.GetExtension(fileName).ToLower());
        }

        /// <summary>
        /// Returns instance of Bitmap from the file (locally or a network path).
        /// </summary>
        public static Bitmap GdiImageFromFile(string filePath)
        {
            // GDI counterpart of ImageFromFile without a fallback decoder: the file stream is
            // closed once the decoder wrapper has been created, and the first frame's Bitmap is
            // returned, or null when the path, decoder or frames are missing.
            var fi = FileUtils.FilePathToFileUrl(filePath);
            if (fi == null)
                return null;

            GdiBitmapDecoderLite decoder = null;
            using (var fs = fi.OpenRead())
            {
                decoder = GdiBitmapDecoderLite.Create(fs, fi.Extension);
            }

            if (decoder == null)
                return null;

            var frames = decoder.Frames;
            return frames?.FirstOrDefault()?.Bitmap;
        }

        // converts a WPF BitmapSource into another targetFormat.
        public static void ImageToFile(BitmapEncoderLite encoder, BitmapSource bitmapSource, string filePath)
        {
            // File.Create overwrites an existing file. The frame is appended to the encoder passed
            // in, and the callers in this class pass a newly created encoder on each call.
            using (var fileStream = File.Create(filePath))
            {
                encoder.Frames.Add(new BitmapFrameLite(null, bitmapSource));
                encoder.Save(fileStream);
            }
        }

        // converts a GDI BitmapSource into another targetFormat.
        public static void GdiImageToFile(BitmapEncoderLite encoder, Bitmap bitmap, string filePath)
        {
            // A PNG round trip turns the GDI bitmap into a WPF image so the WPF-side encoder can
            // write it.
            ImageToFile(encoder, GdiBitmapToImageSource(bitmap), filePath);
        }

        /// <summary>
        /// Resizes the image to the specified size.
        /// </summary>
        public static Image Resize(Image source, Size size, Color color, PixelFormat? forcedFormat = null)
        {
            // Fits the source inside size while keeping its aspect ratio by using the smaller of
            // the two scale factors, so the result may be narrower or shorter than requested and
            // is not padded out to size. Factors above 1 enlarge the image. Example: a 400x200
            // source and size 128x128 give factors 0.32 and 0.64, so the result is 128x64. Any
            // failure, such as a computed side of 0, is traced and returns null.
            Bitmap target;

            try
            {
                var aspectX = (double)size.Width / source.Width;
                var aspectY = (double)size.Height / source.Height;
                var aspectMin = Math.Min(aspectX, aspectY);

                var newWidth = (int)(source.Width * aspectMin);
                var newHeight = (int)(source.Height * aspectMin);

                // The target uses forcedFormat when one is given, otherwise the source pixel
                // format, and copies the source DPI.
                target = new Bitmap(newWidth, newHeight, forcedFormat ?? source.PixelFormat);
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);

                var rc = new Rectangle(0, 0, newWidth, newHeight);

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    // Mirrored tiling makes the bicubic filter sample reflected edge pixels
                    // instead of empty space outside the source, which keeps a faint halo off the
                    // borders.
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    using (Graphics gfxTarget = Graphics.FromImage(target))
                    {
                        using (SolidBrush brush = new SolidBrush(color))
                        {
                            gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                            gfxTarget.PixelOffsetMode = PixelOffsetMode.HighQuality;
                            // The background colour is laid down first, so transparent parts of
                            // the source end up blended onto color.
                            gfxTarget.Clear(color);
                            gfxTarget.FillRectangle(brush, rc);
                            gfxTarget.DrawImage(source, rc, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, wrapMode);
                            gfxTarget.Flush();

                            brush.Dispose();
                        }
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                target = null;
            }

            return target;
        }

        /// <summary>
        /// Resizes the image to the specified size. As opposed to ResizeImage - it's ok if it gets distorted!
        /// We want for high quality, can't afford losing some space on the ends.
        /// </summary>
        public static Image ResizeForSlideShow(Image source, Size size, Color color)
        {
            // Unlike Resize, the canvas is exactly size and filled with color, and the source is
            // scaled into a rectangle inside it. A source at least as tall as wide, square
            // included, keeps full height with a proportional width; any other source keeps full
            // width with a proportional height, anchored at the top because Y stays 0. Example:
            // size 800x600 and a 1000x2000 source give width 600*1000/2000 = 300, centred at X =
            // 400 - 150 = 250; a 2000x1000 source gives 800x400 at X 0.
            Bitmap target;

            try
            {
                target = new Bitmap(size.Width, size.Height);
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);
                var rc = new Rectangle(0, 0, size.Width, size.Height);

                if (source.Height >= source.Width)
                {
                    // Picture is portrait
                    rc.Width = size.Height * source.Width / source.Height;
                }
                else if (source.Width >= source.Height)
                {
                    // Picture is landscape
                    rc.Height = size.Width * source.Height / source.Width;
                }

                // Centring runs for both branches; in the landscape branch rc.Width equals
                // size.Width, so X works out to 0.
                rc.X = (size.Width / 2) - (rc.Width / 2);

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);
                    using (Graphics gfxTarget = Graphics.FromImage(target))
                    {
                        SolidBrush brush = new SolidBrush(color);
                        gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gfxTarget.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        gfxTarget.Clear(color);
                        gfxTarget.FillRectangle(brush, rc);
                        gfxTarget.DrawImage(source, rc, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, wrapMode);
                        gfxTarget.Flush();

                        brush.Dispose();
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                target = null;
            }

            return target;
        }

        /// <summary>
        /// Crops the image to the specified size.
        /// </summary>
        public static Image Crop(Image source, Rectangle crop, bool CalcCrop = true)
        {
            // With CalcCrop the rectangle's right and bottom edges are clipped to the source; for
            // example, a 100x80 image and crop (90,70,20,20) become (90,70,10,10). Without
            // CalcCrop the rectangle is used as given. The origin must lie inside the image, or
            // null is returned. Pixels are copied one to one into a new bitmap of the crop's size
            // with the source DPI, and errors are traced and give null.
            Bitmap target = null;
            if (CalcCrop)
            {
                crop = new Rectangle(crop.X, crop.Y, Math.Min(source.Width, crop.X + crop.Width) - crop.X, Math.Min(source.Height, crop.Y + crop.Height) - crop.Y);
            }

            if (crop.X < source.Width && crop.Y < source.Height)
            {
                try
                {
                    target = new Bitmap(crop.Width, crop.Height);
                    target.SetResolution(source.HorizontalResolution, source.VerticalResolution);

                    using (Graphics gfxTarget = Graphics.FromImage(target))
                    {
                        gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gfxTarget.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        gfxTarget.DrawImage(source, new Rectangle(0, 0, crop.Width, crop.Height), crop, GraphicsUnit.Pixel);
                        gfxTarget.Flush();
                    }
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                    target = null;
                }
            }

            return target;
        }

        /// <summary>
        /// Paints the source through a rounded-rectangle path onto a new bitmap cleared to
        /// BackgroundColor, so the cut-away corners show that colour. CornerRadius is doubled
        /// because each AddArc call takes the arc's bounding square, whose side is the diameter;
        /// radius 10 gives 20x20 corner boxes. The four arcs run clockwise from the top-left and
        /// the path joins them with straight edges. The TextureBrush tiles the image from the
        /// bitmap origin, so pixels inside the path keep their original positions.
        /// </summary>
        public static Image RoundCorners(Image StartImage, int CornerRadius, Color BackgroundColor)
        {
            CornerRadius *= 2;
            Bitmap RoundedImage = new Bitmap(StartImage.Width, StartImage.Height);
            using (Graphics g = Graphics.FromImage(RoundedImage))
            {
                g.Clear(BackgroundColor);
                g.SmoothingMode = SmoothingMode.HighQuality;
                g.CompositingQuality = CompositingQuality.HighQuality;
                g.InterpolationMode = InterpolationMode.HighQualityBicubic;
                using (System.Drawing.Brush brush = new TextureBrush(StartImage))
                using (GraphicsPath gp = new GraphicsPath())
                {
                    gp.AddArc(-1, -1, CornerRadius, CornerRadius, 180, 90);
                    gp.AddArc(0 + RoundedImage.Width - CornerRadius, -1, CornerRadius, CornerRadius, 270, 90);
                    gp.AddArc(0 + RoundedImage.Width - CornerRadius, RoundedImage.Height - CornerRadius, +CornerRadius, CornerRadius, 0, 90);
                    gp.AddArc(-1, 0 + RoundedImage.Height - CornerRadius, CornerRadius, CornerRadius, 90, 90);
                    g.FillPath(brush, gp);
                    return RoundedImage;
                }
            }
        }

        /// <summary>
        /// Loads the file through ImageFromFile, crops and caps it through GetProfileImageSource,
        /// and writes a PNG. Only the write step turns failure into false; errors while loading or
        /// cropping reach the caller as exceptions.
        /// </summary>
        public static bool SaveProfilePicture(string sourcePath, string targetPath, Rect rectangle)
        {
            return SavePicture(GetProfileImageSource(sourcePath, rectangle), targetPath);
        }

        /// <summary>
        /// Same as the path overload for an image that is already decoded; a null imageSource
        /// throws ArgumentNullException instead of returning false.
        /// </summary>
        public static bool SaveProfilePicture(BitmapSource imageSource, string targetPath, Rect rectangle)
        {
            return SavePicture(GetProfileImageSource(imageSource, rectangle), targetPath);
        }

        /// <summary>
        /// Writes source as a single-frame PNG, creating or truncating targetPath whatever its
        /// extension; any exception, such as an unwritable path, becomes false.
        /// </summary>
        private static bool SavePicture(BitmapSource source, string targetPath)
        {
            try
            {
                using (var fileStream = new FileStream(targetPath, FileMode.Create))
                {
                    var encoder = new PngBitmapEncoder();
                    encoder.Frames.Add(BitmapFrame.Create(source));
                    encoder.Save(fileStream);
                }

                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Returns the whole upright picture as an uncropped, unscaled PNG in a memory stream
        /// rewound to position 0, which the caller owns. Any failure gives null, including
        /// GetProfileBitmap returning null, which makes the Save call throw inside the try.
        /// </summary>
        public static Stream GetProfilePictureStream(string sourcePath)
        {
            try
            {
                var resultStream = new MemoryStream();
                using (var resultImage = GetProfileBitmap(sourcePath, null))
                    resultImage.Save(resultStream, ImageFormat.Png);
                resultStream.Position = 0;
                return resultStream;
            }
            catch
            {
                return null;
            }
        }

        /// <summary>
        /// Scales the source to fit inside maxWidth x maxHeight while keeping its aspect ratio,
        /// with default GDI+ drawing quality and no background fill. Example: 900x600 into 300x300
        /// uses min(0.333, 0.5) and gives 300x200. The factor is not capped at 1; GetProfileBitmap
        /// calls this only when a side is already 300 or more.
        /// </summary>
        private static Image Resize(Image source, int maxWidth, int maxHeight)
        {
            double aspectRatio = Math.Min((double)maxWidth / (double)source.Width, (double)maxHeight / (double)source.Height);

            var newWidth = (int)(source.Width * aspectRatio);
            var newHeight = (int)(source.Height * aspectRatio);
            var resizedBitmap = new Bitmap(newWidth, newHeight);
            resizedBitmap.SetResolution(source.HorizontalResolution, source.VerticalResolution);

            using (var graphics = Graphics.FromImage(resizedBitmap))
            {
                graphics.DrawImage(source, new Rectangle(0, 0, newWidth, newHeight));
            }

            return resizedBitmap;
        }

        /// <summary>
        /// True only when rect lies entirely inside (0,0,Width,Height), edges included, so a
        /// negative origin or a rectangle reaching past the right or bottom edge is rejected; a
        /// null image gives false.
        /// </summary>
        public static bool IsCropValid(Image image, Rectangle rect)
        {
            if (image == null)
                return false;

            var dstRect = new Rectangle(new Point(), new Size(image.Width, image.Height));

            return dstRect.Contains(rect);
        }

        /// <summary>
        /// ImageFromFile throws when the file cannot be decoded, so that failure surfaces here
        /// before any cropping.
        /// </summary>
        private static BitmapSource GetProfileImageSource(string filePath, Rect rect)
        {
            return GetProfileImageSource(ImageFromFile(filePath), rect);
        }

        /// <summary>
        /// Converts the floating rect to whole pixels and clips width and height so the crop stops
        /// at the image edge; X and Y are only rounded, not clamped. Example: an 800x600 image with
        /// rect (700,100,200,200) gives a 100x200 crop.
        /// </summary>
        public static BitmapSource GetProfileImageSource(BitmapSource imageSource, Rect rect)
        {
            if (imageSource == null)
                throw new ArgumentNullException(nameof(imageSource));

            var newRect = new Int32Rect((int)Math.Round(rect.X, 0),
                (int)Math.Round(rect.Y, 0),
                (int)Math.Min(Math.Round(rect.Width, 0), Math.Round(imageSource.PixelWidth - rect.X, 0)),
                (int)Math.Min(Math.Round(rect.Height, 0), Math.Round(imageSource.PixelHeight - rect.Y, 0)));

            BitmapSource resized = new CroppedBitmap(imageSource, newRect);

            // Crops over 300 pixels on either side are scaled on both axes by 300 divided by the
            // larger side of rect, the requested size rather than the clipped one. Example: rect
            // 600x450 crops to 600x450 and scales by 0.5 to 300x225.
            if (resized.PixelHeight > 300 || resized.PixelWidth > 300)
                resized = new TransformedBitmap(resized, new ScaleTransform(1d / (rect.Width > rect.Height ? rect.Width / 300d : rect.Height / 300d), 1d / (rect.Width > rect.Height ? rect.Width / 300d : rect.Height / 300d)));

            return resized;
        }

        /// <summary>
        /// Loads with GDI+ first and, if that throws, through the WPF path converted to a GDI
        /// bitmap. An EXIF orientation is applied to the pixels and the tag removed, so the tag no
        /// longer describes pixels that are already upright; a failure there leaves the image as
        /// loaded. A null or empty rectangle returns the whole image at full size. Otherwise an
        /// out-of-bounds rectangle is replaced by the whole image, the region is copied with Crop2,
        /// and a result with either side of 300 or more is fitted into 300x300.
        /// </summary>
        public static Image GetProfileBitmap(string sourcePath, Rectangle? rectangle)
        {
            Image image = null;
            try
            {
                // Image.FromFile keeps the file locked while the returned image is alive.
                image = Image.FromFile(sourcePath);
            }
            catch
            {
                image = BitmapSourceToBitmap(ImageFromFile(sourcePath));
            }

            if (image == null)
                return null;

            // Orientation is applied before cropping, so crop rectangles are read in upright
            // coordinates.
            if (TryGetOrientationTag(image, out RotateFlipType orientationTransform))
            {
                try
                {
                    image.RotateFlip(orientationTransform);
                    RemoveOrientationTag(image);
                }
                catch
                {
                }
            }

            if (rectangle == null || rectangle.Value.IsEmpty)
                return image;

            if (rectangle == null || !IsCropValid(image, rectangle.Value))
                rectangle = new Rectangle(0, 0, image.Width, image.Height);

            var result = Crop2(image, rectangle.Value);

            return result.Width < 300 && result.Height < 300 ? result : Resize(result, 300, 300);
        }

        /// <summary>
        /// Copies the crop region into a new bitmap of the same size without clipping, so crop must
        /// already be valid; GetProfileBitmap checks it with IsCropValid first. No scaling happens,
        /// since the source and destination rectangles are the same size.
        /// </summary>
        private static Image Crop2(Image source, Rectangle crop)
        {
            var target = new Bitmap(crop.Width, crop.Height);
            target.SetResolution(source.HorizontalResolution, source.VerticalResolution);

            using (Graphics gfxTarget = Graphics.FromImage(target))
            {
                gfxTarget.DrawImage(source,
                    new Rectangle(0, 0, target.Width, target.Height),
                    crop,
                    GraphicsUnit.Pixel);
            }

            return target;
        }

        /// <summary>
        /// Chooses the thumbnail source by file kind: images and walk images are decoded and scaled
        /// to ThumbnailSize, PDFs render their first page, and any other kind, or a step that
        /// produced nothing, gets the file's shell icon. A missing file or any exception ends in a
        /// thumbnail of the global missing-media picture. A failed decode still reaches the icon
        /// step, because CreateThumbnail(Image, int) turns the null image into an exception that it
        /// catches and returns null.
        /// </summary>
        public static Image CreateThumbnail(string filename)
        {
            Image thumbnail = null;
            try
            {
                if (File.Exists(filename))
                {
                    if (FTM.Shared.ImageUtils.IsImage(filename) || FTM.Shared.ImageUtils.IsAWalkImage(filename))
                    {
                        // Disposing the decoded image here is fine, since the thumbnail is a
                        // separate image produced by GetThumbnailImage or MakeThumbnailManually.
                        using (var image = GdiImageFromFile(filename))
                        {
                            thumbnail = CreateThumbnail(image, ThumbnailSize);
                        }
                    }
                    else if (FTM.Shared.ImageUtils.IsPdf(filename))
                    {
                        thumbnail = CreateThumbnailPdf(filename, ThumbnailSize);
                    }

                    if (thumbnail == null)
                    {
                        thumbnail = ExtractIcon(filename);
                    }
                }
            }
            catch (Exception)
            {
                // if there is an error generating the thumbnail, use the default instead
                thumbnail = null;
            }

            if (thumbnail == null)
            {
                thumbnail = CreateThumbnail(GlobalResources.media_missing,
                    GlobalResources.media_missing.Width);
            }

            return thumbnail;
        }

        /// <summary>
        /// Fast way to get image size. Use WPF to with Int value.
        /// </summary>
        public static bool TryGetImageSize(string filename, out int width, out int height)
        {
            // Returns the pixel size of frame 0 from a WPF BitmapDecoder created with colour
            // profiles ignored. Missing files, names that IsImage rejects and any decode error
            // give false with width and height 0.
            try
            {
                if (File.Exists(filename) && FTM.Shared.ImageUtils.IsImage(filename))
                {
                    using (var fs = File.OpenRead(filename))
                    {
                        var decoder =
                            BitmapDecoder.Create(fs, BitmapCreateOptions.IgnoreColorProfile,
                                BitmapCacheOption.Default);
                        width = decoder.Frames[0].PixelWidth;
                        height = decoder.Frames[0].PixelHeight;
                        return true;
                    }
                }
            }
            catch
            {
            }

            width = height = 0;
            return false;
        }

        /// <summary>
        /// Variant with a crop: image files go through GetProfileImageSource, so the result is the
        /// cropped region capped at 300 pixels rather than ThumbnailSize. PDFs ignore cropShape.
        /// Unlike the uncropped overload, IsAWalkImage is not checked here. The icon and
        /// missing-media fallbacks match the other overload.
        /// </summary>
        public static Image CreateThumbnail(string filename, Rectangle cropShape)
        {
            Image thumbnail = null;

            try
            {
                if (File.Exists(filename))
                {
                    if (FTM.Shared.ImageUtils.IsImage(filename))
                    {
                        thumbnail = BitmapSourceToBitmap(GetProfileImageSource(filename, new Rect(cropShape.X, cropShape.Y, cropShape.Width, cropShape.Height)));
                    }
                    else if (FTM.Shared.ImageUtils.IsPdf(filename))
                    {
                        thumbnail = CreateThumbnailPdf(filename, ThumbnailSize);
                    }

                    if (thumbnail == null)
                    {
                        thumbnail = ExtractIcon(filename);
                    }
                }
            }
            catch (Exception)
            {
                // if there is an error generating the thumbnail, use the default instead
                thumbnail = null;
            }

            if (thumbnail == null)
            {
                thumbnail = CreateThumbnail(GlobalResources.media_missing, GlobalResources.media_missing.Width);
            }

            return thumbnail;
        }

        /// <summary>
        /// A null source throws here, which CreateThumbnail(Image, int) catches.
        /// </summary>
        internal static bool HasThumbail(Image source)
        {
            return source.PropertyIdList.Contains(0x501B); // 0x501B = PropertyID for Thumbnail
        }

        /// <summary>
        /// Draws the whole source into a bitmap of rc's size; only the width and height of rc are
        /// used, and its position is ignored.
        /// </summary>
        static Image MakeThumbnailManually(Image source, Rectangle rc)
        {
            int width = rc.Width;
            int height = rc.Height;
            Bitmap target = new Bitmap(width, height);
            target.SetResolution(source.HorizontalResolution, source.VerticalResolution);

            using (Graphics gfxTarget = Graphics.FromImage(target))
            {
                // always do a nice clean thumbnail, even if it loses some detail in the thumbnail or takes a bit of time to generate
                gfxTarget.CompositingQuality = CompositingQuality.HighQuality;
                gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                gfxTarget.SmoothingMode = SmoothingMode.HighQuality;
                gfxTarget.DrawImage(source, 0, 0, target.Width, target.Height);
            }

            return target;
        }

        /// <summary>
        /// The box is maxSize square, fitted to the source aspect by GetScaledRectangle; a
        /// 4000x3000 photo with maxSize 128 gives 128x96. GetThumbnailImage, which scales an
        /// embedded EXIF thumbnail when there is one, is used when the image carries one or its
        /// longest side is under 2 x maxSize (256 for 128). Larger images without one are redrawn
        /// with high-quality settings. A real EXIF rotation or flip of the source is then applied
        /// to the new thumbnail. Errors are traced and give null.
        /// </summary>
        public static Image CreateThumbnail(Image source, int maxSize)
        {
            Image thumbnail = null;

            try
            {
                var origRect = new Rectangle(0, 0, maxSize, maxSize);
                origRect = GetScaledRectangle(source, origRect);

                thumbnail =
                    HasThumbail(source) || Math.Max(source.Width, source.Height) < 2 * maxSize
                        ? source.GetThumbnailImage(origRect.Width, origRect.Height, null, IntPtr.Zero)
                        : MakeThumbnailManually(source, origRect);
                RotateFlipType transform;
                if (TryGetOrientationTag(source, out transform) && transform != RotateFlipType.RotateNoneFlipNone)
                {
                    thumbnail.RotateFlip(transform);
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                thumbnail = null;
            }

            return thumbnail;
        }

        /// <summary>
        /// Renders only the first page, at the system DPI from GetSystemDpi, with a scale that
        /// shrinks pages larger than maxSize (converted to points) until they fit while keeping
        /// their aspect ratio. Smaller pages render at scale 1 and are not enlarged. Example: a
        /// 612x792-point page with a 96-point limit gets scale min(96/612, 96/792) = 96/792, about
        /// 0.121. An empty document or a traced error leaves the source null, and
        /// BitmapSourceToBitmap then returns null.
        /// </summary>
        public static Image CreateThumbnailPdf(string filename, int maxSize = ThumbnailSize)
        {
            BitmapSource thumbnail = null;

            try
            {
                var dpi = GetSystemDpi();
                using (var doc = PdfDocument.OpenPdfDocument(filename))
                {
                    if (doc.PagesCount > 0)
                    {
                        var page = doc.Pages.First();

                        var points = TransformUtils.DipToPoints(maxSize, maxSize);
                        double scale = 1;
                        if (page.PointWidth > points.width || page.PointHeight > points.height)
                        {
                            scale = Math.Min(points.width / page.PointWidth, points.height / page.PointHeight);
                        }
                        
                        thumbnail = page.Render(dpi.X, dpi.Y, scale);
                    }
                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
            }

            return BitmapSourceToBitmap(thumbnail);
        }

        /// <summary>
        /// Extracts the walk file's image into a temporary folder and builds the thumbnail from it
        /// through CreateThumbnail(string) before the extractor's Dispose deletes the folder.
        /// Returns null when no image could be extracted.
        /// </summary>
        public static Image CreateThumbnailTap(string filename, int maxSize = ThumbnailSize)
        {
            using (var extractor = new AwalkImageFileExtractor())
            {
                var imagePath = extractor.Extract(filename);
                if (imagePath == null)
                    return null;

                return CreateThumbnail(imagePath);
            }
        }

        /// <summary>
        /// The image is loaded while the extracted file still exists; disposing the extractor then
        /// deletes the temporary folder.
        /// </summary>
        public static Image GetImageFromTap(string filename)
        {
            using (var extractor = new AwalkImageFileExtractor())
            {
                var imagePath = extractor.Extract(filename);
                if (imagePath == null)
                    return null;

                return GdiImageFromFile(imagePath);
            }
        }

        /// <summary>
        /// The file is copied into memory because the temporary folder is deleted when the
        /// extractor is disposed, and the stream is rewound to 0 before it is returned. If
        /// extraction fails, null is returned and the empty stream is dropped.
        /// </summary>
        public static MemoryStream GetImageMemoryStreamFromTap(string filename)
        {
            var imageMemoryStream = new MemoryStream();
            using (var extractor = new AwalkImageFileExtractor())
            {
                var imagePath = extractor.Extract(filename);
                if (imagePath == null)
                    return null;

                using (var srcStream = File.OpenRead(imagePath))
                {
                    srcStream.CopyTo(imageMemoryStream);
                }
            }
            imageMemoryStream.Seek(0, SeekOrigin.Begin);
            return imageMemoryStream;
        }

        /// <summary>
        /// Rebuilds media.Thumbnail by file kind (image, PDF, walk file) and falls back to the
        /// media icon, with force set so the icon cache is bypassed. Null media, invalid media and
        /// folders return null without touching the stored thumbnail. When the filename is empty or
        /// every step fails, a thumbnail of the missing-media image is returned without being
        /// stored. That image is drawn under _mediaMissingImageLock.
        /// </summary>
        public static Image RefreshThumbnail(IMedia media)
        {
            if (media == null || !media.IsValid || media.IsFolder)
                return null;

            Image thumbnail = null;
            try
            {
                if (!string.IsNullOrEmpty(media.Filename))
                {
                    FileInfo fi = new FileInfo(media.Filename);
                    if (FTM.Shared.ImageUtils.IsImage(fi))
                    {
                        thumbnail = media.Thumbnail = CreateThumbnail(media.Filename);
                    }
                    else if (FTM.Shared.ImageUtils.IsPdf(fi))
                    {
                        thumbnail = media.Thumbnail = CreateThumbnailPdf(media.Filename);
                    }
                    else if (FTM.Shared.ImageUtils.IsTap(fi))
                    {
                        thumbnail = media.Thumbnail = CreateThumbnailTap(media.Filename);
                    }


                    if (thumbnail == null)
                        thumbnail = media.Thumbnail = GetMediaIcon(media, true);

                }
            }
            catch (Exception e)
            {
                Trace.WriteLine(e.ToString());
                thumbnail = null;
            }

            if (thumbnail == null)
            {
                lock (_mediaMissingImageLock)
                {
                    thumbnail = CreateThumbnail(_mediaMissingImage,
                        _mediaMissingImage.Width);
                }
            }

            return thumbnail;
        }

        /// <summary>
        /// Drops every cached icon, so the next GetMediaIcon call for each extension extracts its
        /// icon again.
        /// </summary>
        public static void ClearIconCache()
        {
            IconCache.Clear();
        }

        /// <summary>
        /// Stores image for the extension and replaces any existing entry. Keys compare as ordinal
        /// strings, so ".JPG" and ".jpg" are separate entries.
        /// </summary>
        public static void UpdateIconCache(string extension, Image image)
        {
            IconCache.AddOrUpdate(extension, image, (key, existValue) => image);
        }

        /// <summary>
        /// Returns File Icon for given media IMedia
        /// </summary>
        public static Image GetMediaIcon(IMedia media, bool force = false)
        {
            // A missing file gets its own clone of the missing-media picture, made under the lock,
            // which the caller may dispose. Otherwise the icon is looked up by the file's
            // extension and extracted only on a cache miss or when force is set. The cached Image
            // object itself is returned, so callers for the same extension share one instance.
            // media must not be null, since media.Filename is read first.
            Image fileIcon = null;

            if (!File.Exists(media.Filename))
            {
                lock (_mediaMissingImageLock)
                {
                    var icon = (Image)_mediaMissingImage.Clone();
                    fileIcon = icon;
                }
            }
            else
            {
                var extension = Path.GetExtension(media.Filename);
                // The file exists at this point, so the extension is not null; files without an
                // extension share the empty-string key.
                if (extension != null)
                {
                    if (force || !IconCache.TryGetValue(extension, out fileIcon))
                    {
                        fileIcon = ExtractIcon(media.Filename);
                        if (fileIcon != null)
                        {
                            // always update cache if ExtractIcon had a result. return value of TryGetValue doesn't reflect this.
                            IconCache.AddOrUpdate(extension, fileIcon, (key, existValue) => fileIcon);
                        }
                    }
                }
            }

            return fileIcon;
        }

        /// <summary>
        /// Return Large Icon for a file
        /// </summary>
        /// <param name="filePath">Path to File</param>
        public static Image ExtractIcon(string filePath)
        {
            // Produces a ThumbnailSize icon image for any file. Network files are first copied to
            // a local temporary file, which is deleted at the end. On Vista or later, the
            // extractor's largest image is used if its size is over 32, otherwise its default
            // icon; if neither step gave a result, Icon.ExtractAssociatedIcon is used.
            // noICOExtracted becomes true once a step has produced an icon, so later steps are
            // skipped. The result passes through CreateThumbnail, and a null icon turns into the
            // missing-media thumbnail.
            Image icon = null;
            var path = filePath;
            var isTmpFile = false;
            var noICOExtracted = false;

            if (FileUtils.IsNetworkFile(path))
            {
                // The temporary copy keeps the original name stem and extension, so
                // association-based icon lookup sees the same kind of file.
                path = FileUtils.CreateTempFile(Path.GetFileNameWithoutExtension(path), Path.GetExtension(path));
                FileUtils.Copy(filePath, path);
                isTmpFile = true;
            }

            var size = new Size(ThumbnailSize, ThumbnailSize);

            if (Utils.IsOSVistaOrNewer())
            {
                var iconExtractor = new IconExtractor();
                using (iconExtractor)
                {
                    var iconCollection = iconExtractor.ExtractIcons(path);
                    if (iconCollection.HasIcons)
                    {
                        var biggestIcon = iconCollection.GetBiggestImage();
                        if (biggestIcon != null && biggestIcon.Size > 32)
                        {
                            // new Bitmap(icon, size) renders the icon at 128x128. Because both
                            // that bitmap and the target size are square, Resize keeps it at
                            // 128x128 and lays it onto white.
                            using (System.Drawing.Bitmap bmp = new System.Drawing.Bitmap(biggestIcon.Icon, size))
                            {
                                icon = Resize(bmp, size, Color.White);
                                noICOExtracted = true;
                            }
                        }
                    }

                    if (!noICOExtracted && iconCollection.DefaultIcon != null)
                    {
                        using (System.Drawing.Bitmap bmp = iconCollection.DefaultIcon.ToBitmap())
                        {
                            icon = Resize(bmp, size, Color.White);
                            noICOExtracted = true;
                        }
                    }
                }
            }

            if (!noICOExtracted)
            {
                var icoIcon = System.Drawing.Icon.ExtractAssociatedIcon(path);
                if (icoIcon != null)
                {
                    using (icoIcon)
                    {
                        using (System.Drawing.Bitmap bmp = icoIcon.ToBitmap())
                        {
                            icon = Resize(bmp, size, Color.White);
                        }
                    }
                }
            }

            if (isTmpFile)
            {
                FileUtils.Delete(path);
            }

            return CreateThumbnail(icon, ThumbnailSize) ?? CreateThumbnail(GlobalResources.media_missing, GlobalResources.media_missing.Width);
        }

        /// <summary>
        /// Draws caption centred in a filled band at the bottom of source and returns the band
        /// height. The band starts one font line high; while the measured width is wider than the
        /// image and the band is below 20% of the image height, the width is halved and a line is
        /// added. Example: a 400x300 image, text 900 wide and line height 20 give a cap of 60; the
        /// loop goes 900/20, 450/40, 225/60 and stops with a 60-high band at Y 240. Inflate(2,2)
        /// grows it by 2 on every side, so 64 is returned.
        /// </summary>
        public static float Write(Bitmap source, string caption, System.Drawing.Font font, Color color, Color fill)
        {
            var graph = Graphics.FromImage(source);

            using (graph)
            {
                var sizeCaption = graph.MeasureString(caption, font);
                float height = source.Height * 0.2f;
                var width = sizeCaption.Width;
                var fontHeight = font.GetHeight(graph);
                var rect = new System.Drawing.RectangleF
                {
                    Width = source.Width,
                    Height = fontHeight
                };

                while (width > rect.Width && rect.Height < height)
                {
                    width = width / 2;
                    rect.Height = rect.Height + fontHeight;
                }

                rect.Y = source.Height - rect.Height;
                rect.Inflate(2, 2);

                var brush = new SolidBrush(color);
                var fillBrush = new SolidBrush(fill);

                using (brush)
                using (fillBrush)
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;

                        graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        graph.FillRectangle(fillBrush, rect);
                        graph.DrawString(caption, font, brush, rect, sf);
                    }
                }

                return rect.Height;
            }
        }

        /// <summary>
        /// Like Write, but the caller supplies the band height and nothing is returned. The band is
        /// still inflated by 2 pixels on each side, so it covers height + 4 pixels and overhangs
        /// the image edges.
        /// </summary>
        public static void Write2(Bitmap source, string caption, Color background, Color foreground, System.Drawing.Font font, float height)
        {
            var graph = Graphics.FromImage(source);

            using (graph)
            {
                var rect = new System.Drawing.RectangleF
                {
                    Width = source.Width,
                    Height = height
                };

                rect.Y = source.Height - rect.Height;
                rect.Inflate(2, 2);

                var brush = new SolidBrush(foreground);
                var fillBrush = new SolidBrush(background);

                using (brush)
                using (fillBrush)
                {
                    using (StringFormat sf = new StringFormat())
                    {
                        sf.Alignment = StringAlignment.Center;
                        sf.LineAlignment = StringAlignment.Center;

                        graph.TextRenderingHint = System.Drawing.Text.TextRenderingHint.AntiAlias;
                        graph.FillRectangle(fillBrush, rect);
                        graph.DrawString(caption, font, brush, rect, sf);
                    }
                }
            }
        }

        /// <summary>
        /// Builds a captioned card of exactly size. The caption band is drawn first with Write,
        /// then the picture is placed 10 pixels from the top in the space above it. The picture box
        /// is size.Height minus the band minus 10 high; its width keeps the card's aspect minus 10,
        /// or follows the picture's own aspect for portrait and square pictures. Example: a 400x300
        /// card with a 64-high band gives height 226 and width 400*226/300 - 10 = 291, centred at X
        /// 55, and a landscape picture is stretched to 291x226.
        /// </summary>
        public static Bitmap Combine(string path, string caption, Color background, Color foreground, System.Drawing.Font font, Size size)
        {
            Image image = FTM.Shared.ImageUtils.IsTap(path) ? GetImageFromTap(path) : GdiImageFromFile(path);

            using (image)
            {
                var target = new Bitmap(size.Width, size.Height, PixelFormat.Format24bppRgb);
                float fontHeight = Write(target, caption, font, foreground, background);

                var rectOriginal = new Rectangle();
                rectOriginal.Height = (int)(size.Height - fontHeight - 10);
                rectOriginal.Width = (size.Width * rectOriginal.Height) / size.Height - 10;

                if (image.Height >= image.Width)
                {
                    // Picture is portrait
                    rectOriginal.Width = rectOriginal.Height * image.Width / image.Height;
                }

                rectOriginal.X = (size.Width / 2) - (rectOriginal.Width / 2);
                rectOriginal.Y = 10;

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);

                    using (Graphics gfxTarget = Graphics.FromImage(target))
                    {
                        gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gfxTarget.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        gfxTarget.DrawImage(image, rectOriginal, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel, wrapMode);
                        gfxTarget.Flush();
                    }
                }

                return target;
            }
        }

        /// <summary>
        /// A positive quality selects the encoder for format and passes it the quality parameter; 0
        /// or less uses the format's plain save. GetCodec throws when no installed encoder matches.
        /// </summary>
        public static void Save(Bitmap source, ImageFormat format, long quality, string path)
        {
            if (quality > 0)
            {
                // JPEG format
                using (EncoderParameters parameters = new EncoderParameters(1))
                {
                    parameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);

                    source.Save(path, GetCodec(format), parameters);
                }
            }
            else
            {
                source.Save(path, format);
            }
        }

        /// <summary>
        /// Encodes the bitmap as PNG into a byte array, with ThumbnailQuality attached as an
        /// encoder parameter; a null bitmap gives an empty array rather than null.
        /// </summary>
        public static byte[] SaveThumbnail(Bitmap source)
        {
            byte[] bytes = new byte[0];

            if (source != null)
            {
                using (MemoryStream ms = new MemoryStream())
                {
                    using (EncoderParameters parameters = new EncoderParameters(1))
                    {
                        parameters.Param[0] = new EncoderParameter(Encoder.Quality, ThumbnailQuality);
                        source.Save(ms, GetCodec(ImageFormat.Png), parameters);
                    }

                    bytes = ms.ToArray();
                }
            }

            return bytes;
        }

        /// <summary>
        /// Maps the format to a MIME type by comparing GUIDs: JPEG, PNG, GIF and TIFF are
        /// recognised and any other format is treated as BMP. It then returns the first installed
        /// GDI+ encoder whose MIME type matches case-insensitively, and throws when none does.
        /// </summary>
        public static ImageCodecInfo GetCodec(ImageFormat format)
        {
            string MIMEType = "image/bmp";
            if (format.Guid == ImageFormat.Jpeg.Guid)
            {
                MIMEType = "image/jpeg";
            }
            else if (format.Guid == ImageFormat.Png.Guid)
            {
                MIMEType = "image/png";
            }
            else if (format.Guid == ImageFormat.Gif.Guid)
            {
                MIMEType = "image/gif";
            }
            else if (format.Guid == ImageFormat.Tiff.Guid)
            {
                MIMEType = "image/tiff";
            }

            ImageCodecInfo[] codecInfo = ImageCodecInfo.GetImageEncoders();
            foreach (ImageCodecInfo codec in codecInfo)
            {
                if (string.Compare(codec.MimeType, MIMEType, true) == 0)
                {
                    return codec;
                }
            }

            throw new ArgumentException("Image codec not found", Enum.GetName(typeof(ImageFormat), format));
        }

        /// <summary>
        /// Tints the image with color in two passes over the same rectangle. The first matrix
        /// zeroes red, green and blue scaling and puts color into the translation row, so each
        /// pixel becomes the solid colour while keeping its own alpha. The second keeps colours and
        /// multiplies alpha by transparency, drawing the original over that silhouette; at the
        /// default 0.75, opaque pixels end up three quarters original and one quarter tint.
        /// </summary>
        public static void DrawMaskedImage(Graphics graphics, Image image, Rectangle rectangle, Color color, float transparency = 0.75f)
        {
            var colorMatrix = new ColorMatrix
            {
                Matrix00 = 0.0f,
                Matrix11 = 0.0f,
                Matrix22 = 0.0f,
                Matrix40 = color.R / 255f,
                Matrix41 = color.G / 255f,
                Matrix42 = color.B / 255f
            };
            using (var imageAttributes1 = new ImageAttributes())
            {
                imageAttributes1.SetColorMatrix(colorMatrix, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                ColorMatrix colorMatrix2 = new ColorMatrix
                {
                    Matrix33 = transparency
                };
                using (var imageAttributes2 = new ImageAttributes())
                {
                    imageAttributes2.SetColorMatrix(colorMatrix2, ColorMatrixFlag.Default, ColorAdjustType.Bitmap);

                    graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel,
                        imageAttributes1);
                    graphics.DrawImage(image, rectangle, 0, 0, image.Width, image.Height, GraphicsUnit.Pixel,
                        imageAttributes2);
                }
            }
        }

        /// <summary>
        /// Copies the source into a new bitmap of the same size, pixel format and DPI and draws a
        /// 2-pixel red cross whose ends sit 8 pixels in from the corners. On failure, for example
        /// with an indexed pixel format that Graphics cannot draw on, the source object itself is
        /// returned, so the result is not always a separate image.
        /// </summary>
        public static Image MarkAsMissing(Image source)
        {
            try
            {
                Bitmap target = new Bitmap(source.Width, source.Height, source.PixelFormat);
                target.SetResolution(source.HorizontalResolution, source.VerticalResolution);

                Rectangle rc = new Rectangle(0, 0, source.Width, source.Height);

                Point pt1 = new Point(rc.X + 8, rc.Y + 8);
                Point pt2 = new Point(rc.Right - 8, rc.Bottom - 8);
                Point pt3 = new Point(rc.X + 8, rc.Bottom - 8);
                Point pt4 = new Point(rc.Right - 8, rc.X + 8);

                using (ImageAttributes wrapMode = new ImageAttributes())
                {
                    wrapMode.SetWrapMode(WrapMode.TileFlipXY);

                    using (Graphics gfxTarget = Graphics.FromImage(target))
                    {
                        gfxTarget.InterpolationMode = InterpolationMode.HighQualityBicubic;
                        gfxTarget.PixelOffsetMode = PixelOffsetMode.HighQuality;
                        gfxTarget.DrawImage(source, rc, 0, 0, source.Width, source.Height, GraphicsUnit.Pixel, wrapMode);

                        using (System.Drawing.Pen pen = new System.Drawing.Pen(Color.Red, 2))
                        {
                            gfxTarget.DrawLine(pen, pt1, pt2);
                            gfxTarget.DrawLine(pen, pt3, pt4);
                        }
                    }
                }

                return target;
            }
            catch
            {
                return source;
            }
        }

        /// <summary>
        /// Writes the image to filename as JPEG at the given quality; values outside 0 to 100 throw
        /// ArgumentOutOfRangeException before anything is written.
        /// </summary>
        public static void ConvertToJpeg(Image image, int quality, string filename)
        {
            if (quality < 0 || quality > 100)
            {
                throw new ArgumentOutOfRangeException(GlobalStrings.Quality, GlobalStrings.JpegQualityMustBeNonNegativeAndNotGreaterThan100Percent);
            }

            EncoderParameters encoderParameters = new EncoderParameters(1);
            encoderParameters.Param[0] = new EncoderParameter(Encoder.Quality, quality);

            //Set color profile
            if (image.PropertyItems?.Any() == true)
            {
                image.SetPropertyItem(image.PropertyItems[0]);
            }

            //Save file
            image.Save(filename, GetCodec(ImageFormat.Jpeg), encoderParameters);
        }

        /// <summary>
        /// Resize image within array AllowedSizes
        /// </summary>
        /// <returns>new resized image</returns>
        public static FileInfo GetOptimizedImageFile(FileInfo originalImageInfo, long maxSize, Size allowedSize,
            int imageQuality, bool noJpegConvert = false)
        {
            // Returns the original file when noJpegConvert is set, it is already a JPEG and it
            // fits maxSize; otherwise it works on a temporary JPEG. Unless exempt, the image is
            // first re-encoded at imageQuality. If the resulting file, or the original when
            // conversion was skipped or failed, is still over maxSize, the image is fitted into
            // allowedSize on white and written as JPEG to the same temporary path. Any failure
            // returns null. Example: with noJpegConvert, a 500 KB .jpg under a 1 MB limit comes
            // back as is, and a 2 MB one goes straight to resizing.
            FileInfo imageInfo = originalImageInfo;
            string extension = originalImageInfo.Extension.ToLowerInvariant();

            var dontConvert = noJpegConvert && (extension == ".jpg" || extension == ".jpeg");
            // Exempt JPEGs within maxSize skip all of this and are returned unchanged.
            if (dontConvert == false || originalImageInfo.Length > maxSize)
            {
                Image curImage = null;

                try
                {
                    curImage = GdiImageFromFile(originalImageInfo.FullName);
                    if (curImage == null)
                    {
                        imageInfo = null;
                        return null;
                    }

                    // The stem of a fresh temporary file name gives a unique .jpg path in the temp
                    // folder; conversion and resizing both write to it.
                    string tempImageFilename = Path.Combine(Path.GetTempPath(),
                        Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".jpg");
                    if (!dontConvert)
                    {
                        // Save converted image to temporary JPEG file
                        try
                        {
                            ConvertToJpeg(curImage, imageQuality, tempImageFilename);
                            imageInfo = new FileInfo(tempImageFilename);
                            if (imageInfo.Length > maxSize)
                            {
                                curImage.Dispose();
                                // When the converted file is still too large, the resize step
                                // works from the re-encoded JPEG.
                                curImage = GdiImageFromFile(tempImageFilename);
                            }
                        }
                        catch
                        {
                            // If conversion throws, the size test below uses the original file's
                            // length.
                            imageInfo = originalImageInfo;
                        }
                    }

                    // resize image
                    if (imageInfo.Length > maxSize)
                    {
                        var newImage = Resize(curImage, new Size(allowedSize.Width, allowedSize.Height), Color.White);
                        curImage.Dispose();

                        if (newImage == null)
                        {
                            imageInfo = null;
                            return null;
                        }

                        GdiImageToFile(new JpegBitmapEncoderLite(), (Bitmap)newImage, tempImageFilename);
                        imageInfo = new FileInfo(tempImageFilename);
                    }
                }
                catch
                {
                    imageInfo = null;
                    return null;
                }
                finally
                {
                    curImage?.Dispose();
                }
            }

            return imageInfo;
        }

        /// <summary>
        /// Decodes with WPF, stamps the watermark, converts the result to a GDI bitmap and saves a
        /// temporary JPEG at imageQuality. If that file exceeds maxSize, the image is fitted into
        /// allowedSize on white and rewritten to the same path. A null watermark throws; any other
        /// failure returns null, and the intermediate bitmap is disposed in finally.
        /// </summary>
        public static FileInfo GetWatermarkedImageFile(FileInfo originalImageInfo, long maxSize, Size allowedSize,
            int imageQuality, WatermarkOptions watermark)
        {
            if (watermark == null)
                throw new ArgumentNullException("watermark can't be null");

            FileInfo imageInfo = null;

            string tempImageFilename = Path.Combine(Path.GetTempPath(),
                Path.GetFileNameWithoutExtension(Path.GetTempFileName()) + ".jpg");
            Image curImage = null;
            try
            {
                var image = ImageFromFile(originalImageInfo.FullName);
                if (image == null)
                    return null;
                try
                {
                    curImage = BitmapSourceToBitmap(SetWatermark(watermark, image));
                    ConvertToJpeg(curImage, imageQuality, tempImageFilename);
                    imageInfo = new FileInfo(tempImageFilename);

                    // resize image
                    if (imageInfo.Length > maxSize)
                    {
                        var newImage = Resize(curImage, new Size(allowedSize.Width, allowedSize.Height), Color.White);

                        if (newImage == null)
                            return null;

                        GdiImageToFile(new JpegBitmapEncoderLite(), (Bitmap)newImage, tempImageFilename);
                        imageInfo = new FileInfo(tempImageFilename);
                    }

                    return imageInfo;
                }
                catch (Exception)
                {
                    return null;
                }
            }
            catch
            {
                return null;
            }
            finally
            {
                curImage?.Dispose();
            }
        }

        /// <summary>
        /// Unpacks the options into SetWatermarkParams: color is an ARGB-packed int, tint a
        /// percentage of opacity, and angle in degrees.
        /// </summary>
        public static BitmapSource SetWatermark(IWatermarkOptions wmWithParams, BitmapSource originImage)
        {
            return SetWatermarkParams(wmWithParams.Text, wmWithParams.Color, wmWithParams.Tint, wmWithParams.FontFamily, wmWithParams.FontSize, wmWithParams.Spacing, wmWithParams.Angle, originImage);
        }

        /// <summary>
        /// Draws the image centred on a square canvas whose side is the image diagonal, so that
        /// text rotated about the canvas centre still covers the image corners; it then tiles the
        /// text and crops the image area back out. visualHeight is the diagonal in DIPs and drives
        /// the drawing. visualWidth is the diagonal in pixels and sizes the bitmap, which at the
        /// image's DPI spans the same DIP extent. Example: a 300x400 image at 96 DPI gives a 500
        /// canvas with the image at (100,50), which is also the crop origin.
        /// </summary>
        private static BitmapSource SetWatermarkParams(string text, int color, int tint, string fontFamily, int fontSize, int spacing, int angle, BitmapSource originImage)
        {
            // Spacing values that are not defined WatermarkSpacing members, and 0, fall back to 1;
            // the value multiplies the distance between rows.
            var spaceMultiplier = Enum.IsDefined(typeof(WatermarkSpacing), spacing) && spacing != 0 ? spacing : 1;

            var vis = new DrawingVisual();
            var dc = vis.RenderOpen();
            double visualWidth = (Math.Pow(Math.Pow(originImage.PixelWidth, 2) + Math.Pow(originImage.PixelHeight, 2), 0.5));
            double visualHeight = (Math.Pow(Math.Pow(originImage.Width, 2) + Math.Pow(originImage.Height, 2), 0.5));

            System.Windows.Point leftTop = new System.Windows.Point(visualWidth / 2 - originImage.PixelWidth / 2, visualWidth / 2 - originImage.PixelHeight / 2);
            System.Windows.Point visualLeftTop = new System.Windows.Point(visualHeight / 2 - originImage.Width / 2, visualHeight / 2 - originImage.Height / 2);
            dc.DrawImage(originImage, new Rect(visualLeftTop.X, visualLeftTop.Y, originImage.Width, originImage.Height));

            // WPF angles turn clockwise, so -angle turns the text counter-clockwise by angle
            // degrees around the canvas centre. Only the text is affected, because the image was
            // drawn before the push.
            dc.PushTransform(new RotateTransform(-angle, visualHeight / 2, visualHeight / 2));

            var font = new Typeface(fontFamily);

            // The int is unpacked with alpha in the top byte, then red, green and blue. tint/100
            // sets the brush opacity, so 50 draws the text at half opacity.
            var textColor = System.Windows.Media.Color.FromArgb((byte)((color >> 24) & 0xFF), (byte)((color >> 16) & 0xFF), (byte)((color >> 8) & 0xFF), (byte)(color & 0xFF));
            FormattedText formattedText = new FormattedText(
                text,
                System.Globalization.CultureInfo.CurrentCulture,
                System.Windows.FlowDirection.LeftToRight,
                font,
                fontSize,
                new SolidColorBrush(textColor) { Opacity = tint / 100.0 });

            // Each copy of the text is followed by a gap of its own width, so a row holds diagonal
            // / (2 x text width) copies; a 500 canvas with 50-wide text gives 5. Rows are text
            // height x spacing apart, so 20-high text at spacing 1 gives 25 rows. Empty text has
            // zero width and draws no columns.
            var wCount = formattedText.Width > 0 ? visualHeight / (formattedText.Width * 2.0) : 0;
            var hCount = visualHeight / (formattedText.Height * spaceMultiplier);

            System.Windows.Point curPos = new System.Windows.Point(0, 0);
            for (int y = 0; y < hCount; y++)
            {
                // Even rows start one text width in, so copies in neighbouring rows alternate like
                // bricks.
                if (y % 2 == 0) curPos.X += formattedText.Width;
                for (int x = 0; x < wCount; x++)
                {
                    dc.DrawText(formattedText, curPos);
                    curPos.X += formattedText.Width * 2;
                }
                curPos.X = 0;
                curPos.Y += formattedText.Height * spaceMultiplier;
            }

            dc.Close();

            // The canvas bitmap is the truncated pixel diagonal on both sides, and the crop then
            // takes exactly the original pixel size starting at leftTop.
            RenderTargetBitmap rtb = new RenderTargetBitmap((int)visualWidth, (int)visualWidth, originImage.DpiX, originImage.DpiY, PixelFormats.Default);

            rtb.Render(vis);
            var crop = new CroppedBitmap(rtb, new Int32Rect((int)leftTop.X, (int)leftTop.Y, originImage.PixelWidth, originImage.PixelHeight));

            return crop;
        }

        /// <summary>
        /// Fits the image's aspect ratio inside bounds and centres the result. Bounds are first
        /// reduced to a square of their shorter side, except that a square image in square bounds
        /// returns bounds unchanged. Images smaller than that square keep their own size unless
        /// scalingUpAllowed enlarges them until the longer side fills it (50x30 into 128 gives
        /// 128x76). Otherwise the square shrinks along the image's shorter side by its aspect
        /// ratio, never below 1. Centring uses the original bounds. Example: 400x200 into
        /// (0,0,128,128) gives (0,32,128,64), and a 50x30 image gives (39,49,50,30).
        /// </summary>
        public static System.Drawing.Rectangle GetScaledRectangle(Image image, System.Drawing.Rectangle bounds, bool scalingUpAllowed = false)
        {
            var rc = bounds;
            if (image != null)
            {
                // Do not resize for the same images - sizes
                if (image.Width == image.Height && bounds.Width == bounds.Height)
                    return bounds;
                var origWidth = rc.Width;
                var origHeight = rc.Height;
                if (rc.Width < rc.Height) rc.Height = rc.Width;
                if (rc.Height < rc.Width) rc.Width = rc.Height;

                if (image.Width < rc.Width && image.Height < rc.Height)
                {
                    if (!scalingUpAllowed)
                    {
                        rc.Width = image.Width;
                        rc.Height = image.Height;
                    }
                    else
                    {
                        var scaleFactor = 1f;
                        if (image.Width > image.Height)
                        {
                            scaleFactor = (float)rc.Width / (float)image.Width;
                        }
                        else if (image.Height >= image.Width)
                        {
                            scaleFactor = (float)rc.Height / (float)image.Height;
                        }

                        rc.Width = (int)Math.Min(scaleFactor * image.Width, (float)rc.Width);
                        rc.Height = (int)Math.Min(scaleFactor * image.Height, (float)rc.Height);
                    }
                }
                else
                {
                    var scaleFactorWidth = 1f;
                    var scaleFactorHeight = 1f;
                    if (image.Width > image.Height)
                    {
                        scaleFactorHeight = (float)image.Height / (float)image.Width;
                    }
                    else if (image.Height > image.Width)
                    {
                        scaleFactorWidth = (float)image.Width / (float)image.Height;
                    }

                    rc.Width = (int)Math.Max(scaleFactorWidth * rc.Width, 1f);
                    rc.Height = (int)Math.Max(scaleFactorHeight * rc.Height, 1f);
                }

                rc.X += (int)((origWidth - rc.Width) / 2);
                rc.Y += (int)((origHeight - rc.Height) / 2);
            }

            return rc;
        }

        /// <summary>
        /// Returns the stored thumbnail while it is still valid and regenerates it otherwise. For a
        /// missing or unnamed file, the stored thumbnail is kept if its Width can be read and is
        /// not 0; reading Width throws on a disposed GDI+ image, and the catch treats that as no
        /// thumbnail. For an existing file, the thumbnail counts as stale when
        /// media.FileModifiedTime and the file's UTC last-write time differ by more than one
        /// second. Null media returns null.
        /// </summary>
        public static System.Drawing.Image GetMediaImage(IMedia media)
        {
            System.Drawing.Image thumbnail = null;
            if (media != null)
            {
                if (string.IsNullOrEmpty(media.Filename) ||
                    !File.Exists(media.Filename))
                {
                    int width = 0;
                    try
                    {
                        thumbnail = media.Thumbnail;
                        width = thumbnail.Width;
                    }
                    catch
                    {
                        thumbnail = null;
                    }

                    if (thumbnail == null ||
                        width == 0)
                        thumbnail = RefreshThumbnail(media);
                }
                else
                {
                    var media_changed = false;
                    if (File.Exists(media.Filename) && media.Thumbnail != null)
                    {
                        DateTime cachedModifiedTime = media.FileModifiedTime;
                        DateTime realModifiedTime = File.GetLastWriteTimeUtc(media.Filename);
                        media_changed = Math.Abs(cachedModifiedTime.Subtract(realModifiedTime).TotalSeconds) > 1;
                    }

                    if (media.Thumbnail == null || media_changed)
                    {
                        thumbnail = RefreshThumbnail(media);
                    }
                    else
                    {
                        thumbnail = media.Thumbnail;
                    }
                }
            }

            return thumbnail;
        }

        #region Reverse Orientation Methods
        /// <summary>
        /// GDI+ Image objects must not be used from several threads at once, so every access to
        /// _mediaMissingImage in this class takes this lock.
        /// </summary>
        private static object _mediaMissingImageLock = new object();
        /// <summary>
        /// Shared missing-media picture; callers receive clones or thumbnails of it, not this
        /// object.
        /// </summary>
        private static Image _mediaMissingImage = GlobalResources.media_missing;
        /// <summary>
        /// Extension-keyed icon images shared by GetMediaIcon, UpdateIconCache and ClearIconCache;
        /// the concurrent dictionary accepts updates from several threads without a lock.
        /// </summary>
        private static readonly ConcurrentDictionary<string, Image> IconCache =
            new ConcurrentDictionary<string, Image>();

        // precalculated values for tag 274 and revert transformation
        private static readonly Dictionary<uint, RotateFlipType> _orientationMap = new Dictionary<uint, RotateFlipType>
        {
            {2, RotateFlipType.RotateNoneFlipX},
            {3, RotateFlipType.Rotate180FlipNone},
            {4, RotateFlipType.Rotate180FlipX},
            {5, RotateFlipType.Rotate90FlipX},
            {6, RotateFlipType.Rotate90FlipNone},
            {7, RotateFlipType.Rotate270FlipX},
            {8, RotateFlipType.Rotate270FlipNone},
        };

        /// <summary>
        ///     Retrieves Exif Orientation tag (option 274) image and reverts specific image to apply transformations.
        /// </summary>
        /// <param name="img">Image to check.</param>
        /// <param name="transformType">Reverse transform flag</param>
        /// <returns>Flag if reverse action required.</returns>
        public static bool TryGetOrientationTag(Image img, out RotateFlipType transformType)
        {
            // Reads EXIF tag 0x0112 (274, Orientation) from the GDI+ property list, accepting
            // SHORT (type 3) and LONG (type 4) values, and looks it up in _orientationMap. That
            // map gives the RotateFlip that makes values 2 to 8 upright; for example, 6 maps to
            // Rotate90FlipNone. Value 1, unknown values, a missing tag, other types and read
            // errors give false with RotateNoneFlipNone, so callers can skip the transform.
            if (img?.PropertyIdList != null
                && img.PropertyIdList.Any(v => v == 0x0112))
            {
                try
                {
                    uint? result = null;
                    var item = img.GetPropertyItem(0x0112);
                    if (item != null && item.Value != null && item.Value.Length > 0)
                        switch (item.Type)
                        {
                            case 3:
                                result = BitConverter.ToUInt16(item.Value, 0);
                                break;
                            case 4:
                                result = BitConverter.ToUInt32(item.Value, 0);
                                break;
                        }

                    if (result.HasValue && _orientationMap.ContainsKey(result.Value))
                    {
                        transformType = _orientationMap[result.Value];
                        return true;
                    }
                }
                catch
                {
                    // do nothing
                }
            }

            transformType = RotateFlipType.RotateNoneFlipNone;
            return false;
        }

        /// <summary>
        ///     Applys transformation after Exif Orientation tag (option 274).
        /// </summary>
        /// <param name="srcBitmap">Image to transform.</param>
        /// <param name="transformType">Reverse transform flag</param>
        /// <returns>The Bitmap Image with transform settings applied</returns>
        public static BitmapSource RevertBitmapTransform(BitmapSource srcBitmap, RotateFlipType transformType)
        {
            // Builds WPF transforms for a RotateFlipType; WPF angles are clockwise, so -270 is a
            // quarter turn clockwise and -90 a quarter turn counter-clockwise. RotateNoneFlipNone
            // and unhandled values return the original object, and every other case wraps it in a
            // new TransformedBitmap.
            Transform trans = Transform.Identity;
            switch (transformType)
            {
                case RotateFlipType.RotateNoneFlipNone:
                    return srcBitmap;

                case RotateFlipType.RotateNoneFlipX:
                    trans = new ScaleTransform(-1, 1);
                    break;

                case RotateFlipType.Rotate180FlipNone:
                    trans = new RotateTransform(-180);
                    break;

                case RotateFlipType.Rotate180FlipX:
                    // A vertical mirror equals a 180 degree turn followed by a horizontal flip, so
                    // one ScaleTransform covers this case.
                    trans = new ScaleTransform(1, -1);
                    break;

                case RotateFlipType.Rotate90FlipX:
                    // TransformGroup applies its children in order: mirror horizontally first,
                    // then rotate.
                    trans = new TransformGroup
                    {
                        Children = new TransformCollection
                        {
                            new ScaleTransform(-1, 1),
                            new RotateTransform(-90)
                        }
                    };
                    break;

                case RotateFlipType.Rotate270FlipNone:
                    trans = new RotateTransform(-270);
                    break;

                case RotateFlipType.Rotate270FlipX:
                    trans = new TransformGroup
                    {
                        Children = new TransformCollection
                        {
                            new ScaleTransform(-1, 1),
                            new RotateTransform(-270)
                        }
                    };
                    break;

                case RotateFlipType.Rotate90FlipNone:
                    trans = new RotateTransform(-90);
                    break;

                default:
                    return srcBitmap;
            }

            return new TransformedBitmap(srcBitmap, trans);
        }

        /// <summary>
        ///     Retrieves Exif Orientation tag (option 274) image and reverts specific image to apply transformations.
        /// </summary>
        /// <param name="srcBitmap">Image to check.</param>
        /// <param name="transformType">Reverse transform flag</param>
        /// <returns>Flag if reverse action required.</returns>
        public static bool TryGetOrientationTag(BitmapSource srcBitmap, out RotateFlipType transformType)
        {
            // Reads the orientation through the WPF metadata query System.Photo.Orientation.
            // Unlike the GDI overload, it returns true whenever the query exists and converts,
            // even for 1 or an unknown value, which leave RotateNoneFlipNone. Values 6 and 8 map
            // to Rotate270FlipNone and Rotate90FlipNone, which RevertBitmapTransform turns into
            // -270 and -90 degree WPF turns: a quarter turn clockwise for 6 and counter-clockwise
            // for 8.
            int orientation = 0;
            transformType = RotateFlipType.RotateNoneFlipNone;
            if (srcBitmap == null)
                return false;
            try
            {
                var metadata = srcBitmap.Metadata as BitmapMetadata;
                if (metadata == null || !metadata.ContainsQuery("System.Photo.Orientation"))
                    return false;
                orientation =
                    Convert.ToInt32(metadata.GetQuery("System.Photo.Orientation"));
            }
            catch
            {
                return false;
            }

            switch (orientation)
            {
                case 2:
                    transformType = RotateFlipType.RotateNoneFlipX;
                    break;

                case 3:
                    transformType = RotateFlipType.Rotate180FlipNone;
                    break;

                case 4:
                    transformType = RotateFlipType.Rotate180FlipX;
                    break;

                case 5:
                    transformType = RotateFlipType.Rotate90FlipX;
                    break;

                case 6:
                    transformType = RotateFlipType.Rotate270FlipNone;
                    break;

                case 7:
                    transformType = RotateFlipType.Rotate270FlipX;
                    break;

                case 8:
                    transformType = RotateFlipType.Rotate90FlipNone;
                    break;
            }

            return true;
        }

        /// <summary>
        /// removes Exif Orientation tag (option 274) from image of any
        /// necessary transformations after the tag is read.
        /// </summary>
        /// <param name="img">Image to modify.</param>
        public static void RemoveOrientationTag(Image img)
        {
            // The presence check matters because RemovePropertyItem throws when the id is absent;
            // 274 and 0x0112 are the same tag. A null image does nothing.
            if (img?.PropertyIdList != null
                && img.PropertyIdList.Any(v => v == 0x0112))
            {
                img.RemovePropertyItem(274);
            }
        }

        /// <summary>
        /// Encodes the image as PNG and passes the bytes and usePrefix to the shared base64 helper;
        /// a null image or any error gives an empty string.
        /// </summary>
        public static string GetBase64Image(Image img, bool usePrefix = true)
        {
            if (img == null)
                return string.Empty;
            try
            {
                byte[] imageBytes;
                using (var ms = new MemoryStream())
                {
                    img.Save(ms, ImageFormat.Png);
                    imageBytes = ms.ToArray();
                }

                return FTM.Shared.ImageUtils.GetBase64FromByteArray(imageBytes, usePrefix);
            }
            catch (Exception)
            {
                // do nothing
            }

            return string.Empty;
        }

        /// <summary>
        /// WPF version: encodes a single PNG frame before the same base64 conversion, with an empty
        /// string for null or any failure.
        /// </summary>
        public static string GetBase64Image(BitmapSource img, bool usePrefix = true)
        {
            if (img == null)
                return string.Empty;

            try
            {
                var encoder = new PngBitmapEncoder();
                encoder.Frames.Add(BitmapFrame.Create(img));

                byte[] imageBytes;
                using (var ms = new MemoryStream())
                {
                    encoder.Save(ms);
                    imageBytes = ms.ToArray();
                }

                return FTM.Shared.ImageUtils.GetBase64FromByteArray(imageBytes, usePrefix);
            }
            catch (Exception)
            {
                // do nothing
            }

            return string.Empty;
        }

        /// <summary>
        /// Ensures the file is a JPEG with a .jpg name and returns the path to use. Names ending in
        /// .jpg or .jpeg, in any case, are returned unchanged. Other files are decoded, a unique
        /// .jpg name is chosen next to them, and the content is either re-encoded as JPEG or, when
        /// the stream already is JPEG, copied byte for byte. The old file is deleted only after a
        /// successful conversion or copy, and decode errors from ImageFromFile propagate.
        /// </summary>
        public static string ConvertImageToJpg(string fileSavePath)
        {
            var extension = Path.GetExtension(fileSavePath).ToLowerInvariant();
            if (extension != ".jpg" && extension != ".jpeg")
            {
                var oldfileSavePath = fileSavePath;
                bool isConverted = false;

                var wpfImage = ImageFromFile(fileSavePath, out bool isJpegStream);
                if (wpfImage != null)
                {
                    fileSavePath = Path.ChangeExtension(fileSavePath, ".jpg");
                    fileSavePath = Utils.GetUniqueFilename(fileSavePath, null);

                    if (!isJpegStream)
                    {
                        ImageToFile(new JpegBitmapEncoderLite(), wpfImage, fileSavePath);
                        isConverted = true;
                    }
                    else
                    {
                        // just rename a file with changed extension
                        try
                        {
                            FileUtils.Copy(oldfileSavePath, fileSavePath, true);
                            isConverted = true;
                        }
                        catch
                        {
                            // do nothing
                        }
                    }
                }
                if (isConverted)
                {
                    FileUtils.Delete(oldfileSavePath);
                }
            }

            return fileSavePath;
        }

        /// <summary>
        /// Returns a new WPF encoder chosen by extension, case-insensitively; a name with no
        /// extension or an unknown one gets PNG, and a null name throws ArgumentNullException.
        /// </summary>
        public static BitmapEncoder GetBitmapEncoder(string fileName)
        {
            if (fileName == null)
                throw new ArgumentNullException(nameof(fileName));

            switch (Path.GetExtension(fileName)?.ToLower())
            {
                case ".jpeg":
                case ".jpg":
                    return new JpegBitmapEncoder();
                case ".gif":
                    return new GifBitmapEncoder();
                case ".tiff":
                case ".tif":
                    return new TiffBitmapEncoder();
                case ".bmp":
                    return new BmpBitmapEncoder();
                default:
                    return new PngBitmapEncoder();
            }
        }

        /// <summary>
        /// Computes a crop anchored at the top-left corner from newSize and the source's
        /// height/width proportion, then cuts it with Crop without clipping. With automatic
        /// cropping (the CropImages setting, ignored when isManualCrop), a landscape source keeps
        /// newSize.Height and widens to its proportion, while a portrait or square one keeps
        /// newSize.Width with a proportional height; without it the rules swap. Example: a 400x200
        /// source and newSize 100x100 give (0,0,200,100) automatically and (0,0,100,50) otherwise.
        /// The region is copied at source scale, not resized.
        /// </summary>
        public static Image AutoOrManualCropImage(Image sourceImage, Size newSize, bool isManualCrop = false)
        {
            if (sourceImage == null)
                return null;
            double proportion = (double)sourceImage.Height / (double)sourceImage.Width;
            var cropRectangle = Rectangle.Empty;
            var autohCrop = isManualCrop ? false : Settings.Default.CropImages;
            if (autohCrop)
            {
                if (sourceImage.Width > sourceImage.Height)
                {
                    var rect = new Size(Convert.ToInt32(newSize.Width / proportion), newSize.Height);
                    cropRectangle = new Rectangle(new Point(0, 0), rect);
                }
                else
                {
                    cropRectangle = new Rectangle(0, 0, newSize.Width, Convert.ToInt32(newSize.Width * proportion));
                }
            }
            else
            {
                if (sourceImage.Width > sourceImage.Height)
                {
                    cropRectangle = new Rectangle(0, 0, newSize.Width, Convert.ToInt32(newSize.Width * proportion));
                }
                else
                {
                    var rect = new Size(Convert.ToInt32(newSize.Width / proportion), newSize.Height);
                    cropRectangle = new Rectangle(new Point(0, 0), rect);
                }
            }

            return Crop(sourceImage as Bitmap, cropRectangle, false);
        }

        /// <summary>
        /// bitmap must not be null, since its size is read before the try. A crop that fails
        /// IsCropValid falls back to the whole bitmap. Bitmap.Clone copies the region in the source
        /// pixel format. With detachFromBitmap, the copy is round-tripped through PNG into a bitmap
        /// decoded from its own memory stream, which stays open because GDI+ needs it for that
        /// bitmap's lifetime. Errors give null.
        /// </summary>
        public static Bitmap CropByCropShape(Bitmap bitmap, System.Drawing.Rectangle crop, bool detachFromBitmap = true)
        {
            if (!IsCropValid(bitmap, crop))
            {
                crop = new Rectangle(new Point(), new Size(bitmap.Width, bitmap.Height));
            }

            Bitmap bmpCrop = null;
            try
            {
                bmpCrop = bitmap.Clone(new System.Drawing.Rectangle(crop.X, crop.Y, crop.Width, crop.Height), bitmap.PixelFormat);

                if (detachFromBitmap)
                {
                    var msCropBmp = new MemoryStream();
                    bmpCrop.Save(msCropBmp, ImageFormat.Png);
                    msCropBmp.Seek(0, SeekOrigin.Begin);
                    bmpCrop = new Bitmap(msCropBmp);
                }
            }
            catch
            {
                bmpCrop = null;
            }

            return bmpCrop;
        }

        /// <summary>
        /// Checks the format the image was decoded from, so an image created in memory does not
        /// count as PNG; null gives false.
        /// </summary>
        public static bool IsPngImage(Image img)
        {
            return img?.RawFormat.Equals(ImageFormat.Png) ?? false;
        }

        /// <summary>
        /// Redraws the image onto a new 32-bit ARGB bitmap. DrawImageUnscaled draws at the image's
        /// physical size, which depends on its DPI, so the target is sized as that physical size at
        /// 96 DPI. Example: a 600x600 image at 300 DPI becomes 192x192, and a 96 DPI image keeps
        /// its pixel size. On failure the partial bitmap is disposed and the exception rethrown.
        /// </summary>
        public static Bitmap SafeCloneImageToBitmap(Image srcImage)
        {
            if (srcImage == null)
                return null;

            Bitmap bmp = null;
            try
            {
                // https://msdn.microsoft.com/en-us/library/aa479198.aspx
                int width = (int)(srcImage.Width / srcImage.HorizontalResolution * 96.0);
                int height = (int)(srcImage.Height / srcImage.VerticalResolution * 96.0);

                bmp = new Bitmap(width, height, PixelFormat.Format32bppArgb);
                using (Graphics graph = Graphics.FromImage(bmp))
                    graph.DrawImageUnscaled(srcImage, 0, 0);

                return bmp;
            }
            catch
            {
                bmp?.Dispose();
                throw;
            }
        }

        /// <summary>
        /// Builds the person's profile media path and returns that picture as an uncropped PNG
        /// stream, or null on failure.
        /// </summary>
        public static Stream GetHomePersonThumbnailStream(long pesonID)
        {
            return GetProfilePictureStream(FTM.Data.PersonProfilesUtil.ConstructMediaPath(pesonID));
        }

        #endregion

        /// <summary>
        /// For full-size requests on cropped media, the source media's file is loaded instead of
        /// the cropped one; thumbnail requests keep the given media. If loading throws, the stored
        /// or regenerated thumbnail from GetMediaImage is returned. Null media returns null.
        /// </summary>
        public static Image GetImage(IMedia media, bool getAsThumbnail)
        {
            Image image = null;
            if (media != null)
            {
                if (!getAsThumbnail &&
                    media is IFtmCroppedMedia)
                {
                    var sourceMedia = ((IFtmCroppedMedia)media).SourceMedia;
                    if (sourceMedia != null)
                        media = sourceMedia;
                }

                try
                {
                    image = GdiImageFromFile(media.Filename);
                }
                catch (Exception)
                {
                    image = GetMediaImage(media);
                }
            }

            return image;
        }

        #endregion

        #region AlbumWalkImageFileExtractor : IDispose

        /// <summary>
        /// Extracts the image from a zipped walk file into its own temporary folder and deletes
        /// that folder on Dispose, so an extracted path is valid only until the extractor is
        /// disposed.
        /// </summary>
        private class AwalkImageFileExtractor : IDisposable
        {
            private string _tempDir;
            /// <summary>
            /// Only entries whose names match the filter are written: one end-anchored regex per
            /// known image extension, joined with semicolons, plus names ending in image or
            /// thumbnail when UseMediaFileExtensions is false. FastZip is told it owns the stream,
            /// and existing files are overwritten. The first extracted top-level file whose name
            /// stem does not end in _backup is returned; empty input, no match or any error gives
            /// null.
            /// </summary>
            public string Extract(string zipFile)
            {
                if (string.IsNullOrEmpty(zipFile))
                    return null;

                _tempDir = FileUtils.GetNextTempDir(true);

                try
                {
                    var zip = new FastZip();

                    var imageExtensions = string.Join(";", FTM.Shared.ImageUtils.GetImageExtensions.Select((a) => $"\\{a}$"));
                    // backward compatibility
                    if (AlbumWalkTapFile.UseMediaFileExtensions == false)
                        imageExtensions += ";\\\\*image$;\\\\*thumbnail$";

                    using (var fs = File.OpenRead(zipFile))
                    {
                        zip.ExtractZip(fs, _tempDir, FastZip.Overwrite.Always, null, imageExtensions, null, false, true);
                    }

                    return Directory.GetFiles(_tempDir).FirstOrDefault(x => !Path.GetFileNameWithoutExtension(x).EndsWith("_backup"));
                }
                catch (Exception e)
                {
                    Trace.WriteLine(e.ToString());
                    return null;
                }
            }

            /// <summary>
            /// Deletes the temporary folder recursively and ignores errors; nothing happens if
            /// Extract never ran.
            /// </summary>
            public void Dispose()
            {
                if (!string.IsNullOrEmpty(_tempDir))
                {
                    try
                    {
                        Directory.Delete(_tempDir, true);
                    }
                    catch
                    {
                        // do nothing
                    }
                }
            }
        }

        #endregion
        
        /// <summary>
        /// Determines the automatic scaling factor used by the operating system. 
        /// </summary>
        /// <returns>The automatic scaling factor in percent.</returns>
        public static int GetScalingFactor()
        {
            // Compares the desktop device context's physical vertical resolution (DESKTOPVERTRES)
            // with the logical one (VERTRES) as a percentage, so 2160 against 1440 gives 150; the
            // cast truncates any fraction.
            using (SafeGraphicsDCHandle desktopDC = new SafeGraphicsDCHandle(System.Drawing.Graphics.FromHwnd(IntPtr.Zero), true))
            {
                int systemHeight = Win32API.GetDeviceCaps(desktopDC.DangerousGetHandle(), (int)Win32API.DeviceCaps.VERTRES);
                int actualHeight = Win32API.GetDeviceCaps(desktopDC.DangerousGetHandle(), (int)Win32API.DeviceCaps.DESKTOPVERTRES);
                return (int)((float)actualHeight / (float)systemHeight * 100f);
            }
        }

        /// <summary>
        /// Determines the DPI set in operating system.
        /// </summary>
        /// <returns></returns>
        public static System.Drawing.Point GetSystemDpi()
        {
            // Reads LOGPIXELSX and LOGPIXELSY from the desktop device context; CreateThumbnailPdf
            // renders PDF pages at these values.
            using (SafeGraphicsDCHandle desktopDC = new SafeGraphicsDCHandle(System.Drawing.Graphics.FromHwnd(IntPtr.Zero), true))
            {
                return new System.Drawing.Point(
                    Win32API.GetDeviceCaps(desktopDC.DangerousGetHandle(), (int)Win32API.DeviceCaps.LOGPIXELSX),
                    Win32API.GetDeviceCaps(desktopDC.DangerousGetHandle(), (int)Win32API.DeviceCaps.LOGPIXELSY)
                );
            }
        }
    }
}
