using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FTM.Shared.Controls {
    /// <summary>
    /// Class for notifying managed code that a ThemedListView item is to be rendered.
    /// </summary>
    public class DrawThemedListViewItemEventArgs : EventArgs {
        /// <summary>
        /// The wrapper shares the original args, so DrawDefault set by a handler is what the base
        /// drawing sees.
        /// </summary>
        private DrawListViewItemEventArgs drawArgs;

        /// <summary>
        /// These stay Color.Empty unless OnDrawItem sets them. That happens only for selected rows
        /// with themed colour on.
        /// </summary>
        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public DrawListViewItemEventArgs DefaultArgs { get { return drawArgs; } }
        public Graphics Graphics { get { return drawArgs.Graphics; } }
        public Rectangle Bounds { get { return drawArgs.Bounds; } }
        public ListViewItem Item { get { return drawArgs.Item; } }
        public ListViewItemStates State { get { return drawArgs.State; } }
        public int ItemIndex { get { return drawArgs.ItemIndex; } }
        public bool DrawDefault { get { return drawArgs.DrawDefault; } set { drawArgs.DrawDefault = value; } }

        public DrawThemedListViewItemEventArgs(DrawListViewItemEventArgs args) {
            this.drawArgs = args;
        }
    }

    /// <summary>
    /// Class for notifying managed code that a ThemedListView sub item is to be rendered.
    /// </summary>
    public class DrawThemedListViewSubItemEventArgs : EventArgs {
        private DrawListViewSubItemEventArgs drawArgs;

        public Color BackColor { get; set; }
        public Color ForeColor { get; set; }
        public DrawListViewSubItemEventArgs DefaultArgs { get { return drawArgs; } }
        public Graphics Graphics { get { return drawArgs.Graphics; } }
        public Rectangle Bounds { get { return drawArgs.Bounds; } }
        public ListViewItem Item { get { return drawArgs.Item; } }
        public ListViewItem.ListViewSubItem SubItem { get { return drawArgs.SubItem; } }
        public int ItemIndex { get { return drawArgs.ItemIndex; } }
        public int ColumnIndex { get { return drawArgs.ColumnIndex; } }
        public ListViewItemStates State { get { return drawArgs.ItemState; } }
        public ColumnHeader Header { get { return drawArgs.Header; } }
        public bool DrawDefault { get { return drawArgs.DrawDefault; } set { drawArgs.DrawDefault = value; } }

        public DrawThemedListViewSubItemEventArgs(DrawListViewSubItemEventArgs args) {
            this.drawArgs = args;
        }
    }

    /// <summary>
    /// Class to enable color themed highlighting of selected items and sub-items
    /// in a ListView.
    /// </summary>
    public partial class ThemedListView : ListView {


        /// <summary>
        /// Called when the ThemedListView is scrolled.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected virtual void OnScroll(ScrollEventArgs args) {
            // Invalidate the entire control on scroll event
            this.Invalidate();
        }

        /// <summary>
        /// Processes Windows messages.
        /// </summary>
        /// <param name="message">Message to process.</param>
        protected override void WndProc(ref Message message) {
            try {
                switch (message.Msg) {
                    // The low word of wParam holds the scroll code. The whole control is repainted
                    // because owner-drawn cells move with the horizontal offset.
                    case 0x0114: // WM_HSCROLL
                        this.OnScroll(new ScrollEventArgs((ScrollEventType)(message.WParam.ToInt32() & 0xffff), 0));
                        break;
                }

                // Pass on to base
                base.WndProc(ref message);
            }
            catch (NullReferenceException) {
                // Ignore
            }
        }

        /// <summary>
        /// Updates a column header text and width.
        /// </summary>
        /// <param name="columnIndex">Index to update.</param>
        /// <param name="text">Column text.</param>
        /// <param name="width">Column width.</param>
        protected virtual void UpdateColumnHeader(int columnIndex, string text, int width) {
            // An index outside the columns is ignored without error.
            if (Columns.Count <= columnIndex || columnIndex < 0) {
                return;
            }

            // Suspend on update
            this.SuspendLayout();

            Columns[columnIndex].Text = text;
            Columns[columnIndex].Width = width;

            // Resume layout
            this.ResumeLayout();
            // Repaints after layout resumes so the owner-drawn header shows the new text and
            // width.
            this.Invalidate();
        }
    }
}