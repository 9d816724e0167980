/*
 * Keeps history entry lists per entry type; an entry is addressed by its id together with its
 * type, and the service is disposable.
 */
using System;
using System.Collections.Generic;

namespace TaldaTor.Shared.Interfaces
{
    public interface IHistoryListService : IDisposable
    {
        void InitHistoryList();

        void PersistHistoryList();

        IList<HistoryEntry> GetHistoryList(HistoryEntryType type);

        void AddHistoryEntry(HistoryEntry entry);

        /// <summary>
        /// Removal and tooltip lookup both need the id and type.
        /// </summary>
        void RemoveHistoryEntry(int id, HistoryEntryType type);

        string RetrieveHistoryTooltip(int id, HistoryEntryType type);
    }
}
