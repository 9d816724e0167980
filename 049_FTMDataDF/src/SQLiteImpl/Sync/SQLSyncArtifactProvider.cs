using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    /// <summary>
    /// Rows map local media items (FtmId) to online items (AmtId) with their size.
    /// </summary>
    internal class SQLSyncArtifactProvider : SQLSyncProvider, ISyncArtifactProvider
    {
        public SQLSyncArtifactProvider(IDatabaseQueue dbQueue) : base(dbQueue) { }
        public override string TableName => "Sync_Artifact";

        public void AddArtifact(string ftmId, string amtId, long size, DateTime createDate, DateTime modifyDate)
        {     
            // Dates are normalized by the base class before they are stored.
            VerifyDates(ref createDate, ref modifyDate);
            try
            {
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    // A null connection is skipped silently, so the insert is lost without an
                    // exception.
                    if (conn == null)
                        return;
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
                // Every failure reaches callers as DataIsNotAvailableException with the cause as
                // its inner exception.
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
                    // With no connection the method returns an empty list, not an error.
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
                    // Parameters are positional, so the new value must be added before the current
                    // one.
                    var sql = $"UPDATE {TableName} SET FtmId = ? WHERE FtmId = ?";
                    var cmd = GetSQLiteCommand(sql);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = newFtmId });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = currentFtmId });
                    res = cmd.ExecuteNonQuery();
                });
                // Returns false when no row matched or when there was no connection.
                return res > 0;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }

        public void DeleteArtifact(string amtId)
        {
            DeleteItemByValue(amtId, "DELETE FROM {0} WHERE AmtId = ?");
        }
    }
}
