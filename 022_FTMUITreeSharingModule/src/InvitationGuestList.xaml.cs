/*
 * Code-behind for the guest list. At construction it restores the saved column sort, or name
 * ascending if none is saved. On each sort change it saves the new sort and appends a sort on the
 * previously active column. On first load it narrows the guest name column by the scroll bar width
 * when a vertical scroll bar is shown.
 */
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using System;
using System.Windows.Controls;
using FTM.Shared;
using FTM.Themes;
using System.Windows;
using System.ComponentModel;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// Interaction logic for InvitationGuestList.xaml
	/// </summary>
	public partial class InvitationGuestList : UserControl
	{
        (string Item1, bool Item2, string Item3, bool Item4) _sorting = ("StraightPersonName", true, "PersonAge", true);

        public InvitationGuestList()
        {
            InitializeComponent();
            
            var sortingColumn = Settings.Default.ConnectWorkspaceInviteGuestTabSort ?? new ColumnSortDescription { ColumnName = "StraightPersonName", SortDescending = false };
            GridViewSort.ApplySort(ListView, sortingColumn.ColumnName, sortingColumn.SortDescending);

            ListView.Loaded += ListView_Loaded;
        }

        /// <summary>
        /// _sorting holds the current column and ascending flag in Item1/Item2, and the previous
        /// ones in Item3/Item4. Going from name ascending to age, Item3 becomes
        /// "StraightPersonName" and a name ascending sort is appended.
        /// </summary>
        private void ListView_SortChanged(object sender, SortChangedEventArgs e)
        {
            Settings.Default.ConnectWorkspaceInviteGuestTabSort = new ColumnSortDescription
            {
                ColumnName = e.ColumnName,
                SortDescending = (e.SortDirection == ListSortDirection.Descending)
            };

            if (!e.ColumnName.Equals(_sorting.Item1))
            {
                _sorting.Item3 = _sorting.Item1;
                _sorting.Item4 = _sorting.Item2;
            }

            // Without an ICollectionView source, no extra sort is added and the tuple is not
            // updated.
            if (!(ListView.ItemsSource is ICollectionView collectionView)) return;

            collectionView.SortDescriptions.Add(
                new SortDescription(_sorting.Item3, _sorting.Item4 ? (ListSortDirection.Ascending) : (ListSortDirection.Descending)));

            // Returns to the top after a re-sort.
            if (ListView.Items.Count > 0)
                ListView.ScrollIntoView(ListView.Items[0]);

            _sorting.Item1 = e.ColumnName;
            _sorting.Item2 = e.SortDirection == ListSortDirection.Ascending;
        }


        /// <summary>
        /// Loaded can fire more than once; the flag clears once a ScrollViewer was found, so the
        /// width check runs on that load only.
        /// </summary>
        bool isFirstTimeAlignGuestNameColumn = true;
        private void ListView_Loaded(object sender, RoutedEventArgs e)
        {
            if (isFirstTimeAlignGuestNameColumn)
            {
                var scrollViewer = ListView?.FindVisualChild<ScrollViewer>();

                if (scrollViewer?.ComputedVerticalScrollBarVisibility == Visibility.Visible)
                {
                    var delta = guestNameColumn.Width - SystemParameters.VerticalScrollBarWidth;

                    // With a width of 200 and a 17-pixel scroll bar, delta is 183, which is
                    // applied only if it exceeds hiddenColumn1's MinWidth.
                    if (delta > hiddenColumn1.MinWidth && delta > 0)
                        guestNameColumn.Width = delta;
                }

                if (scrollViewer != null)
                    isFirstTimeAlignGuestNameColumn = false;
            }
        }
	}
}
