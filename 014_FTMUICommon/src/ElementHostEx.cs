using System;
using System.Drawing;
using System.Windows.Forms.Integration;

using FTM.Shared;

namespace FTM.UI.Common
{
    /// <summary>
    /// Element host that forces a redraw of its hosted content after each resize.
    /// </summary>
    public class ElementHostEx : ElementHost
    {
        #region Data Members

        private const int WM_SETREDRAW = 0x000B;

        private bool _paintBg;
        #endregion

        #region Constructor

        /// <summary>
        /// This overload leaves AutoSize unset. The parameterless one leaves background painting
        /// off.
        /// </summary>
        public ElementHostEx(bool paintbg) { this._paintBg = paintbg; }

        public ElementHostEx() {
            this.AutoSize = true;
        }
        #endregion

        #region Event Handlers

        /// <summary>
        /// Sizes itself to its form's client area, ignoring proposedSize, once it is on a form.
        /// </summary>
        public override Size GetPreferredSize(Size proposedSize)
        {
            var form = this.FindForm();
            return form != null ? form.ClientSize : base.GetPreferredSize(proposedSize);
        }

        protected override void OnResize(EventArgs e)
        {
            base.OnResize(e);
            // Turn redrawing off and on again and refresh the window position
            // so the control in the ElementHost is redrawn after resizes.
            Win32API.SendMessage(this.Handle, WM_SETREDRAW, 0, 0);
            // Toggling redraw off and on, then repositioning the window, makes the hosted content
            // repaint at the new size.
            Win32API.SendMessage(this.Handle, WM_SETREDRAW, 1, 0);
            Win32API.SetWindowPos(this.Handle, new IntPtr(0), 0, 0, 0, 0, 87);
        }

        protected override void OnPaintBackground(System.Windows.Forms.PaintEventArgs pevent)
        {
            if(_paintBg)
                base.OnPaintBackground(pevent);
        }

        /// <summary>
        /// Left empty so nothing is painted over the hosted content.
        /// </summary>
        protected override void OnPaint(System.Windows.Forms.PaintEventArgs e)
        {
            
        }

        #endregion
    }
}
