using System;
using System.ServiceModel;

namespace FTM.Services.Wcf
{
    /// <summary>
    /// The tree sync web service's contract (the old WCF service SyncServiceProxy calls): sync
    /// imports, exports and incremental syncs of a member tree, its attributes and media syncs.
    /// The channel itself is closed or aborted through IClientChannel.
    /// </summary>
    [ServiceContract(Namespace = "urn:service.treeapp.example/MultiSync")]
    public interface IMultiSyncService : IClientChannel
    {
        [OperationContract]
        AuthorizationType GetUploadAuthorization();

        [OperationContract]
        Guid FinalizeSyncImport(string fileId, string fileName, string projectName, string treeName, int treeRights, bool excludeFromSearch);

        [OperationContract]
        SyncStatus CheckSyncStatus(Guid syncId);

        [OperationContract]
        Guid BeginIncrementalSync(Guid syncId, string projectName);

        [OperationContract]
        Guid BeginFullIncrementalSync(Guid syncId, string projectName);

        [OperationContract]
        SyncStatus EndIncrementalSync(Guid syncId);

        [OperationContract]
        SyncStatus EndSyncImport(Guid syncId);

        [OperationContract]
        void FinalizeIncrementalValidate(string storeId, Guid syncId);

        [OperationContract]
        void FinalizeIncrementalSync(string storeId, string fileName, Guid syncId, Guid fileId);

        [OperationContract]
        string GetDownloadUrl(Guid syncId);

        [OperationContract]
        MemberTreeAttributes GetTreeAttributes(long treeId);

        [OperationContract]
        MemberTreeAttributes GetSyncAttributes(long treeId);

        [OperationContract]
        void AbortSync(Guid syncId);

        [OperationContract]
        MemberTreeAttributes[] ListMemberTrees();

        [OperationContract]
        Guid BeginSyncExport(long treeId, string treeName);

        [OperationContract]
        void EndSyncExport(Guid syncId);

        [OperationContract]
        void RemoveSync(Guid syncId, long treeId);

        [OperationContract]
        void RemoveTree(long treeId);

        [OperationContract]
        Guid FinalizeMediaSyncUpload(string fileId, string fileName, long treeId);

        [OperationContract]
        void EndMediaSync(Guid syncId);

        [OperationContract]
        int UpdateInterval();

        [OperationContract]
        void AuthorizeSync(SyncOperation operation);

        [OperationContract]
        Guid ResetSync(long treeId, DateTime lastSync);

        [OperationContract]
        void BeginExportIds(Guid syncId, string filename);

        [OperationContract]
        void CancelSync(Guid syncId);
    }
}
