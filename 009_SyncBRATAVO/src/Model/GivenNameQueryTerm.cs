using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Query term on a given name of the person searched for or of a relative.
    /// </summary>
    [DataContract]
    public class GivenNameQueryTerm : NameComponentQueryTerm
    {
        public GivenNameQueryTerm(string givenName) : base()
        {
            this.GivenName = givenName;
        }

        /// <summary>
        /// Gets or Sets GivenName
        /// </summary>
        [DataMember(Name="GivenName", EmitDefaultValue=false)]
        public string GivenName { get; set; }
    }
}
