using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// SyncMediaTagProvider for SQLite database. Its table is made on first write, so tree files
    /// made before it get it too. Its name is no "Sync_" name: the checks that a tree file is
    /// linked count exactly 15 tables named so.
    /// </summary>
    internal class SQLSyncMediaTagProvider : SQLSyncProvider, ISyncMediaTagProvider
    {
        internal const string MediaTagTableName = "MediaTagSync";

        private bool _tableChecked;

        public SQLSyncMediaTagProvider(IDatabaseQueue dbQueue) :
            base(dbQueue)
        { }

        /// <see cref="SQLSyncProvider.TableName"/>
        public override string TableName { get { return MediaTagTableName; } }

        private void EnsureTable(SQLiteConnection conn)
        {
            if (_tableChecked)
            {
                return;
            }
            SQLiteCommand command = GetSQLiteCommand("CREATE TABLE IF NOT EXISTS [" + TableName + "] ([Id] integer PRIMARY KEY AUTOINCREMENT NOT NULL, [PersonAmtId] nvarchar(50) NOT NULL, [MediaAmtId] nvarchar(50) NOT NULL, [X] bigint NOT NULL DEFAULT 0, [Y] bigint NOT NULL DEFAULT 0, [Width] bigint NOT NULL DEFAULT 0, [Height] bigint NOT NULL DEFAULT 0)");
            command.ExecuteNonQuery();
            _tableChecked = true;
        }

        /// <see cref="ISyncMediaTagProvider.AddTag"/>
        public void AddTag(string personAmtId, string mediaAmtId, double x, double y, double width, double height)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }
                    EnsureTable(conn);
                    SQLiteCommand delete = GetSQLiteCommand("DELETE FROM " + TableName + " WHERE PersonAmtId = ? AND MediaAmtId = ?");
                    delete.Parameters.Add(new SQLiteParameter { Value = personAmtId });
                    delete.Parameters.Add(new SQLiteParameter { Value = mediaAmtId });
                    delete.ExecuteNonQuery();
                    SQLiteCommand insert = GetSQLiteCommand("INSERT INTO " + TableName + " (PersonAmtId, MediaAmtId, X, Y, Width, Height) VALUES (?, ?, ?, ?, ?, ?)");
                    // The crop is kept in whole pixels.
                    foreach (object value in new object[] { personAmtId, mediaAmtId, (long)x, (long)y, (long)width, (long)height })
                    {
                        insert.Parameters.Add(new SQLiteParameter { Value = value });
                    }
                    insert.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("SQLSyncMediaTagProvider::AddTag has been failed", e);
            }
        }

        /// <see cref="ISyncMediaTagProvider.DeleteTag"/>
        public void DeleteTag(string personAmtId, string mediaAmtId)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) { return; }
                    EnsureTable(conn);
                    SQLiteCommand command = GetSQLiteCommand("DELETE FROM " + TableName + " WHERE PersonAmtId = ? AND MediaAmtId = ?");
                    command.Parameters.Add(new SQLiteParameter { Value = personAmtId });
                    command.Parameters.Add(new SQLiteParameter { Value = mediaAmtId });
                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("SQLSyncMediaTagProvider::DeleteTag has been failed", e);
            }
        }

        /// <see cref="ISyncMediaTagProvider.GetMediaTagsByPersonAmtId"/>
        public List<MediaTag> GetMediaTagsByPersonAmtId(string personAmtId)
        {
            return GetMediaTags("PersonAmtId", personAmtId);
        }

        /// <see cref="ISyncMediaTagProvider.GetMediaTagsByMediaAmtId"/>
        public List<MediaTag> GetMediaTagsByMediaAmtId(string mediaAmtId)
        {
            return GetMediaTags("MediaAmtId", mediaAmtId);
        }

        private List<MediaTag> GetMediaTags(string columnName, string amtId)
        {
            var tags = new List<MediaTag>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    // A read makes no table: it is made on first write.
                    if (conn == null) { return; }
                    SQLiteCommand exists = GetSQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' AND name = ?");
                    exists.Parameters.Add(new SQLiteParameter { Value = TableName });
                    if (!_tableChecked && exists.ExecuteScalar() == null) { return; }
                    SQLiteCommand command = GetSQLiteCommand("SELECT PersonAmtId, MediaAmtId, X, Y, Width, Height FROM " + TableName + " WHERE " + columnName + " = ?");
                    command.Parameters.Add(new SQLiteParameter { Value = amtId });
                    using (var reader = command.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            tags.Add(new MediaTag
                            {
                                PersonAmtId = reader.GetString(0),
                                MediaAmtId = reader.GetString(1),
                                X = reader.GetInt64(2),
                                Y = reader.GetInt64(3),
                                Width = reader.GetInt64(4),
                                Height = reader.GetInt64(5)
                            });
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("SQLSyncMediaTagProvider::GetMediaTags has been failed", e);
            }
            return tags;
        }

        /// <see cref="ISyncMediaTagProvider.UpdateTag"/>
        public void UpdateTag(string personAmtId, string mediaAmtId, double x, double y, double width, double height)
        {
            AddTag(personAmtId, mediaAmtId, x, y, width, height);
        }
    }
}
