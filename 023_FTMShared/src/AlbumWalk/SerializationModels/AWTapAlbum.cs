/*
 * Defines an album of taps for JSON serialization. Its Id, Name and LoopOption are serialized. The
 * title, the deletion state, the media ids and the Taps list are [JsonIgnore], so they are filled
 * in memory rather than read from the album JSON.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapAlbum : IAWTapAlbum
  {
    #region implement IAWTapAlbum

    /// <summary>
    /// Id, Name and LoopOption have no [JsonProperty], so their key follows the serializer's
    /// naming, which by default is the C# name.
    /// </summary>
    public string Id { get; set; }

    public string Name { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "albumTitle")]
    public string AlbumTitle { get; set; }

    public bool LoopOption { get; set; }

    #endregion

    #region implement IFTMServerEntity

    [JsonIgnore]
    [JsonProperty(PropertyName = "dateToDelete")]
    public DateTime? DateToDelete { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "removed")]
    public bool Removed { get; set; }

    [JsonIgnore]
    public string ThumbnailServerMediaId { get; set; }

    [JsonIgnore]
    public IList<string> MediaIdList { get; set; }

    /// <summary>
    /// The album's taps are kept here only in memory, because they are never part of its own JSON.
    /// </summary>
    [JsonIgnore]
    public IReadOnlyList<IAWTapDataJSON> Taps { get; set; }

    [JsonIgnore]
    [JsonProperty(PropertyName = "SyncableMediaPrefix|externalCover")]
    public string SyncableMediaPrefixExternalCover { get; set; }

    [JsonIgnore]
    public string ServerId { get; set; }

    #endregion
  }
}
