/*
 * Looks for a file by name alone in a fixed series of folders and returns the first full path
 * found, or an empty string. FindFile tries Desktop, Documents and Pictures, then the parent of
 * Pictures with exclusions on, then the shared documents folder, and then every ready drive,
 * stopping at the first hit. DoRecursiveSearch walks depth first and records the hit in
 * _foundFile, which FindFile returns. ExcludeDirectory skips folders only while _checkExcludes is
 * set. All three fields are per-call state, so one instance can't run two searches at once.
 */
using System;
using System.Linq;
using System.IO;

namespace FTM.Shared
{
	public class SearchManager
	{
		/// <summary>
		/// Checked at the start of every recursive call, so setting it true unwinds the whole
		/// search. FindFile never clears it, so it stays set for later calls until a caller resets
		/// it.
		/// </summary>
		public bool CancelSearch { get; set; }

		public string FindFile(string filename)
		{
			// Only the name part is kept, so a path passed in is searched for by name. All three
			// fields are reset so that a previous call's result or exclusion mode doesn't carry
			// over.
			_fileName = Path.GetFileName(filename);
			_foundFile = string.Empty;
			_checkExcludes = false;

			// Does it exist on the desktop?
			var dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
			if (!DoRecursiveSearch(dir))
			{
				// Does it exist in the documents folder?
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
				if (!DoRecursiveSearch(dir))
				{
					// Does it exist in the pictures folder?
					dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
					if (!DoRecursiveSearch(dir))
					{
						// Check our exclusions now and search the parent folder
						_checkExcludes = true;
						// Exclusions turn on only here, so any folder already walked that turns up
						// below this parent is skipped rather than searched twice.
						if (!DoRecursiveSearch(dir.Parent))
						{
							// Check the shared documents folder
							var sharedDir = FileUtils.SharedDocuments();
							// If SharedDocuments returns null, the condition is false and the
							// drive scan below is skipped too.
							if (sharedDir != null && !DoRecursiveSearch(sharedDir))
							{
								// Search ALL drives now!
								foreach (var info in DriveInfo.GetDrives())
								{
									// Drives that report not ready, such as an empty removable
									// drive, are passed over.
									if (info.IsReady)
									{
										if (DoRecursiveSearch(info.RootDirectory)) break;
									}
								}
							}
						}
					}
				}
			}
			return _foundFile;
		}

		private bool DoRecursiveSearch(DirectoryInfo directory)
		{
			// Returns false instead of throwing, so the caller just moves on to the next sibling
			// folder.
			if (CancelSearch || ExcludeDirectory(directory)) return false;

			try
			{
				// A match in this folder is taken before any subfolder is entered.
				if (File.Exists(Path.Combine(directory.FullName, _fileName)))
				{
					// See if we have a directory link
					// don't throw if we don't have read permissions let the file dialog handle that
					try
					{
						// If the folder is a junction, the result path is built on its target
						// instead; if the lookup fails, the junction path is used as it is.
						var targetDir = JunctionLinks.GetTargetDir(directory);
						if (!string.IsNullOrEmpty(targetDir)) directory = new DirectoryInfo(targetDir);
					}
					catch (Exception)
					{
					}
					_foundFile = Path.Combine(directory.FullName, _fileName);
					return true;
				}
				else
				{
					// Errors such as denied access on GetDirectories fall to the outer catch,
					// which makes that whole branch count as not found.
					var dirs = directory.GetDirectories();
					foreach (var dir in dirs)
					{
						if (DoRecursiveSearch(dir)) return true;
					}
				}
			}
			catch (Exception) { }

			return false;
		}

		private bool ExcludeDirectory(DirectoryInfo directory)
		{
			// Perform a case insensitive check
			if (_checkExcludes)
			{
				// Already Checked the Desktop folder
				var dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory));
				// The three folders already searched are excluded only by an exact,
				// case-insensitive match on the full path.
				if (string.Compare(dir.FullName, directory.FullName, StringComparison.CurrentCultureIgnoreCase) == 0) return true;

				// Already Checked the Documents folder
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.Personal));
				if (string.Compare(dir.FullName, directory.FullName, StringComparison.CurrentCultureIgnoreCase) == 0) return true;

				// Already Checked Pictures folder
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.MyPictures));
				if (string.Compare(dir.FullName, directory.FullName, StringComparison.CurrentCultureIgnoreCase) == 0) return true;

				// Checked Program files folders
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
				// Compares only the last name segment, using Contains, so a folder at any depth
				// whose name includes the Program Files folder name is skipped. For example,
				// "Program Files (x86)" also matches this check.
				if (directory.Name.ToLower().Contains(dir.Name.ToLower())) return true;

				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86));
				if (directory.Name.ToLower().Contains(dir.Name.ToLower())) return true;

				// Exclude the common application data directory
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData));
				if (directory.Name.ToLower().Contains(dir.Name.ToLower())) return true;

				// Exclude the user's application data directory, web cache and user cache -- save on searching
				dir = new DirectoryInfo(Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData));
				// Matches by name only, so any folder anywhere whose name equals the name of the
				// ApplicationData parent is skipped, not just the one in the profile.
				if (dir.Parent != null && string.Compare(dir.Parent.Name, directory.Name, StringComparison.CurrentCultureIgnoreCase) == 0)
					return true;

				// Same name-only rule for the parent of the system directory.
				dir = new DirectoryInfo(Environment.SystemDirectory);
				if (dir.Parent != null && string.Compare(dir.Parent.Name, directory.Name, StringComparison.CurrentCultureIgnoreCase) == 0)
					return true;
			}
			return false;
		}

		private string _fileName;
		private string _foundFile;
		private bool _checkExcludes;
	}
}
