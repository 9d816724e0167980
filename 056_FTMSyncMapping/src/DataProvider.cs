/*
 * Manages one SQLite mapping database through an Entity Framework context. OpenDatabase stores the
 * connection string and can open the context at once; otherwise the Entities getter opens it on
 * first use, and CloseDatabase tears it down. Opening builds an EntityConnection from embedded
 * model metadata and keeps the underlying SQLiteConnection for raw SQL. It runs the table-creation
 * script when the expected set of Sync_ tables is absent, then clears the IsSyncing flag on the
 * state row. CreateTables and DeleteDatabase run resource scripts on that same store connection,
 * and table checks defer to _dfSyncManager when it is set.
 */
using System;
using System.Data.EntityClient;
using System.Data.SQLite;
using System.Diagnostics;
using System.IO;
using System.Linq;
using FTM.Shared;
using FTM.Sync.Mapping.Properties;

namespace FTM.Sync.Mapping
{
	public partial class DataProvider
    {

        private MappingEntities _syncEntities;
		private EntityConnection _entityConnection;
		private SQLiteConnection _sqliteConnection;
		private string _connectionString;
	    /// <summary>
	    /// Shared by the Entities getter and CloseDatabase so a lazy open cannot interleave with a
	    /// close.
	    /// </summary>
	    private readonly object _entityCreateObjectLocker = new object();
		/// <summary>
		/// Exact number of Sync_ tables a complete schema has; finding 14 or 16 counts as not
		/// existing.
		/// </summary>
		private const int CountOfSyncTables =15;

		public MappingEntities Entities
		{
			get
			{
				// Lazy open: the condition is checked again inside the lock so two threads racing
				// here create only one context. Returns null when no connection string is set or
				// opening failed.
				if (_syncEntities == null && !string.IsNullOrWhiteSpace(_connectionString))
		        {
				    lock (_entityCreateObjectLocker)
				    {
				        if (_syncEntities == null && !string.IsNullOrWhiteSpace(_connectionString))
				        {
				            CreateEntityConnection();
				            ResetIsSyncingState();
				        }
				    }
				}
			    return _syncEntities;
			}
		}

		public System.Data.Common.DbConnection Connection
		{
			// Reading this can open the database through Entities.
			get { return Entities == null ? null : Entities.Connection; }
		}

		public EntityConnection EntityConnection
		{
			get { return _entityConnection; }
		}

		public SQLiteConnection SqLiteConnection
		{
			get { return _sqliteConnection; }
		}

		public string ConnectionString
		{
			get { return _connectionString; }
		}

	    public DataProvider()
        {
		    IsEntityInitialized = false;
		}

		private bool IsDataBaseContainsSyncData()
		{
			try 
			{
				// True if any State row with a positive Id exists; any query error is swallowed
				// and reported as false.
				var existedStateRec = Entities.States.Where(s => s.Id > 0).FirstOrDefault();
				if (null != existedStateRec) { return true; }
			}
			catch { }
			return false;			
		}

		private bool _isDataSyncExist;

	    public bool IsEntityInitialized { get; protected set;  }

        public bool IsDatabaseSyncTablesExist()
		{
			// A set _dfSyncManager overrides everything; otherwise this returns the flag cached by
			// the last table count, CreateTables or DeleteDatabase.
			if (_dfSyncManager != null)
			{
				return _dfSyncManager.IsDatabaseSyncTablesExist();
			}
			return _isDataSyncExist;
		}

		private bool IsDatabaseSyncTablesExistReal()
		{
			if (string.IsNullOrEmpty(ConnectionString)) { return false;}

			int cnt = 0;
		    try
		    {
		        // Uses its own short-lived connection, so it works before the entity context
		        // exists.
		        using (var cnn = new SQLiteConnection(ConnectionString))
				{
					cnn.Open();
					using (var cmd = cnn.CreateCommand())
					{
						// ESCAPE '$' makes the underscore literal, so only names beginning with
						// Sync_ match, not Sync followed by any character.
						cmd.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
						using (var sdr = cmd.ExecuteReader())
						{
							if (sdr != null && sdr.HasRows)
							{
								if (sdr.Read())
								{
									cnt = sdr.GetInt32(0);
									sdr.Close();
								}
							}
						}
					}
				}
			}
		    catch
		    {
		        // A file that cannot be opened or queried is treated as having no sync tables.
		        cnt = 0;
		    }

		    _isDataSyncExist = (cnt == CountOfSyncTables);
			// Answers through IsDatabaseSyncTablesExist, so a set _dfSyncManager overrides the
			// count just taken.
			return IsDatabaseSyncTablesExist();
		}

