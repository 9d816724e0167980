using System.Collections.Generic;
using System.Linq;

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

        /// <summary>
        /// The local id of the citation's source.
        /// </summary>
        public string SourceId { get; set; }

        /// <summary>
        /// Equal source, privacy and note, and with compareReferences the same references (by
        /// online id).
        /// </summary>
        public bool Equals(Citation other, bool compareReferences)
        {
            if (other == null || IsPrivate != other.IsPrivate || !Equals(RtfNote, other.RtfNote))
            {
                return false;
            }
            if (!compareReferences)
            {
                return true;
            }
            var mine = new HashSet<string>((References ?? new List<CitationReference>()).Select(r => r.AmtId));
            return mine.SetEquals((other.References ?? new List<CitationReference>()).Select(r => r.AmtId));
        }

        /// <summary>
        /// The citation's text.
        /// </summary>
        public string Text { get; set; }

        /// <summary>
        /// Where in the source it points (page, entry).
        /// </summary>
        public string Page { get; set; }

        /// <summary>
        /// Its web link.
        /// </summary>
        public string Link { get; set; }

        /// <summary>
        /// Whether it cites an information source the user cannot edit.
        /// </summary>
        public bool ReadOnly { get; set; }

        /// <summary>
        /// The online id of its source.
        /// </summary>
        public string SourceAmtId { get; set; }

        /// <summary>
        /// The online record collection the citation points into.
        /// </summary>
        public string DatabaseId { get; set; }

        /// <summary>
        /// The online record it points to.
        /// </summary>
        public string RecordId { get; set; }

        /// <summary>
        /// The online tree of that record.
        /// </summary>
        public string TreeId { get; set; }

        /// <summary>
        /// A tag naming the computer, tree file and citation it came from.
        /// </summary>
        public string Tag { get; set; }
    }
}
