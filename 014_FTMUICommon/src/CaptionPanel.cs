using System;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Drawing2D;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    /// <summary>
    /// A gradient panel with a caption bar on top; child controls are laid out below the caption.
    /// An expandable panel shows an expander in the caption: clicking the caption folds the panel
    /// to its caption and opens it again, stepwise when animated.
    /// </summary>
    [ToolboxItem(false)]
    public class CaptionPanel : GradientPanel
    {
        private string captionText = string.Empty;
        private int captionHeight = 27;
        private bool captionVisible = true;
        private Font captionFont;
        private Color captionForeColor = SystemColors.ControlText;
        private Color captionGradientBegin = FTM.Shared.Settings.Default.ControlLightColor;
        private Color captionGradientEnd = FTM.Shared.Settings.Default.ControlColor;
        private bool captionGradientPaint;
        private int captionTextWidth = -1;
        private bool isExpanded = true;
        private int expandedHeight;
        private readonly Timer animationTimer = new Timer();

        public CaptionPanel()
        {
            animationTimer.Tick += AnimationTimer_Tick;
        }

        [Category("_Caption")]
        public string CaptionText
        {
            get { return captionText; }
            set { captionText = value ?? string.Empty; Invalidate(); }
        }

        [Category("_Caption")]
        public int CaptionHeight
        {
            get { return captionHeight; }
            set { captionHeight = value; PerformLayout(); Invalidate(); }
        }

        [Category("_Caption")]
        public bool CaptionVisible
        {
            get { return captionVisible; }
            set { captionVisible = value; PerformLayout(); Invalidate(); }
        }

        /// <summary>
        /// Null means the panel's own font in bold.
        /// </summary>
        [Category("_Caption")]
        public Font CaptionFont
        {
            get { return captionFont; }
            set { captionFont = value; Invalidate(); }
        }

        [Category("_Caption")]
        public Color CaptionForeColor
        {
            get { return captionForeColor; }
            set { captionForeColor = value; Invalidate(); }
        }

        [Category("_Caption")]
        public Color CaptionGradientBegin
        {
            get { return captionGradientBegin; }
            set { captionGradientBegin = value; Invalidate(); }
        }

        [Category("_Caption")]
        public Color CaptionGradientEnd
        {
            get { return captionGradientEnd; }
            set { captionGradientEnd = value; Invalidate(); }
        }

        [Category("_Caption")]
        public bool CaptionGradientPaint
        {
            get { return captionGradientPaint; }
            set { captionGradientPaint = value; Invalidate(); }
        }

        /// <summary>
        /// The width the caption text may take; -1 means the whole caption.
        /// </summary>
        [Category("_Caption")]
        public int CaptionTextWidth
        {
            get { return captionTextWidth; }
            set { captionTextWidth = value; Invalidate(); }
        }

        [Category("_Expander")]
        public bool Exapandable { get; set; }

        [Category("_Expander")]
        public bool ExpanderVisibility { get; set; }

        [Category("_Expander")]
        public int ExpanderShiftX { get; set; }

        [Category("_Expander")]
        public int ExpanderShiftY { get; set; }

        [Category("_Expander")]
        public bool AnimationEnabled { get; set; }

        [Category("_Expander")]
        public int AnimationHeightStep { get; set; } = 30;

        [Category("_Expander")]
        public int AnimationInterval
        {
            get { return animationTimer.Interval; }
            set { animationTimer.Interval = Math.Max(1, value); }
        }

        [Category("_Expander")]
        public bool FixResize { get; set; }

        [Category("_Enlarger")]
        public bool IsEnlargerEnabled { get; set; }

        [Category("_Enlarger")]
        public bool IsEnlarged { get; set; }

        /// <summary>
        /// Folding keeps the caption only; opening brings back the height the panel had.
        /// </summary>
        [Category("_Expander")]
        public bool IsExpanded
        {
            get { return isExpanded; }
            set
            {
                if (isExpanded == value)
                    return;
                isExpanded = value;
                if (!isExpanded)
                    expandedHeight = Height;
                if (AnimationEnabled && IsHandleCreated)
                    animationTimer.Start();
                else
                    Height = isExpanded ? Math.Max(expandedHeight, captionHeight) : captionHeight;
                Invalidate();
            }
        }

        private int CaptionSpace
        {
            get { return captionVisible ? captionHeight : 0; }
        }

        public override Rectangle DisplayRectangle
        {
            get
            {
                Rectangle rc = base.DisplayRectangle;
                return new Rectangle(rc.X, rc.Y + CaptionSpace, rc.Width, Math.Max(0, rc.Height - CaptionSpace));
            }
        }

        private Rectangle ExpanderBounds
        {
            get { return new Rectangle(Width - 16 + ExpanderShiftX, (captionHeight - 9) / 2 + ExpanderShiftY, 9, 9); }
        }

        private void AnimationTimer_Tick(object sender, EventArgs e)
        {
            int target = isExpanded ? Math.Max(expandedHeight, captionHeight) : captionHeight;
            int step = Math.Max(1, AnimationHeightStep);
            int next = Height < target ? Math.Min(target, Height + step) : Math.Max(target, Height - step);
            Height = next;
            if (next == target)
                animationTimer.Stop();
        }

        protected override void OnMouseClick(MouseEventArgs e)
        {
            base.OnMouseClick(e);
            if (Exapandable && captionVisible && e.Y < captionHeight)
                IsExpanded = !IsExpanded;
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            base.OnPaint(e);
            if (!captionVisible || Width <= 0 || captionHeight <= 0)
                return;
            Rectangle caption = new Rectangle(0, 0, Width, captionHeight);
            if (captionGradientPaint)
            {
                using (var brush = new LinearGradientBrush(caption, captionGradientBegin, captionGradientEnd, LinearGradientMode.Vertical))
                    e.Graphics.FillRectangle(brush, 1, 1, Width - 2, captionHeight - 1);
            }
            int textWidth = captionTextWidth >= 0 ? captionTextWidth : Width - 8;
            Font font = captionFont ?? new Font(Font, FontStyle.Bold);
            TextRenderer.DrawText(e.Graphics, captionText, font, new Rectangle(4, 0, Math.Max(0, textWidth), captionHeight), captionForeColor,
                TextFormatFlags.VerticalCenter | TextFormatFlags.Left | TextFormatFlags.EndEllipsis | TextFormatFlags.SingleLine);
            if (captionFont == null)
                font.Dispose();
            if (Exapandable && ExpanderVisibility)
            {
                Rectangle glyph = ExpanderBounds;
                using (var pen = new Pen(captionForeColor))
                {
                    e.Graphics.DrawRectangle(pen, glyph);
                    e.Graphics.DrawLine(pen, glyph.Left + 2, glyph.Top + 4, glyph.Right - 2, glyph.Top + 4);
                    if (!isExpanded)
                        e.Graphics.DrawLine(pen, glyph.Left + 4, glyph.Top + 2, glyph.Left + 4, glyph.Bottom - 2);
                }
            }
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
                animationTimer.Dispose();
            base.Dispose(disposing);
        }
    }
}
