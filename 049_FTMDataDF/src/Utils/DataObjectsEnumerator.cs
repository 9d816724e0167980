/*
 * Walks the rows of a SQL select one IDataObject at a time, opening the reader lazily on the first
 * MoveNext and mapping each row through the provider. Every reader operation runs through
 * ExecuteSync on one of the provider's two queues, chosen by the useLongOperationQueue flag, so
 * the reader is created, read and closed on the same queue. Reset and Dispose close the reader,
 * and a later MoveNext runs the query again from the first row.
 */
using FTM.Data.DF.DataObjects;
using FTM.Data.DF.SQLiteImpl;
using FTM.Data.DF.SQLiteImpl.DataObjectProvider;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Data.SQLite;

namespace FTM.Data.DF.Utils {
  /// <summary>
  /// Provides an enumerator over a query
  /// </summary>
  internal class DataObjectsEnumerator : IEnumerator<IDataObject> {
    private ISlimDataObjectProvider _provider;
    private string _selectClause;
    private IDataObject _currentObject;
    private System.Data.SQLite.SQLiteDataReader _sqlDataReader;
    private bool _useLongOperationQueue;

    private List<string> _columnsToRead;

    #region IDisposable Support

    private bool _disposedValue = false; // To detect redundant calls

    /// <summary>
    /// Only stores the arguments; no query runs until MoveNext.
    /// </summary>
    public DataObjectsEnumerator(ISlimDataObjectProvider provider, string selectClause, bool useLongOperationQueue = false, List<string> columnsToRead = null) {
      _provider = provider;
      // Selectclause is used, not the commandobject, because causes exceptions and ensure thread safty
      _selectClause = selectClause;
      _useLongOperationQueue = useLongOperationQueue;
      _columnsToRead = columnsToRead;
    }

    /// <summary>
    /// Null before the first successful MoveNext; after the last row it still holds that row's
    /// object, since a failed Read does not clear it.
    /// </summary>
    public IDataObject Current {
      get {
        return _currentObject;
      }
    }

    object IEnumerator.Current {
      get {
        return _currentObject;
      }
    }

    public bool MoveNext() {
      bool hasRow = false;

      // This can happen when the collection was changed during enumeration
      try {
        /// long running operations are executed in a different queue.
        IDatabaseQueue queue = _useLongOperationQueue ? _provider.LongOperationQueue : _provider.MainOperationQueue;

        // A null reader means either the first call or a call after Reset or a caught exception,
        // so the query is executed again from the start.
        if (_sqlDataReader == null) {
          queue.ExecuteSync((conn) => {
            using (var command = new SQLiteCommand(conn)) {
              command.CommandText = _selectClause;
              _sqlDataReader = command.ExecuteReader();
            }
          });
        }

        if (_sqlDataReader != null) {
          queue.ExecuteSync((conn) => {
            // Reading and mapping run inside the queue as well, so the reader is only touched on
            // the queue that created it.
            hasRow = _sqlDataReader.Read();

            if (hasRow) {
              // A null or empty column list uses the overload taking false; otherwise only the
              // listed columns are passed to the provider.
              if (_columnsToRead == null || _columnsToRead.Count == 0) {
                _currentObject = _provider.CreateDataObjectFromSQLReader(_sqlDataReader, false);
              } else {
                _currentObject = _provider.CreateDataObjectFromSQLReader(_sqlDataReader, _columnsToRead);
              }
            }
          });
        }
      } catch (SQLiteException) {
        // Any SQLiteException closes the reader and ends this pass with false; the next MoveNext
        // reruns the query.
        Reset();

        hasRow = false;
      }

      return hasRow;
    }

    public void Reset() {
      if (_sqlDataReader != null) {
        (_useLongOperationQueue ? _provider.LongOperationQueue : _provider.MainOperationQueue).ExecuteSync((conn) => {
          _sqlDataReader.Close();
          _sqlDataReader = null;
        });
      }
    }

    protected virtual void Dispose(bool disposing) {
      if (!_disposedValue) {
        if (disposing) {
          // The flag above makes a second Dispose a no-op, and the reader is closed on its own
          // queue.
          if (_sqlDataReader != null) {
            (_useLongOperationQueue ? _provider.LongOperationQueue : _provider.MainOperationQueue).ExecuteSync((conn) => {
              _sqlDataReader.Close();
              _sqlDataReader = null;
            });
          }
        }

        _disposedValue = true;
      }
    }

    // This code added to correctly implement the disposable pattern.
    public void Dispose() {
      Dispose(true);
      GC.SuppressFinalize(this);
    }

    #endregion IDisposable Support
  }
}
