using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Root of the tree service replies: the error code, the errors by kind and the server time.
    /// </summary>
    [DataContract]
    public class BaseResponse
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="BaseResponse" /> class.
        /// </summary>
        public BaseResponse(int? ErrorCode = default(int?), string ErrorMessage = default(string), Dictionary<string, Error> Errors = default(Dictionary<string, Error>), List<string> DebugInfo = default(List<string>), DateTime? ServerDateTime = default(DateTime?))
        {
            this.ErrorCode = ErrorCode;
            this.ErrorMessage = ErrorMessage;
            this.Errors = Errors;
            this.DebugInfo = DebugInfo;
            this.ServerDateTime = ServerDateTime;
        }

        /// <summary>
        /// Gets or Sets ErrorCode
        /// </summary>
        [DataMember(Name="ErrorCode", EmitDefaultValue=false)]
        public int? ErrorCode { get; set; }

        /// <summary>
        /// Gets or Sets ErrorMessage
        /// </summary>
        [DataMember(Name="ErrorMessage", EmitDefaultValue=false)]
        public string ErrorMessage { get; set; }

        /// <summary>
        /// Gets or Sets Errors
        /// </summary>
        [DataMember(Name="Errors", EmitDefaultValue=false)]
        public Dictionary<string, Error> Errors { get; set; }

        /// <summary>
        /// Gets or Sets DebugInfo
        /// </summary>
        [DataMember(Name="DebugInfo", EmitDefaultValue=false)]
        public List<string> DebugInfo { get; set; }

        /// <summary>
        /// Gets or Sets ServerDateTime
        /// </summary>
        [DataMember(Name="ServerDateTime", EmitDefaultValue=false)]
        public DateTime? ServerDateTime { get; set; }

        /// <summary>
        /// The record as indented JSON, for the sync log.
        /// </summary>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }
    }
}
