/*
 * Gives a sorted, index-addressable view over data objects stored in SQLite. A subclass fills a
 * temporary table in sorted order, and that table's 1-based RowID is the sort position; public
 * methods turn it into a 0-based index by subtracting or adding one. Instance queries run inside
 * delegates passed to the database queue, using commands from a private command cache that is
 * created on first use and dropped on dispose or when the queue raises ConnectionTemporaryClosed.
 * Until Sort has succeeded, lookups return 0, -1, null or an empty list, and SQLite or cast errors
 * during a lookup are reported as the same not-found values. Static helpers move a sorted table
 * between temporary and persistent storage and build a temporary table from the Person table's
 * schema.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using System.Threading.Tasks;
using FTM.Shared;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	/// <summary>
	/// Subclasses supply TempTableName and SortIntoTempTable, and may override GetFromClause to
	/// change the source the temp table's ID column is joined against.
	/// </summary>
	internal abstract class SQLiteSortedDataProviderBase : ISortedDataProvider, IDisposable
	{
		/// <summary>
		/// Both arguments are required; the subscription made here is removed again in
		/// Dispose(true).
		/// </summary>
		public SQLiteSortedDataProviderBase(
			ISlimDataObjectProvider slimDataProvider,
			IDatabaseQueue databaseQueue)
		{
			if (slimDataProvider == null)
			{
				throw new ArgumentNullException("'slimDataProvider' parameter is null");
			}

			if (databaseQueue == null)
			{
				throw new ArgumentNullException("'databaseQueue' parameter is null");
			}

			mDataProvider = slimDataProvider;
			DatabaseQueue = databaseQueue;
			SubscribeDatabaseQueueConnectionEvents();
		}

		public bool IsSorted
		{
			get;
			protected set;
		}

		/// <summary>
		/// IsSorted turns true only after SortIntoTempTable returns without throwing. A
		/// SQLiteException is rethrown as DataIsNotAvailableException inside the queued delegate.
		/// The cached count is not reset here; subclasses reset it through ClearAllCaches.
		/// </summary>
		public Task Sort()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			return DatabaseQueue.ExecuteAsync(delegate(SQLiteConnection conn)
			{
				try
				{
					this.SortIntoTempTable(conn);
					this.IsSorted = true;
				}
				catch (SQLiteException ex)
				{
					throw new DataIsNotAvailableException("Sort()", ex);
				}
			});
		}

		/// <summary>
		/// The count is read once from the temp table and kept in mCount until ClearAllCaches runs.
		/// </summary>
		public virtual long Count
		{
			get
			{
				if (IsDisposed)
				{
					throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
				}

				if (IsSorted == false)
				{
					return 0;
				}

				// If the query fails, mCount stays null, so this call returns 0 and the next call
				// queries again.
				if (mCount.HasValue == false)
				{
					try
					{
						DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
						{
							var sqlCmdText = String.Format("SELECT count() FROM {0}", TempTableName);
							var sqlCmd = GetSQLiteCommand(sqlCmdText);
							var obj = sqlCmd.ExecuteScalar();
							mCount = obj.ToInt64();
						});
					}
					catch (SQLiteException)
					{
					}
					catch (InvalidCastException)
					{
					}
				}

				if (mCount.HasValue == false)
				{
					return 0;
				}

				return mCount.Value;
			}
		}

		public IEnumerable<SortDescriptor> SortOptions
		{
			get;
			protected set;
		}

		/// <summary>
		/// Maps an object id to its 0-based position. For example, an ID stored at RowID 5 gives 4.
		/// Non-positive ids and ids not present give -1 without an error.
		/// </summary>
		public virtual long GetIndexByObjectId(long objectId)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			if (objectId <= 0)
			{
				return -1;
			}

			long result = -1;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = String.Format("SELECT RowID FROM {0} WHERE ID = ?", TempTableName);
					var sqlCmd = GetSQLiteCommand(sqlCmdText);

					var sqlParamId = new SQLiteParameter();
					sqlParamId.Value = objectId;
					sqlCmd.Parameters.Add(sqlParamId);

					var obj = sqlCmd.ExecuteScalar();

					// ExecuteScalar yields null when no row matches and DBNull when the column is
					// NULL; both leave the result at -1.
					if (obj != null && DBNull.Value.Equals(obj) == false)
					{
						result = obj.ToInt64();
						// Converts the 1-based RowID into the 0-based index callers use.
						--result;
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// Loads the full object at a sorted position by joining the temp table's ID to the source
		/// table. A missing row or a failed query gives null.
		/// </summary>
		public virtual IDataObject GetObjectByIndex(long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return null;
			}

			if (index < 0)
			{
				return null;
			}

			IDataObject result = null;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = String.Format(
						"SELECT Source.* FROM {0},{1} AS Source WHERE {0}.RowID = ? AND {0}.ID = Source.ID",
						TempTableName, GetFromClause());
					var sqlCmd = GetSQLiteCommand(sqlCmdText); 

					var sqlParamId = new SQLiteParameter();
					// Index 0 addresses RowID 1.
					sqlParamId.Value = (index + 1);
					sqlCmd.Parameters.Add(sqlParamId);

					using (var reader = sqlCmd.ExecuteReader())
					{
						// RowID is unique, so at most one row is read and turned into a data
						// object.
						if (reader.HasRows)
						{
							reader.Read();
							result = mDataProvider.CreateDataObjectFromSQLReader(reader, false);
						}
					}					
				});
			}
			catch (SQLiteException)
			{
			}
			catch (System.InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// Runs the connection-level overload on the queue and maps failures to -1.
		/// </summary>
		public virtual long GetObjectIdByIndex(long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			if (index < 0)
			{
				return -1;
			}

			long result = -1;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					result = this.GetObjectIdByIndex(conn, index);
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// Each Find method passes the operator name STARTSWITH or REGEXP to the shared Impl
		/// methods, which call it as operator(predicate, Source.column) in the query.
		/// </summary>
		public virtual long FindFirstIndex(string columnName, string predicateString)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindFirstIndexImpl(columnName, "STARTSWITH", predicateString);
		}

		public virtual long FindNextIndex(string columnName, string predicateString, long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindNextIndexImpl(columnName, "STARTSWITH", predicateString, index);
		}

		public virtual long FindPrevIndex(string columnName, string predicateString, long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindPrevIndexImpl(columnName, "STARTSWITH", predicateString, index);
		}

		public virtual long FindFirstIndexRegexp(string columnName, string regexp)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindFirstIndexImpl(columnName, "REGEXP", regexp);
		}

		public virtual long FindNextIndexRegexp(string columnName, string regexp, long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindNextIndexImpl(columnName, "REGEXP", regexp, index);
		}

		public virtual long FindPrevIndexRegexp(string columnName, string regexp, long index)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			if (IsSorted == false)
			{
				return -1;
			}

			return FindPrevIndexImpl(columnName, "REGEXP", regexp, index);
		}

		/// <summary>
		/// Returns IDs in sort order. If reading fails partway, the list holds the IDs read before
		/// the failure.
		/// </summary>
		public virtual IList<long> GetOrderedIDs()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			var result = new List<long>();

			if (IsSorted == false)
			{
				return result;
			}

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = String.Format("SELECT ID FROM {0} ORDER BY RowID", TempTableName);
					var sqlCmd = GetSQLiteCommand(sqlCmdText); 

					using (var sqlReader = sqlCmd.ExecuteReader())
					{
						while (sqlReader.Read())
						{
							result.Add(sqlReader.GetInt64(0));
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

			return result;
		}

		/// <summary>
		/// Repeated calls do nothing. IsDisposed is set only after Dispose(true) returns, so
		/// overrides still see the object as live.
		/// </summary>
		public void Dispose()
		{
			if (IsDisposed == true)
			{
				return;
			}

			Dispose(true);

			IsDisposed = true;
		}

		protected bool IsDisposed {get; private set;}

		protected abstract string TempTableName { get; }

		/// <summary>
		/// Overrides should call this base so the event handler is removed and the command cache is
		/// released.
		/// </summary>
		protected virtual void Dispose(bool disposing)
		{
			if (disposing)
			{
				UnsubscribeDatabaseQueueConnectionEvents();
				if (mPrivateCommandCache != null)
				{
					mPrivateCommandCache.Dispose();
					mPrivateCommandCache = null;
				}
			}
		}

		/// <summary>
		/// The queue must implement ISQLiteCommandCacheManager; otherwise the cast gives null and
		/// the call throws. Commands are looked up by their SQL text.
		/// </summary>
		protected SQLiteCommand GetSQLiteCommand(string cmdText)
		{
			if (mPrivateCommandCache == null)
			{
				mPrivateCommandCache = (DatabaseQueue as ISQLiteCommandCacheManager).CreatePrivateCache();
			}

			return mPrivateCommandCache.GetCommand(cmdText);
		}

		protected IDatabaseQueue DatabaseQueue { get; private set; }

		/// <summary>
		/// Produces the ORDER BY clause subclasses can use when filling the temp table.
		/// </summary>
		protected static string GetSQLSortRepresentation(IEnumerable<SortDescriptor> options)
		{
			return "ORDER BY " + SortDescriptorHelper.GetSQLClauseRepresentation(options);
		}

		/// <summary>
		/// Must be called with a connection from inside a queue delegate. For example, index 2
		/// binds RowID 3, and a missing row returns -1.
		/// </summary>
		protected virtual long GetObjectIdByIndex(SQLiteConnection conn, long index)
		{
			long result = -1;

			var sqlCmdText = String.Format("SELECT ID FROM {0} WHERE RowID = ?", TempTableName);
			var sqlCmd = GetSQLiteCommand(sqlCmdText); 

			var sqlParamId = new SQLiteParameter();
			sqlParamId.Value = (index + 1);
			sqlCmd.Parameters.Add(sqlParamId);

			var obj = sqlCmd.ExecuteScalar();

			if (obj != null && DBNull.Value.Equals(obj) == false)
			{
				result = obj.ToInt64();
			}

			return result;
		}

		protected abstract void SortIntoTempTable(SQLiteConnection conn);

		/// <summary>
		/// By default the joined source is the slim provider's table.
		/// </summary>
		protected virtual string GetFromClause()
		{
			return mDataProvider.TableName;
		}

		/// <summary>
		/// Finds the smallest sorted position whose source row satisfies the operator. columnName
		/// and sqlOperator are spliced into the SQL text, and only the predicate is bound. A null
		/// predicate is bound as an empty string.
		/// </summary>
		protected virtual long FindFirstIndexImpl(string columnName, string sqlOperator, string predicateString)
		{
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}

			long result = -1;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = "SELECT " + TempTableName + ".RowID FROM " + TempTableName + "," + GetFromClause() +
						" AS Source WHERE " +
						TempTableName + ".ID = Source.ID AND " +
						sqlOperator + "(?, Source." +
						columnName + ") ORDER BY " + TempTableName + ".RowID";

					var sqlCmd = GetSQLiteCommand(sqlCmdText);

					var sqlParamPredicate = new SQLiteParameter();
					sqlParamPredicate.Value = predicateString ?? String.Empty;
					sqlCmd.Parameters.Add(sqlParamPredicate);

					// The query is ordered by RowID, so ExecuteScalar takes the first match in
					// sort order.
					var obj = sqlCmd.ExecuteScalar();

					if (obj != null && DBNull.Value.Equals(obj) == false)
					{
						result = obj.ToInt64();
						--result;
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// The search includes the start position: index 3 binds RowID &gt;= 4, so a match at RowID
		/// 4 returns 3 and the next match at RowID 6 returns 5.
		/// </summary>
		protected virtual long FindNextIndexImpl(string columnName, string sqlOperator, string predicateString, long index)
		{
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}

			long result = -1;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = "SELECT " + TempTableName + ".RowID FROM " + TempTableName + "," + GetFromClause() +
						" AS Source WHERE " +
						TempTableName + ".RowID >= ? AND " + TempTableName + ".ID = Source.ID AND " +
						sqlOperator + "(?, Source." +
						columnName + ") ORDER BY " + TempTableName + ".RowID ASC LIMIT 1";

					var sqlCmd = GetSQLiteCommand(sqlCmdText);


					// Parameters bind by position, so the RowID must be added before the predicate
					// to match the order of the placeholders.
					var sqlParamId = new SQLiteParameter();
					sqlParamId.Value = (index + 1);
					sqlCmd.Parameters.Add(sqlParamId);

					var sqlParamPredicate = new SQLiteParameter();
					sqlParamPredicate.Value = predicateString ?? String.Empty;
					sqlCmd.Parameters.Add(sqlParamPredicate);

					var obj = sqlCmd.ExecuteScalar();

					if (obj != null && DBNull.Value.Equals(obj) == false)
					{
						result = obj.ToInt64();
						--result;
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// Mirror of FindNextIndexImpl: RowID &lt;= index + 1, descending, LIMIT 1, so the start
		/// position itself can be returned.
		/// </summary>
		protected virtual long FindPrevIndexImpl(string columnName, string sqlOperator, string predicateString, long index)
		{
			if (columnName == null)
			{
				throw new ArgumentNullException("columnName");
			}

			long result = -1;

			try
			{
				DatabaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
				{
					var sqlCmdText = "SELECT " + TempTableName + ".RowID FROM " + TempTableName + "," + GetFromClause() +
						" AS Source WHERE " +
						TempTableName + ".RowID <= ? AND " + TempTableName + ".ID = Source.ID AND " +
						sqlOperator + "(?, Source." +
						columnName + ") ORDER BY " + TempTableName + ".RowID DESC LIMIT 1";

					var sqlCmd = GetSQLiteCommand(sqlCmdText);

					var sqlParamId = new SQLiteParameter();
					sqlParamId.Value = (index + 1);
					sqlCmd.Parameters.Add(sqlParamId);

					var sqlParamPredicate = new SQLiteParameter();
					sqlParamPredicate.Value = predicateString ?? String.Empty;
					sqlCmd.Parameters.Add(sqlParamPredicate);

					var obj = sqlCmd.ExecuteScalar();

					if (obj != null && DBNull.Value.Equals(obj) == false)
					{
						result = obj.ToInt64();
						--result;
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return result;
		}

		/// <summary>
		/// Clears the cached count; subclasses that keep more cached values extend this.
		/// </summary>
		protected virtual void ClearAllCaches()
		{
			mCount = null;
		}

		/// <summary>
		/// Copies the temp table to a persistent table in RowID order, then drops the temp table.
		/// The copy must succeed before the drop runs, because both commands share one delegate.
		/// </summary>
		internal static void CreatePersistentTableFromTempTable(IDatabaseQueue databaseQueue, string persistentTableName, string tempTableName)
		{
			databaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
			{
				using (var sqlCmd = new SQLiteCommand(conn))
				{
					sqlCmd.CommandText = "CREATE TABLE " + persistentTableName + " AS SELECT * FROM " + tempTableName + " ORDER BY " + tempTableName + ".RowID";
					sqlCmd.ExecuteNonQuery();

					sqlCmd.CommandText = "DROP TABLE IF EXISTS " + tempTableName;
					sqlCmd.ExecuteNonQuery();
				}
			});
		}

		/// <summary>
		/// Restores a temporary table from its persistent copy in RowID order, indexes
		/// indexColumnName, and drops the persistent table. If the temp table already exists it is
		/// kept as it is, yet the persistent table is still dropped.
		/// </summary>
		internal static void CreateTempTableFromPersistantTable(IDatabaseQueue databaseQueue, string tempTableName, string persistentTableName, string indexColumnName)
		{
			databaseQueue.ExecuteSync(delegate(SQLiteConnection conn)
			{
				using (var sqlCmd = new SQLiteCommand(conn))
				{
					sqlCmd.CommandText = "CREATE TEMPORARY TABLE IF NOT EXISTS " + tempTableName + " AS SELECT * FROM " + persistentTableName + " ORDER BY " + persistentTableName + ".RowID"; 
					sqlCmd.ExecuteNonQuery();

					sqlCmd.CommandText = "CREATE INDEX IF NOT EXISTS IX_Sorted_" + tempTableName + "_ID ON " + tempTableName + " (" + indexColumnName + " ASC)"; 
					sqlCmd.ExecuteNonQuery();

					sqlCmd.CommandText = "DROP TABLE IF EXISTS " + persistentTableName;
					sqlCmd.ExecuteNonQuery();
				}
			});
		}

		/// <summary>
		/// The event is named by string, so it must match the event name on IDatabaseQueue.
		/// </summary>
		private void SubscribeDatabaseQueueConnectionEvents()
		{
			WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(
				DatabaseQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
		}

		private void UnsubscribeDatabaseQueueConnectionEvents()
		{
			WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(
				DatabaseQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
		}

		/// <summary>
		/// Dropping the cache makes the next GetSQLiteCommand create a new one from the queue.
		/// </summary>
		private void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
		{
			if (mPrivateCommandCache != null)
			{
				mPrivateCommandCache.Dispose();
				mPrivateCommandCache = null;
			}
		}

		/// <summary>
		/// Rewrites the Person table's CREATE statement into a TEMPORARY table with another name.
		/// For example, CREATE TABLE Person (...) with name T becomes CREATE TEMPORARY TABLE T
		/// (...), with an extra space on each side of TEMPORARY.
		/// </summary>
		internal static void CreatePeopleTempTable(SQLiteConnection conn, string tempTableName)
		{
			string createStatement = SQLiteHelpers.GetCreationStatement(conn, "Person");

			// TEMPORARY таблица никогда не сохраняется в ФС
			int indexOfCreate = createStatement.IndexOf("create", StringComparison.OrdinalIgnoreCase);
			// The search ignores case, and only the first occurrence is changed.
			if (indexOfCreate == -1)
			{
				throw new DataIsNotAvailableException("create statement is incorrect at 'create'");
			}
			// Adding 6, the length of "create", puts the keyword right after CREATE.
			createStatement = createStatement.Insert(indexOfCreate + 6, " TEMPORARY ");

			// Изменение имени таблицы
			int indexOfPeople = createStatement.IndexOf("person", StringComparison.OrdinalIgnoreCase);
			if (indexOfPeople == -1)
			{
				throw new DataIsNotAvailableException("create statement is incorrect at 'people'");
			}

			// 6 is the length of "person". The first case-insensitive match after the insertion is
			// taken as the table name.
			createStatement = createStatement.Remove(indexOfPeople, 6);
			createStatement = createStatement.Insert(indexOfPeople, tempTableName);

			// Последние проверки
			bool isStatementCorrect = false;
			using (var sqlCmd = new SQLiteCommand(conn))
			{
				sqlCmd.CommandText = createStatement;
				sqlCmd.ExecuteNonQuery(); 

				isStatementCorrect = true;
			}             

			if (isStatementCorrect == false)
			{
				throw new DataIsNotAvailableException("create statement doesn't find");
			}

		}

		// Member variables

		private ISlimDataObjectProvider mDataProvider;

		/// <summary>
		/// Null until GetSQLiteCommand first needs it; reset to null by Dispose(true) and by the
		/// connection-closed handler.
		/// </summary>
		private ISQLitePrivateCommandCache mPrivateCommandCache;

		/// <summary>
		/// Null means the count has not been read, or the last read failed.
		/// </summary>
		private long? mCount;
	}
}
