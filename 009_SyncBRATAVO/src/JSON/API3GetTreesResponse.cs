/*
 * Tree lookup reply that adds a one-second freshness window and a marker for one error code.
 */
using System;
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    public class API3GetTreesResponse : GetTreesResponse
    {
        private const int kNotFoundError = 5;

        private DateTime _responseReceived = DateTime.MinValue;
        private double _defaultLifeTimeSeconds = 1; // 1 second.

        /// <summary>
        /// JsonIgnore means parsing never sets it; until a caller stores a UTC time it stays
        /// MinValue and IsResponseValid returns false.
        /// </summary>
        [JsonIgnore]
        public DateTime ResponseDateTime { get { return _responseReceived; } set { _responseReceived = value; } }

        /// <summary>
        /// True when the answer holds no tree.
        /// </summary>
        [JsonIgnore]
        public bool IsEmpty
        {
            // A null Container or a null Trees list counts as empty.
            get { return (Container?.Trees?.Count ?? 0) == 0; }
        }

        /// <summary>
        /// Valid only while UtcNow is before receipt plus one second: stored at T, fresh until just
        /// before T+1s.
        /// </summary>
        public bool IsResponseValid()
        {
            var validityTime = _responseReceived.AddSeconds(_defaultLifeTimeSeconds);
            return (DateTime.UtcNow < validityTime);
        }

        public static bool IsTreeNotFoundErrorResponse(API3GetTreesResponse r)
        {
            return r != null && r.ErrorCode == kNotFoundError;
        }

        public static API3GetTreesResponse CreateTreeNotFoundErrorResponse()
        {
            return new API3GetTreesResponse() { ErrorCode = kNotFoundError };
        }
    }
}
