/*
 * Runs every database action against one SQLite connection one at a time, in the order callers
 * arrive, whatever thread submits them. Each queued call enqueues a small signal delegate and
 * waits on a pooled event. Whichever thread wins the turn flag runs the delegate at the head of
 * the queue, which wakes that delegate's owner; the owner runs its action, dequeues its entry and
 * starts the next one. A call made from inside a running action on the same thread runs inline
 * instead of queueing. The class also builds connection strings, caches commands by text in a
 * shared cache and in optional private caches, can close and reopen the connection in place, and
 * forwards trace and update events to a log stream.
 */
using FTM.Shared.Logging;
using FTM.Shared;
using FTM.Data.DF.Utils;
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Globalization;
using System.Threading.Tasks;
using System.Threading;
using System.Runtime.InteropServices;

namespace FTM.Data.DF.SQLiteImpl
{
    /// <summary>
    /// Serves as both the action queue and the command cache manager, so cached commands and queued
    /// actions use the same connection.
    /// </summary>
    internal class DatabaseQueue : 
        ISQLiteDatabaseQueue, 
        ISQLiteCommandCacheManager
    {
        #region InteropServices
        [DllImport("kernel32", SetLastError = true, ExactSpelling = true)]
        public static extern Int32 WaitForSingleObject(Microsoft.Win32.SafeHandles.SafeWaitHandle handle, Int32 milliseconds);
        #endregion InteropServices



        #region Fieldss
        /// <summary>
        /// ExecuteNextIfCan signals this once Dispose has begun and the queue is empty; Dispose
        /// waits on it while work is pending.
        /// </summary>
        private readonly ManualResetEvent _disposeSync = new ManualResetEvent(false);
        private SQLiteConnection _sqlConnection;

        /// <summary>
        /// Holds one signal delegate per pending call. The head entry belongs to the call whose
        /// turn it is, and it stays there until that call's action finishes and Execute dequeues
        /// it.
        /// </summary>
        private ConcurrentQueue<Action> _actions;
        /// <summary>
        /// Zero when no thread holds the turn; otherwise it holds the managed thread id of the
        /// thread dispatching or executing the head entry. A compare-exchange from zero decides who
        /// may start the next entry, and together with _bIsActionExecuted it detects re-entrant
        /// calls.
        /// </summary>
        private volatile Int32 _executeConcurrentQueueInitiator;
        /// <summary>
        /// Dispose sets it once, from 0 to 1; any nonzero value makes new submissions throw
        /// ObjectDisposedException.
        /// </summary>
        private volatile Int32 _isDisposed;
        /// <summary>
        /// True only while Execute is running an action body.
        /// </summary>
        private Boolean _bIsActionExecuted;

        /// <summary>
        /// Index 0 is the shared cache used by GetCommand, and private caches append themselves
        /// after it. The list is replaced on every open and set to null on close, and it is the
        /// lock object for changes to itself.
        /// </summary>
        private IList<CountCache<SQLiteCommand>> _customCaches;
        /// <summary>
        /// Pool of wait events; each queued call borrows one and returns it after it wakes.
        /// </summary>
        private StackCache<ManualResetEvent> _eventsCache;

        /// <summary>
        /// Tags log entries. Only the path-based constructor assigns a new value; the other
        /// constructors leave Guid.Empty.
        /// </summary>
        private Guid _uid;

        private Boolean _isLoggingEnabled;
        private ILogStream _logStream;
        #endregion Fields



        #region Events
        public event EventHandler ConnectionTemporaryClosed;
        public event EventHandler ConnectionReopened;
        #endregion Events



        #region Props
        public Int32 QueuedLength
        {
            get { return _actions.Count; }
        }

        public String ConnectionString
        {
            // Empty while the connection is closed, whether temporarily or by Dispose.
            get { return _sqlConnection == null ? String.Empty : _sqlConnection.ConnectionString; }
        }

        public Guid UniqueId
        {
            get { return _uid; }
        }

        public SQLiteErrorCode? ExtendedResultCode
        {
            // Null while the connection is closed.
            get { return _sqlConnection?.ExtendedResultCode(); }
        }
        #endregion Props



        #region .Ctors
        public DatabaseQueue(
            String dbPath,
            String password,
            Boolean foreignkeys = true,
            Boolean createNewIfAbsend = true,
            Boolean readOnly = false)
        {
            if (dbPath == null) throw new NullReferenceException("'dbPath' is equal to null");

            // Path-based queues pass the Memory journal mode explicitly, which is also the default
            // in GetConnectionString.
            OpenConnection(GetConnectionString(
                dbPath, 
                password, 
                foreignkeys, 
                createNewIfAbsend, 
                readOnly,
                SQLiteJournalModeEnum.Memory));
            InitInstance();

            _uid = Guid.NewGuid();
        }

        public DatabaseQueue()
        {
            // With no file name, the data source becomes ":memory:" whenever the prepared path
            // comes back null.
            OpenConnection(GetConnectionString(null, null, true, true));
            InitInstance();
        }

        public IDQTransaction BeginTransaction()
        {
            // Throws while the connection is closed, for example between TemporaryCloseConnection
            // and OpenTemporaryClosedConnection.
            if(_sqlConnection == null) throw new InvalidOperationException("BeginTransaction");
            return new SQLiteDQTransaction(_sqlConnection);
        }

        internal DatabaseQueue(string connectionString)
        {
            OpenConnection(connectionString);
            InitInstance();
        }

        private void InitInstance()
        {
            // The pool gets a factory for unsignalled events and a delegate that resets an event,
            // so a reused event does not carry over an old signal.
            _eventsCache = new StackCache<ManualResetEvent>(
                () => new ManualResetEvent(false),
                manualEvent => manualEvent.Reset(),
                30);
            _actions = new ConcurrentQueue<Action>();
        }

        public void Dispose()
        {
            #region Validating to not allow 2nd call Dispose
            // Only the first call gets past this point, and the flag stops new submissions at
            // once.
            if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 1)
                return;
            #endregion

            // Waits for queued work to complete before closing, since actions may still be using
            // the connection. Called from inside a queued action, the close is finished once the
            // queue drains instead.
            if (_actions.Count > 0)
            {
                // Same test as the re-entrant path in ExecuteSync: this thread is running the head
                // action, so blocking here would wait for the very action that called Dispose.
                if (_bIsActionExecuted && _executeConcurrentQueueInitiator == Thread.CurrentThread.ManagedThreadId)
                {
                    Task.Run(() =>
                    {
                        _disposeSync.WaitOne();
                        CloseConnection();
                        _eventsCache.Dispose();
                        _eventsCache = null;
                    });
                    return;
                }
                // ExecuteNextIfCan releases this wait when the last entry has been dequeued.
                _disposeSync.WaitOne();
            }

            CloseConnection();
            _eventsCache.Dispose();
            _eventsCache = null;
        }
        #endregion .Ctors



