using System;
using System.Runtime.Serialization;
using System.Text;
using Newtonsoft.Json;

namespace Sync.BRATAVO.FTMSMKLogger.Model
{
    /// <summary>
    /// Available for some service providers.
    /// </summary> 
    [DataContract]        
    public class Error : IEquatable<Error>
    { 
        /// <summary>
        /// The class has no data members, so ToString prints only the class header and ToJson gives
        /// an empty object.
        /// </summary>
        public Error() { }


        /// <summary>
        /// Get the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()  {
            var sb = new StringBuilder();
            sb.Append("class Error {\n");
            sb.Append("}\n");
            return sb.ToString();
        }

        /// <summary>
        /// Get the JSON string presentation of the object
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
            // Any object that is not an Error reaches Equals(Error) as null through the cast.
            return Equals(obj as Error);
        }

        /// <summary>
        /// Returns true if Error instances are equal
        /// </summary>
        /// <param name="other">Instance of Error to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(Error other)
        {
            return other != null;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode() 
        {
            // The hash is 41 for every instance, since there is no state to mix in.
            unchecked
            {
                int hash = 41;
                return hash;
            }
        }

    }
}
