using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Add reply for citations. It is also nested inside AddPersonsResponse, and adds no members to
	/// BaseAddResponse.
	/// </summary>
	[DataContract]
    public class AddCitationsResponse : BaseAddResponse, IEquatable<AddCitationsResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddCitationsResponse" /> class.
        /// </summary>
        public AddCitationsResponse()
        {
        }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Prints only the class name. Base-class members are not shown.
            var sb = new StringBuilder();
            sb.Append("class AddCitationsResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Only [DataMember] members, including inherited ones, reach the JSON.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddCitationsResponse);
        }

        /// <summary>
        /// Returns true if AddCitationsResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of AddCitationsResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddCitationsResponse other)
        {
            return other != null;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Constant 41, since there are no declared fields.
            return 41;
        }
    }

}
