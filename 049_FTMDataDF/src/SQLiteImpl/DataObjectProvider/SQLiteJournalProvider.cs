/*
 * Keeps a change journal inside the SQLite database so that changes can be handed out by version.
 * StartJournaling drops and recreates the Journal and Versions tables, seeds one Versions row and
 * stamps UIDs on Person and on each table in TablesWithUidStrings. FinishJournaling drops those
 * tables and clears the UIDs again. While the in-memory journaling flag is set, AddOperation
 * merges each change into one Journal row per object, tagged with the current version, and
 * ApplyMergeChanges replays incoming changes and then advances the version. ChangesFromVersion and
 * PersonChangesFromVersion read back every row from a named version onward, and all database work
 * runs through the injected queue's ExecuteSync.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	using System;
	using System.Collections.Generic;
	using System.Data.SQLite;
	using System.Linq;
	using System.Web.Script.Serialization;
	using DF.DataObjectProvider;


	public class SqLiteJournalProvider : ISQLiteJournalProvider
	{
		#region Attributes

		/// <summary>
		/// Journal holds one row per changed object and table. Versions holds the current Version,
		/// InternalVersion and SyncID in a single row, which StartJournaling inserts.
		/// </summary>
		public const string JournalTableName = "Journal";
		public const string VersionsTableName = "Versions";
		/// <summary>
		/// Column of Journal that holds an object's changed values as JSON text. The same name is
		/// used as a query parameter name and as the key in the returned change dictionaries.
		/// </summary>
		private const string ChangesDataFieldName = "ValuesData";
		private readonly IDatabaseQueue _databaseQueue;
		/// <summary>
		/// Set by StartJournaling and cleared by FinishJournaling, and AddOperation records nothing
		/// while it is false. It lives only in this instance and is never read from the database,
		/// so a new instance starts with false even when a Journal table already exists.
		/// </summary>
		private bool _isJournaling;

		/// <summary>
		/// Tables besides Person whose UID column is filled when journaling starts and cleared when
		/// it finishes.
		/// </summary>
		public static readonly string[] TablesWithUidStrings =
		{
			"Fact",
			"ChildRelationship",
			"FactType",
			"HistoryList",
			"MasterSource",
			"MediaFile",
			"MediaLink",
			"Note",
			"Place",
			"Publication",
			"Relationship",
			"Repository",
			"Setting",
			"Source",
			"SourceLink",
			"Tag",
			"TagLink",
			"Task",
			"WebLink",
			"PersonExternal"
		};

		#endregion

		#region Constructors & Destructors

		public SqLiteJournalProvider(IDatabaseQueue databaseQueue)
		{
			if (databaseQueue == null)
			{
				throw new ArgumentNullException("databaseQueue");
			}
			_databaseQueue = databaseQueue;
		}

		#endregion

		#region Properties

		/// <summary>
		/// Each read queries the database. The result is null when no Journal table exists.
		/// </summary>
		public string[] Versions => GetVersions();

		public string SyncId => GetSyncId();

		#endregion

		#region Implementation of ISQLiteJournalProvider

		/// <summary>
		/// Returns false when any step inside the transaction throws. In that case the transaction
		/// is rolled back and the exception is swallowed.
		/// </summary>
		public bool StartJournaling()
		{
			var success = false;
			var isJournalExist = IsJournalExist();
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					using (var transaction = conn.BeginTransaction())
					{
						try
						{
							// Any earlier journal is dropped, so its history is discarded and
							// versions restart.
							if (isJournalExist)
							{
								DropJournal(conn);
							}
							CreateJournal(conn);
							string query;
							// Seed row with a fresh GUID for Version and for SyncID, and
							// InternalVersion 1. Internal versions therefore start at 1, which
							// lets GetStartVersion use 0 for not found.
							query = string.Format("INSERT INTO {0} (Version, InternalVersion, SyncID) VALUES (@version,@internalVersion,@syncId)",
								VersionsTableName);
							using (var cmd = new SQLiteCommand(query, conn))
							{
								cmd.Parameters.AddWithValue("version", Guid.NewGuid().ToString());
								cmd.Parameters.AddWithValue("internalVersion", 1);
								cmd.Parameters.AddWithValue("syncId", Guid.NewGuid().ToString());
								cmd.ExecuteNonQuery();
							}
							// Person keeps the UIDs it already has and only fills the gaps. Every
							// table in the list gets a new UID on every row.
							query = "UPDATE Person SET UID=GENERATE_UID() WHERE UID IS NULL";
							ExecuteNonQuery(query, conn);
							foreach (var tableName in TablesWithUidStrings)
							{
								query = MakeSetUIDquery(tableName);
								ExecuteNonQuery(query, conn);
							}
							transaction.Commit();
							// VACUUM runs after Commit because SQLite does not allow VACUUM inside
							// an open transaction.
							query = "VACUUM";
							ExecuteNonQuery(query, conn);
							success = true;
						}
						catch (Exception)
						{
							transaction.Rollback();
						}
					}
				}
			);
			_isJournaling = true;
			return success;
		}

		/// <summary>
		/// Drops the journal tables and sets the UID columns to NULL in one transaction. If any
		/// step throws, the transaction is rolled back and the method returns false.
		/// </summary>
		public bool FinishJournaling()
		{
			var success = false;
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					using (var transaction = conn.BeginTransaction())
					{
						try
						{
							DropJournal(conn);
							string query;
							query = "UPDATE Person SET UID=NULL";
							ExecuteNonQuery(query, conn);
							foreach (var tableName in TablesWithUidStrings)
							{
								query = MakeClearUIDquery(tableName);
								ExecuteNonQuery(query, conn);
							}
							transaction.Commit();
							query = "VACUUM";
							ExecuteNonQuery(query, conn);
							success = true;
						}
						catch (Exception)
						{
							transaction.Rollback();
						}
					}
				}
			);
			_isJournaling = false;
			return success;
		}

		/// <summary>
		/// When objectGuid is null, the UID is read from the table by objectId, so that row must
		/// already exist and carry a UID. values is merged with whatever was already journaled for
		/// that UID and table, then stored under the current version. A null values throws
		/// ArgumentNullException inside GetDictValuesData.
		/// </summary>
		public void AddOperation(string tableName, OpearationType operationType, long objectId, Guid? objectGuid, IDictionary<string, object> values)
		{
			if (!_isJournaling)
			{
				return;
			}
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					if (conn == null)
					{
						return;
					}
					var uid = objectGuid ?? GetUid(tableName, objectId, conn);
					var dictValuesData = GetDictValuesData(tableName, values, uid.ToString(), conn);
					UpdateValuesData(tableName, operationType, conn, uid.ToString(), dictValuesData);
				}
			);
		}

		/// <summary>
		/// Replays merged changes through AddOperation, so they are recorded only while journaling
		/// is on. Afterwards the Versions row gets version, or a new GUID when version is null, and
		/// InternalVersion becomes the previous value plus one: 3 becomes 4. Rows written by these
		/// changes carry the old Version and InternalVersion, because the bump comes after them.
		/// </summary>
		public void ApplyMergeChanges(IEnumerable<JournalChanges> changes, string version)
		{
			if (changes == null)
			{
				throw new ArgumentNullException("changes");
			}
			foreach (var change in changes)
			{
				AddOperation(change.TableName, change.OpearationType, change.ObjectId, change.UID, change.ValuesData);
			}
			if (version == null)
			{
				version = Guid.NewGuid().ToString();
			}
			// Read in its own ExecuteSync call before the update. The update has no WHERE clause,
			// so it changes every row of Versions.
			var internalVersion = GetInternalVersion();
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					using (var cmdUpdateVersion = new SQLiteCommand(string.Format("UPDATE {0} SET Version=@version, InternalVersion=@internalVersion", VersionsTableName), conn))
					{
						cmdUpdateVersion.Parameters.AddWithValue("version", version);
						cmdUpdateVersion.Parameters.AddWithValue("internalVersion", internalVersion + 1);
						cmdUpdateVersion.ExecuteNonQuery();
					}
				}
			);
		}

		public List<Dictionary<string, object>> ChangesFromVersion(string version)
		{
			return GetChangesFromVersion(version);
		}

		public List<Dictionary<string, object>> PersonChangesFromVersion(string version)
		{
			return GetChangesFromVersion(version, "Person");
		}

		public bool IsJournaling => _isJournaling;

		#endregion

		#region Non-public methods

		/// <summary>
		/// Null when the Journal table is missing. Otherwise returns the SyncID of the first
		/// Versions row.
		/// </summary>
		private string GetSyncId()
		{
			if (!IsJournalExist())
			{
				return null;
			}
			string syncId = null;
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					using (var cmdSelectSyncId = new SQLiteCommand(string.Format("SELECT SyncID FROM {0}", VersionsTableName), conn))
					{
						syncId = cmdSelectSyncId.ExecuteScalar().ToString();
					}
				}
			);
			return syncId;
		}

		private string[] GetVersions()
		{
			if (!IsJournalExist())
			{
				return null;
			}
			var versions = new List<string>();
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					// Selecting DISTINCT Version ordered by InternalVersion lists the versions
					// oldest first, as they were stamped on journal rows.
					using (var cmdSelectVersion = new SQLiteCommand(string.Format("SELECT DISTINCT Version FROM {0} ORDER BY InternalVersion ASC", JournalTableName), conn))
					{
						using (var reader = cmdSelectVersion.ExecuteReader())
						{
							while (reader.Read())
							{
								var version = reader.GetValue(0).ToString();
								versions.Add(version);
							}
						}
					}
				}
			);

			// An empty journal still reports the current version from Versions, so callers get at
			// least one entry once the tables exist.
			if (versions.Count == 0)
			{
				var version = GetVersion();
				versions.Add(version);
			}
			return versions.ToArray();
		}

		private string MakeSetUIDquery(string tableName)
		{
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			return string.Format("UPDATE {0} SET UID=GENERATE_UID()", tableName);
		}

		private string MakeClearUIDquery(string tableName)
		{
			if (tableName == null)
			{
				throw new ArgumentNullException("tableName");
			}
			return string.Format("UPDATE {0} SET UID=NULL", tableName);
		}

		private void ExecuteNonQuery(string query, SQLiteConnection conn)
		{
			using (var cmd = new SQLiteCommand(query, conn))
			{
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Keeps at most one Journal row per UID and table. Inside one transaction, the old row is
		/// deleted and a new one is inserted with the merged values, the current Version and
		/// InternalVersion, and the current time. Because of the delete, an object's row moves to
		/// the newest version and the latest time whenever that object changes again.
		/// </summary>
		private void UpdateValuesData(string tableName, OpearationType operationType, SQLiteConnection conn, string uid, Dictionary<string, object> dictValuesData)
		{
			using (var transaction = conn.BeginTransaction())
			{
				using (var cmdDeleteOp = new SQLiteCommand(string.Format("DELETE FROM {0} WHERE UID=@uid AND TableName=@tableName", JournalTableName), conn))
				{
					cmdDeleteOp.Parameters.AddWithValue("uid", uid);
					cmdDeleteOp.Parameters.AddWithValue("tableName", tableName);
					cmdDeleteOp.ExecuteNonQuery();
				}

				var query = string.Format("INSERT INTO {0} (Version, InternalVersion, Time, Type, TableName, UID, ValuesData) VALUES (@version,@internalVersion,@Time,@Type,@TableName,@uid,@{1})", JournalTableName, ChangesDataFieldName);

				var ser = new JavaScriptSerializer();
				var jsonData = ser.Serialize(dictValuesData);

				using (var cmdInsertUpdate = new SQLiteCommand(query, conn))
				{
					cmdInsertUpdate.Parameters.AddWithValue("version", GetVersion(conn));
					cmdInsertUpdate.Parameters.AddWithValue("internalVersion", GetInternalVersion(conn));
					// Time is seconds since the Unix epoch with a fractional part: 1.5 s after the
					// epoch gives 1.5. GetChangesFromVersion sorts the rows by this value.
					var dat = new DateTime(1970, 1, 1, 0, 0, 0);
					var time = ((DateTime.UtcNow - dat).TotalMilliseconds) / 1000;
					cmdInsertUpdate.Parameters.AddWithValue("Time", time);
					cmdInsertUpdate.Parameters.AddWithValue("Type", operationType);
					cmdInsertUpdate.Parameters.AddWithValue("TableName", tableName);
					cmdInsertUpdate.Parameters.AddWithValue("uid", uid);
					cmdInsertUpdate.Parameters.AddWithValue(ChangesDataFieldName, jsonData);
					cmdInsertUpdate.ExecuteNonQuery();
				}
				transaction.Commit();
			}
		}

		/// <summary>
		/// Builds the values to store for an object. When no journal row exists for the UID and
		/// table, the result is a copy of values. Otherwise the stored JSON is deserialized and
		/// values is laid over it: stored {Name:A, Age:3} plus values {Name:B, Sex:1} gives
		/// {Name:B, Age:3, Sex:1}.
		/// </summary>
		private Dictionary<string, object> GetDictValuesData(string tableName, IDictionary<string, object> values, string uid, SQLiteConnection conn)
		{
			if (values == null)
			{
				throw new ArgumentNullException("values");
			}
			Dictionary<string, object> dictValuesData = null;
			var ser = new JavaScriptSerializer();
			using (
				var existFields =
					new SQLiteCommand(
						string.Format("SELECT {1} FROM {0} WHERE UID=@uid AND TableName=@tableName", JournalTableName, ChangesDataFieldName), conn))
			{
				existFields.Parameters.AddWithValue("uid", uid);
				existFields.Parameters.AddWithValue("tableName", tableName);
				using (var reader = existFields.ExecuteReader(System.Data.CommandBehavior.SingleRow))
				{
					if (reader.Read())
					{
						for (var i = 0; i < reader.FieldCount; i++)
						{
							if (reader.GetName(i).Equals(ChangesDataFieldName))
							{
								var jsonDataResult = reader.GetString(i);
								if (jsonDataResult == null)
								{
									break;
								}
								dictValuesData = ser.Deserialize<Dictionary<string, object>>(jsonDataResult);
								break;
							}
						}
					}
					if (dictValuesData == null)
					{
						dictValuesData = values.ToDictionary(entry => entry.Key, entry => entry.Value);
					}
					else
					{
						// Shared keys are overwritten first, which makes those pairs equal to the
						// incoming ones. Union then drops them as duplicates, so ToDictionary sees
						// each key only once, and Union adds the keys that appear only in values.
						var dict = dictValuesData;
						foreach (var pair in values.Where(entry => dict.Keys.Contains(entry.Key)))
						{
							dictValuesData[pair.Key] = pair.Value;
						}
						dictValuesData = dictValuesData.Union(values).ToDictionary(entry => entry.Key, entry => entry.Value);
					}
				}
			}
			return dictValuesData;
		}

		/// <summary>
		/// Reads the UID column of the row whose ID is objectId. Throws InvalidOperationException
		/// when that value does not parse as a GUID.
		/// </summary>
		private Guid? GetUid(string tableName, long objectId, SQLiteConnection conn)
		{
			Guid? uid;
			using (var cmdSelectUID = new SQLiteCommand(string.Format("SELECT UID FROM {0} WHERE ID={1}", tableName, objectId), conn))
			{
				Guid parsedUid;
				if (Guid.TryParse(cmdSelectUID.ExecuteScalar().ToString(), out parsedUid))
				{
					uid = parsedUid;
				}
				else
				{
					throw new InvalidOperationException("cannot specify uid");
				}
			}
			return uid;
		}

		/// <summary>
		/// Looks in sqlite_master for a table named Journal. The Versions table is not checked.
		/// </summary>
		public bool IsJournalExist()
		{
			var isExist = false;
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					using (var cmdSelectTable = new SQLiteCommand(string.Format("SELECT name FROM sqlite_master WHERE type='table' AND name='{0}'", JournalTableName), conn))
					{
						if (cmdSelectTable.ExecuteScalar() != null)
						{
							isExist = true;
						}
					}
				}
			);
			return isExist;
		}

		/// <summary>
		/// The journal records changes of the person table and of the tables in
		/// TablesWithUidStrings.
		/// </summary>
		public bool IsTableSupported(string tableName)
		{
			return tableName == "Person" || Array.IndexOf(TablesWithUidStrings, tableName) >= 0;
		}

		/// <summary>
		/// IF NOT EXISTS leaves tables that are already present untouched. The ValuesData column is
		/// declared BLOB but is written and read as JSON text.
		/// </summary>
		private void CreateJournal(SQLiteConnection conn)
		{
			if (conn == null)
			{
				return;
			}
			using (var cmdCreateOperationsTable = new SQLiteCommand(string.Format("CREATE TABLE IF NOT EXISTS [{0}] (Version TEXT, InternalVersion INTEGER, Time REAL, Type INTEGER, TableName TEXT, UID TEXT, {1} BLOB)", JournalTableName, ChangesDataFieldName), conn))
			{
				cmdCreateOperationsTable.ExecuteNonQuery();
			}

			using (var cmdCreateInternalVersionTable = new SQLiteCommand(string.Format("CREATE TABLE IF NOT EXISTS [{0}] (Version TEXT, InternalVersion INTEGER, SyncID TEXT)", VersionsTableName), conn))
			{
				cmdCreateInternalVersionTable.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// IF EXISTS lets this run when either journal table is absent.
		/// </summary>
		private void DropJournal(SQLiteConnection conn)
		{
			if (conn == null)
			{
				return;
			}
			using (var cmdDropOperationsTable = new SQLiteCommand(string.Format("DROP TABLE IF EXISTS [{0}]", JournalTableName), conn))
			{
				cmdDropOperationsTable.ExecuteNonQuery();
			}
			using (var cmdDropInternalVersionTable = new SQLiteCommand(string.Format("DROP TABLE IF EXISTS [{0}]", VersionsTableName), conn))
			{
				cmdDropInternalVersionTable.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Reads the Version of the first Versions row.
		/// </summary>
		private string GetVersion(SQLiteConnection conn)
		{
			if (conn == null)
			{
				throw new InvalidOperationException("there is no connection to database");
			}
			string version;
			using (var cmdSelectVersion = new SQLiteCommand(string.Format("SELECT Version FROM {0}", VersionsTableName), conn))
			{
				version = cmdSelectVersion.ExecuteScalar().ToString();
			}
			return version;
		}

		private string GetVersion()
		{
			string version = null;
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					version = GetVersion(conn);
				}
			);
			// Returns string.Empty instead of null.
			return version ?? string.Empty;
		}

		/// <summary>
		/// Falls back to 1 when the stored value does not parse as an int.
		/// </summary>
		private int GetInternalVersion(SQLiteConnection conn)
		{
			if (conn == null)
			{
				throw new InvalidOperationException("there is no connection to database");
			}
			using (var cmdSelectNextInternalVersion = new SQLiteCommand(string.Format("SELECT InternalVersion FROM {0}", VersionsTableName), conn))
			{
				int result;
				if (!int.TryParse(cmdSelectNextInternalVersion.ExecuteScalar().ToString(), out result))
				{
					result = 1;
				}
				return result;
			}
		}

		private int GetInternalVersion()
		{
			var interanalVersin = 1;
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					interanalVersin = GetInternalVersion(conn);
				}
			);
			return interanalVersin;
		}

		/// <summary>
		/// Collects every Journal row whose InternalVersion is at least that of version, oldest
		/// Time first, and only rows of changesTableName when one is given. Each row becomes a
		/// column-to-value dictionary, with ValuesData turned from JSON into a dictionary. An
		/// unknown version gives an empty list. For example, if version X was first stamped at
		/// InternalVersion 2, the rows of versions 2, 3 and later are returned.
		/// </summary>
		private List<Dictionary<string, object>> GetChangesFromVersion(string version, string changesTableName = null)
		{
			var changesObjects = new List<Dictionary<string, object>>();
			_databaseQueue.ExecuteSync
			(
				conn =>
				{
					var startVersion = GetStartVersion(version, conn);
					// 0 means no journal row carries the requested version.
					if (startVersion == 0)
					{
						return;
					}
					var checkedVersion = startVersion;
					var sqlStr = new System.Text.StringBuilder();
					sqlStr.AppendFormat("SELECT * FROM {0} WHERE InternalVersion>=@startVersion", JournalTableName);
					if (changesTableName != null)
					{
						sqlStr.Append(" AND TableName=@changesTableName");
					}
					sqlStr.Append(" ORDER BY Time ASC");
					using (var cmdSelectChanges = new SQLiteCommand(sqlStr.ToString(), conn))
					{
						cmdSelectChanges.Parameters.AddWithValue("startVersion", checkedVersion);
						if (changesTableName != null)
						{
							cmdSelectChanges.Parameters.AddWithValue("changesTableName", changesTableName);
						}
						using (var reader = cmdSelectChanges.ExecuteReader())
						{
							while (reader.Read())
							{
								var changesObject = new Dictionary<string, object>();
								for (var i = 0; i < reader.FieldCount; i++)
								{
									var fieldName = reader.GetName(i);
									var fieldValue = fieldName.Equals(ChangesDataFieldName) ? reader.GetString(i) : reader.GetValue(i);
									changesObject[fieldName] = fieldValue;
								}
								var changeDataString = changesObject[ChangesDataFieldName];
								var ser = new JavaScriptSerializer();
								var dictValuesData = ser.Deserialize<Dictionary<string, object>>(changeDataString.ToString());
								changesObject[ChangesDataFieldName] = dictValuesData;
								changesObjects.Add(changesObject);
							}
						}
					}
				}
			);
			return changesObjects;
		}

		/// <summary>
		/// Returns the InternalVersion of one Journal row that carries version, or 0 when no row
		/// does. A null version throws ArgumentNullException.
		/// </summary>
		private int GetStartVersion(string version, SQLiteConnection conn)
		{
			if (version == null)
			{
				throw new ArgumentNullException("version");
			}
			var sqlQuery = string.Format("SELECT InternalVersion FROM {0} WHERE Version=@version LIMIT 1", JournalTableName);
			var startVersion = 0;

			using (var cmdReadStartVersion = new SQLiteCommand(sqlQuery, conn))
			{
				cmdReadStartVersion.Parameters.AddWithValue("version", version);
				using (var reader = cmdReadStartVersion.ExecuteReader())
				{
					if (reader.Read())
					{
						startVersion = reader.GetInt32(0);
					}
				}
			}
			return startVersion;
		}

		#endregion
	}
}
