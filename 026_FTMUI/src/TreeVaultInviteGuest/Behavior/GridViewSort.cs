using System;
using System.Collections;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;

namespace FTM.UI.Common.TreeVaultInviteGuest.Behavior
{
    /// <summary>
    /// Gives a comparer for sorting a list by one property (null: the list's own sort).
    /// </summary>
    public interface IGridViewSortComparerProvider
    {
    }

    /// <summary>
    /// A list sorted by its source (not in the list view): sorts by the column and tells whether
    /// the column now sorts ascending, and whether the sort was done.
    /// </summary>
    public interface IAsyncSortingCommand
    {
        System.Threading.Tasks.Task<(bool isAscending, bool result)> ExecuteSortAsync(string columnName, System.Threading.CancellationToken ct);
    }

    /// <summary>
    /// The column a list was sorted by, and which way.
    /// </summary>
    public class SortChangedEventArgs : RoutedEventArgs
    {
        public SortChangedEventArgs(RoutedEvent routedEvent, object source, string columnName, ListSortDirection sortDirection)
            : base(routedEvent, source)
        {
            ColumnName = columnName;
            SortDirection = sortDirection;
        }

        public string ColumnName { get; }

        public ListSortDirection SortDirection { get; }
    }

    public delegate void SortChangedEventHandler(object sender, SortChangedEventArgs e);

    /// <summary>
    /// Sorts a ListView's GridView by the column whose header is clicked: by the column's
    /// PropertyName (else its binding's path), ascending first and the other way on a second
    /// click, and tells the list's SortChanged handlers.
    /// </summary>
    public static class GridViewSort
    {
        public static readonly DependencyProperty PropertyNameProperty =
            DependencyProperty.RegisterAttached("PropertyName", typeof(string), typeof(GridViewSort), new PropertyMetadata(null));

        public static string GetPropertyName(DependencyObject obj) => (string)obj.GetValue(PropertyNameProperty);

        public static void SetPropertyName(DependencyObject obj, string value) => obj.SetValue(PropertyNameProperty, value);

        public static readonly RoutedEvent SortChangedEvent =
            EventManager.RegisterRoutedEvent("SortChanged", RoutingStrategy.Bubble, typeof(SortChangedEventHandler), typeof(GridViewSort));

        /// <summary>
        /// A list with a SortChanged handler sorts on header clicks.
        /// </summary>
        public static void AddSortChangedHandler(DependencyObject obj, SortChangedEventHandler handler)
        {
            if (obj is ListView listView)
            {
                listView.RemoveHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
                listView.AddHandler(GridViewColumnHeader.ClickEvent, new RoutedEventHandler(ColumnHeader_Click));
                listView.AddHandler(SortChangedEvent, handler);
            }
        }

        public static void RemoveSortChangedHandler(DependencyObject obj, SortChangedEventHandler handler)
        {
            (obj as UIElement)?.RemoveHandler(SortChangedEvent, handler);
        }

        private static readonly DependencyProperty SortStateProperty =
            DependencyProperty.RegisterAttached("SortState", typeof(Tuple<string, ListSortDirection>), typeof(GridViewSort), new PropertyMetadata(null));

        /// <summary>
        /// Sorts the list by the property, without telling the handlers (a saved sort applied).
        /// </summary>
        public static void ApplySort(ListView listView, string propertyName, bool descending)
        {
            if (listView == null || string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            var direction = descending ? ListSortDirection.Descending : ListSortDirection.Ascending;
            listView.SetValue(SortStateProperty, Tuple.Create(propertyName, direction));
            listView.Items.SortDescriptions.Clear();
            listView.Items.SortDescriptions.Add(new SortDescription(propertyName, direction));
        }

        private static void ColumnHeader_Click(object sender, RoutedEventArgs e)
        {
            var listView = sender as ListView;
            var column = (e.OriginalSource as GridViewColumnHeader)?.Column;
            if (listView == null || column == null)
            {
                return;
            }
            string propertyName = GetPropertyName(column) ?? ((column.DisplayMemberBinding as Binding)?.Path?.Path);
            if (string.IsNullOrEmpty(propertyName))
            {
                return;
            }
            var state = (Tuple<string, ListSortDirection>)listView.GetValue(SortStateProperty);
            bool descending = state != null && state.Item1 == propertyName && state.Item2 == ListSortDirection.Ascending;
            ApplySort(listView, propertyName, descending);
            listView.RaiseEvent(new SortChangedEventArgs(SortChangedEvent, listView, propertyName,
                descending ? ListSortDirection.Descending : ListSortDirection.Ascending));
        }
    }
}
