using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Add reply for citation repositories. It declares no members of its own, so its JSON holds
	/// only what BaseAddResponse contributes.
	/// </summary>
	[DataContract]
    public class AddCitationRepositoriesResponse : BaseAddResponse, IEquatable<AddCitationRepositoriesResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddCitationRepositoriesResponse" /> class.
        /// </summary>
        public AddCitationRepositoriesResponse()
        {
        }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Lists no fields, because inherited members are not printed.
            var sb = new StringBuilder();
            sb.Append("class AddCitationRepositoriesResponse {\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Json.NET honours [DataContract] and writes only [DataMember] members, including any
            // inherited ones.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddCitationRepositoriesResponse);
        }

        /// <summary>
        /// Returns true if AddCitationRepositoriesResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of AddCitationRepositoriesResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddCitationRepositoriesResponse other)
        {
            return other != null;
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // Constant hash, since the type declares no fields to mix in.
            return 41;
        }
    }

}
