/*
 * Win32 BITMAPINFOHEADER describing a device-independent bitmap's size, format and resolution.
 */
namespace FTM.Shared.Win32 {
   using System.Runtime.InteropServices;

   /// <summary>
   /// The fields add up to 40 bytes. Every field already sits at an offset its size divides, so
   /// Pack = 2 adds no padding.
   /// </summary>
   [StructLayout(LayoutKind.Sequential, Pack = 2)]
   public struct BITMAPINFOHEADER {
      public int biSize;
      public int biWidth;
      /// <summary>
      /// In Win32, a positive height stores rows bottom-up and a negative height stores them
      /// top-down.
      /// </summary>
      public int biHeight;
      public short biPlanes;
      public short biBitCount;
      public BI biCompression;
      public int biSizeImage;
      public int biXPelsPerMeter;
      public int biYPelsPerMeter;
      public int biClrUsed;
      public int biClrImportant;
   }
}
