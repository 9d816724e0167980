/*
 * P/Invoke declarations for GDI, user32 and shell32. They create a DIB section, a solid brush and
 * a rectangular region, select and delete GDI objects, fill a rectangle, get a file's shell
 * information and destroy an icon. Most handles come back wrapped in Safe* types instead of raw
 * pointers.
 */
namespace FTM.Shared.Win32 {
   using System;
   using System.Runtime.InteropServices;
   using System.Security;
   using System.Security.Permissions;

   /// <summary>
   /// Internal and static, so only this assembly can reach these entry points.
   /// </summary>
   internal static class UnsafeNativeMethods {
      #region libraries

      private const string _gdi32_dll = "gdi32.dll";
      private const string _user32_dll = "user32.dll";
      private const string _shell32_dll = "shell32.dll";

      #endregion

      #region GDI (Windows Graphicks Device Interface API)

      /// <summary>
      /// Returns the bitmap in a SafeBitmap; ppvBits receives a pointer to the section's pixel
      /// memory.
      /// </summary>
      [DllImport(_gdi32_dll, CharSet = CharSet.Auto)]
      public static extern SafeBitmap CreateDIBSection(
         SafeDC dc,
         [In] ref BITMAPINFO pbmi,
         uint usage,
         out IntPtr ppvBits,
         IntPtr hSection,
         uint dwOffset);

      /// <summary>
      /// color is a COLORREF packed as 0x00BBGGRR, so pure red is 0x000000FF.
      /// </summary>
      [DllImport(_gdi32_dll, CharSet = CharSet.Auto)]
      public static extern SafeBrush CreateSolidBrush(uint color);

      /// <summary>
      /// In GDI the right and bottom edges are exclusive, so (0, 0, 10, 10) covers 10 by 10 pixels.
      /// </summary>
      [DllImport(_gdi32_dll, CharSet = CharSet.Auto)]
      public static extern SafeRegion CreateRectRgn(int left, int top, int right, int bottom);

      /// <summary>
      /// Takes a raw IntPtr instead of a safe wrapper.
      /// </summary>
      [DllImport(_gdi32_dll, CharSet = CharSet.Auto)]
      public static extern bool DeleteObject(IntPtr obj);

      /// <summary>
      /// Returns the object previously selected into the device context as a raw IntPtr.
      /// </summary>
      [DllImport(_gdi32_dll, CharSet = CharSet.Auto)]
      public static extern IntPtr SelectObject(SafeDC dc, SafeGdiObj obj);

      #endregion
      #region User (Windows Manager API)

      /// <summary>
      /// The rectangle is passed by reference, and its right and bottom edges are left unfilled.
      /// </summary>
      [DllImport(_user32_dll, CharSet = CharSet.Auto)]
      public static extern int FillRect(
         SafeDC dc,
         [In] ref RECT lprc,
         SafeBrush brush);
      #endregion
      #region Shell (Windows Shell API)

      /// <summary>
      /// cbFileInfo is the byte size of psfi, for example Marshal.SizeOf of SHFILEINFO, and uFlags
      /// chooses which fields are filled.
      /// </summary>
      [DllImport(_shell32_dll, CharSet = CharSet.Unicode, SetLastError = true)]
      public static extern SafeIcon SHGetFileInfo(
          string pszPath,
          uint dwFileAttributes,
          ref SHFILEINFO psfi,
          uint cbFileInfo,
          SHGFI uFlags);

      /// <summary>
      /// Names its library with a literal instead of _user32_dll; SetLastError lets a failure be
      /// read through Marshal.GetLastWin32Error.
      /// </summary>
      [DllImport("user32.dll", CharSet = CharSet.Auto, SetLastError = true)]
      public static extern bool DestroyIcon(IntPtr hIcon);

      #endregion
   }
}
