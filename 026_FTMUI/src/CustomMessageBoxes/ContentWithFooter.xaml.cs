/*
 * Code-behind that only loads the ContentWithFooter XAML view.
 */
using System.Windows.Controls;

namespace FTM.UI.CustomMessageBoxes
{
	public partial class ContentWithFooter : UserControl
	{
		public ContentWithFooter()
		{
			InitializeComponent();
		}
	}
}
