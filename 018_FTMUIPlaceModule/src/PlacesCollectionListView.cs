/*
 * A WPF places list is hosted inside a Windows Forms control through an ElementHost, and its theme
 * is kept in step with the program settings. The constructor applies a theme to the list's
 * resources, and the ProgramSettingsChanged subscription applies it again whenever the colour
 * scheme flag is set. The injected view model becomes the list's DataContext and is handed the
 * list's tree view.
 */
using System;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.ObjectBuilder;
using FTM.Shared;
using FTM.UI;
using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Themes;
using FTM.UI.Places;


namespace FTM.UI.PlaceModule
{
    [SmartPart]
    public partial class PlacesCollectionListView : UserControl
    {
        private PlacesViewModel _viewModel;
        public PlacesCollectionListView()
        {
            InitializeComponent();
            // Brightness runs from 0 for black to 1 for white. When the window background is 0.1
            // or darker, the saved colour scheme is ignored and a fixed fallback theme is used.
            Theme.ThemeId theme = SystemColors.Window.GetBrightness() > .1 ?
                (Theme.ThemeId)Settings.Default.ColorScheme :
                Theme.ThemeId.FamilyTreeMagazineClassic;
            Theme.ApplyTheme(placesListView.Resources, theme);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption = ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // The event data is a set of flags, so this tests one bit. Settings changes without
            // the colour scheme bit leave the theme alone.
            if ( (e.Data & ProgramSettingsInfoChanged.SettingsChanged.ColorSchemeChanged) ==
                    ProgramSettingsInfoChanged.SettingsChanged.ColorSchemeChanged )
            {
                Theme.ThemeId theme = SystemColors.Window.GetBrightness() > .1 ?
                    (Theme.ThemeId)Settings.Default.ColorScheme :
                    Theme.ThemeId.FamilyTreeMagazineClassic;
                Theme.ApplyTheme(placesListView.Resources, theme);
            }
        }

        [CreateNew]
        public PlacesViewModel ViewModel
        {
            get { return _viewModel; }
            set
            {
                _viewModel = value;
                placesListView.DataContext = value;
                // A null model clears the DataContext, and the tree view is handed over only to a
                // real model.
                if ( value != null )
                    value.TreeView = placesListView.TreeView;
            }
        }
    }
}
