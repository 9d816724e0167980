/*
 * Feeds the sorted data provider from an arbitrary SELECT by materializing its result into a
 * uniquely named temporary table and reading the column names from that table. The table name and
 * the column list are cached and created on first use; a failure leaves the cache null, so the
 * next call retries. Clearing drops the table and resets both caches. The connection events
 * rebuild or forget them, because SQLite temporary tables last only as long as their connection.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Properties;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteSortedWithSelectionDataProvider : SQLiteSortedDataProvider
    {
        #region Members
        private SQLiteDataObjectProvider _dataProvider;
        private readonly string _selectClause;
        /// <summary>
        /// Name of the materialized temp table, or null until it is created and again after a clear
        /// or a connection close.
        /// </summary>
        private string _selectClauseTempTableName;
        /// <summary>
        /// Column names of the materialized result, cached alongside the table name.
        /// </summary>
        private IList<string> _columnsFromClause;
        #endregion

        #region Constructor

        public SQLiteSortedWithSelectionDataProvider(string selectClause, SQLiteDataObjectProvider dataProvider, IEnumerable<SortDescriptor> sortDescriptions, IDatabaseQueue databaseQueue, IEnumerable<IDataObjectProvider> dependentProviders = null)
            : base(dataProvider, sortDescriptions, databaseQueue, dependentProviders)
        {
            // Rejected up front because the clause is concatenated into the CREATE TABLE ... AS
            // statement.
            if (selectClause == null)
            {
                throw new ArgumentNullException("selectClause");
            }

            _dataProvider = dataProvider;
            _selectClause = selectClause;
        }

        #endregion

        #region IDataObjectProvider impl 

        protected override string GetSourceTableName()
        {
            if (_selectClauseTempTableName != null)
            {
                return _selectClauseTempTableName;
            }

            try
            {
                DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        // The name is set before the create runs; the catch below resets it if the
                        // create fails.
                        _selectClauseTempTableName = "SelectClauseTemp_" + Guid.NewGuid().ToString("N");
                        // Format "N" gives 32 hex digits with no hyphens, keeping the name a plain
                        // identifier unique to this instance.
                        cmd.CommandText = "CREATE TEMPORARY TABLE IF NOT EXISTS " + _selectClauseTempTableName + " AS " + _selectClause;
                        cmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
                _selectClauseTempTableName = null;
            }

            return _selectClauseTempTableName;
        }

        protected override IList<string> GetSourceTableNameColumns()
        {
            if (_columnsFromClause != null)
            {
                return _columnsFromClause;
            }

            _columnsFromClause = new List<string>();

            try
            {
                DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
                {
                    string query = "SELECT * FROM " + GetSourceTableName() + " LIMIT 1";
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        cmd.CommandText = query;

                        using (SQLiteDataReader r = cmd.ExecuteReader())
                        {
                            // A select with no rows leaves the list empty, and that empty list is
                            // cached and returned until the caches are cleared.
                            if (!r.HasRows)
                            {
                                return;
                            }

                            for (int i = 0; i < r.FieldCount; i++)
                            {
                                string columnName = r.GetName(i);
                                _columnsFromClause.Add(columnName);
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                _columnsFromClause = null;
            }

            return _columnsFromClause;
        }

        protected override void ClearTempTable(SQLiteConnection conn)
        {
            base.ClearTempTable(conn);

            try
            {
                Action<SQLiteConnection, string> executeCommandAction = delegate(SQLiteConnection conn2, string cmdText)
                {
                    using (SQLiteCommand cmd = new SQLiteCommand(conn2))
                    {
                        cmd.CommandText = cmdText;
                        cmd.ExecuteNonQuery();
                    }
                };

                // Skipped when no table was created; with no connection given the drop is queued
                // to run later, otherwise it runs on the caller's connection.
                if (_selectClauseTempTableName != null)
                {
                    string cmdText = "DROP TABLE IF EXISTS " + _selectClauseTempTableName;

                    if (conn == null)
                    {
                        DatabaseQueue.ExecuteAsync(delegate(SQLiteConnection conn2)
                        {
                            executeCommandAction(conn2, cmdText);
                        });
                    }
                    else
                    {
                        executeCommandAction(conn, cmdText);
                    }
                }
                // Both caches reset at once even when the drop is only queued, so the next use
                // creates a table with a fresh name.
                _selectClauseTempTableName = null;
                _columnsFromClause = null;
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }

        protected override void DatabaseQueue_ConnectionReopened(object sender, EventArgs e)
        {
            base.DatabaseQueue_ConnectionReopened(sender, e);
            // Rebuilds the temp table and the column list eagerly, because the reopened connection
            // no longer has them.
            GetSourceTableName();
            GetSourceTableNameColumns();
        }

        protected override void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
        {
            base.DatabaseQueue_ConnectionTemporaryClosed(sender, e);
            // Only forgets the caches; no drop is attempted, since the table goes away with the
            // closed connection.
            _selectClauseTempTableName = null;
            _columnsFromClause = null;
        }

        #endregion

    }
}
