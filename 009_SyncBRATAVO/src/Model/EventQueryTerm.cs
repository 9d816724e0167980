using System.Runtime.Serialization;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Query term on an event (birth, death, marriage) of the person searched for: its date and
    /// place.
    /// </summary>
    [DataContract]
    public class EventQueryTerm : RelationshipQueryTerm
    {
        public EventQueryTerm() : base()
        {
        }

        /// <summary>
        /// Gets or Sets EventName
        /// </summary>
        [DataMember(Name="EventName", EmitDefaultValue=false)]
        public string EventName { get; set; }

        /// <summary>
        /// Gets or Sets Date
        /// </summary>
        [DataMember(Name="Date", EmitDefaultValue=false)]
        public QueryTermDate Date { get; set; }

        /// <summary>
        /// Gets or Sets Place
        /// </summary>
        [DataMember(Name="Place", EmitDefaultValue=false)]
        public QueryTermPlace Place { get; set; }
    }
}
