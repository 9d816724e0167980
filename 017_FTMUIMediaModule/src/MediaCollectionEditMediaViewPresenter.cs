/*
 * Keeps one selected media item for an edit view and writes the view's edits back to the data
 * layer. Selection, deletion, change and privatize events replace or clear the held item, and the
 * view is refreshed only while the work item is active; activation triggers the refresh that was
 * skipped. Each edit finds the item's container, fetches the stored copy by ID and changes it
 * inside a CommandEditMedia scope. It then publishes MediaChanged with this presenter as sender,
 * so its own subscription ignores the echo.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Text;
using System.Windows.Forms;
using FTM.Data.Commands.Media;
using FTM.Shared;
using static FTM.Shared.Utils;
using FTM.UI.Common;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using FTM.Media;
using ItemList = System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia>;

namespace FTM.UI.MediaModule
{

    public class MediaCollectionEditMediaViewPresenter : Presenter<IMediaCollectionEditMediaView>
    {
        /// <summary>
        /// The item currently shown, replaced by event handlers and cleared on selection of nothing
        /// or on deletion.
        /// </summary>
        private IMedia mediaItem;

        [EventPublication("MediaChanged")]
        public event EventHandler<EventArgs<Tuple<MediaEventArgs,bool>>> MediaChanged;

        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Hides an item that has become invalid, so callers get null rather than a stale object.
        /// </summary>
        public IMedia MediaItem { get { return mediaItem == null || !mediaItem.IsValid ? null : mediaItem; } }

        public MediaCollectionEditMediaViewPresenter() { }

        public override void OnBuiltUp(string id)
        {
            // Refreshes on activation because the event handlers below skip UpdateView while the
            // work item is not active.
            WorkItem.Activated += WorkItem_Activated;

            base.OnBuiltUp(id);
        }

        public override void OnTearingDown()
        {
            // Unsubscribes so the work item does not keep calling into a torn-down presenter.
            WorkItem.Activated -= WorkItem_Activated;

            base.OnTearingDown();
        }

        // Refresh the view from the underlying data source
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleGlobalRefresh(Object sender, EventArgs e)
        {
            View.UpdateView();
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(Object sender, MediaEventArgs args)
        {
            // Only the first selected item is used; reselecting the same ID, e.g. 5 then 5, keeps
            // the current object and skips the refresh.
            if (args.HasMedia && mediaItem != null && mediaItem.ID == args.Media[0].ID)
                return;

            // Cleared first so an empty selection leaves no item shown.
            mediaItem = null;

            if (args.HasMedia)
                mediaItem = args.Media[0];

            if (WorkItem.Status == WorkItemStatus.Active)
                View.UpdateView();
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(Object sender, MediaEventArgs args)
        {
            // Any deletion clears the item, whether or not it matches the deleted media.
            mediaItem = null;

            if (WorkItem.Status == WorkItemStatus.Active)
                View.UpdateView();
        }

        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(Object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            if (WorkItem.Status != WorkItemStatus.Active)
                return;

            // ignore media changes from our self
            if (sender == this)
                return;

            // if the media changed is for our media item, then refresh the view
            if (mediaItem != null && args.Data != null && args.Data.Item1.HasMedia && args.Data.Item1.Media.Any(x => x.ID == mediaItem.ID))
            {
                // Swaps in the event's copy of the same ID so later edits start from the changed
                // values; SingleOrDefault requires at most one entry with that ID.
                mediaItem = args.Data.Item1.Media.SingleOrDefault(x => x.ID == mediaItem.ID);
                View.UpdateView();
            }
        }

        [EventSubscription("MediaPrivatized", ThreadOption.UserInterface)]
        public void OnMediaPrivatized(Object sender, MediaEventArgs args)
        {
            if (WorkItem.Status != WorkItemStatus.Active)
                return;

            // ignore media changes from our self
            if (sender == this)
                return;

            // if this is even our media, get an up-to-date copy
            if (mediaItem != null)
            {
                // Keeps the old object if no entry matches, yet still refreshes below.
                foreach (IMedia mediaEntry in args.Media)
                {
                    if (mediaEntry.ID == mediaItem.ID)
                    {
                        mediaItem = mediaEntry;
                        break;
                    }
                }

                View.UpdateView();
            }
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(Object sender, EventArgs<FTM.UI.Common.ProgramSettingsInfoChanged.SettingsChanged> args)
        {
            View.PreferencesChanged(args.Data);
        }

        /// <summary>
        /// Joins categories as "name, " and cuts the trailing separator: {"A","Bc"} builds "A, Bc,
        /// " (length 7), and 7 - 2 = 5 gives "A, Bc". No item, null or empty categories leave
        /// length 0, giving "".
        /// </summary>
        internal String BuildCateogyList()
        {
            StringBuilder builder = new StringBuilder();
            int length = 0;

            if (mediaItem != null && mediaItem.Categories != null && mediaItem.Categories.Count > 0)
            {
                foreach (String categoryName in mediaItem.Categories)
                {
                    builder.AppendFormat("{0}, ", categoryName);
                }

                length = builder.Length - 2;
            }

            return builder.ToString(0, length);
        }

        internal void ShowCategoriesDialog()
        {
            if (mediaItem != null)
            {
                // The state keys are written before the command runs and inside the VolatileState
                // scope, which ends when the using block is disposed.
                using (new VolatileState(WorkItem.State))
                {
                    WorkItem.State["SelectedCategories"] = mediaItem.Categories;
                    WorkItem.State["CategoryType"] = CategoryType.Media;
                    WorkItem.State["SelectedMedia"] = MediaToList();

                    WorkItem.Commands["CategoyEditCategories"].Execute();
                }
            }
        }

        internal void OpenMediaItem()
        {
            // An existing file is opened through the command; otherwise FindMediaHelper is tried,
            // and on success the change is published with a thumbnail refresh.
            if (mediaItem != null && !String.IsNullOrEmpty(mediaItem.Filename) && File.Exists(mediaItem.Filename))
            {
                using (new VolatileState(WorkItem.State))
                {
                    WorkItem.State["SelectedMedia"] = MediaToList();
                    WorkItem.Commands["MediaOpenMedia"].Execute();
                }
            }
            else if (FindMediaHelper.FindMedia(WorkItem.RootWorkItem, mediaItem))
            {
                OnMediaChanged(mediaItem, true);
                View.UpdateView();
            }
        }

        internal void OpenMediaDirectory()
        {
            // Any failure opening the folder, including a bad path, ends in the error message box.
            try
            {
                if (mediaItem != null && !String.IsNullOrEmpty(mediaItem.Filename))
                    FileUtils.Open(Path.GetDirectoryName(mediaItem.Filename), false);
            }
            catch
            {
                MessageBox.Show(GlobalStrings.EditMediaFileErrorText, GlobalStrings.EditMediaFileErrorTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }

        internal void UpdateMediaCaption(String caption)
        {
            // The edit runs only when the text differs under an invariant-culture comparison, so
            // leaving the box unchanged writes nothing.
            if (String.Compare(mediaItem.Caption, caption, StringComparison.InvariantCulture) != 0)
            {
                using (new CommandEditMedia())
                {
                    // get the owner of the media item.  The caption can either be for a network media or a local (private) media item
                    IMediaContainer mediaContainer = mediaItem is IOwned ?
                        (mediaItem as IOwned).Owner as IMediaContainer :
                        DataService as IMediaContainer;

                    // The edit is applied to the container's copy fetched by ID, not to the held
                    // object; a missing ID skips the edit and the event.
                    IMedia media = mediaContainer.Media.Get(mediaItem.ID);
                    if (media != null)
                    {
                        media.Caption = caption;
                        // Published without a thumbnail refresh, as only text changed.
                        OnMediaChanged(media, false);
                    }
                }
            }
        }

        internal void UpdateMediaDescription(String description)
        {
            if (String.Compare(mediaItem.Description, description, StringComparison.InvariantCulture) != 0)
            {
                using (new CommandEditMedia())
                {
                    // get the owner of the media item.  The description can either be for a network media or a local (private) media item
                    IMediaContainer mediaContainer = mediaItem is IOwned ?
                        (mediaItem as IOwned).Owner as IMediaContainer :
                        DataService as IMediaContainer;

                    IMedia media = mediaContainer.Media.Get(mediaItem.ID);
                    if (media != null)
                    {
                        media.Description = description;
                        OnMediaChanged(media, false);
                    }
                }
            }
        }

        internal void UpdateMediaDate(String date)
        {
            if (String.Compare(mediaItem.Date, date, StringComparison.InvariantCulture) != 0)
            {
                using (new CommandEditMedia())
                {
                    // get the owner of the media item.  The date can either be for a network media or a local (private) media item
                    IMediaContainer mediaContainer = mediaItem is IOwned ?
                        (mediaItem as IOwned).Owner as IMediaContainer :
                        DataService as IMediaContainer;

                    IMedia media = mediaContainer.Media.Get(mediaItem.ID);
                    if (media != null)
                    {
                        media.Date = date;
                        OnMediaChanged(media, false);
                    }
                }
            }
        }

        internal void UpdateMediaPrivate(bool isPrivate)
        {
            // Runs only on a real flag change, which also covers the checkbox event raised by the
            // view's own updates.
            if (mediaItem.IsPrivate != isPrivate)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.MarkPrivate", null);
                using (new CommandEditMedia())
                {
                    // get the owner of the media item.  The private flag can either be for a network media or a local (private) media item
                    IMediaContainer mediaContainer = mediaItem is IOwned ?
                        (mediaItem as IOwned).Owner as IMediaContainer :
                        DataService as IMediaContainer;

                    IMedia media = mediaContainer.Media.Get(mediaItem.ID);
                    if (media != null)
                    {
                        media.IsPrivate = isPrivate;
                        OnMediaChanged(media, false);
                    }
                }
            }
        }

        /// <summary>
        /// Raised only when there are subscribers; the single item is wrapped in a one-element
        /// list, and the bool tells receivers whether to refresh thumbnails.
        /// </summary>
        private void OnMediaChanged(IMedia mediaItem, bool refreshThumbnail)
        {
            if (this.MediaChanged != null)
            {
                InstrumentationTracer.TraceEvent(TraceEventType.Information, 3, "Media.Edit", null);
                MediaEventArgs args = new MediaEventArgs(MediaEventArgs.MediaToList(mediaItem));
                this.MediaChanged(this, new EventArgs<Tuple<MediaEventArgs, bool>>(Tuple.Create(args, refreshThumbnail)));
            }
        }

        /// <summary>
        /// Gives a list of zero or one items, the shape the command's state entry takes.
        /// </summary>
        private ItemList MediaToList()
        {
            ItemList list = new List<IMedia>(1);

            if (mediaItem != null)
                list.Add(mediaItem);

            return list;
        }

        private void WorkItem_Activated(object sender, EventArgs args)
        {
            View.UpdateView();
        }

    }

}
