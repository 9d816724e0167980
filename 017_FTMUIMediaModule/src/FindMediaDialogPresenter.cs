/*
 * Supplies the find-media dialog with its lookup lists and media queries. The list loaders fill
 * the person, family, master source, category and view-kind lists once into private fields. Each
 * returns a task whose result is that list's count, so the view awaits it and then reads the
 * matching property. View choices (view-by mode, selected object, last linked media) are kept in
 * WorkItem state rather than in fields. Media queries turn a file filter into a sort option and
 * delegate to the media manager or to a person's or source's own media. The person and
 * master-source lists are disposable and owned here.
 */
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using TaldaTor.Shared;
using FTM.UI.MediaModule;
using System.Collections.Generic;
using FTM.Data;
using System.Threading;
using System.Threading.Tasks;
using System;
using FTM.Shared;
using FTM.Data.Sort;
using FTM.Media.Views;
using System.Linq;
using System.Windows.Forms;

namespace FTM.UI.MediaModule
{
    public class FindMediaDialogPresenter : Presenter<IFindMediaDialog>
    {
        MediaListView _mediaListView;
        IFtmSortedList<IPerson> _personList;
        IFtmMasterSourceSortedList _masterSourceList;
        IList<string> _categoryList;
        IList<string> _mediaList;
        IList<PersonID> _familyList;

        /// <summary>
        /// Caches of built ListViewItems for the person, family and master-source views, keyed by
        /// int.
        /// </summary>
        public IDictionary<int,ListViewItem> CachedPersonItems = new CacheDictionary<int,ListViewItem>(1000);
        public IDictionary<int,ListViewItem> CachedFamilyItems = new CacheDictionary<int,ListViewItem>(1000);
        public IDictionary<int,ListViewItem> CachedMasterSourceItems = new CacheDictionary<int,ListViewItem>(1000);

        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Created lazily through the WorkItem so it is built and tracked in the WorkItem's Items;
        /// later reads return the same instance.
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

        /// <summary>
        /// Stored in the root WorkItem's state; reads return -1 while nothing has been stored yet.
        /// </summary>
        internal int ViewByObject
        {
            get
            {
                if (WorkItem.RootWorkItem.State["MediaViewByObject"] != null)
                {
                    return (int)WorkItem.RootWorkItem.State["MediaViewByObject"];
                }
                return -1;
            }
            set
            {
                WorkItem.RootWorkItem.State["MediaViewByObject"] = value;
            }
        }

        /// <summary>
        /// Holds whatever object is selected in the current view, under the root key
        /// SelectedCategories; GetObjectValue turns it into display text.
        /// </summary>
        internal object SelectedObject
        {
            get
            {
                return WorkItem.RootWorkItem.State["SelectedCategories"];
            }
            set
            {
                 WorkItem.RootWorkItem.State["SelectedCategories"] = value;
            }
        }

        internal IPerson GetPerson(PersonID id)
        {
            return DataService.People.Get(id);
        }

        internal IFtmSortedList<IPerson> PersonList
        {
            get 
            {
                return _personList;
            }
        }

        internal IList<PersonID> FamilyList
        {
            get
            {
                return _familyList;
            }
        }

        internal IFtmSortedList<IMasterSource> MasterSourceList
        {
            get 
            { 
                return _masterSourceList; 
            }
        }

        internal IList<string> CategoryList
        {
            get
            {
                return _categoryList;
            }
        }

        internal IList<string> AllMedia
        {
            get
            {
                return _mediaList;
            }
        }

        /// <summary>
        /// Prefers a value in this WorkItem's own state and falls back to the root, where
        /// FindMediaDialogController stores the last item of the user's selection.
        /// </summary>
        internal IMedia LastLinkedMedia
        {
            get 
            {
                var media = WorkItem.State["LastMediaLinked"] as IMedia;
                if(media == null)
                {
                    media = WorkItem.RootWorkItem.State["LastMediaLinked"] as IMedia;
                }
                return media;
            }
        }

