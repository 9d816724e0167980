using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views.DragDrop
{
    /// <summary>
    /// Wrappers for using the DragDropLib on Control and IDataObject.
    /// </summary>
    public static class DropTargetHelperExtensions
    {
        /// <summary>
        /// Show the drag image for a control's drag event.
        /// </summary>
        public static void DragEnter(this IDropTargetHelper dropHelper, Control control, IDataObject data, Point cursorOffset, DragDropEffects effect)
        {
            // A null control passes a zero window handle, leaving the helper without a target
            // window.
            IntPtr handle = IntPtr.Zero;

            if (control != null)
            {
                handle = control.Handle;
            }

            Win32Point offsets = cursorOffset.ToWin32Point();

            // The WinForms data object is cast to the COM IDataObject the helper takes, and the
            // effect goes as its integer value.
            dropHelper.DragEnter(handle, (System.Runtime.InteropServices.ComTypes.IDataObject)data, ref offsets, (int)effect);
        }

        /// <summary>
        ///  Update the drag image for a control's drag event.
        /// </summary>
        public static void DragOver(this IDropTargetHelper dropHelper, Point cursorOffset, DragDropEffects effect)
        {
            Win32Point offsets = cursorOffset.ToWin32Point();

            dropHelper.DragOver(ref offsets, (int)effect);
        }

        /// <summary>
        /// Hide the drag image for a control's drop event.
        /// </summary>
        public static void Drop(this IDropTargetHelper dropHelper, IDataObject data, Point cursorOffset, DragDropEffects effect)
        {
            // Drop hides the image, so the helper gets the data object and offset again.
            Win32Point offsets = cursorOffset.ToWin32Point();

            dropHelper.Drop((System.Runtime.InteropServices.ComTypes.IDataObject)data, ref offsets, (int)effect);
        }
    }
}
