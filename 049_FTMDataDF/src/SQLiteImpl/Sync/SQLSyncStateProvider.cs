/*
 * Keeps the tree's sync state in the Sync_State table. Rows with a positive Id hold the live
 * state, and a row with Id -1 holds a restore entry. GetState(false), UpdateState, GetFtmId,
 * DeleteState, ResetSyncState and Exists all filter on Id > 0, so they leave the restore entry
 * alone. GetState(true), UpdateForSyncFilesRestore and RemoveRestoreStateEntry are the methods
 * that work with Id -1. ClearMappings empties every table whose name starts with Sync_, plus the
 * media tag table when it exists.
 */
using System;
using System.Data;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using System.Collections.Generic;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// SyncStateProvider for SQLite database
    /// </summary>
    internal class SQLSyncStateProvider : SQLSyncProvider, ISyncStateProvider
    {
        /// <summary>
        /// Creates new instance of SQLite SyncStateProvider
        /// </summary>
        /// <param name="dbQueue">Database queue to be used by the new provider</param>
        public SQLSyncStateProvider(IDatabaseQueue dbQueue) :
            base(dbQueue)
        { }

        /// <see cref="SQLSyncProvider.TableName"/>
        public override string TableName { get { return "Sync_State"; } }

        /// <see cref="ISyncStateProvider.AddState"/>
        public void AddState(State state)
        {
            if (state == null) { throw new ArgumentNullException("state"); }

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Sixteen positional parameters bind in the order they are added below, and
                    // that order has to match this column list; Id is not set here.
                    string commandText = "INSERT INTO " + TableName + 
                        " (FileId, FtmId, TreeId,TreeName, TreeRights, LocaleId, TreeModified, SyncStatus, SyncType, SyncStart, SyncEnd,"
                        + " LastSync, ErrorCode, ErrorMessage, IsSyncing, HintsSyncState) VALUES(?,?,?,?,?,?,?,?,?,?,?,?,?,?,?,?);";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    command.Parameters.Add(new SQLiteParameter() { Value = state.FileId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.FtmId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeName });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeRights });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.LocaleId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeModified });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncStatus });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncType });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncStart });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncEnd });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.LastSync });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.ErrorCode });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.ErrorMessage });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.IsSyncing });
                    command.Parameters.Add(new SQLiteParameter { Value = state.HintsSyncState });

                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.GetState"/>
        public State GetState(bool getRestoreEntry = false)
        {
            // Stays null when no row matches or the connection is null.
            State state = null;

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // getRestoreEntry selects the Id -1 restore row, otherwise a row with a
                    // positive Id. Only the first row read is parsed.
                    string commandText = getRestoreEntry ? "SELECT * FROM " + TableName + " WHERE Id = -1" : "SELECT * FROM " + TableName + " WHERE Id > 0";
                    using (SQLiteDataReader reader = GetSQLiteCommand(commandText).ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            state = ParseReader(reader);
                        }
                    }
                });
                return state;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.UpdateState"/>
        public void UpdateState(State state)
        {
            if (state == null) { throw new ArgumentNullException("state"); }

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // WHERE Id > 0 updates every live row rather than a single Id, and the
                    // parameter order must match the SET list.
                    string commandText = "UPDATE " + TableName + " SET FileId = ?, FtmId = ?, TreeId = ?,TreeName = ?, TreeRights = ?, LocaleId = ?, "
                                         + "TreeModified = ?, SyncStatus = ?, SyncType = ?, SyncStart = ?, SyncEnd = ?, LastSync = ?, ErrorCode = ?,"
                                         + " ErrorMessage = ?, IsSyncing = ?, HintsSyncState = ? WHERE Id > 0";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    command.Parameters.Add(new SQLiteParameter() { Value = state.FileId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.FtmId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeName });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeRights });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.LocaleId });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.TreeModified });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncStatus });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncType });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncStart });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.SyncEnd });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.LastSync });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.ErrorCode });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.ErrorMessage });
                    command.Parameters.Add(new SQLiteParameter() { Value = state.IsSyncing });
                    command.Parameters.Add(new SQLiteParameter { Value = state.HintsSyncState });

                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.GetFtmId"/>
        public Guid? GetFtmId()
        {
            Guid ftmId = Guid.Empty;

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "SELECT FtmId FROM " + TableName + " WHERE Id > 0";
                    object objectRes = GetSQLiteCommand(commandText).ExecuteScalar();
                    if (objectRes != null && !DBNull.Value.Equals(objectRes))
                    {
                        // When the text is not a GUID, TryParse sets ftmId to Guid.Empty, which
                        // the return below turns into null.
                        Guid.TryParse(objectRes.ToString(), out ftmId);
                    }
                });
                return ftmId != Guid.Empty ? (Guid?)ftmId : null;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.DeleteState"/>
        public void DeleteState()
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Removes the live state rows but keeps the Id -1 restore entry.
                    string commandText = "DELETE FROM " + TableName + " WHERE Id > 0";
                    GetSQLiteCommand(commandText).ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.ResetSyncState"/>
        public void ResetSyncState()
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Clears only the IsSyncing flag of the live rows; all other fields stay as
                    // they are.
                    string commandText = "UPDATE " + TableName + " SET IsSyncing = ? WHERE Id > 0";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    command.Parameters.Add(new SQLiteParameter() { Value = false });

                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncStateProvider.Exists"/>
        public bool Exists()
        {
            try
            {
                int count = 0;
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "SELECT COUNT(*) FROM " + TableName + " WHERE Id > 0";
                    object objectRes = GetSQLiteCommand(commandText).ExecuteScalar();
                    if (objectRes != null && !DBNull.Value.Equals(objectRes))
                    {
                        count = Utils.IntegralUnboxing.ToInt32(objectRes);
                    }
                });
                // COUNT(*) always returns one row, so count stays 0 only when no live row exists
                // or the connection is null.
                return count > 0;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Turns the live state into the restore entry. It drops any old Id -1 row, then, if a live
        /// row can be read, gives the rows Id -1 and the new FtmId. It returns true when no live
        /// row exists, and false on any exception, which is swallowed instead of wrapped.
        /// </summary>
        public bool UpdateForSyncFilesRestore(Guid newFtmId)
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // The old restore entry is deleted first, so the update below, which has no
                    // filter, does not rewrite it together with the live row.
                    string commandText = "delete from " + TableName + " where Id = -1;";
                    GetSQLiteCommand(commandText).ExecuteNonQuery();
                    using (var reader = GetSQLiteCommand("select * from " + TableName + " where Id > 0;").ExecuteReader())
                    {
                        if (reader != null)
                        {
                            if (reader.HasRows)
                            {
                                if (reader.Read())
                                {
                                    // The value read (LastSync) is thrown away. If column 12 cannot
                                    // be read as a DateTime this throws, and the method returns
                                    // false before any update.
                                    reader.GetDateTime(12);
                                    // The reader is closed before the update, so the select is no
                                    // longer active on the connection when the write runs.
                                    reader.Close();
                                    // With no WHERE clause, every row still in the table gets Id
                                    // -1 and the new FtmId. The GUID goes into the SQL text in its
                                    // default hyphenated ToString form, which GetFtmId can parse
                                    // back.
                                    GetSQLiteCommand("update " + TableName + " set Id = -1, FtmId = '" + newFtmId.ToString() + "'")
                                            .ExecuteNonQuery();
                                }
                            }
                        }
                    }
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <summary>
        /// Deletes only the Id -1 row, and returns false instead of throwing when that fails.
        /// </summary>
        public bool RemoveRestoreStateEntry()
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "delete from " + TableName + " where Id = -1;";
                    GetSQLiteCommand(commandText).ExecuteNonQuery();
                });
                return true;
            }
            catch (Exception)
            {
                return false;
            }
        }

        /// <see cref="ISyncStateProvider.ClearMappings"/>
        public void ClearMappings()
        {
            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    var tableNames = new List<string>();
                    // The $ escapes the underscore, so only names that start with a literal
                    // "Sync_" match, while an unescaped _ would match any single character.
                    // SQLite's LIKE ignores ASCII case by default. Sync_State itself matches, so
                    // this table's live and restore rows are cleared too.
                    string getSyncTablesCommand = "SELECT name FROM sqlite_master WHERE type='table' and name LIKE 'Sync$_%' ESCAPE '$'";
                    using (var syncTablesReader = GetSQLiteCommand(getSyncTablesCommand).ExecuteReader())
                    {
                        if (syncTablesReader.Read())
                        {
                            do
                            {
                                tableNames.Add(syncTablesReader.GetString(0));
                            } while (syncTablesReader.Read());
                        }
                    }
                    // The media tags' table (made on first write, no Sync_ table) is emptied with them.
                    var tagTable = GetSQLiteCommand("SELECT name FROM sqlite_master WHERE type='table' and name = ?");
                    tagTable.Parameters.Add(new SQLiteParameter { Value = SQLSyncMediaTagProvider.MediaTagTableName });
                    // ExecuteScalar returns null when no table of that name exists, so the name is
                    // added only when the table is present.
                    if (tagTable.ExecuteScalar() != null)
                        tableNames.Add(SQLSyncMediaTagProvider.MediaTagTableName);

                    var personTableName = string.Empty;
                    foreach (var tableName in tableNames)
                    {
                        // The name is lowered before the comparison, so sync_person in any casing
                        // is held back and deleted after the other tables.
                        if (tableName.ToLowerInvariant().Equals("sync_person"))//NOTE: Person table should be deleted the last
                        {
                            personTableName = tableName;
                        }
                        else
                        {
                            // The table name is written as a quoted literal with its single quotes
                            // doubled, so a quote inside a name cannot end the literal early.
                            string commandText = "Delete from '" + tableName.Replace("'", "''") + "';";
                            GetSQLiteCommand(commandText).ExecuteNonQuery();
                        }
                    }

                    if (!String.IsNullOrEmpty(personTableName))
                    {
                        string commandText = "Delete from '" + personTableName.Replace("'", "''") + "';";
                        GetSQLiteCommand(commandText).ExecuteNonQuery();
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Reads by ordinal: column 0 is skipped, and columns 1 to 16 follow the INSERT column
        /// order, so SELECT * depends on the table's column layout matching it. A NULL in any of
        /// these columns makes its typed getter throw, and the caller then gets
        /// DataIsNotAvailableException.
        /// </summary>
        private State ParseReader(SQLiteDataReader reader)
        {
            return new State
            {
                FileId = reader.GetGuid(1),
                FtmId = reader.GetGuid(2),
                TreeId = reader.GetInt32(3),
                TreeName = reader.GetString(4),
                TreeRights = reader.GetInt32(5),
                LocaleId = reader.GetInt32(6),
                TreeModified = reader.GetDateTime(7),
                SyncStatus = reader.GetInt32(8),
                SyncType = reader.GetInt32(9),
                SyncStart = reader.GetDateTime(10),
                SyncEnd = reader.GetDateTime(11),
                LastSync = reader.GetDateTime(12),
                ErrorCode = reader.GetInt32(13),
                ErrorMessage = reader.GetString(14),
                IsSyncing = reader.GetBoolean(15),
                HintsSyncState = reader.GetInt32(16),
            };
        }
    }
}
