using System;
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public class ToolStripEx : ToolStrip
    {
        /// <summary>
        /// Defaults are click-through off and hover suppression on.
        /// </summary>
        private bool clickThrough = false;
        private bool suppressHighlighting = true;

        /// <summary>
        /// Gets or sets a value indicating whether to enable click-through when toolbar is inactive
        /// </summary>
        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }

        /// <summary>
        /// Gets or sets a value indicating whether to suppress item highlighting when toolbar is inactive
        /// </summary>
        public bool SuppressHighlighting
        {
            get { return suppressHighlighting; }
            set { suppressHighlighting = value; }
        }

        /// <summary>
        /// While suppression is on and the top-level window lacks focus, mouse-move messages are
        /// dropped. Items therefore never see hover and draw no highlight.
        /// </summary>
        protected override void WndProc(ref Message m)
        {
            // Block default ToolStripProfessionalRenderer::OnRenderMenuItemBackground behaviour
            if ((m.Msg == NativeMethods.WM_MOUSEMOVE) && suppressHighlighting && !this.TopLevelControl.ContainsFocus)
            {
                // Prevent receiving mouse messages and rendering of highlight backgrounds
                return;
            }

            // The base must run first so that m.Result holds its activation answer before it is
            // replaced.
            base.WndProc(ref m);

            // Turn activate-and-eat into activate so that a DropDown button can be clicked through
            if ((m.Msg == NativeMethods.WM_MOUSEACTIVATE) && clickThrough)
            {
                // Activate-and-eat discards the click that activates the window; plain activate
                // lets that same click reach the item.
                if (m.Result == (IntPtr)NativeMethods.MA_ACTIVATEANDEAT)
                {
                    m.Result = (IntPtr)NativeMethods.MA_ACTIVATE;
                }
            }
        }
    }
}
