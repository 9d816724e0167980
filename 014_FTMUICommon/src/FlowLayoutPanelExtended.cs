/*
 * Exposes the inherited VScroll and HScroll flags as read-only properties that tell whether each
 * scroll bar is shown.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class FlowLayoutPanelExtended : FlowLayoutPanel
    {        
        public bool VScrollVisible
        {
            get { return base.VScroll; }
        }

        public bool HScrollVisible
        {
            get { return base.HScroll; }
        }
    }
}
