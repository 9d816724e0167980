/*
 * Describes a GET request for weather status with a server base address that can be replaced. The
 * query carries platform, build, uid, the current time and a query type chosen by whether a timer
 * started the call. As with the traffic request, every public property is JsonIgnore, so
 * serializing writes nothing.
 */
using Newtonsoft.Json;
using System;

namespace Sync.BRATAVO.Diag.JSON
{
    public class SMKWeatherStatusRequest : IRestRequest
    {
        private string _platform;
        private string _version;
        private string _localization;
        private string _uuid;
        private string _serverEndPoint;
        private bool _isFromTimer;

        /// <summary>
        /// The serverEndPoint has "/weather/status" appended directly, so a base that ends in "/"
        /// gives a double slash.
        /// </summary>
        public SMKWeatherStatusRequest(string platform, string version, string localization, string uuid, bool isFromTimer, string serverEndPoint = "https://status-api.example")
        {
            _platform = platform;
            _version = version;
            _localization = localization;
            _uuid = uuid;
            _isFromTimer = isFromTimer;
            _serverEndPoint = serverEndPoint;
        }

        [JsonIgnore]
        public string Method => "GET";

        [JsonIgnore]
        public int Timeout => 180_000; // 3 minutes
        [JsonIgnore]
        public string Accept => "application/json";
        [JsonIgnore]
        public string ContentType => "application/json; charset=utf-8";
        /// <summary>
        /// Each read puts in the milliseconds since 1970-01-01 at that moment, so two reads give
        /// different URLs. TotalMilliseconds is a double and may print with a fraction. isFromTimer
        /// true sends query_type=icon_status, and false sends sync.
        /// </summary>
        [JsonIgnore]
        public string EndPoint => $"{_serverEndPoint}/weather/status?platform={_platform}&build={_version}&uid={_uuid}&timeutc={(DateTime.UtcNow - new DateTime(1970, 1, 01)).TotalMilliseconds}&query_type={(_isFromTimer ? "icon_status" : "sync")}";
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage => false;
    }
}
