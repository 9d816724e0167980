// Stand-in for System.Windows.Interactivity's AttachableCollection<T>, BehaviorCollection,
// TriggerCollection and TriggerActionCollection: a collection attached to an element attaches every
// item it holds or gets to that element, and detaches items it loses.
using System;
using System.Collections.Generic;
using System.Collections.Specialized;

namespace System.Windows.Interactivity
{
    public abstract class AttachableCollection<T> : FreezableCollection<T>, IAttachedObject
        where T : DependencyObject, IAttachedObject
    {
        private DependencyObject _associatedObject;
        private readonly List<T> _snapshot = new List<T>();

        internal AttachableCollection()
        {
            ((INotifyCollectionChanged)this).CollectionChanged += OnCollectionChanged;
        }

        protected DependencyObject AssociatedObject => _associatedObject;

        DependencyObject IAttachedObject.AssociatedObject => AssociatedObject;

        public void Attach(DependencyObject dependencyObject)
        {
            if (dependencyObject == _associatedObject)
                return;
            if (_associatedObject != null)
                throw new InvalidOperationException("A collection can be attached to only one object.");

            WritePreamble();
            _associatedObject = dependencyObject;
            WritePostscript();
            if (dependencyObject != null)
            {
                foreach (T item in this)
                    item.Attach(dependencyObject);
            }
        }

        public void Detach()
        {
            foreach (T item in this)
                item.Detach();
            WritePreamble();
            _associatedObject = null;
            WritePostscript();
        }

        private void OnCollectionChanged(object sender, NotifyCollectionChangedEventArgs e)
        {
            // Reset carries no old items, so the items held before are kept to detach them.
            if (e.Action == NotifyCollectionChangedAction.Reset)
            {
                foreach (T item in _snapshot)
                {
                    if (!Contains(item))
                        item.Detach();
                }
            }
            else if (e.OldItems != null)
            {
                foreach (T item in e.OldItems)
                    item.Detach();
            }

            if (_associatedObject != null)
            {
                foreach (T item in this)
                {
                    if (item.AssociatedObject == null)
                        item.Attach(_associatedObject);
                }
            }

            _snapshot.Clear();
            _snapshot.AddRange(this);
        }
    }

    public sealed class BehaviorCollection : AttachableCollection<Behavior>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new BehaviorCollection();
        }
    }

    public sealed class TriggerCollection : AttachableCollection<TriggerBase>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerCollection();
        }
    }

    public class TriggerActionCollection : AttachableCollection<TriggerAction>
    {
        protected override Freezable CreateInstanceCore()
        {
            return new TriggerActionCollection();
        }
    }
}
