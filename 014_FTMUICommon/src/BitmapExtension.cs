/*
 * Converts GDI+ images into WPF BitmapSource objects and writes a BitmapSource to a file. The
 * Image overload copies its input into a Bitmap and hands it to the Bitmap overload, which
 * converts through a GDI HBITMAP handle. Save chooses an encoder from the path's extension,
 * encodes to memory first and only then copies the bytes into the file.
 */
using System;
using System.Collections.Generic;
using System.Windows.Media.Imaging;
using System.Drawing;
using System.Windows.Interop;
using System.Windows;
using System.ComponentModel;

namespace FTM.UI.Common
{
    public static class BitmapExtension
    {
        public static BitmapSource ToBitmapSource(this System.Drawing.Image source)
        {
            if (source == null) return null;

            // The copy gives any Image subclass a Bitmap that can supply an HBITMAP, and it is
            // disposed once the conversion returns.
            System.Drawing.Bitmap bitmap = new System.Drawing.Bitmap(source);
            BitmapSource bitmapSource = bitmap.ToBitmapSource();
            bitmap.Dispose();
            return bitmapSource;
        }

        public static BitmapSource ToBitmapSource(this System.Drawing.Bitmap source)
        {
            BitmapSource bitmapSource = null;
            // GetHbitmap creates a GDI object that the caller owns, so the finally block deletes
            // it whether or not the conversion throws.
            IntPtr hBitmap = source.GetHbitmap();
            try
            {
                bitmapSource = Imaging.CreateBitmapSourceFromHBitmap(hBitmap, IntPtr.Zero, Int32Rect.Empty, BitmapSizeOptions.FromEmptyOptions());
            }
            catch(Win32Exception)
            {
                // A Win32Exception during conversion yields null, the same result a null Image
                // gives.
                bitmapSource = null;
            }
            finally
            {
                NativeMethod.DeleteObject(hBitmap);
            }

            return bitmapSource;
        }

        public static void Save(this System.Windows.Media.Imaging.BitmapSource renderBitmap, string path)
        {
            if (renderBitmap == null)
            {
                throw new System.ArgumentNullException();
            }

            System.Windows.Media.Imaging.BitmapEncoder encoder;
            // Lower-casing lets ".JPG" match. A missing or unknown extension falls to PNG, so
            // "tree.tif" receives PNG data.
            string ext = System.IO.Path.GetExtension(path).ToLowerInvariant();
            switch (ext)
            {
                case ".jpg":
                case ".jpeg":
                    encoder = new System.Windows.Media.Imaging.JpegBitmapEncoder();
                    break;
                case ".bmp":
                    encoder = new System.Windows.Media.Imaging.BmpBitmapEncoder();
                    break;
                case ".gif":
                    encoder = new System.Windows.Media.Imaging.GifBitmapEncoder();
                    break;
                default:
                    encoder = new System.Windows.Media.Imaging.PngBitmapEncoder();
                    break;
            }

            encoder.Frames.Add(System.Windows.Media.Imaging.BitmapFrame.Create(renderBitmap));
            using (System.IO.MemoryStream ms = new System.IO.MemoryStream())
            {
                // Encoding fully into memory means an encoder failure happens before the file is
                // opened, and FileMode.Create truncates any existing file.
                encoder.Save(ms);
                ms.Position = 0;

                using (System.IO.FileStream fs = System.IO.File.Open(path, System.IO.FileMode.Create))
                {
                    ms.CopyTo(fs);

                    // If fs.Length equals zero, throw IOException, it’s a ugly workaround.
                    if (fs.Length == 0)
                    {
                        // A file still empty after the copy is reported as an IOException carrying
                        // the disk-full message.
                        throw new System.IO.IOException("There is not enough space on the disk.", -2147024784);
                    }
                }
            }
        }
    }
}
