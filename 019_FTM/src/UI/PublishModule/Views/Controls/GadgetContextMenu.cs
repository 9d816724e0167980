/*
 * Context menu strip that adds only a settable IGadget reference; the IContainer constructor lets
 * a designer container own and dispose the menu.
 */
using System.Windows.Forms;
using FTM.Charting.Shared.Gadgets;

namespace FTM.UI.PublishModule.Views.Controls
{
    [System.ComponentModel.ToolboxItem(false)]
    public class GadgetContextMenu : ContextMenuStrip
    {
        protected IGadget gadget;

        public GadgetContextMenu() : base()
		{
		}

        public GadgetContextMenu(System.ComponentModel.IContainer container)
			: base(container)
		{
		}

        public IGadget Gadget
        {
            get { return gadget; }
            set { gadget = value; }
        }
    }
}
