/*
 * Defines a person's name parts for a spot: first, last, nick, an extra description and a short
 * name. The LastName, FirstName and NickName members have setters only, which copy into Last,
 * First and Nick.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapLocalSpotName : IAWTapLocalSpotName
  {
    [JsonProperty(PropertyName = "first")]
    public string First { get; set; }

    [JsonProperty(PropertyName = "last")]
    public string Last { get; set; }

    /// <summary>
    /// This member has no getter, so it is never written. With [JsonIgnore], "lastName" is not read
    /// into it either, so only code that assigns it reaches Last. The same holds for FirstName and
    /// NickName.
    /// </summary>
    [JsonIgnore]
    [JsonProperty(PropertyName = "lastName")]
    public string LastName
    {
      set => Last = value;
    }

    [JsonIgnore]
    [JsonProperty(PropertyName = "firstName")]
    public string FirstName
    {
      set => First = value;
    }

    [JsonProperty(PropertyName = "nick")]
    public string Nick { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "nickName")]
    public string NickName
    {
      set => Nick = value;
    }

    [JsonProperty(PropertyName = "additionalDescription")]
    public string AdditionalDescription { get; set; }

    [JsonProperty(PropertyName = "shortName")]
    public string ShortName { get; set; }
  }
}
