using System;
using System.Collections.Generic;
using System.IO;
using FTM.Shared;

namespace FTM.Charting.Shared.Utilities
{
	/// <summary>
	/// Where chart images are looked for when their saved path no longer exists.
	/// </summary>
	public static class ImageFileUtils
	{
		/// <summary>
		/// The user's embellishments folder and the project folder, those that exist.
		/// </summary>
		public static List<String> GetImagesAlternateDirectories()
		{
			List<String> directories = new List<String>();
			foreach (String directory in new[] { Settings.Default.UserEmbellishmentsFolder, Settings.Default.ProjectFolder })
			{
				if (!String.IsNullOrEmpty(directory) && Directory.Exists(directory) && !directories.Contains(directory))
				{
					directories.Add(directory);
				}
			}
			return directories;
		}

		/// <summary>
		/// The user's embellishments folder (in the project folder unless set elsewhere), where
		/// the chart's insert-image dialogs open.
		/// </summary>
		public static String GetProjectEmbellishmentsFilePath()
		{
			return Settings.Default.UserEmbellishmentsFolder;
		}

		/// <summary>
		/// The user's background images folder, where the background image dialogs open.
		/// </summary>
		public static String GetProjectBackgroundImagesFilePath()
		{
			return Settings.Default.UserBackgroundsFolder;
		}

		/// <summary>
		/// The first file named fileName under the search paths, in their order; null if none.
		/// </summary>
		public static FileInfo FindFirstMatchingFile(String fileName, IEnumerable<String> searchPaths, SearchOption searchOption)
		{
			foreach (String path in searchPaths)
			{
				String[] files = Directory.GetFiles(path, fileName, searchOption);
				if (files.Length > 0)
				{
					return new FileInfo(files[0]);
				}
			}
			return null;
		}
	}
}
