using System;
using System.ComponentModel;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The non-threaded worker: RunWorkerAsync does the work on the caller's thread and raises
    /// ProgressChanged and RunWorkerCompleted there before it returns.
    /// </summary>
    public class NullBackgroundWorkerEx : IBackgroundWorkerEx, IDisposable
    {
        private bool isBusy;
        private bool cancellationPending;

        public event DoWorkEventHandler DoWork;
        public event ProgressChangedEventHandler ProgressChanged;
        public event RunWorkerCompletedEventHandler RunWorkerCompleted;

        public bool WorkerSupportsCancellation { get; set; }
        public bool WorkerReportsProgress { get; set; }

        public bool IsBusy
        {
            get { return isBusy; }
        }

        public bool CancellationPending
        {
            get { return cancellationPending; }
        }

        public void RunWorkerAsync(object argument)
        {
            isBusy = true;
            cancellationPending = false;
            DoWorkEventArgs doWorkArgs = new DoWorkEventArgs(argument);
            Exception error = null;
            try
            {
                if (DoWork != null)
                {
                    DoWork(this, doWorkArgs);
                }
            }
            catch (Exception ex)
            {
                error = ex;
            }
            isBusy = false;
            if (RunWorkerCompleted != null)
            {
                RunWorkerCompleted(this, new RunWorkerCompletedEventArgs(error == null ? doWorkArgs.Result : null, error, doWorkArgs.Cancel));
            }
        }

        public void CancelAsync()
        {
            cancellationPending = true;
        }

        public void ReportProgress(int percentProgress, object userState)
        {
            if (ProgressChanged != null)
            {
                ProgressChanged(this, new ProgressChangedEventArgs(percentProgress, userState));
            }
        }

        /// <summary>
        /// Holds nothing to release (the chart preview disposes its workers alike).
        /// </summary>
        public void Dispose()
        {
        }
    }
}
