using System;
using System.Collections;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.SQLiteImpl.DataObjects;
using FTM.Data.DF.Utils;
using System.Threading.Tasks;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	/// <summary>
	/// Subclasses supply TableName and can override DefaultValues, CommitConstraints,
	/// UpdateDateColumnTitle, Dispose and the reader-to-object factories; every SQL string here
	/// embeds TableName directly.
	/// </summary>
	internal abstract class SQLiteDataObjectProvider : IDataObjectProvider, ISlimDataObjectProvider, ISQLDisposable
	{
		#region consts
		/// <summary>
		/// SaveObject flushes when the buffer holds more than this many rows, so up to 257 rows can
		/// wait before a save forces a commit.
		/// </summary>
		private int kPendingChangesMaxSize = 256;
		#endregion
		#region vars
		private ISQLiteDatabaseManager _databaseManager;
		/// <summary>
		/// Row ID mapped to the column/value pairs still waiting for an UPDATE; later saves for the
		/// same ID overwrite earlier values per column.
		/// </summary>
		private IDictionary<long, Dictionary<string, object>> _pendingChanges;
		/// <summary>
		/// Column name to declared type, filled once by GetColumnsInfo and reused afterwards.
		/// </summary>
		private IDictionary<string, object> _columnDescription;
		/// <summary>
		/// Table column names sorted by cid, built lazily by ColumnNames; reader position i is
		/// assumed to hold _columnNames[i] for SELECT * queries.
		/// </summary>
		private List<string> _columnNames;
		/// <summary>
		/// Temporary sort indexes created by EnsureExistingIndex, kept oldest first and capped at
		/// five.
		/// </summary>
		private IList<FTM.Data.DF.Utils.SortIndex> _cachedIndexes;
		/// <summary>
		/// One shared parameter carrying null, added once for every null value in an INSERT so that
		/// no slot from _insertParams is used for it.
		/// </summary>
		private SQLiteParameter _nullValueParam = new SQLiteParameter() { Value = null };
		/// <summary>
		/// Reusable positional parameters for DoCommit, seeded with ten on first use and grown when
		/// an update needs more.
		/// </summary>
		private List<SQLiteParameter> _doCommitParamCache = new List<SQLiteParameter>(20);
		//build statments 
		protected Nullable<Int64> _currentFreeID;
		/// <summary>
		/// Reusable INSERT parameters sized to the column count; non-null values take slots in
		/// order. _currentFreeID, when set, is the next ID to assign explicitly on insert.
		/// </summary>
		private SQLiteParameter[] _insertParams;
		#endregion

		public abstract string TableName { get; }

		#region constructor
		public SQLiteDataObjectProvider(ISQLiteDatabaseManager databaseManager)
		{
			// Every member dereferences the manager without further checks, so a null one is
			// rejected at construction.
			if (databaseManager is null)
			{
				throw new NullReferenceException("databaseManager mustn't be equals to null");
			}

			_databaseManager = databaseManager;
			// The outer map is concurrent, but the per-row dictionaries stored in it are plain
			// Dictionary instances.
			_pendingChanges = new ConcurrentDictionary<long, Dictionary<string, object>>();
			_cachedIndexes = new List<FTM.Data.DF.Utils.SortIndex>();
			// IDs are reported as available by default; subclasses can switch this through the
			// protected setter, and it is passed to every data object built from a reader.
			IsIDAvailable = true;
		}
		#endregion

		#region ISQLDisposable

		/// <summary>
		/// Drops all the temporary files created in the database, such as temporary tables and indexes
		/// </summary>
		/// <param name="conn"></param>
		public virtual void Dispose(SQLiteConnection conn)
		{
			// Each cached sort index is dropped from the database on the given connection before
			// the list is emptied, so a later EnsureExistingIndex recreates them.
			if (_cachedIndexes.Count > 0)
			{
				_cachedIndexes.Dispose(conn);
				_cachedIndexes.Clear();
			}

			// After disposal inserts that contain null values no longer have the shared null
			// parameter to add.
			_nullValueParam = null;
		}
		#endregion

		#region protected
		protected ISQLiteDatabaseManager DatabaseManager
		{
			get
			{
				return _databaseManager;
			}
		}
		#endregion

		/// <summary>
		/// Default implementation for CommitConstraints
		/// </summary>
		protected virtual void CommitConstraints()
		{
		}

		public long GetCount()
		{
			long res = 0;

			try
			{
				// A null connection leaves res at 0; an empty table yields 0 from count().
				_databaseManager.DatabaseQueue.ExecuteSync(
					(conn) =>
					{
						if (conn is null)
						{
							return;
						}

						using (var cmd = new SQLiteCommand($"SELECT count() FROM {TableName}", conn))
						{
							object temp = cmd.ExecuteScalar();
							if (temp != null && temp != DBNull.Value)
							{
								res = IntegralUnboxing.ToInt64(temp);
							}
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (SQLiteException x)
			{
				// An SQLite I/O error is swallowed and the method returns 0; any other SQLite
				// error is wrapped.
				if (x.ResultCode != SQLiteErrorCode.IoErr)
				{
					throw new DataIsNotAvailableException("", x);
				}
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return res;
		}

		public int NumberOfSortedObjects => throw new NotImplementedException();

		public IDataObject GetObject(long id)
		{
			return GetObject(id, null);
		}

		#region IDataObjectProvider

		public IDataObject GetObject(long id, params string[] columnNames)
		{
			try
			{
				IDataObject res = null;
				_databaseManager.DatabaseQueue.ExecuteSync
				(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						//clean up everything that can change the structure of stored data
						ISQLiteCommandCacheManager cmdMngr = _databaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
						// Only flushes pending changes when this ID has some, so the row read
						// reflects unsaved edits for it.
						PrepareBeforeRead(conn, id, cmdMngr);

						//select statement with concatenated ',' names of the columns that were requested
						string columns;
						// Example: columnNames {"Name","Age"} gives "SELECT ID,Name,Age FROM T
						// WHERE ID=?"; ID is always prepended so the object can be identified.
						if (columnNames is null || columnNames.Length == 0)
						{
							columns = "*";
						}
						else
						{
							columns = "ID," + string.Join(",", columnNames);
						}
						string selectStr = $"SELECT {columns} FROM {TableName} WHERE ID=?";

						//Execute statement
						var cmd = GetSQLiteCommand(selectStr);
						SQLiteParameter idParam = new SQLiteParameter();
						idParam.Value = id;
						cmd.Parameters.Add(idParam);
						using (var reader = cmd.ExecuteReader())
						{
							if (reader.HasRows && reader.Read())
							{
								// A non-empty column list marks the object as partial, which makes
								// the factory copy only ID by name.
								res = CreateDataObjectFromSQLReader(reader, columnNames != null && columnNames.Length > 0);
							}
						}
					}
				);
				return res;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		public void Commit()
		{
			// Skips entering the queue when nothing is buffered; the check reads the concurrent
			// map outside the queue.
			if (_pendingChanges.Count == 0)
			{
				return;
			}
			try
			{
				_databaseManager.DatabaseQueue.ExecuteSync(
					(conn) =>
					{
						if (conn is null)
						{
							return;
						}

						ISQLiteCommandCacheManager cmdMngr = _databaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
						// Runs the batched UPDATE inside the queue callback so it uses the same
						// connection and command cache as other operations.
						DoCommitIfRequired(conn, cmdMngr);
					}
				);
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		public DateTime LastUpdateDate
		{
			get
			{
				DateTime resData = default(DateTime);
				try
				{
					_databaseManager.DatabaseQueue.ExecuteSync
					(
					(conn) =>
					{
						if (conn is null)
						{
							return;
						}

						ISQLiteCommandCacheManager cmdMngr = _databaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
						// All pending rows are flushed first so the maximum includes unsaved
						// update dates.
						PrepareBeforeRead(conn, cmdMngr);

						string sql = string.Format("SELECT max({0}) FROM {1}",
						this.UpdateDateColumnTitle, this.TableName);
						SQLiteCommand command = GetSQLiteCommand(sql);
						object lastDate = command.ExecuteScalar();
						// The scalar is cast straight to DateTime and converted to UTC; a cast
						// failure surfaces as DataIsNotAvailableException.
						resData = ((DateTime)lastDate).ToUniversalTime();
					}
					);
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new DataIsNotAvailableException("", e);
				}
				return resData;
			}
		}

		public long MaxID
		{
			get
			{
				long resData = 0;
				try
				{
					_databaseManager.DatabaseQueue.ExecuteSync
					(
						(conn) =>
						{
							if (conn is null)
							{
								return;
							}

							string sql = string.Format("SELECT max(ID) FROM {0}", this.TableName);
							object maxID = (this.GetSQLiteCommand(sql).ExecuteScalar());

							// max(ID) returns NULL for an empty table, in which case MaxID stays
							// 0.
							if (!(maxID is null) && !Convert.IsDBNull(maxID))
							{
								resData = IntegralUnboxing.ToInt64(maxID);
							}
						}
					);
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new DataIsNotAvailableException("", e);
				}
				return resData;
			}
		}

		public long CreateObject()
		{
			long createdObjectId = 0;
			IDictionary<string, object> defValue = this.DefaultValues();
			// Without defaults the row is inserted with table defaults only; otherwise the
			// defaults go through the regular insert path with explicit values.
			if (defValue is null || defValue.Count == 0)
			{
				try
				{
					this._databaseManager.DatabaseQueue.ExecuteSync(
						(conn) =>
						{
							if (conn is null)
							{
								return;
							}

							SQLiteCommand command = null;
							if (defValue is null || defValue.Count == 0)
							{
								// In this path the ID comes from SQLite's rowid assignment, read
								// back with GetLastInsertRowId on the same connection right after
								// the insert.
								var sql = $"INSERT INTO {TableName} DEFAULT VALUES";
								command = GetSQLiteCommand(sql);
							}

							var nChanged = command.ExecuteNonQuery();
							command.Parameters.Clear();

							if (nChanged == -1)
							{
								var sqlEx = new SQLiteException("Couldn't insert row in table: " + this.TableName);
								throw sqlEx;
							}

							createdObjectId = GetLastInsertRowId(conn);

							if (_databaseManager.JournalProvider != null && _databaseManager.JournalProvider.IsJournaling)
							{
								// Journaling records the insert with a fresh GUID and the defaults
								// dictionary, which may be null here.
								this._databaseManager.JournalProvider.AddOperation(this.TableName, OpearationType.Insert, createdObjectId, Guid.NewGuid(), defValue);
							}
						});
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new DataIsNotAvailableException("", e);
				}

			}
			else
			{
				createdObjectId = CreateObjectWithData_Impl(defValue);
			}

			return createdObjectId;
		}

		/// <summary>
		/// Creates a new data object with specified unique column `id` and default values for
		/// all other fields.
		/// </summary>
		/// <exception cref="DataIsNotAvailableException">Cannot connect to the database.</exception>
		/// <exception cref="DataIsNotAvailableException">Cannot insert a new row in the table.</exception>
		/// <param name="id">Unique column value to be used for the new data object.</param>
		public void CreateObjectWithID(long id)
		{
			// The ID is passed as an initial value, so it is merged over the defaults and written
			// explicitly; the returned ID is discarded.
			IDictionary<string, object> dict = new Dictionary<string, object>
			{
				{ "ID", id }
			};
			this.CreateObjectWithData(dict);
		}

		public long CreateObjectWithData(IDictionary<string, object> initialValues)
		{
			if (initialValues is null)
			{
				throw new ArgumentNullException("initialValues is equal to null");
			}

			IDictionary<string, object> defValue = this.DefaultValues();
			// Initial values override defaults key by key. Example: defaults {Sex:0, Name:""} with
			// {Name:"Ann"} become {Sex:0, Name:"Ann"}; with no defaults the caller's dictionary
			// itself is used and may gain an ID entry.
			if (defValue != null)
			{
				foreach (var iVal in initialValues)
				{
					defValue[iVal.Key] = iVal.Value;
				}
			}
			else
			{
				defValue = initialValues;
			}

			return CreateObjectWithData_Impl(defValue);
		}

		public IDataObject CreateAndReturnObjectWithData(IDictionary<string, object> initialValues)
		{
			if (initialValues is null)
			{
				throw new ArgumentNullException("initialValues is equal to null");
			}

			// Add default values to given initial values
			IDictionary<string, object> defValue = this.DefaultValues();
			if (defValue != null)
			{
				foreach (var iVal in initialValues)
				{
					defValue[iVal.Key] = iVal.Value;
				}
			}
			else
			{
				defValue = initialValues;
			}

			long id = CreateObjectWithData_Impl(defValue);

			// Setup ID value to the rest of given initial values
			defValue["ID"] = id;

			// Setup rest of the fields with null values
			foreach (var column in this.ColumnNames)
			{
				// Missing columns are filled with null so the returned object carries every table
				// column without a second read; the database row itself may hold column defaults
				// instead.
				if (!defValue.ContainsKey(column))
				{
					defValue[column] = null;
				}
			}

			var sqliteDataObject = new FTM.Data.DF.SQLiteImpl.DataObjects.SQLiteDataObject(defValue, this, false, true);
			// Change tracking is off in direct access mode, matching objects built from readers.
			sqliteDataObject.IsTrackUnsavedChangesEnable = !this.CreateObjectWithDirectAccessMode;

			return sqliteDataObject;
		}

		/// <summary>
		/// Builds fiiled insert statment and information about columns
		/// </summary>
		/// <param name="initialValues">columns with their values</param>
		/// <returns>A tuple, Item1 - is raw view of the insert statement, Item2 set column that goes as parameterss.
		/// To get the values use strArray[0] = initialValues[tuple[1][0]]
		/// , 0 - is the index of insert stattement argument,
		/// </returns>
		protected virtual Tuple<string, ICollection<string>> GenerateInsertDescription(IDictionary<string, object> initialValues)
		{
			// Item2 is the same key collection used for the column list, so enumerating it later
			// yields values in the same order as the columns.
			ICollection<string> colum = initialValues.Keys;
			string columnList = string.Join(",", colum);

			StringBuilder builder = new StringBuilder(2 * colum.Count);
			// One "?," per column, then the trailing comma is removed. Example: three keys give
			// "?,?,?". An empty dictionary makes Remove fail, so at least one key is required.
			builder.Insert(0, "?,", colum.Count);

			string valuesClause = builder.Remove(builder.Length - 1, 1).ToString();
			string sqlStatment = null;
			// Without explicit ID management the statement also selects last_insert_rowid(),
			// letting ExecuteScalar return the new row's ID.
			if (_currentFreeID == null)
			{
				sqlStatment = $"INSERT INTO {TableName} ({columnList}) VALUES ({valuesClause});select last_insert_rowid();";
			}
			else
			{
				sqlStatment = $"INSERT INTO {TableName} ({columnList}) VALUES ({valuesClause});";
			}

			var res = new Tuple<string, ICollection<string>>(sqlStatment, colum);

			// Allocated once, sized by ColumnNames, which caps how many non-null values one insert
			// can bind.
			if (_insertParams == null)
			{
				_insertParams = new SQLiteParameter[ColumnNames.Count];
				for (int i = 0; i < ColumnNames.Count; i++)
				{
					_insertParams[i] = new SQLiteParameter();
				}
			}
			return res;
		}

		protected long CreateObjectWithData_Impl(IDictionary<string, object> initialValues)
		{
			if (initialValues is null)
			{
				throw new ArgumentNullException("initialValues is equal to null");
			}

			// Gives subclasses a hook to run their own pending work before a row is inserted.
			this.CommitConstraints();
			long createdObjectId = 0;

			try
			{
				_databaseManager.DatabaseQueue.ExecuteSync(
					(conn) =>
					{
						if (conn is null)
						{
							return;
						}

						// With explicit ID management the next free ID overrides any ID in the
						// caller's dictionary, and that dictionary is modified.
						if (_currentFreeID != null)
						{
							initialValues["ID"] = _currentFreeID.Value;
						}

						Tuple<string, ICollection<string>> tuple = GenerateInsertDescription(initialValues);
						SQLiteCommand command = this.GetSQLiteCommand(tuple.Item1);

						//fill with argument
						int paramIndex = 0;

						foreach (string column in tuple.Item2)
						{
							object value = null;
							SQLiteParameter temParam = null;
							initialValues.TryGetValue(column, out value);
							// Positional binding: each "?" takes the next added parameter.
							// Example: {ID:5, Name:"A", Note:null} binds _insertParams[0]=5,
							// _insertParams[1]="A" and then the shared null parameter; paramIndex
							// advances only for non-null values.
							if (value != null)
							{
								temParam = _insertParams[paramIndex];
								// Clearing the type lets the reused parameter infer its type from
								// the new value instead of keeping the previous one.
								temParam.ResetDbType();
								temParam.Value = value;
								++paramIndex;
							}
							else
							{
								temParam = _nullValueParam;
							}
							command.Parameters.Add(temParam);
						}

						// Here the trailing select returns the rowid; a null result is turned into
						// an insert failure.
						if (_currentFreeID == null)
						{
							object lastIndexObj = command.ExecuteScalar();
							if (lastIndexObj is null || Convert.IsDBNull(lastIndexObj))
							{
								var sqlEx = new SQLiteException("Couldn't insert row in table: " + this.TableName);
								throw sqlEx;
							}
							else
							{
								createdObjectId = IntegralUnboxing.ToInt64(lastIndexObj);
							}
						}
						else
						{
							// With explicit IDs the ID is already known; on success the counter
							// advances. Example: MaxID 41 gives IDs 42, then 43.
							var nChanged = command.ExecuteNonQuery();
							if (nChanged == -1)
							{
								var sqlEx = new SQLiteException("Couldn't insert row in table: " + this.TableName);
								throw sqlEx;
							}
							else
							{
								createdObjectId = _currentFreeID.Value;
								_currentFreeID++;
							}
						}

						// Journaling receives the full value dictionary including the ID written
						// above when explicit IDs are used.
						if (_databaseManager.JournalProvider != null && _databaseManager.JournalProvider.IsJournaling)
						{
							_databaseManager.JournalProvider.AddOperation(TableName, OpearationType.Insert, createdObjectId, Guid.NewGuid(), initialValues);
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return createdObjectId;
		}

		/// <summary>
		/// Return the latest change date for this DataObjectProvider. This is the max value of all updatedates
		/// </summary>
		/// <returns></returns>
		public virtual DateTime GetLatestChangeDate()
		{
			// Returned unchanged when the table is empty or every update date is NULL.
			DateTime minUpdateTime = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

			try
			{
				_databaseManager.DatabaseQueue.ExecuteSync(
						conn =>
						{
							if (conn is null)
							{
								return;
							}

							ISQLiteCommandCacheManager cmdMngr = _databaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
							PrepareBeforeRead(conn, cmdMngr);

							// This method always reads the column named UpdateDate, while
							// LastUpdateDate reads UpdateDateColumnTitle.
							string readCommand = $"SELECT MAX({"UpdateDate"}) FROM {TableName}";

							using (var reader = GetSQLiteCommand(readCommand).ExecuteReader())
							{
								if (reader.Read() && !reader.IsDBNull(0))
								{
									minUpdateTime = reader.GetDateTime(0);
								}
							}
						});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return minUpdateTime;
		}
		#endregion

		///<summary>
		///Specify which mode to use when creating a new object.
		///By default, the object.SaveChanges mode is used.
		///This property is used when UI takes the responsibility to commit the update directly
		///</summary>
		public bool CreateObjectWithDirectAccessMode { get; set; }

		/// <summary>
		/// Tries to remove row with provided ID from the table.
		/// </summary>
		/// <param name="objectID">ID to remove certain row.</param>
		public void RemoveObject(long objectID)
		{
			int delRes = 1;
			try
			{
				this._databaseManager.DatabaseQueue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						// The ID goes in as a parameter; no pending update for this ID is removed
						// from the buffer.
						string sqlStatment = $"DELETE FROM {this.TableName} WHERE ID=?";
						SQLiteCommand cmd = this.GetSQLiteCommand(sqlStatment);
						SQLiteParameter idParam = new SQLiteParameter();
						idParam.Value = objectID;
						cmd.Parameters.Add(idParam);
						cmd.ExecuteScalar();
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			if (delRes <= 0)
			{
				throw new DataIsNotAvailableException($"Row with {objectID} doesn't exist");
			}
		}

		#region ISlimDataObjectProvider

		/// <summary>
		/// Creates and saves new data object into database / queue
		/// </summary>
		/// <param name="id">ID of object to be saved</param>
		/// <param name="changedValues">Dictionary of changed values</param>
		void ISlimDataObjectProvider.SaveObject(long id, IDictionary<string, object> changedValues)
		{
			if (changedValues is null)
			{
				throw new NullReferenceException("'changedValues' parameter is null");
			}

			// The size check happens before the new row is added, so the flush happens on the save
			// that would push past the limit.
			if (_pendingChanges.Count > kPendingChangesMaxSize)
			{
				this.Commit();
			}

			// The caller's dictionary gains the ID, and because all of its entries are copied
			// below, the UPDATE also sets ID to itself.
			changedValues["ID"] = id;

			try
			{
				Dictionary<string, object> currentChanges;
				// Merges into an existing entry. Example: saving {Name:"A"} then {Age:3} for ID 7
				// leaves {Name:"A", ID:7, Age:3}, flushed as one UPDATE.
				if (!_pendingChanges.TryGetValue(id, out currentChanges))
				{
					currentChanges = new Dictionary<string, object>();
					_pendingChanges[id] = currentChanges;
				}

				foreach (var change in changedValues)
				{
					currentChanges[change.Key] = change.Value;
				}
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		/// <summary>
		/// Creates and saves new data object into database / queue
		/// </summary>
		/// <param name="changedValues">Dictionary of changed values with presence of the unique field 'ID'</param>
		void ISlimDataObjectProvider.SaveObject(IDictionary<string, object> changedValues)
		{
			if (changedValues is null)
			{
				throw new NullReferenceException("'changedValues' parameter is null");
			}

			// The ID value is unboxed to Int64 whatever integral type it was stored as.
			if (changedValues.ContainsKey("ID") == false)
			{
				throw new KeyNotFoundException("'ID' field is absent");
			}

			((ISlimDataObjectProvider)this).SaveObject(IntegralUnboxing.ToInt64(changedValues["ID"]), changedValues);
		}

		/// <summary>
		/// Reads the value of the specified variable.
		/// </summary>
		/// <param name="objectID">Database column value.</param>
		/// <param name="columnName">Name of the columns to read.</param>
		/// <returns>Returns the value of the column. null if there is no data.</returns>
		object ISlimDataObjectProvider.ReadValue(long objectID, string columnName)
		{
			if (columnName is null)
			{
				throw new NullReferenceException("'columnName' parameter is null");
			}

			object result = null;

			try
			{
				this._databaseManager.DatabaseQueue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						ISQLiteCommandCacheManager cmdMngr = _databaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
						// Only flushes if this row has pending changes, so the value read includes
						// unsaved edits.
						PrepareBeforeRead(conn, objectID, cmdMngr);

						// columnName is inserted into the SQL text as is, so it must be a valid
						// column expression.
						string sqlStatment = $"SELECT {columnName} FROM {this.TableName} WHERE ID=?";
						SQLiteCommand cmd = this.GetSQLiteCommand(sqlStatment);
						SQLiteParameter idParam = new SQLiteParameter();
						idParam.Value = objectID;
						cmd.Parameters.Add(idParam);
						result = cmd.ExecuteScalar();
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			// ExecuteScalar gives null when no row matches and DBNull when the column is NULL;
			// both reach the caller as null.
			if ((object)result is DBNull)
			{
				return null;
			}

			return result;
		}

		/// <summary>
		/// Get column names and their declared types in dictionary
		/// </summary>
		/// <returns>Column names and their declared types</returns>
		public IDictionary<string, object> GetColumnsInfo()
		{
			// Cached after the first call; if the callback got no connection the result stays null
			// and the next call queries again.
			if (_columnDescription is null)
			{
				try
				{
					IDictionary<string, object> columnDescription = null;
					this._databaseManager.DatabaseQueue.ExecuteSync(
						conn =>
						{
							if (conn is null)
							{
								return;
							}

							using (SQLiteCommand statement = new SQLiteCommand($"pragma table_info({this.TableName})", conn))
							{
								using (SQLiteDataReader reader = statement.ExecuteReader())
								{
									columnDescription = new Dictionary<string, object>();
									while (reader.Read())
									{
										columnDescription[reader.GetString(1)] = reader.GetValue(2);
									}
								}
							}
						});
					_columnDescription = columnDescription;
				}
				catch (OutOfMemoryException)
				{
					throw;
				}
				catch (Exception e)
				{
					throw new DataIsNotAvailableException("", e);
				}
			}

			return _columnDescription;
		}

		/// <summary>
		/// Serial queue for long time operations. OK to use when a change over UI thread must be done
		/// </summary>
		IDatabaseQueue ISlimDataObjectProvider.LongOperationQueue
		{
			get
			{
				return this.LongOperationQueue;
			}
		}

		/// <summary>
		/// Main Serial queue. Use it when a big change on database must be done
		/// </summary>
		IDatabaseQueue ISlimDataObjectProvider.MainOperationQueue
		{
			get
			{
				return this.MainOperationQueue;
			}
		}

		IDataObject ISlimDataObjectProvider.CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, bool wasPartOfDataOfTheDataObjectRequested)
		{
			return this.CreateDataObjectFromSQLReader(sqlReader, wasPartOfDataOfTheDataObjectRequested);
		}

		IDataObject ISlimDataObjectProvider.CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, List<string> columnsToRead)
		{
			return this.CreateDataObjectFromSQLReader(sqlReader, columnsToRead);
		}

		/// <summary>
		/// Makes sure that index descriped in SortDescriptors exists
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="sortDescriptions"></param>
		void ISlimDataObjectProvider.EnsureExistingIndex(SQLiteConnection conn, IEnumerable<SortDescriptor> sortDescriptions)
		{
			// Reuses an index whose descriptors match; otherwise creates one for this table on the
			// given connection.
			if (_cachedIndexes.FirstOrDefault((si) => si.SortDescriptors.IsSame(sortDescriptions)) is null)
			{
				// With five cached indexes the oldest is dropped before adding a new one. Example:
				// a sixth distinct sort disposes index 0 and the list stays at five.
				if (_cachedIndexes.Count > 4)
				{
					_cachedIndexes[0].Dispose(conn);
					_cachedIndexes.RemoveAt(0);
				}
				_cachedIndexes.Add(FTM.Data.DF.Utils.SortIndex.Create(conn, TableName, sortDescriptions));
			}
		}

		/// <summary>
		/// Tells the database manager that SortIndex is no longer used and can be deleted from database
		/// </summary>
		/// <param name="conn"></param>
		/// <param name="sortDescriptions"></param>
		void ISlimDataObjectProvider.StopUsingIndex(SQLiteConnection conn, IEnumerable<SortDescriptor> sortDescriptions)
		{
			//Deleting all the cached SortIndexes in Dispose
		}
		#endregion
		#region IDataObjectProviderFunctions

		protected void RunQueryWithAction(Action<SQLiteDataReader> action, string queryText, params object[] parameters)
		{
			this.RunQueryWithAction(action, queryText, MainOperationQueue, parameters);
		}

		/// <summary>
		/// Does not flush pending changes itself; public callers such as GetObjectsByFilter call
		/// Commit first.
		/// </summary>
		protected void RunQueryWithAction(Action<SQLiteDataReader> action, string queryText, IDatabaseQueue queue, params object[] parameters)
		{
			if (queryText is null)
			{
				throw new ArgumentNullException("queryText is equal to null");
			}

			try
			{
				queue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						// The command comes from the given queue's cache, which matches the
						// connection that queue supplies.
						SQLiteCommand command = GetSQLiteCommand(queue, queryText);
						// Each argument becomes a positional parameter in the order given,
						// matching the "?" marks in queryText.
						foreach (object param in parameters)
						{
							SQLiteParameter sqlParm = new SQLiteParameter();
							sqlParm.Value = param;
							command.Parameters.Add(sqlParm);
						}

						// Execute command
						using (var reader = command.ExecuteReader())
						{
							// The action runs once per row on the queue's thread while the reader
							// is still open.
							if (reader.HasRows)
							{
								while (reader.Read())
								{
									action(reader);
								}
							}
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		protected long RunCountQueryWithAction(string queryText, params object[] parameters)
		{
			return this.RunCountQueryWithAction(queryText, MainOperationQueue, parameters);
		}

		protected long RunCountQueryWithAction(string queryText, IDatabaseQueue queue, params object[] parameters)
		{
			if (queryText is null)
			{
				throw new ArgumentNullException("queryText is equal to null");
			}

			long result = 0;
			try
			{
				queue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						ISQLiteCommandCacheManager cmdMngr = queue as ISQLiteCommandCacheManager;
						// Pending changes are flushed first so the count reflects unsaved updates.
						DoCommitIfRequired(conn, cmdMngr);
						SQLiteCommand command = GetSQLiteCommand(queue, queryText);
						foreach (object param in parameters)
						{
							SQLiteParameter sqlParm = new SQLiteParameter();
							sqlParm.Value = param;
							command.Parameters.Add(sqlParm);
						}

						// Execute command
						object lastIndexObj = command.ExecuteScalar();

						// A NULL or missing scalar leaves the result at 0.
						if (lastIndexObj != null && !DBNull.Value.Equals(lastIndexObj))
						{
							result = IntegralUnboxing.ToInt64(lastIndexObj);
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return result;
		}

		protected void RunQueryWithPreviewAction(bool useMainQueue, Func<long, bool> previewCallback, Action<SQLiteDataReader> action, string queryText, params object[] parameters)
		{
			// true selects the main queue; false selects the long-operation queue.
			this.RunQueryWithPreviewAction(previewCallback, action, queryText, useMainQueue ? this.MainOperationQueue : this.LongOperationQueue, parameters);
		}

		protected void RunQueryWithPreviewAction(Func<long, bool> previewCallback, Action<SQLiteDataReader> action, string queryText, IDatabaseQueue queue, params object[] parameters)
		{
			if (queryText is null)
			{
				throw new ArgumentNullException("queryText is equal to null");
			}

			try
			{
				queue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						ISQLiteCommandCacheManager cmdMngr = queue as ISQLiteCommandCacheManager;
						DoCommitIfRequired(conn, cmdMngr);
						SQLiteCommand command = GetSQLiteCommand(queue, queryText);

						foreach (object param in parameters)
						{
							SQLiteParameter sqlParam = new SQLiteParameter();
							sqlParam.Value = param;
							command.Parameters.Add(sqlParam);
						}

						// Execute command
						using (var reader = command.ExecuteReader())
						{
							if (reader.HasRows)
							{
								// Finds the ID position from the table's column order, so
								// queryText must return the table's columns in that order, as
								// SELECT * does.
								int idColumnIndex = this.ColumnNames.FindIndex(a => a.Equals("ID", StringComparison.OrdinalIgnoreCase));
								while (reader.Read())
								{
									long id = reader.GetInt64(idColumnIndex);
									// A true answer from the preview callback skips building that
									// row; false passes the row to the action.
									if (!previewCallback(id))
									{
										action(reader);
									}
								}
							}
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		protected IList<T> ProcessQuery<T>(Func<SQLiteDataReader, T> func, string queryText, params object[] parameters)
		{
			IList<T> result = null;

			Action<SQLiteDataReader> readAction = (sqReader) =>
			{
				// The list is created on the first row; with no rows an empty list is returned
				// instead of null.
				if (result == null)
				{
					result = new List<T>();
				}

				result.Add(func(sqReader));
			};

			RunQueryWithAction(readAction, queryText, parameters);
			return result ?? new List<T>();
		}

		protected IList<IDataObject> GetObjectsByQuery(string queryText, params object[] parameters)
		{
			return this.ProcessQuery<IDataObject>((sqReader) => this.CreateDataObjectFromSQLReader(sqReader, false), queryText, parameters);
		}

		protected IList<long> GetObjectIDsByQuery(string queryText, params object[] parameters)
		{
			// Reads column 0 of each row as the ID.
			return this.ProcessQuery<long>((sqReader) => sqReader.GetInt64(0), queryText, parameters);
		}

		/// <summary>
		/// Filters data according to the provided filter
		/// </summary>
		/// <param name="whereClause">Filter for data query</param>
		/// <param name="parameters">Parameter values used in filter. Fill list with values if whereClause uses parameters</param>
		/// <returns>Filtered selection of DataObject</returns>
		public IList<IDataObject> GetObjectsByFilter(string whereClause, params object[] parameters)
		{
			// Pending updates are written first so the filter sees them.
			this.Commit();

			string queryText = null;

			// whereClause is appended as raw SQL; values belong in parameters.
			if (String.IsNullOrEmpty(whereClause))
			{
				queryText = string.Format("SELECT * FROM {0}", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT * FROM {0} WHERE {1}", this.TableName, whereClause);
			}

			return this.GetObjectsByQuery(queryText, parameters);
		}

		/// <summary>
		/// No explicit Commit here; RunQueryWithPreviewAction flushes pending changes on the chosen
		/// queue before querying.
		/// </summary>
		public void GetObjectsByFilter(bool useMainQueue, Func<long, bool> previewCallback, Action<IDataObject> proccessObjectCallback, string whereClause, params object[] parameters)
		{
			string queryText = null;

			if (String.IsNullOrEmpty(whereClause))
			{
				queryText = string.Format("SELECT * FROM {0}", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT * FROM {0} WHERE {1}", this.TableName, whereClause);
			}

			this.RunQueryWithPreviewAction
			(
				useMainQueue,
				previewCallback,
				(sqReader) =>
				{
					IDataObject item = this.CreateDataObjectFromSQLReader(sqReader, false);
					proccessObjectCallback(item);
				},
				queryText,
				parameters
			);
		}

		/// <summary>
		/// Get objects in a range, as pointed by the start index an the count
		/// If there are not enough objects, the method will return as many objects as possible
		/// </summary>
		/// <param name="startIndex"></param>
		/// <param name="count"></param>
		/// <returns></returns>
		public void GetObjectsRange(bool useMainQueue, Func<long, bool> previewCallback, Action<IDataObject> proccessObjectCallback, long startIndex, long count)
		{
			// LIMIT ?, ? takes offset then count. Example: startIndex 20, count 10 reads rows 21
			// to 30 in table order, fewer if the table is shorter.
			var queryText = $"SELECT * FROM {this.TableName} LIMIT ?, ?";

			this.RunQueryWithPreviewAction
			(
				useMainQueue,
				previewCallback,
				(sqReader) =>
				{
					IDataObject item = this.CreateDataObjectFromSQLReader(sqReader, false);
					proccessObjectCallback(item);
				},
				queryText,
				startIndex,
				count
			);
		}

		/// <summary>
		/// Filters and processes ID of the Objects accoring to the filter and action provided
		/// </summary>
		/// <param name="action">Delegate method to process ID of objects </param>
		/// <param name="whereClause">Filter for IDs</param>
		/// <param name="parameters"></param>
		public void ProcessObjectID(Action<Int64> action, string whereClause, bool useMainOperationQueue = false, params object[] parameters)
		{
			this.Commit();

			string queryText = null;

			if (String.IsNullOrEmpty(whereClause))
			{
				queryText = string.Format("SELECT ID FROM {0}", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT ID FROM {0} WHERE {1}", this.TableName, whereClause);
			}

			Action<SQLiteDataReader> readAction = (sqReader) =>
			{
				action(sqReader.GetInt64(0));
			};

			// Runs on the long-operation queue unless useMainOperationQueue is true.
			RunQueryWithAction(readAction, queryText, useMainOperationQueue ? this.MainOperationQueue : this.LongOperationQueue, parameters);
		}

		/// <summary>
		/// Filters and returns list of IDs of the Objects accoring to the filter provided. If there are no objects returns null
		/// </summary>
		/// <param name="whereClause"></param>
		/// <param name="parameters"></param>
		public IList<Int64> GetIdOfObjectsByFilter(string whereClause, bool useMainOperationQueue = false, params object[] parameters)
		{
			this.Commit();

			// Stays null when no ID matches, unlike ProcessQuery, which returns an empty list.
			IList<Int64> res = null;
			ProcessObjectID((long objId) =>
			{
				if (res == null)
				{
					res = new List<long>();
				}
				res.Add(objId);
			}, whereClause, useMainOperationQueue, parameters);

			return res;
		}

		/// <summary>
		/// Filters and returns the first Object according to the filter provided. If there are no objects returns null
		/// </summary>
		/// <param name="whereClause"></param>
		/// <returns> First object, or null if there are no objects matching the filter </returns>
		public IDataObject GetObjectByFilter(string whereClause, params object[] parameters)
		{
			this.Commit();

			IDataObject res = null;

			string queryText = null;

			if (String.IsNullOrEmpty(whereClause))
			{
				// LIMIT 1 means the read action runs at most once, so res is the first matching
				// row or null.
				queryText = string.Format("SELECT * FROM {0} LIMIT 1", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT * FROM {0} WHERE {1} LIMIT 1", this.TableName, whereClause);
			}
			Action<SQLiteDataReader> readAction =
				(sqReader) =>
				{
					IDataObject obj = this.CreateDataObjectFromSQLReader(sqReader, false);
					res = obj;
				};
			RunQueryWithAction(readAction, queryText, parameters);

			return res;
		}

		public void GetObjectByFilter(Func<long, bool> previewCallback, Action<IDataObject> proccessObjectCallback, string whereClause, params object[] parameters)
		{
			string queryText = null;

			if (string.IsNullOrEmpty(whereClause))
			{
				queryText = string.Format("SELECT * FROM {0} LIMIT 1", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT * FROM {0} WHERE {1} LIMIT 1", this.TableName, whereClause);
			}

			// Always runs on the main queue.
			this.RunQueryWithPreviewAction(true, previewCallback, sqReader =>
			{
				var item = this.CreateDataObjectFromSQLReader(sqReader, false);
				proccessObjectCallback(item);
			},
			queryText,
			parameters);
		}

		/// <summary>
		/// Filters and returns the ID of the first Object according to the filter provided. If there are no objects returns -1
		/// </summary>
		/// <param name="whereClause"></param>
		/// <returns> ID of the first object, or -1 if there are no objects matching the filter </returns>
		public Int64 GetObjectIDByFilter(string whereClause, params object[] parameters)
		{
			this.Commit();

			// Returned when no row matches.
			Int64 res = -1;

			string mySelectQuery = null;
			if (String.IsNullOrEmpty(whereClause))
			{
				mySelectQuery = string.Format("SELECT ID FROM {0} LIMIT 1", this.TableName);
			}
			else
			{
				mySelectQuery = string.Format("SELECT ID FROM {0} WHERE {1} LIMIT 1", this.TableName, whereClause);
			}

			try
			{
				MainOperationQueue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						SQLiteCommand command = GetSQLiteCommand(MainOperationQueue, mySelectQuery);

						foreach (object param in parameters)
						{
							SQLiteParameter sqlParm = new SQLiteParameter();
							sqlParm.Value = param;
							command.Parameters.Add(sqlParm);
						}

						object lastIndexObj = command.ExecuteScalar();

						// NULL and missing results both leave the -1 default.
						if (lastIndexObj != null && (object)DBNull.Value != lastIndexObj)
						{
							res = IntegralUnboxing.ToInt64(lastIndexObj);
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return res;
		}

		/// <summary>
		/// Filters and returns amount of Objects according to the filter provided.
		/// </summary>
		/// <param name="whereClause"></param>
		/// <returns>amount of elements</returns>
		public long GetNumberOfObjectsByFilter(string whereClause, params object[] parameters)
		{
			string sqlStatment = null;
			if (string.IsNullOrEmpty(whereClause))
			{
				sqlStatment = string.Format("SELECT COUNT() FROM {0}", this.TableName);
			}
			else
			{
				sqlStatment = string.Format("SELECT COUNT() FROM {0} WHERE {1}", this.TableName, whereClause);
			}

			// Runs on the main queue, which flushes pending changes before counting.
			return this.RunCountQueryWithAction(sqlStatment, parameters);
		}

		public IList<IDataObject> GetObjectsLinkedToMediaFile(long mediaFileID, long objectLinkTableID)
		{
			// Both this provider and the media link provider are flushed so the join sees unsaved
			// links and objects.
			this.Commit();
			this._databaseManager.MediaLinkProvider.Commit();

			// Parameters bind in order: LinkTableID first, then MediaFileID, as passed below.
			string sqlStatment = string.Format("SELECT o.* FROM MediaLink ml JOIN {0} o ON ml.LinkID = o.ID AND ml.LinkTableID = ? WHERE ml.MediaFileID = ?", this.TableName);
			return this.GetObjectsByQuery(sqlStatment, objectLinkTableID, mediaFileID);
		}

		public IList<Int64> GetObjectsIDLinkedToMediaFile(long mediaFileID, long objectLinkTableID)
		{
			return this.GetObjectsIDLinkedToMediaFile(mediaFileID, objectLinkTableID, this.TableName);
		}

		public IList<Int64> GetObjectsIDLinkedToMediaFile(long mediaFileID, long objectLinkTableID, string objectLinkTableName)
		{
			this.Commit();
			this._databaseManager.MediaLinkProvider.Commit();

			// The table name given by the caller replaces this provider's table in the join.
			string sqlStatment = string.Format("SELECT o.* FROM MediaLink ml JOIN {0} o ON ml.LinkID = o.ID AND ml.LinkTableID = ? WHERE ml.MediaFileID = ?", objectLinkTableName);
			return this.GetObjectIDsByQuery(sqlStatment, objectLinkTableID, mediaFileID);
		}

		public IList<IDataObject> GetObjectsLinkedToTag(long tagID, long objectLinkTableID)
		{
			this.Commit();
			// Tag links are flushed through the category link provider before the join.
			this._databaseManager.CategoryLinkProvider.Commit();

			string sqlStatment = string.Format("SELECT o.* FROM TagLink tl JOIN {0} o ON tl.LinkID = o.ID AND tl.LinkTableID = ? WHERE tl.TagID = ?", this.TableName);
			return this.GetObjectsByQuery(sqlStatment, objectLinkTableID, tagID);
		}

		public bool IsIdPresentAmongObjectsLinkedToTag(long tagID, long objectLinkTableID, long objectID)
		{
			bool idIsPresent = false;

			this.Commit();
			this._databaseManager.CategoryLinkProvider.Commit();

			string sqlStatment = string.Format("SELECT COUNT() FROM TagLink tl JOIN {0} o ON tl.LinkID = o.ID AND tl.LinkTableID = ? WHERE tl.TagID = ? AND o.ID = ?", this.TableName);
			try
			{
				ExecuteCommandSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						var command = this.GetSQLiteCommand(sqlStatment);
						command.Parameters.Add(new SQLiteParameter { Value = objectLinkTableID });
						command.Parameters.Add(new SQLiteParameter { Value = tagID });
						command.Parameters.Add(new SQLiteParameter { Value = objectID });
						using (var reader = command.ExecuteReader())
						{
							if (reader.HasRows)
							{
								reader.Read();
								// COUNT() always returns one row; a count above zero means the
								// object is linked to the tag.
								idIsPresent = reader.GetInt64(0) > 0;
							}
						}
					});
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}

			return idIsPresent;
		}
		#endregion
		#region Abstract Parts

		/// <summary>
		/// null means no defaults, which sends CreateObject to INSERT DEFAULT VALUES and
		/// CreateObjectWithData to use the caller's values alone.
		/// </summary>
		protected virtual IDictionary<string, object> DefaultValues()
		{
			return null;
		}

		/// <summary>
		/// Return update date column title. This is the column that is checked for the LastUpdateDate method.
		/// </summary>
		/// <returns></returns>
		protected virtual string UpdateDateColumnTitle => "UpdateDate";
		#endregion
		/// <summary>
		/// Uses the table's full column order to name reader positions.
		/// </summary>
		public virtual IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, bool wasPartOfDataOfTheDataObjectRequested)
		{
			return CreateDataObjectFromSQLReader(sqlReader, wasPartOfDataOfTheDataObjectRequested, this.ColumnNames);
		}

		internal virtual IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, bool wasPartOfDataOfTheDataObjectRequested, List<string> columnNames)
		{
			Dictionary<string, object> sqlResult = new Dictionary<string, object>(columnNames.Count);

			// For partial reads, only ID is copied here. The ID's position is looked up by name
			// in the reader.
			if (wasPartOfDataOfTheDataObjectRequested)
			{
				var i = sqlReader.GetOrdinal("ID");
				sqlResult["ID"] = sqlReader.GetValue(i);
			}
			else
			{
				// Reader position i is named columnNames[i]. Example: columns [ID, Name, Age] with
				// a row (3, NULL, 40) give {ID:3, Name:null, Age:40}; a reader with more fields
				// than names fails on the index.
				for (int i = 0; i < sqlReader.FieldCount; i++)
				{
					string columnName = columnNames[i];
					object temporaryObject = null;

					if (!sqlReader.IsDBNull(i))
					{
						temporaryObject = sqlReader.GetValue(i);
					}

					sqlResult[columnName] = temporaryObject;
				}
			}

			// Change tracking follows CreateObjectWithDirectAccessMode, as on every object this
			// provider builds.
			var sqliteDataObject = new FTM.Data.DF.SQLiteImpl.DataObjects.SQLiteDataObject(sqlResult, this, wasPartOfDataOfTheDataObjectRequested, this.IsIDAvailable);
			sqliteDataObject.IsTrackUnsavedChangesEnable = !this.CreateObjectWithDirectAccessMode;

			return sqliteDataObject;
		}

		public virtual IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlReader, List<string> columnsToRead)
		{
			Dictionary<string, object> dataDict = new Dictionary<string, object>();
			int index = 0;
			foreach (string columnName in columnsToRead)
			{
				// Each requested name is looked up case-insensitively in the table's column order
				// and read from that reader position, so the reader must return all columns as
				// SELECT * does; names not in the table are skipped.
				index = this.ColumnNames.FindIndex(a => a.Equals(columnName, StringComparison.OrdinalIgnoreCase));
				if (index >= 0)
				{
					dataDict[columnName] = sqlReader.GetValue(index);
				}
			}

			// ID is always included even when not requested, read from its table position.
			index = columnsToRead.FindIndex(a => a.Equals("ID", StringComparison.OrdinalIgnoreCase));
			if (index == -1)
			{
				index = this.ColumnNames.FindIndex(a => a.Equals("ID", StringComparison.OrdinalIgnoreCase));
				dataDict["ID"] = sqlReader.GetValue(index);
			}

			var sqliteDataObject = new FTM.Data.DF.SQLiteImpl.DataObjects.SQLiteDataObject(dataDict, this, true, IsIDAvailable);
			sqliteDataObject.IsTrackUnsavedChangesEnable = !this.CreateObjectWithDirectAccessMode;

			return sqliteDataObject;
		}

		/// <summary>
		/// last_insert_rowid() is per connection, so this must run on the same connection as the
		/// insert, inside the same queue callback.
		/// </summary>
		protected Int64 GetLastInsertRowId(SQLiteConnection conn)
		{
			var sqliteStatement = "select last_insert_rowid()";

			SQLiteCommand cmd = this.GetSQLiteCommand(sqliteStatement);

			Int64 lastIndex = 0;
			object lastIndexObject = cmd.ExecuteScalar();

			if (lastIndexObject != null && !DBNull.Value.Equals(lastIndexObject))
			{
				lastIndex = IntegralUnboxing.ToInt64(lastIndexObject);
			}

			return lastIndex;
		}

		protected void DoCommitIfRequired(SQLiteConnection conn, ISQLiteCommandCacheManager cmdMngr)
		{
			// Flushes only when something is buffered, avoiding an empty transaction.
			if (_pendingChanges.Count > 0)
			{
				DoCommit(conn, cmdMngr);
			}
		}
		/// <summary>
		/// Writes every buffered row as one UPDATE each inside a single transaction, then journals
		/// them. Example: {7: {Name:"A", ID:7}} becomes "UPDATE T SET Name=?,ID=? WHERE ID=?" with
		/// "A", 7, 7.
		/// </summary>
		private void DoCommit(SQLiteConnection conn, ISQLiteCommandCacheManager cmdMngr)
		{
			if (_doCommitParamCache.Count == 0)//init
			{
				for (int i = 0; i < 10; ++i)
				{
					_doCommitParamCache.Add(new SQLiteParameter());
				}
			}

			List<SQLiteParameter> sqlParams = _doCommitParamCache;
			try
			{
				using (SQLiteTransaction transaction = conn.BeginTransaction())
				{
					foreach (KeyValuePair<long, Dictionary<string, object>> change in _pendingChanges)
					{
						var keys = change.Value.Keys;

						bool noNeedComma = true;
						// Builds "col=?" pairs joined by commas in key enumeration order, which is
						// also the order values are bound below.
						StringBuilder valuesClause = keys.Aggregate(new StringBuilder(), (dst, src) =>
						{
							if (noNeedComma)
							{
								noNeedComma = false;
							}
							else
							{
								dst.Append(',');
							}

							dst.Append(src).Append("=?");
							return dst;
						});

						string sqlStatment = $"UPDATE {TableName} SET {valuesClause} WHERE ID=?";
						// The command comes from the cache manager passed in, so it belongs to the
						// connection the transaction runs on.
						SQLiteCommand command = cmdMngr.GetCommand(sqlStatment);

						int indexOfParam = 0;
						foreach (var key in keys)
						{
							SQLiteParameter parm = null;
							// Parameters are reused from the cache where possible and the cache
							// grows when a row has more columns than slots.
							if (indexOfParam < sqlParams.Count)
							{
								parm = sqlParams[indexOfParam];
								parm.ResetDbType();
							}
							else
							{
								parm = new SQLiteParameter();
								sqlParams.Add(parm);
							}
							++indexOfParam;
							parm.Value = change.Value[key];
							command.Parameters.Add(parm);
						}

						// The final parameter binds the row ID for the WHERE clause after all SET
						// values.
						SQLiteParameter parmID = null;
						if (indexOfParam < sqlParams.Count)
						{
							parmID = sqlParams[indexOfParam];
							parmID.ResetDbType();
						}
						else
						{
							parmID = new SQLiteParameter();
							sqlParams.Add(parmID);
						}
						parmID.Value = change.Key;
						command.Parameters.Add(parmID);

						command.ExecuteNonQuery();
					}

					// Journal entries are added only after a successful commit, one Update per row
					// with a null GUID.
					transaction.Commit();
					if (_databaseManager.JournalProvider != null && _databaseManager.JournalProvider.IsJournaling)
					{
						foreach (KeyValuePair<long, Dictionary<string, object>> change in _pendingChanges)
						{
							_databaseManager.JournalProvider.AddOperation(TableName, OpearationType.Update, change.Key, null, change.Value);
						}
					}
				}
			}
			finally
			{
				// The buffer is cleared even if an update or the commit throws, so those changes
				// are dropped instead of retried.
				_pendingChanges.Clear();
			}
		}

		private void FillSQLiteCommandWithParameters(IDictionary<string, object> values2Update, SQLiteCommand cmd2Execute, out IList<string> columns2Update, out IList<string> valuesOfColumns)
		{
			columns2Update = new List<string>(values2Update.Count);
			valuesOfColumns = new List<string>(values2Update.Count);

			int paramIndex = 0;
			foreach (var item in values2Update)
			{
				string valueOfColumn = string.Format(string.Format("@value{0}", ++paramIndex));
				columns2Update.Add(item.Key);
				valuesOfColumns.Add(valueOfColumn);
				cmd2Execute.Parameters.AddWithValue(valueOfColumn, item.Value);
			}
		}

		/// <summary>
		/// Same naming as the overload above, but collects the name/value pairs in a dictionary
		/// instead of adding them to a command.
		/// </summary>
		private static void FillSQLiteCommandWithParameters(IDictionary<string, object> values2Update,
			out IList<string> columns2Update,
			out IList<string> valuesOfColumns,
			out IDictionary<string, object> commandParameters2Add)
		{
			columns2Update = new List<string>(values2Update.Count);
			valuesOfColumns = new List<string>(values2Update.Count);
			commandParameters2Add = new Dictionary<string, object>();

			int paramIndex = 0;
			foreach (var item in values2Update)
			{
				string valueOfColumn = string.Format(string.Format("@value{0}", ++paramIndex));
				columns2Update.Add(item.Key);
				valuesOfColumns.Add(valueOfColumn);
				commandParameters2Add[valueOfColumn] = item.Value;
			}
		}

		/// <summary>
		/// Copies the keys into a list and builds the placeholder text by repeating "?, " once per
		/// key and then removing the final character.
		/// </summary>
		private static void GenerateColumnValueStringsByDictionary(IDictionary<string, object> values2Update, out IList<string> columns, out string valuesClause)
		{
			columns = values2Update.Keys.ToList();

			StringBuilder builder = new StringBuilder(2 * columns.Count);
			builder.Insert(0, "?, ", columns.Count);

			if (builder.Length > 0)
			{
				builder.Remove(builder.Length - 1, 1);
			}

			valuesClause = builder.ToString();
		}

		/// <summary>
		/// Executes action allowing to work with connection on raw data level
		/// </summary>
		/// <param name="action">action to be executed on DataBase connection</param>
		protected void ExecuteCommandSync(Action<SQLiteConnection> action)
		{
			// Runs on the main queue; callers still check for a null connection inside the action.
			this._databaseManager.DatabaseQueue.ExecuteSync(action);
		}

		/// <summary>
		/// Returns sqllite command by text.
		/// </summary>
		/// <param name="cmdText"></param>
		/// <returns>Returns completed sql statment.</returns>
		protected SQLiteCommand GetSQLiteCommand(string cmdText)
		{
			// Always uses the main queue's command cache; code on other queues passes its queue to
			// the static overload.
			return (_databaseManager.DatabaseQueue as ISQLiteCommandCache).GetCommand(cmdText);
		}

		/// <summary>
		/// Returns sqllite command by text.
		/// Use if you need specific queue
		/// </summary>
		/// <param name="cmdText"></param>
		/// <param name="queue"></param>
		/// <returns>Returns completed sql statment.</returns>
		protected static SQLiteCommand GetSQLiteCommand(IDatabaseQueue queue, string cmdText)
		{
			return (queue as ISQLiteCommandCache).GetCommand(cmdText);
		}

		/// <summary>
		/// Serial queue for long time operations. OK to use when a change over UI thread must be done
		/// </summary>
		protected IDatabaseQueue LongOperationQueue
		{
			get
			{
				return this._databaseManager.LongOperationsDatabaseQueue;
			}
		}

		/// <summary>
		/// Main Serial queue. Use it when a big change on database must be done
		/// </summary>
		protected IDatabaseQueue MainOperationQueue
		{
			get
			{
				return this._databaseManager.DatabaseQueue;
			}
		}

		/// <summary>
		/// Queue for async operations. native purpose. OK to use for small change during 'Save' operation, for example
		/// </summary>
		protected IDatabaseQueue AsyncOperationQueue
		{
			get
			{
				return this._databaseManager.AsyncPurposeDatabaseQueue;
			}
		}

		/// <summary>
		/// Returns original values of data object.
		/// </summary>
		/// <param name="originalObj">data object that was recieved from data object provider.</param>
		/// <returns>DataObject with original values.</returns>
		public IDataObject GetObjectBeforeChanges(IDataObject originalObj)
		{
			// Objects that are not SQLiteDataObject instances, including null, yield null.
			var sqlObj = originalObj as SQLiteDataObject;
			if (sqlObj is null)
			{
				return null;
			}

			return sqlObj.GetObjectBeforeChanges();
		}

		public DateTime GetMaxDateTime(string columnName)
		{
			try
			{
				// Default when the table is empty or the column holds only NULLs.
				DateTime res = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);

				LongOperationQueue.ExecuteSync(
					conn =>
					{
						if (conn is null)
						{
							return;
						}

						// Pending changes are flushed through the long-operation queue's cache
						// manager before the maximum is read.
						PrepareBeforeRead(conn, LongOperationQueue as ISQLiteCommandCacheManager);
						string readCommand = string.Format("SELECT MAX({0}) FROM {1}", columnName, TableName);

						using (SQLiteDataReader reader = GetSQLiteCommand(LongOperationQueue, readCommand).ExecuteReader())
						{
							if (reader.Read() && !reader.IsDBNull(0))
							{
								res = reader.GetDateTime(0);
							}
						}
					});
				return res;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		public Task<IUpdatableSortedDataProvider> GetSorted(IEnumerable<SortDescriptor> sortDescriptions)
		{
			if (sortDescriptions is null)
			{
				throw new ArgumentNullException("sortDescriptions");
			}

			var sortedDataProv = new SQLiteSortedDataProvider(this, sortDescriptions, _databaseManager.AsyncPurposeDatabaseQueue, null);
			// A faulted sort rethrows its first inner exception so the returned task faults with
			// it; any other final status yields the provider.
			return sortedDataProv.Sort().ContinueWith<IUpdatableSortedDataProvider>
			(
				(t) =>
				{
					if (t.Status == TaskStatus.Faulted)
					{
						throw t.Exception.InnerException;
					}
					else
					{
						return sortedDataProv;
					}
				}
			);
		}

		public IEnumerable<IDataObject> EnumerateAllObjects(bool useLongOperationQueue = false, IList<string> columnsToRead = null)
		{
			return new DataObjEnumerable(this, useLongOperationQueue, columnsToRead);
		}

		public void FilterAndProcess(Action<IDataObject> action, string whereClause, params object[] parameters)
		{
			// Commits first, then streams rows on the main queue, building a full object for each
			// one before calling the action.
			this.Commit();

			string queryText = null;

			if (string.IsNullOrEmpty(whereClause))
			{
				queryText = string.Format("SELECT * FROM {0}", this.TableName);
			}
			else
			{
				queryText = string.Format("SELECT * FROM {0} WHERE {1}", this.TableName, whereClause);
			}

			Action<SQLiteDataReader> readAction =
				sqReader =>
				{
					IDataObject obj = this.CreateDataObjectFromSQLReader(sqReader, false);
					action(obj);
				};

			RunQueryWithAction(readAction, queryText, parameters);
		}

		protected List<string> ColumnNames
		{
			get
			{
				if (_columnNames is null)
				{
					try
					{
						ExecuteCommandSync(
							(conn) =>
							{
								if (conn is null)
								{
									return;
								}

								using (SQLiteCommand command = new SQLiteCommand(string.Format("pragma table_info({0})", TableName), conn))
								{
									using (SQLiteDataReader pragmaReader = command.ExecuteReader())
									{
										if (pragmaReader.HasRows)
										{
											var columnNamesList = new List<Tuple<int, string>>();
											int columnIndexOrder = -1;
											int columnIndexName = -1;

											while (pragmaReader.Read())
											{
												if (columnIndexName == -1 && columnIndexOrder == -1)
												{
													// Identify cid, index of column that describes order of the fileds
													// And name that describes actual label of the data

													for (int i = 0; i < pragmaReader.FieldCount && (columnIndexName == -1 || columnIndexOrder == -1); ++i)
													{
														if (columnIndexOrder == -1 && pragmaReader.GetName(i).Equals("cid", StringComparison.OrdinalIgnoreCase))
														{
															columnIndexOrder = i;
														}
														else if (columnIndexName == -1 && pragmaReader.GetName(i).Equals("name", StringComparison.OrdinalIgnoreCase))
														{
															columnIndexName = i;
														}
													}

													//We should find at least "cid" and "name"
													if (columnIndexOrder == -1 || columnIndexName == -1)
													{
														// Stops reading when either header is missing,
														// leaving the list empty.
														break;
													}
												}

												columnNamesList.Add(new Tuple<int, string>(pragmaReader.GetInt32(columnIndexOrder), pragmaReader.GetString(columnIndexName)));
											}

											if (columnNamesList.Count > 0)
											{
												// Sorting by cid gives the same order SELECT * uses.
												// Example: rows (1,"Name"), (0,"ID") become [ID,
												// Name].
												_columnNames = (from columnInfo in columnNamesList orderby columnInfo.Item1 select columnInfo.Item2).ToList();
											}
										}
									}
								}
							});
					}
					catch (OutOfMemoryException)
					{
						throw;
					}
					catch (Exception e)
					{
						throw new DataIsNotAvailableException("", e);
					}
				}

				return _columnNames;
			}
		}

		public bool IsIDAvailable
		{
			get;
			protected set;
		}

		public bool ContainsObject(long id)
		{
			try
			{
				bool locResult = false;

				ExecuteCommandSync(
				(conn) =>
				{
					if (conn is null)
					{
						return;
					}

					string sqlStatement = string.Format("SELECT ID FROM {0} WHERE ID = ? LIMIT 1", TableName);
					var commad = this.GetSQLiteCommand(sqlStatement);
					commad.CommandText = sqlStatement;
					SQLiteParameter parameter = new SQLiteParameter();
					parameter.Value = id;
					commad.Parameters.Add(parameter);

					using (SQLiteDataReader result = commad.ExecuteReader())
					{
						// HasRows is enough; the LIMIT 1 query returns a row only when the ID
						// exists.
						locResult = result.HasRows;
					}
				});
				return locResult;
			}
			catch (OutOfMemoryException)
			{
				throw;
			}
			catch (Exception e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		/// <summary>
		/// Flushes all pending rows, for reads that can touch any row.
		/// </summary>
		protected void PrepareBeforeRead(SQLiteConnection conn, ISQLiteCommandCacheManager cmdMngr)
		{
			if (_pendingChanges.Count > 0)
			{
				DoCommit(conn, cmdMngr);
			}
		}

		/// <summary>
		/// Flushes only when this row has pending changes, but then writes every buffered row.
		/// </summary>
		protected void PrepareBeforeRead(SQLiteConnection conn, long redObjectId, ISQLiteCommandCacheManager cmdMngr)
		{
			if (_pendingChanges.ContainsKey(redObjectId))
			{
				DoCommit(conn, cmdMngr);
			}
		}

		public virtual void UseCustomObjectIDManagment()
		{
			// Inserts then use explicit IDs starting one past the current maximum. Example: an
			// empty table has MaxID 0, so the first ID is 1.
			_currentFreeID = this.MaxID + 1;
		}
	}
}
