/*
 * Json.NET model of an album's background sound track.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWBackgroundSoundMetadata : IAWBackgroundSoundMetadata
    {
        [JsonProperty(PropertyName = "name")]
        public string Name { get; set; }
        [JsonProperty(PropertyName = "artist")]
        public string Artist { get; set; }
        [JsonProperty(PropertyName = "extension")]
        public string Extension { get; set; }
        /// <summary>
        /// When the JSON has no "volume" key, the initializer's 0.3 stays. Any explicit value,
        /// including 0, replaces it.
        /// </summary>
        [JsonProperty(PropertyName = "volume")]
        public double Volume { get; set; } = 0.3;
    }
}
