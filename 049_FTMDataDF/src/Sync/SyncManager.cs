/*
 * Gives sync code one entry point to a SQLite database. It holds a database queue and hands out
 * one lazily built provider per sync area, plus a journal provider, all created over that same
 * queue. Database work goes through the queue's ExecuteSync rather than through a connection held
 * here. The queue's temporary-close and reopen events are relayed as ConnectionChanged, and table
 * checks, table drops, raw commands and transactions also pass through the queue. Dispose(true)
 * unsubscribes, lets the created fact and relationship providers release SQL resources on the
 * queue, then disposes the queue only if this manager built it.
 */
using System.Linq;
using System.Collections.Generic;
using System;
using System.Data.SQLite;
using System.Threading;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.DF.SQLiteImpl.Sync;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using FTM.Data.DF.Utils;
using FTM.Services;
using FTM.Shared;
using TaldaTor.Shared;

namespace FTM.Data.DF.Sync
{
    public class SyncManager : ISyncManager, IDisposable
    {
        #region ctor

        /// <summary>
        /// Builds its own ThreadDatabaseQueue from the connection string and marks it as owned, so
        /// Dispose(true) will also dispose that queue.
        /// </summary>
        public SyncManager(string connectionString)
        {
            var dbQueue = new ThreadDatabaseQueue(connectionString);
            _dbQueueShouldBeDisposed = true;

            InitWithQueue(dbQueue);
        }

        /// <summary>
        /// Uses a queue supplied by the caller; _dbQueueShouldBeDisposed stays false, so disposing
        /// this manager leaves that queue open for whoever owns it.
        /// </summary>
        internal SyncManager(ISQLiteDatabaseQueue dbQueue)
        {
            InitWithQueue(dbQueue);
        }

        /// <summary>
        /// True until Dispose(true) sets _dbQueue to null; it only checks the field and does not
        /// probe whether the SQLite connection itself is open.
        /// </summary>
        public bool IsDbOpened
        {
            get { return this._dbQueue != null; }
        }

        #endregion

        #region Events

        /// <summary>
        /// Raised with IsOpened false when the queue reports a temporary close and with IsOpened
        /// true when it reopens; the sender is passed through from the queue's event, not set to
        /// this manager.
        /// </summary>
        public event EventHandler<ConnectionChangedEventArgs> ConnectionChanged;

        #endregion

        #region Private Methods

