/*
 * Keeps one throttle deadline per instance for API calls. SetThrottling reads a Retry-After
 * response header, given as seconds or as a date, and sets the deadline, falling back to a
 * 120-second default. IsInThrottle and GetThrottleTime report whether the deadline is still ahead
 * and clear it once it has passed. Each real change of the deadline raises Throttling. Instance
 * returns null until SetWorkItem receives a non-null work item, and then creates one instance on
 * first use.
 */
using System;
using System.Globalization;
using System.Linq;
using System.Net;
using Microsoft.Practices.CompositeUI;

namespace WebServiceProxies.SyncService
{
    public class API3ThrottleManager
    {
        private const int DefaultThrottlingPeriodInSeconds = 120;

        private static API3ThrottleManager _instance;
        private static WorkItem _workItem;

        /// <summary>
        /// Null means no throttle; otherwise it holds the UTC moment the throttle ends.
        /// </summary>
        private DateTime? _dateTimeFinishThrottlingUTC;

        public static API3ThrottleManager Instance
        {
            get
            {
                if (_workItem == null)
                    return null;
                if (_instance != null)
                    return _instance;

                _instance = new API3ThrottleManager();
                return _instance;
            }
        }

        public static void SetWorkItem(WorkItem workItem)
        {
            _workItem = workItem;
        }

        private DateTime? DateTimeFinishThrottlingUTC
        {
            get
            {
                return _dateTimeFinishThrottlingUTC;
            }
            set
            {
                // Assigning the same value raises no event, so listeners see only real changes,
                // including the change to null when a throttle expires.
                if (_dateTimeFinishThrottlingUTC == value)
                    return;

                _dateTimeFinishThrottlingUTC = value;
                // Raised while setDateTimeLock is held, because every assignment in this class
                // happens inside that lock.
                Throttling?.Invoke(_dateTimeFinishThrottlingUTC);
            }
        }
        
        /// <summary>
        /// The latest UTC time passed to SetSuccessAfterThrottleRequestTime. It starts at
        /// DateTime.MinValue and only moves forward.
        /// </summary>
        public DateTime AfterThrottleSuccessRequestTime { private set; get; } = DateTime.MinValue;

        private const string RetryAfterKeyLower = "retry-after";

        public event Action<DateTime?>  Throttling;

        public void ResetThrottleManager()
        {
            lock (setDateTimeLock)
            {
                DateTimeFinishThrottlingUTC = null;
            }
        }

        public void SetSuccessAfterThrottleRequestTime(DateTime successDateTime)
        {
            // The outer test skips the lock for older times. The inner test repeats it under the
            // lock so that a newer value written in between is not replaced by an older one.
            if (AfterThrottleSuccessRequestTime < successDateTime)
            {
                lock (setDateTimeLock)
                {
                    if (AfterThrottleSuccessRequestTime < successDateTime)
                    {
                        AfterThrottleSuccessRequestTime = successDateTime;
                    }
                }
            }
        }

