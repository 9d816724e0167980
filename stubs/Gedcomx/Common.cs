// Stand-in for the GEDCOM X model library's common classes (Gx.Common): attribution, notes,
// links, identifiers, references to other resources and plain text values.
using System.Collections.Generic;

namespace Gx.Common
{
    public class Attribution
    {
        public string ChangeMessage { get; set; }
    }

    public class Note
    {
        public string Subject { get; set; }
        public string Text { get; set; }
    }

    public class Link
    {
        public string Rel { get; set; }
        public string Href { get; set; }
    }

    public class Identifier
    {
        public string Value { get; set; }
    }

    public class TextValue
    {
        public string Value { get; set; }
    }

    /// <summary>A reference to a person or other resource by its id.</summary>
    public class ResourceReference
    {
        public string Resource { get; set; }
        public string ResourceId { get; set; }
    }
}
