/*
 * Defines the model for a tap file read and written by Newtonsoft.Json. The spots, background
 * music and metadata are interface-typed and are built through the [JsonConstructor] from their
 * concrete classes. SpotReferencedPersons is derived from the spots. The server-entity members are
 * all [JsonIgnore] and exist only in memory for sync.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.Linq;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTap : IAWTap
  {
    #region implement IAWTap

    [JsonProperty(PropertyName = "creationDate")]
    public DateTime? CreationDate { get; set; }

    [JsonProperty(PropertyName = "modificationDate")]
    public DateTime? ModificationDate { get; set; }

    [JsonProperty(PropertyName = "name")]
    public string Name { get; set; }

    [JsonProperty(PropertyName = "spots")]
    public IEnumerable<IAWTapSpot> Spots { get; set; }

    [JsonProperty(PropertyName = "backgroundMusic")]
    public IAWTapBackgroundMusic BackgroundMusic { get; set; }

    [JsonProperty(PropertyName = "metadata")]
    public IAWTapMetadata Metadata { get; set; }

    /// <summary>
    /// The parameter names match the JSON keys spots, backgroundMusic and metadata, which lets the
    /// deserializer pick AWTapSpot, AWTapBackgroundMusic and AWTapMetadata for the interface
    /// properties.
    /// </summary>
    [JsonConstructor]
    internal AWTap(
      IEnumerable<AWTapSpot> spots,
      AWTapBackgroundMusic backgroundMusic,
      AWTapMetadata metadata)
    {
      // set them here because they are required in the constructor

      Spots = spots;
      BackgroundMusic = backgroundMusic;
      Metadata = metadata;
    }

    /// <summary>
    /// Leaves Spots, BackgroundMusic and Metadata null until they are assigned.
    /// </summary>
    public AWTap() {}

    /// <summary>
    /// Takes each spot's ReferencedPerson, drops nulls and keeps the first person for each Id. For
    /// spots referencing A, nothing, A and B, it yields A and B. With Spots null it yields an empty
    /// sequence. The query is lazy, so it reflects Spots each time it is enumerated.
    /// </summary>
    [JsonIgnore]
    public IEnumerable<IAWTapPerson> SpotReferencedPersons
        => Spots?.Select(a => a.ReferencedPerson).Where(a => a != null).DistinctBy(a => a.Id) ?? Enumerable.Empty<IAWTapPerson>();

    #endregion

    #region implement IFTMServerEntity

    /// <summary>
    /// Every member in this region is [JsonIgnore], so none of them are written to or read from the
    /// tap JSON, whatever name they carry.
    /// </summary>
    [JsonIgnore]
    [JsonProperty(PropertyName = "dateToDelete")]
    public DateTime? DateToDelete { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "removed")]
    public bool Removed { get; set; }

    [JsonIgnore]
    public string CachedThumbnailFilePath { get; set; }

    [JsonIgnore]
    public string ThumbnailServerMediaId { get; set; }

    [JsonIgnore]
    public string BackGroundSoundServerMediaId { get; set; }

    [JsonIgnore]
    public string ImageServerMediaId { get; set; }

    [JsonIgnore]
    public IList<string> MediaIdList { get; set; }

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

    [JsonIgnore]
    public string ClientId { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "creatorVersion")]
    public string CreatorVersion { get; set; }

    #endregion
  }
}
