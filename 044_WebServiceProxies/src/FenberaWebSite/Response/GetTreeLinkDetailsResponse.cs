/*
 * Flat mapping of the tree-link details reply: names, gender, dates, image link, tree and person
 * ids, and two flags.
 */
using Newtonsoft.Json;

namespace WebServiceProxies.FenberaWebSite.Response
{
    public class GetTreeLinkDetailsResponse
    {
        [JsonProperty("givenNames")]
        public string GivenNames { get; set; }
        [JsonProperty("surname")]
        public string Surname { get; set; }
        [JsonProperty("gender")]
        public string Gender { get; set; }
        /// <summary>
        /// Dates and years stay strings, so their format is whatever the service sends and nothing
        /// is parsed here.
        /// </summary>
        [JsonProperty("birthDate")]
        public string BirthDate { get; set; }
        [JsonProperty("image96Url")]
        public string Image96Url { get; set; }
        /// <summary>
        /// Flags missing from the JSON deserialize as false.
        /// </summary>
        [JsonProperty("alive")]
        public bool Alive { get; set; }
        [JsonProperty("loggedInUserHasTrees")]
        public bool LoggedInUserHasTrees { get; set; }
        [JsonProperty("treeId")]
        public string TreeId { get; set; }
        [JsonProperty("personId")]
        public string PersonId { get; set; }
        [JsonProperty("birthYear")]
        public string BirthYear { get; set; }
        [JsonProperty("deathYear")]
        public string DeathYear { get; set; }
    }
}
