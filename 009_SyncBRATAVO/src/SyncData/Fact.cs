using System.Collections.Generic;

namespace FTM.Sync.Data
{
    /// <summary>
    /// A person's fact as sync carries it. A name is sent in its parts (Given, Family, Suffix),
    /// sex as its first letter, any other fact with its date, place and value.
    /// </summary>
    public class Fact : Identity
    {
        public FactTokenName Token { get; set; }

        /// <summary>
        /// The fact type's label, for an event or fact.
        /// </summary>
        public string Type { get; set; }

        public string Value { get; set; }

        public Date Date { get; set; }

        public Place Place { get; set; }

        public string Given { get; set; }

        public string Family { get; set; }

        public string Suffix { get; set; }

        /// <summary>
        /// The spouse's local id, for a fact shared by a couple.
        /// </summary>
        public string Spouse { get; set; }

        public bool IsPrivate { get; set; }

        /// <summary>
        /// The person's preferred fact of its type (the preferred name ...).
        /// </summary>
        public bool Preferred { get; set; }

        /// <summary>
        /// A fact of a couple (shared by both spouses).
        /// </summary>
        public bool IsUnion { get; set; }

        public bool IgnoreInChangeLog { get; set; }

        public Note RtfNote { get; set; }

        public List<ArtifactReference> Artifacts { get; set; }
    }
}
