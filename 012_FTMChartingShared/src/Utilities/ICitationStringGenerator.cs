using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes the citation marks of a fact or other citation holder in a report.
    /// </summary>
    public interface ICitationStringGenerator
    {
        string GetCitationString(ICitationContainer citationContainer);

        string GetCitationString(IFact fact);

        /// <summary>
        /// Numbers the fact's citations that are not numbered yet (the next free footnote numbers).
        /// </summary>
        void AddCitationsForFact(IFact fact);

        /// <summary>
        /// Forgets every numbered citation, so numbering starts again at 1.
        /// </summary>
        void ClearCitations();
    }
}
