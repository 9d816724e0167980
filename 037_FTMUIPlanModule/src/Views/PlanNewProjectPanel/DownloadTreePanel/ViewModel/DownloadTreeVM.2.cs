/*
 * Backs a list of trees fetched in pages from a SyncManager. StartDownloadTreeAsync clears the
 * list, starts the sync service with kTreeDownloadCount, and loops on a worker thread, adding each
 * tree through the callback's dispatcher until the last page arrives or the cancel flag is set.
 * Trees is shown through its default CollectionView, whose single sort description is rebuilt
 * whenever the sort field, direction or LoadTrees changes. Refresh and Shutdown first await
 * StopDownloadTreeAsync, which sets the cancel flag and returns the task that the loop completes
 * in its finally block.
 */
using FTM.Services;
using FTM.Shared;
using FTM.Shared.ViewModels;
using FTM.Sync.Manager;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Data;
using System.Windows.Threading;

namespace FTM.UI.PlanModule.Views.PlanNewProjectPanel.DownloadTreePanel.ViewModel
{
    public class DownloadTreeVM : BaseVM
    {
        /// <summary>
        /// Supplies UI-thread dispatching, the local file lookup and every tree action; it is set
        /// once, in the constructor.
        /// </summary>
        private IDownloadTreeCallback _treeCallback;
        /// <summary>
        /// Default view over Trees; it holds the sort and provides the sorted order used to pick
        /// the first selection.
        /// </summary>
        private CollectionView defaultView;

        private const int kTreeDownloadCount = 10;
        private ObservableCollection<TreeItem> _trees = new ObservableCollection<TreeItem>();
        private TreeItem _selectedItem;
        private bool _isAscending = true;
        /// <summary>
        /// True while a download loop is running; the loop's finally block sets it back to false on
        /// the UI thread.
        /// </summary>
        private bool _loadTrees = true;
        /// <summary>
        /// Flipped each time the sort is rebuilt, so a listener gets a change notification per
        /// re-sort; the value itself carries no direction or meaning.
        /// </summary>
        private bool _updateSourtGroup = true;
        private FilterItem _selectedFilter;
        private RelayCommand _downloadCommand;
        private RelayCommand _showOnlineCommand;
        private RelayCommand _deleteCommand;
        private RelayCommand _openTreeCommand;
        private RelayCommand _refreshCommand;
        /// <summary>
        /// Set by StopDownloadTreeAsync and polled by the worker both per tree and per page, so a
        /// cancel takes effect before the next tree is added.
        /// </summary>
        private bool IsCancelDownload;
        /// <summary>
        /// A new one is created for each start; it completes when the worker exits, so awaiting a
        /// stop waits for the loop to finish.
        /// </summary>
        private TaskCompletionSource<bool> CancelDownloadTreeTask;
        public readonly List<FilterItem> _treeFilterItems = new List<FilterItem>();

        public DownloadTreeVM(IDownloadTreeCallback callback)
        {
            _treeCallback = callback;
            RefreshCanExecute = true;
            // The second argument is the TreeItem property path used for sorting; for example,
            // "Date Modified" sorts on Modified.
            _treeFilterItems.Add(new FilterItem("Name", "Name"));
            _treeFilterItems.Add(new FilterItem("Date Modified", "Modified"));
            _treeFilterItems.Add(new FilterItem("Date Created", "Created"));
            _treeFilterItems.Add(new FilterItem("Status", "Linked"));
            // At this point defaultView is still null, so AddSortDescriptions does nothing here;
            // the explicit call below applies the sort once the view exists.
            SelectedFilter = _treeFilterItems.First();
            defaultView = (CollectionView)CollectionViewSource.GetDefaultView(Trees);
            AddSortDescriptions();
        }

        public List<FilterItem> TreeFilterItems
        {
            get
            {
                return _treeFilterItems;
            }
        }

        /// <summary>
        /// The item, including its local file lookup, is built on the worker thread; only the
        /// collection change is marshaled to the UI thread, where a bound ObservableCollection must
        /// be changed.
        /// </summary>
        private void AddTree(MemberTreeAttributes tree, SyncManager syncService)
        {
            var treeItem = new TreeItem();
            treeItem.Tree = tree;
            treeItem.SyncService = syncService;
            treeItem.LinkedTree = _treeCallback.GetTreeClientFilename(tree);

            _treeCallback.UIBeginInvoke(() =>
            {
                Trees.Add(treeItem);
                // Selects the first item in sorted view order, not arrival order; once an item is
                // selected, later arrivals do not replace it.
                if (SelectedItem == null && defaultView.Count > 0)
                    SelectedItem = (TreeItem)defaultView.GetItemAt(0);
            });
        }

