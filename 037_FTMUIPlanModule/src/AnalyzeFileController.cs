/*
 * Runs a database analysis of the storage in WorkItem.State["Plan_Storage"] on a background thread
 * while a modal progress dialog is shown. Run builds the thread and the dialog. DoAnalyze creates
 * the analyzer, passes its progress events to the dialog, and on success sets the dialog's result
 * to OK through the UI thread. A cancel from the dialog, or any exception, calls the analyzer's
 * Cancel and sets WorkItem.State["Cancelled"]. AnalizeFinishEvent is signalled whenever DoAnalyze
 * ends, so other threads can wait for the analysis to finish.
 */
using System;
using System.ComponentModel;
using System.IO;
using System.Threading;
using System.Windows.Forms;
using FTM.Data.DB;
using FTM.Shared;
using FTM.UI.Common;
using Microsoft.Practices.SmartClient.Library;

namespace FTM.UI.PlanModule
{
    public class AnalyzeFileController : WorkItemController
    {
        private IDbAnalyzer _analyzer;
        private ProgressDialog _progressDlg;
        private int _count;
        
        public override void Run()
        {
            IFtmFileDatabase storage = (IFtmFileDatabase)WorkItem.State["Plan_Storage"];
            Thread analyzeThread = new Thread(DoAnalyze);
            // Copies the caller's UI culture so that resource strings formatted on the worker use
            // the same language.
            analyzeThread.CurrentUICulture = Thread.CurrentThread.CurrentUICulture;
            // A background thread does not keep the process alive on exit.
            analyzeThread.IsBackground = true;
            String dlgTitle = String.Format(GlobalStrings.AnalyzeTitle, Path.GetFileNameWithoutExtension(storage.FileName));
            _progressDlg = new ProgressDialog(dlgTitle, true, 100, analyzeThread, new []{"action||",});
            // Cancelling is enabled only when an owner form has been given.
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

        public bool Extended { get; set; }

        public Form Owner { get; set; }

        private void CancelAnalyze(Object sender, EventArgs e)
        {
            // _analyzer stays null until DoAnalyze creates it, so a cancel before that point only
            // sets the state flag.
            _analyzer?.Cancel();
            WorkItem.State["Cancelled"] = true;
        }

        public void DoAnalyze()
        {
            try
            {
                IFtmFileDatabase storage = (IFtmFileDatabase)WorkItem.State["Plan_Storage"];
                _analyzer = storage.CreateAnalyzer(Extended);
                _analyzer.ProgressChanged += _analyzer_ProgressChanged;
                _analyzer.Analyze(storage);
                // With a null dialog, null != true holds but the ?. call does nothing, so only a
                // disposed dialog skips this; BeginInvoke does not block the worker.
                if (_progressDlg?.IsDisposed != true)
                    _progressDlg?.BeginInvoke((MethodInvoker)(() =>
                        {
                            _progressDlg.DialogResult = DialogResult.OK;
                        }));
            }
            catch (ArgumentException)
            {
                // An ArgumentException from creating or running the analyzer is reported to the
                // user before the dialog is closed.
                MessageBox.Show(GlobalStrings.OpenFileFailed, GlobalStrings.CompactingFileDialogTitle, MessageBoxButtons.OK, MessageBoxIcon.Error);
                CancelAnalyze(this, EventArgs.Empty);
                // Invoke runs the close on the dialog's UI thread and waits for it.
                _progressDlg.Invoke((MethodInvoker)(() =>
                {
                    _progressDlg.CanCancel = true;
                    _progressDlg.Close();
                }));
            }
            catch (Exception)
            {
                CancelAnalyze(this, EventArgs.Empty);
                _progressDlg.Invoke((MethodInvoker)(() =>
                {
                    _progressDlg.CanCancel = true;
                    _progressDlg.Close();
                }));
            }
            finally
            {
                // Runs on success and on both failure paths.
                AnalizeFinishEvent.Set();    
            }
        }

        /// <summary>
        /// An AutoResetEvent releases one waiting thread per Set and then resets itself.
        /// </summary>
        public AutoResetEvent AnalizeFinishEvent { get; } = new AutoResetEvent(false);

        private void _analyzer_ProgressChanged(object sender, ProgressChangedEventArgs e)
        {
            DbAnalyzerState state = (DbAnalyzerState)e.UserState;
            // Only every twentieth event updates the dialog: _count values 0, 20, 40… pass, so 45
            // events give 3 updates. _count is never reset.
            if (_count++ % 20 == 0)
            {
                _progressDlg.SetText(0, state.CurrentAction);
                _progressDlg.SetText(1, String.Format(Properties.Resources.AnalyzeFixed, state.CountFixed));
                _progressDlg.StepTo(e.ProgressPercentage);    
            }
        }

        protected override void OnTearingDown()
        {
            // After teardown _progressDlg is null, so the ?. calls in DoAnalyze do nothing.
            _progressDlg.Dispose();
            _progressDlg = null;
            base.OnTearingDown();
        }
    }
}
