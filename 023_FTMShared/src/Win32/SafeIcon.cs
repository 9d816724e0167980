/*
 * Icon handle that can either own or borrow its handle; an owned one is freed with DestroyIcon on
 * release, and a borrowed one never is.
 */
using System;
using Microsoft.Win32.SafeHandles;

namespace FTM.Shared.Win32
{
    public sealed class SafeIcon : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly bool _ownsHandle = true;

        public SafeIcon()
            : base(true)
        { }

        public SafeIcon(IntPtr hIcon, bool ownsHandle)
            : base(ownsHandle)
        {
            _ownsHandle = ownsHandle;
            handle = hIcon;
        }

        protected override bool ReleaseHandle()
        {
            return !_ownsHandle || UnsafeNativeMethods.DestroyIcon(handle);
        }
    }
}
