/*
 * Reads and writes rows of the Sync_Artifact table, each pairing an FtmId with an AmtId and a
 * size, plus optional media columns for a wid, caption, date, description, width and height. Every
 * operation runs through the base ExecuteCommandSync, does nothing when handed a null connection,
 * and rethrows failures wrapped in DataIsNotAvailableException. The basic add, list and FtmId
 * rename touch only the original columns. The media overloads and lookups go through
 * ExecuteMediaCommand or ReadFirst, which first call EnsureMediaColumns so a table lacking those
 * columns gains them before the statement runs. Media SQL binds values positionally, so argument
 * order must match the ? placeholders.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncArtifactProvider : SQLSyncProvider, ISyncArtifactProvider
    {
        public SQLSyncArtifactProvider(IDatabaseQueue dbQueue) : base(dbQueue) { }
        public override string TableName => "Sync_Artifact";

        public void AddArtifact(string ftmId, string amtId, long size, DateTime createDate, DateTime modifyDate)
        {     
            // Both dates pass by reference through the base VerifyDates, so the bound values are
            // whatever it leaves in them.
            VerifyDates(ref createDate, ref modifyDate);
            try
            {
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    // A null connection makes the call a silent no-op: nothing is inserted and no
                    // exception is raised.
                    if (conn == null)
                        return;
                    // Uses named parameters and lists only the five original columns, leaving the
                    // media columns out of the INSERT.
                    string sql = $"INSERT INTO {TableName} (FtmId, AmtId, Size, CreateDate, ModifyDate) VALUES( @ftmId, @amtId, @size, @createDate, @modifyDate );";
                    var cmd = GetSQLiteCommand(sql);

                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    cmd.Parameters.Add(new SQLiteParameter("@size", size));
                    cmd.Parameters.Add(new SQLiteParameter("@createDate", createDate));
                    cmd.Parameters.Add(new SQLiteParameter("@modifyDate", modifyDate));
                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        public List<Artifact> GetAllArtifacts()
        {
            List<Artifact> res = new List<Artifact>();
            try
            {
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    if (conn == null)
                        return;
                    // Columns are read by position, 0 FtmId, 1 AmtID and 2 Size, matching the
                    // GetString, GetString and GetInt64 calls below; media fields of each Artifact
                    // keep their defaults.
                    var sql = $"SELECT FtmId, AmtID, Size FROM {TableName}";
                    using (var reader = GetSQLiteCommand(sql).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            res.Add(new Artifact
                            {
                                FtmId = reader.GetString(0),
                                AmtId = reader.GetString(1),
                                Size = reader.GetInt64(2)
                            });
                        }
                    }
                });
                // The list is filled inside the delegate, so a null connection returns it empty.
                return res;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        public bool UpdateArtifactFtmId(string currentFtmId, string newFtmId)
        {
            try
            {
                int res = 0;
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    if (conn == null)
                        return;
                    // The placeholders bind in the order the parameters are added: newFtmId for
                    // SET, then currentFtmId for WHERE. Swapping the Add calls would reverse the
                    // rename.
                    var sql = $"UPDATE {TableName} SET FtmId = ? WHERE FtmId = ?";
                    var cmd = GetSQLiteCommand(sql);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = newFtmId });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = currentFtmId });
                    res = cmd.ExecuteNonQuery();
                });
                // Returns true when at least one row changed; an unknown currentFtmId or a null
                // connection leaves res at 0 and returns false.
                return res > 0;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        public void DeleteArtifact(string amtId)
        {
            // The template keeps a {0} slot and one positional parameter for amtId; filling it in
            // and running it is left to the base DeleteItemByValue.
            DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtId = ?");
        }

        private bool _mediaColumnsChecked;

        /// <summary>
        /// The media data columns; tree files made before them get them on first use.
        /// </summary>
        private void EnsureMediaColumns(SQLiteConnection conn)
        {
            if (_mediaColumnsChecked)
            {
                return;
            }
            // Compares names without regard to case, as SQLite does for column names, so an
            // existing "ftmwid" counts as FtmWid.
            var existing = new System.Collections.Generic.HashSet<string>(StringComparer.OrdinalIgnoreCase);
            using (var info = new SQLiteCommand("PRAGMA table_info([" + TableName + "])", conn))
            using (var reader = info.ExecuteReader())
            {
                while (reader.Read())
                {
                    existing.Add(reader["name"] as string);
                }
            }
            foreach (var column in new[] { "FtmWid integer", "FtmFileCaption nvarchar(1000)", "FtmFileDescription nvarchar(1000)", "FtmFileDate nvarchar(100)", "AmtWidth integer", "AmtHeight integer" })
            {
                // The column name is the text before the first space, e.g. "AmtWidth integer"
                // gives "AmtWidth"; only absent columns are added, so repeating the check adds
                // nothing twice.
                if (!existing.Contains(column.Split(' ')[0]))
                {
                    using (var alter = new SQLiteCommand("ALTER TABLE [" + TableName + "] ADD COLUMN " + column, conn))
                    {
                        alter.ExecuteNonQuery();
                    }
                }
            }
            // Set only after every ALTER succeeded; if one throws, the flag stays false and the
            // next call checks again, skipping columns already added.
            _mediaColumnsChecked = true;
        }

        private void ExecuteMediaCommand(string sql, params object[] values)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    // Columns are ensured on the same connection just before the command is built,
                    // so the statement may reference them on any table.
                    EnsureMediaColumns(conn);
                    var cmd = GetSQLiteCommand(sql);
                    foreach (var value in values)
                    {
                        // Each value fills the next ? in order, and null, including an empty
                        // long?, becomes DBNull; e.g. a null wid stores SQL NULL in FtmWid.
                        cmd.Parameters.Add(new SQLiteParameter { Value = value ?? DBNull.Value });
                    }
                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        public void AddArtifact(string ftmId, string amtId, long size, long? wid, string caption, string date, string description, long? amtWidth, long? amtHeight, DateTime createDate, DateTime modifyDate)
        {
            VerifyDates(ref createDate, ref modifyDate);
            // Eleven placeholders and eleven values: caption, date and description must stay in
            // the same order as FtmFileCaption, FtmFileDate and FtmFileDescription in the column
            // list.
            ExecuteMediaCommand($"INSERT INTO {TableName} (FtmId, AmtId, Size, FtmWid, FtmFileCaption, FtmFileDate, FtmFileDescription, AmtWidth, AmtHeight, CreateDate, ModifyDate) VALUES (?, ?, ?, ?, ?, ?, ?, ?, ?, ?, ?)",
                ftmId, amtId, size, wid, caption, date, description, amtWidth, amtHeight, createDate, modifyDate);
        }

        public void UpdateArtifactAmtIDForClientID(string ftmId, string amtId, long size, long? wid, string caption, string date, string description, long? amtWidth, long? amtHeight, DateTime createDate, DateTime modifyDate)
        {
            VerifyDates(ref createDate, ref modifyDate);
            // ftmId is passed last because it fills the WHERE placeholder after the ten SET
            // values; every row with that FtmId is overwritten, and no match changes nothing
            // without error.
            ExecuteMediaCommand($"UPDATE {TableName} SET AmtId = ?, Size = ?, FtmWid = ?, FtmFileCaption = ?, FtmFileDate = ?, FtmFileDescription = ?, AmtWidth = ?, AmtHeight = ?, CreateDate = ?, ModifyDate = ? WHERE FtmId = ?",
                amtId, size, wid, caption, date, description, amtWidth, amtHeight, createDate, modifyDate, ftmId);
        }

        public void UpdateArtifactDataUsingAMTID(string amtId, string caption, string date, string description, long? wid)
        {
            // ModifyDate comes from DateTime.UtcNow instead of a caller value, and VerifyDates is
            // not called; amtId goes last for the WHERE clause.
            ExecuteMediaCommand($"UPDATE {TableName} SET FtmFileCaption = ?, FtmFileDate = ?, FtmFileDescription = ?, FtmWid = ?, ModifyDate = ? WHERE AmtId = ?",
                caption, date, description, wid, DateTime.UtcNow, amtId);
        }

        public void UpdateArtifactDataByAmtIDWithHeightAndHeight(string amtId, long width, long height)
        {
            ExecuteMediaCommand($"UPDATE {TableName} SET AmtWidth = ?, AmtHeight = ? WHERE AmtId = ?", width, height, amtId);
        }

        private T ReadFirst<T>(string sql, object value, Func<SQLiteDataReader, T> read)
        {
            // Stays default(T) when the connection is null or no row matches, so callers receive
            // null for reference or nullable results.
            T result = default(T);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    EnsureMediaColumns(conn);
                    var cmd = GetSQLiteCommand(sql);
                    cmd.Parameters.Add(new SQLiteParameter { Value = value });
                    using (var reader = cmd.ExecuteReader())
                    {
                        // Only the first row is read even if several match; without ORDER BY,
                        // SQLite decides which row that is.
                        if (reader.Read())
                        {
                            result = read(reader);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
            return result;
        }

        private static long? ReadLong(SQLiteDataReader reader, int index)
        {
            // Keeps SQL NULL distinct from 0 by returning an empty long?.
            return reader.IsDBNull(index) ? (long?)null : reader.GetInt64(index);
        }

        private static string ReadString(SQLiteDataReader reader, int index)
        {
            // Goes through GetValue and ToString, so a non-text value comes back in string form;
            // e.g. an integer 42 becomes "42".
            return reader.IsDBNull(index) ? null : reader.GetValue(index).ToString();
        }

        public Artifact GetArtifactsByAmtID(string amtId)
        {
            // Size falls back to 0 when the column is NULL, and the date columns are not selected.
            return ReadFirst($"SELECT FtmId, AmtId, Size, FtmWid, FtmFileCaption, FtmFileDescription, FtmFileDate, AmtWidth, AmtHeight FROM {TableName} WHERE AmtId = ?", amtId,
                reader => new Artifact
                {
                    FtmId = ReadString(reader, 0),
                    AmtId = ReadString(reader, 1),
                    Size = ReadLong(reader, 2) ?? 0,
                    FtmWid = ReadLong(reader, 3),
                    FtmFileCaption = ReadString(reader, 4),
                    FtmFileDescription = ReadString(reader, 5),
                    FtmFileDate = ReadString(reader, 6),
                    AmtWidth = ReadLong(reader, 7),
                    AmtHeight = ReadLong(reader, 8)
                });
        }

        public long? GetArtifactWatermarkIDByFtmID(string ftmId)
        {
            // A null result means either no row with that FtmId or a row whose FtmWid is NULL; the
            // two cases cannot be told apart.
            return ReadFirst($"SELECT FtmWid FROM {TableName} WHERE FtmId = ?", ftmId, reader => ReadLong(reader, 0));
        }

        public Tuple<string, long?, string> GetItemFtmIdWithWID(string amtId)
        {
            // Returns a null tuple when nothing matches; otherwise FtmId, FtmWid and
            // FtmFileCaption, with NULL columns as null items.
            return ReadFirst($"SELECT FtmId, FtmWid, FtmFileCaption FROM {TableName} WHERE AmtId = ?", amtId,
                reader => Tuple.Create(ReadString(reader, 0), ReadLong(reader, 1), ReadString(reader, 2)));
        }
    }
}
