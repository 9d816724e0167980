/*
 * Thin wrappers over GDI and shell imports that return typed safe handles and turn some failure
 * codes into exceptions.
 */
using System;
using System.ComponentModel;
using FTM.Shared.Disposables;

namespace FTM.Shared.Win32
{
    public static class SafeNativeMethods
    {
        public static SafeBitmap CreateDIBSection(SafeDC dc, ref BITMAPINFO pbmi, uint usage, out IntPtr ppvBits, IntPtr hSection,
            uint dwOffset)
        {
            return UnsafeNativeMethods.CreateDIBSection(dc, ref pbmi, usage, out ppvBits, hSection, dwOffset);
        }

        public static SafeBrush CreateSolidBrush(uint color)
        {
            return UnsafeNativeMethods.CreateSolidBrush(color);
        }

        public static SafeRegion CreateRectRgn(int left, int top, int right, int bottom)
        {
            return UnsafeNativeMethods.CreateRectRgn(left, top, right, bottom);
        }

        public static IDisposable SelectObject<T>(SafeDC dc, T gdiObj) where T : SafeGdiObj
        {
            // The native call returns the object that was selected in the context before, and it
            // is kept so it can be restored.
            var prevSelectedGdiObj = UnsafeNativeMethods.SelectObject(dc, gdiObj);
            
            // Disposing restores the earlier object, wrapped with ownsHandle false so restoring
            // never deletes it; dispose this before the context or the selected object.
            return Disposable.Create(() => UnsafeNativeMethods.SelectObject(dc, new SafeGdiObj(prevSelectedGdiObj, false)));
        }

        public static void SelectObject(SafeDC dc, SafeRegion region)
        {
            // For a region the native call returns a region type, or -1 on error; -1 throws a
            // Win32Exception with code int.MinValue.
            if (UnsafeNativeMethods.SelectObject(dc, region).ToInt32() == -1)
            {
                throw new Win32Exception(int.MinValue);
            }
        }

        public static bool FillRect(SafeDC dc, ref RECT lprc, SafeBrush brush)
        {
            // True only when the native call returns exactly 1.
            return UnsafeNativeMethods.FillRect(dc, ref lprc, brush) == 1;
        }

        public static SafeIcon SHGetFileInfo(string pszPath, uint dwFileAttributes, ref SHFILEINFO psfi, uint cbFileInfo, SHGFI uFlags)
        {
            var icon = UnsafeNativeMethods.SHGetFileInfo(pszPath, dwFileAttributes, ref psfi, cbFileInfo, uFlags);

            // True only when uFlags holds no bit other than ExeType, for example ExeType alone or
            // 0; that result skips the validity check below, and any other bit leads to it.
            if ((uFlags | SHGFI.ExeType) == SHGFI.ExeType)
            {
                return icon;
            }

            if (icon.IsInvalid)
            {
                throw new Win32Exception(int.MinValue);
            }

            return icon;
        }
    }
}
