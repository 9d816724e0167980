using System;
using System.Data.SQLite;
using FTM.Data.DF.SQLiteImpl;
using FTM.Shared.AlbumWalk;

namespace FTM.Data.NextDB.Managers
{
    /// <summary>
    /// The album walk node tables of the open tree file (AWNode, AWNodeMedia), made when the first
    /// node is written; every query runs on the database queue.
    /// </summary>
    internal sealed class NextDbAwNodeStore
    {
        private readonly FtmNextDatabaseManagerBase _owner;
        private bool _tablesMade;

        public NextDbAwNodeStore(FtmNextDatabaseManagerBase owner) { _owner = owner; }

        public void Run(Action<SQLiteConnection> action)
        {
            var queue = (_owner.Providers as SQLiteDatabaseManager)?.DatabaseQueue;
            if (queue == null)
                return;
            queue.ExecuteSync(conn =>
            {
                if (!_tablesMade)
                {
                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = "CREATE TABLE IF NOT EXISTS [AWNode] ([ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [ParentID] integer REFERENCES [AWNode]([ID]), " +
                            "[MediaFileID] integer, [ObjectType] integer NOT NULL DEFAULT 0, [ChildCount] integer NOT NULL DEFAULT 0, [Payload] text); " +
                            "CREATE TABLE IF NOT EXISTS [AWNodeMedia] ([ID] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [AWNodeID] integer REFERENCES [AWNode]([ID]), [FileName] text)";
                        cmd.ExecuteNonQuery();
                    }
                    _tablesMade = true;
                }
                action(conn);
            });
        }

        public long Insert(string sql, params object[] values)
        {
            long id = 0;
            Run(conn =>
            {
                using (var cmd = NextDbContactStore.Command(conn, sql, values))
                {
                    cmd.ExecuteNonQuery();
                    id = conn.LastInsertRowId;
                }
            });
            return id;
        }
    }

    internal sealed class NextDbAwNodeManager : IDbAwNodeManager
    {
        private readonly NextDbAwNodeStore _store;

        public NextDbAwNodeManager(NextDbAwNodeStore store) { _store = store; }

        public IDbAwNode CreateAWNode(long? parentId, int mediaFileId, AlbumWalkNodeType objectType, int childCount, string payload)
        {
            long id = _store.Insert("INSERT INTO AWNode (ParentID, MediaFileID, ObjectType, ChildCount, Payload) VALUES (?, ?, ?, ?, ?)",
                (object)parentId ?? DBNull.Value, mediaFileId, (int)objectType, childCount, (object)payload ?? DBNull.Value);
            return id == 0 ? null : new AwNode { ID = id };
        }

        private sealed class AwNode : IDbAwNode
        {
            public long ID { get; set; }
        }
    }

    internal sealed class NextDbAwNodeMediaManager : IDbAwNodeMediaManager
    {
        private readonly NextDbAwNodeStore _store;

        public NextDbAwNodeMediaManager(NextDbAwNodeStore store) { _store = store; }

        public void CreateAWNodeMedia(long? awNodeId, string fileName)
        {
            _store.Insert("INSERT INTO AWNodeMedia (AWNodeID, FileName) VALUES (?, ?)", (object)awNodeId ?? DBNull.Value, (object)fileName ?? DBNull.Value);
        }
    }
}
