using System;
using System.Linq;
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
    #region Struct: ShDragImage ( C++ ~ SHDRAGIMAGE )
    /// ###########################################################################
    /// <summary>
    /// The ShDragImage C++ struct maps to our own managed ShDragImage structure.
    /// 
    /// The COM methods we want to customize require a C++ SHDRAGIMAGE structure.
    /// 
    /// typedef struct _DragImageData 
    /// {
    ///    SIZE      sizeDragImage; 
    ///    POINT     ptOffset;     
    ///    HBITMAP   hbmpDragImage;
    ///    COLORREF  crColorKey;
    /// } SHDRAGIMAGE, *LPSHDRAGIMAGE;
    /// 
    /// http://www.codeproject.com/KB/dotnet/csdragdropwindows.aspx
    /// </summary>
    /// ###########################################################################
    public struct ShDragImage
    {
        /// <summary>
        /// Fields must stay in SHDRAGIMAGE order (SIZE, POINT, HBITMAP, COLORREF), because
        /// sequential layout maps them by position.
        /// </summary>
        public Win32Size sizeDragImage;
        public Win32Point ptOffset;
        /// <summary>
        /// IntPtr keeps the handle pointer-sized. The struct is 24 bytes in a 32-bit process and 32
        /// bytes in a 64-bit one, padding included.
        /// </summary>
        public IntPtr hbmpDragImage;
        /// <summary>
        /// COLORREF layout is 0x00BBGGRR. Pixels of this colour are treated as transparent in the
        /// drag image.
        /// </summary>
        public int crColorKey;
    };
    #endregion

    #region struct Win32Size
    /// ###########################################################################
    /// <summary>
    /// The Win32Size structure stores the width and height dimension of a control.
    /// 
    /// The first field in the SHDRAGIMAGE structure is a SIZE structure.
    /// 
    /// http://www.codeproject.com/KB/dotnet/csdragdropwindows.aspx
    /// http://blogs.msdn.com/b/oldnewthing/archive/2005/06/09/427221.aspx
    /// </summary>
    /// ###########################################################################
    public struct Win32Size
    {
        /// <summary>
        /// Width and height of the drag image in pixels.
        /// </summary>
        public int cx;
        public int cy;
    }
    #endregion

    #region Struct: Win32Point (original)
    /// ###########################################################################
    /// <summary>
    /// The Win32Point structure stores the x,y coordinates of a point.
    /// 
    /// The second field in the SHDRAGIMAGE structure is a POINT structure.
    /// 
    /// http://www.codeproject.com/KB/dotnet/csdragdropwindows.aspx
    /// http://blogs.msdn.com/b/oldnewthing/archive/2005/06/09/427221.aspx
    /// </summary>
    /// ###########################################################################
    public struct Win32Point
    {
        /// <summary>
        /// Used both as the image offset from the cursor and as the cursor position passed to the
        /// drop target helper.
        /// </summary>
        public int x;
        public int y;
    }
    #endregion

    #region interface IDragSourceHelper
    /// ###########################################################################
    /// <summary>
    /// The IDragSourceHelper C++ interface.
    /// </summary>
    /// ###########################################################################
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(true), Guid("DE5BF786-477A-11d2-839D-00C04FD918D0")]
    public interface IDragSourceHelper
    {
        /// ###########################################################################
        /// <summary>
        /// InitalizeFromBitmap 
        /// SHDRAGIMAGE (our managed ShDragImage structure needs to be of type [In]returned from the
        /// IDataObject (our managed DataObject.DataObject needs to be of type [IN] returned from the
        /// </summary>
        /// <param name="dragImage"></param>
        /// <param name="dataObject"></param>
        /// ###########################################################################
        void InitializeFromBitmap(
            [In, MarshalAs(UnmanagedType.Struct)] ref ShDragImage dragImage,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject);

        /// <summary>
        /// With InterfaceIsIUnknown, methods map to vtable slots in declaration order.
        /// InitializeFromBitmap must stay first and this method second, or calls reach the wrong
        /// native method.
        /// </summary>
        void InitializeFromWindow(
            [In] IntPtr hwnd,
            [In] ref Win32Point pt,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject);
    }
    #endregion

    #region interface IDragSourceHelper2
    /// ###########################################################################
    /// <summary>
    /// The IDragSourceHelper2 COM interface
    /// </summary>
    /// ###########################################################################
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(true), Guid("83E07D0D-0C5F-4163-BF1A-60B274051E40")]
    public interface IDragSourceHelper2
    {
        /// <summary>
        /// COM interop does not carry vtable slots over from a managed base interface. The
        /// inherited methods are therefore declared again here, in their original order.
        /// </summary>
        void InitializeFromBitmap(
            [In, MarshalAs(UnmanagedType.Struct)] ref ShDragImage dragImage,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject);

        void InitializeFromWindow(
            [In] IntPtr hwnd,
            [In] ref Win32Point pt,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject);

        /// <summary>
        /// Must stay third, after the two inherited methods. dwFlags takes the shell DSH_ values.
        /// </summary>
        void SetFlags(
            [In] int dwFlags);
    }
    #endregion

    #region interface IDropTargetHelper
    /// ###########################################################################
    /// <summary>
    /// The IDropTargetHelper C++ interface.
    /// </summary>
    /// ###########################################################################
    [ComImport, InterfaceType(ComInterfaceType.InterfaceIsIUnknown),
        ComVisible(true), Guid("4657278B-411B-11D2-839A-00C04FD918D0")]
    public interface IDropTargetHelper
    {
        /// <summary>
        /// Mirror the target's own drag calls. Each DragEnter must end with DragLeave or Drop, or
        /// the drag image stays on screen. pt is in screen coordinates, and effect is a DROPEFFECT
        /// value.
        /// </summary>
        void DragEnter(
            [In] IntPtr hwndTarget,
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject,
            [In] ref Win32Point pt,
            [In] int effect);

        /// <summary>
        /// Call when the cursor leaves the target window, so the drag image is removed.
        /// </summary>
        void DragLeave();

        /// <summary>
        /// Call on every move over the target so the image follows the cursor.
        /// </summary>
        void DragOver(
            [In] ref Win32Point pt,
            [In] int effect);

        /// <summary>
        /// Ends the drag image display for this drop.
        /// </summary>
        void Drop(
            [In, MarshalAs(UnmanagedType.Interface)] System.Runtime.InteropServices.ComTypes.IDataObject dataObject,
            [In] ref Win32Point pt,
            [In] int effect);

        /// <summary>
        /// Show(false) hides the image, for example while the target window repaints. Show(true)
        /// brings it back.
        /// </summary>
        void Show(
            [In] bool show);

    }
    #endregion
}
