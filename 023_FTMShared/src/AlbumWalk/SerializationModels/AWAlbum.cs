/*
 * Json.NET model of an album, marked Obsolete so each use raises a compiler warning. The
 * JSON-named properties are read and written by Json.NET. The JsonIgnore ones are skipped by
 * Json.NET, but their JsonProperty names are still read through reflection by
 * AlbumWalkDeserializationUtils.InitializeJsPropFromValues.
 */
using System;
using System.Collections.Generic;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWAlbum : IAWAlbum
    {
        [JsonProperty(PropertyName = "id")]
        public string Id { get; set; }
        [JsonProperty(PropertyName = "creationDate")]
        public DateTime? CreationDate { get; set; }
        [JsonProperty(PropertyName = "modificationDate")]
        public DateTime? ModificationDate { get; set; }
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "storyIdentifiers")]
        public IEnumerable<string> StoryIdentifiers { get; set; }
        [JsonProperty(PropertyName = "transition")]
        public string Transition { get; set; }
        [JsonProperty(PropertyName = "backgroundSound")]
        public IAWBackgroundSoundMetadata BackgroundSound { get; set; }
        [JsonProperty(PropertyName = "loopOption")]
        public bool LoopOption { get; set; }

        /// <summary>
        /// Json.NET can use this non-public constructor because of the attribute, and it matches
        /// the parameter to the "backgroundSound" key. That lets it build the interface-typed
        /// BackgroundSound as the concrete AWBackgroundSoundMetadata.
        /// </summary>
        [JsonConstructor]
        internal AWAlbum(AWBackgroundSoundMetadata backgroundSound)
        {
            BackgroundSound = backgroundSound;
        }

        /// <summary>
        /// Leaves every property at its default, so BackgroundSound, MediaIdList and Stories start
        /// out null.
        /// </summary>
        public AWAlbum()
        {

        }

        [JsonIgnore]
        public IList<string> MediaIdList { get; set; }

        [JsonIgnore]
        public IList<IAWStory> Stories { get; set; }

        /// <summary>
        /// JsonIgnore wins for Json.NET, so these keys are never read or written by it. The
        /// pipe-joined names only matter when InitializeJsPropFromValues matches them against its
        /// dictionary keys.
        /// </summary>
        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|primaryMedia")]
        public string SyncableMediaPrefixPrimaryMedia { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|originalMedia")]
        public string SyncableMediaPrefixOriginalMedia { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|additionalMedia")]
        public string SyncableMediaPrefixAdditionalMedia { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "SyncableMediaPrefix|ftmUnique")]
        public string SyncableMediaPrefixFtmUnique { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "coverPhotoIndex")]
        public int CoverPhotoIndex { get; set; }

        [JsonIgnore, JsonProperty(PropertyName = "coverTemplateID")]
        public int CoverTemplateID { get; set; }

        [JsonIgnore]
        public string ServerId { get; set; }
    }
}
