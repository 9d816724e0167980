// Stands in for the cloud-sync client's document service contracts (the online tree backup): the
// list of the account's trees on the server and each tree's sync and job status, reported by a web
// service that can't be had.
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

namespace Sync.SMK
{
    public enum CloudDocumentOperation
    {
        Created,
        Deleted
    }

    public interface ICloudStateReporter
    {
        event EventHandler UserChanged;

        event EventHandler ConnectedToServer;

        event EventHandler DisconnectedFromServer;
    }

    public interface IDocumentsCloudService
    {
        /// <summary>
        /// The account's trees; an answer younger than <paramref name="cachePeriod"/> may be reused.
        /// </summary>
        Task<IList<DocumentGetResponse>> GetListOfDocuments(TimeSpan cachePeriod, CancellationToken token = default);

        IDocumentCloudService GetDocument(string syncId);

        /// <summary>
        /// Deletes the account's tree on the server; with keepGuests its guests stay invited (to the
        /// tree that replaces it), and the sticky notes of resetPersonIds lose their person.
        /// </summary>
        Task DeleteDocument(string syncId, bool? keepGuests, IList<long> resetPersonIds, CancellationToken token = default);

        /// <summary>
        /// Whether the server would take a tree of these sizes; null when it does not say.
        /// </summary>
        Task<CannotCreateDocumentReason?> CanCreateDocument(long documentSize, long mediaSize, long totalRecordCount, CancellationToken token);

        /// <summary>
        /// Whether the server would take the tree of this storage and media folder.
        /// </summary>
        Task<CannotCreateDocumentReason> CanCreateDocument(object storage, string mediaDirectory, CancellationToken token);

        /// <summary>
        /// The size of the tree of this storage and media folder as the document limits count it.
        /// </summary>
        TreeSize CalculateTreeSize(object storage, string mediaDirectory);
    }

    public interface IDocumentCloudService
    {
        /// <summary>
        /// A sharing request on the tree was sent.
        /// </summary>
        event EventHandler SharingOperationExecuted;

        event EventHandler<TreeSharingOperationCompletedEventArgs> SharingOperationCompleted;

        Task<SyncStatusResponse> GetSyncStatus(TimeSpan cachePeriod, CancellationToken token);

        Task<DocumentStatusResponse> GetDocumentStatus(TimeSpan cachePeriod = default, CancellationToken token = default);

        /// <summary>
        /// The tree as the server describes it; an answer younger than cachePeriod may be reused.
        /// </summary>
        Task<DocumentGetResponse> GetModel(TimeSpan cachePeriod, CancellationToken token = default);

        /// <summary>
        /// How many guests the tree's owner invited.
        /// </summary>
        Task<int> GetInvitedGuestsCount(TimeSpan cachePeriod);
    }

    public class SyncStatusResponse
    {
        /// <summary>
        /// The version of the tree on the server.
        /// </summary>
        public string Version { get; set; }
    }

    public class DocumentStatusResponse
    {
        /// <summary>
        /// Whether the server still holds the tree.
        /// </summary>
        public bool Exists { get; set; }

        /// <summary>
        /// The jobs still open on the server for the tree.
        /// </summary>
        public List<JobStatusResponse> Jobs { get; set; } = new List<JobStatusResponse>();
    }

    public class JobStatusResponse
    {
        public enum StatusEnum
        {
            Open,
            Closed
        }

        public StatusEnum Status { get; set; }

        /// <summary>
        /// The tree version the job committed.
        /// </summary>
        public string CommitVersion { get; set; }
    }

    /// <summary>
    /// One tree of the account as the server describes it.
    /// </summary>
    public class DocumentGetResponse
    {
        public enum HomePersonSexEnum
        {
            U = 1,
            M = 2,
            F = 3
        }

        public string SyncId { get; set; }
        public string DocName { get; set; }
        public long FenberaTreeId { get; set; }
        public bool DatabaseAlreadyUploaded { get; set; }
        public int PersonsCount { get; set; }
        public int MediaCount { get; set; }
        public string HomePerson { get; set; }
        public HomePersonSexEnum HomePersonSex { get; set; }
        public string HomePersonPicture { get; set; }
        public string LastFileLocationURI { get; set; }
        public string LastMachine { get; set; }
        public bool IsModified { get; set; }
        public DateTime CreateDate { get; set; }
        public DateTime ModifyDate { get; set; }

        /// <summary>
        /// The server's clock when it answered.
        /// </summary>
        public DateTime ServerDate { get; set; }
        public int DBSize { get; set; }
        public int MediaSize { get; set; }

        /// <summary>
        /// The creation date moved from the server's clock to the client's, given the client's
        /// time of the answer.
        /// </summary>
        public DateTime GetCreateDateRelativeToClientTime(DateTime clientUtcTime)
        {
            return CreateDate + (clientUtcTime - ServerDate);
        }

        public DateTime GetModifyDateRelativeToClientTime(DateTime clientUtcTime)
        {
            return ModifyDate + (clientUtcTime - ServerDate);
        }
    }
}
