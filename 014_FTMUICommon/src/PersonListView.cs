/*
 * A virtual-mode list of people that custom-draws its name and date columns on top of the
 * color-coding list view it extends. The constructor turns on virtual mode with zero rows, and
 * rows are then fetched on demand, only for indices below VirtualListSize. Header updates show a
 * non-clickable header when the date or color column has any width, and hide it otherwise. Each
 * sub-item paint builds an image rectangle from SmallImageList and hands it to the name or date
 * drawer. The base drawer then runs.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using FTM.Shared;


namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class PersonListView : FTM.Shared.Controls.ColorCodingListView
    {
        #region Class constants

        public const int ColumnName = 0;
        public const int ColumnColor = 1;
        public const int ColumnDate = 2;

        #endregion

        /// <summary>
        /// Tells the color-coding base class that column 1 holds the color swatch.
        /// </summary>
        public override int ColorColumnIndex
        {
            get
            {
                return ColumnColor;
            }
        }


        [ReadOnly(true)]
        public new int VirtualListSize
        {
            get
            {
                return base.VirtualListSize;
            }
            	
            set
            {
                // An ArgumentOutOfRangeException from either call is swallowed. If EnsureVisible
                // throws, the new size is never applied.
                try
                {
                    // select first item before set the virtual list size
                    if (value > 0 && Items.Count > 0)
                    {
                        EnsureVisible(0);
                    }

                    base.VirtualListSize = value;
                }
                catch (ArgumentOutOfRangeException)
                {
                }
            }
        }


        [ReadOnly(true)]
        public new bool VirtualMode
        {
            get
            {
                return base.VirtualMode;
            }

            set
            {
                base.VirtualMode = value;
            }
        }

        

        public PersonListView() : base()
        {
            VirtualMode = true;

            VirtualListSize = 0;
        }


        protected override void UpdateColumnHeader(int columnIndex, string text, int width)
        {
            SuspendLayout();

            Columns[columnIndex].Text = text;
            Columns[columnIndex].Width = width;

            // For example, if both the date and color columns have width 0, the header is hidden
            // entirely. If either is wider than 0, it stays visible but cannot be clicked.
            if ((Columns[ColumnDate].Width > 0) || (Columns[ColumnColor].Width > 0))
            {
                HeaderStyle = ColumnHeaderStyle.Nonclickable;
            }
            else
            {
                HeaderStyle = ColumnHeaderStyle.None;
            }

            ResumeLayout();

            Invalidate();
        }


        public void UpdateDateColumn(string text, int width)
        {
            UpdateColumnHeader(ColumnDate, text, width);
        }


        protected override void OnRetrieveVirtualItem(RetrieveVirtualItemEventArgs args)
        {
            // Requests for indices at or past VirtualListSize go unanswered, so only rows inside
            // the current size are filled by the base class.
            if (args.ItemIndex < VirtualListSize)
            {
                base.OnRetrieveVirtualItem(args);
            }
        }


        public override void OnDrawListSubItem(FTM.Shared.Controls.DrawThemedListViewSubItemEventArgs args)
        {
            Rectangle imageRect = args.Bounds;

            // The icon box takes the small image list's size and is inset 4 pixels from the cell's
            // left. It is moved down 4 pixels when large fonts are on, otherwise 2. SmallImageList
            // must be set before painting.
            imageRect.Width = SmallImageList.ImageSize.Width;
            imageRect.Height = SmallImageList.ImageSize.Height;
            imageRect.X += 4;
            imageRect.Y = imageRect.Y + (Shared.Settings.Default.LargeFonts ? 4 : 2);

            Color backColor = args.BackColor;
            Color foreColor = args.ForeColor;

            // Group header rows use their own item colors. Writing them back into args makes the
            // base drawer use the same colors.
            if (args.Item is GroupHeaderItem)
            {
                backColor = args.Item.BackColor;
                foreColor = args.Item.ForeColor;

                args.BackColor = backColor;
                args.ForeColor = foreColor;
            }

            if (args.ColumnIndex == ColumnName)
            {
                DrawNameColumn(args, ref imageRect, backColor, foreColor);
            }
            else if (args.ColumnIndex == ColumnDate)
            {
                DrawDateColumn(args, imageRect, backColor, foreColor);
            }

            base.OnDrawListSubItem(args);
        }


        private void DrawNameColumn(FTM.Shared.Controls.DrawThemedListViewSubItemEventArgs args, ref Rectangle imageRect, Color backColor, Color foreColor)
        {
            int stateImageXOffset = 0;

            if (StateImageList != null)
            {
                // draw state image
                if (args.Item.StateImageIndex >= 0)
                {
                    DrawImage(args.Graphics, imageRect, args.BackColor, StateImageList.Images[args.Item.StateImageIndex], args.Item.Selected);
                }

                // The shift is applied whenever a state image list exists, even for rows with no
                // state image, so icons stay aligned. With 16-pixel images the shift is 19.
                stateImageXOffset = imageRect.Width + 3;

                imageRect.X += stateImageXOffset;
            }

            // we'll draw the image into the background of the item, so paint that in already
            if (args.Item.ImageIndex >= 0)
            {
                DrawImage(args.Graphics, imageRect, args.BackColor, SmallImageList.Images[args.Item.ImageIndex], args.Item.Selected);
            }

            Rectangle bounds = args.Bounds;
            // The text area starts just right of the icon. With a cell at X 0, a state list and
            // 16-pixel icons, imageRect.X is 4 + 19 = 23, so the text starts at X 39.
            bounds.X += imageRect.X + imageRect.Width;
            bounds.Width -= stateImageXOffset;

            // The text area is narrowed by the scrollbar width when the date column is hidden,
            // otherwise by 14 pixels, so the text stays within the visible column.
            if (Columns[ColumnDate].Width == 0)
            {
                bounds.Width -= SystemInformation.VerticalScrollBarWidth - 1;
            }
            else
            {
                bounds.Width -= 14;
            }

            // when not in focus, underline (select color) does not match column width, fix that
            if (((args.State & ListViewItemStates.Focused) != ListViewItemStates.Focused) && (Columns[ColumnDate].Width > 0))
            {
                bounds.Width -= 2;
            }

            // fill in background only within text area - i.e., not the whole column width.
            FillRectangle(args.Graphics, bounds, backColor);

            DrawText(args.Graphics, bounds, foreColor, args.Item.Font, args.Item.Text);
        }


        private void DrawDateColumn(FTM.Shared.Controls.DrawThemedListViewSubItemEventArgs args, Rectangle imageRect, Color backColor, Color foreColor)
        {
            Rectangle bounds = args.Bounds;

            bounds.X += 4;
            // The text is shifted right 4 pixels, and its width is widened by the icon width then
            // reduced by the scrollbar width. The background fill below still covers the
            // unadjusted cell bounds.
            bounds.Width += imageRect.Width;
            bounds.Width -= SystemInformation.VerticalScrollBarWidth;

            FillRectangle(args.Graphics, args.Bounds, backColor);

            DrawText(args.Graphics, bounds, foreColor, args.SubItem.Text);
        }
        #region Component Designer generated code
        /// <summary>
        /// Required method for Designer support - do not modify
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
            this.SuspendLayout();
            // 
            // PersonListView
            // 
            this.ResumeLayout(false);

        }
        #endregion
    }
}
