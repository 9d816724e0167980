/*
 * Defines one audio clip of a tap, read from a file name, an offset and a duration. When no
 * explicit id is set, it derives its Id from the offset and the file name.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapAudioFragment : IAWTapAudioFragment
  {
    private string _id;

    [JsonProperty(PropertyName = "filename")]
    public string FileName { get; set; }

    /// <summary>
    /// Populate with no DefaultValue gives 0 when "offset" is absent.
    /// </summary>
    [JsonProperty(PropertyName = "offset", DefaultValueHandling = DefaultValueHandling.Populate)]
    public double Offset { get; set; }

    [JsonProperty(PropertyName = "duration")]
    public double Duration { get; set; }

    [JsonIgnore]
    public string MediaId { get; set; }

    [JsonIgnore]
    public string ServerId { get; set; }

    [JsonIgnore]
    public string Id
    {
      get
      {
        if (!string.IsNullOrWhiteSpace(_id))
        {
          return _id;
        }

        // A blank id falls back to offset and file name. Offset 12.5 with "a.m4a" gives
        // "12.5_a.m4a". The double is formatted in the current culture.
        return $"{Offset}_{FileName}";
      }
      set { _id = value; }
    }
  }
}
