/*
 * Records instrumentation events in a per-user SQLite log. Each event is tagged with the open
 * tree's project id and file path and the application version, and events can be read back
 * filtered by place. The database object is created lazily on the first write or read, and it is
 * disposed when instrumentation is turned off or the tracer is closed. The tree open and close
 * notifications set the context used both for tagging writes and for filtering reads.
 */
using System;
using System.Data.SQLite;
using System.Diagnostics.Eventing.Reader;
using System.IO;
using System.Windows.Forms;
using FTM;
using FTM.Shared;
using FTM.Shared.Instrumentation;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;

namespace FTM.Copilot
{
  public class CopilotLog : IInstrumentationTracer
  {
    readonly string _appVersion;

    CopilotLogSQLiteDatabase _db;
    string _projectId, _filePath;

    public CopilotLog()
    {
      _appVersion = Application.ProductVersion;
    }
    /// <summary>
    /// A tree counts as open only while both values set by OnFtmDatabaseOpened are non-empty.
    /// </summary>
    public bool IsTreeOpened => !string.IsNullOrEmpty(_projectId) && !string.IsNullOrEmpty(_filePath);

    public void Dispose()
    {
      _db?.Dispose();
      _db = null;
    }

    public void OnFtmDatabaseOpened(Guid projectId, string filePath)
    {
      _projectId = projectId.ToString();
      _filePath = filePath;
    }

    public void OnCloseFtmDatabase()
    {
      _projectId = null;
      _filePath = null;
    }

    #region IInstrumentationTracer

    private bool _instrumentationOn;
    public bool InstrumentationOn
    {
      get { return _instrumentationOn; }
      set
      {
        if (_instrumentationOn == value)
          return;

        _instrumentationOn = value;

        // Turning off releases the database. Writes stay blocked until instrumentation is turned
        // back on, while a read recreates the database.
        if (!_instrumentationOn)
        {
          _db?.Dispose();
          _db = null;
        }
      }
    }

    public void Close()
    {
      Dispose();
    }

    public void Flush()
    {
    }

    #endregion

    private void InitializeQueue()
    {
      _db = new CopilotLogSQLiteDatabase(System.IO.Path.Combine(FTM.Shared.Utils.GetAppUserSettingsRootPath(), "Copilot", "CopilotLog.db"));
    }

    #region Instrumentation

    public void TraceEvent(System.Diagnostics.TraceEventType eventType, int eventId, string place, System.Collections.Generic.Dictionary<string, string> extendedData)
    {
      // Copies string values into object values; a null dictionary stays null.
      TraceEvent(eventType, eventId, place, extendedData?.ToDictionary(x => x.Key, x => (object)x.Value));
    }

    public void TraceEvent(System.Diagnostics.TraceEventType eventType, EventId eventId, string place, System.Collections.Generic.Dictionary<string, object> extendedData = null)
    {
      TraceEvent(eventType, (int)eventId, place, extendedData);
    }

    public void TraceEvent(System.Diagnostics.TraceEventType eventType, int eventId, string place, System.Collections.Generic.Dictionary<string, object> extendedData = null)
    {
      if (!_instrumentationOn)
        return;

      // Any failure, including creating the database, is swallowed, so tracing never throws to the
      // caller.
      try
      {
        // A place missing from SubSourceMap is still logged, with source -1.
        if (!InstrumentationStrings.SubSourceMap.TryGetValue(place, out int sourceId))
          sourceId = -1;

        if (_db == null)
          InitializeQueue();

        _db.WriteLog(_projectId, _filePath, eventId, sourceId, (int)eventType, _appVersion, extendedData, DateTime.UtcNow);
      }
      catch (Exception)
      {
        //So as not to interrupt anything.
      }
    }

    #endregion

    #region Extra

    public Task EnumerateLogAsync(IEnumerable<string> places, bool filterByCurrentDocument,
      Func<CopilotLogRecord, bool> enumerateCallback, bool reversed = false)
    {
      // Null or empty places, or places none of which SubSourceMap knows, complete at once without
      // ever calling the callback.
      if (places == null || !places.Any())
        return Task.CompletedTask;

      var placesList = new List<long>();
      foreach (var place in places)
        if (InstrumentationStrings.SubSourceMap.TryGetValue(place, out int id))
          placesList.Add(id);

      if (placesList.Count < 1)
        return Task.CompletedTask;

      // Reads do not check InstrumentationOn, so they can create the database while
      // instrumentation is off.
      if (_db == null)
        InitializeQueue();

      // The document filter applies only while a tree is open; otherwise the whole log is
      // searched.
      if (filterByCurrentDocument && IsTreeOpened ==true)
        return _db.EnumerateLogAsync(enumerateCallback, _projectId, _filePath,
          CopilotLogRecordMask.Source, reversed ? CopilotLogEnumerationOrder.Descending : CopilotLogEnumerationOrder.Ascending, sources: placesList);

      return _db.EnumerateLogAsync(enumerateCallback,
        CopilotLogRecordMask.Source, reversed ? CopilotLogEnumerationOrder.Descending : CopilotLogEnumerationOrder.Ascending, sources: placesList);
    }

    #endregion
  }

}
