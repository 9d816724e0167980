/*
 * Repairs an SQLite family-tree database in place by running a fixed series of verify-and-repair
 * passes over one connection, and returns how many fixes were counted. Analyze opens the storage
 * if needed. AnalyzeImplementation registers custom SQL functions, opens a SQLiteConnection from
 * the provider's connection string and calls the passes in a set order. On a corrupt-database
 * error it tries a file-level repair once and reruns the passes. Every pass shares one
 * DbAnalyzerState, which holds the cancel flag, the action label, a Pos/Records pair used for
 * progress, and the Fixed counter. Extended mode adds reindexing, a sort-order reset, source-count
 * checks on facts and a rebuild of media counts.
 */
using global::System;
using global::System.Collections.Generic;
using global::System.ComponentModel;
using global::System.Data;
using global::System.Diagnostics;
using global::System.Globalization;
using global::System.IO;
using global::System.Linq;
using global::System.Runtime.InteropServices;
using global::System.Text;
using global::System.Threading;
using global::System.Xml;

using global::FTM.Data.DB.SQLite.Properties;
using global::FTM.Data.DF.Utils;
using global::FTM.Data.NextDB;
using global::FTM.Data.NextDB.Objects;

using global::System.Data.SQLite;

namespace FTM.Data.DB.SQLite
{
	/// <summary>
	/// Carries per-run state in fields, so one instance holds the result of its earlier runs:
	/// _state is created once and never reset, so Fixed, Pos and the cancel flag carry over into
	/// later calls on the same object.
	/// </summary>
	class SQLiteDatabaseAnalyzer : IDbAnalyzer
	{
		/// <summary>
		/// VerifySyncDatabase compares its table count against this number. Only an exact match of
		/// Sync_ tables marks the sync tables as present; a database with more or fewer of them is
		/// treated as having none.
		/// </summary>
		const int CountOfSyncTables = 15;
		private bool _extended;

		/// <summary>
		/// Written by VerifySyncDatabase early in each run. FixCitationReferences and FixNotes read
		/// it later to skip SQL that touches the sync tables, so it must be set before those passes
		/// run.
		/// </summary>
		private bool _doesSyncTablesExist;

		/// <summary>
		/// Builds a non-extended analyzer, which runs the plain set of passes.
		/// </summary>
		internal SQLiteDatabaseAnalyzer()
			: this(false)
		{ }

		/// <summary>
		///   The state of the current analysis </summary>
		DbAnalyzerState _state = new DbAnalyzerState();

		/// <summary>
		/// Passing true enables the extra extended-mode repairs listed on _extended.
		/// </summary>
		internal SQLiteDatabaseAnalyzer(bool extended)
		{
			this._extended = extended;
		}

		/// <summary>
		/// Runs the whole repair sequence on one connection and returns the running Fixed total.
		/// Custom functions are registered before the connection opens, so SQL in the resource
		/// scripts can call them. The storage is cast to SQLiteStorageProviderNext; any other
		/// IFtmFileDatabase implementation throws InvalidCastException at that cast.
		/// </summary>
		private long AnalyzeImplementation(IFtmFileDatabase storage)
		{
			// Register custom functions so that they are available after opening the connection 
			SQLiteFunction.RegisterFunction(typeof(TrimFunction));
			SQLiteFunction.RegisterFunction(typeof(Sort1FromDateConverter));
			SQLiteFunction.RegisterFunction(typeof(Modifier1FromDateConverter));
			SQLiteFunction.RegisterFunction(typeof(YearFromDate));
			// The using block closes and disposes the connection even when a pass throws, so a
			// failed run does not leave it open.
			using (var conn = new SQLiteConnection(((SQLiteStorageProviderNext)storage).ConnectionString))
			{
				conn.Open();
				// The extended steps run first, before any data checks, so the later passes work
				// on freshly rebuilt indexes.
				if (this._extended)
				{
					this.Reindex(conn, this._state);
					ResetPersonSortOrder(conn, this._state);
				}

				// Verify existence of Syncfiles tables
				this._doesSyncTablesExist = this.VerifySyncDatabase(conn);

				// Order matters: triggers, constraints and negative IDs are repaired before the
				// row-level analysis passes read the tables. FixMaxId runs after AnalyzeFacts
				// inserts Name facts, so the Fact sequence it computes already includes those new
				// rows.
				this.VerifyTriggers(conn, this._state);
				this.VerifyConstraints(conn, this._state);
				this.FixNegativeIDs(conn, this._state);
				this.AnalyzeDateTime(conn, this._state);
				this.AnalyzeFacts(conn, this._state);
				this.AnalyzePeople(conn, this._state);
				this.AnalyzePeopleSpouses(conn, this._state);
				this.AnalyzeChildRelationships(conn, this._state);
				this.AnalyzeMedia(conn, this._state);
				this.AnalyzeSources(conn, this._state);
				this.FixMaxId(conn, this._state);
				this.FixCitationReferences(conn, this._state);
				this.FixNotes(conn, this._state);
				this.FixConstraints(conn, this._state);
				conn.Close();
			}
			// Counts from a previous call, or from a failed first attempt in Analyze, are included
			// because _state is shared.
			return this._state.Fixed;
		}

		/// <summary>
		/// Public entry point for an open storage object. Only SQLite error code 11 gets special
		/// handling: it triggers NextDbUtil.FixFile on the storage's file and, if that returns
		/// true, one full rerun. Any other SQLite error is rethrown. If FixFile returns false, the
		/// method returns 0.
		/// </summary>
		public long Analyze(IFtmFileDatabase storage)
		{
			long fixeReferences = 0;
			try
			{
				fixeReferences = this.AnalyzeImplementation(storage);
			}
			catch (SQLiteException ex)
			{
				if (ex.ErrorCode == 11) // database is malformed
				{
					string fileName = storage.FileName;
					// The value from NextDbUtil.GetB(7) is passed straight to FixFile together
					// with the file name.
					var cursor = NextDbUtil.GetB(7);
					// The rerun reuses the same _state, so the Pos, Records and Fixed values left
					// by the failed attempt are still there. An exception thrown during the rerun
					// is not caught here and goes to the caller.
					if (NextDbUtil.FixFile(fileName, cursor))
					{ fixeReferences = this.AnalyzeImplementation(storage); }
				}
				else
				{ throw ex; }
			}

			return fixeReferences;
		}

		/// <summary>
		/// Clamps Unix-time DateTime columns into a fixed range for 22 tables. It reuses one
		/// command object for all tables and neither reports progress nor adds to Fixed.
		/// </summary>
		private void AnalyzeDateTime(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Only tables listed here are clamped; a new table with DateTime columns must be added
			// to this list.
			var tables = new List<IDbDataObjectMetaData>
			{
				NextDbChildRelationship.MetaData
				, NextDbDeleted.MetaData
				, NextDbFact.MetaData
				, NextDbFactType.MetaData
				, NextDbHistoryList.MetaData
				, NextDbMasterSource.MetaData
				, NextDbMediaFile.MetaData
				, NextDbMediaLink.MetaData
				, NextDbNote.MetaData
				, NextDbPerson.MetaData
				, NextDbPersonExternal.MetaData
				, NextDbPlace.MetaData
				, NextDbPublication.MetaData
				, NextDbRelationship.MetaData
				, NextDbRepository.MetaData
				, NextDbSetting.MetaData
				, NextDbSource.MetaData
				, NextDbSourceLink.MetaData
				, NextDbTag.MetaData
				, NextDbTagLink.MetaData
				, NextDbTask.MetaData
				, NextDbWebLink.MetaData
			};

			// The same SQLiteCommand is reused; each UPDATE replaces its CommandText before it
			// runs.
			using (var cmd = connection.CreateCommand())
			{
				foreach (var table in tables)
				{ this.UpdateTableDateTimeColumns(cmd, table); }
			}
		}

