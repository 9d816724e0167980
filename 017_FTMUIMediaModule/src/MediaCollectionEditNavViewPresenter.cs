/*
 * Tracks which media item is selected and keeps the media navigation view showing it, driven by
 * event-broker topics for selection, deletion, change, settings and focus. The selection is held
 * in SelectedMedia. It is pushed to the view at once while the work item is active, or by
 * WorkItem_Activated once the work item becomes active. The Create*View methods build each child
 * view on first use, keep it in a field and refresh it from SelectedMedia on every call. Each
 * media action writes the chosen media as a list into WorkItem.State["SelectedMedia"] and then
 * executes the named command of the work item.
 */
using System;
using System.Linq;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.UIElements;
using Microsoft.Practices.CompositeUI.WinForms;
using Microsoft.Practices.SmartClient.Library;

using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

using FTM.UI.Common;
using FTM.Shared;

namespace FTM.UI.MediaModule
{
    /////////////////////// Presenter ///////////////////////

    public class MediaCollectionEditNavViewPresenter : Presenter<IMediaCollectionEditNavView>
    {
        [ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Child views are created lazily by the Create*View methods and reused on later calls, so
        /// each one is added to the work item's Items only once.
        /// </summary>
        private MediaCollectionEditMediaView _editMediaView;
        private MediaDetailsPeoplePlaceView _linksView;
        private MediaCollectionEditNotesView _notesView;

        /// <summary>
        /// First media of the latest selection, or null when the selection was empty or a media was
        /// deleted.
        /// </summary>
        internal IMedia SelectedMedia { get; private set; }

        public MediaCollectionEditNavViewPresenter()
        {
        }

        /// <summary>
        ///  This function is executed on all OnBuildUp virtual functions from WorkItem
        /// </summary>
        /// <param name="id"></param>
        public override void OnBuiltUp(string id)
        {
            // Subscribing here lets a selection that arrived while the work item was inactive be
            // shown when it activates; OnTearingDown removes the same handler again.
            WorkItem.Activated += WorkItem_Activated;
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void MediaSelected(object sender, MediaEventArgs e)
        {
            // Re-selecting the media already shown, compared by ID, returns without touching the
            // view. An empty selection never matches, so it falls through and clears the view.
            if (e.HasMedia && SelectedMedia != null && SelectedMedia.ID == e.Media[0].ID)
            {
                return;
            }

            SelectedMedia = null;

            if (e.HasMedia)
            {
                // Only the first entry counts: selecting media A and B sets SelectedMedia to A.
                SelectedMedia = e.Media[0];
            }

            // If our work item is running, update the details immediately.  Otherwise, wait for activation.
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.UpdateMedia(SelectedMedia, true);
            }
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void MediaDeleted(object sender, MediaEventArgs e)
        {
            // Any deletion clears the selection and the view, whether or not the deleted media is
            // the one shown.
            SelectedMedia = null;
            View.UpdateMedia(SelectedMedia, true);
        }

        [EventSubscription("MediaChanged", ThreadOption.UserInterface)]
        public void MediaChanged(object sender, EventArgs<Tuple<MediaEventArgs, bool>> e)
        {
            // Refreshes only while the work item is active and only when the changed list contains
            // the selected media's ID. The view then gets the changed object rather than the
            // stored SelectedMedia, with Item2 passed as the second argument. SingleOrDefault
            // expects at most one entry with that ID and throws if there are more.
            if (WorkItem.Status == WorkItemStatus.Active)
                if (e.Data.Item1 != null && SelectedMedia != null && e.Data.Item1.Media!=null && e.Data.Item1.Media.Any(x => x.ID == SelectedMedia.ID))
                    View.UpdateMedia(e.Data.Item1.Media.SingleOrDefault(x => x.ID == SelectedMedia.ID), e.Data.Item2);
        }

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("FocusMediaCollectionEditView", ThreadOption.BackgroundThread)]
        public void OnFocusMediaCollectionEditView(object sender, EventArgs eventArgs)
        {
            View.ReceiveFocus();
        }

        internal MediaCollectionEditMediaView CreateEditMediaView()
        {
            if (_editMediaView == null)
                _editMediaView = WorkItem.Items.AddNew<MediaCollectionEditMediaView>();

            _editMediaView.Dock = System.Windows.Forms.DockStyle.Fill;
            return _editMediaView;
        }

        internal MediaDetailsPeoplePlaceView CreateLinksView()
        {
            if (_linksView == null)
                _linksView = WorkItem.Items.AddNew<MediaDetailsPeoplePlaceView>();

            _linksView.Dock = System.Windows.Forms.DockStyle.Fill;
            // Unlike the edit view, the links view is given the current selection on each call,
            // wrapped in a list by MediaCollection.MediaToList.
            _linksView.UpdateMedia(MediaCollection.MediaToList(SelectedMedia));
            return _linksView;
        }

        internal MediaCollectionEditNotesView CreateNotesView()
        {
            if (_notesView == null)
                _notesView = WorkItem.Items.AddNew<MediaCollectionEditNotesView>();

            _notesView.Dock = System.Windows.Forms.DockStyle.Fill;
            // Passing SelectedMedia here also sets the notes presenter's Media through
            // DisplayNote, so its later redraws use the same media.
            _notesView.DisplayNote(SelectedMedia);
            return _notesView;
        }

        internal void ShowFactsView()
        {
            View.ShowFactsView();
        }

        internal void ShowLinksView()
        {
            View.ShowLinksView();
        }

        internal void ShowNotesView()
        {
            View.ShowNotesView();
        }

        internal void EditMedia(IMedia media)
        {
            using (new VolatileState(WorkItem.State))
            {
                // The state entry is written before Execute so the list is in place when the
                // command runs.
                WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);
                WorkItem.Commands["MediaEditMedia"].Execute();
            }
        }

