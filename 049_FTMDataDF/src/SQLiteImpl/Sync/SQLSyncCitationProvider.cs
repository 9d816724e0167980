/*
 * Maps citation identifiers between the two sides of sync in the Sync_Citation table, where each
 * row ties an AmtId string to an FtmId string, a numeric CitationId and an OwnerId. Each public
 * query or write runs its SQL inside a lambda handed to the inherited ExecuteCommandSync, stores
 * the result in a local captured by that lambda, and returns that local afterwards. A null
 * connection makes the lambda return early, so callers get the initial value (0, null or false)
 * rather than an error. Failures inside each try are rethrown as DataIsNotAvailableException
 * carrying the original as the inner exception. Row-to-object mapping lives in ReadCitation, which
 * depends on the column order of the SELECT statements.
 */
namespace FTM.Data.DF.SQLiteImpl.Sync
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using FTM.Data.DF.DataObjectProvider;
    using FTM.Data.DF.Sync;
    using FTM.Data.DF.Sync.DataObjects;
    using FTM.Data.DF.Utils;

    /// <summary>
    /// Relies on members inherited from SQLSyncProvider (ExecuteCommandSync, GetSQLiteCommand,
    /// DeleteItemByValue, VerifyDates, SetTemplateState) and adds only the table name and
    /// citation-specific SQL.
    /// </summary>
    internal class SQLSyncCitationProvider : SQLSyncProvider, ISyncCitationProvider
    {
        public SQLSyncCitationProvider(IDatabaseQueue dbQueue) : base(dbQueue)
        {
        }

        /// <summary>
        /// The SELECT, UPDATE and INSERT statements in this class interpolate this name into their
        /// SQL text.
        /// </summary>
        public override string TableName => "Sync_Citation";

        /// <summary>
        /// Looks up the CitationId mapped to an AmtId. Returns 0 when no row matches, when the
        /// column is NULL or when no connection is available, so 0 is the not-found value. If
        /// several rows share the AmtId, ExecuteScalar takes the first column of the first row.
        /// </summary>
        public long GetCitationId(string amtId)
        {
            var citationId = 0L;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT CitationId FROM {this.TableName} WHERE AmtId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter() {Value = amtId});

                    var res = sqlCommand.ExecuteScalar();
                    // ExecuteScalar gives null when there are no rows and DBNull when the matched
                    // column is NULL; both leave citationId at 0.
                    if (res != null && !DBNull.Value.Equals(res))
                    {
                        citationId = res.ToInt64();
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return citationId;
        }

        /// <summary>
        /// Returns the first row with this AmtId as a Citation, or null when nothing matches or
        /// there is no connection; further rows with the same AmtId are ignored.
        /// </summary>
        public Citation GetCitation(string amtId)
        {
            Citation citation = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT AmtId, FtmId, CitationId, OwnerId, ID FROM {this.TableName} WHERE AmtId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter() {Value = amtId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            citation = this.ReadCitation(sqlReader);
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return citation;
        }

        /// <summary>
        /// Returns every AmtId mapped to the CitationId. No matches yields null rather than an
        /// empty list, so callers must check for null before iterating.
        /// </summary>
        public List<string> GetAmtIds(long citationId)
        {
            List<string> amtIds = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT AmtId FROM {this.TableName} WHERE CitationId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = citationId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        // The list is created only after the first successful Read, and the
                        // do-while adds that already-read row before advancing. Example: three
                        // matching rows give a list of three; zero rows leave amtIds null.
                        if (sqlReader.Read())
                        {
                            amtIds = new List<string>();
                            do
                            {
                                amtIds.Add(sqlReader.GetString(0));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return amtIds;
        }

        /// <summary>
        /// Same filter as GetAmtIds but returns full Citation objects in the order the reader
        /// yields them; null when none match.
        /// </summary>
        public List<Citation> GetCitations(long citationId)
        {
            List<Citation> citations = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT AmtId, FtmId, CitationId, OwnerId, ID FROM {this.TableName} WHERE CitationId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = citationId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            citations = new List<Citation>();
                            do
                            {
                                citations.Add(this.ReadCitation(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return citations;
        }

        /// <summary>
        /// Collects every citation row for ownerId; returns null, not an empty list, when the owner
        /// has none.
        /// </summary>
        public List<Citation> GetCitationsForOwner(long ownerId)
        {
            List<Citation> citations = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT AmtId, FtmId, CitationId, OwnerId, ID FROM {this.TableName} WHERE OwnerId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            citations = new List<Citation>();
                            do
                            {
                                citations.Add(this.ReadCitation(sqlReader));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return citations;
        }

        /// <summary>
        /// AmtId-only variant of GetCitationsForOwner, with the same null-on-empty rule.
        /// </summary>
        public List<string> GetCitationAmtIdsForOwner(long ownerId)
        {
            List<string> amtIds = null;

            try
            {
                this.ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT AmtId FROM {this.TableName} WHERE OwnerId = ?";
                    var sqlCommand = this.GetSQLiteCommand(sql);
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});

                    using (var sqlReader = sqlCommand.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            amtIds = new List<string>();
                            do
                            {
                                amtIds.Add(sqlReader.GetString(0));
                            } while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }

            return amtIds;
        }

        /// <summary>
        /// Hands the inherited DeleteItemByValue a statement with a {0} placeholder where the table
        /// name goes, plus the AmtId as the single positional value.
        /// </summary>
        public void DeleteCitationByAmtId(string amtId)
        {
            this.DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtId = ?");
        }

        /// <summary>
        /// Removes all citation rows for one owner through the same helper, with ownerId as the
        /// value for the single ? mark.
        /// </summary>
        public void DeleteCitationsByOwnerId(long ownerId)
        {
            this.DeleteItemByValue(ownerId, "DELETE FROM {0} WHERE OwnerId = ?");
        }

        /// <summary>
        /// Rewrites CitationId, FtmId and OwnerId for the AmtId only when the stored FtmId differs
        /// from the new one, and reports whether any row changed. Example: a row with AmtId a1 and
        /// FtmId x, called with ftmId y, is updated and returns true; calling again with y matches
        /// nothing because FtmId now equals y, so it returns false.
        /// </summary>
        public bool UpdateCitationWithBadFtmId(string amtId, string ftmId, long citationId, long ownerId)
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
                        $"UPDATE {this.TableName} SET CitationId = ?, FtmId = ?, OwnerId = ? WHERE FtmId != ? AND AmtId = ?";

                    var sqlCommand = this.GetSQLiteCommand(sql);
                    // Parameters are positional, so the add order must follow the ? marks:
                    // CitationId, FtmId, OwnerId, then ftmId again for the FtmId != ? filter, then
                    // amtId. Reordering these lines binds values to the wrong columns without any
                    // error.
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = citationId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = amtId});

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
        /// Inserts one mapping row. Blank or whitespace-only ids are rejected before any database
        /// work, and those ArgumentExceptions reach the caller unwrapped because they are thrown
        /// outside the try.
        /// </summary>
        public void AddCitation(string ftmId, string amtId, long citationId, long ownerId, DateTime createDate,
            DateTime modifyDate)
        {
            if (string.IsNullOrWhiteSpace(ftmId))
            {
                throw new ArgumentException("'ftmId' is null or empty");
            }

            if (string.IsNullOrWhiteSpace(amtId))
            {
                throw new ArgumentException("'amtId' is null or empty");
            }

            // The dates are passed by ref, so whatever values VerifyDates leaves in them are the
            // ones written to CreateDate and ModifyDate.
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
                        $"INSERT INTO {this.TableName} (FtmId, AmtId, OwnerId, CitationId, CreateDate, ModifyDate) VALUES( ?, ?, ?, ?, ?, ? )";
                    var sqlCommand = this.GetSQLiteCommand(sql);

                    // Bound in the order of the column list: FtmId, AmtId, OwnerId, CitationId,
                    // CreateDate, ModifyDate; OwnerId comes before CitationId here, unlike in the
                    // method's parameter list.
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ftmId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = amtId});
                    sqlCommand.Parameters.Add(new SQLiteParameter {Value = ownerId});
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
        /// Reads by ordinal, matching the SELECT lists above: AmtId 0, FtmId 1, CitationId 2,
        /// OwnerId 3, ID 4. Changing the column order of those queries means changing these indexes
        /// too. ID is read as a 32-bit integer, the other numeric columns as 64-bit.
        /// </summary>
        private Citation ReadCitation(SQLiteDataReader sqlReader)
        {
            return new Citation
            {
                AmtID = sqlReader.GetString(0),
                FtmID = sqlReader.GetString(1),
                CitationID = sqlReader.GetInt64(2),
                OwnerID = sqlReader.GetInt64(3),
                ID = sqlReader.GetInt32(4)
            };
        }

        /// <summary>
        /// Adds the citation's mapping with the bulk sync's map state.
        /// </summary>
        public void AddCitation(string ftmId, string amtId, long citationId, long ownerId, DateTime createDate, DateTime modifyDate, int mapState)
        {
            // The row is inserted first and the map state is then passed to SetTemplateState with
            // the same ids; if the insert throws, SetTemplateState is not called.
            AddCitation(ftmId, amtId, citationId, ownerId, createDate, modifyDate);
            SetTemplateState(ftmId, amtId, mapState);
        }
    }
}
