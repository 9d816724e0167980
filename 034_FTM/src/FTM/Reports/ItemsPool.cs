/*
 * Lays out report items in parallel and paginates them in order. A feeding task walks the source's
 * items, then any post-generated items, into a bounded queue and releases the semaphore once per
 * item. Up to four STA threads each run a WPF dispatcher loop that takes items off the queue and
 * passes them to the layout callback with a per-thread context. A separate STA thread calls the
 * paginate callback for each fed index in order, then the completion callback. The shared
 * counters, flags and queue tie the stages together, and FinalizeProcessing disposes the contexts
 * and semaphore once both sides finish.
 */
using System;
using System.Collections.Generic;
using System.Runtime.ExceptionServices;
using System.Threading;
using System.Threading.Tasks;
using System.Windows.Threading;
using FTM.BaseWPF;

namespace FTM.Reports {
    class ItemsPool {
        /// <summary>
        /// Upper bound on worker threads; a thread is started only when an item arrives for it, so
        /// a report with two items starts two.
        /// </summary>
        readonly int NUM_LAYOUT_THREADS = 4;
        /// <summary>
        /// Back-pressure limit: feeding sleeps while the queue holds more than this many items, so
        /// up to 201 can be queued.
        /// </summary>
        readonly int QUEUE_MAX_LENGTH = 200;

        private Queue<ReportDataItem> _items;
        private SemaphoreSlim _sema;
        private ThreadLocal<PerThreadLayoutContext> _contextTls;

        readonly Action<ReportDataItem, PerThreadLayoutContext> _layoutCB;
        readonly Action<int, PerThreadLayoutContext, CancellationToken> _paginateCB;
        readonly Action<ReportPaginator.Source, PerThreadLayoutContext, CancellationToken> _paginationCompleteCB;
        readonly Func<XAMLResource> _resourceCreator;

        readonly ReportPaginator.Source _source;
        /// <summary>
        /// Written only by the feeding thread and polled by the consumer thread as the number of
        /// indices it may paginate.
        /// </summary>
        int _fedItemsCount;
        bool _feedingCompleted;
        /// <summary>
        /// Number of items taken off the queue by workers, updated with Interlocked; compared
        /// against _fedItemsCount by IsIncomplete.
        /// </summary>
        int _outCnt;
        Action<int> _progressCB;
        bool _cancelled;

        public ItemsPool(ReportPaginator.Source src, Action<ReportDataItem, PerThreadLayoutContext> layoutCB,
                         Action<int, PerThreadLayoutContext, CancellationToken> paginateCB,
                         Action<ReportPaginator.Source, PerThreadLayoutContext, CancellationToken> paginationCompleteCB,
                         Func<XAMLResource> resourceCreator) {
            _items = new Queue<ReportDataItem>();
            // Maximum count is 200 + 4 + 1 = 205: at most 201 queued items, each with one release,
            // plus one shutdown release per started worker.
            _sema = new SemaphoreSlim(0, QUEUE_MAX_LENGTH + NUM_LAYOUT_THREADS + 1);
            // Each thread that reads Value gets its own context, built on first access from a
            // fresh resource. Both the layout workers and the consumer thread use it.
            _contextTls = new ThreadLocal<PerThreadLayoutContext>(CreatePerThreadContext);
            _source = src;
            _layoutCB = layoutCB;
            _paginateCB = paginateCB;
            _paginationCompleteCB = paginationCompleteCB;
            _resourceCreator = resourceCreator;
        }

        private PerThreadLayoutContext CreatePerThreadContext() {
            return new PerThreadLayoutContext(_resourceCreator());
        }

        public Task StartProcessing(Action<int> progressCB, CancellationToken token) {
            _feedingCompleted = false;
            _fedItemsCount = 0;
            // The continuation marks feeding done whatever the outcome, so the consumer loop can
            // exit. It then rethrows a feeding fault, so fTask faults with the original exception.
            var fTask = StartFeeding(progressCB, token).ContinueWith(t => { _feedingCompleted = true; if(t.IsFaulted) t.GetAwaiter().GetResult(); });
            var cTask = StartConsuming(token);
            // Cleanup runs only after both sides have finished. The returned task then carries the
            // feeding outcome through fTask.
            return Task.WhenAll(fTask, cTask).ContinueWith(t => { FinalizeProcessing(); fTask.GetAwaiter().GetResult(); });
        }

