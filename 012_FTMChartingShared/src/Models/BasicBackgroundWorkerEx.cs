using System.ComponentModel;

namespace FTM.Charting.Shared.Models
{
    /// <summary>
    /// The threaded worker: a BackgroundWorker seen through IBackgroundWorkerEx.
    /// </summary>
    public class BasicBackgroundWorkerEx : BackgroundWorker, IBackgroundWorkerEx
    {
    }
}
