using System;
using System.Runtime.Serialization;
using System.Text;
using System.Linq;
using System.Collections.Generic;
using Newtonsoft.Json;
using Sync.BRATAVO.Model;

namespace Sync.BRATAVO.Model
{

	/// <summary>
	/// Request body carrying persons to add. The JSON key is "Persons", with that exact casing.
	/// </summary>
	[DataContract]
    public class AddPersonsRequest : BaseRequest, IEquatable<AddPersonsRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="AddPersonsRequest" /> class.
        /// </summary>
        /// <param name="Persons">Persons.</param>
        public AddPersonsRequest(List<Person> Persons = default(List<Person>))
        {
            // The list is stored as passed, not copied, so later edits by the caller show up in
            // this request.
            this.Persons = Persons;
        }
        
        /// <summary>
        /// Gets or Sets Persons
        /// </summary>
        [DataMember(Name="Persons", EmitDefaultValue=false)]
        public List<Person> Persons { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Appending a List prints its type name, not its elements.
            var sb = new StringBuilder();
            sb.Append("class AddPersonsRequest {\n");
            sb.Append("  Persons: ").Append(Persons).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // A null Persons list is omitted from the JSON because EmitDefaultValue is false.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as AddPersonsRequest);
        }

        /// <summary>
        /// Returns true if AddPersonsRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of AddPersonsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(AddPersonsRequest other)
        {
            if (other == null)
                return false;

            // Lists compare element by element in order using Person.Equals. The same people in
            // another order are not equal.
            return 
                (
                    this.Persons == other.Persons ||
                    this.Persons != null && other.Persons != null &&
                    this.Persons.SequenceEqual(other.Persons)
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
                // Mixes in the list's own GetHashCode, which for List<T> is per instance, not per
                // content.
                int hash = 41;
                if (this.Persons != null)
                    hash = hash * 59 + this.Persons.GetHashCode();
                return hash;
            }
        }
    }

}
