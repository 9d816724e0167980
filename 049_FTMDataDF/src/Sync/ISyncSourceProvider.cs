using System;
using System.Collections.Generic;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Source mappings pair a long local id with a string online id.
    /// </summary>
    public interface ISyncSourceProvider : ISyncProvider
    {
        void AddSource(long ftmId, string amtId, DateTime createDate, DateTime modifyDate);
        void AddSource(long ftmId, string amtId, DateTime createDate, DateTime modifyDate, int mapState);

        /// <summary>
        /// Gives the mapping of this local id the online id and dates.
        /// </summary>
        void UpdateSourceByFTMID(long ftmId, string amtId, DateTime createDate, DateTime modifyDate);

        /// <summary>
        /// A record still written by a bulk sync has a map state (IsTemplate); the sync clears it
        /// when it is done with the record.
        /// </summary>
        bool IsTemplate(string amtId);
        void SetIsTemplateToNull(string amtId);
        void ClearAllIsTeplate();
        string GetSourceAmtId(long ftmId);
        long GetSourceFtmId(string amtId);
        List<Source> GetAllSources();
        /// <summary>
        /// Deletion is keyed only by the online id.
        /// </summary>
        void DeleteSource(string amtId);
    }
}
