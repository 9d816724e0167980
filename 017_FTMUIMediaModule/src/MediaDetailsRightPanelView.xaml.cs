/*
 * Code-behind for the right panel; InitializeComponent loads its XAML layout.
 */
using System.Windows.Controls;

namespace FTM.UI.MediaModule
{
	public partial class MediaDetailsRightPanelView : UserControl
	{
		public MediaDetailsRightPanelView()
		{
			InitializeComponent();
		}
	}
}
