using System.Windows.Controls;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// The Sticky Notes tab's list of the people (or guests) whose notes can be shown, bound to
    /// the tab's view model (ListItems, SelectedListItem).
    /// </summary>
    public partial class GuestPersonList : UserControl
    {
        public GuestPersonList()
        {
            InitializeComponent();
        }
    }
}
