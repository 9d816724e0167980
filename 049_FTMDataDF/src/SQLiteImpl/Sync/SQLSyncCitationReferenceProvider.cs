/*
 * Maintains the Sync_CitationReference table, where each row links an AmtId and FtmId pair to the
 * FactId, PersonId and CitationId a citation is attached to. Lookups select the columns in
 * SelectSubquery and turn each row into a CitationReference through ReadCitationReference. Deletes
 * hand SQL and values to the inherited DeleteItemByValue and DeleteItemByValues, while inserts and
 * updates build their commands inside a lambda run by ExecuteCommandSync. A null connection leaves
 * the default result (null or false), and failures inside each try surface as
 * DataIsNotAvailableException wrapping the original exception. The last two update overloads share
 * the UpdateReference helper instead of repeating that pattern.
 */
namespace FTM.Data.DF.SQLiteImpl.Sync
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.Sync;
    using FTM.Data.DF.Sync.DataObjects;

    /// <summary>
    /// Takes connection handling and command creation from SQLSyncProvider and implements
    /// ISyncCitationReferenceProvider on top of them.
    /// </summary>
    internal class SQLSyncCitationReferenceProvider : SQLSyncProvider, ISyncCitationReferenceProvider
    {
        /// <summary>
        /// This column order is the contract for ReadCitationReference's ordinals: FtmId 0, AmtId
        /// 1, FactId 2, PersonId 3, CitationId 4, Id 5. It differs from the citation table's
        /// queries, which start with AmtId.
        /// </summary>
        private const string SelectSubquery = "SELECT FtmId, AmtId, FactId, PersonId, CitationId, Id";

        public SQLSyncCitationReferenceProvider(IDatabaseQueue dbQueue) : base(dbQueue)
        {
        }

        public override string TableName => "Sync_CitationReference";

        public void DeleteByFactId(long factId)
        {
            // The table name is interpolated before the call, so the SQL handed to
            // DeleteItemByValue already names Sync_CitationReference.
            this.DeleteItemByValue(factId, $"DELETE FROM {this.TableName} WHERE FactId = ?");
        }

        public void DeleteByAmtId(string amtId)
        {
            this.DeleteItemByValue(amtId, $"DELETE FROM {this.TableName} WHERE AmtId = ?");
        }

        /// <summary>
        /// Values are listed in the order of the ? marks: CitationId first, then PersonId.
        /// </summary>
        public void DeleteByCitationIdAndPersonId(long citationId, long personId)
        {
            this.DeleteItemByValues(new object[] {citationId, personId},
                $"DELETE FROM {this.TableName} WHERE CitationId = ? AND PersonId = ?");
        }

        /// <summary>
        /// Narrowest delete: removes only rows matching all three ids, given in the order
        /// citationId, personId, factId to match the WHERE clause.
        /// </summary>
        public void DeleteBy(long citationId, long personId, long factId)
        {
            this.DeleteItemByValues(new object[] {citationId, personId, factId},
                $"DELETE FROM {this.TableName} WHERE CitationId = ? AND PersonId = ? AND FactId = ?");
        }

        /// <summary>
        /// Returns all references for a citation, or null when there are none or no connection;
        /// callers should treat null as an empty result.
        /// </summary>
        public List<CitationReference> GetCitationReferencesForCitationId(long citationId)
        {
            List<CitationReference> refs = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"{SelectSubquery} FROM {this.TableName} WHERE CitationId = ?";
                    var cmd = this.GetSQLiteCommand(sql);

                    var param = new SQLiteParameter {Value = citationId};
                    cmd.Parameters.Add(param);

                    using (var sqlReader = cmd.ExecuteReader())
                    {
                        // The first Read decides whether to allocate the list; the do-while then
                        // adds that row and keeps reading until the reader is exhausted.
                        if (sqlReader.Read())
                        {
                            refs = new List<CitationReference>();
                            do
                            {
                                refs.Add(this.ReadCitationReference(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return refs;
        }

        /// <summary>
        /// Same shape as the citation lookup, filtered on FactId instead, with the same
        /// null-on-empty result.
        /// </summary>
        public List<CitationReference> GetCitationReferencesForFactId(long factId)
        {
            List<CitationReference> refs = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"{SelectSubquery} FROM {this.TableName} WHERE FactId = ?";
                    var cmd = this.GetSQLiteCommand(sql);

                    var param = new SQLiteParameter {Value = factId};
                    cmd.Parameters.Add(param);
                    using (var sqlReader = cmd.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            refs = new List<CitationReference>();
                            do
                            {
                                refs.Add(this.ReadCitationReference(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return refs;
        }

        /// <summary>
        /// Filters on both CitationId and PersonId; the two parameters are added in that order to
        /// match the placeholders.
        /// </summary>
        public List<CitationReference> GetCitationReferences(long citationId, long personId)
        {
            List<CitationReference> refs = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"{SelectSubquery} FROM {this.TableName} WHERE CitationId = ? AND PersonId = ?";
                    var cmd = this.GetSQLiteCommand(sql);

                    cmd.Parameters.Add(new SQLiteParameter {Value = citationId});
                    cmd.Parameters.Add(new SQLiteParameter {Value = personId});

                    using (var sqlReader = cmd.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            refs = new List<CitationReference>();
                            do
                            {
                                refs.Add(this.ReadCitationReference(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return refs;
        }

        /// <summary>
        /// Filters on FactId and then PersonId, binding them in that order; null when no row has
        /// both.
        /// </summary>
        public List<CitationReference> GetCitationReferencesForFactIdAndPersonId(long factId, long personId)
        {
            List<CitationReference> refs = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"{SelectSubquery} FROM {this.TableName} WHERE FactId = ? AND PersonId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = factId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = personId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            refs = new List<CitationReference>();
                            do
                            {
                                refs.Add(this.ReadCitationReference(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return refs;
        }

        /// <summary>
        /// Returns the first reference row with this AmtId, or null; any further rows with the same
        /// AmtId are skipped.
        /// </summary>
        public CitationReference GetCitationReference(string amtId)
        {
            CitationReference cRef = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"{SelectSubquery} FROM {this.TableName} WHERE AmtId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = amtId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            cRef = this.ReadCitationReference(sqlReader);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return cRef;
        }

        /// <summary>
        /// Looks up the AmtId for one citation, fact and person combination. ExecuteScalar yields
        /// the first column of the first row, so if several rows match only one AmtId comes back.
        /// </summary>
        public string GetCitationAmtId(long citationId, long factId, long personId)
        {
            string amtId = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql =
                        $"SELECT AmtId FROM {this.TableName} WHERE CitationId = ? AND FactId = ? AND PersonId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = citationId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = factId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = personId});

                    // No row gives null and a NULL column gives DBNull, both leaving amtId null;
                    // the as cast also yields null for any value that is not a string.
                    var res = sqlCommand.ExecuteScalar();
                    if (res != null && !DBNull.Value.Equals(res))
                    {
                        amtId = res as string;
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return amtId;
        }

        /// <summary>
        /// Inserts one reference row after rejecting blank ids; those ArgumentExceptions are thrown
        /// before the try, so they are not wrapped in DataIsNotAvailableException.
        /// </summary>
        public void AddCitationReference(string ftmId, string amtId, long factId, long personId, long citationId,
            DateTime createDate, DateTime modifyDate)
        {
            if (string.IsNullOrWhiteSpace(ftmId))
            {
                throw new ArgumentException("'ftmId' is null or empty");
            }

            if (string.IsNullOrWhiteSpace(amtId))
            {
                throw new ArgumentException("'amtId' is null or empty");
            }

            // createDate and modifyDate are passed by ref, so the inserted values are whatever
            // VerifyDates leaves in them.
            this.VerifyDates(ref createDate, ref modifyDate);

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql =
                        $"INSERT INTO {this.TableName} (FtmId, AmtId, FactId, PersonId, CitationId, CreateDate, ModifyDate) VALUES( ?, ?, ?, ?, ?, ?, ? )";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    // Order follows the column list: FtmId, AmtId, FactId, PersonId, CitationId,
                    // CreateDate, ModifyDate.
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = amtId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = factId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = personId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = citationId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = createDate});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = modifyDate});

                    sqlCommand.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Replaces the AmtId on rows with this FtmId when the stored AmtId differs, returning true
        /// if any row changed. Example: a row with FtmId f1 and AmtId old, called with (f1, new),
        /// becomes new and returns true; a repeat call matches nothing and returns false.
        /// </summary>
        public bool UpdateCitationReferenceWithBadAmtId(string ftmId, string amtId)
        {
            var updated = false;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // Named parameters let @amtId appear twice in the SQL, in SET and in the
                    // filter, while being bound only once.
                    var sql =
                        $"UPDATE {this.TableName} SET AmtId = @amtId WHERE AmtId != @amtId AND FtmId = @ftmId";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    sqlCommand.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    sqlCommand.Parameters.Add(new SQLiteParameter("@amtId", amtId));

                    updated = sqlCommand.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return updated;
        }

        /// <summary>
        /// Matches by AmtId and overwrites FtmId and CitationId, returning whether any row changed.
        /// Its arguments start with amtId, while the five-argument UpdateCitationReference starts
        /// with ftmId; both are strings, so swapping them compiles but targets the wrong rows.
        /// </summary>
        public bool UpdateCitationReference(string amtId, string ftmId, long citationId)
        {
            var updated = false;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql =
                        $"UPDATE {this.TableName} SET FtmId = @ftmId, CitationId = @citationId WHERE AmtId = @amtId";

                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    sqlCommand.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    sqlCommand.Parameters.Add(new SQLiteParameter("@citationId", citationId));

                    updated = sqlCommand.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return updated;
        }

        /// <summary>
        /// Reads by ordinal in SelectSubquery's order; Id is read as a 32-bit integer, the other
        /// numeric columns as 64-bit.
        /// </summary>
        private CitationReference ReadCitationReference(SQLiteDataReader sqlReader)
        {
            return new CitationReference
            {
                FtmId = sqlReader.GetString(0),
                AmtId = sqlReader.GetString(1),
                FactId = sqlReader.GetInt64(2),
                PersonId = sqlReader.GetInt64(3),
                CitationId = sqlReader.GetInt64(4),
                Id = sqlReader.GetInt32(5)
            };
        }

        /// <summary>
        /// Runs one UPDATE with the given named parameters and reports whether at least one row
        /// changed. The parameters carry their @ names, so their order in the array does not have
        /// to follow the SQL. Returns false when there is no connection and wraps any failure in
        /// DataIsNotAvailableException.
        /// </summary>
        private bool UpdateReference(string commandText, params SQLiteParameter[] parameters)
        {
            bool updated = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    var sqlCommand = GetSQLiteCommand(commandText);
                    sqlCommand.Parameters.AddRange(parameters);
                    updated = sqlCommand.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
            return updated;
        }

        /// <summary>
        /// Rewrites FtmId, FactId, PersonId and CitationId for every row with this AmtId, through
        /// UpdateReference.
        /// </summary>
        public bool UpdateCitationReference(string ftmId, string amtId, long factId, long personId, long citationId)
        {
            return UpdateReference($"UPDATE {this.TableName} SET FtmId = @ftmId, FactId = @factId, PersonId = @personId, CitationId = @citationId WHERE AmtId = @amtId",
                new SQLiteParameter("@ftmId", ftmId), new SQLiteParameter("@factId", factId), new SQLiteParameter("@personId", personId),
                new SQLiteParameter("@citationId", citationId), new SQLiteParameter("@amtId", amtId));
        }

        /// <summary>
        /// Extended form of the two-argument UpdateCitationReferenceWithBadAmtId: on rows with this
        /// FtmId whose AmtId differs, it also overwrites PersonId, FactId and CitationId. Its
        /// argument order puts personId before factId, the reverse of the five-argument
        /// UpdateCitationReference.
        /// </summary>
        public bool UpdateCitationReferenceWithBadAmtId(string ftmId, string amtId, long personId, long factId, long citationId)
        {
            return UpdateReference($"UPDATE {this.TableName} SET AmtId = @amtId, PersonId = @personId, FactId = @factId, CitationId = @citationId WHERE AmtId != @amtId AND FtmId = @ftmId",
                new SQLiteParameter("@amtId", amtId), new SQLiteParameter("@personId", personId), new SQLiteParameter("@factId", factId),
                new SQLiteParameter("@citationId", citationId), new SQLiteParameter("@ftmId", ftmId));
        }
    }
}
