/*
 * Opens, creates, compacts and queries one SQLite database file through a single ADO.NET
 * connection kept in _connection. Create builds a new file: it writes the schema version, runs the
 * embedded schema, index and seed scripts in one transaction, and inserts the default tags and
 * settings. Open and the interface Open build the connection from the file name when needed and
 * open it through OpenConnection, which takes an exclusive file lock unless the provider is
 * read-only. Close disposes the connection and clears the field, so the next Open builds a new
 * one. GetProjectId opens a connection only for its own read and undoes what it opened, while
 * CompactDatabase closes the shared connection, vacuums through a separate one and then reopens.
 */
using System;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using System.Runtime.InteropServices;
using FTM.Data.DF;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;

namespace FTM.Data.DB.SQLite
{
    using System.Data.SQLite;
    using System.Runtime.InteropServices;
    using Shared;

    /// <summary>SQLite storage provider implementation</summary>
    public class SQLiteStorageProvider : StorageProvider, IFtmFileDatabase, ICompactible
    {
        #region Fields

        /// <summary>
        /// The one connection used by every data-access method here; null until Create or Open
        /// builds it, and null again after Close or after GetProjectId disposes a connection it
        /// built itself.
        /// </summary>
        private SQLiteConnection _connection;
        /// <summary>
        /// Create stores this number in the SQLite user_version header field of each new file.
        /// </summary>
        private const int FileVersion = 20160317;  // File version, used by the ADO.NET provider to make sure we can read the database
        #endregion

        #region [Native Methods]

        /// <summary>Enables or disables the sharing of the database cache and schema data structures among connections to the same database. This call returns SQLITE_OK, regardless of whether or not shared-cache mode is enabled or disabled. The Data Source Name shared-cache parameter should be used to enable shared cache instead of using the C-language interface.</summary>
        [DllImport("SQLite.Interop.DLL", CallingConvention = CallingConvention.Cdecl)]
        internal static extern int sqlite3_enable_shared_cache(int enabled);

        #endregion

        static SQLiteStorageProvider()
        {

        }

        public SQLiteStorageProvider(string filename): base(filename)
        {
          }

        /// <summary>
        /// Exposes _connection as a plain DbConnection; IsOpen, Close and ConnectionString read the
        /// connection through this property.
        /// </summary>
        public DbConnection Connection
        {
            get { return _connection; }
        }

        /// <summary>
        /// Builds a connection without opening it. Synchronous writes are off, pooling is off, the
        /// rollback journal is kept in memory, and DateTime values are read and written as UTC Unix
        /// epoch numbers. Create passes foreignkeys false when importing so rows can be loaded
        /// before the rows they refer to exist.
        /// </summary>
        private SQLiteConnection CreateConnection(string filename, bool foreignkeys = true)
        {
            // CollateSettings is set through the builder's string indexer, so it goes into the
            // connection string as an extra keyword beside the typed properties.
            var builder = new SQLiteConnectionStringBuilder()
            {
                DataSource = NextDbUtil.PrepareDataSourceFilePath(filename),
                SyncMode = SynchronizationModes.Off,
                Pooling = false,
                JournalMode = SQLiteJournalModeEnum.Memory,
                ForeignKeys = foreignkeys,
                Password = NextDbUtil.GetB(6), DateTimeKind = DateTimeKind.Utc,
                DateTimeFormat = SQLiteDateFormats.UnixEpoch,
                ["CollateSettings"] = Utils.GetCollateSettingsForConnectionString()
            };

            return new SQLiteConnection(builder.ConnectionString);
        }

        /// <summary>
        /// Opens the connection. For a writable provider it then switches to exclusive locking mode
        /// and runs an empty exclusive transaction, so the lock is taken at open time instead of at
        /// the first write and is held until the connection closes. A read-only provider skips
        /// this, so other processes can still read the file.
        /// </summary>
        private void OpenConnection(DbConnection connection)
        {
            try
            {
                connection.Open();
                if (!IsReadOnly)
                {
                    using (var cmd = connection.CreateCommand())
                    {
                        cmd.CommandText = "PRAGMA main.locking_mode = EXCLUSIVE; BEGIN EXCLUSIVE; COMMIT";
                        cmd.ExecuteNonQuery();
                    }
                }
            }
            catch (SQLiteException ex)
            {
                // 26 is SQLite's "file is not a database" result code, so it is reported as an
                // invalid file format; every other SQLiteException is wrapped as FtmDbException,
                // and exceptions of other types pass through unchanged.
                if (ex.ErrorCode == 26)
                {
                    throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
                }

                throw new FtmDbException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorUnknown, ex);
            }
        }

