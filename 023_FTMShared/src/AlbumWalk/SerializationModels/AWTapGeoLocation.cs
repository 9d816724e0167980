/*
 * Defines a named place with a description, a nested position, and top-level latitude and
 * longitude. Its only constructor is internal and takes the concrete AWTapLocationPoint, so JSON
 * reading always goes through it.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapGeoLocation : IAWTapGeoLocation
  {
    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "description")]
    public string Description { get; set; }

    [JsonProperty(PropertyName = "position")]
    public IAWTapLocationPoint Position { get; set; }

    [JsonConstructor]
    internal AWTapGeoLocation(AWTapLocationPoint position)
    {
      // set them here because they are required in the constructor

      Position = position;
    }

    [JsonProperty(PropertyName = "latitude")]
    public double? Latitude { get; set; }

    [JsonProperty(PropertyName = "longitude")]
    public double? Longitude { get; set; }

    /// <summary>
    /// Returns Name, or Description only when Name is null. An empty Name is returned as is, and
    /// the result is null when both are null.
    /// </summary>
    public override string ToString() => Name ?? Description;
  }
}
