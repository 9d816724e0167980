/*
 * Attached properties that keep a ListBox's selected item scrolled into view. Turning
 * ScrollSelectedIntoView on adds a SelectionChanged handler, and any change to SortItems runs the
 * same routine. Both paths end in ScrollIntoView, which queues the scroll on the dispatcher so it
 * runs after pending layout work.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
    public static class ScrollIntoViewForListBox
    {
        /// <summary>
        /// Defaults to false; only a change between true and false adds or removes the handler.
        /// </summary>
        public static readonly DependencyProperty ScrollSelectedIntoViewProperty = DependencyProperty.RegisterAttached("ScrollSelectedIntoView", typeof(bool), typeof(ScrollIntoViewForListBox), new UIPropertyMetadata(false, OnScrollSelectedIntoViewChanged));

        /// <summary>
        /// With no default given, the bool value starts as false. The callback fires on every value
        /// change in either direction, so flipping the value re-scrolls each time.
        /// </summary>
        public static readonly DependencyProperty SortItemsProperty =
           DependencyProperty.RegisterAttached("SortItems",
           typeof(bool), typeof(ScrollIntoViewForListBox), new PropertyMetadata(OnSortItemsChanged));

        public static bool GetScrollSelectedIntoView(ListBox listBox)
        {
            return (bool)listBox.GetValue(ScrollSelectedIntoViewProperty);
        }

        public static void SetScrollSelectedIntoView(ListBox listBox, bool value)
        {
            listBox.SetValue(ScrollSelectedIntoViewProperty, value);
        }

        /// <summary>
        /// Works on any Selector, although the typed accessors take a ListBox; ScrollIntoView later
        /// ignores senders that are not ListBoxes.
        /// </summary>
        private static void OnScrollSelectedIntoViewChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            Selector selector = d as Selector;
            if (selector == null)
                return;

            if (!(e.NewValue is bool))
                return;

            if ((bool)e.NewValue == true)
            {
                selector.AddHandler(Selector.SelectionChangedEvent, new RoutedEventHandler(ListBoxSelectionChangedHandler));
            }
            else
            {
                // A new delegate over the same static method compares equal to the one that was
                // added, so this call removes the handler.
                selector.RemoveHandler(Selector.SelectionChangedEvent, new RoutedEventHandler(ListBoxSelectionChangedHandler));
            }
        }

        public static bool GetSortItems(DependencyObject obj)
        {
            return (bool)obj.GetValue(SortItemsProperty);
        }

        public static void SetSortItems(DependencyObject obj, bool value)
        {
            obj.SetValue(SortItemsProperty, value);
        }

        private static void OnSortItemsChanged(DependencyObject sender,
           DependencyPropertyChangedEventArgs e)
        {
            ScrollIntoView(sender);
        }

        private static void ListBoxSelectionChangedHandler(object sender, RoutedEventArgs e)
        {
            ScrollIntoView(sender);
        }

        /// <summary>
        /// Returns without queuing any work when nothing is selected.
        /// </summary>
        private static void ScrollIntoView(object sender)
        {
            if (!(sender is ListBox))
                return;

            ListBox listBox = sender as ListBox;
            if (listBox.SelectedItem != null)
            {
                listBox.Dispatcher.BeginInvoke(
                    (System.Action)(() =>
                    {
                        // UpdateLayout forces pending sort or item changes to be laid out first,
                        // so the selected item's position is current before the scroll.
                        listBox.UpdateLayout();
                        // The selection is checked again because it may have been cleared between
                        // queuing this work and running it.
                        if (listBox.SelectedItem != null)
                            listBox.ScrollIntoView(listBox.SelectedItem);
                    })
                );
            }
        }
    }
}
