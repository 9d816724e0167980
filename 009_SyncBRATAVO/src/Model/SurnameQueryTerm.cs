using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Query term on a surname of the person searched for or of a relative.
    /// </summary>
    [DataContract]
    public class SurnameQueryTerm : NameComponentQueryTerm
    {
        public SurnameQueryTerm(string surname) : base()
        {
            this.Surname = surname;
        }

        /// <summary>
        /// Gets or Sets Surname
        /// </summary>
        [DataMember(Name="Surname", EmitDefaultValue=false)]
        public string Surname { get; set; }
    }
}
