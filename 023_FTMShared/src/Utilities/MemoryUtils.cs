/*
 * Reports this process's working set as a percentage of a fixed 1 GB. It can also probe whether a
 * block of memory could be reserved. MemoryCheckingScope runs a callback under a once-per-second
 * memory watch, and that watch calls onLimitExceeded when usage reaches the given limit.
 */
using System;
using System.Diagnostics;
using System.Runtime;
using System.Threading;
using System.Threading.Tasks;

namespace FTM.Shared.Utilities
{
    public class MemoryUtils
    {
        protected readonly Process ThisProcess;
        /// <summary>
        /// Percentages are relative to this constant rather than the machine's memory, so they can
        /// pass 100.
        /// </summary>
        protected const double AvailableMem = 1024.0 * 1024 * 1024; // 1 GB in bytes
        protected object LockObject = new object();

        public MemoryUtils()
        {
            ThisProcess = Process.GetCurrentProcess();
        }

        public double PercentMemoryUsed
        {
            get
            {
                double ret;

                lock (LockObject)
                {
                    ThisProcess.Refresh();
                    // Refresh is needed for a current reading. A 512 MB working set gives
                    // 536870912 / 1073741824 * 100 = 50.
                    ret = Convert.ToDouble(ThisProcess.WorkingSet64) / AvailableMem * 100.0;
                }

                return ret;
            }
        }

        public double PercentMemoryUnused
        {
            // Goes negative once the working set exceeds 1 GB.
            get => 100.0 - PercentMemoryUsed;
        }

        public bool IsAvailable(int sizeInMegabytes)
        {
            bool isAvailable = true;

            try
            {
                // The reservation is released at once, so this only tests whether the size could
                // be had at that moment.
                var failPoint = new MemoryFailPoint(sizeInMegabytes);
                failPoint.Dispose();
            }
            catch (InsufficientMemoryException)
            {
                isAvailable = false;
            }

            return isAvailable;
        }

        public static double ConvertBytesToMegaBytes(long bytes)
        {
            return bytes / 1024f / 1024f;
        }

        private async void StartMemoryCheckingTask(double memoryLimitInPercent, CancellationTokenSource cts, Action onLimitExceeded)
        {
            var token = cts.Token;

            // Usage is checked before the first delay, so a limit that is already passed fires the
            // callback at once. Cancellation ends the loop silently.
            while (PercentMemoryUsed < memoryLimitInPercent)
            {
                try
                {
                    await Task.Delay(1000, token);
                }
                catch (OperationCanceledException)
                {
                    return;
                }
            }

            onLimitExceeded?.Invoke();
        }

        public void MemoryCheckingScope(double memoryLimitInPercent, Action<CancellationToken> checkingScope, Action onLimitExceeded)
        {
            using var memoryMonitorCts = new CancellationTokenSource();
            StartMemoryCheckingTask(memoryLimitInPercent, memoryMonitorCts, onLimitExceeded);

            try
            {
                checkingScope?.Invoke(memoryMonitorCts.Token);
            }
            catch (OutOfMemoryException)
            {
                onLimitExceeded?.Invoke();
            }
            finally
            {
                // Cancelling ends the pending one-second wait, which makes the watch loop return
                // without calling onLimitExceeded.
                memoryMonitorCts.Cancel();
            }
        }
    }
}
