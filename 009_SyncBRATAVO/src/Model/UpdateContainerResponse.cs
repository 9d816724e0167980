/*
 * Holds the combined result of a container update as seven optional sub-responses, one for each
 * kind of add or update work, on top of what BaseAddResponse holds. The constructor stores each
 * argument as given, and every property is public and settable, so any of them may be null at any
 * time. ToString and ToJson render the same properties for logs and for JSON. Equals compares the
 * parts one by one, and GetHashCode folds in the non-null parts in the order the properties are
 * declared, so two equal instances take the same steps.
 */
using System;
using System.Linq;
using System.Text;
using Newtonsoft.Json;
using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Result object for a UpdateContainerResponse RPC
    /// </summary>
    [DataContract]
    public class UpdateContainerResponse : BaseAddResponse, IEquatable<UpdateContainerResponse>
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="UpdateContainerResponse" /> class.
        /// </summary>
        /// <param name="AddMediaResponse">AddMediaResponse.</param>
        /// <param name="AddCitationsResponse">AddCitationsResponse.</param>
        /// <param name="AddCitationRepositoriesResponse">AddCitationRepositoriesResponse.</param>
        /// <param name="AddCitationSourcesResponse">AddCitationSourcesResponse.</param>
        /// <param name="UpdateMediaResponse">UpdateMediaResponse.</param>
        /// <param name="UpdatePersonsResponse">UpdatePersonsResponse.</param>
        /// <param name="UpdateTreesResponse">UpdateTreesResponse.</param>
        public UpdateContainerResponse(AddMediaResponse AddMediaResponse = null, AddCitationsResponse AddCitationsResponse = null, AddCitationRepositoriesResponse AddCitationRepositoriesResponse = null, AddCitationSourcesResponse AddCitationSourcesResponse = null, UpdateMediaResponse UpdateMediaResponse = null, UpdatePersonsResponse UpdatePersonsResponse = null, UpdateTreesResponse UpdateTreesResponse = null) : base(null)
        {
            // Arguments are assigned without copies or checks. A parameter left at its default of
            // null leaves that part absent, and the base class gets null as its only argument.
            this.AddMediaResponse = AddMediaResponse;
            this.AddCitationsResponse = AddCitationsResponse;
            this.AddCitationRepositoriesResponse = AddCitationRepositoriesResponse;
            this.AddCitationSourcesResponse = AddCitationSourcesResponse;
            this.UpdateMediaResponse = UpdateMediaResponse;
            this.UpdatePersonsResponse = UpdatePersonsResponse;
            this.UpdateTreesResponse = UpdateTreesResponse;
        }

        /// <summary>
        /// Gets or Sets AddMediaResponse
        /// </summary>
        [DataMember(Name = "AddMediaResponse", EmitDefaultValue = false)]
        public AddMediaResponse AddMediaResponse { get; set; }

        /// <summary>
        /// Gets or Sets AddCitationsResponse
        /// </summary>
        [DataMember(Name = "AddCitationsResponse", EmitDefaultValue = false)]
        public AddCitationsResponse AddCitationsResponse { get; set; }

        /// <summary>
        /// Gets or Sets AddCitationRepositoriesResponse
        /// </summary>
        [DataMember(Name = "AddCitationRepositoriesResponse", EmitDefaultValue = false)]
        public AddCitationRepositoriesResponse AddCitationRepositoriesResponse { get; set; }

        /// <summary>
        /// Gets or Sets AddCitationSourcesResponse
        /// </summary>
        [DataMember(Name = "AddCitationSourcesResponse", EmitDefaultValue = false)]
        public AddCitationSourcesResponse AddCitationSourcesResponse { get; set; }

        /// <summary>
        /// Gets or Sets UpdateMediaResponse
        /// </summary>
        [DataMember(Name = "UpdateMediaResponse", EmitDefaultValue = false)]
        public UpdateMediaResponse UpdateMediaResponse { get; set; }

        /// <summary>
        /// Gets or Sets UpdatePersonsResponse
        /// </summary>
        [DataMember(Name = "UpdatePersonsResponse", EmitDefaultValue = false)]
        public UpdatePersonsResponse UpdatePersonsResponse { get; set; }

        /// <summary>
        /// Gets or Sets UpdateTreesResponse
        /// </summary>
        [DataMember(Name = "UpdateTreesResponse", EmitDefaultValue = false)]
        public UpdateTreesResponse UpdateTreesResponse { get; set; }
        /// <summary>
        /// Returns the string presentation of the object
        /// </summary>
        /// <returns>String presentation of the object</returns>
        public override string ToString()
        {
            // Each line appends a label and then the nested object's own ToString output.
            // StringBuilder.Append of a null object appends nothing, so an absent part shows only
            // its label, for example "  UpdateTreesResponse: ".
            var sb = new StringBuilder();
            sb.Append("class UpdateContainerResponse {\n");
            sb.Append("  AddMediaResponse: ").Append(AddMediaResponse).Append("\n");
            sb.Append("  AddCitationsResponse: ").Append(AddCitationsResponse).Append("\n");
            sb.Append("  AddCitationRepositoriesResponse: ").Append(AddCitationRepositoriesResponse).Append("\n");
            sb.Append("  AddCitationSourcesResponse: ").Append(AddCitationSourcesResponse).Append("\n");
            sb.Append("  UpdateMediaResponse: ").Append(UpdateMediaResponse).Append("\n");
            sb.Append("  UpdatePersonsResponse: ").Append(UpdatePersonsResponse).Append("\n");
            sb.Append("  UpdateTreesResponse: ").Append(UpdateTreesResponse).Append("\n");
            sb.Append("}\n");
            return sb.ToString();
        }
  
        /// <summary>
        /// Returns the JSON string presentation of the object
        /// </summary>
        /// <returns>JSON string presentation of the object</returns>
        public string ToJson()
        {
            // Newtonsoft honors the DataContract attributes here, so property names come from each
            // DataMember Name. Because EmitDefaultValue is false, null parts are left out of the
            // JSON instead of being written as null.
            return JsonConvert.SerializeObject(this, Formatting.Indented);
        }

        /// <summary>
        /// Returns true if objects are equal
        /// </summary>
        /// <param name="obj">Object to be compared</param>
        /// <returns>Boolean</returns>
        public override bool Equals(object obj)
        {
            // The as cast turns null, and any object that is not an UpdateContainerResponse, into
            // null, which the typed overload answers with false.
            return this.Equals(obj as UpdateContainerResponse);
        }

        /// <summary>
        /// Returns true if UpdateContainerResponse instances are equal
        /// </summary>
        /// <param name="other">Instance of UpdateContainerResponse to be compared</param>
        /// <returns>Boolean</returns>
        public bool Equals(UpdateContainerResponse other)
        {
            // A null argument never equals an existing instance.
            if (other == null)
                return false;

            // A property passes if == holds, which covers both sides being null, or if this side
            // is non-null and its own Equals accepts the other side. A null on this side against a
            // non-null on the other side fails. The && chain stops at the first property that
            // differs, in declaration order.
            return 
                (
                    this.AddMediaResponse == other.AddMediaResponse ||
                    this.AddMediaResponse != null &&
                    this.AddMediaResponse.Equals(other.AddMediaResponse)
                ) && 
                (
                    this.AddCitationsResponse == other.AddCitationsResponse ||
                    this.AddCitationsResponse != null &&
                    this.AddCitationsResponse.Equals(other.AddCitationsResponse)
                ) && 
                (
                    this.AddCitationRepositoriesResponse == other.AddCitationRepositoriesResponse ||
                    this.AddCitationRepositoriesResponse != null &&
                    this.AddCitationRepositoriesResponse.Equals(other.AddCitationRepositoriesResponse)
                ) && 
                (
                    this.AddCitationSourcesResponse == other.AddCitationSourcesResponse ||
                    this.AddCitationSourcesResponse != null &&
                    this.AddCitationSourcesResponse.Equals(other.AddCitationSourcesResponse)
                ) && 
                (
                    this.UpdateMediaResponse == other.UpdateMediaResponse ||
                    this.UpdateMediaResponse != null &&
                    this.UpdateMediaResponse.Equals(other.UpdateMediaResponse)
                ) && 
                (
                    this.UpdatePersonsResponse == other.UpdatePersonsResponse ||
                    this.UpdatePersonsResponse != null &&
                    this.UpdatePersonsResponse.Equals(other.UpdatePersonsResponse)
                ) && 
                (
                    this.UpdateTreesResponse == other.UpdateTreesResponse ||
                    this.UpdateTreesResponse != null &&
                    this.UpdateTreesResponse.Equals(other.UpdateTreesResponse)
                );
        }

        /// <summary>
        /// Gets the hash code
        /// </summary>
        /// <returns>Hash code</returns>
        public override int GetHashCode()
        {
            // unchecked lets hash * 59 wrap around the int range instead of throwing when the
            // build checks arithmetic overflow.
            unchecked // Overflow is fine, just wrap
            {
                // The seed 41 and the factor 59 fold in each non-null part in declaration order.
                // For example, with only UpdateMediaResponse set and its hash equal to h, the
                // result is 41 * 59 + h = 2419 + h. With nothing set, the result is 41.
                int hash = 41;
                    // Null parts are skipped, not hashed as zero. Two instances that Equals
                    // accepts have the same parts null, so they take the same branches here.
                    if (this.AddMediaResponse != null)
                    hash = hash * 59 + this.AddMediaResponse.GetHashCode();
                    if (this.AddCitationsResponse != null)
                    hash = hash * 59 + this.AddCitationsResponse.GetHashCode();
                    if (this.AddCitationRepositoriesResponse != null)
                    hash = hash * 59 + this.AddCitationRepositoriesResponse.GetHashCode();
                    if (this.AddCitationSourcesResponse != null)
                    hash = hash * 59 + this.AddCitationSourcesResponse.GetHashCode();
                    if (this.UpdateMediaResponse != null)
                    hash = hash * 59 + this.UpdateMediaResponse.GetHashCode();
                    if (this.UpdatePersonsResponse != null)
                    hash = hash * 59 + this.UpdatePersonsResponse.GetHashCode();
                    if (this.UpdateTreesResponse != null)
                    hash = hash * 59 + this.UpdateTreesResponse.GetHashCode();
                return hash;
            }
        }
    }
}
