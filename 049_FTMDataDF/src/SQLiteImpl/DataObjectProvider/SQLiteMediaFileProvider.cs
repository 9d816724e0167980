namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.IO;
    using System.Linq;
    using System.Threading.Tasks;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.DataObjects;
    using FTM.Shared;

    /// <summary>
    /// Storage for the MediaFile table. Links to other objects live in MediaLink (LinkID,
    /// LinkTableID, MediaFileID), tags in TagLink; photos and stories are told apart by the file
    /// extension, as ImageUtils does.
    /// </summary>
    internal class SQLiteMediaFileProvider : SQLiteDataObjectProvider, IMediaFileProvider, ICloudMediaProvider
    {
        public SQLiteMediaFileProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "MediaFile";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "FileName", "" },
                { "IsPrivate", 0 },
            };
        }

        /// <summary>
        /// IDs of the objects of one link table that hold a given media file. {0} is the object
        /// table, or a derived table followed by "as"; the parameters are the link table ID and
        /// the media file ID.
        /// </summary>
        public static string GetQuery_GetLinkTableObjectIDsWhichContainsMedia()
        {
            return "SELECT DISTINCT o.ID FROM {0} o JOIN MediaLink ml ON ml.LinkID = o.ID AND ml.LinkTableID = ? WHERE ml.MediaFileID = ?";
        }

        private void CommitLinks()
        {
            Commit();
            DatabaseManager.MediaLinkProvider.Commit();
        }

        public IList<IDataObject> GetMediaFilesLinkedToObject(long objectID, int linkTableID)
        {
            CommitLinks();
            return GetObjectsByQuery("SELECT mf.* FROM MediaLink ml JOIN MediaFile mf ON ml.MediaFileID = mf.ID WHERE ml.LinkID = ? AND ml.LinkTableID = ? ORDER BY ml.FileOrder", objectID, linkTableID);
        }

        public IList<long> GetMediaFilesIdsLinkedToObject(long objectID, int linkTableID, bool includePrivate)
        {
            CommitLinks();
            var query = "SELECT mf.ID FROM MediaLink ml JOIN MediaFile mf ON ml.MediaFileID = mf.ID WHERE ml.LinkID = ? AND ml.LinkTableID = ?";
            if (!includePrivate)
            {
                query += " AND IFNULL(mf.IsPrivate, 0) = 0";
            }
            return GetObjectIDsByQuery(query + " ORDER BY ml.FileOrder", objectID, linkTableID);
        }

        public long GetCountOfAllMediaLinkedToObject(long objectID, long objectTableID)
        {
            CommitLinks();
            return RunCountQueryWithAction("SELECT COUNT(DISTINCT MediaFileID) FROM MediaLink WHERE LinkID = ? AND LinkTableID = ?", objectID, objectTableID);
        }

        public IList<long> GetLinkTableObjectIDsWhichContainsMedia(long mediaFileID, int linkTableID)
        {
            CommitLinks();
            var tableName = TableAndIndexAssociativity.GetTableName((TableIndexes)linkTableID);
            return GetObjectIDsByQuery(string.Format(GetQuery_GetLinkTableObjectIDsWhichContainsMedia(), tableName), linkTableID, mediaFileID);
        }

        public IList<long> GetAllIDs()
        {
            return GetObjectIDsByQuery($"SELECT ID FROM {TableName}") ?? new List<long>();
        }

        public IList<long> GetAllExistedNotEmptyMediaIDs(string mediaDirectory, CloudMediaType types, CloudMediaState state)
        {
            return CloudMedia(mediaDirectory, types, state)
                .Where(m => File.Exists(m.Item2) && new FileInfo(m.Item2).Length > 0)
                .Select(m => m.Item1).ToList();
        }

        public IList<Tuple<long, bool>> GetAllMediaExistanceInfo(string mediaDirectory, CloudMediaType types, CloudMediaState state)
        {
            return CloudMedia(mediaDirectory, types, state)
                .Select(m => Tuple.Create(m.Item1, File.Exists(m.Item2))).ToList();
        }

        /// <summary>
        /// The media files (id, full path) of these types in this state. The tree file keeps no
        /// record of what the cloud copy holds, so every media file stands as not yet synced.
        /// </summary>
        private IEnumerable<Tuple<long, string>> CloudMedia(string mediaDirectory, CloudMediaType types, CloudMediaState state)
        {
            if (state != CloudMediaState.UnSynced)
            {
                return Enumerable.Empty<Tuple<long, string>>();
            }
            Commit();
            return ProcessQuery(r => Tuple.Create(r.GetInt64(0), r.IsDBNull(1) ? string.Empty : r.GetString(1)),
                    $"SELECT ID, FileName FROM {TableName} WHERE IFNULL(IsFolder, 0) = 0")
                .Select(m => Tuple.Create(m.Item1, string.IsNullOrEmpty(mediaDirectory) || Path.IsPathRooted(m.Item2) ? m.Item2 : Path.Combine(mediaDirectory, m.Item2)))
                .Where(m => (CloudType(m.Item2) & types) != 0);
        }

        private static CloudMediaType CloudType(string fileName)
        {
            if (ImageUtils.IsImage(fileName))
            {
                return CloudMediaType.Images | CloudMediaType.SmallImages;
            }
            return ImageUtils.IsVideo(fileName) ? CloudMediaType.Videos : CloudMediaType.Other;
        }

        public IList<Tuple<long, string, string>> GetMediaInfoForSpellCheck()
        {
            Commit();
            return ProcessQuery(r => new Tuple<long, string, string>(r.GetInt64(0), r.IsDBNull(1) ? null : r.GetString(1), r.IsDBNull(2) ? null : r.GetString(2)),
                $"SELECT ID, FileCaption, FileDescription FROM {TableName} WHERE FileCaption IS NOT NULL OR FileDescription IS NOT NULL");
        }

        /// <summary>
        /// IDs of the media among the query's rows (ID, FileName) whose file passes the check.
        /// </summary>
        private IList<long> IdsWhereFile(Func<string, bool> check, string query, params object[] parameters)
        {
            CommitLinks();
            return ProcessQuery(r => new Tuple<long, string>(r.GetInt64(0), r.IsDBNull(1) ? string.Empty : r.GetString(1)), query, parameters)
                .Where(t => check(t.Item2)).Select(t => t.Item1).ToList();
        }

        private IList<long> IdsByQuery(string query, params object[] parameters)
        {
            CommitLinks();
            DatabaseManager.CategoryLinkProvider.Commit();
            DatabaseManager.SourceProvider.Commit();
            return GetObjectIDsByQuery(query, parameters);
        }

        private Task<IUpdatableSortedDataProvider> Sorted(IEnumerable<SortDescriptor> sortDescriptions, IList<long> ids)
        {
            return SQLiteSortedByIdsView.Create(this, DatabaseManager, sortDescriptions, ids);
        }

        private static bool Any(string fileName) => true;

        public Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, bool isImageOnly)
        {
            if (!isImageOnly)
            {
                return GetSorted(sortDescriptions);
            }
            return Sorted(sortDescriptions, IdsWhereFile(ImageUtils.IsImage, $"SELECT ID, FileName FROM {TableName}"));
        }

        public Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions, long mediaFileID, int linkTableID, bool isImageOnly = false)
        {
            return Sorted(sortDescriptions, IdsWhereFile(isImageOnly ? (Func<string, bool>)ImageUtils.IsImage : Any,
                "SELECT mf.ID, mf.FileName FROM MediaLink ml JOIN MediaFile mf ON ml.MediaFileID = mf.ID WHERE ml.LinkID = ? AND ml.LinkTableID = ?", mediaFileID, linkTableID));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedPhotosMedia(IEnumerable<SortDescriptor> sortDescriptions)
        {
            return Sorted(sortDescriptions, IdsWhereFile(ImageUtils.IsImage, $"SELECT ID, FileName FROM {TableName}"));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedStoriesMedia(IEnumerable<SortDescriptor> sortDescriptions)
        {
            return Sorted(sortDescriptions, IdsWhereFile(ImageUtils.IsStory, $"SELECT ID, FileName FROM {TableName}"));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedPhotosMediaLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, int objectID, int objectTableID)
        {
            return GetSorted(sortDescriptions, objectID, objectTableID, true);
        }

        public Task<IUpdatableSortedDataProvider> GetSortedStoriesMediaLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, int objectID, int objectTableID)
        {
            return Sorted(sortDescriptions, IdsWhereFile(ImageUtils.IsStory,
                "SELECT mf.ID, mf.FileName FROM MediaLink ml JOIN MediaFile mf ON ml.MediaFileID = mf.ID WHERE ml.LinkID = ? AND ml.LinkTableID = ?", objectID, objectTableID));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaLinkedToTag(IEnumerable<SortDescriptor> sortDescriptions, long tagID, bool isImageOnly)
        {
            DatabaseManager.CategoryLinkProvider.Commit();
            return Sorted(sortDescriptions, IdsWhereFile(isImageOnly ? (Func<string, bool>)ImageUtils.IsImage : Any,
                "SELECT mf.ID, mf.FileName FROM TagLink tl JOIN MediaFile mf ON tl.LinkID = mf.ID WHERE tl.LinkTableID = ? AND tl.TagID = ?", (long)TableIndexes.MediaFile, tagID));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaWithTagAndLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, long tagID, int objectID, int objectTableID, bool isImageOnly)
        {
            DatabaseManager.CategoryLinkProvider.Commit();
            return Sorted(sortDescriptions, IdsWhereFile(isImageOnly ? (Func<string, bool>)ImageUtils.IsImage : Any,
                "SELECT DISTINCT mf.ID, mf.FileName FROM TagLink tl JOIN MediaFile mf ON tl.LinkID = mf.ID JOIN MediaLink ml ON ml.MediaFileID = mf.ID " +
                "WHERE tl.LinkTableID = ? AND tl.TagID = ? AND ml.LinkID = ? AND ml.LinkTableID = ?", (long)TableIndexes.MediaFile, tagID, objectID, objectTableID));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedUncategorizedMedia(IEnumerable<SortDescriptor> sortDescriptions)
        {
            return Sorted(sortDescriptions, IdsByQuery($"SELECT ID FROM {TableName} WHERE ID NOT IN (SELECT LinkID FROM TagLink WHERE LinkTableID = ?)", (long)TableIndexes.MediaFile));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedUnlinkedMedia(IEnumerable<SortDescriptor> sortDescriptions, int linkTableId)
        {
            return Sorted(sortDescriptions, IdsByQuery($"SELECT ID FROM {TableName} WHERE ID NOT IN (SELECT MediaFileID FROM MediaLink WHERE LinkTableID = ?)", linkTableId));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaIDsLinkedToMasterSource(IEnumerable<SortDescriptor> sortDescriptions, long masterSourceID)
        {
            return Sorted(sortDescriptions, IdsByQuery(
                "SELECT DISTINCT ml.MediaFileID FROM MediaLink ml WHERE (ml.LinkTableID = ? AND ml.LinkID = ?) " +
                "OR (ml.LinkTableID = ? AND ml.LinkID IN (SELECT ID FROM Source WHERE MasterSourceID = ?))",
                (long)TableIndexes.MasterSource, masterSourceID, (long)TableIndexes.Source, masterSourceID));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaIDsNotLinkedToMasterSources(IEnumerable<SortDescriptor> sortDescriptions)
        {
            return Sorted(sortDescriptions, IdsByQuery($"SELECT ID FROM {TableName} WHERE ID NOT IN (SELECT MediaFileID FROM MediaLink WHERE LinkTableID IN (?, ?))",
                (long)TableIndexes.MasterSource, (long)TableIndexes.Source));
        }

        public Task<IUpdatableSortedDataProvider> GetSortedMediaIDsNotLinkedToPersons(IEnumerable<SortDescriptor> sortDescriptions)
        {
            return GetSortedUnlinkedMedia(sortDescriptions, (int)TableIndexes.Person);
        }

        public Task<IUpdatableSortedDataProvider> GetSortedAllMediaIDsLinkedToObject(IEnumerable<SortDescriptor> sortDescriptions, long objectID, long objectTableID)
        {
            return Sorted(sortDescriptions, IdsByQuery("SELECT DISTINCT MediaFileID FROM MediaLink WHERE LinkID = ? AND LinkTableID = ?", objectID, objectTableID));
        }
    }
}
