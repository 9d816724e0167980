/*
 * GDI object handle that can either own or borrow its handle. An owned handle is deleted with
 * DeleteObject on release. A borrowed one is never deleted, which lets callers wrap handles they
 * must not free.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace FTM.Shared.Win32
{
    public class SafeGdiObj : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly bool _ownsHandle = true;

        public SafeGdiObj()
            : base(true)
        { }

        public SafeGdiObj(IntPtr hGdiObj, bool ownsHandle)
            : base(ownsHandle)
        {
            _ownsHandle = ownsHandle;
            handle = hGdiObj;
        }

        protected override bool ReleaseHandle()
        {
            return !_ownsHandle || UnsafeNativeMethods.DeleteObject(handle);
        }
    }
}
