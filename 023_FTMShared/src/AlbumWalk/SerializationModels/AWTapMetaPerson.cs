/*
 * Defines a person in tap metadata, given either by a person id or by a typed name.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapMetaPerson : IAWTapMetaPerson
  {
    private string _manuallyEnteredName = string.Empty;

    [JsonProperty(PropertyName = "personID")]
    public string PersonID { get; set; }

    [JsonProperty(PropertyName = "manuallyEnteredName")]
    public string ManuallyEnteredName
    {
      // The typed name is exposed only while PersonID is null or empty. With PersonID "p1" and the
      // stored name "Ann", this returns null, while ManuallyEnteredNameInternal still gives "Ann".
      get => string.IsNullOrEmpty(PersonID) ? _manuallyEnteredName : null;
      set => _manuallyEnteredName = value;
    }

    /// <summary>
    /// These setter-only properties are read from JSON but never written. "localName" fills the
    /// typed name and "identifier" fills PersonID.
    /// </summary>
    [JsonProperty(PropertyName = "localName")]
    public string LocalName
    {
      set => ManuallyEnteredName = value;
    }

    [JsonProperty(PropertyName = "identifier")]
    public string Identifier
    {
      set => PersonID = value;
    }

    [JsonIgnore]
    public string ManuallyEnteredNameInternal => _manuallyEnteredName;
  }
}
