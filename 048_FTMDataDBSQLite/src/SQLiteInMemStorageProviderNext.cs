/*
 * Keeps a tree file in two SQLiteDatabaseManager instances, one on the file and one on ":memory:",
 * and routes work to the in-memory copy while it exists. Open builds both managers and copies the
 * file into memory through SQLite's backup API. Close and TemporaryCloseConnection commit the
 * memory copy, compact it, back it up over the file and dispose it, after which the file manager
 * is the active one. When saveInMemDBIntoFile is false the file manager is dropped right after
 * loading, so the memory copy is discarded rather than saved on close. IsOpen tracks only the file
 * manager.
 */
using System;

using System.IO;

using System.Data.SQLite;

using FTM.Data.DF;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Shared.Logging;
using DataObjectProvider = FTM.Data.DF.DataObjectProvider;

namespace FTM.Data.DB.SQLite
{
    public class SQLiteInMemStorageProviderNext : StorageProvider, ISQLiteStorageProviderNext, IFtmFileDatabase, ICompactible
    {
        #region Private Fields
        
        /// <summary>
        /// Manager on the file itself; null before Open, after Close, and after loading when saving
        /// back is disabled.
        /// </summary>
        SQLiteDatabaseManager _sqlDBManager;

        /// <summary>
        /// Manager on the ":memory:" copy; disposed and nulled by the save into the file and by
        /// Delete, so it exists only from Open or Create until then.
        /// </summary>
        SQLiteDatabaseManager _inMemorySqlDBManager;

        private bool _useInSingleThread; 
        private bool _saveInMemDBIntoFile;

        /// <summary>
        /// Set by TemporaryCloseConnection and cleared by OpenTemporaryClosedConnection; read
        /// through IsConnectionTemporaryClosed.
        /// </summary>
        private bool _connectionTemporaryClosed;

        /// <summary>
        /// Remembered so logging can be re-enabled on the file manager after a temporary close.
        /// </summary>
        private FTM.Shared.Logging.ILogStream _logStream;
        #endregion
        
        public SQLiteInMemStorageProviderNext(string filename, bool useInSingleThread = false, bool saveInMemDBIntoFile = true) 
            : base(filename)
        {
            _useInSingleThread = useInSingleThread;
            _saveInMemDBIntoFile = saveInMemDBIntoFile;
        }

        #region IDataStorageProvider
        public override bool IsOpen
        {
            get
            {
                // Only the file manager counts, so in the mode that drops it after loading the
                // provider reports closed while the in-memory copy is still usable.
                return (_sqlDBManager != null);
            }
        }

        public bool Open(bool dontCheckExclusiveAccess)
        {
            try
            {
                // Runs only when neither manager exists, so a second Open is a no-op that still
                // returns true.
                if (_sqlDBManager == null && _inMemorySqlDBManager == null)
                {
                    // The two branches differ only in the seventh argument, which carries the
                    // single-thread choice; the in-memory manager always passes true as its last
                    // argument where the file manager passes dontCheckExclusiveAccess.
                    if (!_useInSingleThread)
                    {
                        _sqlDBManager = new SQLiteDatabaseManager(FileName,  NextDbUtil.GetB(7),false, true, true, true, false, dontCheckExclusiveAccess);

                        _inMemorySqlDBManager = new SQLiteDatabaseManager(":memory:",  NextDbUtil.GetB(7), false, true, true, true, false, true);
                    }
                    else
                    {
                        _sqlDBManager = new SQLiteDatabaseManager(FileName,  NextDbUtil.GetB(7),false, true, true, true, true,  dontCheckExclusiveAccess);

                        _inMemorySqlDBManager = new SQLiteDatabaseManager(":memory:",  NextDbUtil.GetB(7),false, true, true, true, true, true);
                    }
                    
                    // The copy needs both managers, so it must run after they are built and before
                    // the file manager may be disposed below.
                    LoadFileIntoInMemoryDB();
                    if(!_saveInMemDBIntoFile)
                    {
                     _sqlDBManager.Dispose();
                    
                     _sqlDBManager = null;
                    }
                }
            }
            catch (NotSupportedException error)
            {
                throw new FileFormatException(Properties.Resources.DBErrorInvalidFileFormat, error);
            }
            catch (DataObjectProvider.DataIsNotAvailableException error)
            {
                // A wrapped SQLite NotADb error becomes a FileFormatException, any other wrapped
                // SQLite error an FtmDbException, and an exception without a SQLite inner error is
                // rethrown unchanged.
                SQLiteException inner = error.InnerException as SQLiteException;
                if (inner != null)
                {
                    if (inner.ErrorCode == (int)SQLiteErrorCode.NotADb)
                    {
                        throw new FileFormatException(Properties.Resources.DBErrorInvalidFileFormat, error);
                    }

                    throw new FtmDbException(Properties.Resources.DBErrorUnknown, inner);
                }

                throw;
            }
            return true;
        }


