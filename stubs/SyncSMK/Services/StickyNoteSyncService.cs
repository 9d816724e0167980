// Stands in for the cloud-sync client's sticky-note sync service (the notes guests write on the
// online copy of a tree), a web service that can't be had: only the events the shell listens to.
using System;
using FTM.Data.StickyNotes;

namespace Sync.SMK.Services
{
    public interface IStickyNoteSyncService
    {
        /// <summary>
        /// Notes came from the cloud copy or were removed there.
        /// </summary>
        event EventHandler<StickyNotesChagedArgs> StickyNotesChaged;

        /// <summary>
        /// The number of notes on a person changed in the cloud copy.
        /// </summary>
        event EventHandler<StickyNotesCountChagedArgs> StickyNotesCountChaged;

        /// <summary>
        /// Sends a note changed here (liked, viewed, restored) to the cloud copy.
        /// </summary>
        void ScheduleUpdateStickyNote(TaldaTor.Shared.IStickyNote note, bool immediately);

        /// <summary>
        /// Asks the cloud copy for new notes when the Connect workspace opens.
        /// </summary>
        System.Threading.Tasks.Task ConnectWSActivateAsync();
    }
}
