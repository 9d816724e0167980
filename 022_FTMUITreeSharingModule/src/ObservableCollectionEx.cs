using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;
using System.ComponentModel;

namespace FTM.UI.TreeSharingModule
{
    /// <summary>
    /// An observable collection that takes many items at once and tells its listeners once (a
    /// reset), not once per item.
    /// </summary>
    public class ObservableCollectionEx<T> : ObservableCollection<T>
    {
        public void AddRange(IEnumerable<T> items)
        {
            foreach (var item in items)
            {
                Items.Add(item);
            }
            RaiseReset();
        }

        /// <summary>
        /// Empties the collection; listeners hear of it only when asked (a reset).
        /// </summary>
        public void ClearItems(bool raiseNotifyCollectionChangedResetEvent)
        {
            Items.Clear();
            if (raiseNotifyCollectionChangedResetEvent)
            {
                RaiseReset();
            }
        }

        private void RaiseReset()
        {
            OnPropertyChanged(new PropertyChangedEventArgs(nameof(Count)));
            OnPropertyChanged(new PropertyChangedEventArgs("Item[]"));
            OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
        }
    }
}