        public bool Open()
        {
            return Open(false);
        }

        public bool OpenForAnalyze()
        {
            return Open();
        }

        protected override void Close()
        {
            // Saving needs the file manager still alive, since the backup writes through its
            // connection.
            SaveInMemoryDbIntoGeneralDb();

            if (_sqlDBManager != null)
            {
                _sqlDBManager.Dispose();

                _sqlDBManager = null;
            }
        }
        #endregion
        #region Internal Methods _ Creating
        internal bool Create(bool createIndexes, bool seedData, bool importing = false, bool useInSingleThread = false , bool createInMemoryInTheBegining = false )
        {
            // An existing file is never overwritten: Create returns false and builds nothing.
            if (!FileName.Equals(":memory:") && File.Exists(FileName))
            {
                return false;
            }

                try
                {
                    // With saving disabled only the in-memory database is created; the fourth
                    // argument is the negation of importing.
                    if (_saveInMemDBIntoFile)
                        _sqlDBManager = new SQLiteDatabaseManager(FileName, NextDbUtil.GetB(7),true, createIndexes, seedData, !importing, useInSingleThread);

                    _inMemorySqlDBManager = new SQLiteDatabaseManager(":memory:", NextDbUtil.GetB(7), true, createIndexes, seedData, !importing, useInSingleThread);

                }
                catch (DataObjectProvider.DataIsNotAvailableException error)
                {
                    // Unwraps the SQLite error so callers see it directly; other causes rethrow
                    // the wrapper.
                    SQLiteException inner = error.InnerException as SQLiteException;
                    if (inner != null)
                    {
                        throw inner;
                    }

                    throw error;
                }

            return true;
        }
        #endregion

        public void StartJournaling()
        {
            // Forwards to each manager that has a journal provider, the in-memory one first.
            if(_inMemorySqlDBManager != null && _inMemorySqlDBManager.JournalProvider != null)
            {
            _inMemorySqlDBManager.JournalProvider.StartJournaling();
            }

            if(_sqlDBManager != null && _sqlDBManager.JournalProvider != null)
            {
            _sqlDBManager.JournalProvider.StartJournaling();
            }
        }

        public void FinishJournaling()
        {
            if(_inMemorySqlDBManager != null && _inMemorySqlDBManager.JournalProvider != null)
            {
            _inMemorySqlDBManager.JournalProvider.FinishJournaling();
            }

            if(_sqlDBManager != null && _sqlDBManager.JournalProvider != null)
            {
            _sqlDBManager.JournalProvider.FinishJournaling();
            }
        }

        public IDQTransaction BeginTransaction()
        {
            return this.GetActiveDbMgr().BeginTransaction();
        }

        #region IFtmDatabase Members
        bool IFtmFileDatabase.IsFile
        {
            get { return File.Exists(FileName); }
        }

        bool IFtmFileDatabase.IsOpen
        {
            get { return IsOpen; }
        }

        bool IFtmFileDatabase.IsReadOnly
        {
            get { return IsReadOnly; }
        }

        public string ConnectionString
        {
            get { 
                 // Empty unless both managers and both their queues exist; otherwise the file
                 // manager's connection string is returned.
                 return (!IsOpen || _sqlDBManager == null || _sqlDBManager.DatabaseQueue == null ||
                         _inMemorySqlDBManager == null || _inMemorySqlDBManager.DatabaseQueue == null)
                            ? string.Empty
                            : (_sqlDBManager != null)
                                ? _sqlDBManager.ConnectionString
                                : _inMemorySqlDBManager.ConnectionString;
            }
        }

        void IFtmFileDatabase.CleanDatabase()
        {
                // Cleans the in-memory copy and then the file, only when a file manager exists;
                // SQLite errors from either are swallowed.
                if (_sqlDBManager != null)
                        {
                             if (_inMemorySqlDBManager != null)
                            {
                                try
                                {
                                    _inMemorySqlDBManager.CleanDatabase();
                                }
                                catch (SQLiteException) // race
                                { }
                            }

                            try
                            {
                            _sqlDBManager.CleanDatabase();
                            }
                            catch (SQLiteException) // race
                            { }
                    }
        }

