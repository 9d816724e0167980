/*
 * Converts between WPF and System.Drawing bitmaps and writes a BitmapSource to disk. ToWritable
 * copies pixels into a new Bgra32 WriteableBitmap. Both ToBitmapSource overloads go through a GDI
 * bitmap handle, which is released after conversion. Save picks an encoder from the file extension
 * and can copy metadata from another image file with the recursive CopyWpfMetadataRecursive walk.
 * It encodes into memory and only then writes the target file.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Linq;
using System.Windows;
using System.Windows.Interop;
using System.Windows.Media;
using System.Windows.Media.Imaging;
using Drawing = System.Drawing;

namespace RestorePhotoLibrary.ViewModel
{
    public static class BitmapExtension
    {
        public static WriteableBitmap ToWritable(this BitmapSource bitmap)
        {
            // Null comes back as null, and an existing WriteableBitmap is returned as the same
            // instance rather than copied.
            if (bitmap == null || bitmap is WriteableBitmap) return (WriteableBitmap)bitmap;

            // Converting to Bgra32 first fixes the layout at 4 bytes per pixel, which matches the
            // format the new WriteableBitmap is created with.
            if (bitmap.Format != PixelFormats.Bgra32)
                bitmap = new FormatConvertedBitmap(bitmap, PixelFormats.Bgra32, null, 0);
            // Bytes per row, with bits rounded up to whole bytes: Bgra32 has 32 bits, so (32 + 7)
            // / 8 = 4, and a 100-pixel-wide image gives a stride of 400.
            int stride = bitmap.PixelWidth * ((bitmap.Format.BitsPerPixel + 7) / 8);
            byte[] buf = new byte[stride * bitmap.PixelHeight];
            bitmap.CopyPixels(buf, stride, 0);
            // The copy is always 96 DPI, whatever resolution the source had.
            var w = new WriteableBitmap(bitmap.PixelWidth, bitmap.PixelHeight, 96, 96,
                PixelFormats.Bgra32, null);
            w.WritePixels(new Int32Rect(0, 0, bitmap.PixelWidth, bitmap.PixelHeight), buf, stride, 0);

            return w;
        }

        public static BitmapSource ToBitmapSource(this Drawing.Image source)
        {
            // Drawing into a new Bitmap lets any Image go through the Bitmap overload. Only this
            // temporary copy is disposed; the caller's source is not.
            var bitmap = new Drawing.Bitmap(source);
            var result = bitmap.ToBitmapSource();
            bitmap.Dispose();

            return result;
        }

        public static BitmapSource ToBitmapSource(this Drawing.Bitmap source)
        {
            BitmapSource bitmapSource = null;

            // GetHbitmap creates a separate GDI bitmap handle. The finally block passes it to
            // DeleteObject whether or not the conversion succeeds.
            IntPtr ptr = source.GetHbitmap();

            try
            {
                bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(
                    ptr, IntPtr.Zero, Int32Rect.Empty,
                    BitmapSizeOptions.FromEmptyOptions());
            }
            catch (Win32Exception)
            {
                // A Win32Exception during conversion gives a null result instead of propagating,
                // so callers must handle null.
                bitmapSource = null;
            }
            finally
            {
                NativeMethods.DeleteObject(ptr);
            }

            return bitmapSource;
        }

        /// <summary>
        /// Walks every query name in srcMetadata and writes it into dstMetadata under the
        /// accumulated path prefix full. Nested metadata blocks get an empty block of the same
        /// format at the destination and are then walked with the longer prefix, so a child /ifd
        /// found inside /app1 is written at /app1/ifd. Values already present in the destination
        /// are kept.
        /// </summary>
        private static void CopyWpfMetadataRecursive(string full, BitmapMetadata srcMetadata, BitmapMetadata dstMetadata)
        {
            foreach (string child in srcMetadata)
            {
                object result = srcMetadata.GetQuery(child);
                if (result != null)
                {
                    if (result is BitmapMetadata)
                    {
                        if (dstMetadata.GetQuery(full + child) == null)
                        {
                            var childMetadata = new BitmapMetadata(((BitmapMetadata)result).Format);
                            try
                            {
                                dstMetadata.SetQuery(full + child, childMetadata);
                            }
                            catch (Exception)
                            {
                                // не добавлять ссылки, так как потом нельзя записываться
                            }
                        }
                        // Recursion happens whether the block already existed or was just created.
                        CopyWpfMetadataRecursive(full + child, ((BitmapMetadata)result), dstMetadata);
                    }
                    else
                    {
                        try
                        {
                            bool test = false;
                            // A GetQuery that throws is treated as meaning no value exists yet.
                            try { test = dstMetadata.GetQuery(full + child) != null; } catch { }
                            if (test == false)
                                dstMetadata.SetQuery(full + child, result);
                        }
                        catch (Exception)
                        {
                            // не добавлять ссылки, так как потом нельзя записываться
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Функция сохранения изображения
        /// </summary>
        public static void Save(this BitmapSource renderBitmap, string path, string srcMetadataFile = null)
        {
            if (renderBitmap == null)
                throw new ArgumentNullException();

            BitmapEncoder encoder;
            // Lower-casing makes .JPG and .jpg select the same encoder.
            var enc = Path.GetExtension(path).ToLowerInvariant();
            switch (enc)
            {
                case ".jpeg":
                case ".jpg":
                    encoder = new JpegBitmapEncoder();
                    break;

                case ".bmp":
                    encoder = new BmpBitmapEncoder();
                    break;

                case ".gif":
                    encoder = new GifBitmapEncoder();
                    break;

                case ".tiff":
                case ".tif":
                    encoder = new TiffBitmapEncoder();
                    break;

                // Any extension not listed above gets the PNG encoder, including the empty one
                // from a path without an extension.
                default:
                case ".png":
                    encoder = new PngBitmapEncoder();
                    break;
            }

            BitmapFrame metadataHolder = null;
            try
            {
                // Metadata comes from the first frame of srcMetadataFile and is copied into a
                // fresh BitmapMetadata of the same container format; the pixels still come from
                // renderBitmap.
                if (srcMetadataFile != null)
                    using (var stream = new FileStream(
                        srcMetadataFile, FileMode.Open,
                        FileAccess.Read))
                    {
                        var metadata = BitmapDecoder.Create(stream,
                            BitmapCreateOptions.PreservePixelFormat,
                            BitmapCacheOption.Default)
                            .Frames[0].Metadata as BitmapMetadata;
                        if (metadata != null)
                        {
                            BitmapMetadata dstMetadata = null;
                            if (renderBitmap.Metadata != null)
                            {
                                dstMetadata = new BitmapMetadata(metadata.Format);
                            }
                            else
                            {
                                dstMetadata = new BitmapMetadata(metadata.Format);
                            }
                            CopyWpfMetadataRecursive("", metadata, dstMetadata);

                            if (metadataHolder == null)
                                metadataHolder = BitmapFrame.Create(renderBitmap, null, dstMetadata, null);
                        }
                    }
            }
            catch (Exception)
            {
                // читать метаданные не получилось
            }
            // With no metadata source, or after any exception while opening or decoding it, the
            // frame is written without metadata.
            if (metadataHolder == null)
                metadataHolder = BitmapFrame.Create(renderBitmap);

            encoder.Frames.Add(metadataHolder);

            using (var memoryStream = new MemoryStream())
            {
                // Encoding into memory first means an encoder failure throws before the target
                // file is opened or changed.
                encoder.Save(memoryStream);

                //reset position from where stream will be read
                memoryStream.Position = 0;

                // OpenOrCreate does not truncate, so SetLength below cuts off whatever remained
                // from a longer earlier file at the same path.
                using (var outputStream = File.Open(path, FileMode.OpenOrCreate))
                {
                    memoryStream.CopyTo(outputStream);
                    outputStream.SetLength(outputStream.Position);
                    // An empty file after copying is reported as an IOException with the given
                    // HRESULT rather than left silently empty.
                    if (outputStream.Length == 0)
                        throw new IOException("There is not enough space on the disk.", unchecked((int)0x80070070));
                }
            }
        }
    }
}