		/// <summary>
		/// Finds the columns whose metadata type is DateTime and runs two UPDATE statements per
		/// column. These treat the stored integer as Unix seconds, through SQLite's datetime(x,
		/// 'unixepoch'), and pull it into the range from 1970-01-01 to 2037-12-31.
		/// </summary>
		private void UpdateTableDateTimeColumns(SQLiteCommand cmd, IDbDataObjectMetaData tableMetaData)
		{
			var tableName = tableMetaData.Table.TableName;
			// The column object is inserted with string.Format, so its string form is what appears
			// as the SQL column name.
			var dataTimeColumns = tableMetaData.Table.Columns.Where(c => c.Type == ColumnType.DateTime).ToList();
			// A NULL value gives a NULL datetime, which fails both comparisons, so NULL cells are
			// left alone.
			foreach (var datetimeColumn in dataTimeColumns)
			{
				// Fix datetime values older than 1970
				cmd.CommandText = "UPDATE " + tableName + " "
					+ string.Format("SET {0} = strftime('%s', '1970-01-01') ", datetimeColumn)
					+ string.Format("WHERE datetime({0}, 'unixepoch') < datetime('1970-01-01')", datetimeColumn);
				// Lower clamp: a value of -86400 reads as 1969-12-31, which is earlier than
				// 1970-01-01, so it becomes strftime('%s','1970-01-01') = 0.
				cmd.ExecuteNonQuery();

				// Fix datetime values later than 2038
				cmd.CommandText = "UPDATE " + tableName + " "
					+ string.Format("SET {0} = strftime('%s', '2037-12-31') ", datetimeColumn)
					+ string.Format("WHERE datetime({0}, 'unixepoch') > datetime('2037-12-31')", datetimeColumn);
				// Upper clamp: the bound strftime('%s','2037-12-31') is 2145830400, which is below
				// 2147483647. A value from noon on 2037-12-31 is also later than the midnight
				// bound, so it is moved back to that midnight.
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Convenience overload that builds a storage provider from a file path. It opens the
		/// provider only if it is not already open, and closes it afterwards only when this method
		/// was the one that opened it.
		/// </summary>
		public long Analyze(string filename)
		{
			var databaseWasClosed = false;
			var storage = new SQLiteStorageProvider(filename);
			if (!storage.IsOpen)
			{
				storage.Open();
				databaseWasClosed = true;
			}

			// The provider goes to the other overload, which casts it to SQLiteStorageProviderNext
			// inside AnalyzeImplementation.
			long fixes = this.Analyze(storage);
			if (databaseWasClosed)
			{ ((IFtmFileDatabase)storage).Close(); }

			return fixes;
		}

		/// <summary>
		/// Only sets the flag on the shared state. Each pass checks it at its start and most row
		/// loops check it per row, so work already written to the database stays written.
		/// </summary>
		public void Cancel()
		{ this._state.Cancel(); }

		public event EventHandler<ProgressChangedEventArgs> ProgressChanged;

		/// <summary>
		/// Raises ProgressChanged with the percentage computed as Pos / Records * 100 in float,
		/// truncated to int: Pos 3 and Records 8 give 37.5, which becomes 37. No event is raised
		/// once cancelling starts or when no one has subscribed. The state object is passed as
		/// UserState.
		/// </summary>
		protected void OnProgressChanged(DbAnalyzerState state)
		{
			if (!this._state.Cancelling && this.ProgressChanged != null)
			{
				int percentage = (int)((float)state.Pos / (float)state.Records * 100.0f);
				this.ProgressChanged(this, new ProgressChangedEventArgs(percentage, state));
			}
		}

		/// <summary>
		/// Doubles single quotes so that text can sit inside a '...' SQL literal: O'Brien becomes
		/// O''Brien. A null input returns null, and when that is joined into "'" + value + "'" it
		/// yields '', an empty string rather than SQL NULL.
		/// </summary>
		private static string EscapeSqlText(string value)
		{
			return value == null ? null : value.Replace("'", "''");
		}

		/// <summary>
		/// Repairs the Fact table. It renumbers ID 0, deletes facts whose owner row is missing,
		/// optionally corrects SourceLinkedCounts, clears dangling PlaceIDs, adds missing Name
		/// facts for persons, and runs the multiple-marriage script.
		/// </summary>
		private void AnalyzeFacts(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Records here is the number of Fact rows plus the number of facts with a missing
			// place, plus one.
			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzeFactProgress;
			using (var cmd = connection.CreateCommand())
			{
				state.Records++;
				cmd.CommandText = "SELECT COUNT(*) FROM Fact";
				state.Records = (long)cmd.ExecuteScalar();
				cmd.CommandText = "SELECT COUNT(*) FROM Fact WHERE PlaceID NOT IN (SELECT ID FROM Place)";
				state.Records += (long)cmd.ExecuteScalar();
				state.Records++;
			}

			using (var cmd = connection.CreateCommand())
			{
				// A fact stored with ID 0 gets the current maximum plus one: with IDs 0, 5 and 9
				// it becomes 10.
				cmd.CommandText = "UPDATE Fact SET ID = (SELECT max(ID) + 1 FROM Fact) WHERE ID = 0";
				cmd.ExecuteNonQuery();
				state.Pos++;
				this.OnProgressChanged(state);
			}

			var toDelete = new List<long>();
			using (var cmd = connection.CreateCommand())
			{
				// SELECT * is read by column position: 0 ID, 1 LinkID, 2 LinkTableID, 3 PlaceID, 5
				// Preferred and 10 SourceLinkedCounts. A change to the column order of the Fact
				// table changes what is read here.
				cmd.CommandText = "SELECT * FROM Fact";
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						// placeID and isPreferred are read but do not affect the outcome below.
						var placeID = reader.GetInt64(3);
						var isPreferred = reader.GetBoolean(5);

						var factID = reader.GetInt64(0);
						// A NULL LinkID is kept as 0, so the lookup searches for owner ID 0.
						long linkID = 0;
						if (!reader.IsDBNull(1))
						{ linkID = reader.GetInt64(1); }

						var linkTableID = reader.GetInt32(2);
						var sourceLinkedCounts = reader.GetInt32(10);
						var found = false;
						// A fact counts as found only if it is linked to Person or Relationship
						// and that row exists. Facts linked to any other table are always marked
						// for deletion.
						if (linkTableID == NextDbPersonMetaData.Table.LinkTableID)
						{
							using (var command = connection.CreateCommand())
							{
								command.CommandText = "SELECT ID FROM Person WHERE ID = @id";
								command.Parameters.Add("@id", DbType.Int64).Value = linkID;
								using (var reader2 = command.ExecuteReader())
								{ found = reader2.Read(); }
							}
						}
						else if (linkTableID == NextDbRelationshipMetaData.Table.LinkTableID)
						{
							using (var command = connection.CreateCommand())
							{
								command.CommandText = "SELECT ID FROM Relationship WHERE ID = @id";
								command.Parameters.Add("@id", DbType.Int64).Value = linkID;
								using (var reader2 = command.ExecuteReader())
								{ found = reader2.Read(); }
							}
						}
						else
						{ found = false; }

						// Deletions are gathered in a list and run as one statement after the
						// reader loop. Each one adds 1 to Fixed.
						if (!found)
						{
							// A Fact must have LinkID
							toDelete.Add(factID);
							state.Fixed++;
						}
						else if (this._extended && factID > 0)
						{
							// Verify SourceLinkedCounts
							using (var command = connection.CreateCommand())
							{
								// Extended mode only, for facts that passed the owner check and
								// have a positive ID. The actual number of SourceLink rows that
								// point at this fact is compared with the stored
								// SourceLinkedCounts.
								command.CommandText = "SELECT COUNT(*) FROM SourceLink WHERE LinkID = @linkid AND LinkTableID = @linktableid";
								command.Parameters.Add("@linkid", DbType.UInt64).Value = factID;
								command.Parameters.Add("@linktableid", DbType.UInt32).Value = NextDbFactMetaData.Table.LinkTableID;
								var numreferences = (long)command.ExecuteScalar();
								// For example, a stored count of 3 with only 1 real link is
								// rewritten to 1, and Fixed goes up by one.
								if (sourceLinkedCounts != numreferences)
								{
									using (var command2 = connection.CreateCommand())
									{
										command2.CommandText = "UPDATE Fact SET SourceLinkedCounts = @count WHERE ID = @id";
										command2.Parameters.Add("@count", DbType.Int32).Value = (int)numreferences;
										command2.Parameters.Add("@id", DbType.UInt64).Value = factID;
										command2.ExecuteNonQuery();
										state.Fixed++;
									}
								}
							}
						}
						state.Pos++;
						this.OnProgressChanged(state);
					}

					// All collected IDs go into one IN list: facts 12 and 40 give DELETE FROM Fact
					// WHERE ID IN (12,40). The check skips the statement when nothing was
					// collected.
					if (toDelete.Count > 0)
					{
						using (var command = connection.CreateCommand())
						{
							command.CommandText = string.Format("DELETE FROM Fact WHERE ID IN ({0})", string.Join(",", toDelete));
							command.ExecuteNonQuery();
						}
					}

					using (var command = connection.CreateCommand())
					{
						// Also deletes facts on relationships that have neither Person1ID nor
						// Person2ID. These deletions are not added to Fixed.
						command.CommandText = "DELETE FROM Fact WHERE ID IN (SELECT ID FROM Fact WHERE LinkTableID = @relationships AND LinkID IN (SELECT ID FROM Relationship WHERE Person1ID IS NULL AND Person2ID IS NULL));";
						command.Parameters.Add("@relationships", DbType.UInt32).Value = NextDbRelationshipMetaData.Table.LinkTableID;
						command.ExecuteNonQuery();
					}
				}
			}

			using (var command = connection.CreateCommand())
			{
				// Pos moves forward by the scalar result only when that result is a long;
				// otherwise it moves forward by 0.
				command.CommandText = "UPDATE Fact SET PlaceID = NULL WHERE PlaceID NOT IN (SELECT ID FROM Place);";
				state.Pos += command.ExecuteScalar() as long? ?? 0;
				this.OnProgressChanged(state);
			}

			// Insert missing Name facts from existing Persons
			using (var command = connection.CreateCommand())
			{
				// Adds a Name fact for each person without one (link table 5, fact type 1, marked
				// preferred, dated now in Unix seconds). The text is built as "Given /Family/
				// Suffix" and trimmed: John, Smith, Jr gives "John /Smith/ Jr". If any part is
				// NULL, SQLite's || makes the whole text NULL.
				command.CommandText = "INSERT INTO Fact (LinkTableID, FactTypeID, Preferred, CreateDate, UpdateDate, LinkID, Text) SELECT 5, 1, 1, strftime('%s', CURRENT_TIMESTAMP), strftime('%s', CURRENT_TIMESTAMP), ID, TRIM(GivenName || ' /' || FamilyName || '/ ' || NameSuffix) FROM Person WHERE ID NOT IN (SELECT LinkID FROM Fact WHERE LinkTableID = 5 AND FactTypeID = 1);";
				state.Pos += command.ExecuteScalar() as long? ?? 0;
				this.OnProgressChanged(state);
			}

			// When there are multiple marriages: "Marriage 1 of 2"
			using (var command = connection.CreateCommand())
			{
				// The SQL comes from the resources file; this counts as one progress step.
				command.CommandText = Resources.FixMultipleMarriageFacts;
				command.ExecuteNonQuery();
				state.Pos++;
				this.OnProgressChanged(state);
			}
		}