        void IFtmFileDatabase.Close()
        {
            Close();
        }

        bool IFtmFileDatabase.Create()
        {
            return Create(true, true, false, false, false);
        }
        bool IFtmFileDatabase.Create(bool indexData, bool seedData, bool importing, bool useInSingleThread, bool createInMemoryInTheBegining)
        {
            return Create(indexData, seedData, importing, useInSingleThread, createInMemoryInTheBegining);
        }
        IDbAnalyzer IFtmFileDatabase.CreateAnalyzer(bool extended)
        {
            return new SQLiteDatabaseAnalyzer(extended);
        }

        void IFtmFileDatabase.Delete()
        {
            // The in-memory copy is disposed before the class's own Delete runs.
            if (_inMemorySqlDBManager != null)
            { 
                _inMemorySqlDBManager.Dispose();
                _inMemorySqlDBManager = null;
            }
            this.Delete();
        }
        
         System.Guid IFtmFileDatabase.GetProjectId()
         {
         Guid guid = Guid.Empty;
         bool opened = false;

         // Opens only when nothing is open, and closes in the finally block only what it opened;
         // that Close also runs the save of the in-memory copy into the file.
         if (!this.IsOpen && _inMemorySqlDBManager == null)
         {
                opened = this.Open();
         }

         try
         {
         SQLiteDatabaseManager dbMgr = this.GetActiveDbMgr();
         
         if (dbMgr != null)
         {
               FTM.Data.DF.DataObjects.IDataObject setting = ((DataObjectProvider.IDataObjectProvider)dbMgr.GetSettingsProvider()).GetObjectByFilter("Name = ?", "ProjectID");
                if (setting != null)
                {
                  // A missing ProjectID setting or a value TryParse rejects leaves guid as
                  // Guid.Empty.
                  Guid.TryParse(((IDbSetting)new FTM.Data.NextDB.Objects.NextDbSetting(setting, null)).Value, out guid);
                }
           }
            }
            finally
            {
              if (opened)
              {
                this.Close();
              }
            }
            return guid;
          }
        IDatabaseManager IFtmFileDatabase.IDatabaseManager()
        {
            return this.GetActiveDbMgr();
        }
        void IFtmFileDatabase.IndexTables()
        {
            SQLiteDatabaseManager actDBMgr = GetActiveDbMgr();
            if (actDBMgr != null)
                {
                    try
                    {
                        actDBMgr.IndexTables();
                    }
                    catch (System.Data.SQLite.SQLiteException) //race
                    { }


                    }
        }

        bool IFtmFileDatabase.Open()
        {
            // Unlike the public Open, this requires an existing file, so ":memory:" or a missing
            // path returns false.
            if (!File.Exists(FileName))
            {
                return false;
            }

            Open();

            // Read-only state comes from whichever manager is active, normally the in-memory one.
            IsReadOnly = this.GetActiveDbMgr().IsReadOnly;

            return true;
        }
        #endregion
        private SQLiteDatabaseManager GetActiveDbMgr()
        {
            // The in-memory copy wins whenever it exists.
            return _inMemorySqlDBManager ?? _sqlDBManager;
        }
        private  void LoadFileIntoInMemoryDB()
        {
            SQLiteConnection inMemoryDbMgrConn = null;
            // ExecuteSync captures the in-memory connection so the file's queue can use it as the
            // backup destination.
            _inMemorySqlDBManager.DatabaseQueue.ExecuteSync(conn => inMemoryDbMgrConn = conn);

            // Copies the file's main schema into the in-memory connection's temp schema; -1 pages
            // copies everything in one step.
            _sqlDBManager.DatabaseQueue.ExecuteSync(conn => conn.BackupDatabase(inMemoryDbMgrConn, "temp", "main", -1, null, -1));
        }

