/*
 * Upgrades an encrypted SQLite file from OldVersion to NewVersion inside one transaction. Convert
 * opens an unpooled connection with foreign keys off and runs the subclass's ConvertInternal. For
 * the final converter it then drops leftover tables and fixes dynamic-filter data, all before
 * committing. After the commit the last converter vacuums, and then user_version is written. A
 * failure inside the try rolls back the transaction and rethrows, so the file is not
 * half-converted. Sync checks compare the number of Sync_ tables with the subclass's
 * CountOfSyncTables.
 */
using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Linq;
using FTM.Data.DB.SQLite.Helpers;
using FTM.Data.DB.SQLite.Properties;
using FTM.Data.DF.Utils;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;

namespace FTM.Data.DB.SQLite;

public abstract class SqLiteSourceFileConverterBase : SQLiteSourceFileConverter
{
    protected int OldVersion;
    protected int NewVersion;
    protected abstract int CountOfSyncTables { get; }
    public override FileDescriptor Source => new(OldVersion, 0);

    public override FileDescriptor Target => new(NewVersion, 0);

    public override string ConverterPassword => Password7;
    public string SourceFilename { get; set; }

    /// <summary>
    /// Subclasses override this with their own steps. Calling base runs DoFinalFixer on the final
    /// converter, so an override that skips base also skips those repairs.
    /// </summary>
    public virtual void ConvertInternal(SQLiteTransaction transaction, SQLiteConnection connection)
    {
        if (IsFinalConverter)
        {
            DoFinalFixer(transaction, connection);
        }
    }

    protected virtual bool IsFinalConverter => false;

    public override void Convert(string filename)
    {
        SourceFilename = filename;
        using (var connection = CreateSqLiteConnection(filename, ConverterPassword))
        {
            connection.Open();
            // analysis_limit bounds how many rows ANALYZE examines per index, which keeps the
            // ANALYZE in DoFinalFixer short on large files.
            using (var pragma = new SQLiteCommand(@"PRAGMA analysis_limit = 1000", connection)) pragma.ExecuteNonQuery();
            using (var transaction = connection.BeginTransaction())
            {
                try
                {
                    ConvertInternal(transaction, connection);
                    if (IsFinalConverter) DoFinalFixerNoTriggers(transaction, connection);
                    transaction.Commit();
                    // VACUUM cannot run inside an open transaction, so it comes after Commit.
                    if (IsLastConverter)
                    {
                        using var vacuum = connection.CreateCommand();
                        vacuum.CommandText = "VACUUM";
                        vacuum.ExecuteNonQuery();
                    }

                    using var command = connection.CreateCommand();
                    // The format pads to eight digits, so 3 becomes 00000003, which SQLite reads
                    // as the integer 3. It runs only after a successful commit, so a failed
                    // conversion keeps the old version.
                    command.CommandText = $"PRAGMA user_version = {NewVersion:00000000}";
                    command.ExecuteNonQuery();
                }
                catch (Exception)
                {
                    transaction.Rollback();
                    throw;
                }
            }
        }
    }

    /// <summary>
    /// Settings: delete journal mode, no syncing, no pooling, foreign keys off so drops and
    /// rebuilds are not blocked, and dates stored as UTC ticks.
    /// </summary>
    private static SQLiteConnection CreateSqLiteConnection(string filename, string password)
    {
        return new SQLiteConnection(new SQLiteConnectionStringBuilder
        {
            DataSource = NextDbUtil.PrepareDataSourceFilePath(filename),
            JournalMode = SQLiteJournalModeEnum.Delete,
            SyncMode = SynchronizationModes.Off,
            Pooling = false,
            Password = password,
            ForeignKeys = false,
            DateTimeKind = DateTimeKind.Utc,
            DateTimeFormat = SQLiteDateFormats.Ticks,
            ["CollateSettings"] = FTM.Shared.Utils.GetCollateSettingsForConnectionString(),
        }.ConnectionString);
    }

