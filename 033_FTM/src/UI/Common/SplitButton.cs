/*
 * A Button that, while ShowSplit is on, draws its own face with a drop-down arrow area at the
 * right edge (left edge in right-to-left layout). That area or the Down key opens
 * ContextMenuStrip; the rest of the face clicks as usual. The button keeps its own PushButtonState
 * through mouse, key and focus overrides, and each change repaints it. With ShowSplit off, the
 * mouse and focus overrides defer to the base Button. OnPaint recomputes dropDownRectangle on
 * every paint, and the mouse handlers hit-test against the last painted value. A 200 ms timer
 * throttles clicks, and skipNextOpen keeps the menu from reopening when a click on the arrow area
 * was what closed it.
 */
using System.Windows.Forms;
using System.Drawing;
using System.Windows.Forms.VisualStyles;
using System;
using System.ComponentModel;
using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Button CTRL for performing Standard Action and a Drop Down
    /// </summary>
    [ToolboxItem(false)]
    public class SplitButton : Button
    {
        /** Constructor */
        public SplitButton(): base() {
            // AutoSize lets GetPreferredSize below widen the button to make room for the arrow
            // area.
            this.AutoSize = true;

            // delay timer to block double event
            delayTimer.Interval = 200;
            // Each accepted click starts the timer; its tick re-enables clicks, so clicks within
            // 200 ms of an accepted one are ignored.
            delayTimer.Tick += new EventHandler(delayTimer_Tick);
        }
        protected override bool IsInputKey(Keys keyData)
        {
            // Down is claimed as an input key only while the split is shown, so OnKeyDown receives
            // it and can open the menu instead of moving focus.
            if (keyData.Equals(Keys.Down)&& showSplit)
            {
                return true;
            }

            return base.IsInputKey(keyData);
        }

        /** Membres Privés */
        private Rectangle dropDownRectangle;
        /// <summary>
        /// True from an accepted click until the next timer tick.
        /// </summary>
        private bool _doubleClickBlocked = false;

        private bool showSplit = true;
        private bool showSplitLine = true;

        

        private PushButtonState _state = 0;
        /// <summary>
        /// Width in pixels of the drop-down arrow area, used for sizing, hit-testing and painting.
        /// </summary>
        private const Int32 PushButtonWidth = 14;
        /// <summary>
        /// Set by the menu's Closing handler when the click that closed the menu landed on the
        /// arrow area; the next open request is then swallowed once.
        /// </summary>
        private Boolean skipNextOpen = false;
        private Timer delayTimer = new Timer();

        /** Propriétés */
        [DefaultValue(true)]
        public Boolean ShowSplit
        {
            // Write-only property. The parent re-lays out because the preferred width depends on
            // whether the split is shown.
            set
            {
                if (value != showSplit)
                {
                    showSplit = value;
                    this.Invalidate();

                    if (this.Parent != null)
                        this.Parent.PerformLayout();
                }
            }
        }
        [DefaultValue(true)]
        public Boolean ShowSplitLine
        {
            get
            {
                return showSplitLine;
            }
            set
            {
                if (value != showSplitLine)
                {
                    showSplitLine = value;
                    this.Invalidate();
                }
            }
        }
        private PushButtonState State
        {
            get
            {
                return _state;
            }
            set
            {
                // Repaints only on a real change, so repeated assignments from mouse and key
                // events cost nothing.
                if (!_state.Equals(value))
                {
                    _state = value;
                    this.Invalidate();
                }
            }
        }

        /**Méthodes*/
        public override Size GetPreferredSize(Size proposedSize)
        {
            Size altered = base.GetPreferredSize(proposedSize);

            // The width grows only when the text plus the arrow area would not fit; the height is
            // never changed. Example: text 60 px wide gives 74, so a base width of 70 grows by 14
            // + 2 × BorderSize, while a base width of 80 is kept.
            if (showSplit && !string.IsNullOrEmpty(Text))
            {
                Int32 maxTextLength = TextRenderer.MeasureText(Text, Font).Width + PushButtonWidth;

                if (maxTextLength > altered.Width)
                {
                    return new Size(PushButtonWidth + BorderSize*2,0) +  altered;
                }
            }
            return altered;
        }
        protected override void OnGotFocus (EventArgs e)
        {
            if (!showSplit)
            {
                base.OnGotFocus(e);
                return;
            }

            // Gaining focus shows the default look unless the button is pressed or disabled.
            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
                State = PushButtonState.Default;
        }
        protected override void OnKeyDown (KeyEventArgs kevent)
        {
            if (showSplit)
            {
                // Down opens the menu. Space without modifiers shows the pressed look. The base
                // handler still runs, so Space still clicks the button.
                if (kevent.KeyCode.Equals(Keys.Down))
                    ShowContextMenuStrip ();
                else if ((kevent.KeyCode.Equals(Keys.Space))&& kevent.Modifiers == Keys.None)
                    State = PushButtonState.Pressed;
            }
            base.OnKeyDown (kevent);
        }
        protected override void OnKeyUp (KeyEventArgs kevent)
        {
            // Releasing Space returns to Normal only when no mouse button is held, so an ongoing
            // mouse press keeps its look.
            if (kevent.KeyCode.Equals(Keys.Space) && Control.MouseButtons == MouseButtons.None)
                State = PushButtonState.Normal;
            base.OnKeyUp (kevent);
        }
        protected override void OnLostFocus (EventArgs e)
        {
            if (!showSplit)
            {
                base.OnLostFocus(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
                State = PushButtonState.Normal;
        }
        protected override void OnMouseDown (MouseEventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseDown(e);
                return;
            }

            // A press on the arrow area opens the menu; elsewhere it only shows the pressed look.
            // The base handler is skipped in both cases.
            if (dropDownRectangle.Contains (e.Location))
                ShowContextMenuStrip ();
            else 
                State = PushButtonState.Pressed;
        }
        protected override void OnMouseEnter (EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseEnter(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
                State = PushButtonState.Hot;
        }
        protected override void OnMouseLeave (EventArgs e)
        {
            if (!showSplit)
            {
                base.OnMouseLeave(e);
                return;
            }

            if (!State.Equals(PushButtonState.Pressed) && !State.Equals(PushButtonState.Disabled))
            {
                // Leaving the button returns to Default if it has focus, otherwise to Normal.
                State = (Focused)?PushButtonState.Default:PushButtonState.Normal;
            }
        }
        protected override void OnMouseUp (MouseEventArgs mevent)
        {
            if (!showSplit)
            {
                base.OnMouseUp(mevent);
                return;
            }

            // While the menu is visible the release is ignored. Otherwise the click is raised
            // here, because base.OnMouseUp is never called with the split shown.
            if (ContextMenuStrip == null || !ContextMenuStrip.Visible)
            {
                SetButtonDrawState ();
                // fire OnClick if user realeased the mouse cursor inside the split button
                if (Bounds.Contains(Parent.PointToClient(Cursor.Position)) &&
                    !dropDownRectangle.Contains (mevent.Location))
                    OnClick (new EventArgs());
            }
        }
        protected override void OnPaint (PaintEventArgs pevent)
        {
            // The base paints first, and then ButtonRenderer paints over it with this control's
            // own State.
            base.OnPaint (pevent);
            
            if (!showSplit)
                return;

            Graphics g = pevent.Graphics;
            Rectangle bounds = ClientRectangle;

            // A default button without visual styles is drawn one pixel smaller and framed with
            // WindowFrame to mark it as the default.
            if (State != PushButtonState.Pressed && IsDefault && !Application.RenderWithVisualStyles)
            {
                Rectangle borderRectangle = bounds;
                borderRectangle.Inflate(-1, -1);
                ButtonRenderer.DrawButton(g, borderRectangle, State);
                g.DrawRectangle(SystemPens.WindowFrame, 0, 0, bounds.Width - 1, bounds.Height - 1);
            }

            else
                ButtonRenderer.DrawButton(g, bounds, Enabled ? State : PushButtonState.Disabled);

            // Example: width 100 in left-to-right layout gives X = 100 − 14 − 1 = 85. The area
            // spans the height minus BorderSize top and bottom.
            dropDownRectangle = new Rectangle((RightToLeft.Yes == RightToLeft) ? bounds.Left + 1 : bounds.Right - PushButtonWidth - 1, BorderSize, PushButtonWidth, bounds.Height - BorderSize*2);

            // Ajust bound
            Int32 v = BorderSize;
            // The focus rectangle excludes the arrow area and is moved to the right side in
            // right-to-left layout.
            var r = new Rectangle(v, v,bounds.Width - dropDownRectangle.Width - v, bounds.Height - (v)*2);
            if (RightToLeft.Yes == RightToLeft)
                r.X = bounds.Right - v - r.Width;

            // Order matters: the split line and arrow go over the image, and the text is drawn
            // last.
            PaintImage(g,bounds);
            PaintSplitLine(g,bounds);
            PaintArrow(g,dropDownRectangle);
            PaintText(g,bounds);

            if (State != PushButtonState.Pressed && Focused)
                ControlPaint.DrawFocusRectangle(g,r);
        }
        private void PaintImage(Graphics g, Rectangle bounds)
        {
            if (Image != null)
            {
                Image image = Image;
                Padding margin = Margin;
                var imageX = margin.Left;
                // The image is centred vertically but never placed above the top margin.
                var imageY = Math.Max(margin.Top, (bounds.Height - image.Size.Height) / 2);

                if (RightToLeft.Yes == RightToLeft)
                {
                    // In right-to-left layout the image starts just past the arrow area on the
                    // left.
                    imageX = dropDownRectangle.Width + margin.Right;
                }

                g.DrawImage(image, imageX, imageY, image.Size.Width, image.Size.Height);
            }
        }

        private void PaintText(Graphics g, Rectangle bounds)
        {
            // The text area excludes the arrow area and, when there is an image, also skips the
            // image width plus three times the left padding.
            var textBoundary = new Rectangle(0, 0, bounds.Width - dropDownRectangle.Width, bounds.Height);

            if (RightToLeft.Yes == RightToLeft)
            {
                textBoundary.X = dropDownRectangle.Right;
            }

            if (Image != null)
            {
                textBoundary.X = textBoundary.X + (Image.Size.Width + Padding.Left * 3);
                textBoundary.Width = textBoundary.Width - (Image.Size.Width + Padding.Left * 3);
            }

            if (!string.IsNullOrEmpty(Text))
            {
                var formatFlags = TextFormatFlags.HorizontalCenter | 
                                TextFormatFlags.VerticalCenter;

                // NoPrefix prints & literally when mnemonics are off; HidePrefix keeps the
                // mnemonic but hides its underline when keyboard cues are off.
                if (!UseMnemonic)
                {
                    formatFlags |= TextFormatFlags.NoPrefix;
                }
                else if (!ShowKeyboardCues)
                {
                    formatFlags |= TextFormatFlags.HidePrefix;
                }
                TextRenderer.DrawText(g, Text, Font, textBoundary, Enabled ?SystemColors.ControlText : SystemColors.InactiveCaptionText, formatFlags);
            }
        }

        private void PaintSplitLine(Graphics g, Rectangle bounds)
        {
            if (showSplitLine)
            {
                Point from = new Point(0, BorderSize);
                Point to = new Point(0, bounds.Bottom - BorderSize - 1);

                // The line is two pixels wide: dark at the arrow area's edge, and a highlight one
                // pixel further left.
                Pen penWhite = new Pen(Settings.Default.HighlightTextColor);
                Pen penDarkGray = new Pen(Settings.Default.ControlDarkColor);

                if (RightToLeft.Yes == RightToLeft)
                {
                    from.X = PushButtonWidth;
                    to.X = from.X;
                }
                else
                {
                    from.X = bounds.Right - PushButtonWidth;
                    to.X = bounds.Right - PushButtonWidth;
                }

                g.DrawLine(penDarkGray, from, to);
                from.X--;
                to.X--;

                g.DrawLine(penWhite, from, to);
            }
        }

        private void PaintArrow (Graphics g, Rectangle dropDownRect)
        {
            // Example: area X 85, width 14 gives centre X 92 with no odd-width pixel. The triangle
            // points are (90, y−1), (95, y−1) and (92, y+2).
            Point arrowPointCenter = new Point (Convert.ToInt32(dropDownRect.Left + (dropDownRect.Width/2)), Convert.ToInt32(dropDownRect.Top + (dropDownRect.Height/2)));
            arrowPointCenter.X += dropDownRect.Width%2; // extra pixel on PushButtonWidth odd number
            Point[] arrows = new [] {new Point (arrowPointCenter.X -2, arrowPointCenter.Y -1 ),
                                       new Point (arrowPointCenter.X +3, arrowPointCenter.Y -1 ),
                                       new Point (arrowPointCenter.X, arrowPointCenter.Y + 2)};
            g.FillPolygon(Enabled ? SystemBrushes.ControlText : SystemBrushes.InactiveCaption, arrows);
        }
        /// <summary>
        /// Twice the system 3D border width, read once for all instances and used as the inset for
        /// the arrow area, focus rectangle and split line.
        /// </summary>
        private static Int32 BorderSize = SystemInformation.Border3DSize.Width*2;
        protected override void OnClick(EventArgs e)
        {
            // A click during the 200 ms after an accepted one is dropped without raising Click.
            if (!_doubleClickBlocked)
            {
                delayTimer.Start();
                _doubleClickBlocked = true;
                base.OnClick(e);
            }
        }

        private void delayTimer_Tick(object sender, EventArgs e)
        {
            delayTimer.Stop();
            _doubleClickBlocked = false;
        }

        public void ShowContextMenu()
        {
            ShowContextMenuStrip();
        }

        private void ShowContextMenuStrip ()
        {
            if (skipNextOpen)
            {
                // we are in the Close >> Click >> Open cycle and want
                // to skip this open
                skipNextOpen = false;
                return;
            }

            // The pressed look is kept while the menu is open; the Closing handler restores the
            // normal state.
            State = PushButtonState.Pressed;
            if (ContextMenuStrip != null)
            {
                // The handler is attached on each open and removed in Closing, so it never runs
                // twice for one close.
                ContextMenuStrip.Closing+= ContextMenuStrip_Closing;
                // The menu opens at the button's bottom-left corner, dropping down and to the
                // right.
                ContextMenuStrip.Show (this, new Point(0,Height) , ToolStripDropDownDirection.BelowRight);
            }
        }
        private void ContextMenuStrip_Closing (object sender, ToolStripDropDownClosingEventArgs e)
        {
            ContextMenuStrip menuStrip = sender as ContextMenuStrip;
            if (menuStrip != null)
                menuStrip.Closing-= ContextMenuStrip_Closing;

            // Restores the Hot, Default or Normal look once the menu closes.
            SetButtonDrawState ();

            // we need to prevent the ContextMenu from re-appearing, if the user clicks the
            // dropdown button to close the Popup
            if (e.CloseReason == ToolStripDropDownCloseReason.AppClicked)
                // if the app is clicked we need to check if the mouse is over the dropdown
                // this prevents the dropdown from popping up again when the user
                // meant to cancel it by clicking the dropdown
                skipNextOpen = dropDownRectangle.Contains (PointToClient(Cursor.Position));
        }
        private void SetButtonDrawState ()
        {
            // Bounds is in parent coordinates, so the cursor is converted to the parent's client
            // area before the hit test.
            if (Bounds.Contains (Parent.PointToClient (Cursor.Position)))
                State = PushButtonState.Hot;
            else if (Focused)
                State = PushButtonState.Default;
            else
                State = PushButtonState.Normal;
        }
    }
}
