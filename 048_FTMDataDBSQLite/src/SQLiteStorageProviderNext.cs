/*
 * Provides IFtmFileDatabase over SQLiteDatabaseManager objects: _sqlDBManager for the file, and an
 * optional _inMemorySqlDBManager for a ":memory:" database that Create makes on request.
 * GetActiveDbMgr returns the in-memory manager when it exists, so transactions, settings reads,
 * indexing, logging and commits go there first. SaveInMemoryDbIntoGeneralDb commits the in-memory
 * data, compacts it, copies it into the file database with the SQLite backup API, and then
 * disposes the in-memory manager. Close, TemporaryCloseConnection and ForceSaveFromMemory2File all
 * run that save before anything else. Errors from building a manager are turned into
 * FileFormatException, FtmDbException or DirectoryNotFoundException.
 */
using System;
using System.Data.Common;
using System.Data.SQLite;
using System.IO;
using FTM.Data.DF;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Objects;
using FTM.Shared;
using FTM.Shared.Logging;

namespace FTM.Data.DB.SQLite
{
    /// <summary>SQLite storage provider implementation</summary>
    public class SQLiteStorageProviderNext : StorageProvider, ISQLiteStorageProviderNext, IFtmFileDatabase, ICompactible
    {
        #region Fields

        /// <summary>
        /// The file-backed manager. IsOpen is true exactly when this field is non-null.
        /// </summary>
        private SQLiteDatabaseManager _sqlDBManager;
        /// <summary>
        /// Non-null only from a Create with createInMemoryInTheBegining set until the next save or
        /// Delete disposes it; while it exists it is the active manager.
        /// </summary>
        private SQLiteDatabaseManager _inMemorySqlDBManager;
        /// <summary>
        /// Set by TemporaryCloseConnection and cleared by OpenTemporaryClosedConnection;
        /// IsConnectionTemporaryClosed returns it.
        /// </summary>
        private bool _connectionTemporaryClosed;
        /// <summary>
        /// Kept by StartLogging so OpenTemporaryClosedConnection can turn SQL logging back on for
        /// the reopened connection.
        /// </summary>
        private ILogStream _logStream;

        #endregion

        #region Constructors/Destructors

        public SQLiteStorageProviderNext(string filename) : base(filename)
        {
        }

        #endregion

        #region Property Implementations

        /// <summary>
        /// Tests only whether the file manager exists, not connection state, so a temporarily
        /// closed connection still counts as open.
        /// </summary>
        public override bool IsOpen
        {
            get { return _sqlDBManager != null; }
        }

        /// <summary>
        /// Builds the file manager only when none exists, so repeated calls do nothing and return
        /// true. It returns true or throws; dontCheckExclusiveAccess is passed to the manager as
        /// its last argument.
        /// </summary>
        public bool Open(bool dontCheckExclusiveAccess)
        {
            try
            {
                if (_sqlDBManager == null)
                {
                    _sqlDBManager = new SQLiteDatabaseManager(FileName, NextDbUtil.GetB(7), false, true, true, true,false, dontCheckExclusiveAccess);
                }
            }
            catch (NotSupportedException ex)
            {
                // A NotSupportedException from the manager is reported as an invalid file format.
                throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
            }
            catch (DF.DataObjectProvider.DataIsNotAvailableException ex)
            {
                // SQLite code 26, "file is not a database", becomes a file format error; any other
                // inner SQLiteException is wrapped as FtmDbException, and wrapper exceptions with
                // no SQLite cause are rethrown.
                var exSQLite = ex.InnerException as SQLiteException;
                if (exSQLite != null)
                {
                    if (exSQLite.ErrorCode == 26)
                    {
                        throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
                    }

                    throw new FtmDbException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorUnknown, exSQLite);
                }

                throw;
            }

            return true;
        }

        public bool Open()
        {
            return this.Open(false);
        }

        /// <summary>
        /// Same flow and error mapping as Open, except the manager gets false as its sixth argument
        /// and always true as its last.
        /// </summary>
        public bool OpenForAnalyze()
        {
            try
            {
                if (_sqlDBManager == null)
                {
                    _sqlDBManager = new SQLiteDatabaseManager(FileName, NextDbUtil.GetB(7), false, true, true, false, false, true);
                }
            }
            catch (NotSupportedException ex)
            {
                throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
            }
            catch (DF.DataObjectProvider.DataIsNotAvailableException ex)
            {
                var exSQLite = ex.InnerException as SQLiteException;
                if (exSQLite != null)
                {
                    if (exSQLite.ErrorCode == 26)
                    {
                        throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
                    }

                    throw new FtmDbException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorUnknown, exSQLite);
                }

                throw;
            }

