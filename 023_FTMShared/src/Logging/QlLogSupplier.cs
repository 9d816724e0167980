/*
 * Keeps a lock-guarded list of callbacks. On SetLog it stores the given log queue and file name,
 * then invokes each registered callback with them in registration order. A callback registered
 * after SetLog is not called until SetLog runs again.
 */
using System;
using System.Collections.Generic;

namespace FTM.Shared.Logging
{
    public class QlLogSupplier
    {
        private List<Action<EncryptedLogQueue, string>> _loggers;
        private EncryptedLogQueue _log;
        private string _logOfFile;

        public QlLogSupplier()
        {
            _loggers = new List<Action<EncryptedLogQueue, string>>();
        }

        public void SetLog(EncryptedLogQueue outputLog, string outputLogFileName)
        {
            _log = outputLog;
            _logOfFile = outputLogFileName;
            lock (_loggers)
            {
                foreach (var logger in _loggers)
                {
                    logger(outputLog, outputLogFileName);
                }
            }
        }

        public void RegisterLogger(Action<EncryptedLogQueue, string> logger)
        {
            lock (_loggers)
            {
                _loggers.Add(logger);
            }
        }

        public void UnregisterLogger(Action<EncryptedLogQueue, string> logger)
        {
            lock (_loggers)
            {
                // List.Remove deletes only the first equal delegate, so a callback registered
                // twice remains registered once.
                _loggers.Remove(logger);
            }
        }
    }
}
