using System.Runtime.Serialization;

namespace Sync.BRATAVO.FTMSMKLogger.Model
{
    /// <summary>
    /// Reply from the sync-log service to a log file's upload. Message is its only field.
    /// </summary>
    [DataContract]
    public class LogUploadResponse
    {
        [DataMember(Name="message", EmitDefaultValue=false)]
        public string Message { get; set; }
    }
}
