using System;
using System.Collections.Generic;

namespace TaldaTor.Shared
{
    /// <summary>
    /// The sticky notes of a person that were added (or changed) and those that were removed.
    /// </summary>
    public class StickyNotesUpdatedEventArgs : EventArgs
    {
        public int PersonID { get; set; }

        public List<IStickyNote> Added { get; set; }

        public List<int> DeletedIds { get; set; }
    }

    /// <summary>
    /// The number of sticky notes on a person changed.
    /// </summary>
    public class PersonStickyNoteCountChangedEventArgs : EventArgs
    {
        public PersonStickyNoteCountChangedEventArgs(int personID)
        {
            PersonID = personID;
        }

        public int PersonID { get; }
    }
}
