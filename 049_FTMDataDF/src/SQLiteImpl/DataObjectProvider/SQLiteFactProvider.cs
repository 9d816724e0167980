/*
 * Reads and updates rows of the Fact table over SQLite. Each fact belongs to an owner row named by
 * LinkID and LinkTableID, such as a person or a relationship; it can point to a place through
 * PlaceID and can be cited by SourceLink rows. Queries run inside ExecuteCommandSync or an
 * operation queue's ExecuteSync callback, which returns early on a null connection, and failures
 * are rethrown as DataIsNotAvailableException. Before reading, methods commit this provider or the
 * providers whose tables the SQL touches. Bulk lookups copy the caller's IDs into a temporary
 * table, join against it, then drop it. Several queries report a relationship's facts once under
 * each partner.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.Data.Common;
using System.Data.SQLite;
using System.Linq;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Shared.Logging;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using Utils;

    internal partial class SQLiteFactProvider : SQLiteDataObjectProvider, IFactProvider, IDataObjectProvider, IFactProviderForReports
    {
        /// <summary>
        /// Alias for an extra leading column that holds the ID each returned fact is reported
        /// under. Queries order by it, and readers group or tag rows by its value.
        /// </summary>
        private const string LookupIDstr = "LookupID";

        /// <summary>
        /// Set once the per-connection temporary table of localized fact type names has been
        /// created and filled. It stops a second INSERT from duplicating the names. Dispose(conn)
        /// clears it because a SQLite temporary table lasts only as long as its connection.
        /// </summary>
        private bool _tempFactTypeLocalizedTable = false;

        public SQLiteFactProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
        }

        /// <summary>
        /// Overridden so the base provider and the SQL built here with {TableName} both address the
        /// Fact table.
        /// </summary>
        public override string TableName
        {
            get { return "Fact"; }
        }

        /// <summary>
        /// Default column values for fact rows: no owner (LinkID and LinkTableID 0), fact type 0,
        /// not preferred, not private, and zero media and source counts. A new dictionary is built
        /// on each call, so a caller that changes it does not affect later calls.
        /// </summary>
        protected override IDictionary<string, object> DefaultValues()
        {
            return new Dictionary <string, object>() 
            {
                {"LinkID", 0},
                {"LinkTableID", 0},
                {"FactTypeID", 0},
                {"Preferred", false},
                {"Private", 0},
                {"MediaLinkedCounts", 0},
                {"SourceLinkedCounts", 0}
            };
        }

        /// <summary>
        /// Commits the fact-type and place providers, whose rows facts refer to through FactTypeID
        /// and PlaceID.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.FactTypeProvider.Commit();
            DatabaseManager.PlaceProvider.Commit();
        }
        
        /// <summary>
        /// Returns the IDs of facts cited by one source, found through SourceLink rows whose
        /// LinkTableID marks a fact. The set is created only when the reader has rows, so a source
        /// citing no facts, or a null connection, yields null rather than an empty set.
        /// </summary>
        public ICollection<long> GetFactsAssociatedWithSource(long sourceId)
        {
            // Commits the source-link provider first, because this query reads SourceLink rather
            // than this provider's own table.
            DatabaseManager.SourceLinkProvider.Commit();
            HashSet<long> retVal = null;
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        const string commandText = @"SELECT f.ID FROM SourceLink sl JOIN Fact f ON sl.LinkID = f.ID AND sl.LinkTableID = ? WHERE sl.SourceID = ?";
                        var cmd = GetSQLiteCommand(commandText);
                        // Placeholders bind by position: the first is the fact table index inside
                        // the JOIN and the second is the source ID in WHERE.
                        cmd.Parameters.Add(new SQLiteParameter() { Value = (int)TableIndexes.Fact });
                        cmd.Parameters.Add(new SQLiteParameter() { Value = sourceId });
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.HasRows && retVal == null)
                            {
                                retVal = new HashSet<long>();
                            }

                            while (reader.Read())
                            { 
                                retVal.Add(reader.GetInt64(0));
                            }
                        }
                    });
                return retVal;
            }
            catch (Exception e)
            {
                // Any failure, including a SQL error, reaches the caller as
                // DataIsNotAvailableException wrapping the original exception.
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Returns the owner's ID only when the fact is owned by a relationship. For a fact owned
        /// by anything else, or for an ID with no row, the result stays null. Example: a row with
        /// LinkID 12 and the Relationship table index in LinkTableID yields 12.
        /// </summary>
        public long? GetAssociatedRelationship(long factId)
        {
            Commit();
            long? retVal = null;
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        string commandText = $"SELECT LinkID, LinkTableID FROM {TableName} WHERE ID = ?";
                        var cmd = GetSQLiteCommand(commandText);
                        cmd.Parameters.Add(new SQLiteParameter() { Value = factId });
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                long linkId = reader.GetInt64(0);
                                if (reader.GetInt32(1) == (int)TableIndexes.Relationship)
                                {
                                    retVal = linkId;
                                }
                            }
                        }
                    });
                return retVal;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Retrieves AKA fact IDs
        /// </summary>
        /// <returns>AKA fact IDs</returns>
        public ICollection<long> GetAkaFactIDList()
        {
            // The set collects LinkID values of person-owned facts of the AKA type, not fact IDs.
            // Each entry is therefore a person with at least one AKA fact, listed once however
            // many such facts they have. Rows with LinkID 0 or below are skipped, and no matching
            // rows gives null rather than an empty set.
            Commit();
            HashSet<long> retVal = null;
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        // The table index and fact type are written into the SQL as integer
                        // literals, so this command takes no parameters.
                        string commandText = $"SELECT LinkID FROM Fact WHERE LinkID > 0 AND LinkTableID = {(int)FTM.Data.DF.DataObjectProvider.TableIndexes.Person} AND FactTypeID = {(int)FactTypeIDs.AKA}";
                        using (var reader = GetSQLiteCommand(commandText).ExecuteReader())
                        {
                            if (reader.HasRows && retVal == null)
                            {
                                retVal = new HashSet<long>();
                            }

                            while (reader.Read())
                            {
                                retVal.Add(reader.GetInt64(0));
                            }
                        }
                    });
                return retVal;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Checks whether the object has any fact with a place
        /// </summary>
        /// <returns>True if such a fact exists.</returns>
        public bool HasFactsWithPlacesLinkedToObject(long objectId, long objectTableId)
        {
            // Looks for any fact owned by row objectId of the table objectTableId whose PlaceID is
            // set. LIMIT 1 lets SQLite stop at the first match.
            Commit();
            try
            {
                bool found = false;
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        string commandText = "SELECT PlaceID FROM Fact WHERE LinkID = ? AND LinkTableID = ? AND PlaceID IS NOT NULL LIMIT 1";
                        var cmd = GetSQLiteCommand(commandText);
                        cmd.Parameters.Add(new SQLiteParameter() { Value = objectId });
                        cmd.Parameters.Add(new SQLiteParameter() { Value = objectTableId });
                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader.Read())
                            {
                                found = true;
                            }
                        }
                    });
                return found;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Calls action once for each distinct non-null fact Text, passing the number of facts that
        /// share it. whereClause is inserted verbatim after an AND, and parameters are passed on to
        /// RunQueryWithAction for any placeholders it contains. Example: three facts with Text
        /// "Farmer" and one with "Clerk" give action("Farmer", 3) and action("Clerk", 1), in the
        /// order SQLite returns the groups.
        /// </summary>
        public void ProcessFactDescription(Action<string, int> action, string whereClause, params object[] parameters)
        {
            Commit();
            string commandText = null;
            // A null or empty whereClause drops the extra condition, so every fact with text is
            // counted.
            if (string.IsNullOrEmpty(whereClause))
            {
                commandText = $"SELECT Text, Count(*) FROM {TableName} WHERE Text IS NOT NULL GROUP BY Text";
            }
            else
            {
                commandText = $"SELECT Text, Count(*) FROM {TableName} WHERE Text IS NOT NULL AND {whereClause} GROUP BY Text";
            }
            Action<SQLiteDataReader> readerAction = (sqReader) =>
            {
                // Text is read as a string and the count as an int. The WHERE Text IS NOT NULL
                // filter means GetString never sees a NULL here.
                string displayName = sqReader.GetString(0);
                int count = sqReader.GetInt32(1);
                action(displayName, count);
            };
            RunQueryWithAction(readerAction, commandText, parameters);
        }

        /// <summary>
        /// Clears Preferred on the facts of one owner and fact type, optionally sparing
        /// ignoredFact, and returns the IDs of the facts it cleared. The IDs are read only when the
        /// UPDATE reported at least one row, so no matching fact gives an empty list. Example:
        /// owner 10 with type-3 facts 1, 2 and 3 and ignoredFact 2 clears facts 1 and 3 and returns
        /// [1, 3].
        /// </summary>
        public IList<long> ResetPreferredFlag(long linkID, int linkTableID, long factTypeID, long? ignoredFact = null)
        {
            IList <long> retVal = new List<long>();
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        // The parameter objects are created once and added to both commands, so
                        // the SELECT repeats the UPDATE's filter exactly, including the exclusion
                        // of ignoredFact.
                        var param1 = new SQLiteParameter { Value = linkID };
                        var param2 = new SQLiteParameter { Value = linkTableID };
                        var param3 = new SQLiteParameter { Value = factTypeID };
                        SQLiteParameter param4 = null;
                        if (ignoredFact.HasValue)
                        {
                            param4 = new SQLiteParameter() { Value = ignoredFact.Value };
                        }
                        string commandText = null;
                        if (ignoredFact.HasValue)
                        {
                            commandText = "UPDATE Fact SET Preferred = 0 WHERE LinkID = ? AND LinkTableID = ? AND FactTypeID  = ? AND ID <> ?";
                        }
                        else
                        {
                            commandText = "UPDATE Fact SET Preferred = 0 WHERE LinkID = ? AND LinkTableID = ? AND FactTypeID  = ?";
                        }

                        var cmd = GetSQLiteCommand(commandText);
                                            
                        cmd.Parameters.Add(param1);
                        cmd.Parameters.Add(param2);
                        cmd.Parameters.Add(param3);
                        // The extra ID <> ? condition exists only when ignoredFact has a value, so
                        // the fourth parameter is added only then. The placeholder count and the
                        // parameter count must stay in step.
                        if (ignoredFact.HasValue)
                        {
                            cmd.Parameters.Add(param4);
                        }
                        if (cmd.ExecuteNonQuery() > 0)
                        {
                            if (ignoredFact.HasValue)
                            {
                                commandText = "SELECT Fact.ID FROM Fact WHERE LinkID = ? AND LinkTableID = ? AND FactTypeID = ? AND ID <> ?";
                            }
                            else
                            {
                                commandText = "SELECT Fact.ID FROM Fact WHERE LinkID = ? AND LinkTableID = ? AND FactTypeID = ?";
                            }
                            var cmd2 = GetSQLiteCommand(commandText);

                            cmd2.Parameters.Add(param1);
                            cmd2.Parameters.Add(param2);
                            cmd2.Parameters.Add(param3);
                            if (ignoredFact.HasValue)
                            {
                                cmd2.Parameters.Add(param4);
                            }
                            using (var reader = cmd2.ExecuteReader())
                            {
                                while (reader.Read())
                                {
                                    retVal.Add(reader.GetInt64(0));
                                }
                            }
                        }
                    });
                return retVal;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Marks one fact as preferred without touching its siblings. After ResetPreferredFlag with
        /// ignoredFact set to the same ID, this fact is the only preferred one of its type for its
        /// owner. An unknown ID updates no row and raises no error.
        /// </summary>
        public void SetPreferredFlag(long factID)
        {
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        string commandText = "UPDATE Fact SET Preferred = 1 WHERE ID = ?";
                        var cmd = GetSQLiteCommand(commandText);
                        cmd.Parameters.Add(new SQLiteParameter() { Value = factID });
                        cmd.ExecuteNonQuery();
                    });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Lists citations of person-owned facts as (fact ID, source ID, person ID) tuples, one for
        /// each SourceLink row that cites a fact. A non-empty peopleFilter limits the result to
        /// those people, while a null or empty filter returns citations for all people.
        /// longOperation runs the work on the long-operation queue instead of the main one.
        /// </summary>
        public IList<Tuple<long, long, long>> FindFactAndCitationsForPeople(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation)
        {
            var result = new List<Tuple<long, long, long>>();
            try
            {
                var queue = longOperation ? LongOperationQueue : MainOperationQueue;
                queue.ExecuteSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        // {0} receives the optional JOIN against the temporary ID table and {1}
                        // the optional preferred-only condition. Both are null when unused, and
                        // string.Format writes a null argument as empty text.
                        string commandText = "SELECT Fact.ID, SourceLink.SourceID, Fact.LinkID FROM Fact JOIN SourceLink ON Fact.ID = SourceLink.LinkID " +
                            " {0} WHERE SourceLink.LinkTableID = ? and Fact.LinkTableID = ? {1}";

                        string joinFactOnPeopleIn = null;
                        string tempPeopleTableName = null;

                        if ((peopleFilter != null) && (peopleFilter.Count > 0))
                        {
                            // A GUID in "N" format is 32 hex digits without hyphens, so the name
                            // works as an unquoted identifier and does not clash with another
                            // temporary table on the connection.
                            tempPeopleTableName = "TempIDs_" + Guid.NewGuid().ToString("N");
                            conn.WriteListIntoTemporaryTable<long>(peopleFilter, tempPeopleTableName, null, true, false);
                            joinFactOnPeopleIn = $"JOIN {tempPeopleTableName} ON {tempPeopleTableName}.ID = Fact.LinkID";
                        }

                        string onlyPreferedInCommand = null;
                        if (amongPreferedFactsOnly)
                        {
                            onlyPreferedInCommand = "AND Fact.Preferred = 1";
                        }

                        commandText = string.Format(commandText, joinFactOnPeopleIn, onlyPreferedInCommand);

                        // When the query names the new temporary table, it is built as a fresh
                        // command on this connection and disposed in the finally block. Otherwise
                        // the command comes from GetSQLiteCommand for the chosen queue and is not
                        // disposed here.
                        var cmd = (tempPeopleTableName == null) ? GetSQLiteCommand(queue, commandText) : new SQLiteCommand(commandText, conn);
                        // Parameters bind in order: SourceLink.LinkTableID must match the fact
                        // table index and Fact.LinkTableID the person table index.
                        cmd.Parameters.Add(new SQLiteParameter() { Value = TableIndexes.Fact });
                        cmd.Parameters.Add(new SQLiteParameter() { Value = TableIndexes.Person });

                        try
                        {
                            using (var reader = cmd.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        result.Add(new Tuple<long, long, long>(reader.GetInt64(0), reader.GetInt64(1), reader.GetInt64(2)));
                                    }
                                }
                            }
                        }
                        finally
                        {
                            if (tempPeopleTableName != null)
                            {
                                cmd.Dispose();
                            }
                        }

                        // Drops the temporary table after the reader is closed so it does not stay
                        // on the connection.
                        if (tempPeopleTableName != null)
                        {
                            using (var cmdOut = new SQLiteCommand(conn))
                            {
                                cmdOut.CommandText = string.Format("DROP TABLE IF EXISTS " + tempPeopleTableName);
                                cmdOut.ExecuteNonQuery();
                            }
                        }
                    });

            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
            return result;
        }

        /// <summary>
        /// Lists citations of relationship-owned facts, reporting each cited fact once per partner
        /// as (fact ID, source ID, partner ID). With a null or empty peopleFilter both partners of
        /// every cited relationship fact are reported; otherwise only partners in the filter are.
        /// </summary>
        public IList<Tuple<long, long, long>> FindFactAndCitationsForRelationships(IList<long> peopleFilter, bool amongPreferedFactsOnly, bool longOperation)
        {
            var result = new List<Tuple<long, long, long>>();
            try
            {
                var queue = longOperation ? LongOperationQueue : MainOperationQueue;
                queue.ExecuteSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        string commandText = "SELECT Fact.ID, SourceLink.SourceID, Relationship.Person1ID, Relationship.Person2ID FROM Fact JOIN SourceLink ON Fact.ID = SourceLink.LinkID " +
                            "JOIN Relationship ON Relationship.ID = Fact.LinkID " +
                            " {0} WHERE SourceLink.LinkTableID = ? and Fact.LinkTableID = ? {1}";

                        string joinFactOnPeopleIn = null;
                        string tempPeopleTableName = null;

                        if ((peopleFilter != null) && (peopleFilter.Count > 0))
                        {
                            tempPeopleTableName = "TempIDs_" + Guid.NewGuid().ToString("N");
                            conn.WriteListIntoTemporaryTable<long>(peopleFilter, tempPeopleTableName, null, true, false);
                            // The OR join produces one row per listed partner, so a relationship
                            // whose two partners are both in the filter returns each citation
                            // twice.
                            joinFactOnPeopleIn = $"JOIN {tempPeopleTableName} ON (({tempPeopleTableName}.ID = Relationship.Person1ID) " +
                                            $" OR ({tempPeopleTableName}.ID = Relationship.Person2ID))";
                        }

                        string onlyPreferedInCommand = null;
                        if (amongPreferedFactsOnly)
                        {
                            onlyPreferedInCommand = "AND Fact.Preferred = 1";
                        }

                        commandText = string.Format(commandText, joinFactOnPeopleIn, onlyPreferedInCommand);

                        var cmd = (tempPeopleTableName == null) ? GetSQLiteCommand(queue, commandText) : new SQLiteCommand(commandText, conn);
                        // Here Fact.LinkTableID must match the relationship table index, which is
                        // why the Relationship join resolves Fact.LinkID.
                        cmd.Parameters.Add(new SQLiteParameter() { Value = TableIndexes.Fact });
                        cmd.Parameters.Add(new SQLiteParameter() { Value = TableIndexes.Relationship });

                        try
                        {
                            using (var reader = cmd.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        var factId = reader.GetInt64(0);
                                        var sourceId = reader.GetInt64(1);

                                        // A NULL partner column adds no tuple for that side.
                                        if (!reader.IsDBNull(2))
                                        {
                                            var relPersonId = reader.GetInt64(2);
                                            // When a filter is given, only the partners who are
                                            // in it are reported. The other side of the relationship is
                                            // skipped even though the join matched the row.
                                            if (tempPeopleTableName == null || peopleFilter.Contains(relPersonId))
                                            {
                                                result.Add(new Tuple<long, long, long>(factId, sourceId, relPersonId));
                                            }
                                        }
                                        if (!reader.IsDBNull(3))
                                        {
                                            var relPersonId = reader.GetInt64(3);
                                            if (tempPeopleTableName == null || peopleFilter.Contains(relPersonId))
                                            {
                                                result.Add(new Tuple<long, long, long>(factId, sourceId, relPersonId));
                                            }
                                        }
                                    }
                                    // Distinct compares the tuples by value and removes the
                                    // repeats caused by the double join match. Example: filter {1,
                                    // 2} and a relationship of persons 1 and 2 with one citation
                                    // give two joined rows, each adding (f, s, 1) and (f, s, 2);
                                    // Distinct leaves those two.
                                    result = result.Distinct().ToList();
                                }
                            }
                        }
                        finally
                        {
                            if (tempPeopleTableName != null)
                            {
                                cmd.Dispose();
                            }
                        }

                        if (tempPeopleTableName != null)
                        {
                            using (var cmdOut = new SQLiteCommand(conn))
                            {
                                cmdOut.CommandText = string.Format("DROP TABLE IF EXISTS " + tempPeopleTableName);
                                cmdOut.ExecuteNonQuery();
                            }
                        }
                    });

            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
            return result;
        }

        /// <summary>
        /// Builds a SELECT of whole fact rows owned by rows of linkTable whose IDs are in the
        /// temporary table, optionally only preferred facts and only the given fact types. A null
        /// factTypeIds means no type filter. An empty list produces IN (), which SQLite evaluates
        /// as false, so no facts are returned. Ordering by LinkID keeps each owner's facts adjacent
        /// for grouping.
        /// </summary>
        private string GetQueryFactsForLinkedObjects(
            TableIndexes linkTable,
            string tableNameWithIDs,
            IList<int> factTypeIds = null,
            bool onlyPreferred = false)
        {
            string factTypeIdsStr = factTypeIds != null ? $"({string.Join(",", factTypeIds)})" : null;
            return string.Format(
                $"SELECT * FROM {TableName} WHERE " +
                $"{Fact.LinkTableIDColumnName} = {(int)linkTable} " +
                (onlyPreferred ? $"AND {Fact.PreferredColumnName} = 1 " : string.Empty) +
                (factTypeIds != null ? $"AND {Fact.FactTypeIDColumnName} IN {factTypeIdsStr} " : string.Empty) +
                $"AND {Fact.LinkIDColumnName} IN (SELECT {Fact.IDColumnName} FROM {tableNameWithIDs}) " +
                $"ORDER BY {Fact.LinkIDColumnName}");
        }

        /// <summary>
        /// Builds a two-part UNION whose first column, LookupID, is the person each fact is
        /// reported under. The first part takes person-owned facts whose LinkID is in the temporary
        /// table. The second joins each relationship to every listed partner, so a relationship
        /// with both partners listed appears under each. UNION drops only rows identical in every
        /// column, and rows under different people differ in LookupID, so both are kept. Ordering
        /// by LookupID keeps each person's facts adjacent.
        /// </summary>
        private string GetQueryFactsForPeople(string tableNameWithIDs,
            IEnumerable<int> factTypeIds = null,
            bool onlyPreferred = false)
        {

            string factTypeIdsStr = factTypeIds != null ? $"({String.Join(",", factTypeIds)})" : null;

            return string.Format(
                $"SELECT {Fact.LinkIDColumnName} as {LookupIDstr}, * FROM {TableName} WHERE " +
                (onlyPreferred ? $"{Fact.PreferredColumnName} = 1 AND " : string.Empty) +
                $"{Fact.LinkTableIDColumnName} = {(int)TableIndexes.Person} " +
                (factTypeIds != null ? $"AND {Fact.FactTypeIDColumnName} IN {factTypeIdsStr} " : string.Empty) +
                $"AND {Fact.LinkIDColumnName} IN {tableNameWithIDs} " +
                $"UNION " +
                $"SELECT r.{LookupIDstr} as {LookupIDstr}, f.* FROM {TableName} f JOIN (SELECT p.ID as {LookupIDstr}, r2.* FROM {Relationship.DefaultTableName} r2 JOIN {tableNameWithIDs} p ON r2.{Relationship.Person1IDColumnName} = p.ID OR r2.{Relationship.Person2IDColumnName} = p.ID ) r ON r.ID = f.{Fact.LinkIDColumnName} " +
                $"WHERE " +
                (onlyPreferred ? $"{Fact.PreferredColumnName} = 1 AND " : string.Empty) +
                $"{Fact.LinkTableIDColumnName} = {(int)TableIndexes.Relationship} " +
                (factTypeIds != null ? $"AND f.{Fact.FactTypeIDColumnName} IN {factTypeIdsStr} " : string.Empty) +
                $"ORDER BY {LookupIDstr}");
        }

        /// <summary>
        /// Returns the facts of each owner in linkIds, keyed by owner ID; owners without matching
        /// facts get no key. It commits this provider, writes the IDs to a temporary table, reads
        /// rows ordered by LinkID, and starts a new list each time LinkID changes. Example: rows
        /// with LinkID 4, 4, 9 give {4: [a, b], 9: [c]}.
        /// </summary>
        private IDictionary<int, IEnumerable<IDataObject>> GetFactsForLinkedObjects(
            TableIndexes linkTable,
            IList<int> linkIds,
            IList<int> factTypeIds = null,
            bool onlyPreferred = false)
        {
            Dictionary<int, IEnumerable<IDataObject>> resultDictionary = new Dictionary<int, IEnumerable<IDataObject>>();
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        DatabaseManager.FactProvider.Commit();
                        string tableNameWithIDs = SQLiteHelpers.CreateIDsTempTable(
                            conn, 
                            linkIds, 
                            GetSQLiteCommand,
                            true,
                            true);
                        // When CreateIDsTempTable returns no name there is nothing to join
                        // against, so the result stays empty.
                        if (string.IsNullOrEmpty(tableNameWithIDs))
                        {
                            return;
                        }

                        string commandText = GetQueryFactsForLinkedObjects(linkTable, tableNameWithIDs, factTypeIds, onlyPreferred);

                        using (var reader = GetSQLiteCommand(commandText).ExecuteReader()) 
                        {
                            IList<IDataObject> factsPerSource = null;
                            // activeSourceId starts at 0, so the first row opens a list unless its
                            // key is 0; rows keyed 0 sort first and, with factsPerSource still
                            // null, are not collected. A key that reappeared after a different one
                            // would make Dictionary.Add throw, which the ORDER BY prevents.
                            int activeSourceId = 0;
                            while (reader.Read())
                            {
                                // A null data object from the reader is skipped and does not
                                // affect grouping.
                                var factDataObject = CreateDataObjectFromSQLReader(reader, false);
                                if (factDataObject != null)
                                {
                                    // LinkID is the owner ID, narrowed with ToInt32 to fit the
                                    // int-keyed dictionary.
                                    int sourceID = factDataObject["LinkID"].ToInt32();
                                    if (sourceID != activeSourceId)
                                    {
                                        activeSourceId = sourceID;
                                        factsPerSource = new List<IDataObject>();

                                        resultDictionary.Add(sourceID, factsPerSource);
                                    }

                                    if (factsPerSource != null)
                                    {
                                        factsPerSource.Add(factDataObject);
                                    }
                                }
                            }
                        }

                        // Dropped only after the reader is disposed, because the query reads the
                        // table until its last row.
                        SQLiteHelpers.DeleteIDsTempTable(conn, tableNameWithIDs);
                    });
                return resultDictionary;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }


        /// <summary>
        /// Groups like GetFactsForLinkedObjects but keys on the LookupID column of
        /// GetQueryFactsForPeople. Each person's list therefore holds both their own facts and the
        /// facts of relationships they belong to. The fact, person and relationship providers are
        /// committed first because the query reads all three tables.
        /// </summary>
        private IDictionary<int, IEnumerable<IDataObject>> GetAllFactsForPeople(
            IList<int> peopleIds,
            IList<int> factTypeIds = null,
            bool onlyPreferred = false)
        {
            Dictionary<int, IEnumerable<IDataObject>> resultDictionary = new Dictionary<int, IEnumerable<IDataObject>>();
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        DatabaseManager.FactProvider.Commit();
                        DatabaseManager.PersonProvider.Commit();
                        DatabaseManager.RelationshipProvider.Commit();
                        string tableNameWithIDs = SQLiteHelpers.CreateIDsTempTable(
                            conn, 
                            peopleIds, 
                            GetSQLiteCommand,
                            true, 
                            true);
                        if (string.IsNullOrEmpty(tableNameWithIDs))
                        {
                            return;
                        }

                        // LookupID is put at position 0 to match the query, which selects it
                        // before the fact columns, so the names follow the reader's column order.
                        var columnNames = ColumnNames.ToList();
                        columnNames.Insert(0, LookupIDstr);

                        string commandText = GetQueryFactsForPeople(tableNameWithIDs, factTypeIds, onlyPreferred);

                        using (var reader = GetSQLiteCommand(commandText).ExecuteReader())
                        {
                            IList<IDataObject> factsPerSource = null;
                            int activeSourceId = 0;
                            while (reader.Read())
                            {
                                var factDataObject = CreateDataObjectFromSQLReader(reader, false, columnNames);
                                if (factDataObject != null)
                                {
                                    // Grouping uses the person the row was reported under, not the
                                    // fact's own LinkID, which for relationship facts is a
                                    // relationship ID.
                                    int sourceID = factDataObject[LookupIDstr].ToInt32();
                                    if (sourceID != activeSourceId)
                                    {
                                        activeSourceId = sourceID;
                                        factsPerSource = new List<IDataObject>();

                                        resultDictionary.Add(sourceID, factsPerSource);
                                    }

                                    if (factsPerSource != null)
                                    {
                                        factsPerSource.Add(factDataObject);
                                    }
                                }
                            }
                        }

                        SQLiteHelpers.DeleteIDsTempTable(conn, tableNameWithIDs);
                    });
                return resultDictionary;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Keys are person IDs. A relationship fact appears under each listed partner.
        /// </summary>
        public IDictionary<int, IEnumerable<IDataObject>> GetFactsForPeople(IList<int> peopleIds, IList<int> factTypeIds = null, bool onlyPreferred = false)
        {
            return GetAllFactsForPeople(peopleIds, factTypeIds, onlyPreferred);
        }

        /// <summary>
        /// Commits the relationship provider, then runs the generic linked-object query with
        /// relationship IDs matched against Fact.LinkID.
        /// </summary>
        public IDictionary<int, IEnumerable<IDataObject>> GetFactsForRelationships(IList<int> relationshipsIds, IList<int> factTypeIds = null, bool onlyPreferred = false)
        {
            DatabaseManager.RelationshipProvider.Commit();
            return GetFactsForLinkedObjects(TableIndexes.Relationship, relationshipsIds, factTypeIds, onlyPreferred);
        }

        /// <summary>
        /// Finds the first fact after startSearchingFromRowId whose formatted display text matches
        /// regexp, returning its (RowId, ID), or null when none does. Facts of type 1 are tested
        /// only by their formatted name. Other facts match if any of the formatted place, short
        /// place, text or date matches. Passing the returned RowId back as startSearchingFromRowId
        /// continues with later rows.
        /// </summary>
        public Tuple<long, long> FindFactsByRegexp(string regexp, long startSearchingFromRowId)
        {
            Tuple<long, long> result = null;
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        // Doubling each single quote keeps the pattern inside the SQL string
                        // literal it is spliced into; for example it's becomes it''s.
                        string re = regexp.Replace("'", "''");
                        DatabaseManager.FactProvider.Commit();
                        DatabaseManager.PlaceProvider.Commit();
                        // Each formatter gets its own GUID key in the shared
                        // CustomFunctionParameterProvider. The key is spliced in as the first SQL
                        // argument, so each FORMAT_FACT_ call carries the key of its registered
                        // parameter object.
                        var formatWithFactNameParameter = Guid.NewGuid();

                        CustomFunctionParameterProvider.Instance.AddParameter(
                            formatWithFactNameParameter, 
                            new FormattingFunctionParameterBase(null));

                        string factNameConditionline = "FactTypeID = 1 AND FORMAT_FACT_NAME('" + 
                            formatWithFactNameParameter.ToString() + "', ID, FactTypeID, Text, PlaceID, Date) REGEXP '" + re + "'";

                        var formatWithPlaceParameter = Guid.NewGuid();
                        CustomFunctionParameterProvider.Instance.AddParameter(
                            formatWithPlaceParameter, 
                            new FormattingFunctionParameterBase(null));

                        // The place name comes from a correlated subquery on PlaceID. LIMIT 1
                        // keeps it a single value, and a fact with no place passes NULL.
                        string factPlacelineCondition = "FORMAT_FACT_PLACE('" + 
                            formatWithPlaceParameter.ToString() + "', ID, FactTypeID, Text, PlaceID, Date, " +
                            "(SELECT Place.Name FROM Place WHERE Place.ID = Fact.PlaceId LIMIT 1) ) REGEXP '" + re + "'";
                        
                        var formatWithPlaceShortParameter = Guid.NewGuid();
                        CustomFunctionParameterProvider.Instance.AddParameter(
                            formatWithPlaceShortParameter,
                            new FormattingFunctionParameterBase(null));

                        string factPlaceShortlineCondition = "FORMAT_FACT_PLACESHORT('" + 
                            formatWithPlaceShortParameter.ToString() + "', ID, FactTypeID, Text, PlaceID, Date, " +
                            "(SELECT Place.DisplayName FROM Place WHERE Place.ID = Fact.PlaceId LIMIT 1)"+
                            ") REGEXP '" + re + "'";

                        var formatWithFactDescriptionParameter = Guid.NewGuid();

                        CustomFunctionParameterProvider.Instance.AddParameter(
                            formatWithFactDescriptionParameter,
                            new FormattingFunctionParameterBase(null));

                        string factDescriptionLineCondition = "FORMAT_FACT_TEXT('" + 
                            formatWithFactDescriptionParameter.ToString() + "', ID, FactTypeID, Text, PlaceID, Date) REGEXP '" + re + "'";

                        var formatWithFactDateParameter = Guid.NewGuid();

                        CustomFunctionParameterProvider.Instance.AddParameter(
                            formatWithFactDateParameter,
                            new FormattingFunctionParameterBase(null));

                        string factDateLineCondition = "FORMAT_FACT_DATE('" + 
                            formatWithFactDateParameter.ToString() + "', ID, FactTypeID, Text, PlaceID, Date) REGEXP '" + re + "'";


                        // SQLite's REGEXP operator calls a user-defined regexp() function, so this
                        // query needs one on the connection, as it needs the FORMAT_FACT_
                        // functions. The RowId bound is written into the SQL text, and LIMIT 1
                        // stops at the first match.
                        string commandText = "SELECT RowId, ID FROM Fact WHERE ((" + factNameConditionline + ")" +
                            " " +
                            " " +
                            " OR " +
                            " (" +
                            " FactTypeID != 1 " +
                            " AND ( " + factPlacelineCondition + " OR " + 
                                        factPlaceShortlineCondition + " OR " + 
                                        factDescriptionLineCondition + " OR " +
                                        factDateLineCondition + ")))" +
                            $"AND RowId > {startSearchingFromRowId} LIMIT 1";

                        try
                        {
                            using (var cmd = conn.CreateCommand())
                            {
                                cmd.CommandText = commandText;
                                using (var reader = cmd.ExecuteReader())
                                {
                                    if (reader.Read())
                                    {
                                        long retRowId = reader.GetInt64(0);
                                        long retFactId = reader.GetInt64(1);
                                        result = new Tuple<long, long>(retRowId, retFactId);
                                    }
                                }
                            }
                        }
                        finally
                        {
                            // Removing the keys in finally takes them out of the shared provider
                            // even when the query throws.
                            CustomFunctionParameterProvider.Instance.RemoveParameter(formatWithFactNameParameter);
                            CustomFunctionParameterProvider.Instance.RemoveParameter(formatWithPlaceParameter);
                            CustomFunctionParameterProvider.Instance.RemoveParameter(formatWithPlaceShortParameter);
                            CustomFunctionParameterProvider.Instance.RemoveParameter(formatWithFactDescriptionParameter);
                            CustomFunctionParameterProvider.Instance.RemoveParameter(formatWithFactDateParameter);
                        }
                    });
                return result;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }
        /// <summary>
        /// Returns (person ID, fact ID) pairs for facts at any of the given places, sorted by the
        /// person's FullNameReversed and then by localized fact type name. A person-owned fact
        /// gives one pair. A relationship-owned fact gives one pair per partner through the OR
        /// join. A null placeIds returns an empty list.
        /// </summary>
        public IList<Tuple<long, long>> GetPeopleAndFactsForPlace(IEnumerable<long> placeIds)
        {
            var result = new List<Tuple<long, long>>();
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        if (placeIds == null) return;
                        string tempListPlaceIdsTableName = string.Empty;
                        try
                        {
                            // Localized names are computed by FACT_TYPE_LOCALIZE into a temporary
                            // table so the final join and ORDER BY can use them. Running the
                            // INSERT again on the same connection would duplicate the names and
                            // repeat every result row, which the flag prevents.
                            if (!_tempFactTypeLocalizedTable)
                            {
                                using (var factTypeLocalizationCommand = new SQLiteCommand(conn))
                                {
                                    factTypeLocalizationCommand.CommandText = $@"CREATE TEMPORARY TABLE IF NOT EXISTS Temp_FactTypeLocalizedNames (ID INTEGER, NAME NVARCHAR(1001))";
                                    factTypeLocalizationCommand.ExecuteNonQuery();
                                    factTypeLocalizationCommand.CommandText = $@"INSERT INTO Temp_FactTypeLocalizedNames SELECT Id, FACT_TYPE_LOCALIZE(Id, Name) FROM {FactType.DefaultTableName}";
                                    factTypeLocalizationCommand.ExecuteNonQuery();
                                }
                                _tempFactTypeLocalizedTable = true;
                            }
                            // IDs are cast to int for the helper. In C#'s default unchecked
                            // context, a value above int.MaxValue wraps rather than failing.
                            tempListPlaceIdsTableName = 
                                SQLiteHelpers.CreateIDsTempTable(conn, placeIds.Select(id => (int)id).ToList(), null, false, false);

                            string commandText =
                                $@"SELECT PersonId, FactId, FullNameReversed, Temp_FactTypeLocalizedNames.Name FROM (SELECT {Person.DefaultTableName}.Id as PersonId, {Person.DefaultTableName}.FullNameReversed, {Fact.DefaultTableName}.ID as FactId, {Fact.DefaultTableName}.FactTypeId FROM {Fact.DefaultTableName} JOIN {Relationship.DefaultTableName} ON {Relationship.DefaultTableName}.ID = {Fact.DefaultTableName}.LinkID JOIN {Person.DefaultTableName} ON ({Person.DefaultTableName}.ID = {Relationship.DefaultTableName}.Person1ID OR {Person.DefaultTableName}.ID = {Relationship.DefaultTableName}.Person2ID) WHERE {Fact.DefaultTableName}.PlaceID IN {tempListPlaceIdsTableName} AND {Fact.DefaultTableName}.LinkTableID = @relationshipTableId " +
                                $"UNION ALL SELECT {Person.DefaultTableName}.Id as PersonId, {Person.DefaultTableName}.FullNameReversed, {Fact.DefaultTableName}.ID as FactId, {Fact.DefaultTableName}.FactTypeId FROM {Fact.DefaultTableName} JOIN {Person.DefaultTableName} ON {Person.DefaultTableName}.ID = {Fact.DefaultTableName}.LinkID WHERE {Fact.DefaultTableName}.PlaceID IN {tempListPlaceIdsTableName} > 0 AND {Fact.DefaultTableName}.LinkTableID = @personTableId) "+
                                $"JOIN Temp_FactTypeLocalizedNames ON Temp_FactTypeLocalizedNames.ID = FactTypeId ORDER BY FullNameReversed ASC, Temp_FactTypeLocalizedNames.Name ASC";

                            var cmd = GetSQLiteCommand(commandText);

                            // The two table indexes bind by name as @relationshipTableId and
                            // @personTableId, while the place ID table name is spliced into the
                            // text.
                            var param2 = new SQLiteParameter { ParameterName = "@relationshipTableId", Value = (int)TableIndexes.Relationship };
                            cmd.Parameters.Add(param2);

                            var param3 = new SQLiteParameter { ParameterName = "@personTableId", Value = (int)TableIndexes.Person };
                            cmd.Parameters.Add(param3);

                            cmd.ExecuteNonQuery();

                            using (var reader = cmd.ExecuteReader())
                            {
                                if (reader.HasRows)
                                {
                                    while (reader.Read())
                                    {
                                        long personId = reader.GetInt64(0);
                                        long factId = reader.GetInt64(1);
                                        result.Add(new Tuple<long, long>(personId, factId));
                                    }
                                }
                            }

                        }
                        finally
                        {
                            // Only the place ID table is dropped. The localized names table stays
                            // for later calls on the same connection.
                            if (!string.IsNullOrEmpty(tempListPlaceIdsTableName))
                            {
                                SQLiteHelpers.DeleteIDsTempTable(conn, tempListPlaceIdsTableName);
                            }
                        }
                    });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
            return result;
        }

        /// <summary>
        /// Clears the localized-names flag after base disposal. A later connection starts without
        /// the temporary table, and the flag makes the next call rebuild it.
        /// </summary>
        public override void Dispose(SQLiteConnection conn)
        {
            base.Dispose(conn);
            _tempFactTypeLocalizedTable = false;
        }

        /// <summary>
        /// Counts facts owned by a listed person plus facts of relationships in which a listed
        /// person is a partner. UNION ALL keeps repeats, and a relationship with both partners
        /// listed appears twice in the inner join, so each of its facts adds 2. Example: listed
        /// persons 1 and 2, person 1 owning three facts and their relationship holding one fact,
        /// give 3 + 2 = 5.
        /// </summary>
        public long GetFactCountAssociatedWithPersons(IList<long> personList)
        {
            long factCount = 0;
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        // The as-cast yields null if the main queue does not implement
                        // ISQLiteCommandCacheManager, and that value is passed on to
                        // DoCommitIfRequired as is.
                        ISQLiteCommandCacheManager commandCacheManager = MainOperationQueue as ISQLiteCommandCacheManager;
                        DoCommitIfRequired(conn, commandCacheManager);
                        DatabaseManager.RelationshipProvider.Commit();
                        // The ID table is filled through the main queue and referenced in the SQL
                        // by TempTableName. The using block disposes it after the count.
                        using (var sqliteIDsTempTable = new SQLiteIDsTempTable(MainOperationQueue))
                        {
                            sqliteIDsTempTable.SetIDs(personList);
                            using (
                                var cmd =
                                    new SQLiteCommand(
                                        "SELECT COUNT() FROM ( SELECT Fact.ID FROM Fact JOIN " +
                                        sqliteIDsTempTable.TempTableName + " ON Fact.LinkID = " +
                                        sqliteIDsTempTable.TempTableName +
                                        ".ID WHERE Fact.LinkTableID = 5 " +
                                        " UNION ALL " +
                                        " SELECT Fact.ID FROM Fact JOIN " +
                                        "(SELECT Relationship.ID as RelationshipID FROM Relationship JOIN " +
                                        sqliteIDsTempTable.TempTableName +
                                        " ON Relationship.Person1ID = " + sqliteIDsTempTable.TempTableName +
                                        ".ID OR Relationship.Person2ID = " + sqliteIDsTempTable.TempTableName +
                                        ".ID) AS RelationshipJoined  ON Fact.LinkID = RelationshipJoined.RelationshipID  " +
                                        "WHERE Fact.LinkTableID = 7 )",
                                        conn))
                            {
                                object resultObject;
                                resultObject = cmd.ExecuteScalar();
                                // factCount stays 0 when ExecuteScalar returns null.
                                if (resultObject != null)
                                {
                                    factCount = resultObject.ToInt64();
                                }
                            }
                        }
                    });
                return factCount;
            }
            catch (System.OutOfMemoryException)
            {
                // OutOfMemoryException passes through unwrapped; any other exception becomes
                // DataIsNotAvailableException.
                throw;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Returns (fact ID, Text) pairs for facts that have text, leaving out the Name and AKA
        /// fact types and types 48 and 85. The list is empty, not null, when nothing matches.
        /// </summary>
        public IList<Tuple<long, string>> GetFactInfoForSpellCheck()
        {
            IList<Tuple<long, string>> factsInfoList = new List<Tuple<long, string>>();
            try
            {
                ExecuteCommandSync(
                    (connection) =>
                    {
                        if (connection == null) return;
                        // Uses the same commit step as GetFactCountAssociatedWithPersons before
                        // reading fact text.
                        ISQLiteCommandCacheManager commandCacheManager = MainOperationQueue as ISQLiteCommandCacheManager;
                        DoCommitIfRequired(connection, commandCacheManager);
                        string commandText =
                            $@"SELECT ID, Text FROM {TableName} WHERE Text is not null and FactTypeID not in (48, {(int)FactTypeIDs.Name}, 85, {(int)FactTypeIDs.AKA})";

                        using (var reader = GetSQLiteCommand(commandText).ExecuteReader())
                        {
                            if (reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    factsInfoList.Add(new Tuple<long, string>(reader.GetInt64(0), reader.GetString(1)));
                                }
                            }
                        }
                    });
                return factsInfoList;
            }
            catch (System.OutOfMemoryException)
            {
                throw;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }


        /// <summary>
        /// Returns facts with no SourceLink citing them, each paired with a listed person, as a
        /// flat list rather than grouped. A person-owned fact is paired with its owner. A
        /// relationship fact is paired with Person1 when Person1 is listed and with Person2 when
        /// Person2 is listed, so two listed partners give two entries. A null personIds is treated
        /// as an empty list.
        /// </summary>
        public IEnumerable<Tuple<int, IDataObject>> GetPersonFactsForUnDocumentedFactsReport(IEnumerable<int> personIds, bool preferredOnly)
        {
            var result = new List<Tuple<int, IDataObject>>();
            try
            {
                ExecuteCommandSync(
                    (conn) =>
                    {
                        if (conn == null) return;
                        DatabaseManager.FactProvider.Commit();
                        DatabaseManager.PersonProvider.Commit();
                        DatabaseManager.RelationshipProvider.Commit();
                        // Copies the IDs into a list, turning null into an empty list.
                        var peopleIds = personIds?.ToList() ?? new List<int>();
                        string tableNameWithIDs = SQLiteHelpers.CreateIDsTempTable(
                            conn,
                            peopleIds,
                            GetSQLiteCommand,
                            true,
                            true);
                        if (string.IsNullOrEmpty(tableNameWithIDs))
                        {
                            return;
                        }

                        // LookupID is put first to match the query's column order, in which it
                        // precedes the fact columns.
                        var columnNames = ColumnNames.ToList();
                        columnNames.Insert(0, LookupIDstr);

                        string commandText = GetQueryPersonFactsForUnDocumentedFactsReport(tableNameWithIDs, preferredOnly);

                        using (var reader = GetSQLiteCommand(commandText).ExecuteReader())
                        {
                            while (reader.Read())
                            {
                                var factDataObject = CreateDataObjectFromSQLReader(reader, false, columnNames);
                                if (factDataObject != null)
                                {
                                    // LookupID carries the person from whichever UNION branch
                                    // produced the row.
                                    int lookupId = factDataObject[LookupIDstr].ToInt32();
                                    result.Add(Tuple.Create(lookupId, factDataObject));
                                }
                            }
                        }

                        SQLiteHelpers.DeleteIDsTempTable(conn, tableNameWithIDs);
                    });
                return result;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException(null, e);
            }
        }

        /// <summary>
        /// Builds three UNION ALL branches: person-owned facts keyed by LinkID, relationship facts
        /// keyed by Person1ID, and relationship facts keyed by Person2ID. Each branch keeps only
        /// facts whose count of SourceLink rows with the fact table index is 0, and preferredOnly
        /// adds Preferred = 1 to each branch. UNION ALL keeps duplicates, which is how one fact
        /// reaches both partners.
        /// </summary>
        private string GetQueryPersonFactsForUnDocumentedFactsReport(string tempIdsTableName, bool preferredOnly)
        {
            return  $"SELECT f.LinkID as {LookupIDstr}, f.* FROM {Fact.DefaultTableName} f " +
                        $"WHERE (SELECT COUNT(*) FROM {SourceLink.DefaultTableName} WHERE {SourceLink.LinkIDColumnName} = f.{Fact.IDColumnName} AND {SourceLink.LinkTableIDColumnName} = {(int)TableIndexes.Fact}) = 0 " +
                        $"AND f.{Fact.LinkTableIDColumnName} = {(int)TableIndexes.Person} AND f.{Fact.LinkIDColumnName} IN {tempIdsTableName} " +
                        (preferredOnly ? $"AND f.{Fact.PreferredColumnName} = 1 " : string.Empty) +
                        $" UNION ALL " +
                        $"SELECT r.Person1ID as {LookupIDstr}, f.* FROM {Fact.DefaultTableName} f " +
                        $"JOIN {Relationship.DefaultTableName} r ON f.{Fact.LinkIDColumnName} = r.{Relationship.IDColumnName} AND f.{Fact.LinkTableIDColumnName} = {(int)TableIndexes.Relationship} " +
                        $"WHERE (SELECT COUNT(*) FROM {SourceLink.DefaultTableName} WHERE {SourceLink.LinkIDColumnName} = f.{Fact.IDColumnName} AND {SourceLink.LinkTableIDColumnName} = {(int)TableIndexes.Fact}) = 0 " +
                        $"AND f.{Fact.LinkIDColumnName} IN (SELECT {Relationship.IDColumnName} FROM {Relationship.DefaultTableName} WHERE {Relationship.Person1IDColumnName} IN {tempIdsTableName}) " +
                        (preferredOnly ? $"AND f.{Fact.PreferredColumnName} = 1 " : string.Empty) +
                        $" UNION ALL " +
                        $"SELECT r.Person2ID as {LookupIDstr}, f.* FROM {Fact.DefaultTableName} f " +
                        $"JOIN {Relationship.DefaultTableName} r ON f.{Fact.LinkIDColumnName} = r.{Relationship.IDColumnName} AND f.{Fact.LinkTableIDColumnName} = {(int)TableIndexes.Relationship} " +
                        $"WHERE (SELECT COUNT(*) FROM {SourceLink.DefaultTableName} WHERE {SourceLink.LinkIDColumnName} = f.{Fact.IDColumnName} AND {SourceLink.LinkTableIDColumnName} = {(int)TableIndexes.Fact}) = 0 " +
                        $"AND f.{Fact.LinkIDColumnName} IN (SELECT {Relationship.IDColumnName} FROM {Relationship.DefaultTableName} WHERE {Relationship.Person2IDColumnName} IN {tempIdsTableName}) " +
                        (preferredOnly ? $"AND f.{Fact.PreferredColumnName} = 1" : string.Empty);
        }
    }
}
