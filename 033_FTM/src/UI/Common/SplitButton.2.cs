/*
 * Extends Button with an arrow area on its right that opens the ContextMenuStrip below the button,
 * on a press there or the Down key. With ShowSplit false, the mouse, focus and paint handlers
 * defer to plain Button behaviour. The handlers move the private State through PushButtonState
 * values, and each change invalidates the control so OnPaint redraws it. OnPaint also recomputes
 * dropDownRectangle, which the mouse handlers use for hit tests. Click is raised from OnMouseUp
 * and debounced by a 200 ms timer.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Supports drop down buttons.
    /// </summary>
    [ToolboxItem(false)]
    public class SplitButton : Button
    {
        #region Private Fields
        PushButtonState _state;
        private const int PushButtonWidth = 14;
        /// <summary>
        /// Twice the system 3D border width. It insets the arrow area and the focus rectangle and
        /// pads the preferred width; with a 2-pixel border it is 4.
        /// </summary>
        private static int BorderSize = SystemInformation.Border3DSize.Width * 2;
        /// <summary>
        /// Set when the open menu was closed by a click on the arrow area, so that the same click's
        /// mouse-down does not reopen it. The next open attempt clears it.
        /// </summary>
        private bool skipNextOpen;
        /// <summary>
        /// Empty until the first paint, and Contains on an empty rectangle is false, so no press
        /// hits the arrow area before then.
        /// </summary>
        private Rectangle dropDownRectangle;
        /// <summary>
        /// True from an accepted click until the timer ticks; OnClick drops clicks while it is set.
        /// </summary>
        private bool _doubleClickBlocked;
        private bool showSplit = true;
        private bool showSplitLine = true;

        /// <summary>
        /// A Windows Forms timer, so Tick runs on the UI thread, the same thread as OnClick.
        /// </summary>
        Timer delayTimer = new Timer();
        #endregion

        #region Constructors
        /// <summary>
        /// Creates a new instance of the <see cref="SplitButton"/> class.
        /// </summary>
        public SplitButton()
        {
            // AutoSize makes layout call GetPreferredSize, which widens the button for the arrow
            // area.
            this.AutoSize = true;
            delayTimer.Interval = 200;
            delayTimer.Tick += new EventHandler(delayTimer_Tick);
        }
        #endregion

        #region Public Properties
        /// <summary>
        /// Sets whether or not to show the split button.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSplit
        {
            // A change repaints and asks the parent to lay out again, because the preferred width
            // depends on this flag.
            set
            {
                if (value != showSplit)
                {
                    showSplit = value;
                    Invalidate();

                    if (Parent != null)
                    {
                        Parent.PerformLayout();
                    }
                }
            }
        }

        /// <summary>
        /// Gets or sets whether or not to show the split line.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSplitLine
        {
            get { return showSplitLine; }
            set
            {
                if (value != showSplitLine)
                {
                    showSplitLine = value;
                    Invalidate();
                }
            }
        }
        #endregion

        #region Private Properties

        /// <summary>
        /// Invalidates only on an actual change, so handlers can assign the same state repeatedly
        /// without extra repaints.
        /// </summary>
        private PushButtonState State
        {
            get { return _state; }
            set
            {
                if (!_state.Equals(value))
                {
                    _state = value;
                    Invalidate();
                }
            }
        }

        #endregion

        #region Overrides

        /// <summary>
        /// Gets the preferred size.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
       {
            // Adds room for the arrow area only when the measured text plus the arrow width
            // exceeds the base width. With BorderSize 4, a base width of 75 and a text width of 70
            // give 84 > 75, so the result is 75 + 14 + 8 = 97 wide.
            Size preferredSize = base.GetPreferredSize(proposedSize);

            if (showSplit && !string.IsNullOrEmpty(Text))
            {
                if (TextRenderer.MeasureText(Text, Font).Width + PushButtonWidth >
                    preferredSize.Width)
                {
                    return preferredSize + new Size(PushButtonWidth + BorderSize * 2, 0);
                }
            }

            return preferredSize;
        }

        /// <summary>
        /// Handles input keys.
        /// </summary>
        protected override bool IsInputKey(Keys keyData)
        {
            // Treating Down as an input key lets it reach OnKeyDown, where it opens the menu,
            // instead of being used for focus navigation.
            if (keyData.Equals(Keys.Down) && this.showSplit)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        /// <summary>
        /// Handles the got focus event.
        /// </summary>
        protected override void OnGotFocus(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnGotFocus(e);
                return;
            }

            // Pressed and disabled faces are kept as they are; any other state shows the default
            // face while focused.
            if (!State.Equals(PushButtonState.Pressed) &&
                !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Default;
            }
        }

        /// <summary>
        /// Handles the key down event.
        /// </summary>
        protected override void OnKeyDown(KeyEventArgs kevent)
        {
            // Down opens the menu, and Space without modifiers shows the pressed face. The base
            // handler runs in every case.
            if (showSplit)
            {
                if (kevent.KeyCode.Equals(Keys.Down)) ShowContextMenuStrip();
                else if (kevent.KeyCode.Equals(Keys.Space) &&
                    kevent.Modifiers == Keys.None)
                    State = PushButtonState.Pressed;
            }

            base.OnKeyDown(kevent);
        }

        /// <summary>
        /// Handles the key up event.
        /// </summary>
        protected override void OnKeyUp(KeyEventArgs kevent)
        {
            // Runs whether or not the split is shown. Releasing Space resets to Normal only when
            // no mouse button is held, so a mouse press in progress keeps its pressed face.
            if (kevent.KeyCode.Equals(Keys.Space) &&
                Control.MouseButtons == MouseButtons.None)
                State = PushButtonState.Normal;

            base.OnKeyUp(kevent);
        }

        /// <summary>
        /// Handles the lost focus event.
        /// </summary>
        protected override void OnLostFocus(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnLostFocus(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed) &&
                !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Normal;
            }
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseDown(e);
                return;
            }

            // With the split shown, the base mouse-down is skipped. A press on the arrow area
            // opens the menu; a press anywhere else only changes the face to pressed.
            if (dropDownRectangle.Contains(e.Location))
            {
                ShowContextMenuStrip();
            }
            else
            {
                State = PushButtonState.Pressed;
            }
        }

        /// <summary>
        /// Handles the mouse enter event.
        /// </summary>
        protected override void OnMouseEnter(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseEnter(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed) &&
                !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Hot;
            }
        }

        /// <summary>
        /// Handles the mouse leave event.
        /// </summary>
        protected override void OnMouseLeave(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseLeave(e);
                return;
            }

            // Treat pressed and disabled states differently.
            if (!State.Equals(PushButtonState.Pressed) &&
                !State.Equals(PushButtonState.Disabled))
            {
                // Check if we have the focus.
                if (Focused)
                {
                    // Just draw the default state.  The button has the focus.
                    State = PushButtonState.Default;
                }
                else
                {
                    // Draw normal.
                    State = PushButtonState.Normal;
                }
            }
        }

        /// <summary>
        /// Handles the mouse up event.
        /// </summary>
        protected override void OnMouseUp(MouseEventArgs mevent)
        {
            if (!showSplit)
            {
                base.OnMouseUp(mevent);
                return;
            }

            // While the menu is open a release does nothing here; the menu's Closing handler
            // restores the face instead.
            if (ContextMenuStrip == null || !ContextMenuStrip.Visible)
            {
                SetButtonDrawState();

                // If the button was clicked, raise the Click event.
                if (Bounds.Contains(Parent.PointToClient(Cursor.Position)) &&
                    !dropDownRectangle.Contains(mevent.Location))
                {
                    // Bounds is in parent coordinates, so the cursor is converted through Parent.
                    // A release outside the button or on the arrow area raises no Click. Because
                    // the base mouse handlers are skipped, this call is where Click comes from.
                    OnClick(new EventArgs());
                }
            }
        }

        /// <summary>
        /// Handles the paint event.
        /// </summary>
        protected override void OnPaint(PaintEventArgs pevent)
        {
            // The base face is painted first, then overdrawn by ButtonRenderer below, with the
            // image, split line, arrow and text added on top.
            base.OnPaint(pevent);

            if (!showSplit) return;

            Graphics g = pevent.Graphics;
            Rectangle bounds = ClientRectangle;

            // Draw the button background as according to the current state.
            if (State != PushButtonState.Pressed && IsDefault &&
                !Application.RenderWithVisualStyles)
            {
                // For a default button without visual styles, the face is inset by one pixel and a
                // window-frame rectangle is drawn around it.
                Rectangle backgroundBounds = bounds;
                backgroundBounds.Inflate(-1, -1);
                ButtonRenderer.DrawButton(g, backgroundBounds, State);

                // Button within a button
                g.DrawRectangle(SystemPens.WindowFrame, 0, 0,
                    bounds.Width - 1, bounds.Height - 1);
            }
            else
            {
                ButtonRenderer.DrawButton(g, bounds,
                    Enabled ? State : PushButtonState.Disabled);
            }

            // Figure out the dropdown rectangle.
            dropDownRectangle = new Rectangle(
                bounds.Right - PushButtonWidth - 1, BorderSize,
                PushButtonWidth, bounds.Height - BorderSize * 2);

            // For a 100 by 30 button with BorderSize 4, the arrow area is at x 85, y 4, 14 wide
            // and 22 high. The focus rectangle is at x 4, y 4, 82 wide and 22 high, which leaves
            // the arrow area outside it.
            int internalBorder = BorderSize;
            Rectangle focusBounds = new Rectangle(internalBorder, internalBorder,
                bounds.Width - dropDownRectangle.Width - internalBorder,
                bounds.Height - (internalBorder * 2));

            // Text is painted last so that it lies over the image, the split line and the arrow.
            PaintImage(g, bounds);
            PaintSplitLine(g, bounds);
            PaintArrow(g, dropDownRectangle);
            PaintText(g, bounds);

            if (State != PushButtonState.Pressed && Focused)
            {
                ControlPaint.DrawFocusRectangle(g, focusBounds);
            }
        }

        private void PaintImage(Graphics g, Rectangle bounds)
        {
            if (Image != null)
            {
                Image image = Image;

                Padding margin = Margin;
                // The image sits at the left margin and is centred vertically, but never above the
                // top margin. In right-to-left layout it moves right by the arrow area's width
                // plus the right margin.
                int x = margin.Left;
                int y = Math.Max(margin.Top, (bounds.Height - image.Size.Height) / 2);

                if (RightToLeft.Yes == RightToLeft)
                {
                    x = dropDownRectangle.Width + margin.Right;
                }

                g.DrawImage(image, x, y, image.Size.Width, image.Size.Height);                
            }
        }

        private void PaintText(Graphics g, Rectangle bounds)
        {
            // The text area excludes the arrow area and, when there is an image, also the image
            // width plus three times Padding.Left. For a 100-wide button with a 16-pixel image and
            // Padding.Left 3, the text starts at 25 and is 61 wide.
            Rectangle textRect = new Rectangle(0, 0,
                bounds.Width - dropDownRectangle.Width, bounds.Height);
            if (RightToLeft.Yes == RightToLeft)
            {
                textRect.X = dropDownRectangle.Right;
            }
            if (Image != null)
            {
                textRect.X = textRect.X + (Image.Size.Width + (Padding.Left * 3));
                textRect.Width = textRect.Width - (Image.Size.Width + (Padding.Left * 3));
            }

            if (!string.IsNullOrEmpty(Text))
            {
                TextFormatFlags flags = TextFormatFlags.HorizontalCenter | TextFormatFlags.VerticalCenter;
                // With mnemonics off, an ampersand is drawn literally. With mnemonics on but
                // keyboard cues hidden, the prefix underline is hidden.
                if (!UseMnemonic)
                {
                    flags = flags | TextFormatFlags.NoPrefix;
                }
                else if (!ShowKeyboardCues)
                {
                    flags = flags | TextFormatFlags.HidePrefix;
                }

                TextRenderer.DrawText(g, Text, Font, textRect,
                    Enabled ? SystemColors.ControlText : SystemColors.InactiveCaptionText, flags);
            }
        }

        private void PaintSplitLine(Graphics g, Rectangle bounds)
        {
            if (showSplitLine)
            {
                // The line runs between BorderSize from the top and BorderSize + 1 from the
                // bottom. It sits 14 pixels from the right edge, or 14 from the left in
                // right-to-left layout.
                Point p1 = new Point(0, BorderSize);
                Point p2 = new Point(0, bounds.Bottom - BorderSize - 1);
                System.Drawing.Pen pen1 = new System.Drawing.Pen(FTM.Shared.Settings.Default.HighlightTextColor);
                System.Drawing.Pen pen2 = new System.Drawing.Pen(FTM.Shared.Settings.Default.ControlDarkColor);

                if (RightToLeft.Yes == RightToLeft)
                {
                    p1.X = 14;
                    p2.X = p1.X;
                }
                else
                {
                    p1.X = bounds.Right - 14;
                    p2.X = bounds.Right - 14;
                }

                // Draw the lines.
                g.DrawLine(pen2, p1, p2);
                // The highlight line is drawn one pixel left of the dark line, giving a
                // light-then-dark pair.
                p1.X--;
                p2.X--;

                g.DrawLine(pen1, p1, p2);
            }
        }

        private void PaintArrow(Graphics g, Rectangle dropDownRect)
        {
            // For the arrow area at 85, 4, 14, 22, the centre is 92, 15, and the points 90, 14;
            // 95, 14 and 92, 17 form a small down-pointing triangle.
            Point middle = new Point(
                Convert.ToInt32(dropDownRect.Left + dropDownRect.Width / 2),
                Convert.ToInt32(dropDownRect.Top + dropDownRect.Height / 2));

            // If the width is odd - favor pushing it over one pixel right.
            middle.X += (dropDownRect.Width % 2);

            Point[] arrow = new Point[] {
                new Point(middle.X - 2, middle.Y - 1), 
                new Point(middle.X + 3, middle.Y - 1), 
                new Point(middle.X, middle.Y + 2)};

            g.FillPolygon(Enabled ? SystemBrushes.ControlText : 
                SystemBrushes.InactiveCaption, arrow);
        }

        /// <summary>
        /// The first click starts the timer, sets the block and raises Click. Any further click is
        /// dropped until the tick clears the block, so at most one click passes per 200 ms window.
        /// </summary>
        protected override void OnClick(EventArgs e)
        {
            if (!_doubleClickBlocked)
            {
                delayTimer.Start();
                _doubleClickBlocked = true;
                base.OnClick(e);
            }            
        }

        /// <summary>
        /// Stopping the timer here makes each block last a single interval.
        /// </summary>
        private void delayTimer_Tick(object sender, EventArgs e)
        {
            delayTimer.Stop();
            _doubleClickBlocked = false;
        }

        public void ShowContextMenu()
        {
            ShowContextMenuStrip();
        }

        /// <summary>
        /// Each open subscribes the Closing handler, and the handler removes itself, so handlers do
        /// not pile up across opens. The menu's top-left is placed at the button's bottom-left.
        /// </summary>
        private void ShowContextMenuStrip()
        {
            if (skipNextOpen)
            {
                // We were just closed because the user clicked the 
                // drop down rectangle.
                skipNextOpen = false;
                return;
            }

            State = PushButtonState.Pressed;

            if (ContextMenuStrip != null)
            {
                ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
                ContextMenuStrip.Show(this, new Point(0, this.Height), ToolStripDropDownDirection.BelowRight);
            }
        }

        void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip menu = sender as ContextMenuStrip;

            if (menu != null)
            {
                menu.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
            }

            SetButtonDrawState();

            // AppClicked means a click elsewhere in the application closed the menu. If that click
            // landed on the arrow area, skipNextOpen makes the mouse-down from the same click skip
            // reopening, so the click only closes the menu.
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
            {
                skipNextOpen = dropDownRectangle.Contains(PointToClient(Cursor.Position));
            }
        }

        private void SetButtonDrawState()
        {
            // Bounds is in parent coordinates, hence Parent.PointToClient. Hovering wins over
            // focus, focus gives Default, and otherwise the face is Normal.
            if (Bounds.Contains(Parent.PointToClient(Cursor.Position)))
            {
                State = PushButtonState.Hot;
            }
            else if (Focused)
            {
                State = PushButtonState.Default;
            }
            else
            {
                State = PushButtonState.Normal;
            }
        }

        #endregion
    }
}