		public bool OpenDatabase(string connectionString, bool createIfNotExists)
		{
			if (_syncEntities != null)
			{
				// Only one database per instance; CloseDatabase must run before opening another.
				throw new ApplicationException(String.Format("Open called while database is already open. Current: {0} - New: {1}",
									  	_syncEntities.Connection.DataSource, connectionString));
			}

			_connectionString = connectionString;
			// Without createIfNotExists no context is opened here; the result only reports whether
			// tables are missing, and Entities opens lazily later.
			bool tablesInitialized = !IsDatabaseSyncTablesExistReal();
			if (createIfNotExists)
			{
				tablesInitialized = CreateEntityConnection();
				ResetIsSyncingState();
			}
			return tablesInitialized;
		}

		private bool CreateEntityConnection()
		{
			var connBldr = MakeConnectionBuilder();
			try
			{
				_entityConnection = new EntityConnection(connBldr.ConnectionString);
				_syncEntities = new MappingEntities(_entityConnection);
				_syncEntities.Connection.Open();
			}
			catch (Exception ex)
			{
				// The fields are cleared so Entities keeps returning null; this path returns true.
				Trace.WriteLine(ex);
				_syncEntities = null;
				_entityConnection = null;
				return true;
			}

			// Kept so CreateTables, DeleteDatabase and CloseDatabase run SQL on the same store
			// connection the context uses.
			_sqliteConnection = ((_syncEntities.Connection as EntityConnection).StoreConnection ) as SQLiteConnection;
			IsEntityInitialized = true;

			// Tables are created only when the Sync_ count differs from CountOfSyncTables; the
			// result is true when creation ran.
			bool tablesInitialized = !IsDatabaseSyncTablesExistReal();
			if (tablesInitialized)
			{
			   	CreateTables();
			}

			return tablesInitialized;
		}

		private EntityConnectionStringBuilder MakeConnectionBuilder()
		{
			return new EntityConnectionStringBuilder
			{
				Metadata = "res://*/MappingModel.csdl|res://*/MappingModel.ssdl|res://*/MappingModel.msl",
				Provider = "System.Data.SQLite",
				ProviderConnectionString = _connectionString
			};
		}

		public static void CreateEmptySyncDb(string filename, bool overwrite = false)
		{
			// Writes the embedded Empty resource byte for byte and marks the file hidden; an
			// existing file is left alone unless overwrite is true.
			if (overwrite || !File.Exists(filename))
			{
				using (var stream = new FileStream(filename, FileMode.Create))
				{
					stream.Write(Resources.Empty, 0, Resources.Empty.Length);
				}

				FileUtils.SetFileToHidden(filename);

			}
		}

		public void CloseDatabase()
		{
		    lock (_entityCreateObjectLocker)
		    {
		        // Cleared first so the Entities getter cannot reopen the database once closing
		        // starts.
		        _connectionString = null;
		        if (_syncEntities != null)
		        {
		            if (_sqliteConnection != null)
		            {
		                _sqliteConnection.Close();
		                _sqliteConnection = null;
		            }
		            _syncEntities.Dispose();
		            _syncEntities = null;
		        }
		        if (_entityConnection != null)
		        {
		            _entityConnection.Close();
		            _entityConnection.Dispose();
		            _entityConnection = null;
		        }
		        IsEntityInitialized = false;
		    }
		}

		public void CreateTables()
		{
			if (Entities == null)
			{
				throw new ApplicationException("No open database.");
			}

			// Reading Entities above triggers a lazy open that also sets _sqliteConnection; the
			// script is committed only if it all succeeds.
			using (var transg = _sqliteConnection.BeginTransaction())
			{
				using (var cmdg = _sqliteConnection.CreateCommand())
				{
					cmdg.CommandText = Resources.CreateTables;
					cmdg.ExecuteNonQuery();
				}
				transg.Commit();
			}
			_isDataSyncExist = true;
		}

		public void DeleteDatabase()
		{
			if (_dfSyncManager != null)
			{
				_dfSyncManager.DeleteTables(Resources.DropTables);
				return;
			}
			if (Entities == null)
			{
				throw new ApplicationException("No open database.");
			}

			// The flag is cleared before the drop script runs, and that script runs without a
			// transaction.
			_isDataSyncExist = false;

			using (var cmdg = _sqliteConnection.CreateCommand())
			{
				cmdg.CommandText = Resources.DropTables;
				cmdg.ExecuteNonQuery();
			}
		}

		public void ResetIsSyncingState()
		{
			// Picks the first State row with a positive Id; does nothing when no context is open
			// or no such row exists.
			var state = _syncEntities?.States.Where(stateRec => stateRec.Id > 0).FirstOrDefault();
			if (state == null) return;

			state.IsSyncing = false;
			_syncEntities?.SaveChanges();
		}



	}

}
