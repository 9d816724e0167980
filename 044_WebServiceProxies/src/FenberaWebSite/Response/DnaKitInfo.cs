/*
 * Receives one kit entry from the kit-list JSON, with Json.NET attributes matching the service's
 * camelCase field names to these properties.
 */
using Newtonsoft.Json;

namespace WebServiceProxies.FenberaWebSite.Response
{
    public class DnaKitInfo
    {
        [JsonProperty("guid")]
        public string Guid { get; set; }
        [JsonProperty("state")]
        public string State { get; set; }
        /// <summary>
        /// Kept as the raw JSON number; no unit or conversion is applied here.
        /// </summary>
        [JsonProperty("lastUpdated")]
        public long LastUpdated { get; set; }
        /// <summary>
        /// Typed as object, so Json.NET stores whatever arrives: a primitive for a JSON value, a
        /// JObject or JArray for structured data, or null.
        /// </summary>
        [JsonProperty("activatedOn")]
        public object ActivatedOn { get; set; }
        [JsonProperty("shippedToLabOn")]
        public object ShippedToLabOn { get; set; }
        [JsonProperty("processingBegan")]
        public object ProcessingBegan { get; set; }
        [JsonProperty("notificationCount")]
        public object NotificationCount { get; set; }
        [JsonProperty("testAdminDisplayName")]
        public string TestAdminDisplayName { get; set; }
        [JsonProperty("testAdminUcdmId")]
        public string TestAdminUcdmId { get; set; }
        [JsonProperty("role")]
        public string Role { get; set; }
        [JsonProperty("activationCode")]
        public string ActivationCode { get; set; }
        /// <summary>
        /// A nested object mapped through SubjectInfo; null when the field is absent.
        /// </summary>
        [JsonProperty("testSubject")]
        public SubjectInfo TestSubject { get; set; }
        /// <summary>
        /// Bool and int fields missing from the JSON stay false or 0, which looks the same as an
        /// explicit false or 0.
        /// </summary>
        [JsonProperty("recollectable")]
        public bool Recollectable { get; set; }
        [JsonProperty("usersSelfTest")]
        public bool UsersSelfTest { get; set; }
        [JsonProperty("selfTest")]
        public bool SelfTest { get; set; }
        [JsonProperty("productId")]
        public int ProductId { get; set; }
        [JsonProperty("matchingParticipant")]
        public bool MatchingParticipant { get; set; }
        /// <summary>
        /// Also untyped, so an event array appears as a JArray.
        /// </summary>
        [JsonProperty("kitEvents")]
        public object KitEvents { get; set; }
    }
}
