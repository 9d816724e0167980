using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Answer of the get image id call: the image of the record.
    /// </summary>
    [DataContract]
    public class GetImageIdResponse
    {
        /// <summary>
        /// Gets or Sets ImageId
        /// </summary>
        [DataMember(Name="ImageId", EmitDefaultValue=false)]
        public string ImageId { get; set; }
    }
}
