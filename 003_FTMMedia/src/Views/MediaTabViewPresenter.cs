using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using System.Windows.Forms;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.Shared.Constants;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.SmartClient.Library.Commands;
using TaldaTor.Shared.Interfaces;
using static FTM.Shared.Utils;

namespace FTM.Media.Views
{
    /// <summary>
    /// Presenter of the media tab of a person or another media owner: loads the owner's media into
    /// the tab's list (all of it, or its photos or its stories only) and hands the tab's buttons to
    /// the media commands, with the tab's owner and selection as the commands' state.
    /// </summary>
    public class MediaTabViewPresenter : Presenter<IMediaTabView>
    {
        /// <summary>
        /// What the tab's list shows of its owner's media.
        /// </summary>
        public enum MediaFilter
        {
            All,
            Photos,
            Stories
        }

        private MediaListView _mediaList;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        [EventPublication(EventTopicNames.MediaOrderChanged, PublicationScope.Global)]
        public event EventHandler<EventArgs<IMediaContainer>> MediaOrderChanged;

        /// <summary>
        /// The tab's list; it is added to this work item so it gets its own presenter.
        /// </summary>
        internal MediaListView MediaList
        {
            get { return _mediaList; }
            set
            {
                _mediaList = value;
                if (!WorkItem.Items.ContainsObject(value))
                    WorkItem.Items.Add(value);
            }
        }

        internal MediaFilter CurrentFilter { get; private set; }

        internal bool ShowFilterButtons { get; set; } = true;

        /// <summary>
        /// True when a medium the list shows has no file on this computer.
        /// </summary>
        internal bool HasMissingMedia
        {
            get
            {
                var collection = _mediaList?.MediaCollection;
                return collection != null && collection.ToList().Any(media => media != null && !File.Exists(media.Filename));
            }
        }

        /// <summary>
        /// Shows all the owner's media.
        /// </summary>
        internal Task InitializeMediaList(IMediaContainer container, IList<IMedia> selected, bool deep, bool distinct)
        {
            CurrentFilter = MediaFilter.All;
            return LoadMediaList(container, selected, false, deep, distinct, null);
        }

        /// <summary>
        /// Shows the owner's photos or its stories only.
        /// </summary>
        internal Task InitializeMediaList(IMediaContainer container, IList<IMedia> selected, MediaFilter filter)
        {
            CurrentFilter = filter;
            if (filter == MediaFilter.Stories)
                return LoadMediaList(container, selected, false, true, true, media => IsStory(media.Filename));
            return LoadMediaList(container, selected, filter == MediaFilter.Photos, true, true, null);
        }

        private async Task LoadMediaList(IMediaContainer container, IList<IMedia> selected, bool imagesOnly, bool deep, bool distinct, Func<IMedia, bool> keep)
        {
            _mediaList.MediaContainer = container;
            IFtmMediaSortedList sorted = null;
            var manager = container?.Media as IMediaManager;
            if (manager != null)
            {
                sorted = await manager.GetSortedAssociatedMedia(imagesOnly, deep, distinct);
                if (keep != null && sorted != null)
                {
                    var mediaList = new MediaList();
                    mediaList.AddRange(sorted.ToEnumerable().Where(keep));
                    sorted = new FtmMediaSortedFromList(mediaList);
                }
            }
            await _mediaList.InitializeView(sorted ?? new FtmMediaSortedFromList(new MediaList()), selected);
        }

        private static bool IsStory(string filename)
        {
            return string.Equals(Path.GetExtension(filename ?? string.Empty), ".ftms", StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Tells the other views that the owner's media were put in another order (only while the
        /// tab is shown in a parent).
        /// </summary>
        internal void PublishOrderChanged(Control parent)
        {
            if (parent != null)
                MediaOrderChanged?.Raise(this, new EventArgs<IMediaContainer>(_mediaList.MediaContainer));
        }

        /// <summary>
        /// Makes the tab's owner and selection the state the media commands act on.
        /// </summary>
        internal void UpdateMediaCommands()
        {
            var workItem = ActiveWorkItem;
            workItem.State["SelectedMediaContainer"] = _mediaList.MediaContainer;
            workItem.State["SelectedMedia"] = _mediaList.SelectedItems;
        }

        internal void CreateSlideshow()
        {
            var workItem = ActiveWorkItem;
            using (new VolatileState(workItem.State))
            {
                workItem.State["SelectedMediaContainer"] = _mediaList.MediaContainer;
                workItem.Commands["MediaCreateSlideShow"].Execute();
            }
        }

        /// <summary>
        /// Looks for the files of the tree's missing media, then shows the list again.
        /// </summary>
        internal void GetMissingMedia()
        {
            ActiveWorkItem.Commands["MediaFindMissingMedia"].Execute();
            View.UpdateView();
        }

        internal void LaunchStoryDialog(IMedia story)
        {
            var command = (MyCommand)WorkItem.Commands["LaunchStoryDialog"];
            command.Execute(new EventArgs<Tuple<IMediaContainer, IMedia>>(Tuple.Create(_mediaList.MediaContainer, story)));
        }

        private WorkItem ActiveWorkItem => ((WorkItemActivationService)WorkItem.Services.Get<IWorkItemActivationService>()).ActiveWorkItem;
    }
}
