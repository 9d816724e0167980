using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System;
using System.Collections.Generic;

namespace FTM.Shared.Controls
{
	public class PersonColorSubItem : ListViewItem.ListViewSubItem
	{
        private List<System.Drawing.Color> personColors;
		public List<Color> PersonColors
		{
			get
			{
                return personColors;
			}
			// A null assignment becomes an empty list. Before the first assignment the field is
			// null, which ColorsCount reports as 0.
			set
			{
                if (value != null)
                {
                    personColors = value;
                }
                else
                {
                    personColors = new List<Color>();
                }
			}
		}

        public int ColorsCount
        {
            get
            {
                if (personColors == null) return 0;
                return personColors.Count;
            }
        }

        public PersonColorSubItem() : base()
        {
            
        }

	}

    [ToolboxItem(false)]
    public class ColorCodingListView : ThemedListView
    {
        private const int MinColorColumnWidth = 44;
        public const int ColumnText = 0;
        public const int ColumnColor = 1;

		/// <summary>
		/// Matches ColumnColor. Subclasses may move the colour column.
		/// </summary>
		public virtual int ColorColumnIndex
		{
			get { return 1; }
		}

        protected void DrawColorGroups(Graphics graphics, PersonColorSubItem pcsi, Rectangle region, Color backColor, Color foreColor)
        {
            // The background is filled first so the circles draw over it.
            FillRectangle(graphics, region, backColor);

            if (pcsi != null && pcsi.ColorsCount>0 )
            {
                // There is a 2-pixel margin on the top and left. Example: a row 20 high gives
                // 16-pixel circles at X+2, Y+2.
                int circleDiam = region.Height - 4; 
                int x = region.X + 2; 

                int count = ColorCodingUtil.GetCountOfCirclesForWidth(region.Width, circleDiam, pcsi.ColorsCount, 2);
               
                for (int i = 0; i < count; ++i)
                {
                    Color color = pcsi.PersonColors[i];
                    // Empty colours are skipped without advancing x, so the next colour takes
                    // their slot.
                    if (!color.IsEmpty)
                    {
                        Rectangle circleRect = new Rectangle();
                        circleRect.Height = circleDiam;
                        circleRect.X = x;
                        circleRect.Width = circleDiam;
                        circleRect.Y = region.Y + 2;
                        x += (int)ColorCodingUtil.GetCircleStep(circleDiam);
                        SmoothingMode oldMode = graphics.SmoothingMode;
                        graphics.SmoothingMode = SmoothingMode.AntiAlias;
                        FillEllipse(graphics, circleRect, color);
                        graphics.SmoothingMode = oldMode;
                    }
                }

                // When not every colour fits, three 2x2 dots in the fore colour sit 4 pixels above
                // the bottom edge to mark the rest.
                if (count < pcsi.ColorsCount)
                {
                    x = ColorCodingUtil.GetDotsStartX(count, circleDiam, region.X + 2);
                    for (int i = 0; i < 3; ++i)
                    {
                        Rectangle dotRect = new Rectangle();
                        dotRect.Height = 2;
                        dotRect.Width = 2;
                        dotRect.X = x;
                        dotRect.Y = region.Y + region.Height - 2 - 2;
                        SmoothingMode oldMode = graphics.SmoothingMode;
                        FillRectangle(graphics, dotRect, foreColor);
                        graphics.SmoothingMode = oldMode;
                        x += ColorCodingUtil.GetDotStep();
                    }
                }
                
            }
        }

        #region Implementation of IOwnerDrawEventsReceiver

		public override void OnDrawListItem(DrawThemedListViewItemEventArgs args)
		{
			bool selected = args.Item.Selected;
            bool focused = args.Item.Focused;
			// Colours are chosen before the base call so it draws with them. An unselected but
			// focused row uses FocusedColor.
			args.DrawDefault = false;

			if (selected)
			{
				args.BackColor = ThemedBackColor;
				args.ForeColor = ThemedForeColor;
			}
			else
			{
                args.ForeColor = ForeColor;
                args.BackColor = (focused) ? FocusedColor : BackColor;
			}

			base.OnDrawListItem(args);
		}

		public override void OnDrawListSubItem(DrawThemedListViewSubItemEventArgs args)
		{
            if (args.ColumnIndex == ColorColumnIndex)
            {
                PersonColorSubItem pcsi = args.SubItem as PersonColorSubItem;
                // A sub-item that is not a PersonColorSubItem gets only its background filled.
                DrawColorGroups(args.Graphics, pcsi, args.Bounds, args.BackColor, args.ForeColor);
            }


			base.OnDrawListSubItem(args);
		}

		#endregion Implementation of IOwnerDrawEventsReceiver

        protected override void UpdateColumnHeader(int columnIndex, string text, int width)
        {
            // An out-of-range column index is ignored.
            if ((columnIndex < 0) || (columnIndex >= Columns.Count))
            {
                return;
            }

            SuspendLayout();

            // update text and width
            SetColumnText(Columns[columnIndex], text);
            SetColumnWidth(Columns[columnIndex], width);

            // The header style depends on the colour column's width, so it is refreshed after the
            // width is set.
            UpdateHeaderStyle();

            ResumeLayout();
            Invalidate();
        }

        protected virtual bool IsNonclickableHeaderStyle()
        {
            // The header is shown (non-clickable) only while the colour column has width. A zero
            // width hides the header entirely.
            return Columns[ColorColumnIndex].Width > 0;
        }

        protected void UpdateHeaderStyle()
        {
            if (IsNonclickableHeaderStyle())
            {
                HeaderStyle = ColumnHeaderStyle.Nonclickable;
            }
            else
            {
                HeaderStyle = ColumnHeaderStyle.None;
            }
        }

        public void UpdateColorColumnHeader(string text, int width)
        {
            UpdateColumnHeader(ColorColumnIndex, text, width);
        }

        public void UpdateColorColumnHeader(string text)
        {
            UpdateColumnHeader(ColorColumnIndex, text, GetDesiredColorColumnWidth());
        }

        public void HideColorColumn()
        {
            // A zero width also hides the header through UpdateHeaderStyle.
            UpdateColorColumnHeader(string.Empty, 0);
        }

        /// <summary>
        /// Leaves room for three circles sized from the first row's height, never less than the
        /// current column width or 44. With no items it returns 44.
        /// </summary>
        public int GetDesiredColorColumnWidth()
        {
            if (Items.Count > 0)
            {
                int circleDiam = Items[0].Bounds.Height - 4;
                int w = ColorCodingUtil.GetColumnWidthForCirclesCount(3, circleDiam, 2, true);
                if (ColorColumnIndex > -1)
                {
                    w = Math.Max(w, Columns[ColorColumnIndex].Width);
                }
                return Math.Max(w, MinColorColumnWidth);
            }
            else
            {
                return MinColorColumnWidth;
            }
        }

        /// <summary>
        /// A null column is ignored, and the width is assigned only when it differs.
        /// </summary>
        public static void SetColumnWidth(ColumnHeader column, int width)
        {
            if (column == null)
                return;

            if (column.Width != width)
            {
                column.Width = width;
            }
        }

        public static void SetColumnText(ColumnHeader column, string text)
        {
            if (column == null)
                return;

            if (!string.Equals(column.Text, text))
            {
                column.Text = text;
            }
        }
    }
}
