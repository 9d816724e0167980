/*
 * Gives callers a single SQLite connection that runs every action directly on the calling thread,
 * with no worker thread or queue in between. The constructor builds a connection string and opens
 * the connection through OpenConnection, which also creates the list of command caches; slot 0 of
 * that list serves GetCommand, and CloseConnection tears both down again. TemporaryCloseConnection
 * saves the current connection string and closes, and OpenTemporaryClosedConnection reopens from
 * it, raising the matching events. Private caches from CreatePrivateCache register in the same
 * list, so closing the connection disposes their commands too, and trace logging follows the
 * connection when enabled.
 */
using FTM.Data.DF.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Shared.Logging;

namespace FTM.Data.DF.SQLiteImpl
{
        // Класс DQ (DatabaseQueue) для SQLite, работающий в вызывающем потоке
    internal class SingleThreadDatabaseQueue : ISQLiteDatabaseQueue, ISQLiteCommandCacheManager
    {
        #region Fields

        /// <summary>
        /// Becomes null after CloseConnection, both on Dispose and during a temporary close, which
        /// is why ConnectionString, ExtendedResultCode and BeginTransaction test it.
        /// </summary>
        private SQLiteConnection _sqlConnection = null; // an object of SQLite connection

        // the flag specifying that the resource release has been done by the object
        private Int32            _isDisposed    = 0;

        // private command cache to support custom caches
        private IList<CountCache<SQLiteCommand>> _customCaches = null;

        // временное закрытие соединения
        private Boolean _bIsTemporaryClosed = false;
        // временная строка соединения
        private String _tmpConnectionString = String.Empty;

        /// Database connection Trace events
        // unique identifier of the object
        private Guid                  _uid;
        // a flag to enable logging trace default to false
        private Boolean               _isLoggingEnabled;
        // a log stream
        private ILogStream            _logStream;

        #endregion

        #region Events

        // событие - временно закрыли соединение
        public event EventHandler ConnectionTemporaryClosed;

        // событие - переоткрыли соединение
        public event EventHandler ConnectionReopened;

        #endregion

        #region CTor

        /// <summary>
        /// Opens the connection inside the constructor, so any failure to open the database is
        /// thrown to the caller from here.
        /// </summary>
        public SingleThreadDatabaseQueue(String dbPath, String password, bool foreignkeys = true, bool createNewIfAbsend = true, bool readOnly = false)
        {
            if (dbPath == null)
            {
                throw new NullReferenceException("'dbPath' is equal to null");
            }

            // Create the connection string, turning on the foreign key checking or not, and creating the database file or not.
            String dbType;

            // Only the literal path ":memory:", compared without regard to case, gets journal mode
            // Off; every other path gets Memory. For example, "data.db" yields Memory and
            // ":MEMORY:" yields Off.
            if (!String.Equals(dbPath, ":memory:", StringComparison.OrdinalIgnoreCase))
            {
                dbType = DatabaseQueue.GetConnectionString(dbPath, password, foreignkeys, createNewIfAbsend, readOnly, SQLiteJournalModeEnum.Memory);
            }
            else
            {
                dbType = DatabaseQueue.GetConnectionString(dbPath, password, foreignkeys, createNewIfAbsend, readOnly, SQLiteJournalModeEnum.Off);
            }

            this.OpenConnection(dbType);
            this._uid = Guid.NewGuid();
        }

        #endregion

        #region Private methods
        /// <summary>
        /// Each call replaces the cache list with a fresh one holding only a new default cache at
        /// index 0, so private caches registered before a close are not carried over to the new
        /// connection.
        /// </summary>
        private void OpenConnection(String connectionString)
        {
            this._sqlConnection = new SQLiteConnection(connectionString);

            // The flag is OR-ed in before Open, so the flags already on the connection are kept.
            this._sqlConnection.Flags |= SQLiteConnectionFlags.AllowNestedTransactions;

            this._sqlConnection.Open();
            // Runs on the opened connection, before any command from the caches can use it.
            DatabaseQueue.BindLocalizedCollation(this._sqlConnection);

            // create cache for commands
            this._customCaches = new List<CountCache<SQLiteCommand>>();
            // create default cache for commands - cache #0 by default to using it in GetCommands()-method
            this._customCaches.Add(new CountCache<SQLiteCommand>());

            // start logging
            if (this._isLoggingEnabled)
            {
                // Re-attaches the trace handlers after a reopen while logging stays enabled, so
                // they follow the connection across a temporary close.
                this.LogSubscribe();
            }
        }

