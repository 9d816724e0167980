/*
 * Json.NET model of a spot, an entry linked to a person with a center, radius, play index and
 * timestamps. Center stays a raw string and is never parsed into coordinates here. The dates are
 * nullable, so a missing or null key leaves them null rather than DateTime.MinValue. A missing
 * "playIdx" or "radius" leaves 0.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWSpot : IAWSpot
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
        [JsonProperty(PropertyName = "center")]
        public string Center { get; set; }
        [JsonProperty(PropertyName = "playIdx")]
        public int PlayIdx { get; set; }
        [JsonProperty(PropertyName = "radius")]
        public double Radius { get; set; }
        [JsonProperty(PropertyName = "creationDate")]
        public DateTime? CreationDate { get; set; }
        [JsonProperty(PropertyName = "modificationDate")]
        public DateTime? ModificationDate { get; set; }
        [JsonProperty(PropertyName = "personIdentifier")]
        public string PersonIdentifier { get; set; }
        [JsonProperty(PropertyName = "additionalDescription")]
        public string AdditionalDescription { get; set; }
        [JsonProperty(PropertyName = "type")]
        public string Type { get; set; }

        /// <summary>
        /// MediaIdList carries no JsonProperty name, so both Json.NET and
        /// InitializeJsPropFromValues pass over it.
        /// </summary>
        [JsonIgnore]
        public IList<string> MediaIdList { get; set; }

        /// <summary>
        /// JsonIgnore keeps these out of Json.NET reading and writing, but their pipe-joined names
        /// remain visible to InitializeJsPropFromValues. The second key ends in "_0", unlike the
        /// matching key on AWAlbum.
        /// </summary>
        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|primaryMedia")]
        public string SyncableMediaPrefixPrimaryMedia { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|originalMedia_0")]
        public string SyncableMediaPrefixOriginalMedia_0 { get; set; }
    }
}
