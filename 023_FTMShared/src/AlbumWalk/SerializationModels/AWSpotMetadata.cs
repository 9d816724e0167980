/*
 * Extends the album metadata model with a photo title, citation text and a related-person string.
 * A spot's JSON therefore carries every AWAlbumMetadata key plus these three.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWSpotMetadata : AWAlbumMetadata, IAWSpotMetadata
    {
        [JsonProperty(PropertyName = "photoTitle")]
        public string PhotoTitle { get; set; }
        [JsonProperty(PropertyName = "citationText")]
        public string CitationText { get; set; }
        [JsonProperty(PropertyName = "relatedPerson")]
        public string RelatedPerson { get; set; }

        /// <summary>
        /// Json.NET uses this non-public constructor to build both interface-typed locations as
        /// AWGeoLocation, then passes them to the base.
        /// </summary>
        [JsonConstructor]
        internal AWSpotMetadata(AWGeoLocation eventLocation, AWGeoLocation recordingLocation) : base(eventLocation, recordingLocation)
        {
        }

        public AWSpotMetadata()
        {
        }
    }
}
