/*
 * Builds the control's drop-down menu from the view model's recent-person entries whenever the
 * data context becomes a SelectIndividualControlViewModel, and passes a clicked entry's person
 * back to that view model. Each menu item carries its person in Tag, which the click handler
 * reads. The menu is replaced on each data context change, so it shows the entries only as they
 * were at that moment.
 */
using FTM.UI.TreeSharingModule.Views.StickyNotesTab.AddFactDialog;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule.Controls.SelectIndividualControl
{
    public partial class SelectIndividualControl : UserControl
    {
        public SelectIndividualControl()
        {
            InitializeComponent();

            DataContextChanged += SelectIndividualControl_DataContextChanged;
        }

        private void SelectIndividualControl_DataContextChanged(object sender, DependencyPropertyChangedEventArgs e)
        {
            if (DataContext is SelectIndividualControlViewModel viewModel)
            {
                DropDownButton.DropDownMenuItems = new List<UIElement>();
                foreach (var item in viewModel.MRUPersonMenuItems)
                {
                    var menuItem = new MenuItem
                    {
                        Header = item.Header,
                        Tag = item.Person
                    };
                    menuItem.Click += MenuItem_Click;
                    DropDownButton.DropDownMenuItems.Add(menuItem);
                }
            }
        }

        private void MenuItem_Click(object sender, RoutedEventArgs e)
        {
            // viewModel dropdown menu item logic
            if (this.DataContext is SelectIndividualControlViewModel viewModel)
            {
                if (sender is MenuItem item)
                {
                    // Items whose Tag is not an IPerson are ignored; the view model's setter also
                    // ignores a person with the current ID.
                    if (item.Tag is IPerson person)
                    {
                        viewModel.Person = person;
                    }
                }
            }
        }
    }
}
