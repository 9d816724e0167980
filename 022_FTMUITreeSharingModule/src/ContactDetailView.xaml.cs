/*
 * Code-behind for the contact detail view: whenever the button panel is resized, the second button
 * row's minimum height is raised so the panel still fits.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
	///  <summary>
	///  Interaction logic for ContactDetailView.xaml
	///  </summary>
	public partial class ContactDetailView : UserControl
	{
		public ContactDetailView()
		{
			this.InitializeComponent();
		}

		private void BtnPanel_SizeChanged(object sender, SizeChangedEventArgs e)
		{
			// The new minimum is the panel's rendered height plus the first row's Height.Value,
			// which is a pixel size only when that row has a fixed height.
			this._btnRow1.MinHeight = this._btnPanel.ActualHeight + this._btnsRow0.Height.Value;
		}
	}
}
