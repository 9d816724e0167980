/*
 * A vertical strip of two check buttons, groups and history, lets the user pick one of them at a
 * time. Clicking a button checks it and unchecks the others, and a hand cursor shows while the
 * pointer is over either button. The nested StackRenderer paints the strip itself. It fills the
 * background with the dark control colour and draws each button as a vertical gradient whose
 * colours depend on whether it is pressed or checked, hovered or idle. It closes a button's bottom
 * edge only when no button sits directly below it. Items exposes the strip's own item collection
 * to other code.
 */
using System;
using System.ComponentModel;
using System.Drawing;
using System.Windows.Forms;
using FTM.Shared;
using FTM.Shared.Controls;

namespace FTM.UI.PlaceModule
{
    [ToolboxItem(false)]
    public partial class PlaceCollectionStackView : UserControl
    {

        /// <summary>
        /// The renderer and icons are assigned after InitializeComponent because the designer
        /// creates the strip and both buttons. The designer also leaves groups checked at start.
        /// </summary>
        public PlaceCollectionStackView()
        {
            InitializeComponent();
            stackStrip.Renderer = new StackRenderer();
            groups.Image = GlobalResources.lpane_index;
            history.Image = GlobalResources.lpane_history;
        }

        private void StackView_Load(object sender, EventArgs e)
        {
            // AutoSize is switched on only when the control loads, so from its first showing it
            // sizes itself to fit the strip.
            AutoSize = true;
        }



        /// <summary>
        /// This is the strip's live collection. Items added through it are drawn by StackRenderer,
        /// but they get no click or cursor handlers, since those are wired only to the two designer
        /// buttons.
        /// </summary>
        public ToolStripItemCollection Items
        {
            get { return stackStrip.Items; }
        }

        private void stackButton_Click(object sender, EventArgs e)
        {
            // CheckOnClick has already toggled the sender before Click fires, so the sender is
            // forced back to checked and every other button is cleared. For example, clicking an
            // already checked history button leaves history checked and groups unchecked.
            foreach ( ToolStripItem item in stackStrip.Items )
            {
                if ( item != sender && item is ToolStripButton )
                {
                    ((ToolStripButton)item).Checked = false;
                }
                else
                {
                    ((ToolStripButton)item).Checked = true;
                }
            }
        }

        /// <summary>
        /// Both buttons share this handler and the MouseLeave one below. The cursor is set on the
        /// whole user control, not on the button.
        /// </summary>
        private void stackView_MouseEnter(object sender, EventArgs e)
        {
            Cursor = Cursors.Hand;
        }

        private void stackView_MouseLeave(object sender, EventArgs e)
        {
            Cursor = Cursors.Default;
        }

        #region Nested type: StackRenderer
        /// <summary>
        /// Every colour comes from Settings.Default, so the strip follows the current colour
        /// settings each time it repaints.
        /// </summary>
        internal class StackRenderer : ToolStripProfessionalRenderer
        {
            private static Color titlebarColor = Settings.Default.ControlDarkDarkColor;

            public StackRenderer()
            {
                // With RoundedEdges off, the professional renderer draws square corners.
                RoundedEdges = false;
            }

            private static void DrawTitleBar(Graphics g, Rectangle rect)
            {
                g.FillRectangle(new SolidBrush(Settings.Default.ControlDarkDarkColor), rect);
            }

            protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
            {
                e.Graphics.FillRectangle(new SolidBrush(Settings.Default.ControlDarkDarkColor), e.ToolStrip.ClientRectangle);
            }

            protected override void OnRenderGrip(ToolStripGripRenderEventArgs e)
            {
                // The grip and the border both paint the same 7-pixel band across the top of the
                // strip in the dark colour, in place of the base renderer's drawing.
                DrawTitleBar(e.Graphics, new Rectangle(0, 0, e.ToolStrip.Width, 7));
            }

            protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
            {
                DrawTitleBar(e.Graphics, new Rectangle(0, 0, e.ToolStrip.Width, 7));
            }

            protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
            {
                // Every item on the strip is expected to be a ToolStripButton. Pressed, checked,
                // hovered and idle buttons all get ControlTextColor before the base renderer draws
                // the text.
                ToolStripButton btn = e.Item as ToolStripButton;
                if ( btn.Pressed || btn.Checked )
                {
                    btn.ForeColor = Settings.Default.ControlTextColor;
                }
                else if ( btn.Selected )
                {
                    btn.ForeColor = Settings.Default.ControlTextColor;
                }
                else
                {
                    btn.ForeColor = Settings.Default.ControlTextColor;
                }
                base.OnRenderItemText(e);
            }

            protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
            {
                Graphics g = e.Graphics;
                // The bounds start at 0,0 because e.Graphics draws in the item's own coordinates.
                Rectangle bounds = new Rectangle(Point.Empty, e.Item.Size);
                Color gradientBegin = Settings.Default.ControlLightColor;
                Color gradientEnd = Settings.Default.ControlColor;

                ToolStripButton btn = e.Item as ToolStripButton;
                // Pressed or checked wins over hover, so a checked button keeps the dark orange
                // pair even under the mouse. An idle button keeps the light-to-normal control
                // gradient set above.
                if ( btn.Pressed || btn.Checked )
                {
                    gradientBegin = Settings.Default.ButtonOrangeDarkLight;
                    gradientEnd = Settings.Default.ButtonOrangeDarkDark;
                }
                else if ( btn.Selected )
                {
                    gradientBegin = Settings.Default.ButtonOrangeLightLight;
                    gradientEnd = Settings.Default.ButtonOrangeLightDark;
                }

                using ( Brush b =
                    new System.Drawing.Drawing2D.LinearGradientBrush(bounds,
                        gradientBegin, gradientEnd,
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical) )
                {
                    g.FillRectangle(b, bounds);
                }


                e.Graphics.DrawRectangle(SystemPens.ControlDarkDark, bounds);
                g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.Width - 1, bounds.Y);
                g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Y, bounds.X, bounds.Height - 1);
                ToolStrip stack = btn.Owner;
                // The point one pixel below the button is looked up in strip coordinates. The
                // bottom line is drawn only when that point is not another button, so stacked
                // buttons share the next button's top line instead of doubling it, and the last
                // button is closed off.
                if ( !(stack.GetItemAt(btn.Bounds.X, btn.Bounds.Bottom + 1) is ToolStripButton) )
                {
                    g.DrawLine(SystemPens.ControlDarkDark, bounds.X, bounds.Height - 1, bounds.X + bounds.Width - 1, bounds.Height - 1);
                }
            }

        }
        #endregion
    }
}
