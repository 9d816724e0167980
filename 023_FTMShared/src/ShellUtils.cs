/*
 * Sends files or folders to the Recycle Bin and brings them back. Recycle checks that the path
 * exists, may clear the read-only bit, and issues a shell delete that allows undo. Quiet mode adds
 * flags that suppress all dialogs. Restore and MassRestore create the Shell automation object,
 * open the Recycle Bin namespace, and rebuild each item's original path to match it against the
 * requested names. They then run the matching verb through ExecuteVerb, or move the file back if
 * that throws. Every COM object obtained is released through ReleaseObject: items inside the loop,
 * and containers in finally blocks.
 */
using System;
using System.IO;
using System.Collections.Generic;
using System.Linq;
using System.Runtime.InteropServices;
using FTM.ShellLib;

namespace FTM.Shared
{
	public static class ShellUtils
	{
		/// <summary>
		/// Recycles a file or directory or does nothing if filename doesn't exist in the file system.
		/// </summary>
		/// <param name="filename">Full path of file or directory to recycle</param>
		/// <remarks>
		/// If the file happens to be read-only and it cannot be recycled, it
		/// is deleted.
		///  
		/// If we are recycling a file and it doesn't exist that method just
		/// returns silently leaving nothing in the file system.
		/// 
		/// Quiet operation -- Does not overwrite existing file (i.e. recycle an
		/// existing file to create it)
		/// </remarks>
		public static void Recycle(string filename)
		{
			// Delegates with quiet mode on.
			Recycle(filename, true);
		}

		/// <summary>
		/// Recycles a file or directory or does nothing if filename doesn't exist in the file system.
		/// </summary>
		/// <param name="filename">Full path of file or directory to recycle</param>
		/// <param name="quite">If true, recycle will not show UI</param> 
		/// <remarks>
		/// If the file happens to be read-only and it cannot be recycled, it
		/// is deleted.
		///  
		/// If we are recycling a file and it doesn't exist that method just
		/// returns silently leaving nothing in the file system.
		/// </remarks>
		public static void Recycle(string filename, bool quite)
		{
			// Null or empty names throw; a path that exists as neither a file nor a directory is
			// silently ignored.
			if (string.IsNullOrEmpty(filename))
				throw new ArgumentException("File name cannot be null", "filename");

			var FileSystemExists = false;
			if (File.Exists(filename))
			{
				// This is doing a recycle, so modifying the readonly flag is not an issue.
				// If it is a silent recycle, then remove the read-only attribute.
				// and continue without displaying anything to the user.
				if (quite && !Utils.IsOSVistaOrNewer())
				{
					// The read-only bit is cleared only in quiet mode and only when
					// Utils.IsOSVistaOrNewer returns false. Masking with ~ReadOnly leaves every
					// other attribute unchanged.
					var fi = new FileInfo(filename);
					fi.Attributes = fi.Attributes & ~FileAttributes.ReadOnly;
				}

				FileSystemExists = true;
			}
			else if (Directory.Exists(filename))
			{
				// Same rule for directories.
				if (quite && !Utils.IsOSVistaOrNewer())
				{
					var d = new DirectoryInfo(filename);
					d.Attributes = d.Attributes & ~FileAttributes.ReadOnly;
				}
				FileSystemExists = true;
			}

			if (FileSystemExists)
			{
				ShellFileOperation sh = new ShellFileOperation();
				sh.SourceFiles = new string[] { filename };
				sh.Operation = ShellFileOperation.FileOperations.FO_DELETE;
				// FOF_ALLOWUNDO sends the item to the Recycle Bin rather than deleting it
				// permanently.
				sh.OperationFlags = ShellFileOperation.ShellFileOperationFlags.FOF_ALLOWUNDO;
				if (quite)
				{
					// These flags hide progress, confirmation prompts and error dialogs, so a
					// failure is never shown to the user.
					sh.OperationFlags |= ShellFileOperation.ShellFileOperationFlags.FOF_SILENT;
					sh.OperationFlags |= ShellFileOperation.ShellFileOperationFlags.FOF_NOCONFIRMATION;
					sh.OperationFlags |= ShellFileOperation.ShellFileOperationFlags.FOF_NOERRORUI;
					sh.OperationFlags |= ShellFileOperation.ShellFileOperationFlags.FOF_NOCONFIRMMKDIR;
				}

				// The outcome of DoOperation isn't inspected; the method returns nothing either
				// way.
				sh.DoOperation();
			}
		}


