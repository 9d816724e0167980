using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Utils;
using FTM.Sync.Mapping.Properties;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using FTM.Data.DF.Sync;
using DFSyncManager = FTM.Data.DF.Sync.SyncManager;

namespace FTM.Sync.Mapping
{
	/// <summary>
	/// The sync tables kept inside the tree file itself (the "DF" database): the engine opens them
	/// here and reaches each table's provider through this class.
	/// </summary>
	public partial class DataProvider
	{
		private DFSyncManager _dfSyncManager;
		private bool _dfSyncManagerOwned;
		private readonly HashSet<Tuple<int, int>> _trackedNewDataObjects = new HashSet<Tuple<int, int>>();

		/// <summary>
		/// Raised when the tree file's connection closes for a while or opens again.
		/// </summary>
		public event EventHandler<DFSyncManager.ConnectionChangedEventArgs> ConnectionChanged;

		/// <summary>
		/// Opens the sync tables of the tree file the connection string names. Returns whether they
		/// are there afterwards (made here when createIfNotExists and missing).
		/// </summary>
		public bool DF_OpenDatabase(string connectionString, bool createIfNotExists)
		{
			DF_CloseDatabase();
			_connectionString = connectionString;
			AttachDfSyncManager(new DFSyncManager(connectionString), true);
			return EnsureSyncTables(createIfNotExists);
		}

		/// <summary>
		/// Uses the sync tables of a tree file already open; that file's owner keeps closing it.
		/// Returns whether the tables had to be made.
		/// </summary>
		public bool DF_OpenDatabase(DFSyncManager dfSyncManager, bool createIfNotExists)
		{
			DF_CloseDatabase();
			_connectionString = dfSyncManager.ConnectionString;
			AttachDfSyncManager(dfSyncManager, false);
			bool existed = _dfSyncManager.IsDatabaseSyncTablesExist();
			return !existed && EnsureSyncTables(createIfNotExists);
		}

		public void DF_CloseDatabase()
		{
			if (_dfSyncManager == null)
			{
				return;
			}
			_dfSyncManager.ConnectionChanged -= OnDfConnectionChanged;
			if (_dfSyncManagerOwned)
			{
				_dfSyncManager.Dispose();
			}
			_dfSyncManager = null;
		}

		/// <summary>
		/// True while the tree file's sync tables are open.
		/// </summary>
		public bool IsDataAvailable
		{
			get { return _dfSyncManager != null && _dfSyncManager.IsDbOpened; }
		}

		public bool VerifySyncDb()
		{
			return IsDataAvailable && _dfSyncManager.IsDatabaseSyncTablesExist();
		}

		private void AttachDfSyncManager(DFSyncManager dfSyncManager, bool owned)
		{
			_dfSyncManager = dfSyncManager;
			_dfSyncManagerOwned = owned;
			_dfSyncManager.ConnectionChanged += OnDfConnectionChanged;
		}

		private bool EnsureSyncTables(bool createIfNotExists)
		{
			if (!_dfSyncManager.IsDatabaseSyncTablesExist() && createIfNotExists)
			{
				_dfSyncManager.CreateTables(Resources.CreateTables);
			}
			return _dfSyncManager.IsDatabaseSyncTablesExist();
		}

		private void OnDfConnectionChanged(object sender, DFSyncManager.ConnectionChangedEventArgs e)
		{
			ConnectionChanged?.Invoke(sender, e);
		}

		public ISyncPersonProvider SyncPersonProvider { get { return _dfSyncManager?.SyncPersonProvider; } }
		public ISyncFactProvider SyncFactProvider { get { return _dfSyncManager?.SyncFactProvider; } }
		public ISyncFactDeleteProvider SyncFactDeleteProvider { get { return _dfSyncManager?.SyncFactDeleteProvider; } }
		public ISyncMediaProvider SyncMediaProvider { get { return _dfSyncManager?.SyncMediaProvider; } }
		public ISyncMediaTagProvider SyncMediaTagProvider { get { return _dfSyncManager?.SyncMediaTagProvider; } }
		public ISyncRelationshipProvider SyncRelationshipProvider { get { return _dfSyncManager?.SyncRelationshipProvider; } }
		public ISyncRepositoryProvider SyncRepositoryProvider { get { return _dfSyncManager?.SyncRepositoryProvider; } }
		public ISyncNoteProvider SyncNoteProvider { get { return _dfSyncManager?.SyncNoteProvider; } }
		public ISyncSourceProvider SyncSourceProvider { get { return _dfSyncManager?.SyncSourceProvider; } }
		public ISyncCitationProvider SyncCitationProvider { get { return _dfSyncManager?.SyncCitationProvider; } }
		public ISyncCitationReferenceProvider SyncCitationReferenceProvider { get { return _dfSyncManager?.SyncCitationReferenceProvider; } }
		public ISyncArtifactProvider SyncArtifactProvider { get { return _dfSyncManager?.SyncArtifactProvider; } }
		public ISyncArtifactReferenceProvider SyncArtifactReferenceProvider { get { return _dfSyncManager?.SyncArtifactReferenceProvider; } }
		public ISyncStateProvider SyncStateProvider { get { return _dfSyncManager?.SyncStateProvider; } }
		public ISyncSettingsProvider SyncSettingsProvider { get { return _dfSyncManager?.SyncSettingsProvider; } }
		public ISyncWeblinkProvider SyncWeblinkProvider { get { return _dfSyncManager?.SyncWeblinkProvider; } }

		public ISQLiteJournalProvider JournalProvider { get { return _dfSyncManager?.JournalProvider; } }

		public IDQTransaction BeginTransaction()
		{
			return _dfSyncManager.BeginTransaction();
		}

		public SQLiteErrorCode? ExtendedResultCode
		{
			get { return _dfSyncManager?.ExtendedResultCode; }
		}

		public void ExecuteAction(Action<SQLiteConnection> action)
		{
			_dfSyncManager?.ExecuteAction(action);
		}

		/// <summary>
		/// Starts a new import's list of the objects it made (by id and link id); nothing in the
		/// sync tables records them yet, so the list stays empty.
		/// </summary>
		public void StartNewDataObjectTracking()
		{
			_trackedNewDataObjects.Clear();
		}

		public void EndNewDataObjectTracking()
		{
		}

		public bool ImportSyncTrackingObjectExist(int id, int linkId)
		{
			return _trackedNewDataObjects.Contains(Tuple.Create(id, linkId));
		}
	}
}
