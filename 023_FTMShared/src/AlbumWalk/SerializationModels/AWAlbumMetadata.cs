/*
 * Json.NET model of an event's name, place, date and description, plus narrators, interviewers and
 * the recording place and date. Both locations are interface-typed, and AWSpotMetadata derives
 * from this class to add photo fields.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWAlbumMetadata : IAWAlbumMetadata
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "eventName")]
        public string EventName { get; set; }
        [JsonProperty(PropertyName = "eventLocation")]
        public IAWGeoLocation EventLocation { get; set; }
        [JsonProperty(PropertyName = "eventDate")]
        public DateTime? EventDate { get; set; }
        [JsonProperty(PropertyName = "eventDescription")]
        public string EventDescription { get; set; }
        [JsonProperty(PropertyName = "narrators")]
        public IEnumerable<string> Narrators { get; set; }
        [JsonProperty(PropertyName = "interviewers")]
        public IEnumerable<string> Interviewers { get; set; }
        [JsonProperty(PropertyName = "recordingLocation")]
        public IAWGeoLocation RecordingLocation { get; set; }
        [JsonProperty(PropertyName = "recordingDate")]
        public DateTime? RecordingDate { get; set; }

        /// <summary>
        /// Takes concrete AWGeoLocation values so that a derived JSON constructor can hand
        /// Json.NET-built locations to the interface-typed properties. It is internal, and
        /// AWSpotMetadata's constructor chains to it.
        /// </summary>
        internal AWAlbumMetadata(AWGeoLocation eventLocation, AWGeoLocation recordingLocation)
        {
            EventLocation = eventLocation;
            RecordingLocation = recordingLocation;
        }

        /// <summary>
        /// Leaves both locations null and the nullable dates unset.
        /// </summary>
        public AWAlbumMetadata()
        {
        }
    }
}
