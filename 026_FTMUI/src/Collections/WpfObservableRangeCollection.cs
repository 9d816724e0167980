/*
 * Raises CollectionChanged by calling each subscribed handler itself, read by reflection from the
 * base class's private event field, so each listener gets a form of the change it accepts. For a
 * change with more than one new or old item, a WPF CollectionView is refreshed instead of
 * notified, and a ReadOnlyObservableCollection receives a Reset. Every other listener, and every
 * single-item change, gets the original event unchanged.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.Linq;
using System.Reflection;
using System.Windows.Data;

namespace FTM.UI.Collections
{
    public class WpfObservableRangeCollection<T> : ObservableRangeCollection<T>
    {
        public WpfObservableRangeCollection() : base() { }
        public WpfObservableRangeCollection(IEnumerable<T> collection) : base(collection) { }
        public WpfObservableRangeCollection(List<T> list) : base(list) { }

        protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
        {
            // Distinct means a handler subscribed more than once is invoked only once per change
            // here.
            var eventHandlers = this.GetHandlers();

            foreach (var eventItem in eventHandlers)
            {
                if (IsRange(e))
                {
                    if (eventItem.Target is CollectionView cv)
                    {
                        cv.Refresh();
                        continue;
                    }
                }

                // A CollectionView target has already been refreshed and skipped, so this branch
                // only decides between Reset and the original event.
                if (IsRange(e) && IsReadonlyObservableCollection(eventItem.Target))
                {
                    // Apply this fix to make it work with ReadOnlyObservableCollection<T>.
                    eventItem(this, new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
                }
                else
                {
                    eventItem(this, e);
                }
            }
        }

        private bool IsRange(NotifyCollectionChangedEventArgs e)
        {
            // A null NewItems or OldItems compares as false, so Reset and single-item events are
            // never treated as ranges.
            return e.NewItems?.Count > 1 || e.OldItems?.Count > 1;
        }

        private bool IsReadonlyObservableCollection(object obj)
        {
            // Matched by name prefix because the closed generic type's FullName carries its type
            // arguments after this name.
            return obj.GetType().FullName.StartsWith("System.Collections.ObjectModel.ReadOnlyObservableCollection");
        }

        private IEnumerable<NotifyCollectionChangedEventHandler> GetHandlers()
        {
            var eventHandlers = ((MulticastDelegate) typeof(ObservableCollection<T>)
                .GetField("CollectionChanged", BindingFlags.Instance | BindingFlags.NonPublic)
                .GetValue(this))?
                .GetInvocationList().Cast<NotifyCollectionChangedEventHandler>().Distinct();

            return eventHandlers ?? Enumerable.Empty<NotifyCollectionChangedEventHandler>();
        }
    }
}
