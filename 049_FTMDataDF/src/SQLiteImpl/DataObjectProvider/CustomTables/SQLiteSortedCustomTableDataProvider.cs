/*
 * A base class for read-only, index-based access to rows kept in one SQLite table that a derived
 * class names and fills, where a row's zero-based index is its RowID minus one. Every query runs
 * synchronously through the shared database queue, and SQLite and cast errors are swallowed, so
 * callers get -1, null, 0 or an empty list instead of an exception. Derived classes supply the
 * table name, the readiness flag and the mapping from a reader row to a data object. A private
 * command cache is built lazily and discarded when the queue reports its connection temporarily
 * closed. Disposing unhooks that event, releases the cache and drops the table.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomTables
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Text;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.Utils;
    using FTM.Shared;

    /// <summary>
    /// Most public members return their empty result while IsReady is false, so a derived class
    /// should report ready only once its table is filled; the Find methods below do not check it.
    /// </summary>
    internal abstract class SQLiteSortedCustomTableDataProvider : ISortedDataProvider, IDisposable
    {
        /// <summary>
        /// Protected so derived classes can consult it in their own Dispose override; it is set
        /// even when Dispose runs with disposing false.
        /// </summary>
        protected bool _disposed; 

        private readonly IDatabaseQueue _databaseQueue;
        /// <summary>
        /// Row count cached after the first successful query; nothing in this class clears it, so a
        /// later change to the table is not reflected here.
        /// </summary>
        private long? _count;
        /// <summary>
        /// Created on first use by GetSQLiteCommand and disposed and nulled both on Dispose and
        /// when the connection is temporarily closed, so the next use builds a new one.
        /// </summary>
        private ISQLitePrivateCommandCache _privateCommandCache;

        /// <summary>
        /// Inserted into every SQL statement by string formatting, not as a parameter, so it must
        /// be a valid table identifier; returning null makes Dispose skip the drop.
        /// </summary>
        protected abstract string TempTableName { get; }

        /// <exception cref="ArgumentNullException">databaseQueue parameter is null</exception>
        protected SQLiteSortedCustomTableDataProvider(IDatabaseQueue databaseQueue)
        {
            // The null check happens before the event subscription below, which would otherwise
            // use a null source.
            if (databaseQueue == null)
            {
                throw new ArgumentNullException("'databaseQueue' parameter is null");
            }

            _databaseQueue = databaseQueue;
            // Subscribing through the weak event helper means the queue's event list does not keep
            // this provider alive if it is never disposed.
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(
                _databaseQueue, 
                "ConnectionTemporaryClosed", 
                DatabaseQueue_ConnectionTemporaryClosed);
        }

        public void Dispose()
        {
            // Standard dispose pattern: the managed clean-up runs only on this explicit path,
            // where disposing is true.
            this.Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected IDatabaseQueue DbQueue
        {
            get { return _databaseQueue; }
        }

        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposed)
            {
                if (disposing)
                {
                    WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(
                        _databaseQueue, 
                        "ConnectionTemporaryClosed", 
                        DatabaseQueue_ConnectionTemporaryClosed);
                    if (_privateCommandCache != null)
                    {
                        _privateCommandCache.Dispose();
                        _privateCommandCache = null;
                    }

                    // The drop runs after the command cache is released, and its SQLiteException
                    // or ObjectDisposedException is ignored, so disposing cannot throw when the
                    // table is already gone or the queue has already been disposed.
                    if (TempTableName != null)
                    {
                        try
                        {
                            _databaseQueue.ExecuteSync(conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    cmd.CommandText = "DROP TABLE IF EXISTS " + TempTableName;
                                    cmd.ExecuteNonQuery();
                                }
                            });
                        }
                        catch (SQLiteException)
                        {
                        }
                        catch (ObjectDisposedException)
                        {
                        }
                    }
                }
            }

            // Set outside the disposing branch, so a second Dispose call does nothing at all.
            _disposed = true;
        }

        /// <summary>
        /// Only releases the cached commands; the table, the cached count and the readiness flag
        /// are untouched.
        /// </summary>
        private void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
        {
            if (_privateCommandCache == null)
            {
                return;
            }

            _privateCommandCache.Dispose();
            _privateCommandCache = null;
        }

        /// <summary>
        /// Settable only by derived classes; this class never reads it.
        /// </summary>
        public IEnumerable<SortDescriptor> SortOptions { get; protected set; }

        public long Count
        {
            get
            {
                // A not-ready provider reports 0 without touching the database and without caching
                // that 0.
                if (!IsReady)
                {
                    return 0;
                }

                // If the query fails, _count stays null and 0 is returned, so the next read
                // retries the query rather than keeping the failure.
                if (!_count.HasValue)
                {
                    {
                        try
                        {
                            _databaseQueue.ExecuteSync(conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    cmd.CommandText = string.Format("SELECT count() FROM {0}", TempTableName);

                                    object valObj = cmd.ExecuteScalar();
                                    // The conversion goes through an extension from the Utils
                                    // namespace; an InvalidCastException from it is swallowed like
                                    // a SQL error.
                                    _count = valObj.ToInt64();
                                }
                            });
                        }
                        catch (SQLiteException)
                        {
                        }
                        catch (InvalidCastException)
                        {
                        }
                    }
                }

                if (!_count.HasValue)
                {
                    return 0;
                }

                return _count.Value;
            }
        }

        public long GetObjectIdByIndex(long index)
        {
            if (!IsReady)
            {
                return -1;
            }

            // Negative indexes are rejected before any query; an index past the end yields no row,
            // so -1 is returned as well.
            if (index < 0)
            {
                return -1;
            }

            long result = -1;
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    string sqlSelectWhereIndex = string.Format("SELECT ID FROM {0} WHERE RowID = ?", TempTableName);
                                    cmd.CommandText = sqlSelectWhereIndex;

                                    var rowIdParam = new SQLiteParameter();
                                    // Maps the zero-based index to RowID, for example index 4
                                    // reads RowID 5.
                                    rowIdParam.Value = index + 1;
                                    cmd.Parameters.Add(rowIdParam);

                                    object resultObj = cmd.ExecuteScalar();
                                    // ExecuteScalar gives null when no row matches and DBNull when
                                    // the ID column is NULL; both leave the result at -1.
                                    if (resultObj != null && !DBNull.Value.Equals(resultObj))
                                    {
                                        result = resultObj.ToInt64();
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns null when not ready, for a negative index, for an index with no row, or when the
        /// query or conversion fails.
        /// </summary>
        public FTM.Data.DF.DataObjects.IDataObject GetObjectByIndex(long index)
        {
            if (!IsReady)
            {
                return null;
            }

            if (index < 0)
            {
                return null;
            }

            FTM.Data.DF.DataObjects.IDataObject result = null;
            {
                try
                {
                    _databaseQueue.ExecuteSync(						
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    string sqlSelectWhereIndex = string.Format("SELECT * FROM {0} WHERE RowID = ?", TempTableName);
                                    cmd.CommandText = sqlSelectWhereIndex;

                                    var rowIdParam = new SQLiteParameter();
                                    rowIdParam.Value = index + 1;
                                    cmd.Parameters.Add(rowIdParam);

                                    // SELECT * hands every column of the row to the derived class,
                                    // which reads them by its own column layout.
                                    using (SQLiteDataReader reader = cmd.ExecuteReader())
                                    {
                                        if (reader.HasRows)
                                        {
                                            reader.Read();
                                            // The reader is already advanced to the single
                                            // matching row before the derived class sees it.
                                            result = CreateDataObjectFromSQLReader(reader);
                                        }
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Called inside the queue callback with the reader positioned on one row; the reader is
        /// disposed as soon as this returns, so nothing should keep a reference to it.
        /// </summary>
        protected abstract FTM.Data.DF.DataObjects.IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlDataReader);

        /// <summary>
        /// Returns the IDs in RowID order, that is, in index order, so position i in the list
        /// matches index i; it returns an empty list when not ready or on error.
        /// </summary>
        public IList<long> GetOrderedIDs()
        {
            var result = new List<long>();

            if (!IsReady)
            {
                return result;
            }
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                string sqlSelectOrderedIDs = string.Format("SELECT ID FROM {0} ORDER BY RowID", TempTableName);

                                // Unlike the other queries, this command comes from the private
                                // cache and is not wrapped in a using block; if the queue does not
                                // implement ISQLiteCommandCacheManager, the cast in
                                // GetSQLiteCommand throws InvalidCastException, which is caught
                                // below and leaves the list empty or partly filled.
                                using (SQLiteDataReader reader = GetSQLiteCommand(sqlSelectOrderedIDs).ExecuteReader())
                                {
                                    while (reader.Read())
                                    {
                                        result.Add(reader.GetInt64(0));
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Builds an ORDER BY clause from the descriptors in their given order; column names are
        /// inserted as they are.
        /// </summary>
        private static string GetSQLSortRepresentation(IEnumerable<SortDescriptor> options)
        {
            var result = new StringBuilder("ORDER BY ");

            bool isAnotherColumn = false;
            foreach (SortDescriptor sortColumn in options)
            {
                // With a null first argument each entry starts with a space, so Name ascending
                // then Date descending gives "ORDER BY  Name ASC, Date DESC"; empty options give
                // just "ORDER BY ".
                result.AppendFormat("{0} {1} {2}", isAnotherColumn ? "," : null, sortColumn.ColumnName, sortColumn.Ascending ? "ASC" : "DESC");
                isAnotherColumn = true;
            }

            return result.ToString();
        }

        /// <summary>
        /// Inverse of GetObjectIdByIndex: finds the row holding the given ID and converts its RowID
        /// to a zero-based index, or returns -1.
        /// </summary>
        public long GetIndexByObjectId(long objectId)
        {
            if (!IsReady)
            {
                return -1;
            }

            // IDs of zero or below are treated as absent and return -1 without a query.
            if (objectId <= 0)
            {
                return -1;
            }

            long result = -1;
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    string sqlSelectWhereIndex = string.Format("SELECT RowID FROM {0} WHERE ID = ?", TempTableName);
                                    cmd.CommandText = sqlSelectWhereIndex;

                                    var rowIdParam = new SQLiteParameter();
                                    rowIdParam.Value = objectId;
                                    cmd.Parameters.Add(rowIdParam);

                                    object resultObj = cmd.ExecuteScalar();
                                    if (resultObj != null && !DBNull.Value.Equals(resultObj))
                                    {
                                        result = resultObj.ToInt64();
                                        // Converts the one-based RowID to an index, for example
                                        // RowID 7 becomes index 6.
                                        result -= 1;
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Returns the index of the first row that ExecuteScalar returns whose column matches the
        /// LIKE pattern, or -1; the pattern may contain % and _ wildcards and, by SQLite's default,
        /// compares ASCII letters without regard to case.
        /// </summary>
        public long FindFirstIndex(string columnName, string predicateString)
        {
            if (columnName == null)
                throw new ArgumentNullException("columnName");

            long result = -1;
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    // The column name is inserted into the SQL text, so it must
                                    // name a column of the table; only the pattern is passed as a
                                    // parameter.
                                    string sqlSelectWhereIndex = string.Format("SELECT RowID FROM {0} WHERE {1} like ?", TempTableName, columnName);
                                    cmd.CommandText = sqlSelectWhereIndex;

                                    var predicateParam = new SQLiteParameter();
                                    // A null pattern becomes an empty string, which with LIKE
                                    // matches only empty values.
                                    predicateParam.Value = predicateString ?? string.Empty;
                                    cmd.Parameters.Add(predicateParam);

                                    object resultObj = cmd.ExecuteScalar();
                                    if (resultObj != null && !DBNull.Value.Equals(resultObj))
                                    {
                                        result = resultObj.ToInt64();
                                        result -= 1;
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Searches forward from index inclusive, so a match at index itself is returned; for
        /// example index 3 searches RowID 4 onward, and a match at RowID 6 returns 5.
        /// </summary>
        public long FindNextIndex(string columnName, string predicateString, long index)
        {
            if (columnName == null)
                throw new ArgumentNullException("columnName");

            long result = -1;
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                                {
                                    // RowID is 1 based, so add 1
                                    string sqlSelectWhereIndex = string.Format("SELECT MIN(RowID) FROM {0} WHERE RowID >= ? AND {1} like ?", TempTableName, columnName);
                                    cmd.CommandText = sqlSelectWhereIndex;

                                    var rowIdParam = new SQLiteParameter();
                                    rowIdParam.Value = index + 1; 
                                    cmd.Parameters.Add(rowIdParam);

                                    var predicateParam = new SQLiteParameter();
                                    predicateParam.Value = predicateString ?? string.Empty;
                                    cmd.Parameters.Add(predicateParam);

                                    object resultObj = cmd.ExecuteScalar();
                                    // MIN over no matching rows returns a NULL row, not an empty
                                    // result, so the DBNull check is what produces -1 when nothing
                                    // is found.
                                    if (resultObj != null && !DBNull.Value.Equals(resultObj))
                                    {
                                        result = resultObj.ToInt64();
                                        result -= 1;
                                    }
                                }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Searches backward from index inclusive; for example index 5 searches RowID 6 and below,
        /// and the highest match at RowID 2 returns 1.
        /// </summary>
        public long FindPrevIndex(string columnName, string predicateString, long index)
        {
            if (columnName == null)
                throw new ArgumentNullException("columnName");

            long result = -1;
            {
                try
                {
                    _databaseQueue.ExecuteSync(
                        conn =>
                            {
                                using (var cmd = new SQLiteCommand(conn))
                            {
                                    // RowID is 1 based, so add 1
                                    string sqlSelectWhereIndex = string.Format("SELECT MAX(RowID) FROM {0} WHERE RowID <= ? AND {1} like ?", TempTableName, columnName);
                                cmd.CommandText = sqlSelectWhereIndex;

                                var rowIdParam = new SQLiteParameter();
                                    rowIdParam.Value = index + 1;
                                cmd.Parameters.Add(rowIdParam);

                                var predicateParam = new SQLiteParameter();
                                predicateParam.Value = predicateString ?? string.Empty;
                                cmd.Parameters.Add(predicateParam);

                                object resultObj = cmd.ExecuteScalar();
                                // As in FindNextIndex, MAX over no matching rows returns DBNull,
                                // which leaves the result at -1.
                                if (resultObj != null && !DBNull.Value.Equals(resultObj))
                                {
                                    result = resultObj.ToInt64();
                                        result -= 1;
                                }
                            }
                            });
                }
                catch (SQLiteException)
                {
                }
                catch (InvalidCastException)
                {
                }
            }

            return result;
        }

        /// <summary>
        /// Each of the three regular-expression searches throws NotImplementedException on every
        /// call.
        /// </summary>
        public long FindFirstIndexRegexp(string columnName, string regexp)
        {
            throw new NotImplementedException("FindFirstIndexRegexp");
        }

        public long FindNextIndexRegexp(string columnName, string regexp, long index)
        {
            throw new NotImplementedException("FindNextIndexRegexp");
        }

        public long FindPrevIndexRegexp(string columnName, string regexp, long index)
        {
            throw new NotImplementedException("FindPrevIndexRegexp");
        }

        /// <summary>
        /// Serves commands from the private cache, creating it on first use or after the
        /// connection-closed handler or Dispose has set it to null.
        /// </summary>
        private SQLiteCommand GetSQLiteCommand(string cmdText)
        {
            if (_privateCommandCache == null)
            {
                // The cast requires the queue object to also implement ISQLiteCommandCacheManager
                // and throws InvalidCastException otherwise.
                _privateCommandCache = ((ISQLiteCommandCacheManager)_databaseQueue).CreatePrivateCache();
            }

            return _privateCommandCache.GetCommand(cmdText);
        }

        /// <summary>
        /// Checked by Count, GetObjectIdByIndex, GetObjectByIndex, GetOrderedIDs and
        /// GetIndexByObjectId before they query the table.
        /// </summary>
        public abstract bool IsReady { get; }
    }
}