        #region Data Access
        /// <summary>
        /// Returns false without creating anything when the file already exists or an old sync
        /// mapping file cannot be deleted. Otherwise it leaves _connection open and returns true.
        /// For example, importing true keeps any existing sync mapping file and opens with foreign
        /// keys off.
        /// </summary>
        internal bool Create(bool createIndexes, bool seedData, bool importing = false)
        {
            // ":memory:" names no file on disk, so it skips the existence check and always goes on
            // to create.
            if ((!FileName.Equals(":memory:")) && File.Exists(FileName)) return false;

            if (!importing)
            { //Only needed when creating the table for the first time, not when importing
                //Need to check for, and delete, sync mapping database with the same name, if it exists
                string SyncMappingDbfilepath = FileUtils.GetSyncMappingsDbFilePath(FileName);
                // The sync mapping path is derived from FileName. If deleting it fails, Create
                // returns false before any connection is built.
                if (File.Exists(SyncMappingDbfilepath))
                {
                    try
                    {
                        File.Delete(SyncMappingDbfilepath);
                    }
                    catch
                    {
                        return false;
                    }
                }
            }

            // Foreign key checks are off exactly when importing, matching the importing flag.
            _connection = CreateConnection(FileName,!importing);

            OpenConnection(_connection);

            var trans = _connection.BeginTransaction();
            try
            {
                using (var cmd = _connection.CreateCommand())
                {
                    cmd.CommandText = "PRAGMA user_version = " + FileVersion;
                    cmd.ExecuteNonQuery();

                    // The base schema script always runs. The index and seed scripts below are
                    // optional and run after it, since they need its tables.
                    cmd.CommandText = DB.SQLite.Properties.Resources.SQLite;
                    cmd.ExecuteNonQuery();

                    if (createIndexes)
                    {
                        cmd.CommandText = DB.SQLite.Properties.Resources.SQLite_Index;
                        cmd.ExecuteNonQuery();
                    }

                    if (seedData)
                    {
                        cmd.CommandText = DB.SQLite.Properties.Resources.SQLite_Seed;
                        cmd.ExecuteNonQuery();
                        // InitializeTags uses the same _connection, so its rows are part of this
                        // transaction and are rolled back with it.
                        InitializeTags();

                        // One parameterized command is reused for three Setting rows, with only
                        // the values changing. ProjectID gets a new GUID, so each created file has
                        // its own project id, which GetProjectId later reads back; HomePerson and
                        // CurrentPerson both start as "1".
                        cmd.CommandText = "INSERT INTO Setting (ID, Name, StringValue) VALUES (@id, @name, @val)";
                        cmd.Parameters.Add("@id", DbType.Int32);
                        cmd.Parameters.Add("@name", DbType.AnsiString);
                        cmd.Parameters.Add("@val", DbType.String);

                        //default ProjectId
                        cmd.Parameters[0].Value = 2;
                        cmd.Parameters[1].Value = "ProjectID";
                        cmd.Parameters[2].Value = Guid.NewGuid().ToString();
                        cmd.ExecuteNonQuery();

                        cmd.Parameters[0].Value = 3;
                        cmd.Parameters[1].Value = "HomePerson";
                        cmd.Parameters[2].Value = "1";
                        cmd.ExecuteNonQuery();

                        cmd.Parameters[0].Value = 4;
                        cmd.Parameters[1].Value = "CurrentPerson";
                        cmd.Parameters[2].Value = "1";
                        cmd.ExecuteNonQuery();
                    }
                }

                trans.Commit();
            }
            catch (Exception)
            {
                trans.Rollback();
                throw; // rethrow
            }

            return true;
        }

