using System;
using System.Collections;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using System.Windows.Input;
using FTM.Shared.ViewModels;

namespace FTM.UI.Common
{
    /// <summary>
    /// A two-list picker: the items to choose from (From, shown filtered by SearchText through
    /// SearchProcessFunc) and the ones chosen (To). Include adds the given From items to To,
    /// Exclude takes the given ones out, ExcludeAll empties To.
    /// </summary>
    public class FromListToListViewModel<T> : ViewModelBase where T : class
    {
        public IEnumerable<T> From
        {
            get => Get<IEnumerable<T>>();
            set { if (Set(value)) RaisePropertyChanged(nameof(FilteredFrom)); }
        }

        public ObservableCollection<T> To { get; } = new ObservableCollection<T>();

        public string SearchText
        {
            get => Get<string>();
            set { if (Set(value)) RaisePropertyChanged(nameof(FilteredFrom)); }
        }

        /// <summary>
        /// Whether an item passes the search text (null: every item does).
        /// </summary>
        public Func<string, T, bool> SearchProcessFunc { get; set; }

        public IEnumerable<T> FilteredFrom =>
            From == null ? Enumerable.Empty<T>()
            : SearchProcessFunc == null ? From
            : From.Where(item => SearchProcessFunc(SearchText, item)).ToList();

        public bool IsBusy { get => Get<bool>(); set => Set(value); }

        public ICommand IncludeCommand => Get<ICommand>() ?? CreateCommand<IList>(items =>
        {
            foreach (T item in (items ?? new List<T>()).OfType<T>().ToList())
            {
                if (!To.Contains(item))
                    To.Add(item);
            }
        });

        public ICommand ExcludeCommand => Get<ICommand>() ?? CreateCommand<IList>(items =>
        {
            foreach (T item in (items ?? new List<T>()).OfType<T>().ToList())
                To.Remove(item);
        });

        public ICommand ExcludeAllCommand => Get<ICommand>() ?? CreateCommand(() => To.Clear());
    }
}
