/*
 * Interop layout of a shell drop description: an int type followed by two 260-character Unicode
 * buffers, giving 4 + 520 + 520 = 1044 bytes.
 */
using System.Runtime.InteropServices;

namespace FTM.Media.Views.DragDrop
{
    /// <summary>
    /// see MSDN reference: http://msdn.microsoft.com/en-us/library/bb776910(VS.85).aspx
    /// </summary>
    [StructLayout(LayoutKind.Sequential, Size = 1044, CharSet = CharSet.Unicode)]
    public struct DropDescription
    {
        public int type;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szMessage;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szInsert;
    }
}
