using System;
using System.ComponentModel;
using System.Drawing;

namespace FTM.Shared.Controls
{
    /// <summary>
    /// Extends standard ListView functionality to support easier custom drawing and theme colours
    /// </summary>
    [ToolboxItem(false)]
    public partial class ThemedListView : System.Windows.Forms.ListView
    {
        /// <summary>
        /// The requested value only; UseThemedColor also requires ColorScheme to be 0.
        /// </summary>
        private bool _useThemedColor;

        /// <summary>
        /// Occurs when the item needs to be drawn. We provide the custom DrawThemedListViewItemEventArgs args to the event handler
        /// </summary>
        public event EventHandler<DrawThemedListViewItemEventArgs> DrawListItem;

        /// <summary>
        /// Occurs when the item's sub item needs to be drawn. We provide the custom DrawThemedListViewSubItemEventArgs args to the event handler
        /// </summary>
        public event EventHandler<DrawThemedListViewSubItemEventArgs> DrawListSubItem;

        /// <summary>
        /// Gets the back colour to draw the selected state with when using themes
        /// </summary>
        public Color ThemedBackColor
        {
            // Read from settings on every call, so a scheme change shows at the next paint.
            get { return Settings.Default.ControlDarkDarkColor; }
        }

        /// <summary>
        /// Gets the fore colour to draw the selected state with when using themes
        /// </summary>
        public Color ThemedForeColor
        {
            get { return Settings.Default.HighlightTextColor; }
        }

        /// <summary>
        /// Gets the focused colour to draw otherwise
        /// </summary>
        public Color FocusedColor { get; private set; }

        /// <summary>
        /// Gets or sets whether we use theme colors such as the ThemedBackColor and ThemedForeColor to draw with
        /// </summary>
        public virtual bool UseThemedColor
        {
            // Returns false whenever ColorScheme is not 0, even after being set to true, because
            // the setter stores only the requested flag.
            get { return _useThemedColor && Settings.Default.ColorScheme == 0; }
            set { _useThemedColor = value; }
        }

        /// <summary>
        /// Initialise the ThemeListView to seamlessly alter its themes and to seamlessly custom draw
        /// </summary>
        public ThemedListView()
            : base()
        {
            // Double buffering keeps owner-drawn rows from flickering while they repaint.
            SetStyle(System.Windows.Forms.ControlStyles.OptimizedDoubleBuffer, true);

            // Without OwnerDraw the control never calls OnDrawItem or OnDrawSubItem, so none of
            // the theming below would run.
            OwnerDraw = true;
            UseThemedColor = true;
            // Captured once here at alpha 128 of 255, about half opacity. Later changes to
            // ControlDarkColor are not picked up by an existing list.
            FocusedColor = Color.FromArgb(128, Settings.Default.ControlDarkColor);
        }

        /// <summary>
        /// Draws the image replacing the alpha mask with the specified color
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="imageRegion">The region to draw the image to</param>
        /// <param name="backColor">The background colour to use</param>
        /// <param name="itemImage">The image to draw</param>
        public void DrawImage(Graphics graphics, Rectangle imageRegion, Color backColor, Image itemImage, bool isSelected)
        {
            // The plain image is always drawn. Selected items get a masked overlay in backColor
            // with 0.75 passed on top of it.
            graphics.DrawImage(itemImage, imageRegion);
            if (isSelected)
            {
                ImageProcessing.ImageUtils.DrawMaskedImage(graphics, itemImage, imageRegion, backColor, 0.75f);
            }
        }

        /// <summary>
        /// Draws the item text
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="textRegion">The region to draw the text to</param>
        /// <param name="textColor">The text color to use</param>
        /// <param name="itemText">The item's text</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, string itemText)
        {
            DrawText(graphics, textRegion, textColor, itemText, false);
        }

        /// <summary>
        /// Draws the item text
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="textRegion">The region to draw the text to</param>
        /// <param name="textColor">The text color to use</param>
        /// <param name="itemText">The item's text</param>
        /// <param name="centerText">Whether to center the text</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, string itemText, bool centerText)
        {
            using (StringFormat itemTextFormat = GetStringFormat(centerText))
            {
                DrawText(graphics, textRegion, textColor, itemTextFormat, itemText);
            }
        }

