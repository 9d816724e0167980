/*
 * Queues log lines and writes them from a low-priority background thread into two text files.
 * Every line goes to the named file. Lines passed through WriteList also go, with their entries,
 * to a companion file named after it plus an underscore and a new GUID in N format. WriteList
 * stores its list in a dictionary keyed by the line text, and the thread looks the text up when it
 * dequeues it. Both files are truncated on open. Stop signals exit, joins the thread, then flushes
 * and disposes both writers.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.IO;
using System.Threading;

namespace FTM.Shared.Logging
{
    public class FileLogQueue : ILogStream, IDisposable
    {
        private string _fileName;
        private StreamWriter _streamWriter;
        private StreamWriter _streamWriter2;
        private ConcurrentQueue<string> _messagesQueue;
        private AutoResetEvent _queueEvent;
        private AutoResetEvent _exitEvent;
        private Thread _mainThread;

        /// <summary>
        /// Entries are keyed by message text. A later WriteList with the same text replaces the
        /// earlier list, and the first dequeued copy of that text, whether it came from WriteList
        /// or WriteLine, takes the list.
        /// </summary>
        private ConcurrentDictionary<string, List<(long OID, string tableName)>> _listsToSave = new ConcurrentDictionary<string, List<(long OID, string tableName)>>();

        public FileLogQueue(string fileName)
        {
            _fileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            _messagesQueue = new ConcurrentQueue<string>();
            Start();
        }

        public string FileName => _fileName;

        public void WriteLine(string value)
        {
            _messagesQueue.Enqueue(value);
            _queueEvent.Set();
        }

        public void WriteList(string value, List<(long OID, string tableName)> list)
        {
            // The list is stored before the text is enqueued, so the entry is already present by
            // the time the thread can dequeue this text.
            this._listsToSave[value] = list;
            _messagesQueue.Enqueue(value);
            _queueEvent.Set();
        }

        private void Start()
        {
            try
            {
                _streamWriter = new StreamWriter(_fileName, false);
                _streamWriter2 = new StreamWriter(_fileName + "_" + Guid.NewGuid().ToString("N"), false);
                _queueEvent = new AutoResetEvent(false);
                _exitEvent = new AutoResetEvent(false);
                _mainThread = new Thread(QueueThread)
                {
                    IsBackground = true,
                    Priority = ThreadPriority.Lowest
                };
                _mainThread.Start();
            }
            catch
            {
                // Cleanup runs in reverse order of creation, and either writer may still be null
                // depending on which step threw.
                _streamWriter2?.Dispose();
                _streamWriter2 = null;
                _streamWriter?.Dispose();
                _streamWriter = null;
                _mainThread = null;
                throw;
            }
        }

        public void Stop()
        {
            var thread = Interlocked.Exchange(ref _mainThread, null);
            if (thread == null) return;
            _exitEvent.Set();
            thread.Join();
            try
            {
                _streamWriter.Flush();
                _streamWriter.Dispose();
                _streamWriter2.Flush();
                _streamWriter2.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                _streamWriter2 = null;
                _streamWriter = null;
            }
        }

        private void QueueThread(object obj)
        {
            var handles = new WaitHandle[] { _queueEvent, _exitEvent };
            var timeout = TimeSpan.FromSeconds(30);
            int handleId;
            do
            {
                // The 30-second timeout wakes the thread even with no new lines, so both files get
                // flushed periodically. When both events are set, WaitAny returns 0, and the
                // still-set exit event ends the loop one pass later.
                handleId = WaitHandle.WaitAny(handles, timeout);
                if (handleId == WaitHandle.WaitTimeout)
                {
                    try
                    {
                        this._streamWriter?.Flush();
                        this._streamWriter2?.Flush();
                    }
                    catch { }
                }
                string message;
                while (_messagesQueue.TryDequeue(out message))
                {
                    try
                    {
                        this._streamWriter.WriteLine(message);
                        if (this._listsToSave.TryRemove(message, out var list2))
                        {
                            this._streamWriter2.WriteLine(message);
                            foreach (var (OID, tableName) in list2)
                            {
                                // For example, WriteList("Batch", [(5, "Orders")]) writes "Batch",
                                // then "TableName-Orders, OID-5", then a dashed separator and a
                                // blank line to the companion file.
                                this._streamWriter2.WriteLine($"TableName-{tableName}, OID-{OID}");
                            }
                            this._streamWriter2.WriteLine("-----------------------------------------------");
                            this._streamWriter2.WriteLine();
                        }
                    }
                    catch (Exception)
                    {
                        // A failed write stops this drain, and the remaining lines wait for the
                        // next signal or timeout.
                        break;
                    }
                }
                try
                {
                    // Only the main file is flushed after each drain. The companion file is
                    // flushed on a timeout and in Stop.
                    _streamWriter.Flush();
                }
                catch { }
            } while (handleId != 1);
        }

        #region IDisposable
        #region Dispose Pattern
        private bool _disposedValue = false;

        protected virtual void Dispose(bool disposing)
        {
            if (!_disposedValue)
            {
                if (disposing)
                {
                    Stop();
                }

                _disposedValue = true;
            }
        }

        public void Dispose()
        {
            // Do not change this code. Put cleanup code in 'Dispose(bool disposing)' method

            Dispose(disposing: true);
        }
        #endregion
        #endregion
    }
}
