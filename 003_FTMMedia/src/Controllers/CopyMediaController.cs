/*
 * Brings files into the project's media directory and reports which paths later steps should use.
 * Run reads the selected paths from work-item state, passes them through
 * CopyFilesToMediaDirectory, and writes CopiedFiles back under the same key, so later steps see
 * destination paths in place of the originals. When copying is on, a clash with existing media
 * gets a numbered name from BaseRenameFile. Files above 1 GiB are copied on a background task
 * behind a modal, cancellable progress dialog; smaller ones use a plain overwrite copy. The
 * AlbumWalk variant walks a tree and rewrites each leaf's MediaFilename, and the private helpers
 * compare the drives of local and UNC paths.
 */
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;

namespace FTM.Media.Controllers
{
    public class CopyMediaController : FTM.UI.Common.OldCategorizeController
    {
        /// <summary>
        /// Two-character prefix that marks a UNC path; GetDriveName and GetDriveType compare a
        /// path's first two characters against it.
        /// </summary>
        private const string UncPath = @"\\";
        /// <summary>
        /// Separator searched for after the UNC prefix to find where the server name ends.
        /// </summary>
        private const string PathSeperator = @"\";

        /// <summary>
        /// True when the setting is AlwaysCopy or the default-copy flag is on; when false,
        /// CopyFilesToMediaDirectory only records paths and copies nothing.
        /// </summary>
        public virtual bool CopyFiles => (Shared.Settings.Default.CopyMediaFiles == CopyMediaFilesWarning.AlwaysCopy) || Shared.Settings.Default.CopyMediaFilesDefault;

        /// <summary>
        /// Filled by all three public methods and never cleared, so one controller instance keeps
        /// adding results across calls.
        /// </summary>
        System.Collections.Generic.List<string> _copiedFiles;
        /// <summary>
        /// Filled only by DownloadFileToMediaDirectory, which keeps each entry's other fields next
        /// to the resolved full path.
        /// </summary>
        System.Collections.Generic.List<(string MediaType, string SubDirectory, string MediaFilename, string DisplayDate, string NotalizeDate)> _downloadedFiles;

        public System.Collections.Generic.List<string> CopiedFiles => _copiedFiles;

        public System.Collections.Generic.List<(string MediaType, string SubDirectory, string MediaFilename,string DisplayDate,string NotalizeDate)> DownloadedFiles => _downloadedFiles;

        public CopyMediaController()
        {
            _copiedFiles = new System.Collections.Generic.List<string>();
            _downloadedFiles = new System.Collections.Generic.List<(string MediaType, string SubDirectory, string MediaFilename, string DisplayDate, string NotalizeDate)>();
        }

