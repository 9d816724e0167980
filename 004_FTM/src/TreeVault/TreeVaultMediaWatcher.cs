/*
 * Watches one directory for file changes and, for each changed file that matches a media item in
 * the data service, tells that item to recompute its file hash. The watcher starts with events
 * off. SetWatchPath points it at an existing directory and starts it, or stops it when the path is
 * empty or missing. IsWatching follows whether events are enabled.
 */
using Microsoft.Practices.CompositeUI;
using Sync.SMK;
using System.IO;
using TaldaTor.Shared;
using TaldaTor.Shared.Data;
using TaldaTor.Shared.Interfaces;

namespace FTM.TreeVault
{
    public class TreeVaultMediaWatcher : ITreeVaultMediaWatcher
    {
        private readonly FileSystemWatcher _mediaWatcher;
        private readonly WorkItem _workItem;
        public bool IsWatching { get; private set; }

        public TreeVaultMediaWatcher(WorkItem workItem)
        {
            _workItem = workItem;
            // Only Changed is subscribed below; this filter decides which kinds of change raise
            // that event.
            _mediaWatcher = new FileSystemWatcher
                                {
                                    EnableRaisingEvents = false, //disable
                                    NotifyFilter = NotifyFilters.FileName | NotifyFilters.Size | NotifyFilters.LastWrite
                                };
            _mediaWatcher.Changed += MediaWatcherOnChanged;
        }

        /// <summary>
        /// FileSystemWatcher raises this on a thread-pool thread, not the UI thread.
        /// </summary>
        private void MediaWatcherOnChanged(object sender, FileSystemEventArgs e)
        {
            //Update hash by search in mediaCache by file name
            var media = ((IMediaContainer)_workItem.Services.Get<IDataService>()).Media.GetMediaByFileName(e.FullPath, false) as IMediaHashService;
            // The cast gives null when no media matches the full path or the match has no hash
            // support, and that file is then ignored.
            if (media != null) media.UpdateFileHash();
        }

        public void SetWatchPath(string path)
        {
            // A path that was deleted after it was configured also ends here, which stops watching
            // instead of throwing.
            if (string.IsNullOrEmpty(path) || !Directory.Exists(path))
            {
                Stop();
                return;
            }
            _mediaWatcher.Path = path;
            Start();
        }

        public void Start()
        {
            _mediaWatcher.EnableRaisingEvents = true;
            IsWatching = true; 
        }

        public void Stop()
        {
            _mediaWatcher.EnableRaisingEvents = false;
            IsWatching = false;
        }
    }
}
