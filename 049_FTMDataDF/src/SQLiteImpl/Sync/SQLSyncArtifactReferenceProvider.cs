/*
 * Stores and queries rows of the Sync_ArtifactReference table, each tying an FtmId and AmtId to a
 * person id, an owner id and an integer type, plus create and modify dates. Inserts bind named
 * parameters. Lookups funnel into two private helpers, GetArtifactReferences and Exists, which
 * append a caller-supplied WHERE clause to a fixed SELECT and bind the values positionally in
 * order. Deletes hand a template with a {0} slot and its values to the base DeleteItemByValues.
 * Operations run through the base ExecuteCommandSync, do no work when the connection is null, and
 * rethrow failures as DataIsNotAvailableException.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using System.Text;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncArtifactReferenceProvider : SQLSyncProvider, ISyncArtifactReferenceProvider
    {
        public SQLSyncArtifactReferenceProvider(IDatabaseQueue dbQueue) : base(dbQueue) { }
        public override string TableName => "Sync_ArtifactReference";

        public void AddArtifactReference(string ftmId, string amtId, int personId, int ownerId, int type, DateTime createDate, DateTime modifyDate)
        {
            // Widens both ids to long and forwards, so both overloads store the same values.
            AddArtifactReference(ftmId, amtId, (long)personId, (long)ownerId, type, createDate, modifyDate);
        }

        /// <summary>
        /// The ids as the table keeps them (64-bit).
        /// </summary>
        public void AddArtifactReference(string ftmId, string amtId, long personId, long ownerId, int type, DateTime createDate, DateTime modifyDate)
        {
            // Both dates pass by reference through the base VerifyDates before binding.
            VerifyDates(ref createDate, ref modifyDate);
            try
            {
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    if (conn == null)
                        return;
                    string sql = $"INSERT INTO {TableName} (FtmId, AmtId, PersonId, OwnerId, Type, CreateDate, ModifyDate) VALUES( @ftmId, @amtId, @personId, @ownerId, @type, @createDate, @modifyDate );";
                    var cmd = GetSQLiteCommand(sql);

                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    cmd.Parameters.Add(new SQLiteParameter("@personId", personId));
                    cmd.Parameters.Add(new SQLiteParameter("@ownerId", ownerId));
                    cmd.Parameters.Add(new SQLiteParameter("@type", type));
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

        public string GetArtifactReferenceFtmId(string amtId, long ownerId, int type)
        {
            try
            {
                string res = null;
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    // With a null connection nothing runs and the method returns null.
                    if (conn == null)
                        return;

                    var sql = $"SELECT FtmId FROM {TableName} WHERE AmtId = ? AND OwnerId = ? AND Type = ?";
                    var cmd = GetSQLiteCommand(sql);
                    cmd.Parameters.Add(new SQLiteParameter() { Value = amtId });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = ownerId });
                    cmd.Parameters.Add(new SQLiteParameter() { Value = type });

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            // Only the first matching row's FtmId is taken; no match leaves null.
                            res = reader.GetString(0);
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

        /// <summary>
        /// Passing an explicit object[] binds straight to the private params helper, with the three
        /// values filling the three ? marks in WHERE order.
        /// </summary>
        public bool Exists(string amtId, long ownerId, int type) => Exists("WHERE AmtId = ? AND OwnerId = ? AND Type = ?", new object[] { amtId, ownerId, type });

        /// <summary>
        /// Five arguments match no public overload, so this resolves to the private helper; the
        /// values fill AmtId, FtmId, OwnerId and Type in that order.
        /// </summary>
        public bool Exists(string amtId, string ftmId, long ownerId, int type) => Exists("WHERE AmtId = ? AND FtmId = ? AND OwnerId = ? AND Type = ?", amtId, ftmId, ownerId, type);
        
        public List<ArtifactReference> GetArtifactReferencesByAmtId(string amtId) => GetArtifactReferences("WHERE AmtId = ?", amtId);

        public List<ArtifactReference> GetArtifactReferencesByAmtIdAndPersonId(string amtId, long personId) => GetArtifactReferences("WHERE AmtId = ? AND PersonId = ?", amtId, personId);

        public List<ArtifactReference> GetArtifactReferencesByPersonId(long personId) => GetArtifactReferences("WHERE PersonId = ?", personId);

        public List<ArtifactReference> GetArtifactReferencesByFtmIdAndOwnerIdOfType(string ftmId, long ownerId, int type) => GetArtifactReferences("WHERE FtmId = ? AND OwnerId = ? AND Type = ?", ftmId, ownerId, type);

        public void DeleteByPersonAndOwnerOfType(long personId, long ownerId, int type)
        {
            // Array order must follow the ? order in the template: personId, then ownerId, then
            // type.
            DeleteItemByValues(new object[] { personId, ownerId, type }, "DELETE FROM {0} WHERE PersonId =? AND OwnerId = ? AND Type = ?");
        }

        public void DeleteByAmtIdAndOwnerOfType(string amtId, long ownerId, int type)
        {
            DeleteItemByValues(new object[] { amtId, ownerId, type }, "DELETE FROM {0} WHERE AmtId =? AND OwnerId = ? AND Type = ?");
        }

        public void DeleteByOwnerOfType(long ownerId, int type)
        {
            DeleteItemByValues(new object[] { ownerId, type }, "DELETE FROM {0} WHERE OwnerId = ? AND Type = ?");
        }

        public void DeleteByAmtId(string amtId)
        {
            DeleteItemByValues(new object[] { amtId }, "DELETE FROM {0} WHERE AmtId = ?");
        }

        public void DeleteByPersonFtmId(long ftmId)
        {
            // The long argument is matched against the PersonId column.
            DeleteItemByValues(new object[] { ftmId }, "DELETE FROM {0} WHERE PersonId = ?");
        }

        List<ArtifactReference> GetArtifactReferences(string whereClosure, params object[] values)
        {
            try
            {
                // The trailing space separates the table name from the appended WHERE clause.
                string sqlBase = $"SELECT AmtId, FtmId, OwnerId, Type FROM {TableName} ";
                var sb = new StringBuilder(sqlBase);
                List<ArtifactReference> res = new List<ArtifactReference>();
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    if (conn == null)
                        return;

                    var sql = sb.Append(whereClosure).ToString();
                    var cmd = GetSQLiteCommand(sql);
                    // Each value becomes an unnamed parameter in array order, so values must
                    // appear in the same order as the ? marks in whereClosure.
                    foreach (var param in values.Select(value => new SQLiteParameter() { Value = value }))
                    {
                        cmd.Parameters.Add(param);
                    }
                    using (var reader = cmd.ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            // Only four columns are selected, so PersonId and the dates stay at
                            // their defaults on returned objects; OwnerId and Type are read with
                            // GetInt32.
                            res.Add(new ArtifactReference
                            {
                                AmtId = reader.GetString(0),
                                FtmId = reader.GetString(1),
                                OwnerId = reader.GetInt32(2),
                                Type = reader.GetInt32(3)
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

        bool Exists(string whereClosure, params object[] values)
        {
            try
            {
                int count = 0;
                string sqlBase = $"SELECT COUNT(*) FROM {TableName} ";
                var sb = new StringBuilder(sqlBase);
                ExecuteCommandSync(delegate (SQLiteConnection conn)
                {
                    if (conn == null)
                        return;

                    var sql = sb.Append(whereClosure).ToString();
                    var cmd = GetSQLiteCommand(sql);
                    foreach (var param in values.Select(value => new SQLiteParameter() { Value = value }))
                    {
                        cmd.Parameters.Add(param);
                    }
                    var countValue = cmd.ExecuteScalar();
                    // COUNT(*) returns a single value; the null and DBNull checks leave count at 0
                    // if none arrives. For example, two matching rows give 2 and true, none gives
                    // 0 and false.
                    if ((null != countValue) && (!DBNull.Value.Equals(countValue)))
                    {
                        count = IntegralUnboxing.ToInt32(countValue);
                    }
                });
                // A null connection also yields false, since count is never set.
                return (count > 0);
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
        }
    }
}
