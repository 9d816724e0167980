/*
 * Holds one sync log entry as a data contract with an empty namespace. Members are written in
 * Order sequence, and every member except Time is left out of the output when it is null or
 * default.
 */
using System;
using System.Runtime.Serialization;
using FTM.Services;

namespace FTM.Shared
{
    [DataContract(Name = "FtmSyncLog", Namespace = "")]
    public class FtmSyncLog
    {
        [DataMember(Order = 0)]
        public string Time { get; set; }

        [DataMember(Order = 1, EmitDefaultValue = false)]
        public string Message { get; set; }

        [DataMember(Order = 2, EmitDefaultValue = false)]
        public FtmSyncState FtmSyncState { get; set; }

        [DataMember(Order = 3, EmitDefaultValue = false)]
        public string Exception { get; set; }

        [DataMember(Order = 5, EmitDefaultValue = false)]
        public string[] StackTrace { get; set; }
    }
}
