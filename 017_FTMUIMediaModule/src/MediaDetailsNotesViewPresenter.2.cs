/*
 * Tracks which media item the notes view should show, and republishes note edits as broker events.
 * Selection, deletion and collection-load events update the cached media and then call
 * ActivateView. ActivateView refreshes and focuses the view when the work item is active, and
 * clears its list otherwise. The work item's Activated event is hooked in OnBuiltUp and unhooked
 * in OnTearingDown; it redisplays the cached media when the work item becomes active again. Note
 * edits coming from the view are passed to the MediaNoteAdded, MediaNoteChanged and
 * MediaNoteDeleted publications.
 */
#region

using System;
using System.Collections.Generic;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;

#endregion

namespace FTM.UI.MediaModule
{
    public class MediaDetailsNotesViewPresenter : Presenter<IMediaDetailsNotesView>
    {
        private NotesEditor _notesEditor;
        private IDataService _dbManager;
        private IMedia _media;
        private INote _note;

        [EventPublication("MediaNoteAdded")]
        public event EventHandler<Shared.EventArgs<INote>> MediaNoteAdded;

        [EventPublication("MediaNoteChanged")]
        public event EventHandler<Shared.EventArgs<INote>> MediaNoteChanged;

        [EventPublication("MediaNoteDeleted")]
        public event EventHandler<Shared.EventArgs<INote>> MediaNoteDeleted;

        public MediaDetailsNotesViewPresenter([ServiceDependency] IDataService dataManager)
        {
            _dbManager = dataManager;
        }

        /// <summary>
        /// The first read creates the editor among the work item's items, and later reads return
        /// the same instance; WorkItem must already be set.
        /// </summary>
        public NotesEditor Editor
        {
            get
            {
                if (_notesEditor == null)
                {
                    _notesEditor = WorkItem.Items.AddNew<NotesEditor>();
                }
                return _notesEditor;
            }
        }

        public IMedia Media
        {
            get { return _media; }
            set { _media = value; }
        }

        public INote Note
        {
            get { return _note; }
            set { _note = value; }
        }

        void WorkItem_Activated(object sender, EventArgs e)
        {
            // Redisplays whatever media was last cached, which may be null.
            View.DisplayNote(_media);
        }

        #region EventSubscriptions (used by ContainerWorkItem to coordinate between views)

        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, Shared.EventArgs<Tuple<FTM.Data.Sort.IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            if (args.Data == null) return;

            // Both fields are reset first, so a load without a usable selection leaves the view
            // showing no media.
            _media = null;
            _note = null;
            FTM.Data.Sort.IFtmMediaSortedList selectedMedia = args.Data.Item1;
            System.Collections.Generic.IList<TaldaTor.Shared.Interfaces.IMedia> mediaCollection = args.Data.Item2;
            if (selectedMedia != null && selectedMedia.Count > 0)
            {
                if (mediaCollection != null && mediaCollection.Count > 0)
                {
                    _media = mediaCollection[0];
                }
            }

            ActivateView();
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            // Reacts only if the deleted set contains the media being shown; deleting other media
            // leaves the view alone.
            if (e != null && e.HasMedia && e.Media.Contains(_media))
            {
                _media = null;
                _note = null;
                ActivateView();
            }
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void HandleMediaSelected(object sender, MediaEventArgs e)
        {
            if (e.HasMedia)
            {
                // When several media are selected, only the first is kept.
                _media = e.Media[0];
                _note = null;
            }
            else
            {
                _media = null;
                _note = null;
            }

            ActivateView();
        }

        /// <summary>
        /// A note selection and a global refresh both just redisplay the cached media.
        /// </summary>
        [EventSubscription("MediaNoteSelected", ThreadOption.UserInterface)]
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleMediaNoteSelected(object sender, System.EventArgs e)
        {
            ActivateView();
        }

        #endregion

        #region Do It Section

        public void OnMediaNoteChanged(INote note)
        {
            // Null notes are dropped, and the event is raised only when a handler has been
            // attached.
            if (note != null)
            {
                if (MediaNoteChanged != null) { MediaNoteChanged(this,
                    new Shared.EventArgs<INote>(note)); }
            }
        }

        public void OnMediaNoteAdded(INote note)
        {
            if (note != null)
            {
                if (MediaNoteAdded != null) { MediaNoteAdded(this,
                    new Shared.EventArgs<INote>(note)); }
            }
        }

        public void OnMediaNoteDeleted(INote note)
        {
            if (note != null)
            {
                if (MediaNoteDeleted != null) { MediaNoteDeleted(this,
                    new Shared.EventArgs<INote>(note)); }
            }
        }

        private void ActivateView()
        {
            if (WorkItem.Status == Microsoft.Practices.CompositeUI.WorkItemStatus.Active)
            {
             // While the work item is inactive the list is cleared instead of refreshed, so old
             // notes do not stay on screen.
             View.DisplayNote(_media);
                View.TakeFocus();
            }
            else
            {
                View.ClearNotesList();
            }
        }

        #endregion

        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            // Removing a newly created delegate works because delegates compare equal by target
            // and method, so this undoes the subscription made in OnBuiltUp.
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }
    }
}
