/*
 * Keeps a SQLite temporary table that lists person IDs in sorted order, with an AKA flag. The
 * table holds one row per person and one extra row per person who has a preferred, non-empty AKA
 * fact, so a person can appear twice. The code treats each row's RowID as its 1-based position.
 * SortIntoTempTable builds that table from three helper tables: the AKA facts, the people who have
 * them, and, when a sort descriptor names a formatter function, people with formatted values. The
 * filter, update, lookup and find members all read these tables through the DatabaseQueue.
 * UpdateRecordImpl moves one row to its new position instead of sorting again. When the queue
 * closes the connection, the tables are copied to persistent backups, and they are restored as new
 * temp tables when it reopens.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using System.Data.SQLite;
using FTM.Data.DF.Utils;
using FTM.Shared;
using FTM.Shared.SortedList;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
	/// <summary>
	/// Implementation of sorted person data provider for SQLite database
	/// Sorting is implemented as temporary table in which are stored ordered index and ID of the person (ID of sorted item).
	/// </summary>
	internal class SQLiteSortedPersonDataProvider : SQLiteSortedDataProviderBase, ISortedPersonDataProvider
	{
		private SQLitePersonProvider _personDataProvider = null;		// Person data provider
		private string _tempTableName = null;							// Name of temporary table with sorted items
		private string _akaFactTempTableName = null;					// Name of temporary table with full names from AKA facts
		private string _akaPeopleTempTableName = null;					// Name of temporary table with AKA people
		private string _formattedPeopleTempTableName = null;			// Name of temporary table with people formatted by provided by sort descriptions functions
		FilterMode _filterMode = FilterMode.IncludeFilteredIDs;			// Filter mode
		SQLiteIDsTempTable _filteredIds = null;							// List of filtered ids
		/// <summary>
		/// _lastReadIndex and _lastRedAKA are written together by GetObjectIdByIndex and reset by
		/// ClearAllCaches. IsAKARecord uses them as a cache that holds only the most recently read
		/// row.
		/// </summary>
		long? _lastReadIndex = null;									// Index of recently read record
		long? _lastRedAKA = null;										// AKA flag of the recently red record
		/// <summary>
		/// The backup names are set only by DatabaseQueue_ConnectionTemporaryClosed and cleared
		/// again by DatabaseQueue_ConnectionReopened, so they are non-null only while the sorted
		/// data sits in persistent tables.
		/// </summary>
		private string _backupTempTableName = null;						// Name of backup table with sorted items (used when database connection closed)
		private string _backupAkaFactTempTableName = null;				// Name of backup table with full names from AKA facts (used when database connection closed)
		private string _backupAkaPeopleTempTableName = null;			// Name of backup table with AKA people (used when database connection closed)
		private string _backupFormattedPeopleTempTableName = null;      // Name of backup table with people formatted by provided by sort descriptions functions (used when database connection closed)
        private readonly ISQLiteDatabaseManager _databaseManager = null;            // Database manager
        private readonly IEnumerable<IDataObjectProvider> _dependentProviders = null;// All data providers that sources for need above internal data providers
        /// <summary>
        /// Filled by GetSoutceTableColumnDescription on first use and never refreshed after that,
        /// so later column changes to the person table are not picked up.
        /// </summary>
        private string[] _sourceTableColumnsTextDescription = null;     // Description of columns from the source table (not from temp table)

        protected ISQLiteDatabaseManager DatabaseManager
		{
			get { return _databaseManager; }
		}

        /// <summary>
		/// Constructor
		/// </summary>
		/// <param name="personDataProvider">Person data provider</param>
		/// <param name="sortDescriptions">Sort descriptions</param>
		/// <param name="databaseQueue">Database queue</param>
		/// <param name="databaseManager">Database manager</param>
		public SQLiteSortedPersonDataProvider(SQLitePersonProvider personDataProvider, IEnumerable<SortDescriptor> sortDescriptions, IDatabaseQueue databaseQueue, ISQLiteDatabaseManager databaseManager)
			: base(personDataProvider, databaseQueue)
		{
			// A null check is needed here because CreateDependentProvidersList and every SQL
			// builder below dereference _personDataProvider.
			if (personDataProvider == null)
			{
				throw new ArgumentNullException("personDataProvider");
			}
			_personDataProvider = personDataProvider;

			_databaseManager = databaseManager;

			// Validation runs before SortOptions is assigned, so an invalid descriptor list never
			// becomes the provider's state.
			CheckSortDescription(sortDescriptions);
            SortOptions = sortDescriptions;

			// The filter table starts without IDs. While its TempTableName is null,
			// SortIntoTempTable adds no filter join.
			_filteredIds = new SQLiteIDsTempTable(databaseQueue);

            // This call must come after _personDataProvider and _databaseManager are assigned,
            // because it reads both when it builds the list.
            _dependentProviders = CreateDependentProvidersList(sortDescriptions);

            // No sort is run here: IsSorted stays as the base sets it until Update, a filter
            // change or another SortIntoTempTable caller builds the tables.
            SubscribeDatabaseQueueConnectionEvents();
		}

        /// <summary>
        /// Creates the list of data providers that are sources for sorting provider.
        /// </summary>
        /// <param name="sortDescriptions">Full sort description.</param>
        /// <returns>List of data providers that are sources for sorting provider.</returns>
        private IEnumerable<IDataObjectProvider> CreateDependentProvidersList(IEnumerable<SortDescriptor> sortDescriptions)
        {
            // The person provider and the fact provider are always included, because the sort SQL
            // reads the person table and the Fact table directly. Each provider is committed
            // before sorting so that pending changes are visible to SQL.
            List<IDataObjectProvider> dependentProviders = new List<IDataObjectProvider>();

            // add provider and all personal providers are used in sorting
            dependentProviders.Add(_personDataProvider);
            dependentProviders.Add(_databaseManager.FactProvider);

            // add all data provider that are referenced in sort decsriptors
            if (sortDescriptions != null && sortDescriptions.Count() > 0)
            {
                foreach (var sd in sortDescriptions)
                {
                    if (sd.OrderedExtraQueriesToPassAsParameter != null && sd.OrderedExtraQueriesToPassAsParameter.Count() > 0)
                    {
                        foreach (var extraQueryInfo in sd.OrderedExtraQueriesToPassAsParameter)
                        {
                            if (extraQueryInfo.ParticipatingDataProviders != null && extraQueryInfo.ParticipatingDataProviders.Count() > 0)
                            {
                                foreach (var dp in extraQueryInfo.ParticipatingDataProviders)
                                {
                                    // Contains prevents a provider that several extra queries
                                    // share from being committed more than once. For example, two
                                    // descriptors that both list the fact provider add nothing
                                    // beyond the entry already present.
                                    if (!dependentProviders.Contains(dp))
                                    {
                                        dependentProviders.Add(dp);
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return dependentProviders;
        }

		#region ISortedPersonDataProvider

		public FilterMode FilterMode
		{
			get
			{
				if (IsDisposed)
				{
					throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
				}

				return _filterMode;
			}
		}

		/// <summary>
		/// Runs on a thread-pool task and returns it. The sort is rebuilt only when SetIDs returns
		/// true or the filter mode changes, and any SQLiteException is swallowed, so the returned
		/// task completes normally even if the sort failed.
		/// </summary>
		public Task SetFilteredIds(IList<long> filteredIds, FilterMode filterMode = FilterMode.IncludeFilteredIDs)
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			return Task.Factory.StartNew(
				() =>
				{
					try
					{
						if (_filteredIds.SetIDs(filteredIds) == true || filterMode != _filterMode)
						{
							// The mode must be stored before the sort, because SortIntoTempTable
							// reads FilterMode to choose between an INNER JOIN (include) and a
							// LEFT JOIN with an IS NULL test (exclude).
							_filterMode = filterMode;

							DatabaseQueue.ExecuteSync(
								conn =>
								{
									SortIntoTempTable(conn);
								});
						}
					}
					catch (SQLiteException)
					{
					}
				}, CancellationToken.None, TaskCreationOptions.None, TaskScheduler.Default);
		}

		public IList<long> FilteredIds
		{
			get
			{
				if (IsDisposed)
				{
					throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
				}

				IList<long> ret = null;

				try
				{
                    ret = _filteredIds.GetIDs();
				}
				catch (SQLiteException)
				{
					// If the ID table can't be read, callers get an empty list instead of an
					// exception.
					ret = new List<long>();
				}

				return ret;
			}

			set
			{
				if (IsDisposed)
				{
					throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
				}

				try
				{
					// Unlike SetFilteredIds, the setter never changes _filterMode and re-sorts
					// only when SetIDs returns true, so assigning the same IDs does no database
					// work.
					if (_filteredIds.SetIDs(value) == true)
					{
						DatabaseQueue.ExecuteSync(
							conn =>
							{
								SortIntoTempTable(conn);
							});
					}
				}
				catch (SQLiteException)
				{ 
				}
			}
		}

		/// <summary>
		/// Queues a full rebuild of all temp tables. A SQLite failure surfaces on the returned task
		/// as DataIsNotAvailableException instead of being swallowed.
		/// </summary>
		public Task Update()
		{
			if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			return DatabaseQueue.ExecuteAsync(
				conn =>
				{
					try
					{
						SortIntoTempTable(conn);
					}
					catch (SQLiteException e)
					{
						throw new DataIsNotAvailableException("", e);
					}
				});
		}

		/// <summary>
		/// Moves one row (a person row, or an AKA row when updateAKA is true) to the position its
		/// current values call for, without sorting the whole table again. It finds the row's
		/// RowID, refreshes its copies in the formatted and AKA tables, counts the rows that sort
		/// strictly before the new values, and then renumbers RowIDs inside one transaction. The
		/// record is a no-op if it is not in the sorted table.
		/// </summary>
		private void UpdateRecordImpl(long recordID, bool updateAKA)
		{
			// Commits run before the disposal check, so a disposed provider still flushes its
			// dependent providers before it throws.
			foreach (var dataProvider in _dependentProviders)
			{
				dataProvider.Commit();
            }

            ClearAllCaches();

            if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}
			
			// Update a given record in the database. To preserve order in the database, it is necessary to delete it, and insert at the new position.

			// get old index 

			try
			{
				DatabaseQueue.ExecuteSync(
					conn =>
					{
                        long index = -1;

                        // The AKA flag picks which of the person's up to two rows to move. The
                        // person row and the AKA row of the same ID are positioned separately.
                        string sqlCmdText = string.Format("SELECT RowID FROM {0} WHERE ID = ? AND AKA = " + (updateAKA ? "1" : "0"), _tempTableName);
						SQLiteCommand cmd = GetSQLiteCommand(sqlCmdText);
                        cmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                        object eidxobj = cmd.ExecuteScalar();

                        if (eidxobj != null && !System.DBNull.Value.Equals(eidxobj))
						{
                            index = IntegralUnboxing.ToInt64(eidxobj);
						}

						// RowIDs start at 1, so the -1 left when no row matches (for example, a
						// filtered-out person) ends the update with no change.
						if (index <= 0)
						{
							return;
						}

						// We need to ensure commited data in all providers

                        if (_dependentProviders != null)
                        {
                            // This is a second commit of the same providers, made inside the
                            // queued work just before the SQL reads their tables.
                            foreach (var dp in _dependentProviders)
                            {
                                dp.Commit();
                            }
                        }

                        // create list of columns but replace some by subqueries
                        var cols = _personDataProvider.GetColumnsInfo().Keys.ToList();

                        // When a formatted-people table exists, comparisons use its columns
                        // instead of the raw person table, which matches how SortIntoTempTable
                        // built the order.
                        string personTableName = _formattedPeopleTempTableName ?? _personDataProvider.TableName;
						// Every person column, qualified with the person table name, is handed to
						// the formatter function call as its argument list.
						string fieldsValues = string.Join(",", cols.Select(colName => _personDataProvider.TableName + 
                                                                                                                            "." + colName));

                        // Refreshes this record's row in the formatted-people table for each sort
                        // column. Formatter columns are recomputed through the custom function.
                        // Plain columns are copied from the person table, but only when that table
                        // exists.
                        foreach (var sortOpt in SortOptions)
                        {
                            if (!string.IsNullOrWhiteSpace(sortOpt.FormatterFunctionName))
                            {
                                string fieldName = sortOpt.ColumnName;

                                // A new GUID keys the FormattingFunctionParameter in
                                // CustomFunctionParameterProvider, so the function call in the SQL
                                // can find its columns, formatter parameter and connection. The
                                // finally block removes it even if the UPDATE throws.
                                Guid guid = Guid.NewGuid();
                                string sqlOp = SortDescriptorHelper.GetCustomFuncCall(sortOpt, guid.ToString(), fieldsValues);

                                string updateFieldCmmdTxt = "UPDATE " + _formattedPeopleTempTableName +
                                                                " SET " + fieldName + "=" +
                                                                "(SELECT " + sqlOp + " FROM " + _personDataProvider.TableName +
                                                                    " WHERE " + _personDataProvider.TableName + ".ID = " + _formattedPeopleTempTableName + ".ID " +
                                                                 ") WHERE ID = ?";

                                var formUpdateCmd = GetSQLiteCommand(updateFieldCmmdTxt);
                                formUpdateCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });

                                var paraValues = new FormattingFunctionParameter(cols.ToList(), sortOpt.FormatterParameter);
                                paraValues.Connection = conn;

                                CustomFunctionParameterProvider.Instance.AddParameter(guid, paraValues);
                                try
                                {
                                    formUpdateCmd.ExecuteNonQuery();
                                }
                                finally
                                {
                                    CustomFunctionParameterProvider.Instance.RemoveParameter(guid);
                                }
                            }
                            else
                            {
                                // Without a formatted table there is nothing to refresh, because
                                // the comparison values below then come straight from the person
                                // table.
                                if (!string.IsNullOrWhiteSpace(_formattedPeopleTempTableName))
                                {
                                    string fieldName = sortOpt.ColumnName;

                                    string updateFieldCmmdTxt = "UPDATE " + _formattedPeopleTempTableName +
                                                                    " SET " + fieldName + "=" +
                                                                    "(SELECT " + fieldName + " FROM " + _personDataProvider.TableName +
                                                                        " WHERE " + _personDataProvider.TableName + ".ID = " + _formattedPeopleTempTableName + ".ID " +
                                                                     ") WHERE ID = ?";

                                    var formUpdateCmd = GetSQLiteCommand(updateFieldCmmdTxt);
                                    formUpdateCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                                    formUpdateCmd.ExecuteNonQuery();
                                }
                            }
                        }

                        // if there are any fullname columns among sorted options, UPDATE the AKA source table (with two additional columns) with full names computed with the help of C# functions
                        var listFullNameCols = SortOptions.Where(so => so.ColumnName == "FullName").Select(so => true);
                        // This is true when any descriptor sorts by FullName. The Select(true)
                        // projection means the Take(1).First() term can only be true once Count is
                        // above 0.
                        bool addFullName = listFullNameCols.Count() > 0 && listFullNameCols.Take(1).First();

                        var listFullNameRevCols = SortOptions.Where(so => so.ColumnName == "FullNameReversed").Select(so => true);
                        bool addReversedName = listFullNameRevCols.Count() > 0 && listFullNameRevCols.Take(1).First();

                        // The subquery picks the person's preferred AKA fact, correlated to the
                        // AKA-fact temp row through Fact.LinkID, so full names are recomputed from
                        // the current AKA text.
                        string fromWhereTail = "FROM Fact " +
                                    string.Format("WHERE Fact.FactTypeID = {0} AND Fact.LinkTableID = {1} ", (int)FactTypeIDs.AKA, (int)TableIndexes.Person) +
                                    "AND Fact.Preferred = 1 " +
                                    "AND Fact.LinkID = " + _akaFactTempTableName + ".ID";

                        // Recomputes the cached AKA full name for this record with the same SQL
                        // function SortIntoTempTable used, so the comparisons below see the new
                        // value.
                        if (addFullName)
                        {
                            string select = "SELECT PERSON_FULL_NAME_FROM_AKA(Fact.Text) AS FullName " + fromWhereTail;
                            string updAkaFact = "UPDATE " + _akaFactTempTableName +
                                                        " SET FullName=(" + select + ") WHERE ID = ?";
                            var formUpdateCmd = GetSQLiteCommand(updAkaFact);
                            formUpdateCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                            formUpdateCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                            formUpdateCmd.ExecuteNonQuery();
                        }

                        if (addReversedName)
                        {
                            string select = "SELECT PERSON_FULL_NAME_REVERSED_FROM_AKA(Fact.Text) AS FullNameReversed " + fromWhereTail;
                            string updAkaFact = "UPDATE " + _akaFactTempTableName +
                                                        " SET FullNameReversed=(" + select + ") WHERE ID = ?";
                            var formUpdateCmd = GetSQLiteCommand(updAkaFact);
                            formUpdateCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                            formUpdateCmd.ExecuteNonQuery();
                        }


                        // compute index of the record that should be moved to the new position

                        using (SQLiteCommand idxCommand = new SQLiteCommand(conn))
						{
							// One disjunct per sort option. Disjunct i reads "all earlier keys
							// equal and key i strictly before". OR-ing them selects exactly the
							// rows that sort before the record's new values.
							var whereClauseParts = new string[SortOptions.Count()];

							StringBuilder whereClause = new StringBuilder();

							int i = 0;

							// For each option, the record's new value is bound as @param{i}. It is
							// read from the AKA people table for AKA rows, from the formatted
							// table for formatter columns, and from the person object otherwise.
							foreach (var so in SortOptions)
							{
								string so_paramname = string.Format("@param{0}", i);

								object so_myvalue = null;

                                string so_column = null;

                                if (updateAKA)
                                {
                                    so_column = personTableName + "." + so.ColumnName;
                                    var fromOrigAkaPeopleCmd = GetSQLiteCommand("SELECT " + so.ColumnName + " FROM " + _akaPeopleTempTableName + " WHERE ID = ?");
                                    fromOrigAkaPeopleCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                                    so_myvalue = fromOrigAkaPeopleCmd.ExecuteScalar();
                                }
                                else if (!string.IsNullOrWhiteSpace(so.FormatterFunctionName))
								{
									// Formatter values must come from the formatted table, because
									// the person object holds only the unformatted column.
									so_column = _formattedPeopleTempTableName + "." + so.ColumnName;
									var form_formCmd = GetSQLiteCommand("SELECT " + so_column + " FROM " + _formattedPeopleTempTableName + " WHERE Id = ?");
                                    form_formCmd.Parameters.Add(new SQLiteParameter() { Value = recordID });
                                    so_myvalue = form_formCmd.ExecuteScalar();
                                }
                                else
								{
                                    so_column = personTableName + "." + so.ColumnName;
                                    so_myvalue = _personDataProvider.GetObject(recordID)[so.ColumnName];
                                }

                                idxCommand.Parameters.Add(new SQLiteParameter(so_paramname, so_myvalue));

								// The same collation as the source column is applied, so that a
								// NOCASE column compares here the way it was sorted. For example,
								// with COLLATE NOCASE, 'smith' does not sort before 'Smith'.
								string collateName = SQLiteHelpers.GetCollateFunctionNameForColumn(GetSoutceTableColumnDescription(conn), so.ColumnName);
								string collateClause = null;

								if (collateName != null)
								{
									collateClause = " COLLATE " + collateName + " ";
								}

								// cmp is the equality chain built so far for earlier options. It
								// is null for the first option, so its disjunct is just the single
								// comparison.
								string cmp = (i > 0 ? whereClause.ToString() + " AND " : null);

								// For plain columns with A ascending and B descending, the two
								// disjuncts are (A < @param0) and (A = @param0 AND B > @param1).
								if (so.ColumnName != "FullName" && so.ColumnName != "FullNameReversed")
								{
									whereClauseParts[i] =
										string.Format("({0}{1} {2} {3}{4})",
										cmp,
										so_column,
										so.Ascending == true ? '<' : '>', so_paramname, collateClause);
								}
								else
								{
									// Full-name columns have two sources. Person rows (AKA=0)
									// compare the person table column, and AKA rows (AKA=1)
									// compare the name stored in the AKA-fact temp table, which is
									// reached through the LEFT JOIN in the query below.
									whereClauseParts[i] =
										string.Format("({0}(({1}.AKA=0 AND {2} {3} {4}{5}) OR ({6}.AKA=1 AND {7}.{8} {9} {10}{11})))",
										cmp,
										_tempTableName,
										so_column,
										so.Ascending == true ? '<' : '>', so_paramname, collateClause,
										_tempTableName,
										_akaFactTempTableName,
										so.ColumnName, 
										so.Ascending == true ? '<' : '>', so_paramname, collateClause);
								}

								if (so.ColumnName != "FullName" && so.ColumnName != "FullNameReversed")
								{
									if (i > 0)
									{
										whereClause.Append(" AND ");
									}
									whereClause.Append(so_column + " = " + so_paramname + collateClause);
								}
								else
								{
									if (i > 0)
									{
										whereClause.Append(" AND ");
									}
									// The equality part uses the same AKA split as the disjunct,
									// so that later options only refine rows whose full name truly
									// equals the record's value.
									whereClause.Append("((" + _tempTableName + ".AKA=0 AND " + so_column + " = " + so_paramname + collateClause + ")" + " OR " +
										"(" + _tempTableName + ".AKA=1 AND " + _akaFactTempTableName + "." + so.ColumnName + " = " + so_paramname + collateClause + "))");
								}

								i++;
							}

							string allClauses = (string.Join(" OR ", whereClauseParts));

							// The largest RowID among rows that sort strictly before the record's
							// new values. If no row qualifies, the result is NULL and maxRowID
							// becomes 0.
							string cmdtext = "SELECT max(" + _tempTableName + ".RowID) " +
									"FROM " + _tempTableName + " " +
									"JOIN " + personTableName + " ON " + 
										_tempTableName + ".ID = " + personTableName + ".ID " +
									"LEFT JOIN " + _akaFactTempTableName + " ON " + 
										_tempTableName + ".ID = " + _akaFactTempTableName + ".ID AND " +
										_tempTableName + ".AKA = 1 " +
									"WHERE " + allClauses;

							idxCommand.CommandText = cmdtext;
							object maxRowIDobj = idxCommand.ExecuteScalar();

							// max value of RowID less than `index` is the newPosition
							long maxRowID = (maxRowIDobj == null || System.DBNull.Value.Equals(maxRowIDobj))  ? 0 : IntegralUnboxing.ToInt64(maxRowIDobj);

							// When the predecessor sits directly above the current index, the row
							// is already in place. For example, index 5 with maxRowID 4 needs no
							// change.
							if (maxRowID + 1 != index)
							{
								// Shift all rows b/w and including
								// these two positions by one.

								maxRowIDobj = GetSQLiteCommand("SELECT max(RowID) FROM " + _tempTableName).ExecuteScalar();
								// max + 1 is always a free RowID, so it serves as a parking slot
								// for the moving row while the others shift, and no two rows ever
								// share a RowID.
								long max = IntegralUnboxing.ToInt64(maxRowIDobj);

								using (SQLiteTransaction tran = conn.BeginTransaction())
								{
									// Swap with the last index to avoid conflict with
									// the UNIQUE constraint of the RowID field.
									// RowIDs inserted from C# code are default, and start from 1,
									// SQLite DB Browser writes default ROWIDs starting with 0 - they need to be swapped first.

									var prevRowCmd = GetSQLiteCommand("UPDATE " + _tempTableName + " SET RowID=? WHERE RowID=?");
									prevRowCmd.Parameters.Add(new SQLiteParameter() { Value = max + 1 });
									prevRowCmd.Parameters.Add(new SQLiteParameter() { Value = index });
									prevRowCmd.ExecuteNonQuery();

									long sum;
									// The row moves later. Rows in (index, maxRowID] are first
									// lifted above max + 1 and then lowered, landing one place
									// earlier. The parked row then takes maxRowID. For example,
									// with index 2, maxRowID 5 and max 10: the row goes to 11,
									// rows 3–5 go to 13–15, then to 2–4, and the row goes to 5.
									if (maxRowID > index)
									{
										sum = max + 2 - index;
										// Shift between index and maxRowID
										using (SQLiteCommand command = new SQLiteCommand(string.Format("UPDATE {0} SET RowID=RowID+{1} WHERE RowID>? AND RowID<=?", _tempTableName, sum), conn, tran))
										{
											command.Parameters.Add(new SQLiteParameter() { Value = index });
											command.Parameters.Add(new SQLiteParameter() { Value = maxRowID });
											command.ExecuteNonQuery();
                                        }

                                        // The second offset is one larger than the first, so each
                                        // lifted row ends one below where it started. The strict
                                        // RowID > max + 1 leaves the parked row untouched.
                                        sum++;
										// And reset the last index
										using (SQLiteCommand command = new SQLiteCommand(string.Format("UPDATE {0} SET RowID=RowID-{1} WHERE RowID>?", _tempTableName, sum), conn, tran))
										{
											command.Parameters.Add(new SQLiteParameter() { Value = max + 1 });
											command.ExecuteNonQuery();
										}
									}
									else
									{
										// The row moves earlier, and its target is maxRowID + 1.
										// For example, with index 8, maxRowID 2 and max 10: the
										// target is 3, the row goes to 11, rows 3–7 go to 12–16
										// (sum 9), then to 4–8 (sum 8), and the row goes to 3.
										maxRowID++;
										sum = max + 2 - maxRowID;
										// Shift between maxRowID and index
										using (SQLiteCommand command = new SQLiteCommand(string.Format("UPDATE {0} SET RowID=RowID+{1} WHERE RowID>=? AND RowID<?", _tempTableName, sum), conn, tran))
										{
											command.Parameters.Add(new SQLiteParameter() { Value = maxRowID });
											command.Parameters.Add(new SQLiteParameter() { Value = index });
											command.ExecuteNonQuery();
										}

                                        // The second offset is one smaller than the first, so each
                                        // lifted row ends one above where it started, making room
                                        // at the target.
                                        sum--;
										// And reset the last index
										using (SQLiteCommand command = new SQLiteCommand(string.Format("UPDATE {0} SET RowID=RowID-{1} WHERE RowID>?", _tempTableName, sum), conn, tran))
										{
											command.Parameters.Add(new SQLiteParameter() { Value = max + 1 });
											command.ExecuteNonQuery();
										}
									}

									// The parked row takes the target RowID. In the later-move
									// branch maxRowID was not incremented, which is correct there
									// because the row's old slot was removed from above.
									var repair = GetSQLiteCommand("UPDATE " + _tempTableName + " SET RowID=? WHERE RowID=?");
									repair.Parameters.Add(new SQLiteParameter() { Value = maxRowID });
									repair.Parameters.Add(new SQLiteParameter() { Value = max + 1 });
                                    repair.ExecuteNonQuery();

									tran.Commit();
								}

							}
						}

					});
			}
			catch (SQLiteException e)
			{
				throw new DataIsNotAvailableException("", e);
			}
		}

		/// <summary>
		/// Moves the record's person row only. Its AKA row, if any, is moved by UpdateAKARecord.
		/// </summary>
		public void UpdateRecord(long recordID)
		{
			UpdateRecordImpl(recordID, false);
		}

		/// <summary>
		/// Reads the row at the given zero-based index only when it is not the one last read, then
		/// answers from the cached flag. Every exception during the read is swallowed, and false is
		/// returned when no flag has been cached.
		/// </summary>
		public bool IsAKARecord(int index)
		{
			bool ret = false;

			// GetObjectIdByIndex updates _lastReadIndex and _lastRedAKA as a side effect. Its
			// returned ID is not needed here.
			if (_lastReadIndex == null || _lastReadIndex != index)
			{
				try
				{
					DatabaseQueue.ExecuteSync(conn =>
					{
						GetObjectIdByIndex(conn, index);
					});
				}
				catch (SQLiteException)
				{
				}
				catch (InvalidCastException)
				{
				}
				catch (Exception)
				{
				}
			}

			if (_lastRedAKA != null)
			{
				ret = _lastRedAKA != 0;
			}

			return (ret);
		}

		public void UpdateAKARecord(long akaRecordID)
		{
			UpdateRecordImpl(akaRecordID, true);
		}

		/// <summary>
		/// With considerAka the base lookup is used. Otherwise only the person row (AKA = 0) is
		/// searched, so the returned index points at the entry under the person's own name, never
		/// at an AKA entry.
		/// </summary>
		public long GetIndexByPersonId(long objectId, bool considerAka = true)
		{
            if (considerAka)
            {
                return GetIndexByObjectId(objectId);
            }

            if (IsDisposed)
			{
				throw new ObjectDisposedException("SQLiteSortedPersonDataProvider");
			}

			// Before the first sort, or while the connection is temporarily closed, no index can
			// be given, so -1 is returned.
			if (IsSorted == false)
			{
				return (-1);
			}

			// IDs of 0 or below are rejected without a query.
			if (objectId <= 0)
			{
				return (-1);
			}

			long idx = -1;

			try
			{
				DatabaseQueue.ExecuteSync(conn =>
				{
					string sqlCmdText = string.Format("SELECT RowID FROM {0} WHERE ID = ? AND AKA = 0", TempTableName);
					SQLiteCommand cmd = GetSQLiteCommand(sqlCmdText);
					SQLiteParameter idParam = new SQLiteParameter { Value = objectId };
					cmd.Parameters.Add(idParam);

					object idxobj = cmd.ExecuteScalar();

					if (idxobj != null && !System.DBNull.Value.Equals(idxobj))
					{
						idx = IntegralUnboxing.ToInt64(idxobj);
						--idx; // temp table rowids start at 1
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return (idx);
		}

		/// <summary>
		/// A person may have both an AKA and a non-AKA row. ExecuteScalar returns the AKA value of
		/// the first matching row the query yields. Unlike the methods above, this one checks
		/// neither disposal nor IsSorted, and it lets SQLite exceptions propagate.
		/// </summary>
		public bool IsObjectWithIdAKA(long objectId)
		{
			bool ret = false;

			DatabaseQueue.ExecuteSync(conn =>
			{
				string cmdText = "SELECT AKA FROM " + TempTableName + " WHERE ID = ?";
				var aka_selectCommand = GetSQLiteCommand(cmdText);
				aka_selectCommand.Parameters.Add(new SQLiteParameter() { Value = objectId });
				object akaobj = aka_selectCommand.ExecuteScalar();
				if (akaobj != null && !System.DBNull.Value.Equals(akaobj))
				{
					ret = IntegralUnboxing.ToInt64(akaobj) != 0;
				}
			});

			return (ret);
		}

		#endregion ISortedPersonDataProvider

		#region SQLiteDataProviderBase

		protected override void Dispose(bool disposing)
		{
			if (disposing == true)
			{
				// drop stored tables

				if (_backupTempTableName != null)
				{
					// Only backup tables left behind by a temporary close are dropped here. Errors
					// and a disposed queue are ignored, so Dispose keeps going.
					try
					{
						DatabaseQueue.ExecuteSync(conn =>
						{
							using (SQLiteCommand cmd = new SQLiteCommand(conn))
							{
								cmd.CommandText = "DROP TABLE IF EXISTS " + _backupTempTableName;
								cmd.ExecuteNonQuery();
							}
						});
					}
					catch (SQLiteException)
					{
					}
					catch (ObjectDisposedException)
					{
					}
				}

				if (_backupAkaFactTempTableName != null)
				{
					try
					{
						DatabaseQueue.ExecuteSync(conn =>
						{
							using (SQLiteCommand cmd = new SQLiteCommand(conn))
							{
								cmd.CommandText = "DROP TABLE IF EXISTS " + _backupAkaFactTempTableName;
								cmd.ExecuteNonQuery();
							}
						});
					}
					catch (SQLiteException)
					{
					}
					catch (ObjectDisposedException)
					{
					}
				}

				if (_backupAkaPeopleTempTableName != null)
				{
					try
					{
						DatabaseQueue.ExecuteSync(conn =>
						{
							using (SQLiteCommand cmd = new SQLiteCommand(conn))
							{
								cmd.CommandText = "DROP TABLE IF EXISTS " + _backupAkaPeopleTempTableName;
								cmd.ExecuteNonQuery();
							}
						});
					}
					catch (SQLiteException)
					{
					}
					catch (ObjectDisposedException)
					{
					}
				}

                // Unsubscribing comes before the drops, so a connection event can't recreate or
                // back up tables during teardown.
                UnsubscribeDatabaseQueueConnectionEvents();

                // destroy this temporary tables
                if (_tempTableName != null)
				{
					try
					{
						// This drop runs only when a sorted table name exists. It uses the queue's
						// own connection, so every helper table is dropped at once.
						DatabaseQueue.ExecuteSync(conn =>
						{
							DropAllTemporaryTables(conn);
						});
					}
					catch (SQLiteException)
					{
					}
					catch (ObjectDisposedException)
					{
					}
					
				}

				// The filter ID table is disposed after the sorted tables, because they were built
				// by joining to it.
				if (_filteredIds != null)
				{
					_filteredIds.Dispose();
					_filteredIds = null;
				}
			}

			base.Dispose(disposing);
		}

		/// <summary>
		/// Rebuilds every temp table and leaves IsSorted true only if every step succeeds. A
		/// failure leaves IsSorted false and lets the exception reach the caller. Steps: create the
		/// AKA-fact table (filtered the same way as people), create the AKA-people table, copy AKA
		/// full names into it, create the formatted table if needed, then create the sorted ID/AKA
		/// table ordered by the descriptors.
		/// </summary>
		protected override void SortIntoTempTable(SQLiteConnection conn)
		{
			// It sorts tabel and stores sorted table in temporary table

			// When sorting by people table fields:
			// Get full name from AKA only if it should be included in sorting
			// If full name should be included in sorting, first updte AKA temporary table to store it there ... 
			// else create temporary file that is moost recent AKA according to Fact preferred.
			// Create temporary table with people data (this time with AKA names)
			// If full name is included in sorting, update its AKA full names with functions they're normally computed with.
			// Do the sorting

			IsSorted = false;


            // Commits flush pending provider changes to the database, so the SELECTs below see
            // them.
            foreach (var dataProvider in _dependentProviders)
            {
                dataProvider.Commit();
            }

            // Passing null queues the drops to run after this work item. Every table made below
            // gets a new GUID name, so the delayed drops only remove the old tables.
            DropAllTemporaryTables(null);
            ClearAllCaches(); // Invalidate cache.


            using (SQLiteCommand command = new SQLiteCommand(conn))
            {
                // These flags decide whether the AKA fact table gets computed FullName and
                // FullNameReversed columns, and whether AKA people rows get those columns
                // overwritten.
                bool addFullName = SortOptions.Where(so => so.ColumnName == "FullName").Select(so => true).Any()
                    == true;
                bool addReversedName = SortOptions.Where(so => so.ColumnName == "FullNameReversed").Select(so => true).Any()
                    == true;

                // create temporary table with preffered AKA names
                _akaFactTempTableName = _personDataProvider.TableName + "_AKA_FACT_" + Guid.NewGuid().ToString("N");

                // One row per preferred AKA fact of a person. FactID is kept next to the linked
                // person ID and the raw text.
                string selectText = "SELECT Fact.LinkID AS ID, Fact.Text AS Text, Fact.ID as FactID ";

                if (addFullName == true)
                {
                    selectText += ", PERSON_FULL_NAME_FROM_AKA(Fact.Text) AS FullName ";
                }
                if (addReversedName == true)
                {
                    selectText += ", PERSON_FULL_NAME_REVERSED_FROM_AKA(Fact.Text) AS FullNameReversed ";
                }

                // Placeholder {0} takes the filter JOIN, {1} the extra exclude condition, and
                // {2}/{3} the AKA fact type and the person link table. Facts with null or empty
                // text are skipped, so a blank AKA creates no extra row.
                string fromClause = selectText + "FROM Fact " +
                        "{0} " +
                        "WHERE Fact.FactTypeID = {2} AND Fact.LinkTableID = {3} AND Fact.Preferred = 1 " +
                        "{1} " +
						"AND Fact.Text IS NOT NULL AND Fact.Text <> ''";

                // The AKA table is filtered the same way as people, because the final UNION does
                // not apply the filter join to AKA rows again.
                if (_filteredIds.TempTableName == null)
                {
                    // No filter
                    command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS {1}",
                        _akaFactTempTableName, string.Format(fromClause, null, null, 
                                (int)FactTypeIDs.AKA, (int)TableIndexes.Person));

                }
                else if (FilterMode == FilterMode.IncludeFilteredIDs)
                {
                    // Include filter
                    command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS {1}",
                        _akaFactTempTableName, string.Format(fromClause, string.Format("INNER JOIN {0} ON Fact.LinkID = {0}.ID", _filteredIds.TempTableName), null, 
                            (int)FactTypeIDs.AKA, (int)TableIndexes.Person));
				}
                else
                {
                    // Exclude filter
                    command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS {1}",
                        _akaFactTempTableName, string.Format(fromClause, string.Format("LEFT JOIN {0} ON Fact.LinkID = {0}.ID", _filteredIds.TempTableName),
						string.Format("AND {0}.ID IS NULL", _filteredIds.TempTableName),
                                (int)FactTypeIDs.AKA, (int)TableIndexes.Person));
                }

                command.ExecuteNonQuery();

                // create index over the table
                command.CommandText = string.Format("CREATE INDEX IF NOT EXISTS IX_Sorted_{0}_ID ON {1} (ID ASC)", _akaFactTempTableName, _akaFactTempTableName);
                command.ExecuteNonQuery();

                // create temporary table with person's table records
                _akaPeopleTempTableName = _personDataProvider.TableName + "_AKA_PEOPLE_" + Guid.NewGuid().ToString("N");
                // Copies each person's full row once per preferred AKA fact. These copies become
                // the AKA=1 rows of the sorted table.
                command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT {1}.* FROM {1} JOIN {2} ON {1}.ID = {2}.ID", _akaPeopleTempTableName, _personDataProvider.TableName, _akaFactTempTableName);
                command.ExecuteNonQuery();

                // The copied rows still carry the person's own names. This UPDATE replaces
                // FullName/FullNameReversed with the names computed from the AKA text, so the AKA
                // rows sort by the alias.
                if (addFullName == true || addReversedName == true)
                {
                    // update temporary table with fact
                    // We need fullname computed with C# function...

                    string updSet = "SET {0} = (SELECT {1}.{0} FROM {1} WHERE {1}.ID = {2}.ID )";

                    StringBuilder updateValues = new StringBuilder();
                    if (addFullName == true)
                    {
                        updateValues.Append(string.Format(updSet, "FullName", _akaFactTempTableName, _akaPeopleTempTableName));
                    }
                    if (addReversedName == true)
                    {
                        if (updateValues.Length > 0)
                        {
                            updateValues.Append(',');
                        }
                        updateValues.Append(string.Format(updSet, "FullNameReversed", _akaFactTempTableName, _akaPeopleTempTableName));
                    }

                    command.CommandText = string.Format("UPDATE {0} {1}",
                        _akaPeopleTempTableName, updateValues.ToString());

                    command.ExecuteNonQuery();
                }

                SortDescriptorHelper.ResultSet formattedColumns = null;
                string personsSortQueryString = null;

                // Column names from the provider's column info, used as the argument list for
                // formatter functions.
                List<string> cols = _personDataProvider.GetColumnsInfo().Keys.ToList();
                try
                {
                    string[] columnDescriptions = GetSoutceTableColumnDescription(conn);
                    List<SortDescriptor> checkedSortOptions = new List<SortDescriptor>();

                    // Force case insensitive sorting when applicable column is marked with case insensitive collation
                    foreach (var sortOpt in SortOptions)
                    {
                        // A Default-order descriptor whose column definition is declared NOCASE or
                        // localized_caseinsensitive is replaced by a ForceCaseInsensetive copy
                        // that carries that collation name. Other descriptors pass through
                        // unchanged.
                        if (sortOpt.SortOrder == SortDescriptorSortOrder.Default)
                        {
                            // Finds the first column definition that contains the column name
                            // followed by a space, ignoring case.
                            var itm = columnDescriptions.Where(colmnDescript => colmnDescript.IndexOf(sortOpt.ColumnName + " ", StringComparison.OrdinalIgnoreCase) > -1).Take(1);

                            // When no definition matches, itm.First() throws
                            // InvalidOperationException, and the catch below rebuilds the ORDER BY
                            // and formatter SQL from the original SortOptions.
                            if ((itm.Count() == 1 && itm.First().IndexOf(" NOCASE", StringComparison.OrdinalIgnoreCase) > -1) ||
                                itm.First().IndexOf(" localized_caseinsensitive", StringComparison.OrdinalIgnoreCase) > -1)
                            {
                                string collsetFunc = null;

                                if (itm.First().IndexOf(" NOCASE", StringComparison.OrdinalIgnoreCase) != -1)
                                {
                                    collsetFunc = "NOCASE";
                                }
                                else if (itm.First().IndexOf(" localized_caseinsensitive", StringComparison.OrdinalIgnoreCase) > -1)
                                {
                                    collsetFunc = "localized_caseinsensitive";
                                }

                                SortDescriptor modSrtDesc = new SortDescriptor(sortOpt.ColumnName, sortOpt.Ascending, sortOpt.FormatterFunctionName,
                                                                                        sortOpt.FormatterParameter, sortOpt.OrderedExtraQueriesToPassAsParameter,
                                                                                        SortDescriptorSortOrder.ForceCaseInsensetive, collsetFunc);
                                checkedSortOptions.Add(modSrtDesc);
                            }
                            else
                            {
                                checkedSortOptions.Add(sortOpt);
                            }
                        }
                        else // SortDescriptorSortOrder.ForceCaseInsensetive
                        {
                            checkedSortOptions.Add(sortOpt);
                        }
                    }


                    // The ORDER BY text for the final sorted table is built from the checked
                    // descriptors.
                    personsSortQueryString = GetSQLSortRepresentation(checkedSortOptions);

                    // Formatter SQL is built only when some descriptor names a formatter function,
                    // and a formatted table is created only then.
                    if (SortOptions.FirstOrDefault(sd => !string.IsNullOrWhiteSpace(sd.FormatterFunctionName)) != null)
                    {
                        formattedColumns = SortDescriptorHelper.GetSQLClauseRepresentationIncludeFormattingFunction(checkedSortOptions, GetFromClause(), cols);
                    }
                }
				catch
				{
					// In case if something is wrong in collation, this is fall back...
					personsSortQueryString = GetSQLSortRepresentation(SortOptions);

					if (SortOptions.FirstOrDefault(sd => !string.IsNullOrWhiteSpace(sd.FormatterFunctionName)) != null)
					{
						formattedColumns = SortDescriptorHelper.GetSQLClauseRepresentationIncludeFormattingFunction(SortOptions, GetFromClause(), cols);
					}
				}

                // The formatted table starts as a full copy of the person table and replaces it as
                // the person source for the sort, lookups and finds.
                if (formattedColumns != null)
                {
                    // create temporary table to store possible formatted values
                    _formattedPeopleTempTableName = _personDataProvider.TableName + "_FORMATTED_PEOPLE_" + Guid.NewGuid().ToString("N");
                    command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS SELECT {1}.* FROM {1}", _formattedPeopleTempTableName, _personDataProvider.TableName);
                    command.ExecuteNonQuery();

                    // The UPDATE that fills formatted values runs only when FullName or
                    // FullNameReversed is among the sort columns. Both assignments use
                    // formattedColumns.FunctionCallList as their value.
                    if (addFullName == true || addReversedName == true)
                    {
                        // update possible formatted field names
                        string updSet = "SET {0} = (SELECT {3} FROM {1} WHERE {1}.ID = {2}.ID)";

                        StringBuilder updateValues = new StringBuilder();
                        if (addFullName == true)
                        {
                            updateValues.Append(string.Format(updSet, "FullName", _personDataProvider.TableName, _formattedPeopleTempTableName, 
                                formattedColumns?.FunctionCallList ?? "FullName"));
                        }
                        if (addReversedName == true)
                        {
                            if (updateValues.Length > 0)
                            {
                                updateValues.Append(',');
                            }
                            updateValues.Append(string.Format(updSet, "FullNameReversed", _personDataProvider.TableName, _formattedPeopleTempTableName,
                                formattedColumns?.FunctionCallList ?? "FullNameReversed"));
                        }


                        command.CommandText = string.Format("UPDATE {0} {1}",
                            _formattedPeopleTempTableName, updateValues.ToString());


                        // forward funcion that performs formating
                        if (formattedColumns != null)
                        {
                            // Each GUID in GlobalParameterGuids is registered with its parameters
                            // before the UPDATE runs, and every one is removed in the finally
                            // block so that no registration outlives the statement.
                            foreach (var gs in formattedColumns.GlobalParameterGuids)
                            {
                                var paraValues = new FormattingFunctionParameter(cols, gs.Value.FormatterParameter);
                                paraValues.Connection = conn;

                                CustomFunctionParameterProvider.Instance.AddParameter(gs.Key, paraValues);
                            }
                        }
                        try
                        {
                            command.ExecuteNonQuery();
                        }
                        finally
                        {
                            // remove parameter that is passed to formating function only when there were CLR function
                            if (formattedColumns != null)
                            {
                                foreach (var gs in formattedColumns.GlobalParameterGuids)
                                {
                                    CustomFunctionParameterProvider.Instance.RemoveParameter(gs.Key);
                                }
                            }
                        }
                    }
                }

                // create temporary table with sorted IDs
                _tempTableName = _personDataProvider.TableName + Guid.NewGuid().ToString("N");

                // With no filter table this stays null and formats to nothing. Including it
                // filters only the non-AKA half of the UNION.
                string fromFilteredIDClause = null;

                if (_filteredIds.TempTableName != null)
                {
                    if (FilterMode == FilterMode.IncludeFilteredIDs)
                    {
                        fromFilteredIDClause = string.Format("INNER JOIN {0} ON {1}.ID = {0}.ID", _filteredIds.TempTableName,
                            _formattedPeopleTempTableName ?? _personDataProvider.TableName);
                    }
                    else
                    {
                        // In exclude mode the LEFT JOIN keeps only people with no match in the
                        // filter table.
                        fromFilteredIDClause = string.Format("LEFT JOIN {0} ON {1}.ID = {0}.ID WHERE {0}.ID IS NULL", _filteredIds.TempTableName,
                            _formattedPeopleTempTableName ?? _personDataProvider.TableName);
                    }
                }

				// AKA copies (AKA=1) and person rows (AKA=0) are merged and ordered. Only ID and
				// AKA are stored, and each row's RowID is treated as its 1-based position, so
				// index n is RowID n + 1.
				command.CommandText = string.Format("CREATE TEMPORARY TABLE IF NOT EXISTS {0} AS " +
                    "SELECT ID, AKA FROM " +
                        "(SELECT * FROM (SELECT 1 AS AKA, * FROM {1} UNION ALL SELECT 0 AS AKA, {2}.* FROM {2} {3})) AS Person " +
                        "{4}",
                    _tempTableName, _akaPeopleTempTableName, _formattedPeopleTempTableName ?? _personDataProvider.TableName, fromFilteredIDClause, personsSortQueryString);
                command.ExecuteNonQuery();

                // create index over the table
                command.CommandText = string.Format("CREATE INDEX IF NOT EXISTS IX_Sorted_{0}_ID ON {1} (ID ASC)", _tempTableName, _tempTableName);
                command.ExecuteNonQuery();

                // This flag is set only after both tables and the index exist. Any earlier
                // exception leaves the provider unsorted.
                IsSorted = true;
            }
        }

        protected override string TempTableName
		{
			get { return (_tempTableName); }
		}

        /// <summary>
        /// Maps a zero-based index to RowID index + 1 and returns the person ID found there, or -1
        /// when no row exists. As a side effect it caches the index and AKA flag for IsAKARecord.
        /// </summary>
        protected override long GetObjectIdByIndex(SQLiteConnection conn, long index)
        {
            long retObjId = -1;

            string cmdText = string.Format("SELECT ID, AKA FROM {0} WHERE RowID = ?", TempTableName);
            SQLiteCommand cmd = GetSQLiteCommand(cmdText);
            SQLiteParameter idxParam = new SQLiteParameter { Value = index + 1 };
            cmd.Parameters.Add(idxParam);

            using (SQLiteDataReader reader = cmd.ExecuteReader())
            {
                if (reader.HasRows == true)
                {
                    reader.Read();

                    _lastReadIndex = index;
                    _lastRedAKA = reader.GetInt64(1);

                    retObjId = reader.GetInt64(0);
                }
            }

            return (retObjId);
        }

        /// <summary>
        /// A find that starts at the first row: RowID &gt;= 0 covers every row. The first match in
        /// ascending RowID order is converted to a zero-based index, and -1 is returned when
        /// nothing matches or SQLite fails.
        /// </summary>
        protected override long FindFirstIndexImpl(string columnName, string sqlOperator, string predicateString)
		{
			if (columnName == null) { throw new ArgumentNullException("columnName"); }

			long idx = -1;

			try
			{
				DatabaseQueue.ExecuteSync(conn =>
				{
					var cmd = GetUnpreparedFindSQLCommand(columnName, sqlOperator, predicateString, true);

					// This parameter must be added after the two predicate parameters from
					// GetUnpreparedFindSQLCommand, because the placeholders are positional and the
					// RowID test comes last.
					SQLiteParameter idxParam = new SQLiteParameter { Value = 0 };
					cmd.Parameters.Add(idxParam);

					object idxobj = cmd.ExecuteScalar();

					if (idxobj != null && !System.DBNull.Value.Equals(idxobj))
					{
						idx = IntegralUnboxing.ToInt64(idxobj);
						--idx; // temp table rowids start at 1
					}
				}
				);
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return (idx);
		}

		protected override long FindNextIndexImpl(string columnName, string sqlOperator, string predicateString, long index)
		{
			if (columnName == null) { throw new ArgumentNullException("columnName"); }

			long idx = -1;

			try
			{
				DatabaseQueue.ExecuteSync(conn =>
				{
					var cmd = GetUnpreparedFindSQLCommand(columnName, sqlOperator, predicateString, true);

					// Index + 1 is the RowID of the starting row itself, so a match at the
					// starting index is returned. For example, a search from index 3 checks RowID
					// 4 first.
					SQLiteParameter idxParam = new SQLiteParameter { Value = index + 1 };
					cmd.Parameters.Add(idxParam);

					object idxobj = cmd.ExecuteScalar();

					if (idxobj != null && !System.DBNull.Value.Equals(idxobj))
					{
						idx = IntegralUnboxing.ToInt64(idxobj);
						--idx; // temp table rowids start at 1
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return (idx);
		}

		/// <summary>
		/// The search runs backwards. RowID &lt;= index + 1 with descending order returns the
		/// nearest match at or before the starting index.
		/// </summary>
		protected override long FindPrevIndexImpl(string columnName, string sqlOperator, string predicateString, long index)
		{
			if (columnName == null) { throw new ArgumentNullException("columnName"); }

			long idx = -1;

			try
			{
				DatabaseQueue.ExecuteSync(conn =>
				{
					var cmd = GetUnpreparedFindSQLCommand(columnName, sqlOperator, predicateString, false);

					SQLiteParameter idxParam = new SQLiteParameter { Value = index + 1 };
					cmd.Parameters.Add(idxParam);

					object idxobj = cmd.ExecuteScalar();

					if (idxobj != null && !System.DBNull.Value.Equals(idxobj))
					{
						idx = IntegralUnboxing.ToInt64(idxobj);
						--idx; // temp table rowids start at 1
					}
				});
			}
			catch (SQLiteException)
			{
			}
			catch (InvalidCastException)
			{
			}

			return (idx);
		}

		#endregion SQLiteDataProviderBase

		/// <summary>
		/// Rejects a null or empty descriptor list, and any descriptor on Title, GivenName,
		/// FamilyName or NameSuffix. Only those four names are blocked.
		/// </summary>
		private void CheckSortDescription(IEnumerable<SortDescriptor> sortDescriptions)
		{
			// Check if sort options is valid
			if (sortDescriptions == null)
			{
				throw new ArgumentNullException("sortDescriptions");
			}

			// MoveNext on a new enumerator detects an empty sequence without counting all of it.
			if (sortDescriptions.GetEnumerator().MoveNext() == false)
			{
				throw new ArgumentException("'sortDescriptions' is empty");
			}

			string[] unsupportedColumns = new string[] { "Title", "GivenName", "FamilyName", "NameSuffix" };
			foreach (var sortDesc in sortDescriptions)
			{
				if (unsupportedColumns.Contains(sortDesc.ColumnName))
				{
					throw new ArgumentException("'sortDescriptions' contains unsupported column name");
				}
			}
		}

		/// <summary>
		/// Drops every helper table and nulls its name. With a connection the drops run now; with
		/// null they are queued without waiting. The command text is captured before the field is
		/// cleared, so the queued drop still targets the old name.
		/// </summary>
		private void DropAllTemporaryTables(SQLiteConnection conn)
		{
			Action<SQLiteConnection, string> executeCommandAction  = (conn2, cmdText) =>
			{
				using (SQLiteCommand cmd = new SQLiteCommand(conn2))
				{
					cmd.CommandText = cmdText;
					cmd.ExecuteNonQuery();
				}
			};

			if (_tempTableName != null)
			{
				string cmdText = "DROP TABLE IF EXISTS " + _tempTableName;

				if (conn == null)
				{
					DatabaseQueue.ExecuteAsync(conn2 => executeCommandAction.Invoke(conn2, cmdText));
				}
				else
				{
					executeCommandAction.Invoke(conn, cmdText);
				}

				_tempTableName = null;
			}

			if (_akaFactTempTableName != null)
			{
				string cmdText = "DROP TABLE IF EXISTS " + _akaFactTempTableName;

				if (conn == null)
				{
					DatabaseQueue.ExecuteAsync(conn2 => executeCommandAction.Invoke(conn2, cmdText));
				}
				else
				{
					executeCommandAction.Invoke(conn, cmdText);
				}
				_akaFactTempTableName = null;
			}

			if (_akaPeopleTempTableName != null)
			{
				string cmdText = "DROP TABLE IF EXISTS " + _akaPeopleTempTableName;

				if (conn == null)
				{
					DatabaseQueue.ExecuteAsync(conn2 => executeCommandAction.Invoke(conn2, cmdText));
				}
				else
				{
					executeCommandAction.Invoke(conn, cmdText);
				}
				_akaPeopleTempTableName = null;
			}

			if (_formattedPeopleTempTableName != null)
			{
				string cmdText = "DROP TABLE IF EXISTS " + _formattedPeopleTempTableName;

				if (conn == null)
				{
					DatabaseQueue.ExecuteAsync(conn2 => executeCommandAction.Invoke(conn2, cmdText));
				}
				else
				{
					executeCommandAction.Invoke(conn, cmdText);
				}
				_formattedPeopleTempTableName = null;
			}			
		}

		/// <summary>
		/// Builds a query that returns the first RowID, in the given direction, whose value in
		/// columnName satisfies sqlOperator. sqlOperator is used as a SQL function called as
		/// op(predicate, column). Person rows are tested against the people source and AKA rows
		/// against the AKA people table. The caller must add the RowID parameter afterwards.
		/// </summary>
		private SQLiteCommand GetUnpreparedFindSQLCommand(string columnName, string sqlOperator, string predicateString, bool isRowIDGreaterOrEqualThanOperator)
		{
			string sqlCmdText = string.Format("SELECT {0}.RowID " +
				"FROM {0} " +
				"JOIN {1} AS PeopleSource ON {0}.ID = PeopleSource.ID " +
				"LEFT JOIN {2} AS SourceAKA ON {0}.ID = SourceAKA.ID AND {0}.AKA = 1 " +
				"WHERE ({0}.AKA = 0 AND ({4}(?, PeopleSource.{3})) OR ({0}.AKA = 1 AND {4}(?, SourceAKA.{3}))) AND ({0}.RowID{5}?) " +
				"ORDER BY {0}.RowID {6} LIMIT 1",
				TempTableName, _formattedPeopleTempTableName ?? _personDataProvider.TableName, _akaPeopleTempTableName, columnName, sqlOperator, isRowIDGreaterOrEqualThanOperator == true ? ">=" : "<=", isRowIDGreaterOrEqualThanOperator == true ? "ASC" : "DESC");

			SQLiteCommand cmd = GetSQLiteCommand(sqlCmdText);
			// Both predicate placeholders get the same value, and null becomes an empty string, so
			// the function never receives a NULL predicate.
			cmd.Parameters.Add(new SQLiteParameter() { Value = predicateString ?? string.Empty });
			cmd.Parameters.Add(new SQLiteParameter() { Value = predicateString ?? string.Empty });

			return cmd;
        }

        /// <summary>
        /// The base caches are cleared, and so is the one-row AKA cache, because RowIDs may have
        /// moved.
        /// </summary>
        protected override void ClearAllCaches()
        {
            base.ClearAllCaches();

            // Clear cached values
            _lastReadIndex = null;
            _lastRedAKA = null;
        }


        /// <summary>
        /// Both handlers must be in place before the first sort, so a temporary close never leaves
        /// temp tables that vanish with the old connection.
        /// </summary>
        private void SubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.AddHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, "ConnectionReopened", DatabaseQueue_ConnectionReopened);
        }

        private void UnsubscribeDatabaseQueueConnectionEvents()
        {
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, "ConnectionTemporaryClosed", DatabaseQueue_ConnectionTemporaryClosed);
            WeakEventManagerHelper.RemoveHandler<IDatabaseQueue, EventArgs>(DatabaseQueue, "ConnectionReopened", DatabaseQueue_ConnectionReopened);
        }

        /// <summary>
        /// Temp tables are lost when the connection closes, so each one is copied to a persistent
        /// Backup_ table and its temp name cleared. IsSorted becomes false until reopen. A backup
        /// name is reused if one already exists. Any failure is rethrown as
        /// DataIsNotAvailableException.
        /// </summary>
        private void DatabaseQueue_ConnectionTemporaryClosed(object sender, EventArgs e)
        {
            try
            {
                // The filter table is converted in every case, even when no sort exists, because
                // later sorts join to it.
                _filteredIds.ConvertToPersistentTable();
                if (IsSorted == true)
				{
                    IsSorted = false;

                    if (_backupTempTableName == null)
                    {
                        _backupTempTableName = "Backup_" + _personDataProvider.TableName + "_" + Guid.NewGuid().ToString("N");
                    }
                    CreatePersistentTableFromTempTable(DatabaseQueue, _backupTempTableName, _tempTableName);
                    _tempTableName = null;

                    if (_akaFactTempTableName != null)
                    {
                        if (_backupAkaFactTempTableName == null)
                        {
                            _backupAkaFactTempTableName = "Backup_" + _personDataProvider.TableName + "_AKA_FACT_" + Guid.NewGuid().ToString("N");
                        }
                        CreatePersistentTableFromTempTable(DatabaseQueue, _backupAkaFactTempTableName, _akaFactTempTableName);
						_akaFactTempTableName = null;
                    }

                    if (_akaPeopleTempTableName != null)
                    {
                        if (_backupAkaPeopleTempTableName == null)
                        {
                            _backupAkaPeopleTempTableName = "Backup_" + _personDataProvider.TableName + "_AKA_PEOPLE_" + Guid.NewGuid().ToString("N");
                        }
                        CreatePersistentTableFromTempTable(DatabaseQueue, _backupAkaPeopleTempTableName, _akaPeopleTempTableName);
						_akaPeopleTempTableName = null;
                    }

                    if (_formattedPeopleTempTableName != null)
                    {
                        if (_backupFormattedPeopleTempTableName == null)
                        {
                            _backupFormattedPeopleTempTableName = "Backup_" + _personDataProvider.TableName + "_FORMATTED_PEOPLE_" + Guid.NewGuid().ToString("N");
                        }
                        CreatePersistentTableFromTempTable(DatabaseQueue, _backupFormattedPeopleTempTableName, _formattedPeopleTempTableName);
                        _formattedPeopleTempTableName = null;
                    }
                }
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
		}

        private void DatabaseQueue_ConnectionReopened(object sender, EventArgs e)
        {
            try
            {
                // Each backup is copied into a temp table with a new GUID name, with ID passed as
                // the key column, and the backup name is cleared.
                _filteredIds.ConvertToTempTable();
                if (_backupTempTableName != null)
				{
					string newTempTableName = _personDataProvider.TableName + Guid.NewGuid().ToString("N");

                    CreateTempTableFromPersistantTable(DatabaseQueue, newTempTableName, _backupTempTableName, "ID");

                    _tempTableName = newTempTableName;
					_backupTempTableName = null;
				}

                if (_backupAkaFactTempTableName != null)
                {
                    string newAkaFactTempTableName = _personDataProvider.TableName + "_AKA_FACT_" + Guid.NewGuid().ToString("N");

                    CreateTempTableFromPersistantTable(DatabaseQueue, newAkaFactTempTableName, _backupAkaFactTempTableName, "ID");

                    _akaFactTempTableName = newAkaFactTempTableName;
                    _backupAkaFactTempTableName = null;
                }

                if (_backupAkaPeopleTempTableName != null)
                {
                    string newAkaPeopleTempTableName = _personDataProvider.TableName + "_AKA_PEOPLE_" + Guid.NewGuid().ToString("N");

                    CreateTempTableFromPersistantTable(DatabaseQueue, newAkaPeopleTempTableName, _backupAkaPeopleTempTableName, "ID");

                    _akaPeopleTempTableName = newAkaPeopleTempTableName;
                    _backupAkaPeopleTempTableName = null;
                }

                if (_backupFormattedPeopleTempTableName != null)
                {
                    string newFormattedPeopleTempTableName = _personDataProvider.TableName + "_FORMATTED_PEOPLE_" + Guid.NewGuid().ToString("N");

                    CreateTempTableFromPersistantTable(DatabaseQueue, newFormattedPeopleTempTableName, _backupFormattedPeopleTempTableName, "ID");

                    _formattedPeopleTempTableName = newFormattedPeopleTempTableName;
                    _backupFormattedPeopleTempTableName = null;
                }

                // Set unconditionally, so a provider that had no sorted table before the close
                // still reports sorted after reopen.
                IsSorted = true;
            }
            catch (Exception ex)
            {
                throw new DataIsNotAvailableException("", ex);
            }
		}

		/// <summary>
		/// Reads the column definitions of the person table once per provider, for collation
		/// detection in SortIntoTempTable and UpdateRecordImpl.
		/// </summary>
		private string[] GetSoutceTableColumnDescription(SQLiteConnection conn)
		{
			if (_sourceTableColumnsTextDescription == null)
			{
				_sourceTableColumnsTextDescription = SQLiteHelpers.GetColumnsTextDescription(conn, _personDataProvider.TableName);
			}

			return _sourceTableColumnsTextDescription;
		}
	}
}
