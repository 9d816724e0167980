using System;
using System.Collections.Generic;
using System.Linq;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.StickyNotes;
using TaldaTor.Shared;

namespace FTM.Data
{
    /// <summary>
    /// The sticky notes of the open tree file. Notes arrive from the cloud copy's sticky-note
    /// service (set while the tree is synced) and are kept in the tree file.
    /// </summary>
    public class FtmStickyNoteManager : StickyNoteManager
    {
        private readonly IStickyNoteProvider _provider;
        private IStickyNoteSyncServiceProvider _syncServiceProvider;

        public FtmStickyNoteManager(IStickyNoteProvider provider)
        {
            _provider = provider;
        }

        /// <summary>
        /// Listens to this service from now on (null: to none).
        /// </summary>
        public void SetStickyNoteSyncServiceProvider(IStickyNoteSyncServiceProvider provider)
        {
            if (_syncServiceProvider != null)
            {
                _syncServiceProvider.StickyNotesChaged -= OnStickyNotesChaged;
                _syncServiceProvider.StickyNotesCountChaged -= OnStickyNotesCountChaged;
            }
            _syncServiceProvider = provider;
            if (_syncServiceProvider != null)
            {
                _syncServiceProvider.StickyNotesChaged += OnStickyNotesChaged;
                _syncServiceProvider.StickyNotesCountChaged += OnStickyNotesCountChaged;
            }
        }

        /// <summary>
        /// Keeps the notes that came and drops those removed online, then tells each person's
        /// listeners what changed.
        /// </summary>
        private void OnStickyNotesChaged(object sender, StickyNotesChagedArgs e)
        {
            var updates = new Dictionary<int, StickyNotesUpdatedEventArgs>();
            StickyNotesUpdatedEventArgs For(int personId) =>
                updates.TryGetValue(personId, out var args) ? args : updates[personId] = new StickyNotesUpdatedEventArgs { PersonID = personId, Added = new List<IStickyNote>(), DeletedIds = new List<int>() };

            foreach (IStickyNote note in e.Notes)
            {
                int id = _provider.Save(note);
                For(note.PersonID).Added.Add(Get(id));
            }
            foreach (string noteId in e.DeletedNoteIds)
            {
                IStickyNote gone = _provider.GetAll().FirstOrDefault(n => n.NoteID == noteId);
                if (gone != null)
                {
                    _provider.Remove(noteId);
                    For(gone.PersonID).DeletedIds.Add(gone.ID);
                }
            }
            foreach (var args in updates.Values)
            {
                RaiseCountChangedEvent(args.PersonID);
                RaiseStickyNoteUpdateEvent(args);
            }
        }

        private void OnStickyNotesCountChaged(object sender, StickyNotesCountChagedArgs e)
        {
            RaiseCountChangedEvent(e.PersonID);
        }

        private IEnumerable<IStickyNote> Live => _provider.GetAll().Where(n => !n.IsDeleted).OrderByDescending(n => n.Date);

        private IEnumerable<IStickyNote> Deleted => _provider.GetAll().Where(n => n.IsDeleted);

        public override IStickyNote Get(int stickyNoteId)
        {
            return _provider.GetAll().FirstOrDefault(n => n.ID == stickyNoteId);
        }

        public override bool? GetIsProcessedByStickyNoteId(int stickyNoteId)
        {
            IStickyNote note = Get(stickyNoteId);
            return note == null || note.IsDeleted ? (bool?)null : note.Status == StickyNoteProcessingStatus.COMPLETED;
        }

        public override bool HasItems => Live.Any();

        public override IEnumerable<IStickyNote> GetNotes() => Live.ToList();

        public override IEnumerable<IStickyNote> GetNotesByPersonId(int personId) => Live.Where(n => n.PersonID == personId).ToList();

        public override IEnumerable<IStickyNote> GetNotesByPersonIds(IEnumerable<int> personIds) => Live.Where(n => personIds.Contains(n.PersonID)).ToList();

        public override IEnumerable<IStickyNote> GetNotesByCreatorEmail(string email) => Live.Where(n => n.AuthorEmail == email).ToList();

        public override IEnumerable<IStickyNote> GetDeletedStickyNotes() => Deleted.ToList();

        public override IEnumerable<int> GetStickyNotePersonIDs(bool includePerson, bool includeUnassigned)
        {
            return Live.Select(n => n.PersonID).Distinct().Where(id => id > 0 ? includePerson : includeUnassigned).ToList();
        }

        public override IEnumerable<string> GetAllCreatorEmails() => Live.Select(n => n.AuthorEmail).Where(e => e != null).Distinct().ToList();

        public override int GetStickyNoteCount() => Live.Count();

        public int GetCompletedStickyNoteCount() => Live.Count(n => n.Status == StickyNoteProcessingStatus.COMPLETED);

        public int GetUncompletedStickyNoteCount() => Live.Count(n => n.Status != StickyNoteProcessingStatus.COMPLETED);

        public override int GetDeletedNotesCount() => Deleted.Count();

        public override int CountStickyNotesByPersonId(int personId) => Live.Count(n => n.PersonID == personId);

        public override int CountStickyNotesByCreatorEmail(string email) => Live.Count(n => n.AuthorEmail == email);

        public override int GetDeletedNotesCountByCreator(string email) => Deleted.Count(n => n.AuthorEmail == email);

        public override DateTime? GetLastSNCreationDate(string email)
        {
            return _provider.GetAll().Where(n => n.AuthorEmail == email).Select(n => (DateTime?)n.Date).Max();
        }
    }
}
