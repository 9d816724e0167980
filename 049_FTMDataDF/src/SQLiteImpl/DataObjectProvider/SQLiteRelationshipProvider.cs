/*
 * Provides data access for family relationships stored in the Relationship table, each row linking
 * up to two persons through Person1ID and Person2ID. The batch readers share one pattern inside
 * ExecuteCommandSync. They commit the person and relationship providers, copy the requested person
 * IDs into a temporary table, build SQL from one of the GetQuery methods, read the rows, and drop
 * the temporary table. The SQL builders are public, so report code can reuse the same text. Most
 * failures are wrapped in DataIsNotAvailableException; two methods discard them instead.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Data.DF.Properties;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    internal class SQLiteRelationshipProvider : SQLiteDataObjectProvider, IRelationshipProvider, IRelationshipProviderForReports
    {
        /// <summary>
        /// Alias for the person ID that prefixes each row in the per-person queries; the readers
        /// put the same name first in their column lists so the values line up.
        /// </summary>
        private const string LookupIDstr = "LookupID";
        public SQLiteRelationshipProvider(ISQLiteDatabaseManager databaseManager): base(databaseManager)
        {
        }

        public override string TableName =>  "Relationship";

        /// <summary>
        /// Runs before this provider commits and flushes the relationship provider held by the
        /// database manager.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.RelationshipProvider.Commit();
        }

        /// <summary>
        /// Seed values for a new relationship: the type, status, nature, both order fields and the
        /// privacy flag all start at 0.
        /// </summary>
        protected override IDictionary<string, object> DefaultValues()
        {

            return new System.Collections.Generic.Dictionary<string, object>()
            {


                { "RelType", 0 },
                { "Status", 0 },
                { "Nature", 0 },
                { "Order1", 0 },
                { "Order2", 0 },
                { "Private", 0 }
            };

        }

        /// <summary>
        /// Builds the query for all relationships that involve any person ID in tableNameWithIDs,
        /// sorted by the reversed name of one partner. For wife order, rows with a wife are sorted
        /// by her name and then the husband's name. Rows with no wife take x'ffff' as their sort
        /// key. SQLite orders a BLOB after every TEXT value, so those rows come last. Husband order
        /// mirrors this. A relationship with both person IDs null matches neither half and is never
        /// returned.
        /// </summary>
        public string GetQueryRelationshipsForRelatedPersons(string tableNameWithIDs, bool isSortedByWife)
        {
            string QueryPartSorting1;
            if (isSortedByWife)
            {
                // Wifes
                QueryPartSorting1 =  "SELECT * FROM (SELECT r.*, (SELECT p1.FullNameReversed FROM PERSON AS p1 JOIN Relationship r1 ON r1.Person1ID = p1.ID WHERE r1.ID = r.ID) AS FullNameReversed1, Person.FullNameReversed AS FullNameReversed2 FROM Person JOIN Relationship r ON r.Person2ID = Person.ID ORDER BY FullNameReversed2, FullNameReversed1) UNION ALL SELECT r.*, Person.FullNameReversed AS FullNameReversed1, x'ffff' AS FullNameReversed2 FROM Person JOIN Relationship r ON r.Person2ID IS NULL AND r.Person1ID = Person.ID ORDER BY FullNameReversed2, FullNameReversed1 ";
            }
            else
            {
                // Husbands
                QueryPartSorting1 = "SELECT * FROM (SELECT r.*, Person.FullNameReversed AS FullNameReversed1, (SELECT p2.FullNameReversed FROM PERSON AS p2 JOIN Relationship r2 ON r2.Person2ID = p2.ID WHERE r2.ID = r.ID) AS FullNameReversed2 FROM Person JOIN Relationship r ON r.Person1ID = Person.ID ORDER BY FullNameReversed1, FullNameReversed2) UNION ALL SELECT r.*, x'ffff' AS FullNameReversed1, Person.FullNameReversed AS FullNameReversed2 FROM Person JOIN Relationship r ON r.Person1ID IS NULL AND r.Person2ID = Person.ID ORDER BY FullNameReversed1, FullNameReversed2 ";
            }
            // The outer SELECT returns only the mapped columns, which drops the two helper name
            // columns used for sorting.
            string columns = string.Join(",", ColumnNames);

            string query = string.Format("SELECT {0} FROM ({1})WHERE Person1ID IN (SELECT ID FROM {2}) OR Person2ID IN (SELECT ID FROM {2})",columns, QueryPartSorting1,tableNameWithIDs);
            return query;
        }

        /// <summary>
        /// Joins each listed person's PreferredRelID to Relationship.ID and returns that person's
        /// ID as LookupID, followed by every relationship column. A person whose PreferredRelID
        /// matches no relationship produces no row.
        /// </summary>
        public string GetQueryPreferredRelationshipsForRelatedPersons(string tableNameWithIDs)
        {
            string query = string.Format("SELECT p.{0} as {2}, r.* FROM {3} r JOIN (SELECT {0}, {1} FROM Person WHERE {0} IN {4}) p ON r.{0} = p.{1}",
                "ID", "PreferredRelID", LookupIDstr, TableName, tableNameWithIDs);
            return query;
        }

        /// <summary>
        /// Returns one row for each pair of listed person and relationship in which that person is
        /// either partner. If both partners are listed, the relationship appears twice. ORDER BY
        /// LookupID keeps each person's rows together, and the grouping loops below depend on that.
        /// </summary>
        public string GetQueryAllRelationshipsForRelatedPersons(string tableNameWithIDs)
        {
            string query = string.Format("SELECT p.{0} AS {1}, r.* FROM {2} r JOIN {3} p ON r.{4} = p.{0} OR r.{5} = p.{0} ORDER BY {1}",
                "ID", LookupIDstr, TableName, tableNameWithIDs, "Person1ID", "Person2ID");
            return query;
        }

        /// <summary>
        /// Returns the partner IDs for a relationship, with Person1ID before Person2ID and null IDs
        /// skipped. The result is null when the row is missing or both IDs are null. With only
        /// Person2ID set, the list holds just that ID, so the position alone does not show which
        /// side it came from.
        /// </summary>
        public IList<long> GetPersonForRelationship(long relationshipId)
        {
            Commit();
            IList<long> result = null;
            try
            {


                ExecuteCommandSync(conn =>
                {
                    // Leaves result null when no connection is available.
                    if (conn == null) return;
                    const string commandstr =
                        "SELECT Relationship.Person1ID, Relationship.Person2ID FROM Relationship WHERE Relationship.Id = ?";

                    SQLiteCommand command = GetSQLiteCommand(commandstr);

                    SQLiteParameter param = new SQLiteParameter { Value = relationshipId };
                    command.Parameters.Add(param);

                    using (var reader = command.ExecuteReader())
                    {
                        if (reader.Read())
                        {
                            bool isDbNull0 = reader.IsDBNull(0);
                            bool isDbNull1 = reader.IsDBNull(1);
                            if (!isDbNull0 || !isDbNull1)
                            {
                                result = new List<long>();
                                if (!isDbNull0)
                                {
                                    result.Add(reader.GetInt64(0));
                                }

                                if (!isDbNull1)
                                {
                                    result.Add(reader.GetInt64(1));
                                }
                            }
                        } 
                    }
                });
                return result;
            }
            catch (Exception ex)
            {
                // Any failure, including one thrown inside the command, is rethrown with an empty
                // message and the original as the inner exception.
                throw new DataIsNotAvailableException("",ex);
            }

        }

        /// <summary>
        /// Calls callback(id, person1Id, person2Id) for every relationship row. A null partner is
        /// passed as 0, so the callback cannot tell it apart from an ID of 0. The flag chooses the
        /// main operation queue or the long operation queue.
        /// </summary>
        public void IterateRelationship(Action<long, long, long> callback, bool useMainOperationQueue = false)
        {
            Commit();
            const string query = "SELECT ID, Person1ID, Person2ID FROM Relationship";
            Action<SQLiteDataReader> myCallBack = sqReader =>
            {
                long id = sqReader.GetInt64(0);
                long person1Id = 0;
                if (!sqReader.IsDBNull(1))
                {
                    person1Id = sqReader.GetInt64(1);
                }

                long person2Id = 0;
                if (!sqReader.IsDBNull(2))
                {
                    person2Id = sqReader.GetInt64(2);
                }

                callback(id, person1Id, person2Id);
            };

            RunQueryWithAction(myCallBack, query, useMainOperationQueue? MainOperationQueue: LongOperationQueue);
        }

        /// <summary>
        /// Returns the relationships that involve the given persons as data objects, in the order
        /// described for GetQueryRelationshipsForRelatedPersons. Rows for which no object is
        /// created are skipped.
        /// </summary>
        public IEnumerable<IDataObject> GetReleatedRelationships(IList<int> lookupPersonsIDs, bool isSortedByWife = false)
        {

            var result = new List<IDataObject>();
            try
            {

                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    // Both providers are committed because the query reads Person names as well as
                    // Relationship rows.
                    DatabaseManager.PersonProvider.Commit();
                    DatabaseManager.RelationshipProvider.Commit();
                    string tempTablename = SQLiteHelpers.CreateIDsTempTable(conn, lookupPersonsIDs, GetSQLiteCommand, true, true);
                    // An empty temporary table name ends the work early, and the caller gets an
                    // empty list.
                    if (string.IsNullOrEmpty(tempTablename)) return;
                    string query = GetQueryRelationshipsForRelatedPersons(tempTablename, isSortedByWife);

                    SQLiteCommand command = GetSQLiteCommand(query);

                    using (var reader = command.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            // The column list is left out, so the default ColumnNames order is
                            // used; that matches the SELECT list built by the query.
                            var obj = CreateDataObjectFromSQLReader(reader, false);
                            if (obj != null)
                            {
                                result.Add(obj);
                            }
                        }
                    }
                    SQLiteHelpers.DeleteIDsTempTable(conn, tempTablename);
                });
                return result;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("",ex);
            }

        }

        /// <summary>
        /// Maps each person ID to that person's preferred relationship. Persons without a matching
        /// relationship are left out of the dictionary.
        /// </summary>
        public IDictionary<int, IDataObject> GetPreferredRelationships(IList<int> lookupPersonsIDs)
        {

            var result = new Dictionary<int, IDataObject>();
            try
            {

                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    DatabaseManager.PersonProvider.Commit();
                    DatabaseManager.RelationshipProvider.Commit();
                    string tempTablename = SQLiteHelpers.CreateIDsTempTable(conn, lookupPersonsIDs, GetSQLiteCommand, true, true);
                    if (string.IsNullOrEmpty(tempTablename)) return;
                    string query = GetQueryPreferredRelationshipsForRelatedPersons(tempTablename);
                    List<string> names = ColumnNames.ToList();
                    // The query returns LookupID before r.*, so the name list gets LookupID at
                    // index 0 to match the reader's columns.
                    names.Insert(0, LookupIDstr);
                    SQLiteCommand command = GetSQLiteCommand(query);

                    using (var reader = command.ExecuteReader())
                    {

                        while (reader.Read())
                        {
                            var obj = CreateDataObjectFromSQLReader(reader, false, names);
                            if (obj != null)
                            {
                                // A LookupID that cannot be read as an int is skipped.
                                // Dictionary.Add throws on a repeated key, and the catch below
                                // then wraps that.
                                int ? key = obj[LookupIDstr].ToNInt32();
                                if (key != null)
                                    result.Add(key.Value, obj);
                            }
                        }
                    }

                    SQLiteHelpers.DeleteIDsTempTable(conn, tempTablename);
                });
                return result;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("",ex);
            }

        }

        // returns pairs: LookupID, Rltn
        public IDictionary<int, IEnumerable<IDataObject>> GetPeopleRelationships(IList<int> lookupPersonsIDs)
        {
            var lookup = new Dictionary<int, IEnumerable<IDataObject>>();
            try
            {


                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    DatabaseManager.PersonProvider.Commit();
                    DatabaseManager.RelationshipProvider.Commit();
                    // creating query
                    string tempTableName = SQLiteHelpers.CreateIDsTempTable(conn, lookupPersonsIDs, GetSQLiteCommand, true, true);
                    if (string.IsNullOrEmpty(tempTableName)) return;

                    List<string> names = ColumnNames.ToList();
                    names.Insert(0, LookupIDstr);

                    string query = GetQueryAllRelationshipsForRelatedPersons(tempTableName);

                    SQLiteCommand command = GetSQLiteCommand(query);


                    //executing query

                    using (var reader = command.ExecuteReader())
                    {
                        IList<IDataObject> rltnForSinglePerson = null;
                        // Rows arrive sorted by LookupID, so a new list starts whenever the ID
                        // changes. For example, rows with LookupID 5, 5, 9 give {5: two objects,
                        // 9: one object}. Because oldID starts at 0, rows with LookupID 0 before
                        // any other ID find no list and are dropped.
                        int oldID = 0;
                        while (reader.Read())
                        {

                            var obj = CreateDataObjectFromSQLReader(reader, false, names);
                            if (obj != null)
                            {
                                int lookupID = obj[LookupIDstr].ToInt32();
                                if (lookupID != oldID)
                                {
                                    oldID = lookupID;
                                    rltnForSinglePerson = new List<IDataObject>();
                                    lookup.Add(lookupID, rltnForSinglePerson);
                                }
                                if (rltnForSinglePerson != null)
                                    rltnForSinglePerson.Add(obj);
                            }
                        }
                    }
                    //removing table
                    SQLiteHelpers.DeleteIDsTempTable(conn, tempTableName);
                });
                return lookup;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("",ex);
            }
        }

        // returns pairs: LookupID, IDsof relationship
        public IDictionary<int, IEnumerable<int>> GetRelationshipsByPersonID(IList<int> lookupPersonsIDs)
        {
            var lookup = new Dictionary<int, IEnumerable<int>>();
            try
            {

                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    DatabaseManager.PersonProvider.Commit();
                    DatabaseManager.RelationshipProvider.Commit();
                    // creating query
                    string tempTableName = SQLiteHelpers.CreateIDsTempTable(conn, lookupPersonsIDs, GetSQLiteCommand, true, true);
                    if (string.IsNullOrEmpty(tempTableName)) return;

                    List<string> names = ColumnNames.ToList();
                    names.Insert(0, LookupIDstr);
                    int index0, index1;
                    index0 = 0; //order of ID
                    // index1 is where ID falls in the LookupID-prefixed name list, which is one
                    // more than its place in ColumnNames. If ID is absent, FindIndex returns -1,
                    // GetValue then throws, and the empty catch ends the read.
                    index1 = names.FindIndex(a => a.Equals("ID", StringComparison.OrdinalIgnoreCase));

                    string query = GetQueryAllRelationshipsForRelatedPersons(tempTableName);

                    SQLiteCommand command = GetSQLiteCommand(query);

                    //executing query
                    using (var reader = command.ExecuteReader())
                    {
                        IList<int> rltnForSinglePerson = null;
                        int oldID = 0;
                        while (reader.Read())
                        {
                            int lookupID = reader.GetValue(index0).ToInt32();
                            int valID = reader.GetValue(index1).ToInt32();
                            // Same grouping by contiguous LookupID as in GetPeopleRelationships,
                            // which relies on the query's ORDER BY.
                            if (lookupID != oldID)
                            {
                                oldID = lookupID;
                                rltnForSinglePerson = new List<int>();
                                lookup.Add(lookupID, rltnForSinglePerson);
                            }
                            if (rltnForSinglePerson != null)
                                rltnForSinglePerson.Add(valID);
                        }
                    }
                    //removing table
                    SQLiteHelpers.DeleteIDsTempTable(conn, tempTableName);
                });
            }
            catch (Exception)
            {
            }

            return lookup;
        }

        /// <summary>
        /// Runs the FixRelationships SQL stored in the resources as a single non-query command,
        /// after committing the person and relationship providers. Any exception is discarded.
        /// </summary>
        public void FixRelationShips()
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null) return;
                    DatabaseManager.PersonProvider.Commit();
                    DatabaseManager.RelationshipProvider.Commit();
                    // query
                    SQLiteCommand command = GetSQLiteCommand(Resources.FixRelationships);
                    command.ExecuteNonQuery();
                });
            }
            catch (Exception)
            {
            }

        }
    }
}
