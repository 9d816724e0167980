/*
 * Maps repositories between local and online ids in the Sync_Repository table. Unlike the other
 * providers, the local FtmId here is an integer. The class therefore overrides both string-id
 * lookups of the base class and converts between long and string at that boundary, with 0 or null
 * meaning no mapping. Rows are added with an optional bulk-sync map state through the base class's
 * template helpers, and deleted by online id.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncRepositoryProvider : SQLSyncProvider, ISyncRepositoryProvider
    {
        public SQLSyncRepositoryProvider(IDatabaseQueue dbQueue)
            : base(dbQueue)
        { }

        public override string TableName
        {
            get { return "Sync_Repository"; }
        }

        public override string GetItemAmtId(string ftmId)
        {
            long ftmIdParsed = 0;
            // For example, "42" parses to 42 and is looked up, while non-numeric input such as
            // "abc" returns null without touching the database.
            if (long.TryParse(ftmId, out ftmIdParsed))
            {
                return GetRepositoryAmtId(ftmIdParsed);
            }

            return null;
        }

        public string GetRepositoryAmtId(long ftmId)
        {
            string res = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // Binding ftmId as a long matches the integer column; the base version would
                    // bind the id as a string.
                    var queryGetAmtID = "SELECT AmtId FROM " + TableName + " WHERE FtmID = ?";
                    var select_cmd = GetSQLiteCommand(queryGetAmtID);
                    var inParam = new SQLiteParameter { Value = ftmId };
                    select_cmd.Parameters.Add(inParam);
                    var amtIdObj = select_cmd.ExecuteScalar();
                    if (amtIdObj != null && !DBNull.Value.Equals(amtIdObj))
                    {
                        res = amtIdObj as string;
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }
        public long GetRepositoryFtmId(string amtId)
        {
            // 0 is returned both when no row matches and when the connection is null.
            long res = 0;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var queryGetFtmID = "SELECT FtmID FROM " + TableName + " WHERE AmtID = ?";
                    var select_cmd = GetSQLiteCommand(queryGetFtmID);
                    var inParam = new SQLiteParameter { Value = amtId };
                    select_cmd.Parameters.Add(inParam);
                    var ftmIdObj = select_cmd.ExecuteScalar();
                    if (ftmIdObj != null && !DBNull.Value.Equals(ftmIdObj))
                    {
                        // IntegralUnboxing converts the boxed integer from ExecuteScalar into a
                        // long.
                        res = IntegralUnboxing.ToInt64(ftmIdObj);
                    }
                });
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        public override string GetItemFtmId(string amtId)
        {
            long res = GetRepositoryFtmId(amtId);
            // 0 stands for no mapping, so a row actually stored with FtmId 0 is also reported as
            // null.
            if (res == 0)
                return null;
            else
                return res.ToString();
        }

        public List<Repository> GetAllRepositories()
        {
            // The list is created up front, so callers get an empty list rather than null when
            // there are no rows.
            List<Repository> res = new List<Repository>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // Only rows with a positive Id are returned; FtmId and AmtId are read by
                    // position in SELECT order.
                    var queryGetAmtID = "SELECT FtmId, AmtID FROM " + TableName + " WHERE Id > 0";
                    var select_cmd = GetSQLiteCommand(queryGetAmtID);
                    using (SQLiteDataReader sqlReader = select_cmd.ExecuteReader())
                    {
                        while (sqlReader.Read())
                        {
                            res.Add(new Repository
                            {
                                FtmId = sqlReader.GetInt64(0),
                                AmtId = sqlReader.GetString(1)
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
        /// <summary>
        /// Dates are clamped before the insert; the named parameters bind by name, so the order of
        /// the Add calls does not matter.
        /// </summary>
        public void AddRepository(long ftmId, string amtId, DateTime createDate,
                                          DateTime modifyDate)
        {
            VerifyDates(ref createDate, ref modifyDate);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;
                    var queryInsert = "INSERT INTO " + TableName + " (FtmId, AmtId, CreateDate, ModifyDate) VALUES( @ftmId, @amtId, @createDate, @modifyDate );";
                    var insert_cmd = GetSQLiteCommand(queryInsert);
                    insert_cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    insert_cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    insert_cmd.Parameters.Add(new SQLiteParameter("@createDate", createDate));
                    insert_cmd.Parameters.Add(new SQLiteParameter("@modifyDate", modifyDate));
                    insert_cmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        public void DeleteRepository(string amtId)
        {
            DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtId = ?");
        }

        /// <summary>
        /// Adds the repository's mapping with the bulk sync's map state.
        /// </summary>
        public void AddRepository(long ftmId, string amtId, DateTime createDate, DateTime modifyDate, int mapState)
        {
            // The insert and the state update run as two separate queued calls. If the insert
            // throws, the state is never set; SetTemplateState then matches the new row by both
            // ids.
            AddRepository(ftmId, amtId, createDate, modifyDate);
            SetTemplateState(ftmId, amtId, mapState);
        }
    }
}