        /// <summary>
        /// Draws the item text with the specified textFormat options
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="textRegion">The region to draw the text to</param>
        /// <param name="textColor">The text color to use</param>
        /// <param name="textFormat">A string format to format the text by</param>
        /// <param name="itemText">The text to draw</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, StringFormat textFormat, string itemText)
        {
            using (Brush brush = new SolidBrush(textColor))
            {
                // The previous SmoothingMode is restored afterwards, so the caller's Graphics
                // keeps its own setting.
                System.Drawing.Drawing2D.SmoothingMode previousSmoothingMode = graphics.SmoothingMode;
                graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                graphics.DrawString(itemText, Font, brush, textRegion, textFormat);
                graphics.SmoothingMode = previousSmoothingMode;
            }
        }
        /// <summary>
        /// Draws the item text with the specified font
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="textRegion">The region to draw the text to</param>
        /// <param name="textColor">The text color to use</param>
        /// <param name="font">The font to use to draw the text</param>
        /// <param name="itemText">The text to draw</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, Font font, string itemText)
        {
            using (StringFormat itemTextFormat = GetStringFormat(false))
            {
                using (Brush brush = new SolidBrush(textColor))
                {
                    System.Drawing.Drawing2D.SmoothingMode previousSmoothingMode = graphics.SmoothingMode;
                    graphics.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;
                    graphics.DrawString(itemText, font, brush, textRegion, itemTextFormat);
                    graphics.SmoothingMode = previousSmoothingMode;
                }
            }
        }

        /// <summary>
        /// Gets a new StringFormat item to use when drawing strings
        /// </summary>
        /// <param name="centerText">Whether to center the text or not</param>
        /// <returns>The new StringFormat item</returns>
        public StringFormat GetStringFormat(bool centerText)
        {
            // Returns a new object on each call that the caller must dispose, as the DrawText
            // overloads do with using.
            StringFormat itemTextFormat = new StringFormat(StringFormat.GenericDefault);
            if (centerText)
            {
                itemTextFormat.Alignment = StringAlignment.Center;
            }
            // Far places text at the bottom of the region. NoWrap with EllipsisCharacter keeps it
            // to one line and trims overflow with an ellipsis.
            itemTextFormat.LineAlignment = StringAlignment.Far;
            itemTextFormat.FormatFlags = StringFormatFlags.NoWrap;
            itemTextFormat.Trimming = StringTrimming.EllipsisCharacter;
            return itemTextFormat;
        }

        /// <summary>
        /// Fills the rectangle with the specified color
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="fillRegion">The region to fill</param>
        /// <param name="fillColor">The colour to fill with</param>
        public void FillRectangle(Graphics graphics, Rectangle fillRegion, Color fillColor)
        {
            using (Brush brush = new SolidBrush(fillColor))
            {
                graphics.FillRectangle(brush, fillRegion);
            }
        }

        /// <summary>
        /// Fills the ellipse with the specified color
        /// </summary>
        /// <param name="graphics">The graphic used for drawing</param>
        /// <param name="fillRegion">The ellipse region to fill</param>
        /// <param name="fillColor">The colour to fill with</param>
        public void FillEllipse(Graphics graphics, Rectangle fillRegion, Color fillColor)
        {
            using (Brush brush = new SolidBrush(fillColor))
            {
                graphics.FillEllipse(brush, fillRegion);
            }
        }

        /// <summary>
        /// Called when a list item needs to be drawn
        /// </summary>
        /// <param name="args">The args containing relevant information relating to drawing</param>
        public virtual void OnDrawListItem(DrawThemedListViewItemEventArgs args)
        {
            DrawListItem?.Invoke(this, args);
        }

        /// <summary>
        /// Called when a list item's sub item needs to be drawn
        /// </summary>
        /// <param name="args">The args containing relevant information relating to drawing</param>
        public virtual void OnDrawListSubItem(DrawThemedListViewSubItemEventArgs args)
        {
            DrawListSubItem?.Invoke(this, args);
        }

