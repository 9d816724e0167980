/*
 * Backs a media list view whose entries group media by the All/Photos/Stories choice, by category,
 * by master source, by album, by linked person, or by the selected person's immediate family. When
 * the user picks an entry, an event-broker event is published so other parts can show the matching
 * media. Each Get* method switches the active filter, records it in root work-item state and
 * rebuilds or reuses a cached list that the view reads by index. The master-source, album and
 * person lists are loaded asynchronously and disposed when replaced. Change notifications refresh
 * the current list at once through UpdateCurrentFilterList, or set _isDirty so that
 * WorkItem_Activated rebuilds it later. A history of touched media is kept in two parallel lists
 * and in the history service.
 */
using System;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using FTM.Data;
using FTM.UI.Common;
using FTM.UI.Common.Properties;
using FTM.Media.Controllers;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Collections.Generic;
using System.Linq;
using System.Drawing;
using FTM.UI.MediaModule;
using System.Threading.Tasks;
using FTM.Data.Sort;
using System.Threading;
using System.IO;
using System.Windows.Forms;
using FTM.Shared.Controls;

namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Holds the selection state for IMediaCollectionListView and calls back into it through
    /// RefreshMediaList, ChangeCategory and RepaintMediaList. The index passed in those calls is a
    /// row of whichever list the active filter uses. In several places, an index equal to the
    /// list's Count is what gets passed when nothing is selected.
    /// </summary>
    public class MediaCollectionListViewPresenter : Presenter<IMediaCollectionListView>
    {
        #region Private Variables

        /// <summary>
        /// Set only by UpdateActiveFilter, so every Get* call switches the filter even when it
        /// returns cached data. The handlers branch on this value to decide which list to refresh.
        /// </summary>
        private MediaListFilterType _activeFilter;
        /// <summary>
        /// Resolved on first use by the HistoryManager property; read it through that property, not
        /// directly.
        /// </summary>
        private IHistoryListService _historyManager;
        private IDataService _dataManager;
        /// <summary>
        /// Filled by the DataService setter. GetMediaLinkedPerson tests it against
        /// IFtmPersonManager before it loads sorted people.
        /// </summary>
        private PersonManager _people;

        /// <summary>
        /// The media last chosen from the history list. OnMediaSelected skips a refresh when the
        /// same item arrives again, and UpdateCurrentFilterList and OnMediaDeleted use it to find
        /// the history row to show.
        /// </summary>
        private IMedia lastSelected = null;

        // The selected object (an IMediaAlbum, a person, master source or category)
        private object _selectedObject;

        //
        // Has there programmatically been a change in any global data considered
        // a notifable change for us here?
        private Boolean _isDirty;

        //
        // Cached values for the user selected lists. We keep these because recalculating these is costly and our lists are frequently queried by
        // the gui (scrolling and mouse-overs specifically).
        private List<IPerson> _familyList;

        /// <summary>
        /// Three fixed entries built by GetMediaAll, with GlobalStrings.CategoryAll at row 0.
        /// _currentAllFilter holds one of these strings, so IndexOf finds its row.
        /// </summary>
        private List<string> _allList;
        /// <summary>
        /// Replaced from the data service on every GetMediaCategory call; nothing caches it between
        /// calls.
        /// </summary>
        private IList<string> _categoryList;
        /// <summary>
        /// Replaced only by the GetMasterSource continuation, which disposes the previous list
        /// first. Dispose also releases it.
        /// </summary>
        private IFtmMasterSourceSortedList? _masterSourceList;
        /// <summary>
        /// Managed like _masterSourceList, but loaded by GetMediaLinkedPerson.
        /// </summary>
        private IFtmPersonSortedList? _personList;

        // List of currently selected categories
        private IList<string> _selectedCategories;

        //2012/03/02 - add new filter to show all photos or stories
        private string _currentAllFilter = GlobalStrings.CategoryAll;

        #endregion Private Variables

        #region Events

        /// <summary>
        /// Each publication below goes out under its broker topic. The Select* methods raise the
        /// filter topics, and SelectMediaInHistoryList raises MediaSelected, which OnMediaSelected
        /// in this class ignores when it sees itself as the sender.
        /// </summary>
        [EventPublication("MediaSelected")]
        public event EventHandler<MediaEventArgs> MediaSelected;

        [EventPublication("MediaFilterSelected")]
        public event EventHandler<EventArgs<string>> MediaFilterSelected;

        [EventPublication("MediaFilterCategorySelected")]
        public event EventHandler<EventArgs<string>> MediaFilterCategorySelected;

        [EventPublication("MediaFilterHistorySelected")]
        public event EventHandler<EventArgs<IMedia>> MediaFilterHistorySelected;

        [EventPublication("MediaFilterMasterSourceSelected")]
        public event EventHandler<EventArgs<IMasterSource>> MediaFilterMasterSourceSelected;

        [EventPublication("MediaFilterPersonSelected")]
        public event EventHandler<EventArgs<IPerson>> MediaFilterPersonSelected;

        [EventPublication("MediaFilterAlbumSelected")]
        public event EventHandler<EventArgs<IMedia>> MediaFilterAlbumSelected;

        /// <summary>
        /// Raised by EditPerson and GotoPerson with false as the tuple's second item. This
        /// presenter also subscribes to the same topic in HandlePersonSelected.
        /// </summary>
        [EventPublication("PersonSelected")]
        public event EventHandler<EventArgs<Tuple<IPerson, bool>>> PersonSelected;

        #endregion Events

        #region Properties

        /// <summary>
        /// Injection is setter-only. The value must be non-null because its People member is read
        /// at once and cached in _people.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService
        {
            set
            {
                _dataManager = value;
                _people = _dataManager.People;
            }
        }

        /// <summary>
        /// Looked up in the work item's services on first access and cached. Each history read and
        /// write in this class goes through here.
        /// </summary>
        public IHistoryListService HistoryManager
        {
            get
            {
                if (_historyManager == null)
                {
                    _historyManager = WorkItem.Services.Get<IHistoryListService>(true);
                }
                return _historyManager;
            }
        }

        #region History Selector

        /// <summary>
        /// historyItemIDs and historyItems are parallel lists: the same index always refers to the
        /// same media. LoadHistoryList replaces both, LogHistoryItemChanges appends to both, and
        /// DeleteHistoryItem removes the same index from both, so any new edit must keep them in
        /// step.
        /// </summary>
        public List<MediaID> historyItemIDs = new List<MediaID>();
        public List<IMedia> historyItems = new List<IMedia>();

        /// <summary>
        /// True while the view shows the history list. The handlers then refresh by history-list
        /// index instead of rebuilding the filter list.
        /// </summary>
        internal bool HistorySelected { get; set; }

        #endregion History Selector

        #region List View Cache

        /// <summary>
        /// Prebuilt ListViewItem objects keyed by int. UpdateCurrentFilterList clears all four
        /// caches, and the album paths clear CachedAlbumItems whenever the album list can have
        /// changed, so stale rows are never reused.
        /// </summary>
        public IDictionary<int, ListViewItem> CachedPersonItems = new Dictionary<int, ListViewItem>();
        public IDictionary<int, ListViewItem> CachedFamilyItems = new Dictionary<int, ListViewItem>();
        public IDictionary<int, ListViewItem> CachedMasterSourceItems = new Dictionary<int, ListViewItem>();
        public IDictionary<int, ListViewItem> CachedAlbumItems = new Dictionary<int, ListViewItem>();

        #endregion List View Cache

        #endregion Properties

        #region Eventbroker subscriptions

        /// <summary>
        /// Runs each time the work item is activated, with the handler attached in OnBuiltUp. It
        /// reloads the history, then rebuilds the current list if a change was deferred while the
        /// work item was not inactive.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            LoadHistoryList();

            // A color-coding mismatch also forces a rebuild. For example, if the setting now
            // yields true but View.ShowColorCodingColumn is still false, the list is rebuilt even
            // when _isDirty was false.
            _isDirty = _isDirty || GetShowColorCodingColumn() != View.ShowColorCodingColumn;
            if (_isDirty)
            {
                // Cleared before the rebuild, so a change that arrives during
                // UpdateCurrentFilterList marks the list dirty again rather than being lost.
                _isDirty = false;
                UpdateCurrentFilterList();
            }
        }

        public List<String> AllList { get { return _allList; } }
        /// <summary>
        /// Switches to the All filter on every call. The list is rebuilt when forced or not yet
        /// built, and the returned count is 3 once the list exists.
        /// </summary>
        public int GetMediaAll(bool bForced)
        {
            UpdateActiveFilter(MediaListFilterType.All);
            if (bForced || _allList == null)
            {
                // The order matters: OnMediaAdded resets the view to row 0, which here is
                // GlobalStrings.CategoryAll.
                _allList = new List<string>();
                _allList.Add(GlobalStrings.CategoryAll);
                _allList.Add(GlobalStrings.Photos);
                _allList.Add(GlobalStrings.Stories);
            }
            return _allList.Count;
        }

        public IList<string> CategoryList { get { return _categoryList; } }
        /// <summary>
        /// Always refetches the categories and switches to the category filter. The caller gets the
        /// new count, which doubles as the "no selection" row.
        /// </summary>
        public int GetMediaCategory()
        {
            UpdateActiveFilter(MediaListFilterType.MediaCategory);
            _categoryList = _dataManager.GetCategories();
            return _categoryList.Count;
        }

        /// <summary>
        /// Returns 0 when no category list is loaded and the list's Count when nothing is selected.
        /// Otherwise it returns the selection's position by its ToString text, which IndexOf
        /// reports as -1 when that text is not in the list.
        /// </summary>
        public int CurrentCategory
        {
            get
            {
                int index = 0;
                if (_categoryList != null)
                {
                    index = _categoryList.Count;
                    if (_selectedObject != null)
                    {
                        index = _categoryList.IndexOf(_selectedObject.ToString());
                    }
                }
                return index;
            }
        }

        public FTM.Data.Sort.IFtmMasterSourceSortedList? MasterSourceList { get { return _masterSourceList; } }

        public FTM.Data.Sort.IFtmAlbumSortedList? AlbumList { get; private set; }

        /// <summary>
        /// The first read builds the list through GetMediaImmediateFamily, which also switches the
        /// active filter to ImmediateFamily. The list stays null while no person is selected in
        /// root state.
        /// </summary>
        internal List<IPerson> FamilyList
        {
            get
            {
                if (_familyList == null)
                {
                    GetMediaImmediateFamily(true);
                }

                return _familyList;
            }
        }

        /// <summary>
        /// If the list is forced or missing and the data service's MasterSources is an
        /// IFtmMasterSourceManager, the returned task finishes after the sorted list has been
        /// swapped in. In every other case, the returned task just reports the current count, or 0
        /// with no list.
        /// </summary>
        public Task<int> GetMasterSource(bool bForced)
        {
            UpdateActiveFilter(MediaListFilterType.MasterSource);

            if (bForced || _masterSourceList == null)
            {
                if (_dataManager.MasterSources is IFtmMasterSourceManager masterSourceManager)
                {
                    return masterSourceManager.GetSortedByTitle().ContinueWith(task =>
                    {
                        // A faulted or canceled load yields 0 and leaves the old list in place,
                        // undisposed.
                        if (task.Status != TaskStatus.RanToCompletion)
                            return 0;

                        // The old list is disposed before the new one is stored, so readers of
                        // MasterSourceList must not keep references to a previous list.
                        _masterSourceList?.Dispose();
                        _masterSourceList = task.Result;
                        return _masterSourceList.Count;
                    });
                }
            }

            // Note that we have to use TaskCreationOptions "None".
            return Task.Factory.StartNew(() => (_masterSourceList is not null ? _masterSourceList.Count : 0),
                CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Follows the same load-or-reuse pattern as GetMasterSource, but the source is the data
        /// service's Media as an IFtmMediaManager.
        /// </summary>
        public Task<int> GetAlbum(bool bForced)
        {
            UpdateActiveFilter(MediaListFilterType.Album);

            if (bForced || AlbumList == null)
            {
                if (_dataManager.Media is IFtmMediaManager mediaManager)
                {
                    return mediaManager.GetSortedAlbums().ContinueWith(task =>
                    {
                        if (task.Status != TaskStatus.RanToCompletion)
                            return 0;

                        AlbumList?.Dispose();
                        AlbumList = task.Result;
                        // Reports one less than the list holds: a list of 5 yields 4, and the
                        // fallback task below does the same. The ChangeCategory calls in the
                        // handlers pass the full AlbumList.Count instead.
                        return AlbumList.Count - 1;
                    });
                }
            }

            // Note that we have to use TaskCreationOptions "None".
            return Task.Factory.StartNew(() => AlbumList is null ? 0 : AlbumList.Count - 1,
                CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        public FTM.Data.Sort.IFtmPersonSortedList? PersonList { get { return _personList; } }

        /// <summary>
        /// Follows the same pattern as GetMasterSource, loading people through _people when it is
        /// an IFtmPersonManager.
        /// </summary>
        public Task<int> GetMediaLinkedPerson(bool bForced)
        {
            UpdateActiveFilter(MediaListFilterType.LinkedPerson);
            if (bForced || _personList == null)
            {
                if (_people is IFtmPersonManager personManager)
                {
                    return personManager.GetSorted().ContinueWith(task =>
                    {
                        if (task.Status != TaskStatus.RanToCompletion)
                            return 0;

                        _personList?.Dispose();
                        _personList = task.Result;
                        return _personList.Count;
                    });
                }
            }

            // Note that we have to use TaskCreationOptions "None".
            return Task.Factory.StartNew(() => (_personList is not null ? _personList.Count : 0),
                CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Reads the selected person from root state "SelectedPerson" and rebuilds the family list
        /// from Utils.GetImmediateFamily, sorted with PersonNameComparer. With no selected person
        /// it returns 0 and keeps any earlier _familyList.
        /// </summary>
        internal int GetMediaImmediateFamily(bool bForced)
        {
            UpdateActiveFilter(MediaListFilterType.ImmediateFamily);
            IPerson p = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
            if (p is not null)
            {
                _familyList = Utils.GetImmediateFamily(p);

                // Sort family for view
                PersonNameComparer NameCompare = new PersonNameComparer("R");
                _familyList.Sort(NameCompare);

                return _familyList.Count;
            }

            return 0;
        }

        /// <summary>
        /// Mirrors the filter into root state "MediaViewByObject" as an int, so code outside this
        /// presenter can read the current grouping.
        /// </summary>
        private void UpdateActiveFilter(MediaListFilterType filter)
        {
            _activeFilter = filter;
            WorkItem.RootWorkItem.State["MediaViewByObject"] = (int)_activeFilter;
        }

        /// <summary>
        /// Every kind of selection is stored under the key "SelectedCategories", whether it is a
        /// string, a person, a master source or an album. Readers that use "as IList&lt;string&gt;"
        /// on that key therefore get null for these values.
        /// </summary>
        private void UpdateSelectedObject(object selected)
        {
            _selectedObject = selected;

            // Store last selection
            WorkItem.RootWorkItem.State["SelectedCategories"] = _selectedObject;
        }

        /// <summary>
        /// IsInFilter and UpdateCurrentFilterList read _currentAllFilter to know which of the three
        /// All entries is active.
        /// </summary>
        internal void SelectMediaAll(string type)
        {
            UpdateSelectedObject(type);
            // 2012/03/02 - record current "All" filter to notify user
            _currentAllFilter = type;
            MediaFilterSelected.Raise(this, new EventArgs<string>(type));
        }

        internal void SelectMediaCategory(string category)
        {
            UpdateSelectedObject(category);
            MediaFilterCategorySelected.Raise(this, new EventArgs<string>(category));
        }

        internal void SelectMasterSource(IMasterSource selectedItem)
        {
            UpdateSelectedObject(selectedItem);
            MediaFilterMasterSourceSelected.Raise(this, new EventArgs<IMasterSource>(selectedItem));
        }

        internal void SelectAlbum(IMedia album)
        {
            UpdateSelectedObject(album);
            MediaFilterAlbumSelected.Raise(this, new EventArgs<IMedia>(album));
        }

        internal void SelectMediaLinkedToPerson(IPerson selectedItem)
        {
            UpdateSelectedObject(selectedItem);
            // Stores the person's ID as a nullable long, so a null person stores null instead of
            // throwing.
            WorkItem.RootWorkItem.State["MediaShowTapPersonId"] = (long?)selectedItem?.ID;
            MediaFilterPersonSelected.Raise(this, new EventArgs<IPerson>(selectedItem));
        }

        #region Data Changes

        /// <summary>
        /// Ignores events this presenter raised itself. It acts only in history mode, when an
        /// earlier history pick exists and the newly selected media differs from it.
        /// </summary>
        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(object sender, MediaEventArgs args)
        {
            if (sender == this)
            {
                return;
            }
            // Scenario...
            //Media controller searches for more media and selects it.  That pushes past many other selected items
            //Last Selected property is null so it doesn't update the history list
            // Item is added in "MediaChanged" event
            var media = args.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Media);
            // In History list mode and the media selected has a value AND it's not the same as the last item we have
            if (HistorySelected && args.HasMedia && lastSelected != null && !Equals(lastSelected, media))
            {
                int idx = historyItems.IndexOf(media);
                if (idx < 0 || idx > historyItems.Count)
                {
                    idx = 0;
                }

                lastSelected = media;
                View.RefreshMediaList(idx, false);
            }
        }

        /// <summary>
        /// A non-null item raises MediaSelected before the history filter event, while null raises
        /// only the filter event with a null item. lastSelected follows the argument in both cases,
        /// so null clears it.
        /// </summary>
        internal void SelectMediaInHistoryList(IMedia selectedItem)
        {
            if (selectedItem is not null)
            {
                MediaSelected.Raise(this, new MediaEventArgs(MediaEventArgs.MediaToList(selectedItem)));
                MediaFilterHistorySelected.Raise(this, new EventArgs<IMedia>(selectedItem));
            }
            else
            {
                MediaFilterHistorySelected.Raise(this, new EventArgs<IMedia>(null));
            }

            lastSelected = selectedItem;
        }

        /// <summary>
        /// Returns true when the All entry is active. Otherwise every item must pass
        /// FilterMedia_ByType for the current filter. For example, with the Photos filter and 2
        /// added items of which 1 passes, the count is 1 against 2, so the result is false.
        /// </summary>
        private bool IsInFilter(IList<IMedia> mediaList)
        {
            //2012/03/02 - if filter not set, don't filter
            if (_currentAllFilter == GlobalStrings.CategoryAll)
            {
                return true;
            }

            List<IMedia> listOfMedia = new List<IMedia>(mediaList);
            return listOfMedia.FindAll(_dataManager.FilterMedia_ByType(_currentAllFilter)).Count == mediaList.Count;
        }

        [EventSubscription("PersonSelected", ThreadOption.UserInterface)]
        public void HandlePersonSelected(object sender, EventArgs<Tuple<IPerson, bool>> e)
        {
            // Throughout this presenter, work done while the work item is Inactive happens at
            // once. Under any other status the work is deferred through _isDirty until
            // WorkItem_Activated. The Family filter lists the selected person's family.
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.ImmediateFamily);
            }
            else
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// Logs every added item to the history first. Outside history mode it then refreshes only
        /// the list for the active filter, because in history mode LogHistoryItemChanges has
        /// already refreshed the view.
        /// </summary>
        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        public void OnMediaAdded(object sender, MediaEventArgs e)
        {
            if (e.HasMedia)
            {
                // It's easier to do a task at a time, but that's less efficient...
                foreach (IMedia media in e.Media)
                {
                    LogHistoryItemChanges(media, GlobalStrings.MediaItemAdded);
                }

                //This was causing both History and Normal views to be refreshed
                if (HistorySelected == false)
                {
                    if (_activeFilter == MediaListFilterType.All)
                    {
                        if (!IsInFilter(e.Media))
                        {
                            // Moves the view to row 0, the All entry, when some added media falls
                            // outside the Photos or Stories choice in effect.
                            View.ChangeCategory((int)_activeFilter, 0);
                        }
                    }
                    else if (_activeFilter == MediaListFilterType.MediaCategory)
                    {
                        // The selected categories are reread from root state before UpdateCategory
                        // uses them.
                        _selectedCategories = WorkItem.RootWorkItem.State["SelectedCategories"] as IList<string>;
                        UpdateCategory();
                    }
                    else if (_activeFilter == MediaListFilterType.LinkedPerson)
                    {
                        // Passes the list's Count, the value used for "no selection", so the
                        // person list is redrawn without picking a row. This branch reads
                        // _personList, and the master-source and album branches read their lists,
                        // so each list must already be loaded.
                        View.ChangeCategory((int)_activeFilter, _personList.Count);
                    }
                    else if (_activeFilter == MediaListFilterType.MasterSource)
                    {
                        View.ChangeCategory((int)_activeFilter, _masterSourceList.Count);
                    }
                    else if (_activeFilter == MediaListFilterType.Album)
                    {
                        CachedAlbumItems.Clear();   // Any cached items are invalid
                        View.ChangeCategory((int)_activeFilter, AlbumList.Count);
                    }
                }
            }
        }

        /// <summary>
        /// History entries for the deleted media are removed first. This way both the history row
        /// lookup and any refresh below work on the updated lists.
        /// </summary>
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            // Remove from history
            if (e.HasMedia)
            {
                for (int i = 0; i < e.Media.Count; i++)
                {
                    DeleteHistoryItem(e.Media[i].ID);
                }
            }

            //This was causing both History and Normal views to be refreshed
            if (HistorySelected && lastSelected != null)
            {
                // Falls back to row 0 when the last history pick was itself deleted and IndexOf
                // returns -1.
                int idx = historyItems.IndexOf(lastSelected);
                if (idx < 0 || idx > historyItems.Count)
                {
                    idx = 0;
                }
                View.RefreshMediaList(idx, false);
            }
            else
            {
                // Outside history mode, the view is only touched while the work item is inactive.
                // Unlike other handlers, nothing is deferred through _isDirty here.
                if (WorkItemStatus.Inactive == WorkItem.Status)
                {
                    // If in history mode, fix button state
                    if (HistorySelected)
                    {
                        View.RefreshMediaList(0, false);
                        return;
                    }

                    // AlbumList must be refreshed if albums have been deleted
                    if (_activeFilter == MediaListFilterType.Album
                        && e.Media.Any(b => b.FileType == FileTypeEnum.Playlist))
                    {
                        CachedAlbumItems.Clear();   // Any cached items are invalid
                        View.ChangeCategory((int)_activeFilter, AlbumList.Count);
                        return;
                    }

                    View.RepaintMediaList();
                }
            }
        }

        [EventSubscription("MediaLinkAdded", ThreadOption.UserInterface)]
        public void OnMediaLinkAdded(object sender, MediaEventArgs e)
        {
            if (e.HasMedia)
            {
                UpdateLinkedMedia(e.Media, GlobalStrings.MediaLinkChanged);
            }
        }

        [EventSubscription("MediaLinkDeleted", ThreadOption.UserInterface)]
        public void OnMediaLinkDeleted(object sender, MediaEventArgs e)
        {
            if (e.HasMedia)
            {
                UpdateLinkedMedia(e.Media, GlobalStrings.MediaLinkDeleted);
            }
        }

        /// <summary>
        /// Logs each item under the given change text. Only non-All, non-history views are
        /// refreshed: at once while inactive, and otherwise through _isDirty.
        /// </summary>
        private void UpdateLinkedMedia(IList<IMedia> mediaList, string changeType)
        {
            foreach (IMedia media in mediaList)
            {
                LogHistoryItemChanges(media, changeType);
            }

            // Just update the counter if the category filter is active.
            // Otherwise update the whole media list. Update only if allowed.
            if (_activeFilter != MediaListFilterType.All && !HistorySelected)
            {
                if (WorkItem.Status == WorkItemStatus.Inactive)
                {
                    UpdateCurrentFilterList();
                }
                else
                {
                    _isDirty = true;
                }
            }
        }

        /// <summary>
        /// Always logs the changed media. It reacts to the selection only when the sender is a
        /// WorkItemController and not the privatizing controller.
        /// </summary>
        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> e)
        {
            if (e.Data.Item1 != null && e.Data.Item1.Media is not null)
            {
                foreach (IMedia mediaItem in e.Data.Item1.Media)
                {
                    LogHistoryItemChanges(mediaItem, GlobalStrings.MediaItemChanged);
                }
            }

            if (sender is WorkItemController)
            {
                if (sender is PrivatizeMediaController)
                {
                    // You may not change the selection when privatizing. That will destroy everything for some reason
                    return;
                }

                // If our work item is inactive, update the GUI.
                if (WorkItemStatus.Inactive == WorkItem.Status && _activeFilter == MediaListFilterType.MediaCategory)
                {
                    if (_selectedObject is not null)
                    {
                        UpdateCurrentFilterList();
                    }
                    else
                    {
                        // With no category selected, the categories are reloaded and their count
                        // is passed as the "no selection" row.
                        View.RefreshMediaList(GetMediaCategory(), false);
                    }
                }
                else if (WorkItemStatus.Inactive == WorkItem.Status && _activeFilter == MediaListFilterType.All)
                {
                    UpdateCurrentFilterList();
                }
                else
                {
                    // Mark this as something that needs updating when we get in the foreground
                    _isDirty = true;
                }
            }
        }

        /// <summary>
        /// Only records the privatized media in the history; the filter list is left untouched.
        /// </summary>
        [EventSubscription("MediaPrivatized", ThreadOption.UserInterface)]
        public void OnMediaPrivatized(object sender, MediaEventArgs e)
        {
            LogHistoryMediaChanges(e);
        }

        private void LogHistoryMediaChanges(MediaEventArgs e)
        {
            foreach (IMedia mediaItem in e.Media)
            {
                LogHistoryItemChanges(mediaItem, GlobalStrings.MediaItemChanged);
            }
        }

        /// <summary>
        /// Acts only under the category filter. It reloads the categories and then looks the
        /// selected text up again in the new list, because its row can differ after the reload.
        /// </summary>
        [EventSubscription("TagAdded", ThreadOption.UserInterface)]
        public void HandleTagAdded(object sender, EventArgs<string> e)
        {
            if (_activeFilter == MediaListFilterType.MediaCategory)
            {
                int index = GetMediaCategory();

                if (_selectedObject is not null)
                {
                    index = _categoryList.IndexOf(_selectedObject.ToString());
                }

                View.RefreshMediaList(index, false);
            }
        }

        [EventSubscription("TagDeleted", ThreadOption.UserInterface)]
        public void HandleTagDeleted(object sender, EventArgs<string> e)
        {
            if (_activeFilter == MediaListFilterType.MediaCategory)
            {
                // The refreshed count becomes the row, so the view shows the category list with
                // nothing selected after a deletion.
                View.RefreshMediaList(GetMediaCategory(), false);
            }
        }

        /// <summary>
        /// The row is taken from the position of Item1 in the list before the reload. Item2 then
        /// becomes the selection text. When Item1 is empty, the list is not reloaded and Count is
        /// used as the row. This assignment sets _selectedObject without writing root state, unlike
        /// UpdateSelectedObject.
        /// </summary>
        [EventSubscription("TagChanged", ThreadOption.UserInterface)]
        public void HandleTagChanged(object sender, EventArgs<Tuple<string, string>> e)
        {
            if (_activeFilter == MediaListFilterType.MediaCategory)
            {
                int index = _categoryList.Count;
                if (!string.IsNullOrEmpty(e.Data.Item1))
                {
                    index = _categoryList.IndexOf(e.Data.Item1);
                    GetMediaCategory();
                }
                View.RefreshMediaList(index, false);
                _selectedObject = e.Data.Item2;
            }
        }

        [EventSubscription("MediaCategorySelected", ThreadOption.UserInterface)]
        public void OnMediaCategorySelected(object sender, EventArgs<Tuple<int, int>> e)
        {
            // Item1 is the filter value and Item2 the row, passed unchanged to the view.
            View.ChangeCategory(e.Data.Item1, e.Data.Item2);
        }

        /// <summary>
        /// The master-source handlers rebuild only when the master-source filter is active, because
        /// UpdateCurrentFilter checks this. While the work item is not inactive, they defer through
        /// _isDirty instead.
        /// </summary>
        [EventSubscription("MasterSourceAdded", ThreadOption.UserInterface)]
        public void OnMasterSourceAdded(object sender, EventArgs<IMasterSource> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.MasterSource);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MasterSourceDeleted", ThreadOption.UserInterface)]
        public void OMasterSourceDeleted(object sender, EventArgs<MasterSourceData> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.MasterSource);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("MasterSourceChanged", ThreadOption.UserInterface)]
        public void OnMasterSourceChanged(object sender, EventArgs<IMasterSource> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.MasterSource);
            }
            else
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// The person handlers pass LinkedPerson, which UpdateCurrentFilter also accepts while the
        /// immediate-family filter is active. A person change therefore rebuilds either list.
        /// </summary>
        [EventSubscription("PersonAdded", ThreadOption.UserInterface)]
        public void OnPersonAdded(object sender, EventArgs<IPerson> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.LinkedPerson);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("PersonNameChanged", ThreadOption.UserInterface)]
        public void OnPersonNameChanged(object sender, EventArgs<IPerson> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.LinkedPerson);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("PersonDeleted", ThreadOption.UserInterface)]
        public void OnPersonDeleted(object sender, EventArgs<PersonData> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.LinkedPerson);
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("ManyPersonsDeleted", ThreadOption.UserInterface)]
        public void OnManyPersonsDeleted(object sender, EventArgs<IList<PersonData>> e)
        {
            if (WorkItem.Status == WorkItemStatus.Inactive)
            {
                UpdateCurrentFilter(MediaListFilterType.LinkedPerson);
            }
            else
            {
                _isDirty = true;
            }
        }

        /// <summary>
        /// Refreshes immediately only while inactive; otherwise it sets _isDirty for
        /// WorkItem_Activated.
        /// </summary>
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void OnGlobalRefresh(object sender, System.EventArgs e)
        {
            if (sender is PrivatizeMediaController)
            {
                // You may not change the selection when privatizing. That will destroy everything for some reason
                return;
            }

            if (WorkItemStatus.Inactive == WorkItem.Status)
            {
                UpdateCurrentFilterList();
            }
            else
            {
                _isDirty = true;
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            // In effect the list is rebuilt when either the GeneralClrModule flag or the
            // PeopleShowDateOfDeath flag is set. The view receives the flags in every case.
            if ((e.Data & ProgramSettingsInfoChanged.SettingsChanged.GeneralClrModule) != 0 || (e.Data & (ProgramSettingsInfoChanged.SettingsChanged.GeneralClrModule | ProgramSettingsInfoChanged.SettingsChanged.PeopleShowDateOfDeath)) != 0)
            {
                UpdateCurrentFilterList();
            }

            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("FocusMediaCollectionListView", ThreadOption.UserInterface)]
        public void OnFocusMediaCollectionListView(object sender, System.EventArgs e)
        {
            View.ReceiveFocus();
        }

        #endregion Data Changes

        #endregion Eventbroker subscriptions

        #region Support routines

        /// <summary>
        /// Rebuilds only when the event concerns the active filter. LinkedPerson also matches
        /// ImmediateFamily.
        /// </summary>
        private void UpdateCurrentFilter(MediaListFilterType filter)
        {
            if (_activeFilter == filter || ((filter == MediaListFilterType.LinkedPerson) && (_activeFilter == MediaListFilterType.ImmediateFamily)))
            {
                UpdateCurrentFilterList();
            }
        }

        /// <summary>
        /// Clears all row caches, reloads the active list where this method does so, and works out
        /// which row to reselect. isSelected is true only for master sources, linked persons and
        /// albums. Those three use their already loaded sorted lists and do not reload them here.
        /// </summary>
        private void UpdateCurrentFilterList()
        {
            // Cached items are invalid
            CachedPersonItems.Clear();
            CachedFamilyItems.Clear();
            CachedMasterSourceItems.Clear();
            CachedAlbumItems.Clear();

            int index = 0;

            _selectedCategories = WorkItem.RootWorkItem.State["SelectedCategories"] as IList<string>;

            bool isSelected = false;
            switch (_activeFilter)
            {
                case MediaListFilterType.All:
                    GetMediaAll(true);
                    // In history mode the row is a position in historyItems, not in _allList, so
                    // the same index argument means something different to the view.
                    if (HistorySelected && lastSelected != null)
                    {
                        index = historyItems.IndexOf(lastSelected);
                    }
                    else
                    {
                        index = _allList.IndexOf(_currentAllFilter);
                    }

                    break;

                case MediaListFilterType.MediaCategory:
                    string category = null;

                    GetMediaCategory();

                    if (_categoryList != null && category == null)
                    {
                        // An empty or missing selection maps to Count, the "no selection" row.
                        if (_selectedObject is null || string.IsNullOrEmpty(_selectedObject.ToString()))
                        {
                            index = _categoryList.Count;
                        }
                        else
                        {
                            index = _categoryList.IndexOf(_selectedObject.ToString());
                        }

                        // Special case for CAI
                        if (index < 0 && _selectedObject is not null)
                        {
                            var items = View.GetListViewItems();
                            if (items is not null)
                            {
                                // Array.IndexOf matches with Equals against the view's current
                                // items, and the index stays -1 when the object is not among them.
                                index = Array.IndexOf(items, _selectedObject);
                            }
                        }
                    }
                    break;

                case MediaListFilterType.MasterSource:
                    {
                        isSelected = true;      // Make this category a current select
                        IMasterSource selectedSource = _selectedObject as IMasterSource;
                        if (_masterSourceList is not null)
                        {
                            if (selectedSource is null)
                            {
                                index = _masterSourceList.Count;
                            }
                            else if (_masterSourceList.Contains((int)selectedSource.ID))
                            {
                                // Looks up by the ID cast to int. A selection missing from the
                                // list leaves index at 0.
                                index = _masterSourceList.IndexOf((int)selectedSource.ID);
                            }
                        }
                        break;
                    }

                case MediaListFilterType.LinkedPerson:
                    {
                        isSelected = true;      // Make this category a current select
                        IPerson selectedPerson = _selectedObject as IPerson;
                        if (_personList is not null)
                        {
                            if (selectedPerson is null)
                            {
                                index = _personList.Count;
                            }
                            else if (_personList.Contains((int)selectedPerson.ID))
                            {
                                index = _personList.IndexOf((int)selectedPerson.ID);
                            }
                        }
                        break;
                    }

                case MediaListFilterType.ImmediateFamily:
                    {
                        GetMediaImmediateFamily(true);
                        IPerson selectedFamilyPerson = _selectedObject as IPerson;
                        if (_familyList is not null)
                        {
                            if (selectedFamilyPerson is null)
                            {
                                index = _familyList.Count;
                            }
                            else if (_familyList.Exists(f => (int)f.ID == (int)selectedFamilyPerson.ID))
                            {
                                // Matches on IDs cast to int rather than on person objects. A
                                // person not in the rebuilt family list leaves index at 0.
                                index = _familyList.FindIndex(f => (int)f.ID == (int)selectedFamilyPerson.ID);
                            }
                        }
                        break;
                    }

                case MediaListFilterType.Album:
                    {
                        isSelected = true;      // Make this category a current select
                        IMedia selectedAlbum = _selectedObject as IMedia;
                        if (AlbumList is not null)
                        {
                            if (selectedAlbum is null)
                            {
                                index = AlbumList.Count;
                            }
                            else if (AlbumList.Contains((int)selectedAlbum.ID))
                            {
                                index = AlbumList.IndexOf((int)selectedAlbum.ID);
                            }
                        }
                        break;
                    }
            }

            View.RefreshMediaList(index, isSelected);
        }

        /// <summary>
        /// A history service entry is written on every call, holding only the file name and the
        /// current time. The local lists gain the media only the first time its ID is seen. In
        /// history mode, the view is redrawn at that media's row.
        /// </summary>
        private void LogHistoryItemChanges(IMedia media, string loggedAs)
        {
            if (media is not null)
            {
                // Always make sure this is updated
                HistoryManager.AddHistoryEntry(
                    new HistoryEntry((int)media.ID, Path.GetFileName(media.Filename), loggedAs, HistoryEntryType.Media, DateTime.Now));

                if (!historyItemIDs.Contains(media.ID))
                {
                    historyItemIDs.Add(media.ID);
                    historyItems.Add(media);
                }

                //2014/03/12 - update history list image if person added or media removed
                if (HistorySelected)
                {
                    View.RefreshMediaList(historyItems.IndexOf(media), false);
                }
            }
        }

        /// <summary>
        /// Removes the same index from both parallel lists. The service entry is removed even when
        /// the ID was not in the local lists.
        /// </summary>
        private void DeleteHistoryItem(MediaID mediaID)
        {
            if (historyItemIDs.Contains(mediaID))
            {
                int index = historyItemIDs.IndexOf(mediaID);

                // Delete matching Media ID and object from lists
                historyItemIDs.RemoveAt(index);
                historyItems.RemoveAt(index);
            }

            // Delete entry with matching ID
            HistoryManager.RemoveHistoryEntry((int)mediaID, HistoryEntryType.Media);
        }

        /// <summary>
        /// Raises PersonSelected with the person, then executes the work item's EditPerson command.
        /// </summary>
        internal void EditPerson(IPerson person)
        {
            PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
            WorkItem.Commands["EditPerson"].Execute();
        }

        /// <summary>
        /// The order is the opposite of EditPerson: the root People_View command runs first, then
        /// PersonSelected is raised.
        /// </summary>
        internal void GotoPerson(IPerson person)
        {
            WorkItem.RootWorkItem.Commands["People_View"].Execute();
            PersonSelected.Raise(this, new EventArgs<Tuple<IPerson, bool>>(Tuple.Create(person, false)));
        }

        public bool IsCategoryUsed(string category)
        {
            return _dataManager.IsCategoryUsed(CategoryType.Media, category);
        }

        /// <summary>
        /// Returns the tool-tip form of an empty string for a null person. Each date is formatted
        /// with the same format and trimmed of spaces and commas at both ends. Every part but the
        /// death line ends in a newline, and when a spouse exists their name follows the marriage
        /// line in parentheses.
        /// </summary>
        public String BuildToolTip(IPerson person)
        {
            string tip = string.Empty;

            if (person is not null)
            {
                char[] charsToTrim = new char[] { ' ', ',' };
                string dateFormat = "{0:d, p}";
                string name = person.Name.ToString() + "\n";
                string birth = string.Format(dateFormat, person.Birth).Trim(charsToTrim) + "\n";
                string marriage = string.Format(dateFormat, person.Marriage).Trim(charsToTrim) + "\n";

                if (person.Spouse is not null)
                {
                    marriage = marriage + string.Format("     ({0})" + "\n", person.Spouse.Name.ToString());
                }

                string death = string.Format(dateFormat, person.Death).Trim(charsToTrim);

                // "\n" forces the "Born:", "Married" etc to line up for this to work...
                tip = string.Format(GlobalStrings.PersonListToolTip,
                                    name,
                                    string.Empty,
                                    birth,
                                    marriage,
                                    death);
            }

            return tip.ToToolTip();
        }

        /// <summary>
        /// Attaches the activation handler that applies deferred changes. OnTearingDown detaches
        /// it.
        /// </summary>
        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += WorkItem_Activated;
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
        }

        internal string RetrieveToolTip(MediaID mediaID)
        {
            return HistoryManager.RetrieveHistoryTooltip((int)mediaID, HistoryEntryType.Media);
        }

        /// <summary>
        /// Rebuilds both history lists in the service's order and drops entries whose media no
        /// longer exists. Both lists are filled in temporary lists and then assigned together, so
        /// they stay the same length.
        /// </summary>
        internal void LoadHistoryList()
        {
            List<IMedia> tempList = new List<IMedia>();
            List<MediaID> tempIDList = new List<MediaID>();

            IList<HistoryEntry> recentItems = HistoryManager.GetHistoryList(HistoryEntryType.Media);

            foreach (var item in recentItems)
            {
                // Retrieve Media object with matching ID from database
                IMedia media = _dataManager.Media.Get((MediaID)item.ID);
                if (media is not null)
                {
                    tempList.Add(media);
                    tempIDList.Add((MediaID)item.ID);
                }
            }

            historyItemIDs = tempIDList;
            historyItems = tempList;
        }

        //This should be moved to the media list and/or the list view adapter
        private void UpdateCategory()
        {
            IList<string> categories = _dataManager.GetCategories();

            if (_selectedCategories is not null && _selectedCategories.Count > 0)
            {
                int index = categories.IndexOf(_selectedCategories[0]);
                _selectedObject = _selectedCategories[0];

                View.ChangeCategory((int)_activeFilter, index);
            }
            else
            {
                _selectedObject = null;
                View.ChangeCategory((int)_activeFilter, categories.Count);
            }
        }

        /// <summary>
        /// Releases the three async-loaded sorted lists and nulls them, so later reads see null
        /// rather than disposed lists.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                _personList?.Dispose();
                _personList = null;

                _masterSourceList?.Dispose();
                _masterSourceList = null;

                AlbumList?.Dispose();
                AlbumList = null;
            }

            base.Dispose(disposing);
        }

        /// <summary>
        /// Requires the injected data service to be an FTM.Data.DataManager; with any other type
        /// the cast throws InvalidCastException.
        /// </summary>
        public List<Color> GetColorsForPerson(int personID)
        {
            return ((FTM.Data.DataManager)_dataManager).GetColorsForPerson(personID);
        }

        /// <summary>
        /// Runs the same lookup on the thread pool. The token can stop the task only before it
        /// starts, not during the lookup.
        /// </summary>
        public Task<IList<Color>> GetColorsForPersonAsync(int personID, CancellationToken ct = default)
        {
            return Task.Run<IList<Color>>(() => ((FTM.Data.DataManager)_dataManager).GetColorsForPerson(personID), ct);
        }

        /// <summary>
        /// True only when the color-coding setting is on and the data service is a DataManager that
        /// reports at least one color group. WorkItem_Activated compares this value with the view's
        /// current column.
        /// </summary>
        public bool GetShowColorCodingColumn()
        {
            return Properties.Settings.Default.PeopleIndexColorCoding && ((_dataManager as FTM.Data.DataManager)?.IsAnyColorGroup() ?? false);
        }

        #endregion Support routines
    }
}
