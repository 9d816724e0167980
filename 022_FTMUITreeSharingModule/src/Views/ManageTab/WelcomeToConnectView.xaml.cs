/*
 * Keeps a popup horizontally centred over the invitation options container by checking the
 * container's screen position on each layout pass. It repositions the popup whenever that position
 * has changed since the last pass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

namespace FTM.UI.TreeSharingModule.Views.ManageTab
{
	/// <summary>
	/// Interaction logic for WelcomeToConnectView.xaml
	/// </summary>
	public partial class WelcomeToConnectView : UserControl
	{
		public WelcomeToConnectView()
		{
			InitializeComponent();
		}

		private Point _invitationOptionsContainerScreenPosition;

		private void StackPanel_LayoutUpdated(object sender, System.EventArgs e)
		{
			// PointToScreen throws when the element has no presentation source, so layout passes
			// before the control is shown are skipped.
			if (PresentationSource.FromVisual(invitationOptionsContainer) == null)
			{
				return;
			}

			var p = invitationOptionsContainer.PointToScreen(new Point(0, 0));
			// The cached position makes most layout passes, where nothing moved, return without
			// touching the popup.
			if (p != _invitationOptionsContainerScreenPosition)
			{
				_invitationOptionsContainerScreenPosition = p;

				// Recentering...
				var newCenteringOffset = (invitationOptionsContainer.ActualWidth - welcomeToConnectWSPopup.Width) / 2.0 - 12.0;
				var originalVerticalOffset = welcomeToConnectWSPopup.VerticalOffset;
				welcomeToConnectWSPopup.HorizontalOffset = newCenteringOffset;

				// Setting the same offset again would not count as a change, so the value is moved
				// by one and back to make the popup re-place itself at the new position.
				welcomeToConnectWSPopup.VerticalOffset = originalVerticalOffset + 1;
				welcomeToConnectWSPopup.VerticalOffset = originalVerticalOffset;
			}
		}
	}
}
