using System.Collections.Generic;
using System.Linq;

namespace Fenbera.PersonModel
{
    public static class EvidenceExtensions
    {
        /// <summary>
        /// Get the Citation attached to a container by EvidencePointer.
        /// </summary>
        /// <param name="container">The container with the citation.</param>
        /// <param name="evidencePointer">The EvidencePointer to the citation.</param>
        /// <returns>The Citation attached to a container.</returns>
        public static Citation GetCitation(this Container container, EvidencePointer evidencePointer)
        {
            // Prefers CitationGid and falls back to the pointer's own Gid when CitationGid is
            // null.
            return GetCitation(container, evidencePointer.CitationGid ?? evidencePointer.Gid);
        }

        /// <summary>
        /// Get the Citation within a container by Id.
        /// </summary>
        /// <param name="container">The Container containing the citation.</param>
        /// <param name="citationGid">The unique Id of the citation.</param>
        /// <returns>The citation associated with the Id.</returns>
        public static Citation GetCitation(this Container container, GID citationGid)
        {
            return container.Citations.FindById(citationGid);
        }

        /// <summary>
        /// Get the list of EvidencePointers that point to Persons.
        /// </summary>
        /// <param name="evidencePointers">The list of EvidencePointers for a Person.</param>
        /// <returns>List of EvidencePointers that point to Persons.</returns>
        public static IEnumerable<EvidencePointer> GetPersonEvidence(this Set<EvidencePointer> evidencePointers)
        {
            return evidencePointers.Where(ep => ep.Type == EvidenceType.Person);
        }

        /// <summary>
        /// Get the list of EvidencePointers that point to Records.
        /// </summary>
        /// <param name="evidencePointers">The list of EvidencePointers for a Person.</param>
        /// <returns>List of EvidencePointers that point to Records.</returns>
        public static IEnumerable<EvidencePointer> GetRecordEvidence(this Set<EvidencePointer> evidencePointers)
        {
            return evidencePointers.Where(ep => ep.Type == EvidenceType.Record);
        }

        /// <summary>
        /// Get the CitationRepository attached to a container by Source.
        /// </summary>
        /// <param name="container">The container with the citation.</param>
        /// <param name="source">The Source to the citation.</param>
        /// <returns>The CitationRepository attached to a container.</returns>
        public static CitationRepository GetRepository(this Container container, CitationSource source)
        {
            // Returns whatever FindById gives for the source's RepositoryGid, including when that
            // Gid is null.
            return GetRepository(container, source.RepositoryGid);
        }

        /// <summary>
        /// Get the CitationRepository within a container by Id.
        /// </summary>
        /// <param name="container">The Container containing the citation.</param>
        /// <param name="repositoryGid">The unique Id of the citation.</param>
        /// <returns>The citation associated with the Id.</returns>
        public static CitationRepository GetRepository(this Container container, GID repositoryGid)
        {
            return container.Repositories.FindById(repositoryGid);
        }

        /// <summary>
        /// Get the CitationSource attached to a container by Citation.
        /// </summary>
        /// <param name="container">The container with the citation.</param>
        /// <param name="citation">The Citation to the source.</param>
        /// <returns>The CitationSource attached to a container.</returns>
        public static CitationSource GetSource(this Container container, Citation citation)
        {
            return GetSource(container, citation.SourceGid);
        }

        /// <summary>
        /// Get the CitationSource within a container by Id.
        /// </summary>
        /// <param name="container">The Container containing the citation.</param>
        /// <param name="sourceGid">The unique Id of the source.</param>
        /// <returns>The source associated with the Id.</returns>
        public static CitationSource GetSource(this Container container, GID sourceGid)
        {
            return container.Sources.FindById(sourceGid);
        }

        /// <summary>
        /// Get the list of EvidencePointers that point to Citations.
        /// </summary>
        /// <param name="evidencePointers">The list of EvidencePointers for a Person.</param>
        /// <returns>List of EvidencePointers that point to Citations.</returns>
        public static IEnumerable<EvidencePointer> GetUserCitations(this Set<EvidencePointer> evidencePointers)
        {
            return evidencePointers.Where(ep => ep.Type == EvidenceType.UserCitation);
        }

        /// <summary>
        /// Remove the citations, with their sources and repositories, that the Persons' evidence of the given types points to.
        /// </summary>
        /// <param name="container">The Container holding the citations.</param>
        /// <param name="types">The evidence types whose citations are removed.</param>
        public static void RemoveCitationsByType(this Container container, IEnumerable<EvidenceType> types)
        {
            // Removing a citation also removes its source and that source's repository, even if
            // other citations still use them. Later pointers to a removed item find nothing and
            // are skipped.
            foreach (var person in container.Persons)
            {
                foreach (var evidencePointer in person.Evidence.Where(ep => types.Contains(ep.Type)))
                {
                    // Like GetCitation, this prefers CitationGid and falls back to Gid.
                    var citation = container.GetCitation(evidencePointer);
                    if (citation != null)
                    {
                        // Only Citations, Sources and Repositories change during the loop; Persons
                        // and their evidence are not touched, so enumerating them stays valid.
                        container.Citations.Remove(citation);
                        var source = container.Sources.FindById(citation.SourceGid);
                        if (source != null)
                        {
                            container.Sources.Remove(source);
                            var repository = container.Repositories.FindById(source.RepositoryGid);
                            if (repository != null)
                            {
                                container.Repositories.Remove(repository);
                            }
                        }
                    }
                }
            }
        }
    }
}
