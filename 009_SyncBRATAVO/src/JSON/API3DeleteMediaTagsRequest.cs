namespace Sync.BRATAVO.JSON
{
    using System.Collections.Generic;
    using System.Runtime.Serialization;
    using Newtonsoft.Json;
    using Sync.BRATAVO;
    using Sync.BRATAVO.Model;

    /// <summary>
    /// Sends the media tags (crop rectangles linking a person to a part of a photo) to delete as a
    /// JSON POST body. The transport members carry JsonIgnore.
    /// </summary>
    [DataContract]
    public class API3DeleteMediaTagsRequest : BaseRequest, IRestRequest
    {
        public API3DeleteMediaTagsRequest()
        {
            this.MediaTags = new List<MediaTag>();
        }

        /// <summary>
        /// Gets or Sets MediaTags
        /// </summary>
        [DataMember(Name="MediaTags", EmitDefaultValue=false)]
        public List<MediaTag> MediaTags { get; set; }

        #region IRestRequest
        [JsonIgnore]
        public string Method { get { return "POST"; } }

        [JsonIgnore]
        public int Timeout { get { return 180 * 1000; } }

        [JsonIgnore]
        public string Accept { get { return "application/json"; } }

        [JsonIgnore]
        public string ContentType { get { return "application/json; charset=utf-8"; } }

        [JsonIgnore]
        public string EndPoint { get { return ATM3Settings.Fenbera_API_URL + "/btas/person/deletemediatags"; } }

        [JsonIgnore]
        public string RedirectedURL { get; set; }

        [JsonIgnore]
        public bool NeedAcceptLanguage { get { return false; } }
        #endregion
    }
}
