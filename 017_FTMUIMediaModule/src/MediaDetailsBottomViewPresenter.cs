/*
 * Holds the media item and the two child views behind the media details bottom panel, and drives
 * that panel from event-broker topics. Media selection and collection loads set the current media.
 * Note selection, settings changes and focus requests are forwarded to the view. WorkItem
 * activation re-displays the tab that was last active. The notes and people/place views are
 * created on the work item when the view is attached, and the view reads them through NotesView
 * and PeoplePlaceView.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.Sort;
using FTM.Shared;
using FTM.UI.Common;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared;

namespace FTM.UI.MediaModule
{
    public class MediaDetailsBottomViewPresenter : Presenter<IMediaDetailsBottomView>
    {
        #region Constructor

        // we dont want singleton as though in UI library, author is not supposed to manipulate the notes
        public MediaDetailsBottomViewPresenter(
            [ServiceDependency] IDataService dataManager)
        {
            // The injected data service is kept for the presenter's lifetime.
            _dbManager = dataManager;
        }

        #endregion

        #region Private

        IDataService _dbManager;
        /// <summary>
        /// Current media item; null when nothing suitable is selected or loaded.
        /// </summary>
        private IMedia _media;
        MediaDetailsNotesView _notesView;
        MediaDetailsPeoplePlaceView _peoplePlaceView;
        #endregion

        #region Public

        internal IMedia Media
        {
            get { return _media; }
        }

        public MediaDetailsNotesView NotesView
        {
            get { return _notesView; }
        }

        public MediaDetailsPeoplePlaceView PeoplePlaceView
        {
            get { return _peoplePlaceView; }
        }

        #endregion

        #region Events

        [EventPublication(topicName: "MediaDetailsBottomPanelTabPressed", scope: PublicationScope.Global)]
        public event EventHandler<EventArgs> MediaDetailsBottomPanelTabPressed;

        #endregion

        #region Set-up

        private void Initialize()
        {
            // Each view is created at most once, and neither is created while WorkItem is null.
            if (_notesView == null && WorkItem != null)
            {
                _notesView = WorkItem.Items.AddNew<MediaDetailsNotesView>();
            }

            if (_peoplePlaceView == null && WorkItem != null)
            {
                _peoplePlaceView = WorkItem.Items.AddNew<MediaDetailsPeoplePlaceView>();
            }
        }
        #endregion

        #region Overrides

        protected override void OnViewSet()
        {
            Initialize();
        }
        #endregion

        #region Private methods

        void WorkItem_Activated(object sender, EventArgs e)
        {
            if (View != null)
            {
                MediaDetailsBottomView detailView = View as MediaDetailsBottomView;
                
                // None and PeoplePlaces both lead to the people/places tab, so the first
                // activation shows links; only a notes tab that was active before is restored as
                // notes.
                if (detailView.ActiveBottomView == ActiveBottomView.None ||
                    detailView.ActiveBottomView == ActiveBottomView.PeoplePlaces)
                {
                    View.DisplayPeoplePlacesView();
                }
                else
                {
                    View.DisplayNotesView();
                }
            }
        }
        #endregion

        #region Subscriptions

        [EventSubscription("MediaCollectionLoad", ThreadOption.UserInterface)]
        public void OnMediaCollectionLoad(object sender, EventArgs<Tuple<IFtmMediaSortedList, IList<IMedia>, bool>> args)
        {
            // A null payload leaves the current media unchanged.
            if (args.Data == null)
                return;

            _media = null;
            IFtmMediaSortedList mediaSortedList = args.Data.Item1;
            IList<IMedia> media = args.Data.Item2;

            // Media is taken only when both lists are non-empty. For example, a sorted list of 3
            // entries with media [a, b] selects a, while an empty sorted list leaves _media null.
            if (mediaSortedList != null && mediaSortedList.Count > 0)
            {
                if (media != null && media.Count > 0)
                {
                    _media = media[0];
                }
            }
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(object sender, MediaEventArgs e)
        {
            _media = null;

            if (e.HasMedia)
            {
                // Keeps the first selected item whose type is Picture; a selection with no picture
                // leaves _media null. The notes tab count is then refreshed to match.
                _media = e.Media.FirstOrDefault(b => b.FileType == FileTypeEnum.Picture);
            }

            View.UpdateNotesTabCount();
        }
        
        [EventSubscription("MediaNoteSelected", ThreadOption.UserInterface)]
        public void OnMediaNoteSelected(object sender, EventArgs<INote> e)
        {
            View.DisplayNotesView();
        }
        
        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }
        #endregion

        internal void TabPressed()
        {
            if (MediaDetailsBottomPanelTabPressed != null)
            {
                // Published globally with null args, and only when at least one handler is
                // attached.
                MediaDetailsBottomPanelTabPressed(this, null);
            }
        }
        [EventSubscription("FocusMediaDetailsBottomView", ThreadOption.UserInterface)]
        public void OnFocusMediaDetailsBottomView(object sender, EventArgs eventArgs)
        {
            View.ReceiveFocus();
        }
        #region Overrides
        public override void OnBuiltUp(string id)
        {
            // The Activated handler is attached when the presenter is built and detached in
            // OnTearingDown. Removing it with a new delegate works because delegates with the same
            // target and method compare equal.
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }
        #endregion
    }
}
