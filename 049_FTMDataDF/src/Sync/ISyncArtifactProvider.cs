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

        /// <summary>
        /// Adds the mapping with the media's data (see DataObjects.Artifact).
        /// </summary>
        void AddArtifact(string ftmId, string amtId, long size, long? wid, string caption, string date, string description, long? amtWidth, long? amtHeight, DateTime createDate, DateTime modifyDate);

        /// <summary>
        /// Gives the mapping of this local id a new online id and the media's data.
        /// </summary>
        void UpdateArtifactAmtIDForClientID(string ftmId, string amtId, long size, long? wid, string caption, string date, string description, long? amtWidth, long? amtHeight, DateTime createDate, DateTime modifyDate);
        void UpdateArtifactDataUsingAMTID(string amtId, string caption, string date, string description, long? wid);
        void UpdateArtifactDataByAmtIDWithHeightAndHeight(string amtId, long width, long height);
        Artifact GetArtifactsByAmtID(string amtId);
        long? GetArtifactWatermarkIDByFtmID(string ftmId);

        /// <summary>
        /// The local id, watermark id and caption mapped to the online id; null when unmapped.
        /// </summary>
        Tuple<string, long?, string> GetItemFtmIdWithWID(string amtId);
        List<Artifact> GetAllArtifacts();
        bool UpdateArtifactFtmId(string currentFtmId, string newFtmId);
        void DeleteArtifact(string amtId);
    }
}
