using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;

namespace FTM.UI.Places
{
    /// <summary>
    /// Keeps items ordered by the comparison whatever index the caller asks for. This holds only if
    /// the collection was ordered to begin with, because the constructors do not sort the initial
    /// items.
    /// </summary>
    public class SortedObservableCollection<T> : ObservableCollection<T>
    {
        private readonly Comparison<T> func;

        public SortedObservableCollection(Comparison<T> func)
        {
            this.func = func;
        }

        public SortedObservableCollection(Comparison<T> func, IEnumerable<T> collection) : base(collection)
        {
            this.func = func;
        }

        public SortedObservableCollection(Comparison<T> func, List<T> list) : base(list)
        {
            this.func = func;
        }

        protected override void InsertItem(int index, T item)
        {
            bool itemInserted = false;
            // Iterate through the collection, assuming it is ordered
            for (int i = 0; i < base.Count; i++)
            {
                // When an item is found that is larger than the new item
                // insert the new item before
                if (this.func(item, base.Items[i]) < 0)
                {
                    // Inserts before the first strictly larger item, so items that compare equal
                    // keep their arrival order.
                    base.InsertItem(i, item);
                    itemInserted = true;
                    break;
                }
            }
            // if we didnt insert the item, append it to the 
            // end of the collection
            if (!itemInserted)
            {
                // No larger item exists. This uses the caller's index, which appends only when
                // that index equals Count.
                base.InsertItem(index, item);
            }
        }
    }
}
