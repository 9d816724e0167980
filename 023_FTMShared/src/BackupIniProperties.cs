using System;
using System.Collections.Generic;
using System.Globalization;
using System.IO;

namespace FTM.Shared
{
	/// <summary>
	/// backup.ini, the list of extras a backup holds. The backup writes it into the tree's media
	/// directory, so it travels in the zip beside the files it names; the restore reads it back
	/// from "&lt;tree&gt; Media" and resolves those files against its own folder.
	/// </summary>
	public class BackupIniProperties
	{
		private const string MainSection = "Backup";
		private const string OptionsSection = "Options";
		private const string WebFavoritesSection = "WebFavorites";
		private const string SyncSection = "Sync";

		private readonly Dictionary<string, Dictionary<string, string>> _sections =
			new Dictionary<string, Dictionary<string, string>>(StringComparer.OrdinalIgnoreCase);

		public bool IncludeHistoricalFacts { get; private set; }

		public bool IncludeWebFavorites { get; private set; }

		public bool IncludeSync { get; private set; }

		/// <summary>
		/// The restored copy of the historical facts file, or null when the backup has none.
		/// </summary>
		public string HistoricalFactsFile { get; private set; }

		/// <summary>
		/// The restored copy of the sync mappings file, or null when the backup has none.
		/// </summary>
		public string SyncMappingsFile { get; private set; }

		/// <summary>
		/// Favorite web sites as (name, URL).
		/// </summary>
		public List<KeyValuePair<string, string>> WebFavoritesList { get; private set; }

		public void ProcessMainSection(string fileName, string mediaDirectory)
		{
			Set(MainSection, "FileName", Path.GetFileName(fileName));
			Set(MainSection, "MediaDirectory", Path.GetFileName(mediaDirectory));
		}

		public void ProcessMediaOption()
		{
			Set(OptionsSection, "Media", "1");
		}

		/// <summary>
		/// The facts file is expected in the media directory beside backup.ini.
		/// </summary>
		public void ProcessHistoricalFactsOption(string historicalFactsPath)
		{
			Set(OptionsSection, "HistoricalFacts", Path.GetFileName(historicalFactsPath));
		}

		public void ProcessWebFavoritesOption(List<KeyValuePair<string, string>> favorites)
		{
			for (int i = 0; i < favorites.Count; i++)
			{
				Set(WebFavoritesSection, "Name" + i.ToString(CultureInfo.InvariantCulture), favorites[i].Key);
				Set(WebFavoritesSection, "URL" + i.ToString(CultureInfo.InvariantCulture), favorites[i].Value);
			}
			Set(OptionsSection, "WebFavorites", favorites.Count.ToString(CultureInfo.InvariantCulture));
		}

		/// <summary>
		/// Records the tree's link; syncMappingsFile is the mappings file put beside backup.ini,
		/// empty when none is.
		/// </summary>
		public void ProcessSyncOption(FtmSyncState state, string syncMappingsFile)
		{
			Set(SyncSection, "FtmId", state.FtmId.ToString());
			Set(SyncSection, "TreeId", state.TreeId.ToString(CultureInfo.InvariantCulture));
			Set(SyncSection, "TreeName", state.TreeName ?? string.Empty);
			Set(SyncSection, "MappingsFile", string.IsNullOrEmpty(syncMappingsFile) ? string.Empty : Path.GetFileName(syncMappingsFile));
			Set(OptionsSection, "Sync", "1");
		}

		public void Save(string path)
		{
			using (var writer = new StreamWriter(path, false, System.Text.Encoding.UTF8))
			{
				foreach (var section in _sections)
				{
					writer.WriteLine("[" + section.Key + "]");
					foreach (var entry in section.Value)
						writer.WriteLine(entry.Key + "=" + entry.Value);
				}
			}
		}

		/// <summary>
		/// False when the file can't be read or is not a backup.ini.
		/// </summary>
		public bool Read(string path)
		{
			try
			{
				_sections.Clear();
				Dictionary<string, string> current = null;
				foreach (var rawLine in File.ReadAllLines(path))
				{
					var line = rawLine.Trim();
					if (line.StartsWith("[") && line.EndsWith("]"))
					{
						var name = line.Substring(1, line.Length - 2);
						if (!_sections.TryGetValue(name, out current))
							_sections.Add(name, current = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
					}
					else if (current != null && line.IndexOf('=') > 0)
					{
						int eq = line.IndexOf('=');
						current[line.Substring(0, eq)] = line.Substring(eq + 1);
					}
				}
				if (!_sections.ContainsKey(MainSection))
					return false;

				string dir = Path.GetDirectoryName(path);
				string value = Get(OptionsSection, "HistoricalFacts");
				IncludeHistoricalFacts = !string.IsNullOrEmpty(value);
				HistoricalFactsFile = IncludeHistoricalFacts ? Path.Combine(dir, value) : null;

				int count;
				int.TryParse(Get(OptionsSection, "WebFavorites"), NumberStyles.None, CultureInfo.InvariantCulture, out count);
				WebFavoritesList = new List<KeyValuePair<string, string>>(count);
				for (int i = 0; i < count; i++)
				{
					WebFavoritesList.Add(new KeyValuePair<string, string>(
						Get(WebFavoritesSection, "Name" + i.ToString(CultureInfo.InvariantCulture)),
						Get(WebFavoritesSection, "URL" + i.ToString(CultureInfo.InvariantCulture))));
				}
				IncludeWebFavorites = count > 0;

				IncludeSync = Get(OptionsSection, "Sync") == "1";
				value = Get(SyncSection, "MappingsFile");
				SyncMappingsFile = IncludeSync && !string.IsNullOrEmpty(value) ? Path.Combine(dir, value) : null;
				return true;
			}
			catch (Exception)
			{
				return false;
			}
		}

		private void Set(string section, string key, string value)
		{
			Dictionary<string, string> entries;
			if (!_sections.TryGetValue(section, out entries))
				_sections.Add(section, entries = new Dictionary<string, string>(StringComparer.OrdinalIgnoreCase));
			entries[key] = value;
		}

		private string Get(string section, string key)
		{
			Dictionary<string, string> entries;
			string value;
			return _sections.TryGetValue(section, out entries) && entries.TryGetValue(key, out value) ? value : null;
		}
	}
}
