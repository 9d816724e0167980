using System;
using System.Collections.Generic;
using System.Data.SQLite;
using System.IO;
using System.Threading.Tasks;
using Newtonsoft.Json;

namespace FTM.Copilot
{
  /// <summary>
  /// Which columns of a log record are read back. Source brings the event area (Source) and the
  /// place code within it (SubSource).
  /// </summary>
  [Flags]
  public enum CopilotLogRecordMask
  {
    Source = 1
  }

  public enum CopilotLogEnumerationOrder
  {
    Ascending,
    Descending
  }

  /// <summary>
  /// One logged event: its area (an EventId) and its place code (InstrumentationStrings.SubSourceMap).
  /// </summary>
  public class CopilotLogRecord
  {
    public long Source { get; set; }
    public long SubSource { get; set; }
  }

  /// <summary>
  /// The copilot log file: one row per traced event with the tree open at the time, read back
  /// in write order or newest first.
  /// </summary>
  public class CopilotLogSQLiteDatabase : IDisposable
  {
    readonly object _lock = new object();
    SQLiteConnection _connection;

    public CopilotLogSQLiteDatabase(string path)
    {
      Directory.CreateDirectory(Path.GetDirectoryName(path));
      _connection = new SQLiteConnection("Data Source=" + path + ";Pooling=False");
      _connection.Open();
      using (var cmd = new SQLiteCommand("CREATE TABLE IF NOT EXISTS Log (ID integer PRIMARY KEY AUTOINCREMENT, ProjectId text, FilePath text, " +
        "Source integer, SubSource integer, EventType integer, AppVersion text, ExtendedData text, TimeUtc datetime)", _connection))
      {
        cmd.ExecuteNonQuery();
      }
    }

    public void WriteLog(string projectId, string filePath, int eventId, int sourceId, int eventType, string appVersion,
      Dictionary<string, object> extendedData, DateTime timeUtc)
    {
      lock (_lock)
      {
        using (var cmd = new SQLiteCommand("INSERT INTO Log (ProjectId, FilePath, Source, SubSource, EventType, AppVersion, ExtendedData, TimeUtc) " +
          "VALUES (@project, @file, @source, @subSource, @type, @version, @data, @time)", _connection))
        {
          cmd.Parameters.AddWithValue("@project", projectId);
          cmd.Parameters.AddWithValue("@file", filePath);
          cmd.Parameters.AddWithValue("@source", eventId);
          cmd.Parameters.AddWithValue("@subSource", sourceId);
          cmd.Parameters.AddWithValue("@type", eventType);
          cmd.Parameters.AddWithValue("@version", appVersion);
          cmd.Parameters.AddWithValue("@data", extendedData == null ? null : JsonConvert.SerializeObject(extendedData));
          cmd.Parameters.AddWithValue("@time", timeUtc);
          cmd.ExecuteNonQuery();
        }
      }
    }

    /// <summary>
    /// The records of one tree (project and file) among the given place codes.
    /// </summary>
    public Task EnumerateLogAsync(Func<CopilotLogRecord, bool> enumerateCallback, string projectId, string filePath,
      CopilotLogRecordMask mask, CopilotLogEnumerationOrder order, IEnumerable<long> sources = null)
    {
      return Task.Run(() => Enumerate(enumerateCallback, true, projectId, filePath, mask, order, sources));
    }

    /// <summary>
    /// The records of every tree among the given place codes.
    /// </summary>
    public Task EnumerateLogAsync(Func<CopilotLogRecord, bool> enumerateCallback,
      CopilotLogRecordMask mask, CopilotLogEnumerationOrder order, IEnumerable<long> sources = null)
    {
      return Task.Run(() => Enumerate(enumerateCallback, false, null, null, mask, order, sources));
    }

    /// <summary>
    /// Hands each record to the callback until it returns false.
    /// </summary>
    void Enumerate(Func<CopilotLogRecord, bool> enumerateCallback, bool byDocument, string projectId, string filePath,
      CopilotLogRecordMask mask, CopilotLogEnumerationOrder order, IEnumerable<long> sources)
    {
      lock (_lock)
      {
        if (_connection == null)
          return;
        using (var cmd = new SQLiteCommand(_connection))
        {
          var where = new List<string>();
          if (byDocument)
          {
            where.Add("ProjectId = @project AND FilePath = @file");
            cmd.Parameters.AddWithValue("@project", projectId);
            cmd.Parameters.AddWithValue("@file", filePath);
          }
          if (sources != null)
          {
            var names = new List<string>();
            foreach (var s in sources)
            {
              names.Add("@s" + names.Count);
              cmd.Parameters.AddWithValue(names[names.Count - 1], s);
            }
            where.Add("SubSource IN (" + string.Join(", ", names) + ")");
          }
          cmd.CommandText = "SELECT Source, SubSource FROM Log" + (where.Count > 0 ? " WHERE " + string.Join(" AND ", where) : "") +
            " ORDER BY ID" + (order == CopilotLogEnumerationOrder.Descending ? " DESC" : "");
          using (var reader = cmd.ExecuteReader())
          {
            while (reader.Read())
            {
              var record = new CopilotLogRecord();
              if ((mask & CopilotLogRecordMask.Source) != 0)
              {
                record.Source = reader.GetInt64(0);
                record.SubSource = reader.GetInt64(1);
              }
              if (!enumerateCallback(record))
                break;
            }
          }
        }
      }
    }

    public void Dispose()
    {
      lock (_lock)
      {
        _connection?.Dispose();
        _connection = null;
      }
    }
  }
}
