/*
 * Extends the trees response with a one-second freshness check, plus a way to create and recognize
 * the not-found error response. Both of those use error code 5.
 */
namespace Sync.BRATAVO.JSON
{
    using System;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    public class API3GetTreesResponse : Sync.BRATAVO.Model.GetTreesResponse
    {
        private const int kNotFoundError = 5;
        private DateTime _responseReceived = DateTime.MinValue;
        private double _defaultLifeTimeSeconds = 1;

        /// <summary>
        /// JsonIgnore keeps this out of JSON, so it stays MinValue until a caller sets it.
        /// IsResponseValid compares it with UtcNow, so set it to a UTC time.
        /// </summary>
        [JsonIgnore]
        public DateTime ResponseDateTime
        {
            get
            {
                return _responseReceived;
            }
            set
            {
                _responseReceived = value;
            }
        }

        public bool IsResponseValid()
        {
            // If set to T, the response is valid until T + 1 s; if left at MinValue, it is never
            // valid.
            DateTime expirationTime = _responseReceived.AddSeconds(_defaultLifeTimeSeconds);
            return DateTime.UtcNow < expirationTime;
        }

        public static bool IsTreeNotFoundErrorResponse(API3GetTreesResponse r)
        {
            if (r != null)
            {
                return (r.ErrorCode == kNotFoundError);
            }
            return false;
        }

        public static API3GetTreesResponse CreateTreeNotFoundErrorResponse()
        {
            API3GetTreesResponse response = new API3GetTreesResponse();
            response.ErrorCode = kNotFoundError;
            return response;
        }

    }
}
