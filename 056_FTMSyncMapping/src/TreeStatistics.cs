using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// How often each online tree's whole upload or download was tried and how often it ended
    /// well, kept in a file beside the sync projects list. Changes are written on Dispose.
    /// </summary>
    public class TreeStatistics : IDisposable
    {
        private static readonly object FileLocker = new object();
        private readonly string _fileName = Path.Combine(SyncProjects.Folder, "TreeStatistics.xml");
        private readonly List<TreeStats> _trees;
        private bool _changed;

        public TreeStatistics()
        {
            _trees = Load(_fileName);
        }

        /// <summary>
        /// The online tree's counts; with create, a new entry when it has none.
        /// </summary>
        public TreeStats FindProject(long treeId, bool create)
        {
            var stats = _trees.FirstOrDefault(t => t.TreeId == treeId);
            if (stats == null && create)
            {
                stats = new TreeStats { TreeId = treeId };
                _trees.Add(stats);
                _changed = true;
            }
            return stats;
        }

        /// <summary>
        /// The tree file's counts (by its project id); with create, a new entry when it has none.
        /// </summary>
        public TreeStats FindProject(Guid ftmId, bool create)
        {
            var stats = _trees.FirstOrDefault(t => t.FtmId == ftmId);
            if (stats == null && create)
            {
                stats = new TreeStats { FtmId = ftmId };
                _trees.Add(stats);
                _changed = true;
            }
            return stats;
        }

        public void UpdateProject(TreeStats stats)
        {
            if (stats != null && !_trees.Contains(stats))
            {
                _trees.Add(stats);
            }
            _changed = true;
        }

        public void Dispose()
        {
            if (!_changed)
            {
                return;
            }
            lock (FileLocker)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
                var serializer = new DataContractSerializer(typeof(List<TreeStats>));
                using (var stream = File.Create(_fileName))
                {
                    serializer.WriteObject(stream, _trees);
                }
            }
            _changed = false;
        }

        /// <summary>
        /// A missing or unreadable file gives an empty list.
        /// </summary>
        private static List<TreeStats> Load(string fileName)
        {
            lock (FileLocker)
            {
                if (!File.Exists(fileName))
                {
                    return new List<TreeStats>();
                }
                try
                {
                    var serializer = new DataContractSerializer(typeof(List<TreeStats>));
                    using (var stream = File.OpenRead(fileName))
                    {
                        return (List<TreeStats>)serializer.ReadObject(stream) ?? new List<TreeStats>();
                    }
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "TreeStatistics: the list could not be read: " + fileName);
                    return new List<TreeStats>();
                }
            }
        }
    }

    /// <summary>
    /// One tree's whole upload/download attempts and successes.
    /// </summary>
    [DataContract]
    public class TreeStats
    {
        [DataMember]
        public long TreeId { get; set; }

        [DataMember]
        public Guid FtmId { get; set; }

        [DataMember]
        public int BulkAttemptCount { get; set; }

        [DataMember]
        public int BulkSuccessCount { get; set; }
    }
}
