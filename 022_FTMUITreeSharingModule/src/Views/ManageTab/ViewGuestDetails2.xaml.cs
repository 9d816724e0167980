/*
 * Code-behind that handles three events from its XAML. A size change asks a
 * ViewGuestDetailsViewModel data context to refresh its name. A click on the help hint advances
 * the shared help-hint step counter, but only while such a view model is the data context. A
 * hyperlink click closes the tooltip popup attached to relationInfoImage.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using System.Windows.Interactivity;
using FTM.UI.TreeSharingModule.Views.Shared;
using FTM.UI.TreeSharingModule.Views.ViewGuestDetails;
using FTM.Shared;
using System.Linq;

namespace FTM.UI.TreeSharingModule.Views.ManageTab
{
    /// <summary>
    /// Interaction logic for ViewGuestDetails2.xaml
    /// </summary>
    public partial class ViewGuestDetails2 : UserControl
    {
        public ViewGuestDetails2()
        {
            InitializeComponent();
        }

        private void UserControl_SizeChanged(object sender, SizeChangedEventArgs e)
        {
            if (DataContext is ViewGuestDetailsViewModel vm)
            {
                vm.RefreshName();
            }
        }

        private void HelpHint_MouseDown(object sender, MouseButtonEventArgs e)
        {
            if (DataContext is ViewGuestDetailsViewModel)
            {
                // The step counter lives on the shared HelpHintFlowHelper.Instance rather than on
                // the view model, which is only type-checked here.
                HelpHintFlowHelper.Instance.CurrentHelpHintStep++;
            }
        }

        private void Hyperlink_Click(object sender, RoutedEventArgs e)
        {
            // Only the first behavior attached to relationInfoImage is checked, so nothing happens
            // if none are attached or the first is not a PopupTooltipBehavior.
            if (Interaction.GetBehaviors(relationInfoImage).FirstOrDefault() is PopupTooltipBehavior behaviour)
            {
                behaviour.ClosePopup();
            }
        }
    }
}
