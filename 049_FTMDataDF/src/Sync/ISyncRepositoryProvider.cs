using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Repository mappings use a long local id and a string online id.
    /// </summary>
    public interface ISyncRepositoryProvider : ISyncProvider
    {
        void AddRepository(long ftmId, string amtId, DateTime createDate, DateTime modifyDate);
        void AddRepository(long ftmId, string amtId, DateTime createDate, DateTime modifyDate, int mapState);

        /// <summary>
        /// A record still written by a bulk sync has a map state (IsTemplate); the sync clears it
        /// when it is done with the record.
        /// </summary>
        bool IsTemplate(string amtId);
        void SetIsTemplateToNull(string amtId);
        void ClearAllIsTeplate();
        void DeleteRepository(string amtId);
        string GetRepositoryAmtId(long ftmId);
        long GetRepositoryFtmId(string amtId);
        /// <summary>
        /// Returns every repository mapping with no filter.
        /// </summary>
        List<Repository> GetAllRepositories();
    }
}
