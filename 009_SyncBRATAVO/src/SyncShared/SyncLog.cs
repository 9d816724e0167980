using System;
using System.IO;
using System.IO.Compression;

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
        /// Opens the entries of one sync run (a bulk upload or download) in the log: which tree,
        /// which kind of sync and when it started (syncType is FTM.Shared's SyncType).
        /// </summary>
        public static void CreateSyncLog(Guid projectId, DateTime start, Enum syncType)
        {
            Write("Sync log opened: " + syncType + " of tree " + projectId + ", started " + start.ToString("yyyy-MM-dd HH:mm:ss"));
        }

        /// <summary>
        /// Ends the entries of the sync run opened by CreateSyncLog.
        /// </summary>
        public static void Close()
        {
            Write("Sync log closed.");
        }

        /// <summary>
        /// A request or response of the web services, in the same log.
        /// </summary>
        public static void AddServiceLogEntry(string message)
        {
            Write("[Service] " + message);
        }

        public static void AddLogEntry(Exception ex, string message = null, object data = null)
        {
            Write(message + (data == null ? "" : " " + data) + Environment.NewLine + ex);
        }

        /// <summary>
        /// A long text (a whole request or response) in its own file beside the log; the log
        /// names the file.
        /// </summary>
        public static void WriteLargeLog(string text)
        {
            try
            {
                string fileName = Path.Combine(Path.GetDirectoryName(LogFilePath), "SyncLog_" + DateTime.Now.ToString("yyyyMMddHHmmssfff") + ".txt");
                Directory.CreateDirectory(Path.GetDirectoryName(fileName));
                File.WriteAllText(fileName, text);
                Write("Large log written to " + fileName);
            }
            catch
            {
            }
        }

        /// <summary>
        /// Keeps a copy of a file sent to or received from the service in SyncFiles.zip beside the
        /// log, as the entry "name_filename".
        /// </summary>
        public static void SaveToZip(string fileName, string name)
        {
            try
            {
                if (string.IsNullOrEmpty(fileName) || !File.Exists(fileName))
                {
                    return;
                }
                lock (_lock)
                {
                    string zipPath = Path.Combine(Path.GetDirectoryName(LogFilePath), "SyncFiles.zip");
                    Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
                    using (var zipStream = new FileStream(zipPath, FileMode.OpenOrCreate))
                    using (var archive = new ZipArchive(zipStream, ZipArchiveMode.Update))
                    using (var entryStream = archive.CreateEntry(name + "_" + Path.GetFileName(fileName)).Open())
                    using (var fileStream = File.OpenRead(fileName))
                    {
                        fileStream.CopyTo(entryStream);
                    }
                }
            }
            catch (Exception ex)
            {
                AddLogEntry(ex, "SaveToZip failed: " + fileName);
            }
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
