/*
 * Provides the HistoryList table to the shared SQLite provider base, with defaults for the object
 * ID, action description and object type. It also adds a way to empty the whole table in one
 * statement.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using FTM.Data.DF.DataObjectProvider;
    using System;
    using System.Collections.Generic;

    internal class SQLiteHistoryListProvider : SQLiteDataObjectProvider, IHistoryListProvider
    {
        public SQLiteHistoryListProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        public override string TableName => "HistoryList";

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>
            {
                { "ObjectID", 0 },
                { "ActionDescription", "" },
                { "ObjectType", 0 },
            };
        }

        public void ClearHistory()
        {

            try
            {
                // The delete runs synchronously. A null connection skips it, and any exception is
                // caught and dropped, so the caller returns normally whether or not rows were
                // removed.
                ExecuteCommandSync(@conn =>
                {
                    if (@conn == null)
                    {
                        return;
                    }

                    const string query = "DELETE FROM HistoryList";
                    var cmd = GetSQLiteCommand(query);
                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception)
            {
            }
        }
    }
}
