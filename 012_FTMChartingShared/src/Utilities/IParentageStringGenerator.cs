using TaldaTor.Shared.Interfaces;

namespace FTM.Charting.Shared.Utilities
{
    /// <summary>
    /// Writes whose child a person is, for the fact sentences of genealogy reports.
    /// </summary>
    public interface IParentageStringGenerator
    {
        /// <summary>
        /// Whether the parentage names the relation type (natural, adopted ...).
        /// </summary>
        bool IncludeParentChildRelationType { get; }

        string GetParentage(IPerson person);
    }
}
