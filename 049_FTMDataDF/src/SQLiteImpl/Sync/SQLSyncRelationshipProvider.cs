/*
 * Maps local relationship ids to online ids in the Sync_Relationship table. Each row also stores
 * PersonId, OtherId, OwnerId and Type. All reads share one column list and funnel into a
 * single-row or a multi-row helper that appends a WHERE clause and binds values positionally. A
 * temporary index on PersonId can be created, tracked by name and later dropped, either through
 * the queue or through ISQLDisposable with a connection the caller passes in. The
 * _tmpIndexNameForPersonIdColumn field is the only record that such an index exists.
 */
using FTM.Data.DF.Sync;
using FTM.Data.DF.Sync.DataObjects;
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.Sync
{
    internal class SQLSyncRelationshipProvider : SQLSyncProvider, ISyncRelationshipProvider, ISQLDisposable
    {
        /// <summary>
        /// Null means this instance has no index to drop. A non-null value is the generated name
        /// that DeleteIndex needs.
        /// </summary>
        private string _tmpIndexNameForPersonIdColumn = null;

        /// <summary>
        /// The trailing space lets a WHERE clause be appended directly. ReadRelationship reads
        /// these seven columns by position, so this list and that method must change together.
        /// </summary>
        private readonly string BaseSelectQuery =
            "SELECT Id, FtmId, AmtId, PersonId, OtherId, OwnerId, Type FROM {0} ";
        
        public SQLSyncRelationshipProvider(IDatabaseQueue dbQueue)
            : base(dbQueue)
        {
        }

        public override string TableName
        {
            get { return "Sync_Relationship"; }
        }

        /// <summary>
        /// Returns null rather than an empty list when the person has no relationships.
        /// </summary>
        public List<Relationship> GetRelationshipsForPersonID(long personID)
        {
            var whereSubquery = "WHERE PersonId = ?";
            return GetRelationshipsForValues(new object[] { personID }, whereSubquery);
        }

        public Relationship GetRelationshipForFtmID(string ftmID)
        {
            var whereSubquery = "WHERE FtmId = ?";
            return GetRelationshipForValues(new object[] { ftmID }, whereSubquery);
        }

        public Relationship GetRelationshipForAmtID(string amtID)
        {
            var whereSubquery = "WHERE AmtId = ?";
            return GetRelationshipForValues(new object[] { amtID }, whereSubquery);
        }

        public void AddRelationship(Relationship relationship)
        {
            // The ref arguments require CreatedTime and ModifiedTime to be fields; the clamped
            // values are written back into the relationship before the insert.
            VerifyDates(ref relationship.CreatedTime, ref relationship.ModifiedTime);

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // Eight positional placeholders, filled by the Parameters.Add calls in the
                    // same column order; the Id column is not supplied here.
                    var queryInsert = "INSERT INTO " + TableName + " (FtmId, AmtId, PersonId, OtherId, OwnerId, Type, CreateDate, ModifyDate) VALUES( ?, ?, ?, ?, ?, ?, ?, ? )";
                    var insertCmd = GetSQLiteCommand(queryInsert);
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.FtmID });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.AmtID });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.PersonID });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.OtherID });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.OwnerID });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.Type });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.CreatedTime });
                    insertCmd.Parameters.Add(new SQLiteParameter { Value = relationship.ModifiedTime });

                    insertCmd.ExecuteNonQuery();
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }

        public void DeleteRelationshipByAmtID(string amtID)
        {
            DeleteItemByValue(amtID, "DELETE FROM {0} WHERE AmtId = ?");
        }

        public void DeleteRelationshipByID(long id)
        {
            DeleteItemByValue(id, "DELETE FROM {0} WHERE Id = ?");
        }

        public void DeleteRelationshipsByPersonId(long personId)
        {
            DeleteItemByValue(personId, "DELETE FROM {0} WHERE PersonId = ?");
        }

        public bool UpdateRelationshipWithBadAmtId(string amtId, string ftmId)
        {
            bool updated = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // Named parameters let @amtId appear twice with one binding, so the order of
                    // the Add calls below does not matter. Rows already holding amtId are skipped,
                    // and the result is true only if some row changed.
                    var queryUpdate = "UPDATE " + TableName + " SET AmtId = @amtId WHERE AmtId != @amtId AND FtmId = @ftmId";
                    var update_cmd = GetSQLiteCommand(queryUpdate);
                    update_cmd.Parameters.Add(new SQLiteParameter("@ftmId", ftmId));
                    update_cmd.Parameters.Add(new SQLiteParameter("@amtId", amtId));
                    updated = update_cmd.ExecuteNonQuery() > 0;
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
            return updated;
        }

        /// <summary>
        /// The array order must follow the clause (ftmID first, then amtID). If one row matches by
        /// FtmId and another by AmtId, the single-row helper returns whichever the reader yields
        /// first.
        /// </summary>
        public Relationship GetRelationshipForAmtIdOrFtmId(string amtID, string ftmID)
        {
            var whereSubquery = "WHERE FtmId = ? OR AmtId = ?";
            return GetRelationshipForValues(new object[] { ftmID, amtID }, whereSubquery);
        }

        /// <summary>
        /// One list holds rows where the person appears on either side; a row where both ids match
        /// appears once.
        /// </summary>
        public List<Relationship> GetRelationshipsByPersonIdOrOtherId(long personID, long otherID)
        {
            var whereSubquery = "WHERE PersonId = ? OR OtherId = ?";
            return GetRelationshipsForValues(new object[] { personID, otherID }, whereSubquery);
        }

        public void CreateTemporaryIndexForPersonId()
        {
            // The stored name keeps repeated calls from creating a second index with another
            // generated name.
            if (_tmpIndexNameForPersonIdColumn != null)
                return;

            ExecuteCommandSync(conn =>
            {
                _tmpIndexNameForPersonIdColumn = CreateIndexForColumn(conn, "PersonId");
            });
        }

        /// <summary>
        /// Does nothing when no index is tracked; otherwise it drops the index through the queue
        /// and forgets its name.
        /// </summary>
        public void DeleteTemporaryIndexForPersonId()
        {
            if (_tmpIndexNameForPersonIdColumn == null)
                return;

            ExecuteCommandSync(conn =>
            {
                DeletePersonIndex(conn);
            });
        }

        /// <summary>
        /// Only forgets the name; the index itself stays in the database, and neither the delete
        /// path nor Dispose will drop it later.
        /// </summary>
        public void DropTemporaryIndexForPersonId()
        {
            _tmpIndexNameForPersonIdColumn = null;
        }

        /// <summary>
        /// Both arguments are checked before queued work starts. Only the first row read is
        /// returned, and the result is null when nothing matches.
        /// </summary>
        private Relationship GetRelationshipForValues(object[] values, string whereSubquery)
        {
            if (string.IsNullOrWhiteSpace(whereSubquery)) throw new ArgumentException("'whereSubquery' is null or empty");
            if (values == null || values.Length == 0) throw new ArgumentException("'values' is null or empty");

            Relationship rel = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    // The command cache is keyed by this combined text, so each distinct WHERE
                    // clause maps to its own command.
                    string q = string.Format(BaseSelectQuery, TableName) + whereSubquery;
                    var select_cmd = GetSQLiteCommand(q);
                    for (int i = 0; i < values.Length; ++i)
                    {
                        var param = new SQLiteParameter { Value = values[i] };
                        select_cmd.Parameters.Add(param);
                    }
                    using (var sqlReader = select_cmd.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            rel = ReadRelationship(sqlReader);
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return rel;
        }

        /// <summary>
        /// Unlike the single-row helper, values is not checked here; callers always pass a
        /// non-empty array.
        /// </summary>
        private List<Relationship> GetRelationshipsForValues(object[] values, string whereSubquery)
        {
            if (string.IsNullOrWhiteSpace(whereSubquery)) throw new ArgumentException("'whereSubquery' is null or empty");

            // This stays null when no row matches; the list is created only once a first row has
            // been read.
            List<Relationship> relationships = null;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                        return;

                    string q = string.Format(BaseSelectQuery, TableName) + whereSubquery;
                    var select_cmd = GetSQLiteCommand(q);
                    for (int i = 0; i < values.Length; ++i)
                    {
                        var param = new SQLiteParameter { Value = values[i] };
                        select_cmd.Parameters.Add(param);
                    }
                    using (var sqlReader = select_cmd.ExecuteReader())
                    {
                        if (sqlReader.Read())
                        {
                            relationships = new List<Relationship>();
                            // The do/while consumes the row already read by the if before reading
                            // further, so no row is skipped.
                            do
                            {
                                relationships.Add(ReadRelationship(sqlReader));
                            }
                            while (sqlReader.Read());
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return relationships;
        }

        /// <summary>
        /// Ordinals 0 to 6 follow BaseSelectQuery: Id, FtmId, AmtId, PersonId, OtherId, OwnerId,
        /// Type.
        /// </summary>
        private Relationship ReadRelationship(SQLiteDataReader sqlReader)
        {
            return new Relationship
            {
                ID = sqlReader.GetInt64(0),
                FtmID = sqlReader.GetString(1),
                AmtID = sqlReader.GetString(2),
                PersonID = sqlReader.GetInt64(3),
                OtherID = sqlReader.GetInt64(4),
                OwnerID = sqlReader.GetInt64(5),
                Type = sqlReader.GetInt32(6)
            };
        }

        /// <summary>
        /// The explicit interface method runs on the caller's connection instead of going through
        /// the queue, and drops the index only if one is tracked.
        /// </summary>
        void ISQLDisposable.Dispose(SQLiteConnection conn)
        {
            if (_tmpIndexNameForPersonIdColumn == null)
                return;

            DeletePersonIndex(conn);
        }

        /// <summary>
        /// This is the single place that both drops the index and clears the name, so the two
        /// tear-down paths leave the field in the same state.
        /// </summary>
        private void DeletePersonIndex(SQLiteConnection conn)
        {
            DeleteIndex(conn, _tmpIndexNameForPersonIdColumn);
            _tmpIndexNameForPersonIdColumn = null;
        }
    }
}
