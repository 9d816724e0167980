/*
 * Code-behind that only loads the DoNotShowAgain XAML view.
 */
using System.Windows.Controls;

namespace FTM.UI.CustomMessageBoxes
{
	public partial class DoNotShowAgain : UserControl
	{
		public DoNotShowAgain()
		{
			InitializeComponent();
		}
	}
}
