/*
 * A Button that paints itself: a gradient background with a bevelled outline, an optional divider
 * line, a drop-down arrow and its text, with colours taken from Settings.Default. While ShowSplit
 * is true, the mouse, focus and key handlers take over from Button. A press inside
 * dropDownRectangle, a 14-pixel strip on the right, or on the left for right-to-left layouts,
 * opens the ContextMenuStrip below the button. A press elsewhere marks the button pressed, and
 * releasing it still over the button raises Click. The private State property holds the
 * PushButtonState used for drawing, and every handler changes the look only through it. Click is
 * throttled by a 200 ms timer, and skipNextOpen keeps a click that closes the menu from reopening
 * it.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.ComponentModel;
using System.Windows.Forms.VisualStyles;
using FTM.Shared;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class MiniNavSplitButton : Button
    {
        /// <summary>
        /// Border size
        /// </summary>
        private static int BorderSize = SystemInformation.Border3DSize.Width * 2;

        /// <summary>
        /// Current drawn state of the button.
        /// </summary>
        private PushButtonState _state;

        /// <summary>
        /// Set when the menu closes because of a click on the drop-down strip, so that the matching
        /// mouse-down does not open the menu again.
        /// </summary>
        private bool skipNextOpen = false;

        /// <summary>
        /// Only a drawing flag: it picks the dark gradient and the highlight text colour. Nothing
        /// in this class sets it from a click.
        /// </summary>
        private bool _selected = false;

        /// <summary>
        /// Computed only in OnResize, so it is empty until the control has been resized once.
        /// </summary>
        private Rectangle dropDownRectangle;

        /// <summary>
        /// Width of the push button section of the control.
        /// </summary>
        private const int PushButtonWidth = 14;

        bool showSplit = true;

        /// <summary>
        /// set as default to a line that goes between the button and the dropdown
        /// </summary>
        bool showSplitLine = true;

        /// <summary>
        /// Counts the 200 ms window after a Click during which later clicks are ignored.
        /// </summary>
        Timer delayTimer = new Timer();

        bool bDoubleClickBlocked = false;
        Settings _settings = Settings.Default;

        public MiniNavSplitButton()
            : base()
        {
            this.Cursor = System.Windows.Forms.Cursors.Hand;
            delayTimer.Interval = 200;
            delayTimer.Tick += new EventHandler(delayTimer_Tick);
        }

        /// <summary>
        /// Gets and sets whether the drop down part of the control should appear.
        /// </summary>
        [DefaultValue(true)]
        public bool ShowSplit
        {
            get { return showSplit; }
            set
            {
                if (value != showSplit)
                {

                    showSplit = value;
                    this.Invalidate();

                    if (this.Parent != null)
                    {
                        // Asks the parent to lay out again, because GetPreferredSize depends on
                        // ShowSplit.
                        this.Parent.PerformLayout();
                    }
                }
            }
        }

        /// <summary>
        /// get/set selected
        /// </summary>
        public bool Selected
        {
            get { return _selected; }
            set
            {
                if (_selected != value)
                {
                    _selected = value;
                    this.Invalidate();
                }
            }
        }
        /// <summary>
        /// Gets or sets a value whether the divider line should be drawn.
        /// Default is True.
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
                    this.Invalidate();
                }
            }
        }


        /// <summary>
        /// Gets and sets the drawn state of the button.
        /// </summary>
        private PushButtonState State
        {
            get { return _state; }
            set
            {
                // Repaints only when the state really changes, which keeps repeated mouse and
                // focus events from causing repaints.
                if (!_state.Equals(value))
                {
                    _state = value;
                    this.Invalidate();

                }
            }
        }

        protected override void OnGotFocus(EventArgs e)
        {
            // base.OnGotFocus is called only when ShowSplit is false. In split mode this handler
            // only updates State.
            if (!showSplit)
            {
                base.OnGotFocus(e);
                return;
            }

            // A pressed or disabled look is kept, so gaining focus during a press or while
            // disabled does not change the drawing.
            if (!State.Equals(PushButtonState.Pressed)
             && !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Default;
            }
        }

        protected override void OnLostFocus(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnLostFocus(e);
                return;
            }
            if (!State.Equals(PushButtonState.Pressed)
              && !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Normal;
            }
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // The strip runs from BorderSize below the top to BorderSize above the bottom, one
            // pixel in from the right edge. With BorderSize 4 and a 100×24 client area it is (85,
            // 4, 14, 16). Right-to-left layouts move it to x = 1.
            dropDownRectangle = new Rectangle(ClientRectangle.Right - PushButtonWidth - 1,
                            BorderSize,
                            PushButtonWidth,
                            ClientRectangle.Height - (BorderSize * 2));

            if (RightToLeft.Yes == RightToLeft)
            {
                dropDownRectangle.X = ClientRectangle.Left + 1;
            }
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            Graphics g = e.Graphics;
            Rectangle bounds = ClientRectangle;

            PaintBackground(g, bounds);
            PaintSplitLine(g, bounds);
            PaintDropDownArrow(g, bounds);
            PaintText(g, bounds);

        }

        private void PaintBackground(Graphics g, Rectangle bounds)
        {
            //background gradients (darker)
            Color currentColor = _settings.ControlColor;

            // Darkens ControlColor to make the lower colour of the hover and focus gradients. A
            // channel strictly above both others is scaled by 0.93, one strictly below both by
            // 0.8, and any other by 0.9. Later channels are compared with values already darkened.
            // For example, (200, 150, 100) becomes (186, 135, 80).
            short r = currentColor.R;
            short gc = currentColor.G;
            short b = currentColor.B;

            //figure out which one is most dominant
            r = Convert.ToInt16((r > gc && r > b) ? r * .93 : (r < gc && r < b) ? r * .8 : r * .9);
            gc = Convert.ToInt16((gc > r && gc > b) ? gc * .93 : (gc < r && gc < b) ? gc * .8 : gc * .9);
            b = Convert.ToInt16((b > gc && b > r) ? b * .93 : (b < gc && b < r) ? b * .8 : b * .9);

            Color topColor = Color.FromArgb(r, gc, b);

            ButtonRenderer.DrawParentBackground(g, bounds, this);

            ButtonRenderer.DrawButton(g, bounds, State);

            //clear the background
            g.FillRectangle(new SolidBrush(_settings.BackgroundPanel), bounds);

            Color gradientTop;
            Color gradiendBottom;

            // Selected takes precedence. Otherwise hover, then focus, picks the light-to-darkened
            // gradient, and the resting look runs from ControlLightLightColor to ControlColor.
            if (Selected)
            {
                gradientTop = _settings.ControlDarkColor;
                gradiendBottom = _settings.ControlDarkDarkColor;
            }
            else if (State == PushButtonState.Hot)
            {
                if (Selected)
                {
                    gradientTop = _settings.ControlDarkColor;
                    gradiendBottom = _settings.ControlDarkDarkColor;
                }
                else
                {
                    gradientTop = _settings.ControlLightColor;
                    gradiendBottom = topColor;
                }
            }
            else if (this.Focused)
            {
                gradientTop = _settings.ControlLightColor;
                gradiendBottom = topColor;
            }
            else
            {
                gradientTop = _settings.ControlLightLightColor;
                gradiendBottom = _settings.ControlColor;
            }

            using (LinearGradientBrush gb = new LinearGradientBrush(bounds, gradientTop, gradiendBottom, LinearGradientMode.Vertical))
            {
                // The gradient leaves a one-pixel ring for the outline. The later inflate restores
                // the full bounds for the next steps.
                bounds.Inflate(-1, -1);
                g.FillRectangle(gb, bounds);
                bounds.Inflate(1, 1);
            }


            //outline
            using (Pen p = new Pen(_settings.ControlDarkDarkColor))
            {
                // Shrinking by one keeps the right and bottom lines inside the client area.
                // Because a ClientRectangle starts at 0,0, Width and Height serve as the right and
                // bottom coordinates. The eight lines form an outline with 2-pixel diagonal
                // corners.
                bounds.Width--;
                bounds.Height--;

                g.DrawLine(p, bounds.X, bounds.Y + 2, bounds.X + 2, bounds.Y);
                g.DrawLine(p, bounds.X + 2, bounds.Y, bounds.Width - 2, bounds.Y);
                g.DrawLine(p, bounds.Width - 2, bounds.Y, bounds.Width, bounds.Y + 2);
                g.DrawLine(p, bounds.Width, bounds.Y + 2, bounds.Width, bounds.Height - 2);
                g.DrawLine(p, bounds.Width, bounds.Height - 2, bounds.Width - 2, bounds.Height);
                g.DrawLine(p, bounds.Width - 2, bounds.Height, 2, bounds.Height);
                g.DrawLine(p, bounds.X + 2, bounds.Height, bounds.X, bounds.Height - 2);
                g.DrawLine(p, bounds.X, bounds.Height - 2, bounds.X, bounds.Y + 2);

                bounds.Width++;
                bounds.Height++;
            }
        }

        private void PaintText(Graphics g, Rectangle bounds)
        {
            // The text area leaves out the drop-down strip, starts after it in right-to-left
            // layouts, and is indented 2 pixels.
            Rectangle textBounds = new Rectangle(0, 0, bounds.Width - dropDownRectangle.Width, bounds.Height);
            if (RightToLeft.Yes == RightToLeft)
            {
                textBounds.X = dropDownRectangle.Right;
            }
            textBounds.X += 2;

            if (!String.IsNullOrEmpty(Text))
            {
                // NoPrefix shows "&" literally instead of as a mnemonic underline, and EndEllipsis
                // trims text that is too long.
                TextFormatFlags formatFlags = TextFormatFlags.EndEllipsis | TextFormatFlags.NoPrefix | TextFormatFlags.VerticalCenter;
                if (Selected)
                {
                    TextRenderer.DrawText(g, this.Text, this.Font, textBounds, SystemColors.HighlightText, formatFlags);
                }
                else if (State == PushButtonState.Hot)
                {
                    TextRenderer.DrawText(g, this.Text, this.Font, textBounds, SystemColors.WindowText, formatFlags);
                }
                else
                {
                    TextRenderer.DrawText(g, this.Text, this.Font, textBounds, SystemColors.WindowText, formatFlags);
                }
            }
        }

        private void PaintSplitLine(Graphics g, Rectangle bounds)
        {
            bool paintSplitLine = ((State == PushButtonState.Hot || State == PushButtonState.Pressed)
                || !Application.RenderWithVisualStyles);


            // Depends only on ShowSplitLine, so the divider is drawn even when ShowSplit is false.
            if (showSplitLine)
            {

                Point top = new Point(0, BorderSize);
                Point bottom = new Point(0, bounds.Bottom - BorderSize - 1);
                Pen highlightPen = new Pen(_settings.HighlightTextColor);
                Pen darkPen = new Pen(_settings.ControlDarkColor);
                if (RightToLeft.Yes == RightToLeft)
                {
                    top.X = PushButtonWidth;
                    bottom.X = top.X;
                }
                else
                {
                    top.X = bounds.Right - PushButtonWidth;
                    bottom.X = bounds.Right - PushButtonWidth;
                }
                // A dark line with a highlight line one pixel to its left gives an etched divider.
                // It sits 14 pixels from the right edge, or at x = 14 for right-to-left layouts.
                g.DrawLine(darkPen, top, bottom);

                top.X--;
                bottom.X--;

                g.DrawLine(highlightPen, top, bottom);
            }
        }

        private void PaintDropDownArrow(Graphics g, Rectangle bounds)
        {
            // Drawn only when a ContextMenuStrip is assigned and ShowSplit is true.
            if (ContextMenuStrip != null && showSplit)
            {
                //Draw triangle
                Point middle = new Point(Convert.ToInt32(dropDownRectangle.Left + dropDownRectangle.Width / 2), Convert.ToInt32(dropDownRectangle.Top + dropDownRectangle.Height / 2));

                // For the strip (85, 4, 14, 16) the middle is (92, 12), and the even width adds
                // nothing. The triangle (90,11), (95,11), (92,14) points downwards.
                middle.X += dropDownRectangle.Width % 2;

                Point[] arrow = new Point[]
                                        {
                                            new Point(middle.X - 2, middle.Y - 1),
                                            new Point(middle.X + 3, middle.Y - 1),
                                            new Point(middle.X, middle.Y + 2)
                                        };
                g.FillPolygon(SystemBrushes.ControlText, arrow);
            }
        }


        private void PaintFocusRect(Graphics g, Rectangle bounds)
        {
            if (State != PushButtonState.Pressed && Focused)
            {
                int shim = BorderSize;
                Rectangle focusRect = new Rectangle(shim, shim,
                                                    bounds.Width - dropDownRectangle.Width - shim,
                                                    bounds.Height - shim * 2);
                if (RightToLeft.Yes == RightToLeft)
                {
                    focusRect.X = dropDownRectangle.Right;
                }


                ControlPaint.DrawFocusRectangle(g, focusRect);
            }
        }

        /// <summary>
        /// Make sure to get the Down key for the context menu
        /// </summary>
        /// <param name="keyData"></param>
        protected override bool IsInputKey(Keys keyData)
        {
            // Marking Down as an input key lets it reach OnKeyDown instead of being used for focus
            // navigation.
            if (keyData.Equals(Keys.Down))
                if (showSplit)
                    return true;

            return base.IsInputKey(keyData);
        }

        protected override void OnKeyDown(KeyEventArgs e)
        {
            if (showSplit)
            {
                if (e.KeyCode.Equals(Keys.Down))
                {
                    ShowContextMenuStrip();
                }
                else if (e.KeyCode.Equals(Keys.Space))
                {
                    //space: Fires the Click event of the control.
                    if (e.Modifiers == Keys.None)
                    {
                        // Only the pressed look is set here. The base call below still gives
                        // Button's own handling of Space.
                        State = PushButtonState.Pressed;
                    }
                }
            }
            base.OnKeyDown(e);
        }

        protected override void OnKeyUp(KeyEventArgs e)
        {
            // Restores the normal look on Space release unless a mouse button is still down. This
            // runs whether or not ShowSplit is on.
            if (e.KeyCode.Equals(Keys.Space) && MouseButtons.Equals(MouseButtons.None))
            {
                State = PushButtonState.Normal;
            }

            base.OnKeyUp(e);
        }

        protected override void OnMouseDown(MouseEventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseDown(e);
                return;
            }

            // In split mode base.OnMouseDown is not called. A press on the strip opens the menu,
            // and any other press only shows the pressed look. Click is raised later from
            // OnMouseUp.
            if (dropDownRectangle.Contains(e.Location))
            {
                ShowContextMenuStrip();
            }
            else
            {
                State = PushButtonState.Pressed;
            }
        }

        protected override void OnMouseEnter(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseEnter(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed)
              && !State.Equals(PushButtonState.Disabled))
            {
                State = PushButtonState.Hot;
            }
        }

        protected override void OnMouseLeave(EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseLeave(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed)
              && !State.Equals(PushButtonState.Disabled))
            {
                if (this.Focused)
                {
                    State = PushButtonState.Default;
                }
                else
                {
                    State = PushButtonState.Normal;
                }
            }
        }

        protected override void OnMouseUp(MouseEventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseUp(e);
                return;
            }

            // While the menu is open, releasing the mouse does nothing. The menu's Closing handler
            // resets the look instead.
            if (ContextMenuStrip == null || !ContextMenuStrip.Visible)
            {
                SetButtonDrawState();


                // Bounds is in the parent's coordinates, so the cursor is converted with Parent. A
                // Click needs the cursor still over the button and the release point outside the
                // drop-down strip.
                if (this.Bounds.Contains(Parent.PointToClient(Control.MousePosition))
                     && !dropDownRectangle.Contains(e.Location))
                {
                    OnClick(new EventArgs());
                }
            }
        }

        protected override void OnClick(EventArgs e)
        {
            // The first call starts the timer and raises Click. Calls within the next 200 ms are
            // dropped, so a quick double click produces one Click.
            if (!bDoubleClickBlocked)
            {
                this.delayTimer.Start();
                bDoubleClickBlocked = true;
                base.OnClick(e);
            }
        }

        private void delayTimer_Tick(object sender, EventArgs e)
        {
            delayTimer.Stop();
            // Ends the blocking window so that the next click raises Click again.
            this.bDoubleClickBlocked = false;
        }

        private void ShowContextMenuStrip()
        {
            if (skipNextOpen)
            {
                //we were called because we're closing the context menu strip
                //when clicking the dropdown button.
                skipNextOpen = false;
                return;
            }

            State = PushButtonState.Pressed;
            if (ContextMenuStrip != null)
            {

                // The handler is attached each time the menu opens and detaches itself when the
                // menu closes, so handlers do not pile up. The menu opens at the bottom-left
                // corner of the button.
                ContextMenuStrip.Closing += new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
                ContextMenuStrip.Show(this, new Point(0, Height), ToolStripDropDownDirection.BelowRight);
            }
        }

        /// <summary>
        /// Resets the button drawing state once the drop down menu has been closed.
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        private void ContextMenuStrip_Closing(object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip cms = sender as ContextMenuStrip;
            if (cms != null)
            {
                cms.Closing -= new ToolStripDropDownClosingEventHandler(ContextMenuStrip_Closing);
            }

            SetButtonDrawState();

            // When the menu closes because the user clicked elsewhere in the application,
            // skipNextOpen records whether that click landed on the drop-down strip. If it did,
            // the mouse-down that follows is swallowed instead of reopening the menu.
            if (ToolStripDropDownCloseReason.AppClicked == e.CloseReason)
            {
                skipNextOpen = dropDownRectangle.Contains(PointToClient(Cursor.Position));
            }
        }

        public override Size GetPreferredSize(Size proposedSize)
        {
            Size preferredSize = base.GetPreferredSize(proposedSize);
            if (showSplit)
            {
                if (!String.IsNullOrEmpty(this.Text))
                {
                    // Widens the button only when the text plus the strip is wider than the base
                    // size. For example, base width 80 and text width 70 give 84 > 80, so the
                    // result grows by 14 + 2 × BorderSize.
                    if (TextRenderer.MeasureText(this.Text, this.Font).Width + PushButtonWidth > preferredSize.Width)
                    {
                        return preferredSize + new Size(PushButtonWidth + BorderSize * 2, 0);
                    }
                }
            }
            return preferredSize;
        }

        private void SetButtonDrawState()
        {

            // The pointer being over the button wins over focus. Parent's coordinates are used
            // because Bounds is relative to the parent.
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
    }
}
