using System;
using System.Data.SQLite;
using System.IO;
using Xunit;
using DFResources = FTM.Data.DF.Properties.Resources;

namespace FTM.Tests
{
    /// <summary>
    /// The script that makes a new tree file (049's SQLite, SQLite_Index and SQLite_Seed resources, shared with 048),
    /// run in the order SQLiteDatabaseManager.InitNewDB runs them, on a real file opened as DatabaseQueue opens it.
    /// </summary>
    public class TreeSchemaTests : IDisposable
    {
        private readonly string _dir = Path.Combine(Path.GetTempPath(), "TreeSchemaTests_" + Guid.NewGuid().ToString("N"));

        public TreeSchemaTests() { Directory.CreateDirectory(_dir); }

        public void Dispose() { try { Directory.Delete(_dir, true); } catch (IOException) { } }

        private static SQLiteConnection Open(string file)
        {
            var conn = new SQLiteConnection(new SQLiteConnectionStringBuilder
            {
                DataSource = file, Pooling = false, ForeignKeys = true,
                DateTimeKind = DateTimeKind.Utc, DateTimeFormat = SQLiteDateFormats.UnixEpoch,
            }.ConnectionString);
            conn.Open();
            return conn;
        }

        private static object Scalar(SQLiteConnection conn, string sql)
        {
            using (var cmd = new SQLiteCommand(sql, conn)) return cmd.ExecuteScalar();
        }

        private string NewTree()
        {
            var file = Path.Combine(_dir, "tree.ftm");
            using (var conn = Open(file))
            using (var tran = conn.BeginTransaction())
            using (var cmd = new SQLiteCommand(conn))
            {
                cmd.CommandText = "PRAGMA user_version=20170913";
                cmd.ExecuteScalar();
                foreach (var script in new[] { DFResources.SQLite, DFResources.SQLite_Index, DFResources.SQLite_Seed })
                {
                    cmd.CommandText = script;
                    cmd.ExecuteNonQuery();
                }
                tran.Commit();
            }
            return file;
        }

        [Fact]
        public void NewTreeFileReopensWithTablesSeedAndRerunnableIndexes()
        {
            var file = NewTree();
            using (var conn = Open(file))
            {
                Assert.Equal(20170913L, Scalar(conn, "PRAGMA user_version"));
                foreach (var table in new[] { "Person", "Fact", "FactType", "Relationship", "ChildRelationship", "Place", "Note",
                                               "Setting", "Tag", "TagLink", "MasterSource", "Source", "SourceLink", "MediaFile",
                                               "MediaLink", "Deleted", "PersonExternal", "MediaFileBookmark" })
                {
                    Assert.Equal(1L, Scalar(conn, $"SELECT count(*) FROM sqlite_master WHERE type='table' AND name='{table}'"));
                }
                // The analyser runs its sync checks only when exactly 15 Sync_ tables exist.
                Assert.Equal(15L, Scalar(conn, "SELECT count(*) FROM sqlite_master WHERE type='table' AND name LIKE 'Sync$_%' ESCAPE '$'"));
                Assert.Equal("BIRT", Scalar(conn, "SELECT Tag FROM FactType WHERE ID = 2"));
                Assert.Equal(0L, Scalar(conn, "SELECT count(*) FROM FactType WHERE ID > 999"));

                // IndexTables runs the index script again on an existing file.
                using (var cmd = new SQLiteCommand(DFResources.SQLite_Index, conn)) cmd.ExecuteNonQuery();
            }
        }

        [Fact]
        public void DeletingAPersonRecordsItInDeletedAsAReadableDate()
        {
            using (var conn = Open(NewTree()))
            {
                Scalar(conn, "INSERT INTO Person (GivenName) VALUES ('Ann')");
                var before = DateTime.UtcNow.AddMinutes(-1);
                Scalar(conn, "DELETE FROM Person WHERE ID = 1");
                Assert.Equal(5L, Scalar(conn, "SELECT TableID FROM Deleted WHERE ItemID = 1"));
                // SQLiteDeletedProvider.GetLatestChangeDate reads MAX(DeleteDate) with GetDateTime.
                using (var reader = new SQLiteCommand("SELECT MAX(DeleteDate) FROM Deleted", conn).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.True(reader.GetDateTime(0) > before);
                }
            }
        }

        [Fact]
        public void CustomDeleteDateTableKeepsColumnOrderAndUsesTheGivenDate()
        {
            using (var conn = Open(NewTree()))
            {
                var custom = new DateTime(2020, 1, 2, 3, 4, 5, DateTimeKind.Utc);
                // The rename, create, copy, drop of SetCustomDefaultDateTimeForDeleteDate.
                Scalar(conn, "ALTER TABLE Deleted RENAME TO  Deleted_Old");
                Scalar(conn, string.Format(DFResources.SQLite_CreateDeleteTable_CustomTime, custom.ToString("o")));
                Scalar(conn, "INSERT INTO Deleted SELECT * FROM  Deleted_Old ORDER BY  Deleted_Old.RowID");
                Scalar(conn, "DROP TABLE  Deleted_Old");
                Scalar(conn, "INSERT INTO Person (GivenName) VALUES ('Ann')");
                Scalar(conn, "DELETE FROM Person");
                using (var reader = new SQLiteCommand("SELECT DeleteDate FROM Deleted", conn).ExecuteReader())
                {
                    Assert.True(reader.Read());
                    Assert.Equal(custom, reader.GetDateTime(0));
                }
            }
        }

        [Fact]
        public void SyncLogTablesTakeTheProjectSyncRowsAsCopySyncDbToCopiesThem()
        {
            var tree = NewTree();
            using (var conn = Open(tree))
            {
                Scalar(conn, "INSERT INTO Sync_Person (FtmId, AmtId, CreateDate, ModifyDate) VALUES (1, 'a1', 0, 0)");
                Scalar(conn, "INSERT INTO Sync_Setting (Name, StringValue) VALUES ('n', 'v')");
                Scalar(conn, "INSERT INTO Sync_State (TreeId) VALUES (7)");
            }
            using (var log = Open(Path.Combine(_dir, "log.db")))
            {
                using (var cmd = new SQLiteCommand(DFResources.CreateSyncLogTablesNoIndex, log)) cmd.ExecuteNonQuery();
                Scalar(log, $"ATTACH DATABASE '{tree.Replace("'", "''")}' AS [PROJECT_DB]");
                // The three copies without column lists, as SQLiteDatabaseManager writes them.
                Scalar(log, "INSERT INTO Sync_Person SELECT FtmId, AmtId, FamilySearchId, CreateDate,  ModifyDate FROM PROJECT_DB.Sync_Person");
                Scalar(log, "INSERT INTO Sync_Setting SELECT ID, Name, StringValue, CreateDate, ModifyDate FROM PROJECT_DB.Sync_Setting");
                Scalar(log, "INSERT INTO Sync_State SELECT ID, FileId, FtmId, TreeId, TreeName, TreeRights, LocaleId, TreeModified, SyncStatus, SyncType, SyncStart,  SyncEnd, LastSync, ErrorCode, ErrorMessage, IsSyncing, HintsSyncState FROM PROJECT_DB.Sync_State");
                Assert.Equal("a1", Scalar(log, "SELECT AmtId FROM Sync_Person"));
                Assert.Equal(7L, Scalar(log, "SELECT TreeId FROM Sync_State"));
            }
        }
    }
}
