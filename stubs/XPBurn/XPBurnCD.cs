// Stand-in for XPBurn's XPBurnCD, the CD recorder (IMAPI) that the Plan module's BackupFileView
// and BackupFileWorker call: only the members they call. Recording drives a device; this stand-in
// finds no recorder: RecorderDrives is empty, and a recording ends at once with an error.
using System.Collections;
using System.Threading;

namespace XPBurn
{
    public delegate void NotifyCDProgress(int nCompletedSteps, int nTotalSteps);

    public delegate void NotifyCompletionStatus(uint status);

    public class XPBurnCD
    {
        /// <summary>
        /// The recorders found: none.
        /// </summary>
        public ArrayList RecorderDrives
        {
            get { return new ArrayList(); }
        }

        public bool IsError { get; private set; }

        public event NotifyCDProgress AddProgress;

        public event NotifyCDProgress BlockProgress;

        public event NotifyCompletionStatus BurnComplete;

        public void AddFile(string fileName, string nameOnDisc)
        {
        }

        /// <summary>
        /// The recording thread, for the caller to start; with no recorder it reports the error
        /// and completes.
        /// </summary>
        public Thread RecordDisc(bool simulate, bool ejectAfterBurn)
        {
            return new Thread(() =>
            {
                IsError = true;
                BurnComplete?.Invoke(1);
            }) { IsBackground = true };
        }
    }
}
