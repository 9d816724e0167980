/*
 * Keeps a reference-counted sorted media list and one selected video in step with global media
 * events, and drives the mini navigation view from them. On activation the list and the first
 * previously selected item are read from WorkItem state; on deactivation the list is released.
 * Subscribed handlers for load, select, add, delete, change and settings events update the
 * selection, refresh the view and publish command availability. Selection changes go through
 * SelectMedia, which republishes MediaSelected unless told not to, and FindMediaDialog runs the
 * find command and forwards its result the same way.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using FTM.Data;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.UI.Common;
using FTM.UI.Common.ProgramSettingsInfoChanged;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.Commands;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using ObjectExtensions = TaldaTor.Shared.ObjectExtensions;


namespace FTM.UI.MediaModule
{
    /// <summary>
    /// Manages interactions between the primary actions of the Browse tab in the Media view
    /// </summary>
    public class MediaDetailsMiniNavPresenter : Presenter<IMediaDetailsMiniNav>
    {
        [EventPublication("MediaSelected", PublicationScope.Global)]
        public event EventHandler<MediaEventArgs> MediaSelected;
        [EventPublication("MediaCommandStateChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<MediaCommandStateEventArgs>> MediaCommandStateChanged;
        [EventPublication("MediaCategorySelected", PublicationScope.Global)]
        public event EventHandler<EventArgs<Tuple<int, int>>> MediaCategorySelected;

        #region Dependant Services

        /// <summary>
        /// To publish the service to all modules, we need to get it from a root work item and instantiate it as a module property, and also set its AlwaysAdd property to true.
        /// Since this way we don't know when to call EndAccess, we have to call it at the root work item level on SmartPartClosing event.
        /// </summary>
        /// <value>The data service.</value>
        [ServiceDependency]
        public TaldaTor.Shared.Interfaces.IDataService DataService { get; set; }

        #endregion

        #region Properties

        private IFtmMediaSortedList _sortedMediaList;
        /// <summary>
        /// The new list is AddRef'd before the old one is disposed, so reassigning the same
        /// instance takes a reference before releasing one; assigning null just releases the
        /// current list.
        /// </summary>
        internal IFtmMediaSortedList SortedMediaList
        {
            get
            {
                return _sortedMediaList;
            }

            private set
            {
                if (value != null)
                    value.AddRef();
                _sortedMediaList?.Dispose();

                _sortedMediaList = value;
            }
        }

        internal IMedia SelectedMedia { get; private set; }
        internal bool IsPrivateFile { get; private set; }

        #endregion Properties

        #region Methods

        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += WorkItem_Activated;
            WorkItem.Deactivated += WorkItem_Deactivated;
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
            WorkItem.Deactivated -= WorkItem_Deactivated;
        }

        private void WorkItem_Deactivated(object sender, EventArgs e)
        {
            // Activation reads the list from WorkItem state again.
            SortedMediaList = null;
        }

        private void WorkItem_Activated(object sender, EventArgs args)
        {
            // Count > 0 on a null list evaluates to false, so no selection is made without a
            // non-empty list; SelectMedia here uses its default and republishes MediaSelected.
            SortedMediaList = WorkItem.State["SortedMediaList"] as IFtmMediaSortedList;

            var media = WorkItem.State["SelectedMedia"] as IList<IMedia>;
            var selectedMedia = media?.FirstOrDefault();

            if (SortedMediaList?.Count > 0 && selectedMedia != null)
                SelectMedia(selectedMedia);

            View.UpdateCollection();
        }

        #endregion Methods

        #region Event Handlers
        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)] //Raised in TaldaTor.Office.MediaModule.GridViewPresenter
        public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            // A true value in root state makes this handler ignore loads; a missing or non-bool
            // value falls back to false and the load proceeds.
            bool? mediaFoldersSupported = WorkItem.RootWorkItem.State["MediaFoldersSupported"] as bool?;//prevents view from being redrawn with the same data, when user toggles between Events and Own Media in the old grid view
            if (args.Data == null || (mediaFoldersSupported ?? default(bool)))
                return;

            var sortedMediaList = args.Data.Item1;
            var mediaMatchingFilterCriteria = args.Data.Item2;
            var clearCollection = args.Data.Item3;

            SortedMediaList = sortedMediaList;

            if (sortedMediaList != null && sortedMediaList.Count > 0 && mediaMatchingFilterCriteria != null && mediaMatchingFilterCriteria.Count > 0)
            {
                var first = mediaMatchingFilterCriteria[0];
                // Publishes MediaSelected only when nothing was selected before; an existing
                // selection is replaced silently, or kept if the first match has the same ID.
                SelectMedia(first, SelectedMedia == null);
            }
            else if (clearCollection)
                SelectedMedia = null; //ensures the Photo toggle reflects IsPhoto
            // An inactive presenter skips the refresh; WorkItem_Activated redraws the view on its
            // next activation.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.UpdateCollection();
            }

        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)] //Raised in this (MediaDetailsMiniNav.cs) Presenter
        public void OnMediaSelected(object sender, MediaEventArgs args)
        {

            bool needToFireEvent = false;
            // Only the first video counts, so a selection holding just non-video items leaves
            // SelectedMedia unchanged.
            var media = args.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Video);
            if (args.HasMedia)
            {
                if (media != null && !Equals(SelectedMedia, media))
                {
                    // Passing false keeps this subscriber from raising MediaSelected again from
                    // inside its own handler.
                    SelectMedia(media as TaldaTor.Shared.Interfaces.IMedia, false);  //Update Preview state with newly selected video.
                    needToFireEvent = true;
                }
            }
            else
            {
                SelectedMedia = null;
            }

            // Clearing the selection when no media is passed sends no command state and no view
            // update.
            if (needToFireEvent && WorkItem.Status == WorkItemStatus.Active)
            {
                OnMediaCommandStateChanged();
                View.SelectMedia(SelectedMedia);
            }
        }
        [EventSubscription("MediaAdded", ThreadOption.UserInterface)]
        public async void MediaAdded(object sender, MediaEventArgs args)
        {
            // If the added items hold no video, FirstOrDefault yields null and the selection is
            // cleared, publishing MediaSelected with an empty list.
            if (args.HasMedia)
                SelectMedia(args.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Video), true);
            else
                SelectMedia(null, true);

            if (WorkItem.Status == WorkItemStatus.Active)
            {
                // The list is updated before the view redraws so the added item appears in it.
                await SortedMediaList.Update();
                View.UpdateCollection();
            }
        }
        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public async void OnMediaDeleted(object sender, MediaEventArgs args)
        {
            // Cleared without publishing MediaSelected; the command state raised below reports
            // HasSelected as false.
            SelectedMedia = null;

            if (WorkItem.Status == WorkItemStatus.Active)
            {
                await SortedMediaList.Update();
                View.UpdateCollection();

                OnMediaCommandStateChanged();
            }
        }
        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void OnMediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> args)
        {
            if (WorkItem.Status != WorkItemStatus.Active)
                return;
            if (args.Data.Item1 == null)
                return;

            // Only moves the view's highlight; SelectedMedia and the command state are left as
            // they are.
            var video = args.Data.Item1.Media.FirstOrDefault(x => x.FileType == FileTypeEnum.Video);
            if (video != null)
                View.SelectMedia(video);

            return;
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> args)
        {
            if (args.Data.HasFlag(ProgramSettingsInfoChanged.SettingsChanged.MediaPrivateFiles))
            {
                // The flag is flipped on each such notification rather than read from settings, so
                // starting at false two notifications return it to false.
                IsPrivateFile = !IsPrivateFile;
                OnMediaCommandStateChanged();
            }

            // The view receives every settings change, whether or not the private-files flag is
            // set.
            View.PreferencesChanged(args.Data);
        }

        #endregion

        #region Methods

        internal void FindMediaDialog()
        {
            using (new VolatileState(WorkItem.State))
            {
                // Nulling SelectedMedia first lets a non-null value after the command be taken as
                // the dialog's choice.
                WorkItem.State["SelectedMedia"] = null;
                WorkItem.State["SelectedPerson"] = null;
                WorkItem.State["MediaImagesOnly"] = false;

                // These are compared with != on object, which tests references, so two separately
                // boxed equal ints count as a change.
                object initialMediaViewBy = WorkItem.RootWorkItem.State["MediaViewByObject"];
                object initialMediaSelectedIndex = WorkItem.RootWorkItem.State["SelectedCategories"];

                // The command is enabled before Execute so it runs regardless of its prior status.
                WorkItem.Commands["MediaFindMedia"].Status = CommandStatus.Enabled;
                WorkItem.Commands["MediaFindMedia"].Execute();

                var selectedMedia = WorkItem.State["SelectedMedia"] as IList<IMedia>;
                if (selectedMedia != null)
                {
                    object finalMediaViewBy = WorkItem.RootWorkItem.State["MediaViewByObject"];
                    object finalMediaSelectedIndex = WorkItem.RootWorkItem.State["SelectedCategories"];

                    if (initialMediaViewBy != finalMediaViewBy || initialMediaSelectedIndex != finalMediaSelectedIndex)
                        OnMediaCategorySelected(finalMediaViewBy, finalMediaSelectedIndex);

                    // The whole chosen list is published; OnMediaSelected then picks its first
                    // video.
                    MediaSelected.Raise(this, new MediaEventArgs(selectedMedia));
                }
            }
        }

        /// <summary>
        /// Compares IDs, not instances: a different object with the same ID leaves the old instance
        /// selected and raises nothing, and null against null also returns early.
        /// </summary>
        internal void SelectMedia(IMedia media, bool sendMessage = true)
        {
            var currentMedia = SelectedMedia?.ID;
            var newMedia = media?.ID;

            if (currentMedia == newMedia)
                return;

            SelectedMedia = media;

            if (sendMessage)
                MediaSelected.Raise(this, new MediaEventArgs(MediaCollection.MediaToList(media)));
        }

        private void OnMediaCommandStateChanged()
        {
            // State is built only when something subscribes.
            if (MediaCommandStateChanged != null)
            {
                var state = new MediaCommandStateEventArgs();
                state.IsReadOnly = DataService.IsReadOnly;
                state.HasMedia = SortedMediaList?.Count > 0;
                state.HasSelected = SelectedMedia != null;
                state.HasMultipleSelected = false;//Video and Print Media views don't support multiple selection
                // Checks the file on disk each time, so a selected item whose file was moved
                // reports as missing.
                state.HasMissingMedia = state.HasSelected && SelectedMedia != null && !File.Exists(SelectedMedia.Filename);
                state.HasImages = SortedMediaList?.HasImages ?? false;

                MediaCommandStateChanged(this, new EventArgs<MediaCommandStateEventArgs>(state));
            }
        }

        private void OnMediaCategorySelected(object viewBy, object selectedIndex)
        {
            // Convert.ToInt32 turns a null state value into 0.
            MediaCategorySelected.Raise(this, new EventArgs<Tuple<int, int>>(Tuple.Create(Convert.ToInt32(viewBy), Convert.ToInt32(selectedIndex))));
        }

        protected override void Dispose(bool disposing)
        {
            // Released directly rather than through the property, which would try to dispose the
            // old value after an AddRef step.
            if (_sortedMediaList != null)
            {
                _sortedMediaList.Dispose();
                _sortedMediaList = null;
            }

            base.Dispose(disposing);
        }

        #endregion
    }
}
