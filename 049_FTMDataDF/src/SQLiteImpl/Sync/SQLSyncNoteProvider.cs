/*
 * Maps local note ids to online note ids in the Sync_Note table. A note row is keyed by owner id,
 * owner type and a research-note flag that is stored as 1 or 0. Every public method runs its SQL
 * through the base class's synchronous queue and gets its prepared commands from the base class.
 * Any failure inside that work is rethrown as DataIsNotAvailableException. The owner-keyed lookups
 * and updates match rows on the same three columns, so callers must pass the same ownerType and
 * isResearchNote values they used in AddNote.
 */
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;
using System;
using System.Data.SQLite;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// Supplies only the table name and the note-specific SQL; id lookups, deletes, date clamping
    /// and template state come from SQLSyncProvider.
    /// </summary>
    internal class SQLSyncNoteProvider : SQLSyncProvider, ISyncNoteProvider
    {
        public SQLSyncNoteProvider(IDatabaseQueue dbQueue)
            : base(dbQueue)
        {
        }

        /// <summary>
        /// Every inherited query formats or concatenates this name, so all base-class operations on
        /// this provider act on Sync_Note.
        /// </summary>
        public override string TableName
        {
            get { return "Sync_Note"; }
        }

        public void DeleteNoteByAmtId(string amtId)
        {
            // The base helper replaces {0} with TableName and binds amtId to the single
            // placeholder; every row with that AmtId is removed.
            DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtId = ?");
        }

        public void DeleteNoteBy(long ownerId, int ownerType = 0, bool isResearchNote = false)
        {
            // Placeholders are positional, so the array order must match the WHERE clause:
            // ownerId, then ownerType, then the flag as 1 or 0. With the defaults, DeleteNoteBy(7)
            // deletes rows where OwnerId = 7, OwnerType = 0 and IsResearchNote = 0.
            DeleteItemByValues(new object[]{ ownerId, ownerType, isResearchNote ? 1 : 0 }, "DELETE FROM {0} WHERE OwnerId = ? AND OwnerType = ? AND IsResearchNote = ?");
        }

        public Note GetNote(long ownerId, int ownerType = 0, bool isResearchNote = false)
        {
            // The result stays null if the connection is null or no row matches.
            Note note = null;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // There is no ORDER BY, so if several rows share the owner key, the one the
                    // reader yields first is returned.
                    var queryGetNoteID = "SELECT FtmId, AmtId FROM " + TableName + " WHERE OwnerId = ? AND OwnerType = ? AND IsResearchNote = ?";
                    var selectCmd = GetSQLiteCommand(queryGetNoteID);
                    selectCmd.Parameters.Add(new SQLiteParameter {Value = ownerId});
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = ownerType});
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = isResearchNote ? 1 : 0 });
                    using (var sqlReader = selectCmd.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            // Columns are read by position in SELECT order: FtmId at 0, AmtId at
                            // 1.
                            note = new Note
                            {
                                FtmID = sqlReader.GetString(0),
                                AmtID = sqlReader.GetString(1),
                            };
                        }
                    }
                });
            }
            catch (Exception e)
            {
                // Wrapping keeps callers to a single exception type; the original error is kept as
                // the inner exception.
                throw new DataIsNotAvailableException("", e);
            }

            return note;
        }

        /// <summary>
        /// Returns true in two cases: a row for this owner already holds amtId, in which case
        /// nothing is written, or at least one row for the owner was rewritten with the new ids. It
        /// returns false when the owner has no row at all. For example, if owner 5 has a row with
        /// AmtId "x" and the call passes "y", the check finds nothing, the UPDATE rewrites that
        /// row, and the result is true.
        /// </summary>
        public bool UpdateNoteWithBadAmtId(long ownerId, int ownerType, bool isResearchNote, string amtId, string ftmId)
        {
            bool updated = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var queryCheckNote = "SELECT * FROM " + TableName + " WHERE OwnerId = ? AND OwnerType = ? AND IsResearchNote = ? AND AmtId = ?";
                    var selectCmd = GetSQLiteCommand(queryCheckNote);
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = ownerId });
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = ownerType });
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = isResearchNote ? 1 : 0 });
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = amtId });

                    using (var sqliteReader = selectCmd.ExecuteReader())
                    {
                        // Only the presence of a row matters here; the selected columns are never
                        // read.
                        updated = sqliteReader.HasRows;
                    }

                    if (!updated)
                    {
                        // AmtId != ? excludes rows that already hold amtId. Under SQL comparison
                        // rules, a row whose AmtId is NULL is excluded as well.
                        var queryUpdateNote = "UPDATE " + TableName + " SET AmtId = ?, FtmId = ? WHERE OwnerId = ? AND OwnerType = ? AND IsResearchNote = ? AND AmtId != ?";
                        selectCmd = GetSQLiteCommand(queryUpdateNote);
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = ftmId });
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = ownerId });
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = ownerType });
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = isResearchNote ? 1 : 0 });
                        selectCmd.Parameters.Add(new SQLiteParameter { Value = amtId });

                        // ExecuteNonQuery returns the number of rows changed, so any positive
                        // count means the mapping was corrected.
                        updated = selectCmd.ExecuteNonQuery() > 0;
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return updated;
        }

        /// <summary>
        /// Rewrites the online id of every row with this FtmId; it returns false when no row has
        /// that FtmId.
        /// </summary>
        public bool ChangeNoteAmtId(string ftmId, string amtId)
        {
            bool updated = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var queryGetFtmID = "UPDATE " + TableName + " SET AmtId = ? WHERE FtmId = ?";
                    var selectCmd = GetSQLiteCommand(queryGetFtmID);
                    selectCmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                    selectCmd.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    updated = selectCmd.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return updated;
        }

        public void AddNote(string amtId,
                            string ftmId,
                            long ownerId,
                            int ownerType,
                            bool isResearchNote,
                            bool isPrivate,
                            DateTime createDate,
                            DateTime modifyDate)
        {
            // Both ids are checked before any database work, so blank input never reaches the
            // queue.
            if (string.IsNullOrWhiteSpace(ftmId)) throw new ArgumentException("'ftmId' is null or empty");
            if (string.IsNullOrWhiteSpace(amtId)) throw new ArgumentException("'amtId' is null or empty");

            // The dates are value parameters, so the clamping changes only the copies bound to the
            // INSERT below.
            VerifyDates(ref createDate, ref modifyDate);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // The eight placeholders are positional and line up with the eight
                    // Parameters.Add calls in column order; reordering either side would store
                    // values in the wrong columns.
                    var queryInsert = "INSERT INTO " + TableName + " (FtmId, AmtId, OwnerId, OwnerType, IsResearchNote, IsPrivate, CreateDate, ModifyDate) VALUES( ?, ?, ?, ?, ?, ?, ?, ?)";
                    var insertCmd = GetSQLiteCommand(queryInsert);
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = ftmId });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = ownerId });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = ownerType });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = isResearchNote ? 1 : 0 });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = isPrivate ? 1 : 0 });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = createDate });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = modifyDate });

                    insertCmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }
    }
}
