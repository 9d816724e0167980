/*
 * Provides static file-system helpers for the application: shared and per-process temp folders
 * under the system temp path, copy, move and delete with retries and attribute handling, path
 * parsing and character cleaning, permission probes, zip extraction, job marker files and darkroom
 * photo backups. Folder properties cache their path on first read and recreate the folder whenever
 * it is missing. The read that first fills TempDirectory names the folder after the process id and
 * starts a background sweep that deletes folders left by processes no longer running. Job markers
 * are empty files in the shared temp folder whose names carry a kind suffix, a process id and a
 * job id, so another instance can find jobs of ended processes. Media and darkroom paths are
 * derived from FtmTreeDataFilePath, which callers set.
 */
namespace FTM.Shared
{
	using System;
	using System.Collections.Generic;
    using System.Diagnostics;
	using System.Globalization;
	using System.IO;
	using System.Linq;
	using System.Security.AccessControl;
	using System.Security.Principal;
	using System.Text;
	using System.Text.RegularExpressions;
	using System.Threading;
	using System.Threading.Tasks;
	using System.Windows;

	using FTM.Shared.AlbumWalk.SerializationModels;
	using FTM.Shared.Utilities;

	using ICSharpCode.SharpZipLib.Zip;

	using Microsoft.Win32;

	using Newtonsoft.Json;

	using ICSharpZip = ICSharpCode.SharpZipLib;
    using System.Runtime.InteropServices;

    public static class FileUtils
	{
		#region constants

		/// <summary>
		/// Name of the JSON entry inside an archive read by ExtractTap; that entry is parsed and
		/// written back from the parsed object rather than copied byte for byte.
		/// </summary>
		public const string AWJsonDataFileName = "Data.json";

		/// <summary>
		/// Subfolder created under the roaming application data folder by FtmApplicationData.
		/// </summary>
		private const string ContentFolderName = "FamilyTreeMaker";
		/// <summary>
		/// Shared temp folder name under the system temp path; per-process folders and job marker
		/// files live inside it.
		/// </summary>
		private const string TempDirName = "FTM";
		/// <summary>
		/// Two-backslash prefix that IsNetworkFile treats as a UNC share without asking for the
		/// drive type.
		/// </summary>
		private const string UncPath = @"\\";

		/// <summary>
		/// Token source for the background temp sweep; its token goes both to Task.Run and into the
		/// sweep loop, which checks it after each folder.
		/// </summary>
		private static CancellationTokenSource _ctTempCleanupTask = new CancellationTokenSource();

		/// <summary>
		/// Characters stripped from a path root; the colon is left out so a drive root such as C:\
		/// survives cleaning.
		/// </summary>
		public static readonly string IllegalCharsForPathRoot;
		/// <summary>
		/// The root set plus the colon, used for the part of a path after its root.
		/// </summary>
		public static readonly string IllegalChars;
		#endregion

		#region Properties

