using FTM.Shared;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The map of local record ids to online artifact ids that media sync keeps.
    /// </summary>
    public interface IDbSyncManager
    {
        bool IsSyncDataAvailable { get; }

        bool ChangeFtmIdInArtifactMap(int currentFtmId, int newFtmId);

        bool IsMediaPresentInArtifactMap(int ftmId);

        /// <summary>
        /// Null or empty when the id is not mapped.
        /// </summary>
        string GetArtifactAmtIdByFtmId(int ftmId);

        void RemoveAllReferencesFromArtifactRef(string amtId);

        void SetExceptionNotifyee(IExceptionNotifyee notifyee);
    }
}
