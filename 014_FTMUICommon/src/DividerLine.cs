/*
 * Paints a labelled divider: the control's Text in TextColor at the left edge, vertically
 * centered, then a horizontal line in ForeColor from the end of that text to the right edge. The
 * brush and pen are built lazily in OnPaint and cached. The LineThickness and TextColor setters
 * and a ForeColor change discard the cached object and invalidate, so the next paint rebuilds it
 * with the new value. The control is not selectable and is kept out of the designer toolbox.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using FTM.Shared;

namespace FTM.UI.Common {
    [ToolboxItem(false)]
    public partial class DividerLine : Control {
        private int thickness;
        private System.Drawing.Color textColor;
        private System.Drawing.SolidBrush textBrush;

        private System.Drawing.Pen linePen;
        public DividerLine() {
            InitializeComponent();

            BackColor = FTM.Shared.Settings.Default.ControlLightColor;

            // SupportsTransparentBackColor has to be on before BackColor is set to Transparent
            // below, since WinForms throws for a transparent BackColor otherwise.
            SetStyle(ControlStyles.ResizeRedraw | ControlStyles.FixedWidth | ControlStyles.FixedHeight | ControlStyles.SupportsTransparentBackColor, true);

            SetStyle(ControlStyles.Selectable, false);
            LineThickness = 1;
            BackColor = System.Drawing.Color.Transparent;
            textColor = System.Drawing.Color.FromArgb(0, 70, 213);
        }

        [Category("Appearance"), DefaultValue(1)]
        public int LineThickness {
            get { return thickness; }
            set {
                thickness = value;
                if (linePen != null) {
                    // Dropping the cached pen makes the next OnPaint create one with the new
                    // width.
                    linePen.Dispose();
                    linePen = null;
                }

                Invalidate();
            }
        }

        [Category("Appearance")]
        public System.Drawing.Color TextColor {
            get { return textColor; }
            set {
                textColor = value;
                if (textBrush != null) {
                    textBrush.Dispose();
                    textBrush = null;
                }
                Invalidate();
            }
        }

        protected override void OnForeColorChanged(EventArgs e) {
            // Clearing the cached pen makes the next paint rebuild it in the new ForeColor.
            linePen = null;
            Invalidate();
        }

        protected override void OnPaint(PaintEventArgs pe) {
            System.Drawing.StringFormat sf = new System.Drawing.StringFormat(System.Drawing.StringFormatFlags.NoClip);
            sf.LineAlignment = System.Drawing.StringAlignment.Center;
            if (textBrush == null) {
                textBrush = new System.Drawing.SolidBrush(textColor);
            }
            pe.Graphics.DrawString(Text, Font, textBrush, new System.Drawing.Rectangle(0, 0, Width, Height), sf);
            System.Drawing.SizeF size = pe.Graphics.MeasureString(Text, Font);
            if (linePen == null) {
                linePen = new System.Drawing.Pen(ForeColor, LineThickness);
            }
            // The line starts where the measured text ends and sits at the vertical midpoint: with
            // Width 200, Height 21 and text 60 wide it runs from (60,10) to (200,10), since Height
            // / 2 is integer division.
            pe.Graphics.DrawLine(linePen, size.Width, Height / 2, Width, Height / 2);
            base.OnPaint(pe);
        }
        protected override void Dispose(bool disposing) {
            if (disposing && (components != null)) {
                components.Dispose();

                if (linePen != null)
                    linePen.Dispose();
            }
            base.Dispose(disposing);
        }//end Dispose()
    }//end class DividerLine
}//end namespace
