/*
 * Holds the recording details of a spot: when and where it was recorded, and who interviewed and
 * who narrated. Newtonsoft.Json builds it through the internal constructor, which takes concrete
 * types for the interface-typed location and person lists. A write-only property routes the JSON
 * key creationDate into RecordingDate, so either key fills the same value.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.SerializationModels {
    public class AWTapSpotMetadata : IAWTapSpotMetadata {
        #region IAWTapSpotMetadata implementation

        [JsonProperty(PropertyName = "recordingDate")]
        public DateTime? RecordingDate { get; set; }

        [JsonProperty(PropertyName = "recordingLocation")]
        public IAWTapGeoLocation RecordingLocation { get; set; }

        [JsonProperty(PropertyName = "interviewers")]
        public IEnumerable<IAWTapMetaPerson> Interviewers { get; set; }

        [JsonProperty(PropertyName = "narrators")]
        public IEnumerable<IAWTapRelatedMetaPerson> Narrators { get; set; }

        #endregion IAWTapSpotMetadata implementation
        [JsonConstructor]
        internal AWTapSpotMetadata(
            AWTapGeoLocation recordingLocation,
            IEnumerable<AWTapMetaPerson> interviewers,
            IEnumerable<AWTapRelatedMetaPerson> narrators)
            : this() {
            // Values are assigned as they arrive, so a list missing from the JSON leaves
            // Interviewers or Narrators null. Readers such as the spot's RelationText must allow
            // for that.
            this.RecordingLocation = recordingLocation;
            this.Interviewers = interviewers;
            this.Narrators = narrators;
        }

        /// <summary>
        /// This constructor must be declared explicitly because the default constructor is hidden by
        /// the explicit constructor, since we specify properties first.
        /// </summary>
        public AWTapSpotMetadata() { }

        [JsonIgnore]
        [JsonProperty(PropertyName = "removedInterviewers")]
        public IEnumerable<IAWTapMetaPerson> RemovedInterviewers { get; set; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "removedNarrators")]
        public IEnumerable<IAWTapRelatedMetaPerson> RemovedNarrators { get; set; }

        /// <summary>
        /// Write-only alias: a creationDate value overwrites RecordingDate, and a JSON null sets it
        /// to null.
        /// </summary>
        [JsonProperty(PropertyName = "creationDate")]
        public DateTime? CreationDate { set => RecordingDate = value; }

        [JsonIgnore]
        [JsonProperty(PropertyName = "relationToNarrators")]
        public IEnumerable<IAWTapRelatedMetaPerson> RelationToNarrators { get; set; }
    }
}