        /// <summary>
        /// Creates the worker threads up front but starts them lazily inside the loop. The feeding
        /// task does not finish until every started worker has exited, so _outCnt is final by then.
        /// </summary>
        private Task StartFeeding(Action<int> progressCB, CancellationToken token) {
            _progressCB = progressCB;
            _cancelled = false;
            _source.ItemsSource.ClearCache();
            _source.ItemsSource.ReportGenerationWillStart();

            int numThreads = NUM_LAYOUT_THREADS;
            Thread[] allThreads = new Thread[numThreads];
            for(int i = 0; i < numThreads; i++) {
                var t = new Thread(LayoutEntryPoint);
                t.SetApartmentState(ApartmentState.STA);
                t.Name = "LayoutEntryPoint " + i;
                allThreads[i] = t;
            }

            var enumerator = _source.ItemsSource.GetEnumerator();

            return Task.Run(() => {
                Thread.CurrentThread.Name = "Layout Feeding";
                int currentNumThreads = 0;
                int idx = 0;
                ExceptionDispatchInfo feedError = null;

                try {
                    while(enumerator.MoveNext()) {
                        ReportDataItem item = enumerator.Current;
                        // The item is queued before its worker is started, so the new thread's
                        // first wait already has a release to consume.
                        EnqueueItem(item, token);
                        token.ThrowIfCancellationRequested();

                        // Holds only while idx is below four, starting one thread per item: item 0
                        // starts thread 0, item 1 starts thread 1, and so on; from the fifth item
                        // on, currentNumThreads stays 4 and no thread starts.
                        if(currentNumThreads == idx && currentNumThreads < numThreads) {
                            allThreads[currentNumThreads].Start(token);
                        }

                        if(idx < numThreads) {
                            currentNumThreads++;
                        }

                        idx++;
                    }
                }
                catch(OperationCanceledException) {
                    // Cancellation is not rethrown; the post-generated phase below then fails its
                    // first enqueue on the same token and also ends.
                    _cancelled = true;
                }
                catch(Exception e) {
                    feedError = ExceptionDispatchInfo.Capture(e);
                }

                try {
                    // Post-generated items are requested only if the main walk did not fail,
                    // starting at idx, the count fed so far; a null result skips the phase.
                    var extraItems = feedError == null ? _source.ItemsSource.GetPostgeneratedItems(idx) : null;
                    if(extraItems != null) {
                        foreach(var item in extraItems) {
                            EnqueueItem(item, token);
                            token.ThrowIfCancellationRequested();

                            if(currentNumThreads == idx && currentNumThreads < numThreads) {
                                allThreads[currentNumThreads].Start(token);
                            }

                            if(idx < numThreads) {
                                currentNumThreads++;
                            }

                            idx++;
                        }
                    }
                }
                catch {
                    // Any failure while adding post-generated items is recorded as a cancellation
                    // and is not rethrown.
                    _cancelled = true;
                }

                // One extra release per started worker. Once the queue is drained, each worker
                // wakes on one of these, finds the queue empty and shuts its dispatcher down.
                idx = 0;
                for(; idx < currentNumThreads; idx++) {
                    _sema.Release();
                }

                idx = 0;
                for(; idx < currentNumThreads; idx++) {
                    // Waits for every started worker, so the final progress report below sees the
                    // complete _outCnt.
                    allThreads[idx].Join();
                }

                // final action
                _progressCB?.Invoke(_outCnt);
                // Rethrows a main-walk failure with its original stack trace, after the workers
                // have been stopped.
                feedError?.Throw();
            }, token);
        }

        /// <summary>
        /// Spins with 10 ms sleeps, outside the lock, until the queue has room, and checks
        /// cancellation on each round. The count and the release happen only after a successful
        /// enqueue.
        /// </summary>
        private void EnqueueItem(ReportDataItem item, CancellationToken token) {
            while(true) {
                token.ThrowIfCancellationRequested();

                var sleep = false;
                lock(_items) {
                    if(_items.Count > QUEUE_MAX_LENGTH) {
                        sleep = true;
                    }
                    else {
                        _items.Enqueue(item);
                        break;
                    }
                }

                if(sleep) {
                    Thread.Sleep(10);
                }
            }

            _fedItemsCount++;
            _sema.Release();
        }

