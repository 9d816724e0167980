/*
 * Handles ChildRelationship rows, each pairing a PersonID with a RelationshipID plus flags such as
 * Preferred and a ChildOrder sort position. Bulk edits run synchronously through
 * ExecuteCommandSync. The full scan commits first, then streams rows to a caller's callback on one
 * of two operation queues. The preferred-link helper marks one row for a person only when none is
 * marked yet, and returns the IDs of all that person's rows after an update.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;

using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.Utils;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteChildProvider : SQLiteDataObjectProvider, IChildProvider
    {
        public SQLiteChildProvider(ISQLiteDatabaseManager databaseManager)
            : base(databaseManager)
        {
        }

        public override string TableName { get { return "ChildRelationship"; } }

        /// <summary>
        /// Commits the person and relationship providers, the targets of PersonID and
        /// RelationshipID.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.PersonProvider.Commit();
            DatabaseManager.RelationshipProvider.Commit();
        }

        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary<string, object>()
            {
                { "PersonID", 0 },
                { "RelationshipID", 0 },
                { "Preferred", 0 },
                { "Nature1", 0 },
                { "Nature2", 0 },
                { "ChildOrder", 0 },
                { "Private", 0 },
            };
        }
        /// <summary>
        /// Clears the child sort order (set to 0) for all child relationship records.
        /// </summary>
        public void ClearChildSortOrder()
        {
            // Errors from the update are swallowed, so callers get no signal that ChildOrder was
            // not reset; a null connection likewise does nothing.
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    string cmdText = string.Format("UPDATE {0} SET ChildOrder = 0", TableName);
                    SQLiteCommand cmd = GetSQLiteCommand(cmdText);

                    cmd.ExecuteNonQuery();
                });
            }
            catch (Exception) { }
        }

        /// <summary>
        /// Streams every PersonID/RelationshipID pair to callback, on the main queue when
        /// useMainOperationQueue is set and on the long-operation queue otherwise.
        /// </summary>
        public void IterateChildRelationship(Action<long, long> callback, bool useMainOperationQueue = false)
        {
            Commit();

            string query = string.Format("SELECT PersonID, RelationshipID FROM {0}", TableName);
            Action<SQLiteDataReader> innerCallback = (sqReader) =>
            {
                long personID = sqReader.GetInt64(0);
                long childRelationshipID = sqReader.GetInt64(1);
                // The callback gets RelationshipID first and PersonID second, the reverse of the
                // selected column order.
                callback(childRelationshipID, personID);
            };
            RunQueryWithAction(innerCallback, query, useMainOperationQueue ? MainOperationQueue : LongOperationQueue);
        }

        public IList<long> SetPreferredChildRelationshipIfAbsent(long personID, long childRelationshipID, DateTime? updateTime = null)
        {
            try
            {
                IList<long> allIDs = new List<long>();

                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // The as-cast yields null when the main queue is not a command cache manager,
                    // and that null is passed on.
                    ISQLiteCommandCacheManager cachedMng = MainOperationQueue as ISQLiteCommandCacheManager;
                    PrepareBeforeRead(conn, cachedMng);

                    SQLiteParameter personIDParam = new SQLiteParameter();
                    personIDParam.Value = personID;

                    SQLiteParameter childRelationshipIDParam = new SQLiteParameter();
                    childRelationshipIDParam.Value = childRelationshipID;

                    if (!updateTime.HasValue)
                    {
                        updateTime = DateTime.UtcNow;
                    }

                    SQLiteParameter updateDateParam = new SQLiteParameter();
                    updateDateParam.Value = updateTime;

                    // (ID = ?) evaluates to 1 for the chosen row and 0 for the person's other
                    // rows, and NOT EXISTS skips the update when the person already has a
                    // preferred row. Example: person 7 with rows 10 and 11, neither preferred,
                    // called with 11 sets row 11 to 1 and row 10 to 0 and stamps both.
                    string cmdText = 
                        "UPDATE ChildRelationship " 
                        + "SET Preferred = (ID = ?)  ,UpdateDate = ? "
                        + "WHERE PersonID = ? "
                        + "AND NOT EXISTS("
                                + "SELECT CR.ID FROM ChildRelationship as CR "
                                + "WHERE CR.PersonID = ? "
                                + "AND CR.Preferred = 1"
                            + ")";
                    SQLiteCommand cmd = GetSQLiteCommand(cmdText);
                    // Parameters bind by position: relationship ID, update time, then the person
                    // ID twice.
                    cmd.Parameters.Add(childRelationshipIDParam);
                    cmd.Parameters.Add(updateDateParam);
                    cmd.Parameters.Add(personIDParam);
                    cmd.Parameters.Add(personIDParam);
                    // No connection, a person with no rows, or an existing preferred row all give
                    // an empty list. If childRelationshipID is not one of the person's rows, every
                    // row is set to 0 and their IDs are still returned.
                    if (cmd.ExecuteNonQuery() > 0)
                    {
                        cmdText = "SELECT ChildRelationship.ID FROM ChildRelationship WHERE PersonID = ?";
                        SQLiteCommand cmdSelect = GetSQLiteCommand(cmdText);
                        cmdSelect.Parameters.Add(personIDParam);

                        using (var dataReader = cmdSelect.ExecuteReader())
                        {
                            while (dataReader.Read())
                            {
                                allIDs.Add(dataReader.GetInt64(0));
                            }
                        }
                    }
                });

                return allIDs;
            }
            catch (Exception exc)
            {
                // Any failure is rethrown as DataIsNotAvailableException, with the original as the
                // inner exception.
                throw new DataIsNotAvailableException("", exc);
            }
        }
    }
}
