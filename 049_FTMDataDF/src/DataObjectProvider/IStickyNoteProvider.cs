using System.Collections.Generic;
using TaldaTor.Shared;

namespace FTM.Data.DF.DataObjectProvider
{
    /// <summary>
    /// Keeps the sticky notes of the tree file.
    /// </summary>
    public interface IStickyNoteProvider
    {
        /// <summary>
        /// Every note, deleted ones too.
        /// </summary>
        IList<IStickyNote> GetAll();

        /// <summary>
        /// Adds the note, or updates the one with the same online NoteID; returns its id in the file.
        /// </summary>
        int Save(IStickyNote note);

        /// <summary>
        /// Removes the note with this online id.
        /// </summary>
        void Remove(string noteId);
    }
}
