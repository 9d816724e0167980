using System;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.DB;
using FTM.Data.DF.DataObjectProvider.Journal;
using FTM.Data.NextDB;
using FTM.UI.PlanModule.SearchManager.Interfaces;

namespace FTM.UI.PlanModule.SearchManager.DbInfoReader
{
    /// <summary>
    /// Reads what a tree file keeps of its cloud backup without opening the tree (the original
    /// file watcher compares it with the backup): the tree-vault journal's sync id, the version
    /// last merged to the cloud and the pending job. Not ok when the file cannot be read or keeps
    /// no journal.
    /// </summary>
    public class ProviderDB
    {
        public Task<(ILocalTreeVaultTreeInfoModel, bool)> LoadTreeVaultTreeInfo(string filePath, CancellationToken ct)
        {
            return Task.Run(() =>
            {
                DbProviderFactory factory = DbProviderFactory.GetFactoryForFile(filePath);
                if (factory == null)
                    return ((ILocalTreeVaultTreeInfoModel)null, false);
                IFtmFileDatabase storage = factory.CreateReadonlyFastStorageProvider(filePath);
                try
                {
                    if (!storage.Open(true))
                        return (null, false);
                    var journal = storage.IDatabaseManager().GetSyncProvider() as ITreeVaultJournalProvider;
                    if (journal == null)
                        return (null, false);
                    return (new TreeVaultTreeInfo(journal.GuidToServerString(journal.SyncId), journal.VersionMergedToCloud, journal.PendingJobId), true);
                }
                catch (Exception ex) when (!(ex is OperationCanceledException))
                {
                    return (null, false);
                }
                finally
                {
                    storage.Close();
                }
            }, ct);
        }

        private class TreeVaultTreeInfo : ILocalTreeVaultTreeInfoModel
        {
            public TreeVaultTreeInfo(string syncId, string versionMergedToTreeVault, string pendingJobId)
            {
                SyncId = syncId;
                VersionMergedToTreeVault = versionMergedToTreeVault;
                PendingJobId = pendingJobId;
            }

            public string SyncId { get; }
            public string VersionMergedToTreeVault { get; }
            public string PendingJobId { get; }
        }
    }
}
