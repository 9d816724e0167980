/*
 * Filters the strip's window messages: mouse moves are dropped while its top-level window lacks
 * focus, so items don't highlight, and with ClickThrough on, the click that activates the window
 * also reaches the menu.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;

namespace FTM.Shared.Controls
{
    [ToolboxItem(false)]
    public class MenuStripEx : MenuStrip
    {
        private bool clickThrough;
        public bool ClickThrough
        {
            get { return clickThrough; }
            set { clickThrough = value; }
        }
        private bool suppressHighlighting = true;


        public bool SuppressHighlighting { 
            get { return suppressHighlighting; }
            set { suppressHighlighting = value; } 
        }

        protected override void WndProc(ref Message m)
        {
            // Returning before base.WndProc means the strip never sees the move.
            if (m.Msg == 0x0200 && suppressHighlighting && !this.TopLevelControl.ContainsFocus) //0x0200 mouse move
                return;

            base.WndProc(ref m);

            // This runs after base.WndProc because it rewrites the result that call set.
            if (m.Msg == 0x0021 && clickThrough) //WM_MOUSEACTIVATE
                if (m.Result.ToInt32() == 2) //MA_ACTIVATEANDEAT
                    m.Result = new IntPtr(1); //MA_ACTIVATE
        }
    }
}
