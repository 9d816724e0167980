using System.Collections.Generic;
using System.Linq;

namespace FTM.Sync.Data
{
    /// <summary>
    /// A media record's links to the persons, facts and citations it is attached to.
    /// </summary>
    public class ArtifactReference : Identity
    {
        /// <summary>
        /// What a media link points at; the number is the owner type stored in the sync tables.
        /// </summary>
        public enum ReferenceType
        {
            Person = 1,
            Fact = 2,
            Citation = 3
        }

        public List<PersonReference> PersonReferences { get; } = new List<PersonReference>();

        public List<FactReference> FactReferences { get; } = new List<FactReference>();

        public List<CitationReference> CitationReferences { get; } = new List<CitationReference>();

        /// <summary>
        /// Every link of the record, persons first, then facts, then citations.
        /// </summary>
        public List<Identity> AllReferences
        {
            get { return PersonReferences.Cast<Identity>().Concat(FactReferences).Concat(CitationReferences).ToList(); }
        }

        public void AddPersonReference(PersonReference reference)
        {
            PersonReferences.Add(reference);
        }

        public void AddFactReference(FactReference reference)
        {
            FactReferences.Add(reference);
        }

        public void AddCitationReference(CitationReference reference)
        {
            CitationReferences.Add(reference);
        }
    }
}
