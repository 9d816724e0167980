/*
 * Adapts the sync library's sticky note service to the data layer's provider interface by
 * forwarding both change events. Subscribing or unsubscribing here acts directly on the wrapped
 * service.
 */
using System;
using FTM.Data.StickyNotes;
using Sync.SMK.Services;

namespace FTM.TreeVault
{
    /// <summary>
    /// Provides implementation of  Sticky notes Sync Service Provider Interface 
    /// </summary>
    internal class StickyNoteSyncServiceProvider : Data.StickyNotes.IStickyNoteSyncServiceProvider
    {
        IStickyNoteSyncService _snSyncSrv;
        
        public StickyNoteSyncServiceProvider(global::Sync.SMK.Services.IStickyNoteSyncService snSyncSrv)
        {
            _snSyncSrv = snSyncSrv;
        }

        public event EventHandler<StickyNotesChagedArgs> StickyNotesChaged
        {
            // The handler is attached to the wrapped service itself, so removing it needs the same
            // delegate instance, and the sender it gets is whatever that service passes.
            add { _snSyncSrv.StickyNotesChaged += value; }
            remove { _snSyncSrv.StickyNotesChaged -= value; }
        }

        public event EventHandler<StickyNotesCountChagedArgs> StickyNotesCountChaged
        {
            add { _snSyncSrv.StickyNotesCountChaged += value; }
            remove { _snSyncSrv.StickyNotesCountChaged -= value; }
        }
    }
}
