/*
 * Holds a tap's external references and whether they were edited by hand. References starts as an
 * empty list, so it is non-null when the key is absent.
 */
using FTM.Shared.AlbumWalk.Interfaces;
using Newtonsoft.Json;
using System.Collections.Generic;

namespace FTM.Shared.AlbumWalk.SerializationModels
{
  public class AWTapExternalLinkage : IAWTapExternalLinkage
  {
    [JsonProperty(PropertyName = "manuallyModified")]
    public bool ManuallyModified { get; set; }

    [JsonProperty(PropertyName = "references")]
    public IList<string> References { get; set; } = new List<string>();
  }
}
