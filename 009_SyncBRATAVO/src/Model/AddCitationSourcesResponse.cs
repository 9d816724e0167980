using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Add reply for citation sources. It declares no members, so its JSON holds only the
	/// base-class data.
	/// </summary>
	[DataContract]
    public class AddCitationSourcesResponse : BaseAddResponse, IEquatable<AddCitationSourcesResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddCitationSourcesResponse" /> class.
        /// </summary>
        public AddCitationSourcesResponse()
        {
        }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Prints only the class name, because inherited members are not included.
            var sb = new StringBuilder();
            sb.Append("class AddCitationSourcesResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Under [DataContract], Json.NET serializes only [DataMember] members, inherited ones
            // included.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddCitationSourcesResponse);
        }

        /// <summary>
        /// Returns true if AddCitationSourcesResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of AddCitationSourcesResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddCitationSourcesResponse other)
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
