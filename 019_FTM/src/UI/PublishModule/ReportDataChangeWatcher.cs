/*
 * Holds a fixed snapshot of which persons, sources and media changed or were added, and whether
 * master sources or notes changed, for report code to query. Changed items are tracked by id
 * collections that the per-id methods search. Additions and master source and note changes are
 * single flags.
 */
using System.Collections.Generic;
using System.Linq;
using FTM.Data;

namespace FTM.UI.PublishModule
{
    internal class ReportDataChangeWatcher : IReportDataChangeWatcher
    {
        private readonly IReadOnlyCollection<int> _changedPersonIds;
        private readonly bool _personAdded;
        private readonly IReadOnlyCollection<int> _changedSourceIds;
        private readonly bool _sourceAdded;
        private readonly IReadOnlyCollection<int> _changedMediaIds;
        private readonly bool _mediaAdded;
        private readonly bool _masterSourcesChanged;
        private readonly bool _notesChanged;

        /// <summary>
        /// Counts only changes, not additions, so a watcher whose only true values are the added
        /// flags still reports IsEmpty.
        /// </summary>
        public bool IsEmpty => !HasChangedPerson && !HasChangedMasterSource && !HasChangedSource && !HasChangedMedia && !HasChangedNote;
        public bool HasNewPerson => _personAdded;
        public bool HasChangedPerson => _changedPersonIds.Count > 0;
        public bool HasNewSource => _sourceAdded;

        public bool HasChangedMasterSource => _masterSourcesChanged;

        public bool HasChangedSource => _changedSourceIds.Count > 0;

        public bool HasNewMedia => _mediaAdded;
        public bool HasChangedMedia => _changedMediaIds.Count > 0;

        public bool HasChangedNote => _notesChanged;

        /// <summary>
        /// None of the three id collections may be null, since the Has and Did members read them
        /// directly; they are stored by reference as given.
        /// </summary>
        internal ReportDataChangeWatcher(IReadOnlyCollection<int> changedPersonIds, bool personAdded,
            IReadOnlyCollection<int> changedSourceIds, bool sourceAdded,
            IReadOnlyCollection<int> changedMediaIds, bool mediaAdded,
            bool masterSourcesChanged, bool notesChanged)
        {
            _changedPersonIds = changedPersonIds;
            _personAdded = personAdded;
            _changedSourceIds = changedSourceIds;
            _sourceAdded = sourceAdded;
            _changedMediaIds = changedMediaIds;
            _mediaAdded = mediaAdded;
            _masterSourcesChanged = masterSourcesChanged;
            _notesChanged = notesChanged;
        }

        public bool DidPersonChanged(int personId)
        {
            // Uses LINQ Contains; with changed person ids {3, 7}, passing 7 returns true and
            // passing 5 returns false.
            return _changedPersonIds.Contains(personId);
        }

        public bool DidSourceChanged(int sourceId)
        {
            return _changedSourceIds.Contains(sourceId);
        }

        public bool DidMediaChanged(int mediaId)
        {
            return _changedMediaIds.Contains(mediaId);
        }


    }
}
