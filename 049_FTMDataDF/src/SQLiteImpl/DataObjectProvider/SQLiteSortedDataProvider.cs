/*
 * Keeps a sorted view of one SQLite-backed collection as a temporary table of object IDs, where
 * RowID n is sorted index n-1. Sort, Update and SetFilteredIds rebuild that table on the
 * DatabaseQueue through FullResortTable. The rebuild can keep only, or leave out, the IDs held in
 * a second temporary filter table. Count, GetObjectByIndex, GetIndexByObjectId and the Find
 * methods read the sorted table through a private command cache that is created on first use.
 * UpdateRecord moves a single changed record by finding its new place and shifting RowIDs, without
 * a full resort. When the queue reports a temporary connection close, both temporary tables are
 * copied to persistent backup tables; on reopen they are restored under new names, and Dispose
 * drops whatever tables are left.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Shared;
using FTM.Shared.SortedList;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using System.Threading.Tasks;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// Данные упорядоченные для одной виртуальной коллекции.
    /// </summary>
    internal class SQLiteSortedDataProvider : IUpdatableSortedDataProvider
    {
        /// <summary>
        /// Set at the end of Dispose(bool), so a second Dispose call skips the table drops, the
        /// unsubscription and the cache disposal.
        /// </summary>
        bool _disposed = false;

        /// <summary>
        /// Source provider used for the table name, the column info, single objects, row
        /// materialisation and Commit. Its TableName also prefixes every sorted table name.
        /// </summary>
        readonly SQLiteDataObjectProvider _sqliteDataProvider;
        /// <summary>
        /// Providers that get Commit called together with the source before a full resort or a
        /// single-record update. CreateDependentProvidersList builds this list, and it may be null.
        /// </summary>
        readonly IEnumerable<IDataObjectProvider> _dependentProviders;

        /// <summary>
        /// Current temporary table holding the IDs in sorted order. It is null before the first
        /// sort, after a connection close and during a rebuild. Queries paste it straight into SQL,
        /// so they only run while IsSorted is true.
        /// </summary>
        String _tempTableName;

        // Запись в поле - признак того, что количество записей можно захешировать.
        Int64? _count;

        /// <summary>
        /// Temporary table of IDs that the sort either keeps only or leaves out, depending on
        /// _filterMode. Null means no filter is applied.
        /// </summary>
        String _tempTableWithFilteredIDs;

        /// <summary>
        /// Created by the first GetSQLiteCommand call and disposed on a connection close or on
        /// Dispose. The next GetSQLiteCommand call then builds a new cache.
        /// </summary>
        ISQLitePrivateCommandCache _privateCommandCache;

        /// <summary>
        /// Every SQL statement in this class runs inside ExecuteSync or ExecuteAsync of this queue,
        /// which supplies the connection.
        /// </summary>
        protected IDatabaseQueue DatabaseQueue { get; }

        /// <summary>
        /// Builds a provider with no filter table. Nothing is sorted here, so IsSorted stays false
        /// and Count returns 0 until Sort, Update or SetFilteredIds finishes.
        /// </summary>
        public SQLiteSortedDataProvider(SQLiteDataObjectProvider dataProvider,
                                        IEnumerable<SortDescriptor> sortDescriptions,
                                        IDatabaseQueue databaseQueue,
                                        IEnumerable<IDataObjectProvider> dependentProviders = null)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("'dataProvider' parameter is null");
            }

            if (sortDescriptions == null)
            {
                throw new ArgumentNullException("'sortDescriptions' parameter is null");
            }

            // MoveNext on a fresh enumerator checks that at least one descriptor exists without
            // walking the whole sequence.
            if (sortDescriptions.GetEnumerator().MoveNext() == false)
            {
                throw new ArgumentException("'sortDescriptions' is empty");
            }

            if (databaseQueue == null)
            {
                throw new ArgumentNullException("'databaseQueue' parameter is null");
            }

            _sqliteDataProvider = dataProvider;
            // The given dependent providers are merged with every provider that the sort
            // descriptors' extra queries take part in.
            _dependentProviders = CreateDependentProvidersList(dependentProviders, sortDescriptions);
            SortOptions = sortDescriptions;
            DatabaseQueue = databaseQueue;

            // Weak handlers let the queue report connection close and reopen to this instance
            // without the queue keeping it alive.
            SubscribeDatabaseQueueConnectionEvents();
        }

        /// <summary>
        /// Same as the other constructor, but starts with an existing filter table name. The first
        /// sort therefore already applies that filter using the current _filterMode.
        /// </summary>
        public SQLiteSortedDataProvider(SQLiteDataObjectProvider dataProvider,
                                        IEnumerable<SortDescriptor> sortDescriptions,
                                        IDatabaseQueue databaseQueue,
                                        String tempTableWithFilteredIDs,
                                        IEnumerable<IDataObjectProvider> dependentProviders = null)
        {
            if (dataProvider == null)
            {
                throw new ArgumentNullException("'dataProvider' parameter is null");
            }

            if (sortDescriptions == null)
            {
                throw new ArgumentNullException("'sortDescriptions' parameter is null");
            }

            if (sortDescriptions.GetEnumerator().MoveNext() == false)
            {
                throw new ArgumentException("'sortDescriptions' is empty");
            }

            if (databaseQueue == null)
            {
                throw new ArgumentNullException("'databaseQueue' parameter is null");
            }

            if (tempTableWithFilteredIDs == null)
            {
                throw new ArgumentNullException("'tempTableWithFilteredIDs' parameter is null");
            }

            _sqliteDataProvider = dataProvider;
            _dependentProviders = CreateDependentProvidersList(dependentProviders, sortDescriptions);
            SortOptions = sortDescriptions;
            DatabaseQueue = databaseQueue;
            _tempTableWithFilteredIDs = tempTableWithFilteredIDs;

            SubscribeDatabaseQueueConnectionEvents();
        }

        #region IDisposable Support

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        /// <summary>
        /// Drops the backup tables left by a connection close, unsubscribes from the queue,
        /// disposes the command cache and drops the sorted table. Each drop runs synchronously on
        /// the queue and ignores SQLiteException and ObjectDisposedException, so disposal goes on
        /// even if the connection is already gone.
        /// </summary>
        protected virtual void Dispose(Boolean disposing)
        {
            if (!_disposed)
            {
                if (disposing)
                {
                    if (_backupSortedTableName != null)
                    {
                        // При очистке бд может возникать ошибка, когда кто-то отосылает очистку, а кто-то инициирует удаление (закрытие) соединения.
                        try
                        {
                            DatabaseQueue.ExecuteSync((conn) =>
                            {
                                using (var command = new SQLiteCommand(conn))
                                {
                                    command.CommandText = "DROP TABLE IF EXISTS "
                                                          + _backupSortedTableName;

                                    command.ExecuteNonQuery();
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
                    if (_backupFilterTableName != null)
                    {
                        // При очистке бд может возникать ошибка, когда кто-то отосылает очистку, а кто-то инициирует удаление (закрытие) соединения.
                        try
                        {
                            DatabaseQueue.ExecuteSync((conn) =>
                            {
                                using (var command = new SQLiteCommand(conn))
                                {
                                    command.CommandText = "DROP TABLE IF EXISTS "
                                                          + _backupFilterTableName;

                                    command.ExecuteNonQuery();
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

                    // Unsubscribing before the cache and the sorted table are released stops a
                    // later close or reopen event from backing up or restoring tables for an
                    // instance that is being disposed.
                    UnsubscribeDatabaseQueueConnectionEvents();

                    if (_privateCommandCache != null)
                    {
                        _privateCommandCache.Dispose();
                        _privateCommandCache = null;
                    }

                    if (_tempTableName != null)
                    {
                        // При очистке бд может возникать ошибка, когда кто-то отосылает очистку, а кто-то инициирует удаление (закрытие) соединения.
                        try
                        {
                            DatabaseQueue.ExecuteSync((conn) =>
                            {
                                using (var command = new SQLiteCommand(conn))
                                {
                                    command.CommandText = "DROP TABLE IF EXISTS "
                                                          + _tempTableName;

                                    command.ExecuteNonQuery();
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
            // This is set outside the disposing branch, so a call with false also marks the
            // instance as disposed, even though it releases nothing.
            _disposed = true;
        }
        #endregion


        #region методы

        /// <summary>
        /// Returns the given dependent providers plus each entry of ParticipatingDataProviders from
        /// every descriptor's OrderedExtraQueriesToPassAsParameter. Those added entries are skipped
        /// if already present by Equals. Returns null when both sources are empty; for example,
        /// passing [A] with descriptors that reference A and B gives [A, B].
        /// </summary>
        private static IEnumerable<IDataObjectProvider> CreateDependentProvidersList(IEnumerable<IDataObjectProvider> dependentProviders,
                                                                                     IEnumerable<SortDescriptor> sortDescriptions)
        {
            List<IDataObjectProvider> ret = null;
            if (dependentProviders != null && dependentProviders.Count() > 0)
            {
                ret = new List<IDataObjectProvider>(dependentProviders);
            }
            if (sortDescriptions != null && sortDescriptions.Count() > 0)
            {
                foreach (var sd in sortDescriptions)
                {
                    // The ?. operator gives null for a missing collection, and null > 0 is false,
                    // so a null collection and an empty one are both skipped.
                    if (sd.OrderedExtraQueriesToPassAsParameter?.Count() > 0)
                    {
                        foreach (var ex in sd.OrderedExtraQueriesToPassAsParameter)
                        {
                            if (ex.ParticipatingDataProviders?.Count() > 0)
                            {
                                foreach (var pdp in ex.ParticipatingDataProviders)
                                {
                                    // ret is still null only when no dependent providers were
                                    // passed in, so the first participating provider starts a new
                                    // list.
                                    if (ret != null)
                                    {
                                        if (!ret.Contains(pdp))
                                        {
                                            ret.Add(pdp);
                                        }
                                    }
                                    else
                                    {
                                        ret = new List<IDataObjectProvider>();
                                        ret.Add(pdp);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return ret;
        }
        #endregion

        /// <summary>
        /// Признак того, что данный SQLiteFilteredDataProvider может быть использован.
        /// </summary>
        public Boolean IsSorted { get; private set; }

        /// <summary>
        /// Runs a full resort asynchronously on the queue. Unlike Update, a SQLiteException here is
        /// not wrapped in DataIsNotAvailableException.
        /// </summary>
        public Task Sort() => DatabaseQueue.ExecuteAsync((conn) => FullResortTable(conn));

        public IEnumerable<SortDescriptor> SortOptions { get; private set; }

        /// <summary>
        ///     <para>Возвращает количество объектов в коллекции.</para>
        /// </summary>
        public Int64 Count
        {
            get
            {
                // Before the first finished sort, and while a rebuild is running, the sorted table
                // may not exist, so zero is returned without a query.
                if (IsSorted == false)
                {
                    return 0L;
                }

                // The count is cached until FullResortTable clears it. A failed query leaves the
                // cache null, so the next read tries again.
                if (_count.HasValue == false)
                {
                    try
                    {
                        DatabaseQueue.ExecuteSync((conn) =>
                        {
                            String sqlCmdText = String.Format("SELECT count() FROM {0}",
                                                              _tempTableName);

                            var cmd = GetSQLiteCommand(sqlCmdText);
                            var val = cmd.ExecuteScalar();

                            _count = val.ToInt64();
                        });
                    }
                    catch (SQLiteException)
                    {
                    }
                    catch (InvalidCastException)
                    {
                    }
                }

                // Reached only when the count query threw; zero is returned instead of the
                // exception.
                if (_count.HasValue == false)
                {
                    return 0;
                }
                return _count.Value;
            }
        }

        /// <summary>
        /// Возвращает идентификатор объекта по его индексу в упорядоченной коллекции.
        /// </summary>
        /// <param name="index">Индекс объекта в упорядоченной коллекции.</param>
        /// <returns>Идентификатор объекта данных.</returns>
        public Int64 GetObjectIdByIndex(Int64 index)
        {
            // Returns -1 when the provider is unsorted, when the index is negative, when no row
            // has RowID index+1, or when the query fails.
            if (IsSorted == false)
            {
                return -1L;
            }

            if (index < 0L)
            {
                return -1L;
            }

            Int64 ret = -1L;

            try
            {
                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText = String.Format("SELECT ID FROM {0} WHERE RowID = ?",
                                                      _tempTableName);

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    // RowIDs start at 1 and indexes at 0, so index 0 reads RowID 1.
                    cmd.Parameters.Add(new SQLiteParameter() { Value = index + 1L });

                    var val = cmd.ExecuteScalar();

                    if (val != null && DBNull.Value.Equals(val) == false)
                    {
                        ret = val.ToInt64();
                    }
                });
            }
            catch (SQLiteException)
            {
            }
            catch (InvalidCastException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Joins the sorted table to the source on ID at RowID index+1 and builds the object from
        /// the first row. Returns null when unsorted, for a negative index, when no row matches, or
        /// when the query fails.
        /// </summary>
        public IDataObject GetObjectByIndex(Int64 index)
        {
            if (IsSorted == false)
            {
                return null;
            }

            if (index < 0L)
            {
                return null;
            }

            IDataObject ret = null;

            try
            {
                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText = String.Format("SELECT Source.* FROM {0},({1}) AS Source WHERE {0}.RowID = ? AND {0}.ID = Source.ID",
                                                      _tempTableName,
                                                      _sqliteDataProvider.TableName);

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = index + 1L });

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.HasRows)
                        {
                            // The RowID condition matches at most one sorted row, so only the
                            // first row is read.
                            reader.Read();
                            ret = _sqliteDataProvider.CreateDataObjectFromSQLReader(reader, false);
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

            return ret;
        }

        /// <summary>
        /// Gives "ORDER BY " plus the helper's clause for all descriptors. It is used only when no
        /// descriptor has a formatter function.
        /// </summary>
        private static String GetSQLSortRepresentation(IEnumerable<SortDescriptor> options)
        {
            return "ORDER BY " + SortDescriptorHelper.GetSQLClauseRepresentation(options);
        }

        /// <summary>
        /// Возвращает индекс объекта по его идентификатору из упорядоченного списка.
        /// </summary>
        /// <param name="objectId">Идентификатор объекта.</param>
        /// <returns>Индекс объекта.</returns>
        public Int64 GetIndexByObjectId(Int64 objectId)
        {
            // IDs of zero or below are treated as not present and return -1 without a query.
            if (IsSorted == false)
            {
                return -1L;
            }

            if (objectId <= 0L)
            {
                return -1L;
            }

            Int64 ret = -1L;

            try
            {
                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText = String.Format("SELECT RowID FROM {0} WHERE ID = ?",
                                                      _tempTableName);

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = objectId });
                    var val = cmd.ExecuteScalar();

                    if (val != null && DBNull.Value.Equals(val) == false)
                    {
                        ret = val.ToInt64();
                        // Turns the RowID into a zero-based index; RowID 5 gives index 4.
                        ret--;
                    }
                });
            }
            catch (SQLiteException)
            {
            }
            catch (InvalidCastException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Возвращает идентификаторы упорядоченной коллекции.
        /// </summary>
        public IList<Int64> GetOrderedIDs()
        {
            // Reads every ID in RowID order, which is the sorted order. Returns an empty list when
            // unsorted; if reading fails partway, the caught exception leaves the IDs already
            // added.
            List<Int64> ret = new List<Int64>();
            if (IsSorted == false)
            {
                return ret;
            }

            try
            {
                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText = String.Format("SELECT ID FROM {0} ORDER BY RowID",
                                                      _tempTableName);

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            ret.Add(reader.GetInt64(0));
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

            return ret;
        }

        /// <summary>
        /// Virtual, so a derived provider can sort and search against another source. Table naming,
        /// column descriptions and GetObjectByIndex still use _sqliteDataProvider.TableName
        /// directly.
        /// </summary>
        protected virtual String GetSourceTableName()
        {
            return _sqliteDataProvider.TableName;
        }

        /// <summary>
        /// Ищет индекс первого встречного объекта по предикату-строке
        /// </summary>
        private long FindFirstIndexImpl(String columnName,
                                        String sqlOperator,
                                        String predicateString)
        {
            // Returns the zero-based index of the lowest-RowID sorted row whose value passes
            // sqlOperator(predicate, value). Returns -1 when nothing matches or the query fails.
            if (columnName == null)
            {
                throw new ArgumentNullException(nameof(columnName));
            }

            Int64 ret = -1L;

            try
            {
                // Looks for a descriptor that sorts this column through a formatter function. If
                // one exists, the search compares against the formatted value already stored in
                // the sorted table instead of the raw source column.
                var sortDescr = SortOptions?.FirstOrDefault(sd => !String.IsNullOrWhiteSpace(sd.FormatterFunctionName) && sd.ColumnName == columnName);
                // formattedColumn is checked for null below to pick one of the two query forms.
                var formattedColumn = SortDescriptorHelper.GetCustomColumnName(sortDescr);

                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText;
                    if (formattedColumn != null)
                    {
                        // The operator name is called as a SQL function with the predicate first
                        // and the column value second. ORDER BY RowID makes ExecuteScalar return
                        // the earliest match.
                        sqlCmdText = "SELECT tempTable.RowID FROM " + _tempTableName + " AS tempTable JOIN (" + GetSourceTableName() + ") AS dataTable ON tempTable.ID = dataTable.ID WHERE " + sqlOperator + "(?, tempTable." + formattedColumn + ") ORDER BY tempTable.RowID";
                    }
                    else
                    {
                        sqlCmdText = "SELECT "
                                     + _tempTableName + ".RowID FROM " + _tempTableName + ",(" + GetSourceTableName() + ") AS Source WHERE "
                                     + _tempTableName + ".ID = Source.ID AND "
                                     + sqlOperator + "(?, Source." + columnName + ") "
                                     + "ORDER BY " + _tempTableName + ".RowID";
                    }

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    // A null predicate is bound as an empty string rather than SQL NULL.
                    cmd.Parameters.Add(new SQLiteParameter() { Value = predicateString ?? String.Empty });

                    var val = cmd.ExecuteScalar();

                    if (val != null && DBNull.Value.Equals(val) == false)
                    {
                        // Turns the one-based RowID of the match into a zero-based index.
                        ret = val.ToInt64() - 1L;
                    }
                });
            }
            catch (SQLiteException)
            {
            }
            catch (InvalidCastException)
            {
            }

            return ret;
        }

        /// <summary>
        /// Prefix search: it passes STARTSWITH as the SQL function that tests each value.
        /// </summary>
        public long FindFirstIndex(String columnName, String predicateString)
        {
            return FindFirstIndexImpl(columnName, "STARTSWITH", predicateString);
        }

        /// <summary>
        /// Ищет индекс следующего объекта по предикату-строке
        /// </summary>
        private long FindNextIndexImpl(String columnName,
                                       String sqlOperator,
                                       String predicateString,
                                       Int64 index)
        {
            // Works like FindFirstIndexImpl, but only RowIDs from index+1 upward are considered,
            // so the row at index itself can match. For example, index 3 binds 4 and returns the
            // first match at index 3 or later.
            if (columnName == null)
            {
                throw new ArgumentNullException(nameof(columnName));
            }

            Int64 ret = -1L;

            try
            {
                var sortDescr = SortOptions?.FirstOrDefault(sd => !String.IsNullOrWhiteSpace(sd.FormatterFunctionName) && sd.ColumnName == columnName);
                var formattedColumn = SortDescriptorHelper.GetCustomColumnName(sortDescr);

                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText;
                    if (formattedColumn != null)
                    {
                        sqlCmdText = "SELECT tempTable.RowID FROM " + _tempTableName + " AS tempTable JOIN (" + GetSourceTableName() + ") AS dataTable ON tempTable.ID = dataTable.ID WHERE tempTable.RowID >= ? AND " + sqlOperator + "(?, tempTable." + formattedColumn + ") ORDER BY tempTable.RowID ASC LIMIT 1";
                    }
                    else
                    {
                        sqlCmdText = "SELECT "
                                     + _tempTableName + ".RowID FROM " + _tempTableName + ",(" + GetSourceTableName() + ") AS Source WHERE "
                                     + _tempTableName + ".RowID >= ? AND "
                                     + _tempTableName + ".ID = Source.ID AND "
                                     + sqlOperator + "(?, Source." + columnName + ") "
                                     + "ORDER BY " + _tempTableName + ".RowID ASC LIMIT 1";
                    }

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    // Parameters are added in placeholder order: the RowID bound first, the
                    // predicate second.
                    cmd.Parameters.Add(new SQLiteParameter() { Value = index + 1L });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = predicateString ?? String.Empty });

                    var val = cmd.ExecuteScalar();

                    if (val != null && DBNull.Value.Equals(val) == false)
                    {
                        ret = val.ToInt64() - 1L;
                    }
                });
            }
            catch (SQLiteException)
            {
            }
            catch (InvalidCastException)
            {
            }

            return ret;
        }

        public Int64 FindNextIndex(String columnName,
                                   String predicateString,
                                   Int64 index)
        {
            return FindNextIndexImpl(columnName, "STARTSWITH", predicateString, index);
        }

        /// <summary>
        /// Ищет индекс предыдущего объекта по предикату-строке
        /// </summary>
        public Int64 FindPrevIndexImpl(String columnName,
                                    String sqlOperator,
                                    String predicateString,
                                    Int64 index)
        {
            // Mirrors FindNextIndexImpl downward: RowID <= index+1 with DESC LIMIT 1 returns the
            // nearest match at or before index. Unlike the other two Impl methods, this one is
            // public.
            if (columnName == null)
            {
                throw new ArgumentNullException(nameof(columnName));
            }

            Int64 ret = -1L;

            try
            {
                var sortDescr = SortOptions?.FirstOrDefault(sd => !String.IsNullOrWhiteSpace(sd.FormatterFunctionName) && sd.ColumnName == columnName);
                var formattedColumn = SortDescriptorHelper.GetCustomColumnName(sortDescr);

                DatabaseQueue.ExecuteSync((conn) =>
                {
                    String sqlCmdText;
                    if (formattedColumn != null)
                    {
                        sqlCmdText = "SELECT tempTable.RowID FROM " + _tempTableName + " AS tempTable JOIN (" + GetSourceTableName() + ") AS dataTable ON tempTable.ID = dataTable.ID WHERE tempTable.RowID <= ? AND " + sqlOperator + "(?, tempTable." + formattedColumn + ") ORDER BY tempTable.RowID DESC LIMIT 1";
                    }
                    else
                    {
                        sqlCmdText = "SELECT "
                                     + _tempTableName + ".RowID FROM " + _tempTableName + ",(" + GetSourceTableName() + ") AS Source WHERE "
                                     + _tempTableName + ".RowID <= ? AND "
                                     + _tempTableName + ".ID = Source.ID AND "
                                     + sqlOperator + "(?, Source." + columnName + ") "
                                     + "ORDER BY " + _tempTableName + ".RowID DESC LIMIT 1";
                    }

                    var cmd = GetSQLiteCommand(sqlCmdText);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = index + 1L });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = predicateString ?? String.Empty });

                    var val = cmd.ExecuteScalar();

                    if (val != null && DBNull.Value.Equals(val) == false)
                    {
                        ret = val.ToInt64();
                        ret--;
                    }
                });
            }
            catch (SQLiteException)
            {
            }
            catch (InvalidCastException)
            {
            }

            return ret;
        }

        public Int64 FindPrevIndex(String columnName,
                                   String predicateString,
                                   Int64 index)
        {
            return FindPrevIndexImpl(columnName, "STARTSWITH", predicateString, index);
        }


        #region regexp
        /// <summary>
        /// REGEXP is passed as the operator name, so the pattern is the function's first argument
        /// and the column value its second.
        /// </summary>
        public Int64 FindFirstIndexRegexp(String columnName, String regexp)
        {
            return FindFirstIndexImpl(columnName, "REGEXP", regexp);
        }

        public Int64 FindNextIndexRegexp(String columnName, String regexp, Int64 index)
        {
            return FindNextIndexImpl(columnName, "REGEXP", regexp, index);
        }

        public Int64 FindPrevIndexRegexp(String columnName, String regexp, Int64 index)
        {
            return FindPrevIndexImpl(columnName, "REGEXP", regexp, index);
        }
        #endregion

        /// <summary>
        /// Получение отфильтрованных Id
        /// </summary>
        public IList<Int64> FilteredIds
        {
            // The getter reads the filter table directly, even while a rebuild is queued.
            get { return GetFilteredIds(); }
            // The setter always uses Include mode and blocks until the queued filter change, and
            // any resort it causes, has finished.
            set { SetFilteredIds(value).Wait(); }
        }

        /// <summary>
        /// Переупорядочить список
        /// </summary>
        public Task Update()
        {
            // A SQLiteException from the resort is wrapped in DataIsNotAvailableException and
            // comes out through the returned task.
            return DatabaseQueue.ExecuteAsync((conn) =>
            {
                try
                {
                    FullResortTable(conn);
                }
                catch (SQLiteException exc)
                {
                    throw new DataIsNotAvailableException("", exc);
                }
            });
        }

        /// <summary>
        /// Moves one record to its new sorted place after its values change, without a full resort.
        /// It flushes caches, recomputes the record's formatted columns, finds where the record now
        /// belongs and shifts RowIDs. If the record is not in the sorted table, it returns without
        /// doing anything.
        /// </summary>
        public void UpdateRecord(Int64 recordId)
        {
            try
            {
                DatabaseQueue.ExecuteSync((conn) =>
                {
                    // GetIndexByObjectId returns -1 when the ID is absent, so adding 1 gives the
                    // record's RowID, or 0 when it is absent.
                    var currentRecordIndex = GetIndexByObjectId(recordId) + 1;
                    if (currentRecordIndex <= 0)
                    {
                        return;
                    }

                    FlushCached();
                    UpdateRecordInTempTable(recordId, conn);
                    // GetNewRowId gives the largest RowID of the rows that sort strictly before
                    // the record, or 0 when no row does.
                    var newIndexOfRecord = GetNewRowId(recordId, currentRecordIndex, conn);
                    // If the row just before the record is still directly ahead of it, nothing
                    // moves. For example, current RowID 5 with a new value of 4 leaves the record
                    // in place.
                    if (newIndexOfRecord + 1 != currentRecordIndex)
                    {
                        UpdateRowIds(currentRecordIndex, newIndexOfRecord, GetMaxRowId(), conn);
                    }
                });
            }
            catch (SQLiteException exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }

        /// <summary>
        /// Calls Commit on the source and on each dependent provider, as FullResortTable does,
        /// before UpdateRecord reads the record's values.
        /// </summary>
        private void FlushCached()
        {
            _sqliteDataProvider.Commit();

            if (_dependentProviders == null)
            {
                return;
            }

            foreach (var dp in _dependentProviders)
            {
                dp.Commit();
            }
        }

        /// <summary>
        /// For this record only, recomputes each sorted-table column that a formatter function
        /// produces, so GetNewRowId compares fresh formatted values. Descriptors without a
        /// formatter need no update here, because their values are read from the source.
        /// </summary>
        private void UpdateRecordInTempTable(Int64 recordId, SQLiteConnection conn)
        {
            var sourceTableColumnNames = GetSourceTableNameColumns();
            // Builds the qualified column list, such as "Src.A,Src.B" with the source name as
            // qualifier, and passes it to each formatter call as its arguments.
            var sourceTableColumnDescription = String.Join(",", sourceTableColumnNames.Select(colName => GetSourceTableName() + "." + colName));

            var funcSortDescriptions = SortOptions.Where(sortDesc => String.IsNullOrWhiteSpace(sortDesc.FormatterFunctionName) == false);
            foreach (var function in funcSortDescriptions)
            {
                var customColumnName = SortDescriptorHelper.GetCustomColumnName(function);
                // A fresh Guid is used both in the generated function call and as the key of the
                // registered FormattingFunctionParameter, so the two are matched for this one
                // statement only.
                var parameterGuid = Guid.NewGuid();
                var sqlFunction = SortDescriptorHelper.GetCustomFuncCall(function, parameterGuid.ToString(), sourceTableColumnDescription);
                var sql = "UPDATE " + _tempTableName + " SET " + customColumnName + "=(SELECT " + sqlFunction + " FROM " + GetSourceTableName() + " WHERE " + GetSourceTableName() + ".ID = " + _tempTableName + ".ID ) WHERE ID = ?";
                var cmd = GetSQLiteCommand(sql);
                cmd.Parameters.Add(new SQLiteParameter()
                {
                    Value = recordId
                });

                CustomFunctionParameterProvider.Instance.AddParameter(parameterGuid, new FormattingFunctionParameter(sourceTableColumnNames.ToList(), function.FormatterParameter)
                {
                    Connection = conn
                });
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    // Removing the registration in finally stops it from outliving the statement
                    // when the UPDATE fails.
                    CustomFunctionParameterProvider.Instance.RemoveParameter(parameterGuid);
                }
            }
        }

        private Int64 GetNewRowId(Int64 recordId, Int64 rowId, SQLiteConnection conn)
        {
            using (var cmd = new SQLiteCommand(conn))
            {
                var lowerThanConditions = new String[SortOptions.Count()];
                var includeEqualSqlComparator = new StringBuilder();

                var i = 0;
                foreach (var sortDescription in SortOptions)
                {
                    var parameterName = $"@param{i}";
                    var columnName = String.IsNullOrWhiteSpace(sortDescription.FormatterFunctionName)
                                        ? GetSourceTableName() + "." + sortDescription.ColumnName
                                        : SortDescriptorHelper.GetCustomColumnName(sortDescription);
                    // Plain columns take the record's current value from the source provider.
                    // Formatted columns take the value just written into the sorted table at the
                    // record's current RowID.
                    var paramValue = String.IsNullOrWhiteSpace(sortDescription.FormatterFunctionName)
                                        ? _sqliteDataProvider.GetObject(recordId)[sortDescription.ColumnName]
                                        : this.GetColumnValue(columnName, rowId);
                    cmd.Parameters.Add(new SQLiteParameter(parameterName, paramValue));
                    // If the source column declares a collation, it is added to each comparison,
                    // so ordering and equality follow that collation.
                    var collateNameFounded = SQLiteHelpers.GetCollateFunctionNameForColumn(this.GetSoutceTableColumnDescription(conn), sortDescription.ColumnName);
                    var collateName = collateNameFounded == null
                                        ? null
                                        : $" COLLATE {collateNameFounded} ";
                    // From the second descriptor on, each term starts with equality on all earlier
                    // columns, which gives the tie-breaking chain.
                    var equalSqlComparator = i > 0 ? includeEqualSqlComparator.ToString() + " AND " : null;
                    var operand = sortDescription.Ascending
                                    ? '<'
                                    : '>';

                    lowerThanConditions[i] = $"({equalSqlComparator}{columnName} {operand} {parameterName}{collateName})";

                    if (i > 0)
                    {
                        includeEqualSqlComparator.Append(" AND ");
                    }

                    includeEqualSqlComparator.Append(columnName + " = " + parameterName + collateName);

                    i++;
                }

                cmd.CommandText = "SELECT max(" + _tempTableName + ".RowID) FROM " + _tempTableName +
                                  " JOIN " + GetSourceTableName() + " ON " + _tempTableName + ".ID = " + GetSourceTableName() + ".ID " +
                                  "WHERE " + String.Join(" OR ", lowerThanConditions);

                var val = cmd.ExecuteScalar();

                // NULL, meaning no row sorts before the record, becomes 0, so the record belongs
                // at the first position.
                return val == null || DBNull.Value.Equals(val) ? 0 : val.ToInt64();
            }
        }
        /// <summary>
        /// Reads one column of the sorted table at a given RowID. The command comes from the
        /// private cache and may already carry the parameter from an earlier call, so that
        /// parameter is overwritten instead of a second one being added.
        /// </summary>
        private object GetColumnValue(string columnName, Int64 rowId)
        {
            var getValueDataCommand = GetSQLiteCommand("SELECT " + columnName + " FROM " + _tempTableName + " WHERE RowId = ?");
            if (getValueDataCommand.Parameters.Count > 0)
            {
                getValueDataCommand.Parameters[0].Value = rowId;
            }
            else
            {
                getValueDataCommand.Parameters.Add(new SQLiteParameter() { Value = rowId });
            }
            return getValueDataCommand.ExecuteScalar();
        }

        /// <summary>
        /// Called only after the record was found, so the table has rows and max(RowID) is not
        /// NULL.
        /// </summary>
        private Int64 GetMaxRowId()
        {
            return GetSQLiteCommand("SELECT max(RowID) FROM " + _tempTableName).ExecuteScalar().ToInt64();
        }

        /// <summary>
        /// Moves the row at currentRowId to just after newRowId inside one transaction. RowIDs must
        /// stay unique, so the row is first parked at maxRowId+1, the rows between are lifted above
        /// it and lowered back shifted by one, and then the parked row takes the freed slot.
        /// Example of moving down, with max 10, current 3 and new 6: row 3 goes to 11, rows 4..6 go
        /// to 12..14 and then back to 3..5, and the row lands at 6.
        /// </summary>
        private void UpdateRowIds(Int64 currentRowId, Int64 newRowId, Int64 maxRowId, SQLiteConnection conn)
        {
            using (var trans = conn.BeginTransaction())
            {
                ChangeRowId(currentRowId, maxRowId + 1, trans);
                Int64 delta;
                if (newRowId >= currentRowId)
                {
                    delta = maxRowId + 1 - currentRowId;
                    MoveRowIdForBlock(currentRowId, newRowId + 1, delta, trans);
                    MoveRowIdBackForBlock(maxRowId + 1, delta + 1, trans);
                }
                else
                {
                    // Moving up, the target is the slot after newRowId. Example with max 10,
                    // current 7 and new 2: the target is 3, delta is 9, rows 3..6 go to 12..15,
                    // subtracting 8 gives 4..7, and the parked row lands at 3.
                    newRowId = newRowId + 1;
                    delta = maxRowId + 2 - newRowId;
                    MoveRowIdForBlock(newRowId - 1, currentRowId, delta, trans);
                    MoveRowIdBackForBlock(maxRowId + 1, delta - 1, trans);
                }
                ChangeRowId(maxRowId + 1, newRowId, trans);
                trans.Commit();
            }
        }

        /// <summary>
        /// Adds delta to every RowID strictly between the two bounds; both bounds are exclusive.
        /// </summary>
        private void MoveRowIdForBlock(Int64 fromRowId, Int64 toRowId, Int64 delta, SQLiteTransaction trans)
        {
            using (var updateRowIdCommand = new SQLiteCommand("UPDATE " + _tempTableName + " SET RowID=RowID+" + delta + " WHERE RowID>? AND RowID<?", trans.Connection, trans))
            {
                updateRowIdCommand.Parameters.Add(new SQLiteParameter() { Value = fromRowId });
                updateRowIdCommand.Parameters.Add(new SQLiteParameter() { Value = toRowId });
                updateRowIdCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Subtracts delta from every RowID above fromRowId. The parked row sitting exactly at
        /// fromRowId is not touched.
        /// </summary>
        private void MoveRowIdBackForBlock(Int64 fromRowId, Int64 delta, SQLiteTransaction trans)
        {
            using (var updateRowIdCommand = new SQLiteCommand("UPDATE " + _tempTableName + " SET RowID=RowID-" + delta + " WHERE RowID>?", trans.Connection, trans))
            {
                updateRowIdCommand.Parameters.Add(new SQLiteParameter() { Value = fromRowId });
                updateRowIdCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Renames a single RowID; used to park the moved row above the maximum and to place it in
        /// its target slot.
        /// </summary>
        private void ChangeRowId(Int64 oldRowId, Int64 newRowId, SQLiteTransaction trans)
        {
            using (var updateRowIdCommand = new SQLiteCommand("UPDATE " + _tempTableName + " SET RowID=? WHERE RowID=?", trans.Connection, trans))
            {
                updateRowIdCommand.Parameters.Add(new SQLiteParameter() { Value = newRowId });
                updateRowIdCommand.Parameters.Add(new SQLiteParameter() { Value = oldRowId });
                updateRowIdCommand.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns an empty list when there is no filter table. A SQLiteException keeps whatever
        /// IDs were already read.
        /// </summary>
        public IList<Int64> GetFilteredIds()
        {
            List<Int64> ret = new List<long>();
            if (_tempTableWithFilteredIDs != null)
            {
                try
                {
                    DatabaseQueue.ExecuteSync((conn) =>
                    {
                        String sqlCmdText = "SELECT ID FROM " + _tempTableWithFilteredIDs;

                        SQLiteCommand cmd = GetSQLiteCommand(sqlCmdText);
                        using (var reader = cmd.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                ret.Add(reader.GetInt64(0));
                            }
                        }
                    });
                }
                catch (SQLiteException)
                {

                }
            }

            return ret;
        }

        public Task SetFilteredIds(IList<Int64> filteredIds, FilterMode filterMode = FilterMode.Include)
        {
            // The mode is stored at once, before the queued work runs, so FilterMode and the
            // resort it causes already see the new value.
            Boolean filterModeChanged = _filterMode != filterMode;
            _filterMode = filterMode;

            return DatabaseQueue.ExecuteAsync((conn) =>
            {
                // IsSorted stays false for the whole queued update, so reads return empty results
                // instead of querying tables that are being rebuilt. If this work throws, it stays
                // false.
                IsSorted = false;

                Boolean changesExists = true;

                if (filteredIds != null && filteredIds.Count == 0)
                {
                    // Empty filteredIds same to null -> no filters.
                    filteredIds = null;
                }
                if (_tempTableWithFilteredIDs != null && filteredIds != null)
                {
                    // Already have filter - check it.
                    String sqlCmdText = "SELECT COUNT() FROM " + _tempTableWithFilteredIDs;

                    SQLiteCommand commandGetCommandRowsCount = GetSQLiteCommand(sqlCmdText);

                    Int64 expectedValue = 0L;

                    var c = commandGetCommandRowsCount.ExecuteScalar();
                    if (c != null)
                    {
                        expectedValue = c.ToInt64();
                    }

                    // Values are compared only when the counts match, because different counts
                    // already mean a change. The Int32.MaxValue bound keeps the (int) capacity
                    // cast below valid.
                    if (expectedValue == filteredIds.Count && expectedValue < Int32.MaxValue)
                    {
                        sqlCmdText = "SELECT ID FROM " + _tempTableWithFilteredIDs;

                        SQLiteCommand commandExisted = GetSQLiteCommand(sqlCmdText);

                        List<Int64> existingIds = new List<long>((int)expectedValue);
                        using (var reader = commandExisted.ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                existingIds.Add(reader.GetInt64(0));
                            }
                        }

                        // Except compares as sets, so order and duplicates are not counted as
                        // changes. A changed mode alone also forces a rewrite.
                        changesExists = filterModeChanged || filteredIds.Except(existingIds).Any() || existingIds.Except(filteredIds).Any();
                        if (!changesExists)
                        {
                            // Clearing the list skips the rewrite below, and the table keeps its
                            // current rows.
                            filteredIds = null;
                        }
                    }
                    if (changesExists)
                    {
                        // Delete table content.
                        sqlCmdText = "DELETE FROM " + _tempTableWithFilteredIDs;
                        // The emptied table is filled again below with the new IDs.
                        GetSQLiteCommand(sqlCmdText).ExecuteNonQuery();
                    }
                }
                else if (_tempTableWithFilteredIDs == null && filteredIds != null)
                {
                    // New filter - create filter table.
                    _tempTableWithFilteredIDs = "FILTERED_FOR_SORTEDLIST_" + Guid.NewGuid().ToString("N");
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        // The filter table has a single ID column, which the sort joins against
                        // source IDs.
                        cmd.CommandText = String.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} (ID INTEGER)", _tempTableWithFilteredIDs);
                        cmd.ExecuteNonQuery();
                    }
                }
                else if (_tempTableWithFilteredIDs != null && filteredIds == null)
                {
                    // Remove filter - drop filter table.
                    using (SQLiteCommand cmd = new SQLiteCommand(conn))
                    {
                        // Removing the filter drops the table and clears its name, so the resort
                        // below covers every source row.
                        cmd.CommandText = "DROP TABLE IF EXISTS " + _tempTableWithFilteredIDs;
                        cmd.ExecuteNonQuery();
                    }
                    _tempTableWithFilteredIDs = null;
                }
                else // _tempTableWithFilteredIDs == null && filteredIds == null
                {
                    // No sense - no filter & no filter table.
                    changesExists = false;
                }

                // Проверка существоания _tempTableWithFilteredIDs предотвращает вставку в удаленную таблицу если между этим действием был вызван метод SetFilteredIds
                if (_tempTableWithFilteredIDs != null && filteredIds != null)
                {
                    // Write filteredIds into table.
                    conn.WriteListIntoTemporaryTable(filteredIds, _tempTableWithFilteredIDs, GetSQLiteCommand, writeNullIfEmpty: true);
                }

                // A resort runs only when the filter table was created, emptied or dropped. With
                // no filter table and no IDs, a mode change alone does not resort.
                if (changesExists)
                {
                    FullResortTable(conn);
                }

                IsSorted = true;
            });
        }

        /// <summary>
        /// Rebuilds the sorted table from scratch. It clears the cached count, commits the source
        /// and dependent providers, drops the old table and sorts into a new one. IsSorted is false
        /// while this runs and true afterwards; if the sort throws, it stays false.
        /// </summary>
        private void FullResortTable(SQLiteConnection conn)
        {
            IsSorted = false;
            _count = null;

            // Сбрасываем кеш записей. Если дочерняя скачет к первой записи, то
            // метод таблицы GetObjectByIndex будет возвращать последнюю закреплённую запись
            _sqliteDataProvider.Commit();

            if (_dependentProviders != null)
            {
                foreach (var dp in _dependentProviders)
                {
                    dp.Commit();
                }
            }

            // Passing null makes ClearTempTable queue the drop asynchronously instead of running
            // it on this connection. It clears _tempTableName at once, so the new table gets a
            // fresh name without waiting for the drop.
            ClearTempTable(null);
            SortIntoTempTable(conn);

            IsSorted = true;
        }

        /// <summary>
        /// With a connection, the drop runs straight away. With null, it is queued through
        /// ExecuteAsync and the returned task is not awaited. In both cases the name is cleared at
        /// once.
        /// </summary>
        protected virtual void ClearTempTable(SQLiteConnection conn)
        {
            Action<SQLiteConnection, String> executeCommandAction = (conn2, cmdText) =>
            {
                using (var cmd = new SQLiteCommand(conn2))
                {
                    cmd.CommandText = cmdText;
                    cmd.ExecuteNonQuery();
                }
            };

            if (_tempTableName != null)
            {
                String sqlCmdText = "DROP TABLE IF EXISTS " + _tempTableName;

                if (conn == null)
                {
                    DatabaseQueue.ExecuteAsync((conn2) =>
                    {
                        // The lambda captures the SQL text, not the field, so clearing
                        // _tempTableName below does not change which table the queued drop
                        // removes.
                        executeCommandAction(conn2, sqlCmdText);
                    });
                }
                else
                {
                    executeCommandAction(conn, sqlCmdText);
                }

                _tempTableName = null;
            }
        }

        /// <summary>
        /// Creates a new temporary table of IDs with CREATE TABLE AS SELECT ... ORDER BY, so the
        /// rows get RowIDs in sort order, which every index lookup relies on. It then indexes ID
        /// for lookups by object ID and joins back to the source.
        /// </summary>
        private void SortIntoTempTable(SQLiteConnection conn)
        {
            // The source table name plus a hyphen-free Guid gives each rebuild its own table,
            // separate from an old one still waiting in the queue to be dropped.
            _tempTableName = _sqliteDataProvider.TableName + Guid.NewGuid().ToString("N");

            // If any descriptor uses a formatter function, the helper builds the ORDER BY together
            // with a list of function calls that become extra columns of the sorted table.
            // Otherwise, a plain ORDER BY is used.
            var sortedColumnsDescription = SortOptions.FirstOrDefault(sd => String.IsNullOrWhiteSpace(sd.FormatterFunctionName) == false);
            SortDescriptorHelper.ResultSet formattedSortedColumns = null;
            String prerenderedOrderString = null;
            if (sortedColumnsDescription == null)
            {
                prerenderedOrderString = GetSQLSortRepresentation(SortOptions);
            }
            else
            {
                formattedSortedColumns = SortDescriptorHelper.GetSQLClauseRepresentationIncludeFormattingFunction(SortOptions, GetSourceTableName(), GetSourceTableNameColumns());
            }

            using (SQLiteCommand cmd = new SQLiteCommand(conn))
            {
                if (_tempTableWithFilteredIDs == null)
                {
                    // The last format argument adds ", " plus the function calls when there are
                    // formatted columns. String.Format writes a null argument as empty, so a plain
                    // sort selects ID alone.
                    cmd.CommandText = String.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT ID{3} FROM ({1}) {2}",
                                                    _tempTableName,
                                                    GetSourceTableName(),
                                                    (formattedSortedColumns?.OrderByClause ?? prerenderedOrderString),
                                                    formattedSortedColumns != null ? (", " + formattedSortedColumns.FunctionCallList) : null);
                }
                else
                {
                    // Include keeps only source rows whose ID is in the filter table. The other
                    // mode uses LEFT JOIN with IS NULL to keep only the rows whose ID is missing
                    // from it.
                    if (_filterMode == FilterMode.Include)
                    {
                        cmd.CommandText = String.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT {1}.ID AS ID{4} FROM ({1}) INNER JOIN {3} ON {1}.ID = {3}.ID {2}",
                                                        _tempTableName,
                                                        GetSourceTableName(),
                                                        (formattedSortedColumns?.OrderByClause ?? prerenderedOrderString),
                                                        _tempTableWithFilteredIDs,
                                                        formattedSortedColumns != null ? (", " + formattedSortedColumns.FunctionCallList) : null);
                    }
                    else
                    {
                        cmd.CommandText = String.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT {1}.ID AS ID{4} FROM ({1}) LEFT JOIN {3} ON {1}.ID = {3}.ID WHERE {3}.ID IS NULL {2}",
                                                        _tempTableName,
                                                        GetSourceTableName(),
                                                        (formattedSortedColumns?.OrderByClause ?? prerenderedOrderString),
                                                        _tempTableWithFilteredIDs,
                                                        formattedSortedColumns != null ? (", " + formattedSortedColumns.FunctionCallList) : null);
                    }
                }

                if (formattedSortedColumns != null)
                {
                    // Each global parameter is registered under its Guid for the CREATE statement
                    // only, and the finally block below removes it even if the statement fails.
                    foreach (var globalParameter in formattedSortedColumns.GlobalParameterGuids)
                    {
                        CustomFunctionParameterProvider.Instance.AddParameter(globalParameter.Key, new FormattingFunctionParameter(GetSourceTableNameColumns().ToList(), globalParameter.Value.FormatterParameter)
                        {
                            Connection = conn
                        });
                    }
                }
                try
                {
                    cmd.ExecuteNonQuery();
                }
                finally
                {
                    if (formattedSortedColumns != null)
                    {
                        foreach (var globalParameterGuid in formattedSortedColumns.GlobalParameterGuids)
                        {
                            CustomFunctionParameterProvider.Instance.RemoveParameter(globalParameterGuid.Key);
                        }
                    }
                }

                // The index on ID serves GetIndexByObjectId and the ID joins in the Find methods
                // and in GetObjectByIndex.
                cmd.CommandText = String.Format("CREATE INDEX IF NOT EXISTS IX_Sorted_{0}_ID ON {1} (ID ASC)",
                                               _tempTableName,
                                               _tempTableName);
                cmd.ExecuteNonQuery();
            }
        }

        /// <summary>
        /// Returns a command for the text from a private cache created on first use by the queue.
        /// The queue must also implement ISQLiteCommandCacheManager; otherwise the as-cast gives
        /// null and this call throws a NullReferenceException.
        /// </summary>
        protected SQLiteCommand GetSQLiteCommand(String cmdText)
        {
            if (_privateCommandCache == null)
            {
                _privateCommandCache = (DatabaseQueue as ISQLiteCommandCacheManager).CreatePrivateCache();
            }

            return _privateCommandCache.GetCommand(cmdText);
        }


        /// <summary>
        /// Shows the last mode passed to SetFilteredIds, even if its queued work has not run yet.
        /// </summary>
        public FilterMode FilterMode => _filterMode;

        FilterMode _filterMode;

        /// <summary>
        /// Column names come from the source provider's column info keys; they are used as
        /// formatter arguments and to build the qualified column list.
        /// </summary>
        protected virtual IList<string> GetSourceTableNameColumns()
        {
            return _sqliteDataProvider.GetColumnsInfo().Keys.ToList();
        }

        #region DatabaseQueue connect/disconnect

        private void SubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, nameof(IDatabaseQueue.ConnectionTemporaryClosed), DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, nameof(IDatabaseQueue.ConnectionReopened), DatabaseQueue_ConnectionReopened);
        }

        private void UnsubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, nameof(IDatabaseQueue.ConnectionTemporaryClosed), DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, nameof(IDatabaseQueue.ConnectionReopened), DatabaseQueue_ConnectionReopened);
        }

        /// <summary>
        /// SQLite temporary tables belong to their connection, so the sorted and filter tables are
        /// handed to CreatePersistentTableFromTempTable under backup names, and their temporary
        /// names are cleared. A backup name is created once and reused by later closes until a
        /// reopen clears it. Any failure is rethrown as DataIsNotAvailableException.
        /// </summary>
        protected virtual void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
        {
            try
            {
                // Закрытие базы само - прекращает все транзакции. Соответственно
                // 1. можно не закрывать транзакции.
                // 2. нужно вызвать событие об окончании транзакции.

                if (IsSorted)
                {
                    if (_backupSortedTableName == null)
                    {
                        _backupSortedTableName = "Backup_SordetDataProvider_" + Guid.NewGuid().ToString("N");
                    }
                    SQLiteSortedDataProviderBase.CreatePersistentTableFromTempTable(DatabaseQueue, _backupSortedTableName, _tempTableName);

                    // Queries return empty results until the reopen handler restores the table and
                    // sets the flag again.
                    IsSorted = false;
                    _tempTableName = null;
                }

                if (_tempTableWithFilteredIDs != null)
                {
                    if (_backupFilterTableName == null)
                    {
                        _backupFilterTableName = "Backup_SordetDataProvider_Filter_" + Guid.NewGuid().ToString("N");
                    }
                    SQLiteSortedDataProviderBase.CreatePersistentTableFromTempTable(DatabaseQueue, _backupFilterTableName, _tempTableWithFilteredIDs);

                    _tempTableWithFilteredIDs = null;
                }


                // Cached commands belong to the old connection; the next GetSQLiteCommand builds a
                // new cache.
                if (_privateCommandCache != null)
                {
                    _privateCommandCache.Dispose();
                    _privateCommandCache = null;
                }
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }

        /// <summary>
        /// Restores each backup into a temporary table with a newly made name, marks the provider
        /// sorted again and clears the backup name, so Dispose no longer drops that backup. Any
        /// failure is rethrown as DataIsNotAvailableException.
        /// </summary>
        protected virtual void DatabaseQueue_ConnectionReopened(object sender, EventArgs e)
        {
            try
            {
                // Переоткрытие базы не приводит к незавершённым транзакциям. Соответственно нет событий между закрытием и открытием.

                if (_backupSortedTableName != null)
                {
                    String sortTableName = _sqliteDataProvider.TableName + Guid.NewGuid().ToString("N");
                    SQLiteSortedDataProviderBase.CreateTempTableFromPersistantTable(DatabaseQueue, sortTableName, _backupSortedTableName, "ID");

                    _tempTableName = sortTableName;
                    _backupSortedTableName = null;

                    IsSorted = true;
                }

                if (_backupFilterTableName != null)
                {
                    String filterTableName = "FILTERED_FOR_SORTEDLIST_" + Guid.NewGuid().ToString("N");
                    SQLiteSortedDataProviderBase.CreateTempTableFromPersistantTable(DatabaseQueue, filterTableName, _backupFilterTableName, "ID");

                    _tempTableWithFilteredIDs = filterTableName;
                    _backupFilterTableName = null;
                }
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }
        #endregion



        /// <summary>
        /// The source table's column descriptions are read once, using the connection of the first
        /// call, and reused for the life of the instance.
        /// </summary>
        private string[] GetSoutceTableColumnDescription(SQLiteConnection conn)
        {
            if (_sourceTableColumnsTextDescription == null)
            {
                _sourceTableColumnsTextDescription = conn.GetColumnsTextDescription(_sqliteDataProvider.TableName);
            }

            return _sourceTableColumnsTextDescription;
        }

        /// <summary>
        /// Set while the connection is temporarily closed. A non-null value means a sorted table is
        /// waiting to be restored, and Dispose drops it if it never is.
        /// </summary>
        String _backupSortedTableName;

        /// <summary>
        /// Filter-table counterpart of _backupSortedTableName, with the same life cycle and the
        /// same cleanup in Dispose.
        /// </summary>
        String _backupFilterTableName;

        /// <summary>
        /// Cache filled by GetSoutceTableColumnDescription; GetNewRowId reads it to find the
        /// collation of each sort column.
        /// </summary>
        String[] _sourceTableColumnsTextDescription;
    }
}
