using System;
using System.Collections.Generic;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.Sync
{
    /// <summary>
    /// Manages the artifact map between the local IDs and the online tree.
    /// </summary>
    public interface ISyncArtifactProvider : ISyncProvider
    {
        /// <summary>
        /// ftmId is a string here, as in ISyncProvider's lookups.
        /// </summary>
        void AddArtifact(string ftmId, string amtId, long size, DateTime createDate, DateTime modifyDate);
        List<Artifact> GetAllArtifacts();
        bool UpdateArtifactFtmId(string currentFtmId, string newFtmId);
        void DeleteArtifact(string amtId);
    }
}