		/// <summary>
		/// Brings the denormalized Person columns into line with Fact and Place. It clears stale
		/// fact and place references, copies name, sex, birth, death and marriage data from
		/// unreferenced facts into persons, and runs the FullName, date-sort and
		/// preferred-relationship scripts.
		/// </summary>
		private void AnalyzePeople(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzePeopleProgress;
			var numPersons = 0L;
			var numWrongSortings = 0L;
			using (var cmd = connection.CreateCommand())
			{
				// Progress total: the joined counts are doubled because each match is counted once
				// when its UPDATE is built and once when it runs.
				cmd.CommandText = "SELECT COUNT(*) FROM Person";
				state.Records = (long)cmd.ExecuteScalar();
				cmd.CommandText = "SELECT COUNT(p.ID) FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE NameFactID IS NULL";
				state.Records += (long)cmd.ExecuteScalar() * 2;
				cmd.CommandText = "SELECT COUNT(*) FROM Person WHERE BirthPlaceID NOT IN (SELECT ID FROM Place)";
				state.Records += (long)cmd.ExecuteScalar();
				cmd.CommandText = "SELECT COUNT(*) FROM Person WHERE DeathPlaceID NOT IN (SELECT ID FROM Place)";
				state.Records += (long)cmd.ExecuteScalar();
				cmd.CommandText = "SELECT COUNT(*) FROM Person WHERE MarriagePlaceID NOT IN (SELECT ID FROM Place)";
				state.Records += (long)cmd.ExecuteScalar();
				cmd.CommandText = "SELECT COUNT(p.ID) FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE SexFactID IS NULL";
				state.Records += (long)cmd.ExecuteScalar() * 2;
				cmd.CommandText = "SELECT COUNT(p.ID) FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE BirthFactID IS NULL";
				state.Records += (long)cmd.ExecuteScalar() * 2;
				cmd.CommandText = "SELECT COUNT(p.ID) FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE DeathFactID IS NULL";
				state.Records += (long)cmd.ExecuteScalar() * 2;
				cmd.CommandText = "SELECT COUNT(p.ID) FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE MarriageFactID IS NULL";
				state.Records += (long)cmd.ExecuteScalar() * 2;
				// numPersons and numWrongSortings are kept so the later script steps can move Pos
				// forward by these amounts.
				cmd.CommandText = "SELECT COUNT() FROM Person";
				numPersons = (long)cmd.ExecuteScalar();
				state.Records += numPersons;
				cmd.CommandText = "SELECT COUNT() FROM Person WHERE DeathDateSort1 <= 0 || BirthDateSort1 <= 0 || MarriageDateSort1 <= 0";
				numWrongSortings = (long)cmd.ExecuteScalar();
				state.Records += numWrongSortings;
			}

			// Verify Birth, Death and Marriage FactIDs
			using (var cmd = connection.CreateCommand())
			{
				if (state.Cancelling)
				{ return; }

				// Each of the three blocks first detaches fact IDs that no longer exist, then
				// blanks the date and place columns of every person whose fact ID is NULL. This
				// includes persons whose fact ID was already NULL.
				try
				{
					{
						cmd.CommandText = "UPDATE Person Set BirthFactID = NULL WHERE BirthFactID NOT IN (SELECT ID FROM Fact);";
						cmd.ExecuteNonQuery();
						cmd.CommandText = "UPDATE Person SET BirthDate = NULL, BirthPlace = NULL, BirthPlaceID = NULL WHERE BirthFactID IS NULL; SELECT changes();";
						// A compound assignment yields the new value, so Pos grows by the updated
						// Fixed total, not by the change count. With Fixed at 5 and 2 changes,
						// Fixed becomes 7 and Pos grows by 7. The changes() count comes from the
						// trailing SELECT.
						state.Pos += state.Fixed += cmd.ExecuteScalar() as long? ?? 0;
					}

					if (state.Cancelling)
					{ return; }

					{
						cmd.CommandText = "UPDATE Person Set DeathFactID = NULL WHERE DeathFactID NOT IN (SELECT ID FROM Fact);";
						cmd.ExecuteNonQuery();
						cmd.CommandText = "UPDATE Person SET DeathDate = NULL, DeathPlace = NULL, DeathPlaceID = NULL WHERE DeathFactID IS NULL; SELECT changes();";
						state.Pos += state.Fixed += cmd.ExecuteScalar() as long? ?? 0;
					}

					if (state.Cancelling)
					{ return; }

					{
						cmd.CommandText = "UPDATE Person Set MarriageFactID = NULL WHERE MarriageFactID NOT IN (SELECT ID FROM Fact);";
						cmd.ExecuteNonQuery();
						cmd.CommandText = "UPDATE Person SET MarriageDate = NULL, MarriagePlace = NULL WHERE MarriageFactID IS NULL; SELECT changes();";
						state.Pos += state.Fixed += cmd.ExecuteScalar() as long? ?? 0;
					}
				}
				catch (Exception)
				{ }
				// Any exception in the three blocks above is swallowed, and progress is then set
				// to complete for this stage whatever happened.
				state.Pos = state.Records;
			}

			// Verify Person Name, Sex, Birth, Death and Marriage
			using (var cmd = connection.CreateCommand())
			{
				// Find Person facts withoud any reference from Person table
				cmd.CommandText = "SELECT p.ID, f.ID, f.Text FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 1 WHERE NameFactID IS NULL";
				// The UPDATE texts are built while the reader is open and run only after it is
				// disposed. A cancel during the loops leaves the statements already run in place,
				// since no transaction wraps them.
				var commandsToExecute = new List<string>();
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						var personId = reader[0].ToInt64();
						var nameFactId = reader[1].ToInt64();
						// The Name fact's text is handed to PersonName, and its GivenName,
						// FamilyName, NameSuffix, FullName and FullNameReversed values are written
						// back to the person.
						var name = new TaldaTor.Shared.PersonName(reader[2] as string);

						// Numbers are formatted directly; text goes through EscapeSqlText inside
						// quotes. For person 7 with fact 31 this gives UPDATE Person SET
						// NameFactID = 31, GivenName = '...' ... WHERE ID = 7.
						var commandToExecute =
							"UPDATE Person "
							+ string.Format("SET NameFactID = {0}, ", nameFactId)
							+ "GivenName = '" + EscapeSqlText(name.GivenName) + "', FamilyName = '" + EscapeSqlText(name.FamilyName) + "',NameSuffix = '" + EscapeSqlText(name.NameSuffix) + "',FullName = '" + EscapeSqlText(name.FullName) + "', FullNameReversed = '" + EscapeSqlText(name.FullNameReversed) + "' "
							+ string.Format("WHERE ID = {0}", personId);
						commandsToExecute.Add(commandToExecute);
						state.Pos++;
					}
				}

				foreach (var commandToExecute in commandsToExecute)
				{
					// Cancel is checked before each statement, so a run can stop partway through
					// the list.
					if (state.Cancelling)
					{ return; }

					cmd.CommandText = commandToExecute;
					cmd.ExecuteNonQuery();
					state.Pos++;
				}

				// Clear invalid BirthPlaceID, DeathPlaceID and MarriagePlaceID from Person
				cmd.CommandText = "UPDATE Person SET BirthPlaceID = NULL WHERE BirthPlaceID NOT IN (SELECT ID FROM Place);";
				state.Pos += cmd.ExecuteScalar() as long? ?? 0;
				this.OnProgressChanged(state);
				cmd.CommandText = "UPDATE Person SET DeathPlaceID = NULL WHERE DeathPlaceID NOT IN (SELECT ID FROM Place);";
				state.Pos += cmd.ExecuteScalar() as long? ?? 0;
				this.OnProgressChanged(state);
				cmd.CommandText = "UPDATE Person SET MarriagePlaceID = NULL WHERE MarriagePlaceID NOT IN (SELECT ID FROM Place);";
				state.Pos += cmd.ExecuteScalar() as long? ?? 0;
				this.OnProgressChanged(state);
			}

