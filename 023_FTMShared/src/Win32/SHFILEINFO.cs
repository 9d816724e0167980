/*
 * Win32 SHFILEINFO, filled by SHGetFileInfo with a file's icon handle, icon index, attributes,
 * display name and type name.
 */
using System;
using System.Runtime.InteropServices;

namespace FTM.Shared.Win32 {
    /// <summary>
    /// With CharSet.Auto the strings marshal as Unicode on current Windows, each copied into a
    /// fixed inline buffer.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Auto)]
    public struct SHFILEINFO {
        public IntPtr hIcon;
        public int iIcon;
        public uint dwAttributes;
        /// <summary>
        /// 260 characters is the Win32 MAX_PATH length; the type name buffer holds 80.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szDisplayName;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 80)]
        public string szTypeName;
    };
}
