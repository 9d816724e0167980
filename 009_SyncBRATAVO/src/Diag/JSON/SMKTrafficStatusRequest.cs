/*
 * Describes a GET request for traffic status that other code reads through IRestRequest. The
 * endpoint is built from the constructor's platform, version and uuid. Every public property is
 * marked JsonIgnore and the fields are private, so Newtonsoft writes none of them when the object
 * is serialized.
 */
using Newtonsoft.Json;

namespace Sync.BRATAVO.Diag.JSON
{
    public class SMKTrafficStatusRequest : IRestRequest
    {
        private string _platform;
        private string _version;
        private string _localization;
        private string _uuid;

        public SMKTrafficStatusRequest(string platform, string version, string localization, string uuid)
        {
            _platform = platform;
            _version = version;
            _localization = localization;
            _uuid = uuid;
        }

        [JsonIgnore]
        public string Method => "GET";

        [JsonIgnore]
        public int Timeout => 180_000; // 3 minutes
        [JsonIgnore]
        public string Accept => "application/json";
        [JsonIgnore]
        public string ContentType => "application/json; charset=utf-8";
        [JsonIgnore]
        public string EndPoint => $"https://status-api.example/traffic?platform={_platform}&build={_version}&uid={_uuid}";
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage => false;
    }
}