        /// <summary>
        /// sets the throttling time
        /// </summary>
        /// <param name="headers">headers imply interval</param>
        /// <returns>true if throttle was called</returns>
        public bool SetThrottling(WebHeaderCollection headers, Uri urilToCheckForMediaAPI)
        {
            var isMediaAPI = IsMediaAPI(urilToCheckForMediaAPI);
            // Runs on every call, before any header is examined.
            SetSuccessAfterThrottleRequestTime(DateTime.UtcNow);

            // With no headers, a non-media URI gets the default 120-second period and returns
            // true. A media URI leaves the deadline unchanged and returns false.
            if (headers == null || headers.Count == 0)
            {
                if (!isMediaAPI)
                {
                    MakeDefaultThrottlingPeriod();
                }
                return !isMediaAPI;
            }

            // Header names are compared case-insensitively, so "Retry-After" and "RETRY-AFTER"
            // both match.
            var key = headers.AllKeys.FirstOrDefault(x => x.ToLowerInvariant().Equals(RetryAfterKeyLower));
            // A media URI without Retry-After returns false without throttling. A non-media URI
            // continues with key null and ends at the default period.
            if (string.IsNullOrEmpty(key) && isMediaAPI)
                return false;

            try
            {
                var stringValue = headers[key];

                // Seconds form: "30" sets the deadline to now plus 30 s. A negative number also
                // parses and puts the deadline in the past, so the next IsInThrottle clears it.
                if (int.TryParse(stringValue, out var retryAfterSeconds))
                {
                    lock (setDateTimeLock)
                    {
                        DateTimeFinishThrottlingUTC = DateTime.UtcNow.AddSeconds(retryAfterSeconds);
                    }
                    
                    return true;
                }

                // Date form: parsed with the invariant culture, treated as UTC when no zone is
                // given, then converted to UTC.
                if (DateTime.TryParse(stringValue, CultureInfo.InvariantCulture, DateTimeStyles.AssumeUniversal | DateTimeStyles.AdjustToUniversal, out var retryAfterDate))
                {
                    lock (setDateTimeLock)
                    {
                        DateTimeFinishThrottlingUTC = retryAfterDate;
                    }

                    return true;
                }
            }
            catch //ignore
            {
            }

            // Reached when the value is neither an integer nor a date, or when reading it threw.
            // The default period applies and the method still returns true.
            MakeDefaultThrottlingPeriod();
            return true;
        }

        private void MakeDefaultThrottlingPeriod()
        {
            lock (setDateTimeLock)
            {
                DateTimeFinishThrottlingUTC = DateTime.UtcNow.AddSeconds(DefaultThrottlingPeriodInSeconds);
            }
        }

        /// <summary>
        /// return the remain time of throttle.
        /// </summary>
        /// <returns></returns>
        public TimeSpan GetThrottleTime()
        {
            TimeSpan timeSpan = TimeSpan.Zero;
            // Leaves TimeSpan.Zero when there is no throttle or the deadline has passed; in the
            // latter case the call also clears the deadline.
            IsInThrottle(ref timeSpan);
            return timeSpan;
        }

        /// <summary>
        /// return a boolean value indicating whether there is any throttle.
        /// </summary>
        /// <returns></returns>
        public bool IsInThrottle()
        {
            TimeSpan timeSpan = TimeSpan.Zero;
            // Also clears an expired deadline as a side effect.
            return IsInThrottle(ref timeSpan);
        }

        /// <summary>
        /// return a boolean value indicating whether there is any throttle.
        /// </summary>
        /// <returns></returns>
        public bool IsInThrottle(ref TimeSpan throttleTime)
        {
            throttleTime = TimeSpan.Zero;
            bool retVal = false;

            lock (setDateTimeLock)
            {
                if (DateTimeFinishThrottlingUTC == null)
                    return false;

                // The deadline instant itself still counts as throttled, because the test is <=.
                retVal = DateTime.UtcNow <= DateTimeFinishThrottlingUTC.Value;

                if (!retVal)
                {
                    // Clearing here raises Throttling with null, so a plain query can change state
                    // and fire the event.
                    DateTimeFinishThrottlingUTC = null;
                }
                else
                {
                    // UtcNow is read again here. With a deadline 90 s ahead the result is about 90
                    // s, possibly a little less than the gap at the comparison above.
                    throttleTime = DateTimeFinishThrottlingUTC.Value - DateTime.UtcNow;
                }
            }

            return retVal;
        }

        /// <summary>
        /// True for one exact upload path, compared case-insensitively, or for any path containing
        /// "/mediaservice/". A null URI gives false.
        /// </summary>
        private bool IsMediaAPI(Uri uriToCheckForMediaAPI)
        {
            if (string.IsNullOrEmpty(uriToCheckForMediaAPI?.AbsoluteUri))
                return false;

            if (uriToCheckForMediaAPI.AbsolutePath.ToLowerInvariant().Equals("/mediaupload/stream/namespaces/1093"))
            {
                return true;
            }

            if (uriToCheckForMediaAPI.AbsolutePath.ToLowerInvariant().Contains("/mediaservice/"))
            {
                return true;
            }

            return false;
        }

        /// <summary>
        /// An instance field that guards every write of the deadline and of
        /// AfterThrottleSuccessRequestTime.
        /// </summary>
        private object setDateTimeLock = new object();
  }
}
