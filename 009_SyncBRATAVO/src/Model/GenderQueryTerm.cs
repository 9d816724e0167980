using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Query term on the gender of the person searched for.
    /// </summary>
    [DataContract]
    public class GenderQueryTerm : RelationshipQueryTerm
    {
        public GenderQueryTerm(string gender) : base()
        {
            this.Gender = gender;
        }

        /// <summary>
        /// Gets or Sets Gender
        /// </summary>
        [DataMember(Name="Gender", EmitDefaultValue=false)]
        public string Gender { get; set; }
    }
}
