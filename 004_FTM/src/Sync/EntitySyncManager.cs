/*
 * Routes artifact-map lookups and updates either to a SyncManager, when one was supplied, or else
 * to the wrapped IDbSyncManager. Each entity method checks _syncMgr first. The SyncManager path
 * takes FTM ids as strings, so integer ids are converted with ToString before the call.
 * IsSyncDataAvailable and SetExceptionNotifyee go to the wrapped manager whatever _syncMgr holds.
 */
using FTM.Data.DB.SQLite;
using FTM.Data.NextDB.Managers;
using FTM.Shared;
using FTM.Sync.Manager;

namespace FTM.Sync
{
    internal class EntitySyncManager : IDbSyncManager
    {
        #region Member Variables

        /// <summary>
        /// When non-null, this takes precedence over _dbSyncManager in the four artifact-map
        /// methods.
        /// </summary>
        SyncManager _syncMgr = null;
        /// <summary>
        /// Fallback for the artifact-map methods, and the only target of IsSyncDataAvailable and
        /// SetExceptionNotifyee.
        /// </summary>
        IDbSyncManager _dbSyncManager = null;

        #endregion

        #region Constructor

        /// <summary>
        /// Passing null for syncMgr makes every entity method delegate to dbSyncManager.
        /// </summary>
        public EntitySyncManager(SyncManager syncMgr, IDbSyncManager dbSyncManager)
        {
            _syncMgr = syncMgr;
            _dbSyncManager = dbSyncManager;
        }

        #endregion

        public bool IsSyncDataAvailable
        {
            get
            {
                return _dbSyncManager.IsSyncDataAvailable;
            }
        }

        /* Entity related Methods [START] */

        public bool ChangeFtmIdInArtifactMap(int currentFtmId, int newFtmId)
        {
            bool retVal = false;

            if (_syncMgr != null)
            {
                retVal = _syncMgr.UpdateArtifactFtmId(currentFtmId.ToString(), newFtmId.ToString());
            }
            else
            {
                retVal = _dbSyncManager.ChangeFtmIdInArtifactMap(currentFtmId, newFtmId);
            }

            return retVal;
        }

        public bool IsMediaPresentInArtifactMap(int ftmId)
        {
            if (_syncMgr != null)
            {
                // Presence is inferred from the mapped AMT id: a null or empty id counts as not
                // present, so an unmapped id such as 42 yields false.
                return !string.IsNullOrEmpty(_syncMgr.GetArtifactAmtIdByFtmId(ftmId.ToString()));
            }
            else
            {
                return _dbSyncManager.IsMediaPresentInArtifactMap(ftmId);
            }
        }

        public string GetArtifactAmtIdByFtmId(int ftmId)
        {
            if (_syncMgr != null)
            {
                return _syncMgr.GetArtifactAmtIdByFtmId(ftmId.ToString());
            }
            else
            {
                return _dbSyncManager.GetArtifactAmtIdByFtmId(ftmId);
            }
        }

        public void RemoveAllReferencesFromArtifactRef(string amtId)
        {
            if (_syncMgr != null)
            {
                _syncMgr.DeleteArtifactReferences(amtId);
            }
            else
            {
                _dbSyncManager.RemoveAllReferencesFromArtifactRef(amtId);
            }
        }

        /* Entity related Methods [END] */

        public void SetExceptionNotifyee(IExceptionNotifyee notifyee)
        {
            // The null-conditional makes this a no-op when no database sync manager was given.
            _dbSyncManager?.SetExceptionNotifyee(notifyee);
        }
    }
}
