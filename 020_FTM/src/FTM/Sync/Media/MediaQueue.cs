/*
 * Runs media commands on a fixed pool of background threads. Each thread owns a
 * CancelableCommandQueue, and all queues share one CancellationTokenSource. AddCommandToQueue
 * spreads commands over the queues round-robin. Each thread waits until its queue signals a new
 * command, the shutdown event is set, or the token is cancelled, and runs its queue after each
 * wake-up other than shutdown. Dispose sets the shutdown event and stops accepting further
 * commands.
 */
namespace FTM.Sync.Media
{
    using System;
    using System.Collections.Generic;
    using System.Threading;

    using FTM.Sync.Media;
    using Microsoft.Practices.SmartClient.Library.Commands;
    using System.Globalization;

    public sealed class MediaQueue : IDisposable
    {
        private static readonly object syncLock = new object();

        /// <summary>
        /// Sets both how many threads and queues the constructor creates and the wrap-around point
        /// of the round-robin index.
        /// </summary>
        private static int thread_Count = 10;

        private bool disposed;

        public CancellationTokenSource CancelationSource { get; private set; }

        private readonly ManualResetEvent shutdownEvent = new ManualResetEvent(false);

        private List<OperatingPair> operatingPairs = new List<OperatingPair>();
        /// <summary>
        /// Lets each thread find its own queue by looking up Thread.CurrentThread. Entries must
        /// exist before the thread starts.
        /// </summary>
        private Dictionary<Thread, CommandQueue> threadDict = new Dictionary<Thread, CommandQueue>();

        /// <summary>
        /// Index of the queue that receives the next command. It cycles from 0 to thread_Count - 1.
        /// </summary>
        int nextQueue;

        public MediaQueue()
        {
            CancelationSource = new CancellationTokenSource();

            // Threads are only created here. Starting them waits until every pair has been added
            // to both collections.
            for (int i = 0; i < thread_Count; i++)
            {
                OperatingPair op = new OperatingPair();
                op.queue = new CancelableCommandQueue(CancelationSource.Token);
                op.thread = new Thread(new ThreadStart(this.ThreadHandler));

                threadDict.Add(op.thread, op.queue);
                operatingPairs.Add(op);
                // New threads would otherwise not get the creating thread's UI culture, so
                // culture-dependent formatting in commands would differ.
                op.thread.CurrentUICulture = CultureInfo.CurrentUICulture;
                // Background threads do not keep the process alive once the application's other
                // threads end.
                op.thread.IsBackground = true;
            }

            // All dictionary entries exist before any thread starts, so each ThreadHandler lookup
            // finds its queue and nothing writes to the dictionary while the threads read it.
            foreach (OperatingPair thisPair in operatingPairs)
            {
                thisPair.thread.Start();
            }
        }

        private void ThreadHandler()
        {
            CommandQueue queue = threadDict[Thread.CurrentThread];

            // The order matters. WaitAny returns the lowest signaled index, and index 0, the
            // shutdown event, is the only result that ends the loop by itself.
            var events = new WaitHandle[] { shutdownEvent, queue.NewCommandWaitHandle, CancelationSource.Token.WaitHandle };

            // A wake-up by cancellation (index 2) still runs the queue once more. The loop then
            // exits on the next check of IsCancellationRequested.
            while (!CancelationSource.Token.IsCancellationRequested && WaitHandle.WaitAny(events) != 0)
            {
                queue.Run();
            }
        }

        public void AddCommandToQueue(ICommand command)
        {
            if (!disposed)
            {
                // Round-robin over the queues. With 10 queues, nextQueue 9 receives a command,
                // becomes 10 and wraps to 0. Commands added after Dispose are dropped.
                operatingPairs[nextQueue].queue.Add(command);

                nextQueue++;
                if (nextQueue >= thread_Count)
                {
                    nextQueue = 0;
                }
            }

        }

        public void ClearQueue()
        {
            // Empties each queue but leaves the threads running and the round-robin position
            // unchanged.
            foreach (OperatingPair thisPair in operatingPairs)
            {
                thisPair.queue.Clear();
            };
        }


        public void Dispose()
        {
            if (!disposed)
            {
                // Ends each thread's loop once its WaitAny returns. The cancellation token is not
                // cancelled here, and the threads are not joined.
                shutdownEvent.Set();

                // Emptying operatingPairs after the event is set leaves AddCommandToQueue nothing
                // to index, which is why the disposed flag guards it.
                operatingPairs.Clear();
                threadDict.Clear();

                disposed = true;
            }
        }

        /// <summary>
        /// Pairs a worker thread with the queue it drains. The same pairing is kept in threadDict
        /// for lookup by thread.
        /// </summary>
        struct OperatingPair
        {
            public Thread thread;
            public CommandQueue queue;
        }
    }
}
