/*
 * Keeps a bindable IList and a ListBox's selection in step in both directions. Assigning
 * SelectedItems copies its items into the ListBox, and if the list raises CollectionChanged, later
 * adds, removes and resets are mirrored as well. The ListBox's SelectionChanged writes back into
 * the list, optionally re-sorting it into the ListBox's item order. Two counters stop each side's
 * writes from bouncing back, because a handler returns while the other side's counter is above
 * zero. Detaching unhooks the ListBox events and clears the property, which also unsubscribes from
 * the list.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Data;
using System.Windows.Input;
using System.Windows.Interactivity;

namespace FTM.UI.Behaviors
{
    public class MultipleSelectionBindingBehavior : Behavior<ListBox>
    {
        /// <summary>
        /// UponReceipt keeps SelectedItems in the order items were selected; Relative re-sorts it
        /// by each item's index in the ListBox.
        /// </summary>
        public enum OrderingTypes
        {
            UponReceipt,
            Relative
        }

        public static readonly DependencyProperty SelectedItemsProperty =
                DependencyProperty.Register("SelectedItems",
                typeof(IList),
                typeof(MultipleSelectionBindingBehavior),
                new PropertyMetadata(OnSelectedItemsPropertyChanged));

        public OrderingTypes SelectedItemsOrder { get; set; }

        public IList SelectedItems
        {
            get { return (IList)GetValue(SelectedItemsProperty); }
            set { SetValue(SelectedItemsProperty, value); }
        }

        /// <summary>
        /// Above zero while Lb_SelectionChanged writes into SelectedItems, so the list-side
        /// handlers do not copy those writes back into the ListBox.
        /// </summary>
        private int _ignoreSelectedItemsPropertyChanged;
        /// <summary>
        /// Above zero while the list side writes into the ListBox, so the SelectionChanged events
        /// that follow are ignored by Lb_SelectionChanged.
        /// </summary>
        private int _ignoreLbSelectionChanged;

        private static void OnSelectedItemsPropertyChanged(DependencyObject d, DependencyPropertyChangedEventArgs e)
        {
            var behavior = (MultipleSelectionBindingBehavior)d;

            var oldList = (IList)e.OldValue;
            // The previous list is unsubscribed first so a replaced list no longer drives the
            // ListBox.
            if (oldList != null)
            {
                var oc = oldList as INotifyCollectionChanged;
                if (oc != null)
                    oc.CollectionChanged -= behavior.NotifySelectedItemsChanged_CollectionChanged;
            }

            var newList = (IList)e.NewValue;

            if (newList == null) { return; }

            // A list assigned while the ListBox side is writing is subscribed to but not copied
            // into the ListBox.
            if (behavior._ignoreSelectedItemsPropertyChanged > 0)
            {
                var gc = newList as INotifyCollectionChanged;
                if (gc != null)
                    gc.CollectionChanged += behavior.NotifySelectedItemsChanged_CollectionChanged;
                return;
            }

            behavior._ignoreLbSelectionChanged++;
            try
            {
                //explicit copy of list items
                if (behavior.AssociatedObject.SelectionMode != SelectionMode.Single)
                {
                    // Clearing first makes the ListBox selection match newList exactly instead of
                    // adding to what was already selected.
                    behavior.AssociatedObject.SelectedItems.Clear();
                    foreach (var item in newList)
                    {
                        behavior.AssociatedObject.SelectedItems.Add(item);
                    }
                }
                else
                {
                    // In Single mode only the first item is selected; an empty list leaves the
                    // current selection in place.
                    if (newList.Count > 0)
                        behavior.AssociatedObject.SelectedItem = newList[0];
                }


                // Subscribing only after the copy means later edits of the list flow into the
                // ListBox, while the copy above raises nothing back.
                var nc = newList as INotifyCollectionChanged;
                if (nc != null)
                    nc.CollectionChanged += behavior.NotifySelectedItemsChanged_CollectionChanged;
            }
            finally
            {
                behavior._ignoreLbSelectionChanged--;
            }
        }

        //Update Selected Items
        private void NotifySelectedItemsChanged_CollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            if (_ignoreSelectedItemsPropertyChanged > 0) return;

            _ignoreLbSelectionChanged++;
            try
            {
                // In Single mode every change reselects the list's first item, or null when the
                // list is empty, whatever the action was.
                if (AssociatedObject.SelectionMode == SelectionMode.Single)
                {
                    AssociatedObject.SelectedItem = ((IEnumerable<object>)sender).FirstOrDefault();
                    return;
                }

                // Actions other than Add, Remove and Reset leave the ListBox selection unchanged.
                switch (e.Action)
                {
                    case NotifyCollectionChangedAction.Add:
                        // New items are inserted at their list positions: adding two items at
                        // NewStartingIndex 3 inserts them at 3 and 4.
                        for (int index = 0; index < e.NewItems.Count; index++)
                        {
                            AssociatedObject.SelectedItems.Insert(e.NewStartingIndex + index, e.NewItems[index]);
                        }
                        break;
                    case NotifyCollectionChangedAction.Remove:
                        foreach (object item in e.OldItems)
                        {
                            AssociatedObject.SelectedItems.Remove(item);
                        }
                        break;
                    case NotifyCollectionChangedAction.Reset:
                        AssociatedObject.SelectedItems.Clear();
                        break;
                }
            }
            finally
            {
                _ignoreLbSelectionChanged--;
            }
        }

        #region select
        /// <summary>
        /// When true, null entries among newly selected items are not added to SelectedItems.
        /// </summary>
        public bool IgnoreNull { get; set; }

        protected override void OnAttached()
        {
            base.OnAttached();
            AssociatedObject.MouseDown += AssociatedObject_MouseDown;
            AssociatedObject.SelectionChanged += Lb_SelectionChanged;
        }

        protected override void OnDetaching()
        {
            AssociatedObject.MouseDown -= AssociatedObject_MouseDown;
            AssociatedObject.SelectionChanged -= Lb_SelectionChanged;
            // Setting null runs OnSelectedItemsPropertyChanged, which unsubscribes from the old
            // list and stops there.
            SelectedItems = null;
            base.OnDetaching();
        }

        /// <summary>
        /// A mouse press empties the bound list; for an observable list the resulting Reset reaches
        /// NotifySelectedItemsChanged_CollectionChanged, which clears the ListBox selection too.
        /// </summary>
        private void AssociatedObject_MouseDown(object sender, MouseButtonEventArgs e)
        {
            SelectedItems?.Clear();
        }

        private void Lb_SelectionChanged(object sender, SelectionChangedEventArgs e)
        {
            if (_ignoreLbSelectionChanged > 0)
                return;

            _ignoreSelectedItemsPropertyChanged++;
            try
            {

                // With no list bound yet, a new instance of the binding source property's type is
                // built through its parameterless constructor and assigned on the source; if the
                // binding carries it back, OnSelectedItemsPropertyChanged sees this counter raised
                // and only subscribes to it.
                if (SelectedItems == null)
                {
                    var bindingExpression = BindingOperations.GetBindingExpression(this, SelectedItemsProperty);
                    if (bindingExpression != null)
                    {
                        var s = bindingExpression.ResolvedSourcePropertyName;
                        if (s != null)
                        {
                            var source = bindingExpression.ResolvedSource;
                            if (source != null)
                            {
                                PropertyInfo prop = source.GetType().GetProperty(s);
                                if (prop != null)
                                {
                                    // Create a new instance of the property.
                                    //     Insure that the instance has the new operator, containing a
                                    //     New() [parameterless-constructor].
                                    //
                                    object newPropValue = Activator.CreateInstance(prop.PropertyType);

                                    prop.SetValue(source,
                                                  newPropValue,
                                                  null);
                                }
                            }
                        }
                    }
                }

                // Only the change reported by the event is applied, so items already in the list
                // keep their positions.
                foreach (var item in e.RemovedItems)
                {
                    SelectedItems.Remove(item);
                }
                foreach (var item in e.AddedItems)
                {
                    if (item != null || !IgnoreNull)
                        SelectedItems.Add(item);
                }

                // Example: items A, B, C at indexes 0, 1, 2; selecting C then A gives [C, A],
                // which is rewritten as [A, C]; the list is rewritten only when the order actually
                // differs.
                if (SelectedItemsOrder == OrderingTypes.Relative && SelectedItems.Count > 1)
                {
                    var newSelectedItems = SelectedItems.Cast<object>().OrderBy(i => AssociatedObject.Items.IndexOf(i)).ToArray();
                    if (!SelectedItems.Cast<object>().SequenceEqual(newSelectedItems))
                    {
                        SelectedItems.Clear();
                        foreach (var item in newSelectedItems)
                            SelectedItems.Add(item);
                    }
                }
            }
            finally
            {
                _ignoreSelectedItemsPropertyChanged--;
            }
        }
        #endregion
    }
}
