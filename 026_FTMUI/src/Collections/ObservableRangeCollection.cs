/*
 * Extends ObservableCollection<T> with bulk add and remove operations that change the inner Items
 * list directly. Each then raises a single CollectionChanged event for the whole batch, plus
 * change notifications for Count and the "Item[]" indexer, instead of one event per element. Null
 * or empty input returns without changing or raising anything.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;
using System.Linq;

namespace FTM.UI.Collections
{
    public class ObservableRangeCollection<T> : ObservableCollection<T>
    {
        public ObservableRangeCollection() : base() { }
        public ObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }
        public ObservableRangeCollection(List<T> list) : base(list) { }
        
        public void AddRange(IEnumerable<T> range)
        {
            if (range == null || !range.Any()) return;

            // Example: with three items, adding [x, y] places them at 3 and 4 and reports one Add
            // event starting at index 3.
            int startIndex = Count;
            foreach (var item in range) Items.Add(item);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Add, 
                new List<T>(range), 
                startIndex));
            // "Item[]" is the name WPF bindings watch for indexer changes.
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }

        public void RemoveRange(IEnumerable<int> indexRange)
        {
            if (indexRange == null || !indexRange.Any()) return;

            // Duplicate indexes are dropped, and the rest are taken from the end of the list as
            // given; after each removal every remaining index above the removed one drops by one,
            // so it still names the same element. Example: [a, b, c, d] with indexes [3, 1]
            // removes b first, turns 3 into 2, then removes d.
            List<int> indeciesList = new List<int>(indexRange.Distinct());
            List<T> itemsRemoved = new List<T>(indeciesList.Count);

            while (indeciesList.Count > 0)
            {
                int removeIndex = indeciesList[indeciesList.Count - 1];
                itemsRemoved.Add(Items[removeIndex]);
                Items.RemoveAt(removeIndex);
                indeciesList.RemoveAt(indeciesList.Count - 1);
                for (int i = 0; i < indeciesList.Count; i++)
                {
                    int num = indeciesList[i];
                    if (num > removeIndex)
                        indeciesList[i] = num - 1;
                }
            }

            // The Remove event carries the removed items in removal order but no index.
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, 
                itemsRemoved));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }

        public void RemoveRange(IEnumerable<T> range)
        {
            if (range == null || !range.Any()) return;

            var rangeList = new List<T>(range);
            // Each item's first matching occurrence is removed; the event lists the range as it
            // was passed in.
            foreach (var item in rangeList) Items.Remove(item);

            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Remove, 
                rangeList));
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
        }

        /// <summary>
        /// Raises a Reset event rather than listing the removed items; here the property
        /// notifications come before it.
        /// </summary>
        public void RemoveAll()
        {
            Items.Clear();
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(
                NotifyCollectionChangedAction.Reset));
        }
    }
}
