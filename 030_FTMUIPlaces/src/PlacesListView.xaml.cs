using System.Windows.Controls;

namespace FTM.UI.Places
{
    /// <summary>
    /// The places workspace's list (hosted by the place module's list view); its data context is
    /// the PlacesViewModel, which gets the tree through TreeView.
    /// </summary>
    public partial class PlacesListView : UserControl
    {
        public PlacesListView()
        {
            InitializeComponent();
        }

        public TreeView TreeView
        {
            get { return treeView; }
        }
    }
}
