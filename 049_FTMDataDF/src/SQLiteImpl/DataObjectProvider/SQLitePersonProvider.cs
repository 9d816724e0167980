/*
 * Reads and writes the Person table of a SQLite family-tree database, running each query inside
 * ExecuteCommandSync and usually first flushing buffered changes with Commit on this or related
 * providers so the SQL can see them. Lookups cover the first person by ID, people reached through
 * a source's facts, family name usage, sorted date years per column, column subsets for reports,
 * an ordering by a caller-defined sex ranking, and all descendants of a person. SaveSortedPeople
 * stores a caller-supplied order in the Sequence column within one transaction. Duplicate search
 * copies people into two temporary tables, optionally taking the second from an attached encrypted
 * database file, pairs their rows with SQL conditions and streams matching ID pairs to a callback.
 * Methods with a try block rethrow failures as DataIsNotAvailableException wrapping the original
 * exception.
 */
using System;
using System.Collections.Generic;
using System.Data;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.Utils;
using FTM.Shared;
using TaldaTor.Shared;
using TaldaTor.Shared.Interfaces;
using System.Data.SQLite;
using System.Text;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    /// <summary>
    /// Inherits Commit, ExecuteCommandSync, GetSQLiteCommand, RunQueryWithAction, ProcessQuery,
    /// PrepareBeforeRead and the operation queues from SQLiteDataObjectProvider, and serves the
    /// Person table through several provider interfaces.
    /// </summary>
    internal class SQLitePersonProvider : SQLiteDataObjectProvider, IPersonProvider, IDataObjectProvider, IPersonProviderForReports, IPersonProviderExtended
    {
        /// <summary>
        /// Holds the latest date SDNDate can encode, built once on first use and shared by every
        /// instance.
        /// </summary>
        private static readonly Lazy<Date> _maxDate;
        /// <summary>
        /// PublicationOnly lets racing threads each build the Date, but only the first finished
        /// value is published and returned afterwards.
        /// </summary>
        static SQLitePersonProvider() => _maxDate = new Lazy<Date>(() => Date.CreateInstance(SDNDate.Encode(SDNDate.MaxYear, 12, 31, DateModifier.Exact)), System.Threading.LazyThreadSafetyMode.PublicationOnly);

        public SQLitePersonProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager) { }

        public override string TableName
        {
            get { return "Person"; }
        }
        /// <summary>
        /// Flushes buffered changes of the Fact, Place, Relationship and MediaFile providers in
        /// this order, so rows those providers still hold reach the database together with person
        /// changes.
        /// </summary>
        protected override void CommitConstraints()
        {
            DatabaseManager.FactProvider.Commit();
            DatabaseManager.PlaceProvider.Commit();
            DatabaseManager.RelationshipProvider.Commit();
            DatabaseManager.MediaFileProvider.Commit();
        }
        /// <summary>
        /// Column defaults keyed by column name; the birth, death and marriage sort columns default
        /// to the maximum date rather than to zero.
        /// </summary>
        protected override IDictionary<string, object> DefaultValues()
        {
            // Despite the local name, this is the maximum encodable date (MaxYear, December 31,
            // exact), so its SortDate, SortModifier and Year fill all three date groups.
            var minDate = _maxDate.Value;
            return new Dictionary<string, object>
            {
                { "PersonGUID", "00000000-0000-0000-0000-000000000000" },
                { "Private", 0 },
                { "MediaLinkedCounts", 0 },
                { "LinkedCounts", 0 },
                { "Sequence", 0},
                { "BirthDateSort1", minDate.SortDate },
                { "BirthDateModifier1", minDate.SortModifier },
                { "BirthDateYear", minDate.Year },
                { "DeathDateSort1", minDate.SortDate },
                { "DeathDateModifier1", minDate.SortModifier },
                { "DeathDateYear", minDate.Year },
                { "MarriageDateSort1", minDate.SortDate },
                { "MarriageDateModifier1", minDate.SortModifier },
                { "MarriageDateYear", minDate.Year },
            };
        }


        /// <summary>
        /// Returns the first column of the lowest-ID Person row whose ID is not in ignorePersons,
        /// or 0 when no such row exists or no connection is given.
        /// </summary>
        public long GetFirstPerson(params long[] ignorePersons)
        {
            // Flushes buffered person changes so a newly added person can be found by the query.
            Commit();

            long res = 0;

            try
            {
                ExecuteCommandSync((conn) =>
                {
                    // A null connection leaves res at 0, so the caller gets 0 rather than an
                    // exception.
                    if (conn == null)
                    {
                        return;
                    }

                    string comText = null;

                    if (ignorePersons.Length > 0)
                    {
                        // Builds one placeholder per excluded ID; for ignorePersons {3, 7} the
                        // text becomes "?,?" and the query reads NOT IN (?,?).
                        StringBuilder sb = new StringBuilder(ignorePersons.Length + ignorePersons.Length - 1);
                        sb.Append('?');
                        for (int i = 1; i < ignorePersons.Length; i++)
                        {
                            sb.Append(",?");
                        }

                        comText = string.Format("SELECT * FROM {0} WHERE ID NOT IN ({1}) ORDER BY ID LIMIT 1", TableName, sb.ToString());
                    }
                    else
                    {
                        comText = string.Format("SELECT * FROM {0} ORDER BY ID LIMIT 1", TableName);
                    }

                    using (SQLiteCommand sqCommand = conn.CreateCommand())
                    {
                        sqCommand.CommandText = comText;

                        // Unnamed parameters bind by position, so adding them in array order
                        // matches each ID to its placeholder.
                        foreach (long idVal in ignorePersons)
                        {
                            SQLiteParameter idParam = new SQLiteParameter();
                            idParam.Value = idVal;
                            sqCommand.Parameters.Add(idParam);
                        }

                        // ExecuteScalar yields the first column of the first row, or null when
                        // LIMIT 1 finds nothing, which keeps res at 0.
                        object resObj = sqCommand.ExecuteScalar();
                        if (resObj != null && !DBNull.Value.Equals(resObj))
                        {
                            res = resObj.ToInt64();
                        }
                    }
                });

                return res;
            }
            catch (Exception e)
            {
                // Any failure, including one from the query, surfaces as
                // DataIsNotAvailableException with the original as inner exception.
                throw new DataIsNotAvailableException("", e);
            }
        }

        /// <summary>
        /// Collects the IDs of people tied to a source, either directly through a fact cited by the
        /// source or as Person1 or Person2 of a relationship whose fact the source cites.
        /// </summary>
        public ICollection<long> GetPeopleAssociatedWithSource(long sourceId)
        {
            // The query joins SourceLink, Fact and Relationship, so buffered rows in all three
            // providers are flushed first.
            DatabaseManager.SourceLinkProvider.Commit();
            DatabaseManager.FactProvider.Commit();
            DatabaseManager.RelationshipProvider.Commit();

            HashSet<long> res = new HashSet<long>();

            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // A GUID in "N" format gives 32 hex digits without hyphens, making the
                    // temporary table name a valid identifier that differs on every call.
                    string factTablename = "Temp_FactTable_" + Guid.NewGuid().ToString("N");

                    // Copies every fact cited by sourceId into the temporary table, so the two
                    // lookups below read the same snapshot of facts.
                    string tempFacttableCommandText = string.Format(
                        "CREATE TEMPORARY TABLE {0} as " +
                        "SELECT f.* FROM SourceLink sl " +
                        "JOIN Fact f ON sl.LinkID = f.ID AND sl.LinkTableID = ? " +
                        "WHERE sl.SourceID = ? " +
                        "ORDER BY f.LinkTableID",
                        factTablename);

                    // create temporary facts table
                    using (SQLiteCommand cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = tempFacttableCommandText;
                        SQLiteParameter linkTableParam = new SQLiteParameter();
                        // Positional order matters: the first placeholder is the link table in the
                        // JOIN, the second is the source ID in WHERE.
                        linkTableParam.Value = TableIndexes.Fact;
                        cmd.Parameters.Add(linkTableParam);
                        SQLiteParameter linkIdParam = new SQLiteParameter();
                        linkIdParam.Value = sourceId;
                        cmd.Parameters.Add(linkIdParam);
                        cmd.ExecuteNonQuery();
                    }

                    try
                    {
                        // find people
                        string sqlCommandText = "SELECT LinkID FROM " + factTablename +
                                         " WHERE " + factTablename + ".LinkTableId = ?";

                        // get people from facts
                        using (SQLiteCommand sqCommand = conn.CreateCommand())
                        {
                            // Picks facts that hang directly on a person; their LinkID is the
                            // person ID.
                            sqCommand.CommandText = sqlCommandText;
                            SQLiteParameter linkedTableIdParam = new SQLiteParameter();
                            linkedTableIdParam.Value = TableIndexes.Person;
                            sqCommand.Parameters.Add(linkedTableIdParam);

                            // Create a reader
                            using (SQLiteDataReader sqlReader = sqCommand.ExecuteReader())
                            {
                                if (sqlReader.HasRows)
                                {
                                    if (res == null)
                                        res = new HashSet<long>();

                                    while (sqlReader.Read())
                                    {
                                        long lId = sqlReader.GetInt64(0);
                                        // Only positive IDs count, so rows with a 0 or negative
                                        // LinkID are dropped.
                                        if (lId > 0)
                                        {
                                            res.Add(lId);
                                        }
                                    }
                                }
                            }
                        }

                        // get people from relationships. (Events)
                        sqlCommandText = "SELECT Relationship.Person1ID, Relationship.Person2ID FROM Relationship " +
                                    "JOIN (SELECT * FROM " + factTablename + " WHERE " + factTablename + ".LinkTableId = ?) as GotFacts " +
                                    "WHERE Relationship.Id = GotFacts.LinkID";
                        // Picks facts attached to relationships and takes both partners; for a
                        // source citing a fact on relationship 9 between persons 4 and 8, both 4
                        // and 8 are added.
                        using (SQLiteCommand sqCommand = conn.CreateCommand())
                        {
                            sqCommand.CommandText = sqlCommandText;
                            SQLiteParameter linkedTableIdParam = new SQLiteParameter();
                            linkedTableIdParam.Value = TableIndexes.Relationship;
                            sqCommand.Parameters.Add(linkedTableIdParam);

                            // Create a reader
                            using (SQLiteDataReader sqlReader = sqCommand.ExecuteReader())
                            {
                                if (sqlReader.HasRows)
                                {
                                    if (res == null)
                                        res = new HashSet<long>();

                                    while (sqlReader.Read())
                                    {
                                        // A relationship may lack one partner, so each side is
                                        // checked for NULL before reading it; the HashSet keeps a
                                        // person found by several facts only once.
                                        if (!sqlReader.IsDBNull(0))
                                        {
                                            long lId = sqlReader.GetInt64(0);
                                            if (lId > 0)
                                                res.Add(lId);
                                        }
                                        if (!sqlReader.IsDBNull(1))
                                        {
                                            long lId = sqlReader.GetInt64(1);
                                            if (lId > 0)
                                                res.Add(lId);

                                        }
                                    }
                                }                                
                            }
                        }
                    }
                    finally
                    {
                        // drop temp fact table
                        var cleanUpCommandText = "DROP TABLE IF EXISTS " + factTablename;

                        // Runs in finally so the temporary table is dropped even when a lookup
                        // throws.
                        using (SQLiteCommand sqCommand = conn.CreateCommand())
                        {
                            sqCommand.CommandText = cleanUpCommandText;
                            sqCommand.ExecuteNonQuery();
                        }


                    }

                });
                // Returns an empty set when the connection is null or nothing is linked.
                return res;
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }
        }


        /// <summary>
        /// Calls action once per matching row with the FamilyName value, reading rows through
        /// RunQueryWithAction with the given parameters.
        /// </summary>
        public void ProcessPersonFamilyName(Action<string> action, string whereClause, params object[] parameters)
        {
            Commit();

            var sqlQuery = string.Empty;

            if (string.IsNullOrEmpty(whereClause))
            {
                sqlQuery = string.Format("SELECT FamilyName FROM {0}", TableName);
            }
            else
            {
                // whereClause is inserted into the SQL as written, so its placeholders must line
                // up with the parameters array.
                sqlQuery = string.Format("SELECT FamilyName FROM {0} WHERE {1}", TableName, whereClause);
            }

            Action<SQLiteDataReader> func = sqReader =>
            {
                string familyName = sqReader.GetString(0);
                action(familyName);
            };

            RunQueryWithAction(func, sqlQuery, parameters);
        }
        /// <summary>
        /// Counts rows per non-null FamilyName; for three rows "Smith" and one "Jones" it returns
        /// {Smith: 3, Jones: 1}.
        /// </summary>
        public IDictionary<string, int> GetPersonFamilyNameUsage()
        {
            Commit();

            // Ordinal comparison keeps keys exactly as SQL grouped them, so "Smith" and "smith"
            // stay separate entries when the database groups them separately.
            var res = new Dictionary<string, int>(StringComparer.Ordinal);
            RunQueryWithAction(sqReader =>
            {
                string familyName = sqReader.GetString(0);
                int nameCount = sqReader.GetInt32(1);
                res.Add(familyName, nameCount);
            }, "SELECT FamilyName, Count(FamilyName) FROM " + TableName + " WHERE FamilyName IS NOT NULL GROUP BY FamilyName;");
            return res;
        }
        /// <summary>
        /// Writes each person's 1-based position in people to its Sequence column and reports
        /// percentage progress.
        /// </summary>
        public void SaveSortedPeople(IEnumerable<long> people, Action<int> progress)
        {
            try
            {
                ExecuteCommandSync((conn) =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // All updates run in one transaction; if any update throws, the transaction is
                    // disposed without Commit and no Sequence value is kept.
                    using (SQLiteTransaction transaction = conn.BeginTransaction())
                    {
                        string updateSql = "UPDATE Person SET Sequence = ? WHERE ID = ?";
                        var upsertCmd = this.GetSQLiteCommand(updateSql);

                        // people is enumerated twice, once to count and once to update, so it must
                        // yield the same sequence both times.
                        int maxCount = people.Count();

                        // One command with two reused positional parameters serves every row: the
                        // first binds Sequence, the second binds ID.
                        upsertCmd.Parameters.Add(new SQLiteParameter());
                        upsertCmd.Parameters.Add(new SQLiteParameter());

                        int counter = 0;
                        foreach (long personId in people)
                        {
                            // The pre-increment makes sequences start at 1, matching enumeration
                            // order.
                            upsertCmd.Parameters[0].Value = ++counter;
                            upsertCmd.Parameters[1].Value = personId;
                            upsertCmd.ExecuteNonQuery();
                            // Progress fires every 100 rows; with 250 people it reports 40 at row
                            // 100 and 80 at row 200, with the float cast avoiding integer division
                            // before truncation.
                            if (counter % 100 == 0)
                            {
                                progress((int)((float)counter / maxCount * 100.0f));
                            }

                        }
                        // 100 is reported once the loop ends, including for an empty sequence,
                        // where the loop never runs.
                        progress(100);

                        transaction.Commit();
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

        }
        /// <summary>
        /// Returns the IDs of all Person rows, with an empty list standing in when the helper
        /// yields null.
        /// </summary>
        public IList<long> GetAllIDs()
        {
            var commandText = string.Format("SELECT ID FROM {0}", TableName);
            return GetObjectIDsByQuery(commandText) ?? new List<long>();
        }
        /// <summary>
        /// Starts an asynchronous sort through SQLiteSortedPersonDataProvider and hands that
        /// provider back once sorting completes.
        /// </summary>
        public Task<ISortedPersonDataProvider> GetSortedPeopleWithAKAEntities(IEnumerable<SortDescriptor> sortDescriptions)
        {
            if (sortDescriptions == null)
            {
                throw new ArgumentNullException("sortDescriptions");
            }

            // The sorter reads person and fact rows, so both providers are flushed before it
            // starts.
            Commit();
            DatabaseManager.FactProvider.Commit();


            // Sort
            var sortedDataProv = new SQLiteSortedPersonDataProvider(this, sortDescriptions, AsyncOperationQueue,
                    DatabaseManager);

            // A faulted sort rethrows its first inner exception, which makes the returned task
            // fault; otherwise the task result is the sorted provider.
            return sortedDataProv.Sort()
                .ContinueWith(
                    t =>
                    {
                        if (t.Status == TaskStatus.Faulted)
                        {
                            throw t.Exception.InnerException;
                        }
                        
                        return (ISortedPersonDataProvider) sortedDataProv;
                    });
        }


        /// <summary>
        /// Returns the non-null integer values of columnName in SQL order, followed by one
        /// int.MaxValue for each NULL, optionally restricted to idFilter and widened by the Fact
        /// join.
        /// </summary>
        protected List<int> GetSortedValuesOfColumn(string columnName, bool ascending = true,
            bool addAka = false, IList<long> idFilter = null)
        {
            var res = new List<int>();
            SQLiteIDsTempTable idTmpTable = null;

            try
            {
                var innerJoin = string.Empty;
                var innerAkaJoin = string.Empty;
                if (idFilter != null && idFilter.Count > 0)
                {
                    // Write IDs to temp table in the Database queue!
                    idTmpTable = new SQLiteIDsTempTable(MainOperationQueue);
                    // The IDs are written to a temporary table on the main operation queue so the
                    // query can join them instead of listing them inline.
                    idTmpTable.SetIDs(idFilter);

                    innerJoin = string.Format("JOIN {0} ON {1}.ID = {0}.ID", idTmpTable.TempTableName,
                        TableName);
                }

                // The join keeps only people with a matching Fact row: their name fact, or
                // preferred facts of type 46 linked to them from link table 5; a person matching
                // several facts yields several values.
                if (addAka)
                {
                    innerAkaJoin = string.Format("JOIN Fact ON {0}.NameFactID == Fact.ID ", TableName) +
                                   string.Format("OR (Fact.FactTypeID == {0} ", 46) +
                                   "AND Fact.LinkID == " + TableName + ".ID " +
                                   string.Format("AND Fact.LinkTableID == {0} ", 5) +
                                   "AND Fact.Preferred == 1)";
                }

                // For BirthDateYear descending with no filter or Fact join this reads "SELECT
                // BirthDateYear FROM Person ORDER BY BirthDateYear DESC"; columnName is placed
                // into the SQL unquoted.
                string commandText = string.Format("SELECT {0} FROM {1} {2} {3} ORDER BY {0} {4}", columnName, TableName,
                    innerJoin, innerAkaJoin, ascending ? "ASC" : "DESC");

                ExecuteCommandSync((conn) =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // The main operation queue is passed as the command cache manager that
                    // PrepareBeforeRead receives.
                    var cmm = MainOperationQueue as ISQLiteCommandCacheManager;
                    PrepareBeforeRead(conn, cmm);

                    var countNull = 0;

                    using (SQLiteDataReader sqlReader = this.GetSQLiteCommand(commandText).ExecuteReader())
                    {
                        if (sqlReader.HasRows)
                        {
                            while (sqlReader.Read())
                            {
                                if (!sqlReader.IsDBNull(0))
                                {
                                    res.Add(sqlReader.GetInt32(0));
                                }
                                else
                                {
                                    countNull++;
                                }
                            }

                            // NULLs are collected separately and appended as int.MaxValue after
                            // all real values, in either direction; ascending 1900, NULL, 1850
                            // gives [1850, 1900, int.MaxValue].
                            for (var i = 0; i < countNull; i++)
                            {
                                res.Add(int.MaxValue);
                            }
                        }
                    }
                });

                return res;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
            finally
            {
                // Disposing the ID table in finally releases it whether the query succeeded or
                // threw.
                idTmpTable?.Dispose();
            }
        }
        /// <summary>
        /// Sorted BirthDateYear values, with NULL years as trailing int.MaxValue entries.
        /// </summary>
        public List<int> GetAllSortedBirthDateYears(bool ascending = true, bool addAka = false,
            IList<long> idFilter = null)
        {
            return GetSortedValuesOfColumn("BirthDateYear", ascending, addAka, idFilter);
        }
        /// <summary>
        /// Sorted DeathDateYear values, with NULL years as trailing int.MaxValue entries.
        /// </summary>
        public List<int> GetAllSortedDeathDateYears(bool ascending = true, bool addAka = false,
            IList<long> idFilter = null)
        {
            return GetSortedValuesOfColumn("DeathDateYear", ascending, addAka, idFilter);
        }
        /// <summary>
        /// Sorted MarriageDateYear values, with NULL years as trailing int.MaxValue entries.
        /// </summary>
        public List<int> GetAllSortedMarriageDateYears(bool ascending = true, bool addAka = false,
            IList<long> idFilter = null)
        {
            return GetSortedValuesOfColumn("MarriageDateYear", ascending, addAka, idFilter);
        }


        /// <summary>
        /// Finds pairs of people that match on sex, name and optional date and place tests, calling
        /// completion with each pair's IDs until it returns false.
        /// </summary>
        public Task QuickFindDuplicates(QuickSearchParameters options, Func<long, long, bool> completion, string fileDatabasename = null, string fileDatabasenamePassword = null)
        {
            // The Task is created but not started, so the caller must call Start or nothing runs.
            return new Task(() =>
            {
                try
                {
                    ExecuteCommandSync((conn) =>
                    {
                        if (conn == null)
                        {
                            return;
                        }

                        var cmm = MainOperationQueue as ISQLiteCommandCacheManager;
                        PrepareBeforeRead(conn, cmm);

                        var dbAlias = string.Empty;


                        #region Query
                        // Fixed temporary table names; both are dropped in the finally block below
                        // before the method leaves.
                        var mainTablname = "FDFSQLitePersonProviderMainTable";
                        var secondTablename = "FDFSQLitePersonProviderSecondTable";
                        var preTableSql = string.Empty;

                        var whereClause = "";
                        // The prefix is quote-escaped and becomes a LIKE pattern, so "Mac" matches
                        // family names starting with "Mac".
                        if (!string.IsNullOrWhiteSpace(options.SurnamePrefix))
                        {
                            whereClause = string.Format("FamilyName LIKE '{0}%'", EscapeSqlLiteral(options.SurnamePrefix));
                        }

                        // Build the Query
                        var sqlCommandTextsb = new System.Text.StringBuilder();
                        // PID always comes from the main table and TID from the second table; the
                        // comparison conditions are appended after WHERE.
                        sqlCommandTextsb.AppendFormat("SELECT {0}.ID AS PID, {1}.ID AS TID FROM {0}, {1} WHERE ", mainTablname, secondTablename);

                        // Marks that a database was attached, so cleanup only detaches when ATTACH
                        // actually succeeded.
                        bool clearTempTable = false;

                        try
                        {
                            // create preselect - ordered list!
                            if (!string.IsNullOrEmpty(fileDatabasename) && !string.IsNullOrEmpty(fileDatabasenamePassword))
                            {
                                // external Database
                                dbAlias = EscapeSqlLiteral(Path.GetFileNameWithoutExtension(fileDatabasename));
                                // When Individuals is given, only those row IDs of the attached
                                // Person table are compared, for example " WHERE OID IN (12, 40)".
                                string ids = "";
                                if (options.Individuals != null && options.Individuals.Count > 0)
                                {
                                    string strIndis = String.Join(", ", options.Individuals);
                                    ids = string.Format(" WHERE OID IN ({0})", strIndis);
                                }

                                // Attaches the external file under an alias taken from its file
                                // name without extension, opening it with the given key; the path
                                // and key are quote-escaped.
                                var atachSql = string.Format("ATTACH DATABASE '{0}' AS '{1}' KEY '{2}'", EscapeSqlLiteral(fileDatabasename),
                                    dbAlias, EscapeSqlLiteral(fileDatabasenamePassword));
                                this.GetSQLiteCommand(atachSql).ExecuteNonQuery();
                                // Set only after ATTACH ran without throwing, so a failed attach
                                // is never detached.
                                clearTempTable = true;

                                // create working tables
                                var alias = string.Format("'{0}'.{1}", dbAlias, TableName);
                                // The main table copies local people, the second table copies
                                // people from the attached file.
                                var preTableSql1 = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT * FROM {1}", mainTablname, TableName);
                                var preTableSql2 = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT * FROM {1}", secondTablename, alias);

                                // Adds a NameSoundex column joining the Soundex codes of given and
                                // family name, so names that sound alike get equal keys.
                                if (options.UseSoundex)
                                {
                                    preTableSql1 = string.Format(
                                        "CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT *, Soundex(GivenName) || Soundex(FamilyName) AS NameSoundex FROM {1}",
                                        mainTablname, TableName);
                                    preTableSql2 = string.Format(
                                        "CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT *, Soundex(GivenName) || Soundex(FamilyName) AS NameSoundex FROM {1}",
                                        secondTablename, alias);
                                }

                                // The ID filter and, below, the surname prefix restrict only the
                                // second table in this branch; the main table keeps all local
                                // people.
                                preTableSql2 += ids;

                                // WHERE or AND is chosen by whether the ID filter already opened a
                                // WHERE clause.
                                if (!string.IsNullOrEmpty(whereClause))
                                {
                                    if (string.IsNullOrWhiteSpace(ids))
                                    {
                                        preTableSql2 += string.Format(" WHERE {0}", whereClause);
                                    }
                                    else
                                    {
                                        preTableSql2 += string.Format(" AND {0}", whereClause);
                                    }
                                }

                                if (options.UseSoundex)
                                {
                                    var orderBy = " ORDER BY NameSoundex";
                                    preTableSql1 += orderBy;
                                    preTableSql2 += orderBy;
                                }


                                this.GetSQLiteCommand(preTableSql1).ExecuteNonQuery();
                                this.GetSQLiteCommand(preTableSql2).ExecuteNonQuery();
                            }
                            else
                            {
                                // internal Database
                                preTableSql = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT * FROM {1}", mainTablname, TableName);
                                // Both tables hold the same local people, so the main table is
                                // built first and the second copies it.
                                if (options.UseSoundex)
                                {
                                    preTableSql = string.Format(
                                        "CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT *, Soundex(GivenName) || Soundex(FamilyName) AS NameSoundex FROM {1}",
                                        mainTablname, TableName);
                                }

                                // Without an external file, the surname prefix narrows both
                                // tables, since the second is a copy of the first.
                                if (!string.IsNullOrWhiteSpace(whereClause))
                                {
                                    preTableSql += string.Format(" WHERE {0}", whereClause);
                                }

                                // Without Soundex the copy is ordered by FullName instead.
                                if (options.UseSoundex)
                                {
                                    preTableSql += " ORDER BY NameSoundex";
                                }
                                else
                                {
                                    preTableSql += " ORDER BY FullName";
                                }

                                this.GetSQLiteCommand(preTableSql).ExecuteNonQuery();


                                // create comparison table
                                preTableSql = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT * FROM {1}", secondTablename, mainTablname);

                                // The second table is filled from the already filtered main table,
                                // so both sides contain identical rows.
                                this.GetSQLiteCommand(preTableSql).ExecuteNonQuery();

                                // Comparing a table with itself would report every pair twice and
                                // each person with itself; requiring TID greater than PID keeps
                                // only one ordering, so persons 5 and 9 give just (5, 9).
                                sqlCommandTextsb.Append("(TID - PID) > 0 AND ");
                            }



                            // compare sex
                            sqlCommandTextsb.AppendFormat("({0}.Sex = {1}.Sex OR {0}.Sex = 2 OR {1}.Sex = 2)", mainTablname, secondTablename);

                            // Sex matches when equal or when either side is 2; the name test then
                            // needs equal NameSoundex keys with Soundex, or identical FullName
                            // without it.
                            if (options.UseSoundex)
                            {
                                // compare soundex of firstname and lastname
                                sqlCommandTextsb.AppendFormat(" AND {0}.NameSoundex = {1}.NameSoundex", mainTablname, secondTablename);
                            }
                            else
                            {
                                // compare name (no soundex)
                                sqlCommandTextsb.AppendFormat(" AND {0}.FullName = {1}.FullName", mainTablname, secondTablename);
                            }
                            // Both birth years missing also counts as a match, while one missing
                            // year fails because ABS of NULL is NULL.
                            if (options.CompareBirthDates)
                            {
                                // compare birth date
                                uint validYears = options.BirthYearDelta + 1;
                                // validYears is the delta plus one with a strict less-than, so a
                                // delta of 2 accepts 1900 against 1902 but rejects 1903.
                                sqlCommandTextsb.AppendFormat(
                                    " AND (ABS({0}.BirthDateYear - {1}.BirthDateYear) < {2} OR ({1}.BirthDateYear IS NULL AND {0}.BirthDateYear IS NULL))",
                                    mainTablname, secondTablename, validYears);

                            }
                            // Places pass when PARTIAL_EQUALITY returns true or both are NULL;
                            // Soundex and PARTIAL_EQUALITY have to be available as SQL functions
                            // on this connection.
                            if (options.CompareBirthPlaces)
                            {
                                // compare birth places
                                sqlCommandTextsb.AppendFormat(
                                    " AND (PARTIAL_EQUALITY({0}.BirthPlace, {1}.BirthPlace) OR ({1}.BirthPlace IS NULL AND {0}.BirthPlace IS NULL))",
                                    mainTablname, secondTablename);
                            }
                            // Same year window rule as for birth years, using DeathYearDelta.
                            if (options.CompareDeathDates)
                            {
                                // compare death date
                                uint validYears = options.DeathYearDelta + 1;
                                sqlCommandTextsb.AppendFormat(
                                    " AND (ABS({0}.DeathDateYear - {1}.DeathDateYear) < {2} OR (({1}.DeathDateYear IS NULL AND {0}.DeathDateYear IS NULL)))",
                                    mainTablname, secondTablename, validYears);
                            }
                            if (options.CompareDeathPlaces)
                            {
                                // compare death places
                                sqlCommandTextsb.AppendFormat(
                                    " AND (PARTIAL_EQUALITY({0}.DeathPlace, {1}.DeathPlace) OR ({1}.DeathPlace IS NULL AND {0}.DeathPlace IS NULL))",
                                    mainTablname, secondTablename);
                            }

                            #endregion


                            // Do the search
                            // Create a reader
                            using (SQLiteDataReader sqlReader = this.GetSQLiteCommand(sqlCommandTextsb.ToString()).ExecuteReader())
                            {
                                // Each pair with two non-null IDs goes to completion in reader
                                // order.
                                if (sqlReader.HasRows)
                                {
                                    long PID = 0, TID = 0;

                                    while (sqlReader.Read())
                                    {

                                        if (!sqlReader.IsDBNull(0) && !sqlReader.IsDBNull(1))
                                        {
                                            PID = sqlReader.GetInt64(0);
                                            TID = sqlReader.GetInt64(1);

                                            // Returning false from completion ends the scan; the
                                            // finally block still removes the tables and detaches.
                                            if (!completion(PID, TID))
                                            {
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        catch (Exception) { throw; }
                        finally
                        {
                            // remove temp tables
                            var cleanSQL = string.Format("DROP TABLE IF EXISTS {0}", mainTablname);
                            // Both temporary tables are dropped on success and on failure, so the
                            // next search recreates them instead of reusing old rows through IF
                            // NOT EXISTS.
                            this.GetSQLiteCommand(cleanSQL).ExecuteNonQuery();

                            var cleanSQL2 = string.Format("DROP TABLE IF EXISTS {0}", secondTablename);
                            this.GetSQLiteCommand(cleanSQL2).ExecuteNonQuery();

                            // The attached database is detached last, after the tables built from
                            // it are gone.
                            if (clearTempTable)
                            {
                                var cleanUpExt = string.Format("DETACH DATABASE '{0}'", dbAlias);
                                this.GetSQLiteCommand(cleanUpExt).ExecuteNonQuery();
                            }

                        }
                    });
                }
                catch (Exception e)
                {
                    // Errors inside the task fault it with DataIsNotAvailableException rather than
                    // reaching the caller directly.
                    throw new DataIsNotAvailableException("", e);
                }
            });
        }

        /// <summary>
        /// Doubles single quotes so a value can sit inside a quoted SQL literal; O'Brien becomes
        /// O''Brien, and null is returned unchanged.
        /// </summary>
        private static string EscapeSqlLiteral(string value)
        {
            return value == null ? null : value.Replace("'", "''");
        }

        /// <summary>
        /// Get all the required data of PersonTable for the name index report
        /// Standard columns to be named are;
        /// ID, FamilyName, Sex, BirthDateYear, BirthDate
        /// </summary>
        /// <returns>List of PersonTable list</returns>
        public IList<IDataObject> GetAllPersonsForSurmaneReport()
        {
            var columnNameList = new List<string>()
            {
              "ID", "FamilyName", "Sex", "BirthDateYear", "BirthDate"
            };

            return GetPartialDataObjects(columnNameList);
        }

        /// <summary>
        /// Columns needed for the list of individuals report, with ID first so rows without an ID
        /// are skipped by GetPartialDataObjects.
        /// </summary>
        public IList<IDataObject> GetAllPersonsForListOfIndividualsReport()
        {
            var columnNameList = new List<string>()
            {
              "ID", "NameFactID", "GivenName","FamilyName","NameSuffix","FullNameReversed",
              "BirthFactID","BirthDate","MarriageFactID","MarriageDate","DeathFactID","DeathDate","PreferredRelID"
            };

            return GetPartialDataObjects(columnNameList);
        }

        /// <summary>
        /// Columns needed for the data errors report, again with ID first.
        /// </summary>
        public IList<IDataObject> GetAllPersonsForDataErrorsReport()
        {
            var columnNameList = new List<string>()
            {
              "ID", "NameFactID", "GivenName","FamilyName","NameSuffix",
              "BirthFactID","BirthDate","BirthPlaceID", "SexFactID","Sex",
              "PreferredRelID", "MarriageFactID","MarriageDate","MarriagePlaceID","MarriagePlace",
              "DeathFactID","DeathPlaceID","DeathDate"
            };

            return GetPartialDataObjects(columnNameList);
        }


        /// <summary>
        /// Reads only the listed columns of every Person row and turns each row into a data object.
        /// </summary>
        private List<IDataObject> GetPartialDataObjects(List<string> columns)
        {
            var res = new List<IDataObject>();

            // Columns are selected in list order, so the same list passed to
            // CreateDataObjectFromSQLReader describes the reader's columns.
            var commandText = string.Format("SELECT {0} FROM {1}", string.Join(",", columns), TableName);

            try
            {
                ExecuteCommandSync((conn) =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var cmm = MainOperationQueue as ISQLiteCommandCacheManager;
                    PrepareBeforeRead(conn, cmm);

                    using (var sqlReader = this.GetSQLiteCommand(commandText).ExecuteReader())
                    {
                        // With no rows the method returns an empty list rather than null.
                        if (!sqlReader.HasRows)
                        {
                            return;
                        }

                        while (sqlReader.Read())
                        {
                            // Rows whose first listed column is NULL are skipped; every list in
                            // this class puts ID first.
                            if (!sqlReader.IsDBNull(0))
                            {
                                var obj = base.CreateDataObjectFromSQLReader(sqlReader, false, columns);
                                res.Add(obj);
                            }
                        }
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return res;
        }

        /// <summary>
        /// Returns ID and family name of every person with a positive ID, ordered first by the rank
        /// of Sex in customSexOrder and then by sortDescriptions.
        /// </summary>
        public IList<Tuple<long, string>> GetSortedListIDAndFamNamesByCustomSexOrder(IList<string> customSexOrder, SortDescriptor[] sortDescriptions)
        {
            if (customSexOrder == null)
            {
                throw new ArgumentNullException("customSexOrder");
            }

            // An empty order would produce "CASE Sex END" with no WHEN branch, which is rejected
            // up front.
            if (customSexOrder.Count == 0)
            {
                throw new ArgumentException("customSexOrder");
            }

            Commit();

            // Builds one WHEN per entry with its list index as rank; for ["1", "0", "2"] this
            // gives "WHEN ? THEN 0 WHEN ? THEN 1 WHEN ? THEN 2 END", and a duplicate entry takes
            // the index of its first occurrence.
            var caseParam = customSexOrder.Aggregate(
                new StringBuilder(),
                (accum, orderVal) =>
                {
                    accum.AppendFormat(" WHEN ? THEN {0} ",
                            customSexOrder.IndexOf(orderVal));
                    return accum;
                },
                accum =>
                {
                    accum.Append(" END ");
                    return accum.ToString();
                });

            string orderBy = null;
            // Secondary ordering is added only when descriptors exist, turned into SQL by
            // SortDescriptorHelper.
            if (sortDescriptions.Length > 0)
            {
                orderBy = SortDescriptorHelper.GetSQLClauseRepresentation(sortDescriptions);
            }


            // Sex values missing from customSexOrder leave the CASE as NULL, and SQLite sorts NULL
            // first in ascending order.
            var commandText = string.Format(@"SELECT ID, FamilyName FROM {0} WHERE ID > 0 ORDER BY CASE {1} {2}", TableName, "Sex", caseParam);
            if (orderBy != null)
            {
                commandText += ", " + orderBy;
            }

            var idInd = ColumnNames.FindIndex(a => a.Equals("ID", StringComparison.OrdinalIgnoreCase));
            var familyNameInd = ColumnNames.FindIndex(a => a.Equals("FamilyName", StringComparison.OrdinalIgnoreCase));

            Func<SQLiteDataReader, Tuple<long, string>> pbrl = (sqlReader) =>
            {
                var id = (long)sqlReader.GetInt64(0);
                // A NULL family name is returned as an empty string instead of failing in
                // GetString.
                var familyName = sqlReader.GetValue(1) != DBNull.Value ? sqlReader.GetString(1) : string.Empty;

                return new Tuple<long, string>(id, familyName);

            };

            var sqlCommandText = commandText;
            // The order values fill the CASE placeholders in the same order they were appended.
            var param = customSexOrder.ToArray();
            var res = ProcessQuery(pbrl, sqlCommandText, param);
            // A null result from ProcessQuery becomes an empty list.
            return res ?? new List<Tuple<long, string>>();
        }

        /// <summary>
        /// Returns every person reachable from parentId through child links of relationships where
        /// a person is Person1 or Person2; the list order follows the HashSet.
        /// </summary>
        public List<long> GetAllDescendants(long parentId)
        {
            var result = new HashSet<long>();

            try
            {
                ExecuteCommandSync((conn) =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // This method prepares the connection with the database queue's command cache
                    // rather than the main operation queue.
                    var cmm = DatabaseManager.DatabaseQueue as ISQLiteCommandCacheManager;
                    PrepareBeforeRead(conn, cmm);

                    // Buffered relationship and child rows are flushed inside the callback, before
                    // the child query runs.
                    DatabaseManager.RelationshipProvider.Commit();
                    DatabaseManager.ChildProvider.Commit();

                    // One named-parameter command is built once and reused for every level of the
                    // walk; only positive child IDs are returned.
                    using (var cmd = new SQLiteCommand("SELECT ChildRelationship.PersonID as ChildPersonID FROM ChildRelationship JOIN Relationship ON ChildRelationship.RelationshipID = Relationship.ID WHERE(Person1ID = @param1 OR Person2ID = @param1) AND ChildRelationship.PersonID > 0", conn))
                    {
                        cmd.Parameters.Add(new SQLiteParameter("@param1", parentId));
                        // The parentId itself is not added, so it appears in the result only if
                        // some descendant links back to it as a child.
                        EnumerateChild(cmd, result, parentId);
                    }
                });
            }
            catch (Exception e)
            {
                throw new DataIsNotAvailableException("", e);
            }

            return result.ToList();
        }

        /// <summary>
        /// Depth-first walk: finds the direct children of parentId and recurses into each child not
        /// yet in result.
        /// </summary>
        private void EnumerateChild(SQLiteCommand cmd, HashSet<long> result, long parentId)
        {
            // Rebinding the single parameter lets the same command serve every recursion level.
            cmd.Parameters[0].Value = parentId;
            var directChild = new List<long>();

            // The reader is fully read and disposed before recursing, because the same command is
            // executed again inside the loop below.
            using (var reader = cmd.ExecuteReader())
            {
                while (reader.Read())
                {
                    directChild.Add(reader.GetInt64(0));
                }
            }

            foreach (var pid in directChild)
            {
                // Checking result before recursing stops the walk at people already visited, so
                // loops in the data end and each descendant is expanded once; parent 1 with
                // children 2 and 3, where 2 has child 4, yields 2, 4, 3.
                if (!result.Contains(pid))
                {
                    result.Add(pid);
                    EnumerateChild(cmd, result, pid);
                }
            }
        }
    }
}