    /// <summary>
    /// Yields names lazily while the reader stays open, so callers materialize the list before
    /// running other commands.
    /// </summary>
    private IEnumerable<string> GetTableList(SQLiteConnection connection)
    {
        using (var cmd = new SQLiteCommand("SELECT name FROM sqlite_master WHERE type = 'table'", connection))
        using (var reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                string currentTableName = reader.GetString(0);
                yield return currentTableName;
            }
        }
    }

    /// <summary>
    /// Runs each script only when its key exactly matches an existing table name (a case-sensitive
    /// compare). An empty dictionary does nothing.
    /// </summary>
    protected void PatchTableIfExists(SQLiteTransaction transaction, SQLiteConnection connection, Dictionary<string, string> tablePatches)
    {
        var tables = GetTableList(connection).ToList();
        foreach (var tuple in tablePatches)
        {
            if (tables.Contains(tuple.Key))
            {
                using (var cmd = connection.CreateCommand())
                {
                    cmd.Transaction = transaction;
                    cmd.CommandText = tuple.Value;
                    cmd.ExecuteNonQuery();
                }
            }
        }
    }

    /// <summary>
    /// Names are read fully before any drop because the same command is reused and its reader must
    /// be closed first.
    /// </summary>
    private void DoFinalFixerNoTriggers(SQLiteTransaction transaction, SQLiteConnection connection)
    {
        using var cmd = connection.CreateCommand();
        cmd.Transaction = transaction;
        cmd.CommandText = Resources.GetAllUnnecessaryTables;

        var tables = new List<string>();
        using (var reader = cmd.ExecuteReader())
        {
            while (reader.Read())
            {
                tables.Add(reader.GetString(0));
            }
        }

        foreach (string table in tables)
        {
            // Doubling embedded quotes keeps each name a single quoted identifier.
            cmd.CommandText = $"DROP TABLE \"{table.Replace("\"", "\"\"")}\"";
            cmd.ExecuteNonQuery();
        }

        UpdateTableSchemaForDatabase(transaction, connection);
    }

    /// <summary>
    /// Runs the repair scripts in a fixed order. The album fix needs both AW tables, and the sync
    /// fix needs valid sync tables. ANALYZE runs last, so statistics reflect the repaired data.
    /// </summary>
    private void DoFinalFixer(SQLiteTransaction transaction, SQLiteConnection connection)
    {
        using (var cmd = connection.CreateCommand())
        {
            cmd.Transaction = transaction;
            cmd.CommandText = Resources.FixEmptyPlace;
            cmd.ExecuteNonQuery();
        }

        using (var cmd = connection.CreateCommand())
        {
            cmd.Transaction = transaction;
            cmd.CommandText = Resources.FixPlaceDuplicate;
            cmd.ExecuteNonQuery();
        }


        var names = GetTableList(connection).ToHashSet();

        if (names.Contains("AWNode") && names.Contains("AWNodeMedia"))
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = Resources.FixEmptyAWAlbums;
                cmd.ExecuteNonQuery();
            }
        }

        using (var cmd = connection.CreateCommand())
        {
            cmd.Transaction = transaction;
            cmd.CommandText = Resources.FinalErrorFixer;
            cmd.ExecuteNonQuery();
        }

        if (DoSyncTablesExistAndValid(connection))
        {
            using (var cmd = connection.CreateCommand())
            {
                cmd.Transaction = transaction;
                cmd.CommandText = Resources.FinalSyncErrorFixer;
                cmd.ExecuteNonQuery();
            }
        }

        using (var cmd = connection.CreateCommand())
        {
            cmd.Transaction = transaction;
            cmd.CommandText = @"ANALYZE";
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// True only when the query succeeds and counts zero rows with a nonzero TreeID. A missing
    /// table or any error leaves count at -1 and gives false.
    /// </summary>
    protected static bool IsSyncStateTableEmpty(SQLiteConnection connection)
    {
        long count = -1;

        try
        {
            using var command = connection.CreateCommand();
            command.CommandText = "SELECT count() FROM Sync_State WHERE TreeID != 0";
            count = IntegralUnboxing.ToInt64(command.ExecuteScalar());
        }
        catch
        {
        }

        return count == 0;
    }

    protected static int GetSyncTablesCount(SQLiteConnection connection)
    {
        int cnt;

        try
        {
            using var command = connection.CreateCommand();
            // ESCAPE '$' makes the underscore literal, so only names starting with "Sync_" count.
            // Because LIKE ignores ASCII case, "sync_" names count as well.
            command.CommandText = "SELECT count(*) as cnt FROM sqlite_master WHERE type = 'table' and name LIKE 'Sync$_%' ESCAPE '$'";
            cnt = IntegralUnboxing.ToInt32(command.ExecuteScalar());
        }
        catch
        {
            // Any query error is treated as having no sync tables.
            cnt = 0;
        }

        return cnt;
    }

    /// <summary>
    /// True when the Sync_ table count equals CountOfSyncTables and the state check does not report
    /// zero rows. If the state query fails, it counts as not empty. Example: with CountOfSyncTables
    /// 5 and only 4 tables, the result is false and Sync_State is never queried.
    /// </summary>
    protected bool DoSyncTablesExistAndValid(SQLiteConnection connection)
    {
        int cnt = GetSyncTablesCount(connection);
        bool syncStateTableEmpty = false;

        if (cnt == CountOfSyncTables)
        {
            syncStateTableEmpty = IsSyncStateTableEmpty(connection);
        }

        return cnt == CountOfSyncTables && !syncStateTableEmpty;
    }

    /// <summary>
    /// Runs the resource script that drops the sync tables within the given transaction.
    /// </summary>
    protected void DoDropSyncTables(SQLiteTransaction transaction, SQLiteConnection connection)
    {
        using (var cmd = connection.CreateCommand())
        {
            cmd.Transaction = transaction;
            cmd.CommandText = Resources.DropSyncTables;
            cmd.ExecuteNonQuery();
        }
    }

    /// <summary>
    /// Runs the dynamic-filter result-set fix with its resource script inside the given
    /// transaction.
    /// </summary>
    protected void UpdateTableSchemaForDatabase(SQLiteTransaction transaction, SQLiteConnection connection)
    {
        DynamicFilterResultSetFixer.FixDynamicFilterResultSet(transaction, connection, Resources.DynamicFilterResultSetFixer);
    }
}