        public ObservableCollection<TreeItem> Trees
        {
            get
            {
                return _trees;
            }
        }

        public TreeItem SelectedItem
        {
            get
            {
                return _selectedItem;
            }
            set
            {
                _selectedItem = value;

                // The setter raises notifications and calls CheckUpdateDetails on every
                // assignment, even when the value is unchanged.
                _selectedItem?.CheckUpdateDetails();

                // Whether Open is enabled depends on the selected tree, so the command is
                // re-queried.
                OpenTreeCommand.RaiseCanExecuteChanged();
                RaisePropertyChanged(() => SelectedItem);
            }
        }

        public bool IsAscending
        {
            get
            {
                return _isAscending;
            }
            set
            {
                _isAscending = value;
                RaisePropertyChanged(() => IsAscending);
                AddSortDescriptions();
            }
        }

        public bool LoadTrees
        {
            get
            {
                return _loadTrees;
            }
            set
            {
                _loadTrees = value;
                RaisePropertyChanged(() => LoadTrees);
                // Each LoadTrees toggle also re-applies the sort, so the view is sorted again when
                // loading starts and when it ends.
                AddSortDescriptions();
            }
        }

        public bool UpdateSourtGroup
        {
            get
            {
                return _updateSourtGroup;
            }
            set
            {
                _updateSourtGroup = value;
                RaisePropertyChanged(() => UpdateSourtGroup);
            }
        }

        public FilterItem SelectedFilter
        {
            get
            {
                return _selectedFilter;
            }
            set
            {
                _selectedFilter = value;
                AddSortDescriptions();
                RaisePropertyChanged(() => SelectedFilter);
            }
        }

        /// <summary>
        /// Replaces any existing sort with one on the chosen filter's property. For example,
        /// Modified with IsAscending false gives newest first. Nothing happens until both the
        /// filter and the view exist.
        /// </summary>
        private void AddSortDescriptions()
        {
            if (_selectedFilter != null && defaultView != null)
            {
                defaultView.SortDescriptions.Clear();
                var direction = ListSortDirection.Descending;
                if (IsAscending)
                    direction = ListSortDirection.Ascending;

                defaultView.SortDescriptions.Add(new SortDescription(_selectedFilter.Filter, direction));
                UpdateSourtGroup = !UpdateSourtGroup;
            }
        }

        public RelayCommand DownloadCommand
        {
            get
            {
                return _downloadCommand
                    ?? (_downloadCommand = new RelayCommand(DownloadExecute));
            }
        }

        /// <summary>
        /// Like the other command handlers, this does nothing when there is no callback or no
        /// selection.
        /// </summary>
        private void DownloadExecute()
        {
            if (_treeCallback == null) {
                return;
            }
            if (_selectedItem == null) {
                return;
            }
            _treeCallback.DownloadTree(_selectedItem.Tree);
        }

        public RelayCommand ShowOnlineCommand
        {
            get
            {
                return _showOnlineCommand
                    ?? (_showOnlineCommand = new RelayCommand(ShowOnlineExecute));
            }
        }

        private void ShowOnlineExecute()
        {
            if (_treeCallback == null) {
                return;
            }
            if (_selectedItem == null) {
                return;
            }
            _treeCallback.ShowOnlineTree(_selectedItem.Tree);
        }

        public RelayCommand DeleteCommand
        {
            get
            {
                return _deleteCommand
                    ?? (_deleteCommand = new RelayCommand(DeleteExecute));
            }
        }

        private void DeleteExecute()
        {
            if (_treeCallback == null) {
                return;
            }
            if (_selectedItem == null) {
                return;
            }
            // The index comes from Trees in arrival order, not sorted order, and is taken before
            // removal. For example, removing index 2 of 5 selects the item that moves into index
            // 2. If the removed item was the last one, no new selection is made.
            var index = Trees.IndexOf(_selectedItem);
            // The item leaves the list only when the callback reports that removal succeeded.
            if (_treeCallback.RemoveTree(_selectedItem.Tree)) {
                Trees.Remove(_selectedItem);
                try
                {
                    if (Trees.Count > index)
                        SelectedItem = Trees[index];
                }
                catch (System.Exception)
                {
                    //ignore
                }
            }
        }

