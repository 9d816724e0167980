/*
 * Describes how an event-statistics request is sent over REST: the inherited request supplies the
 * body, and these properties give its fixed method, timeout, accept and content types, and
 * endpoint.
 */
using Newtonsoft.Json;
using Sync.BRATAVO.FTMSMKEventStat.Model;

namespace Sync.BRATAVO.FTMSMKEventStat.JSON
{
    public class JALTALOREventStatDataRequest : EventStatDataRequest, IRestRequest
    {
        /// <summary>
        /// JsonIgnore on each member keeps these transport settings out of the serialized JSON
        /// body.
        /// </summary>
        [JsonIgnore]
        public string Method { get { return "POST"; } }
        
        [JsonIgnore]
        public int Timeout { get { return 180000;} }
        
        [JsonIgnore]
        public string Accept
        {
            get
            {
                return "application/json";
            }
        }
        [JsonIgnore]
        public string ContentType
        {
            get { return "application/json; charset=utf-8"; }
        }
        
        [JsonIgnore]
        public virtual string EndPoint
        {
            get
            {
                return "https://events.statscloud.example/events/statistics";
            }
        }
        
        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }
}
