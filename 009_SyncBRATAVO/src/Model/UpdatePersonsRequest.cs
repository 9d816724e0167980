using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Represents a request to UpdatePersons.
    /// </summary>
    [DataContract]
    public class UpdatePersonsRequest : BaseRequest, IEquatable<UpdatePersonsRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdatePersonsRequest" /> class.
        /// </summary>
        /// <param name="Persons">Persons.</param>
        public UpdatePersonsRequest(List<Person> Persons = null)
        {
            // The list is stored by reference, so the caller and this request share the same
            // instance.
            this.Persons = Persons;
        }

        /// <summary>
        /// Gets or Sets Persons
        /// </summary>
        [DataMember(Name = "Persons", EmitDefaultValue = false)]
        public List<Person> Persons { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UpdatePersonsRequest {\n");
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
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            return this.Equals(obj as UpdatePersonsRequest);
        }

        /// <summary>
        /// Returns true if UpdatePersonsRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdatePersonsRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdatePersonsRequest other)
        {
            if (other == null)
                return false;

            // SequenceEqual is order-sensitive and compares element by element with Person's
            // Equals.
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
                int hash = 41;
                    // The list object's own hash is used, not a combination of its elements'
                    // hashes.
                    if (this.Persons != null)
                    hash = hash * 59 + this.Persons.GetHashCode();
                return hash;
            }
        }
    }
}
