/*
 * Keeps a two-way map between numeric person FtmIds and string AmtIds in the Sync_Person table,
 * which also stores an optional FamilySearchId. It overrides the base class's string-keyed
 * GetItemAmtId and GetItemFtmId, converting between text and numbers by parsing and ToString. Each
 * query runs inside ExecuteCommandSync and skips its work on a null connection. Any exception is
 * rethrown as DataIsNotAvailableException.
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
    internal class SQLSyncPersonProvider : SQLSyncProvider, ISyncPersonProvider
    {
        public override string TableName => "Sync_Person";

        public SQLSyncPersonProvider(IDatabaseQueue dbQueue) : base(dbQueue) { }

        /// <summary>
        /// A non-numeric ftmId such as "12_3" yields null without touching the database, while "42"
        /// is parsed and looked up as 42.
        /// </summary>
        public override string GetItemAmtId(string ftmId)
        {
            long id;

            if (Int64.TryParse(ftmId, out id))
                return GetPersonAmtId(id);
            else
                return null;
        }

        /// <summary>
        /// ExecuteScalar returns the first column of the first row, so a missing row or a NULL
        /// AmtId leaves res null.
        /// </summary>
        public string GetPersonAmtId(long ftmId)
        {
            string res = null;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = @"SELECT AmtId FROM " + TableName + " WHERE FtmID = ?";

                    var cmd = GetSQLiteCommand(cmdText);
                    var par = new SQLiteParameter { Value = ftmId };
                    cmd.Parameters.Add(par);

                    var obj = cmd.ExecuteScalar();

                    // The "as" cast yields null instead of throwing if the stored value is not
                    // text.
                    if (obj != null && !DBNull.Value.Equals(obj))
                        res = obj as String;
                });

                return res;
            }
            catch (Exception ex )
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Returns 0 when no row matches, when the column is NULL, or when the connection is null,
        /// so 0 doubles as "not found".
        /// </summary>
        public long GetPersonFtmId(string amtId)
        {
            long res = 0;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = @"SELECT FtmID FROM " + TableName + " WHERE AmtID = ?";

                    var cmd = GetSQLiteCommand(cmdText);
                    var par = new SQLiteParameter { Value = amtId };
                    cmd.Parameters.Add(par);

                    var obj = cmd.ExecuteScalar();

                    if (obj != null && !DBNull.Value.Equals(obj))
                        res = obj.ToInt64();
                });

                return res;
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Turns the 0 sentinel into null. A stored FtmId of 0 cannot be told apart from not found
        /// and also yields null.
        /// </summary>
        public override string GetItemFtmId(string amtId)
        {
            var res = GetPersonFtmId(amtId);

            return res != 0 ? res.ToString() : null;
        }

        /// <summary>
        /// Returns null when no person has that FtmId. Otherwise Item1 is the AmtId and Item2 is
        /// the FamilySearchId as text.
        /// </summary>
        public Tuple<string, string> GetDataPerson(long ftmId)
        {
            Tuple<string, string> res = null;

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = @"SELECT AmtID, FamilySearchId FROM " + TableName + " WHERE FtmID = ?";

                    var cmd = GetSQLiteCommand(cmdText);
                    var par = new SQLiteParameter {Value = ftmId};
                    cmd.Parameters.Add(par);

                    using (var reader = cmd.ExecuteReader())
                    {
                        if (reader.Read())
                        {

                            // GetValue returns DBNull.Value for a NULL column, never null. A NULL
                            // FamilySearchId therefore goes through DBNull.ToString and becomes an
                            // empty string in Item2.
                            var obj = reader.GetValue(1);

                            res = Tuple.Create
                            (
                                reader.GetString(0),
                                obj != null
                                    ? obj.ToString()
                                    : null
                            );
                        }
                    }
                });

                return res;
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

        }

        /// <summary>
        /// Returns an empty list, never null, when the table is empty or the connection is null. A
        /// NULL FtmId or AmtId makes GetInt64 or GetString throw, which surfaces as
        /// DataIsNotAvailableException.
        /// </summary>
        public List<Person> GetAllPersons()
        {
            List<Person> res = new List<Person>();

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = @"SELECT FtmId, AmtID FROM " + TableName;

                    using (var reader = GetSQLiteCommand(cmdText).ExecuteReader())
                    {
                        while (reader.Read())
                        {
                            res.Add(new Person
                            {
                                FtmId = reader.GetInt64(0),
                                 AmtId = reader.GetString(1)
                            });
                        }
                    }
                });

                return res;
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }

        }

        /// <summary>
        /// The dates pass through VerifyDates by ref first. familySearchId is bound exactly as
        /// given, including null.
        /// </summary>
        public void AddPerson(long ftmId, string amtId, string familySearchId, DateTime createDateTime, DateTime modifyDateTime)
        {
            VerifyDates(ref createDateTime, ref modifyDateTime);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = "INSERT INTO " + TableName + " (FtmId, AmtId, FamilySearchId, CreateDate, ModifyDate) VALUES( @ftmId, @amtId, @familySearchId, @createDate, @modifyDate );";

                    var cmd = GetSQLiteCommand(cmdText);
                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    cmd.Parameters.Add(new SQLiteParameter("@familySearchId", familySearchId));
                    cmd.Parameters.Add(new SQLiteParameter("@createDate", createDateTime));
                    cmd.Parameters.Add(new SQLiteParameter("@modifyDate", modifyDateTime));

                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }
        
        public void DeletePerson(long ftmId)
        {
            DeleteItemByValue(ftmId, "DELETE FROM {0} WHERE FtmId = ?");
        }

        /// <summary>
        /// Changes only the FamilySearchId column. An FtmId with no row updates nothing and raises
        /// no error.
        /// </summary>
        public void UpdateFamilySearchId(long ftmId, string newFamilySearchId)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    var cmdText = "UPDATE " + TableName + @" SET FamilySearchId = @familySearchId WHERE FtmId = @ftmId";

                    var cmd = GetSQLiteCommand(cmdText);
                    cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    cmd.Parameters.Add(new SQLiteParameter("@familySearchId", newFamilySearchId));

                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception ex)
            {
                throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", ex);
            }
        }

        /// <summary>
        /// Adds the person's mapping with the bulk sync's map state.
        /// </summary>
        public void AddPerson(long ftmId, string amtId, string familySearchId, DateTime createDateTime, DateTime modifyDateTime, int mapState)
        {
            // Follows the same insert-then-state order as the fact overload, passing the numeric
            // ftmId to SetTemplateState.
            AddPerson(ftmId, amtId, familySearchId, createDateTime, modifyDateTime);
            SetTemplateState(ftmId, amtId, mapState);
        }

        /// <summary>
        /// Converts the numeric id to text so that the base class's string-keyed async lookup can
        /// be reused.
        /// </summary>
        public System.Threading.Tasks.Task<string> GetPersonAmtIdAsync(long ftmId)
        {
            return GetItemAmtIdAsync(ftmId.ToString());
        }
    }
}
