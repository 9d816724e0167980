using System;
using System.IO;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The sync log: one text file in FTM's log folder (the folder SyncErrorReporting packages).
    /// Writing never throws, since it is called from error paths.
    /// </summary>
    public static class SyncLog
    {
        private static readonly object _lock = new object();

        public static string LogFilePath = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FTM", "FTM", "SyncLog.txt");

        public static void AddLogEntry(string message, object data = null)
        {
            Write(data == null ? message : message + " " + data);
        }

        /// <summary>
        /// A request or response of the web services, in the same log.
        /// </summary>
        public static void AddServiceLogEntry(string message)
        {
            Write("[Service] " + message);
        }

        public static void AddLogEntry(Exception ex, string message, object data = null)
        {
            Write(message + (data == null ? "" : " " + data) + Environment.NewLine + ex);
        }

        private static void Write(string text)
        {
            try
            {
                lock (_lock)
                {
                    Directory.CreateDirectory(Path.GetDirectoryName(LogFilePath));
                    File.AppendAllText(LogFilePath, DateTime.Now.ToString("yyyy-MM-dd HH:mm:ss.fff") + " " + text + Environment.NewLine);
                }
            }
            catch
            {
            }
        }
    }
}
