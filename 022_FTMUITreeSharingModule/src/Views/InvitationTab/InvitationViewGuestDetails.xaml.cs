/*
 * Code-behind for the invitation tab's guest details view. When the control is resized, it asks a
 * ViewGuestDetailsViewModel data context to refresh its name. Clicking a help hint advances the
 * shared help-hint step counter by one, but only when that view model is the data context.
 */
namespace FTM.UI.TreeSharingModule.Views.InvitationTab
{
    using FTM.UI.TreeSharingModule.Views.Shared;
    using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
    using System.Windows;
    using System.Windows.Controls;
    using System.Windows.Input;

    /// <summary>
    /// Interaction logic for InvitationViewGuestDetails.xaml
    /// </summary>
    public partial class InvitationViewGuestDetails : UserControl
    {
        public InvitationViewGuestDetails()
        {
            InitializeComponent();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext is ViewGuestDetailsViewModel viewModel)
            {
                viewModel.RefreshName();
            }
        }

        private void HelpHint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ViewGuestDetailsViewModel)
            {
                HelpHintFlowHelper.Instance.CurrentHelpHintStep++;
            }
        }
    }
}
