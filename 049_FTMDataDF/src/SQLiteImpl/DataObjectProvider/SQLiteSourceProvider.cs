namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.Linq;
    using System.Threading.Tasks;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.DataObjects;
    using FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomTables;

    /// <summary>
    /// Storage for the Source table (citations): each row belongs to a master source
    /// (MasterSourceID) and is linked to facts and people through SourceLink.SourceID.
    /// </summary>
    internal class SQLiteSourceProvider : SQLiteDataObjectProvider, ISourceProvider
    {
        public SQLiteSourceProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "Source";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "MasterSourceID", 0 },
                { "IncludeComment", 0 },
                { "MediaLinkedCounts", 0 },
            };
        }

        /// <summary>
        /// Master sources are committed first, because citations refer to them.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.MasterSourceProvider.Commit();
        }

        public IList<long> GetSourceObjectIDsWhichContainsMedia(long[] masterSourceIDs, long mediaFileID)
        {
            var result = new List<long>();
            if (masterSourceIDs == null || masterSourceIDs.Length == 0)
            {
                return result;
            }
            Commit();
            DatabaseManager.MediaLinkProvider.Commit();
            var sourceTable = $"SELECT * FROM {TableName} WHERE MasterSourceID IN ({string.Join(",", masterSourceIDs.Select(id => "?"))})";
            var query = string.Format(SQLiteMediaFileProvider.GetQuery_GetLinkTableObjectIDsWhichContainsMedia(), $" ({sourceTable}) as ");
            var parameters = masterSourceIDs.Cast<object>().Concat(new object[] { (long)TableIndexes.Source, mediaFileID }).ToArray();
            return GetObjectIDsByQuery(query, parameters);
        }

        public IEnumerable<IDataObject> GetAllSources()
        {
            Commit();
            return EnumerateAllObjects();
        }

        private const string ByRepository = "FROM Source s JOIN MasterSource ms ON s.MasterSourceID = ms.ID WHERE ms.RepositoryID = ?";

        public IList<IDataObject> GetAssociatedSourcesByRepositoryID(int repositoryID)
        {
            Commit();
            return GetObjectsByQuery("SELECT s.* " + ByRepository, repositoryID);
        }

        public long GetAssociatedSourcesCountByRepositoryID(int repositoryID)
        {
            Commit();
            return RunCountQueryWithAction("SELECT COUNT() " + ByRepository, repositoryID);
        }

        /// <summary>
        /// Citations that no SourceLink refers to. The filter type names the source list the
        /// caller shows; every list gets the same unlinked citations.
        /// </summary>
        public IList<IDataObject> GetUnlinkedSources(TaldaTor.Shared.SourceListFilterType filterType)
        {
            Commit();
            DatabaseManager.SourceLinkProvider.Commit();
            return GetObjectsByQuery($"SELECT * FROM {TableName} WHERE ID NOT IN (SELECT SourceID FROM SourceLink WHERE SourceID IS NOT NULL)");
        }

        public Task<ISortedDataProvider> CreatePreparedSourceTextList(IDictionary<int, string> preparedData)
        {
            var list = new SQLitePreparedSourcesCustomTableProvider(preparedData, this, DatabaseManager.AsyncPurposeDatabaseQueue);
            return list.CreateAndSort().ContinueWith<ISortedDataProvider>(t =>
            {
                if (t.Status == TaskStatus.Faulted)
                {
                    throw t.Exception.InnerException;
                }
                return list;
            });
        }

        /// <summary>
        /// Returns the ID of the first citation with the same PID when pid is given; otherwise of the
        /// first one with the same page number and text under the same master source (by ID, else
        /// by the master source's PID), and, when url is given, a web link with that URL. -1 when
        /// none matches.
        /// </summary>
        public long FindCitation(string pid, string comment, string pageNumber, string url, string masterSourceStrRepres, string masterSourcePID, int? masterSourceId, object masterSourceFormatter)
        {
            Commit();
            DatabaseManager.MasterSourceProvider.Commit();
            DatabaseManager.WebLinkProvider.Commit();
            if (!string.IsNullOrEmpty(pid))
            {
                return GetObjectIDByFilter("PID = ?", pid);
            }

            var where = "IFNULL(PageNumber, '') = ? AND IFNULL(Comment, '') = ?";
            var parameters = new List<object> { pageNumber ?? string.Empty, comment ?? string.Empty };
            if (masterSourceId.HasValue)
            {
                where += " AND MasterSourceID = ?";
                parameters.Add(masterSourceId.Value);
            }
            else if (!string.IsNullOrEmpty(masterSourcePID))
            {
                where += " AND MasterSourceID IN (SELECT ID FROM MasterSource WHERE PID = ?)";
                parameters.Add(masterSourcePID);
            }
            if (!string.IsNullOrEmpty(url))
            {
                where += " AND ID IN (SELECT LinkID FROM WebLink WHERE LinkTableID = ? AND Url = ?)";
                parameters.Add((long)TableIndexes.Source);
                parameters.Add(url);
            }
            return GetObjectIDByFilter(where, parameters.ToArray());
        }

        public IList<Tuple<long, string, string, string, string>> GetCitationInfoForSpellCheck()
        {
            Commit();
            return ProcessQuery(r => new Tuple<long, string, string, string, string>(r.GetInt64(0),
                    r.IsDBNull(1) ? null : Convert.ToString(r.GetValue(1)),
                    r.IsDBNull(2) ? null : Convert.ToString(r.GetValue(2)),
                    r.IsDBNull(3) ? null : Convert.ToString(r.GetValue(3)),
                    r.IsDBNull(4) ? null : Convert.ToString(r.GetValue(4))),
                $"SELECT ID, PageNumber, Comment, Footnote, Abbreviated FROM {TableName}");
        }
    }
}
