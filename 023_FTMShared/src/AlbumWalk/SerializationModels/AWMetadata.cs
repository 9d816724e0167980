using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    /// <summary>
    /// File-level metadata. Every field is a string and stays null when absent.
    /// </summary>
    [Obsolete]
    internal class AWMetadata : IAWMetadata
    {
        [JsonProperty(PropertyName = "version")]
        public string Version { get; set; }
        [JsonProperty(PropertyName = "author")]
        public string Author { get; set; }
        [JsonProperty(PropertyName = "copyright")]
        public string Copyright { get; set; }
        [JsonProperty(PropertyName = "fileCreator")]
        public string FileCreator { get; set; }
    }
}