        /// <summary>
        /// Executes the command to open the media collection
        /// </summary>
        internal void OpenMedia(IMedia media)
        {
            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);
                WorkItem.Commands["MediaOpenMedia"].Execute();
            }
        }

        /// <summary>
        /// Executes the command to delete the media collection.
        /// </summary>
        internal void DeleteMedia(IMedia media)
        {
            WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);
            WorkItem.Commands["MediaDeleteMedia"].Execute();
        }

        /// <summary>
        /// Executes the command to refresh the media thumbnail.
        /// </summary>
        internal void RefreshThumbnail(IMedia media)
        {
            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);

                WorkItem.Commands["MediaRefreshThumbnail"].Execute();
            }
        }

        /// <summary>
        /// Executes the command to link the media to a person or place.
        /// </summary>
        internal void LinkMediaToPersonPlace(IMedia media)
        {
            using (new VolatileState(WorkItem.State))
            {
                // Besides the media list, this command gets a MediaLinkToPerson flag set to true
                // in the same state.
                WorkItem.State["MediaLinkToPerson"] = true;
                WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);

                WorkItem.Commands["MediaLinkToPerson"].Execute();
            }
        }

        /// <summary>
        /// Executes the command to link the media to a source.
        /// </summary>
        internal void LinkMediaToSource(IMedia media)
        {
            using (new VolatileState(WorkItem.State))
            {
                WorkItem.State["SelectedMedia"] = MediaCollection.MediaToList(media);

                WorkItem.Commands["MediaLinkToSource"].Execute();
            }
        }

        /// <summary>
        /// This function executes at WorkItem activated or deactivated, we are subscribed in the OnBuildUp
        /// </summary>
        void WorkItem_Activated(object sender, EventArgs e)
        {
            // Pushes any selection received while the work item was inactive, since MediaSelected
            // only updates the view when the work item is active.
            View.UpdateMedia(SelectedMedia, true);
        }
    }
}
