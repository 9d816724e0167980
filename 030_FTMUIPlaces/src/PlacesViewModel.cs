/*
 * A WPF view model for a tree that shows either the places list or a people list, switching
 * between them through SelectedListByOption. LoadPlacesAsync and LoadPeopleAsync build the view
 * models on a background task. Each load first cancels the previous one through the shared
 * _cancellationToken source, and the result is published to Items on the UI synchronization
 * context. Selection survives a reload by building a root-to-node path and searching the reloaded
 * tree for it. Broker events mostly call Initialize to rebuild whichever list is showing.
 * Selections are published back as PlaceSelected or PlaceFilterPersonSelected. WorkItem must be
 * injected before activation, because its setter creates the work-item commands and hooks
 * Activated and Deactivated.
 */
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.ComponentModel;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;
using FTM.Data;
using FTM.Data.DB;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.UI.Common;
using ProgramSettingsInfoChanged = FTM.UI.Common.ProgramSettingsInfoChanged;
using FTM.UI.Places.Commands;
using UIFramework;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.ObjectBuilder;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using CommonSettings = FTM.Shared.Settings;

namespace FTM.UI.Places
{
    /// <summary>
    /// IBuilderAware lets the object builder call OnBuiltUp once injection has finished, and
    /// INotifyPropertyChanged drives every bound property below through OnPropertyChanged.
    /// </summary>
    public class PlacesViewModel : INotifyPropertyChanged, IBuilderAware
    {
        private PlaceManager _placeManager = null;
        private PersonManager _personManager = null;
        /// <summary>
        /// The collection currently bound to the tree. It refers to _places, to _people, or to null
        /// while a load is running.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _items = null;
        /// <summary>
        /// A cache of the places list. Null means it has to be loaded before it is shown, so code
        /// that wants a fresh list just sets it to null.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _places = null;
        /// <summary>
        /// A cache of the people list. Null means LoadPeopleAsync must run the next time people are
        /// shown.
        /// </summary>
        private ObservableCollection<TreeViewItemViewModel> _people = null;
        /// <summary>
        /// The sorted person list from the last people load. GetNodeOfGloballySelectedPerson uses
        /// it to turn a person ID into a list index.
        /// </summary>
        private IFtmSortedList<IPerson> _personSortedList = null;
        private ICommand _resolveAllCommand = null;
        private ICommand _resolveCommand = null;
        private ICommand _deleteCommand = null;
        /// <summary>
        /// Wraps _deleteCommand so that a successful delete also raises Count, because the count
        /// comes from the managers and not from Items.
        /// </summary>
        private RelayCommand<object> _deleteCommandWithCountNotification = null;
        private ICommand _changeCommand = null;
        private ICommand _ignoreCommand = null;
        private ICommand _replaceCommand = null;
        private ICommand _moveToDescriptionCommand = null;
        private ICommand _resetCommand = null;
        private ICommand _searchPrevCommand = null;
        private ICommand _searchNextCommand = null;
        private ICommand _editPersonCommand = null;
        private ICommand _expandAllCommand = null;
        private ICommand _collapseAllCommand = null;
        private WorkItem _workItem = null;
        /// <summary>
        /// A lazy enumerator over the current search matches. Null means the next search step must
        /// rebuild it from the current text and direction.
        /// </summary>
        private IEnumerator<TreeViewItemViewModel> _matchingEnumerator = null;
        private ListByOption _listByOption = ListByOption.Places;
        /// <summary>
        /// The place node remembered while the people list is showing, so InitializePlaces can
        /// restore it when the user switches back.
        /// </summary>
        private TreeViewItemViewModel _selectedPlaceNode = null;
        /// <summary>
        /// The person node remembered while the places list is showing, so InitializePeople can
        /// restore it when the user switches back.
        /// </summary>
        private TreeViewItemViewModel _selectedPersonNode = null;

        private bool _progressLoaded = false;
        /// <summary>
        /// A single source shared by every load. Each load cancels it and replaces it. Lambdas that
        /// read this field when they run see the newest source, not necessarily the one their own
        /// load created.
        /// </summary>
        private CancellationTokenSource _cancellationToken = null;

        private string _searchText = string.Empty;
        /// <summary>
        /// This starts as the inverse of the UsePlaceHierarchy setting, and the IsFlatList setter
        /// writes the inverse back.
        /// </summary>
        private bool _isFlatList = !CommonSettings.Default.UsePlaceHierarchy;
        private bool _isEnabledListByOption = true;
        private bool _showHeader = false;
        /// <summary>
        /// This is true inside PerformSearch. While it is set, OnPlaceSelected and OnPersonSelected
        /// keep _matchingEnumerator, so a selection caused by the search itself does not restart
        /// the search.
        /// </summary>
        private bool _searching;
        /// <summary>
        /// The direction _matchingEnumerator was built for. Asking for the other direction forces a
        /// rebuild.
        /// </summary>
        private SearchDirection _searchDir;

