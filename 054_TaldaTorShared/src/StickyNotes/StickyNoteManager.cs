using System;
using System.Collections.Generic;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The sticky notes of the open tree: the lists and counts the Connect workspace shows, and the
    /// events that tell it when notes change. The tree's data layer keeps the notes.
    /// </summary>
    public abstract class StickyNoteManager
    {
        public event EventHandler<StickyNotesUpdatedEventArgs> StickyNotesUpdated;

        public event EventHandler<PersonStickyNoteCountChangedEventArgs> PersonStickyNoteCountChanged;

        public void RaiseStickyNoteUpdateEvent(StickyNotesUpdatedEventArgs args)
        {
            StickyNotesUpdated?.Invoke(this, args);
        }

        public void RaiseCountChangedEvent(int personId)
        {
            PersonStickyNoteCountChanged?.Invoke(this, new PersonStickyNoteCountChangedEventArgs(personId));
        }

        /// <summary>
        /// The note with this id, deleted or not; null when there is none.
        /// </summary>
        public abstract IStickyNote Get(int stickyNoteId);

        /// <summary>
        /// Whether the note is done; null when it is deleted or there is none.
        /// </summary>
        public abstract bool? GetIsProcessedByStickyNoteId(int stickyNoteId);

        public abstract bool HasItems { get; }

        /// <summary>
        /// The notes that are not deleted, newest first.
        /// </summary>
        public abstract IEnumerable<IStickyNote> GetNotes();

        public abstract IEnumerable<IStickyNote> GetNotesByPersonId(int personId);

        public abstract IEnumerable<IStickyNote> GetNotesByPersonIds(IEnumerable<int> personIds);

        public abstract IEnumerable<IStickyNote> GetNotesByCreatorEmail(string email);

        public abstract IEnumerable<IStickyNote> GetDeletedStickyNotes();

        /// <summary>
        /// The persons with notes (includePerson) and 0 when a note is on no person (includeUnassigned).
        /// </summary>
        public abstract IEnumerable<int> GetStickyNotePersonIDs(bool includePerson, bool includeUnassigned);

        public abstract IEnumerable<string> GetAllCreatorEmails();

        public abstract int GetStickyNoteCount();

        public abstract int GetDeletedNotesCount();

        public abstract int CountStickyNotesByPersonId(int personId);

        public abstract int CountStickyNotesByCreatorEmail(string email);

        public abstract int GetDeletedNotesCountByCreator(string email);

        /// <summary>
        /// When this author wrote their last note; null when they wrote none.
        /// </summary>
        public abstract DateTime? GetLastSNCreationDate(string email);
    }
}
