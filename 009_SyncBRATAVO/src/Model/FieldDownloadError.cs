using System.Collections.Generic;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// The parts of a person the service could not send.
    /// </summary>
    [DataContract]
    public class FieldDownloadError
    {
        [DataMember(Name="fields", EmitDefaultValue=false)]
        public List<IndividualFieldsDownloaded> Fields { get; set; }
    }
}
