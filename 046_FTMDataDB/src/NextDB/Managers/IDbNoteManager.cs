using System;
using System.Collections.Generic;

using FTM.Data.DB;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// Manages the notes of the tree file.
    /// </summary>
    public interface IDbNoteManager : IDbDataManager<IDbNote>
    {
        IDbNote CreateNote(IDbDataObject dataObject);
        IDbNote CreateNote(IDbDataObject dataObject, string category);
        IList<IDbNote> GetNotes(IDbDataObject dataObject);
        /// <summary>
        /// The first note of the object whose category is the given one; with
        /// takeIntoAccountEmptyCategory a null or blank category matches notes without one.
        /// </summary>
        IDbNote GetFirstNoteWithCategory(IDbDataObject dataObject, string category, bool takeIntoAccountEmptyCategory);
        int GetNotesCount(IDbDataObject dataObject);
        event EventHandler<DataEventArgs> NoteSaved;
    }
}
