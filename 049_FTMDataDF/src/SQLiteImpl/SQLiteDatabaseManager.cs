using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Text;
using System.Threading;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Utils;
using FTM.Shared;
using FTM.Shared.Logging;

namespace FTM.Data.DF.SQLiteImpl
{
	/// <summary>
	/// Central owner of the connection queues, the lazily built providers and the logging state;
	/// providers built from this instance reach the database through it.
	/// </summary>
	public class SQLiteDatabaseManager:ISQLiteDatabaseManager, ISyncDbLogHelper, IDatabaseManager
	{
		/// <summary>
		/// Stays false for a new or in-memory database, because only the branch for an already
		/// existing file assigns it.
		/// </summary>
		private readonly bool _isReadOnly;
		public const int cDatabaseVersion = 20170913;
		/// <summary>
		/// The bytes the tree format keeps free at the end of every page (byte 20 of the file
		/// header).
		/// </summary>
		public const int cPageReserve = 12;
		/// <summary>
		/// Extent param list if needed. Currently - only password
		/// </summary>
		/// <param name="dbPath">Path to existing database or becomes a path for new database</param>
		/// <param name="password">Password for provided file (in case dbPath is equals to ':memory:' tean password is unreashable)</param>
		/// <param name="createNewIfAbsend">Create a new database if previously to this method call path is not exist</param>
		/// <param name="createIndex">Create indexes for new database. Paramter will be ignored in case if database was already created early (existing database)</param>
		/// <param name="seedData">Create initial data set for new database. Paramter will be ignored in case if database was already created early (existing database)</param>
		/// <param name="foreignkeys">Switch referential integrity on connection for new database. Paramter will be ignored in case if database was already created early (existing database)</param>
		/// <param name="useSingleThreadQueue">using single fo multi thread queue for database requests</param>
		/// <param name="dontCheckExclusiveAccess">for testing cases for cases when we can open opened file only</param>
		/// <returns>If connection string is not applicable - throw an exception. If database has to be opened and file is not exists - creates a new one</returns>
		public SQLiteDatabaseManager(string dbPath, string password, bool createNewIfAbsend = true, bool createIndex = true, bool seedData = true, bool foreignkeys = true, bool useSingleThreadQueue = false, bool dontCheckExclusiveAccess = false)
		{
			// A null path is rejected with NullReferenceException rather than
			// ArgumentNullException, so callers that catch argument exceptions will not see it.
			if (dbPath == null)
				throw new NullReferenceException("'dbPath' param is equals to null");

			// The ":memory:" name is matched case-insensitively. Such a database never counts as
			// an existing file, so it always takes the new-database path and is created, reserved
			// and seeded afresh.
			bool isMemoryOnlyDb = string.Equals(dbPath, ":memory:", StringComparison.OrdinalIgnoreCase);
			bool isFileExists = isMemoryOnlyDb ? false : File.Exists(dbPath);
			// This check sits outside the try, so a missing file with creation turned off surfaces
			// as a plain FileNotFoundException and is not wrapped in DataIsNotAvailableException.
			if (!isMemoryOnlyDb && !isFileExists && !createNewIfAbsend)
				throw new FileNotFoundException(dbPath);

			// Set before anything else because the queue choice below, CreateLongQueue and every
			// provider factory read it.
			_useSingleThreadQueue = useSingleThreadQueue;
			ISQLiteDatabaseQueue theDatabaseQueue = null;
			try
			{
				if (isFileExists)
				{
					// With dontCheckExclusiveAccess, HasWritePermissionOnFile is used in place of
					// CanWriteToFile. Either check returning false makes the whole manager
					// read-only.
					bool hasWriteAccess = dontCheckExclusiveAccess ? FileUtils.HasWritePermissionOnFile(dbPath) : FileUtils.CanWriteToFile(dbPath);
					// The file's ReadOnly attribute also forces read-only mode, even when the
					// write check passed.
					bool isReadonlyFile = File.Exists(dbPath) && ((File.GetAttributes(dbPath) & FileAttributes.ReadOnly) > 0);
					_isReadOnly = !hasWriteAccess || isReadonlyFile;
				}

				// Both queue kinds take the same arguments, including the read-only flag worked
				// out above, so the mode choice changes only how requests are scheduled.
				theDatabaseQueue = (_useSingleThreadQueue)
					? (ISQLiteDatabaseQueue) new SingleThreadDatabaseQueue(dbPath, password, foreignkeys,
						createNewIfAbsend, _isReadOnly)
					: new ThreadDatabaseQueue(dbPath, password, foreignkeys, createNewIfAbsend, _isReadOnly);
				theDatabaseQueue.ExecuteSync(
					delegate (SQLiteConnection conn)
					{
						/*
						Strategies to increase writing speed
						1. PRAGMA synchronous = 0 - Setting this pragma to 0 or OFF unsafely allows SQLite to 
						continue without syncing as soon as it has handed data off to the operating system.
						2. PRAGMA journal_mode = MEMORY - Store the journal in volatile RAM. This saves disk I/O 
						but at the expense of database safety and integrity.
						Source: http://dba.stackexchange.com/questions/43059/speeding-up-sqlite3-c-bulk-inserts
						 */
						using (var sqlCommand = new SQLiteCommand(conn))
						{
							sqlCommand.CommandText = "PRAGMA synchronous = 0";
							sqlCommand.ExecuteNonQuery();

							sqlCommand.CommandText = "PRAGMA journal_mode = MEMORY";
							sqlCommand.ExecuteNonQuery();
						}
					});
				// The version check only runs for files that existed before this call; a newly
				// created file gets the format's page reserve and is stamped with cDatabaseVersion
				// instead.
				if (!isFileExists)
				{
					// Passed as the delegate so the reserve work runs on the queue's own
					// connection. It has to come before InitNewDB, because the backup it performs
					// overwrites whatever the database holds.
					theDatabaseQueue.ExecuteSync(InitPageReserve);
					// Schema, indexes and seed rows all go through the same queue, inside one
					// transaction.
					InitNewDB(theDatabaseQueue, createIndex, seedData);
				}
				else
				{
					// Reads the read-only property, which is safe here because _disposed is still
					// false. A read-only file therefore skips the version check entirely.
					InitExistedDB(theDatabaseQueue, IsReadOnly);
				}
				// The fields are assigned only after initialization has succeeded. The order
				// matters: CreateLongQueue reads _dbPath and _password, so they must be set before
				// it is called.
				_databaseQueue = theDatabaseQueue;
				_dbPath = dbPath;
				_password = password;
				// The long-operation queue is created eagerly rather than on first use. If it
				// fails, its DataIsNotAvailableException is caught by the general handler below
				// and wrapped a second time, and the main queue is disposed.
				CreateLongQueue();
			}
			catch (NotSupportedException)
			{
				// A version mismatch from InitExistedDB is rethrown unchanged after the queue is
				// closed. Callers can therefore tell an unsupported file apart from the other
				// failures, which are all wrapped.
				if (theDatabaseQueue != null)
					theDatabaseQueue.Dispose();
				throw;
			}
			catch (Exception ex)
			{
				if (theDatabaseQueue != null)
					theDatabaseQueue.Dispose();
				throw new DataIsNotAvailableException("", ex);
			}
			
			// Collects each provider as its factory runs, so Dispose can hand exactly the created
			// ones to Dispose(conn) on the main queue.
			_sqlDisposableObjects = new List<ISQLDisposable>();

				// Each provider factory runs at most once, on first access, and
				// ExecutionAndPublication makes concurrent first accesses wait for that single
				// run. In single-thread mode the provider is switched to custom object ID
				// management before it is published.
				_personProvider = new Lazy<SQLitePersonProvider>(() =>
				{
					var result = new SQLitePersonProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_factProvider = new Lazy<SQLiteFactProvider>(() =>
				{
					var result = new SQLiteFactProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_factTypeProvider = new Lazy<SQLiteFactTypeProvider>(() =>
				{
					// The fact-type provider is never switched to custom ID management, even in
					// single-thread mode, but it still joins the disposal list.
					var result = new SQLiteFactTypeProvider(this);

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_mediaFileProvider = new Lazy<SQLiteMediaFileProvider>(() =>
				{
					var result = new SQLiteMediaFileProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_mediaLinkProvider = new Lazy<SQLiteMediaLinkProvider>(() =>
				{
					var result = new SQLiteMediaLinkProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_mediaFileBookmarkProvider = new Lazy<SQLiteMediaFileBookmarkProvider>(() =>
				{
					var result = new SQLiteMediaFileBookmarkProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_childProvider = new Lazy<SQLiteChildProvider>(() =>
				{
					var result = new SQLiteChildProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_relationshipProvider = new Lazy<SQLiteRelationshipProvider>(() =>
				{
					var result = new SQLiteRelationshipProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_taskProvider = new Lazy<SQLiteTaskProvider>(() =>
				{
					var result = new SQLiteTaskProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_publicationProvider = new Lazy<SQLitePublicationProvider>(() =>
				{
					var result = new SQLitePublicationProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_noteProvider = new Lazy<SQLiteNoteProvider>(() =>
				{
					var result = new SQLiteNoteProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_categoryProvider = new Lazy<SQLiteCategoryProvider>(() =>
				{
					var result = new SQLiteCategoryProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_categoryLinkProvider = new Lazy<SQLiteCategoryLinkProvider>(() =>
				{
					var result = new SQLiteCategoryLinkProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_masterSourceProvider = new Lazy<SQLiteMasterSourceProvider>(() =>
				{
					var result = new SQLiteMasterSourceProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_sourceProvider = new Lazy<SQLiteSourceProvider>(() =>
				{
					var result = new SQLiteSourceProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_sourceLinkProvider = new Lazy<SQLiteSourceLinkProvider>(() =>
				{
					var result = new SQLiteSourceLinkProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_historyListProvider = new Lazy<SQLiteHistoryListProvider>(() =>
				{
					var result = new SQLiteHistoryListProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_repositoryProvider = new Lazy<SQLiteRepositoryProvider>(() =>
				{
					var result = new SQLiteRepositoryProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_placeProvider = new Lazy<SQLitePlaceProvider>(() =>
				{
					var result = new SQLitePlaceProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

				_webLinkProvider = new Lazy<SQLiteWebLinkProvider>(() =>
				{
					var result = new SQLiteWebLinkProvider(this);
					if (_useSingleThreadQueue)
						result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);
				
				// The deleted-items provider, like the fact-type and settings providers, skips the
				// single-thread ID switch.
				_deletedProvider = new Lazy<SQLiteDeletedProvider>(() =>
				{
					var result = new SQLiteDeletedProvider(this);
					_sqlDisposableObjects.Add(result);
					return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);

			_settingsProvider = new Lazy<SQLiteSettingsProvider>(() =>
			{
				var result = new SQLiteSettingsProvider(this);
				_sqlDisposableObjects.Add(result);
				return result;
			}, LazyThreadSafetyMode.ExecutionAndPublication);

			_personExternalProvider = new Lazy<SQLitePersonExternalProvider>(() =>
			{
				var result = new SQLitePersonExternalProvider(this);
				if (_useSingleThreadQueue)
					result.UseCustomObjectIDManagment();

				_sqlDisposableObjects.Add(result);
				return result;
			}, LazyThreadSafetyMode.ExecutionAndPublication);

			_personGroupProvider = new Lazy<SQLitePersonGroupProvider>(() =>
			{
				var result = new SQLitePersonGroupProvider(this);
				if (_useSingleThreadQueue)
					result.UseCustomObjectIDManagment();

				_sqlDisposableObjects.Add(result);
				return result;
			}, LazyThreadSafetyMode.ExecutionAndPublication);

			// The person-group and family-search-hint providers are created and disposed like the
			// others, but neither Commit overload includes them.
			_familySearchHintProvider = new Lazy<SQLiteFamilySearchHintProvider>(() =>
			{
				var result = new SQLiteFamilySearchHintProvider(this);

				if (_useSingleThreadQueue)
					result.UseCustomObjectIDManagment();

					_sqlDisposableObjects.Add(result);
				return result;
			}, LazyThreadSafetyMode.ExecutionAndPublication);

			// Built from the DatabaseQueue property, so a first access after Dispose throws
			// ObjectDisposedException. The journal, sync and sticky-note providers take only the
			// queue, are not added to the disposal list and are never committed.
			_journalProvider = new Lazy<SqLiteJournalProvider>(() => new SqLiteJournalProvider(this.DatabaseQueue), LazyThreadSafetyMode.ExecutionAndPublication);

			_syncProvider = new Lazy<SQLiteSyncProvider>(() => new SQLiteSyncProvider(this.DatabaseQueue), LazyThreadSafetyMode.ExecutionAndPublication);
			_stickyNoteProvider = new Lazy<SQLiteStickyNoteProvider>(() => new SQLiteStickyNoteProvider(this.DatabaseQueue), LazyThreadSafetyMode.ExecutionAndPublication);
			// Built on the main queue field, not on the sync-manager queue. It is the only lazy
			// member that Dispose disposes directly.
			_syncManager = new Lazy<SyncManager>(() =>
			{
					var result = new SyncManager(_databaseQueue);
				return result;
				}, LazyThreadSafetyMode.ExecutionAndPublication);
			}

		/// <summary>
		/// Gives a new, empty database the format's page reserve before any table is written.
		/// SQLite (3.15 here) has no setting for it, but keeps for every later page the reserve
		/// that the first page's header gives. So SQLite writes an empty one-page database of the
		/// same page size, its header is given the reserve (byte 20, and the page's cell-content
		/// start at offset 105 lowered by as much), and that page is backed up into the database.
		/// In-memory databases get it too: their pages are backed up into the file as they are.
		/// </summary>
		public static void InitPageReserve(SQLiteConnection conn)
		{
			// GetTempFileName creates a zero-length file, which SQLite opens as a new empty
			// database. The finally block deletes it whether the patching succeeds or fails.
			string emptyDbPath = Path.GetTempFileName();
			try
			{
				// Pooling is off so that disposing the connection really closes the file.
				// Otherwise the byte edits and the final delete would face an open handle.
				string connectionString = new SQLiteConnectionStringBuilder { DataSource = FileUtils.PrepareDataSourceFilePath(emptyDbPath), Pooling = false }.ConnectionString;
				using (var sqlCommand = new SQLiteCommand("PRAGMA page_size", conn))
				using (var emptyDb = new SQLiteConnection(connectionString))
				{
					// The target's page size is read first and copied, so the one-page template
					// matches the target and the backup copies it page for page.
					int pageSize = Convert.ToInt32(sqlCommand.ExecuteScalar());
					emptyDb.Open();
					sqlCommand.Connection = emptyDb;
					// page_size only takes effect before the first page exists, so it must be set
					// before the user_version write below creates that page.
					sqlCommand.CommandText = string.Format("PRAGMA page_size={0}", pageSize);
					sqlCommand.ExecuteNonQuery();
					// Writing the header writes the empty first page.
					sqlCommand.CommandText = "PRAGMA user_version=0";
					sqlCommand.ExecuteNonQuery();
				}

				using (var file = new FileStream(emptyDbPath, FileMode.Open, FileAccess.ReadWrite))
				{
					// The buffer covers the 100-byte file header plus the first seven bytes of
					// page 1's b-tree header, where offsets 105 and 106 hold the big-endian start
					// of the cell content area. For a 4096-byte page the empty page stores 4096
					// there, which becomes 4084, written as 0x0F and 0xF4.
					byte[] header = new byte[107];
					file.Read(header, 0, header.Length);
					// Lowered in two bytes: a start of 0 stands for 65536, and 0 - 12 gives 65524
					// in the same two bytes.
					int cellContentStart = ((header[105] << 8) | header[106]) - cPageReserve;
					// Byte 20 of the header is the count of bytes reserved at the end of each
					// page.
					header[20] = cPageReserve;
					header[105] = (byte)(cellContentStart >> 8);
					header[106] = (byte)cellContentStart;
					// Only the first 107 bytes are rewritten in place; the rest of the page stays
					// as SQLite wrote it.
					file.Position = 0;
					file.Write(header, 0, header.Length);
				}

				// A fresh connection is opened so SQLite reads the patched header from disk rather
				// than anything it held before.
				using (var emptyDb = new SQLiteConnection(connectionString))
				{
					emptyDb.Open();
					// Copies the template's main database over the target's main database. A page
					// count of -1 copies all pages in one step, with no progress callback and no
					// retry delay. The target's previous content is replaced, which is why this
					// runs only for new databases.
					emptyDb.BackupDatabase(conn, "main", "main", -1, null, 0);
				}
			}
			finally
			{
				File.Delete(emptyDbPath);
			}
		}

		/// <summary>
		/// Schema creation and seeding are all-or-nothing: any failing statement rolls back the
		/// version stamp, tables, indexes and seed rows together, and the exception reaches the
		/// constructor.
		/// </summary>
		private static void InitNewDB(IDatabaseQueue theDatabaseQueue, bool createIndexes, bool seedData)
		{
			theDatabaseQueue.ExecuteSync(
				delegate(SQLiteConnection conn)
				{
					using(var tran = conn.BeginTransaction())
					{
						try
						{
							using (var sqlCommand = new SQLiteCommand(conn))
							{
								// user_version is set inside the transaction, so a rollback leaves
								// the file unstamped as well.
								sqlCommand.CommandText = string.Format("PRAGMA user_version={0}", cDatabaseVersion);
								sqlCommand.ExecuteScalar();

								// Each resource script is sent as a single command text that holds
								// all of its statements; the index and seed scripts run only when
								// their flags are set.
								sqlCommand.CommandText = Properties.Resources.SQLite;
								sqlCommand.ExecuteNonQuery();
								if (createIndexes)
								{
									sqlCommand.CommandText = Properties.Resources.SQLite_Index;
									sqlCommand.ExecuteNonQuery();
								}
								if (seedData)
								{
									sqlCommand.CommandText = Properties.Resources.SQLite_Seed;
									sqlCommand.ExecuteNonQuery();
									// Tags go in after the seed script and before the settings
									// rows, on the same connection, so they share the transaction.
									InitializeTags(conn);
									// One parameterised command is reused for the three settings
									// rows; only the parameter values change between executions.
									sqlCommand.CommandText = "INSERT INTO Setting (ID, Name, StringValue) VALUES (@id, @name, @val)";

									sqlCommand.Parameters.Add("@id", System.Data.DbType.Int32);
									sqlCommand.Parameters.Add("@name", System.Data.DbType.AnsiString);
									sqlCommand.Parameters.Add("@val", System.Data.DbType.String);

									//project id
									sqlCommand.Parameters[0].Value = 2;
									sqlCommand.Parameters[1].Value = "ProjectID";
									// A new GUID string is generated each time, so every newly
									// created database gets its own ProjectID value.
									sqlCommand.Parameters[2].Value = Guid.NewGuid().ToString();
									sqlCommand.ExecuteNonQuery();

									//home person
									sqlCommand.Parameters[0].Value = 3;
									sqlCommand.Parameters[1].Value = "HomePerson";
									// HomePerson and CurrentPerson are stored as the text "1" in
									// StringValue, not as numbers.
									sqlCommand.Parameters[2].Value = "1";
									sqlCommand.ExecuteNonQuery();

									//current person
									sqlCommand.Parameters[0].Value = 4;
									sqlCommand.Parameters[1].Value = "CurrentPerson";
									sqlCommand.Parameters[2].Value = "1";
									sqlCommand.ExecuteNonQuery();
								}
							}

							tran.Commit();
						}
						catch (Exception)
						{
							// The rollback runs before the rethrow, so the queue's connection is
							// back to a clean state when the constructor disposes the queue.
							tran.Rollback();
							throw;
						}
					}
				}
			);
		}

		/// <summary>
		/// Inserts a fixed set of ten Tag rows with explicit IDs from 1 to 10. It runs inside
		/// InitNewDB's transaction, and in CleanDatabase it runs after the table deletes with no
		/// transaction of its own.
		/// </summary>
		private static void InitializeTags(SQLiteConnection conn)
		{
			// Each tuple is laid out as (ID, TableID, Name, IsSystem), as the parameter
			// assignments below read them. Only the first row is marked as a system tag; the other
			// names come from GlobalStrings at the time of insertion.
			var cTagData = new[]
				{
					new Tuple<int, int, string , bool >(1, 5, "SYS_BOOKMARK", true),
					new Tuple<int, int, string , bool >(2,	13	,GlobalStrings.Cemetery	,false),
					new Tuple<int, int, string , bool >(3,	13	,GlobalStrings.Census	,false),
					new Tuple<int, int, string , bool >(4,	13	,GlobalStrings.Documents	,false),
					new Tuple<int, int, string , bool >(5,	13	,GlobalStrings.Photos	,false),
					new Tuple<int, int, string , bool >(6,	13	,GlobalStrings.Video	,false),
					new Tuple<int, int, string , bool >(7,	13	,GlobalStrings.Audio	,false),
					new Tuple<int, int, string , bool >(8,	13	,GlobalStrings.VitalRecords	,false),
					new Tuple<int, int, string , bool >(9,	13	,GlobalStrings.Other	,false),
					new Tuple<int, int, string , bool >(10,13	,GlobalStrings.Stories	,false)
				};
			// Uses the caller's connection and whatever transaction is open on it, so the inserts
			// commit or roll back together with the caller's work.
			using (var sqlCommand = conn.CreateCommand())
			{
				sqlCommand.CommandText = "INSERT INTO Tag (ID, Name, IsSystem, TableID) VALUES (@id, @name, @issystem, @tableid)";

				sqlCommand.Parameters.Add("@id", System.Data.DbType.Int32);
				sqlCommand.Parameters.Add("@name", System.Data.DbType.String);
				sqlCommand.Parameters.Add("@issystem", System.Data.DbType.Boolean);
				sqlCommand.Parameters.Add("@tableid", System.Data.DbType.Int32);

				foreach (var def in cTagData)
				{
					sqlCommand.Parameters["@id"].Value = def.Item1;
					sqlCommand.Parameters["@tableid"].Value = def.Item2;
					sqlCommand.Parameters["@name"].Value = def.Item3;
					sqlCommand.Parameters["@issystem"].Value = def.Item4;
					sqlCommand.ExecuteNonQuery();

				}
			}
		}

		/// <summary>
		/// Only a writable existing file is checked; a read-only one opens whatever its version.
		/// </summary>
		private static void InitExistedDB(IDatabaseQueue theDatabaseQueue, bool isReadOnly)
		{
			if(!isReadOnly)
				theDatabaseQueue.ExecuteSync(
					delegate (SQLiteConnection conn)
					{
						using (var sqlCommand = new SQLiteCommand(conn))
						{
							sqlCommand.CommandText = "PRAGMA user_version";
							object result = sqlCommand.ExecuteScalar();
							// A missing or NULL result passes the check, while any other value
							// must equal cDatabaseVersion exactly. For example, a file whose
							// user_version is 0 is rejected with NotSupportedException. The value
							// is compared as long, matching how SQLite returns integers.
							if (result != null && !DBNull.Value.Equals(result) && cDatabaseVersion != (long)result)
								throw new NotSupportedException(string.Format("Current ({0}) version of database file is not supported", result));
						}
					}
				);
		}

		#region ISQLiteDatabaseFacade members
		/// <summary>
		/// Each interface property simply forwards to its Get method, so it shares that method's
		/// disposed check and lazy creation.
		/// </summary>
		public ICategoryLinkProvider CategoryLinkProvider
		{
			get { return GetCategoryLinkProvider(); }
		}

		public ICategoryProvider CategoryProvider
		{
			get { return GetCategoryProvider(); }
		}

		public IMediaLinkProvider MediaLinkProvider
		{
			get { return GetMediaLinkProvider(); }
		}

		public ISourceProvider SourceProvider
		{
			get { return GetSourceProvider(); }
		}

		public IMasterSourceProvider MasterSourceProvider
		{
			get { return GetMasterSourceProvider(); }
		}

		public IRepositoryProvider RepositoryProvider
		{
			get { return GetRepositoryProvider(); }
		}

		public ISourceLinkProvider SourceLinkProvider
		{
			get { return GetSourceLinkProvider(); }
		}

		public IFactProvider FactProvider
		{
			get { return GetFactProvider(); }
		}

		public IRelationshipProvider RelationshipProvider
		{
			get { return GetRelationshipProvider(); }
		}

		public IPersonProvider PersonProvider
		{
			get { return GetPersonProvider(); }
		}

		public IPlaceProvider PlaceProvider
		{
			get { return GetPlaceProvider(); }
		}

		public IWebLinkProvider WebLinkProvider
		{
			get { return GetWebLinkProvider(); }
		}

		public IMediaFileProvider MediaFileProvider
		{
			get { return GetMediaFileProvider(); }
		}

		public IFactTypeProvider FactTypeProvider
		{
			get { return GetFactTypeProvider(); }
		}

		public IChildProvider ChildProvider
		{
			get { return GetChildProvider(); }
		}

		/// <summary>
		/// Gives asynchronous work its own multi-thread connection to the same file. It is refused
		/// in single-thread mode with an ApplicationException and is created on the first get.
		/// </summary>
		public IDatabaseQueue AsyncPurposeDatabaseQueue
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				if (_useSingleThreadQueue)
					throw new ApplicationException("SQLiteDatabaseManager works in single thread mode");
				if (_asyncPurpDbQueue == null)
				{
					// Each ":memory:" connection would open a separate empty database, so an
					// in-memory manager hands back the main queue instead.
					if (!string.Equals(_dbPath, ":memory:", StringComparison.OrdinalIgnoreCase))
					{
						try
						{
							// The positional flags mean foreign keys are on and the file is never
							// created, whatever the constructor was given; the read-only mode is
							// kept.
							_asyncPurpDbQueue = new ThreadDatabaseQueue(_dbPath, _password, true, false, _isReadOnly);
							_asyncPurpDbQueue.ExecuteSync(conn =>
							{
								using (var sqlCommand = new SQLiteCommand(conn))
								{
									sqlCommand.CommandText = "PRAGMA synchronous = 0";
									sqlCommand.ExecuteNonQuery();

									sqlCommand.CommandText = "PRAGMA journal_mode = MEMORY";
									sqlCommand.ExecuteNonQuery();
								}
							});
							// When logging was turned on earlier, a queue created afterwards is
							// attached to the same stream, so the log covers it too.
							if (_isLoggingEnabled)
							{
								_logStream.WriteLine($"_asyncPurpDbQueue created: {_asyncPurpDbQueue.UniqueId}");
								_asyncPurpDbQueue.EnableLogging(_logStream);
							}
						}
						catch (SQLiteException ex)
						{
							// Only a SQLiteException is caught. The half-built queue is disposed
							// and the field reset, so the next get tries again from scratch.
							if (_asyncPurpDbQueue != null)
							{
								_asyncPurpDbQueue.Dispose();
								_asyncPurpDbQueue = null;
							}
							throw new DataIsNotAvailableException("", ex);
						}
					}
					else
					{
						_asyncPurpDbQueue = _databaseQueue;
					}
				}
				return _asyncPurpDbQueue;
			}
		}

		/// <summary>
		/// The main queue that every provider, Commit, CleanDatabase and CompactDatabase run on.
		/// </summary>
		public IDatabaseQueue DatabaseQueue
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				return _databaseQueue;
			}
		}

		public string ConnectionString
		{
			get
			{
				// Has no disposed check. After Dispose it returns an empty string, because the
				// main queue field has been cleared.
				if (_databaseQueue != null && _databaseQueue != null)
					return _databaseQueue.ConnectionString;
				return string.Empty;
			}
		}
		
		/// <summary>
		/// CreateLongQueue returns at once when the queue already exists, so calling it on every
		/// get is cheap.
		/// </summary>
		public IDatabaseQueue LongOperationsDatabaseQueue
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				CreateLongQueue();
				return _longOpDbQueue;
			}
		}

		/// <summary>
		/// Unlike the asynchronous queue, this one follows single-thread mode. It opens with
		/// foreign keys on and never creates the file, and it shares the main queue for ":memory:".
		/// </summary>
		private void CreateLongQueue()
		{
			if (_longOpDbQueue == null)
			{
				if (!string.Equals(_dbPath, ":memory:", StringComparison.OrdinalIgnoreCase))
				{
					try
					{
						_longOpDbQueue = _useSingleThreadQueue
							? (ISQLiteDatabaseQueue) new SingleThreadDatabaseQueue(_dbPath, _password, true, false,
								_isReadOnly)
							: new ThreadDatabaseQueue(_dbPath, _password, true, false, _isReadOnly);
						_longOpDbQueue.ExecuteSync(conn =>
						{
							using (var sqlCommand = new SQLiteCommand(conn))
							{
								sqlCommand.CommandText = "PRAGMA synchronous = 0";
								sqlCommand.ExecuteNonQuery();

								sqlCommand.CommandText = "PRAGMA journal_mode = MEMORY";
								sqlCommand.ExecuteNonQuery();
							}
						});
						if (_isLoggingEnabled)
						{
							_logStream.WriteLine($"_longOpDbQueue created: {_longOpDbQueue.UniqueId}");
							_longOpDbQueue.EnableLogging(_logStream);
						}
					}
					catch (SQLiteException ex)
					{
						if (_longOpDbQueue != null)
						{
							_longOpDbQueue.Dispose();
							_longOpDbQueue = null;
						}
						// On failure the partly built queue is disposed and the field left null,
						// so a later call retries.
						throw new DataIsNotAvailableException("", ex);
					}
				}
				else
				{
					_longOpDbQueue = _databaseQueue;
				}
			}
		}

		public ISQLiteJournalProvider JournalProvider
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				return _journalProvider.Value;
			}
		}

		/// <summary>
		/// Private accessor that builds the sync-manager queue on first use and throws once the
		/// manager is disposed.
		/// </summary>
		private ISQLiteDatabaseQueue SyncManagerDatabaseQueue
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				CreateSyncManagerQueue();
				return _syncManagerDbQueue;
			}
		}

		private void CreateSyncManagerQueue()
		{
			if (_syncManagerDbQueue == null)
			{
				if (!string.Equals(_dbPath, ":memory:", StringComparison.OrdinalIgnoreCase))
				{
					try
					{
						_syncManagerDbQueue = _useSingleThreadQueue
							? (ISQLiteDatabaseQueue) new SingleThreadDatabaseQueue(_dbPath, _password, true, false,
								_isReadOnly)
							: new ThreadDatabaseQueue(_dbPath, _password, true, false, _isReadOnly);
						_syncManagerDbQueue.ExecuteSync(conn =>
						{
							using (var sqlCommand = new SQLiteCommand(conn))
							{
								sqlCommand.CommandText = "PRAGMA synchronous = 0";
								sqlCommand.ExecuteNonQuery();

								sqlCommand.CommandText = "PRAGMA journal_mode = MEMORY";
								sqlCommand.ExecuteNonQuery();
							}
						});
						if (_isLoggingEnabled)
						{
							_logStream.WriteLine($"_longOpDbQueue created: {_syncManagerDbQueue.UniqueId}");
							_syncManagerDbQueue.EnableLogging(_logStream);
						}
					}
					catch (SQLiteException ex)
					{
						if (_syncManagerDbQueue != null)
						{
							_syncManagerDbQueue.Dispose();
							_syncManagerDbQueue = null;
						}
						throw new DataIsNotAvailableException("", ex);
					}
				}
				else
				{
					_syncManagerDbQueue = _databaseQueue;
				}
			}
		}

		/// <summary>
		/// Teardown runs in this order: the sync manager first, then the extra queues, then a final
		/// commit and provider cleanup on the main queue, and last the main queue itself. A second
		/// call returns at once.
		/// </summary>
		public void Dispose()
		{
			if (_disposed)
				return;

			if (_syncManager?.IsValueCreated ?? false)
			{
				_syncManager.Value.Dispose();
				_syncManager = null;
			}

			// For ":memory:" the extra queues are the main queue itself, so they are skipped here.
			// The main queue then stays open for the commit and is disposed only once, below.
			var isMemoryOnlyDb = string.Equals(_dbPath, ":memory:", StringComparison.OrdinalIgnoreCase);
			if (!isMemoryOnlyDb && _syncManagerDbQueue != null)
			{
				_syncManagerDbQueue.Dispose();
				_syncManagerDbQueue = null;
			}

			if (!isMemoryOnlyDb && _asyncPurpDbQueue != null)
			{
				_asyncPurpDbQueue.Dispose();
				_asyncPurpDbQueue = null;
			}
			if (!isMemoryOnlyDb && _longOpDbQueue != null)
			{
				_longOpDbQueue.Dispose();
				_longOpDbQueue = null;
			}
			if (_databaseQueue != null)
			{
				try
				{
					// Pending provider data is committed before the main queue closes, and then
					// each created provider releases its resources on that same connection. A
					// DataIsNotAvailableException from either step is swallowed so the queue still
					// gets disposed.
					Commit();
					_databaseQueue.ExecuteSync(conn => _sqlDisposableObjects.Dispose(conn));
				}
				catch (DataIsNotAvailableException)
				{

				}
				_databaseQueue.Dispose();
				_databaseQueue = null;
			}

			// Set last because Commit above checks IsDisposed and would otherwise throw.
			_disposed = true;
		}

		public bool IsDisposed
		{
			get { return _disposed; }
		}

		/// <summary>
		/// Every Get method follows the same pattern: reject use after Dispose, then read the Lazy
		/// value, which creates the provider on the first call.
		/// </summary>
		public IMasterSourceProvider GetMasterSourceProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _masterSourceProvider.Value;
		}

		public ICategoryLinkProvider GetCategoryLinkProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _categoryLinkProvider.Value;
		}

		public ICategoryProvider GetCategoryProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _categoryProvider.Value;
		}

		public IChildProvider GetChildProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _childProvider.Value;
		}

		public IDeletedProvider GetDeletedProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _deletedProvider.Value;
		}

		public IFactProvider GetFactProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _factProvider.Value;
		}

		public IFactTypeProvider GetFactTypeProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _factTypeProvider.Value;
		}

		public IHistoryListProvider GetHistoryListProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _historyListProvider.Value;
		}

		public IMediaFileBookmarkProvider GetMediaFileBookmarkProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _mediaFileBookmarkProvider.Value;
		}

		public IMediaFileProvider GetMediaFileProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _mediaFileProvider.Value;
		}

		public IMediaLinkProvider GetMediaLinkProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _mediaLinkProvider.Value;
		}

		public INoteProvider GetNoteProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _noteProvider.Value;
		}

		public IPersonProvider GetPersonProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _personProvider.Value;
		}

		public IPlaceProvider GetPlaceProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _placeProvider.Value;
		}

		public IPublicationProvider GetPublicationProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _publicationProvider.Value;
		}

		public IRelationshipProvider GetRelationshipProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _relationshipProvider.Value;
		}

		public IRepositoryProvider GetRepositoryProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _repositoryProvider.Value;
		}

		public ISettingsProvider GetSettingsProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _settingsProvider.Value;
		}

		public ISourceProvider GetSourceProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _sourceProvider.Value;
		}

		public ISourceLinkProvider GetSourceLinkProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _sourceLinkProvider.Value;
		}

		public ITaskProvider GetTaskProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _taskProvider.Value;
		}

		public IWebLinkProvider GetWebLinkProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _webLinkProvider.Value;
		}

		public IPersonExternalProvider GetPersonExternalProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _personExternalProvider.Value;
		}

		public IPersonGroupProvider GetPersonGroupProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _personGroupProvider.Value;
		}

		public IFamilySearchHintProvider GetFamilySearchHintProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _familySearchHintProvider.Value;
		}

		public IStickyNoteProvider GetStickyNoteProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _stickyNoteProvider.Value;
		}

		/// <summary>
		/// Has no disposed check of its own; GetSyncProvider supplies it. The result is null if the
		/// sync provider does not implement the journal interface.
		/// </summary>
		public FTM.Data.DF.DataObjectProvider.Journal.ITreeVaultJournalProvider GetTreeVaultJournalProvider()
		{
			return GetSyncProvider() as FTM.Data.DF.DataObjectProvider.Journal.ITreeVaultJournalProvider;
		}

		public ICloudMediaProvider GetCloudMediaProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			// Returns the same media file provider instance as GetMediaFileProvider, so cloud
			// media work shares its commit and disposal.
			return _mediaFileProvider.Value;
		}

		public FTM.Data.DF.DataObjectProvider.ISyncProvider GetSyncProvider()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			return _syncProvider.Value;
		}

		public bool IsReadOnly
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException("SQLiteDatabaseManager");
				return _isReadOnly;
			}
		}