		/// <summary>
		/// Restores a specific filename from the Recycle Bin
		/// </summary>
		/// <param name="filename">The file to restore from the Recycle Bin</param>
		/// <returns>True if success</returns>
		public static bool Restore(string filename)
		{
			if (string.IsNullOrEmpty(filename))
				throw new ArgumentException("File name cannot be null", "filename");

			Interop.Shell32.Shell shell = null;
			Interop.Shell32.Folder recycleBin = null;
			Interop.Shell32.FolderItems recycleBinItems = null;
			bool result = false;
			try
			{
				// The Shell automation class is created late-bound from its class ID rather than
				// through a typed constructor.
				Guid CLSID_Shell = new Guid("13709620-C279-11CE-A49E-444553540000");
				shell = (Interop.Shell32.Shell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(CLSID_Shell));
				// ssfBITBUCKET selects the Recycle Bin namespace.
				recycleBin = shell.NameSpace(Interop.Shell32.ShellSpecialFolderConstants.ssfBITBUCKET);
				recycleBinItems = recycleBin.Items();

				for (int i = 0; i < recycleBinItems.Count; i++)
				{
					Interop.Shell32.FolderItem folderItem = recycleBinItems.Item(i);
					// The code treats detail column 0 as the item's name and column 1 as its
					// folder, so joining them gives the path the item was deleted from.
					string path = recycleBin.GetDetailsOf(folderItem, 0);
					path = Path.Combine(recycleBin.GetDetailsOf(folderItem, 1), path);
					// Both sides are lower-cased and the comparison also ignores case, so
					// C:\Data\A.TXT and c:\data\a.txt match.
					if (string.Compare(path.ToLower(), filename.ToLower(), StringComparison.CurrentCultureIgnoreCase) == 0)
					{
						try
						{
							// ExecuteVerb matches the action as a substring of each verb's
							// upper-cased name; any exception it throws leads to the move below.
							result = ExecuteVerb(folderItem, "ESTORE");
						}
						catch
						{
							// If the restore fails we can still try to move the file back to its origin
							FileUtils.Move(folderItem.Path, filename);
							// In the fallback, success is judged only by whether the file now
							// exists at the requested path.
							result = File.Exists(filename);
						}
					}
					// Each item is released before the loop moves on. The loop stops at the first
					// success, so at most one matching item is restored.
					ReleaseObject(folderItem);
					if (result)
						break;
				}
			}
			finally
			{
				// Released in reverse order of creation even if the loop threw; ReleaseObject
				// skips the nulls left by an early failure.
				ReleaseObject(recycleBinItems);
				ReleaseObject(recycleBin);
				ReleaseObject(shell);
			}
			return result;
		}

		/// <summary>
		/// Restores a set of files from the recycle bin
		/// This method allows one pass through the recycle bin (instead of one pass per file restore)
		/// </summary>
		/// <param name="filenames">Set of files to restore</param>
		public static void MassRestore(IEnumerable<string> filenames)
		{
			// filenames is enumerated here and again below, so it must be a sequence that can be
			// read twice. The null check runs before any COM object is created.
			if (filenames.Any(filename => string.IsNullOrEmpty(filename)))
				throw new ArgumentException("File name cannot be null", "filename");

			Interop.Shell32.Shell shell = null;
			Interop.Shell32.Folder recycleBin = null;
			Interop.Shell32.FolderItems recycleBinItems = null;
			try
			{
				Guid CLSID_Shell = new Guid("13709620-C279-11CE-A49E-444553540000");
				shell = (Interop.Shell32.Shell)Activator.CreateInstance(Marshal.GetTypeFromCLSID(CLSID_Shell));
				recycleBin = shell.NameSpace(Interop.Shell32.ShellSpecialFolderConstants.ssfBITBUCKET);
				recycleBinItems = recycleBin.Items();

				// Names are lower-cased into a set for single lookups. Removing a name once found
				// means only the first matching bin item is restored for it, and the loop ends
				// early once the set is empty.
				var filesToRestore = new HashSet<string>(filenames.Select(fn => fn.ToLower()));

				for (int i = 0; i < recycleBinItems.Count && filesToRestore.Count > 0; i++)
				{
					Interop.Shell32.FolderItem folderItem = recycleBinItems.Item(i);
					string path = recycleBin.GetDetailsOf(folderItem, 0);
					path = Path.Combine(recycleBin.GetDetailsOf(folderItem, 1), path);
					if (filesToRestore.Contains(path.ToLower()))
					{
						// fname is the lower-cased path, so the fallback move targets that
						// spelling.
						var fname = path.ToLower();
						filesToRestore.Remove(fname);
						try
						{
							ExecuteVerb(folderItem, "ESTORE");
						}
						catch
						{
							// If the restore fails we can still try to move the file back to its origin
							FileUtils.Move(folderItem.Path, fname);
							var result = File.Exists(fname);
						}
					}
					// Released on every pass, matched or not.
					ReleaseObject(folderItem);
				}
			}
			finally
			{
				ReleaseObject(recycleBinItems);
				ReleaseObject(recycleBin);
				ReleaseObject(shell);
			}
		}


		/// <summary>
		/// Execuete a verb for a recycle bin item
		/// </summary>
		/// <param name="folderItem">Item from the recycle bin</param>
		/// <param name="itemAction">Action to execute (such as ESTORE for restore)</param>
		private static bool ExecuteVerb(Interop.Shell32.FolderItem folderItem, string itemAction)
		{
			// Runs the first verb whose upper-cased name contains the upper-cased action and
			// returns true, or false if none matches. Exceptions from DoIt propagate to the
			// caller.
			Interop.Shell32.FolderItemVerbs fiVerbs = null;
			Interop.Shell32.FolderItemVerb fiVerb = null;
			bool result = false;
			try
			{
				fiVerbs = folderItem.Verbs();

				for (int i = 0; i < fiVerbs.Count; i++)
				{
					fiVerb = fiVerbs.Item(i);
					if (fiVerb.Name.ToUpper().Contains(itemAction.ToUpper()))
					{
						fiVerb.DoIt();
						result = true;
					}
					// Each verb is released as soon as it has been checked.
					ReleaseObject(fiVerb);
					if (result)
						break;
				}
			}
			finally
			{
				ReleaseObject(fiVerbs);
			}
			return result;
		}

		/// <summary>
		/// Release an object back to the com environment
		/// </summary>
		/// <param name="comObject"></param>
		private static void ReleaseObject(object comObject)
		{
			// Marshal.ReleaseComObject decrements the runtime wrapper's reference count; null
			// arguments are skipped.
			if (comObject != null)
			{
				Marshal.ReleaseComObject(comObject);
				comObject = null;
			}
		}
	}
}
