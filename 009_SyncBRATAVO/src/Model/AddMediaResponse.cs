using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Add reply for media. It declares no members beyond BaseAddResponse.
	/// </summary>
	[DataContract]
    public class AddMediaResponse : BaseAddResponse, IEquatable<AddMediaResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddMediaResponse" /> class.
        /// </summary>
        public AddMediaResponse()
        {
        }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Prints only the class name. Inherited members are left out.
            var sb = new StringBuilder();
            sb.Append("class AddMediaResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // [DataContract] limits output to [DataMember] members, including inherited ones.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddMediaResponse);
        }

        /// <summary>
        /// Returns true if AddMediaResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of AddMediaResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddMediaResponse other)
        {
            return other != null;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Constant 41, since there are no declared fields to hash.
            return 41;
        }
    }

}
