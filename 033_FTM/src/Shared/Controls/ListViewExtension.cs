using System;
using System.Runtime.InteropServices;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// ListView helpers for virtual lists: the sort arrow in a column header, and moving the
    /// selection to a row.
    /// </summary>
    public static class ListViewExtension
    {
        private const int LVM_GETHEADER = 0x1000 + 31;
        private const int HDM_GETITEM = 0x1200 + 11;
        private const int HDM_SETITEM = 0x1200 + 12;
        private const int HDI_FORMAT = 0x0004;
        private const int HDF_SORTUP = 0x0400;
        private const int HDF_SORTDOWN = 0x0200;

        [StructLayout(LayoutKind.Sequential)]
        private struct HDITEM
        {
            public int mask;
            public int cxy;
            public IntPtr pszText;
            public IntPtr hbm;
            public int cchTextMax;
            public int fmt;
            public IntPtr lParam;
            public int iImage;
            public int iOrder;
            public uint type;
            public IntPtr pvFilter;
            public uint state;
        }

        [DllImport("user32.dll")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, IntPtr lParam);

        [DllImport("user32.dll", EntryPoint = "SendMessage")]
        private static extern IntPtr SendMessage(IntPtr hWnd, int msg, IntPtr wParam, ref HDITEM lParam);

        /// <summary>
        /// Shows the arrow of <paramref name="order"/> in the header of <paramref name="column"/>
        /// and clears it from the other columns. Only Windows' header control draws sort arrows.
        /// </summary>
        public static void SetSortIcon(this ListView listView, int column, SortOrder order)
        {
            if (Environment.OSVersion.Platform != PlatformID.Win32NT)
            {
                return;
            }

            IntPtr header = SendMessage(listView.Handle, LVM_GETHEADER, IntPtr.Zero, IntPtr.Zero);
            for (int i = 0; i < listView.Columns.Count; i++)
            {
                HDITEM item = new HDITEM { mask = HDI_FORMAT };
                SendMessage(header, HDM_GETITEM, (IntPtr)i, ref item);
                item.fmt &= ~(HDF_SORTUP | HDF_SORTDOWN);
                if (i == column && order == SortOrder.Ascending)
                {
                    item.fmt |= HDF_SORTUP;
                }
                else if (i == column && order == SortOrder.Descending)
                {
                    item.fmt |= HDF_SORTDOWN;
                }
                SendMessage(header, HDM_SETITEM, (IntPtr)i, ref item);
            }
        }

        /// <summary>
        /// Makes the row at <paramref name="index"/> the only selected and focused row and
        /// scrolls it into view.
        /// </summary>
        public static void SelectItemByIndex(ListView listView, int index)
        {
            listView.SelectedIndices.Clear();
            listView.Items[index].Selected = true;
            listView.Items[index].Focused = true;
            listView.EnsureVisible(index);
        }
    }
}
