/*
 * Supplies the find-media dialog with data. Each list (media kinds, categories, master sources,
 * people, the selected person's immediate family) is built on the first call to its Get task and
 * kept in a field; later calls only report the stored count. The matching list properties return
 * null until that first task has finished, so the view must await the task before reading them.
 * Media queries return sorted lists for a chosen kind, category, master source or person, with
 * null source or person meaning unlinked media. The view-by choice and selected object live in
 * root work item state rather than in the presenter.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

using TaldaTor.Shared;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Data;
using FTM.Data.Sort;

using Microsoft.Practices.CompositeUI;
using System.Threading.Tasks;
using System.Windows.Forms;


namespace FTM.Media.Views
{
    public class FindMediaDialogPresenter : Microsoft.Practices.SmartClient.Library.Presenter<IFindMediaDialog>
    {
        #region Service Support

        /// <summary>
        /// Injected by the framework; most lookups below go through it.
        /// </summary>
        [ServiceDependency]
        public IDataService DataService
        {
            get;
            set;
        }

        #endregion

        #region Views

        MediaListView _mediaListView;
 
        /// <summary>
        /// Created and added to the work item on first access, then returned from the field on
        /// every later access.
        /// </summary>
        internal MediaListView MediaList
        { 
            get
            {
                if (_mediaListView == null)
                {
                    _mediaListView = WorkItem.Items.AddNew<MediaListView>();
                }
                return _mediaListView;
            }
        }

        #endregion

        #region State Properties

        /// <summary>
        /// Reads as -1 when root state holds nothing under the key; otherwise the stored value is
        /// cast back to int.
        /// </summary>
        internal int ViewByObject
        {
            get { return WorkItem.RootWorkItem.State["MediaViewByObject"] == null ? -1 : ((int)WorkItem.RootWorkItem.State["MediaViewByObject"]); }
            set { WorkItem.RootWorkItem.State["MediaViewByObject"] = value; }
        }

        /// <summary>
        /// Stored under the "SelectedCategories" key, though the value may be any selected object.
        /// </summary>
        internal object SelectedObject
        {
            get { return WorkItem.RootWorkItem.State["SelectedCategories"]; }
            set { WorkItem.RootWorkItem.State["SelectedCategories"] = value; }
        }

        internal IPerson GetPerson(PersonID id)
        {
            return DataService.People.Get(id);
        }

        #endregion Properties

        #region Lists

        /// <summary>
        /// Caches of list view items keyed by int, each built with a capacity argument of 1000.
        /// </summary>
        public IDictionary<int, ListViewItem> CachedPersonItems = new CacheDictionary<int, ListViewItem>(1000);
        internal IFtmSortedList<IPerson> PersonList
        {
            get { return _personList; }
        }
        IFtmSortedList<IPerson> _personList;
        IList<PersonID> _familyList;
        internal IList<PersonID> FamilyList
        {
            get { return _familyList; }
        }

        public IDictionary<int, ListViewItem> CachedMasterSourceItems = new CacheDictionary<int, ListViewItem>(1000);
        internal IFtmSortedList<IMasterSource> MasterSourceList
        {
            get { return _masterSourceList; }
        }
        IFtmMasterSourceSortedList _masterSourceList;

        internal IList<string> CategoryList
        {
            get { return _categoryList; }
        }
        IList<string> _categoryList;

        IList<string> _mediaList;
        internal IList<string> AllMedia
        {
            get { return _mediaList; }
        }

        public IDictionary<int, ListViewItem> CachedFamilyItems = new CacheDictionary<int, ListViewItem>(1000);
        #endregion Lists

        #region Content Access

        /// <summary>
        /// The presenter's own work item state is checked before the root, where the find-media
        /// controller stores the last selection.
        /// </summary>
        internal IMedia LastLinkedMedia
        {
            get
            {
                // make it work workspace or root workitem
                IMedia media = WorkItem.State["LastMediaLinked"] as IMedia;
                if (media == null)
                {
                    media = WorkItem.RootWorkItem.State["LastMediaLinked"] as IMedia;
                }
                return media;
            }
        }

        #endregion

        #region Get List Count Tasks (so they can be run asynchronously, if necessary)

        /// <summary>
        /// The first call fills a fixed three-entry list, so its count is 3; later calls wrap the
        /// count of the stored list in a new task.
        /// </summary>
        internal Task<int> GetMediaAll()
        {
            if (_mediaList == null)
            {
                return Task.Factory.StartNew(() =>
                {
                    _mediaList = new List<string> { FTM.Shared.GlobalStrings.CategoryAll, GlobalStrings.Photos, GlobalStrings.Stories };
                    return _mediaList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            return Task.Factory.StartNew(() => _mediaList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        internal Task<int> GetMediaCategory()
        {
            if (_categoryList == null)
            {
                return Task.Factory.StartNew(() =>
                {
                    _categoryList = DataService.GetCategories();
                    return _categoryList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            return Task.Factory.StartNew(() => _categoryList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// The continuation runs only when the load runs to completion; otherwise the returned task
        /// is canceled, _masterSourceList stays null and the next call starts the load again.
        /// </summary>
        internal Task<int> GetMasterSourceList()
        {
            if (_masterSourceList == null)
            {
                return ((IFtmMasterSourceManager)DataService.MasterSources).GetSortedByTitle().IgnoreExceptions().ContinueWith(task =>
                    {
                        IFtmMasterSourceSortedList result = task.Result;
                        _masterSourceList = result;
                        return _masterSourceList.Count;
                    }, TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            // Repeat calls read the count of the list already loaded.
            return Task.Factory.StartNew<int>(() => _masterSourceList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// Same pattern as the master source list: the field is set only inside the completion-only
        /// continuation.
        /// </summary>
        internal Task<int> GetPersonList()
        {
            if (_personList == null)
            {
                return ((IFtmPersonManager)DataService.People).GetSorted().IgnoreExceptions().ContinueWith(task =>
                    {
                        _personList = task.Result;
                        return _personList.Count;
                    }, TaskContinuationOptions.OnlyOnRanToCompletion);
            }
            return Task.Factory.StartNew<int>(() => _personList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        /// <summary>
        /// If no person is selected in root state, 0 is returned and _familyList stays null, so the
        /// next call tries again. Once built, the list is reused even if the selected person
        /// changes.
        /// </summary>
        internal Task<int> GetImmediateFamily()
        {
            if (_familyList == null)
            {
                return Task.Factory.StartNew<int>(() =>
                {
                    IPerson selectedperson = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                    if (selectedperson != null)
                    {
                        // Build the new person list with parents and siblings and spouses and child
                        List<IPerson> persons = Shared.Utils.GetImmediateFamily(selectedperson);
                        // Sorted with the "R" name format, then only the IDs are kept; the view
                        // resolves them through GetPerson.
                        persons.Sort(new PersonNameComparer("R"));
                        _familyList = persons.Select(p => p.ID).ToList();
                        return _familyList.Count;
                    }
                    return 0;   // no IPerson selected.
                });
            }
            return Task.Factory.StartNew(() => _familyList.Count, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        #endregion

        #region Get List or Field Value Functions (formerly search and build)

        /// <summary>
        /// Only the Photos and Stories labels get their own queries; any other string, including
        /// the "all" entry from GetMediaAll, is passed on as a category name.
        /// </summary>
        internal Task<IFtmMediaSortedList> GetMediaByType(string type)
        {
            IFtmMediaManager mm = (IFtmMediaManager)DataService.Media;
            Task<IFtmMediaSortedList> task;
            if (type == GlobalStrings.Photos)
                task = mm.GetSortedPhotosMedia();
            else if (type == GlobalStrings.Stories)
                task = mm.GetSortedStoriesMedia();
            else
                task = mm.GetSortedAssociatedMediaFilteredByCategory(type);

            return task;
        }
        internal Task<IFtmMediaSortedList> GetMediaByCategory(string categoryName)
        {
            IFtmMediaManager mm = (IFtmMediaManager)DataService.Media;
            // The uncategorized label cannot be used as a category filter, so it is routed to its
            // own query.
            if (categoryName == GlobalStrings.MediaListUncategorized)
                return mm.GetSortedUncategorizedMedia();

            return mm.GetSortedAssociatedMediaFilteredByCategory(categoryName);
        }

        internal Task<IFtmMediaSortedList> GetMediaByMasterSource(IMasterSource source)
        {
            // A non-null source must also implement IMediaContainer for this cast to succeed.
            if (source != null)
            {
                return ((IMediaManager)((IMediaContainer)source).Media).GetSortedAssociatedMedia(false, true, false);
            }
            else
            {
                // A null source selects media not linked to any master source, using the data
                // service looked up from the work item.
                IDataService mn = WorkItem.Services.Get<IDataService>(true);
                return ((IFtmMediaManager)mn.Media).GetSortedUnlinkedMasterSourceMedia();
            }
        }

        internal Task<IFtmMediaSortedList> GetMediaByLinkedPerson(IPerson person)
        {
            // As with master sources, null selects media not linked to any person.
            if (person != null)
            {
                // shallow search - just the ones assigned to the person
                return ((IMediaManager)((IMediaContainer)person).Media).GetSortedAssociatedMedia(false, true, true);
            }
            else
            {
                IDataService mn = WorkItem.Services.Get<IDataService>(true);
                return ((IFtmMediaManager)mn.Media).GetSortedUnlinkedPersonMedia();
            }
        }

        /// <summary>
        /// Null gives an empty string; people are formatted with the "R" format, other objects with
        /// plain ToString.
        /// </summary>
        internal string GetObjectValue(object selected)
        {
            string theValue = string.Empty;
            if (selected != null)
            {
                if (selected is IPerson)
                {
                    theValue = ((IPerson)selected).ToString("R");
                }
                else
                {
                    theValue = selected.ToString();
                }
            }
            return theValue;
        }

        #endregion

        internal bool IsCategoryUsed(string category)
        {
            // Asks only about the media category type.
            return DataService.IsCategoryUsed(TaldaTor.Shared.Interfaces.CategoryType.Media, category);
        }

        /// <summary>
        /// Closes the view this presenter drives.
        /// </summary>
        internal void CloseDialog()
        {
            CloseView();
        }
    }
}
