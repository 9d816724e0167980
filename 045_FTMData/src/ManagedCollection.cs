using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;

using FTM.Shared;

namespace FTM.Data
{
    /// <summary>
    /// A list that reports each change after it is made, so its owner can write the change
    /// through to the database (category names of media and tasks). Sorting raises no event.
    /// </summary>
    internal class ManagedCollection<T> : Collection<T>
    {
        public ManagedCollection(IEnumerable<T> items)
            : base(new List<T>(items))
        {
        }

        public event EventHandler<EventArgs<T>> ItemAdded;
        public event EventHandler<EventArgs<T>> ItemRemoved;
        public event EventHandler<EventArgs<Replacement<T>>> ItemReplaced;
        public event EventHandler<EventArgs> ItemsCleared;

        public void Sort(Comparison<T> comparison)
        {
            ((List<T>)Items).Sort(comparison);
        }

        protected override void InsertItem(int index, T item)
        {
            base.InsertItem(index, item);
            ItemAdded?.Invoke(this, new EventArgs<T>(item));
        }

        protected override void RemoveItem(int index)
        {
            T item = this[index];
            base.RemoveItem(index);
            ItemRemoved?.Invoke(this, new EventArgs<T>(item));
        }

        protected override void SetItem(int index, T item)
        {
            T old = this[index];
            base.SetItem(index, item);
            ItemReplaced?.Invoke(this, new EventArgs<Replacement<T>>(new Replacement<T>(old, item)));
        }

        protected override void ClearItems()
        {
            base.ClearItems();
            ItemsCleared?.Invoke(this, EventArgs.Empty);
        }
    }
}
