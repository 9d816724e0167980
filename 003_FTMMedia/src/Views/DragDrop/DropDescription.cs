using System.Runtime.InteropServices;

/// ###########################################################################
/// <summary>
/// collection of classes that are needed to display images with a
/// drag and drop operation.
/// based on code samples provided by microsoft (WinGuiDevGuide)
/// Sources:
///  work item 1946
///  http://msdn.microsoft.com/en-us/library/ms997503.aspx
///  http://www.codeproject.com/KB/dotnet/CsDragDropWindows.aspx
/// for registry entries see:
///  http://msdn.microsoft.com/en-us/library/ms997526.aspx
/// </summary>
/// <remarks>
/// ###########################################################################
namespace FTM.Media.Views.DragDrop
{
    #region struct DropDescription
    /// ###########################################################################
    /// <summary>
    /// DropDescription
    /// </summary>
    /// ###########################################################################
    [StructLayout(LayoutKind.Sequential, Size = 1044, CharSet = CharSet.Unicode)]
    public struct DropDescription
    {
        /// <summary>
        /// Size 1044 = 4 bytes for type + 2 x 260 UTF-16 characters x 2 bytes.
        /// </summary>
        public int type;

        /// <summary>
        /// ByValTStr stores the text inline. Strings longer than 259 characters are cut to leave
        /// room for the terminating null.
        /// </summary>
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szMessage;

        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 260)]
        public string szInsert;
    }
    #endregion
}
