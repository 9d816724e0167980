/*
 * Central access point that hands out the journal, three database queues and one provider per data
 * type. It is disposed through IExtDisposable.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;

namespace FTM.Data.DF.SQLiteImpl
{
    public interface ISQLiteDatabaseManager : IExtDisposable
    {
        ISQLiteJournalProvider JournalProvider { get; }
        /// <summary>
        /// DatabaseQueue, LongOperationsDatabaseQueue and AsyncPurposeDatabaseQueue are separate
        /// properties of the same type, each disposable on its own.
        /// </summary>
        IDatabaseQueue DatabaseQueue { get; }
        IDatabaseQueue LongOperationsDatabaseQueue { get; }
        IDatabaseQueue AsyncPurposeDatabaseQueue { get; }

        ICategoryLinkProvider CategoryLinkProvider { get; }
        ICategoryProvider CategoryProvider { get; }
        
        IMediaLinkProvider MediaLinkProvider { get; }
        
        ISourceProvider SourceProvider { get; }
        IMasterSourceProvider MasterSourceProvider { get; }
        IRepositoryProvider RepositoryProvider { get; }

        ISourceLinkProvider SourceLinkProvider { get; }

        /// <summary>
        /// Providers are exposed by interface, so callers reach table-specific queries without the
        /// SQLite classes.
        /// </summary>
        IFactProvider FactProvider { get; }
        IRelationshipProvider RelationshipProvider { get; }
        IPersonProvider PersonProvider { get; }
        IPlaceProvider PlaceProvider { get; }
        IWebLinkProvider WebLinkProvider { get; }

        IFactTypeProvider FactTypeProvider { get; }
        IMediaFileProvider MediaFileProvider { get; }
        IChildProvider ChildProvider { get; }
    }
}
