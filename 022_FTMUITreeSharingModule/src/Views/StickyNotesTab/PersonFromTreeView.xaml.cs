/*
 * Code-behind for a user control that only loads its XAML layout; no logic is added here.
 */
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule.Views.StickyNotesTab
{
    /// <summary>
    /// Interaction logic for PersonFromTreeView.xaml
    /// </summary>
    public partial class PersonFromTreeView : UserControl
    {
        public PersonFromTreeView()
        {
            InitializeComponent();
        }
    }
}
