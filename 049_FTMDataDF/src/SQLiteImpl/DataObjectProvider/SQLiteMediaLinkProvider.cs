namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Threading.Tasks;
    using FTM.Data.DF.DataObjectProvider;

    /// <summary>
    /// Storage for the MediaLink table: one row per link of a media file (MediaFileID) to an
    /// object (LinkID) of a table (LinkTableID), in FileOrder.
    /// </summary>
    internal class SQLiteMediaLinkProvider : SQLiteDataObjectProvider, IMediaLinkProvider
    {
        public SQLiteMediaLinkProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "MediaLink";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "LinkID", 0 },
                { "LinkTableID", 0 },
                { "MediaFileID", 0 },
                { "Private", 0 },
                { "FileOrder", 0 },
            };
        }

        /// <summary>
        /// Media files are committed first so links never point at unsaved rows.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.MediaFileProvider.Commit();
        }

        private const string IndirectlyLinkedToMasterSource =
            "FROM MediaLink ml JOIN Source s ON ml.LinkID = s.ID WHERE ml.LinkTableID = ? AND s.MasterSourceID = ?";

        public long GetNumberOfMediaIndirectlyLinkedToMasterSource(long masterSourceId, long sourceLinkTableID)
        {
            Commit();
            DatabaseManager.SourceProvider.Commit();
            return RunCountQueryWithAction("SELECT COUNT(DISTINCT ml.MediaFileID) " + IndirectlyLinkedToMasterSource, sourceLinkTableID, masterSourceId);
        }

        public bool HasMediaIndirectlyLinkedToMasterSource(long masterSourceId, long sourceLinkTableID)
        {
            return GetNumberOfMediaIndirectlyLinkedToMasterSource(masterSourceId, sourceLinkTableID) > 0;
        }

        /// <summary>
        /// The action gets LinkID, MediaFileID and LinkTableID of each link; the filter is SQL after
        /// WHERE with "?" parameters.
        /// </summary>
        public void ProcessMediaLinks(Action<long, long, int> action, string filter, params object[] parameters)
        {
            Commit();
            var query = $"SELECT LinkID, MediaFileID, LinkTableID FROM {TableName}";
            if (!string.IsNullOrEmpty(filter))
            {
                query += " WHERE " + filter;
            }
            RunQueryWithAction(r => action(r.GetInt64(0), r.GetInt64(1), r.GetInt32(2)), query, parameters);
        }

        public void ProcessUniqueMediaFileIDs(Action<long> action, string filter, params object[] parameters)
        {
            Commit();
            var query = $"SELECT DISTINCT MediaFileID FROM {TableName}";
            if (!string.IsNullOrEmpty(filter))
            {
                query += " WHERE " + filter;
            }
            RunQueryWithAction(r => action(r.GetInt64(0)), query, parameters);
        }

        private Task<IUpdatableSortedDataProvider> SortedByQuery(IEnumerable<SortDescriptor> sortDescriptions, string query, params object[] parameters)
        {
            Commit();
            DatabaseManager.SourceProvider.Commit();
            return SQLiteSortedByIdsView.Create(this, DatabaseManager, sortDescriptions, GetObjectIDsByQuery(query, parameters));
        }

        public Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, long mediaFileID, int linkTableID, bool isImageOnly = false)
        {
            if (!isImageOnly)
            {
                return SortedByQuery(sortDescriptions, $"SELECT ID FROM {TableName} WHERE MediaFileID = ? AND LinkTableID = ?", mediaFileID, linkTableID);
            }
            Commit();
            DatabaseManager.MediaFileProvider.Commit();
            var ids = new List<long>();
            RunQueryWithAction(r =>
            {
                if (FTM.Shared.ImageUtils.IsImage(r.IsDBNull(1) ? string.Empty : r.GetString(1)))
                {
                    ids.Add(r.GetInt64(0));
                }
            }, "SELECT ml.ID, mf.FileName FROM MediaLink ml JOIN MediaFile mf ON ml.MediaFileID = mf.ID WHERE ml.MediaFileID = ? AND ml.LinkTableID = ?", mediaFileID, linkTableID);
            return SQLiteSortedByIdsView.Create(this, DatabaseManager, sortDescriptions, ids);
        }

        public Task<IUpdatableSortedDataProvider> GetSortedAllMediaLinksLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, long objectID, long objectTableID, bool distinct = false)
        {
            // With distinct, only the first link of each media file to the object is kept.
            return SortedByQuery(sortDescriptions,
                distinct
                    ? $"SELECT MIN(ID) FROM {TableName} WHERE LinkID = ? AND LinkTableID = ? GROUP BY MediaFileID"
                    : $"SELECT ID FROM {TableName} WHERE LinkID = ? AND LinkTableID = ?",
                objectID, objectTableID);
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaLinksLinkedToMasterSource(IEnumerable<SortDescriptor> sortDescriptions, long masterSourceID)
        {
            return SortedByQuery(sortDescriptions,
                $"SELECT ID FROM {TableName} WHERE (LinkTableID = ? AND LinkID = ?) OR (LinkTableID = ? AND LinkID IN (SELECT ID FROM Source WHERE MasterSourceID = ?))",
                (long)TableIndexes.MasterSource, masterSourceID, (long)TableIndexes.Source, masterSourceID);
        }
    }
}