            return true;
        }

        /// <summary>
        /// The in-memory data must be saved first, because the save uses the file manager's
        /// connection as its backup target; disposing the file manager first would leave nowhere to
        /// copy to.
        /// </summary>
        protected override void Close()
        {
            SaveInMemoryDbIntoGeneralDb();
            
            if (_sqlDBManager != null)
            {
                _sqlDBManager.Dispose();
                _sqlDBManager = null;
            }
        }

        #endregion

        #region SQLite Transactions

        /// <summary>
        /// Returns false when the file already exists, and throws DirectoryNotFoundException when
        /// its folder is missing; ":memory:" skips both checks. When createInMemoryInTheBegining is
        /// set, a second manager with the same options is built on ":memory:" and receives the work
        /// until it is saved into the file.
        /// </summary>
        internal bool Create(bool createIndexes, bool seedData, bool importing = false, bool useInSingleThread = false, bool createInMemoryInTheBegining = false)
        {
            if ((!FileName.Equals(":memory:")) && File.Exists(FileName)) return false;

            if ((!FileName.Equals(":memory:")) && !Directory.Exists(Path.GetDirectoryName(FileName)))
            {
                throw new DirectoryNotFoundException();
            }

            try
            {
                _sqlDBManager = new SQLiteDatabaseManager(FileName, NextDbUtil.GetB(7), true, createIndexes, seedData, !importing, useInSingleThread, false);
                if (createInMemoryInTheBegining)
                {
                    _inMemorySqlDBManager = new SQLiteDatabaseManager(":memory:", NextDbUtil.GetB(7), true, createIndexes, seedData, !importing, useInSingleThread, false);
                }
            }
            catch (DF.DataObjectProvider.DataIsNotAvailableException ex)
            {
                var exSQLite = ex.InnerException as SQLiteException;
                if (exSQLite != null)
                {
                    // NotADb means the file holds no database, and CantOpen is reported as a
                    // missing directory; other SQLite errors become FtmDbException.
                    if (exSQLite.ErrorCode == (int)SQLiteErrorCode.NotADb)
                    {
                        throw new FileFormatException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorInvalidFileFormat, ex);
                    }

                    if (exSQLite.ErrorCode == (int)SQLiteErrorCode.CantOpen)
                    {
                        throw new DirectoryNotFoundException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorUnknown, ex);
                    }

                    throw new FtmDbException(FTM.Data.DB.SQLite.Properties.Resources.DBErrorUnknown, exSQLite);
                }

                throw;
            }

            return true;
        }

        /// <summary>
        /// Start sync journaling.
        /// </summary>
        public void StartJournaling()
        {
            if (_inMemorySqlDBManager != null)
            {
                if (_inMemorySqlDBManager.JournalProvider != null)
                {
                    _inMemorySqlDBManager.JournalProvider.StartJournaling();
                }
            }

            if (_sqlDBManager != null)
            {
                if (_sqlDBManager.JournalProvider != null)
                {
                    _sqlDBManager.JournalProvider.StartJournaling();
                }
            }
        }

        /// <summary>
        /// Finish sync journaling.
        /// </summary>
        public void FinishJournaling()
        {
            if (_inMemorySqlDBManager != null)
            {
                if (_inMemorySqlDBManager.JournalProvider != null)
                {
                    _inMemorySqlDBManager.JournalProvider.FinishJournaling();
                }
            }

            if (_sqlDBManager != null)
            {
                if (_sqlDBManager.JournalProvider != null)
                {
                    _sqlDBManager.JournalProvider.FinishJournaling();
                }
            }
        }

        /// <summary>
        /// Opens the transaction on the active manager, so the provider must be opened or created
        /// first.
        /// </summary>
        public DF.Utils.IDQTransaction BeginTransaction()
        {
            return GetActiveDbMgr().BeginTransaction();
        }

        #endregion

        #region IFtmFileDatabase Members

        bool IFtmFileDatabase.IsFile
        {
            get => File.Exists(FileName);
        }

        bool IFtmFileDatabase.IsOpen
        {
            get { return this.IsOpen; }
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
            // Empty when not open or when the file manager has no queue. Otherwise it gives the
            // file manager's string even while the in-memory manager is active.
            get
            {
                if (IsOpen == false || _sqlDBManager == null || _sqlDBManager.DatabaseQueue == null)
                    return string.Empty;

                return _sqlDBManager.ConnectionString;
            }
        }

        /// <summary>
        /// Cleans the in-memory database and then the file database. A SQLiteException from one is
        /// ignored so the other is still cleaned. Nothing happens when no file manager exists.
        /// </summary>
        void IFtmFileDatabase.CleanDatabase()
        {
            if (_sqlDBManager != null)
            {
                if (_inMemorySqlDBManager != null)
                {
                    try
                    {
                        _inMemorySqlDBManager.CleanDatabase();
                    }
                    catch (SQLiteException)
                    { }
                }

                try
                {
                    _sqlDBManager.CleanDatabase();
                }
                catch (SQLiteException)
                { }
            }
        }

        void IFtmFileDatabase.Close()
        {
            Close();
        }

        bool IFtmFileDatabase.Create()
        {
            return Create(true, true);
        }

        bool IFtmFileDatabase.Create(bool indexData, bool seedData, bool importing, bool useInSingleThread, bool createInMemoryInTheBegining)
        {
            return Create(indexData, seedData, importing, useInSingleThread, createInMemoryInTheBegining);
        }

        /// <summary>
        /// Create a database analyzer for a database.
        /// </summary>
        /// <returns>a database analyzer</returns>
        IDbAnalyzer IFtmFileDatabase.CreateAnalyzer(bool extended)
        {
            return new SQLiteDatabaseAnalyzer(extended);
        }

        /// <summary>
        /// The in-memory manager is disposed without saving, since its target file is being
        /// deleted.
        /// </summary>
        void IFtmFileDatabase.Delete()
        {
            if (_inMemorySqlDBManager != null)
            {
                _inMemorySqlDBManager.Dispose();
                _inMemorySqlDBManager = null;
            }

            base.Delete();
        }

        /// <summary>
        /// Opens the provider if needed and reads the "ProjectID" setting from the active manager.
        /// Close runs only when this call did the opening, and it also saves any in-memory data.
        /// Returns Guid.Empty when the setting is missing or not a valid GUID.
        /// </summary>
        Guid IFtmFileDatabase.GetProjectId()
        {
            var projectId = Guid.Empty;

            bool bOpen = false;
            if (!IsOpen)
            {
                bOpen = this.Open();
            }
            try
            {
                var mgr = GetActiveDbMgr();
                if (mgr != null)
                {
                    var settingsProvider = mgr.GetSettingsProvider();
                    var settingDataObject = settingsProvider.GetObjectByFilter("Name = ?", "ProjectID");
                    if (settingDataObject != null)
                    {
                        var setting = new NextDbSetting(settingDataObject, null);
                        Guid.TryParse(setting.Value, out projectId);
                    }
                }
            }
            finally
            {
                if (bOpen)
                    this.Close();
            }

            return projectId;
        }

        IDatabaseManager IFtmFileDatabase.IDatabaseManager()
        {
            return this.GetActiveDbMgr();
        }

        /// <summary>
        /// Indexes the active manager's database; SQLite errors are ignored.
        /// </summary>
        void IFtmFileDatabase.IndexTables()
        {
            var mgr = GetActiveDbMgr();
            if (mgr != null)
            {
                try
                {
                    mgr.IndexTables();
                }
                catch (SQLiteException)
                { }
            }
        }

        /// <summary>
        /// Returns false when the file is missing. Otherwise IsReadOnly is taken from the manager
        /// after opening.
        /// </summary>
        bool IFtmFileDatabase.Open()
        {
            if (!File.Exists(this.FileName))
                return false;

            this.Open();
            this.IsReadOnly = _sqlDBManager.IsReadOnly;
            return true;
        }

        #endregion IFtmFileDatabase Members

        #region Private Methods

        /// <summary>
        /// Prefers the in-memory manager, falls back to the file manager, and is null when neither
        /// exists.
        /// </summary>
        private SQLiteDatabaseManager GetActiveDbMgr()
        {
            if (_inMemorySqlDBManager != null)
                return _inMemorySqlDBManager;

            return _sqlDBManager;
        }

        /// <summary>
        /// Does nothing without an in-memory manager. Progress runs 0 to 70 while committing, 70 to
        /// 99 while copying pages, and 100 at the end. A callback returning false skips the compact
        /// and copy, but the in-memory manager is still disposed, and 100 is not reported.
        /// </summary>
        private void SaveInMemoryDbIntoGeneralDb(Func<int, bool> progreccCallBack = null)
        {
            if (_inMemorySqlDBManager != null)
            {
                bool isContinue = true;
                if (progreccCallBack != null)
                {
                    _inMemorySqlDBManager.Commit((proccessedCount, totalCount) =>
                    {
                        // Commit phase maps to 0..70: 35 of 100 rows gives 35/100*70 = 24.5,
                        // truncated to 24.
                        var percentCount = (int)((float)proccessedCount / totalCount * 70f);
                        isContinue = progreccCallBack(percentCount);
                        return isContinue;
                    });
                }
                else
                {
                    _inMemorySqlDBManager.Commit();
                }

                if (isContinue)
                {
                    _inMemorySqlDBManager.CompactDatabase();
                    SQLiteBackupCallback callBack = null;
                    if (progreccCallBack != null)
                    {
                        callBack = (SQLiteConnection source, string sourceName, SQLiteConnection destination, string destinationName, int pages, int remainingPages, int totalPages, bool retry) =>
                        {
                            // Copy phase adds 70 to a 0..29 share: 100 of 200 pages remaining
                            // gives 29 - 14.5 = 14.5, truncated to 14, reported as 84; none
                            // remaining gives 99.
                            var percentCount = (int)(29f - (float)remainingPages / totalPages * 29f);
                            isContinue = progreccCallBack(percentCount + 70);
                            return isContinue;
                        };
                    }

                    SQLiteConnection dbMgrConn = null;
                    // The file manager's connection is fetched through its own queue, then the
                    // backup runs on the in-memory queue, copying "main" into "main". Pages -1
                    // copies all pages in one step.
                    _sqlDBManager.DatabaseQueue.ExecuteSync((conn) =>
                        {
                            dbMgrConn = conn;
                        });
                    _inMemorySqlDBManager.DatabaseQueue.ExecuteSync((conn) =>
                    {
                        conn.BackupDatabase(dbMgrConn, "main", "main", -1, callBack, -1);
                    });
                }

                _inMemorySqlDBManager.Dispose();
                _inMemorySqlDBManager = null;

                if (isContinue && progreccCallBack != null)
                {
                    progreccCallBack(100);
                }
            }
        }

        void IFtmFileDatabase.ForceSaveFromMemory2File(Func<int, bool> progreccCallBack)
        {
            SaveInMemoryDbIntoGeneralDb(progreccCallBack);
        }
        #endregion

        #region Copy SyncDB to

        /// <summary>
        /// Does nothing when no manager is active or the active one does not support sync-db
        /// copying.
        /// </summary>
        public void CopySyncDbTo(string filename)
        {
            var db = GetActiveDbMgr();
            (db as DF.Utils.ISyncDbLogHelper)?.CopySyncDbTo(filename);
        }

        /// <summary>
        /// Commits the active manager, which is the in-memory one while it exists, so this alone
        /// does not write to the file.
        /// </summary>
        public void SaveAllChanges()
        {
            var db = GetActiveDbMgr();
            db?.Commit();
        }

        #endregion

        #region ICompactible Members

        bool ICompactible.Compact()
        {
            return CompactDatabase();
        }

        /// <summary>
        /// compact the database (runs sql command "VACUUM").
        /// </summary>
        public bool CompactDatabase()
        {
            bool success = true;

            try
            {
                if (_inMemorySqlDBManager == null)
                {
                    Close();

                    Open();

                    _sqlDBManager.CompactDatabase();
                }
                else
                {
                    _sqlDBManager.CompactDatabase();
                }
            }
            catch (Exception)
            {
                success = false;
            }

            return success;
        }

        #endregion ICompactible Members

        #region ISQLiteStorageProviderNext implementation

        /// <summary>
        /// Saves and disposes the in-memory data first, then closes only the file manager's
        /// connection; the manager is kept, so IsOpen stays true.
        /// </summary>
        public void TemporaryCloseConnection()
        {
            if (_sqlDBManager != null)
            {
                SaveInMemoryDbIntoGeneralDb();

                _sqlDBManager.TemporaryCloseConnection();
                _connectionTemporaryClosed = true;
            }
        }

        /// <summary>
        /// Reopens the manager's connection, then re-enables logging when StartLogging set a
        /// stream, since the new connection does not have it.
        /// </summary>
        public void OpenTemporaryClosedConnection()
        {
            if (_sqlDBManager != null)
            {
                _connectionTemporaryClosed = false;
                _sqlDBManager.OpenTemporaryClosedConnection();
                if (_logStream != null)
                {
                    _sqlDBManager.EnableSQLLog(_logStream, null);
                }
            }
        }

        public bool IsConnectionTemporaryClosed
        {
            get => _connectionTemporaryClosed;
        }

        /// <summary>
        /// Logging goes to the active manager, and the stream is kept so a reopened connection can
        /// resume logging.
        /// </summary>
        public void StartLogging(ILogStream logStream, string extendedInfo = null)
        {
            GetActiveDbMgr().EnableSQLLog(logStream, extendedInfo);
            _logStream = logStream;
        }

        public void StopLogging(string extendedInfo = null)
        {
            // The stream is cleared first, so a later reopen does not turn logging back on.
            _logStream = null;
            GetActiveDbMgr().DisableSQLLog(extendedInfo);
        }

        string IFtmFileDatabase.FileName => FileName;

        #endregion ISQLiteStorageProviderNext implementation

    }
}
