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
    }
}