		/// <summary>
		/// Empties every table that TableAndIndexAssociativity names for a TableIndexes value,
		/// skipping values that map to no table. It then removes fact types with ID above 999,
		/// keeping IDs up to 999, and re-adds the default tags. The statements run one by one on
		/// the main queue, with no transaction and no commit of provider state first.
		/// </summary>
		public void CleanDatabase()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			_databaseQueue.ExecuteSync(conn =>
			{
				using (var sqlCommand = conn.CreateCommand())
				{
					foreach (TableIndexes index in Enum.GetValues(typeof(TableIndexes)))
					{
						var tableName = TableAndIndexAssociativity.GetTableName(index);
						if (tableName == null)
							continue;
						sqlCommand.CommandText = $"DELETE FROM {tableName}";
						sqlCommand.ExecuteNonQuery();
					}

					sqlCommand.CommandText = "DELETE FROM FactType WHERE ID > 999";
					sqlCommand.ExecuteNonQuery();
				}
				InitializeTags(conn);
			});
		}

		/// <summary>
		/// Re-runs the index script on the main queue; this is the same script InitNewDB runs when
		/// createIndex is set.
		/// </summary>
		public void IndexTables()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			_databaseQueue.ExecuteSync(conn =>
			{
				using (var sqlCommand = conn.CreateCommand())
				{
					sqlCommand.CommandText = Properties.Resources.SQLite_Index;
					sqlCommand.ExecuteNonQuery();
				}
			});

		}

		public void CompactDatabase()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			try
			{
				// Provider changes are written out first so VACUUM rebuilds a file that holds
				// them. A wrapped SQLiteException is unwrapped so the caller sees the SQLite error
				// itself.
				Commit();
			}
			catch (DataIsNotAvailableException ex)
			{
				if (ex.InnerException is SQLiteException)
					throw ex.InnerException;
				throw;
			}
			_databaseQueue.ExecuteSync(
					conn =>
					{
						using (var sqlCommand = conn.CreateCommand())
						{
							// VACUUM runs on the main queue's connection only; the other queues
							// keep their own connections open.
							sqlCommand.CommandText = "VACUUM";
							sqlCommand.ExecuteNonQuery();
						}
					}
				);
		}

		/// <summary>
		/// Commits only the providers already created, in a fixed order, and skips the rest.
		/// Twenty-three providers are covered here; those built from the queue alone, and the
		/// person-group and family-search-hint providers, are not.
		/// </summary>
		public void Commit()
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			if (_personProvider.IsValueCreated)
				_personProvider.Value.Commit();
			if (_factProvider.IsValueCreated)
				_factProvider.Value.Commit();
			if (_factTypeProvider.IsValueCreated)
				_factTypeProvider.Value.Commit();
			if (_mediaFileProvider.IsValueCreated)
				_mediaFileProvider.Value.Commit();
			if (_mediaLinkProvider.IsValueCreated)
				_mediaLinkProvider.Value.Commit();
			if (_mediaFileBookmarkProvider.IsValueCreated)
				_mediaFileBookmarkProvider.Value.Commit();
			if (_childProvider.IsValueCreated)
				_childProvider.Value.Commit();
			if (_relationshipProvider.IsValueCreated)
				_relationshipProvider.Value.Commit();
			if (_taskProvider.IsValueCreated)
				_taskProvider.Value.Commit();
			if (_publicationProvider.IsValueCreated)
				_publicationProvider.Value.Commit();
			if (_noteProvider.IsValueCreated)
				_noteProvider.Value.Commit();
			if (_categoryProvider.IsValueCreated)
				_categoryProvider.Value.Commit();
			if (_categoryLinkProvider.IsValueCreated)
				_categoryLinkProvider.Value.Commit();
			if (_masterSourceProvider.IsValueCreated)
				_masterSourceProvider.Value.Commit();
			if (_sourceProvider.IsValueCreated)
				_sourceProvider.Value.Commit();
			if (_sourceLinkProvider.IsValueCreated)
				_sourceLinkProvider.Value.Commit();
			if (_historyListProvider.IsValueCreated)
				_historyListProvider.Value.Commit();
			if (_repositoryProvider.IsValueCreated)
				_repositoryProvider.Value.Commit();
			if (_placeProvider.IsValueCreated)
				_placeProvider.Value.Commit();
			if (_webLinkProvider.IsValueCreated)
				_webLinkProvider.Value.Commit();
			if (_deletedProvider.IsValueCreated)
				_deletedProvider.Value.Commit();
			if (_settingsProvider.IsValueCreated)
				_settingsProvider.Value.Commit();
			if(_personExternalProvider.IsValueCreated)
				_personExternalProvider.Value.Commit();
		}

		/// <summary>
		/// Reports progress as (committed so far, total) after each provider. For example, with
		/// three providers created the callback sees (1,3), (2,3) and (3,3). Returning false stops
		/// before the next provider, so the remaining ones stay uncommitted.
		/// </summary>
		public void Commit(Func<int,int,bool> callBack)
		{
			if (IsDisposed)
				throw new ObjectDisposedException("SQLiteDatabaseManager");
			if (callBack == null)
				throw new ArgumentNullException("callBack");
			// The first pass counts the created providers so the callback knows the total before
			// any commit starts. The list and order match the commit pass below.
			int importantProvidersCount = 0;
			if (_personProvider.IsValueCreated)
				importantProvidersCount++;
			if (_factProvider.IsValueCreated)
				importantProvidersCount++;
			if (_factTypeProvider.IsValueCreated)
				importantProvidersCount++;
			if (_mediaFileProvider.IsValueCreated)
				importantProvidersCount++;
			if (_mediaLinkProvider.IsValueCreated)
				importantProvidersCount++;
			if (_mediaFileBookmarkProvider.IsValueCreated)
				importantProvidersCount++;
			if (_childProvider.IsValueCreated)
				importantProvidersCount++;
			if (_relationshipProvider.IsValueCreated)
				importantProvidersCount++;
			if (_taskProvider.IsValueCreated)
				importantProvidersCount++;
			if (_publicationProvider.IsValueCreated)
				importantProvidersCount++;
			if (_noteProvider.IsValueCreated)
				importantProvidersCount++;
			if (_categoryProvider.IsValueCreated)
				importantProvidersCount++;
			if (_categoryLinkProvider.IsValueCreated)
				importantProvidersCount++;
			if (_masterSourceProvider.IsValueCreated)
				importantProvidersCount++;
			if (_sourceProvider.IsValueCreated)
				importantProvidersCount++;
			if (_sourceLinkProvider.IsValueCreated)
				importantProvidersCount++;
			if (_historyListProvider.IsValueCreated)
				importantProvidersCount++;
			if (_repositoryProvider.IsValueCreated)
				importantProvidersCount++;
			if (_placeProvider.IsValueCreated)
				importantProvidersCount++;
			if (_webLinkProvider.IsValueCreated)
				importantProvidersCount++;
			if (_deletedProvider.IsValueCreated)
				importantProvidersCount++;
			if (_settingsProvider.IsValueCreated)
				importantProvidersCount++;
			if(_personExternalProvider.IsValueCreated)
				importantProvidersCount++;

			// When no provider exists yet, nothing is committed and the callback is never called.
			if(importantProvidersCount == 0)
				return;
			int alreadyCommitedProviders = 0;

			if (_personProvider.IsValueCreated)
			{
				_personProvider.Value.Commit();
				if(!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_factProvider.IsValueCreated)
			{
				_factProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_factTypeProvider.IsValueCreated)
			{
				_factTypeProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_mediaFileProvider.IsValueCreated)
			{
				_mediaFileProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_mediaLinkProvider.IsValueCreated)
			{
				_mediaLinkProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_mediaFileBookmarkProvider.IsValueCreated)
			{
				_mediaFileBookmarkProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_childProvider.IsValueCreated)
			{
				_childProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_relationshipProvider.IsValueCreated)
			{
				_relationshipProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_taskProvider.IsValueCreated)
			{
				_taskProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_publicationProvider.IsValueCreated)
			{
				_publicationProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_noteProvider.IsValueCreated)
			{
				_noteProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_categoryProvider.IsValueCreated)
			{
				_categoryProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_categoryLinkProvider.IsValueCreated)
			{
				_categoryLinkProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_masterSourceProvider.IsValueCreated)
			{
				_masterSourceProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_sourceProvider.IsValueCreated)
			{
				_sourceProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_sourceLinkProvider.IsValueCreated)
			{
				_sourceLinkProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_historyListProvider.IsValueCreated)
			{
				_historyListProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_repositoryProvider.IsValueCreated)
			{
				_repositoryProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_placeProvider.IsValueCreated)
			{
				_placeProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_webLinkProvider.IsValueCreated)
			{
				_webLinkProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_deletedProvider.IsValueCreated)
			{
				_deletedProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_settingsProvider.IsValueCreated)
			{
				_settingsProvider.Value.Commit();
				if (!callBack(++alreadyCommitedProviders, importantProvidersCount)) return;
			}
			if (_personExternalProvider.IsValueCreated)
			{
				_personExternalProvider.Value.Commit();
				// The return value of the last callback is ignored, since no commit remains after
				// it.
				callBack(++alreadyCommitedProviders, importantProvidersCount);
			}
		}

		/// <summary>
		/// Closes the connections of the asynchronous, long-operation and main queues, extra queues
		/// first. The sync-manager queue is not touched.
		/// </summary>
		public void TemporaryCloseConnection()
		{
			if (_asyncPurpDbQueue != null)
				_asyncPurpDbQueue.TemporaryCloseConnection();
			if (_longOpDbQueue != null)
				_longOpDbQueue.TemporaryCloseConnection();
			if (_databaseQueue != null)
				_databaseQueue.TemporaryCloseConnection();
		}

		/// <summary>
		/// Reopens the same three queues in the same order as TemporaryCloseConnection closed them.
		/// </summary>
		public void OpenTemporaryClosedConnection()
		{
			if (_asyncPurpDbQueue != null)
				_asyncPurpDbQueue.OpenTemporaryClosedConnection();
			if (_longOpDbQueue != null)
				_longOpDbQueue.OpenTemporaryClosedConnection();
			if (_databaseQueue != null)
				_databaseQueue.OpenTemporaryClosedConnection();
		}

		/// <summary>
		/// Built on first access from the main queue and disposed first in Dispose.
		/// </summary>
		public SyncManager SyncManager
		{
			get
			{
				if (IsDisposed)
					throw new ObjectDisposedException(nameof(SQLiteDatabaseManager));
				return _syncManager.Value;
			}
		}

		#endregion

		/// <summary>
		/// Kept after construction so the extra queues can open their own connections to the same
		/// file with the same key.
		/// </summary>
		private readonly string _dbPath;
		private readonly string _password;
		/// <summary>
		/// The main queue created in the constructor. It is set to null in Dispose, which is also
		/// what ConnectionString checks.
		/// </summary>
		private ISQLiteDatabaseQueue _databaseQueue;

		/// <summary>
		/// Created eagerly by the constructor through CreateLongQueue. For ":memory:" it is the
		/// same object as the main queue.
		/// </summary>
		private ISQLiteDatabaseQueue _longOpDbQueue;
		private bool _disposed;
		/// <summary>
		/// Created on the first get of AsyncPurposeDatabaseQueue and never created in single-thread
		/// mode.
		/// </summary>
		private ISQLiteDatabaseQueue _asyncPurpDbQueue;
		private readonly bool _useSingleThreadQueue;


		/// <summary>
		/// Created on first use of SyncManagerDatabaseQueue. It is disposed in Dispose but is not
		/// included in the temporary close and reopen methods.
		/// </summary>
		private ISQLiteDatabaseQueue _syncManagerDbQueue;
		#region providers
		private Lazy<SQLitePersonProvider> _personProvider;
		private Lazy<SQLiteFactProvider> _factProvider;
		private Lazy<SQLiteFactTypeProvider> _factTypeProvider;
		private Lazy<SQLiteMediaFileProvider> _mediaFileProvider;
		private Lazy<SQLiteMediaLinkProvider> _mediaLinkProvider;
		private Lazy<SQLiteMediaFileBookmarkProvider> _mediaFileBookmarkProvider;
		private Lazy<SQLiteChildProvider> _childProvider;
		private Lazy<SQLiteRelationshipProvider> _relationshipProvider;
		private Lazy<SQLiteTaskProvider> _taskProvider;
		private Lazy<SQLitePublicationProvider> _publicationProvider;
		private Lazy<SQLiteNoteProvider> _noteProvider;
		private Lazy<SQLiteCategoryProvider> _categoryProvider;
		private Lazy<SQLiteCategoryLinkProvider> _categoryLinkProvider;
		private Lazy<SQLiteMasterSourceProvider> _masterSourceProvider;
		private Lazy<SQLiteSourceProvider> _sourceProvider;
		private Lazy<SQLiteSourceLinkProvider> _sourceLinkProvider;
		private Lazy<SQLiteHistoryListProvider> _historyListProvider;
		private Lazy<SQLiteRepositoryProvider> _repositoryProvider;
		private Lazy<SQLitePlaceProvider> _placeProvider;
		private Lazy<SQLiteWebLinkProvider> _webLinkProvider;
		private Lazy<SQLiteDeletedProvider> _deletedProvider;
		private Lazy<SQLiteSettingsProvider> _settingsProvider;
		private Lazy<SQLitePersonExternalProvider> _personExternalProvider;
		private Lazy<SQLitePersonGroupProvider> _personGroupProvider;
		private Lazy<SQLiteFamilySearchHintProvider> _familySearchHintProvider;
		private Lazy<SqLiteJournalProvider> _journalProvider;
		private Lazy<SQLiteSyncProvider> _syncProvider;
		private Lazy<SQLiteStickyNoteProvider> _stickyNoteProvider;
		private Lazy<SyncManager> _syncManager;
		#endregion
		/// <summary>
		/// Filled by the provider factories as each provider is created and handed to Dispose(conn)
		/// on the main connection during Dispose.
		/// </summary>
		private IList<ISQLDisposable> _sqlDisposableObjects;
		/// <summary>
		/// Checked whenever a queue is created, so queues made while logging is on are attached to
		/// _logStream.
		/// </summary>
		private bool _isLoggingEnabled;
		private ILogStream _logStream;

		/// <summary>
		/// Copies the sync tables of this project into a new file. It does nothing when the
		/// destination already exists. It creates the file, builds the sync tables without indexes,
		/// attaches the project database with its key, copies each table in one transaction and
		/// detaches again.
		/// </summary>
		void ISyncDbLogHelper.CopySyncDbTo(string destinationFile)
		{
			if (!string.IsNullOrEmpty(destinationFile) && File.Exists(destinationFile))
				return;
			IDatabaseQueue tempDatabaseQueue = null;
			try
			{
				// The copy file is created if absent, with an empty key, foreign keys on and write
				// access; it follows the manager's single- or multi-thread mode.
				var tempQueue = (_useSingleThreadQueue)
					? (IDatabaseQueue) new SingleThreadDatabaseQueue(destinationFile, string.Empty, true, true, false)
					: new ThreadDatabaseQueue(destinationFile, string.Empty, true, true, false);
				tempDatabaseQueue = (tempQueue as IDatabaseQueue);
				using (tempQueue)
				{
					// The queue must also implement ISQLiteCommandCache. Otherwise the cast
					// throws, and the handler below reports it as DataIsNotAvailableException.
					var sqliteCommandCache = (ISQLiteCommandCache) tempDatabaseQueue;
					tempDatabaseQueue.ExecuteSync(conn =>
					{
						using (var tran = conn.BeginTransaction())
						{
							try
							{
								// The table creation gets its own transaction so a failed script
								// leaves no half-made tables before the attach.
								sqliteCommandCache.GetCommand(Properties.Resources.CreateSyncLogTablesNoIndex)
									.ExecuteNonQuery();
								tran.Commit();
							}
							catch (Exception)
							{
								tran.Rollback();
								throw;
							}
						}
					});
					tempDatabaseQueue.ExecuteSync(conn =>
					{
						sqliteCommandCache
							.GetCommand(string.Format("ATTACH DATABASE '{0}' AS [PROJECT_DB] KEY '{1}'", _dbPath.Replace("'", "''"), _password?.Replace("'", "''")))
							.ExecuteNonQuery();
					});

					tempDatabaseQueue.ExecuteSync(conn =>
					{

						using (var tran = conn.BeginTransaction())
						{
							var syncTablesCount = 0;
							using (var reader = sqliteCommandCache.GetCommand(
									@"SELECT count(*) as cnt FROM PROJECT_DB.sqlite_master WHERE type = 'table' and name LIKE 'sync_%'")
								.ExecuteReader())
							{
								if (reader != null && reader.HasRows && reader.Read())
									syncTablesCount = reader.GetInt32(0);
							}
							//handle case when database wasn't upgraded to 1.3 - there are no sync tables in database
							if (syncTablesCount == 0)
								return;
							// Inserts without a column list fill the destination columns in table
							// order. For Sync_Person, Sync_Setting and Sync_State, the column
							// order in the creation script must therefore match the order selected
							// here.
							var query = @"INSERT INTO Sync_Person SELECT FtmId, AmtId, FamilySearchId, CreateDate,  ModifyDate FROM PROJECT_DB.Sync_Person";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Relationship(FtmId, AmtId, PersonId, OtherId, OwnerId, Type , CreateDate, ModifyDate) SELECT FtmId, AmtId, PersonId, OtherId, OwnerId, Type, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Relationship";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Fact(FtmId, AmtId, OwnerId, CreateDate, ModifyDate) SELECT FtmId, AmtId, OwnerId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Fact";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_FactDelete(FtmId, AmtId, OwnerId, CreateDate, ModifyDate) SELECT FtmId, AmtId, OwnerId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_FactDelete";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Weblink(FtmId, AmtId, OwnerId, CreateDate, ModifyDate) SELECT FtmId, AmtId, OwnerId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Weblink";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Note(FtmId, AmtId, OwnerId, OwnerType, IsResearchNote, IsPrivate, CreateDate, ModifyDate) SELECT FtmId, AmtId, OwnerId, OwnerType, IsResearchNote, IsPrivate, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Note";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Repository(FtmId, AmtId, CreateDate, ModifyDate) SELECT FtmId, AmtId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Repository";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Source(FtmId, AmtId, CreateDate, ModifyDate) SELECT FtmId, AmtId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Source";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Citation(FtmId, AmtId, OwnerId, CitationId, CreateDate, ModifyDate) SELECT FtmId, AmtId, OwnerId, CitationId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Citation";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_CitationReference(FtmId, AmtId, PersonId, FactId, CitationId, CreateDate, ModifyDate) SELECT FtmId, AmtId, PersonId, FactId, CitationId, CreateDate, ModifyDate FROM PROJECT_DB.Sync_CitationReference";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Artifact(FtmId, AmtId, Size, CreateDate, ModifyDate) SELECT FtmId, AmtId, Size, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Artifact";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_ArtifactReference(FtmId, AmtId, PersonId, OwnerId, Type, CreateDate, ModifyDate) SELECT FtmId, AmtId, PersonId, OwnerId, Type, CreateDate, ModifyDate FROM PROJECT_DB.Sync_ArtifactReference";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Media(Path, State, Attempts, AMTId, LastAttemptDate, DownloadUrl, UserDocStoreFileId, FtmMediaId, EndpointType, CreateDate, ModifyDate) SELECT Path, State, Attempts, AMTId, LastAttemptDate, DownloadUrl, UserDocStoreFileId, FtmMediaId, EndpointType, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Media";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query = @"INSERT INTO Sync_Setting SELECT ID, Name, StringValue, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Setting";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							query =
								@"INSERT INTO Sync_State SELECT ID, FileId, FtmId, TreeId, TreeName, TreeRights, LocaleId, TreeModified, SyncStatus, SyncType, SyncStart,  SyncEnd, LastSync, ErrorCode, ErrorMessage, IsSyncing, HintsSyncState FROM PROJECT_DB.Sync_State";
							sqliteCommandCache.GetCommand(query).ExecuteNonQuery();
							// All table copies commit together, so a failure partway leaves the
							// copy file with empty sync tables rather than a partial set.
							tran.Commit();
						}
					});
					tempDatabaseQueue.ExecuteSync(conn =>
					{
						sqliteCommandCache.GetCommand(@"DETACH DATABASE [PROJECT_DB]").ExecuteNonQuery();
					});

				}
			}
			catch (NotSupportedException)
			{
				if (tempDatabaseQueue != null)
					tempDatabaseQueue.Dispose();
				throw;
			}
			catch (Exception ex)
			{
				if (tempDatabaseQueue != null)
					tempDatabaseQueue.Dispose();
				throw new DataIsNotAvailableException("", ex);
			}
		}

		/// <summary>
		/// Opens the transaction on the main queue only; work sent to the other queues runs on
		/// separate connections outside it.
		/// </summary>
		public IDQTransaction BeginTransaction()
		{
			if (IsDisposed)
				throw new ObjectDisposedException(nameof(SQLiteDatabaseManager));

			return _databaseQueue.BeginTransaction();
			}

		/// <summary>
		/// A second call while logging is on is ignored, even with a different stream. The header
		/// lists each queue's UniqueId or "Not created", and the queues that already exist are then
		/// attached. Queues created later attach themselves when they are built.
		/// </summary>
		public void EnableSQLLog(ILogStream logStream, string extendedInfo = null)
		{
			if (_isLoggingEnabled)
				return;
			_isLoggingEnabled = true;
			_logStream = logStream;
			StringBuilder builder = new StringBuilder();
			builder.AppendLine("---- Begin logging ----");
			if (extendedInfo != null)
				builder.AppendLine($"ExtendedInfo: {extendedInfo}");
			var errorDesc = "Not created";
			builder.AppendLine($"_databaseQueue: {_databaseQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_longOpDbQueue: {_longOpDbQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_asyncPurpDbQueue: {_asyncPurpDbQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_syncManagerDbQueue: {_syncManagerDbQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine("");
			logStream.WriteLine(builder.ToString());
			_databaseQueue?.EnableLogging(logStream);
			_longOpDbQueue?.EnableLogging(logStream);
			_asyncPurpDbQueue?.EnableLogging(logStream);
			_syncManagerDbQueue?.EnableLogging(logStream);
		}

		/// <summary>
		/// Queue logging is turned off first, then the closing block goes to the stream. The stream
		/// reference and the flag are then cleared, so the next EnableSQLLog call is accepted with
		/// a new stream.
		/// </summary>
		public void DisableSQLLog(string extendedInfo = null)
		{
			_databaseQueue?.DisableLogging();
			_longOpDbQueue?.DisableLogging();
			_asyncPurpDbQueue?.DisableLogging();
			_syncManagerDbQueue?.DisableLogging();
			StringBuilder builder = new StringBuilder();
			var errorDesc = "Not created";
			builder.AppendLine($"_databaseQueue: {_databaseQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_longOpDbQueue: {_longOpDbQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_asyncPurpDbQueue: {_asyncPurpDbQueue?.UniqueId.ToString() ?? errorDesc}");
			builder.AppendLine($"_syncManagerDbQueue: {_syncManagerDbQueue?.UniqueId.ToString() ?? errorDesc}");
			if (extendedInfo != null)
				builder.AppendLine($"ExtendedInfo: {extendedInfo}");
			builder.AppendLine("---- Finish logging ----");
			builder.AppendLine("");
			_logStream.WriteLine(builder.ToString());
			_logStream = null;
			_isLoggingEnabled = false;
		}
	}
}
