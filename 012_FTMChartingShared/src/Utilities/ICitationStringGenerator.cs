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
    }
}
