using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Reply of the media upload call: the id the media service gave the uploaded file.
    /// </summary>
    [DataContract]
    public class UploadMediaResponse : BaseResponse
    {
        /// <summary>
        /// Gets or Sets ExternalMediaId
        /// </summary>
        [DataMember(Name="ExternalMediaId", EmitDefaultValue=false)]
        public string ExternalMediaId { get; set; }
    }
}
