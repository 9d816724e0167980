// Stand-in for the GEDCOM X model library's source classes (Gx.Source): source descriptions and a
// conclusion's references to them.
using System.Collections.Generic;
using Gx.Common;

namespace Gx.Source
{
    public class SourceCitation
    {
        public string Value { get; set; }
    }

    public class SourceDescription
    {
        public string Id { get; set; }
        public string About { get; set; }
        public string ResourceType { get; set; }
        public List<SourceCitation> Citations { get; set; }
        public List<TextValue> Titles { get; set; }
        public List<Identifier> Identifiers { get; set; }
        public List<Note> Notes { get; set; }
    }

    public class SourceReference
    {
        public string DescriptionId { get; set; }
        /// <summary>Tags naming the fact types the source supports (each a fact-type URI).</summary>
        public List<ResourceReference> Tags { get; set; }
    }
}
