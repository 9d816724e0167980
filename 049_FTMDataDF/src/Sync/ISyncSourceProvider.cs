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
        string GetSourceAmtId(long ftmId);
        long GetSourceFtmId(string amtId);
        List<Source> GetAllSources();
        /// <summary>
        /// Deletion is keyed only by the online id.
        /// </summary>
        void DeleteSource(string amtId);
    }
}