        /// <summary>
        /// Each worker owns a WPF dispatcher. The loop is queued first, then Dispatcher.Run pumps
        /// until the loop requests shutdown; the token arrives boxed through Thread.Start.
        /// </summary>
        private void LayoutEntryPoint(object tokenObj) {
            Dispatcher.CurrentDispatcher.InvokeAsync(()=>LayoutWithinDispatcher((CancellationToken)tokenObj),
                                                     DispatcherPriority.Normal);
            Dispatcher.Run();
        }

        /// <summary>
        /// async void: every await resumes on this thread's dispatcher. Each semaphore release
        /// yields one item, or an empty queue, which is the shutdown signal. Any exception ends the
        /// loop, and shutdown is still requested, so the feeder's Join can return.
        /// </summary>
        internal async void LayoutWithinDispatcher(CancellationToken token) {
            PerThreadLayoutContext threadContext = _contextTls.Value;
            try {
                while(true) {
                    await _sema.WaitAsync();
                    token.ThrowIfCancellationRequested();
                    ReportDataItem item;
                    lock(_items) {
                        if(_items.Count == 0) {
                            break;
                        }

                        item = _items.Dequeue();
                    }

                    // Counted before the layout callback runs, so progress reflects items taken
                    // rather than items finished.
                    Interlocked.Increment(ref _outCnt);
                    _layoutCB?.Invoke(item, threadContext);
                    // Awaiting a dispatcher operation lets other queued work on this thread run
                    // between items.
                    await Dispatcher.CurrentDispatcher.InvokeAsync(() => {
                                                                       _progressCB?.Invoke(_outCnt);
                                                                   });
                }
            }
            catch(OperationCanceledException) {
                _cancelled = true;
            }
            catch {}

            Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
        }


        /// <summary>
        /// The task completes once Dispatcher.Run returns, which happens after the finally block
        /// requests shutdown even if pagination throws. If Run itself throws, the task faults
        /// instead.
        /// </summary>
        private Task StartConsuming(CancellationToken token) {
            var tcs = new TaskCompletionSource<object>();
            var pCPointsThread = new Thread(() => {
                try {
                    Dispatcher.CurrentDispatcher.InvokeAsync(() => {
                                                                 try {
                                                                     ConsumeLayoutsInternal(token);
                                                                 }
                                                                 finally {
                                                                     Dispatcher.CurrentDispatcher.BeginInvokeShutdown(DispatcherPriority.Normal);
                                                                 }
                                                             });
                    Dispatcher.Run();
                    tcs.SetResult(null);
                }
                catch(Exception e) {
                    tcs.SetException(e);
                }
            }) {Name = "Layout Consume"};

            pCPointsThread.SetApartmentState(ApartmentState.STA);
            pCPointsThread.Start();

            return tcs.Task;
        }

        /// <summary>
        /// Polls in index order: it paginates each index below _fedItemsCount and sleeps 10 ms when
        /// caught up. It exits only when feeding is marked complete and every fed index is done.
        /// The paginate callback receives only the index, not the item.
        /// </summary>
        private void ConsumeLayoutsInternal(CancellationToken token) {
            PerThreadLayoutContext threadContext = _contextTls.Value;

            int idx = 0;
            while (!_feedingCompleted || idx < _fedItemsCount) {
                if (idx < _fedItemsCount) {
                    _paginateCB?.Invoke(idx, threadContext, token);
                    idx++;
                }
                else {
                    Thread.Sleep(10);
                }
            }
            
            // final action
            _paginationCompleteCB?.Invoke(_source, threadContext, token);           
        }

        public bool IsIncomplete {
            get {
                // For example, 10 items fed but only 7 taken by workers before cancellation gives
                // true.
                return _fedItemsCount != _outCnt;
            }
        }

        /// <summary>
        /// Disposing the thread-local store disposes the per-thread contexts it created, and the
        /// semaphore is released as well. The second collection reclaims objects freed by the
        /// finalizers run in between.
        /// </summary>
        private void FinalizeProcessing() {
            _contextTls?.Dispose();
            _contextTls = null;
            _sema?.Dispose();
            _sema = null;
            _progressCB = null;
            GC.Collect();
            GC.WaitForPendingFinalizers();
            GC.Collect();
        }
    }
}
