using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Filter of the list persons call: by name, and whether living persons are listed.
    /// </summary>
    [DataContract]
    public class ListPersonOptions
    {
        public ListPersonOptions(string GivenName = null, string Surname = null, bool? IncludeLiving = null, string Gender = null)
        {
            this.GivenName = GivenName;
            this.Surname = Surname;
            this.IncludeLiving = IncludeLiving;
            this.Gender = Gender;
        }

        [DataMember(Name="GivenName", EmitDefaultValue=false)]
        public string GivenName { get; set; }

        [DataMember(Name="Surname", EmitDefaultValue=false)]
        public string Surname { get; set; }

        [DataMember(Name="IncludeLiving", EmitDefaultValue=false)]
        public bool? IncludeLiving { get; set; }

        [DataMember(Name="Gender", EmitDefaultValue=false)]
        public string Gender { get; set; }
    }
}
