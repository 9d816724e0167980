/*
 * Builds WPF cursors in two ways. CreateCircleCursor draws a red circle outline on a transparent
 * square bitmap and turns it into an icon. It then patches the saved icon stream into cursor form,
 * with the hotspot at the circle's centre. CreateFromResource loads a cursor stored as a component
 * resource of this assembly.
 */
using System;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Input;
using Drawing = System.Drawing;
    
namespace RestorePhotoLibrary.ViewModel.FlawFixTools
{
    public static class CursorHelper
    {
        /// <summary>
        /// Square bitmap edge lengths to pick from, in ascending order, which is what makes the
        /// first-greater lookup return the smallest size that fits.
        /// </summary>
        private static int[] CursorSizes = { 25, 31, 58, 64, 89, 96, 128, 160, 188, 256, 320 };

        [DllImport("user32.dll", CharSet = CharSet.Auto)]
        private static extern bool DestroyIcon(IntPtr handle);
        
        /// <summary>
        /// Создает курсор приближённый к указанному размеру.
        /// </summary>
        /// <param name="diammeter">Диаметр курсора.</param>
        /// <returns>Созданный курсор.</returns>
        public static Cursor CreateCircleCursor(int diammeter)
        { 
            // Picks the first size strictly greater than the diameter: 60 gives 64, and 64 gives
            // 89; the result is 0 when no size is larger.
            var cursorSize = CursorSizes.FirstOrDefault(i => i>diammeter);
        
            if(cursorSize == 0 || diammeter > CursorSizes.Last())
            {
                // No bitmap in the list can hold a circle this wide, so the caller gets null
                // instead of a cursor.
                return null;
            }
            
            using (Drawing.Bitmap bmp = new Drawing.Bitmap(cursorSize, cursorSize, Drawing.Imaging.PixelFormat.Format32bppPArgb))
            {
                using (Drawing.Graphics g = Drawing.Graphics.FromImage(bmp))
                {
                    using (Drawing.SolidBrush brush = new Drawing.SolidBrush(Drawing.Color.FromArgb(255, 255, 00, 00)))
                    {
                        using (Drawing.Pen pen = new Drawing.Pen(brush))
                        {
                            // A one-pixel pen traces the circle from the top-left corner, so the
                            // shape covers 0..diameter and stays inside the larger bitmap.
                            g.DrawEllipse(pen, 0, 0,diammeter , diammeter);                            
                        }
                    }
                }

                using (MemoryStream ms = new MemoryStream())
                {
                    // GetHicon creates an unmanaged icon handle, which DestroyIcon in the finally
                    // block releases whether or not the conversion succeeds.
                    IntPtr hardWareCursor = bmp.GetHicon();

                    try
                    {                        
                        Drawing.Icon.FromHandle(hardWareCursor).Save(ms);
                        // In the icon file header, the type field at offset 2 becomes 2, which
                        // marks the data as a cursor rather than an icon.
                        ms.Seek(2, SeekOrigin.Begin);
                        ms.WriteByte(2);

                        // In a cursor directory entry, offsets 10 and 12 hold the hotspot X and Y;
                        // (diameter + 1) / 2 puts it at the circle centre, e.g. 40 gives 20.
                        ms.Seek(10, SeekOrigin.Begin);
                        ms.WriteByte((byte)((diammeter +1)/ 2));

                        ms.Seek(12, SeekOrigin.Begin);
                        ms.WriteByte((byte)((diammeter + 1) / 2));
                        
                        // The stream is rewound so the Cursor constructor reads from the header.
                        ms.Seek(0, SeekOrigin.Begin);
                        
                        return new Cursor(ms);
                    }
                    finally 
                    {
                        ms.Dispose();
                        DestroyIcon(hardWareCursor);
                    }
                }
            }
        }

        /// <summary>
        /// Создает заданный курсор из ресурсов приложения.
        /// </summary>
        /// <param name="resourceName">Имя ресурса.</param>
        /// <returns>Созданный курсор.</returns>
        public static Cursor CreateFromResource(string resourceName)
        {
            Assembly asm = typeof(CursorHelper).Assembly;

            string resource = string.Format("pack://application:,,,/{0};component/", asm.GetName().Name);
            resource += resourceName;
            Uri uri = new Uri(resource, UriKind.Absolute);
            var stream = Application.GetResourceStream(uri);
            
            return new Cursor(stream.Stream);
        }
    }
}
