using System;
using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO;
using Sync.BRATAVO.JSON;
using Sync.BRATAVO.Model;
using TaldaTor.Shared.Interfaces;

namespace FTM.Sync.Manager
{
    /// <summary>
    /// Finds in a downloaded tree the repeats an interrupted upload left online: the upload marks
    /// each name, sex and event it creates with "~FTMID_{local fact id}_{sync id}", and when its
    /// answer was lost the next upload created the item again. Of the items carrying one marker of
    /// this client, the one the sync table maps the local fact to (else the first created) stays;
    /// the others are listed for the next upload to delete.
    /// </summary>
    internal class IncrementalRecover
    {
        private readonly SyncManager _syncManager;

        public IncrementalRecover(SyncManager syncManager, IDataService dataService)
        {
            _syncManager = syncManager;
        }

        public InstumentalDeleteMaps Recovering(API3DownloadTreeResponse response)
        {
            var maps = new InstumentalDeleteMaps();
            string syncId = _syncManager.GetSettings()?.FTMSyncID;
            if (string.IsNullOrEmpty(syncId) || response?.PersonsCollection == null)
            {
                return maps;
            }

            foreach (Person person in response.PersonsCollection)
            {
                if (person?.Gid == null)
                {
                    continue;
                }
                AddRepeats(person.Gid, person.Events, syncId, maps.EventList);
                AddRepeats(person.Gid, person.Names, syncId, maps.NameList);
                AddRepeats(person.Gid, person.Genders, syncId, maps.GenderList);
            }
            return maps;
        }

        private void AddRepeats<T>(Gid personGid, List<T> attributes, string syncId, List<(Gid, string)> deleteList) where T : AttributeBase
        {
            if (attributes == null)
            {
                return;
            }
            string suffix = "_" + syncId;
            var groups = attributes
                .Where(a => !string.IsNullOrEmpty(a.Id) && a.P != null && a.P.StartsWith("~FTMID_") && a.P.EndsWith(suffix))
                .GroupBy(a => a.P.Substring("~FTMID_".Length, a.P.Length - "~FTMID_".Length - suffix.Length))
                .Where(g => g.Count() > 1);
            foreach (var group in groups)
            {
                string mappedAmtId = _syncManager.GetFactAmtId(group.Key);
                T kept = group.FirstOrDefault(a => a.Id == mappedAmtId)
                         ?? group.OrderBy(a => a.Cd ?? DateTime.MaxValue).First();
                foreach (T repeat in group.Where(a => !ReferenceEquals(a, kept)))
                {
                    deleteList.Add((personGid, repeat.Id));
                }
            }
        }
    }
}