        /// <summary>
        /// Does nothing when no connection exists, so a second call, or a call during a temporary
        /// close, has no effect.
        /// </summary>
        private void CloseConnection()
        {
            if (this._sqlConnection != null)
            {
                // stop logging
                if (this._isLoggingEnabled)
                {
                    // Handlers are detached first, while _sqlConnection is still non-null, because
                    // LogUnsubscribe dereferences it.
                    this.LogUnsubscribe();
                }
                
                // dispose cache
                lock (this._customCaches)
                {
                    foreach (CountCache<SQLiteCommand> cache in this._customCaches)
                    {
                        // Disposes the default cache and every registered private cache alike,
                        // before the connection they are bound to is closed.
                        cache.Dispose();
                    }
                    // A null list marks the closed state for private caches: new ones skip
                    // registration and disposing ones skip removal.
                    this._customCaches = null;
                }

                this._sqlConnection.Close();
                this._sqlConnection.Dispose();
                this._sqlConnection = null;
            }
        }
        #endregion

        #region Public methods & properties
        public void Dispose()
        {
            // A second call returns at once; the flag is set only after CloseConnection has run.
            if (this._isDisposed == 1)
            {
                return;
            }
            this.CloseConnection();
            this._isDisposed = 1;
        }

        public void ExecuteSync(System.Action<SQLiteConnection> action)
        {
            // Runs the action immediately on the calling thread. After Dispose, or during a
            // temporary close, the action receives null instead of a connection.
            action.Invoke (this._isDisposed == 1 ? null : this._sqlConnection);
        }

        public int QueuedLength
        {
            get
            {
                throw new NotImplementedException("It is not applicable to this class");
            }
        }

        public string ConnectionString
        {
            get
            {
                // Empty while no connection is open, including during a temporary close.
                return this._sqlConnection == null ? "" : this._sqlConnection.ConnectionString;
            }
        }

        /// <summary>
        /// not applicable to this class
        /// </summary>
        /// <param name="action"></param>
        public Task ExecuteAsync(System.Action<SQLiteConnection> action)
        {
            throw new NotImplementedException("It is not applicable to this class");
        }

        public SQLiteErrorCode? ExtendedResultCode
        {
            get
            {
                // Null when no connection is open.
                return this._sqlConnection?.ExtendedResultCode();
            }
        }

