using System;

namespace TaldaTor.Shared
{
    /// <summary>
    /// A sticky note a guest of the shared tree left on a person (or on no person): its text, its
    /// author and how far the tree owner has dealt with it.
    /// </summary>
    public interface IStickyNote
    {
        /// <summary>
        /// The note's id in the tree file.
        /// </summary>
        int ID { get; }

        /// <summary>
        /// The note's id online.
        /// </summary>
        string NoteID { get; }

        /// <summary>
        /// The person the note is on; 0 for a note on no person of the tree.
        /// </summary>
        int PersonID { get; }

        /// <summary>
        /// The name of the person as the note's author wrote it.
        /// </summary>
        string PersonName { get; }

        string Text { get; }

        string AuthorID { get; }

        int? AuthorPersonID { get; }

        string AuthorEmail { get; }

        /// <summary>
        /// The author's name as the note gives it.
        /// </summary>
        string Author { get; }

        DateTime Date { get; }

        bool IsLiked { get; }

        StickyNoteProcessingStatus Status { get; set; }

        bool IsDeleted { get; set; }
    }
}
