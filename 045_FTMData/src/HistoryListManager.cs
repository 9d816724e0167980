using System;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Data
{
    /// <summary>
    /// The open tree's history lists (the people, places, media and sources lately visited), one
    /// per entry type, newest first. They are read from the tree file's history table by
    /// InitHistoryList and written back to it by PersistHistoryList.
    /// </summary>
    public class HistoryListManager : IHistoryListService
    {
        private readonly IDataService _dataService;
        private readonly Dictionary<HistoryEntryType, List<HistoryEntry>> _lists = new Dictionary<HistoryEntryType, List<HistoryEntry>>();

        public HistoryListManager(IDataService dataService)
        {
            _dataService = dataService;
        }

        public void InitHistoryList()
        {
            _lists.Clear();
            foreach (HistoryEntry entry in _dataService.GetAllHistory().OrderByDescending(e => e.Time))
                List(entry.Type).Add(entry);
        }

        public void PersistHistoryList()
        {
            _dataService.ClearHistory();
            foreach (HistoryEntry entry in _lists.Values.SelectMany(l => l))
                _dataService.CreateHistory(entry.ID, entry.Description, entry.Time, (int)entry.Type);
        }

        public IList<HistoryEntry> GetHistoryList(HistoryEntryType type)
        {
            return List(type).ToList();
        }

        /// <summary>
        /// A visited record moves to the top of its list; it appears there once.
        /// </summary>
        public void AddHistoryEntry(HistoryEntry entry)
        {
            if (entry == null)
                return;
            RemoveHistoryEntry(entry.ID, entry.Type);
            List(entry.Type).Insert(0, entry);
        }

        public void RemoveHistoryEntry(int id, HistoryEntryType type)
        {
            List(type).RemoveAll(e => e.ID == id);
        }

        /// <summary>
        /// The entry's description; empty when the list holds no such entry.
        /// </summary>
        public string RetrieveHistoryTooltip(int id, HistoryEntryType type)
        {
            return List(type).FirstOrDefault(e => e.ID == id)?.Description ?? string.Empty;
        }

        public void Dispose()
        {
            _lists.Clear();
        }

        private List<HistoryEntry> List(HistoryEntryType type)
        {
            List<HistoryEntry> list;
            if (!_lists.TryGetValue(type, out list))
                _lists[type] = list = new List<HistoryEntry>();
            return list;
        }
    }
}
