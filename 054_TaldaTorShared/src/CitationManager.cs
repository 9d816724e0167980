using System.Collections.Generic;
using TaldaTor.Shared.Interfaces;

namespace TaldaTor.Shared
{
    /// <summary>
    /// Holds the citations of one owner (a repository, a fact) or of the whole tree.
    /// </summary>
    public abstract class CitationManager : Manager2<SourceID, ICitation, CitationData>
    {
        public CitationManager(MyCache<ICitation> cache) : base(cache)
        {
        }

        /// <summary>
        /// The citations that are linked to something.
        /// </summary>
        public abstract IEnumerable<ICitation> GetAssociatedCitations();

        /// <summary>
        /// The stored citation with the same content as testCitation, or null.
        /// </summary>
        public abstract ICitation FindCitation(ICitation testCitation);
    }

    /// <summary>
    /// The citation manager of the whole tree, which also lists unlinked citations and the
    /// citations that refer to a citation.
    /// </summary>
    public abstract class GeneralCitationManager : CitationManager
    {
        public GeneralCitationManager(MyCache<ICitation> cache) : base(cache)
        {
        }

        public virtual IEnumerable<ICitation> GetUnlinkedCitations(SourceListFilterType filterType)
        {
            return new List<ICitation>();
        }

        public virtual IList<ICitation> GetReferences(ICitation citation)
        {
            return new List<ICitation>();
        }
    }
}
