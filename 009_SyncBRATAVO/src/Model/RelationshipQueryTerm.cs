using System;
using System.Collections.Generic;
using System.Runtime.Serialization;
using Newtonsoft.Json;

namespace Sync.BRATAVO.Model
{
    /// <summary>
    /// Query term about a relative of the person searched for.
    /// </summary>
    [DataContract]
    public class RelationshipQueryTerm : BaseQueryTerm
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="RelationshipQueryTerm" /> class.
        /// </summary>
        public RelationshipQueryTerm() : base()
        {
        }

        /// <summary>
        /// Whose fact or name the term is: the person searched for or one of the relatives.
        /// </summary>
        public enum RelationshipEnum
        {
            REL_SELF,
            REL_FATHER,
            REL_MOTHER,
            REL_SPOUSE
        }

        /// <summary>
        /// Gets or Sets Relationship
        /// </summary>
        [DataMember(Name="Relationship", EmitDefaultValue=false)]
        [JsonConverter(typeof(Newtonsoft.Json.Converters.StringEnumConverter))]
        public RelationshipEnum? Relationship { get; set; }
    }
}
