using Newtonsoft.Json;
using Sync.BRATAVO.FTMSMKLogger.Model;

namespace Sync.BRATAVO.FTMSMKLogger.JSON
{
    /// <summary>
    /// Adds the transport settings for opening a sync log to the request body type.
    /// </summary>
    public class JALTALORLogDataRequest : LogDataRequest, IRestRequest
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
        /// Virtual so that the manual report can open its log at its own endpoint.
        /// </summary>
        [JsonIgnore]
        public virtual string EndPoint { get { return ATM3Settings.LogCollector_URL + "/logs/create"; } }

        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
    }

    /// <summary>
    /// The request of a report the user sends by hand: opened at the report endpoint.
    /// </summary>
    public class JALTALORManualLogDataRequest : JALTALORLogDataRequest
    {
        [JsonIgnore]
        public override string EndPoint { get { return ATM3Settings.LogCollector_URL + "/logs/report/create"; } }
    }
}
