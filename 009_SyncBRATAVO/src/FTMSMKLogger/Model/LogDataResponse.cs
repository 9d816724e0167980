using System.Runtime.Serialization;

namespace Sync.BRATAVO.FTMSMKLogger.Model
{
    /// <summary>
    /// Reply from the sync-log service: the id of the opened log, under which the log file is then uploaded.
    /// </summary>
    [DataContract]
    public class LogDataResponse
    {
        [DataMember(Name="logId", EmitDefaultValue=false)]
        public string LogId { get; set; }
    }
}
