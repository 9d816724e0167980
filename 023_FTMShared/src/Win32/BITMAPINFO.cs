/*
 * Win32 BITMAPINFO laid out in sequence: a header followed by a single color table entry.
 */
namespace FTM.Shared.Win32 {
   using System.Runtime.InteropServices;

   [StructLayout(LayoutKind.Sequential)]
   public struct BITMAPINFO {
      public BITMAPINFOHEADER bmiHeader;
      public RGBQUAD bmiColors;
   }
}