        /// <summary>
        /// Published globally. HandlePlaceSelected subscribes to the same topic and ignores events
        /// whose sender is this instance.
        /// </summary>
        [EventPublication("PlaceSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPlace>> PlaceSelected;

        /// <summary>
        /// Published under the topic name "PlaceFilterPersonSelected", not under "PersonSelected".
        /// </summary>
        [EventPublication("PlaceFilterPersonSelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<IPerson>> PersonSelected;

        /// <summary>
        /// Only commands that need nothing but this instance are created here. The commands that
        /// need the work item are created in the WorkItem setter.
        /// </summary>
        public PlacesViewModel([ServiceDependency] IDataService dataService)
        {
            _placeManager = dataService.Places;
            _personManager = dataService.People;

            _items = new ObservableCollection<TreeViewItemViewModel>();

            _searchPrevCommand = new PlacesViewModel.SearchPrevCommand(this);
            _searchNextCommand = new PlacesViewModel.SearchNextCommand(this);
            _expandAllCommand = new PlacesViewModel.ExpandAllCommand(this);
            _collapseAllCommand = new PlacesViewModel.CollapseAllCommand(this);

            // Warnings are shown only when both settings are on. HandleProgramSettingsChanged
            // recomputes this value the same way.
            ShowWarnings = CommonSettings.Default.DisplayUnrecognizedPlaceNameWarning
                                    && CommonSettings.Default.UsePlaceAuthority;
        }

        /// <summary>
        /// Set by the view. SelectItem and PerformSearch use it to scroll a node into view, and to
        /// reach its Dispatcher.
        /// </summary>
        public TreeView TreeView { get; set; }

        [Dependency]
        public WorkItem WorkItem
        {
            get { return _workItem; }
            // Injection creates all the work-item commands and subscribes to the work item's
            // activation events. Those events are what trigger the first load, in
            // _workItem_Activated.
            set
            {
                _workItem = value;
                _resolveAllCommand = new PlaceCommand(_workItem, "LaunchPlaceAuthority");
                _resolveCommand = new PlaceCommand(_workItem, "ResolvePlaceName");
                _deleteCommand = new PlaceCommand(_workItem, "DeletePlace");
                // Forwards CanExecuteChanged from the inner command, so controls bound to
                // DeletePlace re-query when the inner command's state changes.
                _deleteCommand.CanExecuteChanged += new EventHandler(_deleteCommand_CanExecuteChanged);
                _deleteCommandWithCountNotification = new RelayCommand<object>(
                                                            p =>
                                                            {
                                                                // The inner command is checked again at execution
                                                                // time, so Count is raised only after a delete that
                                                                // was actually allowed to run.
                                                                if (!_deleteCommand.CanExecute(p))
                                                                    return;

                                                                _deleteCommand.Execute(p);
                                                                OnPropertyChanged("Count");
                                                            },
                                                            p =>
                                                            {
                                                                return _deleteCommand.CanExecute(p);
                                                            });
                _changeCommand = new PlaceCommand(_workItem, "ChangePlaceName");
                _ignoreCommand = new PlaceCommand(_workItem, "IgnorePlaceWarning");
                _replaceCommand = new PlaceCommand(_workItem, "MergePlaces");
                _resetCommand = new PlaceCommand(_workItem, "ResetPlaceName");
                _moveToDescriptionCommand = new PlaceCommand(_workItem, "MoveToDescription");
                _editPersonCommand = new PersonCommand(_workItem, "EditPerson");

                _workItem.Deactivated += new EventHandler(_workItem_Deactivated);
                _workItem.Activated += new EventHandler(_workItem_Activated);
            }
        }
        private void _deleteCommand_CanExecuteChanged(object sender, EventArgs e)
        {
            _deleteCommandWithCountNotification.RaiseCanExecuteChanged();
        }

        /// <summary>
        /// On activation, a place stored under "SelectedPlaceByOpen" in the root state takes
        /// priority. Otherwise the current list is loaded on first use, or the existing selection
        /// is found again in the cached tree.
        /// </summary>
        private void _workItem_Activated(object sender, EventArgs e)
        {
            if (WorkItem.RootWorkItem.State["SelectedPlaceByOpen"] is IPlace place)
            {
                // If the places list is already showing, the setter returns without doing
                // anything. Otherwise it switches lists and calls InitializePlaces.
                SelectedListByOption = (int)ListByOption.Places;
                // In places mode this stores a fresh view model for the place as SelectedItem and
                // calls Initialize, which reloads the list and then selects that place.
                HandlePlaceNameChanged(this, new EventArgs<IPlace>(place));
                // Cleanup value in state to avoid any subsequent select logic
                WorkItem.RootWorkItem.State["SelectedPlaceByOpen"] = null;
                ShowColumnHeader = false;
                return;
            }
            

            // The lazy path: build the current list only if it is not cached yet, or else find
            // SelectedItem again in the cached tree.
            if (_listByOption == ListByOption.Places)
            {
                if (_places == null)
                {
                    InitializePlaces();
                }
                else
                {
                    if (SelectedItem != null)
                    {
                        SelectItem(BuildPath(SelectedItem));
                    }
                }
                ShowColumnHeader = false;
            }
            else
            {
                if (_people == null)
                {
                    InitializePeople();
                }
                else
                {
                    if (SelectedItem != null)
                        SelectItem(BuildPath(SelectedItem));
                }
            }
        }

        /// <summary>
        /// Rebuilds whichever list is showing and drops the other cache, so the hidden list reloads
        /// when it is next shown. The selection is captured before the load and selected again by
        /// path once the load has finished.
        /// </summary>
        private void Initialize()
        {
            IDataService dataService = _workItem.Services.Get<IDataService>();
            // The column header appears only in people mode, and only when any color group exists.
            // With no data service it is hidden.
            ShowColumnHeader = dataService != null ? (dataService.IsAnyColorGroup() && _listByOption == ListByOption.People) : false;
            Task task2 = null;
            // Captured before the load replaces Items, because the path is built from this node's
            // Parent chain in the old tree.
            TreeViewItemViewModel selectedItem = SelectedItem;
            if (_listByOption == ListByOption.Places)
            {
                task2 = LoadPlacesAsync();
                _people = null;
            }
            else
            {
                task2 = LoadPeopleAsync();
                _places = null;
            }
            // The token is read after LoadPlacesAsync or LoadPeopleAsync has created the new
            // source, so this continuation belongs to this load. It is skipped if a later load
            // cancels that source.
            task2.ContinueWith(t =>
                {
                    if (selectedItem != null)
                    {
                        var path = BuildPath(selectedItem);
                        SelectItem(path);
                        PropertyChanged?.Invoke(this, new PropertyChangedEventArgs("Count"));
                    }
                },
                _cancellationToken.Token,
                TaskContinuationOptions.OnlyOnRanToCompletion,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        /// <summary>
        /// Walks the Parent links and adds each node at the front, so First is the root and Last is
        /// vm. For example, C under B under A gives A, B, C. A null vm gives an empty list.
        /// </summary>
        private LinkedList<TreeViewItemViewModel> BuildPath(TreeViewItemViewModel vm)
        {
            var path = new LinkedList<TreeViewItemViewModel>();
            while (vm != null)
            {
                path.AddFirst(new LinkedListNode<TreeViewItemViewModel>(vm));
                vm = vm.Parent;
            }

            return path;
        }

        /// <summary>
        /// Builds the place's ancestry from the root down, using the place manager. In a flat list
        /// the path holds only the place itself, matching a tree that has no parent nodes.
        /// </summary>
        private LinkedList<IPlace> BuildPath(IPlace place)
        {
            var path = new LinkedList<IPlace>();
            while (place != null)
            {
                path.AddFirst(new LinkedListNode<IPlace>(place));
                place = (this.IsFlatList) ? null : _placeManager.GetParent(place);
            }

            return path;
        }

        /// <summary>
        /// A depth-first search for node's element in items. Children are loaded on the way down,
        /// and the search stops on cancellation. SelectItem passes path.Last, so node.Next is null:
        /// the first match returns at once and the outer loop runs only once.
        /// </summary>
        private TreeViewItemViewModel FindItem(LinkedListNode<TreeViewItemViewModel> node, IList<TreeViewItemViewModel> items)
        {
            TreeViewItemViewModel foundItem = null;

            while (node != null)
            {
                if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                    return null;

                foreach (var item in items)
                {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                        return null;

                    // A person item never matches a place node directly. Its children are loaded
                    // and searched for the node instead.
                    if (item is PersonPlaceViewModel)
                    {
                        if (node.Value is PersonPlaceViewModel == false)
                        {
                            item.LoadChildren();
                            foundItem = FindItem(node, item.Children);
                        }
                        else
                        {
                            var pivm = item as PersonPlaceViewModel;
                            var npivm = node.Value as PersonPlaceViewModel;

                            // Person nodes are matched by ID, not by reference, so a freshly built
                            // node can still find its counterpart in the loaded list.
                            if (pivm.ID != npivm.ID)
                                continue;

                            foundItem = pivm;
                            break;
                        }
                    }
                    else if (item is PlaceViewModel)
                    {
                        var pvm = item as PlaceViewModel;
                        var nvm = node.Value as PlaceViewModel;

                        // Place nodes are compared by their places through CheckPlacesEquality.
                        // When they differ, the search descends into that node's children if it
                        // has any.
                        if (CheckPlacesEquality(pvm.Place, nvm.Place))
                        {
                            foundItem = pvm;
                        }
                        else
                        {
                            if (pvm.HasChildren)
                            {
                                pvm.LoadChildren();
                                foundItem = FindItem(node, pvm.Children);
                            }
                        }
                    }

                    if (foundItem != null && node.Next == null)
                    {
                        return foundItem;
                    }
                }

                node = node.Next;
            }

            return foundItem;
        }

        /// <summary>
        /// Locates the last node of the path in the list that is showing. Dispatcher.Invoke is
        /// needed because some callers, such as the continuation in InitializePlaces, are scheduled
        /// without the UI context. When nothing is found, a null selection is published so that
        /// listeners clear theirs.
        /// </summary>
        private void SelectItem(LinkedList<TreeViewItemViewModel> path)
        {
            var node = path.Last;
            var items = (_listByOption == ListByOption.Places)
                            ? _places
                            : _people;

            var vm = FindItem(node, items);

            // A load started during the search cancels the token, so a stale result is dropped
            // rather than selected in the new tree.
            if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                return;

            if (vm != null)
            {
                TreeView.Dispatcher.Invoke(() =>
                    {
                        TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, vm);
                        vm.IsExpanded = true;
                        vm.IsSelected = true;
                    });
            }
            else
            {
                if (_listByOption == ListByOption.Places)
                    OnPlaceSelected(null);
                else
                    OnPersonSelected(null);
            }
        }

        /// <summary>
        /// Because &amp;&amp; binds tighter than ||, this means: the IDs are equal, and either the
        /// first ID is valid or the two codes are equal. So two places with an invalid ID match
        /// only when their Code values are the same.
        /// </summary>
        private bool CheckPlacesEquality(IPlace p1, IPlace p2)
        {
            return p1.ID.IsValid && p1.ID == p2.ID || 
                                    p1.ID == p2.ID && p1.Code == p2.Code;
        }

        /// <summary>
        /// Does anything only while the places list is showing. It walks the place path from the
        /// root, expanding each matched view model and descending into its Children, then scrolls
        /// to and selects the last view model matched.
        /// </summary>
        private void SelectItem(LinkedList<IPlace> path)
        {
            if (_listByOption == ListByOption.Places)
            {
                var node = path.First;
                var items = _places;
                PlaceViewModel vm = null;

                while (node != null && items != null)
                {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                        return;

                    foreach (var item in items)
                    {
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                            return;

                        // Every item at every level is cast to PlaceViewModel, so this overload
                        // relies on Items holding the places tree.
                        var placeVM = (PlaceViewModel)item;
                        var place = node.Value;

                        if (CheckPlacesEquality(placeVM.Place, place))
                        {
                            vm = placeVM;
                            break;
                        }
                    }

                    if (vm == null)
                        break;

                    vm.IsExpanded = true;
                    items = vm.Children;
                    node = node.Next;
                }

                if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                    return;

                if (vm != null)
                {
                    TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, vm);
                    vm.IsSelected = true;
                }
            }
        }

        /// <summary>
        /// Cancels any running load, starts a new one and sets ProgressLoaded. A flat list wraps
        /// every place found by enumerating the place database; a hierarchy wraps only the root
        /// places. Cancellation makes the task return null. The continuation runs on the UI context
        /// and publishes the result. On failure it clears Items and rethrows, so the returned task
        /// faults.
        /// </summary>
        private Task LoadPlacesAsync()
        {
            if (_cancellationToken != null)
                _cancellationToken.Cancel();

            // A new source is created for every load. The continuations below read its Token now,
            // which binds them to this load.
            _cancellationToken = new CancellationTokenSource();

            this.ProgressLoaded = true;
            var loadTask = IsFlatList
                ? Task.Factory.StartNew<List<PlaceViewModel>>(() =>
                {
                    if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                        return null;

                    var viewModels = new List<PlaceViewModel>();
                    var dbPlaceManager = (_placeManager as IFtmPlaceManager).DbManager;
                    foreach (IDbPlace item in dbPlaceManager.EnumerateAllObjectsUsingNonMainDbAccessor())
                    {
                        // Each database row's ID is turned into an IPlace through the place
                        // manager before it is wrapped.
                        viewModels.Add(PlaceViewModel.CreateInstance(null, this, _placeManager.Get((PlaceID)item.ID), _placeManager));

                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                            return null;
                    }

                    return viewModels;
                }, _cancellationToken.Token).IgnoreExceptions()
                : Task.Factory.StartNew<List<PlaceViewModel>>(() =>
                {
                    var viewModels = new List<PlaceViewModel>();

                    foreach (var item in _placeManager.EnumerateRootPlaces())
                    {
                        viewModels.Add(PlaceViewModel.CreateInstance(null, this, item, _placeManager));
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                            return null;
                    }

                    return viewModels;
                }).IgnoreExceptions();

            // TaskContinuationOptions.None lets this run for both completed and faulted loads, so
            // ProgressLoaded is always reset unless the token was cancelled first.
            return loadTask.ContinueWith((task2) =>
                {
                    if (!task2.IsFaulted)
                    {
                        // The initial items are ordered by Name, and the comparer orders by Name
                        // as well. A null result from a cancelled load leaves _places null, so the
                        // list reloads later.
                        _places = task2.Result != null
                            ? new SortedObservableCollection<TreeViewItemViewModel>((x, y) => string.Compare((x as PlaceViewModel).Name, (y as PlaceViewModel).Name), task2.Result.OrderBy(x => x.Name))
                            : null;
                        Items = _places;
                        ProgressLoaded = false;
                    }
                    else
                    {
                        Items = null;
                        ProgressLoaded = false;
                        // Rethrowing the inner exception faults the returned task, so
                        // continuations can test IsFaulted.
                        throw task2.Exception.InnerException;
                    }
                },
                _cancellationToken.Token,
                TaskContinuationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext()).IgnoreExceptions();
        }

        /// <summary>
        /// Shows the places list. It remembers the current person node for a later switch back,
        /// then restores the remembered place node or falls back to the first item. If nothing is
        /// cached it loads first; otherwise it restores at once, with the progress flag set.
        /// Exceptions raised while starting are swallowed and drop the cache.
        /// </summary>
        private void InitializePlaces()
        {
            // Clearing Items first empties the tree while the list loads.
            Items = null;

            try
            {
                ShowColumnHeader = false;

                if (_places == null)
                {
                    // No scheduler is given here, so the continuation runs on
                    // TaskScheduler.Current. The UI work in SelectItem is marshalled through
                    // Dispatcher.Invoke.
                    LoadPlacesAsync().ContinueWith(task =>
                        {
                            Items = _places;

                            // This reads the field when the continuation runs, so a load started
                            // in the meantime also stops this restore and drops the cache.
                            if (_cancellationToken.IsCancellationRequested)
                            {
                                _places = null;
                                return;
                            }

                            _selectedPersonNode = SelectedItem;
                            if (_selectedPersonNode != null)
                                _selectedPersonNode.IsSelected = false;

                            SelectedItem = _selectedPlaceNode;
                            if (SelectedItem == null)
                                SelectedItem = Items.FirstOrDefault();

                            // When the list is empty, SelectedItem is null and BuildPath gives an
                            // empty path. FindItem then returns null at once, so a null place
                            // selection is published.
                            SelectItem(BuildPath(SelectedItem));
                            _selectedPlaceNode = SelectedItem;
                            OnPropertyChanged("CountLabel");
                            OnPropertyChanged("Count");
                        },
                        _cancellationToken.Token);
                }
                else
                {
                    this.ProgressLoaded = true;
                    try
                    {
                        Items = _places;

                        _selectedPersonNode = SelectedItem;
                        if (_selectedPersonNode != null)
                            _selectedPersonNode.IsSelected = false;

                        SelectedItem = _selectedPlaceNode;

                        SelectItem(BuildPath(SelectedItem));
                        if (SelectedItem == null)
                            SelectedItem = Items.FirstOrDefault();

                        _selectedPlaceNode = SelectedItem;
                    }
                    finally
                    {
                        ProgressLoaded = false;
                    }

                    OnPropertyChanged("CountLabel");
                    OnPropertyChanged("Count");
                }
            }
            catch
            {
                _places = null;
            }
        }

        /// <summary>
        /// While a load is running, the places/people switch is disabled, so the mode cannot change
        /// in the middle of a load.
        /// </summary>
        public bool ProgressLoaded
        {
            get
            {
                return _progressLoaded;
            }
            set
            {
                _progressLoaded = value;
                IsEnabledListByOption = !_progressLoaded;
                OnPropertyChanged("ProgressLoaded");
            }
        }

        public bool IsEnabledListByOption
        {
            get
            {
                return _isEnabledListByOption;
            }
            set
            {
                _isEnabledListByOption = value;
                OnPropertyChanged("IsEnabledListByOption");
            }
        }

        /// <summary>
        /// Mirrors InitializePlaces for people: the current place node is remembered, and the
        /// remembered person node is restored. With no remembered person, a node for the data
        /// service's current person is used. This continuation runs on the UI context and skips
        /// faulted or cancelled loads.
        /// </summary>
        private void InitializePeople()
        {
            try
            {
                Items = null;

                IDataService dataService = _workItem.Services.Get<IDataService>();
                // Unlike Initialize, there is no mode test here, because this method runs only
                // when the people list is being shown.
                ShowColumnHeader = dataService != null ? dataService.IsAnyColorGroup() : false;

                if (_people == null)
                {
                    LoadPeopleAsync().ContinueWith(task =>
                        {
                            if (task.IsFaulted || _cancellationToken.IsCancellationRequested)
                            {
                                _people = null;
                                return;
                            }

                            _selectedPlaceNode = SelectedItem;
                            if (_selectedPlaceNode != null)
                                _selectedPlaceNode.IsSelected = false;

                            // The remembered node is preferred. Otherwise a node is built for the
                            // person the data service reports as current, which relies on
                            // _personSortedList from the last load.
                            SelectedItem = _selectedPersonNode ?? GetNodeOfGloballySelectedPerson();
                            if (SelectedItem == null)
                                SelectedItem = Items.FirstOrDefault();

                            SelectItem(BuildPath(SelectedItem));
                            _selectedPersonNode = SelectedItem;
                            OnPropertyChanged("CountLabel");
                            OnPropertyChanged("Count");
                        },
                        _cancellationToken.Token,
                        TaskContinuationOptions.None,
                        TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                {
                    this.ProgressLoaded = true;
                    try
                    {
                        Items = _people;

                        _selectedPlaceNode = SelectedItem;
                        if (_selectedPlaceNode != null)
                            _selectedPlaceNode.IsSelected = false;

                        SelectedItem = _selectedPersonNode ?? GetNodeOfGloballySelectedPerson();
                        if (SelectedItem == null)
                            SelectedItem = Items.FirstOrDefault();

                        SelectItem(BuildPath(SelectedItem));
                    }
                    finally
                    {
                        ProgressLoaded = false;
                    }
                    _selectedPersonNode = SelectedItem;
                    OnPropertyChanged("CountLabel");
                    OnPropertyChanged("Count");
                }
            }
            catch
            {
                _people = null;
            }
        }

        /// <summary>
        /// Cancelling stops any pending load and its continuations. Any exception from Cancel, such
        /// as one thrown by a registered callback, is swallowed so the progress flag is always
        /// cleared.
        /// </summary>
        private void _workItem_Deactivated(object sender, EventArgs e)
        {
            try
            {
                if (_cancellationToken != null)
                    _cancellationToken.Cancel();
            }
            catch { }
            ProgressLoaded = false;
        }

        /// <summary>
        /// Builds a new parentless node at the current person's position in _personSortedList. It
        /// is not one of the nodes in _people, so it can be located only by comparison, as FindItem
        /// does. Returns null when no data service is registered.
        /// </summary>
        private TreeViewItemViewModel GetNodeOfGloballySelectedPerson()
        {
            var dataService = _workItem.Services.Get<IDataService>();
            if (dataService != null)
            {
                var personId = dataService.CurrentPerson;
                // The ID is cast to int before it is passed to IndexOf and GetColorsForPerson.
                return new PersonPlaceViewModel(null, this, _personSortedList.IndexOf((int)personId), _personSortedList, null, dataService?.GetColorsForPerson((int)personId));
            }

            return null;
        }

        /// <summary>
        /// Exposed as an int for binding: 0 is Places and 1 is People. Setting the value that is
        /// already current does nothing. A new value switches lists and runs the matching
        /// initializer before the property change is raised.
        /// </summary>
        public int SelectedListByOption
        {
            get
            {
                return (int)_listByOption;
            }
            set
            {
                if (value == (int)_listByOption)
                    return;

                _listByOption = (ListByOption)value;
                if (_listByOption == ListByOption.Places)
                {
                    InitializePlaces();
                }
                else
                {
                    InitializePeople();
                }
                OnPropertyChanged("SelectedListByOption");
            }
        }

        /// <summary>
        /// Read by the place view models outside this class. It is recomputed whenever the
        /// place-authority or general settings change.
        /// </summary>
        internal bool ShowWarnings { get; set; }

        /// <summary>
        /// The total from the managers, not the number of top-level items. It is raised after loads
        /// and after deletes through DeletePlace.
        /// </summary>
        public int Count
        {
            get
            {
                switch (_listByOption)
                {
                    case ListByOption.Places:
                        return _placeManager.Count;
                    case ListByOption.People:
                        return _personManager.Count;
                    default:
                        return 0;
                }
            }
        }

        public string CountLabel
        {
            get
            {
                switch (_listByOption)
                {
                    case ListByOption.Places:
                        return PlacesListViewResources.PlacesLabel;
                    case ListByOption.People:
                        return PlacesListViewResources.PeopleLabel;
                    default:
                        return string.Empty;
                }
            }
        }

        /// <summary>
        /// Writing this saves the inverse to UsePlaceHierarchy. In places mode it reloads the
        /// places and then selects the old selection's place again; in people mode it calls
        /// Initialize. BuildPath runs after the reload and reads the new IsFlatList. Switching to
        /// flat gives the single-element path [place], which matches at the top level.
        /// </summary>
        public bool IsFlatList
        {
            get
            {
                return _isFlatList;
            }
            set
            {
                _isFlatList = value;
                CommonSettings.Default.UsePlaceHierarchy = !_isFlatList;
                if (_listByOption == ListByOption.Places)
                {

                    // The place is captured before the reload, because the old view models are
                    // discarded.
                    var pl = (SelectedItem != null) ? (SelectedItem as PlaceViewModel).Place : null;
                    _people = null;
                    LoadPlacesAsync().ContinueWith((t) =>
                    {
                        if (pl != null)
                        {
                            var path = BuildPath(pl);
                            SelectItem(path);
                        }
                    },
                            _cancellationToken.Token,
                            TaskContinuationOptions.OnlyOnRanToCompletion,
                            TaskScheduler.FromCurrentSynchronizationContext());
                }
                else
                    Initialize();

                OnPropertyChanged("IsFlatList");
            }
        }

        /// <summary>
        /// Set by OnPlaceSelected and OnPersonSelected, and by the initializers when they restore a
        /// selection.
        /// </summary>
        public TreeViewItemViewModel SelectedItem { get; private set; }

        public ObservableCollection<TreeViewItemViewModel> Items
        {
            get
            {
                return _items;
            }
            // Raising Items makes the tree rebind whenever the shown list is swapped or cleared.
            private set
            {
                _items = value;
                OnPropertyChanged("Items");
            }
        }

        public event PropertyChangedEventHandler PropertyChanged;

        public bool ShowColumnHeader
        {
            get
            {
                return _showHeader;
            }
            set
            {
                // A change is raised only when the value actually changes.
                if (_showHeader == value)
                    return;

                _showHeader = value;
                OnPropertyChanged("ShowColumnHeader");
            }
        }

        private Thickness _columnScrollBarWidthMargin = new Thickness(0);
        public Thickness ColumnScrollBarWidthMargin 
        {
            get
            {
                return _columnScrollBarWidthMargin;
            }
            set
            {
                // A change is raised only when the margin actually changes.
                if (_columnScrollBarWidthMargin == value)
                    return;

                _columnScrollBarWidthMargin = value;
                OnPropertyChanged("ColumnScrollBarWidthMargin");
            }
        }
        private void OnPropertyChanged(string propertyName)
        {
            if (PropertyChanged != null)
                PropertyChanged(this, new PropertyChangedEventArgs(propertyName));
        }

        /// <summary>
        /// Records the selection and publishes its place, or null when item is null. A selection
        /// made outside a search discards the match enumerator, so the next search starts over.
        /// </summary>
        internal void OnPlaceSelected(PlaceViewModel item)
        {
            SelectedItem = item;
            if (!_searching)
                _matchingEnumerator = null;

            PlaceSelected.Raise(this, new EventArgs<IPlace>(item == null ? null : item.Place));
        }

        /// <summary>
        /// The same as OnPlaceSelected for person nodes: it publishes the person, or null.
        /// </summary>
        internal void OnPersonSelected(PersonPlaceViewModel item)
        {
            SelectedItem = item;
            if (!_searching)
                _matchingEnumerator = null;

            PersonSelected.Raise(this, new EventArgs<IPerson>(item == null ? null : item.Person));
        }

        #region Search Logic

        /// <summary>
        /// The enumerator is rebuilt when the direction changes, when none exists, or when MoveNext
        /// finds no further match. For matches A and B: the first call lands on A and the second on
        /// B. The third call's MoveNext fails, so the enumerator is rebuilt and lands on A again.
        /// </summary>
        private void PerformSearch(SearchDirection dir)
        {
            _searching = true;
            if (_searchDir != dir || _matchingEnumerator == null || !_matchingEnumerator.MoveNext())
                VerifyMatchingEnumerator(dir);

            var selectedLocation = _matchingEnumerator.Current;
            // With no matches, the fresh enumerator's Current is null and nothing is selected.
            if (selectedLocation == null)
                return;

            // The parent is expanded so that the tree has a container for the match before the
            // match is scrolled into view.
            if (selectedLocation.Parent != null)
                selectedLocation.Parent.IsExpanded = true;

            TreeViewitemFinder.BringTreeViewItemIntoView(TreeView, this, selectedLocation);
            selectedLocation.IsSelected = true;
            _searching = false;
        }

        /// <summary>
        /// Builds the enumerator over whichever list is showing, in the requested direction. It
        /// deselects the current item and advances to the first match, so PerformSearch can read
        /// Current straight away.
        /// </summary>
        private void VerifyMatchingEnumerator(SearchDirection dir)
        {
            var matches = (dir == SearchDirection.Forward) ? FindMatches(_searchText, _items)
                                                            : FindMatchesReverse(_searchText, _items);
            _matchingEnumerator = matches.GetEnumerator();
            _searchDir = dir;

            if (SelectedItem != null)
                SelectedItem.IsSelected = false;
            _matchingEnumerator.MoveNext();
        }

        /// <summary>
        /// A case-insensitive substring test using the invariant culture. An empty search text or
        /// an empty name never matches.
        /// </summary>
        private bool ContainsText(string text, string toSearch)
        {
            if (string.IsNullOrEmpty(text) || string.IsNullOrEmpty(toSearch))
                return false;

            return toSearch.IndexOf(text, StringComparison.InvariantCultureIgnoreCase) > -1;
        }


        /// <summary>
        /// A lazy pre-order walk: each node is tested before its children. Placeholder children are
        /// replaced by real ones only when the walk reaches that node, so matches deep in collapsed
        /// branches are still found.
        /// </summary>
        private IEnumerable<TreeViewItemViewModel> FindMatches(string searchText, IList<TreeViewItemViewModel> items)
        {
            for (var i = 0; i < items.Count; i++)
            {
                var item = items[i] as PlaceViewModelBase;
                if (ContainsText(searchText, item.Name))
                    yield return item;

                if (item.HasDummyChild)
                    item.LoadChildren();

                foreach (var match in FindMatches(searchText, item.Children))
                {
                    yield return match;
                }
            }
        }

        /// <summary>
        /// Yields exactly the reverse of FindMatches by visiting siblings from last to first, and
        /// children before their parent. For A with children A1 and A2, forward gives A, A1, A2,
        /// and this gives A2, A1, A.
        /// </summary>
        private IEnumerable<TreeViewItemViewModel> FindMatchesReverse(string searchText, IList<TreeViewItemViewModel> items)
        {
            for (int i = items.Count - 1; i >= 0; i--)
            {
                var item = items[i] as PlaceViewModelBase;
                if (item.HasDummyChild)
                    item.LoadChildren();

                foreach (var match in FindMatchesReverse(searchText, item.Children))
                {
                    yield return match;
                }

                if (ContainsText(searchText, item.Name))
                    yield return item;
            }
        }

        #region class SearchNextCommand

        /// <summary>
        /// Runs the search forward from the current match.
        /// </summary>
        private class SearchNextCommand : SearchCommand
        {
            public SearchNextCommand(PlacesViewModel vm)
                : base(vm)
            {
            }

            public override void Execute(object parameter)
            {
                _vm.PerformSearch(SearchDirection.Forward);
            }
        }

        #endregion

        #region class SearchPrevCommand

        /// <summary>
        /// Runs the search backward from the current match.
        /// </summary>
        private class SearchPrevCommand : SearchCommand
        {
            public SearchPrevCommand(PlacesViewModel vm)
                : base(vm)
            {
            }

            public override void Execute(object parameter)
            {
                _vm.PerformSearch(SearchDirection.Backward);
            }

        }
        #endregion
        
        /// <summary>
        /// Expands every top-level node and its descendants. It is enabled only for the hierarchy,
        /// and its CanExecuteChanged relies on CommandManager.RequerySuggested rather than raising
        /// changes itself.
        /// </summary>
        private class ExpandAllCommand : ICommand
        {
            protected PlacesViewModel _vm;

            public ExpandAllCommand(PlacesViewModel vm)
            {
                _vm = vm;
            }
            public virtual bool CanExecute(object parameter)
            {
                return !_vm.IsFlatList;
            }

            public event EventHandler CanExecuteChanged
            {
                add      { CommandManager.RequerySuggested += value; }
                remove   { CommandManager.RequerySuggested -= value; }
            }

            public void Execute(object parameter)
            {
                if (_vm != null && _vm.Items != null)
                {
                    foreach (TreeViewItemViewModel t in _vm.Items)
                        t.ExpandAll();
                }
            }
        }
        
        /// <summary>
        /// Collapses every top-level node and its descendants. It has the same enabling rule and
        /// requery hookup as ExpandAllCommand.
        /// </summary>
        private class CollapseAllCommand : ICommand
        {
            protected PlacesViewModel _vm;

            public CollapseAllCommand(PlacesViewModel vm)
            {
                _vm = vm;
            }
            public virtual bool CanExecute(object parameter)
            {
                return !_vm.IsFlatList;
            }

            public event EventHandler CanExecuteChanged
            {
                add { CommandManager.RequerySuggested += value; }
                remove { CommandManager.RequerySuggested -= value; }
            }

            public void Execute(object parameter)
            {
                if (_vm != null && _vm.Items != null)
                {
                    foreach (TreeViewItemViewModel t in _vm.Items)
                        t.CollapseAll();
                }
            }
        }

        private enum SearchDirection
        {
            Forward,
            Backward
        }
        #endregion

        #region Public Properties

        /// <summary>
        /// Raises no property change. A new text drops the match enumerator, so the next search
        /// step starts from the first match for that text.
        /// </summary>
        public string SearchText
        {
            get
            {
                return _searchText;
            }
            set
            {
                if (value == _searchText)
                    return;

                _searchText = value;
                _matchingEnumerator = null;
            }
        }

        public ICommand ResolveAllPlaces
        {
            get
            {
                return _resolveAllCommand;
            }
        }

        public ICommand ResolvePlace
        {
            get
            {
                return _resolveCommand;
            }
        }

        /// <summary>
        /// Returns the wrapper rather than _deleteCommand, so deletes through the binding also
        /// refresh Count.
        /// </summary>
        public ICommand DeletePlace
        {
            get
            {
                return _deleteCommandWithCountNotification;
            }
        }

        public ICommand ChangePlaceName
        {
            get
            {
                return _changeCommand;
            }
        }

        public ICommand IgnorePlaceWarning
        {
            get
            {
                return _ignoreCommand;
            }
        }

        public ICommand ResetPlace
        {
            get
            {
                return _resetCommand;
            }
        }

        public ICommand ReplacePlace
        {
            get
            {
                return _replaceCommand;
            }
        }

        public ICommand MoveToDescription
        {
            get
            {
                return _moveToDescriptionCommand;
            }
        }


        public ICommand SearchPrev
        {
            get
            {
                return _searchPrevCommand;
            }
        }

        public ICommand SearchNext
        {
            get
            {
                return _searchNextCommand;
            }
        }

        public ICommand EditPerson
        {
            get
            {
                return _editPersonCommand;
            }
        }

        public ICommand ExpandAll
        {
            get
            {
                return _expandAllCommand;
            }
        }

        public ICommand CollapseAll
        {
            get
            {
                return _collapseAllCommand;
            }
        }

        #endregion

        #region Event Handling

        /// <summary>
        /// Delivered on the UI thread. Events this instance published itself are ignored, because
        /// its tree already shows that selection. Other senders' places are selected by ancestry
        /// path.
        /// </summary>
        [EventSubscription("PlaceSelected", ThreadOption.UserInterface)]
        public void HandlePlaceSelected(object sender, EventArgs<IPlace> e)
        {
            if (sender == this)
                return;

            var path = BuildPath(e.Data);
            SelectItem(path);
        }

        /// <summary>
        /// Added places are shown by rebuilding whichever list is showing.
        /// </summary>
        [EventSubscription("PlaceAdded", ThreadOption.UserInterface)]
        public void HandlePlaceAdded(object sender, EventArgs<IPlace> e)
        {
            Initialize();
        }

        /// <summary>
        /// Each fact change rebuilds the current list, because a fact may add or change the places
        /// shown in it.
        /// </summary>
        [EventSubscription("PersonFactAdded", ThreadOption.UserInterface)]
        public void HandlePersonFactAdded(object sender, EventArgs<IFact> e)
        {
            Initialize();
        }

        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(object sender, System.EventArgs e)
        {
            Initialize();
        }

        [EventSubscription("PersonFactDeleted", ThreadOption.UserInterface)]
        public void HandlePersonFactDeleted(object sender, EventArgs<Tuple<FactData, IFactContainer>> e)
        {
            Initialize();
        }

        [EventSubscription("FactChanged", ThreadOption.UserInterface)]
        public void HandlePersonFactChanged(object sender, EventArgs<IFact> e)
        {
            Initialize();
        }

        [EventSubscription("PlaceDeleted", ThreadOption.UserInterface)]
        public void HandlePlaceDeleted(object sender, System.EventArgs e)
        {
            Initialize();
        }

        /// <summary>
        /// The event data is a set of flags, tested bitwise. Only place-authority or general
        /// changes recompute ShowWarnings and reload the list.
        /// </summary>
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void HandleProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.PlaceNameAuthority) != 0
                || (e.Data & ProgramSettingsInfoChanged.SettingsChanged.GeneralChanged) != 0)
            {
                ShowWarnings = CommonSettings.Default.DisplayUnrecognizedPlaceNameWarning
                                    && CommonSettings.Default.UsePlaceAuthority;
                Initialize();
            }
        }

        /// <summary>
        /// One handler serves two broker topics, and both rebuild the current list.
        /// </summary>
        [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
        [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
        public void HandlePersonChanged(object sender, EventArgs<IPerson> e)
        {
            Initialize();
        }

        [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
        public void HandlePersonDeleted(object sender, EventArgs<PersonData> e)
        {
            Initialize();
        }

        [EventSubscription("ManyPersonsDeleted", ThreadOption.UserInterface)]
        public void OnManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
        {
            Initialize();
        }

        /// <summary>
        /// In people mode, the people list reloads and then the place is searched for under the
        /// person nodes. A parentless view model gives a single-element path, which FindItem finds
        /// by loading the person children. In places mode a fresh view model becomes SelectedItem,
        /// so the selection Initialize captures targets the renamed place.
        /// </summary>
        [EventSubscription("PlaceNameChanged", ThreadOption.UserInterface)]
        public void HandlePlaceNameChanged(object sender, EventArgs<IPlace> e)
        {
            if (_listByOption == ListByOption.People)
            {
                _people = null;
                LoadPeopleAsync().ContinueWith(t =>
                {
                    if (e.Data != null)
                    {
                        var pivm = PlaceViewModel.CreateInstance(null, this, _placeManager.Get(e.Data.ID), _placeManager);
                        var path = BuildPath(pivm);
                        SelectItem(path);
                    }
                },
                                _cancellationToken.Token,
                                TaskContinuationOptions.OnlyOnRanToCompletion,
                                TaskScheduler.FromCurrentSynchronizationContext());

                // This runs immediately, not in the continuation, so the places list is rebuilt
                // the next time it is shown.
                _places = null;
            }
            else
            {
                if (e != null && e.Data != null)
                    SelectedItem = PlaceViewModel.CreateInstance(null, this, _placeManager.Get(e.Data.ID), _placeManager);

                Initialize();
            }
        }

        #endregion

        #region IBuilderAware Members

        /// <summary>
        /// Selects the first top-level node after build-up. Items starts as the empty collection
        /// created in the constructor, so this does nothing unless a list is already loaded.
        /// </summary>
        void IBuilderAware.OnBuiltUp(string id)
        {
            if (Items.Count > 0)
                Items.First().IsSelected = true;
        }

        void IBuilderAware.OnTearingDown()
        {
        }

        #endregion

        #region People List

        /// <summary>
        /// SelectedListByOption exposes these values as ints, so their order matters: Places is 0
        /// and People is 1.
        /// </summary>
        private enum ListByOption
        {
            Places,
            People
        }

        /// <summary>
        /// Runs in three stages. First it sorts people on a background task, by reversed full name
        /// and then birth date. Next it builds one view model per sorted position, with its ID and
        /// color groups. Last it publishes the list on the UI context. Stages two and three stop on
        /// cancellation, and a failure faults the returned task.
        /// </summary>
        private Task LoadPeopleAsync()
        {
            if (_cancellationToken != null)
                _cancellationToken.Cancel();

            _cancellationToken = new CancellationTokenSource();

            ProgressLoaded = true;

            return Task.Factory.StartNew<IFtmPersonSortedList>(() =>
                ((IFtmSortedPersonProvider)_personManager).GetSortedBySortOrder(FtmPersonSortOrder.FullNameReversed, FtmPersonSortOrder.BirthDate, PersonFormatInfo.Default).Result, _cancellationToken.Token)
            .IgnoreExceptions()
            .ContinueWith<List<PersonPlaceViewModel>>(task =>
                {
                    // A failed sort yields null here, which leaves _people null.
                    if (task.IsFaulted)
                        return null;
                    // Stored for GetNodeOfGloballySelectedPerson, which maps a person ID to a
                    // position in this same list.
                    _personSortedList = task.Result;
                    var viewModels = new List<PersonPlaceViewModel>();
                    // Entry i of the ordered IDs belongs to the person at sorted position i, so
                    // the index and the ID passed to each view model agree.
                    var indexedOrderedIds = (task.Result as IFtmSortedList<IPerson>).GetOrderedIDs();
                    IDataService dataService = _workItem.Services.Get<IDataService>();
                    for (int i = 0; i < task.Result.Count; i++)
                    {
                        var colorGroups = dataService != null ? dataService.GetColorsForPerson(indexedOrderedIds[i]) : null;
                        viewModels.Add(new PersonPlaceViewModel(null, this, i, task.Result, indexedOrderedIds[i], colorGroups));
                        if (_cancellationToken != null && _cancellationToken.IsCancellationRequested)
                            return null;
                    }
                    return viewModels;
                }, TaskContinuationOptions.None)
            .IgnoreExceptions()
            .ContinueWith(t2 =>
                {
                    if (!t2.IsFaulted)
                    {
                        _people = t2.Result != null
                            ? new ObservableCollection<TreeViewItemViewModel>(t2.Result)
                            : null;
                        Items = _people;
                        ProgressLoaded = false;
                    }
                    else
                    {
                        Items = null;
                        ProgressLoaded = false;
                        // Rethrowing faults the returned task, which is what InitializePeople's
                        // IsFaulted test sees.
                        throw t2.Exception.InnerException;
                    }
                },
                _cancellationToken.Token,
                TaskContinuationOptions.None,
                TaskScheduler.FromCurrentSynchronizationContext());
        }

        #endregion
    }
}
