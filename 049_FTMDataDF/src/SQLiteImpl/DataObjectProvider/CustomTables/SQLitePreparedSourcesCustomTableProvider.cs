/*
 * Builds a temporary SQLite table of ID/formattedText rows sorted by text, which the sorted base
 * class reads through TempTableName. CreateAndSort runs on the database queue. It loads the
 * prepared dictionary into an unsorted temporary table, copies that table in sorted order into a
 * second one, drops the first, and marks the provider ready. SQLite temporary tables belong to
 * their connection. So when the queue closes the connection temporarily, the rows are copied into
 * a regular backup table. On reopen they are copied back asynchronously into a new sorted
 * temporary table, and IsReady waits for that copy to finish.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;
using System.Threading.Tasks;
using FTM.Data.DF.DataObjectProvider;
using FTM.Data.DF.DataObjects;

namespace FTM.Data.DF.SQLiteImpl.DataObjectProvider.CustomTables
{
#region Class -> SQLitePreparedSourcesCustomTableProvider

  internal class SQLitePreparedSourcesCustomTableProvider : SQLiteSortedCustomTableDataProvider
  {
    /// <summary>
    /// Holds a copy of the caller's dictionary, which is released once it is loaded into the table.
    /// </summary>
    private IDictionary<int, string> _preparedData;
    private readonly SQLiteDataObjectProvider _sqliteDataProvider;
    private string _tempTableName;
    private string _backupTableName;
    private bool _isReady;
    /// <summary>
    /// Holds the task for the most recent reopen copy, which IsReady waits on.
    /// </summary>
    private volatile Task _aTask;

    const string SortedColumnTitle = "formattedText";
    private readonly List<string> _columnNames;

    public SQLitePreparedSourcesCustomTableProvider(IDictionary<int, string> preparedData, SQLiteDataObjectProvider sqliteDataProvider, IDatabaseQueue databaseQueue) : base(databaseQueue)
    {
      _preparedData = new Dictionary<int, string>(preparedData);
      _sqliteDataProvider = sqliteDataProvider;
      SortOptions = new [] { new SortDescriptor(SortedColumnTitle, true) };
      // The order matters: CreateAndSort uses index 0 as the primary key column and index 1 as the
      // text column.
      _columnNames = new List<string> { "ID", SortedColumnTitle };

      // Dispose removes both handlers.
      databaseQueue.ConnectionTemporaryClosed += HandleDatabaseTempClosed;
      databaseQueue.ConnectionReopened += HandleDatabaseReopened;
    }

    #region Overrides of SearchableCustomTableBaseDataProvider

    /// <summary>
    /// Each handler is removed in its own try block, so a failure in one still lets the other
    /// removal and base.Dispose run.
    /// </summary>
    protected override void Dispose(bool disposing)
    {
      try
      {
        if (!_disposed) {
          DbQueue.ConnectionTemporaryClosed -= HandleDatabaseTempClosed;
        }
      }
      catch 
      {
        // ignored
      }
      try
      {
        if (!_disposed) {
          DbQueue.ConnectionReopened -= HandleDatabaseReopened;
        }
      }
      catch {
        // ignored
      }
      base.Dispose(disposing);
    }

    protected override string TempTableName => _tempTableName;
    private void TempTableName_Set(string value) { _tempTableName = value; }

    public override bool IsReady
    {
      get
      {
        // This blocks only after a reopen, which sets ready before its copy completes. Task.Wait
        // rethrows any copy failure as an AggregateException.
        if (_isReady && _aTask != null) {
          _aTask.Wait();
        }
        return _isReady;
      }
    }
    private void IsReady_Set(bool value) { _isReady = value; }

    protected override IDataObject CreateDataObjectFromSQLReader(SQLiteDataReader sqlDataReader)
    {
      return _sqliteDataProvider.CreateDataObjectFromSQLReader(sqlDataReader, false, _columnNames);
    }

    #endregion

    public void HandleDatabaseTempClosed(object sender, EventArgs e)
    {
      // The provider is marked not ready before copying, so readers stop using a table that is
      // about to vanish.
      IsReady_Set(false);

      if (_backupTableName == null) {
        // One backup name is created per instance and reused, which works because each reopen
        // drops the backup. The "N" format gives 32 hex digits without hyphens, which is a valid
        // identifier.
        _backupTableName = "PreparedSourcesCustomTable_Backup_" + Guid.NewGuid().ToString("N");
      }

      try {
        DbQueue.ExecuteSync(conn => {
          using (var command = new SQLiteCommand(conn)) {
            // Uses CREATE TABLE without TEMPORARY, so the copy survives the connection closing.
            command.CommandText = string.Format("CREATE TABLE {0} AS SELECT * FROM {1}", _backupTableName, TempTableName);
            command.ExecuteNonQuery();
          }
        });
      }
      catch (Exception exception) {
        // The failure is wrapped in DataIsNotAvailableException, with the original exception kept
        // as the inner exception.
        throw new FTM.Data.DF.DataObjectProvider.DataIsNotAvailableException("", exception);
      }

      // Clears the name so nothing queries the discarded temporary table.
      TempTableName_Set(null);
    }

    public void HandleDatabaseReopened(object sender, EventArgs e)
    {
      var sortedTempTableName = "PreparedSourcesCustomTable_" + Guid.NewGuid().ToString("N");

      // Runs asynchronously. After the sorted copy is made, the backup is dropped, which frees its
      // name for the next close.
      _aTask = DbQueue.ExecuteAsync(conn => {

        using (var command = new SQLiteCommand(conn)) {
          string sqlCommandText;

          sqlCommandText = string.Format("CREATE TEMPORARY TABLE {0} AS SELECT * FROM {1} ORDER BY formattedText COLLATE localized_caseinsensitive ASC", 
                                         sortedTempTableName, _backupTableName);
          command.CommandText = sqlCommandText;
          command.ExecuteNonQuery();

          sqlCommandText = string.Format("DROP TABLE {0}", _backupTableName);
          command.CommandText = sqlCommandText;
          command.ExecuteNonQuery();
        }
      });

      // The name and ready flag are set before the copy finishes; IsReady closes that gap by
      // waiting on _aTask.
      TempTableName_Set(sortedTempTableName);

      IsReady_Set(true);
    }

    public Task CreateAndSort()
    {
      // Callers must await the returned task; the ready flag is set only inside it.
      return DbQueue.ExecuteAsync(conn => {

        // A single GUID is shared by both names, pairing the unsorted table with its sorted copy.
        var creatUID = Guid.NewGuid().ToString("N");

        var tempTableCreateName = "PreparedSourcesCustomTable_Unsorted_" + creatUID;
        var tempTableSortedName = "PreparedSourcesCustomTable_" + creatUID;
        try {
          string sqlCommandText;

          // Declares the text column with localized_caseinsensitive collation, so ORDER BY
          // formattedText below sorts with that collation.
          sqlCommandText = string.Format("CREATE TEMPORARY TABLE {0} ({1} INTEGER PRIMARY KEY, {2} TEXT COLLATE localized_caseinsensitive)", tempTableCreateName, _columnNames[0], _columnNames[1]);
          using (var command = new SQLiteCommand(conn)) {
            command.CommandText = sqlCommandText;
            command.ExecuteNonQuery();

            // insert the values we have to be sorted in that table
            sqlCommandText = string.Format("INSERT INTO {0} (ID, formattedText) VALUES (?,?)", tempTableCreateName);
            command.CommandText = sqlCommandText;
            // Runs one insert per entry on the reused command. Clearing the parameters afterwards
            // leaves exactly two positional values bound for the next row.
            foreach (var kvPair in _preparedData) {
              SQLiteParameter param = new SQLiteParameter();
              param.Value = kvPair.Key;
              command.Parameters.Add(param);
              param = new SQLiteParameter();
              param.Value = kvPair.Value;
              command.Parameters.Add(param);

              command.ExecuteNonQuery();
              command.Parameters.Clear();
            }

            // For example, the entries {7:"B", 3:"A"} produce the rows (3,"A") and (7,"B") in this
            // table.
            sqlCommandText = string.Format("CREATE TEMPORARY TABLE {0} AS SELECT * FROM {1} ORDER BY formattedText ASC", tempTableSortedName, tempTableCreateName);
            command.CommandText = sqlCommandText;
            command.ExecuteNonQuery();

            _preparedData = null;
            TempTableName_Set(tempTableSortedName);

            IsReady_Set(true);
          }
        }
        catch {
          // On failure the sorted table is dropped if it exists, and the error is rethrown.
          using (var command = new SQLiteCommand(conn)) {
            command.CommandText = "DROP TABLE IF EXISTS " + tempTableSortedName;
            command.ExecuteNonQuery();
          }
          throw;
        }
        finally {
          // The unsorted table is always dropped here, so after success only the sorted table
          // remains.
          using (var command = new SQLiteCommand(conn)) {
            command.CommandText = "DROP TABLE IF EXISTS " + tempTableCreateName;
            command.ExecuteNonQuery();
          }
        }
      });
    }
  }

#endregion
}
