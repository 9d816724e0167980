/*
 * Defines the story model that Newtonsoft.Json reads and writes, mapping each camelCase JSON key
 * to a property. The creator, spots, spot metadata, background sound and persons properties are
 * typed as interfaces, so the deserializer fills them through the [JsonConstructor], whose
 * concrete parameter types tell it which classes to build. All other mapped keys are set through
 * their setters after construction. The server-entity members carry [JsonIgnore], so the sync code
 * fills them in memory and they never appear in the JSON.
 */
using System;
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  [Obsolete]
  public class AWStory : IAWStory
  {
    [JsonProperty(PropertyName = "id")]
    public string Id { get; set; }

    [JsonProperty(PropertyName = "creator")]
    public IAWCreator Creator { get; set; }

    [JsonProperty(PropertyName = "creationDate")]
    public DateTime? CreationDate { get; set; }

    [JsonProperty(PropertyName = "modificationDate")]
    public DateTime? ModificationDate { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "thumbnail")]
    public string Thumbnail { get; set; }

    [JsonProperty(PropertyName = "spots")]
    public IEnumerable<IAWSpot> Spots { get; set; }

    [JsonProperty(PropertyName = "spotMetadatas")]
    public IEnumerable<IAWSpotMetadata> SpotMetadatas { get; set; }

    [JsonProperty(PropertyName = "photoDetails")]
    public string PhotoDetails { get; set; }

    [JsonProperty(PropertyName = "albumTitle")]
    public string AlbumTitle { get; set; }

    [JsonProperty(PropertyName = "backgroundSound")]
    public IAWBackgroundSoundMetadata BackgroundSound { get; set; }

    [JsonProperty(PropertyName = "loopOption")]
    public bool LoopOption { get; set; }

    [JsonProperty(PropertyName = "persons")]
    public IEnumerable<IAWPerson> Persons { get; set; }

    [JsonProperty(PropertyName = "imageFileName")]
    public string ImageFileName { get; set; }

    [JsonProperty(PropertyName = "originalImageFileName")]
    public string OriginalImageFileName { get; set; }

    [JsonProperty(PropertyName = "playbackIndex")]
    public int PlaybackIndex { get; set; }

    // this seems to always be null
    [JsonProperty(PropertyName = "storyMetadata")]
    public IEnumerable<string> StoryMetadata { get; }

    /// <summary>
    /// Newtonsoft matches these parameters to the JSON keys by name, ignoring case, so creator,
    /// spots, spotMetadatas, backgroundSound and persons feed them. A key that is missing arrives
    /// as null and is stored as null.
    /// </summary>
    [JsonConstructor]
    internal AWStory(
      AWCreator creator,
      IEnumerable<AWSpot> spots,
      IEnumerable<AWSpotMetadata> spotMetadatas,
      AWBackgroundSoundMetadata backgroundSound,
      IEnumerable<AWPerson> persons)
    {
      // properties needed by the model but not in the manifest
      // set them here because they are required in the constructor

      Creator = creator;
      // IEnumerable<AWSpot> is stored as IEnumerable<IAWSpot> through covariance, which assigns
      // the reference, so the sequence the deserializer built is the one exposed.
      Spots = spots;
      SpotMetadatas = spotMetadatas;
      BackgroundSound = backgroundSound;
      Persons = persons;
    }

    /// <summary>
    /// Objects built in code through this constructor start with every collection and nested object
    /// null.
    /// </summary>
    public AWStory() {}

    #region implement IFTMServerEntity

    [JsonIgnore]
    public IList<string> MediaIdList { get; set; }

    /// <summary>
    /// [JsonIgnore] takes precedence over [JsonProperty], so this name is never written or read.
    /// </summary>
    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|primaryMedia")]
    public string SyncableMediaPrefixPrimaryMedia { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|originalMedia")]
    public string SyncableMediaPrefixOriginalMedia { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|additionalMedia")]
    public string SyncableMediaPrefixAdditionalMedia { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|ftmUnique")]
    public string SyncableMediaPrefixFtmUnique { get; set; }

    [JsonIgnore]
    public string ServerId { get; set; }

    #endregion
  }
}