        private  void SaveInMemoryDbIntoGeneralDb(Func<int, bool> progreccCallBack = null)
        {
            if (_sqlDBManager != null  && _inMemorySqlDBManager != null)
            {
                bool isContinue = true;
                if ( progreccCallBack != null)
                {
                    // Commit progress fills 0 to 70. Example: 35 of 100 rows gives 0.35 * 70 =
                    // 24.5, truncated to 24.
                    _inMemorySqlDBManager.Commit((proccessedCount,totalCount) => 
                                                        
                                                    {

                                                     int val = (int) ( (1f*proccessedCount/totalCount) * 70);

                                                        isContinue = progreccCallBack(val);
                                                        return isContinue;
                                                    });
                }
                else
                {
                    _inMemorySqlDBManager.Commit();
                }

                // A false from the callback skips compaction and backup, but the in-memory copy is
                // still disposed below and 100 is not reported.
                if(isContinue)
                {
                _inMemorySqlDBManager.CompactDatabase();

                SQLiteBackupCallback callBack = null;

                if (progreccCallBack != null)
                {
                    callBack = delegate(SQLiteConnection source, string sourceName, SQLiteConnection destination, string destinationName, int pages, int remainingPages, int totalPages, bool retry)
                    {
                        
                        // Backup progress fills 70 to 99. Example: 50 of 200 pages remaining gives
                        // 29 - 0.25 * 29 = 21.75, truncated to 21 and reported as 91.
                        int val = (int)(29 - ((float) remainingPages/totalPages) * 29);

                        isContinue = progreccCallBack(val + 70);
                        return isContinue;
                    };
                }

                    
                    SQLiteConnection dbMgrConn =  null;
                    _sqlDBManager.DatabaseQueue.ExecuteSync(conn => dbMgrConn = conn);

                    // The reverse of the load: the in-memory temp schema is backed up over the
                    // file's main schema.
                    _inMemorySqlDBManager.DatabaseQueue.ExecuteSync(conn => conn.BackupDatabase(dbMgrConn, "main", "temp",  -1, callBack, -1));
                }

                _inMemorySqlDBManager.Dispose();
                _inMemorySqlDBManager = null;

                if (isContinue && progreccCallBack != null)
                {
                    progreccCallBack(100);
                }
            }
            else if (_inMemorySqlDBManager != null)
            {
                // Without a file manager the in-memory copy is disposed unsaved.
                _inMemorySqlDBManager.Dispose();
                _inMemorySqlDBManager = null;
            }
        }

        void IFtmFileDatabase.ForceSaveFromMemory2File(Func<int, bool> progreccCallBack)
        {
            SaveInMemoryDbIntoGeneralDb(progreccCallBack);
        }

        /// <summary>
        /// Does nothing unless the active manager implements ISyncDbLogHelper.
        /// </summary>
        public void CopySyncDbTo(string filename)
        {
            (GetActiveDbMgr() as ISyncDbLogHelper)?.CopySyncDbTo(filename);
        }

        public void SaveAllChanges()
        {
          // Commits the active manager, if any, without copying the in-memory data into the file.
          GetActiveDbMgr()?.Commit();
        }
        #region ICompactible Members

        bool ICompactible.Compact()
        {
            return this.CompactDatabase();
        }
        #endregion
         public  bool CompactDatabase()
        {
            bool result = true;
            try
            {
                // With no in-memory copy, closing and reopening reloads the file into a new
                // in-memory copy before the file manager is compacted; any exception makes the
                // result false.
                if (_inMemorySqlDBManager == null)
                {
                    this.Close();
                    this.Open();
                    _sqlDBManager.CompactDatabase();
                }
                else
                {
                  _sqlDBManager.CompactDatabase();
                }
            }
           catch
            {
                result = false;
            }

            return result;
           }

        public void TemporaryCloseConnection()
        {
            if (_sqlDBManager != null)
            {
                // The in-memory copy is saved and disposed first, so after reopening, work
                // continues on the file manager.
                SaveInMemoryDbIntoGeneralDb();

                _sqlDBManager.TemporaryCloseConnection();

                _connectionTemporaryClosed = true;
            }
        }
        public void OpenTemporaryClosedConnection()
        {
            if (_sqlDBManager != null)
            {
                _connectionTemporaryClosed = false;

                _sqlDBManager.OpenTemporaryClosedConnection();

                // Logging enabled before the temporary close is restored on the reopened
                // connection.
                if (_logStream != null)
                {
                    _sqlDBManager.EnableSQLLog(_logStream);
                }
            }
        }
        public bool IsConnectionTemporaryClosed
        {
            get { return _connectionTemporaryClosed; }
        }

        public void StartLogging(FTM.Shared.Logging.ILogStream logStream, string extendedInfo = null)
        {
            // Logging applies to the manager active at this moment; the stream is kept for
            // OpenTemporaryClosedConnection.
            GetActiveDbMgr().EnableSQLLog(logStream, extendedInfo);
            _logStream = logStream;
        }
        public void StopLogging(string extendedInfo = null)
        {
            _logStream = null;
            GetActiveDbMgr().DisableSQLLog(extendedInfo);
        }
        string IFtmFileDatabase.FileName
        {
            get { return FileName; }
        }
    }
}
