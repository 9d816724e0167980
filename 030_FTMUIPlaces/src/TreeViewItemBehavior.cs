/*
 * Attached property that, when set true on a TreeViewItem, subscribes it to its own Selected
 * event, and when set false unsubscribes it. On selection the handler finds the PlacesViewModel by
 * climbing visual parents. It scrolls the row into view only when that view model's SelectedItem
 * is not the row's own data.
 */
using UIFramework;
using System.Windows;
using System.Windows.Controls;

namespace FTM.UI.Places
{
    public static class TreeViewItemBehavior
    {
        public static readonly DependencyProperty IsBroughtIntoViewWhenSelectedProperty =
            DependencyProperty.RegisterAttached(
                "IsBroughtIntoViewWhenSelected",
                typeof(bool),
                typeof(TreeViewItemBehavior),
                new UIPropertyMetadata(false, OnIsBroughtIntoViewWhenSelectedChanged));

        public static bool GetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem)
        {
            return (bool)treeViewItem.GetValue(IsBroughtIntoViewWhenSelectedProperty);
        }

        public static void SetIsBroughtIntoViewWhenSelected(TreeViewItem treeViewItem, bool value)
        {
            treeViewItem.SetValue(IsBroughtIntoViewWhenSelectedProperty, value);
        }

        static void OnIsBroughtIntoViewWhenSelectedChanged(DependencyObject depObj, DependencyPropertyChangedEventArgs e)
        {
            var item = depObj as TreeViewItem;
            if (item == null)
            {
                return;
            }

            // A non-bool value leaves the subscription as it is.
            if (e.NewValue is bool == false)
            {
                return;
            }

            if ((bool)e.NewValue)
            {
                item.Selected += OnTreeViewItemSelected;
            }
            else
            {
                item.Selected -= OnTreeViewItemSelected;
            }
        }
        
        private static void OnTreeViewItemSelected(object sender, RoutedEventArgs e)
        {
            // Selected bubbles, so events raised by descendant rows reach each ancestor; this
            // keeps only the row that was itself selected.
            if (sender != e.OriginalSource)
            {
                return;
            }

            var item = e.OriginalSource as TreeViewItem;
            if (item == null || item.IsSelected == false)
            {
                return;
            }

            var oldSelectedItem = item.DataContext as TreeViewItemViewModel;
            var newSelectedItem = GetPlacesViewModel(item)?.SelectedItem;
            // No PlacesViewModel, no SelectedItem, or a SelectedItem equal to this row's data
            // context all end without scrolling.
            if (newSelectedItem == null || newSelectedItem.Equals(oldSelectedItem))
            {
                return;
            }

            item.BringIntoView();
        }

        private static PlacesViewModel GetPlacesViewModel(FrameworkElement element)
        {
            if (element == null)
            {
                return null;
            }

            var placesViewModel = element.DataContext as PlacesViewModel;
            if (placesViewModel != null)
            {
                return placesViewModel;
            }

            // The climb continues only from a MyTreeViewItem; any other element whose DataContext
            // is not a PlacesViewModel ends the search with null.
            var parent = ((element as MyTreeViewItem)?.GetVisualParent());
            if (parent == null)
            {
                return null;
            }

            return GetPlacesViewModel(parent);
        }
    }
}
