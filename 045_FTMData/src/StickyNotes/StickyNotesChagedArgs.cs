using System;
using System.Collections.Generic;
using TaldaTor.Shared;

namespace FTM.Data.StickyNotes
{
    /// <summary>
    /// Sticky notes that came from the cloud copy (new or changed) and the online ids of those
    /// removed there.
    /// </summary>
    public class StickyNotesChagedArgs : EventArgs
    {
        public IList<IStickyNote> Notes { get; set; } = new List<IStickyNote>();

        public IList<string> DeletedNoteIds { get; set; } = new List<string>();
    }

    /// <summary>
    /// The number of sticky notes on a person changed in the cloud copy.
    /// </summary>
    public class StickyNotesCountChagedArgs : EventArgs
    {
        public int PersonID { get; set; }
    }
}
