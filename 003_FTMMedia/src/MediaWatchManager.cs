using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using FTM.Shared;
using TaldaTor.Shared.Interfaces;

namespace FTM.Media
{
	/// <summary>
	/// Opens media files in the program the system associates with them and watches each opened
	/// file, raising MediaItemChanged when the file is written, so edits made outside come back.
	/// </summary>
	public class MediaWatchManager : IMediaWatchManager
	{
		private readonly Dictionary<string, Tuple<IMedia, FileSystemWatcher>> items = new Dictionary<string, Tuple<IMedia, FileSystemWatcher>>(StringComparer.OrdinalIgnoreCase);
		private bool watching = true;

		public event EventHandler<EventArgs<IMedia>> MediaItemChanged;

		public bool IsWatching
		{
			get { return watching; }
		}

		public void OpenItem(IMedia mediaItem)
		{
			string path = Path.GetFullPath(mediaItem.Filename);
			if (!items.ContainsKey(path))
			{
				FileSystemWatcher watcher = new FileSystemWatcher(Path.GetDirectoryName(path), Path.GetFileName(path));
				watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.Size;
				watcher.Changed += (sender, e) => MediaItemChanged?.Invoke(this, new EventArgs<IMedia>(mediaItem));
				watcher.EnableRaisingEvents = watching;
				items.Add(path, Tuple.Create(mediaItem, watcher));
			}
			Process.Start(new ProcessStartInfo(path) { UseShellExecute = true });
		}

		public void ClearItems()
		{
			foreach (Tuple<IMedia, FileSystemWatcher> item in items.Values)
				item.Item2.Dispose();
			items.Clear();
		}

		public void Start()
		{
			SetWatching(true);
		}

		public void Stop()
		{
			SetWatching(false);
		}

		private void SetWatching(bool on)
		{
			watching = on;
			foreach (Tuple<IMedia, FileSystemWatcher> item in items.Values)
				item.Item2.EnableRaisingEvents = on;
		}
	}
}
