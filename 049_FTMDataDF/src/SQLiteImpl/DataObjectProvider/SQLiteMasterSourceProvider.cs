/*
 * Provides the MasterSource table to the shared SQLite provider base and adds three read queries:
 * source IDs tied to a media file, all master source IDs, and ID and comment pairs for spell
 * checking. The media and spell check queries first commit pending writes, so their SQL sees
 * current data. Failures in the spell check query reach callers as DataIsNotAvailableException,
 * except out-of-memory errors, which pass through unchanged.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.Utils;

    internal class SQLiteMasterSourceProvider : SQLiteDataObjectProvider, IMasterSourceProvider
    {
        public SQLiteMasterSourceProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "MasterSource";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "Title", "" },
                { "SourceType", 0 }
            };
        }

        protected override void CommitConstraints()
        {
            DatabaseManager.RepositoryProvider.Commit();
        }

        public IList<long> GetAssociatedSourceObjectIDsWhichContainsMedia(long mediaFileID)
        {
            // Pending media link and source changes are written first, since the query below reads
            // the Source table and its media link count.
            DatabaseManager.MediaLinkProvider.Commit();
            DatabaseManager.SourceProvider.Commit();

            string sourceTable =
                "SELECT tblSource.* FROM Source tblSource JOIN MasterSource tbl_MasterSource ON tblSource.MasterSourceID = tbl_MasterSource.ID " +
                "WHERE tblSource.MediaLinkedCounts > 0";

            // Source rows joined to a master source with MediaLinkedCounts above zero are inserted
            // as a derived table into the shared media link query template.
            string query = string.Format(SQLiteMediaFileProvider.GetQuery_GetLinkTableObjectIDsWhichContainsMedia(),
                $" ({sourceTable}) as ");

            return GetObjectIDsByQuery(query, TableIndexes.Source, mediaFileID);
        }

        public IList<Int64> GetAllIDs()
        {
            // A null result from the base query becomes an empty list, so callers can always
            // iterate.
            return GetObjectIDsByQuery($"SELECT ID FROM {TableName}") ?? new List<Int64>();
        }

        public IList<Tuple<Int64, String>> GetMasterSourceInfoForSpellCheck()
        {
            IList<Tuple<Int64, String>> result = new List<Tuple<long, string>>();

            try
            {
                ExecuteCommandSync(connection =>
                {
                    if (connection == null)
                    {
                        return;
                    }

                    var commandManager = this.MainOperationQueue as ISQLiteCommandCacheManager;
                    // Pending writes cached on the main operation queue are committed if needed,
                    // so the read below sees them.
                    DoCommitIfRequired(connection, commandManager);

                    var query = "SELECT ID, Comments FROM " + TableName + " WHERE Comments is not null";
                    var cmd = GetSQLiteCommand(query);

                    using (var sqLiteDataReader = cmd.ExecuteReader())
                    {
                        // With no rows, or with a null connection above, the empty list is
                        // returned rather than null.
                        if (!sqLiteDataReader.HasRows)
                        {
                            return;
                        }

                        while (sqLiteDataReader.Read())
                        {
                            result.Add(new Tuple<Int64, String>(sqLiteDataReader.GetInt64(0), sqLiteDataReader.GetString(1)));
                        }
                    }
                });

                return result;
            }
            catch (OutOfMemoryException)
            {
                throw;
            }
            catch (Exception exception)
            {
                throw new DataIsNotAvailableException("", exception);
            }
        }
    }
}
