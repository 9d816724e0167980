/*
 * Four POST requests to tree listing and download count paths, each pairing a request body type
 * with fixed transport settings for the REST client. The three list requests share the
 * IOBaseRequest body and differ only in EndPoint; the download counts request uses its own body
 * type. All ask for plain JSON and keep these settings out of serialization with JsonIgnore.
 */
using Newtonsoft.Json;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    public class API3IOListTreeCitations : IOBaseRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        /// <summary>
        /// Path segments here are lower case while the two lists below use mixed case; each string
        /// is sent as written.
        /// </summary>
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/io/listtreecitations"; } }
        /// <summary>
        /// Settable, unlike the fixed properties; it starts null and nothing in these classes
        /// assigns it.
        /// </summary>
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }

    public class API3IOListTreeCitationSources : IOBaseRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/io/listtreecitationsources"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }

    /// <summary>
    /// Same path as API3ListTreePersonsRequest, but this one carries the IOBaseRequest body while
    /// that one declares no body properties.
    /// </summary>
    public class API3IOListTreePersons : IOBaseRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/io/ListTreePersons"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }

    /// <summary>
    /// Body comes from IOTreeDownloadCountsRequest rather than IOBaseRequest; the transport
    /// settings match the list requests above.
    /// </summary>
    public class API3IOTreeDownloadCountsRequest : IOTreeDownloadCountsRequest, IRestRequest
    {
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        [JsonIgnore]
        public int Timeout { get { return 180000; } }
        [JsonIgnore]
        public string Accept { get { return "application/json"; } }
        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }
        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/io/GetTreeDownloadCounts"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
