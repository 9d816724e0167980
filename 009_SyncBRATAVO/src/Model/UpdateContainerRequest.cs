using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Represents an update container resource
    /// </summary>
    [DataContract]
    public class UpdateContainerRequest : BaseRequest, IEquatable<UpdateContainerRequest>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateContainerRequest" /> class.
        /// </summary>
        /// <param name="Container">Container.</param>
        public UpdateContainerRequest(Container Container = null)
        {
            // The Container is stored as passed, so the caller and this request share the same
            // instance.
            this.Container = Container;
        }

        /// <summary>
        /// Gets or Sets Container
        /// </summary>
        [DataMember(Name = "Container", EmitDefaultValue = false)]
        public Container Container { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            var sb = new StringBuilder();
            sb.Append("class UpdateContainerRequest {\n");
            sb.Append("  Container: ").Append(Container).Append("\n");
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
            return this.Equals(obj as UpdateContainerRequest);
        }

        /// <summary>
        /// Returns true if UpdateContainerRequest instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateContainerRequest to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateContainerRequest other)
        {
            if (other == null)
                return false;

            // A reference match covers both being null. Otherwise, comparison falls through to
            // Container's own Equals.
            return 
                (
                    this.Container == other.Container ||
                    this.Container != null &&
                    this.Container.Equals(other.Container)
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
                    // A null Container leaves the hash at the seed 41.
                    if (this.Container != null)
                    hash = hash * 59 + this.Container.GetHashCode();
                return hash;
            }
        }
    }
}
