using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;

namespace Sync.BRATAVO.FTMSMKEventStat.Model
{
	/// <summary>
	/// Reply from the statistics service. Message is its only field.
	/// </summary>
	[DataContract]
    public class EventStatDataResponse :  IEquatable<EventStatDataResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="EventStatDataResponse" /> class.
        /// </summary>
        /// <param name="Message">Message.</param>
        public EventStatDataResponse(string Message = default(string))
        {
            // A null Message is omitted from JSON because EmitDefaultValue is false.
            this.Message = Message;
        }
        
        /// <summary>
        /// Gets or Sets Message
        /// </summary>
        [DataMember(Name="message", EmitDefaultValue=false)]
        public string Message { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class EventStatDataResponse {\n");
            sb.Append("  Message: ").Append(Message).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as EventStatDataResponse);
        }

        /// <summary>
        /// Returns true if EventStatDataResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of EventStatDataResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(EventStatDataResponse other)
        {
            if (other == null)
                return false;

            // Null equals null. Otherwise this is an ordinal, case-sensitive string comparison.
            return 
                (
                    this.Message == other.Message ||
                    this.Message != null &&
                    this.Message.Equals(other.Message)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            unchecked // Overflow is fine, just wrap
            {
                // With a null Message the hash is just the seed 41. Otherwise it is 41*59 +
                // Message.GetHashCode().
                int hash = 41;
                if (this.Message != null)
                    hash = hash * 59 + this.Message.GetHashCode();
                return hash;
            }
        }
    }

}
