using System.Runtime.Serialization;

namespace Sync.BRATAVO.FTMSMKLogger.Model
{
    /// <summary>
    /// Body posted to the sync-log service to open a log: who sends it (contact, user id, platform,
    /// build) and the user's description of the problem.
    /// </summary>
    [DataContract]
    public class LogDataRequest
    {
        [DataMember(Name="email", EmitDefaultValue=false)]
        public string Email { get; set; }

        [DataMember(Name="firstName", EmitDefaultValue=false)]
        public string FirstName { get; set; }

        [DataMember(Name="lastName", EmitDefaultValue=false)]
        public string LastName { get; set; }

        [DataMember(Name="desc", EmitDefaultValue=false)]
        public string Desc { get; set; }

        [DataMember(Name="platform", EmitDefaultValue=false)]
        public string Platform { get; set; }

        [DataMember(Name="build", EmitDefaultValue=false)]
        public string Build { get; set; }

        [DataMember(Name="uid", EmitDefaultValue=false)]
        public string Uid { get; set; }
    }
}
