/*
 * Defines an object that a tap refers to, by an id, a short name and a description.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapObject : IAWTapObject
  {
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "shortName")]
    public string ShortName { get; set; }

    [JsonProperty(PropertyName = "objectDescription")]
    public string ObjectDescription { get; set; }
  }
}
