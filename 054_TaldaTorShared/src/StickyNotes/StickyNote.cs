using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A sticky note as the tree file holds it.
    /// </summary>
    public class StickyNote : IStickyNote
    {
        public int ID { get; set; }
        public string NoteID { get; set; }
        public int PersonID { get; set; }
        public string PersonName { get; set; }
        public string Text { get; set; }
        public string AuthorID { get; set; }
        public int? AuthorPersonID { get; set; }
        public string AuthorEmail { get; set; }
        public string Author { get; set; }
        public DateTime Date { get; set; }
        public bool IsLiked { get; set; }
        public StickyNoteProcessingStatus Status { get; set; }
        public bool IsDeleted { get; set; }
    }
}
