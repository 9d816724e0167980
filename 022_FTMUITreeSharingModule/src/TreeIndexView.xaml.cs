/*
 * Code-behind for a person list view. It forwards slider drag events and the current selection to
 * a TreeIndexViewModel when that is the DataContext. On a sort change, it saves the new column and
 * direction to settings and adds the previously sorted column as a secondary sort.
 */
using FTM.Shared;
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using FTM.UI.TreeSharingModule.Views.FindTab.TreeIndex;
using System.ComponentModel;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// Interaction logic for TreeIndexView.xaml
    /// </summary>
    public partial class TreeIndexView : UserControl
    {
        /// <summary>
        /// Stores the current column and whether it is ascending, then the secondary column and
        /// whether it is ascending.
        /// </summary>
        private (string, bool, string, bool) _sorting = ("Name", true, "Age", true);

        public TreeIndexView()
        {
            InitializeComponent();
            GridViewSort.ApplySort(ListView, "Name", false);
        }

        public void FamilyCircleSlider_DragStarted(object sender, DragStartedEventArgs e)
        {
            (this.DataContext as TreeIndexViewModel)?.FamilyCircleSlider_DragStarted(sender, e);
        }

        public void FamilyCircleSlider_DragCompleted(object sender, DragCompletedEventArgs e)
        {
            (this.DataContext as TreeIndexViewModel)?.FamilyCircleSlider_DragCompleted(sender, e);
        }

        private void ListView_OnSelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (this.DataContext is TreeIndexViewModel viewModel)
            {
                if (sender is ListView listView)
                {
                    // Passes a new list of the selected people on every change, skipping items of
                    // other types.
                    viewModel.SelectedPersons = listView.SelectedItems.OfType<TreeIndexPersonViewModel>().ToList();
                }
            }
        }

        private void ListView_SortChanged(object sender, SortChangedEventArgs e)
        {
            Settings.Default.ConnectWorkspaceInviteGuestTabSort = new ColumnSortDescription
            {
                ColumnName = e.ColumnName,
                SortDescending = e.SortDirection == ListSortDirection.Descending
            };

            // When the column changes, the previous primary becomes the secondary sort. For
            // example, after Name ascending, clicking Age descending adds Name ascending as the
            // secondary. Clicking the same column again keeps the earlier secondary.
            if (!e.ColumnName.Equals(_sorting.Item1))
            {
                _sorting.Item3 = _sorting.Item1;
                _sorting.Item4 = _sorting.Item2;
            }

            if (!(ListView.ItemsSource is ICollectionView collectionView)) return;
            collectionView.SortDescriptions.Add(
                new SortDescription(_sorting.Item3, _sorting.Item4 ? ListSortDirection.Ascending : ListSortDirection.Descending));
            if (ListView.Items.Count > 0)
            {
                ListView.ScrollIntoView(ListView.Items[0]);
            }

            _sorting.Item1 = e.ColumnName;
            _sorting.Item2 = e.SortDirection == ListSortDirection.Ascending;
        }
    }
}
