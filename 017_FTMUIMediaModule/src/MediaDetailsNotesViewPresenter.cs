/*
 * Presenter that tracks which media item the notes view shows. Collection loads, selections and
 * deletions from the event broker reset that media and its note, then call ActivateView.
 * ActivateView displays and focuses the notes only while the work item is active and otherwise
 * clears the list. Note edits reported by the view are republished as global events. The handler
 * for the work item's Activated event is attached on build-up and removed on tear-down, and it
 * redisplays the stored media.
 */
using FTM.Shared;
using FTM.UI.AddMediaLinkView;
using FTM.UI.Common;
using FTM.UI.MediaObjectsView;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.Sort;
using FTM.UI.Common.PlM;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.CompositeUI.UIElements;

namespace FTM.UI.MediaModule
{
    public class MediaDetailsNotesViewPresenter : Presenter<IMediaDetailsNotesView>
    {
        #region Private Member Variables

        private FTM.UI.Common.NotesEditor _notesEditor;

        private IDataService _dbManager;
        private IMedia _media;
        private INote _note;
        #endregion

        #region Events
        [EventPublication("MediaNoteAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteAdded;

        [EventPublication("MediaNoteChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteChanged;

        [EventPublication("MediaNoteDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteDeleted;

        #endregion

        public MediaDetailsNotesViewPresenter([ServiceDependency] IDataService dataManager)
        {
            _dbManager = dataManager;
        }

        #region Public Properties

        /// <summary>
        /// Created lazily in the work item's items on first read, and the same instance is returned
        /// afterwards. The view's Presenter setter is the first reader.
        /// </summary>
        public FTM.UI.Common.NotesEditor Editor
        {
            get
            {
                if (_notesEditor == null)
                {
                    _notesEditor = WorkItem.Items.AddNew<FTM.UI.Common.NotesEditor>();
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
        #endregion

        #region Event Handlers
        
        /// <summary>
        /// Redisplays the media kept while the work item was inactive, but without taking focus.
        /// </summary>
        void WorkItem_Activated(object sender, EventArgs e)
        {
            View.DisplayNote(_media);
        }
        #endregion Event Handlers

        #region EventSubscriptions
        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            if (args.Data == null)
            {
                return;
            }

            // Reset before the checks, so a load with an empty or missing list leaves no media and
            // the notes get cleared.
            _media = null;
            _note = null;

            var selectedMediaCollection = args.Data.Item1;
            var mediaCollection = args.Data.Item2;
            if (selectedMediaCollection != null && selectedMediaCollection.Count > 0 && mediaCollection != null && mediaCollection.Count > 0)
            {
                _media = mediaCollection[0];
            }

            ActivateView();
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void HandleMediaSelected(object sender, MediaEventArgs e)
        {
            if (e.HasMedia)
            {
                // Only a photo becomes current. A selection holding no photo leaves _media null,
                // which makes the view disable the editor.
                _media = e.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Photo);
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
        /// Both topics redisplay the current media without changing it.
        /// </summary>
        [EventSubscription("MediaNoteSelected", ThreadOption.UserInterface)]
        [EventSubscription("GlobalRefresh", ThreadOption.UserInterface)]
        public void HandleMediaNoteSelected(object sender, EventArgs e)
        {
            ActivateView();
        }

        [EventSubscription("MediaDeleted", ThreadOption.UserInterface)]
        public void OnMediaDeleted(object sender, MediaEventArgs e)
        {
            // Only reacts when the deleted items include the current media, so deleting other
            // items keeps the notes shown.
            if (e != null && e.HasMedia && e.Media.Contains(_media))
            {
                _media = null;
                _note = null;
                ActivateView();
            }
        }

        /// <summary>
        /// Null notes are dropped, and nothing is raised when no handler is attached. The same rule
        /// holds for the added and deleted methods below.
        /// </summary>
        public void OnMediaNoteChanged(INote note)
        {
            if (note != null)
            {
                if (MediaNoteChanged != null)
                    MediaNoteChanged.Invoke(this, new EventArgs<INote>(note));
            }
        }

        public void OnMediaNoteAdded(INote note)
        {
            if (note != null)
            {
                if (MediaNoteAdded != null)
                    MediaNoteAdded.Invoke(this, new EventArgs<INote>(note));
            }
        }

        public void OnMediaNoteDeleted(INote note)
        {
            if (note != null)
            {
                if (MediaNoteDeleted != null)
                    MediaNoteDeleted.Invoke(this, new EventArgs<INote>(note));
            }
        }
        #endregion EventSubscriptions
        /// <summary>
        /// When inactive, only the list is cleared and _media is kept, so WorkItem_Activated can
        /// show it again later.
        /// </summary>
        private void ActivateView()
        {
            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplayNote(_media);
                View.TakeFocus();
            }
            else
            {
                View.ClearNotesList();
            }
        }
        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += WorkItem_Activated;
            
        }

        /// <summary>
        /// Detaches the handler attached in OnBuiltUp, pairing subscription with tear-down.
        /// </summary>
        public override void OnTearingDown()
        {
            WorkItem.Activated -= WorkItem_Activated;

        }
    }
}
