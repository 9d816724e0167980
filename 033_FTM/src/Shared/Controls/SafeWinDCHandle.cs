/*
 * Wraps the device context that GetDC returns for a window in a SafeHandle, which is released
 * through ReleaseDC with the same window handle.
 */
namespace FTM.Shared.Controls
{
    using System;
    using Microsoft.Win32.SafeHandles;

    public sealed class SafeWinDCHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly IntPtr _hwnd;

        public SafeWinDCHandle(IntPtr hwnd, bool ownsHandle = true) : base(ownsHandle)
        {
            this._hwnd = hwnd;
            this.SetHandle(Win32API.GetDC(this._hwnd));
        }

        protected override bool ReleaseHandle()
        {
            // ReleaseDC returns 1 when the context was released, so any other result counts as
            // failure.
            return Win32API.ReleaseDC(this._hwnd, base.handle) == 1;
        }
    }
}
