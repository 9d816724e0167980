using System;
using System.Collections.Generic;
using System.Linq;
using Sync.BRATAVO.Model;

namespace FTM.Sync.Shared.API3
{
    /// <summary>
    /// The facts (and attributes) written into a people request under their local ids, so that the
    /// online ids the service answers with can be put back on them.
    /// </summary>
    public class DummyFactList
    {
        private readonly Dictionary<string, string> _amtIdByFtmId = new Dictionary<string, string>();

        public void Add(string ftmFactId)
        {
            if (!string.IsNullOrEmpty(ftmFactId) && !_amtIdByFtmId.ContainsKey(ftmFactId))
            {
                _amtIdByFtmId.Add(ftmFactId, null);
            }
        }

        /// <summary>
        /// Takes the online ids of the listed facts from the service's attribute map (local id to
        /// online id).
        /// </summary>
        public void FillAtmIds(IDictionary<string, string> attributeIdMap)
        {
            if (attributeIdMap == null)
            {
                return;
            }
            foreach (var ftmId in _amtIdByFtmId.Keys.ToList())
            {
                string amtId;
                if (attributeIdMap.TryGetValue(ftmId, out amtId))
                {
                    _amtIdByFtmId[ftmId] = amtId;
                }
            }
        }

        /// <summary>
        /// Null while the fact has no online id.
        /// </summary>
        public string GetAmtIdByFtmId(string ftmId)
        {
            string amtId;
            return ftmId != null && _amtIdByFtmId.TryGetValue(ftmId, out amtId) ? amtId : null;
        }

        /// <summary>
        /// The mapping of the facts that got online ids (local id to online id), as the uploader
        /// joins it into the updated facts.
        /// </summary>
        public Dictionary<string, string> FactMapping
        {
            get
            {
                return _amtIdByFtmId.Where(p => p.Value != null).ToDictionary(p => p.Key, p => p.Value);
            }
        }
    }
}
