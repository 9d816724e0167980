/*
 * Keeps a two-way map between fact ids in two id spaces (FtmId and AmtId) in the Sync_Fact table,
 * where each row also records the owning person's id. Each query is built as a SQLite command and
 * run through the base class's ExecuteCommandSync or ExecuteCommandAsync. The callback returns
 * early on a null connection, and any exception raised inside is rethrown as
 * DataIsNotAvailableException. Lookups that return Fact objects share BaseSelectQuery and
 * ReadFact, so their column order must stay in step. A temporary OwnerId index is tracked in one
 * field, which CreateTemporaryIndexForOwnerId sets and DeleteOwnerIndex clears;
 * DropTemporaryIndexForOwnerId only forgets the name.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;

// ReSharper disable CommentTypo

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncFactProvider : SQLSyncProvider, ISyncFactProvider, ISQLDisposable
    {
        #region fields & properties

        /// <summary>
        /// The {0} placeholder receives TableName through string.Format. The column order here is
        /// what ReadFact reads by ordinal 0, 1 and 2. The trailing space lets a WHERE clause be
        /// appended directly.
        /// </summary>
        private readonly string BaseSelectQuery = "SELECT FtmId, AmtId, OwnerId FROM {0} ";
        /// <summary>
        /// Holds the name returned by CreateIndexForColumn. Null means no index is tracked, so a
        /// repeated create or delete call does nothing.
        /// </summary>
        private string _tmpIndexNameForOwnerIdColumn;
        public override string TableName => "Sync_Fact";

        #endregion

        #region ctor's

        public SQLSyncFactProvider(IDatabaseQueue databaseQueue) : base(databaseQueue) { }

        #endregion

        #region IFtmIdMapOperations

        /// <summary>
        /// These id lookups delegate to the base class's generic lookups against this table.
        /// </summary>
        public string GetFactAmtId(string ftmId)
        {
            return GetItemAmtId(ftmId);
        }

        public async Task<string> GetFactAmtIdAsync(string ftmId)
        {
            return await GetItemAmtIdAsync(ftmId);
        }

        public string GetFactFtmId(string amtId)
        {
            return GetItemFtmId(amtId);
        }

        #endregion

        #region ISyncFactProvider

        /// <summary>
        /// Returns null rather than an empty list when the owner has no facts or the connection is
        /// null, so callers must check for null.
        /// </summary>
        public List<Fact> GetFactsForOwner(long ownerId)
        {
            List<Fact> res = null;
            
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    res = GetFactsForOwnerAsyncImpl(conn, ownerId);
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

            return res;
        }

        /// <summary>
        /// Runs the same query through ExecuteCommandAsync. The result is assigned inside the
        /// callback and returned only after the await completes.
        /// </summary>
        public async Task<List<Fact>> GetFactsForOwnerAsync(long ownerId)
        {
            List<Fact> res = null;

            try
            {
                await ExecuteCommandAsync(conn =>
                {
                    if (conn == null)
                        return;

                    res = GetFactsForOwnerAsyncImpl(conn, ownerId);
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

            return res;
        }

        /// <summary>
        /// The body is synchronous despite its name, and both the sync and async wrappers call it
        /// with a connection they already hold. The first Read chooses between returning null and
        /// creating a list. The do-while then adds the row already positioned before it advances,
        /// so no row is skipped.
        /// </summary>
        private List<Fact> GetFactsForOwnerAsyncImpl(SQLiteConnection conn, long ownerId)
        {
            List<Fact> res = null;
            // For this table the command text becomes "SELECT FtmId, AmtId, OwnerId FROM Sync_Fact
            // WHERE OwnerId = ?", and the ? is bound to ownerId below.
            var cmdText = string.Format(BaseSelectQuery, TableName) + @"WHERE OwnerId = ?";

            var cmd = GetSQLiteCommand(cmdText);
            var par = new SQLiteParameter { Value = ownerId };
            cmd.Parameters.Add(par);

            using (var reader = cmd.ExecuteReader())
            {
                if (!reader.Read()) return res;

                res = new List<Fact>();

                do
                {
                    res.Add(ReadFact(reader));
                } while (reader.Read());
            }

            return res;
        }

        /// <summary>
        /// Collects the AmtIds of rows whose FtmId starts with the numeric fact id followed by an
        /// underscore. For example, 12 matches "12_3" but not "123_1". Returns null when no row
        /// matches.
        /// </summary>
        public List<string> GetFactAmtIdByFtmFactId(int ftmFactId)
        {
            List<string> res = null;
            
            try
            {
                ExecuteCommandSync(conn => 
                {
                    if (conn == null)
                        return;

                    // The backslash escape makes the underscore a literal character in LIKE.
                    // Without it, "_" would match any single character, and 12 would also match
                    // "123". The trailing % matches any suffix.
                    using (var cmd = new SQLiteCommand(
                        $"select amtid from [{TableName}] where ftmid like '{ftmFactId}\\_%' escape '\\'",
                        conn))
                    {
                        var par = new SQLiteParameter { Value = ftmFactId };
                        cmd.Parameters.Add(par);

                        using (var reader = cmd.ExecuteReader())
                        {
                            if (!reader.Read()) return;

                            res = new List<string>();

                            do
                            {
                                res.Add(reader.GetString(0));
                            } while (reader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

            return res;
        }

        /// <summary>
        /// Each delete hands the base class's DeleteItemByValue a statement template with a {0}
        /// table placeholder and a single ? together with the value for it.
        /// </summary>
        public void DeleteFactByFtmID(string ftmID)
        {
            DeleteItemByValue(ftmID, "DELETE FROM {0} WHERE FtmID = ?");
        }

        public void DeleteFactByAmtID(string amtID)
        {
            DeleteItemByValue(amtID, "DELETE FROM {0} WHERE AmtId = ?");
        }

        public void DeleteFactByFactID(long factId)
        {
            DeleteItemByValue(factId, "DELETE FROM {0} WHERE Id = ?");
        }

        public void DeleteFactsForPerson(long ownerId)
        {
            DeleteItemByValue(ownerId, "DELETE FROM {0} WHERE OwnerId = ?");
        }

        /// <summary>
        /// Returns the first matching row or null. If several rows share the AmtId, which one comes
        /// back depends on SQLite's scan order.
        /// </summary>
        public Fact GetFactForAmtId(string amtId)
        {
            return GetFactForValue(amtId, "WHERE AmtId = ?");
        }

        #endregion

        #region public methods

        /// <summary>
        /// Rewrites a row whose AmtId matches but whose FtmId differs, replacing its FtmId, owner
        /// and both dates. Returns true only if at least one row changed. False means no row has
        /// that AmtId, the matching rows already carry this FtmId, or the connection was null.
        /// </summary>
        public bool UpdateFactWithBadFtmId(string ftmId, string amtId, long personId, DateTime newCreateDate, DateTime newModifyDate)
        {
            var updated = false;

            // VerifyDates takes both dates by ref, so the values bound below are whatever it
            // leaves in them.
            VerifyDates(ref newCreateDate, ref newModifyDate);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // @amtId serves as both the SET value and the WHERE filter, so the AmtId
                    // itself never changes. @ftmId is likewise both the new value and the
                    // exclusion test.
                    var cmdText = "UPDATE " + TableName + @" SET AmtId = @amtId, FtmId = @ftmId, OwnerId = @ownerId, CreateDate = @newCreateDate, ModifyDate = @newModifyDate WHERE AmtId = @amtId AND FtmId != @ftmId";

                    var cmd = GetSQLiteCommand(cmdText);
                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    cmd.Parameters.Add(new SQLiteParameter("@ownerId", personId));
                    cmd.Parameters.Add(new SQLiteParameter("@newCreateDate", newCreateDate));
                    cmd.Parameters.Add(new SQLiteParameter("@newModifyDate", newModifyDate));

                    updated = cmd.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

            return updated;
        }

        /// <summary>
        /// Both ids are checked before any database work, so blank input throws ArgumentException
        /// directly instead of being wrapped in DataIsNotAvailableException.
        /// </summary>
        public void AddFact(string ftmId, string amtId, long ownerId, DateTime createDate, DateTime modifyDate)
        {
            if (string.IsNullOrWhiteSpace(ftmId))
                throw new ArgumentException("'ftmId' is null or empty");

            if (string.IsNullOrWhiteSpace(amtId))
                throw new ArgumentException("'amtId' is null or empty");

            VerifyDates(ref createDate, ref modifyDate);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = "INSERT INTO " + TableName + @" (FtmId, AmtId, OwnerId, CreateDate, ModifyDate) VALUES( ?, ?, ?, ?, ? )";

                    var cmd = GetSQLiteCommand(cmdText);
                    cmd.Parameters.Add(new SQLiteParameter { Value = ftmId });
                    cmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                    cmd.Parameters.Add(new SQLiteParameter { Value = ownerId });
                    cmd.Parameters.Add(new SQLiteParameter { Value = createDate });
                    cmd.Parameters.Add(new SQLiteParameter { Value = modifyDate });

                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Does nothing while an index name is held, so only one temporary index exists at a time.
        /// The name is written inside the callback for later deletion.
        /// </summary>
        public void CreateTemporaryIndexForOwnerId()
        {
            if (_tmpIndexNameForOwnerIdColumn != null)
                return;

            ExecuteCommandSync(conn =>
            {
                _tmpIndexNameForOwnerIdColumn = CreateIndexForColumn(conn, "OwnerId");
            });
        }

        /// <summary>
        /// Drops the tracked index on a queued connection and clears the stored name through
        /// DeleteOwnerIndex. Does nothing when no index is tracked.
        /// </summary>
        public void DeleteTemporaryIndexForOwnerId()
        {
            if (_tmpIndexNameForOwnerIdColumn == null)
                return;

            ExecuteCommandSync(conn =>
            {
                DeleteOwnerIndex(conn);
            });
        }

        /// <summary>
        /// Only forgets the index name; the index stays in the database. Later Delete or Dispose
        /// calls then skip it because the field is null.
        /// </summary>
        public void DropTemporaryIndexForOwnerId()
        {
            _tmpIndexNameForOwnerIdColumn = null;
        }

        #endregion // public methods

        #region private stuff

        /// <summary>
        /// whereSubquery must contain exactly one ? placeholder, which is bound to value. A blank
        /// clause throws before the try block, so that ArgumentException is not wrapped.
        /// </summary>
        private Fact GetFactForValue(object value, string whereSubquery)
        {
            if (string.IsNullOrWhiteSpace(whereSubquery))
                throw new ArgumentException("'whereSubquery' is null or empty");

            Fact fact = null;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = string.Format(BaseSelectQuery, TableName) + whereSubquery;

                    var cmd = GetSQLiteCommand(cmdText);
                    var par = new SQLiteParameter { Value = value };
                    cmd.Parameters.Add(par);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            fact = ReadFact(reader);
                    }
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

            return fact;
        }

        /// <summary>
        /// Reads columns by ordinal, so the row must come from BaseSelectQuery. GetString throws on
        /// a NULL FtmId or AmtId, and callers rethrow that as DataIsNotAvailableException.
        /// </summary>
        private Fact ReadFact(SQLiteDataReader sqlReader)
        {
            return new Fact
            {
                FtmID = sqlReader.GetString(0),
                AmtID = sqlReader.GetString(1),
                OwnerID = sqlReader.GetInt64(2)
            };
        }

        #endregion

        #region ISQLDisposable

        /// <summary>
        /// Uses the connection supplied by the caller rather than the queue to drop a still-tracked
        /// temporary index. Does nothing when none is held.
        /// </summary>
        void ISQLDisposable.Dispose(SQLiteConnection conn)
        {
            if (_tmpIndexNameForOwnerIdColumn == null)
                return;

            DeleteOwnerIndex(conn);
        }

        #endregion

        /// <summary>
        /// Clearing the name after the drop stops a later Dispose or Delete call from dropping the
        /// same index again.
        /// </summary>
        private void DeleteOwnerIndex(SQLiteConnection conn)
        {
            DeleteIndex(conn, _tmpIndexNameForOwnerIdColumn);
            _tmpIndexNameForOwnerIdColumn = null;
        }

        /// <summary>
        /// Adds the fact's mapping with the bulk sync's map state.
        /// </summary>
        public void AddFact(string ftmId, string amtId, long ownerId, DateTime createDate, DateTime modifyDate, int mapState)
        {
            // Inserts the row first and then passes the same id pair and mapState to the base
            // class's SetTemplateState. A blank id throws in AddFact before any state is set.
            AddFact(ftmId, amtId, ownerId, createDate, modifyDate);
            SetTemplateState(ftmId, amtId, mapState);
        }

        public bool IsTemplate(string amtId, long ownerId)
        {
            // Counts rows for this AmtId and owner whose IsTemplate column is not NULL; the base
            // class's HasTemplateState evaluates that count.
            return HasTemplateState("SELECT count(*) FROM {0} WHERE AmtId = ? AND OwnerId = ? AND IsTemplate IS NOT NULL", amtId, ownerId);
        }

        public void SetFactIsTemplateToNullByOwner(long ownerId)
        {
            // Sets IsTemplate to NULL on every fact of the owner, so the count queried by
            // IsTemplate becomes zero for them.
            ExecuteTemplateCommand("UPDATE {0} SET IsTemplate = NULL WHERE OwnerId = ?", ownerId);
        }

        /// <summary>
        /// The null-conditional yields null when no row matches the AmtId and owner pair.
        /// </summary>
        public string GetFactFtmId(string amtId, long ownerId)
        {
            return GetFactForAmtId(amtId, ownerId)?.FtmID;
        }

        /// <summary>
        /// Returns an empty list rather than null when nothing matches. One AmtId can map to
        /// several FtmIds here.
        /// </summary>
        public List<string> GetFactFtmIds(string amtId)
        {
            var ids = new List<string>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    var cmd = GetSQLiteCommand("SELECT FtmId FROM " + TableName + " WHERE AmtId = ?");
                    cmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                            ids.Add(reader.GetString(0));
                    }
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
            return ids;
        }

        /// <summary>
        /// Narrows the single-argument GetFactForAmtId by owner. The two positional parameters are
        /// bound in the order AmtId, then OwnerId.
        /// </summary>
        public Fact GetFactForAmtId(string amtId, long ownerId)
        {
            Fact fact = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    var cmd = GetSQLiteCommand(string.Format(BaseSelectQuery, TableName) + "WHERE AmtId = ? AND OwnerId = ?");
                    cmd.Parameters.Add(new SQLiteParameter { Value = amtId });
                    cmd.Parameters.Add(new SQLiteParameter { Value = ownerId });
                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                            fact = ReadFact(reader);
                    }
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
            return fact;
        }
    }
}
