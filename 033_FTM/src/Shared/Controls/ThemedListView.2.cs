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
    [System.ComponentModel.ToolboxItem(false)]
    public class ThemedListView : ListView {

        public event EventHandler<DrawThemedListViewItemEventArgs> DrawListItem;
        public event EventHandler<DrawThemedListViewSubItemEventArgs> DrawListSubItem;

        /// <summary>
        /// Gets the color to used for themed backgrounds.
        /// </summary>
        public Color ThemedBackColor { get { return Settings.Default.ControlDarkDarkColor; } }

        /// <summary>
        /// Gets the color to used for themed foregrounds.
        /// </summary>
        public Color ThemedForeColor { get { return Settings.Default.HighlightTextColor; } }

        /// <summary>
        /// Gets the color to use when an item has focus, but is not selected.
        /// </summary>
        public Color FocusedColor { get; private set; }

        /// <summary>
        /// Gets or sets whether the ThemedListView should use its themed color.
        /// </summary>

        private bool useThemedColor = false;
        /// <summary>
        /// Themed colours apply only when the flag is set and the scheme is Light. The setter
        /// stores the flag whatever the scheme.
        /// </summary>
        public bool UseThemedColor { get { return this.useThemedColor && Settings.Default.ColorScheme == ColorSchemeType.Light; } set { this.useThemedColor = value; } }

        /// <summary>
        /// Creates a new themed clistview.
        /// </summary>
        public ThemedListView() : 
            base() {
            this.SetStyle(ControlStyles.OptimizedDoubleBuffer, true);
            this.OwnerDraw = true;
            this.UseThemedColor = true;

            // This is half-transparent (alpha 128) and is captured once at construction, so later
            // changes to ControlDarkColor do not reach an existing list.
            this.FocusedColor = Color.FromArgb(128, Settings.Default.ControlDarkColor);
        }

        /// <summary>
        /// Draw a view image.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="imageRegion">Display region of image.</param>
        /// <param name="backColor">Image element background color.</param>
        /// <param name="itemImage">Image data.</param>
        /// <param name="isSelected">Indicates if the item is selected.</param>
        public void DrawImage(Graphics graphics, Rectangle imageRegion, Color backColor, Image itemImage, bool isSelected) {
            // The plain image is drawn first so the selection overlay at 0.75 is layered over it.
            graphics.DrawImage(itemImage, imageRegion);

            if (isSelected) {
                ImageUtils.DrawMaskedImage(graphics, itemImage, imageRegion, backColor, 0.75f); 
            }
        }

        /// <summary>
        /// Draws text to a list view.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="textRegion">Item text region.</param>
        /// <param name="textColor">Item text color.</param>
        /// <param name="itemText">Item text data.</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, string itemText) {
            this.DrawText(graphics, textRegion, textColor, itemText, false);
        }

        /// <summary>
        /// Draws text to a ListView.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="textRegion">Bounds of text.</param>
        /// <param name="textColor">Color of text.</param>
        /// <param name="itemText">Text to be drawn.</param>
        /// <param name="centerText">Center the text.</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, string itemText, bool centerText) {
            using (StringFormat sf = this.GetStringFormat(centerText)) {
                this.DrawText(graphics, textRegion, textColor, sf, itemText);
            }
        }

        /// <summary>
        /// Draws text to a ListView.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="textRegion">Bounds of text.</param>
        /// <param name="textColor">Color of text.</param>
        /// <param name="textFormat">Text format.</param>
        /// <param name="itemText">Text to be drawn.</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, StringFormat textFormat, string itemText) {
            Brush foreBrush = new SolidBrush(textColor);

            using (foreBrush) {
                // Smooth out the text
                SmoothingMode grSaveMode = graphics.SmoothingMode;
                // The caller's smoothing mode is restored after drawing, so the shared Graphics is
                // left as it was found.
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.DrawString(itemText, this.Font, foreBrush, textRegion, textFormat);

                // Restore the saved smoothing mode
                graphics.SmoothingMode = grSaveMode;
            }
        }

        /// <summary>
        /// Draws text to a ListView.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="textRegion">Bounds of text.</param>
        /// <param name="textColor">Color of text.</param>
        /// <param name="font">Font of text.</param>
        /// <param name="itemText">Text to be drawn.</param>
        public void DrawText(Graphics graphics, Rectangle textRegion, Color textColor, Font font, string itemText) {
            StringFormat sf = this.GetStringFormat(false);
            Brush foreBrush = new SolidBrush(textColor);
            using (foreBrush) {
                // Smooth out the text
                SmoothingMode grSaveMode = graphics.SmoothingMode;
                graphics.SmoothingMode = SmoothingMode.AntiAlias;

                graphics.DrawString(itemText, font, foreBrush, textRegion, sf);

                // Restore the saved smoothing mode
                graphics.SmoothingMode = grSaveMode;
            }
        }

        /// <summary>
        /// Gets the string format associated with the draw style.
        /// </summary>
        /// <returns>String format for the text</returns>
        public StringFormat GetStringFormat(bool centerText) {
            StringFormat itemFormat = new StringFormat(StringFormat.GenericDefault);
            if (centerText) {
                itemFormat.Alignment = StringAlignment.Center;
            }
            itemFormat.LineAlignment = StringAlignment.Far;
            itemFormat.FormatFlags = StringFormatFlags.NoWrap;
            itemFormat.Trimming = StringTrimming.EllipsisCharacter;

            return itemFormat;
        }

        /// <summary>
        /// Fills a rectangle with a solid color.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="fillRegion">Region to fill.</param>
        /// <param name="fillColor">Fill color.</param>
        public void FillRectangle(Graphics graphics, Rectangle fillRegion, Color fillColor) {
            Brush backBrush = new SolidBrush(fillColor);
            using (backBrush) {
                graphics.FillRectangle(backBrush, fillRegion);
            }
        }

        /// <summary>
        /// Fills an ellipse with a solid color.
        /// </summary>
        /// <param name="graphics">Graphics device.</param>
        /// <param name="fillRegion">Region to fill.</param>
        /// <param name="fillColor">Fill color.</param>
        public void FillEllipse(Graphics graphics, Rectangle fillRegion, Color fillColor) {
            Brush backBrush = new SolidBrush(fillColor);
            using (backBrush) {
                graphics.FillEllipse(backBrush, fillRegion);
            }
        }

        /// <summary>
        /// Sends a DrawListItem event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        public virtual void OnDrawListItem(DrawThemedListViewItemEventArgs args) {
            if (DrawListItem != null) {
                DrawListItem(this, args);
            }
        }

        /// <summary>
        /// Sends a DrawListSubItem event.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        public virtual void OnDrawListSubItem(DrawThemedListViewSubItemEventArgs args) {
            if (DrawListSubItem != null) {
                DrawListSubItem(this, args);
            }
        }

        /// <summary>
        /// Called when the ThemedListView needs to draw a column header.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnDrawColumnHeader(DrawListViewColumnHeaderEventArgs args) {
            args.DrawDefault = true;

            base.OnDrawColumnHeader(args);
        }

        /// <summary>
        /// Called when the ThemedListView needs to draw a list item.
        /// </summary>
        /// <param name="args">Event arguments.</param>
        protected override void OnDrawItem(DrawListViewItemEventArgs args) {
            // The wrapper is built even for a null item, so base drawing still runs with
            // DrawDefault unchanged.
            DrawThemedListViewItemEventArgs themedArgs = new DrawThemedListViewItemEventArgs(args);
            if (args.Item != null) {
                // Get the content to be displayed
                bool Selected = args.Item.Selected;
                bool Focused = args.Item.Focused;
                // Unselected rows, and all rows when theming is off, fall back to default drawing.
                // Handlers still get the event and may clear DrawDefault.
                if (!this.UseThemedColor || !Selected) {
                    // Draw default
                    themedArgs.DrawDefault = true;
                } else if (Selected) {
                    // Draw with selected color scheme
                    themedArgs.BackColor = ThemedBackColor;
                    themedArgs.ForeColor = ThemedForeColor;
                } else {
                    themedArgs.ForeColor = this.ForeColor;
                    if (Focused) {
                        themedArgs.BackColor = FocusedColor;
                    } else {
                        themedArgs.BackColor = this.BackColor;
                    }
                }

                // Notify the application
                this.OnDrawListItem(themedArgs);
            }

            // Passing the wrapped args lets any DrawDefault change from the DrawListItem handlers
            // decide whether the base draws.
            base.OnDrawItem(themedArgs.DefaultArgs);
        }

        protected override void OnDrawSubItem(DrawListViewSubItemEventArgs args) {
            DrawThemedListViewSubItemEventArgs themedArgs = new DrawThemedListViewSubItemEventArgs(args);
            // Only selected rows raise DrawListSubItem. All others are drawn by default with no
            // event.
            if ((args.ItemState & ListViewItemStates.Selected) == ListViewItemStates.Selected) {
                themedArgs.BackColor = this.BackColor;
                themedArgs.ForeColor = this.ForeColor;

                // Themed colours need the Focused state on the item. A selected row without it
                // keeps the control colours, or FocusedColor when the item reports Focused.
                if ((args.ItemState & ListViewItemStates.Focused) == ListViewItemStates.Focused) {
                    themedArgs.BackColor = ThemedBackColor;
                    themedArgs.ForeColor = ThemedForeColor;
                } else if (args.Item.Focused) {
                    themedArgs.BackColor = FocusedColor;
                }

                // Notify the application
                this.OnDrawListSubItem(themedArgs);
            } else {
                themedArgs.DrawDefault = true;
            }

            // Draw the subitem
            base.OnDrawSubItem(themedArgs.DefaultArgs);
        }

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
