using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Runtime.Serialization;
using FTM.Shared;

namespace FTM.Sync.Shared
{
    /// <summary>
    /// The list of trees this computer syncs, with each one's last sync state, kept in a file in
    /// the user's local application data. There are two lists: the cached one (the state of the
    /// last sync as the service knew it) and the local one. Changes are written by SaveChanges,
    /// and on Dispose unless the list was opened read-only.
    /// </summary>
    public class SyncProjects : IDisposable
    {
        private static readonly object FileLocker = new object();
        private readonly string _fileName;
        private readonly bool _readOnly;
        private readonly List<FtmSyncState> _projects;
        private bool _changed;

        public SyncProjects(bool cached = true, bool readOnly = false)
        {
            _readOnly = readOnly;
            _fileName = Path.Combine(Folder, cached ? "SyncProjects.xml" : "LocalSyncProjects.xml");
            _projects = Load(_fileName);
        }

        /// <summary>
        /// Where the lists are kept.
        /// </summary>
        public static string Folder
        {
            get
            {
                return Path.Combine(Environment.GetFolderPath(Environment.SpecialFolder.LocalApplicationData), "FTM", "Sync");
            }
        }

        public FtmSyncState FindProject(long treeId)
        {
            return _projects.FirstOrDefault(p => p.TreeId == treeId);
        }

        public FtmSyncState FindProject(Guid ftmId)
        {
            return _projects.FirstOrDefault(p => p.FtmId == ftmId);
        }

        /// <summary>
        /// Every listed tree, keyed by its tree file's id.
        /// </summary>
        public IEnumerable<KeyValuePair<Guid, FtmSyncState>> GetAllProjects()
        {
            return _projects.Select(p => new KeyValuePair<Guid, FtmSyncState>(p.FtmId, p)).ToList();
        }

        /// <summary>
        /// Replaces the tree's entry (matched by tree id, else by tree file id), or adds it.
        /// </summary>
        public void UpdateProject(FtmSyncState state)
        {
            if (state == null)
            {
                return;
            }
            int index = _projects.FindIndex(p => (state.TreeId > 0 && p.TreeId == state.TreeId) || (state.TreeId <= 0 && p.FtmId == state.FtmId));
            if (index >= 0)
            {
                _projects[index] = state;
            }
            else
            {
                _projects.Add(state);
            }
            _changed = true;
        }

        public void RemoveProject(long treeId)
        {
            _changed |= _projects.RemoveAll(p => p.TreeId == treeId) > 0;
        }

        public void RemoveProject(FtmSyncState state)
        {
            if (state != null)
            {
                _changed |= _projects.RemoveAll(p => p.TreeId == state.TreeId && p.FtmId == state.FtmId) > 0;
            }
        }

        public void SaveChanges()
        {
            lock (FileLocker)
            {
                Directory.CreateDirectory(Path.GetDirectoryName(_fileName));
                var serializer = new DataContractSerializer(typeof(List<FtmSyncState>));
                using (var stream = File.Create(_fileName))
                {
                    serializer.WriteObject(stream, _projects);
                }
            }
            _changed = false;
        }

        public void Dispose()
        {
            if (_changed && !_readOnly)
            {
                SaveChanges();
            }
        }

        /// <summary>
        /// A missing or unreadable file gives an empty list.
        /// </summary>
        private static List<FtmSyncState> Load(string fileName)
        {
            lock (FileLocker)
            {
                if (!File.Exists(fileName))
                {
                    return new List<FtmSyncState>();
                }
                try
                {
                    var serializer = new DataContractSerializer(typeof(List<FtmSyncState>));
                    using (var stream = File.OpenRead(fileName))
                    {
                        return (List<FtmSyncState>)serializer.ReadObject(stream) ?? new List<FtmSyncState>();
                    }
                }
                catch (Exception ex)
                {
                    SyncLog.AddLogEntry(ex, "SyncProjects: the list could not be read: " + fileName);
                    return new List<FtmSyncState>();
                }
            }
        }
    }
}
