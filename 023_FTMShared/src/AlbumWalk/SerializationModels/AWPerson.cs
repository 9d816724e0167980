/*
 * Json.NET model of a person in the album file that maps each camel-case key to a string property.
 * The JSON names must keep their exact spelling, including "treeVaultTreeIndentifier". Both
 * Json.NET and InitializeJsPropFromValues match keys by these attribute names, so renaming one
 * silently stops that value from loading. A missing key leaves its property null.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWPerson : IAWPerson
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "firstName")]
        public string FirstName { get; set; }
        [JsonProperty(PropertyName = "lastName")]
        public string LastName { get; set; }
        [JsonProperty(PropertyName = "nickName")]
        public string NickName { get; set; }
        [JsonProperty(PropertyName = "relation")]
        public string Relation { get; set; }
        [JsonProperty(PropertyName = "thumbnail")]
        public string Thumbnail { get; set; }
        [JsonProperty(PropertyName = "additionalDescription")]
        public string AdditionalDescription { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }
        /// <summary>
        /// The TreeVault identifiers are opaque strings. Nothing in this class parses or checks
        /// them, so an empty or malformed value passes through unchanged.
        /// </summary>
        [JsonProperty(PropertyName = "treeVaultTreeIndentifier")]
        public string TreeVaultTreeIndentifier { get; set; }
        [JsonProperty(PropertyName = "treeVaultPersonIdentifier")]
        public string TreeVaultPersonIdentifier { get; set; }
        [JsonProperty(PropertyName = "treeVaultBirthDateIdentifier")]
        public string TreeVaultBirthDateIdentifier { get; set; }
        [JsonProperty(PropertyName = "treeVaultDeathDateIdentifier")]
        public string TreeVaultDeathDateIdentifier { get; set; }

        [JsonProperty(PropertyName = "treeVaultMarriageDateIdentifier")]
        public string TreeVaultMarriageDateIdentifier { get; }
        [JsonProperty(PropertyName = "treeVaultFirstName")]
        public string TreeVaultFirstName { get; }
        [JsonProperty(PropertyName = "treeVaultLastName")]
        public string TreeVaultLastName { get; }
    }
}
