/*
 * Maps the test-subject object nested in each kit entry. All seven fields are strings that stay
 * null when absent from the JSON.
 */
using Newtonsoft.Json;

namespace WebServiceProxies.FenberaWebSite.Response
{
    public class SubjectInfo
    {
        [JsonProperty("givenNames")]
        public string GivenNames { get; set; }
        [JsonProperty("surname")]
        public string Surname { get; set; }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        [JsonProperty("privateName")]
        public string PrivateName { get; set; }
        [JsonProperty("ucdmId")]
        public string UcdmId { get; set; }
        [JsonProperty("adminDisplayName")]
        public string AdminDisplayName { get; set; }
        [JsonProperty("displayName")]
        public string DisplayName { get; set; }
    }
}
