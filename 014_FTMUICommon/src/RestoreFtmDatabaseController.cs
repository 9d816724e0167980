/*
 * Restores a database from a compressed ".ftmb" backup archive. Run takes the source path from the
 * root work item's State or from an open dialog. Restore then reads the archive's entries and
 * sizes, asking for a password when entries are encrypted, asks for a destination, closes the
 * current database, removes an existing destination through DeleteFtmFile and checks free disk
 * space. DoRestore runs UnZipFiles on a background thread while a modal progress dialog runs on
 * the calling thread; the two share state through the underscore fields. On success the restored
 * file is opened through OpenFtmFile, and dialogs are parented to the splash window while it is
 * visible.
 */
using System;
using System.Collections.Generic;
using Microsoft.Practices.SmartClient.Library;
using System.Windows.Forms;
using System.IO;
using FTM.Shared;
using FTM.Shared.Controls;
using System.Threading;
using Microsoft.Practices.CompositeUI.EventBroker;
using ICSharpCode.SharpZipLib.Zip;
using FTM.UI.Common.RestoreFtmDatabase;

namespace FTM.UI.Common
{
    public class RestoreFtmDatabaseController : WorkItemController
    {
        #region Public Event Publication
        /// <summary>
        /// Raised once UnZipFiles reports success, carrying the destination path and false; an
        /// exception from any subscriber is caught by Restore and shown as an open failure.
        /// </summary>
        [EventPublication("OpenFtmFile")]
        public event EventHandler<EventArgs<Tuple<string, bool>>> OpenFtmFile;

        /// <summary>
        /// Raised with the destination path when that file already exists; Restore checks the file
        /// again afterwards and stops silently if it is still there.
        /// </summary>
        [EventPublication("DeleteFtmFile")]
        public event EventHandler<EventArgs<string>> DeleteFtmFile;
        #endregion

        /// <summary>
        /// Set to true only by the worker thread at the end of UnZipFiles when the restore was not
        /// canceled; DoRestore clears it first and returns it.
        /// </summary>
        private bool _restoreSucceeded = false;
        /// <summary>
        /// Set by the password dialog's Cancel, and by the progress dialog's Canceled event through
        /// CancelRestore; the worker checks it before each entry and deletes already written files
        /// when it is set.
        /// </summary>
        private bool _cancelRestore = false;
        /// <summary>
        /// Backup path kept for UnZipFiles, which reads the archive a second time on the worker
        /// thread.
        /// </summary>
        private string _backupFileName = null;
        private string _restoreFileName = null;
        /// <summary>
        /// Totals summed over all entries by GetZipFileInfo: the compressed total sizes the
        /// progress range and the uncompressed total is compared with free disk space.
        /// </summary>
        long _backupCompressedSize = 0;
        long _backupRealSize = 0;
        /// <summary>
        /// Set by GetZipFileInfo on a zip error other than a password problem, and by UnZipFiles on
        /// a failure outside its per-entry handler; DoRestore shows _restoreErrorMessage when it is
        /// set.
        /// </summary>
        bool _restoreError = false;
        string _restoreErrorMessage = null;
        ProgressDialog _progressDlg = null;
        /// <summary>
        /// Password typed for encrypted entries, or null when the dialog returned empty text or was
        /// canceled; DoRestore passes it on to UnZipFiles.
        /// </summary>
        string _zipPasword = null;

        public override void Run()
        {
            // if backupfile was put in State, we should use it and olny prompt for Restore destination, otherwise, prompt for source file first
            string fromFile = WorkItem.RootWorkItem.State["RestoreFileName"] as string;
            // Another caller can place a backup path in the root State under "RestoreFileName";
            // the value is cleared once used, so the next run prompts for a file again.
            if (string.IsNullOrEmpty(fromFile))
            {
                fromFile = PromptSource();
            }
            else
            {
                // reset the root State RestoreFileName
                WorkItem.RootWorkItem.State["RestoreFileName"] = null;
            }

            // if no file was specified, or selected from dialog, do nothing
            if (IsBackupFile(fromFile))
            {
                // Reached only for a non-empty path with a ".ftmb" extension in any letter case,
                // so a canceled open dialog, which returns null, ends the run here.
                Restore(fromFile);
            }
        }

