/*
 * Runs export work on a background thread while a modal progress dialog is shown on the calling
 * thread. Work comes from either an IProgressDialogCallbacks object or a pair of prepare and
 * perform delegates. Start runs the prepare step, then shows the dialog; the worker runs the
 * perform step, then closes the dialog and calls FinalizeCallback on the captured dispatcher.
 * BaseCallbacks keeps the progress context only while its work runs and forwards document render
 * progress to it, and ExportReportCallbacks exports a report's source through an ExportFormatInfo.
 */
using System;
using System.Threading;
using DevExpress.XtraPrinting;
using DevExpress.XtraReports.UI;
using FTM.Reports;
using FTM.Reports.Export;
using FTM.Reports.Export.HTML;
using FTM.Reports.Export.PDF;
using FTM.Themes;
using System.Threading;
using System.Threading.Tasks;
using FTM.BaseWPF.Reports.Document;
using FTM.Workspace.Publish.Reports;
using Microsoft.Win32;
using TaldaTor.Shared;
using System.Threading;
using FTM.UI.PublishModule.Models.ReportOptions;
using FTM.UI.PublishModule.Utilities;
using FTM.Shared.Utilities;
using System.Drawing.Imaging;

namespace FTM.UI.PublishModule.ReportsWPF.ProgressUI
{
    internal class ProgressDialogHelper : IProgressDialogWorkContext
    {
        #region Nonpublic data members

        IProgressDialogCallbacks _callbacks;
        Func<bool> _prepareCB;
        Func<CancellationToken, IProgressDialogWorkContext, bool> _performCB;

        FTM.UI.Common.ProgressDialog _progressDlg;

        CancellationTokenSource _cts;
        CancellationToken _token;

        System.Windows.Threading.Dispatcher _callingDispatcher;

        /// <summary>
        /// Cleared by OnCanceled so that the worker does not close the dialog after a cancellation.
        /// </summary>
        bool _closeOnEnd = true;

        internal System.Action<bool> FinalizeCallback { get; set; }

        #endregion // Nonpublic data members

        #region .ctor

        internal ProgressDialogHelper(IProgressDialogCallbacks callbacks) {
            _callbacks = callbacks;
            _cts = new CancellationTokenSource();
            _token = _cts.Token;
        }

        internal ProgressDialogHelper(Func<bool> prepareCB, Func<CancellationToken, IProgressDialogWorkContext, bool> performCB, BookIndexer bookIndexer) {
            _prepareCB = prepareCB;
            _performCB = performCB;
            _cts = new CancellationTokenSource();
            _token = _cts.Token;
        }

        #endregion // .ctor

        #region Public methods

        /// <summary>
        /// If either prepare step returns false, no thread is created and no dialog is shown. The
        /// dispatcher is captured before ShowDialog, which blocks until the dialog closes.
        /// </summary>
        internal void Start() {
            if((_prepareCB != null && !_prepareCB()) || (_callbacks != null && !_callbacks.PrepareWorkWithProgress()))
                return;

            Thread workingThread = new Thread(WriteReportThread) {
                CurrentUICulture = Thread.CurrentThread.CurrentUICulture,
                IsBackground = true
            };
            _progressDlg = new FTM.UI.Common.ProgressDialog(Localized.Get("Exporting to file..."), 
                                                                  true, 100, true, null, workingThread) {
                CanCancel = true
            };
            _progressDlg.Canceled += OnCanceled;    // to handle cancellation
            _progressDlg.FormClosed += OnClosed;
            _callingDispatcher = System.Windows.Threading.Dispatcher.CurrentDispatcher;
            _progressDlg.ShowDialog();
        }
        #endregion // Public methods

        #region Event handlers

        /// <summary>
        /// Stops the worker from closing the dialog at the end and signals the token passed to the
        /// perform step.
        /// </summary>
        void OnCanceled(object sender, EventArgs e) {
            _progressDlg.Canceled -= OnCanceled;
            _closeOnEnd = false;
            _cts?.Cancel();
        }

        void OnClosed(object sender, System.Windows.Forms.FormClosedEventArgs e) {
            _progressDlg.Canceled -= OnCanceled;
            _progressDlg.FormClosed -= OnClosed;
            // With the field null, both the worker's close step and UpdateProgress skip the
            // dialog.
            _progressDlg = null;
        }

        #endregion // Event handlers

        #region Private methods


