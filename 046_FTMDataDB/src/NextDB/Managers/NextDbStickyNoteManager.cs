using System.Linq;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider;
using TaldaTor.Shared;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The tree file's sticky notes (its StickyNote table), one at a time.
    /// </summary>
    public interface IDbStickyNoteManager
    {
        /// <summary>
        /// The note with this id; null when the file has none.
        /// </summary>
        IDbStickyNote GetDataObject(int id);
    }

    internal sealed class NextDbStickyNoteManager : IDbStickyNoteManager
    {
        private readonly FtmNextDatabaseManagerBase _owner;

        public NextDbStickyNoteManager(FtmNextDatabaseManagerBase owner) { _owner = owner; }

        private IStickyNoteProvider Provider => _owner.Providers.GetStickyNoteProvider();

        public IDbStickyNote GetDataObject(int id)
        {
            var provider = Provider;
            var note = provider.GetAll().FirstOrDefault(n => n.ID == id);
            return note == null ? null : new DbStickyNote(provider, note);
        }

        private sealed class DbStickyNote : IDbStickyNote
        {
            private readonly IStickyNoteProvider _provider;

            public DbStickyNote(IStickyNoteProvider provider, IStickyNote note)
            {
                _provider = provider;
                ID = note.ID;
                NoteID = note.NoteID;
                PersonID = note.PersonID;
                PersonName = note.PersonName;
                Text = note.Text;
                AuthorID = note.AuthorID;
                AuthorPersonID = note.AuthorPersonID;
                AuthorEmail = note.AuthorEmail;
                Author = note.Author;
                Date = note.Date;
                IsLiked = note.IsLiked;
                Status = note.Status;
                IsDeleted = note.IsDeleted;
            }

            public int ID { get; }
            public string NoteID { get; }
            public int PersonID { get; }
            public string PersonName { get; }
            public string Text { get; }
            public string AuthorID { get; }
            public int? AuthorPersonID { get; }
            public string AuthorEmail { get; }
            public string Author { get; }
            public System.DateTime Date { get; }
            public bool IsLiked { get; set; }
            public StickyNoteProcessingStatus Status { get; set; }
            public bool IsDeleted { get; set; }
            public ProcessingStatus ProcessingStatus { get; set; }

            public bool Save() => _provider.Save(this) > 0;
        }
    }
}
