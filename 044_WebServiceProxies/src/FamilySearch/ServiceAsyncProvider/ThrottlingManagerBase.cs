/*
 * Holds the throttle state shared by the managers, all guarded by ThrottleLock: running totals of
 * processing time and request count, and an estimate of the remaining throttle credit. ReadHeaders
 * updates these from each response, and subclasses read them to decide waits.
 */
using System;
using System.Net;
using System.Runtime.CompilerServices;

namespace WebServiceProxies.FamilySearch.ServiceAsyncProvider
{
    public class ThrottlingManagerBase
    {
        protected readonly Object ThrottleLock = new Object();
        protected Int16? ThrottleLeft;
        protected Int32 RequestCountProcessed;
        /// <summary>
        /// Never reset here, so averages span the manager's whole lifetime.
        /// </summary>
        protected Int32 RequestTimeUsed;

        public void ReadHeaders(WebResponse response)
        {
            short processTime;
            short throttleLeft;

            // Values that do not parse, including those above 32767, are skipped, and processTime
            // is left at 0.
            if (Int16.TryParse(response.Headers["X-PROCESSING-TIME"], out processTime))
            {
                lock (ThrottleLock)
                {
                    RequestTimeUsed+=processTime;
                    RequestCountProcessed++;
                }
            }

            if (Int16.TryParse(response.Headers["X-THROTTLE-MILLIS-LEFT"], out throttleLeft))
            {
                lock (ThrottleLock)
                {
                    ThrottleLeft = throttleLeft;
                }
            }
            else
            {
                lock (ThrottleLock)
                {
                    // Without the header, credit is estimated. From null it starts at the subclass
                    // default; otherwise this response's time is subtracted, so 9000 less 400
                    // gives 8600. With a null default it stays null.
                    ThrottleLeft = ThrottleLeft == null ? 
                        ThrottleLeftDefault : 
                        // Throttling window is 1 minute, so we can estimate throttling credits left
                        (Int16?)((Int32?)ThrottleLeft - processTime);
                }
            }
        }

        protected virtual Int16? ThrottleLeftDefault => null;

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void TraceDelayStart()
        {
        }

        [MethodImpl(MethodImplOptions.AggressiveInlining)]
        protected void TraceDelayEnd()
        {
        }
    }
}
