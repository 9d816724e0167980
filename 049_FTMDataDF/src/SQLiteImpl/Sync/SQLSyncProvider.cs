/*
 * Shared base for the SQLite sync-mapping tables. Each table links a local FtmId to an online
 * AmtId, and subclasses supply only TableName. All work runs as lambdas handed to an
 * IDatabaseQueue, which provides the connection. Prepared commands come from the same queue, cast
 * to ISQLiteCommandCache. Besides the id lookups, generic deletes and date clamping, the class
 * manages an IsTemplate column that records a bulk sync's per-row map state. It adds that column
 * on first use and then reads, sets or clears it. Errors raised inside queued work are rethrown as
 * DataIsNotAvailableException.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using System;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Data.DF.Utils;
using System.Linq;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal abstract class SQLSyncProvider : FTM.Data.DF.Sync.ISyncProvider
    {
        /// <summary>
        /// This is the only route to the database; the synchronous and asynchronous helpers and
        /// command lookup all go through it.
        /// </summary>
        private IDatabaseQueue _dbQueue;

        public abstract string TableName { get; }

        public SQLSyncProvider(IDatabaseQueue dbQueue)
        {
            _dbQueue = dbQueue;
        }
        /// <summary>
        /// Blocks until the queue has run the action. Callers collect results by capturing locals
        /// in the lambda.
        /// </summary>
        protected void ExecuteCommandSync(Action<SQLiteConnection> action)
        {
            _dbQueue.ExecuteSync(action);
        }

        protected Task ExecuteCommandAsync(Action<SQLiteConnection> action)
        {
            return _dbQueue.ExecuteAsync(action);
        }
        /// <summary>
        /// Commands are fetched by their exact SQL text, so queries built with the same text get
        /// the same command object from the cache.
        /// </summary>
        protected SQLiteCommand GetSQLiteCommand(string cmdText)
        {
            return (_dbQueue as ISQLiteCommandCache).GetCommand(cmdText);
        }
        /// <summary>
        /// If the queue hands over a null connection, the lambda returns early and null is
        /// returned, the same as when no row matches.
        /// </summary>
        public virtual string GetItemAmtId(string ftmId)
        {
            string res = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    res = GetItemAmtIdImpl(conn, ftmId);
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        public virtual async Task<string> GetItemAmtIdAsync(string ftmId)
        {
            string res = null;
            try
            {
                await ExecuteCommandAsync(conn =>
                {
                    if (conn == null)
                        return;

                    res = GetItemAmtIdImpl(conn, ftmId);
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Shared by the synchronous and asynchronous lookups, so both run the same query; it must
        /// be called inside queued work with that work's connection.
        /// </summary>
        private string GetItemAmtIdImpl(SQLiteConnection conn, string ftmId)
        {
            string res = null;
            var queryGetAmtID = "SELECT AmtId FROM " + TableName + " WHERE FtmID = ?";
            var select_cmd = GetSQLiteCommand(queryGetAmtID);
            var inParam = new SQLiteParameter { Value = ftmId };
            select_cmd.Parameters.Add(inParam);
            var amtIdObj = select_cmd.ExecuteScalar();
            // ExecuteScalar yields null when no row matches and DBNull when the column is NULL;
            // both leave res as null. The "as string" cast also gives null for a non-text value.
            if (amtIdObj != null && !DBNull.Value.Equals(amtIdObj))
            {
                res = amtIdObj as string;
            }
            return res;
        }

        /// <summary>
        /// This is the reverse lookup of GetItemAmtId, done inline rather than through a shared
        /// helper; subclasses with non-text ids override it.
        /// </summary>
        public virtual string GetItemFtmId(string amtId)
        {
            string res = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var queryGetFtmID = "SELECT FtmID FROM " + TableName + " WHERE AmtID = ?";
                    var select_cmd = GetSQLiteCommand(queryGetFtmID);
                    var inParam = new SQLiteParameter { Value = amtId };
                    select_cmd.Parameters.Add(inParam);
                    var ftmIdObj = select_cmd.ExecuteScalar();
                    if (ftmIdObj != null && !DBNull.Value.Equals(ftmIdObj))
                    {
                        res = ftmIdObj as string;
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Any date earlier than minDate is raised to minDate, for example DateTime.MinValue
        /// becomes minDate, while later dates pass through unchanged. The two values are checked
        /// independently, so the result can have modifyDate earlier than createDate.
        /// </summary>
        protected void VerifyDates(ref DateTime createDate, ref DateTime modifyDate)
        {
            var minDate = new DateTime(1970, 1, 1);
            if (createDate < minDate)
                createDate = minDate;
            if (modifyDate < minDate)
                modifyDate = minDate;
        }

        /// <summary>
        /// The flag is per provider instance. The column check therefore runs at most once per
        /// instance, on the first template call that reaches a connection.
        /// </summary>
        private bool _templateColumnChecked;

        /// <summary>
        /// The IsTemplate column keeps a record's map state while a bulk sync writes it (NULL once
        /// the sync has finished with it). Tree files made before the column get it on first use.
        /// </summary>
        private void EnsureTemplateColumn(SQLiteConnection conn)
        {
            if (_templateColumnChecked)
            {
                return;
            }
            bool exists = false;
            using (var info = new SQLiteCommand("PRAGMA table_info([" + TableName + "])", conn))
            using (var reader = info.ExecuteReader())
            {
                while (reader.Read())
                {
                    // The loop ORs over every column, so the match does not depend on column order
                    // or letter case.
                    exists |= string.Equals(reader["name"] as string, "IsTemplate", StringComparison.OrdinalIgnoreCase);
                }
            }
            if (!exists)
            {
                // The added column has no default, so all existing rows read NULL, which the
                // template queries treat as having no map state.
                using (var alter = new SQLiteCommand("ALTER TABLE [" + TableName + "] ADD COLUMN [IsTemplate] integer", conn))
                {
                    alter.ExecuteNonQuery();
                }
            }
            // The flag is set only after the check or ALTER succeeds; if either throws, the next
            // call tries again.
            _templateColumnChecked = true;
        }

        /// <summary>
        /// Runs an update of the IsTemplate column; the query holds {0} for the table name.
        /// </summary>
        protected void ExecuteTemplateCommand(string query, params object[] values)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    EnsureTemplateColumn(conn);
                    // EnsureTemplateColumn must run first, because a query that names IsTemplate
                    // fails on a table without the column. Values bind positionally in the order
                    // given.
                    var cmd = GetSQLiteCommand(string.Format(query, TableName));
                    foreach (var value in values)
                    {
                        cmd.Parameters.Add(new SQLiteParameter { Value = value });
                    }
                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Whether a row matching the query (with {0} for the table name) still has a map state.
        /// </summary>
        protected bool HasTemplateState(string query, params object[] values)
        {
            bool result = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    EnsureTemplateColumn(conn);
                    var cmd = GetSQLiteCommand(string.Format(query, TableName));
                    foreach (var value in values)
                    {
                        cmd.Parameters.Add(new SQLiteParameter { Value = value });
                    }
                    var count = cmd.ExecuteScalar();
                    // SQLite returns count(*) as an integer and Convert.ToInt64 accepts it. A
                    // count of 2 gives true, while 0, null or DBNull give false.
                    result = count != null && !DBNull.Value.Equals(count) && Convert.ToInt64(count) > 0;
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
            return result;
        }

        /// <summary>
        /// A record of this online id still written by a bulk sync (a template).
        /// </summary>
        public virtual bool IsTemplate(string amtId)
        {
            // A row counts as a template only while IsTemplate holds any non-NULL value; the
            // stored number itself is not examined.
            return HasTemplateState("SELECT count(*) FROM {0} WHERE AmtId = ? AND IsTemplate IS NOT NULL", amtId);
        }

        public virtual void SetIsTemplateToNull(string amtId)
        {
            ExecuteTemplateCommand("UPDATE {0} SET IsTemplate = NULL WHERE AmtId = ?", amtId);
        }

        public virtual void ClearAllIsTeplate()
        {
            // With no WHERE clause and no values, this clears the map state of every row in the
            // table.
            ExecuteTemplateCommand("UPDATE {0} SET IsTemplate = NULL");
        }

        /// <summary>
        /// Gives the rows of this local and online id the map state.
        /// </summary>
        protected void SetTemplateState(object ftmId, string amtId, int state)
        {
            // The arguments are bound in placeholder order: state, then ftmId, then amtId. Only
            // rows matching both ids change.
            ExecuteTemplateCommand("UPDATE {0} SET IsTemplate = ? WHERE FtmId = ? AND AmtId = ?", state, ftmId, amtId);
        }

        protected void DeleteItemByValue(object value, string query)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // For example, "DELETE FROM {0} WHERE AmtId = ?" becomes "DELETE FROM
                    // Sync_Note WHERE AmtId = ?" in the note provider.
                    string q = string.Format(query, TableName);
                    var deleteCmd = GetSQLiteCommand(q);
                    var param = new SQLiteParameter { Value = value };
                    deleteCmd.Parameters.Add(param);
                    deleteCmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        protected void DeleteItemByValues(object[] values, string query)
        {
            if (string.IsNullOrWhiteSpace(query)) throw new ArgumentException("'query' is null or empty");
            // These checks run before any queued work, so an empty delete never reaches SQLite.
            if (values == null || values.Length == 0) throw new ArgumentException("'values' is null is empty");

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    string q = string.Format(query, TableName);
                    var deleteCmd = GetSQLiteCommand(q);
                    // Values bind positionally, so their order must follow the ? placeholders in
                    // query.
                    for (int i = 0; i < values.Length; ++i)
                    {
                        var param = new SQLiteParameter { Value = values[i] };
                        deleteCmd.Parameters.Add(param);
                    }
                    deleteCmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Counts every ? character in the text. For example, "OwnerId = ? AND OwnerType = ?" with
        /// two values gives true.
        /// </summary>
        protected bool CheckParametersCount(object[] values, string query)
        {
            return values.Length == query.Count(c => c == '?');
        }

        protected string CreateIndexForColumn(SQLiteConnection conn, string columnName)
        {
            // The Guid in N format is 32 hex digits with no dashes, so the name is a valid
            // unquoted identifier and differs on every call. IF NOT EXISTS therefore never matches
            // an earlier index; the caller must remember the returned name to avoid stacking
            // indexes.
            string indexName = "IX_" + TableName + "_OwnerID_" + Guid.NewGuid().ToString("N");
            using (var sql_cmd = new SQLiteCommand("CREATE INDEX IF NOT EXISTS " + indexName + " ON " + TableName +
                    " (" + columnName + ")", conn))
            {
                sql_cmd.ExecuteNonQuery();
            }

            return indexName;
        }

        /// <summary>
        /// IF EXISTS makes dropping an already-removed index a no-op.
        /// </summary>
        protected void DeleteIndex(SQLiteConnection conn, string indexName)
        {
            using (var sql_cmd = new SQLiteCommand("DROP INDEX IF EXISTS " + indexName, conn))
            {
                sql_cmd.ExecuteNonQuery();
            }
        }
    }
}