        /// <summary>
        /// A cached list is still returned through a new task, so callers get the same
        /// Task&lt;int&gt; shape whether or not loading was needed.
        /// </summary>
        internal Task<int> GetMediaAll()
        {
            if (_mediaList != null)
            {
                return Task.Factory.StartNew<int>(() =>
                {
                    return _mediaList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            return Task.Factory.StartNew<int>(() =>
            {
                // Fixed entries, the all-categories entry plus photos and stories, so the count is
                // 3.
                _mediaList = new List<string> { GlobalStrings.CategoryAll, GlobalStrings.Photos, GlobalStrings.Stories };
                return _mediaList.Count;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        internal Task<int> GetMediaCategory()
        {
            if (_categoryList != null)
            {
                return Task.Factory.StartNew<int>(() =>
                {
                    return _categoryList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            return Task.Factory.StartNew<int>(() =>
            {
                // If the data service throws, the task faults before the assignment and the field
                // stays null, so the next call tries again.
                _categoryList = DataService.GetCategories();
                return _categoryList.Count;
            }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
        }

        internal Task<int> GetMasterSourceList()
        {
            if (_masterSourceList != null)
            {
                return Task.Factory.StartNew(() =>
                {
                    return ((IFtmSortedList<IMasterSource>)_masterSourceList).Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            // On a cache miss the list comes from the master source manager; the continuation runs
            // only if that task ran to completion, otherwise the returned task ends cancelled and
            // the field keeps its old value.
            var dms = (IFtmMasterSourceManager)DataService.MasterSources;
            return 
                dms.GetSortedByTitle()
                .IgnoreExceptions()
                .ContinueWith<int>((Task<IFtmMasterSourceSortedList> task) =>
                    {
                        var masterSourceList = task.Result;
                        // The field was null when this call started, so a non-null value here was
                        // set by an overlapping call; it is disposed before this list takes its
                        // place.
                        _masterSourceList?.Dispose();
                        _masterSourceList = masterSourceList;
                        return ((IFtmSortedList<IMasterSource>)_masterSourceList).Count;
                    },
                    TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        internal Task<int> GetPersonList()
        {
            if (_personList != null)
            {
                return Task.Factory.StartNew(() =>
                {
                    return _personList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            // Same pattern as the master-source loader: load sorted people, dispose any list set
            // by an overlapping call, keep the new one and return its count.
            var dms = (IFtmPersonManager)DataService.People;
            return
                dms.GetSorted()
                .IgnoreExceptions()
                .ContinueWith<int>((Task<IFtmPersonSortedList> task) =>
                    {
                        var personList = task.Result;
                        _personList?.Dispose();
                        _personList = personList;
                        return _personList.Count;
                    },
                    TaskContinuationOptions.OnlyOnRanToCompletion);
        }

        internal Task<int> GetImmediateFamily()
        {
            if (_familyList != null)
            {
                return Task.Factory.StartNew(() =>
                {
                    return _familyList.Count;
                }, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
            }
            // Unlike the other loaders this StartNew passes no scheduler, so it runs on the
            // current task scheduler.
            return Task.Factory.StartNew(() =>
            {
                // With no selected person the result is 0 and the field stays null, so a later
                // call made after a person is chosen will load the family.
                var person = (IPerson)WorkItem.RootWorkItem.State["SelectedPerson"];
                if (person != null)
                {
                    var personList = Utils.GetImmediateFamily(person);
                    // Sorted with the same "R" name format GetObjectValue uses for people, then
                    // reduced to IDs; three relatives give a count of 3.
                    personList.Sort(new PersonNameComparer("R"));
                    _familyList = personList
                        .Select(p => p.ID)
                        .ToList();
                    return _familyList.Count;
                }
                return 0;
            });
        }

        /// <summary>
        /// Maps the filter to a sort option (Media adds image size, Audio adds sort info, Video
        /// adds video info, anything else sorts by index or name), then picks the query by type:
        /// the Photos and Stories strings have their own queries and any other value is treated as
        /// a category name.
        /// </summary>
        internal Task<IFtmMediaSortedList> GetMediaByType(string type, MediaFileFilter filter = MediaFileFilter.NotSpecified)
        {
            IFtmMediaManager ftmMediaManager = (IFtmMediaManager)DataService.Media;
            Task<IFtmMediaSortedList> listMedia;
            MediaSortedListOptions sortOption;
            switch (filter)
            {
                case MediaFileFilter.Media:
                    sortOption = MediaSortedListOptions.SortIndexOrNameAddingImageSize;
                    break;
                case MediaFileFilter.NotSpecified:
                    sortOption = MediaSortedListOptions.SortIndexOrName;
                    break;
                case MediaFileFilter.Audio:
                    sortOption = MediaSortedListOptions.SortIndexOrNameAddingSortInfo;
                    break;
                case MediaFileFilter.Video:
                    sortOption = MediaSortedListOptions.SortIndexOrNameAddingVideoInfo;
                    break;
                default:
                    sortOption = MediaSortedListOptions.SortIndexOrName;
                    break;
            }

            if (type == GlobalStrings.Photos)
            {
                listMedia = ftmMediaManager.GetSortedPhotosMedia(sortOption, 0);
            }
            else if (type == GlobalStrings.Stories)
            {
                listMedia = ftmMediaManager.GetSortedStoriesMedia(sortOption, 0);
            }
            else
            {
                listMedia = ftmMediaManager.GetSortedAssociatedMediaFilteredByCategory(type, sortOption, 0);
            }
            return listMedia;
        }

        internal Task<IFtmMediaSortedList> GetMediaByCategory(string categoryName, MediaFileFilter filter = MediaFileFilter.NotSpecified)
        {
            IFtmMediaManager ftmMediaManager = (IFtmMediaManager)DataService.Media;
            // Audio and Media both get the sort-info option here, unlike GetMediaByType where
            // Media adds image size.
            var sortOption = filter == MediaFileFilter.Audio || filter == MediaFileFilter.Media ? MediaSortedListOptions.SortIndexOrNameAddingSortInfo : MediaSortedListOptions.SortIndexOrName;
            // The uncategorized entry maps to its own query; any other name filters by that
            // category.
            if (categoryName == GlobalStrings.MediaListUncategorized)
            {
                return ftmMediaManager.GetSortedUncategorizedMedia(sortOption, 0);
            }
            return ftmMediaManager.GetSortedAssociatedMediaFilteredByCategory(categoryName, sortOption, 0);
        }

        /// <summary>
        /// A given source answers from its own media; null asks for media linked to no master
        /// source, with the data service resolved from WorkItem services instead of the injected
        /// property.
        /// </summary>
        internal Task<IFtmMediaSortedList> GetMediaByMasterSource(IMasterSource source, MediaFileFilter filter = MediaFileFilter.NotSpecified)
        {
            if (source != null)
            {
                return ((FTM.Data.IMediaManager)source.Media).GetSortedAssociatedMedia(filter, true, false);
            }
            IFtmMediaManager ftmMediaManager = (IFtmMediaManager)WorkItem.Services.Get<IDataService>(true).Media;
            var sortOption = filter == MediaFileFilter.Audio || filter == MediaFileFilter.Media ? MediaSortedListOptions.SortIndexOrNameAddingSortInfo : MediaSortedListOptions.SortIndexOrName;
            return ftmMediaManager.GetSortedUnlinkedMasterSourceMedia(sortOption, 0);
        }

        /// <summary>
        /// A given person answers from its own media; null asks for media linked to no person,
        /// following the same shape as GetMediaByMasterSource.
        /// </summary>
        internal Task<IFtmMediaSortedList> GetMediaByLinkedPerson(IPerson person, MediaFileFilter filter = MediaFileFilter.NotSpecified)
        {
            if (person != null)
            {
                return ((FTM.Data.IMediaManager)person.Media).GetSortedAssociatedMedia(filter, true, true);
            }
            IFtmMediaManager ftmMediaManager = (IFtmMediaManager)WorkItem.Services.Get<IDataService>(true).Media;
            var sortOption = filter == MediaFileFilter.Audio || filter == MediaFileFilter.Media ? MediaSortedListOptions.SortIndexOrNameAddingSortInfo : MediaSortedListOptions.SortIndexOrName;
            return ftmMediaManager.GetSortedUnlinkedPersonMedia(sortOption, 0);
        }

        /// <summary>
        /// Returns an empty string for null; people use the "R" format and anything else its own
        /// ToString.
        /// </summary>
        internal string GetObjectValue(object selected)
        {
            string objectStr = string.Empty;
            if (selected != null)
            {
                if (selected is IPerson)
                {
                    objectStr = ((IPerson)selected).ToString("R");
                }
                else
                {
                    objectStr = selected.ToString();
                }
            }
            return objectStr;
        }

        internal bool IsCategoryUsed(string category)
        {
            return DataService.IsCategoryUsed(CategoryType.Associated, category);
        }

        internal void CloseDialog()
        {
            CloseView();
        }

        /// <summary>
        /// Only the two disposable sorted lists are released; their fields are nulled, so a later
        /// loader call would build new lists instead of returning disposed ones.
        /// </summary>
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (_masterSourceList != null)
                {
                    _masterSourceList.Dispose();
                    _masterSourceList = null;
                }
                if (_personList != null)
                {
                    _personList.Dispose();
                    _personList = null;
                }
            }

            base.Dispose(disposing);
        }
    }
}
