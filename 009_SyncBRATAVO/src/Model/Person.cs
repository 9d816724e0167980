using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// A person of an online tree.
    /// </summary>
    [DataContract]
    public class Person : EntityBase
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="Person" /> class.
        /// </summary>
        public Person(Gid gid = default(Gid)) : base()
        {
            this.Gid = gid;
        }

        /// <summary>
        /// Gets or Sets Gid
        /// </summary>
        [DataMember(Name="gid", EmitDefaultValue=false)]
        public Gid Gid { get; set; }

        [DataMember(Name="names", EmitDefaultValue=false)]
        public List<Name> Names { get; set; }

        [DataMember(Name="genders", EmitDefaultValue=false)]
        public List<Gender> Genders { get; set; }

        [DataMember(Name="events", EmitDefaultValue=false)]
        public List<ModelEvent> Events { get; set; }

        [DataMember(Name="family", EmitDefaultValue=false)]
        public List<FamilyRelation> Family { get; set; }

        [DataMember(Name="relations", EmitDefaultValue=false)]
        public List<Relation> Relations { get; set; }

        [DataMember(Name="identifiers", EmitDefaultValue=false)]
        public List<Identifier> Identifiers { get; set; }

        [DataMember(Name="notes", EmitDefaultValue=false)]
        public List<Note> Notes { get; set; }

        /// <summary>
        /// The person's own note.
        /// </summary>
        [DataMember(Name="note", EmitDefaultValue=false)]
        public Note Note { get; set; }

        /// <summary>
        /// The person's evidence (citations and records).
        /// </summary>
        [DataMember(Name="ep", EmitDefaultValue=false)]
        public List<EvidencePointer> Ep { get; set; }

        /// <summary>
        /// The person's preferred photo, and the other media attached to the person.
        /// </summary>
        [DataMember(Name="ppmp", EmitDefaultValue=false)]
        public MediaPointer Ppmp { get; set; }

        [DataMember(Name="mp", EmitDefaultValue=false)]
        public List<MediaPointer> Mp { get; set; }

        [DataMember(Name="cd", EmitDefaultValue=false)]
        public DateTime? Cd { get; set; }

        [DataMember(Name="md", EmitDefaultValue=false)]
        public DateTime? Md { get; set; }

        /// <summary>
        /// The parts of the person the service could not send.
        /// </summary>
        [DataMember(Name="fieldDownloadError", EmitDefaultValue=false)]
        public FieldDownloadError FieldDownloadError { get; set; }
    }
}
