/*
 * Spreads queued requests evenly across each calendar minute so that the server's throttle credit
 * lasts until the minute ends. Delay enqueues a Guid with a completion source. A background loop
 * started by the constructor waits until _nextStepAfter, computes the next step from the remaining
 * credit and the average processing time, then dequeues one item and releases its waiter.
 * BlockedOn pushes both the next step and the blocked period past a Retry-After delay.
 */
using System;
using System.Collections.Generic;
using System.Threading;
using System.Threading.Tasks;

using WebServiceProxies.API3;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public class ThrottlingManagerStretch
        : ThrottlingManagerBase, IThrottlingManager
        , IDisposable
    {
        /// <summary>
        /// Lower clamp on the measured average, and therefore the minimum spacing between releases.
        /// </summary>
        private const double MinAverageProcessTime = 350;
        // Estimated after testing
        // Average 0.4 - 0.6, Max 50% - 0.8
        private const double DefaultAverageProcessTime = 500;
        // Max value of throttle when it is calculated from average process time, it is done to prevent calculated value to be too big
        // 1.2 sec
        private const double MaxAverageProcessTime = 1200;

        private readonly Queue<Guid> _queue;
        private readonly Dictionary<Guid, TaskCompletionSource<bool>> _waiters;
        /// <summary>
        /// Completed by Enqueue and replaced with a fresh source when Dequeue empties the queue, so
        /// the loop sleeps only while the queue is empty.
        /// </summary>
        private TaskCompletionSource<bool> _hasWorkWaiter;

        /// <summary>
        /// Earliest UTC time at which the loop may release the next waiter.
        /// </summary>
        private DateTime _nextStepAfter = DateTime.UtcNow;
        private DateTime _blockedUntil = DateTime.UtcNow;

        private CancellationTokenSource _disposingCancellationSource = new CancellationTokenSource();

        public ThrottlingManagerStretch()
        {
            _queue = new Queue<Guid>();
            _waiters = new Dictionary<Guid, TaskCompletionSource<bool>>();
            _hasWorkWaiter = new TaskCompletionSource<bool>();
            Task.Run(() => Run(), _disposingCancellationSource.Token);
        }

        /// <summary>
        /// Being async void, it swallows every exception and simply ends the loop; the cancellation
        /// from Dispose ends it the same way.
        /// </summary>
        private async void Run()
        {
            try
            {
                while(true)
                {
                    if(HasItems())
                    {
                        Guid nextItemGuid = await GetNextStepItem(_disposingCancellationSource.Token);
                        TaskCompletionSource<bool> tcs;
                        bool found;
                        lock(ThrottleLock)
                        {
                            found = _waiters.TryGetValue(nextItemGuid, out tcs);
                        }
                        // A cancelled waiter has already been removed, so its queue slot passes
                        // with no release but still uses up one step.
                        if(found)
                        {
                            tcs.TrySetResult(true);
                        }
                    }
                    else
                    {
                        await _hasWorkWaiter.Task;
                    }
                }
            }
            catch(OperationCanceledException)
            {
            }
#pragma warning disable CA1031 // Clean code_Do not catch general exception types
            catch(System.Exception)
            {
            }
#pragma warning restore CA1031 // Clean code_Do not catch general exception types
        }

        private bool HasItems()
        { 
            lock(ThrottleLock)
            {
                return _queue.Count > 0;
            }
        }

        private TaskCompletionSource<bool> Enqueue(Guid guid)
        {
            lock(ThrottleLock)
            {
                var waiter = new TaskCompletionSource<bool>();
                _waiters.Add(guid, waiter);
                _queue.Enqueue(guid);
                // Wakes the loop if it is waiting for work; TrySetResult on a source that is
                // already complete just returns false.
                _hasWorkWaiter?.TrySetResult(true);
                return waiter;
            }
        }

        private Guid Dequeue()
        {
            Guid itemGuid;

            lock(ThrottleLock)
            {
                itemGuid = _queue.Dequeue();
                if(_queue.Count == 0)
                {
                    _hasWorkWaiter = new TaskCompletionSource<bool>();
                }
            }

            return itemGuid;
        }

        private void RemoveWaiter(Guid guid)
        {
            lock(ThrottleLock)
            {
                _waiters.Remove(guid);
            }
        }

        /// <summary>
        /// Returns when the loop releases this caller's turn. Cancellation faults the wait with
        /// TaskCanceledException and removes the waiter, but its Guid stays queued.
        /// </summary>
        public async Task Delay(CancellationToken cancellationToken)
        {
            var guid = Guid.NewGuid();
            var waiter = Enqueue(guid);
            TraceDelayStart();
            try
            {
                using(cancellationToken.Register(() => waiter.TrySetCanceled()))
                {
                    await waiter.Task;
                }
            }
            finally
            {
                TraceDelayEnd();
                RemoveWaiter(guid);
            }
        }

        public void BlockedOn(int milliseconds)
        {
            // Both times only move later, never earlier. For example, a 5000 ms block at 12:00:10,
            // when the next step was 12:00:12, moves it to 12:00:15.
            var blockedUntil = DateTime.UtcNow.AddMilliseconds(milliseconds).Ticks;
            _nextStepAfter = new DateTime(Math.Max(_nextStepAfter.Ticks, blockedUntil));
            _blockedUntil = new DateTime(Math.Max(_blockedUntil.Ticks, blockedUntil));

            // The simplest way to resolve the problem when server doesn't reset its credits, 
            // we ignore zero value for ThrottleLeft and use it as ThrottleLeftDefault
            ThrottleLeft = ThrottleLeftDefault; // 10k is maximum per minute
        }

        /// <summary>
        /// The base send loop keeps calling Delay while this is true.
        /// </summary>
        public bool IsBlocked => DateTime.UtcNow < _blockedUntil;

        private async Task<Guid> GetNextStepItem(CancellationToken cancellationToken)
        {
            // Rechecked after each sleep, because BlockedOn may move _nextStepAfter later during
            // the wait.
            var millisecondsToWait = _nextStepAfter - DateTime.UtcNow;
            while(millisecondsToWait.TotalMilliseconds > 0)
            {
                await Task.Delay(millisecondsToWait, cancellationToken);
                millisecondsToWait = _nextStepAfter - DateTime.UtcNow;
            }
            CalculateNextStepTime();
            return Dequeue();
        }

        private void CalculateNextStepTime()
        {
            lock(ThrottleLock)
            {
                var now = DateTime.UtcNow;
                
                // The measured average is clamped to the range 350 to 1200 ms, and 500 is used
                // before any data exists.
                var averageProcessTime = RequestCountProcessed == 0 ? DefaultAverageProcessTime :
                                         Math.Min(MaxAverageProcessTime, Math.Max(MinAverageProcessTime, (Double)RequestTimeUsed / RequestCountProcessed));

                // For example, 6000 credit left over a 400 ms average allows 15 more requests;
                // credit below the average, or negative credit, gives 0.
                var possibleRequestCount = (int)(((int?)ThrottleLeft ?? (int?)ThrottleLeftDefault) / averageProcessTime);
                if(possibleRequestCount <= 0)
                {
                    // With no credit left, releases resume at the next minute boundary, or at once
                    // within the first two seconds of a minute, and the credit is assumed to be
                    // back at 9000.
                    _nextStepAfter = now.Second <= 1 ? now : GetThrottleWindowEnd(now);
                    ThrottleLeft = ThrottleLeftDefault;
                }
                else
                {
                    // For example, at 12:00:30 with 15 requests possible, 30000 ms divided by 15
                    // gives a 2000 ms step.
                    var throttleStep = GetThrottleStep((GetThrottleWindowEnd(now) - now).TotalMilliseconds, possibleRequestCount, averageProcessTime);
                    _nextStepAfter = now.Add(TimeSpan.FromMilliseconds(throttleStep));
                }
            }
        }

        /// <summary>
        /// Windows are whole minutes of the UTC clock, not intervals measured from the first
        /// request.
        /// </summary>
        private static DateTime GetThrottleWindowEnd(DateTime baseDate)
        {
            return GetThrottleWindowStart(baseDate).AddMinutes(1);
        }
        
        private static DateTime GetThrottleWindowStart(DateTime baseDate)
        {
            return new DateTime(baseDate.Year, baseDate.Month, baseDate.Day, baseDate.Hour, baseDate.Minute, 0);
        }

        /// <summary>
        /// The step is the remaining time divided by the requests it must cover, never below
        /// minStepMilliseconds and never above 5 s.
        /// </summary>
        private static double GetThrottleStep(double leftMilliseconds, int possibleRequestCount, double minStepMilliseconds)
        {
            return Math.Min(TimeSpan.FromSeconds(5).TotalMilliseconds,
                leftMilliseconds > 0 ?
                Math.Max(leftMilliseconds / possibleRequestCount, minStepMilliseconds) :
                Math.Max(TimeSpan.FromMinutes(1).TotalMilliseconds / possibleRequestCount, minStepMilliseconds));
        }

        /// <summary>
        /// Credit assumed when no header has been seen, after a block, and after a minute with no
        /// credit left.
        /// </summary>
        protected override short? ThrottleLeftDefault => 9000;

        /// <summary>
        /// Cancels every pending waiter, so their Delay calls throw, then cancels the work waiter
        /// and the token to end the loop.
        /// </summary>
        public void Dispose()
        {
            List<TaskCompletionSource<bool>> waiters;
            lock(ThrottleLock)
            {
                waiters = new List<TaskCompletionSource<bool>>(_waiters.Values);
            }
            foreach (var waiter in waiters)
            {
                waiter.TrySetCanceled();
            }
            _hasWorkWaiter?.TrySetCanceled();
            _disposingCancellationSource?.Cancel();
            _disposingCancellationSource?.Dispose();
            _disposingCancellationSource = null;
        }
    }
}
