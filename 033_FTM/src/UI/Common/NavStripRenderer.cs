/*
 * Paints tool strips with colours read from FTM.Shared.Settings.Default, using three
 * ToolStripProfessionalRenderer subclasses. NavStripRenderer fills buttons with orange gradients
 * chosen by state and adds a two-pixel bevel at each button's right edge.
 * CaptionToolStripRendererDark and MarriageToolStripRenderer differ mainly in their base fill,
 * ControlDarkColor against ControlColor. Both hand drop-down menus back to the base renderer and
 * draw no strip border. Each constructor turns off RoundedEdges so the base renderer does not
 * round the strip corners. Text colours are assigned to the item's ForeColor before the base text
 * drawing runs.
 */
using System;
using System.Windows.Forms;
using System.Drawing;

namespace FTM.UI.Common
{
    public class NavStripRenderer : ToolStripProfessionalRenderer
    {
        public NavStripRenderer()
        {
            RoundedEdges = false;
        }

        /// <summary>
        /// Fills the whole client area with ControlDarkColor and does not call the base, so no
        /// colour-table gradient is drawn behind the buttons.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            e.Graphics.FillRectangle(new SolidBrush(FTM.Shared.Settings.Default.ControlDarkColor), e.ToolStrip.ClientRectangle);
        }

        /// <summary>
        /// Only ToolStripButton items are recoloured: pressed, checked or hovered buttons get
        /// HighlightTextColor and the rest get ControlTextColor. Other item types keep their
        /// ForeColor.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            ToolStripButton btn = e.Item as ToolStripButton;

