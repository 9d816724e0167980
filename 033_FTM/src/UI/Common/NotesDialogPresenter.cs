/*
 * Turns note add, change and delete notifications into global event-broker publications, using
 * media or person topics according to NoteOwner. Each On method ignores a null note. When the
 * owner is Media and a media handler is attached, the media event fires; otherwise the person
 * event fires. The presenter also creates notes editors inside its work item.
 */
using System;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;
using Microsoft.Practices.SmartClient.Library;
using Microsoft.Practices.CompositeUI.EventBroker;

namespace FTM.UI.Common
{
	// Presenter
	// =========
	public class NotesDialogPresenter : Presenter<INotesDialog>
	{
        /// <summary>
        /// Until it is set, this holds the enum's default value, and that value decides which topic
        /// group each On method uses.
        /// </summary>
        NoteOwner _owner;

        [EventPublication("PersonNotesAdded", PublicationScope.Global)]
		public event EventHandler<EventArgs<INote>> PersonNoteAdded;
        [EventPublication("PersonNotesChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> PersonNoteChanged;
		[EventPublication("PersonNotesDeleted", PublicationScope.Global)]
		public event EventHandler<EventArgs<NoteData>> PersonNoteDeleted;
        [EventPublication("MediaNoteAdded", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteAdded;
        [EventPublication("MediaNoteChanged", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteChanged;
        [EventPublication("MediaNoteDeleted", PublicationScope.Global)]
        public event EventHandler<EventArgs<INote>> MediaNoteDeleted;

        public NoteOwner NoteOwner
        {
            get { return _owner; }
            set { _owner = value; }
        }

		public void OnNoteChanged( INote note )
		{
			if ( note == null )
			return;
			
            // If the owner is Media but nothing subscribes to the media event, control falls
            // through to the person event, so the note is published under the person topic.
            if(_owner == NoteOwner.Media && MediaNoteChanged != null)
                MediaNoteChanged( this, new EventArgs<INote>( note ) );
            else
            {
                if (PersonNoteChanged != null)
                    PersonNoteChanged(this, new EventArgs<INote>(note));
            }
		}
		public void OnNoteAdded( INote note )
		{
			if ( note == null )
			return;
			
            if (_owner == NoteOwner.Media && MediaNoteAdded != null)
                MediaNoteAdded(this, new EventArgs<INote>(note));
            else
            {
                if (PersonNoteAdded != null)
                    PersonNoteAdded(this, new EventArgs<INote>(note));
            }
		}
		public void OnNoteDeleted( INote note )
		{
			if ( note == null )
			return;
			
            if (_owner == NoteOwner.Media && MediaNoteDeleted != null)
                MediaNoteDeleted(this, new EventArgs<INote>(note));
            else
            {
                if (PersonNoteDeleted != null)
                {
                    // Person deletions carry a NoteData built from the note instead of the INote
                    // itself, unlike the media deletion event.
                    NoteData noteData = new NoteData(note);
                    PersonNoteDeleted(this, new EventArgs<NoteData>(noteData));
                }
            }
		}

		/// <summary>
		/// The editor is added to this presenter's work item items, so that work item holds it.
		/// </summary>
		internal NotesEditor CreateNotesEditor( )
		{
			// Create Notes Control
			// ====================
			return WorkItem.Items.AddNew<NotesEditor>();
		}

	}
}
