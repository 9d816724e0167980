/*
 * Holds one current media item for an edit view and turns the view's edits into global
 * MediaChanged publications. Broker subscriptions for load, selection, deletion, change and
 * privatizing replace or clear that item, then redraw the view only while the work item is
 * started; activation redraws it later. Caption, description, date and privacy edits fetch a
 * second copy of the item from its container, set one property and publish it with this presenter
 * as sender, so the presenter's own MediaChanged handler ignores the echo. The categories dialog
 * and the open command receive the item through WorkItem.State inside a VolatileState scope.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FTM.Data.Commands.Media;
using FTM.Data.Sort;
using FTM.Media;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;

namespace FTM.UI.MediaModule
{
    public class MediaDetailsEditMediaViewPresenter : Presenter<IMediaDetailsEditMediaView>
    {
        /// <summary>
        /// Null when nothing is selected. The edit methods and ShowCategoriesDialog read its
        /// members without a null check, so callers must only invoke them while an item is
        /// selected.
        /// </summary>
        private IMedia currentItem;

        public MediaDetailsEditMediaViewPresenter()
        {
        }

        [ServiceDependency]
        public IDataService DataService { get; set; }

        public IMedia MediaItem
        {
            get { return this.currentItem; }
        }

        public override void OnBuiltUp(string id)
        {
            // Paired with the removal in OnTearingDown so the handler is detached when the
            // presenter is torn down.
            WorkItem.Activated += this.WorkItem_Activated;
            base.OnBuiltUp(id);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= this.WorkItem_Activated;
            base.OnTearingDown();
        }

        [EventSubscription("GlobalRefresh", Thread = ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(object sender, EventArgs e)
        {
            // When the work item is not started, the view is left stale; WorkItem_Activated
            // redraws it once the work item is activated again.
            if (WorkItem.Status == WorkItemStatus.Started)
            {
                View.UpdateView();
            }
        }

        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            if (args.Data == null) return;

            var list = args.Data.Item1;
            var results = args.Data.Item2;

            // Both the sorted list and the results must be non-empty; the first result becomes the
            // current item, and otherwise the selection is cleared.
            if (list != null && list.Count > 0 && results != null && results.Count > 0)
            {
                this.currentItem = results[0];
            }
            else
            {
                this.currentItem = null;
            }

            if (WorkItem.Status == WorkItemStatus.Started)
            {
                View.UpdateView();
            }
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(object sender, MediaEventArgs args)
        {
            // Cleared first so that a selection event without media leaves no current item.
            this.currentItem = null;
            if (args.HasMedia)
            {
                this.currentItem = args.Media[0];
            }

            if (WorkItem.Status == WorkItemStatus.Started)
            {
                View.UpdateView();
            }
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs args)
        {
            this.currentItem = null;
            if (WorkItem.Status == WorkItemStatus.Started)
            {
                View.UpdateView();
            }
        }

        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            // Ignores events this presenter published itself and events that do not include the
            // current item's ID.
            if (WorkItem.Status == WorkItemStatus.Started
                && !ReferenceEquals(sender, this)
                && this.currentItem != null 
                && args.Data.Item1 != null 
                && args.Data.Item1.Media.Any(x => x.ID == this.currentItem.ID))
            {
                // Any has already found a match, so this yields the incoming copy, which replaces
                // the local one; SingleOrDefault expects at most one entry with that ID.
                this.currentItem = args.Data.Item1.Media.SingleOrDefault(x => x.ID == this.currentItem.ID);
                View.UpdateView();
            }
        }

        [EventSubscription("MediaPrivatized", ThreadOption.UserInterface)]
        public void OnMediaPrivatized(object sender, MediaEventArgs args)
        {
            if (WorkItem.Status == WorkItemStatus.Started
                && !ReferenceEquals(sender, this)
                && this.currentItem != null)
            {
                // The matching privatized copy replaces the current item; if none matches, the old
                // item is kept but the view is still redrawn.
                foreach (IMedia mediaItem in args.Media)
                {
                    if (mediaItem.ID == this.currentItem.ID)
                    {
                        this.currentItem = mediaItem;
                        break;
                    }
                }

                View.UpdateView();
            }
        }

        [EventSubscription("MediaMissing", ThreadOption.UserInterface)]
        public void OnMediaMissing(object sender, EventArgs<IMedia> args)
        {
            if (WorkItem.Status == WorkItemStatus.Started)
            {
                View.UpdateView();
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<SettingsChanged> args)
        {
            // Unlike the other handlers, this forwards settings to the view whatever the work
            // item's status.
            View.PreferencesChanged(args.Data);
        }

        [EventSubscription("FocusMediaDetailsEditView", ThreadOption.UserInterface)]
        public void OnFocusMediaDetailsEditView(object sender, EventArgs args)
        {
            View.ReceiveFocus();
        }

        [EventPublication("MediaChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs, bool>>> MediaChanged;

        /// <summary>
        /// Joins the categories with ", " and cuts off the trailing separator, e.g. "A","B" gives
        /// "A, B, " (length 6), begPos 4, result "A, B"; no item or no categories leaves begPos 0
        /// and returns an empty string.
        /// </summary>
        internal string BuildCateogyList()
        {
            var result = new StringBuilder();
            var begPos = 0;

            if (this.currentItem != null)
            {
                var categories = this.currentItem.Categories;
                if (categories != null && categories.Count > 0)
                {
                    foreach (var category in categories)
                    {
                        result.AppendFormat("{0}, ", category);
                    }

                    begPos = result.Length - 2;
                }
            }

            return result.ToString(0, begPos);
        }

        internal void ShowCategoriesDialog()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Categorize", null);

            // The dialog command reads the selected categories, the category type and the selected
            // media from WorkItem.State, so they are set before Execute.
            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedCategories"] = this.currentItem.Categories;

                WorkItem.State["CategoryType"] = CategoryType.Media;

                // pass selected item
                WorkItem.State["SelectedMedia"] = MediaToList();

                // do the dialog
                WorkItem.Commands["CategoyEditCategories"].Execute();
            }
        }

        internal void OpenMediaItem()
        {
            InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Open", null);

            // The file is opened directly only when the item has a filename that exists on disk;
            // otherwise the code tries to locate the media instead.
            if (this.currentItem != null &&
                !string.IsNullOrEmpty(this.currentItem.Filename) &&
                File.Exists(this.currentItem.Filename))
            {
                using (new VolatileState(WorkItem.State))
                {
                    WorkItem.State["SelectedMedia"] = MediaToList();
                    WorkItem.Commands["MediaOpenMedia"].Execute();
                }
            }
            else
            {
                var foundItem = FindMediaHelper.FindMedia(WorkItem.RootWorkItem, this.currentItem);

                // After a successful search, the change is published with the thumbnail flag set
                // and the view is redrawn.
                if (foundItem)
                {
                    OnMediaChanged(this.currentItem, true);
                    View.UpdateView();
                }
            }
        }

        internal void OpenMediaDirectory()
        {
            try
            {
                // Opens the folder that contains the file; any exception from the path or the open
                // call is reported in an error box rather than propagated.
                if ((this.currentItem != null) && !string.IsNullOrEmpty(this.currentItem.Filename))
                {
                    FileUtils.Open(Path.GetDirectoryName(this.currentItem.Filename), false);
                }
            }
            catch
            {
                MessageBox.Show(Shared.GlobalStrings.EditMediaFileErrorText,
                                Shared.GlobalStrings.EditMediaFileErrorTitle,
                                MessageBoxButtons.OK,
                                MessageBoxIcon.Error);
            }
        }

        /// <summary>
        /// InvariantCulture comparison; an unchanged value publishes nothing.
        /// </summary>
        internal void UpdateMediaCaption(string caption)
        {
            // Don't do anything if old and new values match
            if (String.Compare(this.currentItem.Caption, caption, StringComparison.InvariantCulture) == 0)
                return;

            using (var cmd = new CommandEditMedia())
            {
                // The item's owner supplies the container when the item is IOwned; otherwise the
                // data service is used.
                var container = this.DataService as IMediaContainer;
                var owned = this.currentItem as IOwned;

                if (owned != null) container = owned.Owner as IMediaContainer;

                // get a new item so that the edited one is kept distinct from the original
                var newItem = container.Media.Get(this.currentItem.ID);

                newItem.Caption = caption;

                // Published with this as sender, so the presenter's own handler skips it and
                // currentItem keeps the old object here.
                OnMediaChanged(newItem, false);
            }
        }

        internal void UpdateMediaDescription(string description)
        {
            // Don't do anything if old and new values match
            if (String.Compare(this.currentItem.Description, description, StringComparison.InvariantCulture) == 0)
                return;

            using (var cmd = new CommandEditMedia())
            {
                var container = this.DataService as IMediaContainer;
                var owned = this.currentItem as IOwned;

                if (owned != null) container = owned.Owner as IMediaContainer;

                // get a new item so that the edited one is kept distinct from the original
                var newItem = container.Media.Get(this.currentItem.ID);

                newItem.Description = description;

                OnMediaChanged(newItem, false);
            }
        }

        /// <summary>
        /// Compares the flag directly rather than as text and only traces when the value really
        /// changes.
        /// </summary>
        internal void UpdateMediaPrivate(bool isPrivate)
        {
            if (this.currentItem.IsPrivate != isPrivate)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.MarkPrivate", null);

                using (new CommandEditMedia())
                {
                    var container = this.DataService as IMediaContainer;
                    var owned = this.currentItem as IOwned;

                    if (owned != null) container = owned.Owner as IMediaContainer;

                    // get a new item so that the edited one is kept distinct from the original
                    var newItem = container.Media.Get(this.currentItem.ID);

                    newItem.IsPrivate = isPrivate;

                    OnMediaChanged(newItem, false);
                    // Unlike the other edits, the new copy becomes current, so a later call
                    // compares against the updated flag.
                    this.currentItem = newItem;
                }
            }
        }

        /// <summary>
        /// Same flow as the caption edit: an equal value under InvariantCulture returns early,
        /// otherwise a copy is fetched and published.
        /// </summary>
        internal void UpdateMediaDate(string date)
        {
            // Don't do anything if old and new values match
            if (String.Compare(this.currentItem.Date, date, StringComparison.InvariantCulture) == 0)
                return;

            using (var cmd = new CommandEditMedia())
            {
                var container = this.DataService as IMediaContainer;
                var owned = this.currentItem as IOwned;

                if (owned != null) container = owned.Owner as IMediaContainer;

                // get a new item so that the edited one is kept distinct from the original
                var newItem = container.Media.Get(this.currentItem.ID);

                newItem.Date = date;

                OnMediaChanged(newItem, false);
            }
        }

        private IList<IMedia> MediaToList()
        {
            // Capacity one; with no current item an empty list is passed to the commands.
            IList<IMedia> results = new List<IMedia>(1);

            if (this.currentItem != null)
            {
                results.Add(this.currentItem);
            }

            return results;
        }

        private void OnMediaChanged(IMedia mediaItem, bool refreshThumbnail)
        {
            // Publishes only when something has subscribed; the item is wrapped in a
            // MediaEventArgs list and paired with the refreshThumbnail flag.
            if (this.MediaChanged != null)
            {
                MediaEventArgs args = new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem));
                this.MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(args, refreshThumbnail)));
            }
        }

        /// <summary>
        /// Catches up on redraws skipped while the work item was not started.
        /// </summary>
        private void WorkItem_Activated(object sender, EventArgs e)
        {
            View.UpdateView();
        }
    }
}
