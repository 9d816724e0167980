/*
 * Wraps a device context handle and frees it according to how it was obtained. GetDC and
 * GetDesktop borrow a window's or the screen's context and record the window in Hwnd.
 * CreateCompatibleDC makes a memory context and sets _created. ReleaseHandle reads that flag to
 * choose between DeleteDC and ReleaseDC. Both factories throw SystemException when the native call
 * returns no valid handle.
 */
using System;
using System.Runtime.InteropServices;
using Microsoft.Win32.SafeHandles;

namespace FTM.Shared.Win32
{
    public sealed class SafeDC : SafeHandleZeroOrMinusOneIsInvalid
    {
        /// <summary>
        /// True only for contexts from CreateCompatibleDC, which must be deleted rather than
        /// released.
        /// </summary>
        private bool _created;

        public IntPtr? Hwnd { get; private set; }

        /// <summary>
        /// The interop marshaller uses this to build the instance returned from the native imports;
        /// ownsHandle true makes disposal run ReleaseHandle.
        /// </summary>
        private SafeDC()
            : base(true)
        { }

        public static SafeDC GetDC(IntPtr hwnd)
        {
            var dc = NativeMethods.GetDC(hwnd);
            if (dc == null || dc.IsInvalid)
            {
                throw new SystemException("Unable to get device context!");
            }
            dc.Hwnd = hwnd;
            return dc;
        }

        public static SafeDC GetDesktop()
        {
            // A null window handle requests the context of the whole screen.
            return GetDC(IntPtr.Zero);
        }

        public static SafeDC CreateCompatibleDC(SafeDC hdc)
        {
            // A null argument passes IntPtr.Zero, which makes the memory context compatible with
            // the screen.
            var dc = NativeMethods.CreateCompatibleDC(hdc != null ? hdc.handle : IntPtr.Zero);
            if (dc == null || dc.IsInvalid)
            {
                dc?.Dispose();
                throw new SystemException("Unable to create device context!");
            }
            dc._created = true;
            return dc;
        }

        protected override bool ReleaseHandle()
        {
            if (_created)
            {
                return NativeMethods.DeleteDC(handle);
            }

            // ReleaseDC returns 1 on success, so any other value reports failure.
            return NativeMethods.ReleaseDC(Hwnd ?? IntPtr.Zero, handle) == 1;
        }

        private static class NativeMethods
        {
            private const string _user32_dll = "user32.dll";
            private const string _gdi32_dll = "gdi32.dll";

            [DllImport(_user32_dll, EntryPoint = "GetDC")]
            public static extern SafeDC GetDC(IntPtr hwnd);

            [DllImport(_gdi32_dll, EntryPoint = "CreateDC", ExactSpelling = false, CharSet = CharSet.Unicode)]
            public static extern SafeDC CreateDC(
                string lpszDriver,      // driver name
                string lpszDevice,      // device name
                IntPtr lpszOutput,      // not used; must be NULL
                IntPtr lpInitData);      // optional printer data

            [DllImport(_gdi32_dll, EntryPoint = "CreateCompatibleDC", ExactSpelling = false, SetLastError = true, CharSet = CharSet.Unicode)]
            public static extern SafeDC CreateCompatibleDC(IntPtr hdc);

            [DllImport(_user32_dll, EntryPoint = "ReleaseDC")]
            public static extern int ReleaseDC(IntPtr hWnd, IntPtr hDC);

            [DllImport(_gdi32_dll, EntryPoint = "DeleteDC")]
            public static extern bool DeleteDC(IntPtr hdc);
        }
    }
}
