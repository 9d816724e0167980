/*
 * Bitmap compression value; its only member is RGB, 0, which Win32 uses for uncompressed data.
 */
namespace FTM.Shared.Win32 {
   public enum BI : int {
      RGB = 0
   }
}
