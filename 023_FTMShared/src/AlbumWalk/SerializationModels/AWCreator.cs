/*
 * Json.NET model of what produced the album file: creator name, identifier and version, plus
 * device, platform and platform version. Each is kept as a plain string under the camel-case key
 * in its attribute, so versions stay text and are never parsed.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
    [Obsolete]
    public class AWCreator : IAWCreator
    {
        [JsonProperty(PropertyName = "creatorName")]
        public string CreatorName { get; set; }
        [JsonProperty(PropertyName = "creatorIdentifier")]
        public string CreatorIdentifier { get; set; }
        [JsonProperty(PropertyName = "creatorVersion")]
        public string CreatorVersion { get; set; }
        [JsonProperty(PropertyName = "device")]
        public string Device { get; set; }
        [JsonProperty(PropertyName = "platform")]
        public string Platform { get; set; }
        [JsonProperty(PropertyName = "platformVersion")]
        public string PlatformVersion { get; set; }
    }
}