        /// <summary>
        /// Returns the selected backup path, or null when the dialog is canceled.
        /// </summary>
        private string PromptSource()
        {
            using (OpenFileDialog dlg = new OpenFileDialog())
            {
                dlg.Filter = GlobalStrings.RestoreBackupFileFilter;
                dlg.Title = GlobalStrings.RestoreDatabaseTitle;

                if (dlg.ShowDialog() == DialogResult.OK)
                {
                    return dlg.FileName;
                }
            }
            return null;
        }

        /// <summary>
        /// The suggested path supplies both the dialog's starting folder and its default file name;
        /// returns the chosen path, or null on cancel.
        /// </summary>
        private string PromptDestination(string suggested)
        {
            using (SaveFileDialog dlg = new SaveFileDialog())
            {
                dlg.InitialDirectory = Path.GetDirectoryName(suggested);
                dlg.Filter = GlobalStrings.RestoreBackupToFileFilter;
                dlg.Title = GlobalStrings.RestoreDatabaseToTitle;
                dlg.FileName = Path.GetFileName(suggested);
                dlg.AddExtension = true;

                // The splash window is reached through a weak reference and may already be gone.
                // While visible it is taken off top-most and sent back so it cannot cover the save
                // dialog, then brought forward again afterwards, each time through Invoke on its
                // own thread.
                var splashWindow = FTMApplicationContext.Instance.SplashWindow?.Target as SplashForm;
                if (splashWindow != null && !splashWindow.IsFormClosed)
                {
                    splashWindow.Invoke(new Action(() =>
                    {
                        splashWindow.TopMost = false;
                        splashWindow.SendToBack();
                    }));
                }

                DialogResult saveResult = dlg.ShowDialog();

                if (splashWindow != null && !splashWindow.IsFormClosed)
                {
                    splashWindow.Invoke(new Action(() =>
                    {
                        splashWindow.BringToFront();
                    }));
                }


                if (saveResult == DialogResult.OK)
                {
                    return dlg.FileName;
                }

                return null;
            }
        }

        /// <summary>
        /// For example "Smith.FTMB" passes because the extension is lower-cased first; "Smith.ftm"
        /// and an empty string do not.
        /// </summary>
        private bool IsBackupFile(string filename)
        {
            return !string.IsNullOrEmpty(filename) && Path.GetExtension(filename).ToLower() == ".ftmb";
        }