        protected override void OnDrawColumnHeader(System.Windows.Forms.DrawListViewColumnHeaderEventArgs args)
        {
            // Column headers always use the system drawing.
            args.DrawDefault = true;
            base.OnDrawColumnHeader(args);
        }

        protected override void OnDrawItem(System.Windows.Forms.DrawListViewItemEventArgs args)
        {
            DrawThemedListViewItemEventArgs e = new DrawThemedListViewItemEventArgs(args);
            if (args.Item != null)
            {
                // Themed colours apply only to selected items while theming is on; every other
                // item is left to default drawing.
                if (UseThemedColor && args.Item.Selected)
                {
                    if (args.Item.Selected)
                    {
                        e.BackColor = ThemedBackColor;
                        e.ForeColor = ThemedForeColor;
                    }
                    else
                    {
                        e.ForeColor = ForeColor;
                        e.BackColor = args.Item.Focused ? FocusedColor : BackColor;
                    }
                }
                else
                {
                    e.DrawDefault = true;
                }

                // Raised for every non-null item, themed or not; handlers see DrawDefault set on
                // the unthemed ones.
                OnDrawListItem(e);
            }
            // The base still runs when Item is null, receiving the wrapped args.
            base.OnDrawItem(e.DefaultArgs);
        }

        protected override void OnDrawSubItem(System.Windows.Forms.DrawListViewSubItemEventArgs args)
        {
            DrawThemedListViewSubItemEventArgs e = new DrawThemedListViewSubItemEventArgs(args);
            // Sub-item handlers run only for selected rows, and unselected rows fall back to
            // default drawing. Rows also fall back to default drawing when UseThemedColor is false.
            if (UseThemedColor && (args.ItemState & System.Windows.Forms.ListViewItemStates.Selected) == System.Windows.Forms.ListViewItemStates.Selected)
            {
                // Selected and focused rows get the themed pair. Selected but unfocused rows use
                // the list's own colours, with FocusedColor only if Item.Focused.
                if ((args.ItemState & System.Windows.Forms.ListViewItemStates.Focused) == System.Windows.Forms.ListViewItemStates.Focused)
                {
                    e.BackColor = ThemedBackColor;
                    e.ForeColor = ThemedForeColor;
                }
                else
                {
                    e.BackColor = args.Item.Focused ? FocusedColor : BackColor;
                    e.ForeColor = ForeColor;
                }

                OnDrawListSubItem(e);
            }
            else
            {
                e.DrawDefault = true;
            }
            base.OnDrawSubItem(e.DefaultArgs);
        }

        /// <summary>
        /// Set the column width if the column is not null
        /// </summary>
        public static void SetColumnWidth(System.Windows.Forms.ColumnHeader column, int width)
        {
            // Null columns are ignored, and an equal width causes no assignment.
            if (column == null || column.Width == width) return;
            column.Width = width;
        }

        /// <summary>
        /// Set the column text if the column is not null
        /// </summary>
        public static void SetColumnText(System.Windows.Forms.ColumnHeader column, string text)
        {
            if (column == null || string.Equals(column.Text, text)) return;
            column.Text = text;
        }

        /// <summary>
        /// Fills the columns according to their proportional width
        /// </summary>
        public void FillColumnsEntireSpaceProportionally()
        {
            // A zero client width, as when minimized, would otherwise shrink every column to zero.
            if (this.ClientSize.Width == 0)
                // Probably being minimized
                return;
            int totalWidth = 0;
            for (int columnLoop = 0; columnLoop < this.Columns.Count; columnLoop++)
                totalWidth += this.Columns[columnLoop].Width;

            // This only widens columns: if they already fill or overflow the client area they are
            // left alone. A zero total would divide by zero.
            if (this.ClientSize.Width <= totalWidth || totalWidth == 0)
                return;

            // Example: a client width of 600 and columns of 100 and 200 give a multiplier of 2, so
            // the widths become 200 and 400. Each width is rounded on its own, so the sum can miss
            // the client width by about a pixel per column.
            double multiplier = this.ClientSize.Width / (double)totalWidth;
            for (int columnLoop = 0; columnLoop < this.Columns.Count; columnLoop++)
                this.Columns[columnLoop].Width = (int)Math.Round(this.Columns[columnLoop].Width * multiplier);
        }
    }
}