        #region Queue execution
        public void ExecuteSync(Action<SQLiteConnection> action)
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            // A re-entrant call from inside the running action, on the thread holding the turn,
            // would queue behind its own caller forever, so it runs inline instead. It gets null
            // once Dispose has begun.
            if (_bIsActionExecuted && _executeConcurrentQueueInitiator == Thread.CurrentThread.ManagedThreadId)
            {
                action(_isDisposed == 1 ? null : _sqlConnection);
                return;
            }

            var toExecuteEvent = GetFreeEvent();
            var isWaiterDied = false;
            // The signal delegate only wakes this caller; the action itself runs on the caller's
            // thread after the wait.
            _actions.Enqueue(() =>
            {
                // A caller interrupted before its turn is skipped: its entry removes itself and
                // hands the turn on.
                if (isWaiterDied)
                {
                    _actions.TryDequeue(out Action d);
                    ExecuteNextIfCan();
                    return;
                }
                toExecuteEvent.Set();
            });

            // If no thread holds the turn, this thread takes it and starts the head entry, which
            // may belong to another caller. Example: on an empty queue, thread A enqueues S_A,
            // wins 0→A and runs S_A, which sets A's own event, so the wait below returns at once.
            // If A still holds the turn, thread B's exchange fails and B waits until A's Execute
            // calls ExecuteNextIfCan, which runs S_B.
            if (Interlocked.CompareExchange(ref _executeConcurrentQueueInitiator, Thread.CurrentThread.ManagedThreadId, 0) == 0 &&
                _actions.TryPeek(out Action a))
            {
                a();
            }
            try
            {
                // Wait on the event (kernel32's wait can't take the runtime's handle under Mono); the
                // expected interruption here is ThreadAbortException, which marks this entry so a later
                // run skips it.
                toExecuteEvent.WaitOne(Int32.MaxValue);
            }
            catch (ThreadAbortException)
            {
                isWaiterDied = true;
            }
            var removed = false;
            try
            {
                // The event goes back to the pool before the action runs, since its signal has
                // already been consumed.
                FreeEvent(ref toExecuteEvent);
                // Claims the turn for this thread, so nested calls from inside the action match
                // the re-entrancy check.
                _executeConcurrentQueueInitiator = Thread.CurrentThread.ManagedThreadId;
                Execute(action, out removed);
            }
            catch (ThreadAbortException)
            {
                // If the abort comes before Execute has dequeued this call's entry, the entry is
                // removed here and the turn passed on so later callers are not blocked; then the
                // abort continues.
                if (!removed) _actions.TryDequeue(out Action u);
                ExecuteNextIfCan();
                throw;
            }
        }

        /// <summary>
        /// Uses the same queueing as ExecuteSync, but the wait and the action run on a dedicated
        /// long-running task, and the task faults with any exception from the action. There is no
        /// inline path, so a call from inside a running action is queued behind it.
        /// </summary>
        public Task ExecuteAsync(Action<SQLiteConnection> action)
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            var toExecuteEvent = GetFreeEvent();
            var isWaiterDied = false;

            _actions.Enqueue(() =>
            {
                if (isWaiterDied)
                {
                    _actions.TryDequeue(out Action d);
                    ExecuteNextIfCan();
                    return;
                }
                toExecuteEvent.Set();
            });
            if (Interlocked.CompareExchange(ref _executeConcurrentQueueInitiator, Thread.CurrentThread.ManagedThreadId, 0) == 0
                && _actions.TryPeek(out Action a))
            {
                a();
            }
            var executeTask = new Task(() =>
            {
                try
                {
                    toExecuteEvent.WaitOne();
                }
                catch (ThreadAbortException)
                {
                    isWaiterDied = true;
                }

                var removed = false;
                try
                {
                    FreeEvent(ref toExecuteEvent);
                    _executeConcurrentQueueInitiator = Thread.CurrentThread.ManagedThreadId;
                    Execute(action, out removed);
                }
                catch (ThreadAbortException)
                {
                    if (!removed) _actions.TryDequeue(out Action u);
                    ExecuteNextIfCan();
                }
            }, TaskCreationOptions.LongRunning);

            // Started explicitly on the default scheduler, so the returned task is already
            // scheduled.
            executeTask.Start(TaskScheduler.Default);
            return executeTask;
        }

        /// <summary>
        /// Runs the action with the connection, or with null once Dispose has begun. It then
        /// removes the head entry and wakes the next caller before rethrowing any exception from
        /// the action, so a failing action does not stall the queue.
        /// </summary>
        private void Execute(Action<SQLiteConnection> actionToExecute, out Boolean actionWasRemoved)
        {
            Exception exception = null;
            try
            {
                _bIsActionExecuted = true;
                actionToExecute(_isDisposed == 1 ? null : _sqlConnection);
            }
            catch (Exception e)
            {
                exception = e;
            }
            finally
            {
                _bIsActionExecuted = false;
            }

            if (_actions.TryDequeue(out Action t))
            {
                actionWasRemoved = true;
            }
            else
            {
                // Reached when the queue was empty after the action: the turn is released and an
                // ApplicationException replaces any exception from the action, without waking
                // another caller.
                _executeConcurrentQueueInitiator = 0;
                throw new ApplicationException();
            }

            ExecuteNextIfCan();

            if (exception != null) throw exception;
        }

        /// <summary>
        /// Releases the turn, then tries to take it again to start the next head entry; if another
        /// thread wins the exchange, that thread dispatches instead.
        /// </summary>
        private void ExecuteNextIfCan()
        {
            _executeConcurrentQueueInitiator = 0;

            // Lets a Dispose call waiting for pending work continue once the queue has drained.
            if (_isDisposed == 1 && _actions.Count == 0)
                _disposeSync.Set();

            if (_actions.Count > 0 &&
                Interlocked.CompareExchange(ref _executeConcurrentQueueInitiator, Thread.CurrentThread.ManagedThreadId, 0) == 0)
            {
                if(_actions.TryPeek(out Action nextAction))
                {
                    try
                    {
                        // Runs the next caller's signal delegate, which either sets that caller's
                        // event or, for an interrupted caller, removes the entry and moves on to
                        // the following one. Exceptions are dropped so the current caller's own
                        // result is unaffected.
                        nextAction();
                    }
                    catch (Exception)
                    {
                    }
                }
                else
                {
                    // The queue emptied between the count check and the peek, so the turn is
                    // released.
                    _executeConcurrentQueueInitiator = 0;
                }
            }
        }
        #endregion Queue execution



        #region Connection helpers
        #region GetConnectionString
        /// <summary>
        /// Builds the connection string used by the public constructors; the internal constructor
        /// takes a ready-made one.
        /// </summary>
        public static String GetConnectionString(
            String filename,
            String password,
            Boolean foreignkeys = true,
            Boolean createNewIfAbsend = true,
            Boolean readOnly = false,
            SQLiteJournalModeEnum journalMode = SQLiteJournalModeEnum.Memory)
        {
            return new SQLiteConnectionStringBuilder
            {
                DataSource = FileUtils.PrepareDataSourceFilePath(filename) ?? ":memory:",
                SyncMode = SynchronizationModes.Off, // because of using single conection in single thread
                Pooling = false, // because of using single conection
                JournalMode = journalMode,
                ForeignKeys = foreignkeys,
                Password = password,
                DateTimeKind = DateTimeKind.Utc,
                DateTimeFormat = SQLiteDateFormats.UnixEpoch,
                FailIfMissing = !createNewIfAbsend,
                ReadOnly = readOnly,
                ["CollateSettings"] = FTM.Shared.Utils.GetCollateSettingsForConnectionString()
            }.ConnectionString;
        }

        /// <summary>
        /// Binds to an opened connection the collation localized_caseinsensitive that the sort SQL
        /// names: text compared case-insensitively under the regional format named by the
        /// connection string's CollateSettings key (the current one when it has none).
        /// </summary>
        internal static void BindLocalizedCollation(SQLiteConnection connection)
        {
            // TryGetValue leaves name null when the key is absent, which selects the current
            // culture.
            new SQLiteConnectionStringBuilder(connection.ConnectionString).TryGetValue("CollateSettings", out object name);
            CompareInfo compare = CultureInfo.GetCultureInfo(name as string ?? CultureInfo.CurrentCulture.Name).CompareInfo;
            // Registers a two-argument collation whose comparer ignores the function argument and
            // compares the two strings ignoring case.
            connection.BindFunction(new SQLiteFunctionAttribute("localized_caseinsensitive", 2, FunctionType.Collation),
                new SQLiteCompareDelegate((function, x, y) => compare.Compare(x, y, CompareOptions.IgnoreCase)), null);
        }
        #endregion GetConnectionString

        #region Open/Close connecion
        /// <summary>
        /// Each open starts a new cache list with the shared cache at index 0, so commands cached
        /// for an earlier connection are not reused. Logging handlers are reattached because this
        /// is a new connection object.
        /// </summary>
        private void OpenConnection(string connectionString)
        {
            _sqlConnection = new SQLiteConnection(connectionString);
            // Allows nested BeginTransaction calls on this connection.
            _sqlConnection.Flags |= SQLiteConnectionFlags.AllowNestedTransactions;
            _sqlConnection.Open();

            _customCaches = new List<CountCache<SQLiteCommand>>();
            _customCaches.Add(new CountCache<SQLiteCommand>());

            if (_isLoggingEnabled)
            {
                LogSubscribe();
            }
        }

        /// <summary>
        /// Disposes every registered cache, private ones included, before the connection. It then
        /// drops the list so private caches created while closed do not register. Does nothing when
        /// the connection is already closed.
        /// </summary>
        private void CloseConnection()
        {
            if (_sqlConnection != null)
            {
                if(_isLoggingEnabled)
                {
                    LogUnsubscribe();
                }
                // Locking the list keeps a private cache from adding or removing itself during
                // disposal.
                lock(_customCaches)
                {
                    foreach (var cache in _customCaches)
                    {
                        cache.Dispose();
                    }
                    _customCaches = null;
                }
                _sqlConnection.Close();
                _sqlConnection.Dispose();
                _sqlConnection = null;
            }
        }
        #endregion Open/Close connecion
        #endregion Connection helpers



        #region Event for caches
        private ManualResetEvent GetFreeEvent()
        {
            return _eventsCache.Get();
        }

        /// <summary>
        /// Nulls the caller's reference so the pooled event is not touched again through it.
        /// </summary>
        private void FreeEvent(ref ManualResetEvent rEvent)
        {
            _eventsCache.Back(rEvent);
            rEvent = null;
        }
        #endregion Event for caches



        #region Temporary close connection
        private Boolean _bIsTemporaryClosed;
        private string _tmpConnectionString = string.Empty;

        /// <summary>
        /// Raises ConnectionTemporaryClosed on every call, even when the connection is already
        /// closed, then saves the connection string and closes. Actions run while closed receive a
        /// null connection.
        /// </summary>
        public void TemporaryCloseConnection()
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            ConnectionTemporaryClosed?.Invoke(this, new EventArgs());
            if (!_bIsTemporaryClosed && _sqlConnection != null)
            {
                _bIsTemporaryClosed = true;
                _tmpConnectionString = _sqlConnection.ConnectionString;
                CloseConnection();
            }
        }
        /// <summary>
        /// Reopens with the saved connection string only if this queue closed it;
        /// ConnectionReopened is raised in every case.
        /// </summary>
        public void OpenTemporaryClosedConnection()
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("DatabaseQueue");

            if (_bIsTemporaryClosed && _sqlConnection == null && !String.IsNullOrEmpty(_tmpConnectionString))
            {
                OpenConnection(_tmpConnectionString);
                _bIsTemporaryClosed = false;
            }
            ConnectionReopened?.Invoke(this, new EventArgs());
        }
        #endregion Temporary close connection



        #region Commend cache work
        /// <summary>
        /// Looks the text up in the shared cache. A hit is reused after clearing its parameters and
        /// detaching any transaction; a miss creates a command bound to the current connection and
        /// caches it.
        /// </summary>
        public SQLiteCommand GetCommand(String cmdText)
        {
            var command = _customCaches[0].Get(cmdText);
            if (command == null)
            {
                command = new SQLiteCommand(_sqlConnection);
                command.CommandText = cmdText;
                _customCaches[0].Add(cmdText, command);
            }
            else
            {
                command.Parameters.Clear();
                command.Transaction = null;
            }
            return command;
        }

        /// <summary>
        /// A separate command cache whose lifetime is controlled by its holder; it uses the queue's
        /// connection and is disposed with the other caches when the connection closes.
        /// </summary>
        private class SQLitePrivateCommandCache : ISQLitePrivateCommandCache
        {
            private DatabaseQueue _queue;
            private CountCache<SQLiteCommand> _commandCache;

            public SQLitePrivateCommandCache(DatabaseQueue queue)
            {
                _commandCache = new CountCache<SQLiteCommand>();
                _queue = queue;
                // While the connection is closed the list is null and the cache is not registered.
                var caches = _queue._customCaches;
                if (caches != null)
                {
                    lock (caches)
                    {
                        // Re-checks under the lock that a close has not replaced or dropped the
                        // list since it was read.
                        if (caches == _queue._customCaches)
                            caches.Add(_commandCache);
                    }
                }
            }

            public SQLiteCommand GetCommand(string cmdText)
            {
                var command = _commandCache.Get(cmdText);
                if (command == null)
                {
                    // Binds to the connection that is open at the time of the miss.
                    command = new SQLiteCommand(_queue._sqlConnection);
                    command.CommandText = cmdText;
                    _commandCache.Add(cmdText, command);
                }
                else
                {
                    command.Parameters.Clear();
                    command.Transaction = null;
                }
                return command;
            }

            private bool disposedValue = false;

            /// <summary>
            /// Disposes the commands and unregisters them unless the queue is already disposed.
            /// After a reopen the list is a new one, so Remove finds nothing.
            /// </summary>
            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        _commandCache.Dispose();
                        if (_queue._isDisposed == 0)
                        {
                            var caches = _queue._customCaches;
                            if (caches != null)
                            {
                                lock(caches)
                                {
                                    caches.Remove(_commandCache);
                                }
                            }
                        }
                        _commandCache = null;
                        _queue = null;
                    }
                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                Dispose(true);
                GC.SuppressFinalize(this);
            }
        }

        public ISQLitePrivateCommandCache CreatePrivateCache()
        {
            return new SQLitePrivateCommandCache(this);
        }

        #region Logging
        /// <summary>
        /// Keeps the first stream given; later calls while logging is enabled are ignored. Handlers
        /// attach to the current connection, and OpenConnection moves them to each reopened one.
        /// </summary>
        public void EnableLogging(ILogStream logStream)
        {
            if (_isLoggingEnabled) return;

            _isLoggingEnabled = true;
            _logStream = logStream;

            LogSubscribe();
        }

        public void DisableLogging()
        {
            if (!_isLoggingEnabled) return;

            _isLoggingEnabled = false;
            LogUnsubscribe();
        }

        private void LogSubscribe()
        {
            _sqlConnection.Trace += SqlConnectionTraceLog;
            _sqlConnection.Update += SqlConnectionUpdateLog;
        }

        private void LogUnsubscribe()
        {
            _sqlConnection.Trace -= SqlConnectionTraceLog;
            _sqlConnection.Update -= SqlConnectionUpdateLog;
        }

        /// <summary>
        /// Both handlers write through LogHelper, tagging each entry with this queue's _uid.
        /// </summary>
        private void SqlConnectionUpdateLog(
            object sender,
            UpdateEventArgs e)
        {
            LogHelper.WriteLog(_logStream, _uid, e);
        }

        private void SqlConnectionTraceLog(
            object sender,
            TraceEventArgs e)
        {
            LogHelper.WriteLog(_logStream, _uid, e);
        }
        #endregion Logging
        #endregion Commend cache work
    }
}
