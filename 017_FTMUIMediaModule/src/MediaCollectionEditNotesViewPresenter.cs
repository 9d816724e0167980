/*
 * Holds the media and note shown by the notes view and decides when the view must be redrawn in
 * response to selection, settings and note events. Every redraw goes through View.DisplayNote with
 * the stored Media. Selection changes redraw at once only while the work item is active, and
 * WorkItem_Activated catches up otherwise. AddEditMediaNote opens a notes dialog in a child work
 * item for the current media.
 */
using System;

using Microsoft.Practices.CompositeUI;
using Microsoft.Practices.CompositeUI.EventBroker;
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

    public class MediaCollectionEditNotesViewPresenter : Presenter<IMediaCollectionEditNotesView>
    {
        [Microsoft.Practices.CompositeUI.ServiceDependency]
        public IDataService DataService { get; set; }

        /// <summary>
        /// Set by the view only when a note with text is displayed; OnMediaNoteChanged compares
        /// incoming notes against its ID.
        /// </summary>
        internal INote DisplayedNote { get; set; }

        internal IMedia Media { get; set; }

        public MediaCollectionEditNotesViewPresenter()
        {
        }

        /// <summary>
        ///  This function is executed on all OnBuildUp virtual functions from WorkItem
        /// </summary>
        /// <param name="id"></param>
        public override void OnBuiltUp(string id)
        {
            WorkItem.Activated += new EventHandler(WorkItem_Activated);
        }

        public override void OnTearingDown()
        {
            WorkItem.Activated -= new EventHandler(WorkItem_Activated);
        }

        /////////////////////// Subscription ///////////////////////

        [EventSubscription("ProgramSettingsChanged", ThreadOption.UserInterface)]
        public void OnProgramSettingsChanged(object sender, EventArgs<ProgramSettingsInfoChanged.SettingsChanged> e)
        {
            View.PreferencesChanged(e.Data);
        }

        [EventSubscription("MediaSelected", ThreadOption.UserInterface)]
        public void OnMediaSelected(object sender, MediaEventArgs e)
        {
            // Unlike the navigation presenter, there is no same-ID check here, so reselecting the
            // same media always redraws while the work item is active.
            Media = null;
            if (e.HasMedia)
            {
                Media = e.Media[0];
            }

            if (WorkItem.Status == WorkItemStatus.Active)
            {
                View.DisplayNote(Media);
            }
        }

        [EventSubscription("MediaNoteChanged", ThreadOption.UserInterface)]
        public void OnMediaNoteChanged(object sender, EventArgs<INote> e)
        {
            // Only an edit to the note currently displayed triggers a redraw; edits to other notes
            // are ignored.
            if (DisplayedNote != null && e.Data != null && e.Data.ID == DisplayedNote.ID)
            {
                View.DisplayNote(Media);
            }
        }

        [EventSubscription("MediaNoteAdded", ThreadOption.UserInterface)]
        public void OnMediaNoteAdded(object sender, EventArgs<INote> e)
        {
            // Additions and deletions redraw whatever media the note belongs to, so a note added
            // to the current media appears.
            View.DisplayNote(Media);
        }

        [EventSubscription("MediaNoteDeleted", ThreadOption.UserInterface)]
        public void OnMediaNoteDeleted(object sender, EventArgs<INote> e)
        {
            View.DisplayNote(Media);
        }

        internal void AddEditMediaNote()
        {
            if (Media != null)
            {
                // The active work item is captured before the dialog's child work item is created
                // and run. It is reactivated afterwards so that activation returns to where it
                // was.
                var workItem = (WorkItem.Services.Get<IWorkItemActivationService>() as WorkItemActivationService).ActiveWorkItem;
                var controlledWorkItem = WorkItem.WorkItems.AddNew<ControlledWorkItem<NotesDialogController>>();
                controlledWorkItem.Controller.Title = GlobalStrings.MediaNote;
                controlledWorkItem.Controller.NoteContainer = Media as INoteContainer;
                // The dialog edits the General note, the same note type that DisplayNote shows.
                controlledWorkItem.Controller.NoteType = NoteType.General;
                controlledWorkItem.Run();
                workItem.Activate();
            }
        }

        /// <summary>
        /// This function executes at WorkItem activated or deactivated, we are subscribed in the OnBuildUp
        /// </summary>
        void WorkItem_Activated(object sender, EventArgs e)
        {
            // Redraws with any Media stored while the work item was inactive.
            View.DisplayNote(Media);
        }
    }
}
