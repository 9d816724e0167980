/*
 * Paces requests by a one-minute window that starts at the first call after the previous window
 * has lapsed. Before each request, Delay compares the remaining credit tracked by
 * ThrottlingManagerBase.ReadHeaders with 1.2 times the average processing time. When the credit is
 * lower, Delay waits until the window ends. The async and blocking Delay methods share this logic.
 * BlockedOn does nothing and IsBlocked is always false, so Retry-After never extends the wait.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public class ThrottlingManager : ThrottlingManagerBase, IThrottlingManager
    {
        /// <summary>
        /// MinValue means no window has started yet; times come from the local DateTime.Now.
        /// </summary>
        private DateTime _throttleWindowStart = DateTime.MinValue;

        public async Task Delay(CancellationToken cancellationToken)
        {
            TimeSpan timeToDelay = TimeSpan.Zero;

            lock(ThrottleLock)
            {
                if(_throttleWindowStart == DateTime.MinValue ||
                   (DateTime.Now - _throttleWindowStart) > TimeSpan.FromMinutes(1))
                {
                    _throttleWindowStart = DateTime.Now;
                }
                // If ThrottleLeft <= Current average * 120%, wait for new window
                else if(ThrottleLeft != null && RequestCountProcessed > 0 &&
                    (Double)ThrottleLeft < RequestTimeUsed * 1.2 / RequestCountProcessed)
                {
                    // For example, 3000 ms used over 10 requests gives an average of 300, so the
                    // threshold is 360. With 350 left and the window 40 s old, the wait is about
                    // 20 s.
                    timeToDelay = _throttleWindowStart.AddMinutes(1) - DateTime.Now;
                }
            }

            if(timeToDelay.TotalMilliseconds > 0)
            {
                TraceDelayStart();
                await Task.Delay(timeToDelay, cancellationToken);
                TraceDelayEnd();
            }
        }

        public void BlockedOn(int milliseconds)
        {
        }

        public bool IsBlocked => false;

        public void Delay()
        {
            TimeSpan timeToDelay = TimeSpan.Zero;

            lock(ThrottleLock)
            {
                if(_throttleWindowStart == DateTime.MinValue ||
                   (DateTime.Now - _throttleWindowStart) > TimeSpan.FromMinutes(1))
                {
                    _throttleWindowStart = DateTime.Now;
                }
                // If ThrottleLeft <= Current average * 120%, wait for new window
                else if(ThrottleLeft != null && RequestCountProcessed > 0 &&
                    (Double)ThrottleLeft < RequestTimeUsed * 1.2 / RequestCountProcessed)
                {
                    timeToDelay = _throttleWindowStart.AddMinutes(1) - DateTime.Now;
                }
            }

            if(timeToDelay.TotalMilliseconds > 0)
            {
                TraceDelayStart();
                Task.Delay(timeToDelay).Wait();
                TraceDelayEnd();
            }
        }
    }
}
