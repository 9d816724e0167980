/*
 * Label whose window is created with WS_EX_TRANSPARENT, so windows beneath it paint first and show
 * through.
 */
using System.ComponentModel;
using System.Windows.Forms;

namespace FTM.UI.Common
{
    [ToolboxItem(false)]
    public class TransparentLabel : System.Windows.Forms.Label
    {
		const int WS_EX_TRANSPARENT = 0x20;

		protected override CreateParams CreateParams
		{
			get
			{
				var cp = base.CreateParams;
				cp.ExStyle |= WS_EX_TRANSPARENT;

				return cp;
			}
		}
    }
}
