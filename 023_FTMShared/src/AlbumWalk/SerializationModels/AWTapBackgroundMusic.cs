/*
 * Defines the background music of a tap, with its name, artist, file and playback volume, for JSON
 * serialization.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapBackgroundMusic : IAWTapBackgroundMusic
  {
    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "artist")]
    public string Artist { get; set; }

    [JsonProperty(PropertyName = "filename")]
    public string Filename { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|backgroundSound")]
    public string SyncableMediaPrefixBackgroundSound { get; set; }

    /// <summary>
    /// The initializer runs before the deserializer sets keys, so a JSON file without "volume"
    /// keeps 0.30.
    /// </summary>
    [JsonProperty(PropertyName = "volume")]
    public double Volume { get; set; } = 0.30;
  }
}
