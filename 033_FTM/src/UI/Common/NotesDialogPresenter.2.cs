/*
 * Republishes note add, change and delete notices from NotesDialog as global event-broker topics.
 * It raises the Media events when NoteOwner is Media and the Person events for every other owner.
 * Each method returns without raising anything when the note is null.
 */
using System;
using Microsoft.Practices.CompositeUI.SmartParts;
using Microsoft.Practices.CompositeUI.EventBroker;
using Microsoft.Practices.SmartClient.Library;
using TaldaTor.Shared.Interfaces;
using FTM.Shared;

namespace FTM.UI.Common
{
    public class NotesDialogPresenter : Microsoft.Practices.SmartClient.Library.Presenter<INotesDialog>
    {
        /// <summary>
        /// Set by NotesDialog.DisplayNote before any editor event can arrive.
        /// </summary>
        private NoteOwner _owner;
        public NoteOwner NoteOwner
        {
            get { return _owner; }
            set { _owner = value; }
        }

        /// <summary>
        /// Note changed, pass to lists that might be presenting that fact
        /// </summary>
        [EventPublication("PersonNotesAdded", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<INote>> PersonNoteAdded;
        /// <summary>
        /// Subscribers bind by these exact topic strings, not by the C# event names, for example
        /// "PersonNotesChanged" for PersonNoteChanged.
        /// </summary>
        [EventPublication("PersonNotesChanged", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<INote>> PersonNoteChanged;
        [EventPublication("PersonNotesDeleted", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<NoteData>> PersonNoteDeleted;
        [EventPublication("MediaNoteAdded", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<INote>> MediaNoteAdded;
        [EventPublication("MediaNoteChanged", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<INote>> MediaNoteChanged;
        [EventPublication("MediaNoteDeleted", PublicationScope.Global)]
        public event EventHandler<FTM.Shared.EventArgs<INote>> MediaNoteDeleted;
    
        public void OnNoteChanged(INote note)
        {
            if (note == null)
                return;
            // When the owner is Media but MediaNoteChanged has no subscriber, the condition fails
            // and PersonNoteChanged is raised instead; the same fallback applies in OnNoteAdded
            // and OnNoteDeleted.
            if (_owner == NoteOwner.Media && MediaNoteChanged != null)
                MediaNoteChanged(this, new FTM.Shared.EventArgs<INote>(note));
            else if (PersonNoteChanged != null)
                PersonNoteChanged(this, new FTM.Shared.EventArgs<INote>(note));
        }
        public void OnNoteAdded(INote note)
        {
            if (note == null)
                return;
            if (_owner == NoteOwner.Media && MediaNoteAdded != null)
                MediaNoteAdded(this, new FTM.Shared.EventArgs<INote>(note));
            else if (PersonNoteAdded != null)
                PersonNoteAdded(this, new FTM.Shared.EventArgs<INote>(note));
        }
        public void OnNoteDeleted(INote note)
        {
            if (note == null)
                return;
            if (_owner == NoteOwner.Media && MediaNoteDeleted != null)
                MediaNoteDeleted(this, new FTM.Shared.EventArgs<INote>(note));
            else if (PersonNoteDeleted != null)
            {
                // Person deletions are published as a NoteData built from the note, while Media
                // deletions pass the INote itself.
                NoteData data = new NoteData(note);
                PersonNoteDeleted(this, new FTM.Shared.EventArgs<NoteData>(data));
            }
        }

    }
}
