using FTM.Data.DF.Utils;
using System;
using System.Collections.Concurrent;
using System.Data.SQLite;
using System.Threading;
using FTM.Shared.Logging;
using System.Collections.Generic;
using System.Threading.Tasks;


namespace FTM.Data.DF.SQLiteImpl
{
    /// <summary>
    /// DQ (DatabaseQueue, 1-я версия)
    /// </summary>
    #region DQ
    internal class ThreadDatabaseQueue : ISQLiteDatabaseQueue, ISQLiteCommandCacheManager
    {
        #region Private Fields

        /// <summary>
        /// the thread in which SQLite is operating. Only one thread is allowed to work with a single SQLiteConnection at a time
        /// </summary>
        private Thread               _mainThread;

        /// <summary>
        /// synchronization event of all existing instances with the main thread
        /// </summary>
        private AutoResetEvent       _initEvent;

        /// <summary>
        /// object reference stores the error that occurred at connection opening.
        /// </summary>
        private Exception            _initSqlException;

        // synchronization event queue
        private AutoResetEvent       _queueEvent;
        // end thread event
        private AutoResetEvent       _exitEvent;

        // connection string to work with the SQLite database
        private string               _connectionString;

        // an object of SQLite connection
        private SQLiteConnection     _sqlConnection;

        // a collection of user private commands cache of the query
        private IList<CountCache<SQLiteCommand>> _customCaches ;

        // Create a cache on WaitHandle events
        // that in turn are stored in the data stack type first in last out the hitherto
        private StackCache<System.Threading.ManualResetEvent> _eventsCache;

        // очередь методов для Connection
        private ConcurrentQueue<Action<SQLiteConnection>> _actions;

        /// Database connection Trace events ...
        // unique identifier of the object
        private Guid                  _uid;
        // flag to enable logging Trace default to false
        private Boolean               _isLoggingEnabled;
        // a log stream
        private ILogStream            _logStream;

        // временное закрытие соединения
        private Boolean               _bIsTemporaryClosed;

        // временная строка соединения
        private String                _tmpConnectionString = String.Empty;

        // volatile - модификатор, указывающий, что к значению переменной могут одновременно обращаться из нескольких потоков.
        // с ним гарантируется что любой поток увидит самое актуальное значение - которое им и будет выставлено
        private volatile Int32         _isDisposed;

        #endregion

        #region Public Events

        // событие - переоткрыли соединение
        public event EventHandler ConnectionReopened;

        // событие - временно закрыли соединение
        public event EventHandler ConnectionTemporaryClosed;
        #endregion

        /// <summary>
        /// Opens the database on a dedicated worker thread and blocks until that thread has either
        /// opened the connection or failed. The connection string uses the in-memory journal mode.
        /// </summary>
        public ThreadDatabaseQueue(string dbPath, string password, bool foreignkeys = true, bool createNewIfAbsend = true, bool readOnly = false )
        {
            if (dbPath == null)
            {
                throw new NullReferenceException("'dbPath' is equal to null");
            }

            this._uid           = Guid.NewGuid();

            this._queueEvent = new AutoResetEvent(false);
            this._exitEvent  = new AutoResetEvent(false);
            this._initEvent  = new AutoResetEvent(false);

            // Create the connection string, turning on the foreign key checking or not, and creating the database file or not.
                this._connectionString    = DatabaseQueue.GetConnectionString(dbPath, password, foreignkeys, createNewIfAbsend, readOnly, SQLiteJournalModeEnum.Memory);
            // Create the threads, passing in the connection string
                this._mainThread = new Thread(new ParameterizedThreadStart(this.QueueThread));
                // The connection string is passed as the thread argument. QueueThread opens the
                // connection on the worker thread, so the connection belongs to that thread from
                // the start.
                this._mainThread.Start(this._connectionString);
                
                // Wait until the thread has finished its initialization
                this._initEvent.WaitOne();

            // Throw an exception if a problem exists loading the database
            if (this._initSqlException != null)
            {
                // Release the init event
                this._initEvent.Dispose();
                // When the worker fails during initialization it returns without entering its
                // loop, so no thread is left running. The queue and exit events are not disposed
                // on this path.
                throw this._initSqlException;
            }

            // Nulling the event after init means QueueThread never touches it again. Its finally
            // block has already run by the time WaitOne returns.
            this._initEvent.Dispose();
            this._initEvent = null;
        }