        public void OpenTemporaryClosedConnection()
        {
            if (this._isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            // Reopens only after a temporary close, when no connection exists and a saved string
            // is present, using the string stored by TemporaryCloseConnection.
            if (this._bIsTemporaryClosed && this._sqlConnection == null && !string.IsNullOrEmpty(this._tmpConnectionString))
            {
                this.OpenConnection(this._tmpConnectionString);
                this._bIsTemporaryClosed = false;
            }

            // ConnectionReopened is raised on every call, even when nothing was reopened.
            if (this.ConnectionReopened != null)
            {
                this.ConnectionReopened( this, new EventArgs() );
            }
        }

        public IDQTransaction BeginTransaction()
        {
            // A transaction needs a live connection, so this throws during a temporary close and
            // after Dispose.
            if (this._sqlConnection == null) { throw new InvalidOperationException("BeginTransaction"); }

            return new SQLiteDQTransaction(this._sqlConnection);
        }


        public void TemporaryCloseConnection()
        {
            if (this._isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            // Raised before the connection closes, so handlers can still use it; it is raised on
            // every call, even when the connection is already closed.
            if (this.ConnectionTemporaryClosed != null)
            {
                this.ConnectionTemporaryClosed( this, new EventArgs() );
            }

            if (!this._bIsTemporaryClosed && this._sqlConnection != null)
            {
                this._bIsTemporaryClosed = true;
                // Saved before CloseConnection sets _sqlConnection to null.
                this._tmpConnectionString = this._sqlConnection.ConnectionString;
                this.CloseConnection();
            }
        }
        #endregion

        #region SQLite Command Cache

        /// <summary>
        /// Commands are keyed by their text in cache 0. The first call with a given text creates a
        /// command on the current connection. Later calls with the same text return that same
        /// object with its parameters and transaction cleared, so a caller must finish with a
        /// command before asking for that text again.
        /// </summary>
        public SQLiteCommand GetCommand(String cmdText)
        {
            // default cache
            var cache = this._customCaches[0];

            SQLiteCommand command = cache.Get(cmdText);
            if (command == null)
            {
                command             = new SQLiteCommand(_sqlConnection);
                command.CommandText = cmdText;
                cache.Add(cmdText, command);
            }
            else
            {
                command.Parameters.Clear();
                command.Transaction = null;
            }
            return command;
        }

        /// <summary>
        /// возвращает закэшированную SQLite команду для последующего использования
        /// внимание - возвращенная команда уникальна (на уровне вызывающего)
        /// </summary>
        /// <returns></returns>
        public ISQLitePrivateCommandCache CreatePrivateCache()
        {
            return new SQLitePrivateCommandCache(this);
        }

        /// <summary>
        /// A per-caller cache kept apart from cache 0. Its commands are disposed either by its own
        /// Dispose or by the queue's CloseConnection while it is registered.
        /// </summary>
        private class SQLitePrivateCommandCache : ISQLitePrivateCommandCache
        {
            private SingleThreadDatabaseQueue _queue;
            private CountCache<SQLiteCommand> _commandCache;

            public SQLitePrivateCommandCache(SingleThreadDatabaseQueue queue)
            {
                this._commandCache = new CountCache<SQLiteCommand>();
                this._queue = queue;

                // While the connection is closed the list is null and the cache is not registered.
                this._queue._customCaches?.Add(this._commandCache);
            }

            public SQLiteCommand GetCommand(String cmdText)
            {
                SQLiteCommand command = this._commandCache.Get(cmdText);
                if (command == null)
                {
                    // Binds new commands to whatever connection the queue holds at that moment.
                    command = new SQLiteCommand(this._queue._sqlConnection);
                    command.CommandText = cmdText;
                    this._commandCache.Add(cmdText, command);
                }
                else
                {
                    command.Parameters.Clear();
                    command.Transaction = null;
                }
                return command;
            }

            #region IDisposable Support
            private Boolean disposedValue = false; // Для определения избыточных вызовов

            /// <summary>
            /// Disposes its own commands, then removes itself from the queue's list, but only while
            /// the queue is not disposed and the list exists. The removal takes the same lock
            /// CloseConnection uses.
            /// </summary>
            protected virtual void Dispose(Boolean disposing)
            {
                if (!this.disposedValue)
                {
                    if (disposing)
                    {
                        // освободить управляемое состояние (управляемые объекты).
                        this._commandCache.Dispose();


                        if (this._queue._isDisposed == 0)
                        {
                            // if queue is living - удалить ссылки на само себя из кэша (рекурсия тут не нужна)
                            IList<CountCache<SQLiteCommand>> caches = this._queue._customCaches;
                            if (caches != null)
                            {
                                lock (caches)
                                {
                                    caches.Remove(this._commandCache);
                                }
                            }
                        }

                        // пометить поля пустыми
                        this._commandCache = null;
                        // Dropping the reference means this cache no longer keeps the queue
                        // reachable.
                        this._queue = null;

                    }

                    this.disposedValue = true;
                }
            }

            public void Dispose()
            {
                // Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
                this.Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }
        #endregion

        #region Debug diagnostic
        public Guid UniqueId
        {
            get
            {
                return this._uid;
            }
        }

        /// <summary>
        /// A second call is ignored and keeps the first stream. The handlers are subscribed at once
        /// on the current connection; OpenConnection and CloseConnection then repeat the subscribe
        /// and unsubscribe for as long as the flag stays set.
        /// </summary>
        public void EnableLogging(ILogStream logStream)
        {
            if (this._isLoggingEnabled)
                return;
            this._isLoggingEnabled = true;

            this._logStream = logStream;

            // Subscribe event.
            this.LogSubscribe();
        }

        public void DisableLogging()
        {
            if (!this._isLoggingEnabled)
                return;
            // Cleared before unsubscribing, so a later reopen does not attach the handlers again.
            this._isLoggingEnabled = false;

            this.LogUnsubscribe();
        }

        /// <summary>
        /// Both handlers write through LogHelper with this object's id, so entries from different
        /// queues can be told apart.
        /// </summary>
        private void LogSubscribe()
        {
            // Subscribe event.
            this._sqlConnection.Trace += this.SqlConnectionTraceLog;
            this._sqlConnection.Update += this.SqlConnectionUpdateLog;
        }

        private void LogUnsubscribe()
        {
            // Unsubscribe event.
            this._sqlConnection.Trace -= this.SqlConnectionTraceLog;
            this._sqlConnection.Update -= this.SqlConnectionUpdateLog;
        }

        /// <summary>
        /// Sqlite logging.
        /// </summary>
        private void SqlConnectionUpdateLog(Object sender, UpdateEventArgs e)
        {
            LogHelper.WriteLog(this._logStream, this._uid, e);
        }

        /// <summary>
        /// Log trace event.
        /// Occurs when Sqlite logs something.
        /// </summary>
        private void SqlConnectionTraceLog(Object sender, TraceEventArgs e)
        {
            LogHelper.WriteLog(this._logStream, this._uid, e);
        }

        #endregion
    }
}
