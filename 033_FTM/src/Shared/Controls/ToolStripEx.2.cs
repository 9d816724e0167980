using System;
using System.Windows.Forms;
using System.ComponentModel;

namespace FTM.Shared.Controls {
    /// <summary>
    /// By default, the ToolStrip control does not raise a Click event when the
    /// parent form is not active. In the case of our application, we want a single
    /// click even to get passed even if the form is not active. The enclosed code is designed
    /// to get around these restrictions. This modified ToolStrip has a public property
    /// called ClickThrough that you must set to true in order for clicks to be passed thru to
    /// a non-active parent form. By default this property is set to false so it will not
    /// effect the way other similar controls work.
    /// </summary>
    [System.ComponentModel.ToolboxItem(false)]
    public class ToolStripEx : System.Windows.Forms.ToolStrip {
        /// <summary>
        /// False by default, so the toolbar acts like a plain ToolStrip unless a host opts in.
        /// </summary>
        private bool clickThrough = false;

        public bool ClickThrough {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        public bool SuppressHighlighting {
            get { return suppressHighlighting; }
            set { suppressHighlighting = value; }
        }


        // Stop highlighting when the parent form is not active
        private bool suppressHighlighting = true;
        protected override void WndProc(ref System.Windows.Forms.Message m) {
            // Hover highlighting is blocked by dropping mouse moves while the top-level window
            // lacks focus. This is on by default and can be turned off with SuppressHighlighting.
            if (m.Msg == (int)WinMsgs.WM_MOUSEMOVE && this.suppressHighlighting && !this.TopLevelControl.ContainsFocus) {
                // Don't pass on mousemoves when parent form is not active.
                return;
            }

            base.WndProc(ref m);

            // This runs after base processing, so only an answer that would swallow the activating
            // click is changed, and the click then reaches the button.
            if (m.Msg == 0x0021 /*WM_MOUSEACTIVATE */ && clickThrough) {
                if (m.Result == (IntPtr)NativeMethods.MA_ACTIVATEANDEAT ) {
                    m.Result = (IntPtr)NativeMethods.MA_ACTIVATE;
                }
            }
        }
    }
}
