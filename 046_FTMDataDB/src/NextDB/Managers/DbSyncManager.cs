using FTM.Data.DF.DataObjectProvider;
using FTM.Shared;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The tree file's own map of local media ids to online artifact ids, read and written through
    /// the file's sync provider (FTMController hands it to EntitySyncManager for the times no sync
    /// engine is open).
    /// </summary>
    public class DbSyncManager : IDbSyncManager
    {
        private readonly IFtmDatabaseNext _database;
        private readonly ISyncProvider _provider;

        public DbSyncManager(IFtmDatabaseNext database, ISyncProvider provider)
        {
            _database = database;
            _provider = provider;
        }

        public bool IsSyncDataAvailable
        {
            get { return _provider != null && _provider.IsSyncDataAvailable; }
        }

        public bool ChangeFtmIdInArtifactMap(int currentFtmId, int newFtmId)
        {
            return _provider != null && _provider.ChangeFtmIdInArtifactMap(currentFtmId, newFtmId);
        }

        public bool IsMediaPresentInArtifactMap(int ftmId)
        {
            return _provider != null && _provider.IsMediaPresentInArtifactMap(ftmId);
        }

        public string GetArtifactAmtIdByFtmId(int ftmId)
        {
            return _provider?.GetArtifactAmtIdByFtmId(ftmId);
        }

        public void RemoveAllReferencesFromArtifactRef(string amtId)
        {
            _provider?.RemoveAllReferencesFromArtifactRef(amtId);
        }

        /// <summary>
        /// The provider reports its failures by throwing, so there is nothing to hand on.
        /// </summary>
        public void SetExceptionNotifyee(IExceptionNotifyee notifyee)
        {
        }
    }
}