        /// <summary>
        /// Inserts ten tags with fixed IDs 1 to 10. Tag 1 is a system tag on the person link table,
        /// and tags 2 to 10 are non-system tags on the media file link table, named from
        /// GlobalStrings. Create calls it when seeding, and CleanDatabase calls it after emptying
        /// the tables.
        /// </summary>
        private void InitializeTags()
        {
            Tuple<int, int, string, bool>[] defaultTags = new Tuple<int, int, string, bool>[]
            {
                 new Tuple<int,int,string,bool>(1,NextDbPersonMetaData.Table.LinkTableID,"SYS_BOOKMARK",true), //This is cached bookmark tag for person
                 new Tuple<int,int,string,bool>(2,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Cemetery,false),
                 new Tuple<int,int,string,bool>(3,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Census,false),
                 new Tuple<int,int,string,bool>(4,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Documents,false),
                 new Tuple<int,int,string,bool>(5,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Photos,false),
                 new Tuple<int,int,string,bool>(6,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Video,false),
                 new Tuple<int,int,string,bool>(7,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Audio,false),
                 new Tuple<int,int,string,bool>(8,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.VitalRecords,false),
                 new Tuple<int,int,string,bool>(9,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Other,false),
                 new Tuple<int,int,string,bool>(10,NextDbMediaFileMetaData.Table.LinkTableID,GlobalStrings.Stories,false)
            };

            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = "INSERT INTO Tag (ID, Name, IsSystem, TableID) VALUES (@id, @name, @issystem, @tableid)";
                cmd.Parameters.Add("@id", DbType.Int32);
                cmd.Parameters.Add("@name", DbType.String);
                cmd.Parameters.Add("@issystem", DbType.Boolean);
                cmd.Parameters.Add("@tableid", DbType.Int32);

                // Tuple fields map as Item1 ID, Item2 TableID, Item3 Name and Item4 IsSystem; the
                // parameters are looked up by name, so their order here does not matter.
                foreach (Tuple<int, int, string, bool> tuple in defaultTags)
                {
                    cmd.Parameters["@id"].Value = tuple.Item1;
                    cmd.Parameters["@tableid"].Value = tuple.Item2;
                    cmd.Parameters["@name"].Value = tuple.Item3;
                    cmd.Parameters["@issystem"].Value = tuple.Item4;

                    cmd.ExecuteNonQuery();
                }
            }
        }

        #endregion

        #region Property Implementations

        /// <summary>
        /// True only when a connection exists and its state is Open. After Close, _connection is
        /// null and this is false.
        /// </summary>
        public override bool IsOpen
        {
            get { return this.Connection != null && this.Connection.State == ConnectionState.Open; }
        }

        /// <summary>
        /// Behaves exactly like Open().
        /// </summary>
        public bool OpenForAnalyze()
        {
            return Open();
        }

        /// <summary>
        /// The dontCheckExclusiveAccess flag has no effect in this provider; the call behaves
        /// exactly like Open().
        /// </summary>
        public bool Open(bool dontCheckExclusiveAccess)
        {
            return Open();
        }

        /// <summary>
        /// Reuses an existing connection or builds one from FileName, then opens it if it is not
        /// already open. Returns true only if the connection ends in the Open state.
        /// </summary>
        public bool Open()
        {
            try
            {
                if (_connection == null)
                {
                    _connection = CreateConnection(this.FileName);
                }

                if (_connection.State != ConnectionState.Open)
                {
                    OpenConnection(_connection);
                }
            }
            catch (SQLiteException ex)
            {
                // OpenConnection already converts SQLiteExceptions, so this catch only sees ones
                // raised while the connection is being built. Code 26 becomes a file format error;
                // the rest are rethrown unchanged.
                if (ex.ErrorCode == 26)
                {
                    throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
                }

                throw;
            }

            if (Connection.State == ConnectionState.Open)
            {
                return true;
            }
            else { return false; }
        }

        /// <summary>
        /// Does nothing when there is no connection. Otherwise it closes and disposes the
        /// connection and clears the field, so the next Open builds a new connection.
        /// </summary>
        protected override void Close()
        {
            if (Connection != null)
            {
                Connection.Close();
                Connection.Dispose();
                _connection = null;
            }
        }

        #endregion

        #region SQLite Transactions

        /// <summary>Get the maximum datetime in a table for column if one exists</summary>
        /// <param name="columnIndex">index column to retrieve max datetime for.</param>
        /// <returns>Returns maximum datetime or 1/1/1970 if none exists</returns>
        internal DateTime GetMaxDateTime(DbTable tbl, int columnIndex)
        {
            // Table and column names are placed into the SQL text from the DbTable, not passed as
            // parameters. MAX returns NULL on an empty table or an all-null column, which gives
            // the UTC Unix epoch as the fallback. GetDateTime reads the value using the
            // connection's UnixEpoch format.
            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = string.Format("SELECT MAX({0}) FROM {1}", tbl.ColumnName(columnIndex), tbl.TableName);
                using (var reader = cmd.ExecuteReader())
                {
                    if (reader.Read() && !reader.IsDBNull(0))
                        return reader.GetDateTime(0);

                    return new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
                }
            }
        }

        #endregion Transactions

        #region IFtmFileDatabase Members

        /// <summary>
        /// The plain interface Create builds indexes and seed data and is never an import.
        /// </summary>
        bool IFtmFileDatabase.Create()
        {
            return Create(true, true);
        }

        /// <summary>
        /// useInSingleThread and createInMemoryInTheBegining do not apply to this provider and are
        /// not passed on.
        /// </summary>
        bool IFtmFileDatabase.Create(bool indexData, bool seedData, bool importing, bool useInSingleThread, bool createInMemoryInTheBegining)
        {
            return Create(indexData, seedData,importing);
        }

        /// <summary>
        /// Returns false when the file is missing. The file's read-only attribute sets IsReadOnly
        /// before connecting, so OpenConnection skips the exclusive lock for such files. Any
        /// existing connection is closed first, so the file is always reopened with a new
        /// connection.
        /// </summary>
        bool IFtmFileDatabase.Open()
        {
            if (!File.Exists(this.FileName))
                return false;

            this.IsReadOnly = (File.GetAttributes(this.FileName) & FileAttributes.ReadOnly) == FileAttributes.ReadOnly;

            Close();
            _connection = CreateConnection(this.FileName);
            // Open() reuses the connection built on the previous line and only opens it.
            Open();
            return Connection.State == ConnectionState.Open;
        }

        void IFtmFileDatabase.Close()
        {
            Close();
        }

        void IFtmFileDatabase.Delete()
        {
            base.Delete();
        }

        bool IFtmFileDatabase.IsFile
        {
            get => File.Exists(FileName);
        }

        bool IFtmFileDatabase.IsOpen
        {
            get { return this.IsOpen; }
        }

        /// <summary>
        /// Needs an open _connection. Deletes every row from the table of each non-null entry in
        /// NextDbUtil.DataObjects, then custom fact types with ID above 999, and re-adds the
        /// default tags. The deletes run as separate statements, not in one transaction.
        /// </summary>
        void IFtmFileDatabase.CleanDatabase()
        {
            using (var cmd = this._connection.CreateCommand())
            {
                foreach (var dataObject in NextDbUtil.DataObjects)
                {
                    if (dataObject == null)
                        continue;

                    var tableName = dataObject.Table.TableName;
                    cmd.CommandText = $"DELETE FROM {tableName}";
                    cmd.ExecuteNonQuery();
                }

                //Clean custom fact types -- leaving system ones
                cmd.CommandText = "DELETE FROM FactType WHERE ID > 999";
                cmd.ExecuteNonQuery();
            }

            //Re-add default tags
            InitializeTags();
        }

        /// <summary>
        /// Runs the same index script that Create runs when createIndexes is true.
        /// </summary>
        void IFtmFileDatabase.IndexTables()
        {
            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = DB.SQLite.Properties.Resources.SQLite_Index;
                cmd.ExecuteNonQuery();
            }
        }

        bool IFtmFileDatabase.IsReadOnly
        {
            get { return this.IsReadOnly; }
        }

        /// <summary>
        /// Temporary created for new object model
        /// </summary>
        public string ConnectionString
        {
            // Returns an empty string rather than null when no connection exists.
            get
            {
                if (Connection == null)
                    return string.Empty;

                return Connection.ConnectionString;
            }
        }

        string IFtmFileDatabase.FileName
        {
            get { throw new NotImplementedException(); }
        }

        string IFtmFileDatabase.ConnectionString
        {
            get { throw new NotImplementedException(); }
        }

        /// <summary>
        /// Create a database analyzer for a database.
        /// </summary>
        /// <returns>a database analyzer</returns>
        IDbAnalyzer IFtmFileDatabase.CreateAnalyzer(bool extended)
        {
            // The extended flag is passed through; the analyzer does not receive this provider's
            // connection.
            return new SQLiteDatabaseAnalyzer(extended);
        }

        /// <summary>
        /// Works whether the provider is open or not, and records what it set up so it can undo it.
        /// For example, with _connection null it builds a connection, opens it, reads the setting,
        /// then closes it, disposes it and sets the field back to null. It returns Guid.Empty when
        /// the setting is missing, empty or not a valid GUID.
        /// </summary>
        Guid IFtmFileDatabase.GetProjectId()
        {
            var projectId = Guid.Empty;
            var closeConnection = false;
            var disposeConnection = false;
            if(_connection == null)
            {
                _connection = CreateConnection(FileName, true);
                disposeConnection = true;
            }
            if (_connection.State != ConnectionState.Open)
            {
                //don't call Open() cause it's very expensive -- just open connection
                OpenConnection(_connection);
                closeConnection = true;
            }

            using (var cmd = _connection.CreateCommand())
            {
                cmd.CommandText = "SELECT StringValue FROM Setting WHERE Name = @Name";
                cmd.Parameters.Add("@Name", DbType.AnsiString).Value = "ProjectID";

                var val = cmd.ExecuteScalar();
                // ExecuteScalar returns null when no row matches, and a NULL column comes back as
                // DBNull; the string check rejects both.
                if (val is string && !string.IsNullOrEmpty((string)val))
                {
                    Guid.TryParse((string)val, out projectId);
                }
            }

            // Only what this method opened or built is closed or disposed, so a caller's open
            // connection stays open.
            if(closeConnection)
            {
                _connection.Close();
            }
            if(disposeConnection)
            {
                _connection.Dispose();
                _connection = null;
            }

            return projectId;
        }

        #endregion IFtmFileDatabase Members

        #region ICompactible Members


        bool ICompactible.Compact()
        {
            return CompactDatabase();
        }

        /// <summary>
        /// Closes the shared connection first so it releases its exclusive lock and the separate
        /// vacuum connection can open the file. Open() then reconnects, so the provider ends open
        /// even if it was closed before. Any exception gives false instead of propagating.
        /// </summary>
        internal bool CompactDatabase()
        {
            bool success = true;

            try
            {
                Close();

                CompactDatabase(this.FileName);

                Open();
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        /// <summary>
        /// Returns true on success and reports failure only by throwing. It opens with a plain
        /// Open, so it takes no exclusive lock and does no error translation.
        /// </summary>
        private bool CompactDatabase(string fileName)
        {
            using (var conn = CreateConnection(fileName, true))
            {
                conn.Open();

                using (var cmd = conn.CreateCommand())
                {
                    // VACUUM rewrites the whole database file, dropping free pages so the file
                    // shrinks.
                    cmd.CommandText = "VACUUM";
                    cmd.ExecuteNonQuery();
                }

                conn.Close();
            }

            return true;
        }

        #endregion ICompactible Members

        #region Members not supported by this implementation

        public IDatabaseManager IDatabaseManager()
        {
            throw new NotImplementedException("It mustn't be used by old implementation");
        }

        public void TemporaryCloseConnection()
        {
           throw new NotImplementedException();
        }

        public void OpenTemporaryClosedConnection()
        {
            throw new NotImplementedException();
        }

        IDatabaseManager IFtmFileDatabase.IDatabaseManager()
        {
            throw new NotImplementedException();
        }

        void IFtmFileDatabase.TemporaryCloseConnection()
        {
            throw new NotImplementedException();
        }

        void IFtmFileDatabase.OpenTemporaryClosedConnection()
        {
            throw new NotImplementedException();
        }

        bool IFtmFileDatabase.IsConnectionTemporaryClosed
        {
            get { throw new NotImplementedException("Mustn't be called by new implementation"); }
        }

        void IFtmFileDatabase.ForceSaveFromMemory2File(Func<int, bool> progreccCallBack)
        {
            throw new NotImplementedException();
        }

        public void CopySyncDbTo(string filename)
        {
            throw new NotImplementedException();
        }

        public void SaveAllChanges()
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