        /// <summary>
        /// Variant that takes a ready-made connection string as given. On an init failure it
        /// releases all three events before rethrowing.
        /// </summary>
        internal ThreadDatabaseQueue(string connectionString)
        {
            if (connectionString == null)
            {
                throw new NullReferenceException("'connectionString' is equal to null");
            }

            _queueEvent = new AutoResetEvent(false);
            _exitEvent = new AutoResetEvent(false);
            _initEvent = new AutoResetEvent(false);
            _connectionString = connectionString;
            _mainThread = new Thread(QueueThread);
            _mainThread.Start(_connectionString);
            _initEvent.WaitOne();
            if (this._initSqlException != null)
            {
                this._initEvent.Dispose();
                this._queueEvent.Dispose();
                this._exitEvent.Dispose();


                throw this._initSqlException;
            }

            this._initEvent.Dispose();
            this._initEvent = null;
        }

        #region Private all

        /// <summary>
        /// the function calls the passed action in the flow
        /// </summary>
        /// <param name="action"></param>
        public void ExecuteSync(System.Action<SQLiteConnection> action)
        {
            // Calls made on the worker thread itself run inline. Enqueuing them would deadlock,
            // because the worker would wait on an action that only it can run.
            if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");

            // если поток = основоной поток (в котором создавался этот объект-экземпляр)
            if (this._mainThread.ManagedThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                action.Invoke(_sqlConnection);
                return;
            }

            // Set only when the waiting thread is aborted. The queued action then returns the
            // pooled event itself, because the waiter never reaches FreeEvent.
            Boolean isWaiterDied = false;

            // создать событие)
            ManualResetEvent toExecuteEvent = GetFreeEvent();

            // Captured by the closure. The worker writes it before Set, and the caller reads it
            // after the wait, so the event orders the write before the read.
            Exception actExeption = null;

            // записать действие
            this._actions.Enqueue((conn) =>
            {
                try
                {
                    action.Invoke(conn);
                }
                catch (Exception e)
                {
                    actExeption = e;
                }

                // Signal after the exception is recorded, so the caller never wakes before
                // actExeption is filled.
                toExecuteEvent.Set();

                if (isWaiterDied)
                {
                    // If the waiter died after the action ran, this check can miss it. The event
                    // is then not returned to the pool.
                    FreeEvent(ref toExecuteEvent);
                }
            }
            );

            // Let the queue know that there is more data to process
            _queueEvent.Set();

            // wait until the action is executed (timeout = int.MaxValue)
            try
            {
                // Waits effectively without a timeout. If the worker has stopped, because the
                // queue was disposed, this call never returns.
                toExecuteEvent.WaitOne(int.MaxValue);
                FreeEvent(ref toExecuteEvent);
            }

            // Обработать прерывание ожидающего потока (ThreadAbortException): только выставить переменную
            catch (ThreadAbortException)
            {
                // В случае, когда ожидающий поток прерывается (классика: Thread.Abort),
                // событие освободит само действие после своего выполнения
                isWaiterDied = true;
                // Rethrown so the abort still propagates. The action stays queued and is still
                // executed.
                throw;
            }

            // если в очереди выполнялось действие, которое породило исключение - отобразим его в вызывающем
            if (actExeption != null)
            {
                // Rethrowing here resets the stack trace of the original exception to this line.
                throw actExeption;
            }
        }