        /// <summary>
        /// The perform delegate takes precedence over the callbacks object; an exception from
        /// either leaves res false. The token source is disposed once the work returns.
        /// </summary>
        void WriteReportThread(object param) {

            bool res = false;
            try {
                if(_performCB != null) {
                    res = _performCB(_cts.Token, this);
                } else {
                    res = _callbacks?.PerformWorkWithProgress(_cts.Token, this) ?? false;
                }
            }
            catch {
            }
            _cts?.Dispose();
            _cts = null;
            _token = CancellationToken.None;

            // Close progress box
            if(_progressDlg != null) {
                _progressDlg.Canceled -= OnCanceled;
                _progressDlg.FormClosed -= OnClosed;
                System.Threading.Thread.Sleep(300);
                // The close is marshalled onto the dialog's thread with BeginInvoke, after a 300
                // ms pause.
                if(_closeOnEnd)

                    _progressDlg.BeginInvoke((System.Windows.Forms.MethodInvoker)(() => {
                        _progressDlg.DialogResult = System.Windows.Forms.DialogResult.OK;
                        _progressDlg.Close();
                    }));
            }
            if(_callingDispatcher != null && FinalizeCallback != null) {
                // Invoke blocks the worker thread until FinalizeCallback has run on the dispatcher
                // captured in Start.
                _callingDispatcher.Invoke(() => { FinalizeCallback(res); });
            }
        }

        #endregion // Private methods

        #region IProgressDialogWorkContext implementation
        /// <summary>
        /// Starts at -1 so the first update always reaches the dialog.
        /// </summary>
        int _prevProgr = -1;

        /// <summary>
        /// Progress in the 0 to 1 range is turned into a rounded percentage, and the dialog is
        /// updated only when that whole number changes: 0.456 gives 46, and a later 0.459 also
        /// gives 46 and is not sent again.
        /// </summary>
        public void UpdateProgress(double progress) {
            if(_progressDlg != null) {
                var val = (int)Math.Round(100 * progress);
                if(_prevProgr != val) {
                    _prevProgr = val;
                    _progressDlg.SetPosition(val);
                }
            }
        }
        #endregion
    }

    internal abstract class BaseCallbacks : IProgressDialogCallbacks, FTM.BaseWPF.Reports.Document.IDocumentRenderContext
    {
        protected BaseCallbacks() {
        }

        public virtual bool PrepareWorkWithProgress() {
            return true;
        }

        #region IProgressDialogCallbacks
        /// <summary>
        /// Stores the context and token only for the duration of the work and clears them in
        /// finally, so progress reported afterwards is dropped.
        /// </summary>
        public bool PerformWorkWithProgress(CancellationToken token, IProgressDialogWorkContext context) {
            _context = context;
            this.Token = token;
            bool res = false;
            try {
                res = this.PerformWorkWithProgress(token);
            } finally {
                _context = null;
                this.Token = CancellationToken.None;
            }
            return res;
        }
        #endregion // IProgressDialogCallbacks

        protected abstract bool PerformWorkWithProgress(CancellationToken token);

        public CancellationToken Token { get; private set; }

        #region IDocumentRenderContext implementation

        public void DocumentRenderWillStart() {
        }
        public void DocumentRenderDidFinish(bool succeeded) {
        }

        IProgressDialogWorkContext _context;

        public void DocumentRenderProgressUpdated(double progress) {
            _context?.UpdateProgress(progress);
        }
        #endregion
    }

    internal class ExportReportCallbacks : BaseCallbacks
    {
        private ExportFormatInfo _formatInfo;
        private Report _report;

        internal ExportReportCallbacks(ExportFormatInfo fi, Report report)
            : base() {
            _formatInfo = fi;
            _report = report;
        }

        public override bool PrepareWorkWithProgress() {
            return _formatInfo.TryPrepareExporter();
        }

        /// <summary>
        /// Returns false without exporting when the report has no source, and also when the export
        /// throws TaskCanceledException. Passing this as the render context sends the exporter's
        /// progress to the dialog through DocumentRenderProgressUpdated.
        /// </summary>
        protected override bool PerformWorkWithProgress(CancellationToken token) {
            bool exportRes = false;
            if(_report.Source != null) {
                try {
                    exportRes = _formatInfo.DoExport(_report.Source, this);
                } catch(TaskCanceledException) {
                }
            }
            return exportRes;
        }
    }
}
