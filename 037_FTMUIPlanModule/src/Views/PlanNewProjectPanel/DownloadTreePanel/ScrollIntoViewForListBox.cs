/*
 * Attached properties that keep a ListBox's selected item scrolled into view. Setting
 * ScrollSelectedIntoView to true adds a SelectionChanged handler to any Selector, and false
 * removes it. A change of SortItems to either value triggers one scroll, so a bound value that is
 * flipped after each re-sort brings the selection back into view. Both paths end in
 * ScrollIntoView, which defers the work through the dispatcher.
 */
namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel
{
	using System.Windows;
	using System.Windows.Controls;
	using System.Windows.Controls.Primitives;

	/// <summary>
	/// Scroll selected items into view for all ListBoxes - no matter the DataContext
	/// </summary>
	public static class ScrollIntoViewForListBox
	{
		public static readonly DependencyProperty ScrollSelectedIntoViewProperty =
			DependencyProperty.RegisterAttached("ScrollSelectedIntoView", typeof(bool),
				typeof(ScrollIntoViewForListBox), new UIPropertyMetadata(false, OnScrollSelectedIntoViewChanged));

		/// <summary>
		/// No default value is given, so SortItems starts false, and the callback runs only when
		/// the value actually changes.
		/// </summary>
		public static readonly DependencyProperty SortItemsProperty =
			DependencyProperty.RegisterAttached("SortItems", typeof(bool),
				typeof(ScrollIntoViewForListBox), new PropertyMetadata(OnSortItemsChanged));

		public static bool GetScrollSelectedIntoView(ListBox listBox)
		{
			return (bool)listBox.GetValue(ScrollSelectedIntoViewProperty);
		}

		public static void SetScrollSelectedIntoView(ListBox listBox, bool value)
		{
			listBox.SetValue(ScrollSelectedIntoViewProperty, value);
		}

		private static void OnScrollSelectedIntoViewChanged(DependencyObject d,
			DependencyPropertyChangedEventArgs e)
		{
			var selector = d as Selector;
			if (selector == null) return;
			if (!(e.NewValue is bool)) return;
			if ((bool)e.NewValue)
			{
				selector.AddHandler(Selector.SelectionChangedEvent,
					new RoutedEventHandler(ListBoxSelectionChangedHandler));
			}
			else
			{
				// A fresh delegate still removes the handler added earlier, because delegates to
				// the same static method compare equal.
				selector.RemoveHandler(Selector.SelectionChangedEvent,
					new RoutedEventHandler(ListBoxSelectionChangedHandler));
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

		private static void OnSortItemsChanged(DependencyObject sender, DependencyPropertyChangedEventArgs e)
		{
			ScrollIntoView(sender);
		}

		private static void ListBoxSelectionChangedHandler(object sender, RoutedEventArgs e)
		{
			ScrollIntoView(sender);
		}

		private static void ScrollIntoView(object sender)
		{
			// Any Selector can carry the handler, but only a ListBox is scrolled; other selectors
			// return here.
			if (!(sender is ListBox)) return;
			var lb = sender as ListBox;
			// BeginInvoke defers the scroll until current selection or sort processing is done.
			// UpdateLayout then lays out the new item order, and SelectedItem is rechecked because
			// it may have been cleared in the meantime.
			if (lb.SelectedItem != null)
				lb.Dispatcher.BeginInvoke((System.Action)(() =>
				{
					lb.UpdateLayout();
					if (lb.SelectedItem != null)
					{
						lb.ScrollIntoView(lb.SelectedItem);
					}
				}));
		}
	}
}
