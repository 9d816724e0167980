using System;
using System.IO;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The media sync log of the open tree: one text file per tree beside the sync log, opened when
    /// the tree's media queue starts and closed with it. Writing never throws.
    /// </summary>
    public static class MediaSyncLog
    {
        private static readonly object _lock = new object();
        private static string _logFilePath;

        /// <summary>
        /// Opens (or goes on with) the media log of the tree; with keepDays above 0, a log older
        /// than that many days is started afresh.
        /// </summary>
        public static void CreateMediaSyncLog(Guid projectId, int keepDays = 0)
        {
            lock (_lock)
            {
                _logFilePath = Path.Combine(Path.GetDirectoryName(SyncLog.LogFilePath), "MediaSyncLog_" + projectId.ToString("N") + ".txt");
                try
                {
                    if (keepDays > 0 && File.Exists(_logFilePath) && File.GetCreationTime(_logFilePath) < DateTime.Now.AddDays(-keepDays))
                    {
                        File.Delete(_logFilePath);
                    }
                }
                catch
                {
                }
            }
            AddLogEntry("Media sync log opened.");
        }

        public static void Close()
        {
            AddLogEntry("Media sync log closed.");
            lock (_lock)
            {
                _logFilePath = null;
            }
        }

        public static void AddLogEntry(string message)
        {
            Write(message);
        }

        public static void AddLogEntry(Exception ex, string message)
        {
            Write(message + Environment.NewLine + ex);
        }

        /// <summary>
        /// Keeps a copy of a file sent or received, as SyncLog.SaveToZip does.
        /// </summary>
        public static void SaveToZip(string fileName, string name)
        {
            SyncLog.SaveToZip(fileName, name);
        }

        private static void Write(string text)
        {
            try
            {
                lock (_lock)
                {
                    if (_logFilePath == null)
                    {
                        return;
                    }
                    Directory.CreateDirectory(Path.GetDirectoryName(_logFilePath));
                    File.AppendAllText(_logFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
