/*
 * Serves as the entry point to one tree database. It has one getter for each kind of data object
 * provider, such as persons, facts, media, sources, places and tags. It also exposes a read-only
 * flag, the sync manager and a way to begin transactions. It extends IExtDisposable, so holders
 * can check IsDisposed before asking for providers.
 */
using QDT = FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DF
{
#region Interface -> IDatabaseManager

  public interface IDatabaseManager : IExtDisposable
  {
    QDT.IPersonProvider GetPersonProvider();
    QDT.IFactProvider GetFactProvider();
    QDT.IMediaFileProvider GetMediaFileProvider();
    QDT.IMediaLinkProvider GetMediaLinkProvider();
    QDT.IChildProvider GetChildProvider();
    QDT.IRelationshipProvider GetRelationshipProvider();
    QDT.IPublicationProvider GetPublicationProvider();
    QDT.ISettingsProvider GetSettingsProvider();
    QDT.INoteProvider GetNoteProvider();
    QDT.IMasterSourceProvider GetMasterSourceProvider();
    QDT.ISourceProvider GetSourceProvider();
    QDT.ISourceLinkProvider GetSourceLinkProvider();
    QDT.IPlaceProvider GetPlaceProvider();
    QDT.IFactTypeProvider GetFactTypeProvider();
    QDT.IMediaFileBookmarkProvider GetMediaFileBookmarkProvider();
    QDT.ITaskProvider GetTaskProvider();
    QDT.ICategoryProvider GetCategoryProvider();
    QDT.ICategoryLinkProvider GetCategoryLinkProvider();
    QDT.IHistoryListProvider GetHistoryListProvider();
    QDT.IRepositoryProvider GetRepositoryProvider();
    QDT.IWebLinkProvider GetWebLinkProvider();
    QDT.IDeletedProvider GetDeletedProvider();
    QDT.IPersonExternalProvider GetPersonExternalProvider();
    QDT.IPersonGroupProvider GetPersonGroupProvider();
    QDT.IFamilySearchHintProvider GetFamilySearchHintProvider();
    QDT.IStickyNoteProvider GetStickyNoteProvider();
    QDT.ISyncProvider GetSyncProvider();

    /// <summary>
    /// The tree's cloud-copy journal (its sync provider); null when the provider keeps none.
    /// </summary>
    QDT.Journal.ITreeVaultJournalProvider GetTreeVaultJournalProvider();

    /// <summary>
    /// The tree's media files as the cloud copy sees them.
    /// </summary>
    QDT.ICloudMediaProvider GetCloudMediaProvider();
    bool IsReadOnly { get; }
    Sync.SyncManager SyncManager { get; }
    /// <summary>
    /// Starts a transaction and returns it as a Utils.IDQTransaction.
    /// </summary>
    Utils.IDQTransaction BeginTransaction();
  }

#endregion
}
