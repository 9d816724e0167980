/*
 * Maintains the Deleted table of ItemID/TableID pairs: it reports the newest DeleteDate, streams
 * filtered pairs to a callback, and can rebuild the table to swap its CREATE statement. Each
 * rebuild renames the table, creates a fresh one from a resource statement, copies rows across in
 * rowid order and drops the old copy. All four steps run in one transaction, so a failure in any
 * step leaves the original table in place. Errors from these paths surface as
 * DataIsNotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Properties;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteDeletedProvider : SQLiteDataObjectProvider, IDeletedProvider
    {
        public SQLiteDeletedProvider(ISQLiteDatabaseManager databaseManager)
            : base(databaseManager)
        {
            // Cleared for this table; UseCustomObjectIDManagment below is rejected as well.
            IsIDAvailable = false;
        }

        public override string TableName { get { return "Deleted"; } }

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "ItemID", 0 },
                { "TableID", 0 },
            };
        }

        public override DateTime GetLatestChangeDate()
        {
            Commit();
            // Fallback result: the Unix epoch in UTC is returned when the table is empty, because
            // MAX then yields NULL, or when no connection is available.
            DateTime minUpdateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    string cmdText = string.Format("SELECT MAX({0}) FROM {1}", "DeleteDate", TableName);

                    using (SQLiteDataReader reader = GetSQLiteCommand(cmdText).ExecuteReader())
                    {
                        if (reader.Read() && !reader.IsDBNull(0))
                        {
                            minUpdateTime = reader.GetDateTime(0);
                        }
                    }
                });
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }

            return minUpdateTime;
        }

        public override void UseCustomObjectIDManagment()
        {
            throw new ApplicationException("UseCustomObjectIDManagment is not applicable for Deleted");
        }

        /// <summary>
        /// Commits first, then selects every pair or only those matching whereClause, which is
        /// inserted verbatim with parameters bound to its placeholders; action receives ItemID as
        /// long and TableID as int.
        /// </summary>
        public void FilterAndProcessDeletes(Action<long, int> action, string whereClause, params object[] parameters)
        {
            Commit();
            string queryStr = null;
            if (string.IsNullOrEmpty(whereClause))
            {
                queryStr = string.Format("SELECT ItemID, TableID FROM {0}", TableName);
            }
            else
            {
                queryStr = string.Format("SELECT ItemID, TableID FROM {0} WHERE {1}", TableName, whereClause);
            }
            Action<SQLiteDataReader> innerAction = (sqReader) =>
            {
                action(sqReader.GetInt64(0), sqReader.GetInt32(1));
            };

            RunQueryWithAction(innerAction, queryStr, parameters);
        }

        public void SetCustomDefaultDateTimeForDeleteDate(DateTime defaultDateTime)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    using (SQLiteTransaction txn = conn.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(conn))
                        {
                            // The leading space only separates tokens in the SQL built below, so
                            // the renamed table is Deleted_Old.
                            string newTableName = " " + TableName + "_Old";
                            cmd.CommandText = "ALTER TABLE " + TableName + " RENAME TO " + newTableName;
                            cmd.ExecuteNonQuery();

                            // The "o" round-trip format writes the time as an ISO 8601 string that
                            // keeps its kind and fractional seconds.
                            cmd.CommandText = string.Format(Resources.SQLite_CreateDeleteTable_CustomTime, defaultDateTime.ToString("o"));
                            cmd.ExecuteNonQuery();

                            // SELECT * copies columns by position, so the new table must declare
                            // the same columns in the same order as the old one.
                            cmd.CommandText = "INSERT INTO " + this.TableName + " SELECT * FROM " + newTableName + " ORDER BY " + newTableName + ".RowID";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "DROP TABLE " + newTableName;
                            cmd.ExecuteNonQuery();
                        }

                        // Only this commit makes the swap visible; an exception before it disposes
                        // the transaction uncommitted, and the rename is undone.
                        txn.Commit();
                    }
                });
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }

        /// <summary>
        /// Same rebuild as the method above, but the new table comes from the plain
        /// SQLite_CreateDeleteTable resource with no time substituted.
        /// </summary>
        public void ResetCustomDefaultDateTimeForDeleteDate()
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    using (SQLiteTransaction txn = conn.BeginTransaction())
                    {
                        using (SQLiteCommand cmd = new SQLiteCommand(conn))
                        {
                            string newTableName = " " + TableName + "_Old";
                            cmd.CommandText = "ALTER TABLE " + TableName + " RENAME TO " + newTableName;
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = Resources.SQLite_CreateDeleteTable;
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "INSERT INTO " + this.TableName + " SELECT * FROM " + newTableName + " ORDER BY " + newTableName + ".RowID";
                            cmd.ExecuteNonQuery();

                            cmd.CommandText = "DROP TABLE " + newTableName;
                            cmd.ExecuteNonQuery();
                        }

                        txn.Commit();
                    }
                });
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }
    }
}
