using System;

namespace FTM.Data.StickyNotes
{
    /// <summary>
    /// The cloud copy's sticky-note service as the tree's note manager hears it: notes guests
    /// wrote or removed online, and changes of a person's note count.
    /// </summary>
    public interface IStickyNoteSyncServiceProvider
    {
        event EventHandler<StickyNotesChagedArgs> StickyNotesChaged;

        event EventHandler<StickyNotesCountChagedArgs> StickyNotesCountChaged;
    }
}
