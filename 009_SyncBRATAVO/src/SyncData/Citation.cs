using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// A citation as sync carries it, with the persons and facts it is attached to.
    /// </summary>
    public class Citation : Identity
    {
        /// <summary>
        /// The local id of the person the citation hangs off.
        /// </summary>
        public string PersonId { get; set; }

        public bool IsPrivate { get; set; }

        public Note RtfNote { get; set; }

        public List<CitationReference> References { get; set; } = new List<CitationReference>();
    }
}
