using System;
using System.Collections.Generic;
using System.IO;
using System.IO.Compression;
using System.Linq;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// Gathers the files a sync error report needs (the tree file, its sync databases and import
    /// logs, and FTM's log folder) and packages them into one zip.
    /// </summary>
    public static class ErrorReportingHelper
    {
        /// <summary>
        /// FTM's log folder, LocalApplicationData\&lt;company&gt;\&lt;product&gt; of FTM.exe, where its
        /// logs are written (SimpleLog's "*log.txt" and CompletedLog folder, the instrumentation log).
        /// </summary>
        public static string FtmLogFolder = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FTM", "FTM");

        /// <summary>
        /// FTM's application data folder, holding the older per-project sync database "&lt;project id&gt;.sync".
        /// </summary>
        public static string FtmApplicationData = Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData), "FamilyTreeMaker");

        public const string ReportInfoFileName = "SyncReportInfo.txt";
        private const string LogsFolderInZip = "Logs/";

        /// <summary>
        /// Whether there is anything of the project's sync to report: its older per-project sync
        /// database or FTM's log files (Help › Send sync error report is offered only then).
        /// </summary>
        public static bool DoSyncLogsExist(Guid ftmId)
        {
            return File.Exists(Path.Combine(FtmApplicationData, ftmId + ".sync"))
                || (Directory.Exists(FtmLogFolder) && Directory.EnumerateFiles(FtmLogFolder, "*", SearchOption.AllDirectories).Any());
        }

        /// <summary>
        /// Returns the existing files to report, each once, and a text file naming the ids.
        /// </summary>
        public static List<string> CollectFiles(string ftmId, string syncId, string treeId, string ftmTreePath)
        {
            var files = new List<string>();
            if (!string.IsNullOrEmpty(ftmTreePath))
            {
                files.Add(ftmTreePath);
                files.Add(Path.ChangeExtension(ftmTreePath, "sync"));          // sync mappings database
                files.Add(Path.ChangeExtension(ftmTreePath, "multi.sync"));    // multi-sync database
                files.Add(Path.ChangeExtension(ftmTreePath, ".import.log"));   // import log of the tree
                files.Add(ftmTreePath + ".import.log");
            }
            if (!string.IsNullOrEmpty(ftmId))
            {
                files.Add(Path.Combine(FtmApplicationData, ftmId + ".sync"));
            }
            if (Directory.Exists(FtmLogFolder))
            {
                files.AddRange(Directory.GetFiles(FtmLogFolder, "*", SearchOption.AllDirectories));
            }
            files = files.Where(File.Exists).Distinct(StringComparer.OrdinalIgnoreCase).ToList();

            string info = Path.Combine(Path.GetTempPath(), ReportInfoFileName);
            File.WriteAllLines(info, new[] { "FtmId: " + ftmId, "SyncId: " + syncId, "TreeId: " + treeId, "FtmTreePath: " + ftmTreePath });
            files.Add(info);
            return files;
        }

        /// <summary>
        /// Writes the files into a new zip at zipPath (files under the log folder go into "Logs/").
        /// Files still open in FTM are read shared. Returns false, leaving no zip, when nothing is
        /// given or any file cannot be packaged.
        /// </summary>
        public static bool PackageFiles(List<string> files, string zipPath)
        {
            if (files == null || files.Count == 0)
            {
                return false;
            }
            try
            {
                Directory.CreateDirectory(Path.GetDirectoryName(zipPath));
                using (var stream = new FileStream(zipPath, FileMode.Create))
                using (var zip = new ZipArchive(stream, ZipArchiveMode.Create))
                {
                    var names = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
                    foreach (string file in files)
                    {
                        string name = Path.GetFileName(file);
                        if (file.StartsWith(FtmLogFolder + Path.DirectorySeparatorChar, StringComparison.OrdinalIgnoreCase))
                        {
                            name = LogsFolderInZip + file.Substring(FtmLogFolder.Length + 1).Replace(Path.DirectorySeparatorChar, '/');
                        }
                        string unique = name;
                        for (int i = 1; !names.Add(unique); i++)
                        {
                            unique = name.Substring(0, name.Length - Path.GetExtension(name).Length) + "(" + i + ")" + Path.GetExtension(name);
                        }
                        using (var source = new FileStream(file, FileMode.Open, FileAccess.Read, FileShare.ReadWrite | FileShare.Delete))
                        using (var target = zip.CreateEntry(unique).Open())
                        {
                            source.CopyTo(target);
                        }
                    }
                }
                return true;
            }
            catch (Exception)
            {
                try
                {
                    File.Delete(zipPath);
                }
                catch
                {
                }
                return false;
            }
        }
    }
}