        private void Restore(string fromFile)
        {
            try
            {
                // An automatic backup keeps the database name stored inside the archive; any other
                // backup suggests a name built from the backup itself, so "Smith.ftmb" suggests
                // "Smith.ftm" in the project folder.
                bool isAutoBackup = fromFile.ToLower().EndsWith("_autobackup.ftmb");
                string ftmFilename;
                // May show the password dialog; returns early when the user canceled it or when
                // the archive could not be read.
                GetZipFileInfo(fromFile, out ftmFilename, out _backupRealSize, out _backupCompressedSize);

                if (_restoreError || _cancelRestore)
                    return;

                if (!isAutoBackup)
                    ftmFilename = Path.GetFileNameWithoutExtension(fromFile) + ".ftm";

                string strToFile = PromptDestination(Path.Combine(Settings.Default.ProjectFolder, ftmFilename));
                if (string.IsNullOrEmpty(strToFile)) return;

                // Stored only after a destination is chosen, since UnZipFiles reads this field
                // rather than taking a parameter.
                _backupFileName = fromFile;

                // close the current database, which might be the exact file!!
                WorkItem.RootWorkItem.Commands["CloseFtmDatabase"].Execute();

                // The current database was closed just before this, because it could be the very
                // file about to be replaced.
                if (File.Exists(strToFile)) // if restore to is an existing file
                {
                    EventExtensions.Raise(DeleteFtmFile, this, new EventArgs<string>(strToFile));
                }

                if (File.Exists(strToFile))  // if delete file failed
                {
                    // NOTE: we should never arrive here, since we don't allow overwriting file, or the file is being used, etc.
                    return;
                }

                // check if there is enough space
                long diskSpace = Convert.ToInt64(Utils.AvailableDiskSpace(strToFile));
                // A reported size of zero or less counts as no space; otherwise the free space
                // must cover the uncompressed total, not the compressed one.
                if (diskSpace <= 0 || diskSpace < _backupRealSize)
                {
                    MessageBox.Show(Shared.GlobalStrings.NotEnoughSpace, GlobalStrings.ErrorCaption, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }

                _restoreFileName = strToFile;
                // UnZipFiles builds relative entry paths, so making the destination folder current
                // puts every extracted file next to the restored database.
                Directory.SetCurrentDirectory(Path.GetDirectoryName(strToFile));

                // Do restore needs to occur before open file.  MAP presentation of database will not work if file is opened prior to restore
                if (DoRestore(_zipPasword))
                {
                    try
                    {
                        // Opening happens only after extraction finishes, never before.
                        EventExtensions.Raise(OpenFtmFile, this, new EventArgs<Tuple<string, bool>>(new Tuple<string, bool>(strToFile, false)));
                    }
                    catch
                    {
                        MessageBox.Show(GlobalStrings.OpenFileFailed, GlobalStrings.RestoreDatabaseTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
            }
            catch (Exception ex)
            {
                // Covers zip errors rethrown from GetZipFileInfo as well as those raised here;
                // exceptions of other types end the restore without any message.
                if (ex is ZipException)
                {
                    MessageBox.Show(GlobalStrings.BackupFileIsCorruptedMessage, GlobalStrings.BackupDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    return;
                }

                if (ex is FileNotFoundException)
                {
                    MessageBox.Show(string.Format(GlobalStrings.FileNotFoundWarning, fromFile), GlobalStrings.FileNotFound, MessageBoxButtons.OK, MessageBoxIcon.Exclamation);
                    return;
                }
            }
        }

        /// <summary>
        /// Blocks until the progress dialog closes. The worker thread is created here but not
        /// started; it is handed to ProgressDialog together with the progress range.
        /// </summary>
        private bool DoRestore(string password = null)
        {
            // write restore event to app trace
            Utils.InstrumentationTracer.TraceEvent(System.Diagnostics.TraceEventType.Information, 0, "App.Restore");

            _restoreSucceeded = false;

            // go onto a working thread to perform the restore so the UI thread can send messages
            Thread thread = new Thread(delegate (object t)
            {
                UnZipFiles(password);
            });
            // A background thread does not keep the process alive if the application exits while
            // extraction is running.
            thread.IsBackground = true;

            // setup the progress dialog for our work
            _cancelRestore = false;

            // The range is the compressed total plus one, so an archive whose compressed total is
            // zero still gets a range of 1.
            _progressDlg = new ProgressDialog(GlobalStrings.RestoreProgressDialogTitle, true, (int)_backupCompressedSize + 1, thread, GlobalStrings.File);
            _progressDlg.CanCancel = true;
            _progressDlg.Canceled += this.CancelRestore;

            if (_progressDlg.Enabled)
            {
                var splash = FTMApplicationContext.Instance.SplashWindow?.Target as SplashForm;
                if (splash?.Visible ?? false)
                {
                    if (splash.InvokeRequired)
                    {
                        // When the splash belongs to another thread, the modal dialog is shown on
                        // that thread, and this thread keeps pumping its own messages, checking
                        // once a second, until that call completes.
                        IAsyncResult iar = splash.BeginInvoke(new Action( () =>
                        {
                            _progressDlg.ShowDialog(splash);
                        }));

                        while (!iar.AsyncWaitHandle.WaitOne(1000))
                        {
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        _progressDlg.ShowDialog(splash);
                    }
                }
                else
                {
                    _progressDlg.ShowDialog();
                }
            }

            // The error, set by the worker thread, is shown only after the progress dialog has
            // closed, with the same splash parenting rules as the progress dialog.
            if (_restoreError)
            {
                var splash = FTMApplicationContext.Instance.SplashWindow?.Target as SplashForm;
                if (splash?.Visible ?? false)
                {
                    if (splash.InvokeRequired)
                    {
                        IAsyncResult iar = splash.BeginInvoke(new Action(() =>
                        {
                            MessageBox.Show(splash, _restoreErrorMessage, GlobalStrings.RestoreError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                        }));

                        while (!iar.AsyncWaitHandle.WaitOne(1000))
                        {
                            Application.DoEvents();
                        }
                    }
                    else
                    {
                        MessageBox.Show(splash, _restoreErrorMessage, GlobalStrings.RestoreError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                    }
                }
                else
                {
                    MessageBox.Show(_restoreErrorMessage, GlobalStrings.RestoreError, MessageBoxButtons.OK, MessageBoxIcon.Error);
                }
            }

            return _restoreSucceeded;
        }

        /// <summary>
        /// Reads the whole archive, restarting from the first entry after each wrong or missing
        /// password. Only the first encrypted entry of a pass prompts, since entriesRead turns true
        /// after one entry. For entries "Smith.ftm" of 10 MB, 4 MB compressed, and "Smith
        /// Media/a.jpg" of 2 MB, 2 MB compressed, realSize is 12 MB and compressedSize 6 MB.
        /// </summary>
        private void GetZipFileInfo(string fileName, out string ftmFilename, out long realSize, out long compressedSize)
        {
            realSize = 0;
            compressedSize = 0;
            ftmFilename = null;

            bool entriesRead = false;
            bool wrongPassword = false;
            while (!entriesRead)
            {
                try
                {
                    using (ZipInputStream zipStream = new ZipInputStream(File.OpenRead(fileName)))
                    {
                        ZipEntry zipEntry;
                        while ((zipEntry = zipStream.GetNextEntry()) != null)
                        {
                            if (!entriesRead && zipEntry.IsCrypted)
                            {
                                // The warning label is hidden on the first prompt and shown on
                                // every retry, because wrongPassword stays true after the first
                                // failure.
                                _zipPasword = ShowEnterPasswordDlg(!wrongPassword);
                                if (string.IsNullOrEmpty(_zipPasword))
                                    _zipPasword = null;
                                if (_cancelRestore)
                                {
                                    return;
                                }
                                zipStream.Password = _zipPasword;
                                // Reading one byte makes the library check the password now, so a
                                // bad one throws here and triggers a retry instead of failing
                                // later during extraction.
                                zipStream.ReadByte();
                            }
                            compressedSize += zipEntry.CompressedSize;
                            realSize += zipEntry.Size;
                            // The match is case-sensitive, and with several matching entries the
                            // last one wins.
                            if (zipEntry.Name.EndsWith(".ftm"))
                            {
                                ftmFilename = zipEntry.Name;
                            }
                            entriesRead = true;
                        }
                        // An archive with no entries also ends the loop, leaving both sizes at
                        // zero and the name null.
                        entriesRead = true;
                    }
                }
                catch (ZipException zex)
                {
                    // a wrong or missing password asks for the password again
                    if (zex.Message.Equals("Invalid password", StringComparison.InvariantCulture) || zex.Message.Equals("No password set.", StringComparison.InvariantCulture))
                    {
                        // The two password errors are recognised by their exact message text; the
                        // whole archive is then reopened and read from the start.
                        wrongPassword = true;
                        entriesRead = false;
                        continue;
                    }
                    // Any other zip error marks the restore as failed and propagates to Restore,
                    // which reports a corrupted backup.
                    _restoreError = true;
                    throw;
                }
            }
        }

        /// <summary>
        /// Returns the typed text on OK; otherwise sets _cancelRestore and returns null. The
        /// splash-thread case uses synchronous Invoke, so dlgRes is assigned before it is read.
        /// </summary>
        private string ShowEnterPasswordDlg(bool firstTime)
        {
            using (FTM.UI.Common.RestoreFtmDatabase.EnterPasswordDialog dlg = new EnterPasswordDialog())
            {
                if (!firstTime)
                {
                    dlg.labelWrongInputMessage.Visible = true;
                }

                var splash = FTMApplicationContext.Instance.SplashWindow?.Target as SplashForm;

                DialogResult dlgRes = DialogResult.Cancel;

                if (splash?.Visible ?? false)
                {
                    if (splash.InvokeRequired)
                    {
                        splash.Invoke(new Action(() =>
                        {
                            dlgRes = dlg.ShowDialog(splash);
                        }));
                    }
                    else
                    {
                        dlgRes = dlg.ShowDialog(splash);
                    }
                }
                else
                {
                    dlgRes = dlg.ShowDialog();
                }

                if (dlgRes == DialogResult.OK)
                {
                    return dlg.txtPassword.Text;
                }

                _cancelRestore = true;
            }
            return null;
        }

        /// <summary>Extracts each file stored in the backup into the restore destination, progressing a progress bar.</summary>
        private void UnZipFiles(string password = null)
        {
            try
            {
                // The destination's folder is the same folder that Restore made current, and
                // IsInsideFolder checks entry paths against it.
                string restoreFilePath = Path.GetFullPath(_restoreFileName);
                string restoreFolder = Path.GetDirectoryName(restoreFilePath);
                string restoreFileName = Path.GetFileName(_restoreFileName);
                string restoreFileNameWithoutExt = restoreFileName;
                // Strips the last ".ftm" found in any letter case, e.g. "New.ftm" gives "New";
                // with no match the whole name is kept.
                if (restoreFileNameWithoutExt.LastIndexOf(".ftm", StringComparison.CurrentCultureIgnoreCase) > -1)
                    restoreFileNameWithoutExt = restoreFileNameWithoutExt.Substring(0, restoreFileNameWithoutExt.LastIndexOf(".ftm", StringComparison.CurrentCultureIgnoreCase));
                string ftmFilePath = null;
                int progress = 0;

                List<string> unzippedFiles = new List<string>();
                List<string> failedFiles = new List<string>();
                int nError = 0;
                

                using (ZipInputStream s = new ZipInputStream(File.OpenRead(_backupFileName)))
                {
                    ZipEntry theEntry;
                    // The first entry whose file name contains ".ftm" is taken as the database and
                    // written under the destination name, and its base name is remembered. Folders
                    // starting with that base name are renamed too, so with destination "New.ftm",
                    // "Old.ftm" and "Old Media/x.jpg" become "New.ftm" and "New Media/x.jpg".
                    bool bFtmFile = false;
                    while ((theEntry = s.GetNextEntry()) != null)
                    {
                        if (_cancelRestore)
                        {
                            break;
                        }
                        // The password is applied to each encrypted entry before its data is read.
                        if (theEntry.IsCrypted)
                        {
                            s.Password = password;
                        }
                        // Re-decodes the entry name's bytes with the zip UTF-8 name flag (0x800)
                        // set; when that yields a U+FFFD replacement character, the name as the
                        // library first decoded it is kept instead.
                        string strName = ZipStrings.ConvertToStringExt(0x800, ZipStrings.ConvertToArray(theEntry.Name));
                        char[] chars = strName.ToCharArray();
                        bool bFlag = false;
                        foreach (char chr in chars)
                        {
                            if (chr == 65533) // replacement character
                            {
                                bFlag = true;
                                break;
                            }
                        }
                        if (bFlag)
                        {
                            strName = theEntry.Name;
                        }
                        string fileName = FileUtils.GetValidatedFilePath(strName);
                        string restorefile = fileName;
                        string nFileName = null;
                        try
                        {
                            // Read the directory from the file name
                            string directory = Path.GetDirectoryName(fileName);
                            string zipFilename = Path.GetFileName(fileName);
                            if (!bFtmFile && zipFilename.LastIndexOf(".ftm", StringComparison.CurrentCultureIgnoreCase) > -1)
                            {
                                ftmFilePath = zipFilename.Substring(0, zipFilename.LastIndexOf(".ftm", StringComparison.CurrentCultureIgnoreCase));
                                zipFilename = restoreFileName;
                                bFtmFile = true;
                            }
                            if (ftmFilePath != null)
                            {
                                if (directory.IndexOf(ftmFilePath, StringComparison.CurrentCultureIgnoreCase) == 0)
                                {
                                    directory = restoreFileNameWithoutExt + directory.Substring(ftmFilePath.Length);
                                }
                            }

                            // entries must resolve to a location inside the restore folder
                            string entryPath = directory.Length > 0 ? directory + Path.DirectorySeparatorChar + zipFilename : zipFilename;
                            // An entry resolving outside the restore folder, such as "..\x.dll",
                            // is counted as failed and skipped without writing anything.
                            if (!IsInsideFolder(restoreFolder, entryPath))
                            {
                                ++nError;
                                failedFiles.Add(fileName);
                                continue;
                            }

                            // Create the directory if it does not exist
                            // Creates all directories and subdirectories in the specified path 
                            // unless they already exist.
                            if (directory.Length > 0)
                            {
                                Directory.CreateDirectory(directory);
                            }

                            // see if we need to rename the filename we're writing to prevent it from being overwritten
                            nFileName = directory.Length > 0 ? directory + Path.DirectorySeparatorChar + zipFilename : zipFilename;
                            // A path already written during this run gets "(1)", "(2)" and so on
                            // before its extension, skipping names that exist on disk, so a second
                            // "photo.jpg" becomes "photo(1).jpg".
                            int i = 1;
                            while (unzippedFiles.Contains(nFileName))
                            {
                                string ext = FileUtils.GetExtension(nFileName);
                                string finalFormat = nFileName.Substring(0, nFileName.Length - ext.Length) + "({0})" + ext;
                                do
                                {
                                    nFileName = String.Format(finalFormat, i++);
                                } while (File.Exists(nFileName));
                            }

                            _progressDlg.SetText(0, nFileName); // if there are duplicate file name, we have to write a new file name

                            // An empty file name means a folder entry, which only creates the
                            // folder above.
                            if (zipFilename != string.Empty &&
                                !failedFiles.Contains(nFileName))
                            {
                                using (FileStream streamWriter = File.Create(nFileName))
                                {
                                    // Read the input stream and write it to a file. Write 40K
                                    // at a time to give the progress dialog a chance to paint.
                                    byte[] theReadBlock = new byte[40 * 1024];
                                    // Copies the current entry's decompressed data in 40 KB blocks
                                    // until Read returns 0, moving the progress dialog by the
                                    // running total of bytes read.
                                    while (true)
                                    {
                                        int cbRead = s.Read(theReadBlock, 0, theReadBlock.Length);
                                        progress += cbRead;
                                        _progressDlg.StepTo(progress);
                                        if (cbRead <= 0) // No more data
                                            break;

                                        streamWriter.Write(theReadBlock, 0, cbRead);
                                    }
                                    unzippedFiles.Add(nFileName);
                                }

                                FileInfo fileInfo = new FileInfo(nFileName);
                                // Both timestamps are copied from the archive entry so the
                                // restored files keep their stored dates.
                                fileInfo.CreationTime = theEntry.DateTime;
                                fileInfo.LastWriteTime = theEntry.DateTime;
                            }
                        }
                        catch
                        {
                            // A failure on one entry is counted and its partly written file
                            // deleted, and extraction continues with the next entry.
                            ++nError;
                            if (!(string.IsNullOrEmpty(nFileName)))
                            {
                                failedFiles.Add(nFileName);
                                if (File.Exists(nFileName))// try to remove this file just written, maybe it is xml file
                                {
                                    File.Delete(nFileName);
                                }
                            }
                        }
                    }
                }
                // On cancel every file written so far is deleted, ignoring delete failures, and
                // _restoreSucceeded stays false.
                if (_cancelRestore)
                {
                    // we should try to remove files that have been written
                    foreach (string filename in unzippedFiles)
                    {
                        try
                        {
                            File.Delete(filename);
                        }
                        catch(Exception)
                        {}
                    }
                }
                else
                {
                    // Errors on single entries still count as success once the summary listing the
                    // failed files has been shown.
                    if (nError > 0)
                    {
                        MessageBox.Show(GlobalStrings.ThereWereErrorsRestoringTheFile + "\r\n" + String.Format(GlobalStrings.FilesSuccessfullyRestored, unzippedFiles.Count) +
                            "\r\n\r\n" + GlobalStrings.FilesThatCouldNotBeRestored + "\r\n" + string.Join("\r\n", failedFiles), GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                    }
                    _restoreSucceeded = true;
                    // Setting DialogResult through BeginInvoke runs on the dialog's thread and
                    // ends its ShowDialog, which lets DoRestore return.
                    _progressDlg.BeginInvoke(new MethodInvoker(() => { _progressDlg.DialogResult = DialogResult.OK; }));

                }
			}
            catch (Exception ex)
            {
                // A failure outside the per-entry handler records its message and closes the
                // dialog on its own thread; DoRestore then shows the message.
                _restoreError = true;
                _restoreErrorMessage = ex.Message;
                _progressDlg.BeginInvoke(new MethodInvoker(() => { _progressDlg.Close(); }));
            }
            
        }

        /// <summary>
        /// Resolves the path against the base folder, then compares prefixes ignoring case. With
        /// base "C:\Trees", "Media\a.jpg" gives "C:\Trees\Media\a.jpg" and passes, while "..\x"
        /// gives "C:\x" and fails. The added separator stops "C:\TreesOther" from matching.
        /// </summary>
        private static bool IsInsideFolder(string baseFolder, string path)
        {
            string fullPath = Path.GetFullPath(Path.Combine(baseFolder, path));
            string root = baseFolder.TrimEnd(Path.DirectorySeparatorChar, Path.AltDirectorySeparatorChar) + Path.DirectorySeparatorChar;
            return fullPath.StartsWith(root, StringComparison.OrdinalIgnoreCase);
        }

        /// <summary>
        /// Handler for the progress dialog's Canceled event; it only sets the flag, and the worker
        /// thread reacts before it extracts the next entry.
        /// </summary>
        private void CancelRestore(object sender, EventArgs e)
        {
            _cancelRestore = true;
        }
    }
}