        /// <summary>
        /// the function calls the passed method in the flow
        /// </summary>
        /// <param name="action"></param>
        public Task ExecuteAsync(Action<SQLiteConnection> action)
        {
            // The returned task completes only after the worker has run the action. An exception
            // from the action surfaces as the task's fault.
            if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");

            // создать событие)
            ManualResetEvent toExecuteEvent = GetFreeEvent();

            Exception actExeption = null;

            // записать действие
            this._actions.Enqueue((conn) =>
            {
                try
                {
                    action.Invoke(conn);
                }
                catch (Exception e)
                {
                    actExeption = e;
                }

                toExecuteEvent.Set();
            }
            );

            // Let the queue know that there is more data to process
            _queueEvent.Set();
            
            // Waiting is moved to its own long-running thread so the caller is not blocked. The
            // task holds that thread until the action finishes.
            var waitTask = new Task(() =>
            {
                // wait until the action is executed
                toExecuteEvent.WaitOne();
                FreeEvent(ref toExecuteEvent);

                // если в очереди выполнялось действие, которое породило исключение - отобразим его в вызывающем
                if (actExeption != null)
                {
                    throw actExeption;
                }
            }, TaskCreationOptions.LongRunning);
            waitTask.Start(TaskScheduler.Default);

            return waitTask;
        }

        public String ConnectionString
        {
            get
            {
                if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");
                return this._connectionString;
            }
        }

        public SQLiteErrorCode? ExtendedResultCode
        {
            get
            {
                if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");
                // Reads the connection on the worker. While temporarily closed there is no
                // connection, so no code is returned.
                SQLiteErrorCode? result = null;
                this.ExecuteSync((conn) =>
                {
                    if (conn != null)
                    {
                        result = conn.ExtendedResultCode();
                    }
                });
                return result;
            }
        }

        public Int32 QueuedLength
        {
            get
            {
                // Only a snapshot. The worker can dequeue items at the same moment.
                return _actions.Count;
            }
        }

        public IDQTransaction BeginTransaction()
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");
            return new SQLiteTDQTransaction(this);
        }

        public void OpenTemporaryClosedConnection()
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");

