using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Maps local fact ids to online fact ids, with deletes keyed by either side.
    /// </summary>
    public interface ISyncFactProvider : ISyncProvider
    {
        string GetFactAmtId(string ftmId);
        System.Threading.Tasks.Task<string> GetFactAmtIdAsync(string ftmId);
        string GetFactFtmId(string amtId);

        /// <summary>
        /// The local id of the fact of this online id and owner; null when there is none.
        /// </summary>
        string GetFactFtmId(string amtId, long ownerId);

        /// <summary>
        /// Every local id mapped to the online id (a shared fact has one per person).
        /// </summary>
        List<string> GetFactFtmIds(string amtId);
        Fact GetFactForAmtId(string amtId, long ownerId);
        List<Fact> GetFactsForOwner(long ownerId);
        System.Threading.Tasks.Task<List<Fact>> GetFactsForOwnerAsync(long ownerId);

        void DeleteFactByAmtID(string amtID);
        void DeleteFactByFtmID(string ftmID);
        void DeleteFactByFactID(long factId);
        void DeleteFactsForPerson(long ownerId);

        /// <summary>
        /// Takes an int while other fact ids are long or string, so callers must narrow the value.
        /// </summary>
        List<string> GetFactAmtIdByFtmFactId(int ftmFactId);
        Fact GetFactForAmtId(string amtId);

        bool UpdateFactWithBadFtmId(string ftmId, string amtId, long ownerId, DateTime newCreateDate, DateTime newModifyDate);
        void AddFact(string ftmId, string amtId, long ownerId, DateTime createDate, DateTime modifyDate);
        void AddFact(string ftmId, string amtId, long ownerId, DateTime createDate, DateTime modifyDate, int mapState);

        /// <summary>
        /// A fact of this online id and owner still written by a bulk sync (a template).
        /// </summary>
        bool IsTemplate(string amtId, long ownerId);
        void SetFactIsTemplateToNullByOwner(long ownerId);
        void ClearAllIsTeplate();
        /// <summary>
        /// Temporary owner index for bulk owner lookups; create it before heavy passes and drop it
        /// afterwards.
        /// </summary>
        void CreateTemporaryIndexForOwnerId();
        void DeleteTemporaryIndexForOwnerId();
        void DropTemporaryIndexForOwnerId();
    }
}
