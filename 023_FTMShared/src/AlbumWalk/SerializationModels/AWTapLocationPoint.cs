/*
 * Holds an optional coordinate pair. A missing key leaves the value null instead of 0.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapLocationPoint : IAWTapLocationPoint
  {
    [JsonProperty(PropertyName = "longitude")]
    public double? Longitude { get; set; }

    [JsonProperty(PropertyName = "latitude")]
    public double? Latitude { get; set; }
  }
}