            this.ExecuteSync((conn) =>
            {
                // Runs on the worker. A reopen happens only after a matching temporary close. The
                // event is raised even when nothing was reopened.
                if (this._bIsTemporaryClosed && this._sqlConnection == null && !string.IsNullOrEmpty(this._tmpConnectionString))
                {
                    this.OpenConnection(this._tmpConnectionString);
                    this._bIsTemporaryClosed = false;
                }

                if (this.ConnectionReopened != null)
                {
                    this.ConnectionReopened(this, new EventArgs());
                }
            });
        }

        public void TemporaryCloseConnection()
        {
            if (_isDisposed != 0) throw new ObjectDisposedException("ThreadDatabaseQueue");

            this.ExecuteSync((conn) =>
            {
                // The event fires before the close, while handlers can still use the open
                // connection. A second call does nothing.
                if (!this._bIsTemporaryClosed && this._sqlConnection != null)
                {
                    // Модификация SqlConnection
                    ConnectionTemporaryClosed?.Invoke(this, new EventArgs());

                    this._bIsTemporaryClosed = true;
                    // The effective connection string is saved so OpenTemporaryClosedConnection
                    // can reopen the same database.
                    this._tmpConnectionString = this._sqlConnection.ConnectionString;
                    this.CloseConnection();
                }
            });
        }

        #endregion

        // Выполнить функции закрытия очереди и освобождения ресурсов, а также освободить Event-сборщик сигналов
        //  - нужно вызывать вручную iff! объект уничтожается не автоматически 
        public void Dispose()
        {
            // Only the first caller passes. Later calls, including concurrent ones, return
            // immediately.
            if (Interlocked.CompareExchange(ref _isDisposed, 1, 0) == 1)
            {
                return;
            }

            // разрешить продолжение выполнения к main-потоку и окончить его работу
            this._exitEvent.Set();
            // Called from a queued action, the worker cannot be joined: it ends by itself once the
            // action returns, and its wait still uses the events, so they are not disposed here.
            if (this._mainThread.ManagedThreadId == System.Threading.Thread.CurrentThread.ManagedThreadId)
            {
                return;
            }
            // дождаться завершения фонового потока
            this._mainThread.Join();

            // Теперь окончательно освободим ресурсы синхронизации потоков
            this._queueEvent.Dispose();
            // _queueEvent is released after Join, so no worker wait can touch a disposed handle.
            this._exitEvent.Dispose();
        }

        #region SQLite Command Cache
        /// <summary>
        /// Reuses one command per distinct text in cache #0. Cached commands have their parameters
        /// and transaction reset before reuse. Runs on the caller's thread.
        /// </summary>
        public SQLiteCommand GetCommand(String cmdText)
        {
            // default cache
            var cache = this._customCaches[0];

            SQLiteCommand command = cache.Get(cmdText);
            if (command == null)
            {
                // Bound to the connection current at creation. Commands cached before a temporary
                // close are disposed together with their cache.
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
        #endregion

        #region Private methods
        /// <summary>
        /// Worker loop that owns the connection. It opens the connection, signals the constructor,
        /// then drains the queue whenever it is woken until exit is requested.
        /// </summary>
        private void QueueThread(Object obj)
        {
            var connStr = obj as string;
            try
            {
                // Задачи конструктора:
                //  0. подключиться к БД
                OpenConnection(connStr);

                // +1. инициализировать объекты для event'ов и EventsCache
                // +2. инициализировать конкуррентную очередь выполнения методов для Connection
                this.InitInstance();
            }
            catch (Exception exception)
            {
                // Stored for the constructor to rethrow. Setting it before the finally block
                // signals _initEvent guarantees the constructor sees it.
                this._initSqlException = exception;
                return;
            }
            finally
            {
                // извещаем конструктор об окончании инициализации
                this._initEvent.Set();
            }

            // объединение в массив 2-х событий WaitHandle 
            WaitHandle[] threadEvents = new WaitHandle[2];
            // 1. при помещении данных в очередь 
            threadEvents[0] = this._queueEvent;
            // 2. при запросе выхода
            threadEvents[1] = this._exitEvent;

            // Index 1 is _exitEvent. Actions already queued when exit is signaled are still
            // drained once before shutdown.
            int wakeupEventIndex;
            // поток не закончит выполнение, пока не будет получен запрос выхода
            do
            {
                // ждем одно из событий - помещения данных в очередь 
                wakeupEventIndex = WaitHandle.WaitAny(threadEvents);

                // перебор всех действий которые нужно выполнить
                while (this._actions.TryDequeue(out Action<SQLiteConnection> action))
                {
                    try
                    {
                        // Wrapper lambdas catch their own exceptions. This catch only stops a raw
                        // action from killing the worker thread.
                        action.Invoke(_sqlConnection);
                    }
                    catch (Exception)
                    {
                    }
                }

            }
            while (wakeupEventIndex != 1);

            // освободить ресурсы SQLite подключения и каждого cache'а
            try
            {
                // Runs on the worker, the same thread that owns the connection.
                this.CloseConnection();
            }
            finally
            {
                try
                {
                    this._eventsCache.Dispose();
                    this._eventsCache = null;
                }
                catch (Exception)
                {
                }
            }
        }

        // open connection to database with connection string
        private void OpenConnection(string connectionString)
        {
            this._sqlConnection = new SQLiteConnection(connectionString);

            // Enables nested transactions on every connection, including one reopened after a
            // temporary close.
            this._sqlConnection.Flags |= SQLiteConnectionFlags.AllowNestedTransactions;

            this._sqlConnection.Open();
            DatabaseQueue.BindLocalizedCollation(this._sqlConnection);

            // A reopen replaces the list, so private caches created earlier are no longer tracked.
            this._customCaches = new List<CountCache<SQLiteCommand>>();
            // create default cache for commands - cache #0 by default to using it in GetCommands()-method
            this._customCaches.Add(new CountCache<SQLiteCommand>());
        }

        private void CloseConnection()
        {
            if (this._sqlConnection != null)
            {
                // Locked against private caches removing themselves from the list while it is
                // being disposed.
                lock (this._customCaches)
                {
                    foreach (CountCache<SQLiteCommand> cache in this._customCaches)
                    {
                        cache.Dispose();
                    }
                    this._customCaches = null;
                }

                this._sqlConnection.Close();
                this._sqlConnection.Dispose();
                this._sqlConnection = null;
            }
        }


        private void InitInstance()
        {
            // The pool starts with 30 as a preset. Returned events are reset so the next waiter
            // starts unsignaled.
            this._eventsCache = new StackCache<ManualResetEvent>(() => new ManualResetEvent(false),
                                                                 (mEvent) => mEvent.Reset(),
                                                                 30
                                                                 );

            // FIFO-очередь для выполнения привилегированных методов SQLiteConnection
            this._actions = new ConcurrentQueue<Action<SQLiteConnection>>();
        }

        private ManualResetEvent GetFreeEvent()
        {
            return this._eventsCache.Get();
        }

        private void FreeEvent(ref ManualResetEvent rEvent)
        {
            this._eventsCache.Back(rEvent);
            rEvent = null;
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

        public void EnableLogging(ILogStream logStream)
        {
            // A second enable call is ignored and does not replace the existing log stream.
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
            this._isLoggingEnabled = false;

            this.LogUnsubscribe();
        }

        public Boolean IsLoggingEnabled
        {
            get
            {
                return this._isLoggingEnabled;
            }
        }

        public ILogStream LogStream
        {
            get
            {
                return this._logStream;
            }
        }

        private void LogSubscribe()
        {
            // Subscribe event.
            this._sqlConnection.Trace += this.SqlConnectionTraceLog;
            // Handlers are attached to the current connection only. A connection reopened later is
            // not subscribed.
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
        #region Additional functions
        // проверка: соединения с БД равны?
        public bool IsSameConnection(SQLiteConnection conn)
        {
            return this._sqlConnection == conn;
        }

        #endregion

        #region SQLitePrivateCache
        private class SQLitePrivateCommandCache : ISQLitePrivateCommandCache
        {
            private ThreadDatabaseQueue _queue;
            private CountCache<SQLiteCommand> _commandCache;

            public SQLitePrivateCommandCache(ThreadDatabaseQueue queue)
            {
                this._commandCache = new CountCache<SQLiteCommand>();
                this._queue        = queue;

                // Registers the cache so that closing the connection disposes its commands too.
                // While the connection is closed the list is null and the cache is not registered.
                var caches = this._queue._customCaches;
                if (caches != null)
                {
                    lock (caches)
                    {
                        if (caches == this._queue._customCaches)
                        {
                            caches.Add(this._commandCache);
                        }
                    }
                }
            }

            public SQLiteCommand GetCommand(String cmdText)
            {
                SQLiteCommand command = this._commandCache.Get(cmdText);
                if (command == null)
                {
                    command             = new SQLiteCommand(this._queue._sqlConnection);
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
            private bool disposedValue = false; // Для определения избыточных вызовов

            protected virtual void Dispose(bool disposing)
            {
                if (!disposedValue)
                {
                    if (disposing)
                    {
                        // освободить управляемое состояние (управляемые объекты).
                        this._commandCache.Dispose();


                        // If the queue is already disposed, the list was cleared along with the
                        // connection, so there is nothing left to remove.
                        if (this._queue._isDisposed == 0)
                        {
                            // if queue is living удалить ссылки на само себя из кэша (рекурсия тут не нужна)
                            var caches = this._queue._customCaches;
                            if (caches != null)
                            {
                                lock (caches)
                                {
                                    caches.Remove(this._commandCache);
                                }
                            }
                        }

                        this._commandCache = null;
                        this._queue = null;

                    }

                    disposedValue = true;
                }
            }

            public void Dispose()
            {
                // Не изменяйте этот код. Разместите код очистки выше в методе Dispose(bool disposing).
                Dispose(true);
                GC.SuppressFinalize(this);
            }
            #endregion
        }
        #endregion
    }
    #endregion
}
