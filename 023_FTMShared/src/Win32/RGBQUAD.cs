/*
 * One 4-byte color table entry, stored in blue, green, red, reserved order as Win32 defines it.
 */
namespace FTM.Shared.Win32 {
   using System.Runtime.InteropServices;

   [StructLayout(LayoutKind.Sequential)]
   public struct RGBQUAD {
      public byte rgbBlue;
      public byte rgbGreen;
      public byte rgbRed;
      public byte rgbReserved;
   }
}