        /// <summary>
        /// The queue is stored first because every factory lambda below reads _dbQueue when it
        /// first runs, not now; nothing touches the database until a provider property is read.
        /// </summary>
        private void InitWithQueue(ISQLiteDatabaseQueue dbQueue)
        {
            this._dbQueue = dbQueue;
            // Each factory runs at most once, on the first Value read; if it throws, Lazy caches
            // that exception and rethrows it on every later read.
            this._syncPersonProvider = new Lazy<SQLSyncPersonProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncPersonProvider(this._dbQueue);
                },
                LazyThreadSafetyMode.ExecutionAndPublication);
            this._syncFactProvider = new Lazy<SQLSyncFactProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncFactProvider(this._dbQueue);
                },
                LazyThreadSafetyMode.ExecutionAndPublication);
            // Without a mode argument, Lazy<T>(Func<T>) defaults to ExecutionAndPublication, so
            // this provider and all those below get the same one-creation guarantee as the two
            // above.
            this._syncMediaProvider = new Lazy<SQLSyncMediaProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncMediaProvider(this._dbQueue);
                });
            this._syncRelationshipProvider = new Lazy<SQLSyncRelationshipProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncRelationshipProvider(this._dbQueue);
                }
                );
            this._syncRepositoryProvider = new Lazy<SQLSyncRepositoryProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncRepositoryProvider(this._dbQueue);
                }
                );
            this._syncNoteProvider = new Lazy<SQLSyncNoteProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncNoteProvider(this._dbQueue);
                });
            this._syncSourceProvider = new Lazy<SQLSyncSourceProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncSourceProvider(this._dbQueue);
                });
            this._syncStateProvider = new Lazy<SQLSyncStateProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncStateProvider(this._dbQueue);
                });
            this._syncCitationProvider = new Lazy<SQLSyncCitationProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncCitationProvider(this._dbQueue);
                }
                );
            this._syncCitationReferenceProvider = new Lazy<SQLSyncCitationReferenceProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncCitationReferenceProvider(this._dbQueue);
                }
                );
            this._syncFactDeleteProvider = new Lazy<SQLSyncFactDeleteProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncFactDeleteProvider(this._dbQueue);
                });
            this._syncArtifactProvider = new Lazy<SQLSyncArtifactProvider>(
                () =>
                {
                    return new SQLiteImpl.Sync.SQLSyncArtifactProvider(this._dbQueue);
                });
            this._syncArtifactRefernceProvider = new Lazy<SQLSyncArtifactReferenceProvider>(
               () =>
               {
                   return new SQLiteImpl.Sync.SQLSyncArtifactReferenceProvider(this._dbQueue);
               });
            this._syncSettingsProvider = new Lazy<SQLSyncSettingsProvider>(
              () =>
              {
                  return new SQLiteImpl.Sync.SQLSyncSettingsProvider(this._dbQueue);
              });
            this._syncWeblinkProvider = new Lazy<SQLSyncWeblinkProvider>(
              () =>
              {
                  return new SQLiteImpl.Sync.SQLSyncWeblinkProvider(this._dbQueue);
              });
            this._syncMediaTagProvider = new Lazy<SQLSyncMediaTagProvider>(
              () =>
              {
                  return new SQLiteImpl.Sync.SQLSyncMediaTagProvider(this._dbQueue);
              });
            this._journalProvider = new Lazy<SqLiteJournalProvider>(
              () =>
              {
                  return new SqLiteJournalProvider(this._dbQueue);
              });
            // Subscribing comes last, so events can only arrive once every Lazy field has been
            // set.
            this.SubscribeDatabaseQueueConnectionEvents();
        }

        /// <summary>
        /// Events are named by strings, so renaming them on IDatabaseQueue would not be caught at
        /// compile time.
        /// </summary>
        private void SubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(this._dbQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(this._dbQueue, "ConnectionReopened", DatabaseQueue_ConnectionReopened);
        }

        /// <summary>
        /// Must pass the same handler methods as SubscribeDatabaseQueueConnectionEvents;
        /// Dispose(true) calls it before clearing _dbQueue, since the queue is the event source.
        /// </summary>
        private void UnsubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(this._dbQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(this._dbQueue, "ConnectionReopened", DatabaseQueue_ConnectionReopened);
        }

        #endregion

        #region Protected Methods

        /// <summary>
        /// Copies the event to a local first, so a handler removed on another thread between the
        /// check and the call cannot cause a null reference; subclasses may override.
        /// </summary>
        protected virtual void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
        {
            var handler = this.ConnectionChanged;
            if (handler != null)
            {
                handler(sender, new ConnectionChangedEventArgs(false));
            }
        }

        /// <summary>
        /// Same pattern as the close handler, but reports IsOpened true.
        /// </summary>
        protected virtual void DatabaseQueue_ConnectionReopened(object sender, EventArgs e)
        {
            var handler = this.ConnectionChanged;
            if (handler != null)
            {
                handler(sender, new ConnectionChangedEventArgs(true));
            }
        }

        #endregion

        #region Public Method Members

        /// <summary>
        /// Runs the given SQL through the queue's command cache inside ExecuteSync; once the queue
        /// is gone after Dispose it silently does nothing. Any failure, including the queue not
        /// implementing ISQLiteCommandCache, surfaces as DataIsNotAvailableException.
        /// </summary>
        public void CreateTables(string commandText)
        {
            try
            {
                this._dbQueue?.ExecuteSync(conn =>
                {
                    (this._dbQueue as ISQLiteCommandCache).GetCommand(commandText).ExecuteNonQuery();
                });
            }
            catch (Exception exc)
            {
                // Callers see a single exception type for every failure, so the real cause is only
                // available through InnerException.
                throw new DataIsNotAvailableException("", exc);
            }
        }

        /// <summary>
        /// Drops every Sync_ table of the open connection, and the media tags' table, Sync_Person
        /// last (as ClearMappings empties them); the caller holds the transaction.
        /// </summary>
        public static void DeleteTables(SQLiteConnection conn)
        {
            // Names are collected and the reader is closed before any DROP runs, so no statement
            // is still reading sqlite_master while the schema changes.
            var tableNames = new List<string>();
            // In LIKE, '_' matches any one character; ESCAPE '$' makes '$_' a literal underscore,
            // so Sync_Note matches but SyncXNote does not. SQLite's LIKE ignores ASCII case, so
            // sync_note matches too.
            using (var command = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' and name LIKE 'Sync$_%' ESCAPE '$'", conn))
            using (var reader = command.ExecuteReader())
            {
                while (reader.Read())
                {
                    tableNames.Add(reader.GetString(0));
                }
            }
            // Added by name; if this name also matches the pattern it is listed twice, and the
            // second DROP TABLE IF EXISTS finds nothing and does nothing.
            tableNames.Add(SQLSyncMediaTagProvider.MediaTagTableName);
            // OrderBy on a bool sorts false before true and is stable, so the other tables keep
            // their sqlite_master order and sync_person, matched case-insensitively, goes last.
            foreach (var tableName in tableNames.OrderBy(t => t.ToLowerInvariant() == "sync_person"))
            {
                // Table names cannot be bound as parameters, so each one is double-quoted into the
                // statement text.
                using (var drop = new SQLiteCommand("DROP TABLE IF EXISTS \"" + tableName + "\"", conn))
                {
                    drop.ExecuteNonQuery();
                }
            }
        }

        /// <summary>
        /// Unlike the static overload, this one runs caller-supplied SQL through the queue and
        /// wraps failures as CreateTables does; it drops nothing by itself.
        /// </summary>
        public void DeleteTables(string commandText)
        {
            try
            {
                this._dbQueue?.ExecuteSync(conn =>
                {
                    (this._dbQueue as ISQLiteCommandCache).GetCommand(commandText).ExecuteNonQuery();
                });
            }
            catch (Exception exc)
            {
                throw new DataIsNotAvailableException("", exc);
            }
        }

        /// <summary>
        /// Runs the action synchronously through the queue; after Dispose the call is skipped
        /// silently, so the action may never run.
        /// </summary>
        public void ExecuteAction(Action<SQLiteConnection> action)
        {
            this._dbQueue?.ExecuteSync(action);
        }

        /// <summary>
        /// Unlike the other members, this throws InvalidOperationException after Dispose instead of
        /// doing nothing; the caller owns the returned transaction and must commit or roll back and
        /// dispose it.
        /// </summary>
        public IDQTransaction BeginTransaction()
        {
            if (this._dbQueue == null)
            {
                throw new InvalidOperationException("BeginTransaction");
            }

            return this._dbQueue.BeginTransaction();
        }

        /// <summary>
        /// Null after Dispose; otherwise it is whatever the queue reports.
        /// </summary>
        public SQLiteErrorCode? ExtendedResultCode
        {
            get { return this._dbQueue?.ExtendedResultCode; }
        }

        /// <summary>
        /// Returns true only when exactly CountOfSyncTables tables are found; any error ends in
        /// false rather than an exception.
        /// </summary>
        public bool IsDatabaseSyncTablesExist()
        {
            if (this._dbQueue == null)
            {
                return false;
            }

            // Written from inside the lambda, which ExecuteSync runs before returning, so the
            // value is set by the final comparison.
            int tableCount = 0;
            try
            {
                this._dbQueue.ExecuteSync(conn =>
                    {
                        using (var command = conn.CreateCommand())
                        {
                            // Uses the same escaped LIKE as the static DeleteTables; for example,
                            // 15 matching tables give true, while 14 or 16 give false.
                            command.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
                            var cntResult = command.ExecuteScalar();

                            // The null and DBNull checks leave tableCount at 0 when the scalar
                            // carries no value.
                            if (cntResult != null && !DBNull.Value.Equals(cntResult))
                            {
                                tableCount = cntResult.ToInt32();
                            }

                            // A count of 0 falls back to querying each of the 15 tables by name;
                            // any exception from that batch is swallowed and tableCount stays 0.
                            if (tableCount == 0)
                            {
                                try
                                {
                                    command.CommandText = "SELECT count(*) FROM Sync_Artifact;" +
                                                          "SELECT count(*) FROM Sync_ArtifactReference;" +
                                                          "SELECT count(*) FROM Sync_Citation;" +
                                                          "SELECT count(*) FROM Sync_CitationReference;" +
                                                          "SELECT count(*) FROM Sync_Fact;" +
                                                          "SELECT count(*) FROM Sync_FactDelete;" +
                                                          "SELECT count(*) FROM Sync_Media;" +
                                                          "SELECT count(*) FROM Sync_Note;" +
                                                          "SELECT count(*) FROM Sync_Person;" +
                                                          "SELECT count(*) FROM Sync_Relationship;" +
                                                          "SELECT count(*) FROM Sync_Repository;" +
                                                          "SELECT count(*) FROM Sync_Setting;" +
                                                          "SELECT count(*) FROM Sync_Source;" +
                                                          "SELECT count(*) FROM Sync_State;" +
                                                          "SELECT count(*) FROM Sync_Weblink;";

                                    command.ExecuteScalar();
                                    // The scalar result is ignored; if the batch ran without
                                    // throwing, the count is set directly so the final comparison
                                    // passes.
                                    tableCount = CountOfSyncTables;
                                }
                                catch (Exception)
                                {
                                    // Nothing to do
                                }
                            }
                        }
                    });
            }
            catch
            {
                // A failure of the queue call itself, such as an error from the first count query,
                // also yields false.
                tableCount = 0;
            }
            return tableCount == CountOfSyncTables;
        }

        /// <summary>
        /// Runs once: _disposedValue is set even when disposing is false, but only the true path
        /// unsubscribes and releases anything.
        /// </summary>
        protected virtual void Dispose(bool disposing)
        {
            if (!this._disposedValue)
            {
                if (disposing)
                {
                    if (this._dbQueue != null)
                    {
                        // Unsubscribes first, while _dbQueue still refers to the event source.
                        this.UnsubscribeDatabaseQueueConnectionEvents();

                        // Only providers already created are checked; reading Value here on an
                        // uncreated one would build it just to dispose it. Of all the providers,
                        // only the fact and relationship providers get this step.
                        if (this._syncFactProvider.IsValueCreated)
                        {
                            var sd = this._syncFactProvider.Value as ISQLDisposable;
                            if (sd != null)
                            {
                                try
                                {
                                    // The provider's Dispose(conn) runs through ExecuteSync and is
                                    // given the connection the queue supplies.
                                    this._dbQueue.ExecuteSync(conn =>
                                    {
                                        sd.Dispose(conn);
                                    });
                                }
                                catch (Exception)
                                {
                                    // Rethrows with throw; so the stack trace is kept; an error
                                    // here leaves _disposedValue false and _dbQueue set, so a
                                    // later Dispose starts again from the unsubscribe step.
                                    throw;
                                }
                            }
                        }

                        if (this._syncRelationshipProvider.IsValueCreated)
                        {
                            var sd = this._syncRelationshipProvider.Value as ISQLDisposable;
                            if (sd != null)
                            {
                                try
                                {
                                    this._dbQueue.ExecuteSync(conn =>
                                    {
                                        sd.Dispose(conn);
                                    });
                                }
                                catch (Exception)
                                {
                                    throw;
                                }
                            }
                        }

                        // Only the queue made by the public constructor is disposed; a queue from
                        // the internal constructor stays open for its owner.
                        if (this._dbQueueShouldBeDisposed)
                        {
                            this._dbQueue.Dispose();
                        }
                        // After this, IsDbOpened is false and CreateTables, DeleteTables(string)
                        // and ExecuteAction do nothing.
                        this._dbQueue = null;
                    }
                }
                this._disposedValue = true;
            }
        }

        // This code added to correctly implement the disposable pattern.
        public void Dispose()
        {
            // Do not change this code. Put cleanup code in Dispose(bool disposing) above.
            this.Dispose(true);
        }

        #endregion

        #region Public properties

        /// <summary>
        /// Precondition: the manager must not be disposed, because this reads _dbQueue with no null
        /// check.
        /// </summary>
        public string ConnectionString
        {
            get { return this._dbQueue.ConnectionString; }
        }

        /// <summary>
        /// The first read runs the factory, which passes the current _dbQueue; later reads return
        /// the same instance. A provider first read after Dispose is built with a null queue.
        /// </summary>
        public ISyncPersonProvider SyncPersonProvider
        {
            get { return this._syncPersonProvider.Value; }
        }

        public ISyncFactProvider SyncFactProvider
        {
            get { return this._syncFactProvider.Value; }
        }

        public ISyncMediaProvider SyncMediaProvider
        {
            get { return this._syncMediaProvider.Value; }
        }

        public ISyncRelationshipProvider SyncRelationshipProvider
        {
            get { return this._syncRelationshipProvider.Value; }
        }

        public ISyncRepositoryProvider SyncRepositoryProvider
        {
            get { return this._syncRepositoryProvider.Value; }
        }

        public ISyncNoteProvider SyncNoteProvider
        {
            get { return this._syncNoteProvider.Value; }
        }

        public ISyncSourceProvider SyncSourceProvider
        {
            get { return this._syncSourceProvider.Value; }
        }

        public ISyncCitationProvider SyncCitationProvider
        {
            get { return this._syncCitationProvider.Value; }
        }

        public ISyncArtifactProvider SyncArtifactProvider
        {
            get { return this._syncArtifactProvider.Value; }
        }

        public ISyncArtifactReferenceProvider SyncArtifactReferenceProvider
        {
            get { return this._syncArtifactRefernceProvider.Value; }
        }

        public ISyncStateProvider SyncStateProvider
        {
            get { return this._syncStateProvider.Value; }
        }

        public ISyncCitationReferenceProvider SyncCitationReferenceProvider
        {
            get { return this._syncCitationReferenceProvider.Value; }
        }

        public ISyncFactDeleteProvider SyncFactDeleteProvider
        {
            get { return this._syncFactDeleteProvider.Value; }
        }

        public ISyncSettingsProvider SyncSettingsProvider
        {
            get { return this._syncSettingsProvider.Value; }
        }

        public ISyncWeblinkProvider SyncWeblinkProvider
        {
            get { return this._syncWeblinkProvider.Value; }
        }

        public ISyncMediaTagProvider SyncMediaTagProvider
        {
            get { return this._syncMediaTagProvider.Value; }
        }

        /// <summary>
        /// The tree file's change journal, over the same database queue.
        /// </summary>
        public ISQLiteJournalProvider JournalProvider
        {
            get { return this._journalProvider.Value; }
        }

       /// <summary>
       /// Event arguments for ConnectionChanged; IsOpened has a public setter, and every handler
       /// receives the same instance, so one handler can change what later handlers see.
       /// </summary>
       public class ConnectionChangedEventArgs : EventArgs
        {
            public ConnectionChangedEventArgs(bool isOpened)
            {
                this.IsOpened = isOpened;
            }

            public bool IsOpened { get; set; }
        }

        #endregion

        #region Private fields

        /// <summary>
        /// Null after Dispose(true); among the members that call the queue, all except
        /// ConnectionString check for null first.
        /// </summary>
        private ISQLiteDatabaseQueue _dbQueue;
        /// <summary>
        /// True only when the public constructor built the queue; it decides whether Dispose(true)
        /// disposes the queue.
        /// </summary>
        private bool _dbQueueShouldBeDisposed;

        /// <summary>
        /// One Lazy per provider; each factory reads _dbQueue when it first runs.
        /// </summary>
        private Lazy<SQLSyncPersonProvider> _syncPersonProvider;
        private Lazy<SQLSyncMediaTagProvider> _syncMediaTagProvider;
        private Lazy<SqLiteJournalProvider> _journalProvider;
        private Lazy<SQLSyncFactProvider> _syncFactProvider;
        private Lazy<SQLSyncMediaProvider> _syncMediaProvider;
        private Lazy<SQLSyncRelationshipProvider> _syncRelationshipProvider;
        private Lazy<SQLSyncRepositoryProvider> _syncRepositoryProvider;
        private Lazy<SQLSyncNoteProvider> _syncNoteProvider;
        private Lazy<SQLSyncSourceProvider> _syncSourceProvider;
        private Lazy<SQLSyncCitationProvider> _syncCitationProvider;
        private Lazy<SQLSyncArtifactProvider> _syncArtifactProvider;
        private Lazy<SQLSyncArtifactReferenceProvider> _syncArtifactRefernceProvider;
        private Lazy<SQLSyncStateProvider> _syncStateProvider;
        private Lazy<SQLSyncCitationReferenceProvider> _syncCitationReferenceProvider;
        private Lazy<SQLSyncFactDeleteProvider> _syncFactDeleteProvider;
        private Lazy<SQLSyncSettingsProvider> _syncSettingsProvider;
        private Lazy<SQLSyncWeblinkProvider> _syncWeblinkProvider;


        /// <summary>
        /// The number of tables IsDatabaseSyncTablesExist expects, matching the 15 names its
        /// fallback batch queries.
        /// </summary>
        private const int CountOfSyncTables = 15;

        #endregion

        #region IDisposable Support

        /// <summary>
        /// Set at the end of the first Dispose(bool) that completes, so the release steps are not
        /// run twice.
        /// </summary>
        private bool _disposedValue = false;

        #endregion
    }
}
