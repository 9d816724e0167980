/*
 * Buffers log lines in a concurrent queue and writes them from one background thread through a
 * StreamEncryptor opened on the given file. The constructor opens the encryptor and starts the
 * thread, so the instance writes as soon as it exists, while WriteLine only enqueues and signals.
 * Stop, also reached through Dispose, signals exit, waits for the thread to drain the queue one
 * last time, then flushes and disposes the encryptor.
 */
using FTM.Shared.Encryption;
using System;
using System.Collections.Concurrent;
using System.Threading;

namespace FTM.Shared.Logging
{
    public class EncryptedLogQueue : ILogStream, IDisposable
    {
        private string _fileName;
        private StreamEncryptor _streamEncryptor;
        private ConcurrentQueue<string> _messagesQueue;
        private AutoResetEvent _queueEvent;
        private AutoResetEvent _exitEvent;
        private Thread _mainThread;

        public EncryptedLogQueue(string fileName)
        {
            _fileName = fileName ?? throw new ArgumentNullException(nameof(fileName));
            _messagesQueue = new ConcurrentQueue<string>();
            Start();
        }

        public string FileName => _fileName;

        public void WriteLine(string value)
        {
            _messagesQueue.Enqueue(value);
            // The auto-reset event merges signals: several WriteLine calls made before the thread
            // wakes cause a single wakeup, and that pass drains every queued line.
            _queueEvent.Set();
        }

        private void Start()
        {
            try
            {
                _streamEncryptor = new StreamEncryptor(_fileName, true);
                _queueEvent = new AutoResetEvent(false);
                _exitEvent = new AutoResetEvent(false);
                _mainThread = new Thread(QueueThread)
                {
                    IsBackground = true
                };
                _mainThread.Start();
            }
            catch
            {
                // If the encryptor was opened but a later step threw, it is closed here so its
                // file handle is released before the exception reaches the constructor's caller.
                _streamEncryptor?.Dispose();
                _streamEncryptor = null;
                _mainThread = null;
                throw;
            }
        }

        public void Stop()
        {
            // Swapping the thread out atomically lets only the first Stop call proceed, and later
            // calls, including a second Dispose, return at once.
            var thread = Interlocked.Exchange(ref _mainThread, null);
            if (thread == null) return;
            _exitEvent.Set();
            thread.Join();
            try
            {
                _streamEncryptor.Flush();
                _streamEncryptor.Dispose();
            }
            catch (Exception)
            {
                // ignored
            }
            finally
            {
                _streamEncryptor = null;
            }
        }

        private void QueueThread(object obj)
        {
            var handles = new WaitHandle[] { _queueEvent, _exitEvent };
            int handleId;
            do
            {
                // WaitAny reports the lowest signalled index, so when both events are set it
                // returns 0 and the loop runs again. The exit event stays set and ends the loop on
                // the next pass, after one more drain.
                handleId = WaitHandle.WaitAny(handles);
                string message;
                while (_messagesQueue.TryDequeue(out message))
                {
                    try
                    {
                        _streamEncryptor.WriteLine(message);
                    }
                    catch (Exception)
                    {
                        // A failed write ends this drain, and the remaining lines stay queued
                        // until the next signal.
                        break;
                    }
                }
                try
                {
                    _streamEncryptor.Flush();
                }
                catch (Exception)
                {
                    // ignored
                }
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
