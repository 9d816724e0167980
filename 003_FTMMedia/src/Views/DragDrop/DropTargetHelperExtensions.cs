/*
 * Extension methods that let WinForms code call a drop-target helper. Each converts the cursor
 * point with ToWin32Point and casts the effect to int. Where needed, it also passes the control's
 * window handle, zero when no control is given, and the data as the COM IDataObject.
 */
using System;
using System.Drawing;
using System.Windows.Forms;

namespace FTM.Media.Views.DragDrop
{
    public static class DropTargetHelperExtensions
    {
        public static void DragEnter(this IDropTargetHelper dropHelper, Control control, IDataObject data,
            Point cursorOffset, DragDropEffects effect)
        {
            IntPtr pControl = IntPtr.Zero;
            if (control != null)
            {
                pControl = control.Handle;
            }

            Win32Point pt = cursorOffset.ToWin32Point();

            // The data must also implement the COM IDataObject, as the WinForms DataObject does,
            // or this cast throws InvalidCastException.
            dropHelper.DragEnter(pControl, (System.Runtime.InteropServices.ComTypes.IDataObject)data, ref pt, (int)effect);
        }

        public static void DragOver(this IDropTargetHelper dropHelper, Point cursorOffset, DragDropEffects effect)
        {
            Win32Point pt = cursorOffset.ToWin32Point();

            dropHelper.DragOver(ref pt, (int)effect);
        }

        public static void Drop(this IDropTargetHelper dropHelper, IDataObject data, Point cursorOffset,
            DragDropEffects effect)
        {
            Win32Point pt = cursorOffset.ToWin32Point();

            dropHelper.Drop((System.Runtime.InteropServices.ComTypes.IDataObject)data, ref pt, (int)effect);
        }
    }
}
