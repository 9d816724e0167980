/*
 * Keeps, for each person, a list of FamilySearch match IDs with a status, in one SQLite table
 * keyed by the person ID (ID) and the match ID (FSPersonID). The constructor creates the table and
 * its indexes. Every query method then runs its SQL inside ExecuteCommandSync from the base class
 * and returns early when that callback gets no connection. Accept and Ignore share one
 * check-then-update-or-insert helper that writes status 2 or 1, and the list and status readers
 * filter on those same numbers. Every method catches exceptions, so callers see an empty list,
 * None, false or no effect instead of an error.
 */
namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider
{
    using System;
    using System.Collections.Generic;
    using System.Data.SQLite;
    using System.Text;
    using FTM.Data.DF.DataObjectProvider;
    using Utils;

    /// <summary>
    /// SQLite <see cref="IFamilySearchHintProvider"/> implementation
    /// </summary>
    /// <seealso cref="SQLiteDataObjectProvider" />
    /// <seealso cref="IFamilySearchHintProvider" />
    /// <seealso cref="IFamilySearchHint" />
    internal class SQLiteFamilySearchHintProvider : SQLiteDataObjectProvider, IFamilySearchHintProvider
    {
        /// <summary>Initializes a new instance of the <see cref="SQLiteFamilySearchHintProvider"/> class.</summary>
        /// <param name="databaseManager">The database manager.</param>
        public SQLiteFamilySearchHintProvider(ISQLiteDatabaseManager databaseManager) : base(databaseManager)
        {
            // Table and index creation runs each time an instance is built. IF NOT EXISTS makes
            // repeated construction harmless, and any error here is dropped so this block never
            // makes construction throw.
            try
            {
                ExecuteCommandSync(conn =>
                {
                    // With no connection nothing is created, and later queries find no table to
                    // read until one exists.
                    if (conn == null)
                    {
                        return;
                    }

                    using (var c = conn.CreateCommand())
                    {
                        // Status defaults to 1 when a row is inserted without it, the same value
                        // IgnoreMatchForPerson writes and DefaultValues reports. No uniqueness
                        // constraint is declared, so one row per (ID, FSPersonID) pair depends on
                        // InsertOrUpdateMathForPerson checking before it inserts.
                        c.CommandText = $"CREATE TABLE IF NOT EXISTS {this.TableName} (ID integer, " +
                            $"FSPersonID TEXT, Status integer DEFAULT 1);";
                        c.ExecuteNonQuery();

                        // The index name is built from the table name, giving
                        // FamilySearchMatchesKeyIndex, and serves the per-person lookups that
                        // filter only on ID.
                        c.CommandText = $"CREATE INDEX IF NOT EXISTS {this.TableName}KeyIndex ON {this.TableName} (ID);";
                        c.ExecuteNonQuery();

                        // The compound index covers the statements that filter on both ID and
                        // FSPersonID: the status read, the existence count, the update and the
                        // single delete.
                        c.CommandText = $"CREATE INDEX IF NOT EXISTS {this.TableName}CompoundIndex ON {this.TableName} " +
                            $"(ID, FSPersonID);";
                        c.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
                // Safe to ignore table exists errors etc.
            }
        }

        /// <summary>Table name</summary>
        public override string TableName
        {
            // Every SQL statement in the class interpolates this name, so changing it moves all
            // reads and writes to a different table.
            get { return "FamilySearchMatches"; }
        }

        /// <summary>Return default values for new instance</summary>
        protected override IDictionary<string, object> DefaultValues()
        {
            // The keys match the column names, and Status 1 mirrors the column default set in the
            // constructor.
            var retValues = new Dictionary<string, object>();
            retValues["ID"] = 0;
            retValues["FSPersonID"] = "";
            retValues["Status"] = 1;
            return retValues;
        }

        /// <summary>
        /// Returns the stored status of one match for one person, or None when there is no row, the
        /// value is NULL or the query fails.
        /// </summary>
        public FamilySearchMatchStatusType StatusForMatch(string matchID, long personID)
        {
            var retValue = FamilySearchMatchStatusType.None;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // The placeholders are positional: the first bound value fills m.ID and the
                    // second fills m.FSPersonID, so the Parameters.Add calls below must follow
                    // this order. LIMIT 1 takes a single row even if duplicates exist.
                    var sql = $"SELECT Status FROM {this.TableName} m WHERE m.ID=? AND m.FSPersonID=? LIMIT 1";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = matchID
                        });

                        using (var reader = cmd.ExecuteReader())
                        {
                            // Only the first row is read, and a NULL Status leaves retValue at
                            // None.
                            if (reader != null && reader.HasRows && reader.Read() && !reader.IsDBNull(0))
                            {
                                // The integer is cast straight to the enum with no range check, so
                                // a 2 from AcceptMatchForPerson or a 1 from IgnoreMatchForPerson
                                // becomes whichever enum member has that value.
                                retValue = (FamilySearchMatchStatusType)reader.GetInt32(0);
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
            // Still None whenever the callback returned early or an exception was caught.
            return retValue;
        }

        /// <summary>
        /// Collects the match IDs whose status is 1, the value IgnoreMatchForPerson writes. Returns
        /// an empty list when there are no rows, no connection or any error.
        /// </summary>
        public List<string> GetIgnoreListForPerson(long personID)
        {
            var retValue = new List<string>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // There is no ORDER BY, so the list comes back in whatever order SQLite yields
                    // the rows.
                    var sql = $"SELECT FSPersonID FROM {this.TableName} m WHERE m.ID=? AND m.Status=1";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        using (var reader = cmd.ExecuteReader())
                        {
                            // An empty result skips the loop, and the caller gets an empty list
                            // rather than null.
                            if (reader != null && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    // NULL FSPersonID values are skipped, so the list holds only
                                    // non-null strings.
                                    if (!reader.IsDBNull(0))
                                    {
                                        retValue.Add(reader.GetString(0));
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
            return retValue;
        }

        /// <summary>
        /// Works the same way as GetIgnoreListForPerson but selects status 2, the value
        /// AcceptMatchForPerson writes.
        /// </summary>
        public List<string> GetAcceptedListForPerson(long personID)
        {
            var retValue = new List<string>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // Only the status literal differs from the ignore query. The reading loop
                    // below is the same.
                    var sql = $"SELECT FSPersonID FROM {this.TableName} m WHERE m.ID=? AND m.Status=2";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader != null && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    if (!reader.IsDBNull(0))
                                    {
                                        retValue.Add(reader.GetString(0));
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
            return retValue;
        }

        /// <summary>
        /// Returns every match ID stored for the person whatever its status, including rows with
        /// values other than 1 or 2.
        /// </summary>
        public List<string> GetAllMatchesForPerson(long personID)
        {
            var retValue = new List<string>();
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    var sql = $"SELECT FSPersonID FROM {this.TableName} m WHERE m.ID=?";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        using (var reader = cmd.ExecuteReader())
                        {
                            if (reader != null && reader.HasRows)
                            {
                                while (reader.Read())
                                {
                                    if (!reader.IsDBNull(0))
                                    {
                                        retValue.Add(reader.GetString(0));
                                    }
                                }
                            }
                        }
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
            return retValue;
        }

        /// <summary>
        /// Writes the status for one (person, match) pair. It counts the existing rows, then
        /// updates them or inserts a new row. It returns true once the write statement has run, and
        /// false when there is no connection or any exception.
        /// </summary>
        private bool InsertOrUpdateMathForPerson(string matchID, long personID, int status)
        {
            var retValue = false;
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // Stays false if the count comes back null or DBNull, which sends control to
                    // the INSERT branch.
                    var hasMatch = false;

                    // Example: person 5 already has match "ABC" ignored, so the count is 1,
                    // hasMatch is true and the UPDATE sets that row's Status to 2. With no row the
                    // count is 0, and the INSERT adds (5, "ABC", 2).
                    var sql = $"SELECT COUNT() FROM {this.TableName} m WHERE m.ID=? AND m.FSPersonID=?";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = matchID
                        });

                        var val = cmd.ExecuteScalar();
                        if (val != null && !DBNull.Value.Equals(val))
                        {
                            hasMatch = val.ToInt64() > 0;
                        }
                    }

                    // The UPDATE touches every row matching the pair, so any duplicate rows all
                    // get the new status.
                    if (hasMatch)
                    {
                        sql = $"UPDATE {this.TableName} SET Status=? WHERE ID=? AND FSPersonID=?";

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;

                            // Here status is the first placeholder, ahead of ID and FSPersonID. In
                            // the INSERT below it comes last.
                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = status
                            });

                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = personID
                            });

                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = matchID
                            });

                            cmd.ExecuteNonQuery();
                            retValue = true;
                        }
                    }
                    else
                    {
                        // The column list fixes the parameter order as person ID, match ID,
                        // status.
                        sql = $"INSERT INTO {this.TableName} (ID, FSPersonID, Status) VALUES (?, ?, ?)";

                        using (var cmd = conn.CreateCommand())
                        {
                            cmd.CommandText = sql;

                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = personID
                            });

                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = matchID
                            });

                            cmd.Parameters.Add(new SQLiteParameter
                            {
                                Value = status
                            });

                            cmd.ExecuteNonQuery();
                            // retValue is set only after ExecuteNonQuery returns. If that call
                            // throws, this line is skipped and the outer catch leaves the result
                            // false.
                            retValue = true;
                        }
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
            return retValue;
        }

        /// <summary>
        /// 2 is the status GetAcceptedListForPerson reads back.
        /// </summary>
        public bool AcceptMatchForPerson(string matchID, long personID)
        {
            return InsertOrUpdateMathForPerson(matchID, personID, 2);
        }

        /// <summary>
        /// 1 is the status GetIgnoreListForPerson reads back and also the column default.
        /// </summary>
        public bool IgnoreMatchForPerson(string matchID, long personID)
        {
            return InsertOrUpdateMathForPerson(matchID, personID, 1);
        }

        /// <summary>Removes a match for a person.</summary>
        public void RemoveMatchForPerson(string matchID, long personID)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // Deletes every row for the pair whatever its status, so StatusForMatch
                    // returns None afterwards. Deleting a pair that is not stored changes nothing.
                    var sql = $"DELETE FROM {this.TableName} WHERE ID=? AND FSPersonID=?";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = matchID
                        });

                        cmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }

        /// <summary>Removes all matches for a person.</summary>
        public void RemoveMatchesForPerson(int personID)
        {
            try
            {
                ExecuteCommandSync(conn =>
                {
                    if (conn == null)
                    {
                        return;
                    }

                    // Clears all of the person's matches of any status, so all three list methods
                    // then return empty lists for that ID.
                    var sql = $"DELETE FROM {this.TableName} WHERE ID=?";

                    using (var cmd = conn.CreateCommand())
                    {
                        cmd.CommandText = sql;

                        cmd.Parameters.Add(new SQLiteParameter
                        {
                            Value = personID
                        });

                        cmd.ExecuteNonQuery();
                    }
                });
            }
            catch (Exception)
            {
                // ignored
            }
        }
    }
}