			// Find Person Sex facts withoud any reference from Person table
			using (var cmd = connection.CreateCommand())
			{
				// Sex facts are those of fact type 48. Their text is copied verbatim, escaped,
				// into Person.Sex, along with SexFactID.
				cmd.CommandText = "SELECT p.ID, f.ID, f.Text FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 48 WHERE SexFactID IS NULL";
				var commandsToExecute = new List<string>();
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						var personID = reader[0].ToInt64();
						var factID = reader[1].ToInt64();
						var sex = reader[2] as string;

						var commandToExecute =
							"UPDATE Person "
							+ string.Format("SET SexFactID = {0}, Sex = '{1}' ", factID, EscapeSqlText(sex))
							+ string.Format("WHERE ID = {0}", personID);

						commandsToExecute.Add(commandToExecute);
						state.Pos++;
					}
				}

				foreach (var commandToExecute in commandsToExecute)
				{
					if (state.Cancelling)
					{ return; }

					cmd.CommandText = commandToExecute;
					cmd.ExecuteNonQuery();
					state.Pos++;
				}
			}

			// Add/Update BirthFactID, BirthDate, BirthPlaceID and BirthPlace from Birth Facts
			using (var cmd = connection.CreateCommand())
			{
				// Fills the Birth columns of persons with no BirthFactID from a birth fact (type
				// 2). The inner join with Place skips birth facts that have no valid place. A
				// person with several matching facts gets one UPDATE per fact, and the last one
				// run decides the result.
				cmd.CommandText = "SELECT p.ID, f.ID, f.Date, pl.ID, pl.Name FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 2 JOIN Place pl ON pl.ID = f.PlaceID WHERE p.BirthFactID IS NULL";
				var commandsToExecute = new List<string>();
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						var personID = reader[0].ToInt64();
						var factID = reader[1].ToInt64();
						// Date is read with 'as string', so a non-text value becomes null and is
						// written as ''.
						var date = reader[2] as string;
						var placeID = reader[3].ToInt64();
						var placeName = reader[4] as string;

						var commandToExecute =
							"UPDATE Person "
							+ string.Format("SET BirthFactID = {0}, ", factID)
							+ "BirthDate = '" + EscapeSqlText(date) + "', "
							+ string.Format("BirthPlaceID = {0}, ", placeID)
							+ "BirthPlace = '" + EscapeSqlText(placeName) + "' "
							+ string.Format("WHERE ID = {0}", personID);

						commandsToExecute.Add(commandToExecute);
						state.Pos++;
					}
				}

				foreach (var commandToExecute in commandsToExecute)
				{
					if (state.Cancelling)
					{ return; }

					cmd.CommandText = commandToExecute;
					cmd.ExecuteNonQuery();
					state.Pos++;
				}
			}

			// Add/Update DeathFactID, DeathDate, DeathPlaceID and DeathPlace from Death Facts
			using (var cmd = connection.CreateCommand())
			{
				// Same as the birth block, but for death facts (type 3) and the Death columns.
				cmd.CommandText = "SELECT p.ID, f.ID, f.Date, pl.ID, pl.Name FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 3 JOIN Place pl ON pl.ID = f.PlaceID WHERE p.DeathFactID IS NULL";
				var commandsToExecute = new List<string>();
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						var personID = reader[0].ToInt64();
						var factID = reader[1].ToInt64();
						var date = reader[2] as string;
						var placeID = reader[3].ToInt64();
						var placeName = reader[4] as string;

						var commandToExecute =
							"UPDATE Person "
							+ string.Format("SET DeathFactID = {0}, ", factID)
							+ "DeathDate = '" + EscapeSqlText(date) + "', "
							+ string.Format("DeathPlaceID = {0}, ", placeID)
							+ "DeathPlace = '" + EscapeSqlText(placeName) + "' "
							+ string.Format("WHERE ID = {0}", personID);

						commandsToExecute.Add(commandToExecute);
						state.Pos++;
					}
				}

				foreach (var commandToExecute in commandsToExecute)
				{
					if (state.Cancelling)
					{ return; }

					cmd.CommandText = commandToExecute;
					cmd.ExecuteNonQuery();
					state.Pos++;
				}
			}

			// Add/Update MarriageFactID, MarriageDate, MarriagePlaceID and MarriagePlace from Marriage Facts
			using (var cmd = connection.CreateCommand())
			{
				// Same as the birth block, but for marriage facts (type 4) and the Marriage
				// columns.
				cmd.CommandText = "SELECT p.ID, f.ID, f.Date, pl.ID, pl.Name FROM Person p JOIN Fact f ON f.LinkID = p.ID AND f.LinkTableID = 5 AND f.FactTypeID = 4 JOIN Place pl ON pl.ID = f.PlaceID WHERE p.MarriageFactID IS NULL";
				var commandsToExecute = new List<string>();
				using (var reader = cmd.ExecuteReader())
				{
					while (!state.Cancelling && reader.Read())
					{
						var personID = reader[0].ToInt64();
						var factID = reader[1].ToInt64();
						var date = reader[2] as string;
						var placeID = reader[3].ToInt64();
						var placeName = reader[4] as string;

						var commandToExecute =
							"UPDATE Person "
							+ string.Format("SET MarriageFactID = {0}, ", factID)
							+ "MarriageDate = '" + EscapeSqlText(date) + "', "
							+ string.Format("MarriagePlaceID = {0}, ", placeID)
							+ "MarriagePlace = '" + EscapeSqlText(placeName) + "' "
							+ string.Format("WHERE ID = {0}", personID);

						commandsToExecute.Add(commandToExecute);
						state.Pos++;
					}
				}

				foreach (var commandToExecute in commandsToExecute)
				{
					if (state.Cancelling)
					{ return; }

					cmd.CommandText = commandToExecute;
					cmd.ExecuteNonQuery();
					state.Pos++;
				}
			}

			// Verify FullName and FullNameReversed
			using (var command = connection.CreateCommand())
			{
				// The SQL is held in the resources file; Pos moves forward by the person count
				// measured earlier.
				command.CommandText = Resources.FixFullNameAndFullNameReversed;
				command.ExecuteNonQuery();
				state.Pos += numPersons;
			}

			// Verify wrong sortings
			using (var command = connection.CreateCommand())
			{
				// Pos moves forward by the number of persons counted earlier by the sort-value
				// query.
				command.CommandText = Resources.FixNegativeOrZeroValuesInPeopleDateSort;
				command.ExecuteNonQuery();
				state.Pos += numWrongSortings;
			}

			// Verify wrong preferred relationships
			using (var command = connection.CreateCommand())
			{
				if (state.Cancelling)
				{ return; }

				// Errors from this script are swallowed, so a failure here does not stop the later
				// passes.
				try
				{
					command.CommandText = Resources.FixPeopleWrongPreferredRelID;
					command.ExecuteNonQuery();
				}
				catch (Exception)
				{ }
			}
		}

		/// <summary>
		/// Merges duplicate relationship rows. Two relationships are duplicates when they have the
		/// same pair of persons in either order. The lowest ID is kept, and children, facts, media
		/// links and notes are moved to it before the other rows are deleted.
		/// </summary>
		private void AnalyzePeopleSpouses(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzePeopleProgress;
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT COUNT(*) FROM Relationship";
				state.Records = (long)cmd.ExecuteScalar();
			}
			this.OnProgressChanged(state);

			// Verify Person1ID and Person2ID
			using (var cmd = connection.CreateCommand())
			{
				// The relationship repair script runs before duplicates are looked for, so the
				// search sees its results.
				cmd.CommandText = Resources.FixRelationships;
				cmd.ExecuteNonQuery();
			}

			// Find duplicate relationships records
			var processed = new Dictionary<Tuple<long, long>, long>();
			// Maps the ID of the kept relationship to the IDs that duplicate it.
			var duplicates = new Dictionary<long, List<long>>();
			// A NULL person column reads as 0, so a relationship with only one known person is
			// keyed as (person, 0).
			Func<SQLiteDataReader, int, long> getvalue = (reader, i) =>
			{
				if (reader == null || reader.IsDBNull(i))
				{ return 0; }
				else
				{ return reader.GetInt64(i); }
			};

			using (var cmd = connection.CreateCommand())
			{
				// Ordering by ID means the lowest ID for a pair is reached first and becomes the
				// one that is kept.
				cmd.CommandText = "SELECT ID, Person1ID, Person2ID FROM Relationship WHERE Person1ID IS NOT NULL OR Person2ID IS NOT NULL ORDER BY ID, Person1ID, Person2ID ASC";
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var relId = reader.GetInt64(0);
						var p1Id = getvalue(reader, 1);
						var p2Id = getvalue(reader, 2);

						// Both the pair and its reverse are checked: relationships 3 (7,9), 8
						// (9,7) and 12 (7,9) give duplicates {3: [8, 12]}. Because a missing
						// person becomes 0, (7,0) and (0,7) also count as the same pair.
						var t1 = new Tuple<long, long>(p1Id, p2Id);
						var t2 = new Tuple<long, long>(p2Id, p1Id);
						if (!processed.ContainsKey(t1) && !processed.ContainsKey(t2))
						{ processed.Add(t1, relId); }
						else
						{
							var processedRelId = (processed.ContainsKey(t1)) ? processed[t1] : processed[t2];
							if (!duplicates.ContainsKey(processedRelId))
							{ duplicates.Add(processedRelId, new List<long>()); }

							duplicates[processedRelId].Add(relId);
						}
						state.Pos++;
						this.OnProgressChanged(state);
					}
				}
			}

			// And fix all references from duplicate relationships to the first record
			if (duplicates.Count > 0)
			{
				// Progress restarts with one step per kept relationship. None of these merges add
				// to Fixed.
				state.Pos = 0;
				state.Action = FTM.Data.DB.Properties.Resources.AnalyzePeopleProgress;
				state.Records = duplicates.Count;
				this.OnProgressChanged(state);
				foreach (var duplicate in duplicates)
				{
					var firstRelID = duplicate.Key;
					foreach (var secondRelID in duplicate.Value)
					{
						using (var command = connection.CreateCommand())
						{
							// A child of the duplicate moves to the kept relationship only if that
							// person is not already a child there; the DELETE that follows removes
							// the children that were left behind.
							command.CommandText = string.Format("UPDATE ChildRelationship "
							+ " SET RelationshipID = {0} "
							+ " WHERE ID IN (SELECT ID FROM ChildRelationship WHERE RelationshipID = {1} AND PersonID NOT IN (SELECT PersonID From ChildRelationship WHERE RelationshipID = {0}));",
							firstRelID, secondRelID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							command.CommandText = string.Format("DELETE FROM ChildRelationship WHERE RelationshipID = {0}", secondRelID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							// Facts on the duplicate are moved across unconditionally.
							command.CommandText = string.Format("UPDATE Fact SET LinkID = {0} WHERE LinkID = {1} AND LinkTableID = {2}", firstRelID, secondRelID, NextDbRelationshipMetaData.Table.LinkTableID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							// A media link moves only if the kept relationship does not already
							// link the same MediaFileID; the rest are then deleted.
							command.CommandText = string.Format("UPDATE MediaLink "
							+ " SET LinkID = {0} "
							+ " WHERE ID IN ( "
							+ " SELECT ID "
							+ " FROM MediaLink "
							+ " WHERE LinkTableID = {2} "
							+ " AND LinkID = {1} "
							+ " AND MediaFileID NOT IN (SELECT MediaFileID From MediaLink WHERE LinkTableID = {2} AND LinkID = {0}));",
							firstRelID, secondRelID, NextDbRelationshipMetaData.Table.LinkTableID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							command.CommandText = string.Format("DELETE FROM MediaLink WHERE LinkTableID = {1} AND LinkID = {0}", secondRelID, NextDbRelationshipMetaData.Table.LinkTableID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							// A note moves only if the kept relationship has no note of the same
							// Category; the rest are then deleted.
							command.CommandText = string.Format("UPDATE Note "
							+ " SET LinkID = {0} "
							+ " WHERE ID IN ( "
							+ " SELECT ID "
							+ " FROM Note "
							+ " WHERE LinkTableID = {2} "
							+ " AND LinkID = {1} "
							+ " AND Category NOT IN (SELECT Category From Note WHERE LinkTableID = {2} AND LinkID = {0}));",
							firstRelID, secondRelID, NextDbRelationshipMetaData.Table.LinkTableID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							command.CommandText = string.Format("DELETE FROM Note WHERE LinkTableID = {1} AND LinkID = {0}", secondRelID, NextDbRelationshipMetaData.Table.LinkTableID);
							command.ExecuteNonQuery();
						}

						using (var command = connection.CreateCommand())
						{
							// The duplicate relationship row is deleted last, after everything
							// that pointed at it has been moved or removed.
							command.CommandText = string.Format("DELETE From Relationship WHERE ID = {0}", secondRelID);
							command.ExecuteNonQuery();
						}
					}
					state.Pos++;
					this.OnProgressChanged(state);
				}
			}
		}

		/// <summary>
		/// Makes sure each child person has at least one preferred ChildRelationship, marking one
		/// row per person where none is preferred.
		/// </summary>
		private void AnalyzeChildRelationships(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzeChildrenProgress;
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT COUNT(*) FROM ChildRelationship";
				state.Records = (long)cmd.ExecuteScalar();
			}

			// Find ChildRelationships without preferred child wrt relationship
			var prefEmptyRelationshipIds = new List<long>();
			using (var cmd = connection.CreateCommand())
			{
				// Rows are grouped by PersonID, and within a group they run from the highest ID
				// down, so the last row read in a group has the lowest ID.
				cmd.CommandText = "SELECT ID, PersonID, Preferred FROM ChildRelationship ORDER BY PersonID, ID DESC";
				using (var reader = cmd.ExecuteReader())
				{
					// currPersonId starts at 0, so rows with PersonID 0 are never treated as a new
					// group, and hasPreferred, which starts true, keeps them from being flagged.
					long currPersonId = 0;
					long lastChildRelationshipId = 0;
					var hasPreferred = true;
					while (reader.Read())
					{
						var childRelationshipId = reader.GetInt64(0);
						var childPersonId = reader.GetInt64(1);
						var isPreferred = reader.GetBoolean(2);

						// At a group boundary, a group with no preferred row gets its lowest ID
						// recorded. Person 4 with IDs 20, 15 and 11, none preferred, records 11.
						if (childPersonId != currPersonId)
						{
							if (!hasPreferred)
							{
								prefEmptyRelationshipIds.Add(lastChildRelationshipId);
								TraceSources.Default.TraceInformation("Setting ChildRelationship({0}) as preferred", lastChildRelationshipId);
							}
							hasPreferred = false;
						}
						lastChildRelationshipId = childRelationshipId;
						currPersonId = childPersonId;
						hasPreferred |= isPreferred;

						state.Pos++;
						this.OnProgressChanged(state);
					}

					// The last group has no following boundary, so it is checked here.
					if (!hasPreferred)
					{ prefEmptyRelationshipIds.Add(lastChildRelationshipId); }
				}
			}

			if (prefEmptyRelationshipIds.Count > 0)
			{
				using (var command = connection.CreateCommand())
				{
					// One UPDATE with all recorded IDs; these changes are not added to Fixed.
					command.CommandText = string.Format("UPDATE ChildRelationship SET Preferred = 1 WHERE ID IN ({0})", string.Join(",", prefEmptyRelationshipIds));
					command.ExecuteNonQuery();
				}
			}
		}

		/// <summary>
		/// Deletes MediaLink rows whose target row is missing in Fact, Person, Source, Relationship
		/// or MasterSource. In extended mode it then rebuilds the encoded media counts.
		/// </summary>
		private void AnalyzeMedia(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzeMediaLinkProgress;
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "SELECT COUNT(*) FROM MediaLink";
				state.Records = (long)command.ExecuteScalar();
			}

			using (var command = connection.CreateCommand())
			{
				// Each table's link ID and name come from its metadata, so a link is checked only
				// against the table its LinkTableID names.
				foreach (var table in new[] { NextDbUtil.Fact, NextDbUtil.Person, NextDbUtil.Source, NextDbUtil.Relationship, NextDbUtil.MasterSource })
				{
					command.CommandText = string.Format("DELETE FROM MediaLink WHERE LinkTableID = {0} AND NOT EXISTS (SELECT ID FROM {1} WHERE {1}.ID=MediaLink.LinkID)", table.Table.LinkTableID, table.Table.TableName);
					command.ExecuteNonQuery();
				}
			}

			if (this._extended)
			{
				this.FixMediaCounts(connection, state);
			}
			// Progress is marked complete for this stage without counting individual rows.
			state.Pos = state.Records;
		}

		/// <summary>
		/// Adds step to the count for (linkTableId, linkId), creating the inner dictionary and
		/// entry at 0 when missing.
		/// </summary>
		private void IncrementMediaCount(Dictionary<int, Dictionary<long, int>> counts, int linkTableId, long linkId, int step)
		{
			if (!counts.ContainsKey(linkTableId))
			{ counts.Add(linkTableId, new Dictionary<long, int>()); }

			if (!counts[linkTableId].ContainsKey(linkId))
			{ counts[linkTableId].Add(linkId, 0); }

			counts[linkTableId][linkId] += step;
		}

		// First sixteen bits is the indirect count, last sixteen the direct
		private int EncodeMediaCount(int indirect, int direct)
		{
			// Example: indirect 3 and direct 2 give 0x00030002 = 196610. A direct count of 65536
			// or more spills into the indirect bits, and an indirect count of 32768 or more sets
			// the sign bit.
			return (indirect << 16) | direct;
		}

		/// <summary>
		/// Returns 0 for any key pair not yet counted.
		/// </summary>
		private int GetMediaCount(Dictionary<int, Dictionary<long, int>> counts, int linkTableId, long linkId)
		{
			var count = 0;
			if (counts.ContainsKey(linkTableId) && counts[linkTableId].ContainsKey(linkId))
			{ count = counts[linkTableId][linkId]; }

			return count;
		}

		/// <summary>
		/// Rebuilds MediaLinkedCounts for Source, Fact and Person. Direct counts are the MediaLink
		/// rows per object. Indirect counts add the media reached through cited sources, own facts,
		/// relationship facts and relationships. The passes must run in this order, because persons
		/// read the fact totals built just before them.
		/// </summary>
		private void FixMediaCounts(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Direct counts, keyed by link table ID, then object ID.
			var newCounts = new Dictionary<int, Dictionary<long, int>>();
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT LinkTableID, LinkID FROM MediaLink";
				using (var reader = cmd.ExecuteReader())
				{

					while (reader.Read())
					{
						var linkTableId = reader.GetInt32(0);
						var linkId = reader.GetInt64(1);
						this.IncrementMediaCount(newCounts, linkTableId, linkId, 1);
					}
				}
			}

			// Indirect counts; only Fact and Person entries are ever added, so sources end up with
			// an indirect part of 0.
			var indirectCounts = new Dictionary<int, Dictionary<long, int>>();
			// Count multi media on Facts from Source links
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT LinkID, SourceID FROM SourceLink WHERE LinkTableID = @linkTableId";
				cmd.Parameters.Add("@linkTableId", DbType.Int32).Value = NextDbFactMetaData.Table.LinkTableID;
				using (var reader = cmd.ExecuteReader())
				{

					while (reader.Read())
					{
						var factId = reader.GetInt64(0);
						var sourceId = reader.GetInt64(1);
						// A fact gains the direct count of each source it cites, once per
						// citation. Source 6 with 2 media, cited twice by fact 30, gives fact 30
						// an indirect count of 4.
						this.IncrementMediaCount(indirectCounts, NextDbFactMetaData.Table.LinkTableID, factId, this.GetMediaCount(newCounts, NextDbSourceMetaData.Table.LinkTableID, sourceId));
					}
				}
			}

			// Count multi media on Person from their Facts
			using (var cmd = connection.CreateCommand())
			{
				// For each fact owned by a person, the person gains the fact's direct and indirect
				// counts. With fact 30 at direct 1 and indirect 4, its person gains 5.
				cmd.CommandText = "SELECT ID, LinkID FROM Fact WHERE LinkTableID = @linkTableId";
				cmd.Parameters.Add("@linkTableId", DbType.Int32).Value = NextDbPersonMetaData.Table.LinkTableID;
				using (var reader = cmd.ExecuteReader())
				{

					while (reader.Read())
					{
						var factId = reader.GetInt64(0);
						var personID = reader.GetInt64(1);
						this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, personID, this.GetMediaCount(newCounts, NextDbFactMetaData.Table.LinkTableID, factId));
						this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, personID, this.GetMediaCount(indirectCounts, NextDbFactMetaData.Table.LinkTableID, factId));
					}
				}
			}
			using (var cmd = connection.CreateCommand())
			{
				// Facts on a relationship add their direct and indirect totals to each partner
				// whose ID is positive.
				cmd.CommandText = "SELECT f.ID, r.Person1ID, r.Person2ID FROM Fact f JOIN Relationship r ON f.LinkID = r.ID WHERE LinkTableID = @linkTableId";
				cmd.Parameters.Add("@linkTableId", DbType.Int32).Value = NextDbRelationshipMetaData.Table.LinkTableID;
				using (var reader = cmd.ExecuteReader())
				{

					while (reader.Read())
					{
						var factId = reader.GetInt64(0);
						var person1Id = reader.IsDBNull(1) ? 0 : reader.GetInt64(1);
						var person2Id = reader.IsDBNull(2) ? 0 : reader.GetInt64(2);
						if (person1Id > 0)
						{ this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, person1Id, this.GetMediaCount(newCounts, NextDbFactMetaData.Table.LinkTableID, factId) + this.GetMediaCount(indirectCounts, NextDbFactMetaData.Table.LinkTableID, factId)); }

						if (person2Id > 0)
						{ this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, person2Id, this.GetMediaCount(newCounts, NextDbFactMetaData.Table.LinkTableID, factId) + this.GetMediaCount(indirectCounts, NextDbFactMetaData.Table.LinkTableID, factId)); }
					}
				}
			}

			using (var cmd = connection.CreateCommand())
			{
				// Media linked straight to a relationship counts toward both partners' indirect
				// totals.
				cmd.CommandText = "SELECT ID, Person1ID, Person2ID FROM Relationship ";
				using (var reader = cmd.ExecuteReader())
				{

					while (reader.Read())
					{
						var relationshipId = reader.GetInt64(0);
						var person1Id = reader.IsDBNull(1) ? 0 : reader.GetInt64(1);
						var person2Id = reader.IsDBNull(2) ? 0 : reader.GetInt64(2);
						if (person1Id > 0)
						{ this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, person1Id, this.GetMediaCount(newCounts, NextDbRelationshipMetaData.Table.LinkTableID, relationshipId)); }

						if (person2Id > 0)
						{ this.IncrementMediaCount(indirectCounts, NextDbPersonMetaData.Table.LinkTableID, person2Id, this.GetMediaCount(newCounts, NextDbRelationshipMetaData.Table.LinkTableID, relationshipId)); }
					}
				}
			}

			// Set encoded count to selected tables
			foreach (var table in new[] { NextDbUtil.Source, NextDbUtil.Fact, NextDbUtil.Person })
			{
				// Every row of each table is rewritten, including rows with no media, which get 0.
				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = string.Format("SELECT ID FROM {0}", table.Table.TableName);
					using (var reader = cmd.ExecuteReader())
					{
						using (var command = connection.CreateCommand())
						{
							// One parameterized command is prepared per table, and only its
							// parameter values change per row.
							command.CommandText = string.Format("UPDATE {0} SET MediaLinkedCounts = @count WHERE ID = @id", table.Table.TableName);
							command.Parameters.Add("@count", DbType.Int32);
							command.Parameters.Add("@id", DbType.Int64);
							while (reader.Read())
							{
								var objectId = reader.GetInt64(0);
								command.Parameters["@count"].Value = this.EncodeMediaCount(
									this.GetMediaCount(indirectCounts, table.Table.LinkTableID, objectId),
									this.GetMediaCount(newCounts, table.Table.LinkTableID, objectId));
								command.Parameters["@id"].Value = objectId;

								command.ExecuteNonQuery();
							}
						}
					}
				}
			}
		}

		/// <summary>
		/// Deletes citations on missing facts, rewrites Source PIDs that contain a ':1030:' segment
		/// into a new layout, and clears PIDs beginning with '1,1006::'. None of these changes add
		/// to Fixed.
		/// </summary>
		private void AnalyzeSources(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Action = FTM.Data.DB.Properties.Resources.AnalyzeCitationsProgress;
			var toDelete = new List<long>();
			using (var cmd = connection.CreateCommand())
			{
				// Only a SourceLink on a fact (LinkTableID 2) whose fact row is missing is selected;
				// links on other objects are kept.
				cmd.CommandText = "SELECT sl.ID FROM SourceLink sl LEFT OUTER JOIN Fact f ON sl.LinkID = f.ID WHERE sl.LinkTableID = 2 AND f.ID IS NULL";
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						toDelete.Add(reader.GetInt64(0));
					}
				}
			}

			if (toDelete.Count > 0)
			{
				using (var command = connection.CreateCommand())
				{
					// All dangling link IDs go into one IN list.
					command.CommandText = "DELETE FROM SourceLink WHERE ID IN (" + string.Join(",", toDelete) + ")";
					command.ExecuteNonQuery();
				}
			}

			// Maps Source ID to its rebuilt PID; the ContainsKey check keeps the first value per
			// ID.
			var sourcePids = new Dictionary<long, string>();
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "SELECT ID, PID FROM Source WHERE PID LIKE '%:1030:%'";
				using (var reader = cmd.ExecuteReader())
				{
					while (reader.Read())
					{
						var id = reader.GetInt64(0);
						var pid2 = reader.GetString(1);
						try
						{
							// Every "1," in the PID is removed, not just a leading one:
							// "X1,Y:1030:Z" becomes "XY:1030:Z".
							pid2 = pid2.Replace("1,", string.Empty);
							var segments = pid2.Split(':');
							// Only a PID with exactly three parts and 1030 in the middle is
							// rewritten; any other shape is left unchanged.
							if (segments.Count() == 3 && segments[1].Equals("1030"))
							{
								// The first and third parts swap places behind a fixed prefix:
								// "A:1030:B" becomes "1,1030:B:A".
								pid2 = string.Format("1,1030:{0}:{1}", segments[2], segments[0]);
								if (!sourcePids.ContainsKey(id))
								{ sourcePids.Add(id, pid2); }
							}
						}
						catch
						{ }
					}
				}
			}

			if (sourcePids.Count > 0)
			{
				using (var command = connection.CreateCommand())
				{
					command.CommandText = "UPDATE Source SET PID = @pid WHERE ID = @id";
					foreach (var source in sourcePids)
					{
						if (!string.IsNullOrEmpty(source.Value))
						{
							command.Parameters.Add("@pid", DbType.String).Value = source.Value;
							command.Parameters.Add("@id", DbType.Int64).Value = source.Key;
							command.ExecuteNonQuery();
						}
					}
				}
			}

			// Clear reference for 1006 type
			using (var command = connection.CreateCommand())
			{
				// Any PID matching the pattern is set to NULL.
				command.CommandText = "UPDATE Source SET PID = null WHERE PID LIKE '1,1006::%'";
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Extended mode only; a bare REINDEX rebuilds every index in the database.
		/// </summary>
		private void Reindex(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Reindex all tables
			using (var command = connection.CreateCommand())
			{
				command.CommandText = "REINDEX";
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Empties the SortOptions setting. If there is no such row, the UPDATE changes nothing.
		/// </summary>
		private static void ResetPersonSortOrder(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Reset Person sort order setting
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "UPDATE Setting SET StringValue = @val WHERE Name = @name";
				cmd.Parameters.Add("@val", DbType.String).Value = string.Empty;
				cmd.Parameters.Add("@name", DbType.AnsiString).Value = "SortOptions";
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Runs the trigger script from the resources file; its errors are not caught here and go
		/// up to Analyze.
		/// </summary>
		private void VerifyTriggers(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = Resources.SQLite_Trigger;
				cmd.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Returns true only when exactly CountOfSyncTables tables have names starting with
		/// "Sync_". A query error counts as 0 and gives false.
		/// </summary>
		private bool VerifySyncDatabase(SQLiteConnection connection)
		{
			int res = 0;
			try
			{
				using (var cmd = connection.CreateCommand())
				{
					// ESCAPE '$' makes the underscore literal; without it, '_' in LIKE would match
					// any single character.
					cmd.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";

					using (var reader = cmd.ExecuteReader())
					{
						if ((reader != null) && (reader.HasRows) && (reader.Read()))
						{
							res = (int)reader.GetInt32(0);
							reader.Close();
						}
					}
				}
			}
			catch
			{ res = 0; }

			return res == CountOfSyncTables;
		}

		private void VerifyConstraints(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			// Explicit foreign-key checks run first, then the implicit check that preferred media
			// are actually linked.
			this.VerifyForeignKeyConstraints(connection, state);
			this.VerifyImplicitConstraints(connection, state);
		}

		/// <summary>
		/// Finds rows whose reference points at a missing parent, using LEFT JOIN ... IS NULL. Link
		/// rows are deleted; nullable references in entity rows are set to NULL. Each action is
		/// traced, and none is added to Fixed.
		/// </summary>
		private void VerifyForeignKeyConstraints(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			TraceSources.Default.TraceInformation("Verifying database constraints");

			// Foreign-key enforcement is switched off while rows are changed and switched back on
			// in finally, but only if it was on to begin with.
			bool oldFKS;
			using (var cmd = connection.CreateCommand())
			{
				cmd.CommandText = "PRAGMA foreign_keys";
				oldFKS = Convert.ToBoolean(cmd.ExecuteScalar());
			}

			if (oldFKS)
			{
				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "PRAGMA foreign_keys = false";
					cmd.ExecuteNonQuery();
				}
			}
			try
			{
				TraceSources.Default.TraceInformation("Verifying constraints for ChildRelationship");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes child links whose Person is missing.
					cmd.CommandText = "SELECT c.ID, c.PersonID, p.ID FROM ChildRelationship c LEFT OUTER JOIN Person p ON c.PersonID = p.ID WHERE c.PersonID IS NOT NULL AND p.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var childRelationshipId = reader.GetInt64(0);
							var personId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting ChildRelationship({0}) because of missing Person({1})",
								childRelationshipId, personId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM ChildRelationship WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = childRelationshipId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}
				using (var cmd = connection.CreateCommand())
				{
					// Deletes child links whose Relationship is missing.
					cmd.CommandText = "SELECT c.ID, c.RelationshipID, r.ID FROM ChildRelationship c LEFT OUTER JOIN Relationship r ON c.RelationshipID = r.ID WHERE c.RelationshipID IS NOT NULL AND r.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var childRelationshipId = reader.GetInt64(0);
							var relationshipId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting ChildRelationship({0}) because of missing Relationship({1})",
								childRelationshipId, relationshipId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM ChildRelationship WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = childRelationshipId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for Fact");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes facts whose FactType is missing.
					cmd.CommandText = "SELECT f.ID, f.FactTypeID, ft.ID FROM Fact f LEFT OUTER JOIN FactType ft ON f.FactTypeID = ft.ID WHERE f.FactTypeID IS NOT NULL AND ft.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var factId = reader.GetInt64(0);
							var factTypeId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting Fact({0}) because of missing FactType({1})",
								factId, factTypeId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM Fact WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = factId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}
				using (var cmd = connection.CreateCommand())
				{
					// Clears a fact's PlaceID when that Place is missing.
					cmd.CommandText = "SELECT f.ID, f.PlaceID, pl.ID FROM Fact f LEFT OUTER JOIN Place pl ON f.PlaceID = pl.ID WHERE f.PlaceID IS NOT NULL AND pl.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var factId = reader.GetInt64(0);
							var placeId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Fact({0}).PlaceID to null because of missing Place({1})",
								factId, placeId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Fact SET PlaceID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = factId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for MasterSource");
				using (var cmd = connection.CreateCommand())
				{
					// Clears a MasterSource's RepositoryID when that Repository is missing.
					cmd.CommandText = "SELECT m.ID, m.RepositoryID, r.ID FROM MasterSource m LEFT OUTER JOIN Repository r ON m.RepositoryID = r.ID WHERE m.RepositoryID IS NOT NULL AND r.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var masterSourceId = reader.GetInt64(0);
							var repositoryId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting MasterSource({0}).RepositoryID to null because of missing Repository({1})",
								masterSourceId, repositoryId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE MasterSource SET RepositoryID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = masterSourceId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for MediaLink");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes media links whose MediaFile is missing.
					cmd.CommandText = "SELECT ml.ID, ml.MediaFileID, m.ID FROM MediaLink ml LEFT OUTER JOIN MediaFile m ON ml.MediaFileID = m.ID WHERE ml.MediaFileID IS NOT NULL AND m.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var mediaLinkId = reader.GetInt64(0);
							var mediafileId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting MediaLink({0}) because of missing MediaFile({1})",
								mediaLinkId, mediafileId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM MediaLink WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = mediaLinkId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for Person");
				using (var cmd = connection.CreateCommand())
				{
					// A missing name fact clears both Name and NameFactID on the person.
					cmd.CommandText = "SELECT p.ID, p.NameFactID, f.ID FROM Person p LEFT OUTER JOIN Fact f ON p.NameFactID = f.ID WHERE p.NameFactID IS NOT NULL AND f.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var nameFactId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).Name to null because of missing Fact({1})",
								personId, nameFactId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET Name = NULL, NameFactID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.SexFactID, f.ID FROM Person p LEFT OUTER JOIN Fact f ON p.SexFactID = f.ID WHERE p.SexFactID IS NOT NULL AND f.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var sexFactId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).Sex to null because of missing Fact({1})",
								personId, sexFactId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET Sex = NULL, SexFactID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.BirthPlaceID, pl.ID FROM Person p LEFT OUTER JOIN Place pl ON p.BirthPlaceID = pl.ID WHERE p.BirthPlaceID IS NOT NULL AND pl.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var birthPlaceId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).BirthPlace to null because of missing Place({1})",
								personId, birthPlaceId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET BirthPlace = NULL, BirthPlaceID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					// A missing birth fact clears the whole Birth group of columns, not just
					// BirthFactID; the death and marriage checks below do the same.
					cmd.CommandText = "SELECT p.ID, p.BirthFactID, f.ID FROM Person p LEFT OUTER JOIN Fact f ON p.BirthFactID = f.ID WHERE p.BirthFactID IS NOT NULL AND f.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var birthFactid = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).Birth to null because of missing Fact({1})",
								personId, birthFactid);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET BirthDate = NULL, BirthPlace = NULL, BirthPlaceID = NULL, BirthFactID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.DeathPlaceID, pl.ID FROM Person p LEFT OUTER JOIN Place pl ON p.DeathPlaceID = pl.ID WHERE p.DeathPlaceID IS NOT NULL AND pl.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var deathPlaceId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).DeathPlace to null because of missing Place({1})",
								personId, deathPlaceId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET DeathPlace = NULL, DeathPlaceID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.DeathFactID, f.ID FROM Person p LEFT OUTER JOIN Fact f ON p.DeathFactID = f.ID WHERE p.DeathFactID IS NOT NULL AND f.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var deathFactId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).Death to null because of missing Fact({1})",
								personId, deathFactId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET DeathDate = NULL, DeathPlace = NULL, DeathPlaceID = NULL, DeathFactID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.MarriagePlaceID, pl.ID FROM Person p LEFT OUTER JOIN Place pl ON p.MarriagePlaceID = pl.ID WHERE p.MarriagePlaceID IS NOT NULL AND pl.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var marriagePlaceId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).MarriagePlace to null because of missing Place({1})",
								personId, marriagePlaceId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET MarriagePlace = NULL, MarriagePlaceID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.MarriageFactID, f.ID FROM Person p LEFT OUTER JOIN Fact f ON p.MarriageFactID = f.ID WHERE p.MarriageFactID IS NOT NULL AND f.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var marriageFactId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).Marriage to null because of missing Fact({1})",
								personId, marriageFactId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET MarriageDate = NULL, MarriagePlace = NULL, MarriagePlaceID = NULL, MarriageFactID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					// Clears a person's PreferredRelID when that Relationship is missing.
					cmd.CommandText = "SELECT p.ID, p.PreferredRelID, r.ID FROM Person p LEFT OUTER JOIN Relationship r ON p.PreferredRelID = r.ID WHERE p.PreferredRelID IS NOT NULL AND r.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var preferredRelId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).PreferredRelID to null because of missing Relationship({1})",
								personId, preferredRelId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET PreferredRelID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT p.ID, p.PreferredMediaFileID, m.ID FROM Person p LEFT OUTER JOIN MediaFile m ON p.PreferredMediaFileID = m.ID WHERE p.PreferredMediaFileID IS NOT NULL AND m.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var preferredMediaFileId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).PreferredMediaFileID to null because of missing MediaFile({1})",
								personId, preferredMediaFileId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET PreferredMediaFileID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for PersonExternal");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes PersonExternal rows whose Person is missing.
					cmd.CommandText = "SELECT pe.ID, pe.PersonID, p.ID FROM PersonExternal pe LEFT OUTER JOIN Person p ON pe.PersonID = p.ID WHERE pe.PersonID IS NOT NULL AND p.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personExternalId = reader.GetInt64(0);
							var personId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting PersonExternal({0}) because of missing Person({1})",
								personExternalId, personId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM PersonExternal WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personExternalId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for Relationship");
				using (var cmd = connection.CreateCommand())
				{
					// Person1ID and Person2ID are checked separately, so a relationship can lose
					// one partner and keep the other.
					cmd.CommandText = "SELECT r.ID, r.Person1ID, p.ID FROM Relationship r LEFT OUTER JOIN Person p ON r.Person1ID = p.ID WHERE r.Person1ID IS NOT NULL AND p.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var relationshipId = reader.GetInt64(0);
							var person1Id = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Relationship({0}).Person1ID to null because of missing Person({1})",
								relationshipId, person1Id);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Relationship SET Person1ID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = relationshipId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT r.ID, r.Person2ID, p.ID FROM Relationship r LEFT OUTER JOIN Person p ON r.Person2ID = p.ID WHERE r.Person2ID IS NOT NULL AND p.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var relationshipId = reader.GetInt64(0);
							var person2Id = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Relationship({0}).Person2ID to null because of missing Person({1})",
								relationshipId, person2Id);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Relationship SET Person2ID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = relationshipId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for Source");
				using (var cmd = connection.CreateCommand())
				{
					cmd.CommandText = "SELECT s.ID, s.MasterSourceID, ms.ID FROM Source s LEFT OUTER JOIN MasterSource ms ON s.MasterSourceID = ms.ID WHERE s.MasterSourceID IS NOT NULL AND ms.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var sourceId = reader.GetInt64(0);
							var masterSourceId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Source({0}).MasterSourceID to null because of missing MasterSource({1})",
								sourceId, masterSourceId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Source SET MasterSourceID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = sourceId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for SourceLink");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes source links whose Source is missing.
					cmd.CommandText = "SELECT c.ID, c.SourceID, s.ID FROM SourceLink c LEFT OUTER JOIN Source s ON c.SourceID = s.ID WHERE c.SourceID IS NOT NULL AND s.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var citationId = reader.GetInt64(0);
							var sourceId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting SourceLink({0}) because of missing Source({1})",
								citationId, sourceId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM SourceLink WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = citationId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}

				TraceSources.Default.TraceInformation("Verifying constraints for TagLink");
				using (var cmd = connection.CreateCommand())
				{
					// Deletes tag links whose Tag is missing.
					cmd.CommandText = "SELECT tl.ID, tl.TagID, t.ID FROM TagLink tl LEFT OUTER JOIN Tag t ON tl.TagID = t.ID WHERE tl.TagID IS NOT NULL AND t.ID IS NULL";
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var tagLinkId = reader.GetInt64(0);
							var tagId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Deleting TagLink({0}) because of missing Tag({1})",
								tagLinkId, tagId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "DELETE FROM TagLink WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = tagLinkId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				// The first exception ends all the checks still to come in this method. It is
				// logged as a warning, with its HRESULT as the event ID, and is not passed on.
				TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ex), ex.ToString());
			}
			finally
			{
				// Runs even after an exception, so enforcement is restored whenever it was on at
				// the start.
				if (oldFKS)
				{
					using (var cmd = connection.CreateCommand())
					{
						cmd.CommandText = "PRAGMA foreign_keys = true";
						cmd.ExecuteNonQuery();
					}
				}
				TraceSources.Default.TraceInformation("Done verifying database constraints");
			}
		}

		/// <summary>
		/// Clears a person's PreferredMediaFileID when no MediaLink connects that person to that
		/// media file. Errors are traced as warnings and not rethrown.
		/// </summary>
		private void VerifyImplicitConstraints(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			TraceSources.Default.TraceInformation("Verifying implicit constraints");

			try
			{
				TraceSources.Default.TraceInformation("Verifying constraints for Person");
				using (var cmd = connection.CreateCommand())
				{
					// The join requires a MediaLink on the Person link table with the same person
					// and media file; a preferred file with no such link is cleared.
					cmd.CommandText = "SELECT p.ID, p.PreferredMediaFileID, ml.MediaFileID FROM Person p LEFT OUTER JOIN MediaLink ml ON p.ID = ml.LinkID AND p.PreferredMediaFileID = ml.MediaFileID AND ml.LinkTableID = @linkTableId WHERE p.PreferredMediaFileID IS NOT NULL AND ml.LinkID IS NULL";
					cmd.Parameters.Add("@LinkTableId", DbType.Int32).Value = NextDbPersonMetaData.Table.LinkTableID;
					using (var reader = cmd.ExecuteReader())
					{
						while (reader.Read())
						{
							var personId = reader.GetInt64(0);
							var preferredMediaFileId = reader.GetInt64(1);

							TraceSources.Default.TraceInformation(
								"Setting Person({0}).PreferredMediaFileID to null because of missing MediaLink for MediaFile({1})",
								personId, preferredMediaFileId);

							using (var cmd2 = connection.CreateCommand())
							{
								cmd2.CommandText = "UPDATE Person SET PreferredMediaFileID = NULL WHERE ID = @id";
								cmd2.Parameters.Add("@id", DbType.Int64).Value = personId;
								cmd2.ExecuteNonQuery();
							}
						}
					}
				}
			}
			catch (Exception ex)
			{
				TraceSources.Default.TraceEvent(TraceEventType.Warning, Marshal.GetHRForException(ex), ex.ToString());
			}
			finally
			{
				TraceSources.Default.TraceInformation("Done verifying implicit constraints");
			}
		}

		/// <summary>
		/// Runs the negative-ID repair script inside a transaction. Any error rolls it back
		/// silently, leaving Pos at 0.
		/// </summary>
		private void FixNegativeIDs(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Records = 1;
			using (var transaction = connection.BeginTransaction())
			{
				using (var command = connection.CreateCommand())
				{
					// Returning here disposes the transaction without a commit, which rolls it
					// back; nothing has run yet at this point.
					if (state.Cancelling)
					{ return; }

					try
					{
						command.CommandText = Resources.FixNegativeIDs;
						command.ExecuteNonQuery();
						state.Pos++;
						transaction.Commit();
					}
					catch (Exception)
					{ transaction.Rollback(); }
				}
			}
		}

		/// <summary>
		/// Raises SQLITE_SEQUENCE for nine tables to the largest of the table's max ID, the highest
		/// numeric ID in its Sync_ counterpart, and the current sequence value. Records is 12, one
		/// step per statement.
		/// </summary>
		private void FixMaxId(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Records = 12;
			using (var command = connection.CreateCommand())
			{
				if (state.Cancelling)
				{ return; }

				try
				{
					// The temp table belongs to this connection only and disappears when the
					// connection closes.
					command.CommandText = "CREATE TEMPORARY TABLE IF NOT EXISTS maxid_temp (name, maxid);";
					command.ExecuteNonQuery();
					state.Pos++;

					// If a Sync_ table such as Sync_Person is absent, this statement fails and the
					// catch swallows it, so no later statement runs and no sequence is changed.
					command.CommandText =
						"insert into maxid_temp (name, maxid) "
						+ "values ('Person', " +
						"(select max((select case when count(*) > 0 then max(id) else 0 end from Person), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_Person), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Person')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					// For Relationship, the number after the last underscore is used: rtrim strips
					// everything back to the final '_', and replace removes that prefix, so
					// "12_34" gives 34. With no underscore the whole ftmid is used.
					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('Relationship', "
						+ "("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from Relationship), "
						+ "(select case when count(*) > 0 then max(cast(replace(ftmid, rtrim(ftmid, replace(ftmid, '_', '' )), '') as integer)) else 0 end from Sync_Relationship), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Relationship')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					// For Fact, the number before the first underscore is used: ltrim leaves
					// "_34", and replace removes it, so "12_34" gives 12. Sync_Citation uses the
					// same rule for Source below.
					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('Fact', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from Fact), "
						+ "(select case when count(*) > 0 then max(cast(replace(ftmid, ltrim(ftmid, replace(ftmid, '_', '' )), '') as integer)) else 0 end from Sync_Fact), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Fact')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('WebLink', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from WebLink), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_WebLink), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='WebLink')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('Note', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from Note), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_Note), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Note')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('Repository', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from Repository), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_Repository), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Repository')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					// MasterSource takes its sync IDs from Sync_Source, and MediaFile below takes
					// them from Sync_Artifact.
					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('MasterSource', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from MasterSource), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_Source), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='MasterSource')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('Source', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from Source), "
						+ "(select case when count(*) > 0 then max(cast(replace(ftmid, ltrim(ftmid, replace(ftmid, '_', '' )), '') as integer)) else 0 end from Sync_Citation), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='Source')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText =
						"insert into maxid_temp (name, maxid) values ('MediaFile', ("
						+ "select max("
						+ "(select case when count(*) > 0 then max(id) else 0 end from MediaFile), "
						+ "(select case when count(*) > 0 then max(cast(ftmid as integer)) else 0 end from Sync_Artifact), "
						+ "(select case when count(*) > 0 then seq else 0 end from SQLITE_SEQUENCE where name='MediaFile')) "
						+ "as maxid)"
						+ ");";
					command.ExecuteNonQuery();
					state.Pos++;

					// Rows whose maximum is 0, or already equal to the stored seq, are dropped.
					// The others replace their SQLITE_SEQUENCE entries, so a sequence is only ever
					// raised: the maximum always includes the current seq.
					command.CommandText =
						"delete from maxid_temp where maxid == 0 "
						+ "or name in (select s.name from SQLITE_SEQUENCE s, maxid_temp m where s.seq == m.maxid and s.name == m.name);"
						+ "delete from SQLITE_SEQUENCE where name in (select name from maxid_temp);"
						+ "insert into SQLITE_SEQUENCE select name, maxid as seq from maxid_temp; ";
					command.ExecuteNonQuery();
					state.Pos++;

					command.CommandText = "DROP TABLE IF EXISTS maxid_temp;";
					command.ExecuteNonQuery();
					state.Pos++;
				}

				catch (Exception)
				{ }
			}
		}

		/// <summary>
		/// Runs the citation-reference script only when VerifySyncDatabase found the full set of
		/// sync tables.
		/// </summary>
		private void FixCitationReferences(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			if (!this._doesSyncTablesExist)
			{ return; }

			using (var command = connection.CreateCommand())
			{
				command.CommandText = Resources.FixCitationReferences;
				command.ExecuteNonQuery();
			}
		}

		/// <summary>
		/// Runs the notes script in one transaction, and the empty-sync-notes script in a second
		/// transaction when the sync tables exist. An error in either is rolled back without being
		/// reported.
		/// </summary>
		private void FixNotes(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			var numNotes = (long)0;
			state.Pos = 0;
			using (var command = connection.CreateCommand())
			{
				state.Records++;
				command.CommandText = "SELECT COUNT(*) FROM Note WHERE NoteText IS NULL";
				// Records becomes the number of notes with NULL text, plus one when the sync step
				// will run.
				state.Records = numNotes = (long)command.ExecuteScalar();
				if (this._doesSyncTablesExist)
				{ state.Records++; }
			}
			this.OnProgressChanged(state);

			using (var transaction = connection.BeginTransaction())
			{
				using (var command = connection.CreateCommand())
				{
					if (state.Cancelling)
					{ return; }

					try
					{
						command.CommandText = Resources.FixNotes;
						command.ExecuteNonQuery();
						// Pos moves forward by the NULL-text count taken before the script ran.
						state.Pos += numNotes;
						transaction.Commit();
						this.OnProgressChanged(state);
					}
					catch (Exception)
					{ transaction.Rollback(); }
				}
			}

			// Skipped when cancelling or when the sync tables are absent.
			if (!state.Cancelling && this._doesSyncTablesExist)
			{
				using (var transaction = connection.BeginTransaction())
				{
					using (var command = connection.CreateCommand())
					{
						try
						{
							command.CommandText = Resources.FixEmptySyncNotes;
							command.ExecuteNonQuery();
							state.Pos++;
							transaction.Commit();
							this.OnProgressChanged(state);
						}
						catch (Exception)
						{ transaction.Rollback(); }
					}
				}
			}
		}

		/// <summary>
		/// Executes the FixNotes resource script in its own transaction as a single progress step.
		/// Any error rolls it back without being reported.
		/// </summary>
		private void FixConstraints(SQLiteConnection connection, DbAnalyzerState state)
		{
			if (state.Cancelling)
			{ return; }

			state.Pos = 0;
			state.Records = 1;
			this.OnProgressChanged(state);

			using (var transaction = connection.BeginTransaction())
			{
				using (var command = connection.CreateCommand())
				{
					try
					{
						command.CommandText = Resources.FixNotes;
						command.ExecuteNonQuery();
						state.Pos++;
						transaction.Commit();
						this.OnProgressChanged(state);
					}
					catch (Exception)
					{ transaction.Rollback(); }
				}
			}
		}
	}
}