            if (btn != null)
            {
                if (btn.Pressed || btn.Checked || btn.Selected)
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.HighlightTextColor;
                }
                else
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
            }

            base.OnRenderItemText(e);
        }
 
        /// <summary>
        /// Paints in three layers. First comes a state fill: dark orange when pressed or checked,
        /// light orange when only hovered, nothing when idle. Then, for any active state, edge
        /// lines go along the top, left and bottom. Last comes a two-column bevel at the right
        /// edge, drawn for every button in any state.
        /// </summary>
        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            Graphics g;
            ToolStripButton b = e.Item as ToolStripButton;
            Rectangle gradientRect;
            int leftPos = 0;
            Brush gradBrush;

            g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            if (b.Pressed || b.Checked || b.Selected)
            {
                if (b.Pressed || b.Checked)
                {
                    using (System.Drawing.Drawing2D.LinearGradientBrush b1 = 
                        new System.Drawing.Drawing2D.LinearGradientBrush(
                        new Rectangle(Point.Empty, e.Item.Size), 
                        FTM.Shared.Settings.Default.ButtonOrangeDarkLight,
                        FTM.Shared.Settings.Default.ButtonOrangeDarkDark, 
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(b1, new Rectangle(Point.Empty, e.Item.Size)); 
                    }
                }
                else if (b.Selected)
                {
                    using (System.Drawing.Drawing2D.LinearGradientBrush b1 =
                        new System.Drawing.Drawing2D.LinearGradientBrush(
                        new Rectangle(Point.Empty, e.Item.Size),
                        FTM.Shared.Settings.Default.ButtonOrangeLightLight,
                        FTM.Shared.Settings.Default.ButtonOrangeLightDark,
                        System.Drawing.Drawing2D.LinearGradientMode.Vertical))
                    {
                        g.FillRectangle(b1, new Rectangle(Point.Empty, e.Item.Size));
                    }
                }
                // Fills a one-pixel row along the top and a one-pixel column down the left in
                // ButtonOrangeDarkDark. Each brush has the same colour at both ends, so the fill
                // is solid.
                gradientRect = new Rectangle(0, 0, e.Item.Size.Width, 1);
                gradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                    gradientRect, FTM.Shared.Settings.Default.ButtonOrangeDarkDark,
                    FTM.Shared.Settings.Default.ButtonOrangeDarkDark, System.Drawing.Drawing2D.LinearGradientMode.Vertical);
                g.FillRectangle(gradBrush, gradientRect);

                gradientRect = new Rectangle(0, 0, 1, e.Item.Size.Height);
                gradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                    gradientRect,
                    FTM.Shared.Settings.Default.ButtonOrangeDarkDark,
                    FTM.Shared.Settings.Default.ButtonOrangeDarkDark,
                    System.Drawing.Drawing2D.LinearGradientMode.Horizontal);
                g.FillRectangle(gradBrush, gradientRect);

                // The GrayTextColor lines on the left, top and bottom are drawn after the orange
                // edge fills, so they lie on top of them.
                Pen pn = new Pen(FTM.Shared.Settings.Default.GrayTextColor);
                g.DrawLine(pn, 0, 0, 0, e.Item.Size.Height);
                g.DrawLine(pn, 0, 0, e.Item.Size.Width, 0);
                g.DrawLine(pn, 0, e.Item.Size.Height, e.Item.Size.Width, e.Item.Size.Height);
                pn.Dispose();

                gradBrush.Dispose();
            }

            // The column at Width - 2 shades from ControlDarkDarkColor to black, and the column at
            // Width - 1 shades from white to ControlLightColor. For a 60-pixel button, columns 58
            // and 59 form a dark-then-light divider from the next button.
            leftPos = e.Item.Size.Width - 2;
            gradientRect = new Rectangle(leftPos, 0, 1, e.Item.Size.Height);
            gradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                gradientRect, FTM.Shared.Settings.Default.ControlDarkDarkColor,
                Color.Black, System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            g.FillRectangle(gradBrush, gradientRect);

            leftPos = e.Item.Size.Width - 1;
            gradientRect = new Rectangle(leftPos, 0, 1, e.Item.Size.Height);
            gradBrush = new System.Drawing.Drawing2D.LinearGradientBrush(
                gradientRect, Color.White, 
                FTM.Shared.Settings.Default.ControlLightColor, 
                System.Drawing.Drawing2D.LinearGradientMode.Vertical);

            g.FillRectangle(gradBrush, gradientRect);

            gradBrush.Dispose();
        }

        /// <summary>
        /// Sets the separator's BackColor to ControlDarkColor, then lets the base renderer draw it.
        /// </summary>
        protected override void OnRenderSeparator(ToolStripSeparatorRenderEventArgs e)
        {
            ToolStripSeparator tb = e.Item as ToolStripSeparator;
            tb.BackColor = FTM.Shared.Settings.Default.ControlDarkColor;
            base.OnRenderSeparator(e);
        }

    }

    public class CaptionToolStripRendererDark : ToolStripProfessionalRenderer
    {
        public CaptionToolStripRendererDark()
        {
            RoundedEdges = false;
        }

        /// <summary>
        /// Drop-down menus opened from this strip keep the base renderer's look; only the strip
        /// itself is filled with ControlDarkColor.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDownMenu)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }

            using (System.Drawing.Brush b = new System.Drawing.SolidBrush(FTM.Shared.Settings.Default.ControlDarkColor))
            {
                // Create the outside edge rectangle.
                Rectangle r = e.ToolStrip.ClientRectangle;
                e.Graphics.FillRectangle(b, r);
            }
        }

        /// <summary>
        /// Left empty so no border is drawn around the strip.
        /// </summary>
        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        /// <summary>
        /// Every branch assigns ControlTextColor, so buttons and drop-down buttons show the same
        /// text colour whether pressed, hovered or idle. Other item types are left unchanged.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            if (e.Item is ToolStripDropDownButton)
            {
                ToolStripDropDownButton btn = e.Item as ToolStripDropDownButton;

                if (btn.Pressed)
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
                else if (btn.Selected)
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
                else
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
            }

            else if (e.Item is ToolStripButton)
            {
                ToolStripButton btn = e.Item as ToolStripButton;

                if (btn.Pressed)
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
                else if (btn.Selected)
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
                else
                {
                    btn.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
                }
            }

            base.OnRenderItemText(e);
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawBackground(e);
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawBackground(e);
        }

        /// <summary>
        /// Shared by the button and drop-down button background hooks. For a ToolStripButton,
        /// Checked counts as pressed; a drop-down button is tested only for Pressed. Any other item
        /// type goes to the base button background and returns.
        /// </summary>
        private void DrawBackground(ToolStripItemRenderEventArgs e)
        {
            bool pressed = false;
            bool selected = false;

            if (e.Item is ToolStripButton)
            {
                ToolStripButton btn = e.Item as ToolStripButton;
                pressed = btn.Pressed || btn.Checked;
                selected = btn.Selected;
            }
            else if (e.Item is ToolStripDropDownButton)
            {
                ToolStripDropDownButton btn = e.Item as ToolStripDropDownButton;
                pressed = btn.Pressed;
                selected = btn.Selected;
            }
            else
            {
                base.OnRenderButtonBackground(e);
                return;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle r = new Rectangle(Point.Empty, e.Item.Size);
            // An idle item keeps the strip colour, so it blends into the background. Pressed and
            // hovered items both use ButtonOrangeDarkLight.
            Color c = FTM.Shared.Settings.Default.ControlDarkColor;

            if (pressed)
            {
                c = FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }
            else if (selected)
            {
                c = FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }

            using (System.Drawing.Brush b1 = new System.Drawing.SolidBrush(c))
            {
                g.FillRectangle(b1, r);
            }

            if (pressed | selected)
            {
                // DrawRectangle covers Width + 1 by Height + 1 pixels, so shrinking by one keeps
                // the outline inside the item. A 24 by 22 item is outlined over x 0 to 23 and y 0
                // to 21.
                r.Width--;
                r.Height--;

                g.DrawRectangle(System.Drawing.SystemPens.ControlDarkDark, r);
            }
        }
    }

    public class MarriageToolStripRenderer : ToolStripProfessionalRenderer
    {
        public MarriageToolStripRenderer()
        {
            RoundedEdges = false;
        }

        /// <summary>
        /// Works like the dark caption renderer but fills with ControlColor. Any exception from the
        /// fill is caught and dropped, which leaves the background unpainted for that pass.
        /// </summary>
        protected override void OnRenderToolStripBackground(ToolStripRenderEventArgs e)
        {
            if (e.ToolStrip is ToolStripDropDownMenu)
            {
                base.OnRenderToolStripBackground(e);
                return;
            }

            try
            {
                using (System.Drawing.Brush b = new System.Drawing.SolidBrush(FTM.Shared.Settings.Default.ControlColor))
                {
                    // Create the outside edge rectangle.
                    Rectangle r = e.ToolStrip.ClientRectangle;
                    e.Graphics.FillRectangle(b, r);
                }
            }
            catch (Exception) { }
        }

        protected override void OnRenderToolStripBorder(ToolStripRenderEventArgs e)
        {
        }

        /// <summary>
        /// Every item of any type gets ControlTextColor, whatever its state.
        /// </summary>
        protected override void OnRenderItemText(ToolStripItemTextRenderEventArgs e)
        {
            e.Item.ForeColor = FTM.Shared.Settings.Default.ControlTextColor;
            base.OnRenderItemText(e);
        }

        protected override void OnRenderButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawBackground(e);
        }

        protected override void OnRenderDropDownButtonBackground(ToolStripItemRenderEventArgs e)
        {
            DrawBackground(e);
        }

        /// <summary>
        /// Follows the same state logic as CaptionToolStripRendererDark.DrawBackground, except that
        /// idle items are filled with ControlColor to match this strip's background.
        /// </summary>
        private void DrawBackground(ToolStripItemRenderEventArgs e)
        {
            bool pressed = false;
            bool selected = false;

            if (e.Item is ToolStripButton)
            {
                ToolStripButton btn = e.Item as ToolStripButton;
                pressed = btn.Pressed || btn.Checked;
                selected = btn.Selected;
            }
            else if (e.Item is ToolStripDropDownButton)
            {
                ToolStripDropDownButton btn = e.Item as ToolStripDropDownButton;
                pressed = btn.Pressed;
                selected = btn.Selected;
            }
            else
            {
                base.OnRenderButtonBackground(e);
                return;
            }

            Graphics g = e.Graphics;
            g.SmoothingMode = System.Drawing.Drawing2D.SmoothingMode.AntiAlias;

            Rectangle r = new Rectangle(Point.Empty, e.Item.Size);
            Color c = FTM.Shared.Settings.Default.ControlColor;

            if (pressed)
            {
                c = FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }
            else if (selected)
            {
                c = FTM.Shared.Settings.Default.ButtonOrangeDarkLight;
            }

            using (System.Drawing.Brush b1 = new System.Drawing.SolidBrush(c))
            {
                g.FillRectangle(b1, r);
            }

            if (pressed | selected)
            {
                r.Width--;
                r.Height--;

                g.DrawRectangle(System.Drawing.SystemPens.ControlDarkDark, r);
            }
        }
    }
}
