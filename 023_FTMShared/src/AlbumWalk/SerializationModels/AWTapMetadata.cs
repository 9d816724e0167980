/*
 * Defines a tap's metadata: the linked person ids, the original index, the event and recording
 * details, and the interviewers and narrators. Reading JSON goes through the [JsonConstructor],
 * which picks the concrete geo-location and person classes. It also copies the two person lists,
 * turning null into empty lists, while the parameterless constructor leaves every member null.
 * RecordingDate can also be set through the setter-only CreationDate.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapMetadata : IAWTapMetadata
  {
    [JsonProperty(PropertyName = "linkedPersons")]
    public IEnumerable<string> LinkedPersons { get; set; }

    /// <summary>
    /// With no DefaultValue, Populate gives 0 when "originalIndex" is absent.
    /// </summary>
    [JsonProperty(PropertyName = "originalIndex", DefaultValueHandling = DefaultValueHandling.Populate)]
    public int OriginalIndex { get; set; }

    [JsonProperty(PropertyName = "eventName")]
    public string EventName { get; set; }

    /// <summary>
    /// This member is setter-only and [JsonIgnore], so "creationDate" in JSON does not reach it.
    /// Assigning it in code sets RecordingDate.
    /// </summary>
    [JsonIgnore]
    [JsonProperty(PropertyName = "creationDate")]
    public DateTime? CreationDate
    {
      set => RecordingDate = value;
    }

    [JsonProperty(PropertyName = "eventDescription")]
    public string EventDescription { get; set; }

    [JsonProperty(PropertyName = "eventDate")]
    public DateTime? EventDate { get; set; }

    [JsonProperty(PropertyName = "eventLocation")]
    public IAWTapGeoLocation EventLocation { get; set; }

    [JsonProperty(PropertyName = "interviewers")]
    public IList<IAWTapMetaPerson> Interviewers { get; set; }

    [JsonProperty(PropertyName = "narrators")]
    public IList<IAWTapMetaPerson> Narrators { get; set; }

    [JsonProperty(PropertyName = "recordingDate")]
    public DateTime? RecordingDate { get; set; }

    [JsonProperty(PropertyName = "recordingLocation")]
    public IAWTapGeoLocation RecordingLocation { get; set; }

    public AWTapMetadata() {}

    /// <summary>
    /// The parameters match the JSON keys eventLocation, interviewers, narrators and
    /// recordingLocation. Keys such as linkedPersons and eventDate are then set through their
    /// setters.
    /// </summary>
    [JsonConstructor]
    public AWTapMetadata(AWTapGeoLocation eventLocation,
                         IList<AWTapMetaPerson> interviewers,
                         IList<AWTapMetaPerson> narrators,
                         AWTapGeoLocation recordingLocation)
    {
      // set them here because they are required in the constructor
      EventLocation = eventLocation;
      // Interviewers and Narrators are copied into new lists, so a missing array becomes an empty
      // list and code can add to either safely.
      Interviewers = interviewers != null ? interviewers.Cast<IAWTapMetaPerson>().ToList() : new List<IAWTapMetaPerson>();
      Narrators = narrators != null ? narrators.Cast<IAWTapMetaPerson>().ToList() : new List<IAWTapMetaPerson>();
      RecordingLocation = recordingLocation;
    }
  }
}
