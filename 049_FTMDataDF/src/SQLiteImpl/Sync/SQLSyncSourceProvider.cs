/*
 * Keeps the mapping between a numeric FtmId and a string AmtId for sources in the Sync_Source
 * table. Writes insert or update one row at a time, after the dates have passed through
 * VerifyDates by reference. Lookups work in either direction and return null or 0 when no row
 * matches. GetItemAmtId and GetItemFtmId override the string-based base members and translate
 * through the typed lookups. Each query written here runs inside ExecuteCommandSync, and a null
 * connection turns the call into a no-op.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// SyncSourceProvider for SQLite database
    /// </summary>
    internal class SQLSyncSourceProvider : SQLSyncProvider, ISyncSourceProvider
    {
        /// <summary>
        /// Creates new instance of SQLite SourceProvider
        /// </summary>
        /// <param name="dbQueue">Database queue to be used by the new provider</param>
        public SQLSyncSourceProvider(IDatabaseQueue dbQueue) :
            base(dbQueue)
        { }

        /// <see cref="SQLSyncProvider.TableName"/>
        public override string TableName { get { return "Sync_Source"; } }

        /// <see cref="ISyncSourceProvider.AddSource"/>
        public void AddSource(long ftmId, string amtId, DateTime createDate, DateTime modifyDate)
        {
            // VerifyDates gets both dates by reference, so the values bound below are whatever it
            // leaves in them.
            VerifyDates(ref createDate, ref modifyDate);

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Named parameters are used, so binding does not depend on the order of the
                    // Add calls.
                    string commandText = "INSERT INTO " + TableName +
                              " (FtmId, AmtId, CreateDate, ModifyDate) VALUES( @ftmId, @amtId, @createDate, @modifyDate );";
                    SQLiteCommand command = GetSQLiteCommand(commandText);

                    command.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    command.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    command.Parameters.Add(new SQLiteParameter("@createDate", createDate));
                    command.Parameters.Add(new SQLiteParameter("@modifyDate", modifyDate));

                    command.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncProvider.GetItemAmtId"/>
        public override string GetItemAmtId(string ftmId)
        {
            long id = 0;
            // A non-numeric id such as "abc" gives null without querying the database; "12" looks
            // up FtmId 12.
            if (long.TryParse(ftmId, out id))
            {
                return GetSourceAmtId(id);
            }
            return null;
        }

        /// <see cref="ISyncSourceProvider.GetSourceAmtId"/>
        public string GetSourceAmtId(long ftmId)
        {
            // Stays null when the connection is null or no row matches.
            string res = null;

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "SELECT AmtId FROM " + TableName + " WHERE FtmID = ?";
                    SQLiteCommand command = GetSQLiteCommand(commandText);
                    SQLiteParameter param = new SQLiteParameter() { Value = ftmId };
                    command.Parameters.Add(param);

                    var objectRes = command.ExecuteScalar();
                    // ExecuteScalar returns null when no row matches and DBNull when AmtId is
                    // NULL; both cases leave res null.
                    if (objectRes != null && !DBNull.Value.Equals(objectRes))
                    {
                        // If the stored value is not a string, as yields null instead of throwing.
                        res = objectRes as string;
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncSourceProvider.GetSourceFtmId"/>
        public long GetSourceFtmId(string amtId)
        {
            // 0 means "not found" here, and GetItemFtmId turns it into null.
            long res = 0;

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    string commandText = "SELECT FtmID FROM " + TableName + " WHERE AmtID = ?";
                    SQLiteCommand command = GetSQLiteCommand(commandText);
                    SQLiteParameter param = new SQLiteParameter() { Value = amtId };
                    command.Parameters.Add(param);

                    // ExecuteScalar takes the first column of the first row, so if several rows
                    // share amtId, only one FtmId comes back.
                    var objectRes = command.ExecuteScalar();
                    if (objectRes != null && !DBNull.Value.Equals(objectRes))
                    {
                        res = IntegralUnboxing.ToInt64(objectRes);
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncProvider.GetItemFtmId"/>
        public override string GetItemFtmId(string amtId)
        {
            var ftmId = GetSourceFtmId(amtId);
            // Example: no match gives 0 and so null, while FtmId 42 gives "42". A stored FtmId of
            // 0 cannot be told apart from no match.
            return  ftmId == 0 ? null : ftmId.ToString();
        }

        /// <see cref="ISyncSourceProvider.GetAllSources"/>
        public List<Source> GetAllSources()
        {
            // Starts empty, so a null connection or an empty table yields an empty list rather
            // than null.
            List<Source> res = new List<Source>();

            try
            {
                this.ExecuteCommandSync((conn) =>
                {
                    if (conn == null) { return; }
                    // Only rows with a positive Id are returned.
                    string commandText = "SELECT FtmId, AmtID FROM " + TableName + " WHERE Id > 0";
                    using (SQLiteDataReader reader = GetSQLiteCommand(commandText).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            res.Add(new Source
                            {
                                FtmId = reader.GetInt64(0),
                                AmtId = reader.GetString(1)
                            });
                        }
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <see cref="ISyncSourceProvider.DeleteSource"/>
        public void DeleteSource(string amtId)
        {
            // Passes DeleteItemByValue a template with a {0} slot where the table name goes and
            // one positional parameter, along with amtId.
            DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtID = ?");
        }

        /// <summary>
        /// Adds the source's mapping with the bulk sync's map state.
        /// </summary>
        public void AddSource(long ftmId, string amtId, DateTime createDate, DateTime modifyDate, int mapState)
        {
            // The insert runs first, and SetTemplateState runs as a separate call afterwards; if
            // AddSource throws, no map state is set.
            AddSource(ftmId, amtId, createDate, modifyDate);
            SetTemplateState(ftmId, amtId, mapState);
        }

        /// <summary>
        /// Rewrites AmtId and both dates of the rows keyed by FtmId. If no row has that FtmId,
        /// nothing changes and no error is raised.
        /// </summary>
        public void UpdateSourceByFTMID(long ftmId, string amtId, DateTime createDate, DateTime modifyDate)
        {
            VerifyDates(ref createDate, ref modifyDate);
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    var cmd = GetSQLiteCommand("UPDATE " + TableName + " SET AmtId = @amtId, CreateDate = @createDate, ModifyDate = @modifyDate WHERE FtmId = @ftmId");
                    cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    cmd.Parameters.Add(new SQLiteParameter("@createDate", createDate));
                    cmd.Parameters.Add(new SQLiteParameter("@modifyDate", modifyDate));
                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }
    }
}
