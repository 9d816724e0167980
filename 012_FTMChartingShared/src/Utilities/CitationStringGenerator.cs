using System.Collections;
using System.Collections.Specialized;
using System.Collections.Generic;
using System.Linq;
using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Numbers the citations a report uses in the order they are first met and writes a fact's
    /// footnote marks ("1,3"); Citations lists them in footnote order for the report's sources section.
    /// </summary>
    public class CitationStringGenerator : ICitationStringGenerator
    {
        private readonly List<ICitation> _citations = new List<ICitation>();

        /// <summary>
        /// The numbered citations: footnote n is Citations[n - 1].
        /// </summary>
        public IList<ICitation> Citations
        {
            get { return _citations; }
        }

        /// <summary>
        /// The citations in the order met, each with its number (from 1), as the sources section
        /// lists them.
        /// </summary>
        public IDictionaryEnumerator Enumerator
        {
            get
            {
                OrderedDictionary numbered = new OrderedDictionary();
                for (int i = 0; i < _citations.Count; i++)
                {
                    numbered.Add(_citations[i], i + 1);
                }
                return numbered.GetEnumerator();
            }
        }

        public void AddCitationsForFact(IFact fact)
        {
            foreach (ICitation citation in GetCitations(fact as ICitationContainer))
            {
                if (IndexOf(citation) < 0)
                    _citations.Add(citation);
            }
        }

        public void ClearCitations()
        {
            _citations.Clear();
        }

        public string GetCitationString(IFact fact)
        {
            return GetCitationString(fact as ICitationContainer);
        }

        public string GetCitationString(ICitationContainer citationContainer)
        {
            IEnumerable<int> numbers = GetCitations(citationContainer)
                .Select(IndexOf)
                .Where(i => i >= 0)
                .Select(i => i + 1)
                .Distinct()
                .OrderBy(n => n);
            return string.Join(",", numbers);
        }

        private int IndexOf(ICitation citation)
        {
            for (int i = 0; i < _citations.Count; i++)
            {
                if (ReferenceEquals(_citations[i], citation) || Equals(_citations[i].ID, citation.ID))
                    return i;
            }
            return -1;
        }

        private static IEnumerable<ICitation> GetCitations(ICitationContainer container)
        {
            if (container == null || container.Citations == null)
                return Enumerable.Empty<ICitation>();
            return ((IEnumerable<ICitation>)container.Citations.GetAll()).Where(c => c != null);
        }
    }
}
