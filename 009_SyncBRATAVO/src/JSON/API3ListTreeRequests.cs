/*
 * Groups tree calls: two POST descriptions for tree media and tree persons that declare no body
 * data, a tree listing request, and its reply type. API3ListsTreeRequest sends ListTreesRequest
 * data, and Deserialize parses the reply into API3ListTreeResponse, whose ResponseDateTime and
 * IsResponseValid let a caller treat it as fresh for five seconds after storing a receipt time.
 */
using System;
using Newtonsoft.Json;
using System.Collections.Generic;

using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.JSON
{
    /// <summary>
    /// List tree media API request.
    /// </summary>
    public class API3ListTreeMediaRequest : IRestRequest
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
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL +"/btas/io/ListTreeMedia"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }

    /// <summary>
    /// Declares only JsonIgnore transport members, so it carries no body data of its own.
    /// </summary>
    public class API3ListTreePersonsRequest : IRestRequest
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

    public class API3ListTreeResponse : ListTreesResponse
    {
        /// <summary>
        /// Defaults to the Unix epoch in UTC, so a reply with no stored receipt time is always
        /// expired.
        /// </summary>
        private DateTime _responseReceived = new DateTime(1970, 1, 1, 0, 0, 0, DateTimeKind.Utc);
        private double _defaultLifeTimeSeconds = 5; // 5 seconds.

        /// <summary>
        /// JsonIgnore means parsing leaves the epoch default in place; only this setter changes it.
        /// </summary>
        [JsonIgnore]
        public DateTime ResponseDateTime { get { return _responseReceived; } set { _responseReceived = value; } }

        /// <summary>
        /// Compares against UtcNow, so ResponseDateTime must hold a UTC time: stored at T, valid
        /// until just before T+5s.
        /// </summary>
        public bool IsResponseValid()
        {
            var validityTime = _responseReceived.AddSeconds(_defaultLifeTimeSeconds);
            return (DateTime.UtcNow < validityTime);
        }
    }

    public class API3ListsTreeRequest : ListTreesRequest, IRestRequest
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
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/listtrees"; } }
        [JsonIgnore]
        public string RedirectedURL { get; set; }
        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }

        /// <summary>
        /// Parses the body as the subclass that carries the freshness check and returns it through
        /// the BaseResponse type; malformed JSON makes Newtonsoft throw.
        /// </summary>
        public BaseResponse Deserialize(IRestResponse restResponse)
        {
            return JsonConvert.DeserializeObject<API3ListTreeResponse>(restResponse.Content);
        }
    }
}
