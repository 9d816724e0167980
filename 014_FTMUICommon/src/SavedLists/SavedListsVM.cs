using System;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.Common
{
    /// <summary>
    /// The saved lists of a tree (its custom, named person groups) for SavedListsCombobox.
    /// </summary>
    public class SavedListsVM : INotifyPropertyChanged
    {
        private readonly IDataService _dataService;
        private FilterItem _selectedFilter;

        public SavedListsVM(IDataService dataService, IPeopleFilterSupport owner, bool isFilterListAdded = false)
        {
            _dataService = dataService;
            Owner = owner;
            Filters = new ObservableCollection<FilterItem>();
            RefreshFilters();
        }

        public event PropertyChangedEventHandler PropertyChanged;

        /// <summary>
        /// Raised when another list is chosen.
        /// </summary>
        public event Action<EventArgs<FilterItem>> SelectedItemChanged;

        public IPeopleFilterSupport Owner { get; }

        /// <summary>
        /// Set when the tree is read-only.
        /// </summary>
        public bool Privatized { get; set; }

        public ObservableCollection<FilterItem> Filters { get; }

        public bool HasFilters
        {
            get { return Filters.Count > 0; }
        }

        /// <summary>
        /// The chosen list; the first one until another is chosen.
        /// </summary>
        public FilterItem SelectedFilter
        {
            get { return _selectedFilter; }
            set
            {
                if (_selectedFilter == value)
                    return;
                _selectedFilter = value;
                PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedFilter)));
                SelectedItemChanged?.Invoke(new EventArgs<FilterItem>(value));
            }
        }

        /// <summary>
        /// Reads the tree's saved lists again, keeping the chosen one when it still exists.
        /// </summary>
        public void RefreshFilters()
        {
            var selectedId = _selectedFilter?.FilterGroupId;
            Filters.Clear();
            foreach (var group in _dataService.GetGroups(false).Where(g => g.Type == GroupType.Custom))
            {
                Filters.Add(new FilterItem(group.GroupID, group.CustomGroupName));
            }
            _selectedFilter = Filters.FirstOrDefault(f => f.FilterGroupId == selectedId) ?? Filters.FirstOrDefault();
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(HasFilters)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(SelectedFilter)));
        }
    }
}
