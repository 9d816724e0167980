/*
 * Win32 message structure in sequential field order for marshalling, with the cursor point split
 * into pt_x and pt_y.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.NativeMethods
{
    [StructLayout(LayoutKind.Sequential), Serializable]
    public struct MSG
    {
        public IntPtr hwnd;
        public int message;
        public IntPtr wParam;
        public IntPtr lParam;
        public int time;
        public int pt_x;
        public int pt_y;
    }
}
