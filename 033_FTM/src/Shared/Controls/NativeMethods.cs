namespace FTM.Shared.Controls
{
    /// <summary>
    /// Window message numbers and WM_MOUSEACTIVATE answers the tool strips read.
    /// </summary>
    internal static class NativeMethods
    {
        internal const int WM_MOUSEMOVE = 0x0200;
        internal const int WM_MOUSEACTIVATE = 0x0021;
        internal const int MA_ACTIVATE = 1;
        internal const int MA_ACTIVATEANDEAT = 2;
    }
}