        /// <summary>
        /// For each path that exists, either copies it into DataService.MediaDirectory, keeps it
        /// where it is, or drops it, and appends the path to use to _copiedFiles. Paths that do not
        /// exist are skipped and never reach the list.
        /// </summary>
        public void CopyFilesToMediaDirectory(System.Collections.Generic.IList<string> files)
        {
            foreach (string fileName in files)
            {
                // At this point destFile refers to the incoming path itself and is used only to
                // test that it exists; below it is reassigned to the media-directory target.
                System.IO.FileInfo destFile = new System.IO.FileInfo(fileName);

                if (destFile.Exists)
                {
                    System.IO.FileInfo sourceFile = new System.IO.FileInfo(fileName);

                    // The target keeps the source's file name, e.g. C:\Pics\a.jpg becomes
                    // MediaDirectory\a.jpg.
                    destFile = new System.IO.FileInfo(System.IO.Path.Combine(DataService.MediaDirectory, sourceFile.Name));

                    if (CopyFiles)
                    {
                        if (destFile.Exists)
                        {
                            // An existing target that is already registered as media gets a
                            // numbered name instead of being overwritten; if RenameFile finds no
                            // free name it returns null and nothing is copied.
                            if (DataService.Media.GetMediaByFileName(destFile.FullName, true) != null)
                            {
                                destFile = RenameFile(destFile.FullName);
                            }
                            else if (sourceFile.FullName == destFile.FullName)
                            {
                                // The source already sits at the target path, so it is recorded as
                                // is, and setting destFile to null skips the copy.
                                _copiedFiles.Add(sourceFile.FullName);
                                destFile = null;
                            }
                        }

                        // Also reached when the target exists, is not known media and is a
                        // different file; that file is then overwritten by the copy.
                        if (destFile != null)
                        {
                            // Created on demand so that a missing media directory does not make
                            // the copy fail.
                            if (!System.IO.Directory.Exists(DataService.MediaDirectory))
                                System.IO.Directory.CreateDirectory(DataService.MediaDirectory);
                            // Do the copy
                            bool doCopy = true;
                            // Files larger than 1 GiB (1,073,741,824 bytes) take the cancellable
                            // progress path; anything at or below that size uses a plain
                            // synchronous copy with overwrite.
                            if (sourceFile.Length > 1024L * 1024L * 1024L)
                            {
                                System.Exception errorException = null;
                                if (destFile.Exists)
                                    destFile.Delete();
                                // Declared before the task lambda so the task can reach the
                                // dialog, which is only assigned after the task is built.
                                ProgressDialog progressDialog = null;
                                using (var cts = new System.Threading.CancellationTokenSource())
                                {
                                    var token = cts.Token;
                                    System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                                    {
                                        try
                                        {
                                            // The callback forwards each progress value to the
                                            // dialog and returns true once cancellation has been
                                            // requested; the same token is passed in as well.
                                            FileUtils.CopyTo(sourceFile, destFile, x =>
                                            {
                                                if (progressDialog != null)
                                                    progressDialog.SetPosition(x);
                                                if (token.IsCancellationRequested)
                                                    return true;
                                                return false;
                                            }, 1024 * 1024, true, token);
                                        }
                                        catch (System.Exception ex)
                                        {
                                            // The exception is kept for the UI thread, which
                                            // rethrows it after the dialog closes.
                                            errorException = ex;
                                        }
                                        finally
                                        {
                                            // Closes the modal dialog from the UI thread through
                                            // BeginInvoke: the result is OK only when the copy
                                            // finished without error and no cancel was in
                                            // progress, and Cancel otherwise.
                                            if ((progressDialog?.IsCancelling == false) && (errorException == null))
                                                progressDialog.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { progressDialog.DialogResult = System.Windows.Forms.DialogResult.OK; }));
                                            else
                                                progressDialog.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { progressDialog.DialogResult = System.Windows.Forms.DialogResult.Cancel; }));
                                        }
                                    });
                                    progressDialog = new ProgressDialog(GlobalStrings.ProgramOptionsCopyMediaCopy, false, 100, task, new[] { GlobalStrings.ProgramOptionsCopyMediaCopy });
                                    progressDialog.ControlBox = false;
                                    progressDialog.SetPosition(0);
                                    progressDialog.CanCancel = true;
                                    // The cancel button only signals the token, from a thread-pool
                                    // task, and the copy stops at its next callback.
                                    progressDialog.SetCancelButtonAsyncHandler(() => System.Threading.Tasks.Task.Run(() => { cts?.Cancel(); }));
                                    // ShowDialog blocks until the task's finally block sets
                                    // DialogResult; doCopy is true only for OK, so a cancelled or
                                    // failed copy is not recorded.
                                    doCopy = progressDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                                }
                                // A captured error is rethrown here, outside the dialog, so the
                                // caller sees the failure; a plain cancel just leaves doCopy
                                // false.
                                if ((errorException != null) && (!doCopy)) 
                                    throw errorException;
                            }
                            else
                                FTM.Shared.FileUtils.Copy(sourceFile.FullName, destFile.FullName, true);
                            if (doCopy)
                            {
                                _copiedFiles.Add(destFile.FullName);
                            }
                        }
                    }
                    else
                    {
                        // With copying off, files already registered as media are dropped from the
                        // result, and only new ones are kept at their original path.
                        if (DataService.Media.GetMediaByFileName(sourceFile.FullName, true) == null)
                        {
                            _copiedFiles.Add(sourceFile.FullName);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Recursively copies AlbumWalk leaves into the media directory and points each leaf's
        /// MediaFilename at its copy. Items with an AWAlbum are treated as albums, and only their
        /// ChildrenItems are visited. Here the copy happens whatever CopyFiles says.
        /// </summary>
        public void CopyDownloadedAwFilesToMediaDirectory(System.Collections.Generic.IList<FTM.Shared.AlbumWalk.AwTvItem> awTvItems)
        {
            foreach (FTM.Shared.AlbumWalk.AwTvItem awTvItem in awTvItems)
            {
                if (awTvItem.AWAlbum != null)
                {
                    CopyDownloadedAwFilesToMediaDirectory(awTvItem.ChildrenItems);
                }
                else
                {
                    System.IO.FileInfo sourceFile = new System.IO.FileInfo(awTvItem.MediaFilename);

                    System.IO.FileInfo destFile = new System.IO.FileInfo(System.IO.Path.Combine(DataService.MediaDirectory, sourceFile.Name));

                    if (destFile.Exists)
                    {
                        if (DataService.Media.GetMediaByFileName(destFile.FullName, true) != null)
                        {
                            // Any clash with a different existing file is settled by renaming,
                            // never by overwriting. This calls BaseRenameFile directly, so an
                            // override of RenameFile does not apply here.
                            destFile = BaseRenameFile(destFile.FullName);
                        }
                        else if (sourceFile.FullName == destFile.FullName)
                        {
                            // Already in place: the path is recorded, and MediaFilename stays
                            // unchanged because destFile becomes null.
                            _copiedFiles.Add(sourceFile.FullName);
                            destFile = null;

                        }
                        else
                        {
                            destFile = BaseRenameFile(destFile.FullName);
                        }
                    }

                    if (destFile != null)
                    {
                        if (!System.IO.Directory.Exists(DataService.MediaDirectory))
                            System.IO.Directory.CreateDirectory(DataService.MediaDirectory);
                        // Do the copy
                        bool doCopy = true;
                        // Same 1 GiB threshold and progress-dialog copy as in
                        // CopyFilesToMediaDirectory.
                        if (sourceFile.Length > 1024L * 1024L * 1024L)
                        {
                            System.Exception errorException = null;
                            if (destFile.Exists)
                                destFile.Delete();
                            ProgressDialog progressDialog = null;
                            using (var cts = new System.Threading.CancellationTokenSource())
                            {
                                var token = cts.Token;
                                System.Threading.Tasks.Task task = new System.Threading.Tasks.Task(() =>
                                {
                                    try
                                    {
                                        FileUtils.CopyTo(sourceFile, destFile, x =>
                                        {
                                            if (progressDialog != null)
                                                progressDialog.SetPosition(x);
                                            if (token.IsCancellationRequested)
                                                return true;
                                            return false;
                                        }, 1024 * 1024, true, token);
                                    }
                                    catch (System.Exception ex)
                                    {
                                        errorException = ex;
                                    }
                                    finally
                                    {
                                        if ((progressDialog?.IsCancelling == false) && (errorException == null))
                                            progressDialog.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { progressDialog.DialogResult = System.Windows.Forms.DialogResult.OK; }));
                                        else
                                            progressDialog.BeginInvoke(new System.Windows.Forms.MethodInvoker(() => { progressDialog.DialogResult = System.Windows.Forms.DialogResult.Cancel; }));
                                    }
                                });
                                progressDialog = new ProgressDialog(GlobalStrings.ProgramOptionsCopyMediaCopy, false, 100, task, new[] { GlobalStrings.ProgramOptionsCopyMediaCopy });
                                progressDialog.ControlBox = false;
                                progressDialog.SetPosition(0);
                                progressDialog.CanCancel = true;
                                progressDialog.SetCancelButtonAsyncHandler(() => System.Threading.Tasks.Task.Run(() => { cts?.Cancel(); }));
                                doCopy = progressDialog.ShowDialog() == System.Windows.Forms.DialogResult.OK;
                            }
                            if ((errorException != null) && (!doCopy))
                                throw errorException;
                        }
                        else
                            FTM.Shared.FileUtils.Copy(sourceFile.FullName, destFile.FullName, true);
                        if (doCopy)
                        {
                            _copiedFiles.Add(destFile.FullName);
                        }
                        else
                        {
                            // A cancelled copy leaves MediaFilename pointing at the original file.
                            destFile = null;
                        }
                    }

                    if (destFile != null)
                    {
                        // The item now refers to the media-directory copy, e.g. a_1.jpg when a.jpg
                        // was already taken.
                        awTvItem.MediaFilename = destFile.FullName;
                    }
                }
            }
        }

        /// <summary>
        /// Copies nothing. For each item whose MediaFilename exists, records the full path in
        /// CopiedFiles, and the whole entry with that full path in DownloadedFiles; missing files
        /// are skipped.
        /// </summary>
        public void DownloadFileToMediaDirectory(System.Collections.Generic.IList<(string MediaType, string subDirectory, string MediaFilename,string DisplayDate,string NotalizeDate)> tvList)
        {
            foreach ((string MediaType, string subDirectory, string MediaFilename, string DisplayDate, string NotalizeDate) item in tvList)
            {
                System.IO.FileInfo file = new System.IO.FileInfo(item.MediaFilename);

                if (file.Exists)
                {
                    _copiedFiles.Add(file.FullName);
                    _downloadedFiles.Add((item.MediaType, item.subDirectory, file.FullName, item.DisplayDate, item.NotalizeDate));
                }
            }
        }

        public override void Run()
        {
            // Null when the state entry is missing or is not an IList<string>, and then Run does
            // nothing.
            System.Collections.Generic.IList<string> files = WorkItem.State["SelectedMediaFiles"] as System.Collections.Generic.IList<string>;

            if (files != null)
            {
                CopyFilesToMediaDirectory(files);

                // Replaces the selection with the resolved paths; the state now holds the same
                // list instance as CopiedFiles.
                WorkItem.State["SelectedMediaFiles"] = CopiedFiles;
            }
        }

        /// <summary>
        /// Overridable hook, used only by CopyFilesToMediaDirectory for clashes with existing
        /// media.
        /// </summary>
        protected virtual System.IO.FileInfo RenameFile(string filename)
        {
            return BaseRenameFile(filename);
        }

        /// <summary>
        /// Tries name_1 through name_10 in the same folder and returns the first that does not
        /// exist, or null when all ten are taken. For example, photo.jpg yields photo_1.jpg, or
        /// photo_2.jpg if photo_1.jpg exists.
        /// </summary>
        private System.IO.FileInfo BaseRenameFile(string filename)
        {
            string folder = System.IO.Path.GetDirectoryName(filename);

            string name = System.IO.Path.GetFileNameWithoutExtension(filename);
            string extension = System.IO.Path.GetExtension(filename);

            for (int id = 1; id <= 10; id++)
            {
                System.IO.FileInfo newFile = new System.IO.FileInfo(System.IO.Path.Combine(folder, string.Format("{0}_{1}{2}", name, id, extension)));
                if (!newFile.Exists)
                {
                    return newFile;
                }
            }

            return null;
        }

        /// <summary>
        /// True when source and the project file DataService.FileName are on different drives and
        /// at least one of the two is not a fixed drive. For example, E:\a.jpg on a removable drive
        /// with the project on C: gives true, while two paths both on C: give false.
        /// </summary>
        protected virtual bool CheckRemovableDrive(string source)
        {
            return ((GetDriveType(source) != System.IO.DriveType.Fixed) && !GetDriveName(source).Equals(GetDriveName(DataService.FileName))) ||
                ((GetDriveType(DataService.FileName) != System.IO.DriveType.Fixed) && !GetDriveName(source).Equals(GetDriveName(DataService.FileName)));
        }

        private string GetDriveName(string path)
        {            
            // For UNC paths the drive name is the server part. \\server\share\a.jpg gives
            // Substring(2) = server\share\a.jpg with the separator at index 6, so the first 8
            // characters, \\server, are returned.
            if (path.Substring(0, 2).Equals(UncPath))
            {
                return path.Substring(0, path.Substring(2).IndexOf(PathSeperator) + 2);
            }
            else
            {
                // A local path resolves to its root, e.g. C:\, and DriveInfo.Name returns that
                // root.
                System.IO.DriveInfo drive = new System.IO.DriveInfo(System.IO.Directory.GetDirectoryRoot(path));
                return drive.Name;
            }
        }

        private System.IO.DriveType GetDriveType(string path)
        {
            // UNC paths count as network drives without querying DriveInfo.
            if (path.Substring(0, 2).Equals(UncPath))
            {
                return System.IO.DriveType.Network;
            }
            else
            {
                System.IO.DriveInfo drive = new System.IO.DriveInfo(System.IO.Directory.GetDirectoryRoot(path));
                return drive.DriveType;
            }
        }
    }
}
