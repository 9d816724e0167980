/*
 * Code-behind for a guest list whose sort is restored from and saved to application settings. The
 * constructor applies the saved sort, defaulting to StraightPersonName ascending; each sort change
 * is stored back and the previously sorted column is added as a further key. Selection changes
 * keep the selected guest visible, and the first load that finds a scroll viewer narrows the name
 * column by the scroll bar width.
 */
using FTM.UI.Common.TreeVaultInviteGuest.Behavior;
using FTM.Shared;
using FTM.Themes;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using static FTM.UI.Common.TreeVaultInviteGuest.Behavior.GridViewSort;

namespace FTM.UI.TreeSharingModule
{
	/// <summary>
	/// Interaction logic for GuestList.xaml
	/// </summary>
	public partial class GuestList : UserControl
	{
		/// <summary>
		/// Current sort column and direction, plus the previous ones used as the secondary key;
		/// true means ascending.
		/// </summary>
		private (string columnName, bool oldSortOrder, string tmpColumnName, bool tmpOldSortOrder) _sorting = (
			nameof(GuestGroupViewModel<object>.StraightPersonName),
			true,
			nameof(GuestGroupViewModel<object>.PersonAge),
			true);

		public GuestList()
		{
			InitializeComponent();

			var initialSort = Settings.Default.ConnectWorkspaceGuestListTabSort ?? new ColumnSortDescription { ColumnName = nameof(GuestGroupViewModel<object>.StraightPersonName), SortDescending = false };
			GridViewSort.ApplySort(ListView, initialSort.ColumnName, initialSort.SortDescending);
			ListView.Loaded += ListView_Loaded;
		}

		private void ListView_SortChanged(object sender, SortChangedEventArgs e)
		{
			Settings.Default.ConnectWorkspaceGuestListTabSort = new ColumnSortDescription
			{
				ColumnName = e.ColumnName,
				SortDescending = e.SortDirection == ListSortDirection.Descending
			};
			// A new column makes the old primary the secondary; re-sorting the same column keeps
			// the older secondary.
			if (!e.ColumnName.Equals(_sorting.columnName))
			{
				_sorting.tmpColumnName = _sorting.columnName;
				_sorting.tmpOldSortOrder = _sorting.oldSortOrder;
			}
			if (!(ListView.ItemsSource is ICollectionView source))
				return; // Do nothing if the source is not a collection!

			// Appended after existing descriptions, so it only breaks ties.
			source.SortDescriptions.Add(new SortDescription(_sorting.tmpColumnName, _sorting.tmpOldSortOrder ? ListSortDirection.Ascending : ListSortDirection.Descending));
			if (ListView.Items.Count > 0)
			{
				ListView.ScrollIntoView(ListView.Items[0]);
			}
			_sorting.columnName = e.ColumnName;
			_sorting.oldSortOrder = e.SortDirection == ListSortDirection.Ascending;
		}

		private void ListView_SelectionChanged(object sender, SelectionChangedEventArgs e)
		{
			if (DataContext is GroupedGuestListViewModel groupedGuestListViewModel)
			{
				ListView.ScrollIntoView(groupedGuestListViewModel.SelectedGuest);
			}
		}

		private bool isFirstTimeAlignGuestNameColumn = true;
		private void ListView_Loaded(object sender, RoutedEventArgs e)
		{
			if (isFirstTimeAlignGuestNameColumn)
			{
				var lvScrollViewer = ListView?.FindVisualChild<ScrollViewer>();
				bool needScrollSpace = lvScrollViewer?.ComputedVerticalScrollBarVisibility == Visibility.Visible;
				if (needScrollSpace)
				{
					var w = guestNameColumn.Width - SystemParameters.VerticalScrollBarWidth;
					if (w > hiddenColumn1.MinWidth && w > 0)
					{
						guestNameColumn.Width = w;
					}
				}
				if (lvScrollViewer != null)
				{
					// Cleared only once a scroll viewer is found, so a later Loaded retries if
					// none existed yet.
					isFirstTimeAlignGuestNameColumn = false;
				}
			}
		}
	}
}
