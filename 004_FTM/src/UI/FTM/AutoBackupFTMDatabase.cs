/*
 * Backs up one database file into a zip archive on a worker thread while a modal progress dialog
 * runs on the UI thread. Run checks the source, derives and clears the destination, hands an
 * unstarted worker thread to the progress dialog and blocks in ShowDialog. ZipFiles writes the
 * archive and closes the dialog through Invoke, and AddFile streams the bytes and reports
 * progress. Cancelling only sets a flag, which the worker polls per block before padding the entry
 * and deleting the archive.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using ICSharpCode.SharpZipLib.Zip;
using FTM.Data.NextDB;
using FTM.Shared;
using FTM.Shared.Controls;
using FTM.UI.Common;

namespace FTM.UI.FTM
{
    public class AutoBackupFtmDatabase : IDisposable
    {
        private string _destFileName;
        private string _fileName;
        private ulong _estimatedSize;     // The estimated zip file size.
        /// <summary>
        /// Despite its name this counts bytes read so far; divided by _estimatedSize it gives the
        /// percent.
        /// </summary>
        private ulong _zipFilePosition;   // The order of zipped file to calculate the current progress.
        private ProgressDialog _progressDlg = null; // The progress dialog while backuping.
        /// <summary>
        /// Last percent sent to the dialog, so StepTo runs only when the value rises.
        /// </summary>
        private int _progressLastPercent;
        // used when forcing last block of file to be written out to zip file.
        private byte[] bogusData = new byte[1000];

        private AutoBackupFtmDatabase()
        {
        }
        /// <summary>
        /// destFileName may be null or empty; Run then puts a .ftmb file beside the source, e.g.
        /// C:\Trees\Smith.ftm gives C:\Trees\Smith.ftmb.
        /// </summary>
        public AutoBackupFtmDatabase(string fileName, string destFileName)
        {
            _fileName = fileName;
            _destFileName = destFileName;
        }

        #region Public Variables
        public bool IsCanceledBackup { get; set; }        // If we should cancel the backup operation

        /// <summary>
        /// Mainprocess of automatic backup data files.
        /// </summary>
        public void Run()
        {
            // The cursor reset sits after the try, so it also runs when the empty catch swallows
            // an error.
            FTMForm.Instance.Cursor = Cursors.WaitCursor;
            try
            {
                FileInfo fileInfo = new FileInfo(_fileName);
                // A missing or read-only source ends Run with no message and no archive.
                if (fileInfo.Exists && !fileInfo.IsReadOnly)
                {
                    if (string.IsNullOrEmpty(_destFileName))
                    {
                        _destFileName = Path.Combine(Path.GetDirectoryName(_fileName),
                            Path.GetFileNameWithoutExtension(_fileName) + ".ftmb");
                    }
                    if (File.Exists(_destFileName))
                    {
                        // An older archive is removed before the worker runs, so it is gone even
                        // if this backup is cancelled or fails.
                        File.Delete(_destFileName);
                    }
                    _estimatedSize = (ulong)fileInfo.Length;
                    
                    Thread backupThread = new Thread(ZipFiles);
                    // The worker formats MessageBox text from GlobalStrings, so it takes the
                    // caller's UI culture.
                    backupThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
                    backupThread.IsBackground = true;
                    IsCanceledBackup = false;

                    _progressDlg = new ProgressDialog(global::FTM.Shared.GlobalStrings.Backup, false, 100,
                                                      backupThread, null);
                    _progressDlg.Owner = FTMForm.Instance;
                    _progressDlg.CanCancel = true;
                    _progressDlg.SetText(null, GlobalStrings.BackupProgress);
                    _progressDlg.Canceled += new EventHandler(CancelBackup);

                    if (_progressDlg.Enabled)
                    {
                        // Blocks Run until the dialog closes; ZipFiles closes it by setting
                        // DialogResult or calling Close.
                        _progressDlg.ShowDialog();
                    }
                }
            }
            catch
            {
            }

            FTMForm.Instance.Cursor = Cursors.Default;
        }

        private void CancelBackup(object sender, EventArgs e)
        {
            IsCanceledBackup = true;
        }

        /// <summary>
        /// The worker thread to real back up the data.
        /// </summary>
        private void ZipFiles()
        {
            ZipOutputStream zipFile = null;
            try
            {
                zipFile = new ZipOutputStream(File.Create(_destFileName));

                string dir = Path.GetDirectoryName(_fileName);

                // The entry name is the path relative to dir, so the archive holds just the file
                // name.
                AddFile(zipFile, _fileName, dir);

                // Closing writes the zip directory and releases the file, which must happen before
                // it can be deleted below.
                zipFile.Close();

                // A cancelled archive holds filler data, so it is not kept.
                if (IsCanceledBackup && File.Exists(_destFileName))
                {
                    File.Delete(_destFileName);
                }

                // Setting DialogResult closes the modal dialog; from the worker it must be
                // marshalled to the UI thread with Invoke.
                if (!IsCanceledBackup && _progressDlg != null)
                {
                    if (_progressDlg.InvokeRequired)
                        _progressDlg.Invoke((MethodInvoker)(() => { _progressDlg.DialogResult = DialogResult.OK; }));
                    else
                        _progressDlg.DialogResult = DialogResult.OK;
                }
            }
            catch (Exception ex)
            {
                // We need to quit the progress dialog.
                if (_progressDlg != null)
                {
                    if (_progressDlg.InvokeRequired)
                        _progressDlg.Invoke((MethodInvoker)(() => { _progressDlg.Close(); }));
                    else
                        _progressDlg.Close();
                }
				
                // Only IO and access errors get a message box; any other exception just closes the
                // dialog.
                if (ex is IOException)
                {
                    MessageBox.Show(ex.Message, GlobalStrings.ProductName, 
                        MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
                else if (ex is UnauthorizedAccessException)
                {
                    MessageBox.Show(string.Format(GlobalStrings.CannotCreateAFileInBecauseYouDoNotHaveRightsInThatDirectory, Path.GetDirectoryName(_destFileName)), 
                        GlobalStrings.ProductName, MessageBoxButtons.OK, MessageBoxIcon.Warning);
                }
            }
        }

        private void AddFile(ZipOutputStream zipFile, string fileName, string startDir)
        {
            // Case-sensitive substring test on the whole path: photo.JPG gets level 3. Level 0
            // stores images that are already compressed.
            if (fileName.IndexOf(".jpg") > -1 || fileName.IndexOf(".gif") > -1)
            {
                zipFile.SetLevel(0);
            }
            else
            {
                zipFile.SetLevel(3);
            }

            // startDir must be the directory of fileName; the +1 skips the separator, e.g.
            // C:\Trees and C:\Trees\Smith.ftm give Smith.ftm.
            ZipEntry newEntry = new ZipEntry(fileName.Substring(startDir.Length + 1));
            FileInfo newInfo = new FileInfo(fileName);
            newEntry.DateTime = newInfo.LastWriteTime;
            // The declared size must equal the bytes written before the entry closes, which is why
            // a cancel pads the rest.
            newEntry.Size = newInfo.Length;

            zipFile.PutNextEntry(newEntry);

            FileStream s = File.OpenRead(fileName);
            // Progress and the cancel flag are checked once per 40960-byte block.
            byte[] buff = new byte[40960];
            int whole;
            long origSize = newInfo.Length;

            try
            {
                do
                {
                    whole = s.Read(buff, 0, buff.Length);
                    zipFile.Write(buff, 0, whole);
                    _zipFilePosition += (ulong)whole;
                    // Integer division before conversion: 81920 of 200000 bytes gives 8192000 /
                    // 200000 = 40.
                    double p = (100 * _zipFilePosition) / _estimatedSize;
                    int progressPercent = Convert.ToInt32(p);
                    // 100 is never sent here; success is shown by ZipFiles setting DialogResult.
                    if (progressPercent > _progressLastPercent && progressPercent < 100)
                    {
                        if (_progressDlg.InvokeRequired)
                            _progressDlg.Invoke((MethodInvoker)(() =>
                            {
                                _progressDlg.StepTo(progressPercent);
                            }));
                        else
                            _progressDlg.StepTo(progressPercent);

                        _progressLastPercent = progressPercent;
                    }

                    origSize -= whole;
                    if (IsCanceledBackup)
                    {
                        s.Close();

                        // Get the zip file back to a valid state.
                        for (; origSize > 0; origSize -= 1000)
                            zipFile.Write(bogusData, 0, (origSize < 1000 ? (int)origSize : 1000));
                        break;
                    }
                } while (whole > 0);
            }
            catch (Exception)
            {
                // Best-effort cleanup, then the original exception goes to ZipFiles for reporting.
                try { zipFile.CloseEntry(); } catch (Exception) { }
                try { zipFile.Close(); } catch (Exception) { }
                throw;
            }
            finally
            {
                s.Close();
            }
        }

        #endregion

        #region IDisposable Members

        /// <summary>
        /// Releases only the dialog; the zip stream is closed by ZipFiles.
        /// </summary>
        public void Dispose()
        {
            if (_progressDlg != null)
            {
                _progressDlg.Dispose();
                _progressDlg = null;
            }
        }

        #endregion
    }
}