        public RelayCommand OpenTreeCommand
        {
            get
            {
                return _openTreeCommand
                    ?? (_openTreeCommand = new RelayCommand(OpenTreeExecute, OpenTreeCanExecute));
            }
        }

        private bool OpenTreeCanExecute()
        {
            // Open is disabled while the selected tree is already open; when nothing is selected,
            // null is passed to the check.
            return !_treeCallback.IsTreeNowOpen(_selectedItem?.Tree);
        }

        private void OpenTreeExecute()
        {
            if (_treeCallback == null) {
                return;
            }
            if (_selectedItem == null) {
                return;
            }
            _treeCallback.OpenTree(_selectedItem.Tree);
        }

        /// <summary>
        /// A plain auto-property, so every change to it is announced by hand with
        /// RaisePropertyChanged.
        /// </summary>
        public bool RefreshCanExecute { get; set; }

        public RelayCommand RefreshCommand
        {
            get
            {
                return _refreshCommand
                    ?? (_refreshCommand = new RelayCommand(RefreshExecute));
            }
        }

        /// <summary>
        /// Disables Refresh, waits for any running loop to exit, and then asks the callback to
        /// restart; the restarted loop re-enables Refresh after its first page.
        /// </summary>
        private async void RefreshExecute()
        {
            RefreshCanExecute = false;
            RaisePropertyChanged(() => RefreshCanExecute);
            await StopDownloadTreeAsync();
            _treeCallback.RefreshDownload();
        }

        /// <summary>
        /// If no download has ever started, a task that yields true is returned. If a loop already
        /// ended, its completed task is returned, so the await ends at once.
        /// </summary>
        public Task<bool> StopDownloadTreeAsync()
        {
            IsCancelDownload = true;
            if (CancelDownloadTreeTask != null)
                return CancelDownloadTreeTask.Task;

            return Task.Run(() =>
            {
                return true;
            });
        }

        public Task StartDownloadTreeAsync(SyncManager syncService)
        {
            // Clearing on the caller's thread before the worker starts resets SelectedItem, so
            // AddTree can select a new first item.
            Clear();
            syncService.StartGetCommonTreeInfoForTreeList(kTreeDownloadCount);
            LoadTrees = true;
            IsCancelDownload = false;
            this.CancelDownloadTreeTask = new TaskCompletionSource<bool>();
            return Task.Run(() =>
            {
                try
                {
                    do
                    {
                        var trees = syncService.GetCommonTreeInfoForTreeList();

                        // If LoadTrees was cleared during the loop, it is set back to true on the
                        // UI thread before this page is added.
                        if (!LoadTrees)
                            _treeCallback.UIBeginInvoke(() => LoadTrees = true);

                        foreach (var tree in trees)
                        {
                            // Break only leaves the current page; the while condition then ends
                            // the loop because the flag is still set.
                            if (IsCancelDownload)
                                break;
                            AddTree(tree, syncService);
                        }

                        // Refresh is re-enabled after the first page has been processed, and the
                        // notification is raised from the worker thread.
                        if (!this.RefreshCanExecute)
                        {
                            this.RefreshCanExecute = true;
                            RaisePropertyChanged(() => RefreshCanExecute);
                        }

                    } while (!IsCancelDownload && !syncService.IsLastCommonTreeInfoForTreeList());
                }
                finally
                {
                    // The finally block runs on completion, on cancel and on an exception, so
                    // awaiters of StopDownloadTreeAsync are released in every case.
                    _treeCallback.UIBeginInvoke(() =>
                        LoadTrees = false);

                    CancelDownloadTreeTask.TrySetResult(LoadTrees);
                }
            });
        }

        public void Clear()
        {
            Trees?.Clear();
            SelectedItem = null;
        }

        /// <summary>
        /// Because this method is async void, Clear and base.Shutdown run only after the loop
        /// exits, which can be after Shutdown has returned to its caller.
        /// </summary>
        public override async void Shutdown()
        {
            await StopDownloadTreeAsync();
            Clear();
            base.Shutdown();
        }
    }

    /// <summary>
    /// Pairs a display name, which ToString returns, with the TreeItem property path that
    /// AddSortDescriptions sorts on.
    /// </summary>
    public class FilterItem
    {
        public FilterItem(string name, string filter)
        {
            this.Name = name;
            this.Filter = filter;
        }
        public string Name { get; set; }
        public string Filter { get; set; }
        public override string ToString()
        {
            return Name;
        }
    }

}
