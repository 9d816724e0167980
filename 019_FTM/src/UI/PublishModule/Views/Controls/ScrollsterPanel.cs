/*
 * Plain Panel subclass, hidden from the designer toolbox, that adds no behaviour.
 */
using System.Windows.Forms;

namespace FTM.UI.PublishModule.Views.Controls
{
	[System.ComponentModel.ToolboxItem(false)]
	public class ScrollsterPanel : Panel
	{
		public ScrollsterPanel()
		{
		}
	}
}
