/*
 * Checks the integrity of the file named by FileName on a worker thread behind a progress dialog,
 * and offers to repair it if the check fails. DoWork runs a ProcessFileConverter in Check mode. If
 * that integrity check fails and the user has not cancelled, a DamagedFtmTree prompt is shown on
 * the UI thread. On OK the converter runs again in Repair mode. The outcome is kept in _cancel,
 * which the dialog's Canceled event can also set. When the work ends, _cancel is copied into
 * WorkItem.State["Cancelled"], CheckIntegrityFinishEvent is signalled and the dialog is closed
 * through the UI thread.
 */
using System;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FTM.Data.NextDB;
using FTM.Data.NextDB.Converters;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    public class CheckAndFixIntegrityFileController : WorkItemController
    {
        private ProgressDialog _progressDlg;
        private bool _cancel = false;

        public override void Run()
        {
            Thread checkAndFixIntegrityThread = new Thread(DoWork);
            String dlgTitle = String.Format(GlobalStrings.AnalyzeTitle, Path.GetFileNameWithoutExtension(FileName));
            _progressDlg = new ProgressDialog(dlgTitle, false, 0, checkAndFixIntegrityThread, new[] { "action||", });
            if (this.Owner != null)
            {
                _progressDlg.Owner = this.Owner;
                _progressDlg.CanCancel = true;
            }
            _progressDlg.Canceled += CancelAnalyze;
            if (_progressDlg.Enabled)
            {
                _progressDlg.ShowDialog();
            }
            
        }

        public Form Owner { get; set; }

        public String FileName { get; set; }

        private void DoWork()
        {
            try
            {
                FileConverter converter = new ProcessFileConverter(new FileDescriptor(0, 0), new FileDescriptor(0, 0));
                converter.Convert(FileName,FileConverter.ActionBeforeConvert.Check);
            }
            catch (FileConverterIntegrityCheckFailedException)
            {
                // After a user cancel no prompt is shown and _cancel stays true.
                if (!_cancel)
                {
                    // The lambda captures this local; Invoke is synchronous, so it is assigned
                    // before the if below reads it.
                    bool fixFile = false;
                    _progressDlg.Invoke((Action)(() =>
                    {
                        // The prompt is shown modally over the progress dialog on the UI thread.
                        using (var frm = new DamagedFtmTree(String.Format(GlobalStrings.CannotOpenFileTheFileMayBeDamaged, Path.GetFileName(FileName))))
                        {
                            var dialogResult = frm.ShowDialog(_progressDlg);
                            fixFile = dialogResult == DialogResult.OK;
                        }
                    }));
                    if (fixFile)
                    {
                        try
                        {
                            String descr = String.Format(GlobalStrings.RepairingFile,Path.GetFileNameWithoutExtension(FileName));
                            _progressDlg.SetText(-1, descr);
                            FileConverter converter = new ProcessFileConverter(new FileDescriptor(0, 0), new FileDescriptor(0, 0));
                            converter.Convert(FileName, FileConverter.ActionBeforeConvert.Repair);
                            // A successful repair leaves _cancel false, so the file counts as
                            // usable.
                            _cancel = false;
                        }
                        catch
                        {
                            // Any failure during repair marks the operation as cancelled.
                            _cancel = true;
                        }
                    }
                    else
                    {
                        _cancel = true;
                    }
                }
            }
            catch
            {
                // Any other failure of the check leaves the file unusable.
                _cancel = true;
            }
            finally
            {
                // Signalled whatever path the check took.
                CheckIntegrityFinishEvent.Set();    
            }
            // Ends up true after a cancel, a declined or failed repair, or any other error, and
            // false after a clean check or a successful repair.
            WorkItem.State["Cancelled"] = _cancel;
            
            // Closing is marshalled to the dialog's UI thread, as the worker cannot touch the form
            // directly.
            _progressDlg.Invoke((MethodInvoker)(() =>
            {
                _progressDlg.CanCancel = true;
                _progressDlg.Close();
            }));
        }

        public AutoResetEvent CheckIntegrityFinishEvent { get; } = new AutoResetEvent(false);
        
        private void CancelAnalyze(Object sender, EventArgs e)
        {
            // Setting the field as well as the state makes DoWork skip the repair prompt and write
            // true at the end.
            _cancel = true;
            WorkItem.State["Cancelled"] = true;
        }
    }
}
