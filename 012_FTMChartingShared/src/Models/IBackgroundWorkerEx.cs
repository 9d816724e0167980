using System.ComponentModel;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The worker a chart's options load the chart's gadgets with: a threaded one
    /// (BasicBackgroundWorkerEx) on screen, a non-threaded one (NullBackgroundWorkerEx) where the
    /// chart must be whole when the call returns (printing, export, books).
    /// </summary>
    public interface IBackgroundWorkerEx
    {
        event DoWorkEventHandler DoWork;
        event ProgressChangedEventHandler ProgressChanged;
        event RunWorkerCompletedEventHandler RunWorkerCompleted;

        bool WorkerSupportsCancellation { get; set; }
        bool WorkerReportsProgress { get; set; }
        bool IsBusy { get; }
        bool CancellationPending { get; }

        void RunWorkerAsync(object argument);
        void CancelAsync();
        void ReportProgress(int percentProgress, object userState);
    }
}