		/// <summary>
		/// Cached shared temp path; the getter still recreates the folder on every read if it was
		/// deleted.
		/// </summary>
		private static string _sharedTempDirectory;
		public static string SystemTempDirectory
		{
			get
			{
				return System.IO.Path.GetTempPath();
			}
		}
		/// <summary>
		/// Resolves to the system temp path plus FTM, built once and created on demand, so callers
		/// can write into it without checking that it exists.
		/// </summary>
		public static string SharedTempDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(_sharedTempDirectory))
				{
					_sharedTempDirectory = System.IO.Path.Combine(SystemTempDirectory, TempDirName);
				}
				if (!Directory.Exists(_sharedTempDirectory))
				{
					Directory.CreateDirectory(_sharedTempDirectory);
				}
				return _sharedTempDirectory;
			}
		}
		private static string _tempDirectory;
		/// <summary>
		/// Per-process temp folder inside the shared one, named by MakeDirectoryFolderName: process
		/// id 4321 gives ...\FTM\_4321_. Only the read that first fills the cache starts the sweep
		/// of folders left by ended processes; later reads just recreate the folder if it is
		/// missing.
		/// </summary>
		public static string TempDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(_tempDirectory))
				{
					// Process is disposable, so the id is read inside a using block.
					using (var currentProcess = Process.GetCurrentProcess())
					{
						var pid = currentProcess.Id;
						_tempDirectory = System.IO.Path.Combine(SharedTempDirectory, MakeDirectoryFolderName(pid));
					}
					RunTempFolderCleanupTask();
				}
				if (!Directory.Exists(_tempDirectory))
				{
					Directory.CreateDirectory(_tempDirectory);
				}
				return _tempDirectory;
			}
		}

		private static string _longTermCacheDirectory;
		private const string LongTermCacheDirectoryName = "LongTermCache";
		/// <summary>
		/// Long-lived cache inside the shared temp folder; its name has no surrounding underscores,
		/// so the sweep's "_*_" pattern never selects it.
		/// </summary>
		public static string LongTermCacheDirectory
		{
			get
			{
				if (string.IsNullOrEmpty(_longTermCacheDirectory))
				{
					_longTermCacheDirectory = System.IO.Path.Combine(SharedTempDirectory, LongTermCacheDirectoryName);
				}
				if (!Directory.Exists(_longTermCacheDirectory))
				{
					Directory.CreateDirectory(_longTermCacheDirectory);
				}
				return _longTermCacheDirectory;
			}
		}

		#region Public Properties

		/// <summary>
		/// Path of the open tree file, set by callers; GetSyncMappingsDbFilePath and the darkroom
		/// paths derive from it, and null or empty means no tree.
		/// </summary>
		public static string FtmTreeDataFilePath { get; set; }
		public static Guid FtmProjectId { get; set; }

		/// <summary>
		/// Recomputed on every read: the roaming application data path plus FamilyTreeMaker,
		/// created first when absent.
		/// </summary>
		public static string FtmApplicationData
		{
			get
			{
				var appDataPath = Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
				var contentPath = Path.Combine(appDataPath, ContentFolderName);
				if (!Directory.Exists(contentPath))
				{
					var appDataDir = new DirectoryInfo(appDataPath);
					contentPath = appDataDir.CreateSubdirectory(ContentFolderName).FullName;
				}
				return contentPath;
			}
		}
		#endregion
		#endregion

		#region Constructors

		/// <summary>
		/// Builds the two character sets once; IllegalChars is derived from the root set so the two
		/// lists differ only by the colon.
		/// </summary>
		static FileUtils()
		{
			IllegalCharsForPathRoot = "\"*|<>?\n\r";
			IllegalChars = IllegalCharsForPathRoot + ":";
		}
		#endregion

		#region Private Methods

		/// <summary>
		/// Returns whether the folder already existed: true when nothing was created, false after
		/// creating it.
		/// </summary>
		private static bool CreateDirectory(string dirName)
		{
			if (!Directory.Exists(dirName))
			{
				Directory.CreateDirectory(dirName);
				return false;
			}

			return true;
		}

		public static string GetShortenedPath(string path, int maxLength)
		{
			return ShortenedPath.Get(path, maxLength);
		}

		/// <summary>
		/// A missing folder counts as empty; otherwise enumeration stops at the first file or
		/// subfolder, so a large folder is not listed in full.
		/// </summary>
		public static bool IsEmpty(DirectoryInfo di)
		{
			if (!di.Exists)
			{
				return true;
			}

			foreach (var _ in di.EnumerateFileSystemInfos())
			{
				return false;
			}

			return true;
		}

		/// <summary>
		/// Swaps the tree file's extension for .sync, so C:\Trees\Smith.ftm gives
		/// C:\Trees\Smith.sync. Only a null argument falls back to FtmTreeDataFilePath; an empty
		/// argument, or an empty fallback, yields null.
		/// </summary>
		public static string GetSyncMappingsDbFilePath(string ftmTreePath = null)
		{
			if (ftmTreePath == null)
			{
				ftmTreePath = FtmTreeDataFilePath;
			}
            if (!string.IsNullOrEmpty(ftmTreePath))
			{
                return Path.ChangeExtension(ftmTreePath, "sync");
            }

			return null;
		}

		public static string GetTempSyncMappingsDbFilePath()
		{
			return string.Empty;
		}

		/// <summary>
		/// Adds Hidden to the existing attributes instead of replacing them; a null, empty or
		/// missing path is ignored.
		/// </summary>
		public static void SetFileToHidden(string filename)
		{
			if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
			{
				File.SetAttributes(filename, File.GetAttributes(filename) | FileAttributes.Hidden);
			}
		}

		/// <summary>
		/// Cuts the name at its last dot and appends " Media", so C:\Trees\Smith.ftm gives
		/// C:\Trees\Smith Media, and a name with no dot just gains the suffix. A dot at index 0 is
		/// not taken as an extension. Null or empty input gives null.
		/// </summary>
		public static string GetMediaDirectory(string filename)
		{
			string mediaDirectory = null;

			if (!string.IsNullOrEmpty(filename))
			{
				var extensionIndex = filename.LastIndexOf(".");
				if (extensionIndex > 0)
				{
					mediaDirectory = filename.Substring(0, extensionIndex) + " Media";
				}
				else
				{
					mediaDirectory = filename + " Media";
				}
			}
			return mediaDirectory;
		}

		public static bool Exists(string filename)
		{
			return !string.IsNullOrEmpty(filename) && File.Exists(filename);
		}

		/// <summary>
		/// Replaces the destination: it is deleted first, with up to three tries on IOException,
		/// and then the source is copied. If the source does not exist, the old destination is
		/// still gone and nothing is copied. The copy's last write time is set to now rather than
		/// kept from the source.
		/// </summary>
		public static void Copy(string source, string destination, bool removeReadOnly = false)
		{
			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentException("Source cannot be null", "source");
			}

			if (string.IsNullOrEmpty(destination))
			{
				throw new ArgumentException("Destination cannot be null", "destination");
			}

			Delete(destination, 3);

			if (File.Exists(source))
			{
				File.Copy(source, destination);

				// ReadOnly is copied along with the file, so it is cleared here on request; other
				// attributes stay as copied.
				if (removeReadOnly)
				{
					var attributes = File.GetAttributes(destination);

					if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
						File.SetAttributes(destination, attributes);
					}
				}

				File.SetLastWriteTime(destination, DateTime.Now);          
			}
		}

		/// <summary>
		/// Clears the given flags with a bitwise AND of their complement; flags that were not set
		/// stay unchanged.
		/// </summary>
		static FileAttributes RemoveAttribute(FileAttributes attributes, FileAttributes attributesToRemove)
		{
			return attributes & ~attributesToRemove;
		}
		/// <summary>
		/// Deletes any file at the destination and then renames; a missing source does nothing
		/// after that delete.
		/// </summary>
		public static void Move(string source, string destination)
		{
			if (string.IsNullOrEmpty(source))
			{
				throw new ArgumentException("Source cannot be null", "source");
			}

			if (string.IsNullOrEmpty(destination))
			{
				throw new ArgumentException("Destination cannot be null", "destination");
			}

			// Would be weird is someone planned to rename file changing arguments case only.
			// Also if files are equal on case insensitive file system moving is not required at all.
			if (!source.ToLower().Equals(destination.ToLower()))
			{
				Delete(destination);

				if (File.Exists(source))
				{
					File.Move(source, destination);
				}
			}
		}

		/// <summary>
		/// Single attempt: an IOException is swallowed with no retry.
		/// </summary>
		public static void Delete(string filename)
		{
			Delete(filename, 1);
		}

		/// <summary>
		/// Clears ReadOnly first because FileInfo.Delete refuses read-only files. Each IOException
		/// uses one retry after yielding; any other exception ends the loop silently, as does a
		/// successful delete. With retryCount 3 and a file locked through all attempts, the method
		/// returns after three failures without throwing. A retryCount of zero or less makes no
		/// attempt. A null or empty name throws ArgumentException.
		/// </summary>
		public static void Delete(string filename, int retryCount)
		{
			if (string.IsNullOrEmpty(filename))
			{
				throw new ArgumentException("File name cannot be null", "filename");
			}

			var fileInfo = new FileInfo(filename);

			if (fileInfo.Exists)
			{
				fileInfo.Attributes &= ~FileAttributes.ReadOnly;

				var retry = 0;

				while (retry < retryCount)
				{
					try
					{
						fileInfo.Delete();
					}
					catch (IOException)
					{
						// Sleep(0) gives up the rest of the time slice, so another thread holding
						// the file can run before the next try.
						Thread.Sleep(0);
						retry++;
						continue;
					}
					catch (Exception)
					{
						// Just skip. In case of any issue, we cannot remove file manually and it will removed on database reset anyway.
					}

					break;
				}
			}
		}

		/// <summary>
		/// Equal only when both files exist and have the same length and bytes; identical path
		/// strings return true without reading. Any failure to open or read, such as a file locked
		/// by another process, gives false.
		/// </summary>
		public static bool FileCompare(string path1, string path2)
		{
			if (!File.Exists(path1) || !File.Exists(path2))
			{
				return false;
			}

			if (path1 == path2)
			{
				return true;
			}
			int file1byte;
			int file2byte;
			try
			{
				using (var fileStream1 = new FileStream(path1, FileMode.Open))
				{
					using (var fileStream2 = new FileStream(path2, FileMode.Open))
					{
						// Different lengths decide the answer without reading any bytes.
						if (fileStream1.Length != fileStream2.Length)
						{
							return false;
						}
						// Read and compare a byte from each file until either a
						// non - matching set of bytes is found or the end of
						// file1 is reached.
						do
						{
							// Read one byte from each file.
							file1byte = fileStream1.ReadByte();
							file2byte = fileStream2.ReadByte();
						}
						while ((file1byte == file2byte) && (file1byte != -1));
						fileStream2.Close();
					}
					fileStream1.Close();
				}
			}
			catch
			{
				return false;
			}

			// Return the success of the comparison. "file1byte" is
			// equal to "file2byte" at this point only if the files are
			// the same.
			return ((file1byte - file2byte) == 0);
		}

		/// <summary>
		/// Deletes files matching the pattern in the top folder only and returns how many were
		/// removed. Empty arguments give -1; any exception, such as a missing folder or a locked
		/// file, stops the loop and returns the count reached so far.
		/// </summary>
		public static int DeleteFiles(string dir, string fileSearchPattern)
		{
			if (string.IsNullOrEmpty(dir) || string.IsNullOrEmpty(fileSearchPattern))
			{
				return -1;
			}
			int count = 0;
			try
			{
				var dirInfo = new DirectoryInfo(dir);
				if (dirInfo != null)
				{
					FileInfo[] listFiles = dirInfo.GetFiles(fileSearchPattern, SearchOption.TopDirectoryOnly);
					if (listFiles != null && listFiles.Length > 0)
					{
						foreach (var fileInfo in listFiles)
						{
							fileInfo.Delete();
							count++;
						}
					}
				}
			}
			catch
			{
			}

			return count;
		}

		/// <summary>
		/// A path with an extension must be an existing file; a path without one, or any path when
		/// checkExtension is false, must be an existing directory. Anything that passes is handed
		/// to Process.Start.
		/// </summary>
		public static void Open(string filename, bool checkExtension = true)
		{
			if (string.IsNullOrEmpty(filename))
			{
				throw new ArgumentException("File name cannot be null", "filename");
			}

			// NOTE: For *.aw2 file it's still file (written before date of AWalk), therefore "Path.HasExtension" is not working
			if (checkExtension && !string.IsNullOrEmpty(Path.GetExtension(filename)))
	        {
		        if (!File.Exists(filename))
		        {
			        throw new FileNotFoundException("File not found", filename);
		        }
	        }
	        else
	        {
				// NOTE: Apparently Path.HasExtension works fine for directories only. Therefore the directory case
				if (!Directory.Exists(filename))
				{
					throw new FileNotFoundException("Directory not found", filename);
				}
			}

			Process.Start(filename);
		}

		/// <summary>
		/// Builds a path only: nothing is created except the temp folder itself, which the
		/// TempDirectory or SharedTempDirectory getter makes. Characters invalid in file names are
		/// removed and a dot is added to the extension if missing, so ("re:port", "txt") gives
		/// ...\report.txt. An existing file with that name is not checked for.
		/// </summary>
		public static string CreateTempFile(string fileName, string fileExtension, bool useSharedTempFolder = false)
		{
			var name = fileName;
			var extension = fileExtension;
			var resultFile = string.Empty;

			if (!extension.StartsWith("."))
			{
				extension = "." + extension;
			}

			var invalids = Path.GetInvalidFileNameChars();

			foreach (var c in invalids)
			{
				name = name.Replace(c.ToString(), string.Empty);
			}

			return Path.Combine(useSharedTempFolder ? SharedTempDirectory : TempDirectory, string.Format("{0}{1}", name, extension));
		}

		/// <summary>
		/// Returns a new folder path named by a GUID in "N" form, 32 hex digits without hyphens;
		/// the folder is not created.
		/// </summary>
		public static string CreateTempDirrectoryName(bool useSharedTempFolder = false)
		{
			return Path.Combine(useSharedTempFolder ? SharedTempDirectory : TempDirectory, Guid.NewGuid().ToString("N"));
		}

		/// <summary>
		/// Cleans the prefix as CreateTempFile does, then tries names of the form prefix_NNN.ext,
		/// advancing fileId after each try until a name is free. With prefix img, extension png and
		/// fileId 7, if img_007.png exists it returns img_008.png and leaves fileId at 9, so the
		/// next call starts after the name returned. Ids above 999 just print more digits.
		/// </summary>
		public static string CreateNextTempFile(string namePrefix, string fileExtension, ref int fileId, bool useSharedTempFolder = false)
		{
			var name = namePrefix;
			var extension = fileExtension;
			var filename = string.Empty;

			if (!extension.StartsWith("."))
			{
				extension = "." + extension;
			}

			var invalids = Path.GetInvalidFileNameChars();

			foreach (var c in invalids)
			{
				name = name.Replace(c.ToString(), string.Empty);
			}

			do
			{
				filename = Path.Combine(
					useSharedTempFolder ? SharedTempDirectory : TempDirectory,
					string.Format("{0}_{1:000}{2}", name, fileId++, extension));
			}
			while (File.Exists(filename));

			return filename;
		}

		/// <summary>
		/// Writes the bytes under the chosen name; File.OpenWrite creates the file because that
		/// name did not exist when checked.
		/// </summary>
		public static string CreateNextTempFile(string namePrefix, string fileExtension, ref int fileId, byte[] fileContent, bool useSharedTempFolder = false)
		{
			var file = CreateNextTempFile(namePrefix, fileExtension, ref fileId, useSharedTempFolder);

			using (var writeStream = File.OpenWrite(file))
			{
				writeStream.Write(fileContent, 0, fileContent.Length);
			}

			return file;
		}

		/// <summary>
		/// Like CreateTempDirrectoryName but always under the per-process folder and with a
		/// hyphenated "D" GUID; the folder is created only when asked.
		/// </summary>
		public static string GetNextTempDir(bool create)
		{
			var nextDir = Path.Combine(TempDirectory, Guid.NewGuid().ToString("D"));

			if (create)
			{
				Directory.CreateDirectory(nextDir);
			}

			return nextDir;
		}

		/// <summary>
		/// Deletes the top-level files of the per-process folder with one attempt each, then the
		/// folder with a non-recursive Directory.Delete, which throws if subfolders or undeleted
		/// files remain. A later read of TempDirectory recreates the folder.
		/// </summary>
		public static void CleanupTempFiles()
		{
			var files = Directory.GetFiles(TempDirectory);

			foreach (var file in files)
			{
				Delete(file);
			}

			Directory.Delete(TempDirectory);
		}

		/// <summary>
		/// Throws for an empty or missing path. A path starting with two backslashes is network;
		/// otherwise the drive type of its root decides, so a mapped network drive letter also
		/// counts.
		/// </summary>
		public static bool IsNetworkFile(string filename)
		{
			if (string.IsNullOrEmpty(filename))
			{
				throw new ArgumentException("File name cannot be null", "filename");
			}

			if (!File.Exists(filename))
			{
				throw new FileNotFoundException("File not found", filename);
			}

			if (filename.Substring(0, 2).Equals(UncPath))
			{
				return true;
			}

			DriveInfo driveInfo = new DriveInfo(Directory.GetDirectoryRoot(filename));
			return driveInfo.DriveType == DriveType.Network;
		}

		public static bool IsUNCPath(string filePath)
		{
			// Relies on Uri parsing, so only absolute paths that Uri recognises as UNC, such as
			// \\server\share\file, count; relative and drive-letter paths give false.
			return Uri.TryCreate(filePath, UriKind.Absolute, out Uri uri) && uri.IsUnc;
		}

		/// <summary>
		/// UNC paths get one extra leading backslash, so \\server\share\t.ftm becomes
		/// \\\server\share\t.ftm; other paths are returned unchanged.
		/// </summary>
		public static string PrepareDataSourceFilePath(string filePath)
		{
			if (IsUNCPath(filePath))
			{
				return @"\" + filePath;
			}
			return filePath;
		}

		/// <summary>
		/// Checks explicit and inherited access rules whose identity is the current user's SID or
		/// one of its groups. allowed becomes true when a matching Allow rule covers any requested
		/// right, and a matching Deny rule covering any of them makes the result false. A missing
		/// file or missing security data gives false; NotSupportedException gives true.
		/// </summary>
		public static bool HasPermissionOnFile(string path, params FileSystemRights[] rights)
		{
			try
			{
				bool allowed = false;
				bool denied = false;

				if (!File.Exists(path))
				{
					return false;
				}

				FileSecurity fileSecurity = File.GetAccessControl(path);

				if (fileSecurity == null)
				{
					return false;
				}

				var accessRules = fileSecurity.GetAccessRules(true, true, typeof(SecurityIdentifier));

				if (accessRules == null)
				{
					return false;
				}

				WindowsIdentity windowsIdentity = WindowsIdentity.GetCurrent();
				string windowsUserId = windowsIdentity.User.Value;

				foreach (var right in rights)
				{
					foreach (FileSystemAccessRule fileSystemAccessRule in accessRules)
					{
						if (fileSystemAccessRule.IdentityReference.ToString() == windowsUserId || windowsIdentity.Groups.Contains(fileSystemAccessRule.IdentityReference))
						{
							if ((fileSystemAccessRule.FileSystemRights & right) == right)
							{
								if (fileSystemAccessRule.AccessControlType == AccessControlType.Allow)
								{
									allowed = true;
								}
								else if (fileSystemAccessRule.AccessControlType == AccessControlType.Deny)
								{
									denied = true;
								}
							}
						}
					}
				}

				return allowed && !denied;
			}
			catch (NotSupportedException)
			{
				return true;
			}
		}

		public static bool HasWritePermissionOnFile(string path)
		{
			return HasPermissionOnFile(path, FileSystemRights.Write);
		}

		/// <summary>
		/// Used as a probe: the file is opened and closed at once, and a failed open throws to the
		/// caller.
		/// </summary>
		public static void TryOpenFile(string filePath, FileAccess fa, FileShare fs)
		{
			FileStream fs2 = null;
			try
			{
				fs2 = File.Open(filePath, FileMode.Open, fa, fs);
			}
			finally
			{
				if (fs2 != null)
				{
					fs2.Close();
				}
			}
		}

		/// <summary>
		/// Network files skip the access-rule check and go straight to the open probe; local files
		/// must first pass HasWritePermissionOnFile. The probe asks for read/write access while
		/// letting others only read, so a file another process has open for writing fails it. Any
		/// exception, including a missing file, gives false.
		/// </summary>
		public static bool CanWriteToFile(string filePath)
		{
			try
			{
				if (IsNetworkFile(filePath) || HasWritePermissionOnFile(filePath))
				{
					TryOpenFile(filePath, FileAccess.ReadWrite, FileShare.Read);
					return true;
				}
			}
			catch
			{
				return false;
			}

			return false;
		}

		/// <summary>
		/// Gets file name
		/// </summary>
		/// <param name="path">A path containing file name</param>
		/// <returns>File name without path</returns>
		public static string GetFileName(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				return string.Empty;
			}
			string fileName = string.Empty;
			int length = path.Length;

			// Scans from the end for a directory or volume separator and returns what follows it:
			// C:\a\b.txt gives b.txt, C:b.txt gives b.txt, and a path ending in a separator gives
			// an empty string. With no separator the whole input is returned.
			for (int i = length; --i >= 0;)
			{
				char ch = path[i];
				if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar
					|| ch == Path.VolumeSeparatorChar)
				{
					return path.Substring(i + 1, length - i - 1);
				}
			}

			return path;
		}

		/// <summary>
		/// Gets file name without extension
		/// </summary>
		/// <param name="path">A path containing file name</param>
		/// <returns>File name without path and extension</returns>
		public static string GetFileNameWithoutExtension(string path)
		{
			path = GetFileName(path);
			if (string.IsNullOrWhiteSpace(path))
			{
				return string.Empty;
			}

			int lastDotIndex;
			// Cuts at the last dot of the bare name only, so archive.tar.gz gives archive.tar and
			// a dot in a folder name is ignored; a leading-dot name such as .config gives an empty
			// string.
			return (lastDotIndex = path.LastIndexOf('.')) == -1 ? path : path.Substring(0, lastDotIndex);
		}

		/// <summary>
		/// Flags the quote, angle brackets, pipe and control characters below 32; a null path
		/// throws NullReferenceException.
		/// </summary>
		public static bool HasInvalidPathChars(string path)
		{
			for (int i = 0; i < path.Length; i++)
			{
				//  cannot be used as filenames
				int character = (int)path[i];
				if (character == '"' || character == '<' || character == '>' ||
					 character == '|' || character < 32)
				{
					return true;
				}
			}
			return false;
		}

		/// <summary>
		/// Strips illegal characters while keeping the colon only in the root: C:\my"file?.txt
		/// becomes C:\myfile.txt, while a relative a:b.txt becomes ab.txt. An ArgumentException
		/// from IsPathRooted is treated as not rooted, so the whole string is cleaned with the
		/// stricter set.
		/// </summary>
		public static string GetValidatedFilePath(string filename)
		{
			bool fileNameIsPathRooted = false;

			try
			{
				fileNameIsPathRooted = Path.IsPathRooted(filename);
			}
			catch (ArgumentException)
			{
			}

			if (!fileNameIsPathRooted)
			{
				return GetValidatedFilePath(filename, IllegalChars);
			}

			string root = Path.GetPathRoot(filename);
			string rootRemovedPath = filename.Substring(root.Length);
			return Path.Combine(GetValidatedFilePath(root, IllegalCharsForPathRoot), GetValidatedFilePath(rootRemovedPath, IllegalChars));
		}

		public static string GetValidatedFilePath(string filename, string illegalChars)
		{
			if (filename.IndexOfAny(illegalChars.ToCharArray()) != -1)
			{
				// The characters are placed in a regex character class and every match is removed;
				// the IndexOfAny test skips the regex when nothing needs removing.
				filename = Regex.Replace(filename, "([" + illegalChars + "])", "");
			}
			return filename;
		}

		/// <summary>
		/// Returns a FileInfo only for an existing file; a missing file, or a path FileInfo
		/// rejects, gives null.
		/// </summary>
		public static FileInfo FilePathToFileUrl(string filePath)
		{
			try
			{
				FileInfo fileInfo = new FileInfo(filePath);
				if (fileInfo.Exists)
				{
					return fileInfo;
				}
			}
			catch
			{
			}

			return null;
		}

		/// <summary>
		/// Scans from the end and stops at the first dot or separator: x.tar.gz gives .gz with its
		/// dot, a trailing dot gives empty, and a.b\c gives empty because the separator is met
		/// before the dot.
		/// </summary>
		public static string GetExtension(string path)
		{
			if (string.IsNullOrWhiteSpace(path))
			{
				return string.Empty;
			}
			int length = path.Length;

			for (int i = length; --i >= 0;)
			{
				char ch = path[i];
				if (ch == '.')
				{
					if (i != length - 1)
					{
						return path.Substring(i, length - i);
					}

					return string.Empty;
				}

				if (ch == Path.DirectorySeparatorChar || ch == Path.AltDirectorySeparatorChar
					|| ch == Path.VolumeSeparatorChar)
				{
					break;
				}
			}

			return string.Empty;
		}

		/// <summary>
		/// Replaces every occurrence line by line, so a match spanning a line break is not found.
		/// The new content is built in memory first because the source is still open for reading.
		/// WriteLine uses the writer's newline, so line breaks become Environment.NewLine and the
		/// last line gains one. An empty source leaves the file untouched.
		/// </summary>
		public static void ReplaceText(string srcFilePath, int bufferSize, Encoding encoding, string oldValue, string newValue)
		{
			using (var ms = new MemoryStream())
			{
				using (var sr = new StreamReader(srcFilePath, encoding))
				using (StreamWriter sw = new StreamWriter(ms, encoding, bufferSize, true))
				{
					string line;
					while ((line = sr.ReadLine()) != null)
					{
						sw.WriteLine(line.Replace(oldValue, newValue));
					}
				}

				if (ms.Length > 0)
				{
					ms.Position = 0;
					using (var writeStream = File.Create(srcFilePath))
					{
						ms.CopyTo(writeStream);
					}
				}
			}
		}

		/// <summary>
		/// async void runs the sweep on a thread-pool thread and swallows any failure, so a read of
		/// TempDirectory neither waits for cleanup nor fails from it.
		/// </summary>
		private static async void RunTempFolderCleanupTask()
		{
			try
			{
				await Task.Run(() =>
				{
					TempDirectoryCleanup(SharedTempDirectory, _ctTempCleanupTask.Token);
				}, _ctTempCleanupTask.Token);
			}
			catch(Exception ex)
			{
			}
		}

		/// <summary>
		/// Wraps the id in the decorator on both sides with invariant digits: 4321 becomes _4321_,
		/// which the sweep's "_*_" pattern matches.
		/// </summary>
		private static string MakeDirectoryFolderName(int processId)
		{
			return string.Format("{0}{1}{0}", TempDirDecorator, processId.ToString(CultureInfo.InvariantCulture));
		}

		private const char TempDirDecorator = '_';
		/// <summary>
		/// Trims the underscores and parses the rest; a name like _abc_ throws FormatException,
		/// which the sweep's per-folder catch absorbs.
		/// </summary>
		private static int ParseTempDirectoryName(string tempFolderName)
		{
			return int.Parse(tempFolderName.Trim(TempDirDecorator));
		}

		/// <summary>
		/// Ids of every process with the current process's name, the current one included; each
		/// Process object is disposed after its id is read.
		/// </summary>
		public static HashSet<int> GetActiveFTMProcesses()
		{
			HashSet<int> result = new HashSet<int>();

			var pname = Process.GetCurrentProcess().ProcessName;
			var processes = Process.GetProcessesByName(pname);

			foreach (Process ftmEx in processes)
			{
				result.Add(ftmEx.Id);
				ftmEx.Dispose();
			}
			return result;
		}

		/// <summary>
		/// With the current id removed, GetUncleanedJobsID also reports the current process's own
		/// markers.
		/// </summary>
		public static HashSet<int> GetActiveFTMProcessesExceptCurrent()
		{
			HashSet<int> result = GetActiveFTMProcesses();
			result.Remove(Process.GetCurrentProcess().Id);
			return result;
		}

		/// <summary>
		/// Recursively deletes each _pid_ folder in the shared temp folder whose id is not a
		/// running process of the same name. A failure on one folder is ignored so the rest are
		/// still tried; cancellation is checked after each folder and ends the sweep quietly.
		/// </summary>
		private static void TempDirectoryCleanup(string sharedTempFolder, CancellationToken ct)
		{
			try
			{

				HashSet<int> processes = GetActiveFTMProcesses();
				string[] dirs = Directory.GetDirectories(sharedTempFolder, string.Format("{0}*{0}", TempDirDecorator));
				foreach (var dir in dirs)
				{
					try
					{
						var dirName = Path.GetFileName(dir);
						if (string.IsNullOrWhiteSpace(dirName)) continue;

						var pid = ParseTempDirectoryName(dirName);
						if (!processes.Contains(pid) && Directory.Exists(dir)) Directory.Delete(dir, true);
					}
					catch { }

					ct.ThrowIfCancellationRequested();
				}
			}
			catch(OperationCanceledException)
			{
			}
			catch (Exception ex)
			{
			}
		}

		#endregion

		#region Public Methods

		//we'll use this folder for extracting Awalk resources.
		public static string AwalkResourcesPath
		{
			get
			{
				// Lives under the per-process folder, so the sweep removes it after the process
				// ends; the subfolder itself is not created here.
				return Path.Combine(TempDirectory, "AwalkResources");
			}
		}

		/// <summary>
		/// Adds a trailing separator before the prefix test so that C:\dest does not accept
		/// C:\destination\x; the comparison ignores case. An empty folder means the current
		/// directory.
		/// </summary>
		private static bool IsPathInsideFolder(string fullPath, string folder)
		{
			var baseFull = Path.GetFullPath(string.IsNullOrEmpty(folder) ? "." : folder);
			if (!baseFull.EndsWith(Path.DirectorySeparatorChar.ToString()) && !baseFull.EndsWith(Path.AltDirectorySeparatorChar.ToString()))
			{
				baseFull += Path.DirectorySeparatorChar;
			}
			return fullPath.StartsWith(baseFull, StringComparison.OrdinalIgnoreCase);
		}

		/// <summary>
		/// Extracts a zip archive in two passes. The first parses the Data.json entry into an
		/// AWStory and records a new GUID for each audio entry's base name. The second writes every
		/// file entry under destinationPath, writes Data.json from the re-serialized object and
		/// renames entries whose base name is a key in nameReplacements. Any failure except a
		/// too-long path gives false; a too-long path skips only that entry. Files already written
		/// stay on disk.
		/// </summary>
		public static bool ExtractTap(string tapFilePath, string destinationPath)
		{
			ZipFile zipFile = null;
			AWStory dataFile = null;
			try
			{
				zipFile = new ZipFile(File.OpenRead(tapFilePath));
				Dictionary<string, string> audioNameReplacements = new Dictionary<string, string>();
				Dictionary<string, string> nameReplacements = new Dictionary<string, string>();

				foreach (ZipEntry zipEntry in zipFile)
				{
					if (zipEntry?.Name == AWJsonDataFileName)
					{
						string contents;
						using (var zipStream = zipFile.GetInputStream(zipEntry))
						using (var reader = new StreamReader(zipStream))
						{
							contents = reader.ReadToEnd();
						}
						dataFile = JsonConvert.DeserializeObject<AWStory>(contents);
					}
					else if (ImageUtils.IsAwalkAudio(zipEntry?.Name, false))
					{
						var extractedAudioGuid = Path.GetFileNameWithoutExtension(zipEntry?.Name);
						if (extractedAudioGuid != null) audioNameReplacements[extractedAudioGuid] = Guid.NewGuid().ToString();
					}
				}

				foreach (ZipEntry zipEntry in zipFile)
				{
					if (zipEntry?.IsFile == true)
					{
						string fileName = zipEntry.Name;
						var extractingGuid = Path.GetFileNameWithoutExtension(fileName);
						if (extractingGuid != null && nameReplacements.ContainsKey(extractingGuid))
						{
							fileName = zipEntry.Name.Replace(extractingGuid, nameReplacements[extractingGuid]);
						}
						byte[] buffer = new byte[4096];
						Stream inputStream;
						if (zipEntry.Name == AWJsonDataFileName)
						{
							var updatedJsonFileContent = JsonConvert.SerializeObject(dataFile);
							inputStream = new MemoryStream(System.Text.Encoding.UTF8.GetBytes(updatedJsonFileContent));
						}
						else
						{
							inputStream = zipFile.GetInputStream(zipEntry);
						}

						try
						{
							string entryFileName = Path.Combine(destinationPath, fileName);
							// An entry whose resolved path falls outside destinationPath, such as
							// one named ..\x.txt, is skipped.
							if (!IsPathInsideFolder(Path.GetFullPath(entryFileName), destinationPath))
							{
								continue;
							}
							string directoryName = Path.GetDirectoryName(entryFileName);
							if (!string.IsNullOrEmpty(directoryName))
							{
								Directory.CreateDirectory(directoryName);
							}

							using (var outputFileStream = File.Create(entryFileName))
							{
								ICSharpZip.Core.StreamUtils.Copy(inputStream, outputFileStream, buffer);
							}
						}
						catch (PathTooLongException)
						{
						}
					}
				}
			}
			catch (Exception e)
			{
				return false;
			}
			finally
			{
				if (zipFile != null)
				{
					// IsStreamOwner makes Close also close the FileStream opened by File.OpenRead.
					zipFile.IsStreamOwner = true;
					zipFile.Close();
				}
			}

			return true;
		}

        /// <summary>
        /// Marks a running job by creating an empty file named
        /// JOBID&lt;suffix&gt;.&lt;pid&gt;.&lt;jobID&gt; in the shared temp folder, such as
        /// JOBIDDL.4321.abc for a download. An empty jobID does nothing and failures are ignored.
        /// </summary>
        public static void SetJobID(string jobID, bool isMedia, bool isDownload = true)
        {
            if (string.IsNullOrEmpty(jobID)) return;
			try
			{
				using (var currentProcess = Process.GetCurrentProcess())
				{
					var pid = currentProcess.Id;
					File.Create(Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, isDownload)}.{pid}.{jobID}")).Dispose();
				}
			}
			catch
			{
			}
        }

        /// <summary>
        /// Deletes the marker that SetJobID made for the same arguments; a missing marker or any
        /// error is ignored.
        /// </summary>
        public static void RemoveJobID(string jobID, bool isMedia, bool isDownload = true)
        {
            if (string.IsNullOrEmpty(jobID)) return;
			try
			{
				using (var currentProcess = Process.GetCurrentProcess())
				{
					var pid = currentProcess.Id;
					var fn = Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, isDownload)}.{pid}.{jobID}");
					if (File.Exists(fn)) File.Delete(fn);
				}
			}
			catch
			{
			}
		}

		/// <summary>
		/// Collects markers of this kind whose process id is not another running instance, keyed by
		/// job id with the file path as value. A name must split on dots into exactly three parts,
		/// so a job id containing a dot is skipped; for a repeated job id the first file found is
		/// kept.
		/// </summary>
		public static Dictionary<string, string> GetUncleanedJobsID(bool isMedia, bool isDownload = true)
        {
			var uncleanJobs = new Dictionary<string, string>();
			var processes = GetActiveFTMProcessesExceptCurrent();
			var jobMask = "JOBID" + GetJobSuffix(isMedia, isDownload);
			foreach (var file in Directory.GetFiles(SharedTempDirectory, jobMask + ".*"))
			{
				var nameSplitted = Path.GetFileName(file).Split('.');
				if (nameSplitted?.Length == 3
					&& Path.GetFileNameWithoutExtension(nameSplitted[0]).ToUpper().Equals(jobMask)
					&& int.TryParse(nameSplitted[1], out var pid)
					&& !processes.Contains(pid)
					&& !uncleanJobs.ContainsKey(nameSplitted[2]))
				{
					uncleanJobs.Add(nameSplitted[2], file);
				}
			}

			return uncleanJobs;
        }
		/// <summary>
		/// Removes a marker path returned by GetUncleanedJobsID, ignoring errors.
		/// </summary>
		public static void RemoveUncleanedJobID(string fileToRemove)
		{
			if (string.IsNullOrEmpty(fileToRemove)) return;
			try
			{
				if (File.Exists(fileToRemove)) File.Delete(fileToRemove);
			}
			catch
			{
			}
		}
		/// <summary>
		/// Media jobs use M whatever isDownload says; other jobs use UL for uploads and DL for
		/// downloads.
		/// </summary>
		private static string GetJobSuffix(bool isMedia, bool isDownload)
		{
			if(isMedia)
			{
				return "M";
			}

			if(!isDownload)
			{
				return "UL";
			}
			
			return "DL";
		}

        /// <summary>
        /// Stores the error text inside this process's existing marker; if the marker is absent
        /// nothing is written, so SetJobID must come first.
        /// </summary>
        public static void SetUncleanedJobError(string jobID, bool isMedia, string error, bool isDownload = true)
        {
            if (string.IsNullOrEmpty(jobID) || string.IsNullOrEmpty(error)) return;
			try
			{
			using (var currentProcess = Process.GetCurrentProcess())
			{
				var pid = currentProcess.Id;
				var IDfn = Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, isDownload)}.{pid}.{jobID}");
				if (File.Exists(IDfn)) File.WriteAllText(IDfn, error);
			}
			}
			catch
			{
			}
        }
		/// <summary>
		/// Reads the text stored by SetUncleanedJobError for this process. A null isDownload tries
		/// the download name first and then the upload name; for media both give the same M name.
		/// Null means an empty job id, no marker or a read failure; an empty marker gives an empty
		/// string.
		/// </summary>
		public static string GetUncleanedJobError(string jobID, bool isMedia, bool?isDownload=true)
		{
			if (string.IsNullOrEmpty(jobID)) return null;
			string result = null;
			try
			{
                using (var currentProcess = Process.GetCurrentProcess())
                {
                    var pid = currentProcess.Id;

					string fn = null;
					if (isDownload != null)
					{
						fn = Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, isDownload.Value)}.{pid}.{jobID}");
					}
					else
                    {
                        fn = Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, true)}.{pid}.{jobID}");
						if(!File.Exists(fn))
						fn = Path.Combine(SharedTempDirectory, $"JOBID{GetJobSuffix(isMedia, false)}.{pid}.{jobID}");
                    }
                    if (File.Exists(fn)) result = File.ReadAllText(fn);
				}
			}
			catch
			{
			}

			return result;
		}

        public static bool IsMediaInMediaFolder(string fileName)
        {
            // A stored path starting with ~\ is relative to the tree's media folder.
            return fileName?.StartsWith(@"~\", StringComparison.Ordinal) ?? false;
        }

        public static bool IsMediaInMediaFolder(this string fileName, string baseMediaFolder)
        {
			// Also accepts paths under baseMediaFolder, ignoring case; an empty base folder gives
			// false even for a ~\ path.
			if(string.IsNullOrEmpty(baseMediaFolder)) return false;
            return (fileName?.StartsWith(@"~\", StringComparison.Ordinal) == true) || (fileName?.StartsWith(baseMediaFolder, StringComparison.OrdinalIgnoreCase) ?? false);
        }

		public static string GetMediaFullPath(string mediaDirectory, string fileName)
		{
			// Expects a ~\ name: the first two characters are dropped, the rest is cleaned and
			// joined to the folder, so (C:\Trees\Smith Media, ~\photo.jpg) gives C:\Trees\Smith
			// Media\photo.jpg. An empty folder gives null.
			if (string.IsNullOrEmpty(mediaDirectory)) return null;

			return Path.Combine(mediaDirectory, GetValidatedFilePath(fileName.Substring(@"~\".Length)));
		}

		private const string DarkroomBackupDirectoryName = "Darkroom Backup";

		/// <summary>
		/// Originals of photos changed in the darkroom are kept in a subfolder of the open tree's
		/// media folder (of the application data folder when no tree is open), so they travel
		/// with the tree's media.
		/// </summary>
		public static string DarkroomBackupDirectory
		{
			get
			{
				// GetMediaDirectory gives null when FtmTreeDataFilePath is null or empty, which
				// selects the application data fallback.
				return Path.Combine(GetMediaDirectory(FtmTreeDataFilePath) ?? FtmApplicationData, DarkroomBackupDirectoryName);
			}
		}

		/// <summary>
		/// A backup is found by the photo's file name alone, so a stored "~\a.jpg" and its expanded
		/// path name the same backup. Gives null when the photo has no backup.
		/// </summary>
		public static string GetDarkroomBackupPhotoPath(string filePath)
		{
			var backupPath = GetDarkroomBackupFilePath(filePath);
			return Exists(backupPath) ? backupPath : null;
		}

		public static bool DarkroomBackupPhotoExists(string filePath)
		{
			return GetDarkroomBackupPhotoPath(filePath) != null;
		}

		/// <summary>
		/// Copies the photo as it is now over any earlier backup.
		/// </summary>
		public static void BackupDarkroomPhoto(string filePath)
		{
			// Copy deletes the earlier backup first and clears ReadOnly on the new one, so a
			// repeated backup replaces the old one.
			var backupPath = GetDarkroomBackupFilePath(filePath);
			if (backupPath == null)
				return;
			// Creates the backup folder on first use.
			CreateDirectory(DarkroomBackupDirectory);
			Copy(filePath, backupPath, true);
		}

		/// <summary>
		/// With ignoreErrors false a failed delete throws.
		/// </summary>
		public static void DeleteDarkroomPhotoBackup(string filePath, bool ignoreErrors)
		{
			var backupPath = GetDarkroomBackupPhotoPath(filePath);
			if (backupPath == null)
				return;
			try
			{
				// Resetting attributes to Normal clears ReadOnly and Hidden so the delete is not
				// refused because of them.
				File.SetAttributes(backupPath, FileAttributes.Normal);
				File.Delete(backupPath);
			}
			catch
			{
				if (!ignoreErrors)
					throw;
			}
		}

		private static string GetDarkroomBackupFilePath(string filePath)
		{
			// Backups are keyed by bare file name, so C:\x\a.jpg and D:\y\a.jpg share one backup
			// path; an empty name gives null.
			var fileName = GetFileName(filePath);
			return string.IsNullOrEmpty(fileName) ? null : Path.Combine(DarkroomBackupDirectory, fileName);
		}

        public static string GetMediaPathInMediaFolder(string fileName)
        {
            // Turns any path into the media-folder form: C:\Pics\a.jpg becomes ~\a.jpg.
            return @"~\" + GetFileName(fileName);
        }

        public static void CopyWithTimeAttributes(string sourceFileName, string destinationFilename)
		{
			// File.Copy here does not overwrite, so an existing destination throws. If copying the
			// creation, write and access times then fails, the new copy is deleted and the
			// original exception is rethrown, so the caller does not keep a copy with wrong times.
			File.Copy(sourceFileName, destinationFilename);
			try
			{
				FileInfo sourceInfo = new FileInfo(sourceFileName);
				FileInfo destinationInfo = new FileInfo(destinationFilename);

				destinationInfo.CreationTime = sourceInfo.CreationTime;
				destinationInfo.LastWriteTime = sourceInfo.LastWriteTime;
				destinationInfo.LastAccessTime = sourceInfo.LastAccessTime;
			}
			catch
			{
				try
				{
					// Delete damaged destination file
					if (File.Exists(destinationFilename)) File.Delete(destinationFilename);
				}
				catch { }
				throw;
			}
		}
        /// <summary>
        /// Reads the all-users pictures folder from the Explorer Shell Folders key under HKLM and
        /// returns its parent folder; null when the key or value is missing.
        /// </summary>
        public static DirectoryInfo SharedDocuments()
        {
            DirectoryInfo sharedDoc = null;
            RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\Microsoft\Windows\CurrentVersion\Explorer\Shell Folders");
            using (key)
            {
                if (key != null)
                {
                    // Registry.GetValue takes a full key name, which key.Name supplies with the
                    // hive included.
                    if (Registry.GetValue(key.Name, "CommonPictures", string.Empty) is string temp && !string.IsNullOrEmpty(temp))
                    {
                        sharedDoc = new DirectoryInfo(temp);
                        sharedDoc = sharedDoc.Parent;
                    }
                }
            }

            return sharedDoc;
        }

        public static void OpenFolderAndSelectFile(string filename)
        {
            if (!string.IsNullOrEmpty(filename) && File.Exists(filename))
            {
                // Explorer's /select argument opens the containing folder with the file
                // highlighted; the path is quoted so spaces survive.
                Process.Start("explorer.exe", "/select, \"" + filename + "\"");
            }
        }

		#region Error Codes

		public static class ErrorCodes
		{
			public const int ERROR_HANDLE_DISK_FULL = 0x27;
			public const int ERROR_DISK_FULL = 0x70;

			public static int MaskErrorCode(int hr)
			{
				// Keeps the low 16 bits, where an HRESULT wrapping a Win32 error holds the code:
				// 0x80070070 masks to 0x70, equal to ERROR_DISK_FULL.
				return hr & 0xFFFF;
			}
		}

		#endregion

		#region CopyTo()
		/// <summary>
		/// Double buffering: while one buffer's asynchronous write runs, the next block is read
		/// into the other buffer, and that write is waited for before a new one starts, so no
		/// buffer is refilled while still being written. Progress is whole percent and the callback
		/// runs only when the value changes; returning true aborts. On abort or cancellation the
		/// partial destination is deleted in finally.
		/// </summary>
		public static void CopyTo(this FileInfo source, FileInfo destination, Func<int, bool> progressCallback, int bufferSize = 1024 * 1024, 
			bool removeReadOnly = false, CancellationToken ct = default)
		{
			byte[] b1 = new byte[bufferSize], b2 = new byte[bufferSize];
			bool toggle = false;
			int prevProgress = 0;
			long length = source.Length;
			Task t = null;
			bool result = false;
			try
			{
				// NOTE: Unless we await Task, breaking stream from other thread may result with ObjectDisposedException or NullReferenceException.
				using (var r = source.OpenRead())
				using (var w = destination.OpenWrite())
				{
					// Presizes the destination to the source length, which also cuts off any
					// longer old content.
					w.SetLength(r.Length);
					int bytesRead;
					long copyProgress = 0;
					while (copyProgress < length)
					{
						if (ct.IsCancellationRequested)
						{
							return;
						}

						// A 10 MB file copied in 1 MB blocks reports 10, 20 and so on up to 90; 0
						// is never reported because prevProgress starts at 0, and 100 is never
						// reported because the loop ends first.
						int progress = (int)(copyProgress * 100d / length);
						if (progress != prevProgress)
						{
							result = progressCallback(prevProgress = progress);
						}

						if (result || ct.IsCancellationRequested)
						{
							return;
						}

						bytesRead = r.Read(toggle ? b1 : b2, 0, bufferSize);
						// Waits for the previous write, which used the other buffer; a
						// cancellation during this wait throws OperationCanceledException.
						t?.Wait(ct);

						if (result || ct.IsCancellationRequested)
						{
							return;
						}

						t = w.WriteAsync(toggle ? b1 : b2, 0, bytesRead, ct);

						// Switching buffers lets the next read run while this write is still in
						// flight.
						toggle = !toggle;
						copyProgress += (long)bytesRead;
					}
					t?.Wait(ct);

				}

				// Reached only when the copy finishes, since every early return leaves the method
				// before this point.
				if (removeReadOnly)
				{
					var attributes = File.GetAttributes(destination.FullName);

					if ((attributes & FileAttributes.ReadOnly) == FileAttributes.ReadOnly)
					{
						attributes = RemoveAttribute(attributes, FileAttributes.ReadOnly);
						File.SetAttributes(destination.FullName, attributes);
					}
				}
				File.SetLastWriteTime(destination.FullName, DateTime.Now);
			}
			finally
			{
				// Remove copy in case of cancel or progressCallback break
				if (result || ct.IsCancellationRequested)
				{
					try
					{
						destination?.Delete();
					}
					catch { }
				}
			}
		}

		#endregion

		/// <summary>
		/// Returns null when either path cannot be made absolute, for example a null or malformed
		/// path. Otherwise the full paths are compared as file URIs; if building a Uri fails, they
		/// are compared ignoring case and trailing separators.
		/// </summary>
		public static bool? IsFilePathesEqual(string path1, string path2)
		{
			bool? result = null;
			try
			{
				var fullPath1 = Path.GetFullPath(path1);
				var fullPath2 = Path.GetFullPath(path2);

				try
				{
					// usual safe way to compare path and file urls
					Uri uri1 = new Uri(fullPath1);
					Uri uri2 = new Uri(fullPath2);
					result = uri1.Equals(uri2);
				}
				catch (Exception ex)
				{
					// if any problems with uri, but path can be resolved
					result = string.Equals(fullPath1.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar), 
						fullPath2.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar),
						StringComparison.OrdinalIgnoreCase);
				}

			}
			catch(Exception ex)
			{
			}

			return result;
		}
		#endregion
	}
}
