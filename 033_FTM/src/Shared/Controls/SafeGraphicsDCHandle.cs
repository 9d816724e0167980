/*
 * Wraps the device context of a Graphics object in a SafeHandle, so that disposal or finalization
 * gives it back to that same Graphics.
 */
namespace FTM.Shared.Controls
{
    using System.Drawing;
    using Microsoft.Win32.SafeHandles;

    public sealed class SafeGraphicsDCHandle : SafeHandleZeroOrMinusOneIsInvalid
    {
        private readonly Graphics _g;

        public SafeGraphicsDCHandle(Graphics g, bool ownsHandle = true) : base(ownsHandle)
        {
            _g = g;
            this.SetHandle(_g.GetHdc());
        }

        protected override bool ReleaseHandle()
        {
            // ReleaseHdc has to be called on the Graphics that issued the handle, which is why it
            // is kept in a field.
            this._g.ReleaseHdc(base.handle);
            return true;
        }
    }
}
